/*
 * Turns server battle-log messages into BattleLogData records kept in one static list, newest
 * first, and counts unread logs and unread home-attack logs. UpdateBattleData replaces the list
 * when a non-empty batch arrives. For each message it maps the island type to a log category and
 * looks up troop levels from the attacker's hero and research lists. It then sorts by time and
 * raises EventNewBattleLog when there are unread logs and a subscriber. The reward methods find a
 * record by LogIndex and set its reward flag, and UpdateBattleLogItemUI also raises the event
 * again with the current unread count. AddTestData fills the list with fixed local samples timed
 * relative to server time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One battle record for the log list. UpdateBattleData builds it with the parameterless
/// constructor and sets fields one by one, while AddTestData uses the typed constructor.
/// </summary>
public class BattleLogData:IListBetterData
{
    public int islandID;
	public EBattleLogType logType;
 	public EBattleResult battleResult;
 	public uint battleServerTime;
 	/// <summary>
 	/// Defaults to Diamond for a record built without arguments; UpdateBattleData always overwrites
 	/// it from the message.
 	/// </summary>
 	public EResourceType resourceType = EResourceType.Diamond;
 	public List<BattleResource> resourceLost = new List<BattleResource>();
    public string attackerNickName;
    public int attackerLevel;
    public int attackerVictoryPoint;
    public string attackerPortaitUrl;
	public List<BattleTroop> troopsDeployed = new List<BattleTroop>();
	public List<BattleTroop> troopsDestroyed = new List<BattleTroop>();
	public int victoryPointsLost;
    public string ReplayUrl;
    public int ReplayVer;

    /// <summary>
    /// True when the server read flag is 0. The typed constructor defaults it to true.
    /// </summary>
    public bool newLog;

	/// <summary>
	/// Server index of this log, matched by UpdateBattleLogItemUI and UpdateBattleLogItemData to
	/// find the record to mark.
	/// </summary>
	public int LogIndex;
	/// <summary>
	/// Raw open-id bytes, left null when the message carries no attacker info.
	/// </summary>
	public byte[] AttackerOpenId;
	public bool HasRevenged;		
	public bool hasGotRewards;
	public int rewardDiamondCount;

    public BattleLogData()
    {

    }

    /// <summary>
    /// Sets only the listed fields; islandID, attacker fields and LogIndex stay at defaults, and
    /// the troop and resource lists stay empty.
    /// </summary>
    public BattleLogData(EBattleLogType type, EBattleResult result, EResourceType resType,
        uint endTime, string replayUrl, int replayVer, bool newLog = true)
    {
        this.logType = type;
        this.battleResult = result;
        this.resourceType = resType;
        this.battleServerTime = endTime;
        this.ReplayUrl = replayUrl;
        this.ReplayVer = replayVer;
        this.newLog = newLog;
    }
}


public sealed class BattleLog
{
    /// <summary>
    /// Codes compared against battle_target.island_type in UpdateBattleData; any other code, such
    /// as 3, goes to the warning branch.
    /// </summary>
    private const int IslandTypeHome = 1;
    private const int IslandTypeNPCBase = 2;
    private const int IslandTypePlayerBase = 6;
    private const int IslandTypeOutpost = 7;
    private const int IslandTypeEndlessLevel = 8;

    /// <summary>
    /// Shared static state read by all methods here; every writer re-sorts it newest first.
    /// </summary>
    public static List<BattleLogData> logList = new List<BattleLogData>();
    /// <summary>
    /// Recomputed only when a non-empty batch replaces the list.
    /// </summary>
    public static int newLogCount = 0;
    public static int newHomeAttackedLogCount = 0;
    /// <summary>
    /// Listeners receive the unread log count.
    /// </summary>
    public delegate void NewBattleLogDelegate(int newLogCount);

    public static event NewBattleLogDelegate EventNewBattleLog;

    public static void UpdateBattleData(List<msg.CSBattleLog> battleLogs)
    {
        // A null batch returns before sorting, so no event is raised.
        if(battleLogs == null)
        {
            return;
        }

        // For an empty batch the list and counts are kept. The method still re-sorts and can raise
        // the event with the previous newLogCount.
        if (battleLogs.Count > 0)
        {
            logList.Clear();
            newLogCount = 0;
            newHomeAttackedLogCount = 0;
        }

        foreach (msg.CSBattleLog log in battleLogs)
        {


            msg.BattleLog realLog = log.log_content;
            BattleLogData tempLogData = new BattleLogData();

            // read_flag 0 means unread; any other value counts as read.
            tempLogData.newLog = log.read_flag == 0 ? true : false;
            if (tempLogData.newLog)
            {
                newLogCount++;
            }

            // log_content and battle_target are read without null checks, so every message must
            // carry them.
            tempLogData.islandID = realLog.battle_target.island_id;
            tempLogData.resourceType = (EResourceType)realLog.resource_base_type;
            tempLogData.battleServerTime = realLog.start_time;

            // The result comes from the defender outcome field, cast directly to EBattleResult.
            tempLogData.battleResult = (EBattleResult)realLog.defend_result;

            if (realLog.attacker_info != null)
            {
                tempLogData.attackerNickName = realLog.attacker_info.nickname;
                tempLogData.attackerVictoryPoint = realLog.attacker_info.victory_point;
                tempLogData.attackerPortaitUrl = realLog.attacker_info.portait_url;
                // The level is derived from experience, not sent as a field.
                tempLogData.attackerLevel = OperationUtil.GetPlayerLevelByExperience(realLog.attacker_info.exp);
            }

            // Maps island type codes to log categories; unknown codes are logged and treated as
            // NPC base.
            if (realLog.battle_target.island_type == IslandTypeHome)
            {
                tempLogData.logType = EBattleLogType.BattleLog_Home;
            }

            else if (realLog.battle_target.island_type == IslandTypeOutpost)
            {
                tempLogData.logType = EBattleLogType.BattleLog_Outpost;
            }

            else if (realLog.battle_target.island_type == IslandTypeEndlessLevel)
            {
                tempLogData.logType = EBattleLogType.BattleLog_EndlessLevel;
            }
            else if (realLog.battle_target.island_type == IslandTypeNPCBase)
            {
                tempLogData.logType = EBattleLogType.BattleLog_NPCBase;
            }
            else if (realLog.battle_target.island_type
                      == IslandTypePlayerBase)
            {
                tempLogData.logType = EBattleLogType.BattleLog_PlayerBase;
            }
            else
            {
                WICore.InternalWarning("BattleLog::UpdateBattleData, unhandled island type " +
                                        realLog.battle_target.island_type);
                tempLogData.logType = EBattleLogType.BattleLog_NPCBase;
            }

            // Only unread home logs are counted here, so newHomeAttackedLogCount never exceeds
            // newLogCount.
            if (tempLogData.newLog && tempLogData.logType == EBattleLogType.BattleLog_Home)
            {
                newHomeAttackedLogCount++;
            }

            // Lost resources are recorded only for a lost battle; for any other result
            // resourceLost stays empty. res_num is cast to int.
            if (tempLogData.battleResult == EBattleResult.BattleResult_Lost && realLog.defender_lost_resources != null)
            {
                foreach (msg.Resource res in realLog.defender_lost_resources)
                {
                    BattleResource tempResource = new BattleResource();
                    tempResource.type = res.res_type;
                    tempResource.count = (int)res.res_num;
                    tempLogData.resourceLost.Add(tempResource);
                }
            }
            tempLogData.victoryPointsLost = realLog.defender_lost_victory_points;

            // Deployed troops are copied only when the research list exists, even for hero troops.
            // Hero troops also iterate attacker_heros without a null check.
            if (realLog.attacker_deployed_troops != null && realLog.attacker_reseaches != null)
            {
                foreach (msg.Troop troop in realLog.attacker_deployed_troops)
                {
                    BattleTroop tempTroop = new BattleTroop();

                    // Heroes are matched in attacker_heros by data id, others in the research
                    // list, and the first match gives the level. With no match, data and level
                    // stay 0 but count is still set.
                    if (troop.is_hero == true)
                    {
                        foreach (msg.Hero hero in realLog.attacker_heros)
                        {
                            if (hero.data == troop.data)
                            {
                                tempTroop.data = hero.data;
                                tempTroop.level = hero.lvl;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (msg.Research research in realLog.attacker_reseaches)
                        {
                            if (research.data == troop.data)
                            {
                                tempTroop.data = research.data;
                                tempTroop.level = research.lvl;
                                break;
                            }
                        }
                    }

                    tempTroop.count = troop.num;
                    tempLogData.troopsDeployed.Add(tempTroop);
                }
            }

            // Destroyed troops use the same lookup as deployed troops.
            if (realLog.attacker_destroyed_troops != null && realLog.attacker_reseaches != null)
            {
                foreach (msg.Troop troop in realLog.attacker_destroyed_troops)
                {
                    BattleTroop tempTroop = new BattleTroop();

                    if (troop.is_hero == true)
                    {
                        foreach (msg.Hero hero in realLog.attacker_heros)
                        {
                            if (hero.data == troop.data)
                            {
                                tempTroop.data = hero.data;
                                tempTroop.level = hero.lvl;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (msg.Research research in realLog.attacker_reseaches)
                        {
                            if (research.data == troop.data)
                            {
                                tempTroop.data = research.data;
                                tempTroop.level = research.lvl;
                                break;
                            }
                        }
                    }

                    tempTroop.count = troop.num;
                    tempLogData.troopsDestroyed.Add(tempTroop);
                }
            }

            tempLogData.ReplayUrl = log.log_content.battle_replay_url;
            tempLogData.ReplayVer = log.log_content.battle_replay_version;


            tempLogData.LogIndex = log.index;
            tempLogData.AttackerOpenId = log.log_content.attacker_info != null ? log.log_content.attacker_info.player_openid : null;

			tempLogData.HasRevenged = log.log_content.has_revenged;
			tempLogData.hasGotRewards = log.log_content.has_awarded;
			tempLogData.rewardDiamondCount = log.log_content.diamond_award_count;
			
            logList.Add(tempLogData);
        }

        // Sorts by time, descending: with t1=100 and t2=200 it returns 1, so log2 comes first.
        // Equal times return 0, and List.Sort may then reorder them.
        logList.Sort(
            delegate(BattleLogData log1, BattleLogData log2)
            {
                uint t1 = log1.battleServerTime;
                uint t2 = log2.battleServerTime;
                return t2 == t1 ? 0 : t2 > t1 ? 1 : -1;
            });

        // Fires only when at least one log is unread and a handler is attached.
        if (newLogCount > 0 && EventNewBattleLog != null)
        {
            EventNewBattleLog(newLogCount);
        }
      
    }

    /// <summary>
    /// Replaces the list with 12 sample records, each timed at a fixed offset before the current
    /// server time, with no replay URL and version -1. Counts are not reset and no event is raised.
    /// </summary>
    public static void AddTestData()
    {
        logList.Clear();
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_NPCBase, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 5000,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Outpost, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 65,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_NPCBase, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 120,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Home, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 130,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Outpost, EBattleResult.BattleResult_Lost,
				EResourceType.Metal, OnlineClient.Instance.GetServerTime() - 90000,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Home, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 205,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_NPCBase, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 5000,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Outpost, EBattleResult.BattleResult_Win,
				EResourceType.Stone, OnlineClient.Instance.GetServerTime() - 65,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_NPCBase, EBattleResult.BattleResult_Lost,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 120,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Home, EBattleResult.BattleResult_Win,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 20,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Home, EBattleResult.BattleResult_Win,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 300,null,-1));
		logList.Add(new BattleLogData(EBattleLogType.BattleLog_Home, EBattleResult.BattleResult_Win,
				EResourceType.Wood, OnlineClient.Instance.GetServerTime() - 600,null,-1));

        // Same newest-first order as UpdateBattleData, so the offset-20 sample comes first and the
        // offset-90000 sample comes last.
        logList.Sort(
            delegate(BattleLogData log1, BattleLogData log2)
            {
                uint t1 = log1.battleServerTime;
                uint t2 = log2.battleServerTime;
                return t2 == t1 ? 0 : t2 > t1 ? 1 : -1;
            });
    }

    /// <summary>
    /// Marks the first record with this index as rewarded and raises the event with the unchanged
    /// newLogCount so listeners refresh. An unknown index does nothing.
    /// </summary>
    public static void UpdateBattleLogItemUI(int logIndex)
    {
        for(int i = 0;i < logList.Count;i++)
        {
            if(logList[i].LogIndex == logIndex)
            {
                logList[i].hasGotRewards = true;
                if (EventNewBattleLog != null)
                {
                    EventNewBattleLog(newLogCount);
                }

                break;
            }
        }
    }

	/// <summary>
	/// Same marking as UpdateBattleLogItemUI but raises no event; an unknown index only logs a
	/// warning.
	/// </summary>
	public static void UpdateBattleLogItemData(int logIndex)
	{
		for(int i = 0;i < logList.Count;i++)
		{
			if(logList[i].LogIndex == logIndex)
			{
				logList[i].hasGotRewards = true;
				return;
			}
		}
		WICore.InternalWarning("Morgan---Failed to get diamond reward and LogIndex = " + logIndex);
	}
}
