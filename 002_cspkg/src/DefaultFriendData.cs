/// <summary>
/// A friend every player has from the start (Data/DefaultFriends): its open id (with prefix),
/// the profile shown for it and the level file under LevelConfig/level/test/ its base is built from.
/// </summary>
public class DefaultFriendData
{
    public string openId;
    public string nickname;
    public int exp;
    public string json;
}
