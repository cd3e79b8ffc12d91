using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result codes of a friend request, the same numbers as GameFriendErrCode.
  /// </summary>
  [ProtoContract(Name=@"ECSHomeErrCode")]
  public enum ECSHomeErrCode
  {
    [ProtoEnum(Name=@"CS_HOME_ERR_FRIEND_ADD_REPEATED", Value=12)]
    CS_HOME_ERR_FRIEND_ADD_REPEATED = 12,
    [ProtoEnum(Name=@"CS_HOME_ERR_FRIEND_EXCEED_MAX", Value=13)]
    CS_HOME_ERR_FRIEND_EXCEED_MAX = 13
  }
}
