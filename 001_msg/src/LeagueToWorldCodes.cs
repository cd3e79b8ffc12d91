/*
 * Defines the protobuf-net enumerations that name integer codes carried in messages: per-feature
 * command numbers, result codes, a rank-change marker, a platform identifier and a bit mask
 * selecting parts of a home to load. Each member's ProtoEnum Value equals its C# value, and
 * serialization writes that number, so the member name never reaches the bytes. Command enums take
 * separate numeric blocks, such as 1001 onward for mail. In most blocks a request code is followed
 * by a response code one higher. The four result-code enums share one layout: zero is success and
 * 100 is the general failure.
 */
namespace msg
{
  /// <summary>
  /// Result codes for league operations. Codes 1 through 5 each name the step that failed, and 100
  /// covers any failure outside them.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueErrCode")]
  public enum CSLeagueErrCode
  {
    
    /// <summary>
    /// Zero is the default of every C# enum, so a new or zero-initialized field of this type reads
    /// as success until a failure code is assigned.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_SUCC", Value=0)]
    CS_LEAGUE_ERR_SUCC = 0,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_FETCH_MEMBER_PROFILE_FAIL", Value=1)]
    CS_LEAGUE_ERR_FETCH_MEMBER_PROFILE_FAIL = 1,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_GET_GROUP_FAIL", Value=2)]
    CS_LEAGUE_ERR_GET_GROUP_FAIL = 2,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_CLEAR_GROUP_FAIL", Value=3)]
    CS_LEAGUE_ERR_CLEAR_GROUP_FAIL = 3,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_GET_BASE_FAIL", Value=4)]
    CS_LEAGUE_ERR_GET_BASE_FAIL = 4,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_GET_PROFILE_FAIL", Value=5)]
    CS_LEAGUE_ERR_GET_PROFILE_FAIL = 5,
            
    /// <summary>
    /// Values 6 through 99 are unused here, so a new specific code can take one of them without
    /// clashing with this catch-all.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_ERR_OTHER_FAIL", Value=100)]
    CS_LEAGUE_ERR_OTHER_FAIL = 100
  }

  /// <summary>
  /// Marks a league rank change. UNCHANGED is zero, so an unset value reads as no change; the other
  /// two members are 1 and 2.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueRankChangeFlag")]
  public enum CSLeagueRankChangeFlag
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_RANK_UNCHANGED", Value=0)]
    CS_LEAGUE_RANK_UNCHANGED = 0,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_RANK_REMOTED", Value=1)]
    CS_LEAGUE_RANK_REMOTED = 1,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_RANK_DEMOTED", Value=2)]
    CS_LEAGUE_RANK_DEMOTED = 2
  }

  /// <summary>
  /// A single command pair in the 2800 block: request 2801 is answered by response 2802, one
  /// higher.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueRankCmd")]
  public enum CSLeagueRankCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_LEAGUERANK_REQ", Value=2801)]
    CS_GET_LEAGUERANK_REQ = 2801,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_LEAGUERANK_RES", Value=2802)]
    CS_GET_LEAGUERANK_RES = 2802
  }

  /// <summary>
  /// Bit mask selecting which parts of a home to load. Each named part owns one bit, so a caller
  /// can combine parts with bitwise OR: profile | buildings | troops = 1 | 4 | 64 = 69. The enum
  /// has no Flags attribute, so a combined value like 69 has no member name and ToString prints the
  /// bare number.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLoadHomeFlags")]
  public enum CSLoadHomeFlags
  {
    
    /// <summary>
    /// Zero has no bits set, so (mask &amp; kCSLoadHomeFlag_none) != 0 is false for every mask;
    /// this value selects nothing.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_none", Value=0)]
    kCSLoadHomeFlag_none = 0,
            
    /// <summary>
    /// 16777215 is 2^24 − 1, with the low 24 bits set. It covers every named part bit, 1 through
    /// 256, plus 15 higher bits that no member names. Testing any single part against this mask
    /// therefore succeeds.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_all", Value=16777215)]
    kCSLoadHomeFlag_all = 16777215,
            
    /// <summary>
    /// The part bits are powers of two from 1 to 256, so no two parts share a bit. Each part can be
    /// tested on its own with (mask &amp; bit) != 0.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_profile", Value=1)]
    kCSLoadHomeFlag_profile = 1,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_ress", Value=2)]
    kCSLoadHomeFlag_ress = 2,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_buildings", Value=4)]
    kCSLoadHomeFlag_buildings = 4,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_decos", Value=8)]
    kCSLoadHomeFlag_decos = 8,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_obstacles", Value=16)]
    kCSLoadHomeFlag_obstacles = 16,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_traps", Value=32)]
    kCSLoadHomeFlag_traps = 32,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_troops", Value=64)]
    kCSLoadHomeFlag_troops = 64,
            
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_researchs", Value=128)]
    kCSLoadHomeFlag_researchs = 128,
            
    /// <summary>
    /// 256 is the highest named bit, bit 8. The next power of two, 512, is free and still falls
    /// inside kCSLoadHomeFlag_all.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"kCSLoadHomeFlag_speedups", Value=256)]
    kCSLoadHomeFlag_speedups = 256
  }

  /// <summary>
  /// Log commands in the 1100 block form three request and response pairs, each response being its
  /// request plus one; for example, 1103 is answered by 1104.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLogCmd")]
  public enum CSLogCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOG_GET_LOGLIST_REQ", Value=1101)]
    CS_LOG_GET_LOGLIST_REQ = 1101,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOG_GET_LOGLIST_RES", Value=1102)]
    CS_LOG_GET_LOGLIST_RES = 1102,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOG_GET_LOG_AWARD_REQ", Value=1103)]
    CS_LOG_GET_LOG_AWARD_REQ = 1103,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOG_GET_LOG_AWARD_RES", Value=1104)]
    CS_LOG_GET_LOG_AWARD_RES = 1104,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOG_GET_NEW_LOG_NUM_REQ", Value=1105)]
    CS_LOG_GET_NEW_LOG_NUM_REQ = 1105,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOG_GET_NEW_LOG_NUM_RES", Value=1106)]
    CS_LOG_GET_NEW_LOG_NUM_RES = 1106
  }

  /// <summary>
  /// Login result codes. 0 is the only success value, 1 through 8 each name a distinct refusal or
  /// failure, and 100 is the general failure.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLoginErrCode")]
  public enum CSLoginErrCode
  {
    
    /// <summary>
    /// The success member here is named OK rather than SUCC as in the other result enums, but it
    /// carries the same zero.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_OK", Value=0)]
    LOGIN_ERR_OK = 0,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_AUTH_FAIL", Value=1)]
    LOGIN_ERR_AUTH_FAIL = 1,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_BE_ATTACKING_FAIL", Value=2)]
    LOGIN_ERR_BE_ATTACKING_FAIL = 2,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_SERVER_MAINTAINING_FAIL", Value=3)]
    LOGIN_ERR_SERVER_MAINTAINING_FAIL = 3,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_LOGIN_IS_NOT_ALLOW", Value=4)]
    LOGIN_ERR_LOGIN_IS_NOT_ALLOW = 4,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_CLIENT_NEEDS_UPDATE", Value=5)]
    LOGIN_ERR_CLIENT_NEEDS_UPDATE = 5,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_PLAYER_LOGIN_BAN", Value=6)]
    LOGIN_ERR_PLAYER_LOGIN_BAN = 6,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_SAVE_PROFILE_FAIL", Value=7)]
    LOGIN_ERR_SAVE_PROFILE_FAIL = 7,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_GET_PROFILE_FAIL", Value=8)]
    LOGIN_ERR_GET_PROFILE_FAIL = 8,
            
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERR_OTHER_FAIL", Value=100)]
    LOGIN_ERR_OTHER_FAIL = 100
  }

  /// <summary>
  /// Lottery commands 5201–5204 form two request and response pairs, an info pair followed by a
  /// second pair.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLotteryCmd")]
  public enum CSLotteryCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOTTERYINFO_REQ", Value=5201)]
    CS_LOTTERYINFO_REQ = 5201,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOTTERYINFO_RES", Value=5202)]
    CS_LOTTERYINFO_RES = 5202,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOTTERY_REQ", Value=5203)]
    CS_LOTTERY_REQ = 5203,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOTTERY_RES", Value=5204)]
    CS_LOTTERY_RES = 5204
  }

  /// <summary>
  /// Mail commands start at 1001. The first three requests each have a response one higher.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSMailCmd")]
  public enum CSMailCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_GET_MAILLIST_REQ", Value=1001)]
    CS_MAIL_GET_MAILLIST_REQ = 1001,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_GET_MAILLIST_RES", Value=1002)]
    CS_MAIL_GET_MAILLIST_RES = 1002,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_SEND_MAIL_REQ", Value=1003)]
    CS_MAIL_SEND_MAIL_REQ = 1003,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_SEND_MAIL_RES", Value=1004)]
    CS_MAIL_SEND_MAIL_RES = 1004,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_READ_MAILS_REQ", Value=1005)]
    CS_MAIL_READ_MAILS_REQ = 1005,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_READ_MAILS_RES", Value=1006)]
    CS_MAIL_READ_MAILS_RES = 1006,
            
    /// <summary>
    /// 1007 is a request code with no response member after it, unlike 1001, 1003 and 1005.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_PUSH_NEW_MAIL_REQ", Value=1007)]
    CS_MAIL_PUSH_NEW_MAIL_REQ = 1007
  }

  /// <summary>
  /// Mall commands 3201–3206 form three request and response pairs in ascending order.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSMallCmd")]
  public enum CSMallCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MALL_GET_MALL_REQ", Value=3201)]
    CS_MALL_GET_MALL_REQ = 3201,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MALL_GET_MALL_RES", Value=3202)]
    CS_MALL_GET_MALL_RES = 3202,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MALL_REFRESH_REQ", Value=3203)]
    CS_MALL_REFRESH_REQ = 3203,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MALL_REFRESH_RES", Value=3204)]
    CS_MALL_REFRESH_RES = 3204,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MALL_BUY_REQ", Value=3205)]
    CS_MALL_BUY_REQ = 3205,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MALL_BUY_RES", Value=3206)]
    CS_MALL_BUY_RES = 3206
  }

  /// <summary>
  /// Commands in the 400 block form two pairs, with responses at 402 and 404.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSMiniWorldCmd")]
  public enum CSMiniWorldCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MINIWORLD_LOAD_REQ", Value=401)]
    CS_MINIWORLD_LOAD_REQ = 401,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MINIWORLD_LOAD_RES", Value=402)]
    CS_MINIWORLD_LOAD_RES = 402,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MINIWORLD_ATTACK_REQ", Value=403)]
    CS_MINIWORLD_ATTACK_REQ = 403,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MINIWORLD_ATTACK_RES", Value=404)]
    CS_MINIWORLD_ATTACK_RES = 404
  }

  /// <summary>
  /// Members are declared out of numeric order: 5005 and 5006 appear before 5003 and 5004. Every
  /// member takes its explicit value, so declaration order has no effect on the numbers sent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSMissionCmd")]
  public enum CSMissionCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_REGISTER_REQ", Value=5001)]
    CS_MISSION_REGISTER_REQ = 5001,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_REGISTER_RES", Value=5002)]
    CS_MISSION_REGISTER_RES = 5002,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_REGISTERINFO_REQ", Value=5005)]
    CS_MISSION_REGISTERINFO_REQ = 5005,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_REGISTERINFO_RES", Value=5006)]
    CS_MISSION_REGISTERINFO_RES = 5006,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_FINSHINFO_REQ", Value=5003)]
    CS_MISSION_FINSHINFO_REQ = 5003,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_FINSHINFO_RES", Value=5004)]
    CS_MISSION_FINSHINFO_RES = 5004,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_RECEIVEAWARD_REQ", Value=5007)]
    CS_MISSION_RECEIVEAWARD_REQ = 5007,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_RECEIVEAWARD_RES", Value=5008)]
    CS_MISSION_RECEIVEAWARD_RES = 5008,
            
    /// <summary>
    /// 5009 ends the block with a notification code that has no matching response.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MISSION_ACCOMPLISH_NTF", Value=5009)]
    CS_MISSION_ACCOMPLISH_NTF = 5009
  }

  /// <summary>
  /// Despite the enum name, the members use a RESBASE prefix. Codes 901–904 form two request and
  /// response pairs, and 905 is a notification.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSNpcEditCmd")]
  public enum CSNpcEditCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_RESBASE_REMOVE_OBSTACLE_REQ", Value=901)]
    CS_RESBASE_REMOVE_OBSTACLE_REQ = 901,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_RESBASE_REMOVE_OBSTACLE_RES", Value=902)]
    CS_RESBASE_REMOVE_OBSTACLE_RES = 902,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_RESBASE_ARRANGE_REQ", Value=903)]
    CS_RESBASE_ARRANGE_REQ = 903,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_RESBASE_ARRANGE_RES", Value=904)]
    CS_RESBASE_ARRANGE_RES = 904,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_RESBASE_UPGRADE_NTF", Value=905)]
    CS_RESBASE_UPGRADE_NTF = 905
  }

  /// <summary>
  /// PVE commands 3601–3608 form four request and response pairs, each response being its request
  /// plus one.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSPVECmd")]
  public enum CSPVECmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_LOAD_REQ", Value=3601)]
    CS_PVE_LOAD_REQ = 3601,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_LOAD_RES", Value=3602)]
    CS_PVE_LOAD_RES = 3602,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_ATTACK_REQ", Value=3603)]
    CS_PVE_ATTACK_REQ = 3603,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_ATTACK_RES", Value=3604)]
    CS_PVE_ATTACK_RES = 3604,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_MOPUP_REQ", Value=3605)]
    CS_PVE_MOPUP_REQ = 3605,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_MOPUP_RES", Value=3606)]
    CS_PVE_MOPUP_RES = 3606,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_ELITE_RESET_REQ", Value=3607)]
    CS_PVE_ELITE_RESET_REQ = 3607,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PVE_ELITE_RESET_RES", Value=3608)]
    CS_PVE_ELITE_RESET_RES = 3608
  }

  /// <summary>
  /// Platform identifiers: PC is -1, and the other two members are 0 and 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSPlatId")]
  public enum CSPlatId
  {
    
    /// <summary>
    /// Protocol buffers encode a negative int32 enum value as a ten-byte varint, so -1 takes more
    /// bytes on the wire than the 0 and 1 of the other members.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PLAT_ID_PC", Value=-1)]
    CS_PLAT_ID_PC = -1,
            
    /// <summary>
    /// As the zero member, this is the value an unassigned field of this type holds.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PLAT_ID_IOS", Value=0)]
    CS_PLAT_ID_IOS = 0,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PLAT_ID_ANDROID", Value=1)]
    CS_PLAT_ID_ANDROID = 1
  }

  /// <summary>
  /// Rank commands 601–604 form two request and response pairs.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSRankCmd")]
  public enum CSRankCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRANKLIST_REQ", Value=601)]
    CS_GET_FRANKLIST_REQ = 601,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRANKLIST_RES", Value=602)]
    CS_GET_FRANKLIST_RES = 602,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_UPDATE_FCUP_REQ", Value=603)]
    CS_UPDATE_FCUP_REQ = 603,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_UPDATE_FCUP_RES", Value=604)]
    CS_UPDATE_FCUP_RES = 604
  }

  /// <summary>
  /// Stamina commands 2901–2904 form two request and response pairs, followed by a single code at
  /// 2905.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSStaminaCmd")]
  public enum CSStaminaCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_STAMINA_BUY_REQ", Value=2901)]
    CS_STAMINA_BUY_REQ = 2901,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_STAMINA_BUY_RES", Value=2902)]
    CS_STAMINA_BUY_RES = 2902,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_STAMINA_GET_REQ", Value=2903)]
    CS_STAMINA_GET_REQ = 2903,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_STAMINA_GET_RES", Value=2904)]
    CS_STAMINA_GET_RES = 2904,
            
    /// <summary>
    /// 2905 ends in NOTIFY_REQ and has no response member after it.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CS_STAMINA_LEVEL_UP_NOTIFY_REQ", Value=2905)]
    CS_STAMINA_LEVEL_UP_NOTIFY_REQ = 2905
  }

  /// <summary>
  /// Only two codes, 1601 and 1603, with 1602 unused, so this enum does not follow the
  /// request-plus-one response pattern.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSTSSCmd")]
  public enum CSTSSCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_TSS_ANTI_REPORT_CMD", Value=1601)]
    CS_TSS_ANTI_REPORT_CMD = 1601,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_TSS_ANTI_PUSH_CMD", Value=1603)]
    CS_TSS_ANTI_PUSH_CMD = 1603
  }

  /// <summary>
  /// Top rank commands 701–704 form two request and response pairs.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSTopRankCmd")]
  public enum CSTopRankCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_TOPRANK_REQ", Value=701)]
    CS_GET_TOPRANK_REQ = 701,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_TOPRANK_RES", Value=702)]
    CS_GET_TOPRANK_RES = 702,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_REWARD_NOTE_REQ", Value=703)]
    CS_GET_REWARD_NOTE_REQ = 703,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_REWARD_NOTE_RES", Value=704)]
    CS_GET_REWARD_NOTE_RES = 704
  }

  /// <summary>
  /// World commands start at 301. Values jump from 302 to 305 and from 308 to 311, but each listed
  /// request is still followed by its response at request plus one, such as 315 and 316.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSWorldCmd")]
  public enum CSWorldCmd
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOAD_WORLD_REQ", Value=301)]
    CS_LOAD_WORLD_REQ = 301,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_LOAD_WORLD_RES", Value=302)]
    CS_LOAD_WORLD_RES = 302,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PICKUP_TREASURE_REQ", Value=305)]
    CS_PICKUP_TREASURE_REQ = 305,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_PICKUP_TREASURE_RES", Value=306)]
    CS_PICKUP_TREASURE_RES = 306,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_COLLECT_BOAT_RESOUR_REQ", Value=307)]
    CS_COLLECT_BOAT_RESOUR_REQ = 307,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_COLLECT_BOAT_RESOUR_RES", Value=308)]
    CS_COLLECT_BOAT_RESOUR_RES = 308,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_CHANGE_PLAYER_REQ", Value=311)]
    CS_CHANGE_PLAYER_REQ = 311,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_CHANGE_PLAYER_RES", Value=312)]
    CS_CHANGE_PLAYER_RES = 312,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_WORLD_SCOUT_ISLAND_REQ", Value=313)]
    CS_WORLD_SCOUT_ISLAND_REQ = 313,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_WORLD_SCOUT_ISLAND_RES", Value=314)]
    CS_WORLD_SCOUT_ISLAND_RES = 314,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_WORLD_ATTACK_ISLAND_REQ", Value=315)]
    CS_WORLD_ATTACK_ISLAND_REQ = 315,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_WORLD_ATTACK_ISLAND_RES", Value=316)]
    CS_WORLD_ATTACK_ISLAND_RES = 316,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_WORLD_LOAD_ISLAND_REQ", Value=317)]
    CS_WORLD_LOAD_ISLAND_REQ = 317,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_WORLD_LOAD_ISLAND_RES", Value=318)]
    CS_WORLD_LOAD_ISLAND_RES = 318,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_BUY_REVENGE_TICKET_REQ", Value=319)]
    CS_BUY_REVENGE_TICKET_REQ = 319,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_BUY_REVENGE_TICKET_RES", Value=320)]
    CS_BUY_REVENGE_TICKET_RES = 320,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_BUY_REFRESH_WORLD_REQ", Value=321)]
    CS_BUY_REFRESH_WORLD_REQ = 321,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_BUY_REFRESH_WORLD_RES", Value=322)]
    CS_BUY_REFRESH_WORLD_RES = 322,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_EXPLORE_ISLAND_REQ", Value=323)]
    CS_EXPLORE_ISLAND_REQ = 323,
            
    [global::ProtoBuf.ProtoEnum(Name=@"CS_EXPLORE_ISLAND_RES", Value=324)]
    CS_EXPLORE_ISLAND_RES = 324
  }

  /// <summary>
  /// Diamond result codes. 0 is success, and 1 through 12 name specific failures, including three
  /// timeouts at 8, 9 and 10. 100 is the general failure.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"DiamondErrCode")]
  public enum DiamondErrCode
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_SUCC", Value=0)]
    DIAMOND_ERR_SUCC = 0,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_OPENTOKEN_INVALID", Value=1)]
    DIAMOND_ERR_OPENTOKEN_INVALID = 1,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_BALANCE_NOT_ENOUGH", Value=2)]
    DIAMOND_ERR_BALANCE_NOT_ENOUGH = 2,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_GETBALANCE_FROM_DB_FAIL", Value=3)]
    DIAMOND_ERR_GETBALANCE_FROM_DB_FAIL = 3,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_GETBALANCE_FROM_OPEN_FAIL", Value=4)]
    DIAMOND_ERR_GETBALANCE_FROM_OPEN_FAIL = 4,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_SAVE_DIAMOND_TO_DB_FAIL", Value=5)]
    DIAMOND_ERR_SAVE_DIAMOND_TO_DB_FAIL = 5,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_ADD_REASON_INVALID", Value=6)]
    DIAMOND_ERR_ADD_REASON_INVALID = 6,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_PAY_OPEN_FAIL", Value=7)]
    DIAMOND_ERR_PAY_OPEN_FAIL = 7,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_GETBALANCE_TIMEOUT", Value=8)]
    DIAMOND_ERR_GETBALANCE_TIMEOUT = 8,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_PAY_OPEN_TIMEOUT", Value=9)]
    DIAMOND_ERR_PAY_OPEN_TIMEOUT = 9,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_SET_DB_TIMEOUT", Value=10)]
    DIAMOND_ERR_SET_DB_TIMEOUT = 10,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_ORDER_INVALID", Value=11)]
    DIAMOND_ERR_ORDER_INVALID = 11,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_CANCEL_OPEN_FAIL", Value=12)]
    DIAMOND_ERR_CANCEL_OPEN_FAIL = 12,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DIAMOND_ERR_OTHER_FAIL", Value=100)]
    DIAMOND_ERR_OTHER_FAIL = 100
  }

  /// <summary>
  /// Drop-lottery result codes: 0 for success, 1 through 11 for specific failures and 100 for any
  /// other failure.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"DropLotteryErrCode")]
  public enum DropLotteryErrCode
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_SUCC", Value=0)]
    DROP_LOTTERY_ERR_SUCC = 0,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_BOX_NOT_EXIST", Value=1)]
    DROP_LOTTERY_ERR_BOX_NOT_EXIST = 1,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_ISLAND_NOT_EXIST", Value=2)]
    DROP_LOTTERY_ERR_ISLAND_NOT_EXIST = 2,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_RESOURCE_NOT_EXIST", Value=3)]
    DROP_LOTTERY_ERR_RESOURCE_NOT_EXIST = 3,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_REQ_INVALID", Value=4)]
    DROP_LOTTERY_ERR_REQ_INVALID = 4,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_DIAMOND_NOT_ENGOUGH", Value=5)]
    DROP_LOTTERY_ERR_DIAMOND_NOT_ENGOUGH = 5,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_PAY_FAIL", Value=6)]
    DROP_LOTTERY_ERR_PAY_FAIL = 6,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_GENERATE_FAIL", Value=7)]
    DROP_LOTTERY_ERR_GENERATE_FAIL = 7,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_UPDATE_DIAMOND_FAIL", Value=8)]
    DROP_LOTTERY_ERR_UPDATE_DIAMOND_FAIL = 8,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_UPDATE_VP_FAIL", Value=9)]
    DROP_LOTTERY_ERR_UPDATE_VP_FAIL = 9,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_UPDATE_RESOURCE_FAIL", Value=10)]
    DROP_LOTTERY_ERR_UPDATE_RESOURCE_FAIL = 10,
            
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_BOX_IS_EMPTY_FAIL", Value=11)]
    DROP_LOTTERY_ERR_BOX_IS_EMPTY_FAIL = 11,
            
    /// <summary>
    /// Unlike the other result enums, this catch-all drops the FAIL suffix, but it keeps the shared
    /// value 100.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"DROP_LOTTERY_ERR_OTHER", Value=100)]
    DROP_LOTTERY_ERR_OTHER = 100
  }
  
}
