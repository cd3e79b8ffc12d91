/*
 * Builds a season ranking of friends from paged server data. The first AppendFriends call after a
 * close clears old rows and opens the window; later pages are appended. On the last page, type-2
 * duplicates of type-1 friends are removed, and friends are split by whether they logged in last
 * season. Each part is then sorted and renumbered, and ShowRank adds one row per friend. Closing
 * clears every list and row, resets isShow and notifies the tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_FriendsSeasonRank : GUIWindow
{
	public UIScrollView scrollView;
	public UIGrid grid;
	public GameObject friendRankItemPrefab;

	/// <summary>
	/// True from the first page until the window closes, so later pages do not clear earlier ones.
	/// </summary>
	protected bool isShow;
	protected List<FriendBattleInfo> friendRankInfoList = new List<FriendBattleInfo>();
	protected List<FriendBattleInfo> qqwxFriendsList = new List<FriendBattleInfo>();
	protected List<FriendBattleInfo> friendRankItemList = new List<FriendBattleInfo>();
	protected List<FriendBattleInfo> noLoginList = new List<FriendBattleInfo>();

	public GUIWindow_FriendsSeasonRank()
	{
	
	}

	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
		base.OnWindowClosed(closeType);
		ClearData();
		isShow = false;
		TutorialManager.Instance.EventSeasonFriendRankShowFinished();
	}

	private void ClearData()
	{
		friendRankInfoList.Clear();
		qqwxFriendsList.Clear();
		friendRankItemList.Clear();
		noLoginList.Clear();

		if (grid != null)
		{
			GameObjectUtil.DestroyChildren(grid.gameObject);
		}
	}

	public void AppendFriends(System.Collections.Generic.List<msg.FriendRankInfo> dataList, bool isLastPage)
	{
		if (!isShow)
		{
			ClearData();
			Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
			isShow = true;
		}

		for (int i = 0; i < dataList.Count; ++i)
		{
			FriendBattleInfo friend = new FriendBattleInfo(dataList[i], true);
			friendRankInfoList.Add(friend);
			if (friend.FriendType == 1)
				qqwxFriendsList.Add(friend);
		}

		if (isLastPage)
		{
			for (int j = 0; j < qqwxFriendsList.Count; ++j)
			{
				for (int m = 0; m < friendRankInfoList.Count; ++m)
				{
					// Matches on OpenIdWithPrefix. The first type-2 match for each type-1 friend
					// is removed and a delete request is sent with that id's UTF-8 bytes.
					if (friendRankInfoList[m].FriendType == 2 && string.Equals(qqwxFriendsList[j].OpenIdWithPrefix, friendRankInfoList[m].OpenIdWithPrefix))
					{
						OnlineClient.Instance.OnlineRequest_Friend_DeleteRequest(WIStringUtility.StringToUtf8Bytes(friendRankInfoList[m].OpenIdWithPrefix));
						friendRankInfoList.RemoveAt(m);
						break;
					}
				}
			}

			for (int i = 0; i < friendRankInfoList.Count; ++i)
			{
				FriendBattleInfo friend = friendRankInfoList[i];
				if (friend.IsLoginLastSeason)
				{
					friendRankItemList.Add(friend);
				}
				else
				{
					noLoginList.Add(friend);
				}
			}

			// Selection sort by Ordinal, ascending, that also renumbers: the smallest remaining
			// entry gets i + 1 before it is swapped into place. For ordinals 7, 3, 5 the passes
			// give 3→1, then 5→2, then 7→3.
			for (int i = 0; i < friendRankItemList.Count; ++i)
			{
				// selection sort
				int maxIndex = i;
				
				// [i+1, count - 1]
				for (int j = i + 1; j < friendRankItemList.Count; ++j)
				{
					if (friendRankItemList[j].Ordinal < friendRankItemList[maxIndex].Ordinal)
					{
						maxIndex = j;
					}
				}
				
				FriendBattleInfo friend = friendRankItemList[i];
				friendRankItemList[maxIndex].Ordinal = (uint)(i + 1);
				friendRankItemList[i] = friendRankItemList[maxIndex];
				friendRankItemList[maxIndex] = friend;
			}

			// Same sort by Rank for friends who did not log in last season. Their Ordinal
			// continues after the login list, so with 3 logged-in friends they are numbered from
			// 4.
			for (int i = 0; i < noLoginList.Count; ++i)
			{
				int maxIndex = i;
				for (int j = i + 1; j < noLoginList.Count; ++j)
				{
					if (noLoginList[j].Rank < noLoginList[maxIndex].Rank)
					{
						maxIndex = j;
					}
				}

				FriendBattleInfo friend = noLoginList[i];
				noLoginList[maxIndex].Ordinal = (uint)(friendRankItemList.Count + i + 1);
				noLoginList[i] = noLoginList[maxIndex];
				noLoginList[maxIndex] = friend;
			}

			ShowRank();
		}
	}

	protected void ShowRank()
	{
		// Row shading alternates across both lists, so the first no-login row continues the
		// pattern from the last login row.
		bool isOdd = true;
		foreach (FriendBattleInfo friend in friendRankItemList)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, friendRankItemPrefab);
			FriendsSeasonRankItem item = go.GetComponent<FriendsSeasonRankItem>();
			item.SetItemData(friend, isOdd);
			isOdd = !isOdd;
		}

		foreach (FriendBattleInfo friend in noLoginList)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, friendRankItemPrefab);
			FriendsSeasonRankItem item = go.GetComponent<FriendsSeasonRankItem>();
			item.SetItemData(friend, isOdd);
			isOdd = !isOdd;
		}
		// Once every row is added, the grid is laid out at once and the scroll view returns to its
		// start.
		grid.repositionNow = true;
		grid.Reposition();
		scrollView.ResetPosition();
	}
}
