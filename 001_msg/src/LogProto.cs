/*
 * Declares two protobuf-net enums: result codes for log operations and the kind of log entry.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"LogErrCode")]
  public enum LogErrCode
  {

    [global::ProtoBuf.ProtoEnum(Name=@"LOG_ERR_SUCC", Value=0)]
    LOG_ERR_SUCC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"LOG_ERR_GET_LOG_FROMDB_FAIL", Value=1)]
    LOG_ERR_GET_LOG_FROMDB_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"LOG_ERR_UPDATE_LOG_FAIL", Value=2)]
    LOG_ERR_UPDATE_LOG_FAIL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"LOG_ERR_UPDATE_DIAMOND_FAIL", Value=3)]
    LOG_ERR_UPDATE_DIAMOND_FAIL = 3,
    /// <summary>
    /// LOG_ERR_OTHER uses 100, set apart from the sequential codes 0 to 3, so further specific
    /// codes fit between them.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"LOG_ERR_OTHER", Value=100)]
    LOG_ERR_OTHER = 100
  }
  
  /// <summary>
  /// LogType starts at 1, so default(LogType) is 0 and matches no member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"LogType")]
  public enum LogType
  {

    [global::ProtoBuf.ProtoEnum(Name=@"LOG_TYPE_BATTLE_LOG", Value=1)]
    LOG_TYPE_BATTLE_LOG = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"LOG_TYPE_FRIEND_LOG", Value=2)]
    LOG_TYPE_FRIEND_LOG = 2
  }
}
