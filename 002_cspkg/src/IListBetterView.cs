using UnityEngine;

/// <summary>
/// 用于展示 ListBetter 中的单元
/// </summary>
public interface IListBetterView
{
    /// <summary>
    /// 设置显示数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    bool SetListBetterData(IListBetterData data, int index);

	/// <summary>
	/// 获取缓存的Transform，实现该方法保证 ListBetter 中的缓存数据不需要通过GetComponent之类的方式获取。
	/// </summary>
	/// <returns></returns>
	Transform GetCacheTransform();
}
