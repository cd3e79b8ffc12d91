/// <summary>
/// 排行榜玩家信息类别
/// </summary>
public enum ELogicalRankPlayerInfoType
{
    /// <summary>
    /// LocaleRegion is 0 and FriendsRank is 1.
    /// </summary>
    LocaleRegion,
    FriendsRank,
}
