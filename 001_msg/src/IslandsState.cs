/*
 * Lists the two island states, numbered from 1, so the zero default matches no member.
 */
namespace msg
{
  
  [global::ProtoBuf.ProtoContract(Name=@"IslandsState")]
  public enum IslandsState
  {

    [global::ProtoBuf.ProtoEnum(Name=@"ISLAND_FREE", Value=1)]
    ISLAND_FREE = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"ISLAND_OCCUPY", Value=2)]
    ISLAND_OCCUPY = 2
  }
}
