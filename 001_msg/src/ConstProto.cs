using ProtoBuf;

namespace CSProto
{
  /// <summary>
  /// Constants shared with the server (namespace CSProto): resource type numbers, the same as the
  /// game's EResourceType.
  /// </summary>
  public class ConstProto
  {
    [ProtoContract(Name=@"ResourceTypeID")]
    public enum ResourceTypeID
    {
      ORDINARY_GOLD = 0,
      ORDINARY_WOOD = 1,
      STONE = 2,
      ORE = 3,
      RIUM = 4,
      EXPERIENCE = 5,
      GOLD_COIN = 18
    }
  }
}
