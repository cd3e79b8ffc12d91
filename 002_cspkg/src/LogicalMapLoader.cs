/*
 * Loads a level's unit layout and its binary terrain area grid, turns each map entry into a
 * logical building, trap or obstacle, and announces every new object through events that other
 * systems subscribe to. LoadMap chooses the JSON source, reads terrain through LoadTerrainAreaInfo
 * (which marks blocking cells on the navigation grid), builds game info from battle data, then
 * deserializes and runs ParseMap. ParseMap creates walls first, creates a few building types at
 * once and queues the rest. CreateDelayedUnitsForOneFrame drains that queue, once at the end of a
 * load and then from Update. The shared state is loadedMap, gameInfo, the row-major areatype grid
 * with its width and height, the landing-line array, and the unitlevelStartFromZero flag that the
 * Assemble methods read.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Singleton subsystem: the constructor is private, so Instance is the only object, and Update
/// reaches its own state through that field.
/// </summary>
public sealed class LogicalMapLoader : WISubsystem
{
    private LogicalMapLoader()
    {
    }

    public static readonly LogicalMapLoader Instance = new LogicalMapLoader();
    /// <summary>
    /// Per-cell codes stored in areatype. The three landing codes 2, 3 and 4 are consecutive, so
    /// GetLandingAreaIndex subtracts AREATYPE_LANDING to get a 0-based landing index. These are
    /// static readonly fields rather than constants, so they cannot be used as switch case labels.
    /// </summary>
    public static readonly byte AREATYPE_LANDING2 = 4;
    public static readonly byte AREATYPE_LANDING1 = 3;
    public static readonly byte AREATYPE_LANDING = 2;
    public static readonly byte AREATYPE_BLOCKING = 1;
    public static readonly byte AREATYPE_BUILDING = 0;
    /// <summary>
    /// Creation events. The methods below build the logical object whether or not anyone is
    /// subscribed; with no subscriber the object is simply not handed on.
    /// </summary>
    public event LogicalSoldierCreatedHandler EventLogicalSoldierCreated;
    public event LogicalUnitsCreatedHandler EventLogicalUnitsCreated;
    public event LogicalWallCreatedHandler EventLogicalWallCreated;
    public event LogicalWallFinishCreatedHandler EventLogicalWallFinishCreated;
    public event GetDefaultMapFileNameHandler EventGetDefaultMapFileName;
    public event LogicalInGameEditorCreated EventLogicalInGameEditorCreated;
    public event LogicalGunBoatCreatedHandler EventLogicalGunBoatCreated;
    public event LogicalArtilleryLauncherHandler EventLogicalArtilleryLauncherCreated;
    public event LogicalTransporterCreatedHandler EventLogicalTransporterCreated;
    public event BuilderVillagerCreatedHandler EventBuilderVillagerCreated;
    public event ReapVillagerCreatedHandler EventReapVillagerCreated;
    public event TransporterVillagerCreatedHandler EventTransporterVillagerCreated;
    public event FinishLoadMapHandler EventFinishLoadMap;
    public event StartPreviewHandler EventStartPreview;
    public event EndPreviewHandler EventEndPreview;
    /// <summary>
    /// Static, unlike the other events, so neither Reset nor Shutdown clears its subscribers.
    /// </summary>
    public static event MapLoadedHandler OnMapLoaded;

    /// <summary>
    /// Cleared by both Shutdown and Reset, so subscribers must register again after either call.
    /// </summary>
    public event SynchronizeUnitsWithServerHandler EventSynchronizeUnitsWithServer;

    public event IsDesingerMode EventIsDesingerMode;

    /// <summary>
    /// Size of landingLines. Slot 3 is also the troop assembly line, so the fourth ship landing
    /// line and the assembly line are the same stored value.
    /// </summary>
    private const int MAX_LANDING_LINE = 4;

    /// <summary>
    /// Width and height of the areatype grid. The setters do not resize the array, so they must be
    /// changed together with areatype, as LoadAreaTypeInfo does.
    /// </summary>
    public int AreaWidth
    {
        get { return areaWidth; }
        set { areaWidth = value; }
    }

    public int AreaHeight
    {
        get { return areaHeight; }
        set { areaHeight = value; }
    }

    /// <summary>
    /// An index outside 0..3 is ignored without any error.
    /// </summary>
    public void SetShipLandingLine(int index, HundredfoldIntPosition start, HundredfoldIntPosition end)
    {
        if (index >= 0 && index < landingLines.Length)
        {
            landingLines[index].start = start;
            landingLines[index].end = end;
        }
    }

    /// <summary>
    /// Both outputs are zeroed first because out parameters must be assigned on every path. An
    /// out-of-range index therefore yields (0,0,0) for both start and end.
    /// </summary>
    public void GetShipLandingLine(int index, out HundredfoldIntPosition start, out HundredfoldIntPosition end)
    {
        start.R = start.S = start.T = 0;
        end.R = end.S = end.T = 0;
        if (index >= 0 && index < landingLines.Length)
        {
            start = landingLines[index].start;
            end = landingLines[index].end;
        }
    }

    /// <summary>
    /// Writes slot 3, the same slot that LoadAreaTypeInfo fills with the fourth landing line read
    /// from the terrain file. Whichever write comes last wins. It returns true whenever the
    /// landing-line array exists.
    /// </summary>
    public bool SetTroopAssemblyLine(HundredfoldIntPosition start, HundredfoldIntPosition end)
    {
        int index = 3;
        if (landingLines != null)
        {
            landingLines[index].start = start;
            landingLines[index].end = end;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads slot 3 and returns zeroed positions with false only when the landing-line array is
    /// missing.
    /// </summary>
    public bool GetTroopAssemblyLine(out HundredfoldIntPosition start, out HundredfoldIntPosition end)
    {
        int index = 3;
        start.R = start.S = start.T = 0;
        end.R = end.S = end.T = 0;
        if (landingLines != null)
        {
            start = landingLines[index].start;
            end = landingLines[index].end;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Set during LoadMap from sync-manager data, defence island data or current battle data, and
    /// cleared by Reset. If a load finds none of these, the value from an earlier load is kept.
    /// </summary>
    public LogicalGameInfo GameInfo
    {
        get { return gameInfo; }
    }

    /// <summary>
    /// Empties the creation queue so that entries from an earlier session are not created later by
    /// Update.
    /// </summary>
    public override void Init()
    {
        delayCreatingUnitInfoList.Clear();
    }

    public override void Shutdown()
    {
        delayCreatingUnitInfoList.Clear();
        EventSynchronizeUnitsWithServer = null;

        WICore.GeneralLog(string.Format("LogicalMapLoader Shutdown..."));
    }

    /// <summary>
    /// Drops game info, queued units, and the sync and preview subscribers. The loaded map, the
    /// area grid, the landing lines and the other events are kept.
    /// </summary>
    public override void Reset()
    {
        gameInfo = null;
        delayCreatingUnitInfoList.Clear();
        EventSynchronizeUnitsWithServer = null;

        EventStartPreview = null;
        EventEndPreview = null;
    }

    /// <summary>
    /// Drains the creation queue in batches of at most maxUnitCreatedInOneFrame per call.
    /// </summary>
    public override void Update()
    {
        if (Instance.GetDelayCreatingUnitCount() > 0)
        {
            Instance.CreateDelayedUnitsForOneFrame();
        }
    }

    /// <summary>
    /// Row-major lookup: with areaWidth 100, the cell (x=3, z=2) is index 2*100+3 = 203. Any
    /// coordinate outside the grid reports AREATYPE_BLOCKING, so off-map cells count as impassable.
    /// </summary>
    public byte GetAreaTypeAt(int unityX, int unityZ)
    {
        if (unityX < 0 || unityX >= areaWidth || unityZ < 0 || unityZ >= areaHeight)
        {
            return AREATYPE_BLOCKING;
        }
        else
        {
            return areatype[unityZ * areaWidth + unityX];
        }
    }

    /// <summary>
    /// Same bounds rule and indexing as GetAreaTypeAt.
    /// </summary>
    private byte GetInternalAreaTypeAt(int unityX, int unityZ)
    {
        if (unityX < 0 || unityX >= areaWidth ||
          unityZ < 0 || unityZ >= areaHeight)
        {
            return AREATYPE_BLOCKING;
        }
        else
        {
            return areatype[unityZ * areaWidth + unityX];
        }
    }

    /// <summary>
    /// Maps landing codes to 0..2; for example, code 3 gives 3-2 = 1. Building, blocking and
    /// off-map cells give -1.
    /// </summary>
    public int GetLandingAreaIndex(int unityX, int unityZ)
    {
        byte areatype = GetAreaTypeAt(unityX, unityZ);
        if (areatype >= AREATYPE_LANDING && areatype <= AREATYPE_LANDING2)
        {
            return areatype - AREATYPE_LANDING;
        }
        else
        {
            return -1;
        }
    }

    public void SetAreaTypeAt(int unityX, int unityZ, byte val)
    {

    }

    public string CurrentMapFilePath
    {
        get
        {
            return currentMapFilePath;
        }
    }

    /// <summary>
    /// Returns an empty string when no handler is attached. Otherwise it returns the handler's
    /// answer; with several subscribers, only the last one's return value is kept.
    /// </summary>
    public string GetDefaultMapFileName()
    {
        if (EventGetDefaultMapFileName != null)
        {
            return EventGetDefaultMapFileName();
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Passes no fallback path. If the JSON is empty and no world-map JSON is found, the load
    /// fails. On success, OnMapLoaded receives null and currentMapFilePath becomes null.
    /// </summary>
    public bool LoadMapFromJson(string mapInfoJson, string terrainInfoPath, LogicalMap targetMapData = null)
    {
        return LoadMap(mapInfoJson, null, terrainInfoPath, targetMapData);
    }

    /// <summary>
    /// Supplies no JSON, so LoadMap first looks for world-map network JSON and then reads the given
    /// path.
    /// </summary>
    public bool LoadMapFromPath(string mapInfoPath, string terrainInfoPath)
    {
        return LoadMap(null, mapInfoPath, terrainInfoPath, null);
    }

    public void NotifyMapLoaded(string mapName)
    {
        if (OnMapLoaded != null)
        {
            OnMapLoaded(mapName);
        }
    }

    //由PBMapInfo轉API的LogicalMap
    public LogicalMap TranslateFromPBData(msg.HomeMapInfo mapInfo)
    {
        // A null input gives a null map instead of an empty one.
        if (mapInfo == null) return null;
        LogicalMap logicalMapInfo = new LogicalMap();
        #region
        // An array is allocated for a category only when the source list has entries. Empty lists
        // leave that LogicalMap field as the constructor set it, and ParseMap's null checks skip
        // null arrays.
        if (mapInfo.buildings.Count > 0)
        {
            logicalMapInfo.buildings = new MapObjectData[mapInfo.buildings.Count];
            for (int i = 0; i < mapInfo.buildings.Count; i++)
            {
                logicalMapInfo.buildings[i] = new MapObjectData();
                logicalMapInfo.buildings[i].boat_index = mapInfo.buildings[i].boat_index;
                logicalMapInfo.buildings[i].build_end_time = mapInfo.buildings[i].build_end_time;
                logicalMapInfo.buildings[i].build_index = mapInfo.buildings[i].build_index;
                logicalMapInfo.buildings[i].build_start_time = mapInfo.buildings[i].build_start_time;
                logicalMapInfo.buildings[i].build_time_len = mapInfo.buildings[i].build_time_len;
                logicalMapInfo.buildings[i].data = mapInfo.buildings[i].data;
                logicalMapInfo.buildings[i].last_damaged_percent = mapInfo.buildings[i].last_damaged_percent;
                logicalMapInfo.buildings[i].lvl = mapInfo.buildings[i].lvl;
                logicalMapInfo.buildings[i].mine_collect_time = mapInfo.buildings[i].mine_collect_time;
                logicalMapInfo.buildings[i].mine_display_time = mapInfo.buildings[i].mine_display_time;
                logicalMapInfo.buildings[i].mine_uncollect_num = mapInfo.buildings[i].mine_uncollect_num;
                logicalMapInfo.buildings[i].upgrade_end_time = mapInfo.buildings[i].upgrade_end_time;
                logicalMapInfo.buildings[i].upgrade_start_time = mapInfo.buildings[i].upgrade_start_time;
                logicalMapInfo.buildings[i].upgrade_time_len = mapInfo.buildings[i].upgrade_time_len;
                logicalMapInfo.buildings[i].x = mapInfo.buildings[i].x;
                logicalMapInfo.buildings[i].y = mapInfo.buildings[i].y;
            }
        }

        // Traps carry only index, type, level and position. Build and upgrade timers, mine values
        // and damage are not copied.
        if (mapInfo.traps.Count > 0)
        {
            logicalMapInfo.traps = new MapObjectData[mapInfo.traps.Count];
            for (int i = 0; i < mapInfo.traps.Count; i++)
            {
                logicalMapInfo.traps[i] = new MapObjectData();
                logicalMapInfo.traps[i].build_index = mapInfo.traps[i].build_index;
                logicalMapInfo.traps[i].data = mapInfo.traps[i].data;
                logicalMapInfo.traps[i].lvl = mapInfo.traps[i].lvl;
                logicalMapInfo.traps[i].x = mapInfo.traps[i].x;
                logicalMapInfo.traps[i].y = mapInfo.traps[i].y;
            }
        }

        // Obstacles copy only type and position. build_index is not copied, so the obstacle's
        // uniqueIndex later comes from a freshly constructed MapObjectData.
        if (mapInfo.obstacles.Count > 0)
        {
            logicalMapInfo.obstacles = new MapObjectData[mapInfo.obstacles.Count];
            for (int i = 0; i < mapInfo.obstacles.Count; i++)
            {
                logicalMapInfo.obstacles[i] = new MapObjectData();
                logicalMapInfo.obstacles[i].data = mapInfo.obstacles[i].data;
                logicalMapInfo.obstacles[i].x = mapInfo.obstacles[i].x;
                logicalMapInfo.obstacles[i].y = mapInfo.obstacles[i].y;
            }
        }

        if (mapInfo.decos.Count > 0)
        {
            logicalMapInfo.decos = new MapObjectData[mapInfo.decos.Count];
            for (int i = 0; i < mapInfo.decos.Count; i++)
            {
                logicalMapInfo.decos[i] = new MapObjectData();
                logicalMapInfo.decos[i].build_index = mapInfo.decos[i].build_index;
                logicalMapInfo.decos[i].data = mapInfo.decos[i].data;
                logicalMapInfo.decos[i].x = mapInfo.decos[i].x;
                logicalMapInfo.decos[i].y = mapInfo.decos[i].y;
            }
        }
        #endregion
        return logicalMapInfo;
    }

    public bool LoadMap(string mapInfoJson, string fallbackMapInfoPath, string terrainInfoPath, LogicalMap targetMapData = null)
    {
        // The navigation grid is cleared first so that LoadTerrainAreaInfo can mark the new
        // level's blocked cells on an empty grid.
        LogicalNaviGrid.Instance.Clear();
        //初始化寻路需要相关信息
        int levelGridW, levelGridH;
        // The level's base grid size is stored on the navigation grid. LoadAreaTypeInfo later
        // resizes the area grid to these dimensions.
        LogicalWorld.Instance.GetLevelAreaSize(LogicalWorld.Instance.CurrentMapID, out levelGridW, out levelGridH);
        LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland = levelGridW;
        LogicalNaviGrid.Instance.BaseGridHeightForCurrentIsland = levelGridH;
        //寻找该MapID的地图场景信息
        WorldMapSceneInfo mapInfo = null;
        // Becomes true only on the local-file path. Building and trap levels then get +1 in the
        // Assemble methods, so a stored lvl 0 becomes level 1.
        bool unitLevelStartFromZero = false;
        string mapJsonStr = mapInfoJson;
        if (!string.IsNullOrEmpty(mapJsonStr))
        {
            WICore.InternalLog("Use given json string as map info.");
            unitLevelStartFromZero = false;
        }

        //如果需要Reploy並且目前是防禦模式則要重新拿到之前讀取的地圖
        bool bUseSyncManagerLoadedInfo = LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay && LogicalWorld.Instance.Game.SyncManager.LoadedIslandType == 9;
        // The world map is consulted when the caller gave no JSON, or when replaying with
        // sync-manager data.
        if (bUseSyncManagerLoadedInfo || string.IsNullOrEmpty(mapJsonStr))
        {
            mapInfo = LogicalWorld.Instance.GetLevelSceneInfo(LogicalWorld.Instance.CurrentMapID);
            //如果当前对象使用了网络map数据，则检查是否存在指定对象的网络数据
            if (mapInfo != null)
            {
                WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapInfo.mapID);
                // Only a world-map object that uses network data can supply JSON, and only when
                // the current battle info carries island info. Its prebuilt TargetMapData, when
                // present, replaces the caller's map data.
                if (worldMapObject != null && worldMapObject.IsUseNetworkData())
                {
                    LogicalBattleInfo curBattleInfo = BattleData.GetCurrentBattleInfo();
                    if (bUseSyncManagerLoadedInfo)
                    {
                        // 不需要動作
                    }
                    else if (curBattleInfo != null && curBattleInfo.IslandInfo != null)
                    {
                        mapJsonStr = curBattleInfo.IslandInfo.LevelJson;
                        if (curBattleInfo.IslandInfo.TargetMapData != null)
                        {
                            targetMapData = curBattleInfo.IslandInfo.TargetMapData;
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(mapJsonStr))
            {
                WICore.InternalLog("Use json string from WorldMapObject as map info.");
                unitLevelStartFromZero = false;
            }
        }
        //尝试从fallbackPath读取
        if (targetMapData == null && !string.IsNullOrEmpty(fallbackMapInfoPath))
        {
            TextReader reader = null;
            WICore.GetTextReaderFromAppData(out reader, null, fallbackMapInfoPath);
            if (reader != null)
            {
                mapJsonStr = reader.ReadToEnd();
                reader.Close();
            }
            if (!string.IsNullOrEmpty(mapJsonStr))
            {
                WICore.InternalLog("Use local level file as map info.");
                unitLevelStartFromZero = true;
            }
        }
        // A non-empty JSON string is required even when prebuilt map data is supplied, because
        // LoadMapFromData also refuses empty JSON.
        if (string.IsNullOrEmpty(mapJsonStr))
        {
            WICore.GeneralWarning(String.Format("no buildings info level file found for mapid {0}, mapFilePath {1}", LogicalWorld.Instance.CurrentMapID, fallbackMapInfoPath));
            return false;
        }

        //读取RAEA
        WICore.InternalLog("Going to read terrain area info");
        // Terrain is read before any unit exists, so the blocked navigation cells are in place
        // when ParseMap creates the buildings.
        LoadTerrainAreaInfo(terrainInfoPath);

        #region 嘗試讀取gameinfo
        //读取gameinfo
        bool bNeedUseDefenceModeGameInfo = false;
        if (bUseSyncManagerLoadedInfo)
        {
            gameInfo = LogicalWorld.Instance.Game.SyncManager.LoadedDefenceModeGameInfo;
            bNeedUseDefenceModeGameInfo = true;
        }
        else if (mapInfo != null && mapInfo.soldierFile != null && mapInfo.soldierFile != "LevelConfig/")
        {
            LogicalIslandDataReader.Reader.ReadIslandData(mapInfo.soldierFile, false);
            LogicalIslandData islandData = LogicalIslandDataReader.Reader.GetIsLandData(mapInfo.soldierFile, false);

            // Only defence-type islands produce game info here; other island types leave gameInfo
            // as it was.
            if (islandData.BaseInfo.gameType == (byte)EGameplayMode.Defence)
            {
                gameInfo = new LogicalDefenceModeGameInfo(islandData.WayPointInfo, islandData.BaseInfo.useSpecialAttackingMode);
                bNeedUseDefenceModeGameInfo = true;
            }
        }

        //坦克突防模式使用挑戰關卡的建築和巢穴設定
        if (bNeedUseDefenceModeGameInfo )
        {
            LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
            if (battleInfo != null)
            {
                if (battleInfo.defenderHeroes != null || battleInfo.AttackUnits != null)
                {
                    gameInfo.SetDefenderHeros(battleInfo.defenderHeroes);
                    gameInfo.SetAttackUnits(battleInfo.AttackUnits);
                    gameInfo.SetBattleBuffers(battleInfo.BattleBuffers);
                    gameInfo.SetDefenderSoldiers(battleInfo.DefenderSoldiers);
                }
            }
        }
        else
        {
            LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
            if (battleInfo != null)
            {
                //野外對手守軍
                if (battleInfo.defenderHeroes != null || battleInfo.AttackUnits != null)
                {
                    gameInfo = new LogicalGameInfo(EGameplayMode.Normal);
                    gameInfo.SetDefenderHeros(battleInfo.defenderHeroes);
                    gameInfo.SetAttackUnits(battleInfo.AttackUnits);
                    gameInfo.SetBattleBuffers(battleInfo.BattleBuffers);
                    gameInfo.SetDefenderSoldiers(battleInfo.DefenderSoldiers);
                }
            }
        }
        #endregion

        //实际解析JSON
        WICore.InternalLog("Read terrain area info done.");
        // Listeners are notified only after a successful parse. The name passed on is the fallback
        // path, not the map ID.
        if (LoadMapFromData(mapJsonStr, unitLevelStartFromZero, targetMapData))
        {
            WICore.InternalLog("Parse map info done.");
            // 抛出地图已加载消息
            NotifyMapLoaded(fallbackMapInfoPath);

            //记录当前地图路径
            currentMapFilePath = fallbackMapInfoPath;

            // Raised after currentMapFilePath is updated, so handlers see the new path.
            if (EventFinishLoadMap != null)
                EventFinishLoadMap();
            return true;
        }
        return false;
    }

    /// <summary>
    /// After the grid is loaded and possibly resized, each blocking cell is marked as a 1x1 block
    /// at its centre. For example, cell (j=4, i=7) blocks the area around (4.5, 7.5). The locals
    /// shadow the fields but hold the same resized values.
    /// </summary>
    public void LoadTerrainAreaInfo(string terrainInfoPath)
    {
        LoadAreaTypeInfo(terrainInfoPath);

        int areaHeight = AreaHeight;
        int areaWidth = AreaWidth;
        for (int i = 0; i < areaHeight; ++i)
        {
            for (int j = 0; j < areaWidth; ++j)
            {
                if (areatype[i * areaWidth + j]
                  == LogicalMapLoader.AREATYPE_BLOCKING)
                {
                    LogicalNaviGrid.Instance.SetBlockedAtArea(
            j + 0.5f, i + 0.5f, 1, 1, true);

                }
            }
        }
    }

    private bool LoadMapFromData(string mapJsonStr,
                                 bool unitlevelStartFromZero, LogicalMap targetMapData = null)
    {
        if (string.IsNullOrEmpty(mapJsonStr))
            return false;

        // Stored before parsing, because every Assemble call made by ParseMap and by the queue
        // reads this flag.
        this.unitlevelStartFromZero = unitlevelStartFromZero;

        #region 如果傳入有解析地圖則使用
        // Prebuilt map data takes precedence, and the JSON string is not parsed at all in that
        // case.
        if (targetMapData != null)
        {
            loadedMap = targetMapData;
        }
        else
        {
            try
            {
                loadedMap = JsonFx.Json.JsonReader.Deserialize<LogicalMap>(mapJsonStr);
            }
            catch (System.Exception e)
            {
                // If deserialization throws, loadedMap keeps the map from the previous load and
                // the caller gets false.
                WICore.GeneralLog(e.ToString());
                return false;
            }
        }
        #endregion

        ParseMap();
        // Drains the queue right away. With maxUnitCreatedInOneFrame at 9999999, every queued unit
        // is created in this call, and Update handles anything left over.
        CreateDelayedUnitsForOneFrame();
        return true;
    }

    public void SetupInGameEditor(string mapFilePath = "")
    {
        bool bDesignerMode = false;
        if (EventIsDesingerMode != null)
            bDesignerMode = EventIsDesingerMode();
        // An editor is created only in designer mode, Operate mode or a Defence gameplay type. The
        // designer flag comes from the last subscriber's answer.
        if (bDesignerMode || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate ||
          LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            LogicalInGameEditor editor = new LogicalInGameEditor();
            if (bDesignerMode)
                editor.IsDesignerMode = true;
            if (EventLogicalInGameEditorCreated != null)
                EventLogicalInGameEditorCreated(editor);
        }
    }

    /// <summary>
    /// 將地圖以JSON資料存檔(主要用於測試區)
    /// </summary>
    /// <param name="mapFilePath"></param>
    public void SaveMap(string mapFilePath)
    {
        // Serializes loadedMap as it stands now. This includes changes made while loading, such as
        // recomputed boat positions and the HQ level set in defence mode, because those writes go
        // into the same MapObjectData objects.
        if (loadedMap != null)
        {
            string json = JsonFx.Json.JsonWriter.Serialize(loadedMap);
            //重新依照現在的遊戲狀態設定讀取的json檔
            File.WriteAllText(mapFilePath, json);
        }

        //記錄碰撞
        string levelTerrainFile = LogicalWorld.Instance.GetTerrainFile(LogicalWorld.Instance.CurrentMapID);
        SaveAreaTypeInfo(levelTerrainFile);
    }

    public void ParseMap()
    {
        if (loadedMap == null)
            return;

        // The queue is emptied first so that parsing again does not create the earlier entries
        // twice.
        delayCreatingUnitInfoList.Clear();

        // Walls are reported through the wall event rather than the unit event. One finish event
        // follows, so subscribers can handle all walls as a batch before other buildings appear.
        bool bWallAlreadyCreated = false;
        // 先创建城墙
        if (loadedMap.buildings != null)
        {
            for (int i = 0; i < loadedMap.buildings.Length; ++i)
            {
                MapObjectData unit = loadedMap.buildings[i];
                if (unit.data != (int)EUnitTypeID.Wall)
                    continue;

                var theNewlyCreated = AssembleDataForBuilding(unit);
                bWallAlreadyCreated = true;

                // Notify game structures including grids about the event...
                if (EventLogicalWallCreated != null)
                    EventLogicalWallCreated(this, theNewlyCreated);
            }
        }

        if (bWallAlreadyCreated)
        {
            if (EventLogicalWallFinishCreated != null)
                EventLogicalWallFinishCreated(this);
        }

        if (loadedMap.buildings != null)
        {
            for (int i = 0; i < loadedMap.buildings.Length; ++i)
            {
                MapObjectData unit = loadedMap.buildings[i];
                // 只要有一個時間被設定，此建築物狀態就為升級或建築
                if (unit.build_start_time != 0 || unit.build_end_time != 0)
                {
                    DataManager.Instance.SetCurrentOperatingBuildingInfo(unit.data, unit.build_index, BuildingOperateType.BOT_Create, unit.build_start_time, unit.build_end_time, unit.build_time_len);
                }
                if (unit.upgrade_start_time != 0 || unit.upgrade_end_time != 0)
                {
                    DataManager.Instance.SetCurrentOperatingBuildingInfo(unit.data, unit.build_index, BuildingOperateType.BOT_Upgrade, unit.upgrade_start_time, unit.upgrade_end_time, unit.upgrade_time_len);
                }

                // 先判斷哪些建築 不用動態create的
                if (unit.data == (int)EUnitTypeID.Wall)
                    continue;


                // 攻擊模式不要創建金庫和砲艇
                if ((LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack ||
                      LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack ||
                      LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay ||
                      LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay) &&
                    (unit.data == (int)EUnitTypeID.GoldStorage ||
                     unit.data == (int)EUnitTypeID.Gunboat))
                    continue;


                // In a non-replay Defence game, every building except the HQ goes to the defence
                // game info instead of being created here.
                if (gameInfo != null && LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Replay && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay &&
                    gameInfo.GameplayMode == EGameplayMode.Defence && unit.data != (int)EUnitTypeID.HQ)
                {
                    LogicalDefenceModeGameInfo defenceInfo = gameInfo as LogicalDefenceModeGameInfo;
                    if (defenceInfo != null)
                        defenceInfo.AddDefenceBuildingData(unit);
                }
                else
                {
                    //設定DefenceMode鎮宮殿等級
                    if (gameInfo != null && gameInfo.GameplayMode == EGameplayMode.Defence &&
                      unit.data == (int)EUnitTypeID.HQ)
                    {
                        // Modifies the map entry itself. For example, town hall level 5 stores lvl
                        // 4, which AssembleDataForBuilding turns into 5 when levels start from
                        // zero and leaves at 4 otherwise.
                        unit.lvl = DataManager.Instance.GetTownHallLevel() - 1;
                    }

                    // Created at once, and on the home map also registered as the player's gunboat
                    // with the skill manager. A null result from assembly is passed to the skill
                    // manager, but no event is raised for it.
                    if (unit.data == (int)EUnitTypeID.Gunboat)
                    {
                        LogicalBuilding theNewlyCreated = AssembleDataForBuilding(unit);
                        //在主島時設定玩家砲艇
                        if (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
                        {
                            LogicalSkillManager.Instance.SetPlayerGunBoat(theNewlyCreated as LogicalGunBoat);
                        }

                        if (EventLogicalUnitsCreated != null && theNewlyCreated != null)
                            EventLogicalUnitsCreated(this, theNewlyCreated, 0, 0, false);
                    }

                    else if (unit.data == (int)EUnitTypeID.MapRoom ||
                             unit.data == (int)EUnitTypeID.Vault ||
                             unit.data == (int)EUnitTypeID.GoldStorage ||
                             unit.data == (int)EUnitTypeID.Boat ||
                             unit.data == (int)EUnitTypeID.HQ)
                    {
                        // These five types are created immediately, in map order. All other
                        // non-wall buildings are queued.
                        NewBuilding(unit);
                    }
                    else
                        delayCreatingUnitInfoList.Add(unit);
                }
            }
        }

        //解決MapEditor新增載入防禦模式中障礙物不能用問題
        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack && gameInfo != null && gameInfo.GameplayMode == EGameplayMode.Defence)
        {
            // In an attack on a Defence-type game, the defence controller rebuilds the defence
            // buildings the player has placed.
            GUIBattleDefenceController controller = GUIManager.Instance.GUIBattleController as GUIBattleDefenceController;
            if (controller.placedDefencingBuildingList != null)
            {
                controller.CreateDenfecingBuildings();
            }
        }

        // Traps and then obstacles are appended after the buildings, so the queue creates
        // buildings first, then traps, then obstacles.
        if (loadedMap.traps != null)
        {
            for (int i = 0; i < loadedMap.traps.Length; ++i)
            {
                MapObjectData unit = loadedMap.traps[i];
                delayCreatingUnitInfoList.Add(unit);
            }
        }

        if (loadedMap.obstacles != null)
        {
            for (int i = 0; i < loadedMap.obstacles.Length; ++i)
            {
                MapObjectData unit = loadedMap.obstacles[i];
                delayCreatingUnitInfoList.Add(unit);
            }
        }
    }

    //升級要再建模時，先刪掉舊的，再蓋一個等級+1的新建築,等級sprite一樣的不換
    public void UpgradeBuildingPrefab(LogicalUnit upgradeUnit, bool isUpgradeBuilding = false)
    {
        // When the level is above 1 and its sprite matches the previous level's sprite, nothing is
        // rebuilt and the existing actor stays. A level-1 unit is always rebuilt.
        LogicalBuildingData theData = LogicalData.GetBuildingData(upgradeUnit.data);
        if (upgradeUnit.lvl > 1)
        {
            int nowSprite = theData.GetBuildSprite(upgradeUnit.lvl);
            int previousSprite = theData.GetBuildSprite(upgradeUnit.lvl - 1);

            if (previousSprite == nowSprite)
                return;
        }

        // A fresh entry is built from the live unit. Damage is reset to 0, and build or upgrade
        // timers are not carried over.
        MapObjectData mapObject = new MapObjectData();
        mapObject.data = upgradeUnit.data;
        mapObject.lvl = upgradeUnit.lvl;
        mapObject.x = upgradeUnit.x;
        mapObject.y = upgradeUnit.y;
        mapObject.build_index = upgradeUnit.uniqueIndex;
        mapObject.mine_collect_time = upgradeUnit.mineCollectTime;
        mapObject.mine_uncollect_num = upgradeUnit.unCollectNum;
        mapObject.mine_display_time = upgradeUnit.mineDisplayTime;
        mapObject.last_damaged_percent = 0;

        //運輸艇多一個boat_index
        if (upgradeUnit is LogicalTransporter)
        {
            LogicalTransporter transporter = upgradeUnit as LogicalTransporter;
            mapObject.boat_index = transporter.TransporterIndex;
        }

        //如果已定要創新的東西，刪掉舊的
        LogicalWorld.Instance.DestroyActor(upgradeUnit);

        // The old actor is destroyed first, then the new one is announced with isUpgrade true.
        // AssembleDataForBuilding applies the level shift from the last load, so with
        // unitlevelStartFromZero set, lvl 3 is rebuilt as level 4.
        UpgradeBuilding(mapObject);
    }

    /// <summary>
    /// The byte argument 0 marks a building; traps use 1 and obstacles use 2. Every unit event in
    /// this class passes team 0.
    /// </summary>
    public void NewBuilding(MapObjectData buildingInfo)
    {
        var theNewlyCreated = AssembleDataForBuilding(buildingInfo);
        if (EventLogicalUnitsCreated != null && theNewlyCreated != null)
            EventLogicalUnitsCreated(this, theNewlyCreated, 0, 0, false);
    }

    public void UpgradeBuilding(MapObjectData buildingInfo)
    {
        var theNewlyCreated = AssembleDataForBuilding(buildingInfo);
        if (EventLogicalUnitsCreated != null && theNewlyCreated != null)
            EventLogicalUnitsCreated(this, theNewlyCreated, 0, 0, true);
    }

    /// <summary>
    /// The building is flagged as a preview before the event, so subscribers see the preview state,
    /// and StartPreview is raised afterwards.
    /// </summary>
    public void CreatePreviewBuilding(MapObjectData buildingInfo)
    {
        var theNewlyCreated = AssembleDataForBuilding(buildingInfo);
        if (theNewlyCreated != null)
            theNewlyCreated.OperationState = EBuildingOperationState.EBS_Preview;
        if (EventLogicalUnitsCreated != null && theNewlyCreated != null)
            EventLogicalUnitsCreated(this, theNewlyCreated, 0, 0, false);

        StartPreview();
    }

    /// <summary>
    /// With bPreview, the trap is flagged as a preview before it is announced, and the preview
    /// event is raised after it.
    /// </summary>
    public void NewTrap(MapObjectData trapInfo, bool bPreview = false)
    {
        LogicalTrap theNewlyCreated = AssembleDataForTrap(trapInfo);
        if (bPreview)
            theNewlyCreated.OperationState = EBuildingOperationState.EBS_Preview;
        if (EventLogicalUnitsCreated != null && theNewlyCreated != null)
            EventLogicalUnitsCreated(this, theNewlyCreated, 0, 1, false);
        if (bPreview)
            StartPreview();
    }

    public void NewObstacle(MapObjectData obstacleInfo)
    {
        var theNewlyCreated = AssembleDataForObstacle(obstacleInfo);
        if (EventLogicalUnitsCreated != null && theNewlyCreated != null)
            EventLogicalUnitsCreated(this, theNewlyCreated, 0, 2, false);
    }

    #region Creators

    public void AssembleDataForSoldier(LogicalSoldier unit)
    {
        if (unit == null)
        {
            return;
        }

        // The type ID is copied into data so the data lookup uses it, and data is then replaced by
        // the table's TypeID.
        unit.data = (int)unit.UnitTypeID;
        bool isHero = LogicalTypes.IsHero(unit.data);

        LogicalSoldierData dynData = LogicalData.GetSoldierData(unit.data);
        if (dynData != null)
        {
            // Heroes always read their stats at level 1. Other soldiers use their own lvl.
            int level = 1;
            if (!isHero)
                level = unit.lvl;

            unit.data = dynData.TypeID;
            unit.Speed = dynData.GetSpeed(level);
            unit.hitpoints = dynData.GetHitPoints(level);
            unit.maxAttackRange = dynData.GetMaxAttackRange(level);
            unit.attackRange = dynData.GetAttackRange(level);
            unit.attackSpeed = dynData.GetAttackSpeed(level);
            unit.damage = dynData.GetDamage(level);
            unit.damageSpread = dynData.GetDamageSpread(level);
            unit.damageRadius = dynData.GetDamageRadius(level);
            unit.nameL10nKey = dynData.GetNameL10nKey();
        }
    }

    //實作回傳Obstacle Class
    public LogicalObstacle AssembleDataForObstacle(MapObjectData unitInfo)
    {
        if (unitInfo == null)
        {
            return null;
        }

        LogicalObstacle obstacle = null;
        // Only the two stone types become plain obstacles; every other obstacle id is built
        // as a tree.
        if (unitInfo.data == (int)EUnitTypeID.Stones1 || unitInfo.data == (int)EUnitTypeID.Stones2)
            obstacle = new LogicalObstacle((EUnitTypeID)unitInfo.data);
        else
            obstacle = new LogicalTree((EUnitTypeID)unitInfo.data);

        obstacle.data = unitInfo.data;
        // Obstacles have no levels, so the level is fixed at 1 and the table is read by type only.
        obstacle.lvl = 1;
        obstacle.x = unitInfo.x;
        obstacle.y = unitInfo.y;
        obstacle.uniqueIndex = unitInfo.build_index;

        LogicalObstaclesData dynData = LogicalData.GetObstacleData(obstacle.data);
        if (dynData != null)
        {
            dynData.GetIntValue("Width", ref obstacle.width);
            dynData.GetIntValue("Height", ref obstacle.height);
            dynData.GetStringValue("TID", ref obstacle.nameL10nKey);

            dynData.GetIntValue("LootCount", ref obstacle.lootCount);
            string resourceType = null;
            dynData.GetStringValue("LootResource", ref resourceType);
            // The loot resource name from the table is turned into a resource ID. When the key is
            // missing, null is passed to the conversion.
            obstacle.lootResource = LogicalTypes.ResourceNameToID(resourceType);

            dynData.GetStringValue("ClearCost", ref obstacle.clearCost);
            dynData.GetIntValue("RequiredTownHallLevel", ref obstacle.requiredTownHallLevel);
        }

        // The centre position is computed after position and size are filled in.
        obstacle.Location = obstacle.GetHundredfoldCenterPosition();

        return obstacle;
    }

    //實作回傳Trap Class
    public LogicalTrap AssembleDataForTrap(MapObjectData unitInfo)
    {
        if (unitInfo == null)
        {
            return null;
        }

        var onset = new LogicalTrap((EUnitTypeID)unitInfo.data);


        // Only the two mine types set isTankMine; every other trap type keeps the value the
        // constructor gave it.
        switch ((EUnitTypeID)unitInfo.data)
        {
            case EUnitTypeID.Mine:
                onset.isTankMine = false;
                break;
            case EUnitTypeID.TankMine:
                onset.isTankMine = true;
                break;
        }
        onset.data = unitInfo.data;
        // Stored lvl 0 becomes 1 when levels start from zero; otherwise the stored value is used
        // as is.
        onset.lvl = unitlevelStartFromZero ? unitInfo.lvl + 1 : unitInfo.lvl;
        onset.x = unitInfo.x;
        onset.y = unitInfo.y;

        onset.uniqueIndex = unitInfo.build_index;

        LogicalTrapsData dynData = LogicalData.GetTrapData(onset.data);
        if (dynData != null)
        {
            // Size, radii and action frame are read at index 0, so they do not depend on level.
            // Damage, text keys and defence value are read at the trap's level.
            onset.width = dynData.GetWidth(0);
            onset.height = dynData.GetHeight(0);
            onset.damageRadius = dynData.GetDamageRadius(0);
            onset.triggerRadius = dynData.GetTriggerRadius(0);
            onset.actionFrame = dynData.GetActionFrame(0);
            onset.damage = dynData.GetDamage(onset.lvl);
            onset.nameL10nKey = dynData.GetNameL10nKey(onset.lvl);
            onset.infoL10nKey = dynData.GetInfoL10nKey(onset.lvl);
            onset.subtitleL10nKey = dynData.GetSubtitleL10nKey(onset.lvl);
            onset.defenseValue = dynData.GetDefenseValue(onset.lvl);
        }

        onset.Location = onset.GetHundredfoldCenterPosition();

        return onset;
    }


    public LogicalBuilding AssembleDataForBuilding(MapObjectData unitInfo)
    {
        if (unitInfo == null)
        {
            return null;
        }

        LogicalBuilding building = null;
        switch ((EUnitTypeID)unitInfo.data)
        {
            case EUnitTypeID.HQ:
            case EUnitTypeID.CommandCenter:
            case EUnitTypeID.TutorialHQ:
                building = new LogicalSupportBuilding((EUnitTypeID)unitInfo.data);
                // Every HQ-like entry replaces the game's MainBase, so the last one assembled
                // becomes the main base.
                LogicalWorld.Instance.Game.MainBase = building;
                break;

            case EUnitTypeID.Housing:
            case EUnitTypeID.WoodcuttersHut:
            case EUnitTypeID.StoneQuarry:
            case EUnitTypeID.MetalMine:
            case EUnitTypeID.GoldStorage:
            case EUnitTypeID.WoodStorage:
            case EUnitTypeID.StoneStorage:
            case EUnitTypeID.MetalStorage:
            case EUnitTypeID.Vault:
                building = new LogicalResourceBuilding((EUnitTypeID)unitInfo.data);
                break;

            case EUnitTypeID.MapRoom:
            case EUnitTypeID.ArtifactWorkshop:
                building = new LogicalSupportBuilding((EUnitTypeID)unitInfo.data);
                break;

            case EUnitTypeID.Boat:
                //取得船的LOOK AT位置
                int transporterIndex = OperationUtil.GetTransporterOrderByTransporterIndex(unitInfo.boat_index);
                vector transportPosV3 = OperationUtil.GetTransporterPositionByIndex(transporterIndex);
                //如果JSON裏面有紀錄船位置，則要重算
                if (unitInfo.y != (int)transportPosV3.X || unitInfo.x != (int)transportPosV3.Z)
                {
                    unitInfo.y = (int)transportPosV3.X;
                    unitInfo.x = (int)transportPosV3.Z;
                }
                var transporter = new LogicalTransporter((EUnitTypeID)unitInfo.data);

                //運輸艇多一個transporter index 編號
                transporter.TransporterIndex = unitInfo.boat_index;

                building = transporter;
                building.fixedInBuildingMode = true;
                // Each assembled transporter is added to the game's transporter list, which
                // InitializeGroupSoldier later searches by soldier group.
                LogicalWorld.Instance.Game.LogicalTransporters.Add(transporter);
                break;

            case EUnitTypeID.Laboratory:
                building = new LogicalResearchCenter((EUnitTypeID)unitInfo.data);
                LogicalWorld.Instance.Game.ResearchCenter = building as LogicalResearchCenter;
                break;


            case EUnitTypeID.GuardTower:
            case EUnitTypeID.TutorialGuardTower:
                building = new LogicalGuardTower((EUnitTypeID)unitInfo.data);
                // Frames to wait before attacking, set per type: 30 for guard towers, 45 mortar,
                // 90 missile launcher, 24 cannon, 30 for the big cannon and the shock launcher.
                // Types left at 0 get 3 below.
                building.IntervalFrameCountBeforeAttacking = 30;
                break;

            case EUnitTypeID.Mortar:
                building = new LogicalMortar((EUnitTypeID)unitInfo.data);
                building.hasTurret = true;
                building.IntervalFrameCountBeforeAttacking = 45;
                break;

            case EUnitTypeID.MachineGunNest:
                building = new LogicalMachineGunNest((EUnitTypeID)unitInfo.data);
                building.hasTurret = true;
                break;

            case EUnitTypeID.MissileLauncher:
                building = new LogicalMissileLauncher((EUnitTypeID)unitInfo.data);
                building.hasTurret = true;
                building.IntervalFrameCountBeforeAttacking = 90;
                break;

            case EUnitTypeID.FlameThrower:
                building = new LogicalFlameTower((EUnitTypeID)unitInfo.data);
                building.hasTurret = true;
                break;

            case EUnitTypeID.Cannon:
                building = new LogicalCannon((EUnitTypeID)unitInfo.data);

                if (building as LogicalCannon != null)
                {
                    (building as LogicalCannon).IsSuperCannon = false;
                }
                building.hasTurret = true;
                building.IntervalFrameCountBeforeAttacking = 24;
                break;

            case EUnitTypeID.BigBertha:
                building = new LogicalCannon((EUnitTypeID)unitInfo.data);
                if (building as LogicalCannon != null)
                {
                    (building as LogicalCannon).IsSuperCannon = true;
                }
                building.hasTurret = true;
                building.IntervalFrameCountBeforeAttacking = 30;
                break;

            case EUnitTypeID.ShockLauncher:
                building = new LogicalShockLauncher((EUnitTypeID)unitInfo.data);
                building.IntervalFrameCountBeforeAttacking = 30;
                break;

            case EUnitTypeID.Wall:
                building = new LogicalBuilding((EUnitTypeID)unitInfo.data);
                break;

            case EUnitTypeID.AIBunker:
            case EUnitTypeID.Crates1:
            case EUnitTypeID.Crates2:
            case EUnitTypeID.Crates3:
            case EUnitTypeID.Crates4:
            case EUnitTypeID.Crates5:
                building = new LogicalCrate((EUnitTypeID)unitInfo.data);
                break;

            case EUnitTypeID.RareArtifact:
                building = new LogicalBuilding((EUnitTypeID)unitInfo.data);
                building.CanBeAttacked = false;
                break;

            case EUnitTypeID.HeroBoat:
            case EUnitTypeID.OfficialBoat:
                LogicalHeroTransporter heroTransporter = new LogicalHeroTransporter((EUnitTypeID)unitInfo.data);
                heroTransporter.TransporterIndex = unitInfo.boat_index;
                building = heroTransporter;
                LogicalWorld.Instance.Game.LogicalTransporters.Add(heroTransporter);
                break;

            case EUnitTypeID.Gunboat:
                building = new LogicalGunBoat();
                break;

            default:
                // An unknown type is logged and produces no building, so callers receive null.
                WICore.GeneralWarning(string.Format("The map data has an unrecognizable building: {0}.", unitInfo));
                break;
        }

        if (building == null)
        {
            return null;
        }

        if (building.IntervalFrameCountBeforeAttacking == 0)
        {
            building.IntervalFrameCountBeforeAttacking = 3;
        }

        building.data = unitInfo.data;
        building.lvl = unitlevelStartFromZero ? unitInfo.lvl + 1 : unitInfo.lvl;
        building.x = unitInfo.x;
        building.y = unitInfo.y;
        building.uniqueIndex = unitInfo.build_index;
        building.mineCollectTime = unitInfo.mine_collect_time;
        building.unCollectNum = unitInfo.mine_uncollect_num;
        building.mineDisplayTime = unitInfo.mine_display_time;
        // The stored percent is scaled and clamped to 0..1. For example, 45 gives 0.45, 150 gives
        // 1, and -20 gives 0.
        float percent = unitInfo.last_damaged_percent / 100f;
        building.LastDestroyedPercent = percent < 0f ? 0f : (percent > 1f ? 1f : percent);

        LogicalBuildingData dynData = LogicalData.GetBuildingData(building.data);
        if (dynData != null)
        {
            // Footprint, range, rate and targeting values are read at index 0. Damage, defence,
            // defender count, hit points and text keys follow the building's level.
            building.width = dynData.GetWidth(0);
            building.height = dynData.GetHeight(0);
            building.buildingWidth = dynData.GetBuildingW(0);
            building.buildingHeight = dynData.GetBuildingH(0);
            building.attackRange = dynData.GetAttackRange(0);
            building.minAttackRange = dynData.GetMinAttackRange(0);
            building.attackSpeed = dynData.GetAttackSpeed(0);
            building.reloadTime = dynData.GetReloadTime(0);
            building.shotsBeforeReload = dynData.GetShotsBeforeReload(0);
            building.damage = dynData.GetDamage(building.lvl);
            building.DamageOverFiveSeconds = dynData.GetDamageOverFiveSeconds(building.lvl);
            building.damageSpread = dynData.GetDamageSpread(0);
            building.damageRadius = dynData.GetDamageRadius(0);
            building.groundTargets = dynData.GetGroundTargets(0);
            building.airTargets = dynData.GetAirTargets(0);
            building.defenseValue = dynData.GetDefenseValue(building.lvl);
            building.defenderZ = dynData.GetDefenderZ(0);
            building.defenderCount = dynData.GetDefenderCount(building.lvl);
            building.defenderSoldier = dynData.GetDefenderSoldier(0);
            building.hitpoints = dynData.GetHitPoints(building.lvl);
            building.nameL10nKey = dynData.GetNameL10nKey(building.lvl);
            building.infoL10nKey = dynData.GetInfoL10nKey(building.lvl);
            building.subtitleL10nKey = dynData.GetSubtitleL10nKey(building.lvl);
        }

        building.Location = building.GetHundredfoldCenterPosition();

        return building;
    }

    /// <summary>
    /// Each group's position in the list becomes its group index, and every group is created as
    /// team 1.
    /// </summary>
    public void InitializeSoldierUnits(List<SoldierGroup> logicalSoldierUnits)
    {
        int nIndex = 0;
        for (int i = 0; i < logicalSoldierUnits.Count; i++)
        {
            SoldierGroup logicalSoldierGroup = logicalSoldierUnits[i];
            InitializeGroupSoldier(nIndex, logicalSoldierGroup.LogicalSoldierGroup, 1);
            nIndex++;
        }

    }

    public void InitializeTransporters(List<LogicalTransporter> logicalTransporters, byte teamNum)
    {
        int nIndex = 0;
        for (int i = 0; i < logicalTransporters.Count; i++)
        {
            LogicalTransporter logicalTransporter = logicalTransporters[i];

            // Subscribers see the transporter before its state is set. It is then put in
            // AttackReady, its start position is recomputed, its soldiers are placed, and only
            // then is the status change announced, so handlers see final positions.
            if (EventLogicalTransporterCreated != null)
                EventLogicalTransporterCreated(this, logicalTransporter, teamNum);

            //運鎮船初始為等待狀態，並ON Status Change

            logicalTransporter.transporterStatus = LogicalTransporterStatus.AttackReady;
            //反向計算船的初始位置
            logicalTransporter.OnPositionSuddenlyChanged();
            //放置船上的部队东，设定所有部队位置
            logicalTransporter.UpdateSoldierPosition();
            logicalTransporter.OnStatusChanged(logicalTransporter.transporterStatus);

            nIndex++;
        }
    }

    public void InitializeGroupSoldier(int nGroupIndex, List<LogicalSoldier> logicalSoldierGroup, byte teamNum = 1)
    {
        int nIndex = 0;
        for (int i = 0; i < logicalSoldierGroup.Count; i++)
        {
            LogicalSoldier logicalSoldier = logicalSoldierGroup[i];

            if (EventLogicalSoldierCreated != null)
                EventLogicalSoldierCreated(this, logicalSoldier, teamNum);

            // With the new UI, the soldier is placed at its formation slot on the first
            // transporter whose SoldierGroupIndex matches this group. The slot is computed from
            // the transporter's formation start point and heading, at the transporter's height.
            // Without a matching transporter, the soldier stays where it was.
            if (LogicalWorld.Instance.Game.IsUsingNewUI)
            {
                LogicalTransporter transporter = null;

                //找到原本對應到的船
                for (int j = 0; j < LogicalWorld.Instance.Game.LogicalTransporters.Count; j++)
                {
                    LogicalTransporter tmp = LogicalWorld.Instance.Game.LogicalTransporters[j];
                    if (tmp.SoldierGroupIndex == nGroupIndex)
                    {
                        transporter = tmp;
                        break;
                    }
                }

                //放到對應船的正確位置
                if (transporter != null)
                {
                    HundredfoldIntPosition soldierPos = LogicalSkillManager.Instance.TheGunBoat.CalcDeployFormationPos(nGroupIndex, nIndex,
                                                                                            transporter.Location + transporter.GetSoldierFormationStartPointOffset(false), transporter.MoveForwardAngle, false);

                    soldierPos.T = transporter.transporterHeight;
                    logicalSoldier.UpdateDirectionImmediately(transporter.Location, transporter.SelfLandedPosition);


                    logicalSoldier.FarMove(soldierPos);
                }
            }

            //經營模式或偵查模式下的己方士兵四處走動
            if (LogicalWorld.Instance.Game != null)
            {
                // In Operate mode, and in normal scout mode for team-0 soldiers, every soldier
                // except a hero general starts wandering and ticks in operate mode. The team is
                // read from the soldier, not from teamNum.
                if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate ||
                    (LogicalWorld.Instance.Game.IsNormalScoutMode() && logicalSoldier.GetTeamNum() == 0))
                {
                    if (!(logicalSoldier is LogicalHeroGeneral))
                    {
                        logicalSoldier.SetActorStatus(EActorStatus.Active);
                        logicalSoldier.SwitchActionStatus(ESoldierActionStatus.Wander, ESoldierActionStatus.None, ESoldierActionStatus.None);
                        logicalSoldier.ShouldTickInOperateMode = true;
                    }
                }
            }
            nIndex++;
        }
    }

    public void InitializeSoldier(LogicalSoldier logicalSoldier, byte teamNum)
    {
        if (EventLogicalSoldierCreated != null)
            EventLogicalSoldierCreated(this, logicalSoldier, teamNum);
    }

    // 系统只允许一个砲艇
    public void InitializeGunBoat(LogicalGunBoat gunboat)
    {
        // The gunboat type ID is set before the event, and the event is raised even when gunboat
        // is null.
        if (gunboat != null)
        {
            gunboat.data = (int)EUnitTypeID.Gunboat;
        }

        if (EventLogicalGunBoatCreated != null)
            EventLogicalGunBoatCreated(this, gunboat);
    }

    /// <summary>
    /// The launcher is initialized at pos and returned whether or not a subscriber handled it.
    /// </summary>
    public LogicalArtilleryLauncher CrateArtilleryLauncher(HundredfoldIntPosition pos)
    {
        LogicalArtilleryLauncher launcher = new LogicalArtilleryLauncher(EUnitTypeID.ArtilleryLauncher);
        launcher.data = (int)EUnitTypeID.ArtilleryLauncher;

        launcher.Initialize(pos);

        if (EventLogicalArtilleryLauncherCreated != null)
            EventLogicalArtilleryLauncherCreated(this, launcher);
        return launcher;
    }

    public void InitializeReapVillagers(LogicalBuilding house)
    {
        // The villager starts offset by +100 on both R and S from the house's location, at the
        // same height.
        var startPos = new HundredfoldIntPosition(house.Location.R + 100
                                                      , house.Location.S + 100, house.Location.T);
        if (EventReapVillagerCreated != null)
            EventReapVillagerCreated(this, house, startPos);
    }

    public void InitializeBuildVillagers(LogicalBuilding hq)
    {
        // The farmer count is taken from the current main base's level, not from the hq argument.
        // No villagers are created without a builder-villager subscriber.
        int curHQLvl = LogicalWorld.Instance.Game.MainBase.lvl;
        LogicalTownHallLevelsData curHQDynData = LogicalData.GetTownHallLevelsData(curHQLvl);
        if (curHQDynData != null)
        {
            int farmerNum = 0;
            curHQDynData.GetIntValue("Farmer", ref farmerNum);
            if (EventBuilderVillagerCreated != null)
                for (int i = 0; i < farmerNum; i++)
                {
                    CreateBuilderVillager(hq);
                }
        }
    }

    public void AddBuilderVillagers(LogicalBuilding upgradeBuilding)
    {
        // Only upgrades of the main base add builders, and only the shortfall is created. For
        // example, with Farmer 4 and 3 existing villagers, one builder is added. Levels of 0 or
        // below add none.
        if (upgradeBuilding == LogicalWorld.Instance.Game.MainBase)
        {
            int curHQLvl = LogicalWorld.Instance.Game.MainBase.lvl;
            if (curHQLvl <= 0)
                return;
            LogicalTownHallLevelsData curHQDynData = LogicalData.GetTownHallLevelsData(curHQLvl);
            if (curHQDynData != null)
            {
                int farmerNum = 0;
                curHQDynData.GetIntValue("Farmer", ref farmerNum);
                int newFarmerCount = farmerNum - NonSynchronizableActorManager.Instance.VillagerList.Count;
                if (newFarmerCount > 0)
                {
                    for (int i = 0; i < newFarmerCount; i++)
                    {
                        CreateBuilderVillager(upgradeBuilding);
                    }
                }
            }
        }
    }
    public bool CreateBuilderVillager(LogicalBuilding hq)
    {
        HundredfoldIntPosition pos = new HundredfoldIntPosition(0, 0, 0);

        if (hq != null)
        {
            // A random grid cell within radius 5 of the HQ's centre is chosen, then the nearest
            // non-blocking cell to it, then a random point inside that cell. A null hq leaves the
            // position at the origin.
            LogicalCore.DoubledGridPosition targetGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(hq.GetHundredfoldCenterPosition());
            LogicalCore.DoubledGridPosition aroundGrid = WICore.GetRandomNonBlockingGridWithInRadiusViaSystem(targetGridPos, 5);
            LogicalCore.DoubledGridPosition destinationGrid = LogicalCore.GetNearestNonBlockingGrid(hq, aroundGrid);
            pos = WICore.GetRandomPositionWithinDoubledGridViaSystem(destinationGrid);
        }

        if (EventBuilderVillagerCreated == null)
            return false;
        // Returns false when nobody handles the creation. Otherwise it returns the handler's
        // result.
        return EventBuilderVillagerCreated(this, pos);
    }

    public bool CreateTransporterVillager(LogicalBuilding source, LogicalBuilding target, EResourceType resourceType)
    {
        // Returns false when nobody is subscribed.
        if (EventTransporterVillagerCreated != null)
            return EventTransporterVillagerCreated(this, source, target, resourceType);
        return false;
    }

    public void SaveAreaTypeInfo(string filePath)
    {

    }

    /// <summary>
    /// Reads a big-endian 32-bit int: bytes 00 00 01 2C give 300. The caller must ensure four bytes
    /// exist at offset.
    /// </summary>
    int ReadInt(byte[] data, int offset)
    {
        return (((int)data[offset]) << 24) | (((int)data[offset + 1]) << 16)
          | (((int)data[offset + 2]) << 8) | (((int)data[offset + 3]));
    }

    /// <summary>
    /// Writes the same big-endian layout that ReadInt reads, high byte first.
    /// </summary>
    void WriteInt(MemoryStream stream, int data)
    {
        stream.WriteByte((byte)((data >> 24) & 0xFF));
        stream.WriteByte((byte)((data >> 16) & 0xFF));
        stream.WriteByte((byte)((data >> 8) & 0xFF));
        stream.WriteByte((byte)((data >> 0) & 0xFF));
    }

    public void LoadAreaTypeInfo(string filePath)
    {
        // Resource paths are loaded without the "Assets/Resources/" prefix and without the
        // 6-character ".bytes" extension.
        if (filePath.StartsWith("Assets/Resources/"))
            filePath = filePath.Substring("Assets/Resources/".Length);
        if (filePath.EndsWith(".bytes"))
            filePath = filePath.Substring(0, filePath.Length - 6);

        byte[] binaryData = WICore.ReadBinaryFileDataFromResource(filePath);
        // Tagged layout: "AREA", then four landing lines of four ints each (64 bytes), then width
        // and height, then width*height type bytes. The grid therefore starts at offset 76.
        if (binaryData != null && binaryData.Length >= 4 &&
          binaryData[0] == (byte)'A' && binaryData[1] == (byte)'R' &&
          binaryData[2] == (byte)'E' && binaryData[3] == (byte)'A')
        {
            int offset = 4;

            for (int i = 0; i < landingLines.Length; ++i)
            {
                int sr = ReadInt(binaryData, offset);
                offset += 4;
                int ss = ReadInt(binaryData, offset);
                offset += 4;
                int er = ReadInt(binaryData, offset);
                offset += 4;
                int es = ReadInt(binaryData, offset);
                offset += 4;

                // The file stores only R and S for each endpoint; these two-argument positions
                // carry no third coordinate from the file.
                HundredfoldIntPosition start = new HundredfoldIntPosition(sr, ss);
                HundredfoldIntPosition end = new HundredfoldIntPosition(er, es);

                SetShipLandingLine(i, start, end);
            }

            AreaWidth = ReadInt(binaryData, offset);
            offset += 4;
            AreaHeight = ReadInt(binaryData, offset);
            offset += 4;

            int size = AreaWidth * AreaHeight;
            areatype = new byte[size];

            for (int i = offset; i < offset + size; ++i)
            {
                areatype[i - offset] = binaryData[i];
            }

            offset += size;
        }
        else
        {
            // Files without the tag reset all four landing lines to the origin and take the raw
            // file bytes as the grid, assumed to be 100 by 100. If the file cannot be read, the
            // previous grid contents remain.
            HundredfoldIntPosition pos = new HundredfoldIntPosition(0, 0);
            SetShipLandingLine(0, pos, pos);
            SetShipLandingLine(1, pos, pos);
            SetShipLandingLine(2, pos, pos);
            SetShipLandingLine(3, pos, pos);

            byte[] data = WICore.ReadBinaryFileDataFromResource(filePath);
            if (data != null)
            {
                areatype = data;
            }

            AreaWidth = 100;
            AreaHeight = 100;
        }

        //如果寬度不同則略過
        if (AreaWidth != LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland || AreaHeight != LogicalNaviGrid.Instance.BaseGridHeightForCurrentIsland)
        {
            byte[] areatypeHandling = new byte[LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland * LogicalNaviGrid.Instance.BaseGridHeightForCurrentIsland];
            for (int i = 0; i < LogicalNaviGrid.Instance.BaseGridHeightForCurrentIsland; ++i)
            {
                for (int j = 0; j < LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland; ++j)
                {
                    areatypeHandling[i * LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland + j] = GetAreaTypeAt(j, i);
                }
            }
            AreaWidth = LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland;
            AreaHeight = LogicalNaviGrid.Instance.BaseGridHeightForCurrentIsland;
            areatype = areatypeHandling;
        }
    }

    public void StartPreview()
    {
        if (EventStartPreview != null)
        {
            EventStartPreview();
        }
    }

    public void EndPreview()
    {
        if (EventEndPreview != null)
        {
            EventEndPreview();
        }
    }

    #endregion

    public int GetDelayCreatingUnitCount()
    {
        if (delayCreatingUnitInfoList != null)
        {
            return delayCreatingUnitInfoList.Count;
        }
        return 0;
    }

    /// <summary>
    /// Creates the first min(maxUnitCreatedInOneFrame, count) entries in queue order, sorting each
    /// into trap, obstacle or building by type ID. The created entries are removed only after the
    /// loop, so the front of the list must not change during it.
    /// </summary>
    public void CreateDelayedUnitsForOneFrame()
    {
        if (delayCreatingUnitInfoList != null && delayCreatingUnitInfoList.Count > 0)
        {
            int count = maxUnitCreatedInOneFrame < delayCreatingUnitInfoList.Count ? maxUnitCreatedInOneFrame : delayCreatingUnitInfoList.Count;
            for (int i = 0; i < count; ++i)
            {
                MapObjectData info = delayCreatingUnitInfoList[i];

                if (LogicalTypes.IsTrapID((EUnitTypeID)info.data))
                {
                    NewTrap(info);
                }
                else if (LogicalTypes.IsObstacleID((EUnitTypeID)info.data))
                {
                    NewObstacle(info);
                }
                else
                {
                    NewBuilding(info);
                }
            }

            delayCreatingUnitInfoList.RemoveRange(0, count);
        }
    }

    public void SynchronizeUnitsWithServer(LogicalMap targetMapData, bool onlySyncResourceCollectInfo = false)
    {
        // Does nothing when the map data is null or no one is subscribed.
        if (targetMapData != null && EventSynchronizeUnitsWithServer != null)
        {
            EventSynchronizeUnitsWithServer(targetMapData, onlySyncResourceCollectInfo);
        }
    }

    //內部存取屬性
    #region Inner members
    bool unitlevelStartFromZero;
    /// <summary>
    /// The initial grid size comes from the core base grid. Loading replaces the array, and it is
    /// finally resized to the current island's navigation grid.
    /// </summary>
    byte[] areatype = new byte[LogicalCore.BaseGridHeight * LogicalCore.BaseGridWidth];

    int areaWidth;
    int areaHeight;

    LogicalGameInfo gameInfo;

    string currentMapFilePath;

    /// <summary>
    /// The map from the last successful load. ParseMap and SaveMap read it, and loading changes
    /// some of its entries in place.
    /// </summary>
    public LogicalMap loadedMap;

    private struct ShipLandingLine
    {
        public HundredfoldIntPosition start;
        public HundredfoldIntPosition end;
    }

    ShipLandingLine[] landingLines = new ShipLandingLine[MAX_LANDING_LINE];

    /// <summary>
    /// Pending map entries waiting to be created. ParseMap fills it and
    /// CreateDelayedUnitsForOneFrame drains it from the front.
    /// </summary>
    List<MapObjectData> delayCreatingUnitInfoList = new List<MapObjectData>();

    /// <summary>
    /// The batch size per drain. At this value a single call empties any realistic queue.
    /// </summary>
    int maxUnitCreatedInOneFrame = 9999999;
    #endregion

    #region delegate
    public delegate bool LogicalSoldierCreatedHandler(LogicalMapLoader sender, LogicalSoldier theNewlyCreated, byte teamNum);
    public delegate bool LogicalTransporterCreatedHandler(LogicalMapLoader sender, LogicalTransporter transporter, byte teamNum);

    /// <summary>
    /// type is 0 for buildings, 1 for traps and 2 for obstacles, as passed by this class. isUpgrade
    /// is true only from UpgradeBuilding.
    /// </summary>
    public delegate void LogicalUnitsCreatedHandler(LogicalMapLoader sender, LogicalUnit theNewlyCreated, byte teamNum, byte type, bool isUpgrade = false);

    public delegate void LogicalWallCreatedHandler(LogicalMapLoader sender, LogicalUnit theNewlyCreated);

    public delegate void LogicalWallFinishCreatedHandler(LogicalMapLoader sender);

    public delegate string GetDefaultMapFileNameHandler();

    public delegate void LogicalInGameEditorCreated(LogicalInGameEditor editor);

    public delegate bool LogicalGunBoatCreatedHandler(LogicalMapLoader sender, LogicalGunBoat gunboat);

    public delegate bool LogicalArtilleryLauncherHandler(LogicalMapLoader sender, LogicalArtilleryLauncher launcher);

    public delegate bool BuilderVillagerCreatedHandler(LogicalMapLoader sender, HundredfoldIntPosition position);

    public delegate bool ReapVillagerCreatedHandler(LogicalMapLoader sender, LogicalBuilding house,
                                                      HundredfoldIntPosition position);

    public delegate bool TransporterVillagerCreatedHandler(LogicalMapLoader sender, LogicalBuilding source, LogicalBuilding target, EResourceType resourceType);

    public delegate void FinishLoadMapHandler();

    public delegate void StartPreviewHandler();

    public delegate void EndPreviewHandler();

    public delegate void MapLoadedHandler(string mapName);

    public delegate void SynchronizeUnitsWithServerHandler(LogicalMap map, bool onlySyncResourceCollectInfo = false);


    public delegate bool IsDesingerMode();

    #endregion
}
