/*
 * Declares three protobuf-net enums used by mail messages: where a mail's award came from, the
 * result of a mail operation, and the mail's category. Only MailErrCode has a zero member, which
 * marks success; the other two start at 1, so their zero default names nothing. Each Value is the
 * number written to the wire and must stay fixed.
 */
namespace msg
{
  /// <summary>
  /// Source types run 1 to 8, with 9 unused before MAIL_AWARD_SOURCE_TYPE_OTHER at 10, so a new
  /// specific source can take 9 without renumbering.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MailAwardSourceType")]
  public enum MailAwardSourceType
  {

    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_LEAGUE", Value=1)]
    MAIL_AWARD_SOURCE_TYPE_LEAGUE = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_TOPRANK_AWARD", Value=2)]
    MAIL_AWARD_SOURCE_TYPE_TOPRANK_AWARD = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_MAINTAIN_COMPENSATE", Value=3)]
    MAIL_AWARD_SOURCE_TYPE_MAINTAIN_COMPENSATE = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_ACTIVITY", Value=4)]
    MAIL_AWARD_SOURCE_TYPE_ACTIVITY = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_FRIENDRANK_AWARD", Value=5)]
    MAIL_AWARD_SOURCE_TYPE_FRIENDRANK_AWARD = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_FRIENDHELP_HELPFRIEND", Value=6)]
    MAIL_AWARD_SOURCE_TYPE_FRIENDHELP_HELPFRIEND = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_FRIENDHELP_AWAKEFRIEND", Value=7)]
    MAIL_AWARD_SOURCE_TYPE_FRIENDHELP_AWAKEFRIEND = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_FEEDBACK_AWARD", Value=8)]
    MAIL_AWARD_SOURCE_TYPE_FEEDBACK_AWARD = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_AWARD_SOURCE_TYPE_OTHER", Value=10)]
    MAIL_AWARD_SOURCE_TYPE_OTHER = 10
  }
  
  /// <summary>
  /// Codes 1 to 5 name specific failures and 100 is the catch-all, the same layout as the other
  /// zero-based error enums in this namespace.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MailErrCode")]
  public enum MailErrCode
  {

    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_SUCC", Value=0)]
    MAIL_ERR_SUCC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_GET_MAIL_FROM_DB_FAIL", Value=1)]
    MAIL_ERR_GET_MAIL_FROM_DB_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_DEL_MAIL_FROM_DB_FAIL", Value=2)]
    MAIL_ERR_DEL_MAIL_FROM_DB_FAIL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_UPDATE_RESOURCE_FAIL", Value=3)]
    MAIL_ERR_UPDATE_RESOURCE_FAIL = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_UPDATE_MAIL_FAIL", Value=4)]
    MAIL_ERR_UPDATE_MAIL_FAIL = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_REQ_BODY_INVALID", Value=5)]
    MAIL_ERR_REQ_BODY_INVALID = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_ERR_OTHER_FAIL", Value=100)]
    MAIL_ERR_OTHER_FAIL = 100
  }
  
  /// <summary>
  /// MailType members carry a CS_ prefix in both the identifier and the Name string, and are
  /// numbered 1 to 3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MailType")]
  public enum MailType
  {

    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_TYPE_SYSTEM", Value=1)]
    CS_MAIL_TYPE_SYSTEM = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_TYPE_FRIEND", Value=2)]
    CS_MAIL_TYPE_FRIEND = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"CS_MAIL_TYPE_SECURITY", Value=3)]
    CS_MAIL_TYPE_SECURITY = 3
  }
}
