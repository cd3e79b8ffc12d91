/*
 * Lists the two ranking kinds, numbered 1 and 2, with no zero member for the default value.
 */
namespace msg
{
  
  [global::ProtoBuf.ProtoContract(Name=@"RankType")]
  public enum RankType
  {

    [global::ProtoBuf.ProtoEnum(Name=@"E_FriendRank", Value=1)]
    E_FriendRank = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"E_SeasonRank", Value=2)]
    E_SeasonRank = 2
  }
}
