public enum FriendAnswerMessageType
{
    	/// 无视 --->
	IGNORED,
	/// 接受 --->
	ACCEPTED,
}
