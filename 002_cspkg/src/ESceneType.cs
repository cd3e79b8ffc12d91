/// <summary>
/// 场景状态
/// </summary>
public enum ESceneType
{
	/// <summary>
	/// None is 0 and Match is 4.
	/// </summary>
	None,
	Splash,
	PlayerBase,
	WorldMap,   //世界地图
	Match		//作战
}
