/// <summary>
/// One row of the NPC table (Data/NPCs): the computer opponent that holds an island, with the
/// files its base is built from and what its outpost produces.
/// </summary>
public class LogicalNPCData
{
    public int Id;
    public string TID;
    public int level;
    public string RequiredBaseLevelFile;
    public string SoldierFile;
    public string LevelFile;
    public int OutpostProduction;
}
