/*
 * The adapter a page scroll view queries for its page count and page views, and notifies of clicks
 * and page changes. Each method receives the calling IUIPageScrollView, so one adapter can serve
 * several views.
 */
using UnityEngine;

/// <summary>
/// 翻页滑动控件适配器
/// </summary>
public interface IUIPageScrollViewAdapter
{
    /// <summary>
    /// 翻页数量
    /// </summary>
    int GetUIPageScrollViewCount(IUIPageScrollView pageScrollView);

    IUIPageScrollViewItemView GetUIPageScrollViewItemView(IUIPageScrollView pageScrollView, IUIPageScrollViewItemView oldView, int index);

    /// <summary>
    /// 单击事件回调
    /// </summary>
    bool OnUIPageScrollViewItemClick(IUIPageScrollView pageScrollView, IUIPageScrollViewItemView view, int index);

    void OnUIPageScrollViewPageChanged(IUIPageScrollView pageScrollView, int fromPageIndex, int toPageIndex);
}
