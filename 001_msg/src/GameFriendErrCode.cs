/*
 * Defines the numeric result codes that friend-related operations report, as a protobuf-net enum
 * whose members travel as their Value numbers. Zero marks success, 1 to 13 name specific failures,
 * and 100 is a catch-all. Both ends of a message decode the same number, so an existing Value must
 * stay fixed.
 */
namespace msg
{
  /// <summary>
  /// Each ProtoEnum pairs a schema name with its wire number; the Name string matches the C#
  /// identifier exactly, and only the number is sent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"GameFriendErrCode")]
  public enum GameFriendErrCode
  {

    /// <summary>
    /// Zero is also default(GameFriendErrCode), so an unassigned code reads as
    /// GAME_FRIEND_ERR_SUCC.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_SUCC", Value=0)]
    GAME_FRIEND_ERR_SUCC = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_GET_FRIEND_FROM_DB_FAIL", Value=1)]
    GAME_FRIEND_ERR_GET_FRIEND_FROM_DB_FAIL = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_MY_FRIEND_FULL", Value=2)]
    GAME_FRIEND_ERR_MY_FRIEND_FULL = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_OTHER_FRIEND_FULL", Value=3)]
    GAME_FRIEND_ERR_OTHER_FRIEND_FULL = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_ALREADY_FRIEND_FAIL", Value=4)]
    GAME_FRIEND_ERR_ALREADY_FRIEND_FAIL = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_MESSAGE_NOT_EXIST", Value=5)]
    GAME_FRIEND_ERR_MESSAGE_NOT_EXIST = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_MY_FRIEND_FULL_FAIL", Value=6)]
    GAME_FRIEND_ERR_MY_FRIEND_FULL_FAIL = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_OTHER_FRIEND_FULL_FAIL", Value=7)]
    GAME_FRIEND_ERR_OTHER_FRIEND_FULL_FAIL = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_SAVE_GAME_FRIEND_FAIL", Value=8)]
    GAME_FRIEND_ERR_SAVE_GAME_FRIEND_FAIL = 8,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_GET_PROFILE_FROM_DB_FAIL", Value=9)]
    GAME_FRIEND_ERR_GET_PROFILE_FROM_DB_FAIL = 9,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_ALREADY_OPEN_FRIEND_FAIL", Value=10)]
    GAME_FRIEND_ERR_ALREADY_OPEN_FRIEND_FAIL = 10,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_GET_FRIENDS_FROM_OPEN_FAIL", Value=11)]
    GAME_FRIEND_ERR_GET_FRIENDS_FROM_OPEN_FAIL = 11,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_ALREADY_SEND_REQ_FAIL", Value=12)]
    GAME_FRIEND_ERR_ALREADY_SEND_REQ_FAIL = 12,
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_SEND_TOO_MANY_REQ_TODAY_FAIL", Value=13)]
    GAME_FRIEND_ERR_SEND_TOO_MANY_REQ_TODAY_FAIL = 13,
    /// <summary>
    /// The catch-all sits at 100, apart from the sequential codes, so new specific failures can
    /// take 14 to 99 without renumbering.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"GAME_FRIEND_ERR_OTHER_FAIL", Value=100)]
    GAME_FRIEND_ERR_OTHER_FAIL = 100
  }
  
}
