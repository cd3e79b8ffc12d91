/*
 * A single popup window that hosts three alternative sub-panels: a plain confirm/cancel dialog, a
 * diamond-cost dialog for missing resources or time, and a troop-refill dialog with a gold cost.
 * Awake finds each sub-panel's labels, buttons and grids by child name, and RegisterDelegates
 * routes their buttons to one shared confirm handler, one cancel handler and one close handler.
 * Each public Show method activates one sub-panel, deactivates the other two, fills its widgets,
 * stores the caller's confirm callback and sets needDiamondNum. On confirm, needDiamondNum is
 * compared with the player's diamonds, which decides between running the callback and opening the
 * recharge panel. Tutorial hooks run after each Show and when the window closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfirmPanel : GUIWindow
{
    /// <summary>
    /// Child object names that Awake and the grid-filling code search for; the same button names
    /// are reused under each sub-panel root.
    /// </summary>
    private static readonly string NAME_ConfirmPanel_Cancel = "ConfirmPanel_Cancel";
    private static readonly string NAME_PanelTitle = "PanelTitle";
    private static readonly string NAME_CancelButton = "CancelButton";
    private static readonly string NAME_ConfirmButton = "ConfirmButton";
    private static readonly string NAME_ConfirmButtonTitle = "ConfirmButtonTitle";
    private static readonly string NAME_CancelButtonTitle = "CancelButtonTitle";
    private static readonly string NAME_PanelContent = "PanelContent";
    private static readonly string NAME_CloseButton = "CloseButton";
    private static readonly string NAME_ConfirmPanel_Diamond = "ConfirmPanel_Diamond";
    private static readonly string NAME_ResourceGrid = "ResourceGrid";
    private static readonly string NAME_ResourceNum = "ResourceNumLabel";
    private static readonly string NAME_ResourceIcon = "ResourceIcon";
    private static readonly string NAME_DiamondNumLabel = "DiamondNumLabel";
    private static readonly string NAME_OkButtonTitle = "OkName";
    private static readonly string NAME_TroopPanel = "ConfirmPanel_Troop";
    private static readonly string NAME_GoldCostLabel = "GoldCostLabel";
    private static readonly string NAME_TroopGrid = "TroopGrid";

    /// <summary>
    /// Widgets of the plain confirm/cancel sub-panel, filled in Awake; any of them stays null if
    /// its child is not found, which is why every use below is null-checked.
    /// </summary>
    private GameObject CancelPanel = null;
    private UILabel CancelPanelTitle = null;
    private UILabel CancelPanelContent = null;
    private UILabel CancelPanelConfirmButtonTitle = null;
    private UILabel CancelPanelCancelButtonTitle = null;
    private UIButton CancelPanelConfirmButton = null;
    private UIButton CancelPanelCancelButton = null;

    private GameObject DiamondPanel = null;
    private UILabel DiamondPanelTitle = null;
    private UILabel DiamondPanelContent = null;
    private UILabel DiamondPanelDiamondNumLabel = null;
    private UIButton DiamondPanelConfirmButton = null;
    private UIButton DiamondPanelCancelButton = null;
    private UIGrid DiamondPanelResourceGrid = null;
    private GameObject DiamondPanelOkButtonTitle = null;

    private GameObject TroopPanel = null;
    private UILabel TroopPanelGoldCostLabel = null;
    private UIGrid TroopPanelTroopGrid = null;
    private UIButton TroopPanelConfirmButton = null;
    private UIButton TroopPanelCancelButton = null;

    private UIButton CloseButton = null;
    private UIPanel panel = null;
    /// <summary>
    /// Diamonds the current confirm will cost. Only ShowDiamondPanel sets it above 0; every other
    /// Show method resets it to 0, so their confirm check passes whenever the diamond count is not
    /// negative.
    /// </summary>
    private int needDiamondNum = 0;
    /// <summary>
    /// True only while a diamond panel opened with isWithFriendsHelp is up. It swaps the close
    /// button for the return button and makes mask, return and confirm clicks act on the friends
    /// help panel.
    /// </summary>
    private bool isFriendsHelpPanelShowing = false;

    /// <summary>
    /// Each lookup passes true as the last argument and stores a component only when the child
    /// object exists, so a missing child leaves its field null rather than throwing here.
    /// </summary>
    protected override void Awake()
    {
        CancelPanel = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_ConfirmPanel_Cancel, true);

        // Title and content are searched from the window root, not from CancelPanel, so the same
        // lookup also fills the diamond panel's title and content fields below.
        GameObject panelGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_PanelTitle, true);
        if (panelGameObject != null)
        {
            CancelPanelTitle = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_PanelContent, true);
        if (panelGameObject != null)
        {
            CancelPanelContent = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(CancelPanel, NAME_ConfirmButtonTitle, true);
        if (panelGameObject != null)
        {
            CancelPanelConfirmButtonTitle = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(CancelPanel, NAME_CancelButtonTitle, true);
        if (panelGameObject != null)
        {
            CancelPanelCancelButtonTitle = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(CancelPanel, NAME_ConfirmButton, true);
        if (panelGameObject != null)
        {
            CancelPanelConfirmButton = panelGameObject.GetComponent<UIButton>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(CancelPanel, NAME_CancelButton, true);
        if (panelGameObject != null)
        {
            CancelPanelCancelButton = panelGameObject.GetComponent<UIButton>();
        }


        // The diamond sub-panel's title and content use the same root-level search as the cancel
        // panel's; its other widgets are searched inside DiamondPanel, so same-named buttons in
        // other sub-panels are not picked up.
        DiamondPanel = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_ConfirmPanel_Diamond, true);
        panelGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_PanelTitle, true);
        if (panelGameObject != null)
        {
            DiamondPanelTitle = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_PanelContent, true);
        if (panelGameObject != null)
        {
            DiamondPanelContent = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(DiamondPanel, NAME_DiamondNumLabel, true);
        if (panelGameObject != null)
        {
            DiamondPanelDiamondNumLabel = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(DiamondPanel, NAME_ConfirmButton, true);
        if (panelGameObject != null)
        {
            DiamondPanelConfirmButton = panelGameObject.GetComponent<UIButton>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(DiamondPanel, NAME_CancelButton, true);
        if (panelGameObject != null)
        {
            DiamondPanelCancelButton = panelGameObject.GetComponent<UIButton>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(DiamondPanel, NAME_ResourceGrid, true);
        if (panelGameObject != null)
        {
            DiamondPanelResourceGrid = panelGameObject.GetComponent<UIGrid>();
        }
        // CloseButton is searched only under DiamondPanel and is the only button wired to
        // CloseConfirmPaneOnly.
        panelGameObject = GameObjectUtil.GetChildGameObject(DiamondPanel, NAME_CloseButton, true);
        if (panelGameObject != null)
        {
            CloseButton = panelGameObject.GetComponent<UIButton>();
        }
        // Kept as a GameObject rather than a label because it is only shown or hidden: visible for
        // the free speed-up variant, hidden when a diamond cost is shown.
        DiamondPanelOkButtonTitle = GameObjectUtil.GetChildGameObject(DiamondPanel, NAME_OkButtonTitle, true);

        // Troop sub-panel widgets are all searched inside TroopPanel.
        TroopPanel = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_TroopPanel, true);
        panelGameObject = GameObjectUtil.GetChildGameObject(TroopPanel, NAME_GoldCostLabel, true);
        if (panelGameObject != null)
        {
            TroopPanelGoldCostLabel = panelGameObject.GetComponent<UILabel>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(TroopPanel, NAME_TroopGrid, true);
        if (panelGameObject != null)
        {
            TroopPanelTroopGrid = panelGameObject.GetComponent<UIGrid>();
        }
        panelGameObject = GameObjectUtil.GetChildGameObject(TroopPanel, NAME_ConfirmButton, true);
        if (panelGameObject != null)
        {
            TroopPanelConfirmButton = panelGameObject.GetComponent<UIButton>();
        }
        // The troop panel's cancel action comes from its child named CloseButton, not
        // CancelButton, and is wired to OnCancelButtonClick.
        panelGameObject = GameObjectUtil.GetChildGameObject(TroopPanel, NAME_CloseButton, true);
        if (panelGameObject != null)
        {
            TroopPanelCancelButton = panelGameObject.GetComponent<UIButton>();
        }

        // Kept so that ShowDiamondPanel can change the sorting order.
        panel = this.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Three confirm buttons share OnPanelConfirmButtonClick, so what confirm does depends only on
    /// the callback and needDiamondNum set by the latest Show call. Any button added here must also
    /// be removed in UnRegisterDelegates with the same handler.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();
        if (CancelPanelConfirmButton != null)
        {
            EventDelegate.Add(CancelPanelConfirmButton.onClick, OnPanelConfirmButtonClick);
        }
        if (CancelPanelCancelButton != null)
        {
            EventDelegate.Add(CancelPanelCancelButton.onClick, OnCancelButtonClick);
        }
        if (DiamondPanelConfirmButton != null)
        {
            EventDelegate.Add(DiamondPanelConfirmButton.onClick, OnPanelConfirmButtonClick);
        }
        if (TroopPanelConfirmButton != null)
        {
            EventDelegate.Add(TroopPanelConfirmButton.onClick, OnPanelConfirmButtonClick);
        }
        if (DiamondPanelCancelButton != null)
        {
            EventDelegate.Add(DiamondPanelCancelButton.onClick, OnCancelButtonClick);
        }
        if (CloseButton != null)
        {
            EventDelegate.Add(CloseButton.onClick, CloseConfirmPaneOnly);
        }
        if (TroopPanelCancelButton != null)
        {
            EventDelegate.Add(TroopPanelCancelButton.onClick, OnCancelButtonClick);
        }
    }

    /// <summary>
    /// Mirrors RegisterDelegates pair by pair, using the same null checks, so that each Add has a
    /// matching Remove.
    /// </summary>
    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();
        if (CancelPanelConfirmButton != null)
        {
            EventDelegate.Remove(CancelPanelConfirmButton.onClick, OnPanelConfirmButtonClick);
        }
        if (CancelPanelCancelButton != null)
        {
            EventDelegate.Remove(CancelPanelCancelButton.onClick, OnCancelButtonClick);
        }
        if (DiamondPanelConfirmButton != null)
        {
            EventDelegate.Remove(DiamondPanelConfirmButton.onClick, OnPanelConfirmButtonClick);
        }
        if (TroopPanelConfirmButton != null)
        {
            EventDelegate.Remove(TroopPanelConfirmButton.onClick, OnPanelConfirmButtonClick);
        }
        if (DiamondPanelCancelButton != null)
        {
            EventDelegate.Remove(DiamondPanelCancelButton.onClick, OnCancelButtonClick);
        }
        if (CloseButton != null)
        {
            EventDelegate.Remove(CloseButton.onClick, CloseConfirmPaneOnly);
        }
        if (TroopPanelCancelButton != null)
        {
            EventDelegate.Remove(TroopPanelCancelButton.onClick, OnCancelButtonClick);
        }
    }
    /// <summary>
    /// The handlers in this class pass Confirm, Cancel or Close to Hide; the tutorial check uses
    /// that value to tell a confirm apart from any other way of closing.
    /// </summary>
    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        OnWindowClosed_CheckTutorial(closeType);
    }
    /// <summary>
    /// When the diamond panel was opened over the friends help panel, which ShowDiamondPanel hid,
    /// clicking the mask brings that panel back.
    /// </summary>
    protected override void OnBtnMaskClick()
    {
        base.OnBtnMaskClick();
        if (isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpPanel();
        }
    }

    /// <summary>
    /// Same restore as the mask click; in friends-help mode the return button is the visible one
    /// because ShowDiamondPanel hides the close button.
    /// </summary>
    protected override void OnReturnButtonClick()
    {
        base.OnReturnButtonClick();
        if(isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpPanel();
        }
    }

    /// <summary>
    /// Opens the plain dialog as an exclusive window. The callback is stored only when CancelPanel
    /// exists, and it replaces any earlier callback.
    /// </summary>
    public void ShowCanelPanel(string title, string content, string confirmButtonTitle, string cancelButonTtile, ConfirmButtonClickHandler confirmHandler)
    {
        // Clears friends-help mode first, so the mask and return buttons do not reopen the friends
        // help panel for this dialog.
        ResetFriendsHelpState();
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        needDiamondNum = 0;
        if (DiamondPanel != null)
        {
            DiamondPanel.SetActive(false);
        }
        if(TroopPanel != null)
        {
            TroopPanel.SetActive(false);
        }
        if (CancelPanel != null)
        {
            CancelPanel.SetActive(true);
            if (CancelPanelTitle != null)
            {
                CancelPanelTitle.text = title;
            }
            if (CancelPanelContent != null)
            {
                CancelPanelContent.text = content;
            }
            if (CancelPanelConfirmButtonTitle != null)
            {
                CancelPanelConfirmButtonTitle.text = confirmButtonTitle;
            }
            if (CancelPanelCancelButtonTitle != null)
            {
                CancelPanelCancelButtonTitle.text = cancelButonTtile;
            }
            OnConfirmButtonClick = confirmHandler;
        }
    }

    /// <summary>
    /// Same steps as ShowCanelPanel, except that the window is shown in Float mode instead of
    /// Exclusive.
    /// </summary>
    public void ShowDeleteFriendConfirmPanel(string title, string content, string confirmButtonTitle, string cancelButonTtile, ConfirmButtonClickHandler confirmHandler)
    {
        ResetFriendsHelpState();
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
        needDiamondNum = 0;
        if (DiamondPanel != null)
        {
            DiamondPanel.SetActive(false);
        }
        if (TroopPanel != null)
        {
            TroopPanel.SetActive(false);
        }
        if (CancelPanel != null)
        {
            CancelPanel.SetActive(true);
            if (CancelPanelTitle != null)
            {
                CancelPanelTitle.text = title;
            }
            if (CancelPanelContent != null)
            {
                CancelPanelContent.text = content;
            }
            if (CancelPanelConfirmButtonTitle != null)
            {
                CancelPanelConfirmButtonTitle.text = confirmButtonTitle;
            }
            if (CancelPanelCancelButtonTitle != null)
            {
                CancelPanelCancelButtonTitle.text = cancelButonTtile;
            }
            OnConfirmButtonClick = confirmHandler;
        }
    }

    //判斷信用不夠時出彈框
    public void ShowDiamondPanel(string title, string content, ConfirmButtonClickHandler confirmHandler, List<ShortageOfResource> resourceList, int DiamondForTime, bool bShowResourceList = true, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive,bool isAboveAll = false, bool isWithFriendsHelp = false)
    {
        // The flag comes from the caller here, while the other Show methods clear it. In
        // friends-help mode the friends help panel is hidden now and brought back by a mask click
        // or return click, or closed for good on a confirm that has enough diamonds.
        isFriendsHelpPanelShowing = isWithFriendsHelp;
        if (isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.HideFriendsHelpPanel();
        }

        // btnClose and btnReturn come from the base window. Exactly one of them is shown,
        // depending on the flag.
        if (btnClose != null)
        {
            btnClose.gameObject.SetActive(!isFriendsHelpPanelShowing);
        }
        if(btnReturn != null)
        {
            btnReturn.gameObject.SetActive(isFriendsHelpPanelShowing);
        }

        // Show runs before any widget is filled, and needDiamondNum is reset so that a failure
        // below cannot leave the previous dialog's cost in place.
        Show(null, EGUIWindowPriority.Normal, mode);
        needDiamondNum = 0;
        if (CancelPanel != null)
        {
            CancelPanel.SetActive(false);
        }
        if (TroopPanel != null)
        {
            TroopPanel.SetActive(false);
        }
        if (DiamondPanel != null)
        {
            DiamondPanel.SetActive(true);
            if (DiamondPanelTitle != null)
            {
                DiamondPanelTitle.text = title;
            }
            if (DiamondPanelContent != null)
            {
                DiamondPanelContent.text = content;
            }

            // The callback is assigned with =, so it replaces the one stored by an earlier Show
            // call instead of adding to it.
            OnConfirmButtonClick = confirmHandler;
            if (DiamondPanelResourceGrid != null)
            {
                if (resourceList != null)
                {
                    // Grows the grid by cloning its first child until there is one item per
                    // shortage; the grid needs at least one template child, because GetChild(0) is
                    // used as the source.
                    while (DiamondPanelResourceGrid.gameObject.transform.childCount < resourceList.Count)
                    {
                        NGUITools.AddChild(DiamondPanelResourceGrid.gameObject, DiamondPanelResourceGrid.gameObject.transform.GetChild(0).gameObject);
                    }
                }
                //隐藏未使用的ResourceItem
                for (int i = 0; i < DiamondPanelResourceGrid.gameObject.transform.childCount; i++)
                {
                    // Every item, including leftovers from an earlier call with a longer list, is
                    // hidden first; only the items filled below become visible again.
                    DiamondPanelResourceGrid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
                }

                // With bShowResourceList false the items stay hidden, but the list is still
                // counted into the diamond cost further down.
                if (resourceList != null && bShowResourceList)
                {
                    int count = 0;
                    foreach (ShortageOfResource resource in resourceList)
                    {
                        // Items are filled in list order from child 0 onward; the growth loop
                        // above makes sure child index count exists for every entry.
                        GameObject resourceItem = DiamondPanelResourceGrid.gameObject.transform.GetChild(count).gameObject;
                        resourceItem.SetActive(true);
                        UILabel numLabel = NGUIUtils.FindChildUILabel(resourceItem, NAME_ResourceNum);
                        if (numLabel != null)
                        {
                            numLabel.text = resource.ShortageCount.ToString();
                        }
                        UISprite iconSprite = NGUIUtils.FindChildUISprite(resourceItem, NAME_ResourceIcon);
                        if (iconSprite != null)
                        {
                            iconSprite.spriteName = GUISpriteUtil.GetResourceIconByType(resource.ResourceType);
                            iconSprite.KeepAspectRatioBasedOnWidth();
                        }
                        ++count;
						// Called after the icon and number are set, so for the types it hides, the
						// item stays active but shows neither its icon nor its number.
						SetIconAndNumVisibleByResourceType (iconSprite, numLabel, resource.ResourceType);
                    }

                    if (count > 1)
                    {
                        // Shifts the grid left by half its total spread so the items sit centred.
                        // For example, 3 items with cellWidth 100 give -1.0 * 2 / 2 * 100 = -100,
                        // and 2 items with cellWidth 80 give -40. The float factor makes the
                        // division by 2 a float division.
                        float offsetX = -1.0f * (count - 1) / 2 * DiamondPanelResourceGrid.cellWidth;
                        DiamondPanelResourceGrid.transform.localPosition = new Vector3(offsetX, 0.0f, 0);
                    }
                }
            }
            // The OK caption is hidden because this variant shows a diamond amount instead; the
            // free speed-up variant does the opposite.
            if (DiamondPanelOkButtonTitle != null)
            {
                DiamondPanelOkButtonTitle.SetActive(false);
            }
            if (DiamondPanelDiamondNumLabel != null)
            {
                // The row holding the count label is reactivated because
                // ShowDiamondPanelForFreeSpeedUpTime deactivates it.
                DiamondPanelDiamondNumLabel.transform.parent.gameObject.SetActive(true);
                List<ShortageOfResource> resourceListHasDiamond = new List<ShortageOfResource>();
                int DiamondNum = 0;//資源換算的鑽石量
                if (resourceList != null)
                {
                    foreach (ShortageOfResource sorObj in resourceList)
                    {
                        // Elite attack attempts and diamonds convert one to one, so a shortage of
                        // 10 adds 10.
                        if (sorObj.ResourceType == EResourceType.EliteLevelAttackTimes ||
                                sorObj.ResourceType == EResourceType.Diamond)
                        {
                            DiamondNum += sorObj.ShortageCount; //精英挑戰次數和鑽石1:1
                        }
                        else if(sorObj.ResourceType == EResourceType.Stamina)
                        {
                            // Stamina adds the price of the next stamina purchase for today's buy
                            // count; its ShortageCount is not used.
                            DiamondNum += DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay());
                        }
                        else if (sorObj.ResourceType == EResourceType.SweepTicket)
                        {
                            // Sweep tickets cost 5 diamonds each, so a shortage of 3 adds 15.
                            DiamondNum += sorObj.ShortageCount * 5;//单个扫荡令由5个钻石换
                        }
                        else
                        {
                            // All other types are collected and converted together in one call
                            // after the loop.
                            resourceListHasDiamond.Add(sorObj);
                        }
                    }
                    // Example: a diamond shortage of 10, two sweep tickets and DiamondForTime 7
                    // give 10 + 2 * 5 + 7 = 27, plus whatever the conversion returns for the
                    // remaining list.
                    DiamondNum += OperationUtil.GetDiamondNumForShortageOfResource(resourceListHasDiamond);
                }
                // The time part is added even when resourceList is null, so a speed-up cost alone
                // still shows up.
                DiamondNum += DiamondForTime;
                DiamondPanelDiamondNumLabel.text = StringUtil.FormatNumber(DiamondNum);
                // Stored for OnPanelConfirmButtonClick, which compares it with the player's
                // diamonds before running the callback.
                needDiamondNum = DiamondNum;
                NGUIUtils.AutoAdjustSpritePositionToLabel(DiamondPanelDiamondNumLabel);
            }
        }

        // isAboveAll puts the panel at sorting order 13, otherwise at 0. Only this method writes
        // SortingOrder, so the other Show methods keep the value it last set.
        if (panel != null)
        {
            if (isAboveAll)
            {
                panel.SortingOrder = 13;
            }
            else
            {
                panel.SortingOrder = 0;
            }
        }
        ShowDiamondPanel_CheckTutorial();
    }

	/// <summary>
	/// Stamina, sweep ticket and elite attack items, whose cost is not a plain count of that
	/// resource, show neither icon nor number; every other type shows both.
	/// </summary>
	protected void SetIconAndNumVisibleByResourceType(UISprite icon, UILabel num, EResourceType type){
		if (type == EResourceType.Stamina || type == EResourceType.SweepTicket || type == EResourceType.EliteLevelAttackTimes) {
			icon.gameObject.SetActive (false);
			num.gameObject.SetActive (false);
		} else {
			icon.gameObject.SetActive (true);
			num.gameObject.SetActive (true);
		}
	}

    /// <summary>
    /// Reuses the diamond sub-panel with no cost: all resource items and the diamond count row are
    /// hidden and the OK caption is shown. needDiamondNum stays 0, so confirm always runs the
    /// callback.
    /// </summary>
    public void ShowDiamondPanelForFreeSpeedUpTime(string title, string content, ConfirmButtonClickHandler confirmHandler)
    {
        ResetFriendsHelpState();
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        needDiamondNum = 0;
        if (CancelPanel != null)
        {
            CancelPanel.SetActive(false);
        }
        if (TroopPanel != null)
        {
            TroopPanel.SetActive(false);
        }
        if (DiamondPanel != null)
        {
            DiamondPanel.SetActive(true);
            if (DiamondPanelTitle != null)
            {
                DiamondPanelTitle.text = title;
            }
            if (DiamondPanelContent != null)
            {
                DiamondPanelContent.text = content;
            }

            OnConfirmButtonClick = confirmHandler;
            if (DiamondPanelResourceGrid != null)
            {
                //隐藏未使用的ResourceItem
                for (int i = 0; i < DiamondPanelResourceGrid.gameObject.transform.childCount; i++)
                {
                    DiamondPanelResourceGrid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (DiamondPanelDiamondNumLabel != null)
            {
                // The parent row is hidden, not only the label, so no diamond icon is left showing
                // without a number.
                DiamondPanelDiamondNumLabel.transform.parent.gameObject.SetActive(false);
            }
            if (DiamondPanelOkButtonTitle != null)
            {
                DiamondPanelOkButtonTitle.SetActive(true);
            }
        }
        ShowDiamondPanelForFreeSpeedUpTime_CheckTutorial();
    }

    /// <summary>
    /// Opens the troop-refill dialog. The gold cost is only displayed; the confirm check uses
    /// needDiamondNum, which is 0 here.
    /// </summary>
    public void ShowTroopPanel(ConfirmButtonClickHandler confirmHandler, List<SupplyTroopInfo> troopList, int GoldNum)
    {
        ResetFriendsHelpState();
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        needDiamondNum = 0;
        if (CancelPanel != null)
        {
            CancelPanel.SetActive(false);
        }
        if (DiamondPanel != null)
        {
            DiamondPanel.SetActive(false);
        }
        if (TroopPanel != null)
        {
            TroopPanel.SetActive(true);
        }

        // The localized title and content are written through the cancel panel's fields, which
        // came from the root-level lookup in Awake, while CancelPanel itself is inactive.
        if (CancelPanelTitle != null)
        {
            CancelPanelTitle.text = L10NUtil.GetText("TID_POPUP_REFILL_ALL_TITLE");
        }
        if (CancelPanelContent != null)
        {
            CancelPanelContent.text = L10NUtil.GetText("TID_POPUP_REFILL_ALL");
        }
        OnConfirmButtonClick = confirmHandler;
        if (TroopPanelTroopGrid != null)
        {
            if (troopList != null)
            {
                // Same clone-then-hide scheme as the diamond resource grid; child 0 serves as the
                // template and must exist.
                while (TroopPanelTroopGrid.gameObject.transform.childCount < troopList.Count)
                {
                    NGUITools.AddChild(TroopPanelTroopGrid.gameObject, TroopPanelTroopGrid.gameObject.transform.GetChild(0).gameObject);
                }
            }
            //隐藏未使用的ResourceItem
            for (int i = 0; i < TroopPanelTroopGrid.gameObject.transform.childCount; i++)
            {
                TroopPanelTroopGrid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
            }

            // The counter is declared outside the null check, so a null troopList leaves every
            // item hidden and skips the centring.
            int count = 0;
            if (troopList != null)
            foreach (SupplyTroopInfo troopInfo in troopList)
            {
                GameObject troopItem = TroopPanelTroopGrid.gameObject.transform.GetChild(count).gameObject;
                troopItem.SetActive(true);
                UILabel numLabel = NGUIUtils.FindChildUILabel(troopItem, "TroopNumLabel");
                if (numLabel != null)
                {
                    numLabel.text = troopInfo.soldierNum.ToString();
                }
                UISprite iconSprite = NGUIUtils.FindChildUISprite(troopItem, "TroopIcon");
                if (iconSprite != null)
                {
                    iconSprite.spriteName = GUISpriteUtil.GetSoldierHeadSpriteName(troopInfo.soldierType);
                    iconSprite.KeepAspectRatioBasedOnWidth();
                }
                ++count;
            }

            if (count > 1)
            {
                // Same centring formula as the resource grid. Here Reposition is called after
                // moving the grid, so the grid lays out the newly activated items.
                float offsetX = -1.0f * (count - 1) / 2 * TroopPanelTroopGrid.cellWidth;
                TroopPanelTroopGrid.transform.localPosition = new Vector3(offsetX, 0.0f, 0);
                TroopPanelTroopGrid.Reposition();  
            }
        }
        if (TroopPanelGoldCostLabel != null)
        {
            TroopPanelGoldCostLabel.text = StringUtil.FormatNumber(GoldNum);
            NGUIUtils.AutoAdjustSpritePositionToLabel(TroopPanelGoldCostLabel);
        }
        ShowTroopPanel_CheckTutorial();
    }

    /// <summary>
    /// Runs for every confirm button. With too few diamonds it closes the dialog with the Close
    /// type, opens the recharge panel and does not run the callback; otherwise it closes with the
    /// Confirm type and runs the callback.
    /// </summary>
    private void OnPanelConfirmButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();
        // Example: needDiamondNum 27 with 20 diamonds held takes the recharge branch, and 27 with
        // 30 held proceeds. Equal amounts proceed.
        if (needDiamondNum > DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond))
        {
            CloseConfirmPaneOnly();
            if (GUIManager.Instance.GUIPlayerBaseController != null)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowRechargeConfirmPanel();
            }
        }
        else
        {
            // Hide comes before the callback, so a callback that opens this panel again is not
            // closed by this Hide.
            Hide(EWindowCloseType.Confirm);
            if (OnConfirmButtonClick != null)
            {
                OnConfirmButtonClick();
            }
            // After a successful confirm in friends-help mode, the friends help window is closed
            // instead of being restored.
            if (isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null)
            {
                GUIManager.Instance.GUIPlayerBaseController.CloseFriendsHelpWindow();
            }
        }
    }

    /// <summary>
    /// Shared by all cancel buttons. It does not restore the friends help panel, unlike mask and
    /// return clicks.
    /// </summary>
    private void OnCancelButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();
        Hide(EWindowCloseType.Cancel);
    }

    /// <summary>
    /// Puts the window back into normal mode: flag off, close button shown and return button
    /// hidden. ShowDiamondPanel is the only Show method that sets up friends-help mode instead.
    /// </summary>
    private void ResetFriendsHelpState()
    {
        isFriendsHelpPanelShowing = false;
        if (btnClose != null)
        {
            btnClose.gameObject.SetActive(true);
        }
        if (btnReturn != null)
        {
            btnReturn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes with the Close type. It is used for the diamond panel's close button and on the
    /// not-enough-diamonds path, and in neither case does it run the callback.
    /// </summary>
    private void CloseConfirmPaneOnly()
    {
        OperationUtil.PlayCommonButtonClickedSound();
        Hide(EWindowCloseType.Close);
    }

    #region UIHandler
    /// <summary>
    /// Parameterless callback that receives control after a confirm that had enough diamonds.
    /// </summary>
    public delegate void ConfirmButtonClickHandler();
    /// <summary>
    /// Private event that each Show method overwrites; it is never cleared, so it still holds the
    /// last callback after the window closes.
    /// </summary>
    private event ConfirmButtonClickHandler OnConfirmButtonClick;
    #endregion UIHandler

    /// <summary>
    /// While the tutorial targets an instant build, upgrade or training step, the indicator points
    /// at the diamond confirm button with the instant-finish tip.
    /// </summary>
    private void ShowDiamondPanel_CheckTutorial()
    {
        ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (op == ETutorialOp.Build_Instant ||
            op == ETutorialOp.Upgrade_Instant ||
            op == ETutorialOp.TrainTroops_Instant ||
            op == ETutorialOp.TrainTroops_InstantAll)
        {
            if (DiamondPanelConfirmButton != null)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(
                    DiamondPanelConfirmButton.transform,
                    new Vector3(),
                    L10NUtil.InstantFinishTip,
                    false, true, 0, 0, 0);
            }
        }
        // For the SoldierLoss step the tutorial target moves to the diamond confirm button.
        if (op == ETutorialOp.SoldierLoss)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(DiamondPanelConfirmButton.transform);
        }
    }

    /// <summary>
    /// After any close during the mainline tutorial, the indicator goes back to the tutorial's own
    /// target transform, without a tip, so it no longer points into this closed window.
    /// </summary>
    private void OnWindowClosed_CheckTutorial(EWindowCloseType closeType)
    {
        ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (op != ETutorialOp.None &&
            MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial())
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(
                MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetTransform(),
                new Vector3(),
                null,
                false, true, 0, 0, 0);
        }

        // A SoldierLoss step closed any way other than Confirm is forced to count as accomplished,
        // so the tutorial does not wait for a confirm that never comes.
        if (op == ETutorialOp.SoldierLoss &&
            closeType != EWindowCloseType.Confirm)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.ForceBranchTutorialAccomplished(ETutorialOp.SoldierLoss);
        }
    }

    /// <summary>
    /// Shows the SoldierLoss step on the troop confirm button; when another step is active, a
    /// pending SoldierLoss branch is dropped instead.
    /// </summary>
    private void ShowTroopPanel_CheckTutorial()
    {
        ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (op == ETutorialOp.SoldierLoss)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(TroopPanelConfirmButton.transform);
        }
        else
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.RemovePendingBranchTutorial(ETutorialOp.SoldierLoss);
        }
    }

    /// <summary>
    /// During SoldierLoss, moves the tutorial target to the troop confirm button, even though this
    /// variant shows the diamond sub-panel.
    /// </summary>
    private void ShowDiamondPanelForFreeSpeedUpTime_CheckTutorial()
    {
        ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (op == ETutorialOp.SoldierLoss)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(TroopPanelConfirmButton.transform);
        }
    }
}
