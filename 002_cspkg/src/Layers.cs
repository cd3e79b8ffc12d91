/// <summary>
/// Named string constants for sprite sorting layers (SortingLayers), layers (Layers) and a tag
/// (Tags). Name lookups find them only when the values match the names defined in the Unity project
/// settings. The fields are static but not readonly, so any code can reassign them.
/// </summary>
public class SortingLayers
{
    public static string Default = "Default";
    public static string background = "Background";
    public static string floorSpace = "FloorSpace";
    public static string wreck = "Wreck";
    public static string effectLower = "EffectLower";
    public static string unit = "Unit";
    public static string effectHigher = "EffectHigher";
    public static string gui = "GUI";
    public static string inGameHud = "InGameHUD";
    public static string foreground = "Foreground";
    public static string worldMapGround = "WorldMapGround";
    public static string worldMapBuilding = "WorldMapBuilding";
    public static string commonGui = "CommonGUI";
}

/// <summary>
/// A struct used only to hold static names; it has no instance fields.
/// </summary>
public struct Layers
{
    public static string ground = "Ground";
    public static string inGameHud = "InGameHUD";
    public static string unit = "Unit";
    public static string gui = "GUI";
    public static string worldMapGround = "WorldMapGround";
    public static string worldMapBuilding = "WorldMapBuilding";
    public static string commonGui = "CommonGUI";
    public static string worldmapGui = "WorldMapGUI";
}

public class Tags
{
    public static string unit = "Unit";
}
