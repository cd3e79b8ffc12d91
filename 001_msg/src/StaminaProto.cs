/*
 * Declares two protobuf-net enums for stamina: SStaminaReason records why stamina changed, and
 * StaminaErrCode is the result of a stamina operation. The reasons named cover gains, such as
 * friend gifts, task awards, level-up and purchase, and deductions, such as PVE attacks and
 * mop-ups.
 */
namespace msg
{
  /// <summary>
  /// Reasons run 1 to 10 with STAMINA_REASON_OTHER at 100; there is no zero reason, so
  /// default(SStaminaReason) names nothing.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SStaminaReason")]
  public enum SStaminaReason
  {

    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_FRIEND_GIFT", Value=1)]
    STAMINA_REASON_FRIEND_GIFT = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_TASK_AWARD", Value=2)]
    STAMINA_REASON_TASK_AWARD = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_MINIWORLD_DEDUCT", Value=3)]
    STAMINA_REASON_MINIWORLD_DEDUCT = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_PVE_ATTACK", Value=4)]
    STAMINA_REASON_PVE_ATTACK = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_PVE_MOPUP", Value=5)]
    STAMINA_REASON_PVE_MOPUP = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_ACTIVITY", Value=6)]
    STAMINA_REASON_ACTIVITY = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_MAIL_AWARD", Value=7)]
    STAMINA_REASON_MAIL_AWARD = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_AUTO_ADD", Value=8)]
    STAMINA_REASON_AUTO_ADD = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_LEVEL_UP", Value=9)]
    STAMINA_REASON_LEVEL_UP = 9,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_BUY", Value=10)]
    STAMINA_REASON_BUY = 10,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_REASON_OTHER", Value=100)]
    STAMINA_REASON_OTHER = 100
  }
  
  [global::ProtoBuf.ProtoContract(Name=@"StaminaErrCode")]
  public enum StaminaErrCode
  {

    /// <summary>
    /// Zero is success and also the enum's default; 1 to 8 name specific failures and 100 is the
    /// catch-all.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_SUCC", Value=0)]
    STAMINA_ERR_SUCC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_GET_STAMINA_FROM_DB_FAIL", Value=1)]
    STAMINA_ERR_GET_STAMINA_FROM_DB_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_SAVE_STAMINA_TO_DB_FAIL", Value=2)]
    STAMINA_ERR_SAVE_STAMINA_TO_DB_FAIL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_STAMINA_NOT_ENOUGH", Value=3)]
    STAMINA_ERR_STAMINA_NOT_ENOUGH = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_DIAMOND_NOT_ENOUGH", Value=4)]
    STAMINA_ERR_DIAMOND_NOT_ENOUGH = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_OPENTOKEN_INVALID", Value=5)]
    STAMINA_ERR_OPENTOKEN_INVALID = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_PAY_DIAMOND_FAIL", Value=6)]
    STAMINA_ERR_PAY_DIAMOND_FAIL = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_STAMINA_FULL", Value=7)]
    STAMINA_ERR_STAMINA_FULL = 7,
    /// <summary>
    /// Value 8 is the only code here that names the add reason, the kind of value listed in
    /// SStaminaReason above.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_ADD_REASON_INVALID", Value=8)]
    STAMINA_ERR_ADD_REASON_INVALID = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"STAMINA_ERR_OTHER", Value=100)]
    STAMINA_ERR_OTHER = 100
  }
  
}
