/// <summary>
/// EPlayerInfoType starts None at 0, while EResourceType starts None at -1 so that Gold is 0.
/// </summary>
public enum EPlayerInfoType
{
    None,
    Gold,
    Wood,
    Stone,
    Iron,
    Diamond,
    Medal,
    Level,
    Coin,
    Physical
};

public enum EResourceType
{
    None = -1,
    Gold,
    Wood,
    Stone,
    Metal,
    Diamond,
    Level,
    /// <summary>
    /// Values jump from Level (5) to 17; the remaining values are all explicit.
    /// </summary>
    TreasureBox = 17,
    Currency = 18,
    VictoryPoint = 19,
    Stamina = 20,
    SweepTicket = 21,
    EliteLevelAttackTimes = 22,
    Time = 128,
    RevengeTicket = 129,
}
