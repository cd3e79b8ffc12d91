using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Answer to a friend request in its accept_flag.
  /// </summary>
  [ProtoContract(Name=@"EGameFriendAddAction")]
  public enum EGameFriendAddAction
  {
    [ProtoEnum(Name=@"EGFAA_AGREE_ADD", Value=1)]
    EGFAA_AGREE_ADD = 1
  }
}
