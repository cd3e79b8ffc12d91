/// <summary>
/// One island row of the region table (Data/Regions): where the island lies on the world map,
/// which files build it and what attacking it costs and drops. The thousands digit of Id gives
/// the map it belongs to (0 PVP, 1 PVI, 2 PVE, 3 PVC).
/// </summary>
public class RegionData
{
    public int Id;
    public int IslandType;
    public string TID;
    public int X;
    public int Y;
    public string LevelFile;
    public string RequiredBaseLevelFile;
    public int OutPostType;
    public int ForeId;
    public int RadarLevel;
    public int RadarSubLevel;
    public int dropCurrencyMin;
    public int dropCurrencyMax;
    public int physicalCost;
    public ERegionWeather[] Weathers;
    public DropItemsData[] dropItemsDataList;
}
