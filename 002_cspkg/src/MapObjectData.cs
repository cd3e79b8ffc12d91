/// <summary>
/// 地图物件数据基类
/// </summary>
public class MapObjectDataBase
{
    public int data;                      //建筑类型
    public int x;                         //位置x
    /// <summary>
    /// y holds the map z coordinate.
    /// </summary>
    public int y;                         //位置z
    public int lvl;                       //建筑等级
    public int build_index;               //建筑建造序号
}

/// <summary>
/// 地图物件数据
/// </summary>
public class MapObjectData : MapObjectDataBase
{
	public int boat_index = 0;			  //矿船建筑建造序号

	//仅用于建筑，升级、建造时间相关数据
	public uint build_start_time = 0;         //建筑建造开始时间
	public uint build_end_time = 0;           //建筑建造结束时间
	public uint build_time_len = 0;           //建筑升造时长
	public uint upgrade_start_time = 0;       //建筑升级开始时间
	public uint upgrade_end_time = 0;         //建筑升级结束时间
	public uint upgrade_time_len = 0;         //建筑升级时长
	public uint mine_collect_time = 0;        //采集矿池数据用
	public uint mine_uncollect_num = 0;       //上次未能采集的数量
	public uint mine_display_time = 0;        //显示矿池信息时间
	/// <summary>
	/// This is a percentage, kept as an int.
	/// </summary>
	public int last_damaged_percent = 0;      //保存上一次基地血量百分比

	public MapObjectData()
	{
	}

	public override string ToString()
	{
		return string.Format("[MapObjectData: Data={0}, Lvl={1}, BBX={2}, BBY={3}]", data, lvl, x, y);
	}
}
