/// <summary>
/// 进度条显示类型
/// </summary>
public enum EProgressBarType
{
    /// <summary>
    /// EPBT_None is 0.
    /// </summary>
    EPBT_None,

    EPBT_Create,	// 建造
    EPBT_Upgrade,	// 升级
	EPBT_Item,		// 生产
}
