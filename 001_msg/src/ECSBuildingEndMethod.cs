using ProtoBuf;

namespace msg
{
  /// <summary>
  /// How a building job ends, numbered as ECSEndSchedMethod.
  /// </summary>
  [ProtoContract(Name=@"ECSBuildingEndMethod")]
  public enum ECSBuildingEndMethod
  {
    [ProtoEnum(Name=@"CS_BUILD_END_FINISH", Value=1)]
    CS_BUILD_END_FINISH = 1
  }
}
