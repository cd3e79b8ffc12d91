using UnityEngine;

/// <summary>
/// 翻页滑动控件
/// </summary>
public interface IUIPageScrollView  
{
    /// <summary>
    /// Sets the adapter that supplies pages and handles page events.
    /// </summary>
    void SetAdapter(IUIPageScrollViewAdapter adapter);

    IUIPageScrollViewAdapter GetAdapter();

    /// <summary>
    /// 当数据发生变化时调用
    /// </summary>
    void NotifyDataChanged();
}
