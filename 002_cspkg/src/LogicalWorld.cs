/*
 * Singleton subsystem that owns the logical simulation: the LogicalGame, the world map, the world
 * timer and the master list of logical actors, stepped in fixed logical frames. A map change
 * starts in RequestLoadLevel, which records a pending map. It then either toggles the
 * already-loaded world map scene or resets the world and raises EventStartLevel so a scene gets
 * loaded. LoadMap later commits the pending map, loads its data through LogicalMapLoader and
 * starts a match in the pending game mode. Update runs UpdateOneLogicalFrame FrameRate times while
 * logical update is allowed. Actors added or destroyed mid-tick are queued and applied after the
 * tick.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Overrides Init, Reset, Shutdown and Update from WISubsystem; the private constructor leaves the
/// static Instance as the only object.
/// </summary>
public sealed class LogicalWorld : WISubsystem
{
    /// <summary>
    /// Every map ID starts at -1, the value UpdateScenario maps to EScenario.None; the test counter
    /// starts at 997 so the first GetNextTestCircleMapID call returns 998.
    /// </summary>
    private LogicalWorld()
    {
        NextTestCircleMapID = 997;
        pendingMapID = -1;
        CurrentMapID = -1;
        previousMapID = -1;
        pendingPreferredGameMode = EGameMode.None;
        currentPreferredGameMode = EGameMode.None;
        curPlatformType = EPlatformType.EP_None;
    }

    public static readonly LogicalWorld Instance = new LogicalWorld();

    /// <summary>
    /// Upper clamp for FrameRate, the number of logical frames run per Update call.
    /// </summary>
    public static readonly int FrameRateMax = 4;

	#region Callback
	public delegate void AppPreResetHandler();
	/// <summary>
	/// Raised by RequestRestartApp before Reset runs; EventAppReset is raised right after Reset.
	/// </summary>
	public event AppPreResetHandler EventPreAppReset;

    public delegate void AppResetHandler();
    public event AppResetHandler EventAppReset;

    public delegate void GameResetHandler();
    /// <summary>
    /// Raised inside Reset after game data, actors and map IDs are cleared, but before actor IDs
    /// restart and the world timer is dropped.
    /// </summary>
    public event GameResetHandler EventGameResetHandler;

    public delegate void ShutdownHandler();
    /// <summary>
    /// Raised by Shutdown after logicalGame shuts down and before the map loader and world map shut
    /// down.
    /// </summary>
    public event AppResetHandler EventShutdown;

    /// <summary>
    /// RequestLoadLevel passes a scene ID here, not a map ID; a false return makes RequestLoadLevel
    /// log an error and return false.
    /// </summary>
    public delegate bool StartLevelHandler(int mapID, bool isAsync = false, bool isLoadAdditive = false);
    public event StartLevelHandler EventStartLevel;

    public delegate int GetSceneIDHandler();
    /// <summary>
    /// Used by LoadMap only when asked for map -1 with no default map file name; the scene it
    /// returns is mapped back to a map ID.
    /// </summary>
    public event GetSceneIDHandler EventGetSceneID;

    public delegate void DisplayMessageHandler(string strContentID);
    public event DisplayMessageHandler EventDisplayMessage;

    /// <summary>
    /// Raised only when CurrentScenario actually changes value, never on a same-value assignment.
    /// </summary>
    public delegate void ScenarioChangedHandler();
    public event ScenarioChangedHandler EventScenarioChanged;
    #endregion Callback

    #region other Methods
    public LogicalGame Game
    {
        get { return logicalGame; }
    }
    public void DisplayMessage(string strContentID)
    {
        if (EventDisplayMessage != null)
        {
            EventDisplayMessage(strContentID);
        }
    }
    /// <summary>
    /// Null until Init has created logicalGame and it exposes a SyncManager.
    /// </summary>
    public static NPack.MersenneTwister LogicalRandomNumberGenerator
    {
        get
        {
            if (LogicalWorld.Instance.logicalGame != null && LogicalWorld.Instance.logicalGame.SyncManager != null)
            {
                return LogicalWorld.Instance.logicalGame.SyncManager.RandomNumberGenerator;
            }

            return null;
        }
    }
    /// <summary>
    /// Counts completed UpdateOneLogicalFrame calls; cleared by Reset and ResetFrameCount.
    /// </summary>
    public int FrameCount
    {
        get { return _frameCount; }
    }
    public void ResetFrameCount()
    {
        _frameCount = 0;
    }
    /// <summary>
    /// The setter clamps into 0..FrameRateMax and then calls OnAnimStateChanged on each LogicalUnit
    /// in actorList; actors still waiting in the deferred add list are not told.
    /// </summary>
    public int FrameRate
    {
        get { return frameRate; }
        set
        {
            // For example, 7 becomes 4 and -2 becomes 0.
            frameRate = Math.Max(Math.Min(value, LogicalWorld.FrameRateMax), 0);
            var actList = LogicalWorld.Instance.GetActorList();
            for (int i = 0; i < actList.Count; ++i)
            {
                LogicalActor act = actList[i];
                if (act is LogicalUnit)
                {
                    ((LogicalUnit)act).OnAnimStateChanged();
                }
            }
            WICore.InternalLog(string.Format("In LogicalWorld, FrameRate has been set to {0}.", this.frameRate));
        }
    }
    public void ResetFrameRate()
    {
        // Goes through the setter, so units are notified as well.
        LogicalWorld.Instance.FrameRate = 1;
    }
    /// <summary>
    /// Cycles 1 -&gt; 2 -&gt; 4 -&gt; 1; any other current value, such as 0 or 3, jumps to 1.
    /// </summary>
    public void ToggleFrameRate() // 0 will never be used for the game
    {
        int i;
        switch (LogicalWorld.Instance.FrameRate)
        {
            case 1:
                i = 2;
                break;
            case 2:
                i = 4;
                break;
            default:
                i = 1;
                break;
        }
        LogicalWorld.Instance.FrameRate = i;
    }

    public LogicalWorld.EPlatformType CurPlatformType
    {
        get { return curPlatformType; }
        set { curPlatformType = value; }
    }

    /// <summary>
    /// Only EP_iOS and EP_Android count; EP_PC, EP_Editor and EP_None do not.
    /// </summary>
    public bool IsMobileDevice()
    {
        return curPlatformType == EPlatformType.EP_iOS ||
               curPlatformType == EPlatformType.EP_Android;
    }

    /// <summary>
    /// Write-only gate for Update. Inside this class, RequestLoadLevel clears it for real level
    /// loads, and LoadMap sets it again only when the world map is loaded.
    /// </summary>
    public bool AllowLogicalUpdate
    {
        set
        {
            allowLogicalUpdate = value;
        }
    }

    /// <summary>
    /// Write-only; RequestRestartApp sets it to block reentry, and Init clears it.
    /// </summary>
    public bool IsDuringAppRestarting
    {
        set
        {
            isDuringAppRestarting = value;
        }
    }

    public LogicalWorldMap TheWorldMap
    {
        get { return worldMap; }
    }

    /// <summary>
    /// Write-only; RequestLoadLevel and ShouldLoadNewScene read the field to decide whether a
    /// return to this map can be a world-map toggle instead of a reload.
    /// </summary>
    public int PreviousMapID
    {
        set { previousMapID = value; }
    }
    public int PendingMapID
    {
        get { return pendingMapID; }
        set { pendingMapID = value; }
    }
    /// <summary>
    /// Each assignment reruns UpdateScenario, so setting a map ID can raise EventScenarioChanged.
    /// </summary>
    public int CurrentMapID
    {
        get { return mCurrentMapID; }
        set
        {
            mCurrentMapID = value;
            UpdateScenario();
        }
    }
    public EScenario CurrentScenario
    {
        get { return mCurrentScenario; }
        set
        {
            if (mCurrentScenario != value)
            {
                mCurrentScenario = value;

                if (EventScenarioChanged != null)
                {
                    EventScenarioChanged();
                }
            }
        }
    }
    
    public EGameMode PendingPreferredGameMode
    {
        get { return pendingPreferredGameMode; }
        set { pendingPreferredGameMode = value; }
    }

    public LogicalWorldTimer WorldTimer
    {
        get { return worldTimer; }
    }

    /// <summary>
    /// Only read by log messages in this class; something outside must set it.
    /// </summary>
    public float RealTimeSinceStartupForDebug
    {
        get { return realTimeSinceStartupForDebug; }
        set { realTimeSinceStartupForDebug = value; }
    }
    #endregion other Methods

    #region WISubsystem overrides
    /// <summary>
    /// Runs in this order: flags cleared, world map initialized, LogicalGame created (only once, so
    /// it survives Reset), a fresh world timer, the map store read, then the map loader. Map
    /// lookups return -1, null or empty until prepareWorldMapStore has run.
    /// </summary>
    public override void Init()
    {
        isDuringAppRestarting = false;
        IsDuringActorListTicking = false;
        enableDelayDestroyActor = false;

        worldMap.Init();

        if (logicalGame == null)
        {
            logicalGame = new LogicalGame();
            logicalGame.Init();
        }

        // Reset drops the timer, so each Init needs a new one.
        worldTimer = new LogicalWorldTimer();
        worldTimer.SetActorStatus(EActorStatus.Active);

        prepareWorldMapStore();

        LogicalMapLoader.Instance.Init();
    }

    /// <summary>
    /// Uses targetMapData when given, otherwise parses mapJsonStr with JsonFx. mapJsonStr must be
    /// non-empty even when targetMapData is supplied. Returns false on an empty string or a parse
    /// exception, which is logged. On success it rebuilds playerBuildingList from this map alone.
    /// </summary>
    public bool SavePlayerBuildingList(string mapJsonStr, LogicalMap targetMapData = null)
    {
        if (string.IsNullOrEmpty(mapJsonStr))
            return false;

        LogicalMap mapData;

        if (targetMapData != null)
        {
            mapData = targetMapData;
        }
        else
        {
            try
            {
                mapData = JsonFx.Json.JsonReader.Deserialize<LogicalMap>(mapJsonStr);
            }
            catch(Exception e)
            {
                WICore.GeneralLog(e.ToString());
                return false;
            }
        }
        

        if (playerBuildingList == null)
        {
            playerBuildingList = new List<MapObjectData>();
        }

        // Cleared so the list reflects only the latest call.
        playerBuildingList.Clear();

        for (int iBD = 0; iBD < mapData.buildings.Length; ++iBD)
        {
            var building = mapData.buildings[iBD];
            // Inclusive range: data 1000020 and 1000028 are kept, 1000029 is not.
            if (building.data >= 1000020 && building.data <= 1000028)
            {
                playerBuildingList.Add(building);
            }
        }

        return true;
    }

    /// <summary>
    /// Rereads the store that GetLevelSceneInfo, GetSceneID and both GetMapID overloads search.
    /// </summary>
    public void prepareWorldMapStore()
    {
        worldMapStore = WorldMapStore.ReadWorldMapStore();
    }

    /// <summary>
    /// Tears down the world map, map loader and grid, then destroys all actors immediately and
    /// clears the map IDs. pendingMapID and pendingPreferredGameMode are left alone:
    /// RequestLoadLevel sets them before calling Reset, and LoadMap still needs them afterwards.
    /// </summary>
    public override void Reset()
    {
        if (worldMap != null)
        {
            worldMap.Reset();
        }

		LogicalMapLoader.Instance.Reset();

		LogicalGridCell.Instance.Reset();

		// true destroys actors now and empties every actor list, instead of leaving them to later
		// frames.
		ResetGameData(true);

		// Goes through the property, so the scenario becomes None and may raise
		// EventScenarioChanged.
		CurrentMapID = -1;
        previousMapID = -1;
		currentPreferredGameMode = EGameMode.None;

        _frameCount = 0;
        // Written to the field directly, skipping the setter's clamp and the OnAnimStateChanged
        // calls.
        frameRate = 1; 

        if (EventGameResetHandler != null)
        {
            EventGameResetHandler();
        }

        LogicalActor.ResetNextActorId();

        // WorldTimer returns null until the next Init.
        worldTimer = null;

        enableDelayDestroyActor = false;
     }

    /// <summary>
    /// logicalGame shuts down before EventShutdown subscribers run; the map loader and world map
    /// shut down after them.
    /// </summary>
    public override void Shutdown()
    {
        if (logicalGame != null)
        {
            logicalGame.Shutdown();
        }

        if (EventShutdown != null)
        {
            EventShutdown();
        }

        LogicalMapLoader.Instance.Shutdown();

        TheWorldMap.Shutdown();

		WICore.GeneralLog(string.Format("LogicalWorld Shutdown..."));
    }
    #endregion WISubsystem overrides

    /// <summary>
    /// Each actor in actorList goes through DestroyActor, which calls OnDying and queues it. With
    /// destroyActorImmediately it is also destroyed at once and all lists are emptied. Otherwise
    /// the queued actors are removed over following logical frames.
    /// </summary>
    public void ResetGameData(bool destroyActorImmediately = false)
    {
		if (logicalGame != null)
        {
            logicalGame.Reset();
        }
        
        for (int actIndex = 0; actIndex < actorList.Count; ++actIndex)
        {
            var act = actorList[actIndex];
            DestroyActor(act);
            if (destroyActorImmediately)
            {
                // Runs even for actors DestroyActor skipped because they were already dying.
                act.Destroy();
            }
        }
        if (destroyActorImmediately)
        {
            actorList.Clear();
            actorsDeferredToRemoveList.Clear();
            actorsDeferredToAddList.Clear();
            mapActorList.Clear();
        }
        // Drops the per-frame removal cap that DestroyAllActors may have enabled.
        enableDelayDestroyActor = false;
    }

	/// <summary>
	/// Runs PreAppReset handlers, Reset, AppReset handlers, then an async load of the startup map.
	/// isDuringAppRestarting stays true after the call returns, so later calls are ignored until
	/// Init or the setter clears it.
	/// </summary>
	public void RequestRestartApp()
    {
		WICore.GeneralLog (string.Format ("[AppRestart] Entering LogicalWorld.RequestRestartApp()..."));

        if (isDuringAppRestarting)
        {
            return;
        }

        WICore.GeneralLog(string.Format("RequestRestartApp..."));
        isDuringAppRestarting = true;

        if (EventPreAppReset != null)
        {
            EventPreAppReset();
        }

        LogicalWorld.Instance.Reset();

        if (EventAppReset != null)
        {
            EventAppReset();
        }

        RequestLoadLevel(WorldMapStore.MAPID_STARTUP, EGameMode.None, true);

		WICore.GeneralLog (string.Format ("[AppRestart] End LogicalWorld.RequestRestartApp()..."));
	}

    /// <summary>
    /// Returns false when the same map is already pending or when a scene load fails. A return to
    /// the world map, or to the previous map, while the world map scene is still loaded is
    /// committed at once by toggling. Other requests reset the world and ask EventStartLevel for a
    /// scene; LoadMap then finishes the work.
    /// </summary>
    public bool RequestLoadLevel(int mapID, EGameMode preferredGameMode, bool isAsync = true)
    {
        WICore.InternalLog(string.Format("[MatchLoad] RequestLoadLevel level mapId-{0} at {1}", mapID, RealTimeSinceStartupForDebug));
        // With nothing pending, pendingMapID is -1, so only a second request for the same
        // in-flight map is rejected.
        if (pendingMapID == mapID)
        {
            WICore.GeneralError(string.Format("[Error] RequestLoadLevel level pendingMapID-{0} == mapId-{1} at {2}", pendingMapID, mapID, RealTimeSinceStartupForDebug));
            return false;
        }

        pendingMapID = mapID;
        pendingPreferredGameMode = preferredGameMode;

        //回退攻击超时 或者 重放之后 需要清除记录
        if (preferredGameMode == EGameMode.Attack || preferredGameMode == EGameMode.Replay || mapID == WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE)
        {
            // These modes clear the loaded-scene flag and the previous map, which rules out the
            // toggle shortcut below and forces a full load.
            TheWorldMap.HasLoadWorldMapScene = false;
            previousMapID = -1;
        }

        // Example: leaving island 12 for the world map sets previous=12 and current=world map. A
        // later request for 12 matches previousMapID, so current becomes 12, previous becomes the
        // world map, and the world map is hidden. No scene loads and LoadMap is not needed.
        if (TheWorldMap.HasLoadWorldMapScene && !TheWorldMap.NeedReloadMainScene)
        {
            if (WorldMapStore.MAPID_WORLDMAP == mapID || previousMapID == mapID)
            {
                pendingMapID = -1;
                pendingPreferredGameMode = EGameMode.None;
                previousMapID = CurrentMapID;
                CurrentMapID = mapID;
                currentPreferredGameMode = preferredGameMode;
                TheWorldMap.ToggleWorldMap(WorldMapStore.MAPID_WORLDMAP == mapID);

                return true;
            }

            // Any other target hides the world map before the full load below.
            TheWorldMap.ToggleWorldMap(false);
        }


        // Skipped only for a world-map request while its scene is loaded and toggling is enabled;
        // then nothing loads and logical update keeps running.
        if (WorldMapStore.MAPID_WORLDMAP != mapID || !TheWorldMap.HasLoadWorldMapScene || !TheWorldMap.EnableToggleWorldMap)
		{
            bool isLoadAdditive = false;
            // The else branch is reached only for the world map with toggling enabled and its
            // scene not loaded. It loads the scene additively and resets first only if the current
            // match was Attack.
            if (WorldMapStore.MAPID_WORLDMAP != mapID || !TheWorldMap.EnableToggleWorldMap || mapID == WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE)
            {
                Reset();
            }
            else
            {
                if (currentPreferredGameMode == EGameMode.Attack)
                {
                    Reset();
                }

                isLoadAdditive = true;
            }
            if(EventStartLevel != null) 
            {
                int sceneID = GetSceneID(mapID);
                // For Replay, scene 4 is swapped for scene 3; pendingPreferredGameMode equals
                // preferredGameMode at this point.
                if(sceneID == 4 && pendingPreferredGameMode == EGameMode.Replay)
                {
                    sceneID = 3;
                }
                // With no subscriber nothing loads, yet the method still returns true.
                bool ret = EventStartLevel(sceneID, isAsync, isLoadAdditive);
                if (!ret)
                {
                    WICore.InternalError(string.Format("Can't load new level mapId-{0},senceId-{1} resource", mapID, sceneID));
                    return false;
                }
            }
        }

		// Logical frames stop until LoadMap reaches its world-map branch or an outside caller sets
		// AllowLogicalUpdate; the toggle path returned earlier and never gets here.
		if (WorldMapStore.MAPID_WORLDMAP != mapID || !TheWorldMap.EnableToggleWorldMap)
		{
			allowLogicalUpdate = false;
		}

        return true;
    }

    /// <summary>
    /// Defaults to true. It answers false only when toggling is enabled, the world map scene is
    /// loaded, a valid previous map other than the friend-battle base exists, and the target is
    /// that previous map. Example: previous=12, target 12 in a Normal gameplay mode gives false,
    /// but Attack, Replay or Defence gives true.
    /// </summary>
    public bool ShouldLoadNewScene(int targetMapID, EGameMode targetGameMode, EGameplayMode targetGamePlayerMode = EGameplayMode.Normal)
    {
        bool b = true;

        if (TheWorldMap.EnableToggleWorldMap && TheWorldMap.HasLoadWorldMapScene && previousMapID >= 0 && previousMapID != WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE)
        {
            if (targetMapID == previousMapID)
            {
                b = false;
            }

            //回退攻击超时 或者 回放 需要重load
            if(targetGameMode == EGameMode.Attack || targetGameMode == EGameMode.Replay ||  targetGamePlayerMode == EGameplayMode.Defence)
            {
                b = true;
            }
        }

        return b;
    }

    public void LoadMap(int mapID)
    {
        // A pendingMapID of -1 accepts any map; a mismatch logs and returns without committing
        // anything.
        if (pendingMapID >= 0 && pendingMapID != mapID)
        {
            WICore.InternalError(string.Format("StartLevel pendingMapID[{0}] != mapID[{1}], ", pendingMapID, mapID));
            return;
        }

        string strMapFileName = string.Empty;
        int sceneID = -1;

        // Map -1: the mode becomes Attack unless it is Replay. The map comes from the default map
        // file name or, if that is empty, from the scene EventGetSceneID reports. 997 is used if
        // neither resolves.
        if (mapID == -1)
        {
            if (pendingPreferredGameMode != EGameMode.Replay)
            {
                pendingPreferredGameMode = EGameMode.Attack;
            }
            // Editorial level
            strMapFileName = LogicalMapLoader.Instance.GetDefaultMapFileName();
            if (strMapFileName.Length == 0)
            {
                if (EventGetSceneID != null)
                {
                    sceneID = EventGetSceneID();
                    mapID = GetMapID(sceneID);
                }
            }
            else
            {
                mapID = GetMapID(strMapFileName);
                sceneID = GetSceneID(mapID);
            }

            if (mapID == -1)
            {
                mapID = 997;
            }
        }

        // Recorded before the commit so RequestLoadLevel can later toggle back to it.
        previousMapID = CurrentMapID;//当前正在进行的地图ID和当前要加载的地图ID不同，就会重新加载地图，所以此处为恢复之前的地图做的准备
        CurrentMapID = mapID;
        // RequestLoadLevel reads this later to decide whether returning to the world map needs a
        // Reset.
        currentPreferredGameMode = pendingPreferredGameMode;
        WICore.InternalLog(string.Format("StartLevel, mapID is {0}, sceneID is {1}", CurrentMapID, sceneID));

        if (WorldMapStore.MAPID_WORLDMAP != mapID)
        {
            // The friend-battle base uses the friend's json under LevelConfig/level/test/; if no
            // friend data is found, the store's levelFile is used below.
            if (WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE == mapID)
            {
                FriendBattleInfo fbi = BattleData.GetFriendBattleFriendFbi();
                if (fbi != null)
                {
                    DefaultFriendData friend = LogicalData.GetDefaultFriendData(fbi.OpenIdWithPrefix);
                    if (friend != null)
                    {
                        strMapFileName = "LevelConfig/level/test/" + friend.json;
                    }
                }
            }
            if (strMapFileName.Length == 0)
            {
                strMapFileName = GetMapFileName(mapID);
            }

            // Must run before the replay data or the random seed is loaded below.
            LogicalWorld.Instance.Game.SyncManager.InitializeSyncManager();

            if (pendingPreferredGameMode == EGameMode.Attack)
            {
                // Cleared again at the end of LoadMap whatever branch ran.
                SystemSettings.Instance.IsLoadingSceneForAttacking = true;
            }

            if (pendingPreferredGameMode == EGameMode.Replay)
            {
                // The replay path needs a positive current map ID, non-empty downloaded data and
                // successful deserialization. It then builds the map from the replay's terrain
                // type and target map data. Otherwise it loads the map from files and starts a
                // Scout match instead.
                if (CurrentMapID > 0 && LogicalSyncManager.DownloadedReplayData != null && LogicalSyncManager.DownloadedReplayData.Length > 0 && LogicalWorld.Instance.Game.SyncManager.LoadSerializedReplayData())
                {
                    WICore.InternalLog(string.Format("StartLevel, replay data, (down)loaded from {0}.", string.IsNullOrEmpty(LogicalSyncManager.DownloadedReplayDataFrom) ? "???" : LogicalSyncManager.DownloadedReplayDataFrom));
                    LogicalMapLoader.Instance.LoadMapFromJson("JasonStringMark", string.Format("LevelConfig/terrain/terrain_{0}", LogicalWorld.Instance.Game.SyncManager.LoadedTerrainType), LogicalWorld.Instance.Game.SyncManager.TargetMapData);

                    LogicalWorld.Instance.Game.StartMatch(EGameMode.Replay, LogicalMapLoader.Instance.GameInfo);
                }
                else
                {
                    WICore.InternalLog(string.Format("StartLevel, no replay file, strMapFileName is {0}", strMapFileName));
					
                    string csvPath =  LogicalWorld.Instance.GetTerrainFile(LogicalWorld.Instance.CurrentMapID);

                    LogicalMapLoader.Instance.LoadMapFromPath(strMapFileName, csvPath);

                    LogicalWorld.Instance.Game.StartMatch(EGameMode.Scout, LogicalMapLoader.Instance.GameInfo);
                }
            }
            else
            {
                WICore.InternalLog(string.Format("StartLevel, mode {0}, strMapFileName is {1}", pendingPreferredGameMode, strMapFileName));

                // deserialize below ... and use the result to initialize the random number generator   

                var nLogicalBattleInfo = BattleData.GetCurrentBattleInfo();
                if (nLogicalBattleInfo != null)
                {
                    // Seeding happens before LoadMapFromPath and StartMatch; without battle info
                    // no seed is set here.
                    LogicalWorld.Instance.Game.SyncManager.InitializeRandomNumberGenerator(nLogicalBattleInfo.RandSeed);
                }

				string csvPath = LogicalWorld.Instance.GetTerrainFile(LogicalWorld.Instance.CurrentMapID);

				LogicalMapLoader.Instance.LoadMapFromPath(strMapFileName, csvPath);

				if (pendingPreferredGameMode == EGameMode.Attack)
                {
                    LogicalWorld.Instance.Game.StartMatch(EGameMode.Attack, LogicalMapLoader.Instance.GameInfo);
                }
                else
                {
                    LogicalWorld.Instance.Game.StartMatch(pendingPreferredGameMode, LogicalMapLoader.Instance.GameInfo);

                    //玩家主岛不让编辑
                    if (WorldMapStore.MAPID_HOME != mapID)
                    {
                        LogicalMapLoader.Instance.SetupInGameEditor(string.Empty);
                    }
                }
            }
        }
        else
        {
            // The world map loads no files here; this only resumes the logical update that
            // RequestLoadLevel paused.
            AllowLogicalUpdate = true;
        }

        // Clearing pending state lets the next RequestLoadLevel for any map, including this one,
        // pass its duplicate check.
        pendingMapID = -1;
        pendingPreferredGameMode = EGameMode.None;
        SystemSettings.Instance.IsLoadingSceneForAttacking = false;
    }

    /// <summary>
    /// The named map IDs are tested before the positive-ID rule, so they win even when positive. A
    /// map ID of 0 that matches no constant leaves the scenario unchanged.
    /// </summary>
    private void UpdateScenario()
    {
        if (CurrentMapID == WorldMapStore.MAPID_STARTUP)
        {
            CurrentScenario = EScenario.Splash;
        }
        else if (CurrentMapID == WorldMapStore.MAPID_HOME)
        {
            CurrentScenario = EScenario.Home;
        }
        else if (CurrentMapID == WorldMapStore.MAPID_WORLDMAP)
        {
            CurrentScenario = EScenario.WorldMap;
        }
        else if(CurrentMapID > 0)
        {
            CurrentScenario = EScenario.Island;
        }
        //如果是不初始化任何的时候，要么由别的地方赋值为EScenario.Home，要么是Match的时候赋值为EScenario.Island
        else if (CurrentMapID < 0)
        {
            CurrentScenario = EScenario.None;
        }
    }

    /// <summary>
    /// Forces the next world-map request through a full scene load: the scene is flagged unloaded,
    /// a reload is required, the previous map is forgotten and the world map objects are destroyed.
    /// </summary>
    public void ResetToggleWorldMap()
    {
        TheWorldMap.HasLoadWorldMapScene = false;
        TheWorldMap.NeedReloadMainScene = true;
        PreviousMapID = -1;

        TheWorldMap.DestroyWorldMap();
    }

    /// <summary>
    /// -1 when the store is not read or the map is unknown; GetLevelSceneInfo also logs the miss.
    /// </summary>
    private int GetSceneID(int mapID)
    {
        if (worldMapStore == null)
            return -1;

        WorldMapSceneInfo levelinfo = Instance.GetLevelSceneInfo(mapID);
        if (levelinfo == null)
        {
            return -1;
        }
        return levelinfo.sceneID;
    }

    /// <summary>
    /// Linear scan with exact, case-sensitive file-name equality; null entries are skipped and the
    /// first match wins.
    /// </summary>
    private int GetMapID(string mapName)
    {
        if (worldMapStore == null)
            return -1;

        for (int i = 0; i < worldMapStore.MapList.Length; i++)
        {
            WorldMapSceneInfo info = worldMapStore.MapList[i];
            if (info == null)
            {
                continue;
            }
            if (info.mapFileName.Equals(mapName))
            {
                return info.mapID;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same scan keyed on scene ID: the first entry with that scene wins, -1 if none.
    /// </summary>
    private int GetMapID(int sceneID)
    {
        if (worldMapStore == null)
            return -1;

        for (int i = 0; i < worldMapStore.MapList.Length; i++)
        {
            WorldMapSceneInfo info = worldMapStore.MapList[i];
            if (info == null)
            {
                continue;
            }
            if (info.sceneID == sceneID)
            {
                return info.mapID;
            }
        }

        return -1;
    }

    /// <summary>
    /// Cycles 998, 999, 997, 998, and so on.
    /// </summary>
    public int GetNextTestCircleMapID()
    {
        ++NextTestCircleMapID;
        if (NextTestCircleMapID > 999)
        {
            NextTestCircleMapID = 997;
        }
        return NextTestCircleMapID;
    }

    public string GetLevelMapName(int mapID)
    {
        WorldMapSceneInfo levelinfo = Instance.GetLevelSceneInfo(mapID);
        if (levelinfo == null)
        {
            return string.Empty;
        }
        return levelinfo.mapFileName;
    }

    /// <summary>
    /// Logs an internal error and returns null both when the store is not read and when no entry
    /// has mapID; the name, terrain, map file, soldier and island getters turn that null into an
    /// empty string.
    /// </summary>
    public WorldMapSceneInfo GetLevelSceneInfo(int mapID)
    {
        if (worldMapStore == null)
        {
            WICore.InternalError(string.Format("Can't GetLevelSceneInfo with mapID [{0}], ", mapID));
            return null;
        }

        for (int i = 0; i < worldMapStore.MapList.Length; i++)
        {
            WorldMapSceneInfo info = worldMapStore.MapList[i];
            if (info == null)
            {
                continue;
            }
            if (info.mapID == mapID)
            {
                return info;
            }
        }

        WICore.InternalError(string.Format("Can't GetLevelSceneInfo with mapID [{0}], ", mapID));
        return null;
    }

    /// <summary>
    /// Both outputs stay 1 unless the island data reads and is found. The file path comes from
    /// GetIslandFileName(CurrentMapID).
    /// </summary>
    public void GetLevelAreaSize(int mapID, out int width, out int height)
    {
        width = height = 1;

        var filePath = LogicalWorld.Instance.GetIslandFileName(LogicalWorld.Instance.CurrentMapID);
        if (LogicalIslandDataReader.Reader.ReadIslandData(filePath, false))
        {
            LogicalIslandData islandData = LogicalIslandDataReader.Reader.GetIsLandData(filePath, false);
            if (islandData == null)
            {
                WICore.InternalError(string.Format("Can't find island file name with mapID [{0}], filepath:{1}", mapID, filePath));
                return;
            }

            width = islandData.BaseInfo.base_grid_width;
            height = islandData.BaseInfo.base_grid_height;
        }
    }
    public string GetTerrainFile(int mapID)
    {
        WorldMapSceneInfo levelinfo = Instance.GetLevelSceneInfo(mapID);
        if (levelinfo == null)
        {
            return string.Empty;
        }
        return levelinfo.terrainInfoFile;
    }

    public string GetMapFileName(int mapID)
    {
        WorldMapSceneInfo levelinfo = Instance.GetLevelSceneInfo(mapID);
        if (levelinfo == null)
        {
            return string.Empty;
        }
        return levelinfo.levelFile;
    }

    /// <summary>
    /// During a pending Replay with a downloaded terrain name, this returns the same mountain path
    /// as GetIslandFileName and ignores mapID.
    /// </summary>
    public string GetSoldierFileName(int mapID)
    {
        if ((Instance.PendingPreferredGameMode == EGameMode.Replay) && !string.IsNullOrEmpty(LogicalSyncManager.DownloadedReplayTerrainName))
        {
            return string.Format("LevelConfig/mountain/mountain_{0}", LogicalSyncManager.DownloadedReplayTerrainName);
        }

        WorldMapSceneInfo levelinfo = Instance.GetLevelSceneInfo(mapID);
        if (levelinfo == null)
        {
            return string.Empty;
        }
        return levelinfo.soldierFile;
    }
    /// <summary>
    /// The replay override is checked before the store, so the store is not consulted in that case.
    /// </summary>
    public string GetIslandFileName(int mapID)
    {
        if ((Instance.PendingPreferredGameMode == EGameMode.Replay) && !string.IsNullOrEmpty(LogicalSyncManager.DownloadedReplayTerrainName))
        {
            return string.Format("LevelConfig/mountain/mountain_{0}", LogicalSyncManager.DownloadedReplayTerrainName);
        }

        WorldMapSceneInfo levelinfo = Instance.GetLevelSceneInfo(mapID);
        if (levelinfo == null)
        {
            return string.Empty;
        }
        return levelinfo.islandFile;
    }

    /// <summary>
    /// Returns null for types not derived from LogicalActor; Activator needs a public parameterless
    /// constructor. The new actor is not in any world list until AddActor is called.
    /// </summary>
    public LogicalActor CreateActor(Type actorType, HundredfoldIntPosition location)
    {
        if (!(typeof(LogicalActor).IsAssignableFrom(actorType)))
        {
            return null;
        }

        LogicalActor newActor = Activator.CreateInstance(actorType) as LogicalActor;
        newActor.SetActorStatus(EActorStatus.Active);
        //位置合法性交给逻辑层判断
        if (newActor != null)
        {
            newActor.Initialize(location);
        }

        return newActor;
    }

    /// <summary>
    /// Same as CreateActor, but only for LogicalLifetimeActor types, passing the lifetime in
    /// milliseconds to Initialize.
    /// </summary>
    public LogicalActor CreateLifetimeActor(Type actorType, HundredfoldIntPosition location, int lifeTimeMS)
    {
        if (!(typeof(LogicalLifetimeActor).IsAssignableFrom(actorType)))
        {
            return null;
        }

        LogicalLifetimeActor newActor = Activator.CreateInstance(actorType) as LogicalLifetimeActor;
        newActor.SetActorStatus(EActorStatus.Active);
        if (newActor != null)
        {
            newActor.Initialize(location, lifeTimeMS);
        }

        return newActor;
    }

    //加入到列表之前，IsValid必须为true和状态为Active
    public void AddActor(LogicalActor actor)
    {
        // Buildings and obstacles join the game lists immediately, even during a tick. During a
        // tick the actor goes to the deferred add list, which is appended after the tick loop. The
        // per-map list keyed by Belong2MapID is created on first use.
        if (actor != null)
        {
            if (actor is LogicalBuilding)
            {
                LogicalBuilding building = actor as LogicalBuilding;
                Game.BuildingList.Add(building);
            }

            if (actor is LogicalObstacle)
            {
                LogicalObstacle obstacle = actor as LogicalObstacle;
                Game.GameObstacleList.Add(obstacle);
            }
            if (!IsDuringActorListTicking)
            {
                actorList.Add(actor);
            }
            else
            {
                actorsDeferredToAddList.Add(actor);
            }

            if (!mapActorList.ContainsKey(actor.Belong2MapID))
            {
                List<LogicalActor> newList = new List<LogicalActor>();
                mapActorList.Add(actor.Belong2MapID, newList);
            }

            mapActorList[actor.Belong2MapID].Add(actor);
        }
    }

    /// <summary>
    /// Undoes AddActor and also drops soldiers from SoldierList; only the deferred-removal step of
    /// UpdateOneLogicalFrame calls it.
    /// </summary>
    private void InternalRemoveActor(LogicalActor actor)
    {
        if (actor != null)
        {
            if (actor is LogicalBuilding)
            {
                LogicalBuilding building = actor as LogicalBuilding;
                Game.BuildingList.Remove(building);
            }

            if (actor is LogicalSoldier)
            {
                LogicalSoldier soldier = actor as LogicalSoldier;
                Game.SoldierList.Remove(soldier);
            }

            if (actor is LogicalObstacle)
            {
                LogicalObstacle obstacle = actor as LogicalObstacle;
                Game.GameObstacleList.Remove(obstacle);
            }

            actorList.Remove(actor);

            if (mapActorList.ContainsKey(actor.Belong2MapID))
            {
                mapActorList[actor.Belong2MapID].Remove(actor);
            }
        }
    }

    /// <summary>
    /// Two-phase destruction: OnDying runs now, and removal plus Destroy happen during deferred
    /// removal in UpdateOneLogicalFrame. The dying check means a second call does not queue the
    /// actor twice.
    /// </summary>
    public void DestroyActor(LogicalActor actor)
    {
        if (IsDuringActorDeferredRemoval)
        {
            // The actor is still queued; it lands past the range being removed this frame and is
            // handled on a following frame.
            WICore.InternalLog("Warning: DestroyActor " + actor + " during deferered remove actor");
        }

        if (actor == null || actor.IsDestroyed() || actor.IsDying())
        {
            return;
        }
        //逻辑表现先处理下，防止touble
        actor.OnDying();

        actorsDeferredToRemoveList.Add(actor);
    }

    /// <summary>
    /// A FrameRate of 0 runs no logical frames, but the map loader is still updated; when updates
    /// are disallowed neither runs.
    /// </summary>
    public override void Update()
    {
        if (!allowLogicalUpdate)
        {
            return;
        }

        for (int i = 0; i < frameRate; ++i)
        {
            UpdateOneLogicalFrame();
        }


        LogicalMapLoader.Instance.Update();       
    }

    /// <summary>
    /// Order per frame: world map, game, actor ticks, frame counter, end-of-match check, deferred
    /// adds, then deferred removals.
    /// </summary>
    private void UpdateOneLogicalFrame()
    {
        if (worldMap != null)
        {
            WIProfiler.BeginSample("worldMap.Update");
            worldMap.Update();
            WIProfiler.EndSample();
        }

        if (logicalGame != null) // This line must be put before calling any method of other objects
        {
            WIProfiler.BeginSample("logicalGame.Update");
            logicalGame.Update();
            WIProfiler.EndSample();
        }

        WIProfiler.BeginSample("Tick actor list");

        // In Operate mode only actors flagged ShouldTickInOperateMode tick; invalid actors are
        // skipped in every mode.
        bool bIsGameOperateMode = (logicalGame.CurrentGameMode == EGameMode.Operate);

        // While set, AddActor queues new actors instead of growing actorList inside the loop.
        IsDuringActorListTicking = true;

        for (int i = 0; i < actorList.Count; ++i)
        {
            LogicalActor actor = actorList[i];
            if (!actor.IsValid() || (bIsGameOperateMode && !actor.ShouldTickInOperateMode))
            {
                continue;
            }
            actor.Tick();
        }

        _frameCount++;

        IsDuringActorListTicking = false;

        WIProfiler.EndSample();
        // Runs after the actor ticks and before the deferred lists are applied.
        if (Game.SyncManager.EndBattleVerifierAdded)
        {
            Game.SyncManager.PostEndMatch();
        }


        if (actorsDeferredToAddList.Count > 0)
        {
            for (int i = 0; i < actorsDeferredToAddList.Count; ++i)
            {
                LogicalActor actor = actorsDeferredToAddList[i];
                // AddActor already put a deferred actor into the game lists and the per-map list,
                // so only actorList is filled here.
                actorList.Add(actor);
            }
            actorsDeferredToAddList.Clear();
        }

        // While set, DestroyActor logs a warning for actors destroyed by another actor's Destroy.
        IsDuringActorDeferredRemoval = true;

        // Remove list
        int numToRemove = actorsDeferredToRemoveList.Count;
        //  如果该帧销毁数量过多，必须延时摧毁
        if (enableDelayDestroyActor)
        {
            // Example with the cap of 10: 25 queued actors are removed as 10, 10 and 5 over three
            // frames.
            numToRemove = numToRemove < maxDestroyActorNumInOneFrame ? numToRemove : maxDestroyActorNumInOneFrame;
        }
        for (int i = 0; i < numToRemove; ++i)
        {
            LogicalActor actor = actorsDeferredToRemoveList[i];
            if (actor != null)
            {
                InternalRemoveActor(actor);
                actor.Destroy();
            }
        }
        //一次性处理
        if (numToRemove > 0)
        {
            // Only the processed prefix is removed, so actors queued during this loop stay for the
            // next frame.
            actorsDeferredToRemoveList.RemoveRange(0, numToRemove);
        }
        IsDuringActorDeferredRemoval = false;
    }

    /// <summary>
    /// Returns the live list, not a copy; changes made by callers affect the world.
    /// </summary>
    public List<LogicalActor> GetActorList()
    {
        return actorList;
    }

    /// <summary>
    /// Isolates or un-isolates every actor of that map except those flagged IsAlwaysActive; an
    /// unknown map ID does nothing.
    /// </summary>
    private void SetActorActiveByMapID(int nMapID, bool bActive)
    {
        if (mapActorList.ContainsKey(nMapID))
        {
            List<LogicalActor> actList = mapActorList[nMapID];
            for (int actIndex = 0; actIndex < actList.Count; ++actIndex)
            {
                LogicalActor act = actList[actIndex];
                if (!act.IsAlwaysActive)
                {
                    if (bActive)
                    {
                        if (act.IsIsolated)
                        {
                            act.IsIsolated = false;
                        }
                    }
                    else
                    {
                        if (!act.IsIsolated)
                        {
                            act.IsIsolated = true;
                        }
                    }
                }
            }
        }
    }

    public void PlayCameraShake(CameraShakeParam param)
    {
        Game.PlayCameraShake(param);
    }

    /// <summary>
    /// Counts pending adds and removals too, so this stays true until dying actors are fully
    /// removed.
    /// </summary>
    public bool HasAnyActorInWorld()
    {
        
        return actorsDeferredToRemoveList.Count > 0 || actorList.Count > 0 || actorsDeferredToAddList.Count > 0;
    }

    public void DestroyAllActors()
    {
        // Caps removal at maxDestroyActorNumInOneFrame per frame until Reset or ResetGameData
        // clears the flag.
        enableDelayDestroyActor = true;
        if (actorList != null && actorList.Count > 0)
        {
            for (int i = 0; i < actorList.Count; ++i)
            {
                DestroyActor(actorList[i]);
            }

            // Actors leave actorList at once and stop ticking; their removal from the game and
            // per-map lists happens later through the deferred queue.
            actorList.Clear();
        }

        if (actorsDeferredToAddList != null)
        {
            // Queued adds are dropped from the add queue.
            actorsDeferredToAddList.Clear();
        }
    }

    /// <summary>
    /// False when there is no world map object for CurrentMapID.
    /// </summary>
    public bool CurrentIslandIsMyOutPost()
    {
        if (LogicalWorld.Instance.TheWorldMap != null)
        {
            WorldMapObject targetObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(CurrentMapID);
            if (targetObj != null)
            {
                if (targetObj.IsMyOutPost())
                {
                    return true;
                }
            }
        }

        return false;
    }

    public WorldMapObject GetCurrentIslandWorldMapObject()
    {
        if (TheWorldMap != null)
        {
            WorldMapObject targetObj = TheWorldMap.GetWorldMapObject(CurrentMapID);
            if (targetObj != null)
            {
                return targetObj;
            }
        }

        return null;
    }
    /// <summary>
    /// True only for PVE or PVI world types; false when no object exists for CurrentMapID.
    /// </summary>
    public bool IsCurrentIslandOnGUIWorldMap()
    {
        WorldMapObject targetObj = GetCurrentIslandWorldMapObject();
        if (targetObj != null)
        {
            if (targetObj.IsWorldTypePVE() || targetObj.IsWorldTypePVI())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same lookup as GetCurrentIslandWorldMapObject, but keyed on pendingMapID.
    /// </summary>
    public WorldMapObject GetPendingIslandWorldMapObject()
    {
        if (TheWorldMap != null)
        {
            WorldMapObject targetObj = TheWorldMap.GetWorldMapObject(pendingMapID);
            if (targetObj != null)
            {
                return targetObj;
            }
        }

        return null;
    }
    public bool IsPendingIslandOnGUIWorldMap()
    {
        WorldMapObject targetObj = GetPendingIslandWorldMapObject();
        if (targetObj != null)
        {
            if (targetObj.IsWorldTypePVE() || targetObj.IsWorldTypePVI())
            {
                return true;
            }
        }

        return false;
    }
    #region private variables
    /// <summary>
    /// Created once in Init; Reset only resets it, and Shutdown shuts it down.
    /// </summary>
    private LogicalGame logicalGame = null;
    private List<LogicalActor> actorList = new List<LogicalActor>();	// A list for global iteration
    private List<LogicalActor> actorsDeferredToRemoveList = new List<LogicalActor>();	// Destroyed most time, add to remove list first
    private List<LogicalActor> actorsDeferredToAddList = new List<LogicalActor>();	// A Actor can Spawn some actors during it's updating, but which will case corruption
    // add to add list first, and add them into actorList after actorList update
    private Dictionary<int, List<LogicalActor>> mapActorList = new Dictionary<int, List<LogicalActor>>();
    /// <summary>
    /// Applied only while enableDelayDestroyActor is set.
    /// </summary>
    private int maxDestroyActorNumInOneFrame = 10;      //  一帧内允许销毁的最大Actor数量，可防止大量Actor销毁引发的卡顿
    /// <summary>
    /// Set only by DestroyAllActors in this class.
    /// </summary>
    private bool enableDelayDestroyActor = false;


	private int _frameCount = 0;
    private int frameRate = 1; // A specified number which shows how many tickings will be executed in one GUI frame.
    private EPlatformType curPlatformType = EPlatformType.EP_None;

    /// <summary>
    /// Brackets the actor tick loop in UpdateOneLogicalFrame.
    /// </summary>
    private bool IsDuringActorListTicking = false;
    private bool IsDuringActorDeferredRemoval = false;

    /// <summary>
    /// Starts false, so Update does nothing until LoadMap loads the world map or the setter enables
    /// it.
    /// </summary>
    private bool allowLogicalUpdate = false;
    private bool isDuringAppRestarting = false;

    private LogicalWorldMap worldMap = new LogicalWorldMap();

    private int previousMapID = -1;
    private int pendingMapID = -1;
    private int mCurrentMapID = -1;
    private EScenario mCurrentScenario = EScenario.None;
	
    private EGameMode pendingPreferredGameMode = EGameMode.None;
    private EGameMode currentPreferredGameMode = EGameMode.None;

    /// <summary>
    /// Null until SavePlayerBuildingList first gets past parsing.
    /// </summary>
    public List<MapObjectData> playerBuildingList;
	#endregion private variables

    #region Members for Test
    /// <summary>
    /// Stays within 997..999 once GetNextTestCircleMapID has run.
    /// </summary>
    private int NextTestCircleMapID;
    #endregion Members for Test

    private WorldMapStore worldMapStore = null;

    private LogicalWorldTimer worldTimer = null;

    public int PlayerRevengeCountToday = 0;
    public int PlayerRevengeMaxCountPerDay;

    public enum EPlatformType
    {
        /// <summary>
        /// EP_None, value 0, is what the constructor sets until CurPlatformType is assigned.
        /// </summary>
        EP_None = 0,
        EP_PC,
        EP_iOS,
        EP_Android,
        EP_Editor
    };
    #region Members for Log
    private float realTimeSinceStartupForDebug = 0.0f;
    #endregion Members for log
}
