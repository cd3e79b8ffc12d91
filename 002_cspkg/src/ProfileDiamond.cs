/*
 * Shows the diamond amount in a PlayerInfoItem set to the Diamond type on Awake. UpdateResources
 * scans the resource list from DataManager for the first entry whose type maps to Diamond and
 * passes its count. Nothing changes when the list is null or no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 钻石资源显示
/// </summary>
public class ProfileDiamond : MonoBehaviour 
{
	/// <summary>
	/// 对应信息条目
	/// </summary>
	public PlayerInfoItem infoItem;

	public static EPlayerInfoType InfoType = EPlayerInfoType.Diamond;
	void Awake()
	{
		infoItem.SetType(InfoType);
	}

	public void UpdateResources(bool changeImmediately)
	{
		List<Resource> resList = DataManager.Instance.resourceData.resources;
		if (resList == null)
		{
			return;
		}
		for (int i = 0, max = resList.Count; i < max; i++)
		{
			Resource res = resList[i];
			if (res != null && PlayerInfoItem.GetInfoTypeByResourceType(res.Type) == InfoType)
			{
				infoItem.SetValue(res.Count, 0, changeImmediately);
				break;
			}
		}
	}
}
