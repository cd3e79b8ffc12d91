public enum ESoldierActionStatus
{
    /// <summary>
    /// None is 0 and UnDeploy is 1, so an unset status reads as None rather than undeployed.
    /// </summary>
    None,
    UnDeploy,		// 没有部署
    Debarkation,	// 登陆中
    LookingForTarget,// 没有目标时空闲
    MoveToPosition,	// 移动
    /// <summary>
    /// FollowWaypoints is 5; the values follow declared order, so any insertion renumbers every
    /// later state.
    /// </summary>
    FollowWaypoints,
    MoveAttacking,  // 移动攻击
    PreAttack,      // 攻击准备
    StandAttacking, // 原地攻击
    PostAttack,     // 攻击后摇
    Retreating,		// 撤退中，目前无用
    Idle,			// 没有工作下的空闲
    Wander,			// 闲逛
    MoveToAttack,   // 靠近攻击目标
    ChargeAttack,   // 冲钩锁攻击
    InstantSkill,   // 瞬发技能
    Celebrating,	// 作战中的庆祝状态，目前无用
    /// <summary>
    /// Jump is last, with value 17.
    /// </summary>
    Jump,           // 鞋拔子工兵属性逻辑节点专属的跳攻动作
}
