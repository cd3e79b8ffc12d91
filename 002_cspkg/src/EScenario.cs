/// <summary>
/// Scenarios from None (0) to Island (4), in declaration order.
/// </summary>
public enum EScenario
{
    None,
	Splash,
    Home,
    WorldMap,       // 世界地图
    Island,
}
