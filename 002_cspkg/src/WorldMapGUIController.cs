/*
 * Runs the world map screen's top-level UI: opening and closing the loading cloud, starting
 * levels, and handling the battle log and home navigation buttons. Start opens the cloud and
 * registers OnNavButtonCallback for the BattleLog and Home buttons. OnEnable and OnDisable
 * subscribe and unsubscribe the new-battle-log and world-map-data-ready events as a pair.
 * StartLevel records the chosen map in GUIManager.currentMatchMapID. When the player comes back to
 * the map, CheckAndDisplaySuccessEffect reads that id to centre the camera and refresh task and
 * mail counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapGUIController : MonoBehaviour, IGUISubsystem 
{
	public const float StartUpAnimationDelay = 1;
    /// <summary>
    /// Static, so it outlives this component; OnToggleToWorldMap reads it to open the battle log
    /// after a replay, then clears it.
    /// </summary>
    public static bool openBattleLogAfterReplay = false;

	public WorldMapSceneGUILoader WorldMapSceneGUILoader;

    protected NewLoadingCloud loadingCloud;
	public Light SceneLight;

    //refresh world map island cost diamond 
    private int buyRefreshNewIslandId = 0;

	public void Init ()
	{
	}

	public void Reset ()
	{
	}

	public void Shutdown ()
	{
        // Both help-panel flags are cleared so they do not carry over to the next time the world
        // map is shown.
        PlayerHelpUtils.isShouldShowPlayerPanelWhenBack = false;
        PlayerHelpUtils.isShowPlayerHelpPanelFromDefenseMode = false;
	}

	public void DispatchEvent (GUISystemEventObject e)
	{
	}

    void Awake()
    {
        // loadingCloud stays null if the common controller is missing; every use of it below
        // checks for null first.
        if (GUIManager.Instance.GUICommonController != null)
        {
            loadingCloud = GUIManager.Instance.GUICommonController.LoadingCloud;
        }
    }

	// Use this for initialization
	new public void OnEnable ()
	{
        RegisterEvents();
	}

	new public void OnDisable ()
	{
        UnRegisterEvents();
	}

	void Start()
	{
		WICore.InternalLog ( "WorldMapGUIController Start, time is " + Time.realtimeSinceStartup );
        OpenCloud();
        // Both buttons share one handler, which switches on the button type.
        GUIManager.Instance.GUINavigationController.SetButtonCallback(ENavButtonType.BattleLog, OnNavButtonCallback);
        GUIManager.Instance.GUINavigationController.SetButtonCallback(ENavButtonType.Home, OnNavButtonCallback);
	}

    public void OnToggleToWorldMap(bool isShowWorldMap)
    {
        if (isShowWorldMap)
        {
            CheckAndDisplaySuccessEffect();
            // The badge is set first; if the window then opens, OnBattleLogButtonClick sets it
            // back to 0.
            SetNewBattleLogCount(BattleLog.newLogCount);

            //so that it open the log window after  replay a battle log
            if (BattleLog.newLogCount > 0 || openBattleLogAfterReplay)
            {
                OnBattleLogButtonClick();
                // The counters are reset here, so the window opens automatically only once for
                // each batch of new logs.
                BattleLog.newLogCount = 0;
                BattleLog.newHomeAttackedLogCount = 0;
                openBattleLogAfterReplay = false;
            }
        }
    }

    void RegisterEvents()
	{
        BattleLog.EventNewBattleLog += EventNewBattleLog;
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady += EventWorldMapDataReady;
	}

    void UnRegisterEvents()
	{
        BattleLog.EventNewBattleLog -= EventNewBattleLog;
        LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= EventWorldMapDataReady;
	}

	public void StartLevel(int mapID, EGameMode preferredGameMode, EGameplayMode playMode = EGameplayMode.Normal)
	{
        WICore.InternalLog(string.Format("[MatchLoad] WorldMapGUIController StartLevel CloseCloud at " 
                                         + LogicalWorld.Instance.RealTimeSinceStartupForDebug));

		// The scene check always passes EGameplayMode.Normal. When there is no cloud, or no new
		// scene has to load, the callback runs at once, so the level is requested on either path.
		if (loadingCloud != null
            && LogicalWorld.Instance.ShouldLoadNewScene(mapID, preferredGameMode, EGameplayMode.Normal))
        {
            loadingCloud.CloseCloud(LoadingCloudCallback, mapID, preferredGameMode, false);
        }
        else
        {
            LoadingCloudCallback(mapID, preferredGameMode);
        }
    }

    void LoadingCloudCallback(int mapId, EGameMode gameMode)
    {
        // currentMatchMapID is stored after the load request and is read by
        // CheckAndDisplaySuccessEffect on return; a negative id or the home id skips that work.
        LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode, true);
        GUIManager.Instance.currentMatchMapID = mapId;
    }

    void CheckAndDisplaySuccessEffect()
    {
        int mapId = GUIManager.Instance.currentMatchMapID;
        if (mapId < 0 || mapId == WorldMapStore.MAPID_HOME)
        {
            return;
        } 

        WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapId);
        Vector3 targetPosition = Vector3.zero;
        // A PVP island centres the camera on itself. Any other map, or a lookup that returns null,
        // falls back to the player base.
        if (worldMapObject != null && worldMapObject.IsWorldTypePVP())        
        {
            targetPosition = WICore.HundredfoldIntCoordToUnityCoord(worldMapObject.location);
        }
        else
        {
            WorldMapObject playerBase = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(WorldMapStore.MAPID_HOME);
            if(playerBase != null)
            {
                targetPosition = WICore.HundredfoldIntCoordToUnityCoord(playerBase.location);
            }
        }

        CameraController cameraController = GUIManager.Instance.GetCurrentCameraController();
        // Vector3.zero means neither object was found, so the camera is not moved and the pending
        // pop menu stays pending.
        if (targetPosition != Vector3.zero && cameraController != null)
        {
            Vector3 centerScreenPosition = Camera.main.WorldToScreenPoint(targetPosition);
            cameraController.SetInitialCameraPositionForWorldMap(new Vector2(centerScreenPosition.x, centerScreenPosition.y), true);

            if (GUIManager.Instance.currentMatchShowPopMenu)
            {
                GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.NotifyWorldMapBuildingButtonStateChanged(
                    GUIManager.Instance.currentMatchMapID, true, 0.5f);
                
                // The flag is cleared so the building's pop menu is shown once for each returning
                // match.
                GUIManager.Instance.currentMatchShowPopMenu = false;
            }
        }

        // These refreshes run on every return from a non-home map, whether or not the camera
        // moved.
        GUIManager.Instance.GUIModulesController.RefreshTaskCount();
        GUIManager.Instance.GUIModulesController.RefreshMailCount();
        GUIManager.Instance.currentMatchResultVictory = false;
    }

    /// <summary>
    /// Hides the building's button, waits for delay seconds, then plays its success animation. It
    /// stops at once if the object or its button cannot be found.
    /// </summary>
    IEnumerator CheckSuccessEffect(WorldMapObject worldMapObject, float delay)
	{
		if (worldMapObject == null)
		{
			yield break;
		}
		IWorldMapBuildingButton worldMapButton = this.WorldMapSceneGUILoader.WorldMapInGameGUIController.GetWorldMapBuildingButton (worldMapObject.mapID);
		if(worldMapButton == null)
		{
			yield break;
		}
		worldMapButton.EnableDisplayFlag(false);
		yield return new WaitForSeconds (delay);
		if (worldMapButton != null) {
			worldMapButton.DisplaySuccessAnimation ();
        }
	}

    void OnBattleLogButtonClick()
    {
        GUIManager.Instance.GUIModulesController.OpenBattleLogWindow(true);
        // Opening the window clears the badge count on the nav button.
        SetNewBattleLogCount(0);
    }

    void EventNewBattleLog(int newLogCount)
    {
        SetNewBattleLogCount(newLogCount);
        // Refreshes the window's contents as well, so an already open battle log shows the new
        // entries.
        GUIManager.Instance.GUIModulesController.RefreshBattleLogWindow();
    }

    void SetNewBattleLogCount(int newLogCount)
    {
        GUIManager.Instance.GUINavigationController.SetButtonTipsNumber(ENavButtonType.BattleLog, newLogCount);
    }

    public void OnReturnHomeClick()
    {
        // The camera pans toward the screen position of the world origin only when returning home
        // has to load a new scene.
        if (LogicalWorld.Instance.ShouldLoadNewScene(WorldMapStore.MAPID_HOME, EGameMode.Operate, EGameplayMode.Normal))
        {
            CameraController cameraController = GUIManager.Instance.GetCurrentCameraController();
            if (cameraController != null)
            {
                Vector3 startingScreenPosition = Camera.main.WorldToScreenPoint(Vector3.zero);
                cameraController.FocusOnScreenPosition(cameraController.ScreenCenter, startingScreenPosition, 0.5f, null);
            }
        }
        GUIManager.Instance.GUIPlayerBaseController.HideDiamondConfirmPanel();
        WorldMapSceneGUILoader.worldMapBuildingButtonController.StopNotifyPopupButtons();

        SetNewBattleLogCount(0);
        // Cleared before StartLevel so camera-move text fitting in WorldMapInGameGUIController
        // stops running while the home level loads.
        global::WorldMapSceneGUILoader.isInWorldMap = false;
        StartLevel(WorldMapStore.MAPID_HOME, EGameMode.Operate, EGameplayMode.Normal);
        if (FMOD_StudioSystem.backgroundMusic != null)
        {
            FMOD_StudioSystem.backgroundMusic.setParameterValue("Parameter 1", 0.15f);
        }
        GUIManager.Instance.GUIModulesController.OpenBattleLogWindow(false);
    }

	//Open the cloud without the startCallback or finishCallback
	public void OpenCloud()
	{
        if (loadingCloud != null)
        {
            loadingCloud.OpenCloud(null, null);
		}
	}

	public void EnableSceneLight(bool enable)
	{
		if(SceneLight != null)
		{
			SceneLight.enabled = enable;
		}
	}


	public void UnloadWorldMap()
	{
		// Destroys this controller's whole GameObject immediately rather than at the end of the
		// frame.
		NGUITools.DestroyImmediate(gameObject);
	}

	protected void EventWorldMapDataReady(bool isCachedData)
	{
		if (GUIManager.Instance.GUIWorldController != null)
		{
			GUIManager.Instance.GUIWorldController.OnEventWorldMapDataReady ();
		}
        // A one-shot request: the help window opens on the first data-ready event after the flag
        // is set, and the flag is then cleared.
        if (PlayerHelpUtils.isShouldShowPlayerPanelWhenBack)
        {
            GUIManager.Instance.GUIModulesController.OpenPlayerHelpWindow();
            PlayerHelpUtils.isShouldShowPlayerPanelWhenBack = false;
        }
        // Buttons are reset after the help window opens, and the tutorial check below runs last.
        WorldMapSceneGUILoader.worldMapBuildingButtonController.ResetWorldMapBuildingButtons();

        EventWorldMapDataReady_CheckTutorial();
    }

    public void OnBuyRefreshWorldMapFinish(int newIslandId)
    {
        buyRefreshNewIslandId = newIslandId;
        string title = L10NUtil.GetText("TID_BUY_REFRESH_OK_TITLE");
        string message = L10NUtil.GetText("TID_BUY_REFRESH_OK_CONTENT");
        // The island id is kept in a field because the OK callback is the only place that moves
        // the camera to it; if this runs twice before the box closes, the later id wins.
        GUIManager.Instance.GUICommonController.ShowMessageBox(
            message, OnBuyRefreshFinishMessageBoxCallback, title, MessageBoxButtonsType.OK, 
            true, false, EGUIWindowShowMode.Exclusive, false, false);
    }

    void OnBuyRefreshFinishMessageBoxCallback(MessageBoxResult result)
    {
        if (buyRefreshNewIslandId > 0)
        {
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, true, true);
            OnBattleLogButtonClick();
            GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.MoveCameraToCurrentIsland(
                buyRefreshNewIslandId, EGameMode.None, EGameplayMode.Normal);
            GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.NotifyWorldMapBuildingButtonStateChanged(
            	buyRefreshNewIslandId, true, 0.5f);
        }
        // Reset on every close, so a later message box cannot reuse an old island id.
        buyRefreshNewIslandId = 0;
    }

    void OnNavButtonCallback(NavButton button)
    {
        if (button == null)
        {
            return;
        }

        ENavButtonType buttonType = button.ButtonType;
        // Only BattleLog and Home are handled; any other button type does nothing.
        switch (buttonType)
        {
            case ENavButtonType.BattleLog:
                OnBattleLogButtonClick();
                break;
            case ENavButtonType.Home:
                OnReturnHomeClick();
                break;
        }
    }

    void EventWorldMapDataReady_CheckTutorial()
    {
        // The map-radius tutorial event fires only after the world map scene is loaded and
        // NextMainPassLevelMapID is negative.
        if (LogicalWorld.Instance.TheWorldMap.HasLoadWorldMapScene &&
            LogicalWorld.Instance.TheWorldMap.NextMainPassLevelMapID < 0)
        {
            TutorialManager.Instance.EventMapRadiusLimit();
        }

        //when unlocking PVP, point the tutorial at the player base
        ETutorialOp tutorialOp = TutorialManager.Instance.GetTargetOp();
        // The 'as' cast gives null when the loader's controller is a different implementation, and
        // the tutorial target is then left unchanged.
        WorldMapBuildingButtonController worldMapBuildingButtonController = WorldMapSceneGUILoader == null ? null : WorldMapSceneGUILoader.worldMapBuildingButtonController as WorldMapBuildingButtonController;
        if (worldMapBuildingButtonController != null && tutorialOp == ETutorialOp.UnlockPVP)
        {
            Transform playerBase = worldMapBuildingButtonController.GetPlayerBase();
            if (playerBase != null)
            {
                TutorialManager.Instance.UpdateTutorialTarget(playerBase);
            }
        }
    }
}
