/*
 * Book command ids 1401 to 1404, where assemble and learn each pair a _REQ with the _RES at the
 * next number.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region CSBookCmd
	[ProtoContract(Name=@"CSBookCmd")]
	public enum CSBookCmd
	{
		
		[ProtoEnum(Name=@"CS_BOOK_ASSEMBLE_BOOK_REQ", Value=1401)]
		CS_BOOK_ASSEMBLE_BOOK_REQ = 1401,
		[ProtoEnum(Name=@"CS_BOOK_ASSEMBLE_BOOK_RES", Value=1402)]
		CS_BOOK_ASSEMBLE_BOOK_RES = 1402,
		[ProtoEnum(Name=@"CS_BOOK_LEARN_BOOK_REQ", Value=1403)]
		CS_BOOK_LEARN_BOOK_REQ = 1403,
		[ProtoEnum(Name=@"CS_BOOK_LEARN_BOOK_RES", Value=1404)]
		CS_BOOK_LEARN_BOOK_RES = 1404
	}
	#endregion



	#endregion

}
