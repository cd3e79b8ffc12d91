/// <summary>
/// 按界面逻辑分成不同图层的层级枚举
/// </summary>
public enum EGUILayer
{
    GUI,
    CommonGUI,
    WorldMapGUI,    // 世界地图GUI
    /// <summary>
    /// TotalCount is 3, one past the last layer; new layers go before it so it stays the count.
    /// </summary>
    TotalCount
}
