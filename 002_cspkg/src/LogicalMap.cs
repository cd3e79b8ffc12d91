/// <summary>
/// 逻辑地图
/// </summary>
public class LogicalMap
{
	/// <summary>
	/// Each category is a separate array of the same record type; the data field tells which object
	/// each entry is.
	/// </summary>
	public MapObjectData[] buildings;  //地图建筑数据
	public MapObjectData[] obstacles;  //地图障碍物数据
	public MapObjectData[] traps;          //地图陷阱数据
	public MapObjectData[] decos;    //地图装饰物数据
	public MapObjectData[] resource_ships;  //地图矿船数据
	public bool upgrade_outpost_defenses;  //是否升级据点防御
	public int map_spawn_timer;           //据点刷新下次更新的时间
	public int map_unliberation_timer;    //据点解放下次更新的时间
    public int seed;    //是否随机载入

    public LogicalMap() { }
}
