/*
 * Keeps the friend ranking, the friends channel and the friends' league ranking in static lists
 * that the Append methods fill from server pages, and shows them as the three tabs of one window.
 * Show sends the five requests, hooks this window as the adapter of all three grids and shows the
 * current tab from whatever the static lists already hold. OnTabChanged picks the visible tab, and
 * the Refresh methods make its grid re-query GetCount, GetItemData and GetItemView. The ready
 * flags hold the ranking views at "loading" (count -1) until their last page has arrived, which
 * keeps the empty tips hidden meanwhile.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's own friends: the friend ranking (FriendBattleListItem rows), the friends channel
/// (add requests, friend messages and friend PK logs, FriendsChannelInfoItem rows, newest first)
/// and the friends' league ranking (FriendsLeagueRankingInfoItem rows), one tab each. The lists
/// are static, like those of GUIWindow_Friends, because the server pages arrive through
/// GUIModulesController whether the window exists or not. FriendsOpenIdList holds the open ids of
/// every friend and answers IsFriendAlready for the other windows.
/// </summary>
public class GUIWindow_MyFriends : GUIWindow, IUIListBetterAdapter
{
    /// <summary>
    /// Rows asked for in the first request of the friend ranking and of the league ranking, both
    /// sent as page 0 by Show.
    /// </summary>
    public const int FRIENDS_PAGE_SIZE = 10;

    /// <summary>
    /// Each toggle calls OnTabChanged, which reads all three values, so which toggle fired does not
    /// matter.
    /// </summary>
    public UIToggle FriendsToggle;
    public UIToggle FriendsChannelToggle;
    public UIToggle LeagueRankingToggle;

    public GameObject FriendsContent;
    public GameObject FriendsChannelContent;
    public GameObject LeagueRankingContent;

    /// <summary>
    /// Each grid takes this window as its adapter, and the adapter methods tell them apart by
    /// reference.
    /// </summary>
    public UIGridBetter FriendsGridBetter;
    public UIGridBetter FriendsChannelGridBetter;
    public UIGridBetter LeagueRankingGridBetter;

    public UIScrollView FriendsScrollView;
    public UIScrollView FriendsChannelScrollView;
    public UIScrollView LeagueRankingScrollView;

    public GameObject FriendBattleListItemPrefab;
    public GameObject FriendsChannelInfoItemPrefab;
    public GameObject FriendsLeagueRankingInfoItemPrefab;

    /// <summary>
    /// A single shared tip for PK log details, hidden whenever the tab, the selection or the
    /// channel rows change.
    /// </summary>
    public FriendsPKLogDetailInfo FriendsPKLogDetailTip;

    public UILabel EmptyTipsLabel;

    /// <summary>
    /// The open ids of all friends, as the server sends them (UTF-8 bytes of the prefixed id).
    /// </summary>
    public static List<byte[]> FriendsOpenIdList = new List<byte[]>();

    /// <summary>
    /// The player's own row of the friend ranking; the attacker's side of a friend battle.
    /// </summary>
    public static FriendBattleInfo myFbi = null;

    /// <summary>
    /// These are static, so they outlive any single instance and are shown again at once when the
    /// window reopens.
    /// </summary>
    protected static List<FriendBattleInfo> friendBattleItemList = new List<FriendBattleInfo>();
    protected static List<FriendsChannelData> friendsChannelItemList = new List<FriendsChannelData>();
    protected static List<FriendsLeagueRankingData> leagueRankingItemList = new List<FriendsLeagueRankingData>();
    /// <summary>
    /// These stay false from page 0 until the last page, so RefreshList gets -1 and hides the empty
    /// tips during loading.
    /// </summary>
    protected static bool friendsReady = false;
    protected static bool leagueRankingReady = false;

    #region Friend lists (static)
    /// <summary>
    /// A linear scan of every known friend id, compared byte by byte; a null id is never a friend.
    /// </summary>
    public static bool IsFriendAlready(byte[] openId)
    {
        if (openId == null)
        {
            return false;
        }
        for (int i = 0; i < FriendsOpenIdList.Count; i++)
        {
            if (IsSameOpenId(FriendsOpenIdList[i], openId))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsSameOpenId(byte[] a, byte[] b)
    {
        // Two nulls, or ids of different length, count as different, so the length check also
        // guards the loop below.
        if (a == null || b == null || a.Length != b.Length)
        {
            return false;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The friend's row of the friend ranking; null when the ranking has no such friend.
    /// </summary>
    public static FriendBattleInfo GetFriendBattleInfo(string openIdWithPrefix)
    {
        for (int i = 0; i < friendBattleItemList.Count; i++)
        {
            if (friendBattleItemList[i].OpenIdWithPrefix == openIdWithPrefix)
            {
                return friendBattleItemList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Page 0 starts the ranking anew; the player's own row becomes myFbi.
    /// </summary>
    public static void AppendFriends(msg.CSGetFriendRankRes data, bool isLastPage)
    {
        // A new page 0 drops the old rows and marks the ranking as loading again, so pages of an
        // earlier request are not mixed in.
        if (data.page_index == 0)
        {
            friendBattleItemList.Clear();
            friendsReady = false;
        }
        if (data.friend_info != null)
        {
            for (int i = 0; i < data.friend_info.Count; i++)
            {
                FriendBattleInfo fbi = new FriendBattleInfo(data.friend_info[i]);
                // myFbi is not reset on page 0; it keeps the last row of the current user that was
                // found, and that row's remaining battle count comes from the page carrying it.
                if (fbi.IsCurrentLoginedUser())
                {
                    fbi.RemainTimes = data.remain_friend_battle_times_today;
                    myFbi = fbi;
                }
                friendBattleItemList.Add(fbi);
            }
        }
        if (isLastPage)
        {
            // Rows are only put in server ordinal order once all pages are in; until then they
            // stay in arrival order.
            friendBattleItemList.Sort((a, b) => a.Ordinal.CompareTo(b.Ordinal));
            friendsReady = true;
        }
    }

    /// <summary>
    /// The add requests replace those of the channel; messages and PK logs stay.
    /// </summary>
    public static void AppendFriendsAddInfo(msg.GameFriendGetMessageRes data)
    {
        // Removing by type replaces this one kind of channel row wholesale, and the new set is
        // re-sorted with the other kinds.
        friendsChannelItemList.RemoveAll(item => item is FriendsAddData);
        if (data.message_list != null)
        {
            for (int i = 0; i < data.message_list.Count; i++)
            {
                friendsChannelItemList.Add(new FriendsAddData(data.message_list[i]));
            }
        }
        SortFriendsChannel();
    }

    /// <summary>
    /// Like the add requests, all friend messages are replaced while add requests and PK logs stay.
    /// </summary>
    public static void AppendFriendMessages(msg.GetFriendMessageRes data)
    {
        friendsChannelItemList.RemoveAll(item => item is FriendsMessageData);
        if (data.message_list != null)
        {
            for (int i = 0; i < data.message_list.Count; i++)
            {
                friendsChannelItemList.Add(new FriendsMessageData(data.message_list[i]));
            }
        }
        SortFriendsChannel();
    }

    /// <summary>
    /// Replaces the PK log rows only; a null log list just clears them.
    /// </summary>
    public static void AppendFriendsPKLogs(List<msg.CSBattleLog> battleLogList)
    {
        friendsChannelItemList.RemoveAll(item => item is FriendsPKLogData);
        if (battleLogList != null)
        {
            for (int i = 0; i < battleLogList.Count; i++)
            {
                friendsChannelItemList.Add(new FriendsPKLogData(battleLogList[i]));
            }
        }
        SortFriendsChannel();
    }

    /// <summary>
    /// Newest first, by the time each entry was added.
    /// </summary>
    private static void SortFriendsChannel()
    {
        friendsChannelItemList.Sort((a, b) => b.addTime.CompareTo(a.addTime));
    }

    /// <summary>
    /// Page 0 starts the league ranking anew; the ranking is ready with the last page.
    /// </summary>
    public static void AppendFriendsLeagueRankingData(msg.CSGetLeagueRankRes data, bool isLastPage)
    {
        // Unlike AppendFriends, friend_info is read without a null check.
        if (data.page_index == 0)
        {
            leagueRankingItemList.Clear();
            leagueRankingReady = false;
        }
        for (int i = 0; i < data.friend_info.Count; i++)
        {
            leagueRankingItemList.Add(new FriendsLeagueRankingData(data.friend_info[i]));
        }
        if (isLastPage)
        {
            // Numbered 1, 2, 3 ... by the cups of this season and of the last.
            leagueRankingItemList.Sort((a, b) => b.lastVictoryPoint.CompareTo(a.lastVictoryPoint));
            for (int i = 0; i < leagueRankingItemList.Count; i++)
            {
                leagueRankingItemList[i].lastOrdinal = i + 1;
            }
            // The second sort runs last, so the list stays in current season order. List.Sort is
            // not stable, so equal points may leave rows in any order and give them ordinals in
            // that order.
            leagueRankingItemList.Sort((a, b) => b.currentVictoryPoint.CompareTo(a.currentVictoryPoint));
            for (int i = 0; i < leagueRankingItemList.Count; i++)
            {
                leagueRankingItemList[i].currentOrdinal = i + 1;
            }
            leagueRankingReady = true;
        }
    }
    #endregion

    #region GUIWindow
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (FriendsToggle != null)
        {
            // Must match the removals in UnRegisterDelegates so that the handlers are not added
            // twice when the window is shown again.
            EventDelegate.Add(FriendsToggle.onChange, OnTabChanged);
        }
        if (FriendsChannelToggle != null)
        {
            EventDelegate.Add(FriendsChannelToggle.onChange, OnTabChanged);
        }
        if (LeagueRankingToggle != null)
        {
            EventDelegate.Add(LeagueRankingToggle.onChange, OnTabChanged);
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (FriendsToggle != null)
        {
            EventDelegate.Remove(FriendsToggle.onChange, OnTabChanged);
        }
        if (FriendsChannelToggle != null)
        {
            EventDelegate.Remove(FriendsChannelToggle.onChange, OnTabChanged);
        }
        if (LeagueRankingToggle != null)
        {
            EventDelegate.Remove(LeagueRankingToggle.onChange, OnTabChanged);
        }
    }

    /// <summary>
    /// Every opening asks the server for the friend ranking, the channel (add requests, messages,
    /// PK logs) and the league ranking; the lists fill in as the pages arrive.
    /// </summary>
    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);

        HideFriendsPKLogDetailTip();

        // The answers come in through GUIModulesController and fill the static lists; this window
        // only re-shows them later.
        OnlineClient.Instance.OnlineRequest_FriendRank_GetFriendRank(0, FRIENDS_PAGE_SIZE);
        OnlineClient.Instance.OnlineRequest_Friend_GetMessages();
        OnlineClient.Instance.OnlineRequest_Friend_GetFriendMessage();
        OnlineClient.Instance.OnlineRequest_Blog_BattleLog(EBattleLogCategory.Friend);
        OnlineClient.Instance.OnlineRequest_Friend_GetFriendsLeagueRanking(0, FRIENDS_PAGE_SIZE);

        // Adapters are set before OnTabChanged so that the first refresh of the visible grid
        // already queries this window.
        SetAdapters();
        OnTabChanged();
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        HideFriendsPKLogDetailTip();
    }
    #endregion

    #region Views
    private void SetAdapters()
    {
        if (FriendsGridBetter != null)
        {
            FriendsGridBetter.SetAdapter(this);
        }
        if (FriendsChannelGridBetter != null)
        {
            FriendsChannelGridBetter.SetAdapter(this);
        }
        if (LeagueRankingGridBetter != null)
        {
            LeagueRankingGridBetter.SetAdapter(this);
        }
    }

    /// <summary>
    /// Shows the content of the tab that is on (the friend ranking when no tab is on) and refreshes
    /// its list.
    /// </summary>
    private void OnTabChanged()
    {
        // Precedence is channel, then league, then friends. With no toggle on, or both on, the
        // result is still one content and one list shown.
        bool showChannel = FriendsChannelToggle != null && FriendsChannelToggle.value;
        bool showLeague = !showChannel && LeagueRankingToggle != null && LeagueRankingToggle.value;
        bool showFriends = !showChannel && !showLeague;

        if (FriendsContent != null)
        {
            FriendsContent.SetActive(showFriends);
        }
        if (FriendsChannelContent != null)
        {
            FriendsChannelContent.SetActive(showChannel);
        }
        if (LeagueRankingContent != null)
        {
            LeagueRankingContent.SetActive(showLeague);
        }
        HideFriendsPKLogDetailTip();

        if (showChannel)
        {
            RefreshFriendsChannel();
        }
        else if (showLeague)
        {
            RefreshLeagueRanking();
        }
        else
        {
            RefreshFriendList();
        }
    }

    public void RefreshFriendList()
    {
        // -1 while the ranking is still loading keeps the empty tips hidden; 0 after the last page
        // shows them.
        RefreshList(FriendsGridBetter, FriendsScrollView, friendsReady ? friendBattleItemList.Count : -1);
    }

    public void RefreshFriendsChannel()
    {
        // The channel has no ready flag, so an empty channel shows the empty tips even while its
        // requests are pending.
        RefreshList(FriendsChannelGridBetter, FriendsChannelScrollView, friendsChannelItemList.Count);
    }

    public void RefreshLeagueRanking()
    {
        RefreshList(LeagueRankingGridBetter, LeagueRankingScrollView, leagueRankingReady ? leagueRankingItemList.Count : -1);
    }

    /// <summary>
    /// count is -1 while the list is still loading; an empty list shows the empty tips.
    /// </summary>
    private void RefreshList(UIGridBetter gridBetter, UIScrollView scrollView, int count)
    {
        // While the window is inactive, refreshes are skipped; Show's OnTabChanged refreshes the
        // visible list when it opens again.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (gridBetter != null)
        {
            // The grid then calls GetCount and GetItemData again, and the scroll goes back to the
            // top.
            gridBetter.NotifyDataChanged();
        }
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
        if (EmptyTipsLabel != null)
        {
            EmptyTipsLabel.gameObject.SetActive(count == 0);
        }
    }

    public void DeleteOneItemFromFriendsChannel(FriendsChannelData data)
    {
        // The view is refreshed only when the row was really in the list.
        if (friendsChannelItemList.Remove(data))
        {
            HideFriendsPKLogDetailTip();
            RefreshFriendsChannel();
        }
    }

    /// <summary>
    /// Opens the PK log detail of a channel row beside that row, below it when it fits on the
    /// screen and above it otherwise.
    /// </summary>
    public void ShowFriendsPKLogDetailTip(FriendsChannelData data, GameObject item)
    {
        if (FriendsPKLogDetailTip == null || data == null)
        {
            return;
        }
        FriendsPKLogDetailTip.gameObject.SetActive(true);
        FriendsPKLogDetailTip.Show(data);
        if (item != null)
        {
            Transform tipTransform = FriendsPKLogDetailTip.transform;
            // The row's position is taken into the tip's parent space, so its y can be set as the
            // tip's local y.
            Vector3 position = tipTransform.parent != null ? tipTransform.parent.InverseTransformPoint(item.transform.position) : item.transform.position;
            float halfScreen = GUIFactory.GetPanelHeight() * 0.5f;
            // A tip that would reach below the bottom edge is lifted by its own height. With a
            // half screen of 320, a row at -250 and a tip 150 high: -400 is below -320, so y
            // becomes -100.
            if (position.y - FriendsPKLogDetailTip.GetHeight() < -halfScreen)
            {
                position.y += FriendsPKLogDetailTip.GetHeight();
            }
            tipTransform.localPosition = new Vector3(tipTransform.localPosition.x, position.y, tipTransform.localPosition.z);
        }
    }

    public void HideFriendsPKLogDetailTip()
    {
        if (FriendsPKLogDetailTip != null && FriendsPKLogDetailTip.gameObject.activeSelf)
        {
            FriendsPKLogDetailTip.gameObject.SetActive(false);
        }
    }
    #endregion

    #region IUIListBetterAdapter
    /// <summary>
    /// The grids are matched by reference; an unknown grid gets 0.
    /// </summary>
    public int GetCount(IUIListBetter listBetter)
    {
        if (listBetter == (IUIListBetter)FriendsGridBetter)
        {
            return friendBattleItemList.Count;
        }
        if (listBetter == (IUIListBetter)FriendsChannelGridBetter)
        {
            return friendsChannelItemList.Count;
        }
        if (listBetter == (IUIListBetter)LeagueRankingGridBetter)
        {
            return leagueRankingItemList.Count;
        }
        return 0;
    }

    public IListBetterData GetItemData(IUIListBetter listBetter, int index)
    {
        // Because an unknown grid has a count of 0, it always returns null here, so the last
        // branch below is reached only by the league grid.
        if (index < 0 || index >= GetCount(listBetter))
        {
            return null;
        }
        if (listBetter == (IUIListBetter)FriendsGridBetter)
        {
            return friendBattleItemList[index];
        }
        if (listBetter == (IUIListBetter)FriendsChannelGridBetter)
        {
            return friendsChannelItemList[index];
        }
        return leagueRankingItemList[index];
    }

    public IListBetterView GetItemView(IUIListBetter listBetter, IListBetterView oldView, IListBetterData data, int index)
    {
        // Views are reused as given, so a view of one prefab is never swapped for another.
        if (oldView != null)
        {
            return oldView;
        }
        GameObject targetPrefab = null;
        if (listBetter == (IUIListBetter)FriendsGridBetter)
        {
            targetPrefab = FriendBattleListItemPrefab;
        }
        else if (listBetter == (IUIListBetter)FriendsChannelGridBetter)
        {
            targetPrefab = FriendsChannelInfoItemPrefab;
        }
        else if (listBetter == (IUIListBetter)LeagueRankingGridBetter)
        {
            targetPrefab = FriendsLeagueRankingInfoItemPrefab;
        }
        if (targetPrefab == null)
        {
            return null;
        }
        // A new row is made from the grid's prefab under this window, and the first script on it
        // that is an IListBetterView is returned; a prefab without one gives null.
        GameObject newChild = NGUITools.AddChild(gameObject, targetPrefab);
        MonoBehaviour[] scripts = newChild.GetComponents<MonoBehaviour>();
        for (int i = 0; i < scripts.Length; ++i)
        {
            if (scripts[i] is IListBetterView)
            {
                return scripts[i] as IListBetterView;
            }
        }
        return null;
    }

    public bool OnUIListBetterItemClick(IUIListBetter listBetter, IListBetterView view, int index)
    {
        // Any row click closes an open PK log tip.
        HideFriendsPKLogDetailTip();
        return true;
    }

    public void OnUIListBetterDataChanged(IUIListBetter listBetter)
    {
    }
    #endregion
}
