using UnityEngine;

/// <summary>
/// 翻页式滑动控件的单一页面
/// </summary>
public interface IUIPageScrollViewItemView
{
    // Item的宽度
    int GetContentWidth();

    // Item的高度
    int GetContentHeight();
}
