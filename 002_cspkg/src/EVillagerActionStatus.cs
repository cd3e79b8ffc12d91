public enum EVillagerActionStatus
{
    /// <summary>
    /// None is 0; values follow declared order.
    /// </summary>
    None,
    Idle,		 	//没有工作下的空闲
    Wander,	 	//暂时没用
    MoveToBuild,	//尝试移动到任务点家检查建造阻碍
    Build,		 	//建造
    Celebrate,    //修建完毕后庆祝

    //以下是农田的
    Work,	        //到家了，在苦逼的工作中
    TakeBreak,	    //细节性动作，还是到家了，在苦逼的工作中
    ChangeBuildPos, // 改变建筑位置

    // 以下是仓库
    Transport,      // 运输资源

    /// <summary>
    /// Transport is 9, so Standing is 10.
    /// </summary>
    Standing,//静立一会
    WaitForTarget,//暂时无事等收割目标
    ReadyToReap,//选中要收割农场，准备收割前的思考动作
    MoveToReap,//移动要收割农场
    Sow,//播种
    Muck,//闲逛
    Reap,//收割
}
