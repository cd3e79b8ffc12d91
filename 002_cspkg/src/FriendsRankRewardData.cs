/// <summary>
/// The season reward for one place of the friends ranking (Data/FriendsRankRewards).
/// </summary>
public class FriendsRankRewardData
{
    public int rank;
    public int diamond;
    public int currency;
}
