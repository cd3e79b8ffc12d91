using ProtoBuf;

namespace msg
{
  /// <summary>
  /// How a troop production or research ends, numbered as ECSEndSchedMethod.
  /// </summary>
  [ProtoContract(Name=@"ECSTroopProductionEndMethod")]
  public enum ECSTroopProductionEndMethod
  {
    [ProtoEnum(Name=@"CS_TROOP_END_INSTANT", Value=1)]
    CS_TROOP_END_INSTANT = 1,
    [ProtoEnum(Name=@"CS_TROOP_END_CANCEL", Value=2)]
    CS_TROOP_END_CANCEL = 2
  }
}
