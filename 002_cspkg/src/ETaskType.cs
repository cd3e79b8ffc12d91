/// <summary>
/// 任务封包信息类别
/// 服务器内部使用枚举定义相同
/// </summary>
public enum ETaskType
{
    /// <summary>
    /// 未知
    /// </summary>
    ETTUnknown,
    /// <summary>
    /// 签到
    /// </summary>
    ETTSignIn,
    /// <summary>
    /// 每日任务
    /// </summary>
    ETTDaily,
    /// <summary>
    /// 进阶好礼（原新手任务）
    /// </summary>
    ETTPrimary,
    /// <summary>
    /// 成就任务
    /// </summary>
    ETTAchievement,
}
