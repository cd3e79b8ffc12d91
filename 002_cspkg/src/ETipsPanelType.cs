public enum ETipsPanelType
{
    /// <summary>
    /// None is 0; UnSyncEvent is 4.
    /// </summary>
    None,
    LotteryTimeOut,         //抽卡超时
    ConfirmBuying,          //购买确认     
	LotteryInstruction,	    //抽卡说明
	UnSyncEvent,		// 登录或断线重连的时候，发生了状态改变，通过 tips 表达
}
