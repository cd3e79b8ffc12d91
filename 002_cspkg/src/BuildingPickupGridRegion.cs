/// <summary>
/// 建筑拾取Grid
/// </summary>
public class BuildingPickupGridRegion
{
    public int offsetx; //偏移量 x轴
    public int offsetz; //偏移量 z轴
    public int width; //宽
    public int height; //高
    /// <summary>
    /// Holds width * height cells starting at the offsets.
    /// </summary>
    public bool[] data; //数据
}
