/// <summary>
/// 属性升级条类型
/// </summary>
public enum EUpgradeItemType
{
	EUIT_None,

	EUIT_Health,
	EUIT_DamagePerSecond,
	EUIT_Experence,
	EUIT_RadarRange,	//雷达范围，防御单位
	EUIT_SoldierSpace,
	/// <summary>
	/// Storage entries are 6 to 9 in gold, wood, metal, stone order. The produce entries below (11
	/// to 18) use gold, wood, stone, metal order instead.
	/// </summary>
	EUIT_StorageCapacityGold,
	EUIT_StorageCapacityWood,
	EUIT_StorageCapacityMetal,
	EUIT_StorageCapacityStone,
	EUIT_ProtectedPercent,
    EUIT_GoldProduceSpeed,
    EUIT_WoodProduceSpeed,
    EUIT_StoneProduceSpeed,
    EUIT_MetalProduceSpeed,
    EUIT_GoldProduceCapacity,
    EUIT_WoodProduceCapacity,
    EUIT_StoneProduceCapacity,
    EUIT_MetalProduceCapacity,
}
