/*
 * Reward grid panel: after the base view is filled, PrepareRewards builds one cell per reward for
 * the group and sizes the grid to fit. Cells are pooled across rebuilds. RecycleCells moves every
 * existing cell under a hidden sibling node, AllocCell takes cells back from that pool or
 * instantiates GridCellPrefab, and HideCachedCells destroys whatever is left. The three must run
 * in that order on each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动内容控件
/// </summary>
public class ActivityContentGrid : ActivityContentBase
{
	/// <summary>
	/// 奖励列表容器
	/// </summary>
	public UIGrid RewardGrid;

	/// <summary>
	/// 奖励列表项
	/// </summary>
	public GameObject GridCellPrefab;

	/// <summary>
	/// 奖励列表容器内容高度适配
	/// </summary>
	protected UIWidget RewardWidget;

	protected GameObject cachedCellNode;
	private LinkedList<ActivityContentGridCell> cachedCells = new LinkedList<ActivityContentGridCell> ();

	protected override void Awake ()
	{
		base.Awake ();
		// RewardGrid must carry a UIWidget, whose height is set after each rebuild.
		RewardWidget = RewardGrid.GetComponent<UIWidget> ();
	}

	protected override void PrepareView (bool isDataChanged = true)
	{
		base.PrepareView (isDataChanged);

		PrepareRewards ();
	}

	protected void PrepareRewards ()
	{
		if (ActivityGroup == null)
		{
			return;
		}
		int groupType = ActivityGroup.GroupType;
		if (!LogicalActivityData.ActivityList_ActivityInfos.ContainsKey (groupType))
		{
			return;
		}
		List<ActivityInfoData> activities = LogicalActivityData.ActivityList_ActivityInfos [groupType];
		
		int rewardCount = activities.Count;
		// There are two layouts. A group with one activity shows every reward type of that
		// activity. A group with several shows the first reward of each leading entry that shares
		// the first ActivityID.
		bool singleDataMode = rewardCount == 1;
		int recordActivityId = 0;
		for (int i = 0; i < rewardCount; i++)
		{
			ActivityInfoData activity = singleDataMode ? activities [0] : activities [i];
			if (singleDataMode)
			{
				rewardCount = activity.GetRewardTypeCount ();
				break;
			}
			else if (activity.ActivityID != recordActivityId)
			{
				if (recordActivityId == 0)
				{
					recordActivityId = activity.ActivityID;
					currentRewardActivityInfo = activity;
				}
				else
				{
					// Example: ActivityIDs 7, 7, 8 give a rewardCount of 2, and
					// currentRewardActivityInfo becomes the first entry with id 7.
					rewardCount = i;
					break;
				}
			}
		}

		RecycleCells ();
		bool isRawImage = true;
		string iconText = string.Empty;
		string rewardText = string.Empty;
		for (int i = 0; i < rewardCount; i++)
		{
			ActivityInfoData activity = singleDataMode ? activities [0] : activities [i];
			ActivityContentGridCell cell = AllocCell ();
			isRawImage = true;
			iconText = string.Empty;
			rewardText = string.Empty;

			EResourceType rewardType = EResourceType.None;
			int rewardCount2 = 0;
			int rewardPropId = 0;
			if (singleDataMode)
			{
				// In single mode each cell reads reward i of the one activity; otherwise each
				// entry contributes its reward 0.
				activity.GetReward (i, ref rewardType, ref rewardCount2, ref rewardPropId);
			}
			else
			{
				activity.GetReward (0, ref rewardType, ref rewardCount2, ref rewardPropId);
			}
			// 格式：32x1
			if (rewardPropId > 0)
			{
				LogicalPropBaseData data = LogicalData.GetPropBaseDataByID (rewardPropId);
				if (data != null)
				{
					iconText = data.PicStr;
					name = L10NUtil.GetText (data.NameTID);
				}
				isRawImage = false;
			}
			else
			{
				iconText = GUISpriteUtil.GetResourceIconByType ((int)rewardType);
				name = L10NUtil.GetText (L10NUtil.GetResourceTID ((int)rewardType));
				isRawImage = true;
			}
			rewardText = string.Format ("x{0}", rewardCount2);

			// The cell always receives reward index 0, and that is the index its press popup asks
			// for.
			cell.SetData (iconText, rewardText, isRawImage, activity, 0);
			cell.name = string.Format ("cell_g{0}_r{1}", groupType, i);
		}
		
		HideCachedCells ();
		
		// Rows are rounded up: 5 rewards with maxPerLine 4 and cellHeight 100 give 2 rows, so the
		// height is 200.
		RewardWidget.height = (int)RewardGrid.cellHeight * Mathf.CeilToInt (rewardCount * 1f / RewardGrid.maxPerLine);
		
		RewardGrid.repositionNow = true;
		RewardGrid.Reposition ();
	}

	protected void RecycleCells ()
	{
		var cellContainerNode = RewardGrid.gameObject;
		if (cachedCellNode == null)
		{
			cachedCellNode = NGUITools.AddChild (cellContainerNode.transform.parent.gameObject);
			cachedCellNode.SetActive (false);
			cachedCellNode.name = cellContainerNode.name + "_cached";
		}
		
		// Passing true includes inactive cells, so hidden cells are pooled as well.
		var cells = cellContainerNode.GetComponentsInChildren<ActivityContentGridCell> (true);
		cachedCells.Clear ();
		foreach (var cell in cells)
		{
			cell.transform.parent = cachedCellNode.transform;
			cachedCells.AddLast (cell);
		}
	}
	
	protected ActivityContentGridCell AllocCell ()
	{
		ActivityContentGridCell cell = null;
		// Reuse takes the cell at the tail of the pool, reactivates it and reparents it under the
		// grid.
		if (cachedCells.Last != null)
		{
			cell = cachedCells.Last.Value;
			if (!cell.gameObject.activeSelf)
			{
				cell.gameObject.SetActive (true);
			}
			cell.transform.parent = RewardGrid.transform;
			cachedCells.RemoveLast ();
		}
		if (cell == null)
		{
			var newCell = NGUITools.AddChild (RewardGrid.gameObject, GridCellPrefab);
			cell = newCell.GetComponent<ActivityContentGridCell> ();
		}
		return cell;
	}
	
	protected void HideCachedCells ()
	{
		while (cachedCells.Last != null)
		{
			var cell = cachedCells.Last.Value;
			if (cell.gameObject.activeSelf)
			{
				cell.gameObject.SetActive (false);
			}
			// Leftover pooled cells are destroyed rather than kept, so the pool is empty after
			// every rebuild.
			GameObject.Destroy (cell.gameObject);
			cachedCells.RemoveLast ();
		}
	}

}
