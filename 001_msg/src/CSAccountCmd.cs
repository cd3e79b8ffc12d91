/*
 * Account command ids 1 to 9 as sent on the wire. Login, logout, get guide step and set guide step
 * each pair a _REQ with the _RES at the next number, and CS_ACCOUNT_KICK at 9 has no reply.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region CSAccountCmd
	[ProtoContract(Name=@"CSAccountCmd")]
	public enum CSAccountCmd
	{
		
		[ProtoEnum(Name=@"CS_ACCOUNT_LOGIN_REQ", Value=1)]
		CS_ACCOUNT_LOGIN_REQ = 1,
		[ProtoEnum(Name=@"CS_ACCOUNT_LOGIN_RES", Value=2)]
		CS_ACCOUNT_LOGIN_RES = 2,
		[ProtoEnum(Name=@"CS_ACCOUNT_LOGOUT_REQ", Value=3)]
		CS_ACCOUNT_LOGOUT_REQ = 3,
		[ProtoEnum(Name=@"CS_ACCOUNT_LOGOUT_RES", Value=4)]
		CS_ACCOUNT_LOGOUT_RES = 4,
		[ProtoEnum(Name=@"CS_ACCOUNT_GET_GUIDESTEP_REQ", Value=5)]
		CS_ACCOUNT_GET_GUIDESTEP_REQ = 5,
		[ProtoEnum(Name=@"CS_ACCOUNT_GET_GUIDESTEP_RES", Value=6)]
		CS_ACCOUNT_GET_GUIDESTEP_RES = 6,
		[ProtoEnum(Name=@"CS_ACCOUNT_SET_GUIDESTEP_REQ", Value=7)]
		CS_ACCOUNT_SET_GUIDESTEP_REQ = 7,
		[ProtoEnum(Name=@"CS_ACCOUNT_SET_GUIDESTEP_RES", Value=8)]
		CS_ACCOUNT_SET_GUIDESTEP_RES = 8,
		[ProtoEnum(Name=@"CS_ACCOUNT_KICK", Value=9)]
		CS_ACCOUNT_KICK = 9
	}
	#endregion

	#endregion

}
