using UnityEngine;

/// <summary>
/// listBetter UI接口
/// </summary>
public interface IUIListBetter
{
    /// <summary>
    /// Sets the adapter that supplies item data and views.
    /// </summary>
    void SetAdapter(IUIListBetterAdapter adapter);

    IUIListBetterAdapter GetAdapter();

    /// <summary>
    /// 当数据发生变化时调用
    /// </summary>
    void NotifyDataChanged();

    /// <summary>
    /// 重新根据坐标刷新ListBetter内部 View
    /// </summary>
    void RefreshView();

    /// <summary>
    /// Gets a view for the item at index, either reused or new.
    /// </summary>
    IListBetterView AllocItemView(IListBetterData data, int index);

    /// <summary>
    /// Returns a view to the pool for reuse.
    /// </summary>
    void RecycleItemView(IListBetterView itemView);

	/// <summary>
	/// Returns a ListBetterItem, not an IListBetterView.
	/// </summary>
	ListBetterItem GetItemView(int index);

	/// <summary>
	/// 全部回收/回池
	/// </summary>
	void DeallocAll();
}
