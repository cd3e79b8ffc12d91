/// <summary>
/// 窗口显示模式，除了独占窗口打开时，其他窗口都不显示外，还分为普通显示和浮动显示：
/// 1. 普通模式：显示窗口时，其他跟窗口显示在同一层的窗口（包括已打开和将打开的）会被隐藏掉
///             此模式用于界面全屏显示的情况，如背包、商城等界面。
/// 2. 浮动模式：显示窗口时，不会强制隐藏其他窗口
///             此模式用于同时可以显示的情况，如作战简报和跳过战斗确认窗口等窗口，
///             独占窗口将在这个窗口关闭时重新弹出。
/// </summary>
public enum EGUIWindowShowMode
{
    /// <summary>
    /// Exclusive is 0 and is therefore the default value of an unset field of this type.
    /// </summary>
    Exclusive,
    Float
}
