/*
 * Milestone list panel. PrepareRewards creates one row per activity of the group, marks the
 * claimed rows and the first claimable one, and picks currentRewardActivityInfo: the first
 * claimable activity or, failing that, the first not yet reached. Cells are pooled with the same
 * RecycleCells, AllocCell and HideCachedCells sequence as the grid panel. Group type 9 has
 * progress that grows with server time, so it starts a countdown to the next target and turns on
 * live progress text. Row claim buttons and the panel's own claim button both go through
 * OnClaimRewardButtonClick.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动内容控件
/// </summary>
public class ActivityContentList : ActivityContentBase
{
	public GameObject ListCellPrefab;

	/// <summary>
	/// 奖励列表容器内容高度适配
	/// </summary>
	protected UIWidget RewardWidget;
	/// <summary>
	/// 奖励列表容器
	/// </summary>
	public UIGrid RewardGrid;

	protected GameObject cachedCellNode;
	private LinkedList<ActivityContentListCell> cachedCells = new LinkedList<ActivityContentListCell> ();

	protected override void Awake ()
	{
		base.Awake ();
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
		var activities = LogicalActivityData.GetActivities (groupType);
		int activitiesCount = activities.Count;

		RecycleCells ();
		bool isReachedCondition = false;
		bool isClaimedReward = false;
		ActivityInfoData firstReachedAcitvity = null;
		ActivityInfoData firstNotReachedAcitvity = null;

		int progress = ActivityGroup.UserProgress;
		if (groupType == 9)
		{
			// For group type 9, the stored progress is extended by the server time elapsed since
			// the progress was received.
			progress += (int)(OnlineClient.Instance.GetServerTime () - ActivityGroup.UserProgressReceivedTime);
		}
		
		for (int i = 0; i < activitiesCount; i++)
		{
			ActivityInfoData activity = activities [i];
			// A row is claimable when its target is met and its level is above the claimed level.
			// Only the first such row is flagged, so rewards are claimed one at a time in list
			// order.
			if (firstReachedAcitvity == null && activity.TargetValue <= progress && activity.Level > ActivityGroup.UserClaimedLevel)
			{
				// 第一个可领取奖励的项
				firstReachedAcitvity = activity;
			}
			else if (activity.TargetValue > progress && firstNotReachedAcitvity == null)
			{
				// 第一个无法领取的奖励项
				firstNotReachedAcitvity = activity;
			}

			isReachedCondition = activity == firstReachedAcitvity;
			// Levels at or below UserClaimedLevel count as claimed.
			isClaimedReward = activity.Level <= ActivityGroup.UserClaimedLevel;
			ActivityContentListCell cell = AllocCell ();
			cell.SetData (activity, isReachedCondition, isClaimedReward);
			cell.OnClaimRewardButtonClickCallback = OnCellClaimRewardButtonClickCallback;
			cell.name = string.Format ("item_g{0}_r{1}", groupType, i);
		}
		currentRewardActivityInfo = firstReachedAcitvity;
		if (currentRewardActivityInfo == null && firstNotReachedAcitvity != null)
		{
			currentRewardActivityInfo = firstNotReachedAcitvity;
			
			// 计算倒计时
			if (groupType == 9)
			{
				int remainProgress = (int)(ActivityGroup.UserProgress + OnlineClient.Instance.GetServerTime () - ActivityGroup.UserProgressReceivedTime);
				// remainTime is the server time at which progress reaches the target. Example:
				// target 3600, current progress 3000 and server time 100000 give 100600.
				int remainTime = currentRewardActivityInfo.TargetValue - remainProgress + (int)OnlineClient.Instance.GetServerTime ();
				BeginTimeCountDown (remainTime);
			}
		}

		enableUpdateProgress = groupType == 9;
		UpdateProgressText ();
		
		HideCachedCells ();
		
		// The height is half a cell short of the full list: 4 rows of 120 give 420.
		RewardWidget.height = (int)(RewardGrid.cellHeight * (activitiesCount - 0.5f));
		
		RewardGrid.repositionNow = true;
		RewardGrid.Reposition ();

		// Tells the parent NGUI widgets that the hierarchy changed after cells were reparented and
		// repositioned.
		NGUITools.MarkParentAsChanged (RewardGrid.gameObject);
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
		
		var cells = cellContainerNode.GetComponentsInChildren<ActivityContentListCell> (true);
		cachedCells.Clear ();
		foreach (var cell in cells)
		{
			cell.transform.parent = cachedCellNode.transform;
			cachedCells.AddLast (cell);
		}
	}

	
	protected ActivityContentListCell AllocCell ()
	{
		ActivityContentListCell cell = null;
		if (cachedCells.Last != null)
		{
			cell = cachedCells.Last.Value;
			cell.transform.parent = RewardGrid.transform;
			NGUITools.MarkParentAsChanged (cell.gameObject);
			cachedCells.RemoveLast ();
		}
		if (cell == null)
		{
			var newCell = NGUITools.AddChild (RewardGrid.gameObject, ListCellPrefab);
			cell = newCell.GetComponent<ActivityContentListCell> ();
		}
		// Both reused and newly created cells are made active here, before they are returned.
		if (!cell.gameObject.activeSelf)
		{
			cell.gameObject.SetActive (true);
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
			GameObject.Destroy (cell.gameObject);
			cachedCells.RemoveLast ();
		}
	}

	protected override void OnClaimRewardButtonClick ()
	{
		bool isRewardTime = false;
		if (currentRewardActivityInfo != null)
		{
			isRewardTime = true;
		}
		// With no current activity, a message is shown instead of sending a request. Otherwise
		// ClaimRewardCommon receives that activity's id and level.
		if (!isRewardTime)
		{
			string tipString = L10NUtil.GetText ("TID_ACTIVITY_TIPS_UNABLE_TO_CLAIM");
			GUIManager.Instance.GUICommonController.DisplayMessage (tipString, true, 3f);
			return;
		}
		LogicalActivityData.ClaimRewardCommon (currentRewardActivityInfo.ActivityID, currentRewardActivityInfo.Level);
	}
	
	protected void OnCellClaimRewardButtonClickCallback (ActivityContentListCell cell)
	{
		OnClaimRewardButtonClick ();
	}

	protected override string GetProgressText ()
	{
		string text = string.Empty;
		if (ActivityGroup == null)
		{
			text = base.GetProgressText ();
		}
		else
		{
			int groupType = ActivityGroup.GroupType;
			string tid = L10NUtil.GetText (string.Format ("TID_ACTIVITY_ITEM_{0}_PROGRESS", ActivityGroup.GroupType));
			// Both branches replace "<number>" in the group's localized progress text. Group 9
			// fills it with its time-based progress in DateTimeUtil's simple format; other groups
			// insert the raw progress number.
			if (groupType == 9)
			{
				int progress = (int)(ActivityGroup.UserProgress + OnlineClient.Instance.GetServerTime () - ActivityGroup.UserProgressReceivedTime);
				string progressText = DateTimeUtil.ConvertDateTimeFormatSimple ((uint)progress); 
				tid = StringUtil.ReplaceString (tid, "<number>", progressText);
			}
			else
			{
				tid = StringUtil.ReplaceString (tid, "<number>", ActivityGroup.UserProgress.ToString ());
			}
			text = tid;
		}
		return text;
	}
}
