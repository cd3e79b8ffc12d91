/*
 * Turns server responses for scouting, attacking, loading and league-visiting an island into one
 * shared battle description, and guards against overlapping requests. A RequestGoToIsland overload
 * records the mode, island and start time in static fields, sends the matching online request, and
 * claims an operation id. When the reply arrives, one of the Parse methods converts the message
 * lists into logical hero, unit, soldier and buff lists. It then calls
 * NotifyBattleDataReadyHandler, which fills currentBattleInfo on success, reports to the match
 * battle controller, and releases the operation id so the next request can start.
 */
using System.Collections.Generic;
using JsonFx.Json;
using ProtoBuf;
using msg;

/// <summary>
/// 处理单机对战、联机战斗、战斗回放数据
/// </summary>
public class BattleData
{
    /// <summary>
    /// 侦察和进攻操作的超时秒数
    /// </summary>
    protected const int OverTimeSeconds = 3600;

    /// <summary>
    /// operation id 最大值目前是100000
    /// </summary>
    protected const int OperationIdMax = 100000;

    /// <summary>
    /// 白名单自动胜利的错误码
    /// </summary>
    private const int BattleRetCodeWhiteListUserAutoWin = 2;

    /// <summary>
    /// 当前进入战斗的好友帮手数据
    /// </summary>
    public static FriendsHelpData currentFriendsHelpData = null;

    /// <summary>
    /// 侦察和进攻的操作ID，每次侦察和进攻则ID增加1
    /// </summary>
    protected static int OperationId = 0;

    /// <summary>
    /// 当前的占有该侦察和进攻共享数据的操作ID
    /// </summary>
    protected static int currentOperationId = 0;

    /// <summary>
    /// 当前操作的好友基地
    /// </summary>
    protected static FriendBattleInfo currentFriendBattleFriendFbi = null;

    /// <summary>
    /// 当前操作的我的基地
    /// </summary>
    protected static FriendBattleInfo currentFriendBattleMyFbi = null;

    /// <summary>
    /// 当前侦查好友基地消耗的钻石
    /// </summary>
    protected static int currentFriendBattleAttackDiamond = 0;

    /// <summary>
    /// 当前操作的游戏模式
    /// </summary>
    protected static EGameMode currentGameMode = EGameMode.None;

    /// <summary>
    /// 当前操作的玩法类型
    /// </summary>
    protected static EGameplayMode currentGamePlayMode = EGameplayMode.Normal;

    /// <summary>
    /// 当前侦察和进攻的岛
    /// </summary>
    protected static int currentIslandId = 0;

    /// <summary>
    /// 当前操作的时间
    /// </summary>
    protected static uint currentStartTime = 0;

    /// <summary>
    /// 重置数据
    /// </summary>
	public static void Shutdown()
    {
        // Clears only the request bookkeeping; currentBattleInfo and currentFriendsHelpData keep
        // their contents.
        OperationId = 0;
        currentOperationId = 0;
        currentFriendBattleFriendFbi = null;
        currentFriendBattleMyFbi = null;
        currentFriendBattleAttackDiamond = 0;
        currentGameMode = EGameMode.None;
        currentGamePlayMode = EGameplayMode.Normal;
        currentIslandId = 0;
        currentStartTime = 0;
    }

    /// <summary>
    /// 从好友对战侦查进入对当前好友基地的进攻
    /// </summary>
    public static int RequestGoToFriendBattleFromScout()
    {
        // Reuses the bases stored by the last friend-battle request; if none was stored, friendFbi
        // is null and the overload returns 0 without sending anything.
        return RequestGoToIsland(currentFriendBattleFriendFbi, currentFriendBattleMyFbi, EGameMode.Attack, EGameplayMode.Normal);
    }

    /// <summary>
    /// 请求战斗，自动判断好友对战，盟友相关的操作
    /// </summary>
    public static int RequestGoToIsland(FriendBattleInfo friendFbi, FriendBattleInfo myFbi, EGameMode gameMode, EGameplayMode gamePlayMode, bool useLeagueVisit = false, bool buyMissingRes = false)
    {
        // Returning 0 means no request was sent; real operation ids start at 1, so callers can
        // treat 0 as a refusal.
        if (friendFbi == null)
        {
            return 0;
        }
        if (gameMode != EGameMode.Scout && gameMode != EGameMode.Attack)
        {
            return 0;
        }
		
        WICore.GeneralLog(string.Format("[MatchLoad] DoScoutOrAttack: friend OpenIdWithPrefix: {0} at {1}", friendFbi.OpenIdWithPrefix, LogicalWorld.Instance.RealTimeSinceStartupForDebug));

        // A non-zero currentOperationId means a reply is still pending; it is cleared only in
        // NotifyBattleDataReadyHandler or Shutdown. A request started at time T blocks new ones
        // until T+3600: at T+3599 the difference is 3599 and the call is refused, at T+3600 it
        // goes through.
        if (currentOperationId > 0)
        {
            long diffTime = DateTimeUtil.GetLinuxTimestamp() - currentStartTime;
            if (diffTime < OverTimeSeconds)
            {
                WICore.GeneralLog(string.Format("jdoe: a scout or attack operation is processing, operation id:{0}, island id:{1}, duration: {2}", currentOperationId, currentIslandId, diffTime));
                return 0;
            }
        }
        // Friend battles have no world-map island, so the fixed enemy-base id stands in as the
        // current island. NotifyBattleDataReadyHandler and ParseLeagueVisitIslandData both read it
        // later.
        currentIslandId = WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE;
        currentFriendBattleFriendFbi = friendFbi;
        currentFriendBattleMyFbi = myFbi;
        currentGameMode = gameMode;
        currentGamePlayMode = gamePlayMode;
        currentStartTime = DateTimeUtil.GetLinuxTimestamp();
        // Scout either goes through the friend-battle scout request or, with useLeagueVisit, the
        // league visit request, whose reply is handled by ParseLeagueVisitIslandData.
        if (currentGameMode == EGameMode.Scout)
        {
            if(!useLeagueVisit)
            {
                OnlineClient.Instance.OnlineRequest_FriendBattle_Scout(WIStringUtility.StringToUtf8Bytes(currentFriendBattleFriendFbi.OpenIdWithPrefix));
            }
            else
            {
                OnlineClient.Instance.OnlineRequest_League_VisitIsland(currentFriendBattleFriendFbi.OpenIdWithPrefix);
            }
        }
        else if (currentGameMode == EGameMode.Attack)
        {
            OnlineClient.Instance.OnlineRequest_FriendBattle_Attack(WIStringUtility.StringToUtf8Bytes(currentFriendBattleFriendFbi.OpenIdWithPrefix), buyMissingRes);
        }

        // Ids wrap so they stay in 1..OperationIdMax: if OperationId is 99999 the new id is
        // 100000, and on the next call it resets to 0 and the id becomes 1.
        if (OperationId >= OperationIdMax)
        {
            OperationId = 0;
        }
        currentOperationId = ++OperationId;
        return currentOperationId;
    }


    /// <summary>
    /// 请求进入战斗，侦查，或进攻，或查看信息（这个应该是满血侦察，不会消耗士兵，也不会有状态回写）
    /// </summary>
    /// <returns>岛ID无效或已有操作在处理中返回0,否则返回新的战斗ID</returns>
    public static int RequestGoToIsland(int islandId, EGameMode gameMode, EGameplayMode gamePlayMode, bool isRevenge, int logIndex, byte[] attackerOpenId, bool buyMissingResForAttack = false, bool buyFriendHelpTimes = false, byte[] friendOpenId = null, int friendLevel = 0)
    {
        // Unlike the friend overload, this one accepts Operate as well as Scout and Attack. It
        // leaves the stored friend-battle bases untouched.
        if (!WorldMapObject.IsIslandIdCorrect(islandId))
        {
            return 0;
        }
		
        WICore.GeneralLog(string.Format("[MatchLoad] DoScoutOrAttack: island id :{0} at {1}", islandId, LogicalWorld.Instance.RealTimeSinceStartupForDebug));

        // Same pending-operation guard as the friend overload: a newer request is refused for up
        // to OverTimeSeconds while a reply is outstanding.
        if (currentOperationId > 0)
        {
            long diffTime = DateTimeUtil.GetLinuxTimestamp() - currentStartTime;
            if (diffTime < OverTimeSeconds)
            {
                WICore.GeneralLog(string.Format("jdoe: a scout or attack operation is processing, operation id:{0}, island id:{1}, duration: {2}", currentOperationId, currentIslandId, diffTime));
                return 0;
            }
        }
        currentIslandId = islandId;
        currentGameMode = gameMode;
        currentGamePlayMode = gamePlayMode;
        currentStartTime = DateTimeUtil.GetLinuxTimestamp();
        if (currentGameMode == EGameMode.Scout)
        {
            OnlineClient.Instance.OnlineRequest_World_ScoutIsland(islandId, isRevenge, logIndex, attackerOpenId);
        }
        else if (currentGameMode == EGameMode.Attack)
        {
            // PVE islands go through the sweep attack request, which takes no revenge, log index,
            // attacker id or missing-resource flag.
            if (LogicalData.IsPVEIsland(islandId))
            {
                OnlineClient.Instance.OnlineRequest_World_PVESweep_Attack(islandId, buyFriendHelpTimes, friendOpenId, friendLevel);
            }
            else
            {
                OnlineClient.Instance.OnlineRequest_World_AttackIsland(islandId, isRevenge, logIndex, attackerOpenId, buyMissingResForAttack, buyFriendHelpTimes, friendOpenId, friendLevel);
            }
        }
        else if (currentGameMode == EGameMode.Operate)
        {
            OnlineClient.Instance.OnlineRequest_World_LoadIsland(islandId);
        }
        // The id is claimed after the request is sent, with the same wrap to 1 after
        // OperationIdMax.
        if (OperationId >= OperationIdMax)
        {
            OperationId = 0;
        }
        currentOperationId = ++OperationId;
        return currentOperationId;
    }

    /// <summary>
    /// A result of 0 means success. Any other value sends NotifyBattleDataReadyHandler down its
    /// failure path, but all the lists are still parsed first.
    /// </summary>
    public static void ParseScoutIslandData(msg.ScoutInfo scoutInfo, int islandId, byte[] resbase_key, int result, bool isRevenge, bool isAttackable)
    {
        bool isOk = (0 == result);
        if (null == scoutInfo)
        {
            // The error is logged only when the server claimed success but sent no body. An empty
            // ScoutInfo then replaces the null so the parsers below read default fields instead of
            // dereferencing null.
            if (isOk) WICore.GeneralError("jdoe: ParseScoutIslandData the battle info response from sever is null");
            isOk = false;
            scoutInfo = new msg.ScoutInfo();
        }

        // Each parser returns null when the lists it needs are null, and
        // NotifyBattleDataReadyHandler stores those nulls as they are.
        List<LogicalDefenderHeroInfo> heroList = ParseDenfenderHeros(scoutInfo.defender_heroes, scoutInfo.defender_researches, scoutInfo.defender_troops);
        List<LogicalAttackUnitInfo> soldierInfoList = ParseAttackUnitInfos(scoutInfo.attacker_heroes, scoutInfo.attacker_researches, scoutInfo.attacker_troops);
        List<LogicalBattleBuffer> buffers = ParseBattleBuffer(scoutInfo.attacker_buffs, scoutInfo.defender_buffs);
        List<LogicalDefenderSoldierInfo> soldierList = ParseDefenderSoldiers(scoutInfo.defender_researches, scoutInfo.defender_troops);
        LogicalMap logicalMapBase = LogicalMapLoader.Instance.TranslateFromPBData(scoutInfo.defender_map_info);
        //single defender island
        NotifyBattleDataReadyHandler(islandId,
            resbase_key,
            isOk,
            result,
            isRevenge, 
            scoutInfo.defender_detail,
            "JasonStringMark",
            logicalMapBase, 
            0,
            isAttackable,
            scoutInfo.island_level,
            scoutInfo.reward_resources,
            scoutInfo.chance_to_get_resources,
            scoutInfo.reward_victory_points,
            0,
            0,
            heroList,
            scoutInfo.chance_to_get_victory_points,
            soldierInfoList,
            buffers,
            soldierList,
            starRatingList: scoutInfo.star_rating_desc_infos,
            activityRewardBuffFactor: scoutInfo.activity_reward_buff_factor,
            activityPVEDropBuffFactor: scoutInfo.activity_pve_drop_buff_factor);
    }

    /// <summary>
    /// Handles both world attacks and friend-battle attacks (through
    /// ParseFriendBattleAttackIslandData). Unlike the scout path it passes the battle id, random
    /// seed, frame-details flag, lottery boxes and PVE drop, and always marks the island
    /// attackable. It does not parse defender soldiers.
    /// </summary>
    public static void ParseAttackIslandData(msg.AttackInfo attackInfo, int islandId, byte[] resbase_key, int result, bool isRevenge)
    {
        bool isOk = (0 == result);
        if (null == attackInfo)
        {
            if (isOk) WICore.GeneralError("jdoe: ParseAttackIslandData the battle info response from sever is null");
            isOk = false;
            attackInfo = new msg.AttackInfo();
        }
        
        // The gunboat level is applied whenever the message carries it, even when result reports a
        // failure.
        if (null != attackInfo && null != attackInfo.attacker_gunboat)
        {
            DataManager.Instance.UpdateApacheLevel(attackInfo.attacker_gunboat.lvl);
        }
        
        // The attacker's own research, hero and transporter state is refreshed only on success, so
        // a failed attack leaves the DataManager lists as they were.
        if (isOk)
        {
            DataManager.Instance.InitResearchInfoList(attackInfo.attacker_researches);
            DataManager.Instance.InitHeroInfoList(attackInfo.attacker_heroes);
            DataManager.Instance.InitTransporterInfoList(attackInfo.attacker_troops);
        }

        List<LogicalDefenderHeroInfo> heroList = ParseDenfenderHeros(attackInfo.defender_heroes, attackInfo.defender_researches, attackInfo.defender_troops);
        List<LogicalAttackUnitInfo> soldierInfoList = ParseAttackUnitInfos(attackInfo.attacker_heroes, attackInfo.attacker_researches, attackInfo.attacker_troops);
        List<LogicalBattleBuffer> buffers = ParseBattleBuffer(attackInfo.attacker_buffs, attackInfo.defender_buffs);
        LogicalMap logicalMapBase = LogicalMapLoader.Instance.TranslateFromPBData(attackInfo.defender_map_info);
        //single defender island
        NotifyBattleDataReadyHandler(islandId,
            resbase_key,
            isOk, 
            result,
            isRevenge, 
            attackInfo.defender_detail,
            "JasonStringMark",
            logicalMapBase,
            attackInfo.output_frame_details_flag,
            true,
            attackInfo.island_level,
            attackInfo.reward_resources,
            attackInfo.chance_to_get_resources,
            attackInfo.reward_victory_points,
            attackInfo.battle_id,
            attackInfo.rand_seed,
            heroList,
            attackInfo.chance_to_get_victory_points,
            soldierInfoList,
            buffers,
            lotteryBoxes: attackInfo.drop_lottery_boxs,
            starRatingList: attackInfo.star_rating_desc_infos,
            pveDrop :attackInfo.pve_drop,
            activityRewardBuffFactor: attackInfo.activity_reward_buff_factor,
            activityPVEDropBuffFactor: attackInfo.activity_pve_drop_buff_factor);
    }

    /// <summary>
    /// Returns null unless all three lists are present; an empty list is returned when none of the
    /// defender's troops match a ready hero. Entries follow the order of defender_troops. For
    /// example, troops [A on boat 0, B on boat 1] with heroes [B ready at level 5] yield one entry:
    /// B, level 5, transporter 1.
    /// </summary>
    public static List<LogicalDefenderHeroInfo> ParseDenfenderHeros(List<msg.Hero> defender_heroes, List<msg.Research> defender_researches, List<msg.Troop> defender_troops)
    {
        List<LogicalDefenderHeroInfo> heroList = null;
        if (null != defender_heroes && null != defender_researches && null != defender_troops)
        {
            heroList = new List<LogicalDefenderHeroInfo>();
            // For each troop only the first hero with the same data id is considered. A troop with
            // no matching hero adds nothing, which is how plain soldiers are left out.
            foreach (Troop troop in defender_troops)
            {
                foreach (Hero hero in defender_heroes)
                {
                    if (troop.data == hero.data)
                    {
                        // A matched hero that is not Ready, or that has level -1 or sits on boat
                        // -1, is skipped together with its troop.
                        if (EHeroStatus.kHeroStatus_Ready != (EHeroStatus)hero.status)
                        {
                            break;
                        }
                        if (hero.lvl == -1 || troop.boat_index == -1)
                        {
                            WICore.GeneralWarning(string.Format("ParseAttackIslandData defender hero {0} level or boat_index not found !", hero.data));
                            break;
                        }
                        LogicalDefenderHeroInfo info = new LogicalDefenderHeroInfo();
                        info.dataID = hero.data;
                        info.level = hero.lvl;
                        info.transporterIndex = -1;
                        info.transporterIndex = troop.boat_index;
                        heroList.Add(info);
                        break;
                    }
                }
            }                
        }            
        return heroList;
    }

    /// <summary>
    /// Builds one unit per attacker troop that has a known level and boat, in troop order. Level -1
    /// serves as the not-found marker. Troops with a count of 0 are kept here, unlike in
    /// ParseDefenderSoldiers.
    /// </summary>
    public static List<LogicalAttackUnitInfo> ParseAttackUnitInfos(List<msg.Hero> attacker_heroes, List<msg.Research> attacker_researches, List<msg.Troop> attacker_troops)
    {
        List<LogicalAttackUnitInfo> soldierInfoList = null;
        if (null != attacker_researches && null != attacker_troops)
        {
            soldierInfoList = new List<LogicalAttackUnitInfo>();
            foreach (Troop troop in attacker_troops)
            {
                LogicalAttackUnitInfo soldier = new LogicalAttackUnitInfo();
                soldier.dataID = troop.data; 
                soldier.level = -1;
                soldier.transporterIndex = troop.boat_index;
                soldier.count = troop.num;
                soldier.bIsHero = troop.is_hero;
                // A hero troop takes its level from the first hero with the same data id, and only
                // when that hero is Ready. Otherwise the troop is dropped with a warning before
                // the level check below.
                if (troop.is_hero)
                {
                    bool bHeroReady = false;
                    foreach(Hero hero in attacker_heroes)
                    {
                        if (hero.data == troop.data)
                        {
                            if (EHeroStatus.kHeroStatus_Ready == (EHeroStatus)hero.status)
                            {
                                bHeroReady = true;
                                soldier.level = hero.lvl;
                            }
                            break;
                        }
                    }
                    if(!bHeroReady)
                    {
                        WICore.GeneralWarning(string.Format("Hero {0} is not ready!", soldier.dataID));
                        continue;
                    }
                }
                else
                {
                    // A non-hero troop takes its level from the first research with the same data
                    // id. For example, a troop of data 7 with research 7 at level 3 gets level 3,
                    // while a troop with no matching research keeps -1 and is dropped below.
                    foreach (Research research in attacker_researches)
                    {
                        if (research.data == troop.data)
                        {
                            soldier.level = research.lvl;
                            break;
                        }
                    }
                }
                // A unit on boat -1 or with no level is left out, so every stored unit has a real
                // level and transporter index.
                if (soldier.level == -1 || soldier.transporterIndex == -1)
                {
                    WICore.GeneralWarning(string.Format("ParseAttackUnitInfos troop {0} level or boat_index not found !", soldier.dataID));
                    continue;
                }
                WICore.GeneralLog(string.Format("ParseAttackUnitInfos troop [{0}], count is {1}", soldier.dataID, soldier.count));
                soldierInfoList.Add(soldier);
            }
        }
        return soldierInfoList;
    }

    /// <summary>
    /// Returns null when both lists are null or empty; the list is created on first need. Attacker
    /// buffs come first, then defender buffs, each tagged with its faction. For example, two
    /// attacker buffs and none for the defender give a two-item list.
    /// </summary>
    public static List<LogicalBattleBuffer> ParseBattleBuffer(List<msg.Buff> attacker_buffers, List<msg.Buff> defender_buffers)
    {
        List<LogicalBattleBuffer> battleBuffers = null;
        if (null != attacker_buffers && attacker_buffers.Count > 0)
        {
            if (null == battleBuffers)
            {
                battleBuffers = new List<LogicalBattleBuffer>();
            }
            ParseBattleBuffer(ref battleBuffers, attacker_buffers, EFaction.Attacker);
        }

        if (null != defender_buffers && defender_buffers.Count > 0)
        {
            if (null == battleBuffers)
            {
                battleBuffers = new List<LogicalBattleBuffer>();
            }
            ParseBattleBuffer(ref battleBuffers, defender_buffers, EFaction.Defender);
        }
        return battleBuffers;
    }

    /// <summary>
    /// Appends to the caller's list and never reassigns it, so the list must already exist. Value
    /// fields are copied unchanged; only the type is translated.
    /// </summary>
    protected static void ParseBattleBuffer(ref List<LogicalBattleBuffer> battleBuffers, List<msg.Buff> buffers, EFaction inFaction)
    {
        foreach (msg.Buff iterBuff in buffers)
        {
            LogicalBattleBuffer battleBuf = new LogicalBattleBuffer();
            battleBuf.faction = inFaction;
            battleBuf.absolute_value = iterBuff.absolute_value;
            battleBuf.data_affected = iterBuff.data_affected;
            battleBuf.percent_value = iterBuff.percent_value;
            battleBuf.type = LogicalBattleBuffer.BufferType.None;
            EBuffType buffType = (EBuffType)iterBuff.type;
            switch (buffType)
            {
                case EBuffType.kBuffType_BuildingDamage:
                    battleBuf.type = LogicalBattleBuffer.BufferType.BuildingDamage;
                    break;
                case EBuffType.kBuffType_BuildingHP:
                    battleBuf.type = LogicalBattleBuffer.BufferType.BuildingHP;
                    break;
                case EBuffType.kBuffType_Energy:
                    battleBuf.type = LogicalBattleBuffer.BufferType.Energy;
                    break;
                case EBuffType.kBuffType_HeroDamage:
                    battleBuf.type = LogicalBattleBuffer.BufferType.HeroDamage;
                    break;
                case EBuffType.kBuffType_HeroHP:
                    battleBuf.type = LogicalBattleBuffer.BufferType.HeroHP;
                    break;
                case EBuffType.kBuffType_Loot:
                    battleBuf.type = LogicalBattleBuffer.BufferType.Loot;
                    break;
                case EBuffType.kBuffType_TroopDamage:
                    battleBuf.type = LogicalBattleBuffer.BufferType.TroopDamage;
                    break;
                case EBuffType.kBuffType_TroopHP:
                    battleBuf.type = LogicalBattleBuffer.BufferType.TroopHP;
                    break;
                default:
                    break;
            }
            // Buff types with no case above are dropped with a warning. This switch never produces
            // AttackSpeed or MovementSpeed.
            if (LogicalBattleBuffer.BufferType.None == battleBuf.type)
            {
                WICore.GeneralWarning(string.Format("ParseBattleBuffer battleBuf.type == LogicalBattleBuffer.BufferType.None, with iterBuff.type is {0}", iterBuff.type));
                continue;
            }
            battleBuffers.Add(battleBuf);
        }
    }

    /// <summary>
    /// Returns null unless both lists are present. Heroes and zero-count troops are skipped. Each
    /// remaining troop takes its level from the first research with the same data id, and troops
    /// with no level or on boat -1 are dropped. For example, troops [hero H, soldier S ×0, soldier
    /// T ×4 on boat 2] with research T at level 2 yield only T, count 4, level 2, transporter 2.
    /// </summary>
    public static List<LogicalDefenderSoldierInfo> ParseDefenderSoldiers(List<msg.Research> defender_researches, List<msg.Troop> defender_troops)
    {
        List<LogicalDefenderSoldierInfo> soldierList = null;
        if (null != defender_researches && null != defender_troops)
        {
            soldierList = new List<LogicalDefenderSoldierInfo>();
            for (int soldierIndex = 0; soldierIndex < defender_troops.Count; ++soldierIndex)
            {
                msg.Troop troop = defender_troops[soldierIndex];
                if (troop.is_hero)
                {
                    continue;
                }
                if (troop.num == 0)
                {
                    continue;
                }
                LogicalDefenderSoldierInfo soldier = new LogicalDefenderSoldierInfo();
                soldier.dataID = troop.data;
                soldier.count = troop.num;
                soldier.level = -1;
                soldier.transporterIndex = troop.boat_index;
                for (int i = 0; i < defender_researches.Count; ++i)
                {
                    if (defender_researches[i].data == soldier.dataID)
                    {
                        soldier.level = defender_researches[i].lvl;
                        break;
                    }
                }
                if (soldier.level == -1 || soldier.transporterIndex == -1)
                {
                    WICore.GeneralWarning(string.Format("ParseAttackIslandData defender soldier {0} level or boat_index not found !", soldier.dataID));
                    continue;
                }
                soldierList.Add(soldier);
            }
        }
        return soldierList;
    }

    /// <summary>
    /// The map arrives already translated, so there are no unit or buff lists. It is never treated
    /// as a revenge, has no defender info and no frame-details flag, and is marked attackable. A
    /// null map turns the result into a failure even when result is 0.
    /// </summary>
    public static void ParseLoadIslandData(LogicalMap targetMapData, int islandId, byte[] resbase_key, int result, int island_level)
    {
        bool isOk = (0 == result);
        if (null == targetMapData)
        {
            if (isOk) WICore.GeneralError("jdoe: ParseLoadIslandData the battle info response from sever is null");
            isOk = false;
        }
        //single defender island
        NotifyBattleDataReadyHandler(islandId,resbase_key, isOk, result, false, null, "JasonStringMark", targetMapData, 0, true, island_level);
    }

    /// <summary>
    /// The reply carries no island id, so the island stored by the friend-battle RequestGoToIsland
    /// overload is used. No resource-base key is passed, and the island is reported as not
    /// attackable. Defender soldiers are parsed, but star ratings and activity factors are not.
    /// </summary>
    public static void ParseLeagueVisitIslandData(msg.ScoutInfo scoutInfo, int result)
    {
        bool isOk = (0 == result);
        if (null == scoutInfo)
        {
            if (isOk) WICore.GeneralError("jdoe: ParseLeagueVisitIslandData the battle info response from sever is null");
            isOk = false;
            scoutInfo = new msg.ScoutInfo();
        }

        List<LogicalDefenderHeroInfo> heroList = ParseDenfenderHeros(scoutInfo.defender_heroes, scoutInfo.defender_researches, scoutInfo.defender_troops);
        List<LogicalAttackUnitInfo> soldierInfoList = ParseAttackUnitInfos(scoutInfo.attacker_heroes, scoutInfo.attacker_researches, scoutInfo.attacker_troops);
        List<LogicalBattleBuffer> buffers = ParseBattleBuffer(scoutInfo.attacker_buffs, scoutInfo.defender_buffs);
        List<LogicalDefenderSoldierInfo> soldierList = ParseDefenderSoldiers(scoutInfo.defender_researches, scoutInfo.defender_troops);
        LogicalMap logicalMapBase = LogicalMapLoader.Instance.TranslateFromPBData(scoutInfo.defender_map_info);
        //single defender island
        NotifyBattleDataReadyHandler(currentIslandId,
            null,
            isOk,
            result,
            false,
            scoutInfo.defender_detail,
            "JasonStringMark",
            logicalMapBase,
            0,
            false,
            scoutInfo.island_level,
            scoutInfo.reward_resources,
            scoutInfo.chance_to_get_resources,
            scoutInfo.reward_victory_points,
            0,
            0,
            heroList,
            scoutInfo.chance_to_get_victory_points,
            soldierInfoList,
            buffers,
            soldierList);
    }

    /// <summary>
    /// 当前战斗的数据结构
    /// </summary>
    public static LogicalBattleInfo GetCurrentBattleInfo() { return currentBattleInfo; }
    /// <summary>
    /// One shared instance is overwritten field by field on each successful reply. A failed reply
    /// leaves the previous battle's data in place.
    /// </summary>
    protected static LogicalBattleInfo currentBattleInfo = new LogicalBattleInfo();


    /// <summary>
    /// 战斗通知委托
    /// </summary>
    public delegate void LogicalBattleDataReadyHandler(bool isOk, msg.EBattleRetCode retCode, int operationId, int islandId, EGameMode gameMode, EGameplayMode gamePlayMode);

    /// <summary>
    /// 接收数据成功，填充BattleInfo中的数据
    /// </summary>
    protected static void NotifyBattleDataReadyHandler(int islandId, byte[] resbase_key, bool isOk, int errCode, bool isRevenge, 
        BattlePlayerInfo defenderInfo, 
        string buildingInfoJson, 
        LogicalMap targetMapData,
        int outputFrameDetailsFlag,
        bool isAttackable = true,
        int resourceIslandLevel = 0,
        List<msg.Resource> rewardResources = null,
        List<msg.Resource> chanceToGetResources = null,
        int rewardVictoryPoints = 0,
        int battleId = 0,
        int randSeed = 0,
        List<LogicalDefenderHeroInfo> defenderHeroList = null,
        int chanceToGetVictoryPoints = -1,
        List<LogicalAttackUnitInfo> attackUnitList = null,
        List<LogicalBattleBuffer> battleBuffer = null,
        List<LogicalDefenderSoldierInfo> defenderSoldierList = null,
        List<DropLotteryBox> lotteryBoxes = null,
        List<StarRatingDesc> starRatingList = null,
        PVEDrop pveDrop = null,
        int activityRewardBuffFactor = 0,
        int activityPVEDropBuffFactor = 0)
    {
        // On success the battle info is filled. Otherwise the replay and revenge extras are
        // cleared. Either way the controller is told the outcome together with the pending
        // operation id, mode and gameplay type, and then the operation is released.
        if (isOk)
        {
            // A revenge is shown on the friend enemy base, so the later branch builds the defender
            // from the stored friend info rather than from the world map.
            if (isRevenge)
            {
                islandId = WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE;
            }

            // A missing world-map object is only logged; the battle info is still filled and the
            // controller is still notified.
            if (islandId != WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE)
            {
                WorldMapObject detectedObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(islandId);
                if (null == detectedObj)
                {
                    WICore.GeneralError(string.Format("jdoe: the battle info with island id {0} not found", islandId));
                }
            }
            else
            {
                //对方的基地需要自己构造
                FriendBattleInfo friendFbi = GetFriendBattleFriendFbi();
                // Default friend data, when it exists, overwrites the defender's experience,
                // nickname and id, and zeroes the portrait and victory points. A null defender is
                // created first so these fields can be set.
                if (friendFbi != null)
                {
                    DefaultFriendData dfd = LogicalData.GetDefaultFriendData(friendFbi.OpenIdWithPrefix);
                    if (dfd != null)
                    {
                        // Without stored friend data or a default entry, the server's defender
                        // info is used unchanged, and it may be null.
                        if (null == defenderInfo)
                        {
                            defenderInfo = new msg.BattlePlayerInfo();
                        }
                        defenderInfo.exp = dfd.exp;
                        defenderInfo.nickname = dfd.nickname;
                        defenderInfo.player_openid = WIStringUtility.StringToUtf8Bytes(dfd.openId);
                        defenderInfo.portait_url = string.Empty;
                        defenderInfo.victory_point = 0;
                    }
                }
            }
            
            // Every successful reply overwrites every field here, so optional data a reply lacks,
            // such as lottery boxes for scouts, becomes null or 0 rather than staying from an
            // earlier battle.
            currentBattleInfo.SetResourceIslandKey(resbase_key);
            currentBattleInfo.SetBattleId(battleId);
            currentBattleInfo.SetRandSeed(randSeed);
            currentBattleInfo.SetIslandInfo(islandId, defenderInfo, resourceIslandLevel);
            currentBattleInfo.SetIslandBuildingInfoJson(buildingInfoJson);
            currentBattleInfo.SetIslandBuildingData(targetMapData);
            currentBattleInfo.SetOutputFrameDetailsFlag(outputFrameDetailsFlag);
            currentBattleInfo.defenderHeroes = defenderHeroList;
            currentBattleInfo.StarQuestList = starRatingList;
            currentBattleInfo.AttackUnits = attackUnitList;
            currentBattleInfo.BattleBuffers = battleBuffer;
            currentBattleInfo.SetOpponentInfo(defenderInfo);
            currentBattleInfo.SetChangeToGetReward(chanceToGetResources);
            currentBattleInfo.SetVictoryReward(rewardResources);
            currentBattleInfo.SetIsAttackable(isAttackable);
            currentBattleInfo.SetRewardVictoryPoint(rewardVictoryPoints);
            currentBattleInfo.SetChanceToGetVictoryPoint(chanceToGetVictoryPoints);
            currentBattleInfo.DefenderSoldiers = defenderSoldierList;
            currentBattleInfo.SetDropLotteryBoxes(lotteryBoxes);
            currentBattleInfo.SetPVEBattleDropData(pveDrop);
            currentBattleInfo.ActivityRewardBuffFactor = activityRewardBuffFactor;
            currentBattleInfo.ActivityPVEDropBuffFactor = activityPVEDropBuffFactor;
        }
        else
        {
            // The replay extras and the controller's revenge extras are cleared only on failure,
            // so a refused or empty reply does not leave revenge data for the next battle.
            LogicalSyncManager.ClearExtraInfoForReplayMode();
            if (GUIManager.Instance.MatchBattleController != null) GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
        }
        // The integer result is cast directly, so 0 maps to whichever EBattleRetCode member has
        // value 0.
        msg.EBattleRetCode retCode = (msg.EBattleRetCode)errCode;
        // The controller is called before the fields below are cleared, so during this callback
        // currentOperationId, GetFriendBattleAttackDiamond and the stored friend bases still
        // describe this reply.
        if (GUIManager.Instance.MatchBattleController != null) GUIManager.Instance.MatchBattleController.OnLogicalBattleDataReadyHandler(isOk, retCode, currentOperationId, islandId, currentGameMode, currentGamePlayMode);
        // Releasing the id here is what lets the next RequestGoToIsland pass its pending check.
        // Game mode and gameplay type are not reset, and keep their values until the next request
        // or Shutdown.
        currentOperationId = 0;//获取战斗数据以后，将操作ID置位0
        currentIslandId = 0;
        currentFriendBattleAttackDiamond = 0;

        // Only in a debug configuration does a result of 2 trigger a world-map reload after the
        // controller has been notified.
        if (WIConfig.GetConfig().IsDebug() && errCode == BattleRetCodeWhiteListUserAutoWin)
        {
            WICore.GeneralLog("auto win the battle because of in white list");
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
        }
    }

    /// <summary>
    /// Two codes get specific texts and all others get a generic attack-failure text. The whitelist
    /// auto-win code is checked after the switch, so it replaces the generic text.
    /// </summary>
    public static string GetErrorMessage(msg.EBattleRetCode ret)
    {
        string retMsg = null;
        switch(ret)
        {
            case EBattleRetCode.BATTLE_RET_DEFENDER_IS_ONLINE:
                retMsg = L10NUtil.GetText("TID_ATTACK_FAIL_TARGET_ONLINE");
                break;
            case EBattleRetCode.BATTLE_RET_DEFENDER_IS_BE_ATTACKING:
                retMsg = L10NUtil.GetText("TID_ATTACK_FAIL_ALREADY_UNDER_ATTACK");
                break;
            default:
                retMsg = L10NUtil.GetText("TID_ATTACK_FAIL_ERROR");
                break;
        }
        if (EBattleRetCode.BATTLE_RET_WHITELIST_AUTO_WIN == ret)
        {
            retMsg = L10NUtil.GetText("TID_ATTACK_NOTICE_WHITELIST_USER_AUTOWIN");
        }
        return retMsg;
    }

    /// <summary>
    /// 解析好友战斗战斗的返回
    /// </summary>
    public static void ParseFriendBattleAttackIslandData(CSFriendBattleAttackRes data)
    {
        // A null response is ignored entirely. No notification is sent, so the pending operation
        // stays locked until the timeout passes or Shutdown runs.
        if (data != null)
        {
            // The diamond cost is stored before parsing so the controller callback can read it.
            // NotifyBattleDataReadyHandler resets it to 0 right after that callback.
            currentFriendBattleAttackDiamond = data.consume_diamonds;
            ParseAttackIslandData(data.attack_info, WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE, null, data.result, false);
        }
    }

    /// <summary>
    /// Returns a non-zero value only during the controller callback for a friend-battle attack
    /// reply, because the notification clears it right after.
    /// </summary>
    public static int GetFriendBattleAttackDiamond()
    {
        return currentFriendBattleAttackDiamond;
    }
    public static FriendBattleInfo GetFriendBattleFriendFbi()
    {
        return currentFriendBattleFriendFbi;
    }
    public static FriendBattleInfo GetFriendBattleMyFbi()
    {
        return currentFriendBattleMyFbi;
    }
}

/// <summary>
/// Produced only by ParseDenfenderHeros, which never stores level -1 or transporter index -1.
/// </summary>
public class LogicalDefenderHeroInfo
{
    public int dataID;
    public int level;
    public int transporterIndex;
}

/// <summary>
/// Shared fields of attacker units and defender soldiers. bIsHero is filled only for attacker
/// units, and level and transporterIndex are never -1 in lists built by the parsers above.
/// </summary>
public class LogicalSoldierInfo
{
    public int dataID;
    public int count;
    public int level;
    public int transporterIndex;
    public bool bIsHero;
}

/// <summary>
/// Built by ParseAttackUnitInfos for both hero and non-hero troops, with count taken from the troop
/// and possibly 0.
/// </summary>
public class LogicalAttackUnitInfo : LogicalSoldierInfo
{
}

public class LogicalDefenderSoldierInfo : LogicalSoldierInfo
{
}

/// <summary>
/// One buff as passed on to the battle, with faction set by whichever input list it came from.
/// </summary>
public class LogicalBattleBuffer
{
    /// <summary>
    /// Values 1 to 6, 9 and 10 are the ones ParseBattleBuffer maps from EBuffType. None marks an
    /// unmapped type and is never stored in a result list.
    /// </summary>
    public enum BufferType
    {
        None = 0,
        BuildingHP = 1,
        HeroHP = 2,
        TroopHP = 3,
        BuildingDamage = 4,
        HeroDamage = 5,
        TroopDamage = 6,
        AttackSpeed = 7,
        MovementSpeed = 8,
        Energy = 9,
        Loot = 10
    }
    /// <summary>
    /// absolute_value, data_affected and percent_value are copied unchanged from the message buff.
    /// </summary>
    public EFaction faction;
    public int absolute_value;
    public int data_affected;
    public int percent_value;
    public BufferType type;
}
