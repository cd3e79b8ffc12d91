public enum EPrivilegeType
{
    /// <summary>
    /// None is 0.
    /// </summary>
    None,
    BuildUpgrade,               //可升级
    SignIn,                     //一键签到
    Shopping,                   //加权概率
    SweepCard,                  //容量增加
    Loot,                       //掠夺增加
    DiamondForResource,         //钻石50换资源
    TaskReward,                 //钻石+额外奖励
}
