using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result codes of home requests; zero is success.
  /// </summary>
  [ProtoContract(Name=@"CSHomeErrCode")]
  public enum CSHomeErrCode
  {
    [ProtoEnum(Name=@"CS_HOME_ERR_OK", Value=0)]
    CS_HOME_ERR_OK = 0
  }
}
