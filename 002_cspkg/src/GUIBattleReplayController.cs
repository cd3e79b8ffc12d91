/*
 * Runs the GUI for watching a battle replay, which only has an attack phase, so the scout methods
 * are empty. CreateUIsInAttack attaches exit and accelerate buttons, a timer, a restart button and
 * a dimming mask, and ShowInAttack activates the controls. During the replay tutorial, some
 * controls are hidden again. The restart button appears either when the battle ends with a result
 * other than victory or none, or two seconds after the victory building explosion. That explosion
 * event is subscribed in Init and removed in Reset. Restart closes the cloud and reloads the same
 * map and game mode, while exit stops the replay and returns through the shared world-map path.
 */
using UnityEngine;

public class GUIBattleReplayController : GUIBattleController
{
    /// <summary>
    /// Depth written to the mask's UISprite right after it is attached.
    /// </summary>
    private const int DEPTH_MASK = 30;

    public TextButton accelerateButton;
    public TextButton exitButton;
    public MatchTimeController matchTimeController;

    public UIButton restartButton;
    public UIButton mask;

    #region abstract function

    /// <summary>
    /// Init and Reset must be paired. The static event keeps this instance subscribed until Reset
    /// removes the handler.
    /// </summary>
    public override void Init()
    {
        LogicalGame.OnBuildingExplodeForVictoryFinished += OnBuildingExplodeForVictoryFinished;
    }

    public override void Reset()
    {
        accelerateButton = null;
	    exitButton = null;
        matchTimeController = null;

        restartButton = null;
        mask = null;

        LogicalGame.OnBuildingExplodeForVictoryFinished -= OnBuildingExplodeForVictoryFinished;
    }

    public override void Shutdown()
    {
    }

    public override void DispatchEvent(GUISystemEventObject e)
    {
    }
    #endregion

    public override void ShowInScout()
    {
    }

    /// <summary>
    /// Depends on CreateUIsInAttack having run, because the exit button, accelerate button and
    /// timer are used without null checks. The tutorial check runs last so that it can hide what
    /// was just shown.
    /// </summary>
    public override void ShowInAttack()
    {
        GUIManager.Instance.GUINavigationController.SetButtonVisible(ENavButtonType.WorldMap, false);

        exitButton.gameObject.SetActive(true);
        accelerateButton.gameObject.SetActive(true);

        matchTimeController.Init();

        ShowInAttack_CheckTutorial();
    }

    public override void CreateUIsInScout()
    {
    }

    public override void CreateUIsInAttack()
    {
        if (accelerateButton == null)
        {
            exitButton = AttachAsset<TextButton>(
                                                    EAssetTypeID.UIBtnTextButtonWarn,
                                                    new Vector3(-100, 50, 0),
                                                    EGUIAnchor.BottomRight,
                                                    EGUILayer.GUI, true);
            exitButton.SetTextType(TextButton.ETextButtonTextType.exit);
            exitButton.OnClickCallback = OnExitButtonClick;
        }

        if (accelerateButton == null)
        {
            accelerateButton = AttachAsset<TextButton>(
                                                        EAssetTypeID.UIBtnTextButtonWithIcon,
                                                         new Vector3(100, 50, 0),
                                                        EGUIAnchor.BottomLeft,
                                                        EGUILayer.GUI, true);
            accelerateButton.SetTextType(TextButton.ETextButtonTextType.Accelerate);
            accelerateButton.SetIconType(TextButton.ETextButtonIconType.IconX1);
            accelerateButton.OnClickCallback = OnAccelerateButtonClick;
        }

        if (matchTimeController == null)
        {
            matchTimeController = AttachAsset<MatchTimeController>(
                                                                    EAssetTypeID.MatchTimePanel,
                                                                    new Vector3(0, 100 + 150, 0f),
                                                                    EGUIAnchor.Center,
                                                                    EGUILayer.GUI, true);
        }

        if (restartButton == null)
        {
            restartButton = AttachAsset<UIButton>(
                                                EAssetTypeID.ReplayRestartButton,
                                                new Vector3(0, 0, 0),
                                                EGUIAnchor.Center,
                                                EGUILayer.GUI, true);
            // The true argument makes this an NGUI one-shot delegate, so it is removed after it
            // first fires.
            EventDelegate.Add(restartButton.onClick, OnReplayRestartButtonClick, true);   
        }


        if (mask == null)
        {
            // Attached through the GUIFactory directly, unlike the other widgets. Only when the
            // attach succeeds is its sprite depth forced to DEPTH_MASK.
            mask = GUIManager.Instance.GUIFactory.AttachAsset<UIButton>(EAssetTypeID.UICtlMaskAlpha50,
                                              new Vector3(0, 0, 0),
                                              EGUIAnchor.Center,
                                              EGUILayer.GUI, true);

            if (null != mask)
            {
                mask.GetComponent<UISprite>().depth = DEPTH_MASK;
            }
        }

        
    }

    #region UIs management
    protected void OnAccelerateButtonClick(TextButton button)
    {
        LogicalWorld.Instance.ToggleFrameRate();
        ChangeAccelerateButtonSprite(accelerateButton);
    }

    /// <summary>
    /// Stops the replay before starting the world-map return, then hides the replay controls. Each
    /// hide step is null-checked.
    /// </summary>
    protected void OnExitButtonClick(TextButton button)
    {
        LogicalWorld.Instance.Game.StopReplay();
        GUIManager.Instance.guiCallBackController.OnBackToWorldMapButtonClick();

        if (exitButton != null)
        {
            exitButton.gameObject.SetActive(false);
        }

        if (accelerateButton != null)
        {
            accelerateButton.gameObject.SetActive(false);
        }
        if(restartButton!=null)
        {
            restartButton.gameObject.SetActive(false);
        }
        
    }
    #endregion

    /// <summary>
    /// Only BattleEnded matters here, and the base handler is not called. A result other than
    /// MR_Victory and MR_None, such as a defeat, shows restart at once. A victory waits for
    /// OnBuildingExplodeForVictoryFinished, and MR_None shows nothing.
    /// </summary>
    public override void MatchStateChangedOnUIs(EMatchStatus status)
    {
        if (status == EMatchStatus.BattleEnded)
        {
            EMatchResult guiMatchResult = LogicalWorld.Instance.Game.MatchResult;
            bool isMatchWin = (guiMatchResult == EMatchResult.MR_Victory);
            if (!isMatchWin && (guiMatchResult != EMatchResult.MR_None))
            {
                ShowRestartButton();
                
            }
        }
    }

    /// <summary>
    /// CloseCloud either closes the loading cloud first or calls the callback directly. Either way,
    /// the current map id and game mode are reloaded.
    /// </summary>
    private void OnReplayRestartButtonClick()
    {
        GUIManager.Instance.guiCallBackController.CloseCloud(
            OnReplayRestartButtonClickCallback,
            LogicalWorld.Instance.CurrentMapID,
            LogicalWorld.Instance.Game.CurrentGameMode);
    }

    private void OnReplayRestartButtonClickCallback(int mapId, EGameMode gameMode)
    {
        LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode, true);
    }

    /// <summary>
    /// Fired by the static victory event. The restart button is shown through a world-timer
    /// callback with a 2000 delay instead of immediately.
    /// </summary>
    private void OnBuildingExplodeForVictoryFinished()
    {
        // 延时2秒显示再来一次
        LogicalWorld.Instance.WorldTimer.AddTimer(new GUITimer(ShowRestartButton, 1), 2000, false, 0);
    }

    /// <summary>
    /// Shared by the defeat path and the delayed victory path. It needs restartButton, mask and
    /// accelerateButton to exist. It shows restart with the mask, hides acceleration, and then lets
    /// the tutorial check hide restart and the mask again.
    /// </summary>
    private void ShowRestartButton()
    {
        restartButton.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        accelerateButton.gameObject.SetActive(false);

        ShowRestartButton_CheckTutorial();
    }

    /// <summary>
    /// While the replay tutorial is active, the timer, accelerate and exit controls are hidden
    /// right after ShowInAttack shows them.
    /// </summary>
    private void ShowInAttack_CheckTutorial()
    {
        if (MonoBehaviourSingleton<TutorialManager>.Instance.InReplayTutorial())
        {
            if(matchTimeController != null)
            {
                matchTimeController.gameObject.SetActive(false);
            }

            if (accelerateButton != null)
            {
                accelerateButton.gameObject.SetActive(false);
            }

            if(exitButton != null)
            {
                exitButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// While the replay tutorial is active, the restart button and the mask are hidden right after
    /// ShowRestartButton shows them.
    /// </summary>
    private void ShowRestartButton_CheckTutorial()
    {
        if (MonoBehaviourSingleton<TutorialManager>.Instance.InReplayTutorial())
        {
            if (restartButton != null)
            {
                restartButton.gameObject.SetActive(false);
            }
            if (mask != null)
            {
                mask.gameObject.SetActive(false);
            }
        }
    }
}
