using UnityEngine;

/// <summary>
/// listBetter UI 适配器
/// </summary>
public interface IUIListBetterAdapter
{
    /// <summary>
    /// item数量
    /// </summary>
    /// <param name="listBetter"></param>
    /// <returns></returns>
    int GetCount(IUIListBetter listBetter);

    /// <summary>
    /// The index is below GetCount for the same list.
    /// </summary>
    IListBetterData GetItemData(IUIListBetter listBetter, int index);

    /// <summary>
    /// Receives oldView so that an existing view can be reused instead of creating a new one.
    /// </summary>
    IListBetterView GetItemView(IUIListBetter listBetter, IListBetterView oldView, IListBetterData data, int index);

    // RecycleItem 事件的处理接口
    bool OnUIListBetterItemClick(IUIListBetter listBetter, IListBetterView view, int index);

    // 整体数据发生变化时的回调接口
    void OnUIListBetterDataChanged(IUIListBetter listBetter);
}
