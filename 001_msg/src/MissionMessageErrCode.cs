/*
 * Lists mission failure codes numbered 3000 to 3003 as a protobuf-net enum; there is no zero or
 * success member, so default(MissionMessageErrCode) names nothing, and the block stays below the
 * 3100 lottery codes.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"MissionMessageErrCode")]
  public enum MissionMessageErrCode
  {

    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_TODAY_HAS_REGIST_ALREADY_FAIL", Value=3000)]
    MISSION_TODAY_HAS_REGIST_ALREADY_FAIL = 3000,
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_NOTFIND_THIS_MISSION_IN_CSV", Value=3001)]
    MISSION_NOTFIND_THIS_MISSION_IN_CSV = 3001,
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_HASNOT_TISH_MISSION_IN_DB", Value=3002)]
    MISSION_HASNOT_TISH_MISSION_IN_DB = 3002,
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_HASNOT_FINISH_OR_HAS_RECEIVED_AWARD", Value=3003)]
    MISSION_HASNOT_FINISH_OR_HAS_RECEIVED_AWARD = 3003
  }
}
