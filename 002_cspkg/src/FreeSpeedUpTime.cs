/// <summary>
/// Free speed-up time per town hall level (Data/FreeSpeedUpTime), in seconds, for building,
/// research and troop production.
/// </summary>
public class FreeSpeedUpTime
{
    public int level;
    public int buildingFreeSpeedUpTime;
    public int researchFreeSpeedUpTime;
    public int troopFreeSpeedUpTime;
}
