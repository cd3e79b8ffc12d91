/*
 * Wire enums for achievements: one error code, 3200, and command ids 5301 to 5305. Each _REQ is
 * followed by its _RES at the next number, while CS_ACHIEVEMENT_ACCOMPLISH at 5301 has no pair.
 * The Value in each ProtoEnum is the number that goes on the wire.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region AchievementMessageErrCode
	[ProtoContract(Name=@"AchievementMessageErrCode")]
	public enum AchievementMessageErrCode
	{
		
		[ProtoEnum(Name=@"ACHIEVEMENT_THIS_LEVEL_HASNOT_FINISH_OR_HAS_GET_AWARD", Value=3200)]
		ACHIEVEMENT_THIS_LEVEL_HASNOT_FINISH_OR_HAS_GET_AWARD = 3200
	}
	#endregion

	#region CSAchievementCmd
	[ProtoContract(Name=@"CSAchievementCmd")]
	public enum CSAchievementCmd
	{
		
		[ProtoEnum(Name=@"CS_ACHIEVEMENT_ACCOMPLISH", Value=5301)]
		CS_ACHIEVEMENT_ACCOMPLISH = 5301,
		[ProtoEnum(Name=@"CS_ACHIEVEMENTINFO_REQ", Value=5302)]
		CS_ACHIEVEMENTINFO_REQ = 5302,
		[ProtoEnum(Name=@"CS_ACHIEVEMENTINFO_RES", Value=5303)]
		CS_ACHIEVEMENTINFO_RES = 5303,
		[ProtoEnum(Name=@"CS_ACHIEVEMENT_GETAWARD_REQ", Value=5304)]
		CS_ACHIEVEMENT_GETAWARD_REQ = 5304,
		[ProtoEnum(Name=@"CS_ACHIEVEMENT_GETAWARD_RES", Value=5305)]
		CS_ACHIEVEMENT_GETAWARD_RES = 5305
	}
	#endregion



	#endregion

}
