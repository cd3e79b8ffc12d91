/*
 * Announcement command ids 1501 to 1503, where the get request and reply pair up and
 * CS_ANNOUNCEMENT_NOTIFY_REQ has no reply, plus the two announcement kinds: 1 for server
 * maintenance and 2 for normal.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region CSAnnouncementCmd
	[ProtoContract(Name=@"CSAnnouncementCmd")]
	public enum CSAnnouncementCmd
	{
		
		[ProtoEnum(Name=@"CS_ANNOUNCEMENT_GET_REQ", Value=1501)]
		CS_ANNOUNCEMENT_GET_REQ = 1501,
		[ProtoEnum(Name=@"CS_ANNOUNCEMENT_GET_RES", Value=1502)]
		CS_ANNOUNCEMENT_GET_RES = 1502,
		[ProtoEnum(Name=@"CS_ANNOUNCEMENT_NOTIFY_REQ", Value=1503)]
		CS_ANNOUNCEMENT_NOTIFY_REQ = 1503
	}
	#endregion

	#region CSAnnouncementType
	[ProtoContract(Name=@"CSAnnouncementType")]
	public enum CSAnnouncementType
	{
		
		[ProtoEnum(Name=@"CS_ANNOUNCEMENT_SERVER_MAINTAIN", Value=1)]
		CS_ANNOUNCEMENT_SERVER_MAINTAIN = 1,
		[ProtoEnum(Name=@"CS_ANNOUNCEMENT_NORMAL", Value=2)]
		CS_ANNOUNCEMENT_NORMAL = 2
	}
	#endregion



	#endregion

}
