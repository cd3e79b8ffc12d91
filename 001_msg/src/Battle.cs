/*
 * Wire enums for battles: which side won, which side a player is on, and command ids from 2101 to
 * 2112. BattleResult and BattleRole both number their two members 1 and 2, with no member for 0,
 * so default(BattleResult) or default(BattleRole) in C# has no name. Each _REQ pairs with the _RES
 * one number above it, and CS_BATTLE_STATISTICS_NTF at 2107 stands alone.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region BattleResult
	[ProtoContract(Name=@"BattleResult")]
	public enum BattleResult
	{
		
		[ProtoEnum(Name=@"ATTACKER_WIN", Value=1)]
		ATTACKER_WIN = 1,
		[ProtoEnum(Name=@"DEFENDER_WIN", Value=2)]
		DEFENDER_WIN = 2
	}
	#endregion

	#region BattleRole
	[ProtoContract(Name=@"BattleRole")]
	public enum BattleRole
	{
		
		[ProtoEnum(Name=@"AS_ATTACKER", Value=1)]
		AS_ATTACKER = 1,
		[ProtoEnum(Name=@"AS_DEFENDER", Value=2)]
		AS_DEFENDER = 2
	}
	#endregion

	#region CSBattleCmd
	[ProtoContract(Name=@"CSBattleCmd")]
	public enum CSBattleCmd
	{
		
		[ProtoEnum(Name=@"CS_BATTLE_LOGICAL_SYNC_EVENT_REQ", Value=2101)]
		CS_BATTLE_LOGICAL_SYNC_EVENT_REQ = 2101,
		[ProtoEnum(Name=@"CS_BATTLE_LOGICAL_SYNC_EVENT_RES", Value=2102)]
		CS_BATTLE_LOGICAL_SYNC_EVENT_RES = 2102,
		[ProtoEnum(Name=@"CS_BATTLE_SCOUT_REQ", Value=2103)]
		CS_BATTLE_SCOUT_REQ = 2103,
		[ProtoEnum(Name=@"CS_BATTLE_SCOUT_RES", Value=2104)]
		CS_BATTLE_SCOUT_RES = 2104,
		[ProtoEnum(Name=@"CS_BATTLE_ATTACK_REQ", Value=2105)]
		CS_BATTLE_ATTACK_REQ = 2105,
		[ProtoEnum(Name=@"CS_BATTLE_ATTACK_RES", Value=2106)]
		CS_BATTLE_ATTACK_RES = 2106,
		[ProtoEnum(Name=@"CS_BATTLE_STATISTICS_NTF", Value=2107)]
		CS_BATTLE_STATISTICS_NTF = 2107,
		/// <summary>
		/// Numbering resumes at 2109, so no member of this enum has the value 2108.
		/// </summary>
		[ProtoEnum(Name=@"CS_BATTLE_GET_TEST_CASE_REQ", Value=2109)]
		CS_BATTLE_GET_TEST_CASE_REQ = 2109,
		[ProtoEnum(Name=@"CS_BATTLE_GET_TEST_CASE_RES", Value=2110)]
		CS_BATTLE_GET_TEST_CASE_RES = 2110,
		[ProtoEnum(Name=@"CS_BATTLE_TEST_CASE_SYNC_REQ", Value=2111)]
		CS_BATTLE_TEST_CASE_SYNC_REQ = 2111,
		[ProtoEnum(Name=@"CS_BATTLE_TEST_CASE_SYNC_RES", Value=2112)]
		CS_BATTLE_TEST_CASE_SYNC_RES = 2112
	}
	#endregion



	#endregion

}
