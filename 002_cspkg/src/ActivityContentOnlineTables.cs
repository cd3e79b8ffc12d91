/*
 * Adds an online-time reward to the reward table. After the base table is built, the player's
 * online seconds are estimated from the last reported progress plus the server time elapsed since
 * that report arrived. The first entry whose target has passed and whose level is above the
 * claimed level becomes claimable. Otherwise, the first entry still ahead becomes the countdown
 * target. The chosen entry is kept in currentRewardActivityInfo, and a claim click sends it
 * through LogicalActivityData.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 上线四天每日在线有礼
/// </summary>
public class ActivityContentOnlineTables : ActivityContentTables
{
	public ActivityContentOnlineTables()
	{
	}

	protected override void PrepareView(bool isDataChanged = true)
	{
		// The base call runs first and sets currentRewardActivityInfo to the table's first entry.
		// PrepareOnlineReward then overwrites it, so this order must stay.
		base.PrepareView(isDataChanged);
		
		this.PrepareOnlineReward();
	}

	private void PrepareOnlineReward()
	{
		if(this.ActivityGroup == null)
		{
			return;
		}
		
		int activityType = this.ActivityGroup.GroupType;
		if(!LogicalActivityData.ActivityList_ActivityInfos.ContainsKey(activityType))
		{
			return;
		}
		
		List<ActivityInfoData> activityInfos = LogicalActivityData.ActivityList_ActivityInfos[activityType];
		int activityInfosCount = activityInfos.Count;
		if (activityInfosCount == 0)
		{
			return;
		}
		
		ActivityInfoData firstDoesntMeetRewardingConditionActivityInfo = null;
		ActivityInfoData lastNotFinishedButMeetRewardingConditionActivityInfo = null;
		// For example, progress 600 received at server time 1000, with the server now at 1030,
		// gives 630 seconds.
		int onlineSeconds = (int)(this.ActivityGroup.UserProgress + (long)OnlineClient.Instance.GetServerTime() - (long)this.ActivityGroup.UserProgressReceivedTime);
		for (int i = 0; i < activityInfosCount; i++)
		{
			ActivityInfoData activityInfo = activityInfos[i];
			// The loop stops at the first claimable entry. An entry whose target equals
			// onlineSeconds exactly matches neither test.
			if(activityInfo.TargetValue < onlineSeconds
				&& activityInfo.Level > this.ActivityGroup.UserClaimedLevel)
			{
				firstDoesntMeetRewardingConditionActivityInfo = activityInfo;
				break;
			}
			if(activityInfo.TargetValue > onlineSeconds
				&& lastNotFinishedButMeetRewardingConditionActivityInfo == null)
			{
				lastNotFinishedButMeetRewardingConditionActivityInfo = activityInfo;
			}
		}
		
		// True whenever some entry is still ahead, even if a claimable entry was also found.
		bool isCountingDown = (lastNotFinishedButMeetRewardingConditionActivityInfo != null);
		if(firstDoesntMeetRewardingConditionActivityInfo == null
		   && lastNotFinishedButMeetRewardingConditionActivityInfo == null)
		{
			this.UpdateClaimButtonStatus(false, false, isCountingDown);
		}
		else
		{
			ActivityInfoData meetDateButDoestClaim = firstDoesntMeetRewardingConditionActivityInfo;
			bool isRewardable = true;
			bool isRewarded = false;
			if(meetDateButDoestClaim == null)
			{
				isRewardable = false;
			}
			else
			{
				isRewarded = meetDateButDoestClaim.Level <= this.ActivityGroup.UserClaimedLevel;
			}
			
			if(isRewardable && !isRewarded)
			{
				this.currentRewardActivityInfo = meetDateButDoestClaim;
			}
			else if(!isRewardable && lastNotFinishedButMeetRewardingConditionActivityInfo != null)
			{
				this.currentRewardActivityInfo = lastNotFinishedButMeetRewardingConditionActivityInfo;
				// Server time at which the target will be reached. For example, target 900, online
				// 630 and now 2000 give 2270.
				int targetTimstamp = (this.currentRewardActivityInfo.TargetValue - onlineSeconds + (int)OnlineClient.Instance.GetServerTime());
				this.BeginTimeCountDown(targetTimstamp);
			}
			else
			{
				this.currentRewardActivityInfo = null;
			}
			this.UpdateClaimButtonStatus(isRewardable, isRewarded, isCountingDown);
		}
		
		WICore.GeneralLog(string.Format("ActivityGroup:{0}\r\nActivityInfo:{1}", this.ActivityGroup, this.currentRewardActivityInfo));
	}
	
	protected override void OnClaimRewardButtonClick()
	{
		bool isClaimable = false;
		if(this.currentRewardActivityInfo != null)
		{
			isClaimable = true;
		}
		
		// Only a non-null entry is required here; the entry is not checked again against the
		// current time.
		if(!isClaimable)
		{
			string tip = L10NUtil.GetText("TID_ACTIVITY_TIPS_UNABLE_TO_CLAIM");
			GUIManager.Instance.GUICommonController.DisplayMessage(tip, true, 3f);
			return;
		}
		LogicalActivityData.ClaimRewardCommon(this.currentRewardActivityInfo.ActivityID, this.currentRewardActivityInfo.Level);
	}
}
