/*
 * Drives the player's home-base screen. Start wires scene, data and network events to handlers,
 * and taps on the in-base popup menu go to handlers chosen by unit type. Diamond speed-ups,
 * cancellations and purchases ask for confirmation first; the tapped object is stored in
 * PopupMenuRelatedObject so the confirm callbacks can read it later. When home data finishes
 * loading, the radar and player levels are recorded as a baseline, the loading cloud opens and a
 * panel is picked for the return from a match; leaving the base compares the levels with that
 * baseline. New traps get an automatic preview spot next to the previous trap, searched along a
 * remembered direction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Init and Reset do nothing here, and Shutdown only clears two help-panel flags. The real setup
/// happens in Unity's Start, which dereferences GUIManager and its controllers, so they must exist
/// by then.
/// </summary>
public class PlayerBaseGUIController : MonoBehaviour, IGUISubsystem
{
    // Static var.
    public static int CurrentOpenHQLevel = 20;
    /// <summary>
    /// Set true when home data finishes loading and false in OnDestroy. Being static, it outlives
    /// any one instance and starts out true before the first load.
    /// </summary>
    public static bool hasLoadedPlayerMainBase = true;
    //delegate void goto main base ui
    public delegate void OnGotoUnit();
    public delegate void OnGotoBuild();
    public delegate void OnOpenPanel();
    /// <summary>
    /// These static events are one-shot. OnLoadingDoorOpened invokes each at most once and then
    /// sets it to null, which drops every handler, so a caller must subscribe again each time it
    /// wants an action after the next cloud opening.
    /// </summary>
    public static event OnGotoUnit EventGotoUnit = null;
    public static event OnGotoBuild EventGotoBuild = null;
    public static event OnOpenPanel EventOpenPanel = null;

    // Reference.
    private PlayerBaseInGameGUIController GuiSceneManager = null;
    /// <summary>
    /// The object whose popup menu item was last tapped. The confirm-window callbacks read it
    /// later, so each handler must set it before it shows a window that leads to one of them.
    /// </summary>
    private GameObject PopupMenuRelatedObject = null;

    // References to child objects.
    protected CameraController camCon;

    protected NewLoadingCloud newLoadingCloud = null;

    // Last two mine coordinates.
    private int lastMineXPos = -1;
    private int lastMineYPos = -1;

    /// <summary>
    /// The declared order matters: adding one modulo 4 turns right into down, down into left, left
    /// into up and up back into right when placement rotates.
    /// </summary>
    enum TRAP_DIRECTION
    {
        TD_RIGHT = 0,
        TD_DOWN,
        TD_LEFT,
        TD_UP,
    }

    /// <summary>
    /// Baselines taken on the first home load, while they are still 0. OnTransitFromPlayerBase
    /// compares fresh values against them.
    /// </summary>
    private int radarLevel;
    private int playerLevel;

    /// <summary>
    /// Time.time of the last accepted check; 0 means no check has been accepted yet.
    /// </summary>
    private float lastTimeForDisplayAllTroopSupplyCompleteMessage;

    /// <summary>
    /// A public field, so Unity serializes it and it can be set in the Inspector; it is read only
    /// once, in Start.
    /// </summary>
    public bool ShouldAutoOpenCloud;

    /// <summary>
    /// Persists between trap placements and starts at TD_RIGHT (value 0). It changes both when
    /// derived from the last two traps and when the search rotates it.
    /// </summary>
    private TRAP_DIRECTION trapDirection;

    /// <summary>
    /// 0 until the first profile change, which only records the level.
    /// </summary>
    private int prevPlayerLevel;

    #region IGUISubsystem.

    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
        // Clears the help-panel flags so a pending request is not acted on later by
        // OpenGUIMapOnMatchReturn.
        PlayerHelpUtils.isShouldShowPlayerPanelWhenBack = false;
        PlayerHelpUtils.isShowPlayerHelpPanelFromDefenseMode = false;
    }

    /// <summary>
    /// Handles two event types and ignores every other. AdditionalData must be a bool for
    /// TransporterInfoChanged and an int for BuildingUpgradeFinished, because the casts unbox
    /// directly and throw on any other type.
    /// </summary>
    public void DispatchEvent(GUISystemEventObject e)
    {
        if (e.EventType == GUISystemEventType.TransporterInfoChanged)
        {
            bool isTrainingFinished = (bool)e.AdditionalData;

            // Only a false flag triggers the all-troops-ready check, and that check is throttled
            // itself.
            if (!isTrainingFinished)
            {
                CheckDisplayAllTroopSupplyCompleteMessage();
            }
        }
        else if (e.EventType == GUISystemEventType.BuildingUpgradeFinished)
        {
            int buildingId = (int)e.AdditionalData;

            // Only this one building id refreshes the build badge and shows the town-hall unlock
            // panel; other finished upgrades are ignored here.
            if (buildingId == 1000000)
            {
                UpdateCreateBuildingAvailableNumber();
                if (GUIManager.Instance.GUIPlayerBaseController != null &&
                       GUIManager.Instance.GUIPlayerBaseController.TownHallUnlockPanel != null)
                {
                    GUIManager.Instance.GUIPlayerBaseController.TownHallUnlockPanel.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
                }
            }
        }
    }

    #endregion
    #region events

    private void Awake()
    {

    }

    /// <summary>
    /// Order matters: camCon and GuiSceneManager must be assigned before RegisterDelegates. It
    /// subscribes to camCon unconditionally and to the scene manager only if one was found.
    /// </summary>
    void Start()
    {
        newLoadingCloud = GUIManager.Instance.GUICommonController.LoadingCloud;

        ReferenceChildGameObjects();

        camCon = GUIManager.Instance.GetCurrentCameraController();

        RegisterDelegates();

        // The cloud is put in its closed state first, so an opening requested just below starts
        // from closed.
        if (newLoadingCloud != null)
        {
            newLoadingCloud.ResetToCloseState();
        }

        if (ShouldAutoOpenCloud)
        {
            OpenLoadingCloud();
        }

        // Both nav buttons share OnNavButtonCallback, which branches on the button type.
        GUIManager.Instance.GUINavigationController.SetButtonCallback(ENavButtonType.AddBuilding, OnNavButtonCallback);
        GUIManager.Instance.GUINavigationController.SetButtonCallback(ENavButtonType.WorldMap, OnNavButtonCallback);
    }

    /// <summary>
    /// Sums the buildable counts of the economy, defense and support groups into the build-button
    /// badge; with 2, 1 and 0 available it shows 3. Does nothing until the HQ is loaded, which
    /// leaves the previous badge value.
    /// </summary>
    public void UpdateCreateBuildingAvailableNumber()
    {
        if (!OperationUtil.IsHQLoaded())
        {
            return;
        }

        int availableNum = 0;
        int economicNum = OperationUtil.GetAvailableUnitCountToBuild(EUnitGroup.Economy);
        int defenseNum = OperationUtil.GetAvailableUnitCountToBuild(EUnitGroup.Defense);
        int supporNum = OperationUtil.GetAvailableUnitCountToBuild(EUnitGroup.Support);

        availableNum = economicNum + defenseNum + supporNum;

        GUIManager.Instance.GUINavigationController.SetButtonTipsNumber(ENavButtonType.AddBuilding, availableNum);
    }

    /// <summary>
    /// Mirrors Start. It removes every delegate added in RegisterDelegates so the singletons stop
    /// calling a destroyed object, cancels any pending Invoke on this behaviour and marks the base
    /// as not loaded.
    /// </summary>
    void OnDestroy()
    {
        UnRegisterDelegates();
        CancelInvoke();
        hasLoadedPlayerMainBase = false;
    }

    #endregion

    #region Member Methods.

    void ReferenceChildGameObjects()
    {
        if (gameObject != null)
        {
            // Searches the whole scene, not the children, and returns the first active instance or
            // null.
            GuiSceneManager = GameObject.FindObjectOfType<PlayerBaseInGameGUIController>();
        }
    }

    void OpenLoadingCloud()
    {
        if (newLoadingCloud != null)
        {
            // OnLoadingDoorOpened is passed as the callback for this opening.
            newLoadingCloud.OpenCloud(OnLoadingDoorOpened);
        }
    }

    private void OnLoadingDoorOpened()
    {
        // Starts the camera zoom-in first, then runs the pending one-shot actions in a fixed
        // order: unit view, build view, panel.
        var mapCamCon = GUIManager.Instance.GetCurrentCameraController();

        if (mapCamCon != null)
        {
            mapCamCon.BeginStartupZoomIn();
        }
        //go to unit ui if needed
        if (EventGotoUnit != null)
        {
            EventGotoUnit();
            // Cleared after firing so the action does not repeat on the next opening.
            EventGotoUnit = null;
        }

        //go to build view
        if (EventGotoBuild != null)
        {
            EventGotoBuild();
            EventGotoBuild = null;
        }
        //auto open the panel
        if (EventOpenPanel != null)
        {
            EventOpenPanel();
            EventOpenPanel = null;
        }
    }

    /// <summary>
    /// Runs when DataManager reports that the home load finished, and it can run more than once.
    /// The level baselines are only taken while still 0, so a later load keeps the earlier values.
    /// </summary>
    void OnLoadHomeFinished()
    {
        if(radarLevel == 0)
        {
            radarLevel = UnitManager.GetRadarLevel();
        }
        if (playerLevel == 0)
        {
            playerLevel = DataManager.Instance.playerProfile.Level;
        }
        
        // The stored radar level is refreshed on every load, independent of the baseline.
        DataManager.Instance.UpdateRadarLevel(UnitManager.GetRadarLevel());

        GUIManager.Instance.GUIModulesController.RefreshTaskCount();

        if (GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow.Initialize();
        }

        // Replay and revenge extras from a previous match are cleared before the base is used
        // again.
        LogicalSyncManager.ClearExtraInfoForReplayMode();
        GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();

        EffectManager.Instance.Init();

        // Set after the per-load refresh steps above and before the badge update and the network
        // requests.
        hasLoadedPlayerMainBase = true;

        UpdateCreateBuildingAvailableNumber();

        OnlineClient.Instance.OnlineRequest_Friend_GetFriendsOpenId();
        OnlineClient.Instance.OnlineRequest_Friend_GetNewAddFriendMessageCount();
        OnlineClient.Instance.OnlineRequest_Home_HistroyLotteryInfo();

        // Opening the cloud and choosing the return panel are separate: the one-shot events fire
        // later from the cloud callback, while the panel below opens now.
        OpenLoadingCloud();

        OpenGUIMapOnMatchReturn();

        // Reopens the friends window when the last watched replay came from the friends channel.
        if (GUIManager.Instance.WatchedBattleVideoFromFriendsChannel && GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.OpenPlayerMyFriendsWindow();
        }

        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.ShowAccomplishedAchievement();
        }
    }

    /// <summary>
    /// Chooses at most one window to show on return to the base. The tutorial check runs first and,
    /// when it returns true, blocks all of them. Next comes a pending help-panel request, then the
    /// kind of the map last played.
    /// </summary>
    void OpenGUIMapOnMatchReturn()
    {
        if (OpenGUIMapOnMatchReturn_CheckTutorial())
        {
            return;
        }

        if (PlayerHelpUtils.isShouldShowPlayerPanelWhenBack)
        {
            GUIManager.Instance.GUIModulesController.OpenPlayerHelpWindow();
            PlayerHelpUtils.isShouldShowPlayerPanelWhenBack = false;
        }
        else if (LogicalWorld.Instance.TheWorldMap != null)
        {
            // Looks up the map of the match just played by currentMatchMapID.
            var pviPve = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(GUIManager.Instance.currentMatchMapID);
            if (pviPve != null && pviPve.IsWorldTypePVI())
            {
                // PVI maps open the PVI panel in endless mode for endless-level bases and in
                // NPC-occupied mode otherwise; PVE maps open the PVE panel at the map's radar
                // level.
                var modus = pviPve.IsEndlessLevelBase() ? WorldMapObject.WorldTypePVIMode.Endless : WorldMapObject.WorldTypePVIMode.NpcOccupied;
                GUIManager.Instance.GUIModulesController.OpenPVILevelPanel(modus);
            }
            else if (pviPve != null && pviPve.IsWorldTypePVE())
            {
                GUIManager.Instance.GUIModulesController.OpenPVELevelPanel(pviPve.radarLevel);
            }
            else if (GUIManager.Instance.gotoMapId != 0)
            {
                // NPCLD.
                if (0 < GUIManager.Instance.gotoMapId)
                {
                    // A positive gotoMapId is a map id and opens that level panel; -1 opens the
                    // PVI panel in NPC-occupied mode.
                    GUIManager.Instance.GUIModulesController.OpenLevelPanelWithMapId(GUIManager.Instance.gotoMapId, EGUIWindowPriority.Normal);
                }
                // PVI
                else if (-1 == GUIManager.Instance.gotoMapId)
                {
                    GUIManager.Instance.GUIModulesController.OpenPVILevelPanel(WorldMapObject.WorldTypePVIMode.NpcOccupied);
                }

                // gotoMapId is used once: any nonzero value is reset to 0 here, including
                // negatives other than -1, which open nothing.
                GUIManager.Instance.gotoMapId = 0;
            }
        }
    }

    /// <summary>
    /// Every += here needs a matching -= with the same method in UnRegisterDelegates; otherwise the
    /// singletons keep a reference to this destroyed object. camCon, UnitManager.Instance and
    /// TheWorldMap are dereferenced without null checks, so they must exist when Start runs.
    /// </summary>
    void RegisterDelegates()
    {
        if (GuiSceneManager != null)
        {
            GuiSceneManager.OnPopupMenuItemClick += OnPopupMenuItemClick;
        }

        DataManager.Instance.EventLoadHomeFinished += OnLoadHomeFinished;
        DataManager.Instance.EventMailsReceived += OnMailsReceived;
        DataManager.Instance.EventPlayerProfileChanged += OnPlayerProfileChanged;

        camCon.OnClickForPlayerBase += ProcessClick;

        BattleLog.EventNewBattleLog += EventNewBattleLog;

        UnitManager.Instance.EventTrapCreated += EventTrapCreated;

        LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady += EventWorldMapDataReady;
    }

    /// <summary>
    /// Runs from OnDestroy and needs the same objects as RegisterDelegates to still exist.
    /// </summary>
    void UnRegisterDelegates()
    {
        if (GuiSceneManager != null)
        {
            GuiSceneManager.OnPopupMenuItemClick -= OnPopupMenuItemClick;
        }

        DataManager.Instance.EventLoadHomeFinished -= OnLoadHomeFinished;
        DataManager.Instance.EventMailsReceived -= OnMailsReceived;
        DataManager.Instance.EventPlayerProfileChanged -= OnPlayerProfileChanged;

        camCon.OnClickForPlayerBase -= ProcessClick;

        BattleLog.EventNewBattleLog -= EventNewBattleLog;

        UnitManager.Instance.EventTrapCreated -= EventTrapCreated;

        LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= EventWorldMapDataReady;
    }

    /// <summary>
    /// The count is passed on, but SetNewBattleLogCount ignores it and only refreshes the level
    /// button tips.
    /// </summary>
    private void EventNewBattleLog(int newLogCount)
    {
        SetNewBattleLogCount(newLogCount);
    }

    void SetNewBattleLogCount(int newLogCount)
    {
        GUIManager.Instance.GUINavigationController.RefreshLevelButtonTips();
    }

    /// <summary>
    /// Leaves the base for mapId. If the radar or player level rose since the baseline taken at
    /// home load, world info is marked for reload. For example, a baseline radar level of 3 and a
    /// current one of 4 sets the flag; equal levels leave it as it was, because it is only ever set
    /// to true here.
    /// </summary>
    public void OnTransitFromPlayerBase(int mapId, EGameMode mode)
    {
        int newRadarLevel = UnitManager.GetRadarLevel();
        int newPlayerLevel = DataManager.Instance.playerProfile.Level;

        if(newRadarLevel > radarLevel || newPlayerLevel > playerLevel)
        {
            GUIManager.Instance.bShouldReloadWorldInfo = true;
        }

        DataManager.Instance.UpdateRadarLevel(newRadarLevel);

        // Going to the world map resets the PVP status history and clears the world-map badge.
        if (mapId == WorldMapStore.MAPID_WORLDMAP)
        {
            StatusHistoryLogUtil.ResetStatusValuePVP();

            GUIManager.Instance.GUINavigationController.SetButtonTipsNumber(ENavButtonType.WorldMap, 0);
        }

        // newLoadingCloud is tested with Unity's object-to-bool conversion, which is also false
        // for a destroyed object. When a new scene is needed, the level load waits for the cloud
        // to close; otherwise it is requested at once.
        if (newLoadingCloud && LogicalWorld.Instance.ShouldLoadNewScene(mapId,mode, EGameplayMode.Normal))
        {
            newLoadingCloud.CloseCloud(OnFadeOutLoadingCallback, mapId, mode);
        }
        else
        {
            OnFadeOutLoadingCallback(mapId, mode);
        }
    }

    /// <summary>
    /// Deselects any unit first. While PVP is locked it stops with a three-second message, before
    /// any tooltip is hidden or a transition starts.
    /// </summary>
    public void OnBackToWorldMapButtonClick()
    {
        UnitManager.Instance.SelectUnit(null);

        if (TutorialManager.IsPVPLocked())
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_UNLOCKPVP_HQLEVEL"), true, 3.0f);
            return;
        }

        GUIManager.Instance.GUICommonController.HideAllPopupTooltips();

        OnTransitFromPlayerBase(WorldMapStore.MAPID_WORLDMAP, EGameMode.None);
    }

    /// <summary>
    /// The shared end point of both transition paths, called directly or as the cloud's close
    /// callback.
    /// </summary>
    void OnFadeOutLoadingCallback(int mapId, EGameMode gameMode)
    {
        LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode);
    }

    /// <summary>
    /// Plays the click sound and hides the menu before anything else, even when item or object is
    /// null. The first matching type test, in the order written, picks the handler, so a later test
    /// never sees an object an earlier one matched. Afterwards the scene manager may show the menu
    /// again for the last selected unit.
    /// </summary>
    void OnPopupMenuItemClick(PopupMenuItem item, GameObject relatedGameObject)
    {
        OperationUtil.PlaySwitchButtonClickedSound();

        if (GuiSceneManager != null)
        {
            GuiSceneManager.HidePopupMenu(false);
        }

        if (item == null || relatedGameObject == null)
        {
            return;
        }

        Unit unitScript = relatedGameObject.GetComponent<Unit>();

        if (unitScript is ResearchCenter)
        {
            OnResearchCenterMenuItemClick(item, relatedGameObject);
        }
        else if (unitScript is Transporter)
        {
            OnTransporterMenuItemClick(item, relatedGameObject);
        }
        else if (unitScript is GunBoat)
        {
            OnComandCenterMenuItemCLick(item, relatedGameObject);
        }
        else if (unitScript is Building)
        {
            OnCommonBuildingMenuItemClick(item, relatedGameObject);
        }
        else if (unitScript is Obstacle)
        {
            OnObstacleMenuItemClick(item, relatedGameObject, unitScript);
        }

        if (GuiSceneManager != null)
        {
            GuiSceneManager.CheckShowPopupMenuForLastSelectedUnit(false);
        }
    }

    /// <summary>
    /// Finds the upgrade info of the item being researched, if any, by a linear search for the
    /// first entry whose id equals UpgradingResearchItemID. hasInfoInData is true exactly when that
    /// search found an entry.
    /// </summary>
    private void OnResearchCenterMenuItemClick(PopupMenuItem item, GameObject relatedGameObject)
    {
        EPopupMenuItemType menuType = item.MenuItemType;
        bool hasInfoInData = false;

        ResearchUpgradeInfo researchUpgradeInfo = null;

        // Stored for OnInstantFinishResearchItemUpgradeConfirm and
        // OnCancelResearchItemUpgradeConfirm, which read the object when the player confirms.
        PopupMenuRelatedObject = relatedGameObject;
        ResearchCenter researchCenter = null;
        if (PopupMenuRelatedObject != null)
        {
            researchCenter = PopupMenuRelatedObject.GetComponent<ResearchCenter>();

            if (researchCenter != null)
            {
                if (researchCenter.IsResearchItemUpgrading)
                {
                    List<ResearchUpgradeInfo> infoList = DataManager.Instance.GetResearchUpgradeInfoList();

                    if (infoList != null)
                    {
                        for (int i = 0; i < infoList.Count; i++)
                        {
                            ResearchUpgradeInfo upgradeInfo = infoList[i];

                            if (upgradeInfo.id == researchCenter.UpgradingResearchItemID)
                            {
                                researchUpgradeInfo = upgradeInfo;

                                hasInfoInData = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Check opens the research window even when nothing is upgrading. The other actions
        // require an upgrade in progress and otherwise fall through to the common building
        // handler.
        if (menuType == EPopupMenuItemType.EPMIT_Check)
        {
            GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow();
        }
        else if (menuType == EPopupMenuItemType.EPMIT_Cancel && researchCenter.IsResearchItemUpgrading)
        {
            if (relatedGameObject != null)
            {
                if (GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null)
                {
                    if(researchUpgradeInfo != null && hasInfoInData)
                    {
                        string TITLE = L10NUtil.GetText("TID_POPUP_CANCEL_UPGRADE_TITLE");
                        string CONTENT = L10NUtil.GetCancelUpgradeContent(L10NUtil.GetText(researchUpgradeInfo.GetItemNameTIDKey()), 50);
                        string CANCEL_BUTTON_TEXT = L10NUtil.GetText("TID_BUTTON_CANCEL");
                        string STOP_BUTTON_TEXT = L10NUtil.GetText("TID_STOP");

                        GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowCanelPanel(TITLE, CONTENT, STOP_BUTTON_TEXT, CANCEL_BUTTON_TEXT, OnCancelResearchItemUpgradeConfirm);
                    }
                }
            }
        }
        else if (menuType == EPopupMenuItemType.EPMIT_Instant && researchCenter.IsResearchItemUpgrading)
        {
            if (relatedGameObject != null && researchCenter != null)
            {
                if (researchCenter.IsResearchItemUpgrading)
                {
                    if (GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null)
                    {
                        if (researchUpgradeInfo != null && hasInfoInData)
                        {
                            PopupMenuRelatedObject = relatedGameObject;
                            // Diamonds depend on time left and total time: with an end time of
                            // 1000, a server time of 700 and a total of 600, the call gets 300 and
                            // 600.
                            int totalNeededDiamondNum = OperationUtil.GetDiamondNumForTime(
                                (float)(researchCenter.CurrentResearchItemUpgradeEndTime - OnlineClient.Instance.GetServerTime()),
                                (float)researchCenter.CurrentResearchItemUpgradeTotalTime);

                            string HeaderText = L10NUtil.GetText("TID_POPUP_HEADER_ABOUT_TO_SPEED_UP");
                            string ContentText = L10NUtil.GetSpeedUpUpgradePanelContent(L10NUtil.GetText(researchUpgradeInfo.GetItemNameTIDKey()), totalNeededDiamondNum);

                            GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(
                                HeaderText, ContentText, OnInstantFinishResearchItemUpgradeConfirm, null, totalNeededDiamondNum);
                        }
                    }
                }
            }
        }
        else if (menuType == EPopupMenuItemType.EPMIT_FreeSpeedUpTime && researchCenter.IsResearchItemUpgrading)
        {
            uint currentTime = OnlineClient.Instance.GetServerTime();
            uint endTime = researchCenter.CurrentResearchItemUpgradeEndTime;

            // The 3-second margin skips upgrades that are about to finish and keeps endTime -
            // currentTime positive, so the unsigned subtraction cannot wrap around.
            if (currentTime + 3u < endTime)
            {
                int restTime = (int)(endTime - currentTime);

                // If the free time covers what is left, the completion notification, sound, XP and
                // effect are shown at once without waiting for the server. The speed-up request is
                // sent either way.
                if (DataManager.Instance.playerProfile.ResearchFreeSpeedUpTimeLeft >= restTime)
                {
                    GUIManager.Instance.GUIPlayerBaseController.ShowNotificationWindowByResearch(researchUpgradeInfo);
                    if (GameClient.Instance.ClientMusicManager != null)
                    {
                        GameClient.Instance.ClientMusicManager.PlayUpgradeFinishedClip();
                    }

                    int xpGain = researchUpgradeInfo.GetUpgradeXP();
                    OperationUtil.ClientAddXPGain(xpGain, researchCenter.transform);
                    researchCenter.ShowBuildingEffect();
                }

                OnlineClient.Instance.OnlineRequest_Home_SpeedUpResearch((int)researchUpgradeInfo.id, 0);
            }
        }
        else
        {
            OnCommonBuildingMenuItemClick(item, relatedGameObject);
        }
    }

    /// <summary>
    /// Runs when the diamond panel is confirmed, so it re-reads the research center's state at that
    /// point rather than trusting what the menu handler saw. Unlike the menu handler, this search
    /// has no break and keeps the last matching entry.
    /// </summary>
    private void OnInstantFinishResearchItemUpgradeConfirm()
    {
        if (PopupMenuRelatedObject != null)
        {
            ResearchCenter researchCenter = PopupMenuRelatedObject.GetComponent<ResearchCenter>();
            if (researchCenter != null)
            {
                if (researchCenter.IsResearchItemUpgrading)
                {
                    List<ResearchUpgradeInfo> infoList = DataManager.Instance.GetResearchUpgradeInfoList();
                    ResearchUpgradeInfo researchUpgradeInfo = null;

                    for (int i = 0; i < infoList.Count; i++)
                    {
                        ResearchUpgradeInfo upgradeInfo = infoList[i];

                        if (upgradeInfo.id == researchCenter.UpgradingResearchItemID)
                        {
                            researchUpgradeInfo = upgradeInfo;
                        }
                    }

                    if (researchUpgradeInfo != null)
                    {
                        researchCenter.ShowBuildingEffect();
                        GUIManager.Instance.GUIPlayerBaseController.ShowNotificationWindowByResearch(researchUpgradeInfo);
                        if (GameClient.Instance.ClientMusicManager != null)
                        {
                            GameClient.Instance.ClientMusicManager.PlayUpgradeFinishedClip();
                        }
                    }

                    int xpGain = researchUpgradeInfo.GetUpgradeXP();
                    OperationUtil.ClientAddXPGain(xpGain, PopupMenuRelatedObject.transform);
                    // The second argument is false here and true in
                    // OnCancelResearchItemUpgradeConfirm; both name the research item that is
                    // upgrading at confirm time.
                    OnlineClient.Instance.OnlineRequest_Home_EndResearch((int)researchCenter.UpgradingResearchItemID, false);
                }
            }
        }
    }

    /// <summary>
    /// Sends the end request with true only if the object still has a research center and it is
    /// still upgrading when the player confirms.
    /// </summary>
    private void OnCancelResearchItemUpgradeConfirm()
    {
        if (PopupMenuRelatedObject != null)
        {
            ResearchCenter researchCenter = PopupMenuRelatedObject.GetComponent<ResearchCenter>();
            if (researchCenter != null)
            {
                if (researchCenter.IsResearchItemUpgrading)
                {
                    OnlineClient.Instance.OnlineRequest_Home_EndResearch((int)researchCenter.UpgradingResearchItemID, true);
                }
            }
        }
    }

    /// <summary>
    /// Resolves what the transporter produces. For a hero transporter that is the hero whose id is
    /// the troop's soldier type; otherwise it is the first soldier upgrade entry with that soldier
    /// type. At most one of hero and sui is set.
    /// </summary>
    private void OnTransporterMenuItemClick(PopupMenuItem item, GameObject relatedGameObject)
    {
        EPopupMenuItemType menuType = item.MenuItemType;

        PopupMenuRelatedObject = relatedGameObject;
        Transporter sTransporter = PopupMenuRelatedObject.GetComponent<Transporter>();

        SoldierUpgradeInfo sui = null;
        HeroInfo hero = null;

        if (sTransporter != null)
        {
            if (sTransporter is HeroTransporter)
            {
                hero = DataManager.Instance.GetHeroInfoByID( (int)sTransporter.TroopData.SoldierType );
            }
            else
            {
                List<SoldierUpgradeInfo> infoList = DataManager.Instance.GetSoldierUpgradeInfoList();

                if (infoList != null)
                {
                    for (int i = 0; i < infoList.Count; i++)
                    {
                        SoldierUpgradeInfo info = infoList[i];

                        if (info.id == sTransporter.TroopData.SoldierType)
                        {
                            sui = info;
                            break;
                        }
                    }
                }
            }
        }

        // Troop, Currency and Strengthen do not require training. Cancel, Instant and free
        // speed-up do, and when the transporter is not training they fall through to the common
        // building handler at the end.
        if (menuType == EPopupMenuItemType.EPMIT_Troop)
        {
            GUIManager.Instance.GUIPlayerBaseController.ShowTroopSupplymentWindow(relatedGameObject);
        }
        else if (menuType == EPopupMenuItemType.EPMIT_Cancel && sTransporter.IsTraining)
        {
            // Without a confirm window, or with neither info found, cancel is offered only for a
            // transporter that is being built or upgraded, through the common building handler.
            if (GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null && (sui != null || hero != null))
            {
                // Text keys come from the soldier entry when there is one, and from the hero
                // otherwise.
                string troopId = sui != null ? sui.GetItemNameTIDKey() : hero.HeroData.GetNameL10nKey();
                string troopName = L10NUtil.GetText(troopId);
                string title = null;
                string content = null;
                string cancelButtonText = L10NUtil.GetText("TID_BUTTON_CANCEL");
                string okButtonText = L10NUtil.GetText("TID_STOP");

                if (sTransporter is HeroTransporter)
                {
                    title = L10NUtil.GetText("TID_POPUP_CANCEL_HERO_REPAIRING_TITLE");
                    content = L10NUtil.GetCancelSupplyHeroPanelContent(troopName);
                }
                else
                {
                    title = L10NUtil.GetText("TID_POPUP_CANCEL_TROOP_TRAINING_TITLE");
                    content = L10NUtil.GetCancelSupplyTroopPanelContent(troopName);
                }

                GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowCanelPanel(
                    title, content, okButtonText, cancelButtonText, OnCancelSupplyTroopConfirm);
            }
            else
            {
                if (relatedGameObject != null)
                {
                    if (sTransporter != null && sTransporter.logicalUnit != null)
                    {
                        if (sTransporter.logicalUnit.InBuildingProcess() || sTransporter.logicalUnit.InUpgradingProcess())
                        {
                            OnCommonBuildingMenuItemClick(item, relatedGameObject);
                        }
                    }
                }
            }
        }
        else if (menuType == EPopupMenuItemType.EPMIT_Instant && sTransporter.IsTraining)
        {
            if (GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null && (sui != null || hero != null))
            {
                // Same time-left over total-time diamond rule as for research, using the troop's
                // training end and total times.
                int totalNeededDiamondNum = OperationUtil.GetDiamondNumForTime(
                    (float)(sTransporter.TroopData.TrainEndTime - OnlineClient.Instance.GetServerTime()),
                    (float)(sTransporter.TroopData.TrainTotalTime));

                string HeaderText = null;
                string ContentText = null;

                if (sTransporter is HeroTransporter)
                {
                    HeroStatusInfo hsi = DataManager.Instance.GetHeroStatusInfoById(hero.ID);
                    // A hero still in its initial status is being created, so the panel speaks of
                    // creating the hero; any other status is treated as repair.
                    if (hsi != null && hsi.status == (int)msg.EHeroStatus.kHeroStatus_Init)
                    {
                        HeaderText = L10NUtil.GetText("TID_CREAT_HERO_NOW");
                        ContentText = L10NUtil.GetSpeedUpCreateHeroContent(totalNeededDiamondNum);
                    }
                    else
                    {
                        HeaderText = L10NUtil.GetText("TID_POPUP_HEADER_ABOUT_TO_SPEED_UP_REPAIR_HERO");
                        ContentText = L10NUtil.GetSpeedUpSupplyHeroPanelContent(totalNeededDiamondNum);
                    }
                }
                else
                {
                    // For troops, the panel names the troop being trained.
                    if (relatedGameObject != null)
                    {
                        string troopId = sui != null ? sui.GetItemNameTIDKey() : hero.HeroData.GetNameL10nKey();
                        string troopName = L10NUtil.GetText(troopId);

                        HeaderText = L10NUtil.GetText("TID_POPUP_HEADER_ABOUT_TO_SPEED_UP_TROOP_TRAINING");
                        ContentText = L10NUtil.GetSpeedUpSupplyTroopPanelContent(troopName, totalNeededDiamondNum);
                    }
                }

                GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(
                    HeaderText, ContentText, OnInstantFinishSupplyTroopConfirm, null, totalNeededDiamondNum);
            }
            else
            {
                if (relatedGameObject != null)
                {
                    if (sTransporter != null && sTransporter.logicalUnit != null)
                    {
                        if (sTransporter.logicalUnit.InBuildingProcess() || sTransporter.logicalUnit.InUpgradingProcess())
                        {
                            OnCommonBuildingMenuItemClick(item, relatedGameObject);
                        }
                    }
                }
            }
        }
        else if (menuType == EPopupMenuItemType.EPMIT_FreeSpeedUpTime && sTransporter.IsTraining)
        {
            uint currentTime = OnlineClient.Instance.GetServerTime();
            uint endTime = sTransporter.TroopData.TrainEndTime;

            // Same 3-second margin as for research. Unlike research, no local feedback is shown,
            // and the request carries only the transporter index.
            if (currentTime + 3u < endTime)
            {
                OnlineClient.Instance.OnlineRequest_Home_SpeedUpProduceTroop(sTransporter.TransporterIndex);
            }
        }
        else if (menuType == EPopupMenuItemType.EPMIT_Currency)
        {
            sTransporter.CollectResource();
        }
        else if (menuType == EPopupMenuItemType.EPMIT_Strengthen)
        {
            // Strengthen opens the hero's strengthen manager when a hero exists. Without one it
            // opens recruitment, passing false for a general transporter and true for any other
            // hero transporter. A plain Transporter does nothing here.
            var trans = sTransporter as HeroTransporter;
            if (trans != null)
            {
                if (trans.IsGeneralTransporter())
                {
                    if (hero != null)
                    {
                        GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow.ShowStrengthenManager(hero.ID);
                    }
                    else
                    {
                        GUIManager.Instance.GUIPlayerBaseController.ShowRecruitWindow(false);
                    }
                }
                else
                {
                    if (hero != null)
                    {
                        GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow.ShowStrengthenManager(hero.ID);
                    }
                    else
                    {
                        GUIManager.Instance.GUIPlayerBaseController.ShowRecruitWindow(true);
                    }
                }
            }
        }
        else
        {
            OnCommonBuildingMenuItemClick(item, relatedGameObject);
        }
    }

    /// <summary>
    /// Re-checks that the transporter is still training at confirm time before it asks the server
    /// to end production with false; OnCancelSupplyTroopConfirm sends true.
    /// </summary>
    private void OnInstantFinishSupplyTroopConfirm()
    {
        Transporter sTransporter = PopupMenuRelatedObject.GetComponent<Transporter>();
        if (sTransporter != null && sTransporter.IsTraining)
        {
            OnlineClient.Instance.OnlineRequest_Home_EndProduceTroop(sTransporter.TransporterIndex, false);
        }
    }

    private void OnCancelSupplyTroopConfirm()
    {
        if (PopupMenuRelatedObject != null)
        {
            Transporter sTransporter = PopupMenuRelatedObject.GetComponent<Transporter>();
            if (sTransporter != null && sTransporter.IsTraining)
            {
                OnlineClient.Instance.OnlineRequest_Home_EndProduceTroop(sTransporter.TransporterIndex, true);
            }
        }
    }

    /// <summary>
    /// Reached for GunBoat units. Unlike the common handler, it reads the Unit component and passes
    /// its logical unit to InstantConfirm without a cast. Info and Upgrade open the same windows as
    /// for buildings, and any other item goes to the common handler.
    /// </summary>
    void OnComandCenterMenuItemCLick(PopupMenuItem item, GameObject relatedGameObject)
    {
        EPopupMenuItemType menuType = item.MenuItemType;
        Unit targetBuilding = relatedGameObject.GetComponent<Unit>();

        if (null != targetBuilding) // targetBuilding is an instance
        {
            if (menuType == EPopupMenuItemType.EPMIT_Info)
            {
                //show building info.
                GUIManager.Instance.GUIPlayerBaseController.ShowBuildingInfo(relatedGameObject);
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Upgrade)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowNormalBuildingUpgradeWindow(relatedGameObject);
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Instant)
            {
                LogicalUnit building = targetBuilding.logicalUnit;

                InstantConfirm(building, relatedGameObject);
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Cancel)
            {
                // Cancel checks construction first, then preview state, then upgrading. The first
                // true one decides, and when none is true nothing happens.
                if (targetBuilding.logicalUnit.InBuildingProcess())
                {
                    OnShowCancelPromptWindow(StopCreatingUpdatingWindow.EStopWindowType.EWT_StopCreating, relatedGameObject);
                }
                else if (targetBuilding.logicalUnit.IsPreviewState)
                {
                    GuiSceneManager.OnCancelPreviewBuilding(relatedGameObject);
                }
                else if (targetBuilding.logicalUnit.InUpgradingProcess())
                {
                    OnShowCancelPromptWindow(StopCreatingUpdatingWindow.EStopWindowType.EWT_StopUpgrading, relatedGameObject);
                }
            }
            else
            {
                OnCommonBuildingMenuItemClick(item, relatedGameObject);
            }
        }
    }

    /// <summary>
    /// Works only if the object has a Building component. The first chain handles at most one
    /// action per tap; resource collection is then tried separately for the gold, wood, stone and
    /// metal items when the item can be clicked.
    /// </summary>
    void OnCommonBuildingMenuItemClick(PopupMenuItem item, GameObject relatedGameObject)
    {
        EPopupMenuItemType menuType = item.MenuItemType;
        Building targetBuilding = relatedGameObject.GetComponent<Building>();

        if (null != targetBuilding) // targetBuilding is an instance
        {
            if (menuType == EPopupMenuItemType.EPMIT_Info)
            {
                //show building info.
                GUIManager.Instance.GUIPlayerBaseController.ShowBuildingInfo(relatedGameObject);
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Upgrade)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowNormalBuildingUpgradeWindow(relatedGameObject);
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Cancel)
            {
                if (targetBuilding.logicalUnit.InBuildingProcess())
                {
                    OnShowCancelPromptWindow(StopCreatingUpdatingWindow.EStopWindowType.EWT_StopCreating, relatedGameObject);
                }
                else if (targetBuilding.logicalUnit.IsPreviewState)
                {
                    GuiSceneManager.OnCancelPreviewBuilding(relatedGameObject);
                }
                else if (targetBuilding.logicalUnit.InUpgradingProcess())
                {
                    OnShowCancelPromptWindow(StopCreatingUpdatingWindow.EStopWindowType.EWT_StopUpgrading, relatedGameObject);
                }
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Instant)
            {
                // as gives null for a logical unit that is not a LogicalBuilding, and
                // InstantConfirm then does nothing.
                LogicalBuilding building = targetBuilding.logicalUnit as LogicalBuilding;

                InstantConfirm(building, relatedGameObject);
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Confirm)
            {
                // Confirm only starts construction for a building still in preview state.
                if (targetBuilding.logicalUnit.IsPreviewState)
                {
                    OnConfirmButtonClicked(relatedGameObject);
                }
            }
            else if (menuType == EPopupMenuItemType.EPMIT_Recruit)
            {
                OnRecruitButtonClick();
            }
            else if (menuType == EPopupMenuItemType.EPMIT_FreeSpeedUpTime)
            {
                // The remaining seconds go into the request: an end time of 5000 with the server
                // at 4200 sends 800. The 3-second margin also keeps the unsigned subtraction from
                // wrapping.
                uint currentTime = OnlineClient.Instance.GetServerTime();
                uint endTime = 0;

                if (targetBuilding.logicalUnit.InBuildingProcess())
                {
                    endTime = targetBuilding.logicalUnit.GetBuildingCreatingEndTime();

                    if (currentTime + 3u < endTime)
                    {
                        OnlineClient.Instance.OnlineRequest_Home_SpeedUpCreateBuilding(targetBuilding.logicalUnit.data, targetBuilding.logicalUnit.uniqueIndex, (int)(endTime - currentTime));
                    }
                }
                else if (targetBuilding.logicalUnit.InUpgradingProcess())
                {
                    endTime = targetBuilding.logicalUnit.GetBuildingUpgradeEndTime();

                    if (currentTime + 3u < endTime)
                    {
                        OnlineClient.Instance.OnlineRequest_Home_SpeedUpUpgradeBuilding(targetBuilding.logicalUnit.data, targetBuilding.logicalUnit.uniqueIndex, (int)(endTime - currentTime));
                    }
                }
            }

            if (item.CanBeClicked())
            {
                if (menuType == EPopupMenuItemType.EPMIT_Gold ||
                    menuType == EPopupMenuItemType.EPMIT_Wood ||
                    menuType == EPopupMenuItemType.EPMIT_Stone ||
                    menuType == EPopupMenuItemType.EPMIT_Metal)
                {
                    // Only a successful collection sends a villager.
                    bool success = targetBuilding.CollectResource();
                    if (success)
                    {
                        // Picks the building with the largest real storage capacity for this
                        // resource, among those whose data id matches the one tested for it. The
                        // strict greater-than keeps the first on ties: with capacities 500 and
                        // 800, the 800 one wins. If none has a capacity above 0, the main base is
                        // used.
                        LogicalBuilding nearestTargetBuilding = LogicalWorld.Instance.Game.MainBase;
                        int currentCapacity = 0;
                        for (int i = 0; i < LogicalWorld.Instance.Game.BuildingList.Count; ++i)
                        {
                            LogicalBuilding curBuilding = LogicalWorld.Instance.Game.BuildingList[i];
                            if (menuType == EPopupMenuItemType.EPMIT_Gold)
                            {
                                if (curBuilding.data == 1000005 && curBuilding.GetRealStorageCapacity((int)EResourceType.Gold) > currentCapacity)
                                {
                                    nearestTargetBuilding = curBuilding;
                                    currentCapacity = curBuilding.GetRealStorageCapacity((int)EResourceType.Gold);
                                }
                            }
                            else if (menuType == EPopupMenuItemType.EPMIT_Wood)
                            {
                                if (curBuilding.data == 1000006 && curBuilding.GetRealStorageCapacity((int)EResourceType.Wood) > currentCapacity)
                                {
                                    nearestTargetBuilding = curBuilding;
                                    currentCapacity = curBuilding.GetRealStorageCapacity((int)EResourceType.Wood);
                                }
                            }
                            else if (menuType == EPopupMenuItemType.EPMIT_Stone)
                            {
                                if (curBuilding.data == 1000007 && curBuilding.GetRealStorageCapacity((int)EResourceType.Stone) > currentCapacity)
                                {
                                    nearestTargetBuilding = curBuilding;
                                    currentCapacity = curBuilding.GetRealStorageCapacity((int)EResourceType.Stone);
                                }
                            }
                            else if (menuType == EPopupMenuItemType.EPMIT_Metal)
                            {
                                if (curBuilding.data == 1000008 && curBuilding.GetRealStorageCapacity((int)EResourceType.Metal) > currentCapacity)
                                {
                                    nearestTargetBuilding = curBuilding;
                                    currentCapacity = curBuilding.GetRealStorageCapacity((int)EResourceType.Metal);
                                }
                            }
                        }

                        // Maps the menu item to a resource type by its offset from EPMIT_Gold
                        // added to EResourceType.Gold. This needs both enums to declare gold,
                        // wood, stone and metal at the same offsets from gold.
                        EResourceType type = (EResourceType)((int)menuType - (int)EPopupMenuItemType.EPMIT_Gold + (int)EResourceType.Gold);
                        LogicalMapLoader.Instance.CreateTransporterVillager(targetBuilding.logicalUnit as LogicalBuilding, nearestTargetBuilding, type);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the spade item does anything. It refuses with a three-second message when the obstacle
    /// needs a higher town hall level, then checks that storage has room for the obstacle's loot.
    /// </summary>
    void OnObstacleMenuItemClick(PopupMenuItem item, GameObject relatedGameObject, Unit unitScript)
    {
        EPopupMenuItemType menuType = item.MenuItemType;

        if (menuType == EPopupMenuItemType.EPMIT_Spade)
        {
            LogicalUnit targetUnit = (unitScript != null) ? unitScript.logicalUnit : null;

            if (targetUnit != null)
            {
                if (targetUnit.requiredTownHallLevel > DataManager.Instance.GetTownHallLevel())
                {
                    GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetCanNotClearObstacle(targetUnit.requiredTownHallLevel), true, 3.0f);
                    return;
                }

                LogicalObstacle logicalObstacle = targetUnit as LogicalObstacle;
                if (logicalObstacle != null)
                {
                    Resource res = DataManager.Instance.resourceData.GetResource(logicalObstacle.lootResource, false);

                    // Room means the free space is at least the loot: a capacity of 1000, a count
                    // of 900 and loot of 150 give 100 < 150, so the removal window is not shown. A
                    // missing resource entry counts as no room.
                    if (res != null && res.StorageCapacity - res.Count >= logicalObstacle.lootCount)
                    {
                        // The two callbacks differ only in the last flag of the removal request:
                        // false for the plain confirm and true when missing resources are bought.
                        GUIManager.Instance.GUIPlayerBaseController.ShowSpadeConfirmWindow(relatedGameObject, OnObstacleRemovalConfirm, OnObstacleRemovalConfirmBuyMissingResource);
                    }
                    else
                    {
                        // The message says storage is full when a building for that resource
                        // exists, and otherwise tells the player to build one.
                        if (DataManager.Instance.playerBaseBackup.IsResourceBuildingCreated(logicalObstacle.lootResource))
                        {
                            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetResourceCapacityFull(logicalObstacle.lootResource), true, 3.0f);
                        }
                        else
                        {
                            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetNeedToCreateResourceStorageTips(logicalObstacle.lootResource), true, 3.0f);
                        }
                    }
                }
            }
        }
    }

    void OnObstacleRemovalConfirm(LogicalUnit target)
    {
        if (target != null)
        {
            OnlineClient.Instance.OnlineRequest_RemoveObstacle(target.data, target.x, target.y, false);
        }
    }

    void OnObstacleRemovalConfirmBuyMissingResource(LogicalUnit target)
    {
        if (target != null)
        {
            OnlineClient.Instance.OnlineRequest_RemoveObstacle(target.data, target.x, target.y, true);
        }
    }

    void OnShowCancelPromptWindow(StopCreatingUpdatingWindow.EStopWindowType type, GameObject target)
    {
        // A null target shows nothing.
        if (target != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.ShowCancelBuildingWindow(target, type);
        }
    }

    /// <summary>
    /// Hides the first PopupMenu found in the scene before starting construction.
    /// </summary>
    void OnConfirmButtonClicked(GameObject target)
    {
        if (target != null)
        {
            PopupMenu popup = GameObject.FindObjectOfType<PopupMenu>() as PopupMenu;
            if (popup != null)
            {
                popup.HidePopupMenu();
            }

            OnConfirmStartCreateBuilding(target);
        }
    }

    /// <summary>
    /// Starts building a previewed unit. When no worker is busy, or the unit is a trap, and
    /// resources suffice, it sends the create request and returns. Every other case opens the
    /// cost-diamond window, charging for missing resources, for the busy worker's remaining time,
    /// or for both.
    /// </summary>
    public void OnConfirmStartCreateBuilding(GameObject targetBuilding)
    {
        if (null == targetBuilding)
        {
            return;
        }

        Unit targetBuildingScript = targetBuilding.GetComponent<Unit>();

        if (null == targetBuildingScript)
        {
            return;
        }

        // Deselect in-game editor.
        GameObject editorObject = GameClient.Instance.ClientMapLoader.GetInGameEditorObject();
        if (editorObject != null)
        {
            InGameEditor editor = editorObject.GetComponent<InGameEditor>();
            if (editor != null && editor.logicalEditor != null)
            {
                // Clicking at (-1, -1) clears the editor selection; clicking at the building's
                // Unity center then selects it again.
                editor.logicalEditor.ProcessClick(-1.0f, -1.0f);

                float unityPosX;
                float unityPosY;
                targetBuildingScript.logicalUnit.GetUnityCenterPosition(out unityPosX, out unityPosY);
                editor.logicalEditor.ProcessClick(unityPosX, unityPosY);
            }
        }

        int constructionTypeId = targetBuildingScript.logicalUnit.data;
        int constructionLvl = targetBuildingScript.logicalUnit.lvl;

        Dictionary<EResourceType, int> costResources;
        // The cost is computed for the unit's current level, while the request below always
        // creates at level 1.
        bool isResourceAvailable = OperationUtil.IsResourceAvailableForBuilding(constructionTypeId, constructionLvl, out costResources);

        // A non-null result means a worker is busy with another building.
        LogicalUnit logicalUnit = OperationUtil.GetCurrentCreatingOrUpgradingBuilding();

        if (logicalUnit == null || targetBuildingScript.logicalUnit is LogicalTrap) //can create trap without worker
        {
            if (isResourceAvailable)
            {
                // Begin create a new building.
                MapObjectData buildingData = new MapObjectData();
                buildingData.data = targetBuildingScript.logicalUnit.data;
                buildingData.lvl = 1;

                buildingData.x = targetBuildingScript.logicalUnit.x;
                buildingData.y = targetBuildingScript.logicalUnit.y;

                // The request is skipped when either coordinate is 0, but the method still returns
                // without showing a window.
                if (buildingData.x != 0 && buildingData.y != 0)
                {
                    OnlineClient.Instance.OnlineRequest_Home_CreateBuilding(buildingData.data, buildingData.x, buildingData.y, false, false);
                }
                return;
            }
        }

        CostDiamondWindow popup = GUIManager.Instance.GUIPlayerBaseController.CostDiamondWindow;

        // Need to use diamonds for costing.
        List<ShortageOfResource> shortageList = new List<ShortageOfResource>();
        // A lack is cost minus stock, so a cost of 300 and a stock of 120 give 180; the value is
        // negative when the stock exceeds the cost.
        Dictionary<EResourceType, int> lackResources = new Dictionary<EResourceType, int>();
        if (costResources.ContainsKey(EResourceType.Wood))
        {
            // The second argument is the cost, and the third what the stock lacks of it (as the
            // upgrade window gives them). Only wood, metal and stone are considered.
            lackResources[EResourceType.Wood] = costResources[EResourceType.Wood] - DataManager.Instance.resourceData.GetResourceCount(EResourceType.Wood);
            shortageList.Add(new ShortageOfResource(EResourceType.Wood, costResources[EResourceType.Wood], lackResources[EResourceType.Wood]));
        }
        if (costResources.ContainsKey(EResourceType.Metal))
        {
            lackResources[EResourceType.Metal] = costResources[EResourceType.Metal] - DataManager.Instance.resourceData.GetResourceCount(EResourceType.Metal);
            shortageList.Add(new ShortageOfResource(EResourceType.Metal, costResources[EResourceType.Metal], lackResources[EResourceType.Metal]));
        }
        if (costResources.ContainsKey(EResourceType.Stone))
        {
            lackResources[EResourceType.Stone] = costResources[EResourceType.Stone] - DataManager.Instance.resourceData.GetResourceCount(EResourceType.Stone);
            shortageList.Add(new ShortageOfResource(EResourceType.Stone, costResources[EResourceType.Stone], lackResources[EResourceType.Stone]));
        }

        int diamondNumForShortage = OperationUtil.GetDiamondNumForShortageOfResource(shortageList);

        // Cases reaching here: nothing busy but resources lacking (first branch, for traps too); a
        // busy worker with enough resources (second, never a trap, since a trap with resources
        // returned above); a busy worker with lacking resources for a trap (third, shortage only)
        // or for any other unit (last).
        if (logicalUnit == null && !isResourceAvailable)
        {
            popup.gameObject.SetActive(true);
            popup.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForLackResouce, targetBuilding, diamondNumForShortage, lackResources, BuildingOperateType.BOT_Create, true, null);
        }
        // worker is busy
        else if (logicalUnit != null && isResourceAvailable)
        {
            int diamondNumForTime = OperationUtil.GetDiamondNumForTime(logicalUnit, true);
            popup.gameObject.SetActive(true);
            popup.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForBuildingUnit, targetBuilding, diamondNumForTime, lackResources, BuildingOperateType.BOT_Create, false, logicalUnit);
        }
        else if (targetBuildingScript.logicalUnit is LogicalTrap) //can create trap without worker
        {
            popup.gameObject.SetActive(true);
            popup.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForLackResouce, targetBuilding, diamondNumForShortage, lackResources, BuildingOperateType.BOT_Create, true, null);
        }
        else
        {
            int diamondNumForTime = OperationUtil.GetDiamondNumForTime(logicalUnit, true);
            // The two costs add up: 20 diamonds for the shortage and 35 for the worker's time give
            // 55.
            int diamondNum = diamondNumForShortage + diamondNumForTime;
            popup.gameObject.SetActive(true);
            popup.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForBoth, targetBuilding, diamondNum, lackResources, BuildingOperateType.BOT_Create, true, logicalUnit);
        }
    }

    /// <summary>
    /// Hides the text tooltip on every base tap, then lets the scene manager decide. The result is
    /// false when there is no scene manager.
    /// </summary>
    bool ProcessClick(UnifiedTouch touch)
    {
        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
        
        if (GuiSceneManager != null)
        {
            return GuiSceneManager.OnTouchClick(touch);
        }
        
        return false;
    }

    public void HidePopupMenu()
    {
        // Passes true where OnPopupMenuItemClick passes false, and needs GuiSceneManager to have
        // been found.
        GuiSceneManager.HidePopupMenu(true);
    }

    void OnAddNewButtonClick()
    {
        if (GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        }
    }

    /// <summary>
    /// Shows the all-troops-ready message at most once per half second of Time.time, and the very
    /// first call only records the time. With the timestamp at 0 and Time.time at 10, it stores 10
    /// and returns; a call at 10.3 is dropped; a call at 11 stores 11 and checks.
    /// </summary>
    public void CheckDisplayAllTroopSupplyCompleteMessage()
    {
        // Invoked too many times within a short time.
        if (Time.time - lastTimeForDisplayAllTroopSupplyCompleteMessage < 0.5f)
        {
            return;
        }
        else if (lastTimeForDisplayAllTroopSupplyCompleteMessage == 0)
        {
            lastTimeForDisplayAllTroopSupplyCompleteMessage = Time.time;
            return;
        }
        else
        {
            // The timestamp advances even when the check below ends up showing nothing.
            lastTimeForDisplayAllTroopSupplyCompleteMessage = Time.time;
        }

        // Every transporter must hold a soldier type and a full, nonzero troop count; any empty or
        // partly filled one suppresses the message. With no transporters at all, the message is
        // shown.
        bool shouldDisplay = true;
        // Check all troop supply complete.
        for (int i = 0; i < LogicalWorld.Instance.Game.LogicalTransporters.Count; ++i)
        {
            LogicalTroopData troopData = LogicalWorld.Instance.Game.LogicalTransporters[i].TroopData;

            if (troopData == null || troopData.SoldierType == 0 || troopData.SoldierNum == 0 || troopData.SoldierNum < troopData.MaxSoldierNum)
            {
                shouldDisplay = false;
                break;
            }
        }

        if (shouldDisplay)
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_ALL_TROOPS_READY"), false, 3.0f);

            if (GameClient.Instance.ClientMusicManager != null)
            {
                GameClient.Instance.ClientMusicManager.PlayAllTroopReadyClip();
            }
        }
    }

    /// <summary>
    /// Opens the diamond speed-up panel for a unit under construction or being upgraded; any other
    /// state or null input shows nothing. The related object is stored first because the confirm
    /// callbacks read it.
    /// </summary>
    private void InstantConfirm(LogicalUnit logicalUnit, GameObject relatedGameObject)
    {
        if (logicalUnit != null && relatedGameObject != null)
        {
            if (logicalUnit.InBuildingProcess())
            {
                PopupMenuRelatedObject = relatedGameObject;
                // Passes false to the diamond helper, where OnConfirmStartCreateBuilding passes
                // true.
                int totalNeededDiamondNum = OperationUtil.GetDiamondNumForTime(logicalUnit, false);

                string HeaderText = L10NUtil.GetText("TID_POPUP_HEADER_ABOUT_TO_SPEED_UP");

                string ContentText = L10NUtil.GetSpeedUpConstructionPanelContent(L10NUtil.GetText(logicalUnit.nameL10nKey), totalNeededDiamondNum);

                GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(
                    HeaderText, ContentText, OnInstantFinishBuildingConstructionConfirm, null, totalNeededDiamondNum);
            }
            else if (logicalUnit.InUpgradingProcess())
            {
                PopupMenuRelatedObject = relatedGameObject;
                int totalNeededDiamondNum = OperationUtil.GetDiamondNumForTime(logicalUnit, false);

                string HeaderText = L10NUtil.GetText("TID_POPUP_HEADER_ABOUT_TO_SPEED_UP");

                string ContentText = L10NUtil.GetSpeedUpUpgradePanelContent(L10NUtil.GetText(logicalUnit.nameL10nKey), totalNeededDiamondNum);

                GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(
                    HeaderText, ContentText, OnInstantFinishBuildingUpgradeConfirm, null, totalNeededDiamondNum);
            }
        }
    }

    /// <summary>
    /// Both finish callbacks hand the stored object to the scene manager, which does the actual
    /// completion.
    /// </summary>
    private void OnInstantFinishBuildingConstructionConfirm()
    {
        if (PopupMenuRelatedObject != null)
        {
            GuiSceneManager.OnInstantFinishCreatingCurrentBuilding(PopupMenuRelatedObject);
        }
    }

    private void OnInstantFinishBuildingUpgradeConfirm()
    {
        if (PopupMenuRelatedObject != null)
        {
            GuiSceneManager.OnInstantFinishUpgradingCurrentBuilding(PopupMenuRelatedObject);
        }
    }

    /// <summary>
    /// Moves one cell in trapDirection. At the grid edge it turns to the next of right, down, left
    /// and up that stays inside, updating trapDirection so later placements continue along the new
    /// side. On a grid 40 wide, (39, 5) heading right becomes (39, 6) heading down. If no neighbour
    /// is inside the grid, the coordinates stay unchanged.
    /// </summary>
    void FindPositionByDirection(ref int trapX, ref int trapY)
    {
        switch (trapDirection)
        {
            case TRAP_DIRECTION.TD_RIGHT:
                {
                    // Next to right.
                    if (trapX + 1 < LogicalCore.BaseGridWidth)
                    {
                        trapX = trapX + 1;
                    }
                    // Next to down.
                    else if (trapY + 1 < LogicalCore.BaseGridHeight)
                    {
                        trapY = trapY + 1;
                        trapDirection = TRAP_DIRECTION.TD_DOWN;
                    }
                    // Next to left.
                    else if (trapX - 1 >= 0)
                    {
                        trapX = trapX - 1;
                        trapDirection = TRAP_DIRECTION.TD_LEFT;
                    }
                    // Next to up.
                    else if (trapY - 1 >= 0)
                    {
                        trapY = trapY - 1;
                        trapDirection = TRAP_DIRECTION.TD_UP;
                    }
                }
                break;
            // Each case tries its own direction first, then turns in the same cyclic order,
            // starting with the direction that follows it.
            case TRAP_DIRECTION.TD_DOWN:
                {
                    // Next to down.
                    if (trapY + 1 < LogicalCore.BaseGridHeight)
                    {
                        trapY = trapY + 1;
                    }
                    // Next to left.
                    else if (trapX - 1 >= 0)
                    {
                        trapX = trapX - 1;
                        trapDirection = TRAP_DIRECTION.TD_LEFT;
                    }
                    // Next to up.
                    else if (trapY - 1 >= 0)
                    {
                        trapY = trapY - 1;
                        trapDirection = TRAP_DIRECTION.TD_UP;
                    }
                    // Next to right.
                    else if (trapX + 1 < LogicalCore.BaseGridWidth)
                    {
                        trapX = trapX + 1;
                        trapDirection = TRAP_DIRECTION.TD_RIGHT;
                    }
                }
                break;
            case TRAP_DIRECTION.TD_LEFT:
                {
                    // Next to left.
                    if (trapX - 1 >= 0)
                    {
                        trapX = trapX - 1;
                    }
                    // Next to up.
                    else if (trapY - 1 >= 0)
                    {
                        trapY = trapY - 1;
                        trapDirection = TRAP_DIRECTION.TD_UP;
                    }
                    // Next to right.
                    else if (trapX + 1 < LogicalCore.BaseGridWidth)
                    {
                        trapX = trapX + 1;
                        trapDirection = TRAP_DIRECTION.TD_RIGHT;
                    }
                    // Next to down.
                    else if (trapY + 1 < LogicalCore.BaseGridHeight)
                    {
                        trapY = trapY + 1;
                        trapDirection = TRAP_DIRECTION.TD_DOWN;
                    }
                }
                break;
            case TRAP_DIRECTION.TD_UP:
                {
                    // Next to up.
                    if (trapY - 1 >= 0)
                    {
                        trapY = trapY - 1;
                    }
                    // Next to right.
                    else if (trapX + 1 < LogicalCore.BaseGridWidth)
                    {
                        trapX = trapX + 1;
                        trapDirection = TRAP_DIRECTION.TD_RIGHT;
                    }
                    // Next to down.
                    else if (trapY + 1 < LogicalCore.BaseGridHeight)
                    {
                        trapY = trapY + 1;
                        trapDirection = TRAP_DIRECTION.TD_DOWN;
                    }
                    // Next to left.
                    else if (trapX - 1 >= 0)
                    {
                        trapX = trapX - 1;
                        trapDirection = TRAP_DIRECTION.TD_LEFT;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns (0, 0) for a null trap, and callers treat (0, 0) as no space found.
    /// </summary>
    void FindPositionForPlacementForNewTrap(LogicalUnit trap, out int x, out int y)
    {
        x = y = 0;

        if (trap != null)
        {
            // Update layout direction.
            if (lastMineXPos != -1 || lastMineYPos != -1)
            {
                int gridXDelta = Mathf.Abs(trap.x - lastMineXPos);
                int gridYDelta = Mathf.Abs(trap.y - lastMineYPos);

                // Delta in X direction is bigger than delta in Y direction.
                if (gridXDelta >= gridYDelta)
                {
                    if (trap.x - lastMineXPos >= 0)
                    {
                        trapDirection = TRAP_DIRECTION.TD_RIGHT;
                    }
                    else
                    {
                        trapDirection = TRAP_DIRECTION.TD_LEFT;
                    }
                }
                else
                {
                    if (trap.y - lastMineYPos >= 0)
                    {
                        trapDirection = TRAP_DIRECTION.TD_DOWN;
                    }
                    else
                    {
                        trapDirection = TRAP_DIRECTION.TD_UP;
                    }
                }
            }

            // Update stored information.
            lastMineXPos = trap.x;
            // Stored before the search, so the next trap is compared with this one.
            lastMineYPos = trap.y;

            // Begin nearbying test.
            int trapX = trap.x;
            int trapY = trap.y;
            FindPositionByDirection(ref trapX, ref trapY);
            if (LogicalWorld.Instance.Game.CreateBuildingPositionTest(trapX, trapY, 1, 1))
            {
                x = trapX;
                y = trapY;
                return;
            }
            else
            {
                // Turns right into down, down into left and so on, wrapping at 4; the rotated
                // direction is kept for the next trap.
                trapDirection = (TRAP_DIRECTION)(((int)trapDirection + 1) % 4);
                trapX = trap.x;
                trapY = trap.y;
                FindPositionByDirection(ref trapX, ref trapY);
                if (LogicalWorld.Instance.Game.CreateBuildingPositionTest(trapX, trapY, 1, 1))
                {
                    x = trapX;
                    y = trapY;
                    return;
                }
                else
                {
                    trapDirection = (TRAP_DIRECTION)(((int)trapDirection + 1) % 4);
                    trapX = trap.x;
                    trapY = trap.y;
                    FindPositionByDirection(ref trapX, ref trapY);
                    if (LogicalWorld.Instance.Game.CreateBuildingPositionTest(trapX, trapY, 1, 1))
                    {
                        x = trapX;
                        y = trapY;
                        return;
                    }
                    else
                    {
                        trapDirection = (TRAP_DIRECTION)(((int)trapDirection + 1) % 4);
                        trapX = trap.x;
                        trapY = trap.y;
                        FindPositionByDirection(ref trapX, ref trapY);
                        if (LogicalWorld.Instance.Game.CreateBuildingPositionTest(trapX, trapY, 1, 1))
                        {
                            x = trapX;
                            y = trapY;
                            return;
                        }
                        else
                        {
                            // Random selection.
                            OperationUtil.FindPositionForNewBuilding(out x, out y, 1, 1);
                            return;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// When a trap of either of two data ids is created, previews another of the same type and
    /// level next to it, as long as the HQ level allows more. With a maximum of 6 and 4 built there
    /// is room; with 6 of 6, nothing happens.
    /// </summary>
    void EventTrapCreated(LogicalUnit trap)
    {
        if (trap != null)
        {
            if (trap.data == 12000000 || trap.data == 12000001)
            {
                // Check wether HQ level permits more trap creation.
                int maxCountAccordingToCurrentHQLevel = OperationUtil.GetPlayerBuildingMaxCount(trap.data, OperationUtil.GetPlayerHQLevel());
                int currentCountOfBuildingId = OperationUtil.GetPlayerBuildingCount(trap.data);

                if (maxCountAccordingToCurrentHQLevel - currentCountOfBuildingId > 0)
                {
                    MapObjectData buildingData = new MapObjectData();
                    buildingData.data = trap.data;
                    buildingData.lvl = trap.lvl;

                    // Remove existing preview building if exist.
                    LogicalUnit existingPreviewBuilding = OperationUtil.GetCurrentPreviewStateUnit();
                    if (existingPreviewBuilding != null)
                    {
                        // A preview of another type is deselected, removed from the editor and
                        // destroyed. A preview of the same type is left in place, and no new one
                        // is added.
                        if (existingPreviewBuilding.data != buildingData.data)
                        {
                            UnitManager.Instance.DeSelectUnit(UnitManager.FindUnit(existingPreviewBuilding));
                            GameClient.Instance.ClientMapLoader.InGameEditor.DeleteCurrentObject();
                            LogicalWorld.Instance.DestroyActor(existingPreviewBuilding);
                        }
                        else
                        {
                            return;
                        }
                    }

                    FindPositionForPlacementForNewTrap(trap, out buildingData.x, out buildingData.y);

                    // (0, 0) from the placement search means no space was found.
                    if (buildingData.x == 0 && buildingData.y == 0)
                    {
                        GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_PLAYERBASE_SPACE_NOT_ENOUGH"), true, 3.0f);
                    }
                    else
                    {
                        // Set preview building.
                        UnitManager.Instance.AddPreviewBuilding(buildingData);

                        CameraController mapCamCon = GUIManager.Instance.GetCurrentCameraController();

                        if(mapCamCon != null )
                        {
                            // Make the preview building in the screen center.
                            float unityPosX = buildingData.y;
                            float unityPosY = 0.0f;
                            float unityPosZ = buildingData.x;

                            Vector3 newTargetLocation = Camera.main.WorldToScreenPoint(new Vector3(unityPosX, unityPosY, unityPosZ));
                            newTargetLocation.z = 0.0f;

                            Vector3 screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);

                            mapCamCon.FocusOnScreenPosition(screenCenter, newTargetLocation, 0.4f);
                        }
                    }
                }
            }
        }
    }
     
    void OnRecruitButtonClick()
    {
        // Passes false, the same flag used for a general transporter in the strengthen path.
        GUIManager.Instance.GUIPlayerBaseController.ShowRecruitWindow(false);
    }

    /// <summary>
    /// Ignores null buttons and any type other than WorldMap and AddBuilding.
    /// </summary>
    private void OnNavButtonCallback(NavButton button)
    {
        if (button == null)
        {
            return;
        }

        ENavButtonType buttonType = button.ButtonType;

        switch (buttonType)
        {
            case ENavButtonType.WorldMap:
                {
                    OnBackToWorldMapButtonClick();
                }
                break;
            case ENavButtonType.AddBuilding:
                {
                    OnAddNewButtonClick();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Refreshes the mail count, then opens the first security mail when there is any. Otherwise,
    /// for mail that did not arrive by push, it runs the registration check.
    /// </summary>
    private void OnMailsReceived(bool pushMail)
    {
        GUIManager.Instance.GUIModulesController.RefreshMailCount();

        List<MailInfo> mailList = DataManager.Instance.GetSecurityMailList();

        if (mailList.Count > 0)
        {
            GUIManager.Instance.GUIModulesController.OpenMailWindowDetail(0, (int)msg.MailType.CS_MAIL_TYPE_SECURITY);
        }
        else
        {
            if (!pushMail)
            {
                LogicalActivityData.CheckRegistrationInfo();
            }
        }
    }

    /// <summary>
    /// data ready delegate
    /// </summary>
    protected void EventWorldMapDataReady(bool isCachedData) {

        // Cached data leaves the level button tips untouched; only fresh data refreshes them.
        if (!isCachedData)
        {
            GUIManager.Instance.GUINavigationController.RefreshLevelButtonTips();
        }
    }

    /// <summary>
    /// The first call only records the level, because prevPlayerLevel is 0. A change from 0 to 5
    /// shows nothing, 5 to 6 shows the level-up notification, and an unchanged or lower level shows
    /// nothing.
    /// </summary>
    void OnPlayerProfileChanged(bool changeImmediately)
    {
        if(prevPlayerLevel != 0)
        {
            if(DataManager.Instance.playerProfile.Level > prevPlayerLevel)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowNotificationWindowByPlayer();
            }
        }

        prevPlayerLevel = DataManager.Instance.playerProfile.Level;
    }

    /// <summary>
    /// Both tutorial triggers run on every call, before the decision. The result is true, which
    /// blocks the return panels, while the mainline tutorial runs or the target tutorial step is
    /// unlocking PVI.
    /// </summary>
    private bool OpenGUIMapOnMatchReturn_CheckTutorial()
    {
        UnlockPVIEntry_CheckTutorial();

        PVIBattleVictory_CheckTutorial();

        if (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial() ||
            MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp() == ETutorialOp.UnlockPVI)
        {
            return true;
        }
        return false;
    }

    private void UnlockPVIEntry_CheckTutorial()
    {
        // Fires the unlock event only after a victory on that one map id.
        if (LogicalWorld.Instance.Game.LastMatchMapID == 2004 &&
            LogicalWorld.Instance.Game.LastMatchResult == EMatchResult.MR_Victory)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventUnlockPVIEntry();
        }
    }

    private void PVIBattleVictory_CheckTutorial()
    {
        if (LogicalWorld.Instance.TheWorldMap != null)
        {
            var pvi = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(LogicalWorld.Instance.Game.LastMatchMapID);
            // Fires only after a victory on a PVI map that is NPC-occupied; without a world map
            // nothing is checked.
            if (pvi != null && pvi.IsPVINpcOccupied() && LogicalWorld.Instance.Game.LastMatchResult == EMatchResult.MR_Victory)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.EventPVIBattleVictory();
            }
        }
    }

    #endregion
}
