/*
 * Defines the result codes of mall operations as a protobuf-net enum: 0 is success, 1 to 10 name
 * specific failures such as a missing or sold-out commodity or a failed payment, and 100 is the
 * catch-all.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"MallErrCode")]
  public enum MallErrCode
  {

    /// <summary>
    /// Zero is also the enum's default, so an unassigned MallErrCode reads as MALL_ERR_SUCC.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_SUCC", Value=0)]
    MALL_ERR_SUCC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_GET_MALL_FAIL", Value=1)]
    MALL_ERR_GET_MALL_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_SAVE_MALL_FAIL", Value=2)]
    MALL_ERR_SAVE_MALL_FAIL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_COMMODITY_NOT_EXIST_FAIL", Value=3)]
    MALL_ERR_COMMODITY_NOT_EXIST_FAIL = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_COMMODITY_SOLDOUT_FAIL", Value=4)]
    MALL_ERR_COMMODITY_SOLDOUT_FAIL = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_PAY_FAIL", Value=5)]
    MALL_ERR_PAY_FAIL = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_DIAMOND_NOT_ENGOUGH", Value=6)]
    MALL_ERR_DIAMOND_NOT_ENGOUGH = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_UPDATE_BAG_FAIL", Value=7)]
    MALL_ERR_UPDATE_BAG_FAIL = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_UPDATE_RESOURCE_FAIL", Value=8)]
    MALL_ERR_UPDATE_RESOURCE_FAIL = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_GENERATE_NEW_COMMODITY_FAIL", Value=9)]
    MALL_ERR_GENERATE_NEW_COMMODITY_FAIL = 9,
    /// <summary>
    /// Value 10 is the highest specific code, so the next one would be 11, leaving 100 as the
    /// catch-all.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_NEED_REFRESH_FAIL", Value=10)]
    MALL_ERR_NEED_REFRESH_FAIL = 10,
    [global::ProtoBuf.ProtoEnum(Name=@"MALL_ERR_OTHER_FAIL", Value=100)]
    MALL_ERR_OTHER_FAIL = 100
  }
  
}
