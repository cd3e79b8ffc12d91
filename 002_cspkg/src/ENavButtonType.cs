/// <summary>
/// 导航按钮类型
/// </summary>
public enum ENavButtonType
{
    None,
    WorldMap,
    AddBuilding,
    Home,
    WorldMapPlayIntroduction,
    BattleLog,
    PVELevel,
    PVILevel,
    Registration,
    Activity,
    Lottery,
    /// <summary>
    /// The five PVISub entries take values 11 through 15 by declaration order.
    /// </summary>
    PVISubOccupied,
    PVISubInfinite,
    PVISubTraining,
    PVISubExpedition,
    PVISubHuperzia,
}
