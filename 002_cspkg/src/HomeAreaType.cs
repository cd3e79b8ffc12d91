/// <summary>
/// Area types of the home island's terrain grid as LogicalMapLoader.GetAreaTypeAt returns them.
/// TreeAbleToBuild is the buildable ground (LogicalMapLoader.AREATYPE_BUILDING), where buildings
/// and trees may stand.
/// </summary>
public static class HomeAreaType
{
    public const byte TreeAbleToBuild = 0;
    public const byte Blocking = 1;
}
