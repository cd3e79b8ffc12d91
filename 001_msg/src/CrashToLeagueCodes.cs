/*
 * Defines the integer codes that client and server exchange, as protobuf-net enums with no logic
 * of their own. Each member's ProtoEnum Value repeats its C# constant, so the schema, the wire and
 * the code all use one number. The *Cmd enums each take a separate block of hundreds, so a bare
 * integer matches at most one command member here. In nearly every block the request is odd and
 * its reply is the next even number. The remaining enums are result or reason codes whose small
 * values overlap each other and CS_HEARTBEAT's 0, so such a number can only be read together with
 * its type.
 */
namespace msg
{
    /// <summary>
    /// ProtoContract's Name is the enum's name in the protobuf schema; the wire carries only member
    /// numbers. Crash codes use the 37xx block, one pair: request 3701, reply 3701 + 1 = 3702.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSCrashCmd")]
    public enum CSCrashCmd
    {

        /// <summary>
        /// Keep Value equal to the constant on the next line, so the number protobuf-net maps and
        /// the number the code compares stay the same.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_CRASH_REPORT_REQ", Value=3701)]
        CS_CRASH_REPORT_REQ = 3701,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CS_CRASH_REPORT_RES", Value=3702)]
        CS_CRASH_REPORT_RES = 3702
    }
	
	
    /// <summary>
    /// Friend codes use the 41xx block, which sits directly above the 40xx recommend block without
    /// overlap. The REQ/RES pairs here start at 4103, each reply being its request plus one (4109 →
    /// 4110).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSFriendCmd")]
    public enum CSFriendCmd
    {

        /// <summary>
        /// 4101 and 4102 are not a request and reply: one is a heartbeat notification, the other a
        /// common error response, and both come before the first REQ.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_NTF_HEARTBEAT", Value=4101)]
        FRIEND_NTF_HEARTBEAT = 4101,
			
        [global::ProtoBuf.ProtoEnum(Name=@"FRIEND_COMMERR_CODE_RSP", Value=4102)]
        FRIEND_COMMERR_CODE_RSP = 4102,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDS_REQ", Value=4103)]
        CS_GET_FRIENDS_REQ = 4103,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDS_RES", Value=4104)]
        CS_GET_FRIENDS_RES = 4104,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDS_OPENID_REQ", Value=4105)]
        CS_GET_FRIENDS_OPENID_REQ = 4105,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDS_OPENID_RES", Value=4106)]
        CS_GET_FRIENDS_OPENID_RES = 4106,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDS_DETAIL_REQ", Value=4107)]
        CS_GET_FRIENDS_DETAIL_REQ = 4107,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDS_DETAIL_RES", Value=4108)]
        CS_GET_FRIENDS_DETAIL_RES = 4108,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_STRANGERS_DETAIL_REQ", Value=4109)]
        CS_GET_STRANGERS_DETAIL_REQ = 4109,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_STRANGERS_DETAIL_RES", Value=4110)]
        CS_GET_STRANGERS_DETAIL_RES = 4110
    }
    
	
    /// <summary>
    /// Friend-help codes use the 35xx block: the list pair is 3501/3502, and each even value
    /// replies to the odd member before it.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSFriendHelpCmd")]
    public enum CSFriendHelpCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDHELP_LIST_REQ", Value=3501)]
        CS_GET_FRIENDHELP_LIST_REQ = 3501,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDHELP_LIST_RES", Value=3502)]
        CS_GET_FRIENDHELP_LIST_RES = 3502,
			
        /// <summary>
        /// This odd member is a notification (NTF) rather than a REQ, yet 3504 below is its paired
        /// RES; the same holds for 3505/3506.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_AWAKE_FRIEND_NTF", Value=3503)]
        CS_AWAKE_FRIEND_NTF = 3503,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_AWAKE_FRIEND_RES", Value=3504)]
        CS_AWAKE_FRIEND_RES = 3504,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_QUIT_FRIENDHELP_NTF", Value=3505)]
        CS_QUIT_FRIENDHELP_NTF = 3505,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_QUIT_FRIENDHELP_RES", Value=3506)]
        CS_QUIT_FRIENDHELP_RES = 3506
    }
    
	
    /// <summary>
    /// Friend-rank codes use the 24xx block, with one pair, 2401 and 2402.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSFriendRankCmd")]
    public enum CSFriendRankCmd
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDRANK_REQ", Value=2401)]
        CS_GET_FRIENDRANK_REQ = 2401,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIENDRANK_RES", Value=2402)]
        CS_GET_FRIENDRANK_RES = 2402
    }
	
    /// <summary>
    /// Friend-battle codes use the 23xx block: three pairs, 2301/2302, 2303/2304 and 2305/2306,
    /// each reply one above its request.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSFriendBattleCmd")]
    public enum CSFriendBattleCmd
    {
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_BATTLE_SCOUT_REQ", Value=2301)]
        CS_FRIEND_BATTLE_SCOUT_REQ = 2301,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_BATTLE_SCOUT_RES", Value=2302)]
        CS_FRIEND_BATTLE_SCOUT_RES = 2302,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_BATTLE_ATTACK_REQ", Value=2303)]
        CS_FRIEND_BATTLE_ATTACK_REQ = 2303,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_BATTLE_ATTACK_RES", Value=2304)]
        CS_FRIEND_BATTLE_ATTACK_RES = 2304,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_BATTLE_GET_FRIENDS_REQ", Value=2305)]
        CS_FRIEND_BATTLE_GET_FRIENDS_REQ = 2305,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_BATTLE_GET_FRIENDS_RES", Value=2306)]
        CS_FRIEND_BATTLE_GET_FRIENDS_RES = 2306
    }
	
    /// <summary>
    /// Recommend codes use the 40xx block, one pair; it ends at 4002, well below the friend block's
    /// first code, 4101.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSFriendRecommendCmd")]
    public enum CSFriendRecommendCmd
    {
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_RECOMMEND_GET_REQ", Value=4001)]
        CS_FRIEND_RECOMMEND_GET_REQ = 4001,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_RECOMMEND_GET_RES", Value=4002)]
        CS_FRIEND_RECOMMEND_GET_RES = 4002
    }
	
	/// <summary>
	/// Global-rank codes use the 5xx block: two pairs, 501/502 and 503/504.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CSGlobRankCmd")]
    public enum CSGlobRankCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_RANKLIST_REQ", Value=501)]
        CS_GET_RANKLIST_REQ = 501,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_RANKLIST_RES", Value=502)]
        CS_GET_RANKLIST_RES = 502,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_UPDATE_CUP_REQ", Value=503)]
        CS_UPDATE_CUP_REQ = 503,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_UPDATE_CUP_RES", Value=504)]
        CS_UPDATE_CUP_RES = 504
    }
	
	/// <summary>
	/// Friend-message codes use the 19xx block, running 1901–1905 and then 1907–1908.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CSFriendMessageCmd")]
    public enum CSFriendMessageCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_SEND_FRIEND_MESSAGE_REQ", Value=1901)]
        CS_SEND_FRIEND_MESSAGE_REQ = 1901,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SEND_FRIEND_MESSAGE_RES", Value=1902)]
        CS_SEND_FRIEND_MESSAGE_RES = 1902,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIEND_MESSAGE_REQ", Value=1903)]
        CS_GET_FRIEND_MESSAGE_REQ = 1903,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_FRIEND_MESSAGE_RES", Value=1904)]
        CS_GET_FRIEND_MESSAGE_RES = 1904,
			
        /// <summary>
        /// 1905 is a notification with no reply member, so the next request starts on the following
        /// odd number, 1907, and 1906 has no member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FRIEND_MESSAGE_NOTIFY", Value=1905)]
        CS_FRIEND_MESSAGE_NOTIFY = 1905,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_NEW_FRIEND_MESSAGE_NUM_REQ", Value=1907)]
        CS_GET_NEW_FRIEND_MESSAGE_NUM_REQ = 1907,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GET_NEW_FRIEND_MESSAGE_NUM_RES", Value=1908)]
        CS_GET_NEW_FRIEND_MESSAGE_NUM_RES = 1908
    }
	
    /// <summary>
    /// The only command enum with a member at 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSHeartbeatCmd")]
    public enum CSHeartbeatCmd
    {

        /// <summary>
        /// Because this is 0, default(CSHeartbeatCmd) is already CS_HEARTBEAT; the same 0 is
        /// CS_BOOK_ERR_SUCC, so the type must be known to read the number.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_HEARTBEAT", Value=0)]
        CS_HEARTBEAT = 0
    }
    
	
    /// <summary>
    /// Hero codes use the 13xx block: level, star and star-equip operations, each REQ odd and its
    /// RES = REQ + 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSHeroCmd")]
    public enum CSHeroCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_HERO_UPGRADE_LVL_REQ", Value=1301)]
        CS_HERO_UPGRADE_LVL_REQ = 1301,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_HERO_UPGRADE_LVL_RES", Value=1302)]
        CS_HERO_UPGRADE_LVL_RES = 1302,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_HERO_UPGRADE_STAR_REQ", Value=1303)]
        CS_HERO_UPGRADE_STAR_REQ = 1303,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_HERO_UPGRADE_STAR_RES", Value=1304)]
        CS_HERO_UPGRADE_STAR_RES = 1304,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_HERO_COMBINE_STAREQUIP_REQ", Value=1305)]
        CS_HERO_COMBINE_STAREQUIP_REQ = 1305,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_HERO_COMBINE_STAREQUIP_RES", Value=1306)]
        CS_HERO_COMBINE_STAREQUIP_RES = 1306
    }
    
	
    /// <summary>
    /// Home codes use the 1xx block, the largest shown. Values 101–136 follow declaration order,
    /// while the SPEEDUP pairs take 137–144 but are declared beside the operation they speed up.
    /// Declaration order never affects a number, so a new member must take a value no member uses
    /// yet (145 or above in this block).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSHomeCmd")]
    public enum CSHomeCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_LOAD_HOME_REQ", Value=101)]
        CS_LOAD_HOME_REQ = 101,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LOAD_HOME_RES", Value=102)]
        CS_LOAD_HOME_RES = 102,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_ARRANGE_HOME_REQ", Value=103)]
        CS_ARRANGE_HOME_REQ = 103,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_ARRANGE_HOME_RES", Value=104)]
        CS_ARRANGE_HOME_RES = 104,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_CREATE_BUILDING_REQ", Value=105)]
        CS_CREATE_BUILDING_REQ = 105,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_CREATE_BUILDING_RES", Value=106)]
        CS_CREATE_BUILDING_RES = 106,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_CREATE_BUILDING_REQ", Value=107)]
        CS_END_CREATE_BUILDING_REQ = 107,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_CREATE_BUILDING_RES", Value=108)]
        CS_END_CREATE_BUILDING_RES = 108,
			
        /// <summary>
        /// Declared here, but numbered after CS_LOAD_VICTORY_POINT_RES (136): building-create
        /// speedup is 137/138, above every non-speedup home code.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_CREATE_BUILDING_REQ", Value=137)]
        CS_SPEEDUP_CREATE_BUILDING_REQ = 137,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_CREATE_BUILDING_RES", Value=138)]
        CS_SPEEDUP_CREATE_BUILDING_RES = 138,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_UPGRADE_BUILDING_REQ", Value=109)]
        CS_UPGRADE_BUILDING_REQ = 109,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_UPGRADE_BUILDING_RES", Value=110)]
        CS_UPGRADE_BUILDING_RES = 110,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_UPGRADE_BUILDING_REQ", Value=111)]
        CS_END_UPGRADE_BUILDING_REQ = 111,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_UPGRADE_BUILDING_RES", Value=112)]
        CS_END_UPGRADE_BUILDING_RES = 112,
			
        /// <summary>
        /// Second speedup pair, 139/140. The four speedup pairs are numbered in the order building
        /// create, building upgrade, research, troop production, from 137 to 144.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_UPGRADE_BUILDING_REQ", Value=139)]
        CS_SPEEDUP_UPGRADE_BUILDING_REQ = 139,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_UPGRADE_BUILDING_RES", Value=140)]
        CS_SPEEDUP_UPGRADE_BUILDING_RES = 140,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_ENHANCE_STATUE_REQ", Value=113)]
        CS_ENHANCE_STATUE_REQ = 113,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_ENHANCE_STATUE_RES", Value=114)]
        CS_ENHANCE_STATUE_RES = 114,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_RECLAIM_STATUE_REQ", Value=115)]
        CS_RECLAIM_STATUE_REQ = 115,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_RECLAIM_STATUE_RES", Value=116)]
        CS_RECLAIM_STATUE_RES = 116,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_RESEARCH_REQ", Value=117)]
        CS_RESEARCH_REQ = 117,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_RESEARCH_RES", Value=118)]
        CS_RESEARCH_RES = 118,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_RESEARCH_REQ", Value=119)]
        CS_END_RESEARCH_REQ = 119,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_RESEARCH_RES", Value=120)]
        CS_END_RESEARCH_RES = 120,
			
        /// <summary>
        /// Research speedup, 141/142, is numbered right after the building-upgrade speedup, not
        /// next to research's own 117–120.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_RESEARCH_REQ", Value=141)]
        CS_SPEEDUP_RESEARCH_REQ = 141,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_RESEARCH_RES", Value=142)]
        CS_SPEEDUP_RESEARCH_RES = 142,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_COLLECT_MINE_REQ", Value=121)]
        CS_COLLECT_MINE_REQ = 121,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_COLLECT_MINE_RES", Value=122)]
        CS_COLLECT_MINE_RES = 122,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_REMOVE_OBSTACLE_REQ", Value=123)]
        CS_REMOVE_OBSTACLE_REQ = 123,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_REMOVE_OBSTACLE_RES", Value=124)]
        CS_REMOVE_OBSTACLE_RES = 124,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_PRODUCE_TROOP_REQ", Value=125)]
        CS_PRODUCE_TROOP_REQ = 125,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_PRODUCE_TROOP_RES", Value=126)]
        CS_PRODUCE_TROOP_RES = 126,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_PRODUCE_TROOP_REQ", Value=127)]
        CS_END_PRODUCE_TROOP_REQ = 127,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_PRODUCE_TROOP_RES", Value=128)]
        CS_END_PRODUCE_TROOP_RES = 128,
			
        /// <summary>
        /// Troop speedup, 143/144, holds the highest values in the block.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_PRODUCE_TROOP_REQ", Value=143)]
        CS_SPEEDUP_PRODUCE_TROOP_REQ = 143,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_SPEEDUP_PRODUCE_TROOP_RES", Value=144)]
        CS_SPEEDUP_PRODUCE_TROOP_RES = 144,
        
        /// <summary>
        /// The hero purchase and upgrade pairs, 129–134, have no SPEEDUP counterpart in this enum.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BUY_HERO_REQ", Value=129)]
        CS_BUY_HERO_REQ = 129,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BUY_HERO_RES", Value=130)]
        CS_BUY_HERO_RES = 130,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_UPGRADE_HERO_REQ", Value=131)]
        CS_UPGRADE_HERO_REQ = 131,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_UPGRADE_HERO_RES", Value=132)]
        CS_UPGRADE_HERO_RES = 132,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_UPGRADE_HERO_REQ", Value=133)]
        CS_END_UPGRADE_HERO_REQ = 133,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_END_UPGRADE_HERO_RES", Value=134)]
        CS_END_UPGRADE_HERO_RES = 134,
        
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LOAD_VICTORY_POINT_REQ", Value=135)]
        CS_LOAD_VICTORY_POINT_REQ = 135,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LOAD_VICTORY_POINT_RES", Value=136)]
        CS_LOAD_VICTORY_POINT_RES = 136
    }

    
    /// <summary>
    /// Game-friend codes use the 18xx block, running 1801–1811 and then 1813–1816.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSGameFriendCmd")]
    public enum CSGameFriendCmd
    {
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_ADD_REQ", Value=1801)]
        CS_GAME_FRIEND_ADD_REQ = 1801,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_ADD_RES", Value=1802)]
        CS_GAME_FRIEND_ADD_RES = 1802,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_GET_MESSAGE_REQ", Value=1803)]
        CS_GAME_FRIEND_GET_MESSAGE_REQ = 1803,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_GET_MESSAGE_RES", Value=1804)]
        CS_GAME_FRIEND_GET_MESSAGE_RES = 1804,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_ADD_ANSWER_REQ", Value=1805)]
        CS_GAME_FRIEND_ADD_ANSWER_REQ = 1805,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_ADD_ANSWER_RES", Value=1806)]
        CS_GAME_FRIEND_ADD_ANSWER_RES = 1806,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_DEL_FRIEND_REQ", Value=1807)]
        CS_GAME_FRIEND_DEL_FRIEND_REQ = 1807,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_DEL_FRIEND_RES", Value=1808)]
        CS_GAME_FRIEND_DEL_FRIEND_RES = 1808,
		
		[global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_IS_FRIEND_REQ", Value=1809)]
        CS_GAME_FRIEND_IS_FRIEND_REQ = 1809,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_IS_FRIEND_RES", Value=1810)]
        CS_GAME_FRIEND_IS_FRIEND_RES = 1810,
            
        /// <summary>
        /// 1811 is odd like the requests but is a notification with no reply, so the next request
        /// uses 1813 and 1812 has no member, the same gap as 1905/1906 in CSFriendMessageCmd.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_ADD_MESSAGE_NOTIFY", Value=1811)]
        CS_GAME_FRIEND_ADD_MESSAGE_NOTIFY = 1811,
		
		[global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_GET_FRIENDS_REQ", Value=1813)]
        CS_GAME_FRIEND_GET_FRIENDS_REQ = 1813,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_GET_FRIENDS_RES", Value=1814)]
        CS_GAME_FRIEND_GET_FRIENDS_RES = 1814,
		
		[global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_GET_NEW_MESSAGE_NUM_REQ", Value=1815)]
        CS_GAME_FRIEND_GET_NEW_MESSAGE_NUM_REQ =1815,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_GET_NEW_MESSAGE_NUM_RES", Value=1816)]
        CS_GAME_FRIEND_GET_NEW_MESSAGE_NUM_RES = 1816
    }
    
    /// <summary>
    /// A reason code, not a command. Its single member, 1, has the same number as
    /// CS_KICK_REASON_UNKNOWN. default(CSGameFriendDelReason) is 0, which names no member.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSGameFriendDelReason")]
    public enum CSGameFriendDelReason
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_GAME_FRIEND_REASON_QQWX_FRIEND", Value=1)]
        CS_GAME_FRIEND_REASON_QQWX_FRIEND = 1
    }

    
    /// <summary>
    /// League codes use the 12xx block, running 1201–1205 and then 1207–1208.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSLeagueCmd")]
    public enum CSLeagueCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_GET_AWARD_INFO_REQ", Value=1201)]
        CS_LEAGUE_GET_AWARD_INFO_REQ = 1201,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_GET_AWARD_INFO_RES", Value=1202)]
        CS_LEAGUE_GET_AWARD_INFO_RES = 1202,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_VISIT_REQ", Value=1203)]
        CS_LEAGUE_VISIT_REQ = 1203,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_VISIT_RES", Value=1204)]
        CS_LEAGUE_VISIT_RES = 1204,
		
        /// <summary>
        /// 1205 is a notification with no reply member, so the group-info pair starts at 1207, and
        /// 1206 has no member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_NOTIFY_RANK_CHANGED", Value=1205)]
        CS_LEAGUE_NOTIFY_RANK_CHANGED = 1205,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_GET_GROUP_INFO_REQ", Value=1207)]
        CS_LEAGUE_GET_GROUP_INFO_REQ = 1207,
		
        [global::ProtoBuf.ProtoEnum(Name=@"CS_LEAGUE_GET_GROUP_INFO_RES", Value=1208)]
        CS_LEAGUE_GET_GROUP_INFO_RES = 1208
    }
	
	/// <summary>
	/// Result codes rather than commands: 0 means success, and every named failure is greater than
	/// 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CSBookErrCode")]
    public enum CSBookErrCode
    {
        /// <summary>
        /// Because success is 0, default(CSBookErrCode) reads as success.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_SUCC", Value=0)]
	    CS_BOOK_ERR_SUCC=0,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_GET_BAG_FAIL", Value=1)]
        CS_BOOK_ERR_GET_BAG_FAIL=1,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_BALANCE_NOT_ENOUGH", Value=2)]
        CS_BOOK_ERR_BALANCE_NOT_ENOUGH = 2,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_MATERIAL_NOT_ENOUGH", Value=3)]
        CS_BOOK_ERR_MATERIAL_NOT_ENOUGH = 3,
	
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_BOOK_ID_INVALID", Value=4)]
        CS_BOOK_ERR_BOOK_ID_INVALID=4,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_SAVE_BAG_FAIL", Value=5)]
        CS_BOOK_ERR_SAVE_BAG_FAIL =5,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_HERO_NOT_EXIST", Value=6)]
        CS_BOOK_ERR_HERO_NOT_EXIST=6,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_HERO_LEVEL_NOT_ENOUGH", Value=7)]
        CS_BOOK_ERR_HERO_LEVEL_NOT_ENOUGH = 7,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_BOOK_POS_INVALID", Value=8)]
        CS_BOOK_ERR_BOOK_POS_INVALID=8,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_BOOK_TYPE_INVALID", Value=9)]
        CS_BOOK_ERR_BOOK_TYPE_INVALID=9,
	    
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_GET_HERO_FAIL", Value=10)]
        CS_BOOK_ERR_GET_HERO_FAIL=10,
	
        /// <summary>
        /// 20 rather than 11, so 11–19 have no member; in C#, casting any such integer to this enum
        /// gives a value that matches no named member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_BOOK_ERR_OTHER_FAIL", Value=20)]
        CS_BOOK_ERR_OTHER_FAIL=20
    }
	
	/// <summary>
	/// Diamond codes use the 39xx block: 3901/3902 form a REQ/RES pair.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CSDiamondCmd")]
    public enum CSDiamondCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_DIAMOND_RECHARGE_REPORT_REQ", Value=3901)]
        CS_DIAMOND_RECHARGE_REPORT_REQ = 3901,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_DIAMOND_RECHARGE_REPORT_RES", Value=3902)]
        CS_DIAMOND_RECHARGE_REPORT_RES = 3902,
		
        /// <summary>
        /// Named REQ, but no RES member follows it in this enum.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CS_DIAMOND_CHANGE_NOTIFY_REQ", Value=3903)]
        CS_DIAMOND_CHANGE_NOTIFY_REQ = 3903
    }
    
    /// <summary>
    /// Kick reasons start at 1 with UNKNOWN, so default(CSKickReason), 0, names no member; 1–6 are
    /// contiguous, so casting any integer from 1 to 6 gives a named reason.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSKickReason")]
    public enum CSKickReason
    {
        [global::ProtoBuf.ProtoEnum(Name=@"CS_KICK_REASON_UNKNOWN", Value=1)]
        CS_KICK_REASON_UNKNOWN = 1,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_KICK_REASON_SERVER_MAINTENANCE", Value=2)]
        CS_KICK_REASON_SERVER_MAINTENANCE = 2,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_KICK_REASON_MULTI_LOGIN", Value=3)]
        CS_KICK_REASON_MULTI_LOGIN = 3,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_KICK_REASON_ONLINE_TOO_LONG", Value=4)]
        CS_KICK_REASON_ONLINE_TOO_LONG = 4,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_KICK_REASON_SERVER_ERR", Value=5)]
        CS_KICK_REASON_SERVER_ERR = 5,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_KICK_REASON_HACKER", Value=6)]
        CS_KICK_REASON_HACKER = 6
    }
	
	/// <summary>
	/// Feedback codes use the 38xx block: two pairs, load 3801/3802 and submit 3803/3804.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CSFeedbackCmd")]
    public enum CSFeedbackCmd
    {

        [global::ProtoBuf.ProtoEnum(Name=@"CS_FEEDBACK_LOAD_REQ", Value=3801)]
        CS_FEEDBACK_LOAD_REQ = 3801,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FEEDBACK_LOAD_RES", Value=3802)]
        CS_FEEDBACK_LOAD_RES = 3802,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FEEDBACK_SUBMIT_REQ", Value=3803)]
        CS_FEEDBACK_SUBMIT_REQ = 3803,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_FEEDBACK_SUBMIT_RES", Value=3804)]
        CS_FEEDBACK_SUBMIT_RES = 3804
    }
    
	/// <summary>
	/// Drop-lottery codes use the 17xx block: box use 1701/1702 and buy 1703/1704. This block sits
	/// next to the 18xx and 19xx blocks without overlap.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CSDropLotteryCmd")]
    public enum CSDropLotteryCmd
    {   
        
        [global::ProtoBuf.ProtoEnum(Name=@"CS_DROP_LOTTERY_BOX_USE_REQ", Value=1701)]
        CS_DROP_LOTTERY_BOX_USE_REQ = 1701,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_DROP_LOTTERY_BOX_USE_RES", Value=1702)]
        CS_DROP_LOTTERY_BOX_USE_RES = 1702,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_DROP_LOTTERY_BUY_REQ", Value=1703)]
        CS_DROP_LOTTERY_BUY_REQ = 1703,
			
        [global::ProtoBuf.ProtoEnum(Name=@"CS_DROP_LOTTERY_BUY_RES", Value=1704)]
        CS_DROP_LOTTERY_BUY_RES = 1704
    }
}
