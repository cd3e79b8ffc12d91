using UnityEngine;

/// <summary>
/// 采集资源显示
/// </summary>
public class CollectResource : MonoBehaviour
{
	/// <summary>
	/// 资源类型图标
	/// </summary>
	public SpriteRenderer iconRenderer;

	/// <summary>
	/// 资源类型背景
	/// </summary>
	public SpriteRenderer bgRenderer;

	/// <summary>
	/// 资源图标
	/// </summary>
	public Sprite goldIcon;
	public Sprite woodIcon;
	public Sprite stoneIcon;
	public Sprite metalIcon;
	public Sprite currencyIcon;

	/// <summary>
	/// 资源类型
	/// </summary>
	private int resourceType;

	/// <summary>
	/// 非满载时颜色
	/// </summary>
	private Color normalColor = Color.white;

	/// <summary>
	/// 满载时颜色
	/// </summary>
	private Color tintColor = new Color(0.933333333f, 0.372549033f, 0.007843138f, 1f);

	/// <summary>
	/// 设置资源类型
	/// </summary>
	/// <param name="type">资源类型</param>
	public void SetResourceType(int type)
	{
		// Only types 0, 1, 2, 3 and 18 have icons; any other type clears the icon, but the type is
		// still stored for the storage-full check.
		if (iconRenderer != null)
		{
			Sprite sp = null;
			switch (type)
			{
				case 0:
					sp = goldIcon;
					break;
				case 1:
					sp = woodIcon;
					break;
				case 2:
					sp = stoneIcon;
					break;
				case 3:
					sp = metalIcon;
					break;
				case 18:
					sp = currencyIcon;
					break;
			}
			iconRenderer.sprite = sp;
		}
		resourceType = type;
	}

	/// <summary>
	/// 设置是否仓库已满
	/// </summary>
	/// <param name="full">true为已满</param>
	public void SetStorageFull(bool full)
	{
		if (bgRenderer != null)
		{
			// Reading material makes a per-renderer material instance, so the tint changes only
			// this marker.
			bgRenderer.material.SetInt("_ColorMode", 2);
			bgRenderer.material.SetColor("_Color", full ? tintColor : normalColor);
		}
	}

	/// <summary>
	/// 检测资源采集状态
	/// </summary>
	public void CheckResourceCollectState()
	{
		// Hidden markers skip the data lookup, and SetVisible(true) re-runs the check so the tint
		// is current when the marker is shown.
		if (IsVisible())	// 可见时才检测
		{
			bool isFull = DataManager.Instance.resourceData.IsStorageFull(resourceType);
			SetStorageFull(isFull);
		}
	}

	/// <summary>
	/// 设置可见性
	/// </summary>
	/// <param name="visible">是否可见</param>
	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
		CheckResourceCollectState();
	}

	/// <summary>
	/// 获取可见性
	/// </summary>
	/// <returns>是否可见</returns>
	public bool IsVisible()
	{
		return gameObject.activeInHierarchy;
	}
}
