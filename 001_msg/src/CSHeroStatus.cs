using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Status of a hero in its status info; an unowned hero has not been created yet.
  /// </summary>
  [ProtoContract(Name=@"CSHeroStatus")]
  public enum CSHeroStatus
  {
    [ProtoEnum(Name=@"HERO_UNOWNED", Value=0)]
    HERO_UNOWNED = 0
  }
}
