/// <summary>
/// 结束建筑操作的方式
/// </summary>
public enum EndOperateBuildingType
{
	/// <summary>
	/// ECBT_None is 0.
	/// </summary>
	ECBT_None,
	ECBT_InstantFinish,
	ECBT_Stop,
}
