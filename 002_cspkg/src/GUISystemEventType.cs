/// <summary>
/// GUISystem 使用的事件类型
/// </summary>
public enum GUISystemEventType
{
    /// <summary>
    /// ShowErrorTips is 0; values follow declared order.
    /// </summary>
    ShowErrorTips,
    ShowServerMaintainAnnouncement,
    NormalAnnouncementRecived,

	TransporterInfoChanged, //船单位更新
	SelectedUnitChanged,	//当前选中单位更新

	BuildingUpgradeFinished,//建筑升级成功

	// 武将升级 相关界面
	UpdateHeroLevelInfo,//武将经验更新
	UpdateHeroStarInfo,//武将武魂更新

    // 获取背包中的 武魂、宝物(包括武技书、星魂)数据
	UpdatePlayerBag,

    // 请求返回商城数据
	UpdateMallInfo,

    // 更新可用技能点
	UpdateSkillPointInfo,

    // 当通过推送改变玩家当前的兵种配置时候，作用到游戏
    UpdateSoldierGroup,

    //返回钻石兑换资源信息
    UpdateBuyCurrency,

    //调查问卷显示 
    ShowSurveyButton,

    //点击充值 通知界面刷新仓库
    RefreshPaymentInfo,

    // 查询钻石错误的通知
    QueryDiamondFailed,
}
