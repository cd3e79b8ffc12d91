/*
 * Lists friends who can help in a battle. The data is paged from the server and shown through a
 * recycling grid, with this window as its adapter. Show clears the data and requests page 0.
 * AppendFriendsHelpList collects pages, skips page indexes already seen, and on the last page
 * drops type-2 entries that duplicate a type-1 openid, then sorts and redraws. Clicking a
 * help-able row selects it for StartBattleButton; other rows may open the wake-a-friend window,
 * limited by the daily counts from the server. FriendsHelpList is static and so shared by every
 * instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ProtoBuf;

public class GUIWindow_FriendsHelp : GUIWindow, IUIListBetterAdapter
{
	// ListBetter
	public GameObject ListItemPrefab;										// 高速列表ScrollView下实例化的Item
	public UIScrollView ScrollView;
	public UIGrid Grid;
	// ListBetter
	public UIGridBetter GridBetter;							// ListBetter

	public UIButton StartBattleButton;
	public UIButton AddFriendsButton;

	[HideInInspector]
	public FriendsHelpInfoItem lastFriendsHelpInfoItem;		// 上一个被选择的item
	[HideInInspector]
	public bool isLastFriendsHelpInfoItemVisible = false;	// 上一个被选中的item是否已被展开

	/// <summary>
	/// Page size for the request in Show and for the totalPage count.
	/// </summary>
	private const int PAGE_COUNT = 20;
	private int totalPage = 0;

	/// <summary>
	/// Daily wake limit and wakes used. Every page received overwrites both, and
	/// OnCallFriendsFinish raises awakeTimes.
	/// </summary>
	private int awakeTotalTimes = 0;
	private int awakeTimes = 0;
	/// <summary>
	/// Type-1 entries received so far; they are held only until the last page is deduplicated
	/// against them.
	/// </summary>
	private List<FriendsHelpData> QQWXFriendsHelpList = new List<FriendsHelpData>();
	/// <summary>
	/// Page indexes already appended, so a page that arrives twice adds nothing the second time.
	/// </summary>
	private List<int> gotFriendsHelpPageIndexList = new List<int>();
	[HideInInspector]
	public FriendsHelpData currentSelectedFriendsHelpData = null;

	// Constructor
	public GUIWindow_FriendsHelp()
	{

	}

	private static List<FriendsHelpData> FriendsHelpList = new List<FriendsHelpData>();
	// Business Logic
	public void Show()
	{
        DateTime now = DateTime.Now;
        WICore.GeneralLog("GUIWindow_FriendsHelp::Show " + now.Year + "/" + now.Month + "/" + now.Day + " " + now.Hour + ":" + now.Minute + ":" + now.Second);

		Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);

		// 清空FriendsHelpList数据
		FriendsHelpList.Clear();
		QQWXFriendsHelpList.Clear();
		gotFriendsHelpPageIndexList.Clear();
		// The grid stays empty until AppendFriendsHelpList receives the last page.
		OnlineClient.Instance.OnlineRequest_Friend_GetFriendHelpList(0, PAGE_COUNT);

		Show_CheckTutorial();
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		if (StartBattleButton != null)
		{
			EventDelegate.Add(StartBattleButton.onClick, OnStartBattleButtonClick);
		}

		if (AddFriendsButton != null)
		{
			EventDelegate.Add(AddFriendsButton.onClick, OnAddFriendsButtonClick);
		}
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();

		if (StartBattleButton != null)
		{
			EventDelegate.Remove(StartBattleButton.onClick, OnStartBattleButtonClick);
		}

		if (AddFriendsButton != null)
		{
			EventDelegate.Remove(AddFriendsButton.onClick, OnAddFriendsButtonClick);
		}
	}

	public void AppendFriendsHelpList(msg.CSGetFriendHelpListRes friendsHelpListRes, bool isLastPage)
	{
        WICore.GeneralLog(string.Format("GUIWindow_FriendsHelp::AppendFriendsHelpList page_index={0}, total_page={1}, page_friend_count={2}",
                    friendsHelpListRes.page_index, friendsHelpListRes.total_page, friendsHelpListRes.page_friend_count));

		List<msg.FriendHelpInfo> appendHelpInfoList = friendsHelpListRes.friend_info;
		awakeTotalTimes = friendsHelpListRes.today_awake_able_total_times;
		awakeTimes = friendsHelpListRes.today_already_awake_times;

		// A response without friend_info still updates the wake counts, but its page is not
		// recorded.
		if (appendHelpInfoList != null)
		{
			if (gotFriendsHelpPageIndexList.Contains(friendsHelpListRes.page_index))
			{
				return;
			}
			gotFriendsHelpPageIndexList.Add(friendsHelpListRes.page_index);

			for (int i = 0; i < appendHelpInfoList.Count; ++i)
			{
				FriendsHelpData friendsHelpData = new FriendsHelpData(appendHelpInfoList[i]);
				FriendsHelpList.Add(friendsHelpData);
				if (friendsHelpData.friend_type == 1)
					QQWXFriendsHelpList.Add(friendsHelpData);
			}

			// Deduplication and sorting wait for the last page because a matching pair may arrive
			// on different pages.
			if (isLastPage)
			{
				for (int i = 0; i < QQWXFriendsHelpList.Count; ++i)
				{
					for (int j = 0; j < FriendsHelpList.Count; ++j)
					{
						// For each type-1 entry, only the first matching type-2 entry is removed
						// and sent in a delete request. The break also ends the inner loop right
						// after RemoveAt shifts the list.
						if (FriendsHelpList[j].friend_type == 2 && BytesEqual(QQWXFriendsHelpList[i].openid, FriendsHelpList[j].openid))
						{
							OnlineClient.Instance.OnlineRequest_Friend_DeleteRequest(FriendsHelpList[j].openid);
							FriendsHelpList.RemoveAt(j);
							break;
						}
					}
				}
				QQWXFriendsHelpList.Clear();

                WICore.GeneralLog("GUIWindow_FriendsHelp::AppendFriendsHelpList begin to rank");

				RankFriendsHelpList();
				// Rounded up: 45 entries give 45 / 20 = 2 with remainder 5, so totalPage is 3.
				totalPage = FriendsHelpList.Count / PAGE_COUNT;
				if (FriendsHelpList.Count % PAGE_COUNT > 0)
				{
					++totalPage;
				}

                if (GridBetter != null)
                {
                    // The adapter is set before NotifyDataChanged so the redraw reads this
                    // window's list.
                    GridBetter.SetAdapter(this);
                    // 列表数据发生变动，调用该方法通知列表数据变化，列表将重绘
                    GridBetter.NotifyDataChanged();
                }

                WICore.GeneralLog("GUIWindow_FriendsHelp::AppendFriendsHelpList NotifyDataChanged");
			}
		}
	}

	/// <summary>
	/// First sorts the whole list by exp, highest first. Then it splits the list into three runs,
	/// in this order: help-able and free, help-able but not free, and is_help_able of 0. The split
	/// keeps the exp order inside each run. For example, 30 (not help-able), 20 (help-able, not
	/// free), 10 (free) ends as 10, 20, 30.
	/// </summary>
	private void RankFriendsHelpList()
	{
		// selection sort
		int count = FriendsHelpList.Count;
		for (int i = 0; i < count - 1; ++i)
		{
			int maxIndex = i;

			// [i+1, count-1]
			for (int j = i + 1; j < count; ++j)
			{
				if (FriendsHelpList[maxIndex].exp < FriendsHelpList[j].exp)
				{
					maxIndex = j;
				}
			}

			if (maxIndex != i)
			{
				FriendsHelpData tmp = FriendsHelpList[i];
				FriendsHelpList[i] = FriendsHelpList[maxIndex];
				FriendsHelpList[maxIndex] = tmp;
			}
		}

		// 再次重新排序,可协助的按exp，不可协助的放后面
		List<FriendsHelpData> helpFreeFriendsHelpList = new List<FriendsHelpData>();
		List<FriendsHelpData> helpExpFriendsHelpList = new List<FriendsHelpData>();
		// Collects entries whose is_help_able is 0; they go last.
		List<FriendsHelpData> helpAbleFriendsHelpList = new List<FriendsHelpData>();

		for (int i = 0; i < count; ++i)
		{
			FriendsHelpData friendsHelpData = FriendsHelpList[i];
			if (friendsHelpData.is_help_able != 0)
			{
				if (friendsHelpData.is_help_free == 1)
				{
					helpFreeFriendsHelpList.Add(friendsHelpData);
				}
				else
				{
					helpExpFriendsHelpList.Add(friendsHelpData);
				}
			}
			else
			{
				helpAbleFriendsHelpList.Add(friendsHelpData);
			}
		}
		FriendsHelpList.Clear();
		FriendsHelpList.AddRange(helpFreeFriendsHelpList);
		FriendsHelpList.AddRange(helpExpFriendsHelpList);
		FriendsHelpList.AddRange(helpAbleFriendsHelpList);
	}

	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
		// 清空FriendsHelpList数据
		FriendsHelpList.Clear();
		gotFriendsHelpPageIndexList.Clear();

		OnWindowClosed_CheckTutorial();
	}

	protected override void OnCloseButtonClick()
	{
		base.OnCloseButtonClick();
		OnlineClient.Instance.OnlineRequest_Friend_QuitHelp();
	}

	private void OnStartBattleButtonClick()
	{
		// Passed as is; it is null if no row is selected or the selected row was collapsed.
		GUIManager.Instance.MatchBattleController.GoToMatchWithFriendsHelp(currentSelectedFriendsHelpData);
		OnStartBattleButtonClick_CheckTutorial();
	}

	private void OnAddFriendsButtonClick()
	{
		GUIManager.Instance.GUIPlayerBaseController.ShowRecommendFriendsWindow();
	}

	/// <summary>
	/// Compares two arrays element by element. It returns false if either is null or the lengths
	/// differ, and true only if the loop ran to the end without a mismatch, so two empty arrays
	/// count as equal.
	/// </summary>
	private bool BytesEqual(byte[] bytes1, byte[] bytes2)
	{
		if (bytes1 == null || bytes2 == null)
		{
			return false;
		}

		if (bytes1.Length != bytes2.Length)
		{
			return false;
		}

		int i;

		for (i = 0; i < bytes1.Length; ++i)
		{
			if (bytes1[i] != bytes2[i])
			{
				break;
			}
		}

		if (i == bytes1.Length)
		{
			return true;
		}

		return false;
	}

	public void OnCallFriendsFinish(byte[] friendOpenId)
	{
		// Counted even when the openid is null or matches no entry.
		++awakeTimes;

		if (friendOpenId != null)
		{
			for (int i = 0; i < FriendsHelpList.Count; ++i)
			{
				if (BytesEqual(friendOpenId, FriendsHelpList[i].openid))
				{
					// Only the first entry with this openid changes. With is_awake_able at 0, a
					// later click on that row no longer opens the wake window.
					FriendsHelpList[i].is_awake_able = 0;
					if (GridBetter != null)
					{
						GridBetter.SetAdapter(this);
						// 列表数据发生变动，调用该方法通知列表数据变化，列表将重绘
						GridBetter.NotifyDataChanged();
					}
					return;
				}
			}
		}
	}

	public int GetCount(IUIListBetter listBetter)
	{
		return FriendsHelpList.Count;
	}

	public IListBetterData GetItemData(IUIListBetter listBetter, int index)
	{
		// An index at or past the end returns null.
		if (index < FriendsHelpList.Count)
		{
			return FriendsHelpList[index];
		}
		return null;
	}

	/// <summary>
	/// Reuses oldView when the grid passes one. Otherwise it adds a row from ListItemPrefab under
	/// this window and returns its first MonoBehaviour that implements IListBetterView. The result
	/// is null when the prefab is unset or no component matches.
	/// </summary>
	public IListBetterView GetItemView(IUIListBetter listBetter, IListBetterView oldView, IListBetterData data, int index)
	{
		if (oldView == null && ListItemPrefab != null)
		{
			GameObject go = NGUITools.AddChild(this.gameObject, ListItemPrefab);
			MonoBehaviour[] mbs = go.GetComponents<MonoBehaviour>();
			for (int i = 0, length = mbs.Length; i < length; i++)
			{
				if (mbs[i] is IListBetterView)
				{
					oldView = (mbs[i] as IListBetterView);
					break;
				}
			}
		}
		return oldView;
	}

	/// <summary>
	/// Clicking a new help-able row highlights it and makes it the selection; clicking the same row
	/// again toggles the highlight and clears the selection when it closes. Other rows open the
	/// wake window only when friend_type is not 2, the friend is still awake-able and awakeTimes is
	/// below the daily total. With the quota used up, a failure message shows instead. The method
	/// always returns true.
	/// </summary>
	public bool OnUIListBetterItemClick(IUIListBetter listBetter, IListBetterView view, int index)
	{
		if (index < FriendsHelpList.Count)
		{
			if (FriendsHelpList[index].is_help_able != 0)
			{
				currentSelectedFriendsHelpData = FriendsHelpList[index];
				FriendsHelpInfoItem friendsHelpInfoItem = view as FriendsHelpInfoItem;
				if (lastFriendsHelpInfoItem != friendsHelpInfoItem)
				{
					if (lastFriendsHelpInfoItem != null)
					{
						lastFriendsHelpInfoItem.SetBackgroundSprite(false);
					}
					friendsHelpInfoItem.SetBackgroundSprite(true);
					lastFriendsHelpInfoItem = friendsHelpInfoItem;
					isLastFriendsHelpInfoItemVisible = true;
				}
				else
				{
					isLastFriendsHelpInfoItemVisible = !isLastFriendsHelpInfoItemVisible;
					lastFriendsHelpInfoItem.SetBackgroundSprite(isLastFriendsHelpInfoItemVisible);
					if (isLastFriendsHelpInfoItemVisible == false)
					{
						currentSelectedFriendsHelpData = null;
					}
				}
			}
			else
			{
				// 唤起好友
				if (FriendsHelpList[index].friend_type != 2 && FriendsHelpList[index].is_awake_able != 0)
				{
					if (awakeTimes < awakeTotalTimes)
					{
						GUIManager.Instance.GUIPlayerBaseController.ShowCallFriendsWindow(FriendsHelpList[index].openid, FriendsHelpList[index].nickname, 
							OperationUtil.GetPlayerLevelByExperience(DataManager.Instance.playerProfile.CurrentExp), awakeTotalTimes, awakeTimes, this);
					}
					else
					{
						GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_AWAKE_FRIEND_FAILED"), true, 3.0f);
					}
				}
			}
		}

		return true;
	}

	public void OnUIListBetterDataChanged(IUIListBetter listBetter)
	{
	}

	// Tutorial Support
	private void Show_CheckTutorial()
	{
		ETutorialOp op = TutorialManager.Instance.GetTargetOp();

		// In the Defense step of the tutorial, the indicator points at this window's start button.
		if (op == ETutorialOp.Defense)
		{
			Transform startButtonTransform = (StartBattleButton != null) ? StartBattleButton.transform : null;
			if (startButtonTransform != null)
			{
				TutorialManager.Instance.IndicatorPointTo(startButtonTransform, new Vector3(0.0f, 0.0f, 0.0f), L10NUtil.DefenceStartTip);
			}
		}
	}

	private void OnWindowClosed_CheckTutorial()
	{
		ETutorialOp op = TutorialManager.Instance.GetTargetOp();

		if (op == ETutorialOp.Defense)
		{
			// On close, the indicator moves to a start button found through TutorialUtil rather
			// than this window's own button.
			Transform startButtonTransform =  TutorialUtil.GetDefenseStartButton();
			if (startButtonTransform != null)
			{
				TutorialManager.Instance.IndicatorPointTo(startButtonTransform, new Vector3(0.0f, 0.0f, 0.0f), L10NUtil.DefenceStartTip);
			}
		}
	}

	private void OnStartBattleButtonClick_CheckTutorial()
	{
		ETutorialOp op = TutorialManager.Instance.GetTargetOp();

		if (op == ETutorialOp.Defense)
		{
			TutorialManager.Instance.IndicatorPointTo(null, new Vector3(0.0f, 0.0f, 0.0f));
		}
	}
}
