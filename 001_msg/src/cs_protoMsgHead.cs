#pragma warning disable CS1591, CS0612, CS3021
namespace msg
{
    
  /// <summary>
  /// The values run from 1 to 4 with no zero member, so default(ELogicalCommandType) is 0 and names
  /// no command. A field that was never assigned in C# holds that unnamed value rather than
  /// DEPLOYMENT.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ELogicalCommandType")]
  public enum ELogicalCommandType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_COMMAND_TYPE_DEPLOYMENT", Value=1)]
    LOGICAL_COMMAND_TYPE_DEPLOYMENT = 1, // deployment
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_COMMAND_TYPE_SKILL", Value=2)]
    LOGICAL_COMMAND_TYPE_SKILL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_COMMAND_TYPE_RETREAT", Value=3)]
    LOGICAL_COMMAND_TYPE_RETREAT = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_COMMAND_TYPE_HERO_CAST_SKILL", Value=4)]
    LOGICAL_COMMAND_TYPE_HERO_CAST_SKILL = 4,
  }
  
  /// <summary>
  /// There are only two kinds, 1 for a commands packet and 2 for a verifiers packet. Zero is
  /// unnamed, so an unset value matches neither kind.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ELogicalSyncEventType")]
  public enum ELogicalSyncEventType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_SYNC_EVENT_TYPE_COMMAND", Value=1)]
    LOGICAL_SYNC_EVENT_TYPE_COMMAND = 1, // commands packet
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_SYNC_EVENT_TYPE_VERIFIER", Value=2)]
    LOGICAL_SYNC_EVENT_TYPE_VERIFIER = 2, // verifiers packet
  }
  
  /// <summary>
  /// The three verifier kinds are 1, 2 and 3, and no member is 0, so default(ELogicalVerifierType)
  /// names no kind. Any new kind needs a fresh number, because reusing one would make old and new
  /// peers read it as different kinds.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ELogicalVerifierType")]
  public enum ELogicalVerifierType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_VERIFIER_TYPE_ESSENTIAL", Value=1)]
    LOGICAL_VERIFIER_TYPE_ESSENTIAL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_VERIFIER_TYPE_STARTBATTLE", Value=2)]
    LOGICAL_VERIFIER_TYPE_STARTBATTLE = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"LOGICAL_VERIFIER_TYPE_ENDBATTLE", Value=3)]
    LOGICAL_VERIFIER_TYPE_ENDBATTLE = 3,
  }
  
  /// <summary>
  /// kHeroStatus_Init is 0, which is the C# default, so a freshly created or zeroed status reads as
  /// Init until it is set to Ready or Dead.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EHeroStatus")]
  public enum EHeroStatus
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"kHeroStatus_Init", Value=0)]
    kHeroStatus_Init = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"kHeroStatus_Ready", Value=1)]
    kHeroStatus_Ready = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"kHeroStatus_Dead", Value=2)]
    kHeroStatus_Dead = 2,
  }
  
  /// <summary>
  /// BATTLE_NORMAL is 0 and is therefore what an unassigned EBattleType holds. FRIEND and REVENGE
  /// must be set explicitly.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattleType")]
  public enum EBattleType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_NORMAL", Value=0)]
    BATTLE_NORMAL = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_FRIEND", Value=1)]
    BATTLE_FRIEND = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_REVENGE", Value=2)]
    BATTLE_REVENGE = 2,
  }
  
  /// <summary>
  /// BATTLE_VERIFY_PASS is 0, so default(EBattleVerifyResult) compares equal to PASS. A result that
  /// nothing ever filled in cannot be told apart from a real pass by value alone.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattleVerifyResult")]
  public enum EBattleVerifyResult
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_VERIFY_PASS", Value=0)]
    BATTLE_VERIFY_PASS = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_VERIFY_ERROR", Value=1)]
    BATTLE_VERIFY_ERROR = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_VERIFY_OVERRIDE", Value=2)]
    BATTLE_VERIFY_OVERRIDE = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_VERIFY_INVALID", Value=3)]
    BATTLE_VERIFY_INVALID = 3,
  }
  
  /// <summary>
  /// BATTLE_RESULT_NONE is 0 and is the default. INVALID is 3, a separate value, so a check for "no
  /// result yet" has to test NONE and INVALID separately.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattleResult")]
  public enum EBattleResult
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RESULT_NONE", Value=0)]
    BATTLE_RESULT_NONE = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RESULT_VICTORY", Value=1)]
    BATTLE_RESULT_VICTORY = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RESULT_DEFEAT", Value=2)]
    BATTLE_RESULT_DEFEAT = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RESULT_INVALID", Value=3)]
    BATTLE_RESULT_INVALID = 3,
  }
  
  /// <summary>
  /// The values are consecutive from 0 to 7 rather than powers of two, so ORing two members
  /// together does not keep both. As bits they only combine through a shift by the value. For
  /// example, (1 &lt;&lt; 2) | (1 &lt;&lt; 5) = 4 + 32 = 36 marks both END_RESULT_FAIL and
  /// ESSENTIAL_VERIFIER_FAIL, and all eight fit in one byte.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattleSyncResultBitSet")]
  public enum EBattleSyncResultBitSet
  {
      
    /// <summary>
    /// Because this member is 0, ORing the member itself into a mask adds nothing. It only shows up
    /// through a shift, as 1 &lt;&lt; 0 = 1.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_INTERNAL_ERROR", Value=0)]
    BATTLE_SYNC_INTERNAL_ERROR = 0, // some internal errors occur
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_DESTROYED_TROOPS_FAIL", Value=1)]
    BATTLE_SYNC_DESTROYED_TROOPS_FAIL = 1, // some checks about destroyed troops fail
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_END_RESULT_FAIL", Value=2)]
    BATTLE_SYNC_END_RESULT_FAIL = 2, // the end result is different from client
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_END_FRAME_FAIL", Value=3)]
    BATTLE_SYNC_END_FRAME_FAIL = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_NO_END_VERIFIER_PKG", Value=4)]
    BATTLE_SYNC_NO_END_VERIFIER_PKG = 4, // the end verifier package is lost
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_ESSENTIAL_VERIFIER_FAIL", Value=5)]
    BATTLE_SYNC_ESSENTIAL_VERIFIER_FAIL = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_NO_START_VERIFIER_PKG", Value=6)]
    BATTLE_SYNC_NO_START_VERIFIER_PKG = 6, // the start verifier package is lost
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SYNC_AVAILABLE_TROOPS_FAIL", Value=7)]
    BATTLE_SYNC_AVAILABLE_TROOPS_FAIL = 7, // some checks about available troops fail
  }
  
  /// <summary>
  /// Only 1 and 2 are named, so 0, the C# default, matches neither FinishNow nor Stop.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ECSEndSchedMethod")]
  public enum ECSEndSchedMethod
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"kCSEndSchedMethod_FinishNow", Value=1)]
    kCSEndSchedMethod_FinishNow = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"kCSEndSchedMethod_Stop", Value=2)]
    kCSEndSchedMethod_Stop = 2,
  }
  
  /// <summary>
  /// The codes fall into groups by hundreds: 100 stands alone and 200 to 202 follow. Integer
  /// division by 100 separates the groups, for example 202 / 100 = 2 and 100 / 100 = 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ECSErrCodes")]
  public enum ECSErrCodes
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"kCSErr_DenyReqBeforeLoginSucc", Value=100)]
    kCSErr_DenyReqBeforeLoginSucc = 100,

    [global::ProtoBuf.ProtoEnum(Name=@"kCSErr_IllegalCoord", Value=200)]
    kCSErr_IllegalCoord = 200,
    [global::ProtoBuf.ProtoEnum(Name=@"kCSErr_WorkerBusy", Value=201)]
    kCSErr_WorkerBusy = 201,
    [global::ProtoBuf.ProtoEnum(Name=@"kCSErr_InsufficientResource", Value=202)]
    kCSErr_InsufficientResource = 202,
  }
  
  /// <summary>
  /// Buff kinds sit in two blocks, 1 to 10 and 101 to 106, with 11 to 100 unassigned. A test of
  /// value &gt; 100 picks out the second block, for example kBuffType_Stone = 103.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBuffType")]
  public enum EBuffType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_HeroHP", Value=1)]
    kBuffType_HeroHP = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_HeroDamage", Value=2)]
    kBuffType_HeroDamage = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_TroopHP", Value=3)]
    kBuffType_TroopHP = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_TroopDamage", Value=4)]
    kBuffType_TroopDamage = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_BuildingHP", Value=5)]
    kBuffType_BuildingHP = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_BuildingDamage", Value=6)]
    kBuffType_BuildingDamage = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_Energy", Value=7)]
    kBuffType_Energy = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_Loot", Value=8)]
    kBuffType_Loot = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_HeroAndTroopHP", Value=9)]
    kBuffType_HeroAndTroopHP = 9,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_HeroAndTroopDamage", Value=10)]
    kBuffType_HeroAndTroopDamage = 10,
    /// <summary>
    /// The second block starts at 101 rather than continuing from 11. A new member placed here
    /// should keep to the 101-and-up numbering, or a range test over 101 to 106 would not cover it.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_Gold", Value=101)]
    kBuffType_Gold = 101,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_Wood", Value=102)]
    kBuffType_Wood = 102,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_Stone", Value=103)]
    kBuffType_Stone = 103,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_Metal", Value=104)]
    kBuffType_Metal = 104,  
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_BagCurrency", Value=105)]
    kBuffType_BagCurrency = 105, 
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffType_PveDrop", Value=106)]
    kBuffType_PveDrop = 106,
  }
  
  /// <summary>
  /// The three sources are numbered 1 to 3 and no member is 0, so an unset value names no source.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBuffGenerateFrom")]
  public enum EBuffGenerateFrom
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffGenerateFrom_Hero", Value=1)]
    kBuffGenerateFrom_Hero = 1,                     
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffGenerateFrom_FriendHelp", Value=2)]
    kBuffGenerateFrom_FriendHelp = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"kBuffGenerateFrom_Activity", Value=3)]
    kBuffGenerateFrom_Activity = 3,            
  }
  
  /// <summary>
  /// BATTLE_PLATFORM_PC is 0, so an EBattlePlatForm that is never assigned reads as PC rather than
  /// as unknown.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattlePlatForm")]
  public enum EBattlePlatForm
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_PLATFORM_PC", Value=0)]
    BATTLE_PLATFORM_PC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_PLATFORM_IOS", Value=1)]
    BATTLE_PLATFORM_IOS = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_PLATFORM_ANDROID", Value=2)]
    BATTLE_PLATFORM_ANDROID = 2,
  }
  
  /// <summary>
  /// BATTLE_LOGIN_RELOGIN is 0 and is the default. Only a value explicitly set to 1 reads as
  /// RECONNECT.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattleLoginReason")]
  public enum EBattleLoginReason
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_LOGIN_RELOGIN", Value=0)]
    BATTLE_LOGIN_RELOGIN = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_LOGIN_RECONNECT", Value=1)]
    BATTLE_LOGIN_RECONNECT = 1,
  }
  
  /// <summary>
  /// Success is 0 and every failure is in 2001 to 2018; 2 tells that a whitelisted player won at once.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EBattleRetCode")]
  public enum EBattleRetCode
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_OK", Value=0)]
    BATTLE_RET_OK = 0,
    /// <summary>
    /// The failure codes run without gaps from 2001 (FAIL) to 2018 (INVALID_BATTLE), one value per
    /// member.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_FAIL", Value=2001)]
    BATTLE_RET_FAIL = 2001,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_INVALID_ISLAND", Value=2002)]
    BATTLE_RET_INVALID_ISLAND = 2002,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_MISSING_GOLD", Value=2003)]
    BATTLE_RET_MISSING_GOLD = 2003,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_MISSING_DIAMONDS", Value=2004)]
    BATTLE_RET_MISSING_DIAMONDS = 2004,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_SERIALIZE_ERROR", Value=2005)]
    BATTLE_RET_SERIALIZE_ERROR = 2005,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_PARSE_ERROR", Value=2006)]
    BATTLE_RET_PARSE_ERROR = 2006,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_DBSVR_ERROR", Value=2007)]
    BATTLE_RET_DBSVR_ERROR = 2007,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_TBUS_ERROR", Value=2008)]
    BATTLE_RET_TBUS_ERROR = 2008,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_RECORD_NOT_EXIST", Value=2009)]
    BATTLE_RET_RECORD_NOT_EXIST = 2009,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_SYNC_FAIL", Value=2010)]
    BATTLE_RET_SYNC_FAIL = 2010,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_INIT_GAMEWORLD_FAIL", Value=2011)]
    BATTLE_RET_INIT_GAMEWORLD_FAIL = 2011,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_DEFENDER_IS_ONLINE", Value=2012)]
    BATTLE_RET_DEFENDER_IS_ONLINE = 2012,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_DEFENDER_IS_BE_ATTACKING", Value=2013)]
    BATTLE_RET_DEFENDER_IS_BE_ATTACKING = 2013,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_USE_UP_BATTLETIMES", Value=2014)]
    BATTLE_RET_USE_UP_BATTLETIMES = 2014,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_BAN_PLAY", Value=2015)]
    BATTLE_RET_BAN_PLAY = 2015,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_DUPLICATE_REQ", Value=2016)]
    BATTLE_RET_DUPLICATE_REQ = 2016,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_NO_ENDGAME", Value=2017)]
    BATTLE_RET_NO_ENDGAME = 2017,
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_INVALID_BATTLE", Value=2018)]
    BATTLE_RET_INVALID_BATTLE = 2018,
    /// <summary>
    /// Declaration order does not affect values, so this member is 2 even though it is listed last.
    /// A test of ret != BATTLE_RET_OK counts it as not OK, while a test of ret &gt;= 2001 does not
    /// count it as a failure.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RET_WHITELIST_AUTO_WIN", Value=2)]
    BATTLE_RET_WHITELIST_AUTO_WIN = 2
  }
  
  /// <summary>
  /// The numbering matches ELogicalSyncEventType, 1 and 2, so a cast through int maps COMMAND to
  /// FRAME_DETAILS and VERIFIER to END_BATTLE_VERIFIER.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ETestCaseSyncEventType")]
  public enum ETestCaseSyncEventType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"TEST_CASE_SYNC_EVENT_TYPE_FRAME_DETAILS", Value=1)]
    TEST_CASE_SYNC_EVENT_TYPE_FRAME_DETAILS = 1, // commands details in every frame
    [global::ProtoBuf.ProtoEnum(Name=@"TEST_CASE_SYNC_EVENT_TYPE_END_BATTLE_VERIFIER", Value=2)]
    TEST_CASE_SYNC_EVENT_TYPE_END_BATTLE_VERIFIER = 2 // verifier for EndBattle
  }
  
  /// <summary>
  /// FRIEND_RET_OK is 0 and is the default. The failure codes run from 401 to 410 with 404 skipped,
  /// so (EFriendRetCode)404 names no member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EFriendRetCode")]
  public enum EFriendRetCode
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_OK", Value=0)]
    FRIEND_RET_OK = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_FAIL", Value=401)]
    FRIEND_RET_FAIL = 401,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_CURL_ERROR", Value=402)]
    FRIEND_RET_CURL_ERROR = 402,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_PROTO_ERROR", Value=403)]
    FRIEND_RET_PROTO_ERROR = 403,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_SERIALIZE_ERROR", Value=405)]
    FRIEND_RET_SERIALIZE_ERROR = 405,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_PARSE_ERROR", Value=406)]
    FRIEND_RET_PARSE_ERROR = 406,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_DBSVR_ERROR", Value=407)]
    FRIEND_RET_DBSVR_ERROR = 407,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_TBUS_ERROR", Value=408)]
    FRIEND_RET_TBUS_ERROR = 408,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_RECORD_NOT_EXIST", Value=409)]
    FRIEND_RET_RECORD_NOT_EXIST = 409,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RET_NEED_NOT_SHOW_SEASON_RANK", Value=410)]
    FRIEND_RET_NEED_NOT_SHOW_SEASON_RANK = 410
  }
  
  /// <summary>
  /// Except for FAIL, these values repeat the 402 to 409 numbers of EFriendRetCode, including the
  /// gap at 404. Casting through int keeps the name for those codes, for example 407 is DBSVR_ERROR
  /// in both enums.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EFriendBattleRetCode")]
  public enum EFriendBattleRetCode
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_OK", Value=0)]
    FRIEND_BATTLE_RET_OK = 0,
    /// <summary>
    /// FAIL is 4201, not 401, so (EFriendBattleRetCode)(int)EFriendRetCode.FRIEND_RET_FAIL gives
    /// 401, which names no member here. In the other direction, 4201 names nothing in
    /// EFriendRetCode.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_FAIL", Value=4201)]
    FRIEND_BATTLE_RET_FAIL = 4201,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_CURL_ERROR", Value=402)]
    FRIEND_BATTLE_RET_CURL_ERROR = 402,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_PROTO_ERROR", Value=403)]
    FRIEND_BATTLE_RET_PROTO_ERROR = 403,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_SERIALIZE_ERROR", Value=405)]
    FRIEND_BATTLE_RET_SERIALIZE_ERROR = 405,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_PARSE_ERROR", Value=406)]
    FRIEND_BATTLE_RET_PARSE_ERROR = 406,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_DBSVR_ERROR", Value=407)]
    FRIEND_BATTLE_RET_DBSVR_ERROR = 407,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_TBUS_ERROR", Value=408)]
    FRIEND_BATTLE_RET_TBUS_ERROR = 408,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_BATTLE_RET_RECORD_NOT_EXIST", Value=409)]
    FRIEND_BATTLE_RET_RECORD_NOT_EXIST = 409
  }
  
  /// <summary>
  /// SELF is 0 and is the default, so an unassigned FriendType reads as the player's own entry
  /// rather than as any kind of friend.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"FriendType")]
  public enum FriendType
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"SELF", Value=0)]
    SELF = 0, // self
    [global::ProtoBuf.ProtoEnum(Name=@"QQWX_FRIEND", Value=1)]
    QQWX_FRIEND = 1, // qqwx friend
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND", Value=2)]
    GAME_FRIEND = 2, // game friend
    [global::ProtoBuf.ProtoEnum(Name=@"SYSTEM_FRIEND", Value=3)]
    SYSTEM_FRIEND = 3, // system friend
  }
  
  /// <summary>
  /// FRIEND_MESSAGE_ERR_SUCC is 0, so a zeroed or unset code means success. The failures are the
  /// three codes from 1 to 3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"FriendMessageErrCode")]
  public enum FriendMessageErrCode
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_MESSAGE_ERR_SUCC", Value=0)]
    FRIEND_MESSAGE_ERR_SUCC = 0, // no error
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_MESSAGE_ERR_NOT_FRIEND_FAIL", Value=1)]
    FRIEND_MESSAGE_ERR_NOT_FRIEND_FAIL = 1, // not friend
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_MESSAGE_ERR_GET_MESSAGE_FAIL", Value=2)]
    FRIEND_MESSAGE_ERR_GET_MESSAGE_FAIL = 2, // get message fail
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_MESSAGE_ERR_SAVE_MESSAGE_FAIL", Value=3)]
    FRIEND_MESSAGE_ERR_SAVE_MESSAGE_FAIL = 3, // save message fail
  }
  
  /// <summary>
  /// Apart from success at 0, only 1 and 100 are named, which leaves 2 to 99 unassigned between
  /// GET_FAIL and OTHER_FAIL.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"FriendRecommendErrCode")]
  public enum FriendRecommendErrCode
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RECOMMEND_ERR_SUCC", Value=0)]
    FRIEND_RECOMMEND_ERR_SUCC = 0, // no error
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RECOMMEND_ERR_GET_FAIL", Value=1)]
    FRIEND_RECOMMEND_ERR_GET_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_RECOMMEND_ERR_OTHER_FAIL", Value=100)]
    FRIEND_RECOMMEND_ERR_OTHER_FAIL = 100,
  }

  /// <summary>
  /// Success is 0, the specific failures run without gaps from 1 to 10, and FEEDBACK_ERR_OTHER sits
  /// apart at 100. New specific codes can take 11 to 99 without touching OTHER.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"FeedbackErrCode")]
  public enum FeedbackErrCode
  {
      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_SUCC", Value = 0)]
      FEEDBACK_ERR_SUCC = 0, // no error

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_QUESTION_INVALID_FAIL", Value = 1)]
      FEEDBACK_ERR_QUESTION_INVALID_FAIL = 1, // question invalid

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_GET_QUESTION_DESC_FAIL", Value = 2)]
      FEEDBACK_ERR_GET_QUESTION_DESC_FAIL = 2, // get question desc fail

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_LEVEL_NOT_ENOUGH_FAIL", Value = 3)]
      FEEDBACK_ERR_LEVEL_NOT_ENOUGH_FAIL = 3, // level not enough

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_SAVE_PROFILE_FAIL", Value = 4)]
      FEEDBACK_ERR_SAVE_PROFILE_FAIL = 4, // save profile fail

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_GET_PROFILE_FAIL", Value = 5)]
      FEEDBACK_ERR_GET_PROFILE_FAIL = 5, // get profile fail

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_SAVE_PROFILE_TIMEOUT", Value = 6)]
      FEEDBACK_ERR_SAVE_PROFILE_TIMEOUT = 6, // save profile timeout

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_SEND_MAIL_FAIL", Value = 7)]
      FEEDBACK_ERR_SEND_MAIL_FAIL = 7, // send mail fail

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_SEND_MAIL_TIMEOUT", Value = 8)]
      FEEDBACK_ERR_SEND_MAIL_TIMEOUT = 8, // send mail timeout

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_NOT_REGISTERED_FAIL", Value = 9)]
      FEEDBACK_ERR_NOT_REGISTERED_FAIL = 9, // not registered

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_SUBMIT_REQ_PARSE_FAIL", Value = 10)]
      FEEDBACK_ERR_SUBMIT_REQ_PARSE_FAIL = 10, // parse request fail

      [global::ProtoBuf.ProtoEnum(Name = @"FEEDBACK_ERR_OTHER", Value = 100)]
      FEEDBACK_ERR_OTHER = 100, //other fail
  }

  /// <summary>
  /// The platforms are numbered 1 and 2 and no member is 0, so default(FriendPlatForm) matches
  /// neither.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"FriendPlatForm")]
  public enum FriendPlatForm
  {
      
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_PLATFORM_QQ", Value=1)]
    FRIEND_PLATFORM_QQ = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_PLATFORM_WX", Value=2)]
    FRIEND_PLATFORM_WX = 2,
  }

  /// <summary>
  /// The codes run consecutively from 3400 to 3407 and no member is 0, so this enum has no default
  /// member. Subtracting 3400 gives an index from 0 to 7, for example SERVER_RESOURCE_EXPIRE_OUT is
  /// 3407 - 3400 = 7.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"FriendHelpErrCode")]
  public enum FriendHelpErrCode
  {
      [global::ProtoBuf.ProtoEnum(Name = @"HELP_OPENID_IS_NOT_FRIEND", Value = 3400)]
      HELP_OPENID_IS_NOT_FRIEND = 3400,
      [global::ProtoBuf.ProtoEnum(Name = @"HELP_OPENID_LVL_IS_NOT_MATCH", Value = 3401)]
      HELP_OPENID_LVL_IS_NOT_MATCH = 3401,
      [global::ProtoBuf.ProtoEnum(Name = @"HELP_OPENID_FREE_HELP_TIMES_EXPIRED", Value = 3402)]
      HELP_OPENID_FREE_HELP_TIMES_EXPIRED = 3402,
      [global::ProtoBuf.ProtoEnum(Name = @"AWAKE_OPENID_IS_NOT_QQWX_FRIEND", Value = 3403)]
      AWAKE_OPENID_IS_NOT_QQWX_FRIEND = 3403,
      [global::ProtoBuf.ProtoEnum(Name = @"AWAKE_OPENID_IS_NOT_AT_TIME", Value = 3404)]
      AWAKE_OPENID_IS_NOT_AT_TIME = 3404,
      [global::ProtoBuf.ProtoEnum(Name = @"AWAKE_TIMES_ONEDAY_USEOUT", Value = 3405)]
      AWAKE_TIMES_ONEDAY_USEOUT = 3405,
      [global::ProtoBuf.ProtoEnum(Name = @"FRIENDHELP_TASK_TIMEOUT", Value = 3406)]
      FRIENDHELP_TASK_TIMEOUT = 3406,
      [global::ProtoBuf.ProtoEnum(Name = @"SERVER_RESOURCE_EXPIRE_OUT", Value = 3407)]
      SERVER_RESOURCE_EXPIRE_OUT = 3407,
  }
}

#pragma warning restore CS1591, CS0612, CS3021
