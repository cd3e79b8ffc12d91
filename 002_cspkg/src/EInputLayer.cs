public enum EInputLayer
{
    /// <summary>
    /// None is 0, so an unset input layer blocks clicks on every layer.
    /// </summary>
    None,       // 所有层的都不可以点击
    UIDebug,    // UIScene/UIDebug 层
    UI,         // UIScene/UIRoot/UICamera 下面子物品层
    Ground      // UIScene/Ground 层
};
