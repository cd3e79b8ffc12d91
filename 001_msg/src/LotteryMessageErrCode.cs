/*
 * Lists lottery failure codes numbered 3100 to 3103, a block clear of the 3000 mission codes;
 * there is no zero member, so default(LotteryMessageErrCode) names nothing.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"LotteryMessageErrCode")]
  public enum LotteryMessageErrCode
  {

    [global::ProtoBuf.ProtoEnum(Name=@"LOTTERY_CURRENCY_FREE_HAS_EXHAUSEED_OR_HASNOT_ARRIVE", Value=3100)]
    LOTTERY_CURRENCY_FREE_HAS_EXHAUSEED_OR_HASNOT_ARRIVE = 3100,
    [global::ProtoBuf.ProtoEnum(Name=@"LOTTERY_DIAMOND_FREE_HASNOT_ARRIVE", Value=3101)]
    LOTTERY_DIAMOND_FREE_HASNOT_ARRIVE = 3101,
    [global::ProtoBuf.ProtoEnum(Name=@"LOTTERY_SUBTRACT_DIAMOND_FAIL", Value=3102)]
    LOTTERY_SUBTRACT_DIAMOND_FAIL = 3102,
    [global::ProtoBuf.ProtoEnum(Name=@"LOTTERY_SUBTRACT_CURRENCY_OR_ADDPROP_FAIL", Value=3103)]
    LOTTERY_SUBTRACT_CURRENCY_OR_ADDPROP_FAIL = 3103
  }
}
