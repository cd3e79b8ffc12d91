/*
 * Shows a daily stamina reward that can be claimed inside set time windows of the day.
 * PrepareStaminaReward lists every entry's start and end in the description. It then takes the
 * server time and each entry's start and end modulo 86400, so only the time of day is compared,
 * not the date. The entry whose window holds the current second is claimable; failing that, the
 * first entry ending later in the day becomes the countdown target. A claim click checks the
 * window again through IsActivityAwadable before the claim is sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 耐力充补偿
/// </summary>
public class ActivityContentStamina : ActivityContentBase
{
	/// <summary>
	/// Placeholders in the date range template, replaced by each entry's formatted start and end.
	/// </summary>
	private const string DATEPART_START = "<startdate>";
	private const string DATEPART_END = "<enddate>";
	
	public UILabel RewardTextLabel;
	public GameObject RewardNode;
	
	/// <summary>
	/// Localized formats loaded in Awake: timeFormat formats one timestamp, and timeFormatSep joins
	/// the ranges together.
	/// </summary>
	protected string timeFormat;
	protected string timeFormatSep;
	
	protected override void Awake()
	{
		base.Awake();
		timeFormat = L10NUtil.GetText("TID_ACTIVITY_DETAIL_FORMAT_TIMEFORMAT");
		timeFormatSep = L10NUtil.GetText("TID_ACTIVITY_DETAIL_FORMAT_TIMEFORMAT_SEP");
	}
	
	protected override void PrepareView(bool isDataChanged = true)
	{
		base.PrepareView(isDataChanged);
		
		this.PrepareStaminaReward();
	}
	
	/// <summary>
	/// Clears the remembered entry, so a view that has been reset cannot claim a stale one.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		currentRewardActivityInfo = null;
	}

	protected void PrepareStaminaReward()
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
		
		ActivityInfoData nowActivityInfo = null;
		ActivityInfoData nextActivityInfo = null;
		List<string> dateTimes = new List<string>();
		uint systemTimestamp = OnlineClient.Instance.GetServerTime();
		// For example, server time 100000 gives day 1 and second 13600 of that day.
		uint systemTimestampInclusiveSecond = systemTimestamp % 86400;
		uint systemTimestampInclusiveDay = systemTimestamp / 86400;
		
		for (int i = 0; i < activityInfosCount; i++)
		{
			ActivityInfoData activityInfo = activityInfos[i];
			
			string beginDateTimeString = DateTimeUtil.ConvertDateTimeFormat(activityInfo.StartTimestamp, timeFormat);
			string endDateTimeString = DateTimeUtil.ConvertDateTimeFormat(activityInfo.EndTimestamp, timeFormat);
			
			// Every entry adds one range string built from the base template, whether or not it is
			// current or next.
			string concatDateTimeString = dateScopeFormat.Clone().ToString();
			concatDateTimeString = StringUtil.ReplaceString(concatDateTimeString, DATEPART_START, beginDateTimeString);
			concatDateTimeString = StringUtil.ReplaceString(concatDateTimeString, DATEPART_END, endDateTimeString);
			dateTimes.Add(concatDateTimeString);
			
			ulong beginTimestampInclusiveSecond = activityInfo.StartTimestamp % 86400;
			ulong endTimestampInclusiveSecond = activityInfo.EndTimestamp % 86400;
			
			// Both bounds are strict, so at exactly the start or end second the entry is not
			// current. A later match overwrites an earlier one, so the last matching entry wins.
			if(beginTimestampInclusiveSecond < systemTimestampInclusiveSecond && systemTimestampInclusiveSecond < endTimestampInclusiveSecond)
			{
				nowActivityInfo = activityInfo;
			}
			else if(systemTimestampInclusiveSecond < endTimestampInclusiveSecond
				&& nextActivityInfo == null)
			{
				// Only the first entry that is not current and ends later in the day is kept.
				nextActivityInfo = activityInfo;
			}
		}
		
		if(DescriptionLabel != null)
		{
			// The text comes from a key built from the group type, with its "<datetimes>"
			// placeholder replaced by all the ranges joined together.
			string contentFormat = L10NUtil.GetText(String.Format("TID_ACTIVITY_ITEM_{0}_CONTENT", activityType));
			contentFormat = StringUtil.ReplaceString(contentFormat, "<datetimes>", String.Join(timeFormatSep, dateTimes.ToArray()));
			DescriptionLabel.text = contentFormat;
		}
		
		bool isCountingDown = (nextActivityInfo != null);
		if(nowActivityInfo == null && nextActivityInfo == null)
		{
			this.RewardNode.SetActive(false);
			this.ClaimRewardButton.enabled = false;
			this.UpdateClaimButtonStatus(false, false, isCountingDown);
		}
		else
		{
			this.RewardNode.SetActive(true);
			ActivityInfoData meetDateButDoestClaim = nowActivityInfo;
			bool isRewardable = true;
			bool isRewarded = false;
			// With no current entry, the next entry supplies the amount shown, but claiming stays
			// off.
			if(meetDateButDoestClaim == null)
			{
				isRewardable = false;
				meetDateButDoestClaim = nextActivityInfo;
			}
			else
			{
				isRewarded = (meetDateButDoestClaim.Level <= this.ActivityGroup.UserClaimedLevel);
			}
			
			EResourceType resourceType = EResourceType.None;
			int resourceNum = 0;
			int resourcePropId = 0;
			// Only reward index 0 is read, and its amount is shown in RewardTextLabel.
			meetDateButDoestClaim.GetReward(0, ref resourceType,ref resourceNum, ref resourcePropId);
			this.RewardTextLabel.text = resourceNum.ToString();
			
			if(isRewardable && !isRewarded)
			{
				currentRewardActivityInfo = nowActivityInfo;
			}
			else if(!isRewardable && nextActivityInfo != null)
			{
				currentRewardActivityInfo = nextActivityInfo;
				// The next entry's start second, placed on today's date. For example, day 19000
				// with start 64800 gives 1641664800.
				int targetTimstamp = (int)(currentRewardActivityInfo.StartTimestamp % 86400 + systemTimestampInclusiveDay * 86400);
				this.BeginTimeCountDown(targetTimstamp);
			}
			else
			{
				currentRewardActivityInfo = null;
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
			// Checked again at click time, because the window may have closed after the view was
			// built.
			isClaimable = IsActivityAwadable(currentRewardActivityInfo);
		}
		
		if(!isClaimable)
		{
			string tip = L10NUtil.GetText("TID_ACTIVITY_TIPS_UNABLE_TO_CLAIM");
			GUIManager.Instance.GUICommonController.DisplayMessage(tip, true, 3f);
			return;
		}
		LogicalActivityData.ClaimRewardStamina(this.currentRewardActivityInfo.ActivityID, this.currentRewardActivityInfo.Level);
	}
	
	/// <summary>
	/// Uses the same strict time-of-day window as PrepareStaminaReward, and also requires the
	/// entry's level to be above the group's claimed level. A null entry gives false.
	/// </summary>
	protected bool IsActivityAwadable(ActivityInfoData activityInfo)
	{
		bool isAwardable = false;
		if(activityInfo != null)
		{
			uint systemTimestamp = OnlineClient.Instance.GetServerTime();
			uint systemTimestampInclusiveSecond = systemTimestamp % 86400;
			ulong beginTimestampInclusiveSecond = activityInfo.StartTimestamp % 86400;
			ulong endTimestampInclusiveSecond = activityInfo.EndTimestamp % 86400;
			
			if(beginTimestampInclusiveSecond < systemTimestampInclusiveSecond && systemTimestampInclusiveSecond < endTimestampInclusiveSecond
				&& activityInfo.Level > this.ActivityGroup.UserClaimedLevel)
			{
				isAwardable = true;
			}
		}
		return isAwardable;
	}
}
