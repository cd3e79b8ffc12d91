/*
 * Defines the result codes of PVE operations as a protobuf-net enum. Zero is success and also the
 * enum's default; 1 to 17 name specific failures covering the world record, island state, attack
 * times, stamina, diamonds, drops, the open token, star rating and friend help; 100 is the
 * catch-all.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"PVEErrCode")]
  public enum PVEErrCode
  {

    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_SUCC", Value=0)]
    PVE_ERR_SUCC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_GET_WORLD_FAIL", Value=1)]
    PVE_ERR_GET_WORLD_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_SAVE_WORLD_FAIL", Value=2)]
    PVE_ERR_SAVE_WORLD_FAIL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_ISLAND_NOT_FREE_FAIL", Value=3)]
    PVE_ERR_ISLAND_NOT_FREE_FAIL = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_ATTACK_TIMES_RUNOUT_FAIL", Value=4)]
    PVE_ERR_ATTACK_TIMES_RUNOUT_FAIL = 4,
    /// <summary>
    /// Stamina has two codes, 5 for a failure while using it and 6 for too little of it; diamonds
    /// are split the same way at 12 and 13.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_USE_STAMINA_FAIL", Value=5)]
    PVE_ERR_USE_STAMINA_FAIL = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_STAMINA_NOT_ENOUGH_FAIL", Value=6)]
    PVE_ERR_STAMINA_NOT_ENOUGH_FAIL = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_UPDATE_BAG_FAIL", Value=7)]
    PVE_ERR_UPDATE_BAG_FAIL = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_ISLAND_NOT_UNLOCK_FAIL", Value=8)]
    PVE_ERR_ISLAND_NOT_UNLOCK_FAIL = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_GENERATE_DROP_ITEM_FAIL", Value=9)]
    PVE_ERR_GENERATE_DROP_ITEM_FAIL = 9,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_SAVE_RESBODY_FAIL", Value=10)]
    PVE_ERR_SAVE_RESBODY_FAIL = 10,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_SEND_BATTLE_ATTACK_FAIL", Value=11)]
    PVE_ERR_SEND_BATTLE_ATTACK_FAIL = 11,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_PAY_DIAMOND_FAIL", Value=12)]
    PVE_ERR_PAY_DIAMOND_FAIL = 12,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_DIAMOND_NOT_ENOUGH_FAIL", Value=13)]
    PVE_ERR_DIAMOND_NOT_ENOUGH_FAIL = 13,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_OPENTOKEN_INVALID_FAIL", Value=14)]
    PVE_ERR_OPENTOKEN_INVALID_FAIL = 14,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_GET_ELITE_RESET_PRICE_FAIL", Value=15)]
    PVE_ERR_GET_ELITE_RESET_PRICE_FAIL = 15,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_STAR_RATING_FAIL", Value=16)]
    PVE_ERR_STAR_RATING_FAIL = 16,
    /// <summary>
    /// Value 17 is the highest specific code; new codes would continue at 18, below the catch-all
    /// at 100.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_CHECK_FRIEND_HELP_FAIL", Value=17)]
    PVE_ERR_CHECK_FRIEND_HELP_FAIL = 17,
    [global::ProtoBuf.ProtoEnum(Name=@"PVE_ERR_OTHER_FAIL", Value=100)]
    PVE_ERR_OTHER_FAIL = 100
  }
  
}
