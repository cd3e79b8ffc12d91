/*
 * Lists three failure codes for ResLandEdit operations, numbered 10001 to 10003, well above the
 * 3000 and 3100 blocks; no member is zero, so none stands for success.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"ResLandEditErrCode")]
  public enum ResLandEditErrCode
  {

    [global::ProtoBuf.ProtoEnum(Name=@"RSLANDEDIT_REMOVE_OBS_FAIL", Value=10001)]
    RSLANDEDIT_REMOVE_OBS_FAIL = 10001,
    [global::ProtoBuf.ProtoEnum(Name=@"RSLANDEDIT_EDIT_FAIL", Value=10002)]
    RSLANDEDIT_EDIT_FAIL = 10002,
    [global::ProtoBuf.ProtoEnum(Name=@"RSLANDEDIT_UPGRADE_FAIL", Value=10003)]
    RSLANDEDIT_UPGRADE_FAIL = 10003
  }
  
}
