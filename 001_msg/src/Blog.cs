/*
 * Wire enums for bans, with three kinds numbered 1 to 3, and for blog statistics and detail
 * commands, 801 to 804, where each _REQ is answered by the _RES one number above it.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region BanType
	[ProtoContract(Name=@"BanType")]
	public enum BanType
	{
		
		[ProtoEnum(Name=@"BAN_ROLE", Value=1)]
		BAN_ROLE = 1,
		[ProtoEnum(Name=@"BAN_PLAY", Value=2)]
		BAN_PLAY = 2,
		[ProtoEnum(Name=@"BAN_INCOME", Value=3)]
		BAN_INCOME = 3
	}
	#endregion

	#region CSBlogCmd
	[ProtoContract(Name=@"CSBlogCmd")]
	public enum CSBlogCmd
	{
		
		[ProtoEnum(Name=@"CS_GET_BLOG_STATISTIC_REQ", Value=801)]
		CS_GET_BLOG_STATISTIC_REQ = 801,
		[ProtoEnum(Name=@"CS_GET_BLOG_STATISTIC_RES", Value=802)]
		CS_GET_BLOG_STATISTIC_RES = 802,
		[ProtoEnum(Name=@"CS_GET_BLOG_DETAIL_REQ", Value=803)]
		CS_GET_BLOG_DETAIL_REQ = 803,
		[ProtoEnum(Name=@"CS_GET_BLOG_DETAIL_RES", Value=804)]
		CS_GET_BLOG_DETAIL_RES = 804
	}
	#endregion

	#endregion

}
