/*
 * Keeps a row of PlayerInfoItem widgets in a UIGrid, one per resource type up to 3 with positive
 * storage capacity. Each widget is created from the prefab the first time its type appears, and
 * every call updates its count and storage percentage. Widgets are matched by ResourceType and
 * never removed. GetPlayerInfoItem and SetEffectStarted act on the first widget of the given info
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileResources : MonoBehaviour
{
	private const int playerResInfoGridOffset = 18;
	public UIGrid playerResInfoGrid = null;
	public GameObject playerInfoPrefab = null;

	private List<PlayerInfoItem> playerResInfoList = new List<PlayerInfoItem>();
	public void UpdateResources(bool changeImmediately = false)
	{
		List<Resource> resList = DataManager.Instance.resourceData.resources;
		if (playerInfoPrefab == null || playerResInfoGrid == null)
		{
			return;
		}
		bool isNewInstance = false;
		int maxType = 3;
		for (int i = 0; i < resList.Count; i++)
		{
			Resource res = resList[i];
			// Types above 3 and resources with no storage capacity get no widget.
			if (res.Type > maxType || res.StorageCapacity <= 0)
			{
				continue;
			}
			PlayerInfoItem infoItem = null;
			for (int j = 0; j < playerResInfoList.Count; j++)
			{
				PlayerInfoItem item = playerResInfoList[j];
				if (item.ResourceType == res.Type)
				{
					infoItem = item;
					break;
				}
			}
			if (infoItem == null)
			{
				GameObject resInfoItem = NGUITools.AddChild(playerResInfoGrid.gameObject, playerInfoPrefab);
				infoItem = resInfoItem != null ? resInfoItem.GetComponent<PlayerInfoItem>() : null;
				if (infoItem != null)
				{
					infoItem.SetType(PlayerInfoItem.GetInfoTypeByResourceType(res.Type));
					playerResInfoList.Add(infoItem);
				}
				// Set even when the prefab gave no PlayerInfoItem, so the grid is still shifted.
				isNewInstance = true;
			}
			if (infoItem != null)
			{
				infoItem.SetValue(res.Count, res.GetStoragePercentage(), changeImmediately);
			}
		}
		playerResInfoGrid.Reposition();

		if (isNewInstance)
		{
			Vector3 gridPos = playerResInfoGrid.transform.localPosition;
			// Shifts the grid so the row extends leftward as it grows, and only after a widget was
			// created. With a cellWidth of 100 and 3 widgets, x = 100*(1-3) - 18 = -218.
			playerResInfoGrid.transform.localPosition = new Vector3(playerResInfoGrid.cellWidth * (1 - playerResInfoList.Count) - playerResInfoGridOffset, gridPos.y, gridPos.z);
		}
	}

	public PlayerInfoItem GetPlayerInfoItem(EPlayerInfoType infoType)
	{
		PlayerInfoItem result = null;
		if (playerResInfoList != null)
		{
			for (int i = 0; i < playerResInfoList.Count; i++)
			{
				PlayerInfoItem infoItem = playerResInfoList[i];
				if (infoItem.type == infoType)
				{
					result = infoItem;
					break;
				}
			}
		}
		return result;
	}

	public void SetEffectStarted(EPlayerInfoType infoType, bool started, bool oneShot)
	{
		for (int i = 0; i < playerResInfoList.Count; i++)
		{
			PlayerInfoItem infoItem = playerResInfoList[i];
			if (infoItem.type == infoType)
			{
				infoItem.SetEffectStarted(started, oneShot);
				break;
			}
		}
	}
}
