using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Resource type numbers on the wire, the same as the game's EResourceType.
  /// </summary>
  [ProtoContract(Name=@"ECSResourceType")]
  public enum ECSResourceType
  {
    [ProtoEnum(Name=@"CS_RES_DIAMOND", Value=4)]
    CS_RES_DIAMOND = 4,
    [ProtoEnum(Name=@"CS_RES_CURRENCY", Value=18)]
    CS_RES_CURRENCY = 18
  }
}
