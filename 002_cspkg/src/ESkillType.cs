public enum ESkillType
{
    /// <summary>
    /// None is 0, so Artillery is 1 here but 3000000 in EUnitTypeID.
    /// </summary>
    None,
    Artillery,      // 砲击
    Flare,          // 照明
    Medkit,         // 野战医院
    Stun,           // 呆若木鸡
    Airstrike,      // 空中打击，投弹
    Smoke,          // 烟雾弹
    AttackSpeedUp,  // 急行军
    CrystalArrow,   // 水晶箭雨
    SMRangeHeal,    // AOE回血技能
    SwordRangeAttack,   // 诸葛亮范围内地面攻击技能
    /// <summary>
    /// ThunderBolt is 11; the entries from SMRangeHeal on have no matching entry in EUnitTypeID.
    /// </summary>
    ThunderBolt,        // 闪电技能
    Suicide,            // a soldier's own blast, played with its own weapon
}
