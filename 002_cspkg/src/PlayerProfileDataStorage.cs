/*
 * Converts server messages into client-side rows for the friend, world, league, channel, help and
 * league-ranking lists. FriendBattleInfo has one constructor per message kind and tags each row
 * with its list through BattleInfoType. Server times are seconds from the Unix epoch, converted
 * with zeroTime, and zeroTime also stands for "no battle recorded". The channel classes share
 * FriendsChannelData's identity fields and decode UTF-8 byte fields into strings. FriendsPKLogData
 * also matches each attacker troop to its hero or research entry to get its level.
 */
using System;
using System.Collections.Generic;
using msg;

/// <summary>
/// One row type shared by the friend, world and league lists. BattleInfoType records which message
/// built it.
/// </summary>
public class FriendBattleInfo : IListBetterData
{
    /// <summary>
    /// The position shown in the list. Each constructor takes it from a different source: an
    /// argument, locate or last-season locate, or the member's rank.
    /// </summary>
    public uint Ordinal;
    public uint OrdinalYesterday;
    public uint Rank;
    public uint LastSeasonRank;
    public bool IsLoginThisSeason;
    public bool IsLoginLastSeason;
    public uint LastTimeRank;
    public int AttackWins;
    public int DefendWins;
    public int RemainTimes;
    public int FriendType;

    public string OpenIdWithPrefix;
    public string Nickname;
    public string Avatar;
    public int Gender;
    public int Exp;

    public EMatchResult LastBattleResult;
    public DateTime LastBattleTime;
    public bool AsDefender;
    public int BattleCount;
    public bool AlreadyRead;
    public int VictoryPoint;
    public EBattleInfoType BattleInfoType = EBattleInfoType.BattleInfoFriend;

    /// <summary>
    /// Unix epoch in UTC. Adding server seconds to it gives battle times, and a time equal to it
    /// means no battle was recorded.
    /// </summary>
    protected static readonly DateTime zeroTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Compares by open id. It falls back to comparing nicknames only when the logged-in profile
    /// has no open id.
    /// </summary>
    public bool IsCurrentLoginedUser()
    {
        if (string.IsNullOrEmpty(DataManager.Instance.playerProfile.OpenIdWithPrefix))
        {
            return DataManager.Instance.playerProfile.Nickname == Nickname;
        }
        else
        {
            return DataManager.Instance.playerProfile.OpenIdWithPrefix.Equals(OpenIdWithPrefix);
        }
    }

    public FriendBattleInfo() { }

    public FriendBattleInfo(uint ordinal, msg.FriendBattleInfo fbi)
    {
        Ordinal = ordinal;
        OpenIdWithPrefix = fbi.openid;
        Nickname = fbi.nickname;
        Avatar = fbi.portrait;
        Gender = fbi.gender;
        Exp = fbi.exp;
        LastBattleResult = (EMatchResult)fbi.last_battle_result;
        LastBattleTime = zeroTime.AddSeconds(fbi.last_battle_time);
        AsDefender = fbi.as_defender != 0;
        BattleCount = fbi.battle_count;
        AlreadyRead = fbi.already_read != 0;
        VictoryPoint = 0;
        BattleInfoType = EBattleInfoType.BattleInfoFriend;
    }

    /// <summary>
    /// When seasonRank is true, Ordinal comes from last season's rank instead of the current one.
    /// </summary>
    public FriendBattleInfo(FriendRankInfo info, bool seasonRank = false)
    {
        Rank = (uint)info.locate;
        LastSeasonRank = info.last_season_locate;
        IsLoginThisSeason = info.is_login_this_season != 0;
        IsLoginLastSeason = info.is_login_last_season != 0;
        LastTimeRank = info.last_time_locate;
        AttackWins = (int)info.attack_wins_this_season;
        DefendWins = (int)info.defend_wins_this_season;
        FriendType = info.friend_type;
        Ordinal = seasonRank ? LastSeasonRank : Rank;
        byte[] openId = info.openid;
        OpenIdWithPrefix = WIStringUtility.Utf8BytesToString(ref openId);
        Nickname = info.nickname;
        Avatar = info.portait_url;
        Gender = 0;
        Exp = info.exp;
        AsDefender = info.battle_role == (uint)msg.BattleRole.AS_DEFENDER;
        // The result is remapped by role. As defender, only the server value MR_Victory gives
        // Victory. As attacker, the server value MR_Defeat gives Victory. Every other value gives
        // Defeat, so an attacker whose battle_result is MR_Defeat is shown as having won.
        if (AsDefender)
        {
            LastBattleResult = info.battle_result == (uint)EMatchResult.MR_Victory ? EMatchResult.MR_Victory : EMatchResult.MR_Defeat;
        }
        else
        {
            LastBattleResult = info.battle_result == (uint)EMatchResult.MR_Defeat ? EMatchResult.MR_Victory : EMatchResult.MR_Defeat;
        }
        LastBattleTime = zeroTime.AddSeconds(info.battle_time);
        BattleCount = 0;
        AlreadyRead = false;
        VictoryPoint = (int)info.victory_point;
        BattleInfoType = EBattleInfoType.BattleInfoFriend;
    }

    /// <summary>
    /// World-ranking row. It has no battle history, so LastBattleTime is zeroTime and ToString
    /// prints N/A. The cup count is used as VictoryPoint.
    /// </summary>
    public FriendBattleInfo(uint ordinal, rank_info fbi)
    {
        Ordinal = ordinal;
        byte[] openId = fbi.openid;
        OpenIdWithPrefix = WIStringUtility.Utf8BytesToString(ref openId);
        Nickname = fbi.nickname;
        Avatar = fbi.portait_url;
        Gender = 0;
        Exp = fbi.exp;
        LastBattleResult = EMatchResult.MR_None;
        LastBattleTime = zeroTime;
        AsDefender = false;
        BattleCount = 0;
        AlreadyRead = false;
        VictoryPoint = (int)fbi.cup_num;
        BattleInfoType = EBattleInfoType.BattleInfoWorld;
    }

    public FriendBattleInfo(CSGroupMember member)
    {
        // A null member leaves every field at its default. BattleInfoType then stays
        // BattleInfoFriend from the field initializer instead of League.
        if(null == member)
        {
            return;
        }
        Ordinal = (uint) member.rank;
        OrdinalYesterday = (uint) member.yesterday_rank;
        OpenIdWithPrefix = member.openid;
        Nickname = member.nickname;
        Avatar = member.portait_url;
        Gender = 0;
        Exp = member.exp;
        LastBattleResult = EMatchResult.MR_None;
        LastBattleTime = zeroTime;
        AsDefender = false;
        BattleCount = 0;
        AlreadyRead = false;
        VictoryPoint = member.cup;
        BattleInfoType = EBattleInfoType.BattleInfoLeague;
    }

    public override string ToString()
    {
        string time = "N/A";
        // Battle details are printed only when a battle time exists, and any result other than
        // Victory is printed as Defeat.
        if (LastBattleTime != zeroTime)
        {
            time = string.Format("[Time={0}, Result={1} as {2}, Count={3}, Read={4}]",
                LastBattleTime.ToLocalTime().ToString(),
                LastBattleResult == EMatchResult.MR_Victory ? "Victory" : "Defeat",
                AsDefender ? "Defender" : "Attacker",
                BattleCount,
                AlreadyRead);
        }

        return string.Format("[FriendBattleInfo: OpenIdWithPrefix={0}, Nickname={1}, Avatar={2}, Gender={3}, Exp={4}, LastBattle={5}]",
            OpenIdWithPrefix, Nickname, Avatar, Gender, Exp, time, BattleCount, AlreadyRead);
    }
}




/// <summary>
/// Identity fields shared by the friend-request, battle-log and message rows.
/// </summary>
public class FriendsChannelData : IListBetterData
{
    public string openIDWithPrefix;
    public string avatarURL;
    public string nickname;
    public uint addTime;
    public int exp;
}




public class FriendsAddData : FriendsChannelData
{
    public AddFriendMessageType messageType;
    public AddFriendMessageSourceType sourceType;
    public FriendAnswerMessageType acceptFlag;

    /// <summary>
    /// The open id and nickname arrive as UTF-8 bytes and are decoded. The type, source and accept
    /// codes are cast straight to their enums without range checks.
    /// </summary>
    public FriendsAddData(CSAddFriendMessage data)
    {
        byte[] openId = data.openid;
        openIDWithPrefix = WIStringUtility.Utf8BytesToString(ref openId);
        avatarURL = data.friend_profile.portait_url;
        byte[] nicknameBytes = data.friend_profile.nickname;
        nickname = WIStringUtility.Utf8BytesToString(ref nicknameBytes);
        addTime = data.add_time;
        exp = data.friend_profile.exp;
        messageType = (AddFriendMessageType)data.type;
        sourceType = (AddFriendMessageSourceType)data.source;
        acceptFlag = (FriendAnswerMessageType)data.accept_flag;
    }
}




public class FriendsPKLogData : FriendsChannelData
{
    public EBattleResult PKResult;
    public int mapID;
    public string PKVideoURL;
    public List<BattleTroop> deployedTroops = new List<BattleTroop>();
    public List<BattleTroop> destroyedTroops = new List<BattleTroop>();

    /// <summary>
    /// Builds a battle-log row from the attacker's side. The battle start time is stored as
    /// addTime.
    /// </summary>
    public FriendsPKLogData(CSBattleLog PKLog)
    {
        // Attacker
        byte[] openId = PKLog.log_content.attacker_info.player_openid;
        openIDWithPrefix = WIStringUtility.Utf8BytesToString(ref openId);
        avatarURL = PKLog.log_content.attacker_info.portait_url;
        nickname = PKLog.log_content.attacker_info.nickname;
        addTime = PKLog.log_content.start_time;
        exp = PKLog.log_content.attacker_info.exp;

        // Map
        PKResult = (EBattleResult)PKLog.log_content.defend_result;
        WorldMapObject mapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(PKLog.log_content.battle_target.island_id);
        // An island that cannot be found on the world map falls back to the home map id.
        mapID = mapObj == null ? WorldMapStore.MAPID_HOME : mapObj.mapID;
        PKVideoURL = PKLog.log_content.battle_replay_url;

        // Deployed Troop
        deployedTroops.Clear();
        // Both troop lists need the research list to be non-null, even when every troop is a hero.
        // The hero list is used without a null check.
        if (PKLog.log_content.attacker_deployed_troops != null && PKLog.log_content.attacker_reseaches != null)
        {
            for (int i = 0, iCount = PKLog.log_content.attacker_deployed_troops.Count; i < iCount; i++)
            {
                Troop oneTroop = PKLog.log_content.attacker_deployed_troops[i];
                BattleTroop troopItem = new BattleTroop();
                // Heroes are matched against the hero list and other troops against the research
                // list, by equal data. Without a match, data and level stay at their defaults, but
                // the count is still set and the row is still added.
                if (oneTroop.is_hero)
                {
                    for (int j = 0, jCount = PKLog.log_content.attacker_heros.Count; j < jCount; j++)
                    {
                        Hero oneHero = PKLog.log_content.attacker_heros[j];
                        if (oneHero.data == oneTroop.data)
                        {
                            troopItem.data = oneHero.data;
                            troopItem.level = oneHero.lvl;
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 0, jCount = PKLog.log_content.attacker_reseaches.Count; j < jCount; j++)
                    {
                        Research oneSoldier = PKLog.log_content.attacker_reseaches[j];
                        if (oneSoldier.data == oneTroop.data)
                        {
                            troopItem.data = oneSoldier.data;
                            troopItem.level = oneSoldier.lvl;
                            break;
                        }
                    }
                }
                troopItem.count = oneTroop.num;
                deployedTroops.Add(troopItem);
            }
        }

        // Destroyed Troop
        destroyedTroops.Clear();
        // Same matching as for the deployed troops, applied to the destroyed troops.
        if (PKLog.log_content.attacker_destroyed_troops != null && PKLog.log_content.attacker_reseaches != null)
        {
            for (int i = 0, iCount = PKLog.log_content.attacker_destroyed_troops.Count; i < iCount; i++)
            {
                Troop oneTroop = PKLog.log_content.attacker_destroyed_troops[i];
                BattleTroop troopItem = new BattleTroop();
                if (oneTroop.is_hero)
                {
                    for (int j = 0, jCount = PKLog.log_content.attacker_heros.Count; j < jCount; j++)
                    {
                        Hero oneHero = PKLog.log_content.attacker_heros[j];
                        if (oneHero.data == oneTroop.data)
                        {
                            troopItem.data = oneHero.data;
                            troopItem.level = oneHero.lvl;
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 0, jCount = PKLog.log_content.attacker_reseaches.Count; j < jCount; j++)
                    {
                        Research oneSoldier = PKLog.log_content.attacker_reseaches[j];
                        if (oneSoldier.data == oneTroop.data)
                        {
                            troopItem.data = oneSoldier.data;
                            troopItem.level = oneSoldier.lvl;
                            break;
                        }
                    }
                }
                troopItem.count = oneTroop.num;
                destroyedTroops.Add(troopItem);
            }
        }
    }
}




public class FriendsMessageData : FriendsChannelData
{
    /// <summary>
    /// Starts as true for every message built here.
    /// </summary>
    public bool isNewMessage;
    public string content;
    public FriendsMessageData(CSFriendMessage msg)
    {
        byte[] openId = msg.openid;
        openIDWithPrefix = WIStringUtility.Utf8BytesToString(ref openId);
        byte[] contentBytes = msg.content;
        content = WIStringUtility.Utf8BytesToString(ref contentBytes);
        byte[] nicknameBytes = msg.friend_profile.nickname;
        nickname = WIStringUtility.Utf8BytesToString(ref nicknameBytes);
        avatarURL = msg.friend_profile.portait_url;
        addTime = msg.time;
        exp = msg.friend_profile.exp;
        isNewMessage = true;
    }
}



public class FriendsHelpData : FriendHelpInfo,IListBetterData
{
    /// <summary>
    /// Copies each listed field of the server help info into this object, which derives from the
    /// same message type.
    /// </summary>
    public FriendsHelpData(FriendHelpInfo info)
    {
        attack_addition = info.attack_addition;
        defense_addition = info.defense_addition;
        exp = info.exp;
        friend_type = info.friend_type;
        is_awake_able = info.is_awake_able;
        is_help_free = info.is_help_free;
        is_help_able = info.is_help_able;
        nickname = info.nickname;
        openid = info.openid;
        portait_url = info.portait_url;
        today_buy_help_times = info.today_buy_help_times;
        base_help_cost = info.base_help_cost;
    }
}



public class FriendsLeagueRankingData : IListBetterData
{
    public string openIDWithPrefix;
    public string avatarURL;
    public string nickname;
    public FriendType friendType;
    public int level;
    public int leagueRanking;
    public int currentVictoryPoint;
    public int lastVictoryPoint;
    public bool isLeagueRankingValid;
    public int attackWinTimes;
    public int defenceWinTimes;
    public int currentOrdinal;
    public int lastOrdinal;

    public FriendsLeagueRankingData()
    {
    }

    /// <summary>
    /// Same identity check as FriendBattleInfo: nickname when the logged-in profile has no open id,
    /// otherwise open id.
    /// </summary>
    public bool IsCurrentLoginedUser()
    {
        if (string.IsNullOrEmpty(DataManager.Instance.playerProfile.OpenIdWithPrefix))
        {
            return DataManager.Instance.playerProfile.Nickname == nickname;
        }
        else
        {
            return DataManager.Instance.playerProfile.OpenIdWithPrefix.Equals(openIDWithPrefix);
        }
    }

    public FriendsLeagueRankingData(FriendLeagueRankInfo data)
    {
        byte[] openId = data.openid;
        openIDWithPrefix = WIStringUtility.Utf8BytesToString(ref openId);
        avatarURL = data.portait_url;
        nickname = data.nickname;
        friendType = (FriendType)data.friend_type;
        // The level is computed from experience, not sent by the server.
        level = OperationUtil.GetPlayerLevelByExperience(data.exp);
        leagueRanking = (int)data.league_rank;
        currentVictoryPoint = (int)data.victory_point;
        lastVictoryPoint = (int)data.last_time_victory_point;
        // Any nonzero flag marks the ranking as valid.
        isLeagueRankingValid = (data.is_league_rank_vaild == 0) ? false : true;
        attackWinTimes = (int)data.attack_wins_this_season;
        defenceWinTimes = (int)data.defend_wins_this_season;
        // The ordinals are the places in the sorted list (GUIWindow_MyFriends numbers them).
    }
}
