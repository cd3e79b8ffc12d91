/*
 * Builds the shared GUI widgets for every scene except the splash scene, and routes show and hide
 * requests to them. Init calls CreateUIs, which asks the GUI factory to attach each widget once
 * and fills the matching field. The message box and the tips panel come from GUIWindowManager
 * instead, and are also created lazily when first needed. Most public methods forward to one
 * widget and do nothing, or return false, while that widget is null. DispatchEvent turns three GUI
 * system events into a dialog or a timed text, and OnAccountKick maps kick reasons to dialogs
 * whose callbacks restart or quit the app.
 */
using System;
using UnityEngine;
using msg;

public class GUICommonController : IGUISubsystem
{
    // depth of the screen alpha background
    private const int DEPTH_MASK = 50;
    // pop up tips
    protected GameObject popUpTipOwner;
    /// <summary>
    /// Set by ShowUpdatePopupText, and compared by IsUpdatePopupTextVisiable, the same way
    /// popUpTipOwner serves the ordinary tooltip.
    /// </summary>
    protected GameObject updatePopUpTextOwner;

    public PopupButtons PopupButtons;
    public UIButton MaskAlpha50Button;
    private MessageBox MessageBox;
    private MessageTextList MessageTextList;
    private WarningMessage WarningMessage;
    private PopupTextTooltip PopupTextTooltip;
    /// <summary>
    /// A second instance of the same UICtlPopupTextTooltip asset as PopupTextTooltip, with its own
    /// owner field and the extra SetUpdateText path.
    /// </summary>
    private PopupTextTooltip updatePopupText;
    public PopupTooltip PopupTooltip;
    public UISprite MaskScreenBoundary;
    public UILabel HintMessage;
    public DebugLabelController debugLabel;

    /// <summary>
    /// Obtained through GUIWindowManager rather than attached directly; see
    /// CheckCreateWindowTipsPanel.
    /// </summary>
    private TipsPanelController tipsPanel;

    // For resetting the app
    public UI2DSprite MaskApplicationReset;
    private RenderingLevelTips renderingLevelTips;

    // ////////////////////////////////////////////////////////////////////////
    // life cycle of the sub-system
    //

    public GUICommonController()
    {
    }

    /// <summary>
    /// CreateUIs only fills fields that are still null, so calling Init again without Reset keeps
    /// the widgets that already exist.
    /// </summary>
    public void Init()
    {
        CreateUIs();
    }

    /// <summary>
    /// Only drops the references and destroys nothing here. Because CreateUIs creates a widget only
    /// while its field is null, the next Init attaches fresh ones for those fields.
    /// </summary>
    public void Reset()
    {

        PopupButtons = null;
        MaskAlpha50Button = null;
        MessageBox = null;
        MessageTextList = null;
        WarningMessage = null;
        PopupTextTooltip = null;
        updatePopupText = null;
        PopupTooltip = null;
        MaskScreenBoundary = null;
        debugLabel = null;
        HintMessage = null;
        debugLabel = null;
        tipsPanel = null;
        MaskApplicationReset = null;
    }

    public void Shutdown()
    {
    }

    public void DispatchEvent(GUISystemEventObject e)
    {
        switch (e.EventType)
        {
            case GUISystemEventType.ShowErrorTips:
                // If AdditionalData is null or not a string, the as-cast gives null and no dialog
                // is shown.
                string desc = e.AdditionalData as string;

                if (desc != null)
                {
                    // Trailing newlines are cut so the description doesn't leave blank lines
                    // before the OID line in the formatted block.
                    desc = desc.TrimEnd('\n');

                    // Combines the error text with the player id, server, server time, local time
                    // and build id, plus a note asking for a screenshot and, on Wi-Fi, to press OK
                    // to upload the log.
                    string buffer = string.Format(
                        "Error Desc: {0}\nOID: {1}\nServer: {2}\nServer Time: {3}\nClient Time: {4}\nApp BuildID: {5}\n" +
                        "请把此提示框截图，并发送给dev_alpha或dev_beta进行错误分析和修复。\n" +
                        "Wifi环境下请点击“确定”上传日志辅助分析，否则请点击“取消”。",
                        desc,
                        DataManager.Instance.playerProfile.OpenIdWithPrefix,
                        NetworkManager.ServerNet,
                        OnlineClient.Instance.GetServerTime(),
                        DateTime.Now.ToString(),
                        GameClient.Instance.AppBuildId);

                    // for all app level error. we add an extra label to the message.
                    buffer = L10NUtil.GetText("TID_OPERATION_FAIL_TIPS") + buffer;

                    WICore.GeneralLog(buffer);
                    // The user chooses OK or Cancel; only OK uploads, through OnUploadLogConfirm.
                    ShowMessageBox(buffer, OnUploadLogConfirm);
                }
                break;
            case GUISystemEventType.ShowServerMaintainAnnouncement:
                // An empty or non-string payload is ignored, so no blank maintenance text is ever
                // shown.
                string maintainMessage = e.AdditionalData as string;
                if (!string.IsNullOrEmpty(maintainMessage))
                {
                    // Shown as a failure message with a duration of 7.0 instead of the default
                    // 3.0.
                    DisplayMessage(maintainMessage, true, 7.0f);
                }
                break;
            case GUISystemEventType.QueryDiamondFailed:
                // AdditionalData must hold a boxed int for this case, since the unboxing cast
                // throws for any other type or null.
                int queryResultCode = (int)e.AdditionalData;
                string tips = L10NUtil.GetQueryDiamondFailTips(queryResultCode);
                // The localized failure text for the result code stays up for 20.0, the longest
                // duration used in this class.
                DisplayMessage(tips, true, 20.0f);
                break;
        }
    }

    private void OnUploadLogConfirm(MessageBoxResult res)
    {
        if (res == MessageBoxResult.OK)
        {
            WILogger.Instance.UploadLogFile(false, 100 * 1024);
        }
    }

    protected void CreateUIs()
    {
        // With the factory disabled nothing is attached and the fields keep their current values,
        // so the forwarding methods below keep doing nothing.
        if (!GUIFactory.Enable)
            return;

        ESceneType currentSceneType = GUIManager.Instance.CurrentSceneType;
        // The splash scene gets none of these widgets; GUILoginController builds the login
        // controls for that scene.
        bool inSplashScene = (currentSceneType == ESceneType.Splash);

        if (!inSplashScene && (MaskAlpha50Button == null))
        {
            MaskAlpha50Button = GUIManager.Instance.GUIFactory.AttachAsset<UIButton>(
                                    EAssetTypeID.UICtlMaskAlpha50,
                                    new Vector3(),
                                    EGUIAnchor.Center,
                                    EGUILayer.CommonGUI,
                                    false);

            if (MaskAlpha50Button != null)
            {
                MaskAlpha50Button.GetComponent<UISprite>().depth = DEPTH_MASK;
            }
        }

        if (!inSplashScene)
        {
            // Here the message box is created with isAwake true; the lazy path in ShowMessageBox
            // passes false instead.
            CheckCreateWindowMessageBox(true);
        }

        if (!inSplashScene && MessageTextList == null)
        {
            MessageTextList = GUIManager.Instance.GUIFactory.AttachAsset<MessageTextList>(
                                  EAssetTypeID.UICtlMessageList,
                                  new Vector3(0, -200, 0),
                                  EGUIAnchor.Top,
                                  EGUILayer.CommonGUI,
                                  false);
        }

        if (!inSplashScene && PopupButtons == null)
        {
            PopupButtons = GUIManager.Instance.GUIFactory.AttachAsset<PopupButtons>(
                               EAssetTypeID.UICtlPopupButtons,
                               Vector3.zero,
                               EGUIAnchor.Center,
                               EGUILayer.CommonGUI,
                               true);
        }

        if (!inSplashScene && WarningMessage == null)
        {
            WarningMessage = GUIManager.Instance.GUIFactory.AttachAsset<WarningMessage>(
                                 EAssetTypeID.UICtlWarningMessage,
                                 new Vector3(-300.0f, -60.0f, 0.0f),
                                 EGUIAnchor.TopRight,
                                 EGUILayer.CommonGUI,
                                 false);
        }

        if (!inSplashScene && PopupTextTooltip == null)
        {
            PopupTextTooltip = GUIManager.Instance.GUIFactory.AttachAsset<PopupTextTooltip>(
                                   EAssetTypeID.UICtlPopupTextTooltip,
                                   Vector3.zero,
                                   EGUIAnchor.Center,
                                   EGUILayer.CommonGUI,
                                   true);
        }

        if (!inSplashScene && updatePopupText == null)
        {
            // Built from the same asset and settings as PopupTextTooltip, so the two are separate
            // objects that can be opened and hidden on their own.
            updatePopupText = GUIManager.Instance.GUIFactory.AttachAsset<PopupTextTooltip>(
                                   EAssetTypeID.UICtlPopupTextTooltip,
                                   Vector3.zero,
                                   EGUIAnchor.Center,
                                   EGUILayer.CommonGUI,
                                   true);
        }

        if (!inSplashScene && PopupTooltip == null)
        {
            PopupTooltip = GUIManager.Instance.GUIFactory.AttachAsset<PopupTooltip>(
                               EAssetTypeID.UICtlPopupTooltip,
                               Vector3.zero,
                               EGUIAnchor.Center,
                               EGUILayer.CommonGUI,
                               true);
        }

        if (!inSplashScene && debugLabel == null)
        {
            debugLabel = GUIManager.Instance.GUIFactory.AttachAsset<DebugLabelController>(
                             EAssetTypeID.UIDebugLabel,
                             new Vector3(),
                             EGUIAnchor.Center,
                             EGUILayer.CommonGUI,
                             false);
        }

        if (!inSplashScene)
        {
            // Like the message box, the tips panel is created here with isAwake true, while
            // OpenConfirmBuying and OpenConfirmDescribe pass false.
            CheckCreateWindowTipsPanel(true);
        }

        if (!inSplashScene && renderingLevelTips == null)
        {
            renderingLevelTips = GUIManager.Instance.GUIFactory.AttachAsset<RenderingLevelTips>(
                                     EAssetTypeID.UIRenderingLevelTips,
                                     new Vector3(-60.0f, -250.0f, 0.0f),
                                     EGUIAnchor.TopRight,
                                     EGUILayer.CommonGUI,
                                     false);
        }

        if (!inSplashScene && HintMessage == null)
        {
            // The position depends on the scene. In PlayerBase the hint sits at (0, -120) from the
            // top edge. In Match it sits at (0, +170) from the bottom edge. Any other scene uses
            // (0, 0) at the top.
            Vector3 pos = Vector3.zero;
            EGUIAnchor align = EGUIAnchor.Top;
            if (currentSceneType == ESceneType.PlayerBase)
            {
                pos = new Vector3(0.0f, -120f, 0.0f);
                align = EGUIAnchor.Top;
            }
            else if (currentSceneType == ESceneType.Match)
            {
                pos = new Vector3(0.0f, +170f, 0.0f);
                align = EGUIAnchor.Bottom;
            }
            HintMessage = GUIManager.Instance.GUIFactory.AttachAsset<UILabel>(
                              EAssetTypeID.UICtlHintMessage,
                              pos,
                              align,
                              EGUILayer.CommonGUI,
                              false);

            // Clears the label's text right after it is attached.
            DisplayHint(string.Empty);
        }

        if (!inSplashScene && MaskApplicationReset == null)
        {
            MaskApplicationReset = GUIManager.Instance.GUIFactory.AttachAsset<UI2DSprite>(
                                       EAssetTypeID.UICtlMaskAppReset,
                                       new Vector3(),
                                       EGUIAnchor.Center,
                                       EGUILayer.CommonGUI,
                                       false
                                   );
            // Sizes the mask to the full panel width and height, then keeps it inactive; nothing
            // in this class turns it on.
            MaskApplicationReset.width = GUIFactory.GetPanelWidth();
            MaskApplicationReset.height = GUIFactory.GetPanelHeight();

            MaskApplicationReset.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Not owned by this controller: it returns NewLoadingCloud.Instance on each read, and Reset
    /// never touches it.
    /// </summary>
    public NewLoadingCloud LoadingCloud
    {
        get
        {
            return NewLoadingCloud.Instance;
        }
    }

    protected void CheckCreateWindowMessageBox(bool isAwake)
    {
        // Creates the window only while the field is null, so repeated calls reuse the first
        // window.
        if (MessageBox == null)
        {
            MessageBox = GUIWindowManager.Instance.CheckCreateWindow<MessageBox>(
                             EGUIWindowTypeID.WindowCommonMessageBox,
                             EAssetTypeID.UICtlMessageBox,
                             isAwake,
                             new Vector3(),
                             EGUIAnchor.Center,
                             EGUILayer.CommonGUI,
                             true
                         );
        }
    }

    protected void CheckCreateWindowTipsPanel(bool isAwake)
    {
        // Same create-once rule as the message box. The final argument here is false, where the
        // message box passes true.
        if (tipsPanel == null)
        {
            tipsPanel = GUIWindowManager.Instance.CheckCreateWindow<TipsPanelController>(
                            EGUIWindowTypeID.WindowTipsPanel,
                            EAssetTypeID.UITipsPanel,
                            isAwake,
                            new Vector3(),
                            EGUIAnchor.Center,
                            EGUILayer.CommonGUI,
                            false
                        );
        }
    }
    /// <summary>
    /// Returns false when the message list was never built, as in the splash scene or with the
    /// factory disabled. Otherwise it returns whatever the list reports.
    /// </summary>
    public bool DisplayMessage(string text, bool isFail = true, float duration = 3.0f)
    {
        if (MessageTextList != null)
        {
            return MessageTextList.DisplayMessage(text, isFail, duration);
        }
        return false;
    }

    public void HideMessage()
    {
        if (MessageTextList != null)
        {
            MessageTextList.HideMessage();
        }
    }

    public void DisplayWarningMessage(string text)
    {
        if (WarningMessage != null)
        {
            WarningMessage.SetMessage(text);
        }
    }

    public void ShowPopupTextTooltip(
        string text,
        Vector3 screenPosition,
        UIWidget.Pivot pivot = UIWidget.Pivot.Center,
        int width = 200,
        GameObject owner = null)
    {
        // The owner is stored even when the tooltip is missing, so IsPopupTipsVisiable compares
        // against the most recent caller.
        popUpTipOwner = owner;
        if (PopupTextTooltip != null)
        {
            PopupTextTooltip.LabelPivot = pivot;
            PopupTextTooltip.LabelWidth = width;
            // isMutex is false here, and HideAllPopupTooltips hides anything only when isMutex is
            // true, so this call leaves the other tooltips as they are.
            HideAllPopupTooltips(PopupTextTooltip, true, false);
            PopupTextTooltip.Display(text, screenPosition);
        }
    }

    public void HidePopupTextTooltip(bool displayAnimation = true)
    {
        if (PopupTextTooltip != null)
        {
            PopupTextTooltip.Hide(displayAnimation);
        }
    }

    /// <summary>
    /// True only if the asking object is the one that last opened the tooltip and the tooltip is
    /// still displaying. Opening it for a new owner makes this false for the previous owner.
    /// </summary>
    public bool IsPopupTipsVisiable(GameObject obj)
    {
        return obj == popUpTipOwner &&
               PopupTextTooltip.IsDisplaying();
    }


    public void ShowUpdatePopupText(
        string text,
        Vector3 screenPosition,
        UIWidget.Pivot pivot = UIWidget.Pivot.Center,
        int width = 200,
        GameObject owner = null)
    {
        updatePopUpTextOwner = owner;
        if (updatePopupText != null)
        {
            updatePopupText.LabelPivot = pivot;
            updatePopupText.LabelWidth = width;
            HideAllPopupTooltips(updatePopupText, true, false);
            updatePopupText.Display(text, screenPosition);
        }
    }

    /// <summary>
    /// Only the second tooltip receives update text; the ordinary PopupTextTooltip has no such call
    /// here.
    /// </summary>
    public void SetUpdatePopupText(string updateText)
    {
        if (updatePopupText != null)
        {
            updatePopupText.SetUpdateText(updateText);
        }
    }

    public void HideUpdatePopupText(bool displayAnimation = true)
    {
        if (updatePopupText != null)
        {
            updatePopupText.Hide(displayAnimation);
        }
    }

    public bool IsUpdatePopupTextVisiable(GameObject obj)
    {
        return obj == updatePopUpTextOwner &&
               updatePopupText.IsDisplaying();
    }


    public void ShowMessageBox(
        string message,
        MessageBox.MessageBoxCallbackHandler callback,
        string title = "",
        MessageBoxButtonsType buttonsType = MessageBoxButtonsType.OKCancel,
        bool isModal = true,
        bool isAboveAll = false,
        EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive,
        bool shouldMessageBeUpdated = false,
        bool isWithFriendsHelp = false)
    {
        // Creates the box on demand with isAwake false. This also runs in the splash scene, where
        // CreateUIs skipped the message box.
        if (MessageBox == null)
        {
            CheckCreateWindowMessageBox(false);
        }

        if (MessageBox != null)
        {
            MessageBox.Show(message,
                            callback,
                            title,
                            buttonsType,
                            isModal,
                            isAboveAll,
                            mode,
                            shouldMessageBeUpdated,
                            isWithFriendsHelp);
        }
    }

    /// <summary>
    /// Reads activeInHierarchy, so a box under an inactive parent counts as not shown. It returns
    /// false when the box was never created.
    /// </summary>
    public bool IsMessageBoxShown()
    {
        if (MessageBox != null)
        {
            return MessageBox.gameObject.activeInHierarchy;
        }
        return false;
    }

    /// <summary>
    /// Does nothing if the box was never created; the message is set before the title.
    /// </summary>
    public void UpdateMessageBox(string message, string title)
    {
        if (MessageBox != null)
        {
            MessageBox.UpdateMessage(message);
            MessageBox.UpdateTitle(title);
        }
    }

    public void HideMessageBox(MessageBoxResult result)
    {
        if (MessageBox != null)
        {
            MessageBox.Hide(result);
        }
    }

    /// <summary>
    /// Widgets are compared with exceptTooltip by reference, so the one passed in stays open.
    /// PopupTextTooltip and updatePopupText can be passed here because they are usable as
    /// PopupTooltip.
    /// </summary>
    public void HideAllPopupTooltips(PopupTooltip exceptTooltip = null, bool displayAnimation = true, bool isMutex = true)
    {
        if (isMutex)
        {
            if (PopupTextTooltip != null && PopupTextTooltip != exceptTooltip)
            {
                HidePopupTextTooltip(displayAnimation);
            }
            if (PopupTooltip != null && PopupTooltip != exceptTooltip)
            {
                PopupTooltip.Hide(displayAnimation);
            }
            if (updatePopupText != null && updatePopupText != exceptTooltip)
            {
                HideUpdatePopupText(displayAnimation);
            }
            if (updatePopupText != null && updatePopupText != exceptTooltip)
            {
                updatePopupText.Hide(displayAnimation);
            }
            // Also closes the world controller's popup tooltip and popup buttons, when they exist,
            // through their HidePopupButtons with null and -1.
            if (GUIManager.Instance.GUIWorldController != null)
            {
                if (GUIManager.Instance.GUIWorldController.popupToolTip != null && GUIManager.Instance.GUIWorldController.popupToolTip != exceptTooltip)
                {
                    GUIManager.Instance.GUIWorldController.popupToolTip.HidePopupButtons(null, displayAnimation, -1);
                }
                if (GUIManager.Instance.GUIWorldController.popupButtons != null && GUIManager.Instance.GUIWorldController.popupButtons != exceptTooltip)
                {
                    GUIManager.Instance.GUIWorldController.popupButtons.HidePopupButtons(null, displayAnimation, -1);
                }
            }
        }
    }

    public void DisplayHint(string text)
    {
        if (HintMessage != null)
        {
            HintMessage.text = text;
        }
    }

    /// <summary>
    /// Each handled reason shows one localized modal dialog whose callback decides whether to
    /// restart or quit.
    /// </summary>
    public void OnAccountKick(msg.CSKickReason kickReason)
    {
        string DialogTitle = null;
        string DialogText = null;
        switch (kickReason)
        {
            // An OK-only dialog. OnRestartAppConfirm requests a restart whatever result comes
            // back.
            case CSKickReason.CS_KICK_REASON_HACKER:
                
                DialogTitle = L10NUtil.GetText("TID_ERROR_POP_UP_ATTACKED_TITLE");
                DialogText = L10NUtil.GetText("TID_ERROR_POP_UP_ATTACKED_DISCONNECTED");
                ShowMessageBox(DialogText,
                               OnRestartAppConfirm,
                               DialogTitle,
                               MessageBoxButtonsType.OK,
                               true,
                               false);
                break;
            // An OK-only dialog. OnQuitAppConfirm calls Application.Quit for any result.
            case CSKickReason.CS_KICK_REASON_SERVER_MAINTENANCE:
                DialogTitle = L10NUtil.GetText("TID_ERROR_POP_UP_SERVER_MAINTENANCE_TITLE");
                DialogText = L10NUtil.GetText("TID_ERROR_POP_UP_SERVER_MAINTENANCE");
                ShowMessageBox(DialogText,
                               OnQuitAppConfirm,
                               DialogTitle,
                               MessageBoxButtonsType.OK,
                               true,
                               false);
                break;
            // Uses the default OKCancel buttons and Exclusive mode. Cancel quits the app and any
            // other result restarts it.
            case CSKickReason.CS_KICK_REASON_MULTI_LOGIN:
                DialogTitle = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_ON_OTHER_DEVICE_TITLE");
                DialogText = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_ON_OTHER_DEVICE");
                ShowMessageBox(DialogText,
                               OnLoginOnAnotherDevice,
                               DialogTitle);
                break;
            // Any other kick reason shows nothing.
            default:
                break;
        }

    }

    /// <summary>
    /// Only Cancel quits. OK and every other result value lead to a restart request.
    /// </summary>
    private void OnLoginOnAnotherDevice(MessageBoxResult res)
    {
        if (res == MessageBoxResult.Cancel)
        {
            Application.Quit();
        }
        else
        {
            LogicalWorld.Instance.RequestRestartApp();
        }
    }
    private void OnRestartAppConfirm(MessageBoxResult res)
    {
        LogicalWorld.Instance.RequestRestartApp();
    }

    private void OnQuitAppConfirm(MessageBoxResult res)
    {
        Application.Quit();
    }

    /// <summary>
    /// Tries to create the panel with isAwake false on every call. CheckCreateWindowTipsPanel
    /// returns at once when the field is already set, so the panel is built only once.
    /// </summary>
    public void OpenConfirmBuying(TipsPanelController.YesButtonClickHandler yesClickHandler = null, int price = 0, string confirmTile = "", string confirmContent = "")
    {
        CheckCreateWindowTipsPanel(false);
        if (tipsPanel != null)
        {
            tipsPanel.ShowConfirmBuying(yesClickHandler, price, confirmTile, confirmContent);
        }
    }

    /// <summary>
    /// Uses the same lazy panel creation as OpenConfirmBuying. With the default panelType None, the
    /// panel type passed on is None.
    /// </summary>
    public void OpenConfirmDescribe(string tipsTitle, string tipsContent, ETipsPanelType panelType = ETipsPanelType.None)
    {
        CheckCreateWindowTipsPanel(false);
        if (tipsPanel != null)
        {
            tipsPanel.ShowDescribe(tipsTitle, tipsContent, panelType);
        }
    }

}
