public enum FriendType
{
	/// 个人 --->
	SELF,
	/// 微信/QQ好友 --->
	QQWX,
	/// 游戏好友 --->
	GAME,
}
