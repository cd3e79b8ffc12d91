/*
 * Builds and manages the scene's navigation buttons, which sit anchored to the bottom screen
 * corners. Init calls CreateUIs, which reads the current scene type and creates only the buttons
 * that scene needs, skipping any type already found in navButtonList. All lookups go through
 * navButtonList: setting a callback, setting a tip count, getting a transform and setting
 * visibility each find the first button of the requested type and do nothing if none is listed.
 * Reset clears every listed button's click callback and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUINavigationController: IGUISubsystem
{
    public GUINavigationController()
    {
    }

    /// <summary>
    /// Layout values in pixels. CreateUIs turns them into offsets from the anchored corner to each
    /// button's centre.
    /// </summary>
    public const int NavButtonLargeSpaceH = 13;
    public const int NavButtonLargeSpaceV = 4;
    public const int NavButtonLargeWidth = 120;
    public const int NavButtonLargeHeight = 120;
    public const int NavButtonRoundWidth = 100;

    /// <summary>
    /// Holds the buttons that GetButton, and so every per-type setter, can find. Entries arrive
    /// only through RegisterButton, so a button that was never registered stays invisible to this
    /// controller.
    /// </summary>
    private List<NavButton> navButtonList = new List<NavButton>();
	
	public void Init()
	{
		CreateUIs();
	}

	public void Reset()
	{
        // Callbacks are cleared while the list still holds the buttons. Once Clear runs, this
        // controller can no longer reach them, and any button left alive would still call its old
        // handlers.
        ResetAllNavButtonCallback();
        navButtonList.Clear();
	}

	public void Shutdown()
	{
	}

	public void DispatchEvent(GUISystemEventObject e)
	{
	}

    protected void CreateUIs()
    {
        // With the factory disabled, no buttons are created, and the tutorial check at the end is
        // skipped too.
        if (!GUIFactory.Enable)
        {
            return;
        }

        ESceneType sceneType = GUIManager.Instance.CurrentSceneType;

        // Half a button's size is added because the offsets point at button centres: spaceH = 13 +
        // 120/2 = 73 and spaceV = 4 + 120/2 = 64.
        int spaceH = NavButtonLargeSpaceH + NavButtonLargeWidth / 2;
        int spaceV = NavButtonLargeSpaceV + NavButtonLargeHeight / 2;

        // The round button sits inward from the large corner button: 13 + 120 + 13 + 100/2 = 196.
        // The next round button is placed 100 + 13 further in, at 309.
        int spaceHRound = NavButtonLargeSpaceH + NavButtonLargeWidth + NavButtonLargeSpaceH + NavButtonRoundWidth / 2;
        int spaceHRound2 = spaceHRound + NavButtonRoundWidth + NavButtonLargeSpaceH;

        if (sceneType == ESceneType.PlayerBase)
        {
            // Each button is created only when GetButton finds none of its type, so calling
            // CreateUIs again does not duplicate buttons. The callbacks below are also set through
            // GetButton, so they take effect only if the new button is already listed by then.
            if (GetButton(ENavButtonType.WorldMap) == null)
            {
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(-spaceH, spaceV), EGUIAnchor.BottomRight);
                button.SetButtonType(ENavButtonType.WorldMap);
            }

            if (GetButton(ENavButtonType.PVELevel) == null)
            {
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonRound, new Vector3(-spaceHRound, spaceV), EGUIAnchor.BottomRight);
                button.SetButtonType(ENavButtonType.PVELevel);
                SetButtonCallback(ENavButtonType.PVELevel, OnButtonPVELevelCallback);
            }

            if (GetButton(ENavButtonType.PVILevel) == null)
            {
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonRound, new Vector3(-spaceHRound2, spaceV), EGUIAnchor.BottomRight);
                button.SetButtonType(ENavButtonType.PVILevel);
                // Only this button is created in the selected state.
                button.SetSelected(true);
                SetButtonCallback(ENavButtonType.PVILevel, OnButtonPVILevelCallback);
            }

            if (GetButton(ENavButtonType.AddBuilding) == null)
            {
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(spaceH, spaceV), EGUIAnchor.BottomLeft);
                button.SetButtonType(ENavButtonType.AddBuilding);
            }

            if (GetButton(ENavButtonType.Activity) == null)
            {
                // Uses a fixed position rather than the layout offsets computed above.
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIActivityNavButton, new Vector3(265, 50), EGUIAnchor.BottomLeft);
                button.SetButtonType(ENavButtonType.Activity);
                SetButtonCallback(ENavButtonType.Activity, OnButtonActivityCallback);
            }
        }
        else if (sceneType == ESceneType.WorldMap)
        {
            if (GetButton(ENavButtonType.BattleLog) == null)
            {
                // The world-map buttons are attached to the WorldMapGUI layer, unlike those for
                // the other scenes.
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(spaceH, spaceV), EGUIAnchor.BottomLeft, EGUILayer.WorldMapGUI);
                button.SetButtonType(ENavButtonType.BattleLog);
            }

            if (GetButton(ENavButtonType.Home) == null)
            {
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(-spaceH, spaceV), EGUIAnchor.BottomRight, EGUILayer.WorldMapGUI);
                button.SetButtonType(ENavButtonType.Home);
            }
            
            if (GetButton(ENavButtonType.WorldMapPlayIntroduction) == null)
            {
                NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonRound, new Vector3(-spaceHRound, spaceV), EGUIAnchor.BottomRight, EGUILayer.WorldMapGUI);
                button.SetButtonType(ENavButtonType.WorldMapPlayIntroduction);
                SetButtonCallback(ENavButtonType.WorldMapPlayIntroduction, OnButtonWorldMapPlayIntroductionCallback);
            }
        }
        else if (sceneType == ESceneType.Match)
        {
            // In a match, the bottom-right slot holds either a Home button or a WorldMap button.
            // Both use the same back-to-world-map click handler; only the button type differs.
            if (LogicalWorld.Instance.IsPendingIslandOnGUIWorldMap())
            {
                if (GetButton(ENavButtonType.Home) == null)
                {
                    NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(-spaceH, spaceV), EGUIAnchor.BottomRight);
                    button.SetButtonType(ENavButtonType.Home);
                    SetButtonCallback(ENavButtonType.Home, GUIManager.Instance.guiCallBackController.OnBackToWorldMapButtonClick);
                }
            }
            else if (WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE == LogicalWorld.Instance.PendingMapID && !GUIManager.Instance.MatchBattleController.IsRevengable)
            {
                if (GetButton(ENavButtonType.Home) == null)
                {
                    NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(-spaceH, spaceV), EGUIAnchor.BottomRight);
                    button.SetButtonType(ENavButtonType.Home);
                    SetButtonCallback(ENavButtonType.Home, GUIManager.Instance.guiCallBackController.OnBackToWorldMapButtonClick);
                }
            }
            else
            {
                if (GetButton(ENavButtonType.WorldMap) == null)
                {
                    NavButton button = GUIManager.Instance.GUIFactory.AttachAsset<NavButton>(EAssetTypeID.UIBtnNavButtonLarge, new Vector3(-spaceH, spaceV), EGUIAnchor.BottomRight);
                    button.SetButtonType(ENavButtonType.WorldMap);
                    SetButtonCallback(ENavButtonType.WorldMap, GUIManager.Instance.guiCallBackController.OnBackToWorldMapButtonClick);
                }
            }
        }

        // Runs after all buttons are created, so the tutorial can then adjust the PVI button's
        // visibility.
        CreateUIs_CheckTutorial();
    }
	
    public void RegisterButton(NavButton button)
    {
        // The Contains check keeps repeated registration of the same button from adding a second
        // entry.
        if (!navButtonList.Contains(button))
        {
            navButtonList.Add(button);
        }
    }

	/// <summary>
	/// Has no effect when no button of this type is listed. Assigning replaces any earlier
	/// callback.
	/// </summary>
	public void SetButtonCallback(ENavButtonType btnType, NavButton.NavButtonOnClickHandler callback)
	{
		NavButton button = GetButton(btnType);
		if(button != null)
		{
			button.OnClickCallback = callback;
		}
	}

    public void SetButtonTipsNumber(ENavButtonType btnType, int count)
    {
        NavButton button = GetButton(btnType);
        if (button != null)
        {
            button.SetTipsNumber(count);
        }
    }
	
	public NavButton GetButton(ENavButtonType btnType)
	{
		// Linear search that returns the first match. If two listed buttons share a type, the
		// later one is never returned.
		for(int i = 0; i < navButtonList.Count; i++){
			if(navButtonList[i].ButtonType == btnType){
				return navButtonList[i];
			}
		}
		return null;
	}

    public Transform GetButtonTransform(ENavButtonType btnType)
    {
        NavButton button = GetButton(btnType);
        if (button != null)
        {
            return button.transform;
        }
        return null;
    }

    public void SetButtonVisible(ENavButtonType btnType, bool visible)
    {
        // Only requests to show are filtered: the modules controller or a locked PVI tutorial can
        // block showing. Hiding always reaches SetActive(false) when the button exists.
        if (visible && !GUIManager.Instance.GUIModulesController.ShouldDisplaySlideMenuRelativeButton(btnType))
        {
            return;
        }

        if (SetButtonVisible_CheckTutorial(btnType, visible))
        {
            return;
        }

        Transform go = GetButtonTransform(btnType);
        if (go != null)
        {
            go.gameObject.SetActive(visible);
        }
    }

    private void OnButtonPVELevelCallback(NavButton button)
    {
        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.OpenPVELevelPanel(-1);
        }
    }

    private void OnButtonPVILevelCallback(NavButton button)
    {
        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.OpenPVILevelPanel(WorldMapObject.WorldTypePVIMode.None);
        }
    }

    private void OnButtonActivityCallback(NavButton button)
    {
        // The handler branches on the clicked button's type, so it can serve both a Registration
        // and an Activity button. Other types do nothing.
        switch (button.ButtonType)
        {
            case ENavButtonType.Registration:
                LogicalActivityData.CheckOpenRegistrationWindow();
                break;
            case ENavButtonType.Activity:
                LogicalActivityData.CheckOpenActivityWindow();
                break;
        }
    }

    private void OnButtonLotteryCallback(NavButton button)
    {
        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.OpenPlayerLotteryWindow();
        }
    }

    /// <summary>
    /// Closes any open popup tooltips before the introduction window opens.
    /// </summary>
    private void OnButtonWorldMapPlayIntroductionCallback(NavButton button)
    {
        GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
        string info = L10NUtil.GetText("TID_WORLDMAP_PLAY_INTRODUCTION_INFO");
        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.OpenPlayIntroductionWindow(info);
        }
    }

    public void RefreshLevelButtonTips()
    {
        SetButtonTipsNumber(ENavButtonType.PVELevel, StatusHistoryLogUtil.GetStatusValuePVE());
        // The PVI button shows one combined count. For example, 2 PVC entries and 3 PVI entries
        // display as 5.
        SetButtonTipsNumber(ENavButtonType.PVILevel, StatusHistoryLogUtil.GetStatusValuePVC() + StatusHistoryLogUtil.GetStatusValuePVI());
        // While PVP is locked, the WorldMap count is not updated and keeps whatever value it was
        // last given.
        if (!TutorialManager.IsPVPLocked())
        {
            SetButtonTipsNumber(ENavButtonType.WorldMap, StatusHistoryLogUtil.GetStatusValuePVP() + BattleLog.newHomeAttackedLogCount);
        }
    }

    protected void ResetAllNavButtonCallback()
    {
        // Guards against a null list.
        if (navButtonList == null)
        {
            return;
        }

        for (int i = 0; i < navButtonList.Count; ++i)
        {
            NavButton button = navButtonList[i];
            // Skips null entries in the list.
            if (button != null)
            {
                button.OnClickCallback = null;
            }
        }
    }

    private void CreateUIs_CheckTutorial()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.CheckPVIButtonVisible();
    }

    private bool SetButtonVisible_CheckTutorial(ENavButtonType btnType, bool visible)
    {
        // Returns true to block the request. Only a request to show the PVI button while the PVI
        // tutorial is locked is blocked.
        return (btnType == ENavButtonType.PVILevel && visible && TutorialManager.IsPVILocked());
    }
}
