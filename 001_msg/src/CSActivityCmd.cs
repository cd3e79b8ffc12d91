/*
 * Activity command ids 5401 to 5408, made of four request and response pairs. In each pair the
 * _REQ value is odd and its _RES is the even number just after it.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region CSActivityCmd
	[ProtoContract(Name=@"CSActivityCmd")]
	public enum CSActivityCmd
	{
		
		[ProtoEnum(Name=@"CS_REGISTRATIONINFO_REQ", Value=5401)]
		CS_REGISTRATIONINFO_REQ = 5401,
		[ProtoEnum(Name=@"CS_REGISTRATIONINFO_RES", Value=5402)]
		CS_REGISTRATIONINFO_RES = 5402,
		[ProtoEnum(Name=@"CS_ACTIVITYINFO_REQ", Value=5403)]
		CS_ACTIVITYINFO_REQ = 5403,
		[ProtoEnum(Name=@"CS_ACTIVITYINFO_RES", Value=5404)]
		CS_ACTIVITYINFO_RES = 5404,
		[ProtoEnum(Name=@"CS_GETSTAMINA_REQ", Value=5405)]
		CS_GETSTAMINA_REQ = 5405,
		[ProtoEnum(Name=@"CS_GETSTAMINA_RES", Value=5406)]
		CS_GETSTAMINA_RES = 5406,
		[ProtoEnum(Name=@"CS_GETAWARD_REQ", Value=5407)]
		CS_GETAWARD_REQ = 5407,
		[ProtoEnum(Name=@"CS_GETAWARD_RES", Value=5408)]
		CS_GETAWARD_RES = 5408
	}
	#endregion



	#endregion

}
