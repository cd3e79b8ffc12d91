/*
 * Wire enums for the bag: three recruit-hero error codes, 3300 to 3302, and command ids 5101 to
 * 5113. Commands come in request and response pairs on consecutive numbers, except
 * CS_UPDATEBAG_NTF at 5103, which has no pair. Only the ProtoEnum Value is encoded, so renaming a
 * member leaves the bytes unchanged, but renumbering one breaks peers still using the old number.
 */
using ProtoBuf;

namespace msg
{
	#region Messages

	#region BagMessageErrCode
	[ProtoContract(Name=@"BagMessageErrCode")]
	public enum BagMessageErrCode
	{
		
		[ProtoEnum(Name=@"BAG_RECRUITHERO_NOT_FIND_THIS_HERO_IN_CSV", Value=3300)]
		BAG_RECRUITHERO_NOT_FIND_THIS_HERO_IN_CSV = 3300,
		[ProtoEnum(Name=@"BAG_RECRUITHERO_THE_IS_NOT_ENOUGH", Value=3301)]
		BAG_RECRUITHERO_THE_IS_NOT_ENOUGH = 3301,
		[ProtoEnum(Name=@"BAG_RECRUITHERO_THE_HERO_HAS_RECRUIT_BEFORE", Value=3302)]
		BAG_RECRUITHERO_THE_HERO_HAS_RECRUIT_BEFORE = 3302
	}
	#endregion

	#region CSBagCmd
	[ProtoContract(Name=@"CSBagCmd")]
	public enum CSBagCmd
	{
		
		[ProtoEnum(Name=@"CS_BAGINFO_REQ", Value=5101)]
		CS_BAGINFO_REQ = 5101,
		[ProtoEnum(Name=@"CS_BAGINFO_RES", Value=5102)]
		CS_BAGINFO_RES = 5102,
		[ProtoEnum(Name=@"CS_UPDATEBAG_NTF", Value=5103)]
		CS_UPDATEBAG_NTF = 5103,
		[ProtoEnum(Name=@"CS_RECRUITHERO_REQ", Value=5104)]
		CS_RECRUITHERO_REQ = 5104,
		[ProtoEnum(Name=@"CS_RECRUITHERO_RES", Value=5105)]
		CS_RECRUITHERO_RES = 5105,
		[ProtoEnum(Name=@"CS_HEROINFO_REQ", Value=5106)]
		CS_HEROINFO_REQ = 5106,
		[ProtoEnum(Name=@"CS_HEROINFO_RES", Value=5107)]
		CS_HEROINFO_RES = 5107,
		[ProtoEnum(Name=@"CS_SALEPROP_REQ", Value=5108)]
		CS_SALEPROP_REQ = 5108,
		[ProtoEnum(Name=@"CS_SALEPROP_RES", Value=5109)]
		CS_SALEPROP_RES = 5109,
		[ProtoEnum(Name=@"CS_DEDUCTPROP_REQ", Value=5110)]
		CS_DEDUCTPROP_REQ = 5110,
		[ProtoEnum(Name=@"CS_DEDUCTPROP_RES", Value=5111)]
		CS_DEDUCTPROP_RES = 5111,
		[ProtoEnum(Name=@"CS_BAG_CURRENCY_BUY_REQ", Value=5112)]
		CS_BAG_CURRENCY_BUY_REQ = 5112,
		[ProtoEnum(Name=@"CS_BAG_CURRENCY_BUY_RES", Value=5113)]
		CS_BAG_CURRENCY_BUY_RES = 5113
	}
	#endregion



	#endregion

}
