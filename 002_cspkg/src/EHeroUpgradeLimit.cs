public enum EHeroUpgradeLimit
{
    /// <summary>
    /// Values run from None=0 to SoulStarLimit=6 in declared order.
    /// </summary>
    None,		         // 全部都可以
    MaxLevelLimit,		 // 武将最大等级限制
    TownHallLevelLimit,	// 大本营等级限制
    MoneyLimit,			 // 钱是否够
    SoulLimit,			 // 武魂是否够
    StarLimit,   		 // 武将达到最大星级了，可升星
    SoulStarLimit		 // 武将武魂不足，可点击前往抽卡
}
