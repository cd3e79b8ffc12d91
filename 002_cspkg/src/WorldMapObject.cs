/*
 * Models one island on the world map, plus the PVE elite attack counters attached to it. Objects
 * are normally taken from and returned to CommonObjectPool through AllocWorldMapObject and
 * RecycleWorldMapObject, and SetData copies one object's fields onto another. Once id and dataID
 * are set, MatchCSVData fills in location, level files, drops, names and level from LogicalData's
 * region and NPC tables. The Is... predicates then classify the island by dataID, state,
 * worldType, pviMode and winCount for display, attack and rematch decisions. GetFormatName picks
 * the display label from the same fields.
 */
using UnityEngine;

/// <summary>
/// Holds the elite attack counters for one island. The two timestamps can only be set through the
/// constructor, while the attack count and the reset count are writable.
/// </summary>
public class PVEEliteAttrib
{
	private int remainAttackTimes;
	private int resetTimesToday;
	private uint lastResetTime;
	private uint lastBuyTime;

	public PVEEliteAttrib (int inRemainAttackTimes, int inResetTimesToday, uint inLastResetTime, uint inLastBuyTime)
	{
		remainAttackTimes = inRemainAttackTimes;
		resetTimesToday = inResetTimesToday;
		lastResetTime = inLastResetTime;
		lastBuyTime = inLastBuyTime;
	}
	
	public int RemainAttackTimes {
		get {
			return remainAttackTimes;
		}
		set {
			remainAttackTimes = value;
		}
	}
	
	public int ResetTimesToday {
		get {
			return resetTimesToday;
		}
		set {
			resetTimesToday = value;
		}
	}
	
	public uint LastResetTime {
		get {
			return lastResetTime;
		}
	}
	
	public uint LastBuyTime {
		get {
			return lastBuyTime;
		}
	}
}

public class WorldMapObject
{
    /// <summary>
    /// Which kind of world the island belongs to. None stays the field value until data sets it.
    /// </summary>
    public enum WorldType
    {
        PVP = 0,
        PVE = 1,
        PVI = 2,

        None = 3
    }

	/// <summary>
	/// Sub-mode that is only read together with WorldType.PVI, as in IsPVINpcOccupied and
	/// IsHideWhenFree.
	/// </summary>
	public enum WorldTypePVIMode
    { 
        NpcOccupied = 1,
        Endless = 2,

        None = 3
	}

    /// <summary>
    /// Values of dataID, the island type; the predicates below compare dataID against these.
    /// </summary>
    public const int TYPE_HOME = 1;
    public const int TYPE_NPC_BASE = 2;
    public const int TYPE_ELITE_BASE = 3;
    public const int TYPE_NPC_OUTPOST = 4;
    public const int TYPE_NPC_EMPTY_BASE = 5;
    public const int TYPE_PLAYER_BASE = 6;
    public const int TYPE_PLAYER_OUTPOST = 7;
    public const int TYPE_NPC_INFINITE_BASE = 8; //endless npc island
    public const int TYPE_NPC_DEFENSE_BASE = 9; //defend island
    public const int TYPE_NPC_REG_BASE = 10;
    public const int TYPE_ATTACKPLAYER = 22; //use when attack player from home command
    /// <summary>
    /// Values of state, where a new object starts as STATE_OCCUPY. OUTPOST_TYPE_* are values of
    /// outpostType and choose the resource wording in MatchCSVData.
    /// </summary>
    public const int STATE_ISLAND_FREE = 1;
    public const int STATE_OCCUPY = 2;
    public const int OUTPOST_TYPE_WOOD = 1;
    public const int OUTPOST_TYPE_IRON = 2;
    public const int OUTPOST_TYPE_OIL = 3;
    /// <summary>
    /// Exclusive upper bound for ordinary island ids in IsIslandIdCorrect.
    /// </summary>
    public const int ISLANDID_MAX = 3999;
    public const int allowSweepStarRating = 3;// the minimum star rating of allowing sweeping.

    public int id;
    public int state = STATE_OCCUPY;
    public int mapID;
    public int dataID;
    public HundredfoldIntPosition location;
    public int outpostType;
    public int level;
    public WorldType worldType = WorldType.None;
    public WorldTypePVIMode pviMode = WorldTypePVIMode.None;
    public string name;
    public string regionName;
    public string npcName;
    public int npcID;
    public int foreId;
    public int radarLevel;
    public byte[] playerOpenID;
    public string playerName;
    public string playerPortraitUrl;
    public bool hasBeenExplored;
    public string BaseLevelFile;
    public string SoldierFile;
    public string LevelFile;
    public string LevelJson;
    /// <summary>
    /// Starts at -1. With that value IsMainPassLevel, which needs exactly 0, is false, and so are
    /// the winCount &gt; 0 tests until a real count is assigned.
    /// </summary>
    public int winCount = -1;
    public LogicalMap TargetMapData;
    public uint updateTimestamp;
    public int endlessLevelID;
    public int endlessLevelStep;
    public int endlessLevelMaxStep;
    public int endlessLevelStartTime;
    public int endlessLevelEndTime;
    public LogicalIslandReward reward;
	public int dropCurrencyMin;
	public int dropCurrencyMax;
	public int physicalCost;
	public int starRating = -1;
	public PVEEliteAttrib pveEliteAttrib;
	/// <summary>
	/// Created once per object, then cleared and refilled by MatchCSVData rather than replaced.
	/// </summary>
	public System.Collections.Generic.List<DropItemsData> dropItemsDataList = new System.Collections.Generic.List<DropItemsData>();
    public ERegionWeather[] weathers;
    public bool isUpdateRecently;
	/// <summary>
	/// Read once when the class is first used. The second argument is the value used when the
	/// config lacks the key, and CanRematch compares elapsed seconds against these.
	/// </summary>
	public static int REMATCH_TIMESPAN_PLAYEROUTPOST = WIConfig.GetConfig().GetPropertyInt("rematch_intervalseconds_playeroutpost", 259200);
	public static int REMATCH_TIMESPAN_PLAYERBASE = WIConfig.GetConfig().GetPropertyInt("rematch_intervalseconds_playerbase", 79200);

    public bool IsOutPost()
    {
        return dataID == TYPE_NPC_OUTPOST || dataID == TYPE_PLAYER_OUTPOST;
    }

    /// <summary>
    /// An outpost counts as the player's own when it is in the free state.
    /// </summary>
    public bool IsMyOutPost()
    {
        return IsOutPost() && IsIslandFree();
    }

    public bool IsHomeBase()
    {
        return dataID == TYPE_HOME;
    }

    public bool IsPlayerBase()
    {
        return dataID == TYPE_PLAYER_BASE;
    }

    public bool IsPlayerOutpost()
    {
        return dataID == TYPE_PLAYER_OUTPOST;
    }

    public bool IsIslandFree()
    {
        return state == STATE_ISLAND_FREE;
    }

    /// <summary>
    /// True only for a PVE main pass island with winCount exactly 0, so the -1 default does not
    /// qualify.
    /// </summary>
    public bool IsMainPassLevel()
    {
        return winCount == 0 && IsMainPassLevelIsland();
    }

    /// <summary>
    /// foreId must be 0, so a region entry with a fore id set is excluded even when its dataID and
    /// PVE world match.
    /// </summary>
    public bool IsMainPassLevelIsland()
    {
        return IsMainPassLevelDataID(dataID) && foreId == 0 && IsWorldTypePVE();
    }

    public bool IsMainPassLevelFree()
    {
        return winCount > 0 || IsIslandFree();
    }

    public bool IsNPCOccupied()
    {
        return winCount > 0 && dataID == TYPE_NPC_BASE && !IsIslandFree();
    }

    public bool IsEliteNPCbase()
    {
        return IsEliteBaseDataID(dataID);
    }

    public bool IsDefenceBase()
    {
        return dataID == TYPE_NPC_DEFENSE_BASE;
    }

    public bool IsEndlessLevelBase()
    {
        return dataID == TYPE_NPC_INFINITE_BASE;
    }

    /// <summary>
    /// Compares the endless window against the server clock from OnlineClient, with both ends
    /// inclusive. For example, with start 100 and end 200 the level is enabled at 100 and at 200
    /// but not at 201. Islands that are not endless bases always return false.
    /// </summary>
    public bool IsEndlessLevelEnable()
    {
        bool ret = false;
        if (IsEndlessLevelBase())
        {
            uint curTime = OnlineClient.Instance.GetServerTime();
            if (endlessLevelStartTime <= curTime && endlessLevelEndTime >= curTime)
            {
                ret = true;
            }
        }
        return ret;
    }

    public bool IsNextMainPassLevel()
    {
        return LogicalWorld.Instance.TheWorldMap.NextMainPassLevelMapID == mapID;
    }

    /// <summary>
    /// Empty and reg NPC bases hide when free, and so does any PVI island in NpcOccupied mode
    /// whatever its dataID.
    /// </summary>
    public bool IsHideWhenFree()
    {
        int typeState = dataID;
        bool ret = typeState == TYPE_NPC_EMPTY_BASE || typeState == TYPE_NPC_REG_BASE;
        if (IsWorldTypePVI() && pviMode == WorldTypePVIMode.NpcOccupied)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Main pass types are the NPC base, the empty NPC base and the defence base; elite bases are
    /// classified separately.
    /// </summary>
    public static bool IsMainPassLevelDataID(int dataID)
    {
        return dataID == TYPE_NPC_BASE || dataID == TYPE_NPC_EMPTY_BASE || dataID == TYPE_NPC_DEFENSE_BASE;
    }

    public static bool IsEliteBaseDataID(int dataID)
    {
        return dataID == TYPE_ELITE_BASE;
    }

    /// <summary>
    /// Any island that is not in the free state is attackable, whatever its type.
    /// </summary>
    public bool IsAttackable()
    {
        bool attackable = true;
        if (IsIslandFree())
        {
            attackable = false;
        }

        return attackable;
    }

    /// <summary>
    /// True for exactly the seven dataID values listed. TYPE_HOME, TYPE_NPC_EMPTY_BASE,
    /// TYPE_NPC_INFINITE_BASE and TYPE_NPC_REG_BASE fall through to false.
    /// </summary>
    public bool IsUseNetworkData()
    {
        bool isUset = false;
        switch (dataID)
        {
            case TYPE_NPC_BASE:
            case TYPE_ELITE_BASE:
            case TYPE_PLAYER_BASE:
            case TYPE_PLAYER_OUTPOST:
            case TYPE_NPC_OUTPOST:
            case TYPE_ATTACKPLAYER:
            case TYPE_NPC_DEFENSE_BASE:
                isUset = true;
                break;
        }

        return isUset;
    }

    /// <summary>
    /// Compares against WorldMapStore's static map id, which holds 0 until
    /// WorldMapStore.ReadWorldMapStore has run and 5001 afterwards.
    /// </summary>
    public bool IsDisplayOnWorldMap()
    {
        bool visible = true;
        if (mapID == WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE)
        {
             visible = false;
        }

        return visible;
    }

    public bool IsWorldTypePVP()
    {
        return worldType == WorldType.PVP;
    }

    public bool IsWorldTypePVE()
    {
        return worldType == WorldType.PVE;
    }

    public bool IsWorldTypePVI()
    {
        return worldType == WorldType.PVI;
    }

	public bool IsPVINpcOccupied()
	{
        return IsWorldTypePVI() && pviMode == WorldTypePVIMode.NpcOccupied;
	}

    /// <summary>
    /// Covers six NPC side types; TYPE_NPC_OUTPOST is not among them.
    /// </summary>
    public static bool IsBaseTypeNPC(int dataID)
    {
        return dataID == TYPE_NPC_BASE || dataID == TYPE_NPC_EMPTY_BASE || dataID == TYPE_ELITE_BASE || dataID == TYPE_NPC_INFINITE_BASE || dataID == TYPE_NPC_REG_BASE || dataID == TYPE_NPC_DEFENSE_BASE;
    }

    public static bool IsBaseTypePlayer(int dataID)
    {
        return dataID == TYPE_PLAYER_BASE;
    }

	/// <summary>
	/// Only player bases and player outposts can rematch, and neither while free. A base needs
	/// hasBeenExplored and a DateTimeUtil span for updateTimestamp above
	/// REMATCH_TIMESPAN_PLAYERBASE, while an outpost only needs a span above
	/// REMATCH_TIMESPAN_PLAYEROUTPOST. Example with the defaults and a span of 80000: an explored,
	/// occupied player base can rematch (80000 &gt; 79200), but an outpost cannot (80000 &lt;=
	/// 259200).
	/// </summary>
	public bool CanRematch()
	{
        bool ret = false;
        if(IsPlayerBase() || IsPlayerOutpost())
        {
    		long timeSpanSeconds = DateTimeUtil.GetTimeSpanSeconds(updateTimestamp);
    		ret = IsPlayerBase() && hasBeenExplored && timeSpanSeconds > REMATCH_TIMESPAN_PLAYERBASE;
            if (!ret)
            {
                ret = IsPlayerOutpost() && timeSpanSeconds > REMATCH_TIMESPAN_PLAYEROUTPOST;
            }
    
            ret = ret && !IsIslandFree();
        }
		return ret;
	}

    /// <summary>
    /// Copies fields from another object. Reference values such as playerOpenID, weathers, reward,
    /// pveEliteAttrib and TargetMapData end up shared, not cloned. SoldierFile, dropCurrencyMin,
    /// dropCurrencyMax, physicalCost and dropItemsDataList are not assigned here and keep this
    /// object's own values.
    /// </summary>
    public void SetData(WorldMapObject iterObject)
    {
        id = iterObject.id;
        dataID = iterObject.dataID;
        state = iterObject.state;
        worldType = iterObject.worldType;
        pviMode = iterObject.pviMode;
        location = iterObject.location;
        level = iterObject.level;
        mapID = iterObject.mapID;
        name = iterObject.name;
        regionName = iterObject.regionName;
        npcName = iterObject.npcName;
        npcID = iterObject.npcID;
        foreId= iterObject.foreId;
        radarLevel = iterObject.radarLevel;
        playerOpenID = iterObject.playerOpenID;
        playerName = iterObject.playerName;
        playerPortraitUrl = iterObject.playerPortraitUrl;
        outpostType = iterObject.outpostType;
        BaseLevelFile = iterObject.BaseLevelFile;
        LevelFile = iterObject.LevelFile;
        LevelJson = iterObject.LevelJson;
        TargetMapData = iterObject.TargetMapData;
        winCount = iterObject.winCount;
        updateTimestamp = iterObject.updateTimestamp;
        endlessLevelID = iterObject.endlessLevelID;
        endlessLevelStep = iterObject.endlessLevelStep;
        endlessLevelMaxStep = iterObject.endlessLevelMaxStep;
        endlessLevelStartTime = iterObject.endlessLevelStartTime;
        endlessLevelEndTime = iterObject.endlessLevelEndTime;
        reward = iterObject.reward;
        hasBeenExplored = iterObject.hasBeenExplored;
        starRating = iterObject.starRating;
		pveEliteAttrib = iterObject.pveEliteAttrib;
        weathers = iterObject.weathers;
        isUpdateRecently = iterObject.isUpdateRecently;
    }

    public static WorldMapObject AllocWorldMapObject()
    {
        return CommonObjectPool.SpawnObject<WorldMapObject>();
    }

    /// <summary>
    /// A single default-constructed object, created on first use, whose field values are stamped
    /// onto every recycled object.
    /// </summary>
    private static WorldMapObject resetedObject = null;
    /// <summary>
    /// Resets a pooled object by copying the defaults from resetedObject before handing it back to
    /// the pool: state STATE_OCCUPY, winCount -1, starRating -1 and worldType None. A null argument
    /// is ignored, and fields that SetData does not assign are left as they were.
    /// </summary>
    public static void RecycleWorldMapObject(WorldMapObject recycleObject)
    {
        if (recycleObject == null)
        {
            return;
        }
       
        if (resetedObject == null)
        {
            resetedObject = new WorldMapObject();
        }

        recycleObject.SetData(resetedObject);        
        CommonObjectPool.RecycleObject(recycleObject);
    }

    /// <summary>
    /// Needs id and dataID set first. The steps run in a fixed order: region data, then NPC data,
    /// then outpost naming, then the home level. If RegionDatabase has no entry for id, the method
    /// logs a warning (except for special map ids) and returns with nothing changed.
    /// </summary>
    public void MatchCSVData()
    {
        string level_file = null;
        if (LogicalData.RegionDatabase != null && LogicalData.RegionDatabase.ContainsKey(id))
        {
            var level_data = LogicalData.RegionDatabase[id];
            // The region's Y is passed as the first constructor argument and X as the second.
            location = new HundredfoldIntPosition(level_data.Y, level_data.X, 0);
            // Keeps the raw level file name, extension included, as the key for
            // NPCDatabaseLevelFile below, while LevelFile drops ".json".
            level_file = level_data.LevelFile;
            BaseLevelFile = level_data.RequiredBaseLevelFile;
            LevelFile = StringUtil.ReplaceString(level_data.LevelFile, ".json", string.Empty);
            outpostType = level_data.OutPostType;
            foreId = level_data.ForeId;
            radarLevel = level_data.RadarLevel;

			dropCurrencyMin = level_data.dropCurrencyMin;
			dropCurrencyMax = level_data.dropCurrencyMax;
			physicalCost = level_data.physicalCost;
            weathers = level_data.Weathers;

			// Cleared on each call so that repeated calls do not accumulate entries. Entries with
			// a null dropName are skipped.
			dropItemsDataList.Clear();

			if (level_data.dropItemsDataList != null && level_data.dropItemsDataList.Length>0)
			{
				for (int i=0;i<level_data.dropItemsDataList.Length;i++)
				{
					if (level_data.dropItemsDataList[i].dropName !=null)
					{
						dropItemsDataList.Add(level_data.dropItemsDataList[i]);
					}
				}
			}
			else
			{
				WICore.GeneralLog("In MatchCSVData,region.dropItemsDataList is null OR dropItemsDataList.Length is 0");
			}

            if (!string.IsNullOrEmpty(level_data.TID))
            {
                regionName = L10NUtil.GetText(level_data.TID);
            }

            // A mismatch between the local type and the server type is only logged, and dataID
            // keeps the server value.
            if (level_data.IslandType != dataID)
            {
                WICore.GeneralWarning(string.Format("mapdev: the island type from server is not match with local file, local type:{1}, server data: {0}", level_data.IslandType, this));
            }
           
        }
        else
        {
            if (!WorldMapSpecialMapID.IsSpecialMapID(id))
            {
                WICore.GeneralWarning(string.Format("mapdev: no island id values {0} found in local file, server data:{1}", id, this));
            }

            return;
        }

        // Set before the NPC step, which only writes name when it is empty, so the home base keeps
        // this wording.
        if (dataID == TYPE_HOME)
        {
            name = WILocalizationResources.Wording.GetText("TID_YOU");
        }

        // A positive npcID selects the NPC by id. Otherwise the NPC is looked up by the region's
        // level file, and npcID is taken from that entry. Either way the NPC's files overwrite
        // those copied from the region, and outposts keep their level.
        if (npcID > 0)
        {
            if (LogicalData.NPCDatabase != null && LogicalData.NPCDatabase.ContainsKey(npcID))
            {
                var npc_data = LogicalData.NPCDatabase[npcID];
                if (!IsOutPost())
                {
                    level = npc_data.level;
                }

                if (string.IsNullOrEmpty(name))
                {
                    name = WILocalizationResources.Wording.GetText(npc_data.TID);
                }

                BaseLevelFile = npc_data.RequiredBaseLevelFile;
                SoldierFile = npc_data.SoldierFile;
                LevelFile = StringUtil.ReplaceString(npc_data.LevelFile, ".json", string.Empty);
                npcName = WILocalizationResources.Wording.GetText(npc_data.TID);
            }
        }
        else if (!string.IsNullOrEmpty(level_file) && LogicalData.NPCDatabaseLevelFile != null && LogicalData.NPCDatabaseLevelFile.ContainsKey(level_file))
        {
            var npc_data = LogicalData.NPCDatabaseLevelFile[level_file];
            if (!IsOutPost())
            {
                level = npc_data.level;
            }

            if (string.IsNullOrEmpty(name))
            {
                name = WILocalizationResources.Wording.GetText(npc_data.TID);
            }

            BaseLevelFile = npc_data.RequiredBaseLevelFile;
            LevelFile = StringUtil.ReplaceString(npc_data.LevelFile, ".json", string.Empty);
            npcID = npc_data.Id;
            npcName = WILocalizationResources.Wording.GetText(npc_data.TID);
        }

        // Outpost names depend on state and outpostType, and unknown types fall back to the wood
        // wording. A free outpost gets the "your" wording, an occupied NPC outpost gets the
        // resource base wording, and an occupied player outpost gets "<name>" replaced by
        // playerName. Any other state leaves name unchanged; otherwise this overrides names set
        // earlier.
        if (IsOutPost())
        {
            string outpostName = null;
            string textId = null;
            switch (state)
            {
                case STATE_ISLAND_FREE:
                    textId = null;
                    switch (outpostType)
                    {
                        case OUTPOST_TYPE_WOOD:
                            textId = "TID_YOUR_WOOD_OUTPOST";
                            break;
                        case OUTPOST_TYPE_IRON:
                            textId = "TID_YOUR_STONE_OUTPOST";
                            break;
                        case OUTPOST_TYPE_OIL:
                            textId = "TID_YOUR_METAL_OUTPOST";
                            break;
                        default:
                            textId = "TID_YOUR_WOOD_OUTPOST";
                            break;
                    }
                    outpostName = L10NUtil.GetText(textId);
                    break;
                case STATE_OCCUPY:
                    if (!IsPlayerOutpost())
                    {
                        switch (outpostType)
                        {
                            case OUTPOST_TYPE_WOOD:
                                textId = "TID_RESOURCE_BASE_WOOD";
                                break;
                            case OUTPOST_TYPE_IRON:
                                textId = "TID_RESOURCE_BASE_STONE";
                                break;
                            case OUTPOST_TYPE_OIL:
                                textId = "TID_RESOURCE_BASE_METAL";
                                break;
                            default:
                                textId = "TID_RESOURCE_BASE_WOOD";
                                break;
                        }
                        outpostName = L10NUtil.GetText(textId);
                    }
                    else
                    {
                        textId = null;
                        switch (outpostType)
                        {
                            case OUTPOST_TYPE_WOOD:
                                textId = "TID_PLAYERS_WOOD_OUTPOST";
                                break;
                            case OUTPOST_TYPE_IRON:
                                textId = "TID_PLAYERS_STONE_OUTPOST";
                                break;
                            case OUTPOST_TYPE_OIL:
                                textId = "TID_PLAYERS_METAL_OUTPOST";
                                break;
                            default:
                                textId = "TID_PLAYERS_WOOD_OUTPOST";
                                break;
                        }
                        outpostName = StringUtil.ReplaceString(L10NUtil.GetText(textId), "<name>", playerName);
                    }

                    break;
            }

            if (!string.IsNullOrEmpty(outpostName))
            {
                name = outpostName;
            }
        }

        // The home level always comes from the player level, replacing any NPC level set above.
        if (IsHomeBase())
        {
            level = DataManager.Instance.GetPlayerLevel();
        }
    }

    /// <summary>
    /// Later checks override earlier ones. Home bases and outposts start from name, but a PVE
    /// island always shows regionName, and a PVI island shows the endless step text or npcName. An
    /// occupied player base finally becomes the occupier text followed by regionName. For example,
    /// a PVE outpost shows regionName, not its outpost name.
    /// </summary>
    public string GetFormatName()
    {
        string ret = regionName;

        bool occupied = !IsIslandFree();
        if (IsHomeBase())
        {
            ret = name;
        }

        if (IsOutPost())
        {
            ret = name;
        }

        if (IsWorldTypePVE())
        {
            ret = regionName;
        }
        else if (IsWorldTypePVI())
        {
			if (IsEndlessLevelBase())
			{
                ret = L10NUtil.GetEndlessLevelLevel(endlessLevelStep);
			}
			else
			{
			    ret = npcName;
			}
        }
        
        if (occupied && IsPlayerBase())
        {            
            string occupierInfo = L10NUtil.GetOccupiedInfo(playerName);
            ret = string.Format("{0}{1}", occupierInfo, regionName);
        }
        
        return ret;
    }

    public bool IsIslandIdCorrect()
    {               
        return IsIslandIdCorrect(id);
    }

    /// <summary>
    /// Accepts 1 to 3998 plus the two special ids 4000 and 5001; any other id is logged and
    /// rejected. For example, 0 and 3999 both fail, while 4000 passes.
    /// </summary>
    public static bool IsIslandIdCorrect(int islandId)
    {
        bool correct = islandId > 0 && islandId < ISLANDID_MAX;
        if (!correct)
        {
            correct = islandId == WorldMapSpecialMapID.MAPID_DEFENDING || islandId == WorldMapSpecialMapID.MAPID_FRIENDBATTLE_ENEMYBASE;
        }

        if (!correct)
        {
            WICore.GeneralWarning(string.Format("mapdev: the island id incorrect, id: {0}, correct id range:(0, {1}), special ids: [{2}, {3}]", islandId, ISLANDID_MAX, WorldMapSpecialMapID.MAPID_DEFENDING, WorldMapSpecialMapID.MAPID_FRIENDBATTLE_ENEMYBASE));
        }

        return correct;
    }

    public override string ToString()
    {
        // Used in MatchCSVData warnings. name, regionName and npcName are packed together into the
        // first field.
        string desc = string.Format("id:{11}, name:{0}, type:{1}, state:{2}, npc id:{3}, id:{4}, outposttype:{5}, level:{8}, winCount:{9}, updatetime:{10}, BaseLevelFile:{6}, LevelFile:{7}",string.Format("{0},R{1},N{2}",name, regionName, npcName), dataID, state, npcID, id, outpostType, BaseLevelFile, LevelFile, level, winCount, updateTimestamp, id);
        return desc;
    }
}
