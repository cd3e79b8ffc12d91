/*
 * Keeps the client's cache of world-map islands and tells the UI when to build, show or destroy
 * the map. Server island lists are parsed into WorldMapObject instances. Each instance is held in
 * one dictionary keyed by island id and also filed in a PVP list, a PVE dictionary keyed by radar
 * level, or a PVI dictionary keyed by mode. After parsing, fog and crossing islands from local
 * region data are added. The normal flow is: Update fires the load event once the world map is
 * pending and the client is ready; a parsed server list then goes through NotifyWorldMapDataReady
 * and BeginCreateWorldMap, which raises EventWorldMapObjectCreated for each PVP island. The class
 * also schedules occupied-timer notifications and prices and guards paid world refreshes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using msg;

/// <summary>
/// class WorldMap --Describe the contents of Worldmap;
/// </summary>
public class LogicalWorldMap : WISubsystem
{
	#region delegate
	
	/// <summary>
	/// Raised by NotifyWorldMapDataChange. isBatch is true during BeginCreateWorldMap and false for
	/// single-island updates.
	/// </summary>
	public delegate void WorldMapObjectCreatedHandler(WorldMapObject theNewlyCreated, bool isBatch = true);
	public event WorldMapObjectCreatedHandler EventWorldMapObjectCreated;
	
	/// <summary>
	/// Raised by NotifyWorldMapDataReady with true when the data came from the cache. Having a
	/// subscriber is also one of the two conditions IsWorldMapClientReady checks.
	/// </summary>
	public delegate void WorldMapDataReadyHandler(bool isCachedData);
	public event WorldMapDataReadyHandler EventWorldMapDataReady;
	
	/// <summary>
	/// Raised at most once per load cycle by Update. The subscriber is expected to start the data
	/// load.
	/// </summary>
	public delegate void LoadWorldMapDataHandler();
	public event LoadWorldMapDataHandler EventLoadWorldMapData;
	       
	/// <summary>
	/// Raised by ToggleWorldMap before isOnWorldMap is updated.
	/// </summary>
	public delegate void ToggleWorldMapDisplayHandler(bool bShow);
	public event ToggleWorldMapDisplayHandler EventToggleWorldMapDisplay;
	
	public delegate void DestroyWorldMapSceneHandler(); 
	/// <summary>
	/// Raised only by DestroyWorldMap.
	/// </summary>
	public event DestroyWorldMapSceneHandler EventLDestroyWorldMapScene;

	#endregion // delegate

	#region variable

	/// <summary>
	/// Test islands get ids from this value up. GetWorldType classifies any id of this size or
	/// larger as PVP.
	/// </summary>
	private const int TEST_ISLANDID_MIN = 10000;

	/// <summary>
	/// Master store keyed by island id. The PVP, PVE and PVI collections hold the same instances,
	/// so they must be cleared together, as ClearWorldMapObjectData does.
	/// </summary>
	public Dictionary<int, WorldMapObject> AllWorldMapObjectDictionary = new Dictionary<int, WorldMapObject>();	
	public List<WorldMapObject> PVPWorldMapObjectDataList = new List<WorldMapObject>();
	public Dictionary<int, List<WorldMapObject>> PVEWorldMapObjectDataList = new Dictionary<int, List<WorldMapObject>>();
	public Dictionary<int, List<WorldMapObject>> PVIWorldMapObjectDataList = new Dictionary<int, List<WorldMapObject>>();

	/// <summary>
	/// Set from outside this class. Update will not fire the load event until this is true and
	/// EventWorldMapDataReady has a subscriber.
	/// </summary>
	public bool WorldMapClientUIReady;

	/// <summary>
	/// 一指神探主线关卡下个可打的mapId
	/// </summary>
	public int NextMainPassLevelMapID = -1;

	/// <summary>
	/// While false, Update returns at once and never fires the load event.
	/// </summary>
	protected bool enableToggleWorldMap = true;
	public bool EnableToggleWorldMap
	{
		get
		{
			return enableToggleWorldMap;
		}
	}
	protected bool hasLoadWorldMapScene = false;

	/// <summary>
	/// Setting this also sets isOnWorldMap to the same value. Code inside the class writes the
	/// field directly, which skips that coupling.
	/// </summary>
	public bool HasLoadWorldMapScene
	{
		get
		{
			return hasLoadWorldMapScene;
		}
		set
		{
			hasLoadWorldMapScene = value;
			isOnWorldMap = value;
		}
	}
	protected bool isOnWorldMap = false;
	public  bool IsOnWorldMap
	{
		get
		{
			return isOnWorldMap;
		}
	}
	/// <summary>
	/// Set by ChangePlayer and cleared by Reset.
	/// </summary>
	protected bool needReloadMainScene = false;
	public bool NeedReloadMainScene
	{
		get
		{
			return needReloadMainScene;
		}
		set
		{
			needReloadMainScene = value;
		}
	}
	#endregion //variable

	#region methods


	public override void Init()
	{
	}

	/// <summary>
	/// Clears only the scene flags, so the next Update can fire the load again. Cached islands are
	/// kept.
	/// </summary>
	public override void Reset()
	{
		needReloadMainScene = false;
		hasLoadWorldMapScene = false;
	}

	/// <summary>
	/// Recycles every cached island before resetting the online client's changed-player state.
	/// </summary>
	public override void Shutdown()
	{
		ClearWorldMapObjectData();

		OnlineClient.Instance.World_ResetChangePlayer();
	}

	public override void Update()
	{
		// The load event fires only when all of these hold: the pending map is the world map, the
		// scene has not been loaded yet, and the client is ready.
		if (!enableToggleWorldMap)
		{
			return;
		}

		// Load datas only on world map scene.
		if (WorldMapStore.MAPID_WORLDMAP == LogicalWorld.Instance.PendingMapID && !hasLoadWorldMapScene && IsWorldMapClientReady())
		{
			//加载一次
			if (EventLoadWorldMapData != null)
			{
				// hasLoadWorldMapScene is set only when a handler was invoked. With no subscriber,
				// the check repeats on every Update until one appears.
				EventLoadWorldMapData();
				hasLoadWorldMapScene = true;
				ToggleWorldMap(true);
			}
		}
	}


	/// <summary>
	/// Both the display event and the flag follow bEnable. The flag is updated even when nobody
	/// listens.
	/// </summary>
	public void ToggleWorldMap(bool bEnable)
	{
		if (EventToggleWorldMapDisplay != null)
		{
			EventToggleWorldMapDisplay(bEnable);
		}
		isOnWorldMap = bEnable;
	}

	/// <summary>
	/// 创建Worldmapel的起点
	/// </summary>
	protected void BeginCreateWorldMap()
	{
		// An empty cache triggers LoadWorldMapData(true). Because the cache is empty, that call
		// falls through to a server request instead of looping back here.
		if (AllWorldMapObjectDictionary.Count == 0)
		{
			//请求服务器数据
			LoadWorldMapData(true);
			return;
		}
		// The store is prepared before any island is announced, and only PVP islands are announced
		// in batch. PVE and PVI objects are reached through the getters below.
		LogicalWorld.Instance.prepareWorldMapStore();

		int loadedCount = 0;
		//已经解锁的
		int illandTotalCount = PVPWorldMapObjectDataList.Count;
		WICore.InternalLog(string.Format("BeginCreate PVPWorldMap with {0} objects", illandTotalCount));
		for (int i = 0; i < illandTotalCount; i++)
		{
			WorldMapObject mapObject = PVPWorldMapObjectDataList[i];
			// The count covers only islands for which the created event was actually raised.
			// Islands with state 0, hidden islands, or a call with no subscriber are not counted.
			if (NotifyWorldMapDataChange(mapObject,true))
			{
				loadedCount++;
			}
		}
		WICore.InternalLog(string.Format("EndCreate PVPWorldMap with {0} of {1} success", loadedCount,PVPWorldMapObjectDataList.Count));
	}


	public void LoadWorldMapData(bool useCache = true)
	{
		//新手引导等特殊流程加载数据专用
		if (useCache)
		{
			// When the cache has data, listeners are notified synchronously as cached data and no
			// request is sent. useCache false always goes to the server.
			if (AllWorldMapObjectDictionary.Count > 0)
			{
				NotifyWorldMapDataReady(true);
				return;
			}
		}

		//请求服务器数据
		GUIManager.Instance.bShouldReloadWorldInfo = false;	// reset flag if refresh due to back from attack
		// The reply is handled outside this class. ParseWorldMapData accepts that kind of island
		// list.
		OnlineClient.Instance.OnlineRequest_World_LoadWorld();
	}

	/// <summary>
	/// Returns null for unknown ids instead of throwing.
	/// </summary>
	public WorldMapObject GetWorldMapObject(int mapID)
	{
		if (AllWorldMapObjectDictionary.ContainsKey(mapID))
		{
			return AllWorldMapObjectDictionary[mapID];
		}
		return null;
	}

	/// <summary>
	/// 获取一指神探下个可打的主线关卡的WorldMapObject
	/// </summary>
	/// <returns></returns>
	public WorldMapObject GetNextMainPassLevelWorldMapObject()
	{
		// The value -1 means no next main-pass level. Any id of zero or less yields null without a
		// lookup.
		int mapID= this.NextMainPassLevelMapID;
		WorldMapObject worldMapObj = null;
		if(mapID>0)
		{
			worldMapObj = this.GetWorldMapObject(mapID);
		}

		return worldMapObj;
	}
	#endregion // methods

	#region protocol resolve
	/// <summary>
	/// A null message and an empty array are treated alike. In debug builds, the load-test islands
	/// are added and listeners are notified as cached data, which skips the status-history
	/// computation. Outside debug, listeners are not notified at all in that case.
	/// </summary>
	public void ParseWorldMapData(msg.IslandsInfo islandsInfo)
	{
		List<msg.IslandsAttrib> islandsAttribs = (null != islandsInfo ? islandsInfo.island_array : null);
		if (null == islandsAttribs || islandsAttribs.Count == 0)
		{
			WICore.GeneralWarning ( "the islands load from sever is empty!");
			if(WIConfig.GetConfig().IsDebug())
			{
				AddLoadTestIsland();
				NotifyWorldMapDataReady(true);
			}
		}
		else
		{
			// Parsing clears and rebuilds the cache before the test islands are added. The test
			// helpers use Dictionary.Add, so their ids must not already be cached.
			ParseWorldMapIslandsAttribs(islandsAttribs);
			
			AddAllIslandTypeBuildings();
			AddLoadTestIsland();
			AddDefencingModeIsland();
			
			NotifyWorldMapDataReady(false);
		}
	}
	
	/// <summary>
	/// Rebuilds the cache from scratch: it recycles the old objects, caches every valid server
	/// island, and then fills in local-only islands with state 2, so that NotifyWorldMapDataChange
	/// does not skip them.
	/// </summary>
	private void ParseWorldMapIslandsAttribs(List<msg.IslandsAttrib> islandsAttribs)
	{
		ClearWorldMapObjectData();

		int count = 0;

		

		int islandsCount = islandsAttribs.Count;
		for (int i = 0; i < islandsCount; i++)
		{
			msg.IslandsAttrib islandAttrib = islandsAttribs[i];
		
			WorldMapObject islandInfo = ParseWorldMapIslandsAttrib(islandAttrib);
			if (null == islandInfo)
			{
				continue;
			}
			
			count++;
			CacheWorldMapObject(islandInfo);
		}

		// For each radar level from 0 up to the player's, an outpost (type 3) is added only after
		// a cached island of type 2 or 9 at that level is a main-pass level.
		int radarLevel= UnitManager.GetRadarLevel();

		//自动添加迷雾PVE到worldMap上
		for (int radarLevelItor = 0; radarLevelItor <= radarLevel; radarLevelItor++)
        {
            List<RegionData> regionDataList = LogicalData.GetNGPVEIslandDataListByRadarLevel(radarLevelItor);
          
            RegionData outpostIslandInfo = null;
            bool canAdd = true;

            // The outpost check runs on every element. An outpost listed after the blocking island
            // is therefore still picked up, and the ContainsKey test stops it from being added
            // twice.
            for (int j = 0; j < regionDataList.Count; j++)
            {
                RegionData regionData = regionDataList[j];
                if (2 == regionData.IslandType || 9 == regionData.IslandType)
                {
                    if (canAdd && AllWorldMapObjectDictionary.ContainsKey(regionData.Id))
                    {
                        var dictInfo = AllWorldMapObjectDictionary[regionData.Id];
                        if (dictInfo != null && dictInfo.IsMainPassLevel())
                        {
                            canAdd = false;
                        }
                    } 
                }
                else if (3 == regionData.IslandType)
                {
                    outpostIslandInfo = regionData;
                }

                if (!canAdd && null != outpostIslandInfo && !AllWorldMapObjectDictionary.ContainsKey(outpostIslandInfo.Id))
                {
                    AddWorldMapObject(outpostIslandInfo, 2);
                }
            }
        }


		//自动添加迷雾PVP到worldMap上
        
		for (int radarLevelItor = radarLevel; radarLevelItor <= 20; radarLevelItor++)
		{
			// For each radar level from the player's up to 20 inclusive, only the first uncached
			// type-6 region is added. The break stops further PVP fog islands on that level.
			List<RegionData> regionDataList = LogicalData.GetPVPIslandDataListByRadarLevel(radarLevelItor);
			
			for (int j = 0; j < regionDataList.Count; j++)
			{
				RegionData regionData = regionDataList[j];
				if (null != regionData && !AllWorldMapObjectDictionary.ContainsKey(regionData.Id) && 6 == regionData.IslandType)
				{
					AddWorldMapObject(regionData, 2);
					break;
				}
			}
		}

		//自动添加穿越PVC
		List<RegionData> NGPVEIslandDataList = LogicalData.GetIslandsInEachMap(ENextGenerationMapType.PVC);
		// Every crossing island from local data that the server did not send is added.
		foreach (RegionData regionData in NGPVEIslandDataList)
			{
				if (null != regionData && !AllWorldMapObjectDictionary.ContainsKey(regionData.Id))
				{
					AddWorldMapObject(regionData, 2);
				}
			}
	}

	/// <summary>
	/// Builds an object from local region data alone. Level, wins and explored flag start at zero
	/// or false, and MatchCSVData fills in the configured fields before the object is cached.
	/// </summary>
	private  void AddWorldMapObject(RegionData region, int state)
	{
	
		WorldMapObject mapObject =  WorldMapObject.AllocWorldMapObject();

		mapObject.id = region.Id;
		mapObject.mapID = mapObject.id;
		mapObject.dataID = region.IslandType;
		mapObject.state = state;
		mapObject.worldType = GetWorldType(mapObject.id);

		if (mapObject.worldType == WorldMapObject.WorldType.PVI)
		{
			mapObject.pviMode = GetPVIMode(mapObject.dataID);
		}

		mapObject.level = 0;
		mapObject.winCount = 0;
		mapObject.hasBeenExplored = false;
	
		mapObject.MatchCSVData();

		CacheWorldMapObject(mapObject);
	}

	private WorldMapObject ParseWorldMapIslandsAttrib(msg.IslandsAttrib islandAttrib)
	{
		// Invalid ids are rejected before allocation. Ids missing from the local region database
		// are rejected further down, after all fields have been filled.
		if(!WorldMapObject.IsIslandIdCorrect(islandAttrib.id))
			return null;

		WorldMapObject mapObject =  WorldMapObject.AllocWorldMapObject();

		mapObject.reward = null == islandAttrib.reward ? null : new LogicalIslandReward(islandAttrib.reward);

		mapObject.id = islandAttrib.id;
		mapObject.mapID = islandAttrib.id;
		mapObject.dataID = islandAttrib.type;
		mapObject.state = islandAttrib.state;
		mapObject.worldType = GetWorldType(islandAttrib.id);

		if (mapObject.worldType == WorldMapObject.WorldType.PVI)
		{
			mapObject.pviMode = GetPVIMode(mapObject.dataID);
		}

		mapObject.npcID = islandAttrib.npc_id;
		mapObject.name = islandAttrib.player_name;
		// Outposts take their level from the resource-base field. Other islands take it from the
		// player's experience.
		if (mapObject.IsOutPost())
		{
			mapObject.level = islandAttrib.resbase_island_lvl;
		}
		else
		{
			mapObject.level = OperationUtil.GetPlayerLevelByExperience(islandAttrib.player_exp);
		}

		mapObject.playerOpenID = islandAttrib.player_openid;
		mapObject.playerName = islandAttrib.player_name;
		mapObject.playerPortraitUrl = islandAttrib.player_portrait_url;
		mapObject.updateTimestamp = islandAttrib.update_time;

		mapObject.winCount = islandAttrib.win_count;
		mapObject.starRating = islandAttrib.star_rating;

		mapObject.hasBeenExplored = islandAttrib.explored;

		if (mapObject.IsEliteNPCbase())
		{
			mapObject.pveEliteAttrib = new PVEEliteAttrib(islandAttrib.elite_attrib.remain_attack_times,
			                                              islandAttrib.elite_attrib.reset_times_today,
			                                              islandAttrib.elite_attrib.last_reset_time,
			                                              islandAttrib.elite_attrib.last_buy_time);

			WICore.GeneralLog(string.Format("IslandID:{0},RemainAttackTimes:{1}", islandAttrib.id, islandAttrib.elite_attrib.remain_attack_times));
		}

		// The player's own base is always treated as explored, whatever the server says.
		if (mapObject.IsHomeBase ())
		{
			mapObject.hasBeenExplored = true;

		}

		mapObject.endlessLevelID = islandAttrib.infinite_id;
		mapObject.endlessLevelStep = islandAttrib.infinite_step;
		mapObject.endlessLevelMaxStep = islandAttrib.infinite_max_step;
		mapObject.endlessLevelStartTime = islandAttrib.infinite_start_time;
		mapObject.endlessLevelEndTime = islandAttrib.infinite_end_time;

		if (null == LogicalData.RegionDatabase || !LogicalData.RegionDatabase.ContainsKey(islandAttrib.id))
		{
			WICore.GeneralWarning(string.Format("no local island with id {0} found!", islandAttrib.id));
			return null;
		}

		mapObject.MatchCSVData();
		// The first main-pass-level island in array order becomes the next target. If a later
		// update reports the current target as free, the target is reset to -1 so a later parse
		// can choose again.
		if (-1 == NextMainPassLevelMapID && mapObject.IsMainPassLevel())
		{
			NextMainPassLevelMapID = mapObject.mapID;
		}
		else if (NextMainPassLevelMapID == mapObject.mapID && mapObject.IsIslandFree())
		{
			NextMainPassLevelMapID = -1;
		}
		return mapObject;
	}


	/// <summary>
	/// Classifies by thousands. For example, 2150 / 1000 = 2 gives PVE; 1500 and 3500 give PVI; 0
	/// to 999 give PVP; 12003 gives 12, which falls to default and is PVP because it is at least
	/// TEST_ISLANDID_MIN. Ids 4000 to 9999 stay None.
	/// </summary>
	private WorldMapObject.WorldType GetWorldType(int islandId) 
	{
		WorldMapObject.WorldType type = WorldMapObject.WorldType.None;
		int flag = islandId / 1000;
		switch (flag)
		{
			case 0:
			{
				type = WorldMapObject.WorldType.PVP;
				break;
			}
			case 1:
			case 3:
			{
				type = WorldMapObject.WorldType.PVI;
				break;
			}
			case 2:
			{
				type = WorldMapObject.WorldType.PVE;
				break;
			}
			default:
			{
				if (islandId >= TEST_ISLANDID_MIN)
				{
					type = WorldMapObject.WorldType.PVP;
				}
				break;
			}
		}

		return type;
	}

	/// <summary>
	/// Only data ids 2 and 8 have a mode. Every other PVI island gets None and is filed under that
	/// key in the PVI dictionary.
	/// </summary>
	private WorldMapObject.WorldTypePVIMode GetPVIMode(int dataId)
	{
		WorldMapObject.WorldTypePVIMode mode = WorldMapObject.WorldTypePVIMode.None;

		switch (dataId)
		{
			case 2:
			{
				mode = WorldMapObject.WorldTypePVIMode.NpcOccupied;
				break;
			}
			case 8:
			{
				mode = WorldMapObject.WorldTypePVIMode.Endless;
				break;
			}
		}
		return mode;
	}
	#endregion // protocol resolve
	#region actions

	/// <summary>
	/// An invalid id returns false with no side effects. Otherwise the flags are set even if the
	/// request was not handled, so the next world-map visit reloads the main scene and fires the
	/// load event again.
	/// </summary>
	public bool ChangePlayer(int islandId)
	{
		if (!WorldMapObject.IsIslandIdCorrect(islandId))
		{
			return false;
		}

		bool handled = OnlineClient.Instance.OnlineRequest_World_ChangePlayer(islandId);
		needReloadMainScene = true;

		hasLoadWorldMapScene = false;

		return handled;
	}

	

	public bool IsChangePlayer(int playerBaseIslandId)
	{
		return OnlineClient.Instance.World_IsChangePlayer(playerBaseIslandId);
	}

	/// <summary>
	/// A single-island update. When the island is already cached, CacheWorldMapObject copies the
	/// new values into the cached instance, and the store and UI are then given the freshly parsed
	/// object.
	/// </summary>
	public void ParseWorldMapDataItem(msg.IslandsAttrib islandAttrib)
	{
		if (null == islandAttrib)
		{
			return;
		}
		/* get more client configed data by the item id */
		WorldMapObject mapObject = ParseWorldMapIslandsAttrib(islandAttrib);
		if (null != mapObject)
		{
			CacheWorldMapObject(mapObject);
			WICore.GeneralLog(string.Format("update worldmapobject {0}", mapObject));
			WorldMapStore.UpdateWorldMapStoreObject(mapObject);
			NotifyWorldMapDataChange(mapObject,false);
		}
	}

	/// <summary>
	/// Reuses the cached object when one exists, otherwise allocates a new one. Only the player
	/// fields are overwritten, so a reused object keeps its other data.
	/// </summary>
	public WorldMapObject ParseWorldMapDataItem(msg.BattlePlayerInfo playerInfo, int islandId, int resourceIslandLevel)
	{			  
		WorldMapObject mapObject = GetWorldMapObject(islandId);
		/* get more client configed data by the item id */
		if (null == mapObject)
		{
			mapObject = WorldMapObject.AllocWorldMapObject();
		}

		mapObject.id = islandId;
		mapObject.mapID = islandId;
		if (null != playerInfo)
		{
			mapObject.level = OperationUtil.GetPlayerLevelByExperience(playerInfo.exp);
			mapObject.name = playerInfo.nickname;
			mapObject.playerName = playerInfo.nickname;
			mapObject.playerOpenID = playerInfo.player_openid;
			mapObject.playerPortraitUrl = playerInfo.portait_url;
		}
		// Island 5001 is forced to the attack-player type and the player-base layout before
		// MatchCSVData runs.
		if( islandId == 5001 )
		{
			// pass BaseLevel[22] to present enemy player.
			mapObject.dataID =  WorldMapObject.TYPE_ATTACKPLAYER;
			mapObject.BaseLevelFile = "playerbase";
		}

		// For outposts, this overrides the experience-based level set above.
		if (mapObject.IsOutPost())
		{
			mapObject.level = resourceIslandLevel;
		}
		
		mapObject.MatchCSVData();
		this.CacheWorldMapObject(mapObject);
		// The object is always cached and returned, but the store and UI are updated only if it is
		// shown on the world map.
		if (mapObject.IsDisplayOnWorldMap())
		{
			WICore.GeneralLog(string.Format("update worldmapobject {0}", mapObject));
			WorldMapStore.UpdateWorldMapStoreObject(mapObject);
			NotifyWorldMapDataChange(mapObject,false);
		}
		return mapObject;
	}

	/// <summary>
	/// Updates the elite attack counters of an island and re-caches it. Unknown ids get a newly
	/// allocated object.
	/// </summary>
	public void ResetEliteRemainTimes(msg.CSPVEEliteResetRes data)
	{
		WorldMapObject mapObject = GetWorldMapObject(data.island_id);

		if (null == mapObject)
		{
			mapObject = WorldMapObject.AllocWorldMapObject();
		}
		
		if (null != data)
		{
			mapObject.pveEliteAttrib.RemainAttackTimes = data.remain_attack_times;
			mapObject.pveEliteAttrib.ResetTimesToday = data.reset_times_today;
			mapObject.id = data.island_id;
			mapObject.mapID = data.island_id;
		}
		else
		{
		    WICore.GeneralError("In ResetEliteRemainTimes,CSPVEEliteResetRes Data is Null");
		}

		this.CacheWorldMapObject(mapObject);
	}

	#endregion //actions

	#region client
	/// <summary>
	/// Both a data-ready subscriber and the UI flag are required. This is the gate Update checks
	/// before firing the load event.
	/// </summary>
	protected bool IsWorldMapClientReady()
	{
		return null != EventWorldMapDataReady && WorldMapClientUIReady;
	}

	/// <summary>
	/// With no subscriber, nothing happens, including the map build. Fresh server data also
	/// recomputes the status history before listeners run.
	/// </summary>
	public void NotifyWorldMapDataReady(bool isCachedData) //载入世界边界后 通知创建UI托管者
	{
		if (null != EventWorldMapDataReady)
		{
			if (!isCachedData)
			{
				StatusHistoryLogUtil.ComputeWorldMapStatus();
			}
			// Listeners run before BeginCreateWorldMap, so they can prepare before islands are
			// announced.
			EventWorldMapDataReady(isCachedData);

			this.BeginCreateWorldMap();
		}
	}

	/// <summary>
	/// Returns true only when the created event was raised. An island with state 0 is skipped with
	/// a warning, and so is an island hidden from the map.
	/// </summary>
	public bool NotifyWorldMapDataChange(WorldMapObject islandData, bool isBatch)
	{
		bool deleteObjectFromUIPanel = false;

		if (islandData.state == 0)
		{
			WICore.GeneralWarning(string.Format("ignore to display island on worldmmap:{0}", islandData));
			return deleteObjectFromUIPanel;
		}

		if (islandData.IsDisplayOnWorldMap() && EventWorldMapObjectCreated != null)
		{
			//通知UI创建WorldMap BaseButton
			EventWorldMapObjectCreated(islandData, isBatch);
			deleteObjectFromUIPanel = true;
		}

		return deleteObjectFromUIPanel;
	}
#endregion
	
#region test

	/// <summary>
	/// Runs only when the create-all-types test flag is set. Up to 30 islands are laid out in a
	/// 3-column grid, with ids starting at TEST_ISLANDID_MIN. For example, i = 7 gives row 2 and
	/// column 1, so dataID 3, state 2, outpostType 2 and location (-2500, -2200).
	/// </summary>
	private void AddAllIslandTypeBuildings(int len = 30)
	{
		if (!WIConfig.GetConfig().IsCreateAllIslandTypeForTest())
		{
			return;
		}

		int y = 0, x = 0;

		for (int i = 0; i < len; i++)
		{
			int cloumnCount = 3;
			int index = i % 30;
			y = index / cloumnCount;
			x = index % cloumnCount;
			
			WorldMapObject mapObject =  WorldMapObject.AllocWorldMapObject();
		
			mapObject.id = i + TEST_ISLANDID_MIN;
			mapObject.mapID = mapObject.id;
			mapObject.dataID = y + 1;
			mapObject.state = x % 2 + 1;
			mapObject.worldType = WorldMapObject.WorldType.PVP;
			String testName = string.Format("{0}:{1},{2}", i, mapObject.dataID, mapObject.state);
			mapObject.regionName = testName;
			mapObject.playerName = testName;
			mapObject.name = testName;

			if (mapObject.IsMainPassLevelIsland())
			{
				mapObject.winCount = 0;
				mapObject.foreId = 0;
			}

			mapObject.location = new HundredfoldIntPosition(300 * x- 2800, 300 * y - 2800, 0);
			mapObject.BaseLevelFile = "small_a";
			mapObject.SoldierFile = string.Format("mountain/mountain_{0}", mapObject.BaseLevelFile);
			mapObject.LevelFile = "level/test/level_DefencingIsland";
			mapObject.outpostType = x % 3 + 1;
            mapObject.level = i;

			mapObject.hasBeenExplored = true;

			// Only the middle column gets test player data, and only for outposts and player
			// bases.
			if (1 == x)
			{
				if (mapObject.IsOutPost() || mapObject.IsPlayerBase())
				{
					mapObject.playerName = "testplayer";
					mapObject.playerOpenID = WIStringUtility.StringToUtf8Bytes("testplayer");
					mapObject.playerPortraitUrl = "http://portrait.example/avatar/100";
				}
			}

			// Home bases are skipped. The objects are added straight to the dictionary and PVP
			// list, bypassing CacheWorldMapObject.
			if (!mapObject.IsHomeBase ())
			{
				AllWorldMapObjectDictionary.Add(mapObject.id, mapObject);
				PVPWorldMapObjectDataList.Add(mapObject);
			}
		}
	}
	
	/// <summary>
	/// 防御模式测试岛
	/// </summary>
	private void AddDefencingModeIsland()
	{
		// Requires both the debug flag and the test-island flag. Four type-9 islands with ids
		// 11000 to 11003 are placed diagonally 1000 units apart.
		if (!WIConfig.GetConfig().IsDebug() ||
			!WIConfig.GetConfig().IsWorldMapDisplayTestIslands())
		{
			return;
		}

		String[] testLevels = new string[]{	
			"DefencingIsland" , 
			"SpecialDefencingIsland",
			"DefencingIsland2",
			"SpecialDefencingIsland2"};
		
		for (int i = 0; i < testLevels.Length; i++)
		{
			WorldMapObject mapObject =  WorldMapObject.AllocWorldMapObject();
			
			int islandId = 11000 + i;
			mapObject.id = islandId;
			mapObject.mapID = islandId;
			mapObject.dataID = 9;
			mapObject.state = 2;
			mapObject.worldType = WorldMapObject.WorldType.PVP;
			
			mapObject.location = new HundredfoldIntPosition(1000 * i - 4500, 1000 * i + 500, 0);
			mapObject.BaseLevelFile = testLevels[i];
			mapObject.SoldierFile = string.Format("mountain/mountain_{0}", mapObject.BaseLevelFile);
			mapObject.LevelFile = string.Format("level/test/level_{0}", testLevels[i]);
			mapObject.outpostType = 0;
			mapObject.name = L10NUtil.GetText(string.Format("TID_TEMP_DEFENCE_{0}", (i + 1)));
			mapObject.level = i + 1;
			mapObject.hasBeenExplored = true;

			AllWorldMapObjectDictionary.Add(mapObject.id, mapObject);
			PVPWorldMapObjectDataList.Add(mapObject);
		}
	}

	/// <summary>
	/// Requires both the debug flag and the test-island flag. Nine type-3 islands with ids 12000 to
	/// 12008 are placed on a 3 by 3 grid with 320-unit spacing; for example, i = 5 gives x 1, y 2
	/// and location (-1280, -960).
	/// </summary>
	private void AddLoadTestIsland()
	{
		if (!WIConfig.GetConfig().IsDebug() ||
			!WIConfig.GetConfig().IsWorldMapDisplayTestIslands())
		{
			return;
		}
		
		int x = 0, y = 0;

		string loadTest = "loadtest";
		string buildingTest = "buildingtest";
		String[] testLevels = new string[]{	
			"med_a", 
			"small_a", 
			"small_b", 
			"mainland_b", 
			"mainland_a", 
			"enemybase", 
			"playerbase", 
			loadTest, 
			buildingTest};
		
		for (int i = 0; i < testLevels.Length; i++)
		{
			x = i / 3;
			y = i % 3;
			
			WorldMapObject mapObject =  WorldMapObject.AllocWorldMapObject();
			
			int islandId = 12000 + i;
			mapObject.id = islandId;
			mapObject.mapID = islandId;
			mapObject.dataID = 3;
			mapObject.winCount = 1;
			mapObject.foreId = 1;
			mapObject.state = 2;
			mapObject.worldType = WorldMapObject.WorldType.PVP;
			
			mapObject.location = new HundredfoldIntPosition(320 * x - 1600, 320 * y - 1600, 0);
			mapObject.BaseLevelFile = testLevels[i];
			mapObject.LevelFile = string.Format("level/test/level_{0}", testLevels[i]);
			mapObject.outpostType = 0;
			mapObject.name = testLevels[i];
			mapObject.regionName = testLevels[i];
			mapObject.level = i;
			mapObject.hasBeenExplored = true;

			// The two test entries reuse existing base layouts but keep their own level files.
			if (loadTest.Equals(testLevels[i]))
			{
				mapObject.BaseLevelFile = "small_a";
			}
			else if (buildingTest.Equals(testLevels[i]))
			{
				mapObject.BaseLevelFile = "playerbase";
			}

			AllWorldMapObjectDictionary.Add(mapObject.id, mapObject);
			PVPWorldMapObjectDataList.Add(mapObject);
		}
	}

#endregion

	/// <summary>
	/// Only raises the destroy event. Cached data is kept.
	/// </summary>
	public void DestroyWorldMap()
	{
		if (EventLDestroyWorldMapScene != null)
		{
			EventLDestroyWorldMapScene();
		}
	}
	
	#region cache


	/// <summary>
	/// A known id is updated in place through SetData, so list membership never changes after the
	/// first insert. A new object is filed by world type: PVE under its radar level, PVI under its
	/// mode, and None only in the dictionary.
	/// </summary>
	private void CacheWorldMapObject(WorldMapObject islandData)
	{
		if (null == islandData)
		{
			return;
		}

		int islandId = islandData.id;
		int radarLevel = islandData.radarLevel;
		int dataID = (int)islandData.pviMode;

		WorldMapObject islandOldData = null;
		if (AllWorldMapObjectDictionary.ContainsKey(islandId))
		{
			islandOldData = AllWorldMapObjectDictionary[islandId];
		}
		if (null != islandOldData)
		{
			//update islandData
			islandOldData.SetData(islandData);
		}
		else
		{
			switch (islandData.worldType)
			{
			case WorldMapObject.WorldType.PVE:
			//Add to PVE list
				List<WorldMapObject> pveList = null;

				if (PVEWorldMapObjectDataList.ContainsKey(radarLevel))
				{
					pveList = PVEWorldMapObjectDataList[radarLevel];
				}
				else
				{
					 pveList = new List<WorldMapObject>();
					 PVEWorldMapObjectDataList.Add(radarLevel, pveList);
				}
				
				pveList.Add(islandData);
				break;

			case WorldMapObject.WorldType.PVP:
			//Add to PVP list
				PVPWorldMapObjectDataList.Add(islandData);
				break;

			case WorldMapObject.WorldType.PVI:
			//Add to PVI list
				List<WorldMapObject> pviList = null;

				if (PVIWorldMapObjectDataList.ContainsKey(dataID))
				{
					pviList = PVIWorldMapObjectDataList[dataID];
				}
				else
				{
					pviList = new List<WorldMapObject>();
					PVIWorldMapObjectDataList.Add(dataID, pviList);
				}
				
				pviList.Add(islandData);
				break;
			}
			AllWorldMapObjectDictionary.Add(islandId, islandData);
		}
	}
	/// <summary>
	/// Every cached object is handed back through RecycleWorldMapObject before the dictionary is
	/// cleared. The next main-pass target is reset as well.
	/// </summary>
	private void ClearWorldMapObjectData()
	{
		NextMainPassLevelMapID = -1;
		PVPWorldMapObjectDataList.Clear();
		PVEWorldMapObjectDataList.Clear();
		PVIWorldMapObjectDataList.Clear();

		
		int count = AllWorldMapObjectDictionary.Values.Count;
		for (int i = 0; i < count; i++)
		{
			WorldMapObject mapObject = AllWorldMapObjectDictionary.Values.ElementAt(i);
			WorldMapObject.RecycleWorldMapObject(mapObject);
		}
		
		AllWorldMapObjectDictionary.Clear();
	}

	/// <summary>
	/// Returns the live list, not a copy, or null when no PVE island has that radar level.
	/// </summary>
	public List<WorldMapObject> GetPVEWorldMapObjects(int radarLevel)
	{
		List<WorldMapObject> objectsInRadarLevel = null;
		if (PVEWorldMapObjectDataList.ContainsKey(radarLevel))
		{
			objectsInRadarLevel = PVEWorldMapObjectDataList[radarLevel];
		}
		return objectsInRadarLevel;
	}
	
	/// <summary>
	/// Returns the live list for that mode, or null when nothing is cached under it.
	/// </summary>
	public List<WorldMapObject> GetPVIWorldMapObjects(WorldMapObject.WorldTypePVIMode mode)
	{
		List<WorldMapObject> objectsInMode = null;
		int dataID = (int)mode;
		if (PVIWorldMapObjectDataList.ContainsKey(dataID))
		{
			objectsInMode = PVIWorldMapObjectDataList[dataID];
		}
		return objectsInMode;
	}
	#endregion

	#region occupied info

	private msg.WorldOccupiedTimer npcOccupiedTimer;
	private msg.WorldOccupiedTimer playerOccupiedTimer;
	private WorldOccupiedTimer npcOccupiedTimerResult;
	private WorldOccupiedTimer playerOccupiedTimerResult;

	/// <summary>
	/// The timers are stored before the platform check, so GetOccupiedTimer works even without a
	/// platform. Pending invasion-full notifications are cancelled, and a new one is scheduled for
	/// each timer whose seconds-to-max is positive.
	/// </summary>
	public void ProcessOccupiedInfo(msg.WorldOccupiedTimer npcOccupiedTimer, 
	                                msg.WorldOccupiedTimer playerOccupiedTimer)
	{
		this.npcOccupiedTimer = npcOccupiedTimer;
		this.playerOccupiedTimer = playerOccupiedTimer;

		WGPlatform platform = WGPlatform.Instance;
		if (null == platform)
		{
			return;
		}

		//Cancel First
		if (-1 != playerInvasionFullNotifyID)
		{
			platform.CancelNotification(playerInvasionFullNotifyID);
		}

		if (-1 != npcInvasionFullNotifyID)
		{
			platform.CancelNotification(npcInvasionFullNotifyID);
		}
		
		//countdown_sec_to_maxt_refresh - Send New
		int remainSec = (int)(null != npcOccupiedTimer ? npcOccupiedTimer.countdown_sec_to_maxt_refresh : 0);
		if (remainSec > 0)
		{
			String notifyText = L10NUtil.GetText("TID_NPC_INVASION_FULL");
			npcInvasionFullNotifyID = platform.SendNotification(notifyText, remainSec);
		}

		remainSec = (int)(null != playerOccupiedTimer ? playerOccupiedTimer.countdown_sec_to_maxt_refresh : 0);
		if (remainSec > 0)
		{
			String notifyText = L10NUtil.GetText("TID_PLAYER_INVASION_FULL");
			playerInvasionFullNotifyID = platform.SendNotification(notifyText, remainSec);
		}
	}

	private int playerInvasionFullNotifyID = -1;
	private int npcInvasionFullNotifyID = -1;

	/// <summary>
	/// Returns null unless both server timers are present. Absolute times are the last refresh time
	/// plus each countdown. For example, a last refresh at 1000 with 300 seconds to the next
	/// refresh gives nextTimeStamp 1300.
	/// </summary>
	public WorldOccupiedTimer GetOccupiedTimer(WorldOccupiedTimerType timerType)
	{
		if (null == npcOccupiedTimer || null == playerOccupiedTimer)
		{
			return null;
		}

		WorldOccupiedTimer result = null;
		msg.WorldOccupiedTimer timer = null;

		switch (timerType)
		{
			case WorldOccupiedTimerType.NPC:
				{
					timer = this.npcOccupiedTimer;
					result = this.npcOccupiedTimerResult;
					break;
				}
			case WorldOccupiedTimerType.PLAYER:
				{
					timer = playerOccupiedTimer;
					result = this.playerOccupiedTimerResult;
					break;
				}
			default:
				break;
		}

		if (null != timer)
		{
			uint curOccupiedCount = 0;
			uint occupiedMaxCount = 0;
			uint refreshIntervalInSec = 0;

			curOccupiedCount = (uint)timer.occupied_num;
			occupiedMaxCount = (uint)timer.max_occupied_num;
			refreshIntervalInSec = timer.refresh_interval;
			uint nextTimeStamp = timer.last_refresh_time + timer.countdown_sec_to_next_refresh;

			uint maxBuyTimeStamp = timer.last_refresh_time + timer.countdown_sec_to_maxt_refresh;
			int buyRefreshCount = timer.buy_refresh_count_today;
			// The bought count drops to 0 when the last purchase is more than a day before the
			// next daily reset. For example, a reset at 172800 and a purchase at 80000 differ by
			// 92800, which is more than 86400.
			uint lastBuyTimeStamp = timer.last_buy_refresh_count_time;
			// clear 
			if (lastBuyTimeStamp > 0 && (OnlineClient.Instance.GetServerDailyCountNextResetTime() - lastBuyTimeStamp) > DateTimeUtil.SECONDS_DAILY)//(now - last_buy_refresh_count_time > 24 * 60 * 60)
			{
				buyRefreshCount = 0;
			}

			if (null == result)
			{
				result = new WorldOccupiedTimer();
			}
			result.UpdateData(timer.paused, nextTimeStamp, lastBuyTimeStamp, maxBuyTimeStamp, curOccupiedCount, occupiedMaxCount, timerType, refreshIntervalInSec, buyRefreshCount);
		}

		return result;
	}
	
	/// <summary>
	/// Double-click guard indexed by the island type from GetOccupiedIslandType, which is 0, 2 or
	/// 6.
	/// </summary>
	private bool[] isBuyingRefreshList = new bool[22];

	/// <summary>
	/// Returns false while a purchase of that type is in flight. The flag stays set until
	/// BuyRefreshWorldFinish clears it.
	/// </summary>
	public bool BuyRefreshWorld(WorldOccupiedTimerType timerType)
	{
		int islandType = this.GetOccupiedIslandType(timerType);
		if (isBuyingRefreshList[islandType])
		{
			// adding lock for double click
			return false;
		}
		else
		{
			isBuyingRefreshList[islandType] = true;
		}
		
		OnlineClient.Instance.OnlineRequest_World_BuyRefreshWorld(islandType);
		return true;
	}

	/// <summary>
	/// Clears the in-flight flag when the index is in range, forces a server reload, and passes a
	/// positive new island id to the world-map GUI if it is loaded.
	/// </summary>
	public void BuyRefreshWorldFinish(int islandType, int newIslandId)
	{
		if (isBuyingRefreshList.Length > islandType)
		{
			isBuyingRefreshList[islandType] = false;
		}
		
		LoadWorldMapData(false);

		if (newIslandId > 0 && null != GUIManager.Instance.WorldMapSceneGUILoader)
		{
			GUIManager.Instance.WorldMapSceneGUILoader.OnBuyRefreshWorldMapFinish(newIslandId);
		}
	}
	
	/// <summary>
	/// Returns 0 when there is no timer or the refresh time has already passed. Otherwise the
	/// full-interval cost is scaled by the remaining share of the interval, then by the discount
	/// percentage, and rounded up.
	/// </summary>
	public int GetBuyRefreshWorldFinishCost(WorldOccupiedTimerType timerType)
	{
		int result = 0;
		WorldOccupiedTimer timer = GetOccupiedTimer(timerType);
		if (null == timer)
		{
			return result;
		}

		// The discount table is keyed by the ordinal of this purchase today. Missing entries mean
		// no discount (100).
		int nextCountToBuy = timer.BuyRefreshCount + 1;

		// get reduce ratio for this time
		int refreshCostRatio100 = LogicalData.GlobalDiamondBuyRefreshWorldMapData.ContainsKey(nextCountToBuy) ? LogicalData.GlobalDiamondBuyRefreshWorldMapData[nextCountToBuy] : 100;

		// check pass time ratio
		uint secondsToRefresh = 0;
		if (null != timer && timer.nextTimeStamp > OnlineClient.Instance.GetServerTime())
		{
			secondsToRefresh = timer.nextTimeStamp - OnlineClient.Instance.GetServerTime();
			if (secondsToRefresh > 0)
			{
				// Example: a full cost of 60 over an interval of 3600 seconds, with 900 seconds
				// left, gives 15. A ratio of 80 makes that 12, and the ceiling stays 12.
				double totalCostForOriRefreshTime = LogicalData.GetDiamondForResource((int)(timer.RefreshInterval), 128);
				double realCostForSecondsToRefresh = totalCostForOriRefreshTime * secondsToRefresh / timer.RefreshInterval;
				double costReduced = realCostForSecondsToRefresh * refreshCostRatio100 / 100d;

				result = (int)System.Math.Ceiling(costReduced);
				WICore.GeneralLog(string.Format("GetBuyRefreshWorldFinishCost, type:{0}, refresh count:{1}, seconds to buy:{2}, RefreshInterval:{3}, refreshCostRatio100:{4}, diamondCost:{5},{6}"
				                                , timerType, nextCountToBuy, secondsToRefresh, timer.RefreshInterval, refreshCostRatio100, costReduced, result));
			}
		}

		return result;
	}

	/// <summary>
	/// NPC maps to island type 2 and PLAYER to type 6. These are the same type numbers used for the
	/// fog islands. Any other value gives 0.
	/// </summary>
	protected int GetOccupiedIslandType(WorldOccupiedTimerType timerType)
	{
		int islandType = 0;
		switch (timerType)
		{
			case WorldOccupiedTimerType.NPC:
				islandType = 2;
				break;
			
			case WorldOccupiedTimerType.PLAYER:
				islandType = 6;
				break;

			default:
				break;
		}
		
		return islandType;
	}
	#endregion // occupied info

	#region 无限关卡数据
    /// <summary>
    /// Holds the server list by reference; it is replaced whole on each ProcessEndlessLevelInfo
    /// call.
    /// </summary>
    private List<msg.InfiniteBaseOccupiedTimer> endlessLevelTimerList;

    public void ProcessEndlessLevelInfo(List<msg.InfiniteBaseOccupiedTimer> list)
    {
        endlessLevelTimerList = list;
    }

    // 根据islandId返回数据
    public List<msg.InfiniteBaseOccupiedTimer> GetEndlessLevelInfo(int islandId)
    {
        // 默认返回空列表
        List<msg.InfiniteBaseOccupiedTimer> retList = new List<msg.InfiniteBaseOccupiedTimer>();
        // Returns a new list holding every entry for the island. It is empty when nothing matches
        // or no data has arrived.
        if (endlessLevelTimerList != null)
        {
            for (int i = 0; i < endlessLevelTimerList.Count; i++)
            {
                if (endlessLevelTimerList[i].island_id == islandId)
                {
                    retList.Add(endlessLevelTimerList[i]);
                }
            }
        }
        return retList;
    }
	#endregion
}



/// <summary>
/// Client-side snapshot of one occupied timer. The times are absolute server timestamps computed by
/// GetOccupiedTimer.
/// </summary>
public class WorldOccupiedTimer
{
	public bool paused;
	public  uint nextTimeStamp;
	public uint lastBuyTimeStamp;
	public uint maxBuyTimeStamp;
	public uint OccupiedCount;
	public uint OccupiedMaxCount;
	public uint RefreshInterval;
	public int BuyRefreshCount;
	public WorldOccupiedTimerType OccupiedBuildingType;

	public WorldOccupiedTimer()
	{
	}
	
	/// <summary>
	/// Overwrites every field at once. Note that the building type comes before refreshInterval in
	/// the argument order.
	/// </summary>
	public void UpdateData(bool paused, uint nextTimeStamp, uint lastBuyTimeStamp, uint maxBuyTimeStamp, uint occupiedCount, uint occupiedMaxCount, WorldOccupiedTimerType buildingType, uint refreshInterval, int buyRefreshCount)
	{
		this.paused = paused;
		this.nextTimeStamp = nextTimeStamp;
		this.lastBuyTimeStamp = lastBuyTimeStamp;
		this.maxBuyTimeStamp = maxBuyTimeStamp;
		this.OccupiedCount = occupiedCount;
		this.OccupiedMaxCount = occupiedMaxCount;
		this.OccupiedBuildingType = buildingType;
		this.RefreshInterval = refreshInterval;
		this.BuyRefreshCount = buyRefreshCount;
	}
}
