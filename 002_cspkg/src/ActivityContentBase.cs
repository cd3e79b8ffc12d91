/*
 * Shared base for an activity detail panel. SetData stores an ActivityGroupData, and PrepareView
 * fills the title, time, description and comment labels from localized keys built from the group
 * type. Subclasses override PrepareView, GetProgressText and OnClaimRewardButtonClick to add
 * reward lists and claiming. Update runs on every fifth frame: it refreshes a countdown toward
 * timeoutTime and, when enableUpdateProgress is set, the progress label, and when the countdown
 * passes, EndTimeCountDown rebuilds the view. Claim results come back through the two
 * OnClaimReward callbacks, which act only when the activity id matches currentRewardActivityInfo
 * and then redraw without resetting the scroll position.
 */
using UnityEngine;

/// <summary>
/// 活动内容基类
/// </summary>
public class ActivityContentBase : MonoBehaviour
{
	public UIWidget ContentWidget;
	public BoxCollider ContentBoxCollider;
	public UIScrollView ContentScrollView;

	/// <summary>
	/// 活动时间项标题
	/// </summary>
	public UILabel TimeNameLabel;

	/// <summary>
	/// 活动描述项标题
	/// </summary>
	public UILabel DescriptionNameLabel;

	/// <summary>
	/// 活动内容备注项标题
	/// </summary>
	public UILabel CommentNameLabel;

	/// <summary>
	/// 活动标题
	/// </summary>
	public UILabel TitleLabel;

	/// <summary>
	/// 活动时间
	/// </summary>
	public UILabel TimeLabel;

	/// <summary>
	/// 活动内容简介
	/// </summary>
	public UILabel DescriptionLabel;

	/// <summary>
	/// 活动内容备注
	/// </summary>
	public UILabel CommentLabel;

	/// <summary>
	/// 倒计时窗口
	/// </summary>
	public GameObject TimeCountDownNode;

	/// <summary>
	/// 倒计时文字窗
	/// </summary>
	public UILabel TimeCountDownLabel;

	/// <summary>
	/// 领奖按钮
	/// </summary>
	public UIButton ClaimRewardButton;

	/// <summary>
	/// 领取奖励按钮文本
	/// </summary>
	public UISprite ClaimRewardButtonText;

	/// <summary>
	/// 领取奖励按钮背景
	/// </summary>
	public UISprite ClaimRewardButtonBg;

	public const string BUTTON_SPRITE_CLAIMED = "text_green_yilingqu";
	public const string BUTTON_SPRITE_CLAIM = "text_yellow_ling";

	public UILabel ProgressLabel;

	/// <summary>
	/// Placeholders in the localized date-scope text. PrepareView replaces them with the formatted
	/// start and end dates.
	/// </summary>
	const string DATEPART_START = "<startdate>";
	const string DATEPART_END = "<enddate>";

	/// <summary>
	/// Update does its work only on frames whose frameCount is a multiple of this value, e.g.
	/// frames 0, 5 and 10.
	/// </summary>
	const int UPDATE_STEP = 5;

	[HideInInspector]
	public ActivityGroupData ActivityGroup;
	/// <summary>
	/// Countdown end, in server time. Any value of 0 or below means no countdown is running:
	/// EndTimeCountDown sets -1 and Reset sets 0.
	/// </summary>
	protected int timeoutTime = -1;
	protected string dateFormat;
	protected string dateScopeFormat;
	/// <summary>
	/// The activity a claim applies to. PrepareView sets it to the group's first activity and
	/// subclasses may replace it; the claim callbacks compare its ActivityID.
	/// </summary>
	protected ActivityInfoData currentRewardActivityInfo;
	/// <summary>
	/// When true, Update rewrites the progress label every fifth frame, which is needed for
	/// progress that changes with time.
	/// </summary>
	protected bool enableUpdateProgress;

	virtual protected void Awake ()
	{
		if (TimeNameLabel != null)
		{
			TimeNameLabel.text = L10NUtil.GetText ("TID_ACTIVITY_DETAIL_FORMAT_TIME");
		}
		if (DescriptionNameLabel != null)
		{
			DescriptionNameLabel.text = L10NUtil.GetText ("TID_ACTIVITY_DETAIL_FORMAT_DESCRIPTION");
		}
		if (CommentNameLabel != null)
		{
			CommentNameLabel.text = L10NUtil.GetText ("TID_ACTIVITY_DETAIL_FORMAT_COMMENT");
		}
		// These formats are cached once here because PrepareView uses them on every rebuild.
		dateFormat = L10NUtil.GetText ("TID_ACTIVITY_DETAIL_FORMAT_DATEFORMAT");
		dateScopeFormat = L10NUtil.GetText ("TID_ACTIVITY_DETAIL_FORMAT_TIMESCOPE");

		if (TimeCountDownLabel != null)
		{
			// If no separate countdown node is assigned, the label's own object serves as the
			// node. It starts hidden until BeginTimeCountDown shows it.
			if (TimeCountDownNode == null)
			{
				TimeCountDownNode = TimeCountDownLabel.gameObject;
			}
			TimeCountDownNode.SetActive (false);
		}
	}

	void Update ()
	{
		if (Time.frameCount % UPDATE_STEP != 0)
		{
			return;
		}

		if (timeoutTime > 0)
		{
			long remainTime = timeoutTime - OnlineClient.Instance.GetServerTime ();
			// A positive remainder updates the label and a negative one ends the countdown. A
			// remainder of exactly zero does nothing on this pass, and the countdown ends on a
			// later check once the remainder drops below zero.
			if (remainTime > 0)
			{
				if (TimeCountDownLabel != null)
				{
					int remainTimeSpan = (int)(timeoutTime - OnlineClient.Instance.GetServerTime ());
					string countDownText = null;
					if (remainTimeSpan > 0)
					{
						countDownText = DateTimeUtil.ConvertDateTimeFormatSimple ((uint)timeoutTime, OnlineClient.Instance.GetServerTime ());
					}
					else
					{
						countDownText = string.Empty;
					}
					// Comparing first avoids reassigning the label's text when the displayed
					// countdown has not changed.
					if (!string.Equals (countDownText, TimeCountDownLabel.text))
					{
						TimeCountDownLabel.text = countDownText;
					}
				}
			}
			else if (remainTime < 0)
			{
				EndTimeCountDown ();
			}
		}

		if (enableUpdateProgress)
		{
			UpdateProgressText ();
		}
	}

	void OnEnable ()
	{
		RegisterDelegates ();
	}

	void OnDisable ()
	{
		UnRegisterDelegates ();
	}

	virtual protected void RegisterDelegates ()
	{
		if (ClaimRewardButton != null)
		{
			EventDelegate.Add (ClaimRewardButton.onClick, OnClaimRewardButtonClick);
		}
		if (ContentScrollView != null)
		{
			// onDragStarted is assigned rather than added, so it replaces any other handler on
			// that scroll view. UnRegisterDelegates clears it to null.
			ContentScrollView.onDragStarted = OnScrollViewDragStart;
		}
	}

	virtual protected void UnRegisterDelegates ()
	{
		if (ClaimRewardButton != null)
		{
			EventDelegate.Remove (ClaimRewardButton.onClick, OnClaimRewardButtonClick);
		}
		if (ContentScrollView != null)
		{
			ContentScrollView.onDragStarted = null;
		}
	}

	public void SetData (ActivityGroupData data)
	{
		ActivityGroup = data;
		PrepareView ();
	}

	/// <summary>
	/// isDataChanged is true for a new group, which scrolls back to the top. It is false for
	/// redraws after a claim or the end of a countdown, which keep the scroll position.
	/// </summary>
	virtual protected void PrepareView (bool isDataChanged = true)
	{
		ResetUIs (isDataChanged);
		// ResetUIs runs before this check, so a null group still clears tooltips and refreshes the
		// scroll view.
		if (ActivityGroup == null)
		{
			return;
		}
		int groupType = ActivityGroup.GroupType;
		var activities = LogicalActivityData.ActivityList_ActivityInfos [groupType];
		int activitiesCount = activities.Count;
		// If the group has no activities, the labels keep their previous text and
		// currentRewardActivityInfo is not updated.
		if (activitiesCount == 0)
		{
			return;
		}
		currentRewardActivityInfo = activities [0];

		if (TitleLabel != null)
		{
			TitleLabel.text = L10NUtil.GetText (string.Format ("TID_ACTIVITY_ITEM_{0}_TITLE", groupType));
		}

		if (TimeLabel != null)
		{
			string timeTextFormat = L10NUtil.GetText (string.Format ("TID_ACTIVITY_ITEM_{0}_TIME", groupType));
			// A group may supply its own time text. Only when that key resolves empty is the text
			// built from dateScopeFormat, using the start and end timestamps formatted with
			// dateFormat.
			if (string.IsNullOrEmpty (timeTextFormat))
			{
				string timeStart = DateTimeUtil.ConvertDateTimeFormat (ActivityGroup.StartTimestamp, dateFormat);
				string timeEnd = DateTimeUtil.ConvertDateTimeFormat (ActivityGroup.EndTimestamp, dateFormat);
				timeTextFormat = StringUtil.ReplaceString (dateScopeFormat, DATEPART_START, timeStart);
				timeTextFormat = StringUtil.ReplaceString (timeTextFormat, DATEPART_END, timeEnd);
			}
			TimeLabel.text = timeTextFormat;
		}

		if (DescriptionLabel != null)
		{
			DescriptionLabel.text = L10NUtil.GetText (string.Format ("TID_ACTIVITY_ITEM_{0}_CONTENT", groupType));
		}
		if (CommentLabel != null)
		{
			CommentLabel.text = L10NUtil.GetText (string.Format ("TID_ACTIVITY_ITEM_{0}_COMMENT", groupType));
		}
	}

	/// <summary>
	/// Clears the group and countdown state but leaves the label texts as they are. Setting
	/// timeoutTime to 0 stops Update's countdown just as -1 does.
	/// </summary>
	virtual public void Reset ()
	{
		ActivityGroup = null;
		currentRewardActivityInfo = null;
		enableUpdateProgress = false;
		timeoutTime = 0;
		if (TimeCountDownNode != null && TimeCountDownNode.activeSelf)
		{
			TimeCountDownNode.SetActive (false);
		}
	}

	virtual protected void ResetUIs (bool isDataChanged)
	{
		// reset scroll view
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips (null);
		if (ContentScrollView != null)
		{
			if (isDataChanged)
			{
				ContentScrollView.ResetPosition ();
			}
			// The up-and-back move has a net offset of zero but runs MoveRelative's handling once,
			// after the content may have changed.
			ContentScrollView.MoveRelative (new Vector3 (0f, 0.01f, 0f));
			ContentScrollView.MoveRelative (new Vector3 (0f, -0.01f, 0f));
		}
	}

	/// <summary>
	/// Returns true only when activityId matches the current reward activity, so a caller can offer
	/// the result to several panels and learn which one handled it. On success the reward animation
	/// plays before the message and the redraw.
	/// </summary>
	public bool OnClaimRewardStaminaCallback (bool isSuccess, int activityId, int userClaimedLevel)
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips (null);

		bool processed = false;
		if (currentRewardActivityInfo != null && currentRewardActivityInfo.ActivityID == activityId)
		{
			string tipString = null;
			if (isSuccess)
			{
				tipString = L10NUtil.GetText ("TID_ACTIVITY_TIPS_SUCCESS_TO_CLAIM");
				DisplayRewardAnimation ();
			}
			else
			{
				tipString = L10NUtil.GetText ("TID_ACTIVITY_TIPS_FAIL_TO_CLAIM");
			}
			GUIManager.Instance.GUICommonController.DisplayMessage (tipString, !isSuccess, 3f);

			processed = true;
			// Passing false keeps the scroll position while the claim state is redrawn.
			PrepareView (false);
		}
		return processed;
	}

	public bool OnClaimRewardCommonCallback (bool isSuccess, int activityId, int userClaimedLevel)
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips (null);

		bool processed = false;
		if (currentRewardActivityInfo != null && currentRewardActivityInfo.ActivityID == activityId)
		{
			string tipString = null;
			if (isSuccess)
			{
				tipString = L10NUtil.GetText ("TID_ACTIVITY_TIPS_SUCCESS_TO_CLAIM");
				DisplayRewardAnimation ();
			}
			else
			{
				tipString = L10NUtil.GetText ("TID_ACTIVITY_TIPS_FAIL_TO_CLAIM");
			}
			GUIManager.Instance.GUICommonController.DisplayMessage (tipString, !isSuccess, 3f);

			processed = true;
			PrepareView (false);
		}
		return processed;
	}

	/// <summary>
	/// Plays one resource animation for each reward entry that has a positive count and a known
	/// type. Each animation starts and ends at the claim button, or at the world origin when no
	/// button is assigned.
	/// </summary>
	virtual protected void DisplayRewardAnimation ()
	{
		if (currentRewardActivityInfo == null)
		{
			return;
		}
		
		int rewardCount = currentRewardActivityInfo.GetRewardTypeCount ();
		for (int i = 0; i < rewardCount; i++)
		{
			EResourceType rewardType = EResourceType.None;
			int rewardCount2 = 0;
			int rewardPropId = 0;
			currentRewardActivityInfo.GetReward (i, ref rewardType, ref rewardCount2, ref rewardPropId);
			if (rewardCount2 > 0 && rewardType != EResourceType.None)
			{
				Vector3 centerPos = Vector3.zero;
				if (ClaimRewardButton != null)
				{
					centerPos = ClaimRewardButton.transform.position;
				}
				
				OperationUtil.PlayResourceIncrementAnimation (centerPos, centerPos, (int)rewardType, rewardCount2, false, true);
			}
		}
	}

	protected void BeginTimeCountDown (int endTime)
	{
		// End times of zero or below are ignored, which leaves any earlier countdown in place.
		if (endTime > 0)
		{
			timeoutTime = endTime;
			if (TimeCountDownNode != null && !TimeCountDownNode.activeSelf)
			{
				TimeCountDownNode.SetActive (true);
			}
		}
	}

	protected void EndTimeCountDown ()
	{
		timeoutTime = -1;
		if (TimeCountDownNode != null && TimeCountDownNode.activeSelf)
		{
			TimeCountDownNode.SetActive (false);
		}
		// Rebuilding after the countdown lets subclasses recompute which activity is claimable now
		// that the time has passed.
		PrepareView (false);
	}

	protected void UpdateClaimButtonStatus (bool isInRewardTime, bool isCurrentRewarded, bool hasMoreToReward)
	{
		string textSpriteName = null;
		bool enableButton = false;
		// The button is enabled only when the panel is in reward time and the current reward is
		// not yet claimed. Otherwise it is disabled and grayed, showing the claim text if more
		// rewards remain and the claimed text if not. ClaimRewardButton and both of its sprites
		// must be assigned, because they are used without null checks.
		if (isInRewardTime && !isCurrentRewarded)
		{
			textSpriteName = BUTTON_SPRITE_CLAIM;
			enableButton = true;
		}
		else
		{
			if (hasMoreToReward)
			{
				textSpriteName = BUTTON_SPRITE_CLAIM;
			}
			else
			{
				textSpriteName = BUTTON_SPRITE_CLAIMED;
			}
			enableButton = false;
		}
		ClaimRewardButtonText.spriteNameHeight = textSpriteName;
		
		ClaimRewardButtonText.SetGrayScale (!enableButton);
		ClaimRewardButtonBg.SetGrayScale (!enableButton);
		ClaimRewardButton.enabled = enableButton;
	}

	protected void UpdateProgressText ()
	{
		if (ProgressLabel != null)
		{
			string text = GetProgressText ();
			if (!string.Equals (ProgressLabel.text, text))
			{
				ProgressLabel.text = text;
			}
		}
	}

	/// <summary>
	/// Base panels show no progress text; subclasses return their own.
	/// </summary>
	virtual protected string GetProgressText ()
	{
		return string.Empty;
	}

	virtual protected void OnClaimRewardButtonClick ()
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips (null);
	}
	
	/// <summary>
	/// Starting a scroll drag closes open tooltips and the reward detail popup, so they do not stay
	/// on screen over content that has moved.
	/// </summary>
	private void OnScrollViewDragStart ()
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips (null);
		GUIManager.Instance.GUIActivityController.HideActivityRewardDetail ();
	}
}
