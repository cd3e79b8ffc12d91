/*
 * Drives a two-tab ranking window, one tab for a world list and one for a league list, each able
 * to switch between a ranking view and other views. Show selects the league tab, picks the league
 * view from DataManager's group info and demote flag, clears the notification count and sends
 * three online requests; the public Update methods then fill static item lists and bind them to
 * the UIGridBetter grids, which read rows back through GetCount, GetItemData and GetItemView.
 * currendSelectedContent records which tab is in front and gates view switches and the back
 * button. Clicking a row opens a popup whose button index PopupButtonsCallbackHandler turns into a
 * visit or a friend request.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class GUIWindow_Friends : GUIWindow, IUIListBetterAdapter
{
    /// <summary>
    /// View ids for the world tab; they are the switch cases in ShowWorldBattleView and the values
    /// kept in currentSelectedWorldViewType.
    /// </summary>
    protected const int WorldBattleViewType_Ranking = 0;
    protected const int WorldBattleViewType_RewardDetail = 1;

    /// <summary>
    /// View ids for the league tab, used the same way by ShowLeagueBattleView; Demote (2) exists
    /// only on this tab.
    /// </summary>
    protected const int LeagueBattleViewType_Ranking = 0;
    protected const int LeagueBattleViewType_RewardDetail = 1;
    protected const int LeagueBattleViewType_Demote = 2;

    public UIButton BackButton;

    protected UIToggle toggleWorld;
    protected UIToggle toggleLeague;

    public PopupButtons FriendBattlePopupMenu;

    /// <summary>
    /// Static, so shared by all instances: the entry whose popup menu was last opened. PopupMenu
    /// compares against it to hide the menu on a second click of the same row, and the close, mask
    /// and popup callback paths set it back to null.
    /// </summary>
    protected static FriendBattleInfo selectedFbi;

    public GameObject WorldContent;
    public UIGrid WorldBattleGrid;
    public UIGridBetter WorldBattleGridBetter;
    public UIScrollView WorldBattleScrollView;
    public GameObject WorldBattleListItemPrefab;

    public UIButton WorldBattleShowRewardDetailButton;

    public GameObject WorldBattleViewRanking;
    public GameObject WorldBattleViewRewardDetail;

    public UILabel WorldBattleRewardNo1;
    public UILabel WorldBattleRewardNo2;
    public UILabel WorldBattleRewardNo3;

    public UIGrid WorldBattleRewardGrid;
    public GameObject WorldBattleRewardListItemPrefab;

    protected static FriendBattleInfo selectedWroldBattleItem;

    /// <summary>
    /// Row data for both grids lives in static lists shared by every instance, which is why Awake
    /// clears them before a new window uses them. The Ready flags are set by the Update methods
    /// once data has been passed in.
    /// </summary>
    protected static List<FriendBattleInfo> worldBattleItemList = new List<FriendBattleInfo>();
    protected static bool worldBattleReady = false;
    protected static bool worldBattleShown = false;

    public GameObject LeagueContent;
    public UIGrid LeagueBattleGrid;
    public UIGridBetter LeagueBattleGridBetter;
    public UIScrollView LeagueBattleScrollView;
    public GameObject LeagueBattleListItemPrefab;

    public UIButton LeagueBattleShowRewardDetailButton;

    public LeaguePlayerGroupItem LeaguePlayerGroupItem;

    public GameObject LeagueBattleViewRanking;
    public GameObject LeagueBattleViewRewardDetail;
    public GameObject LeagueBattleViewDemote;

    public LeagueGroupListItem LeagueGroupNext;
    public UIGrid LeagueGroupFinishedGrid;
    public UIScrollView LeagueGroupFinishedScrollView;
    public GameObject LeagueGroupListItemPrefab;
    public GUIWindow_LeagueGroupUpgraded LeagueGroupUpgradeView;

    protected static List<FriendBattleInfo> leagueBattleItemList = new List<FriendBattleInfo>();
    protected static bool leagueBattleReady = false;
    protected static bool leagueBattleShown = false;

    /// <summary>
    /// Content root of the tab in front (WorldContent, LeagueContent or null), set only by
    /// UpdateSelectedContent; both Show...View methods and UpdateBackButtonActive compare against
    /// it.
    /// </summary>
    protected GameObject currendSelectedContent;

    /// <summary>
    /// Last view id applied by each Show...View call; with the tab guard turned off it is stored
    /// even while that tab is hidden, so UpdateBackButtonActive judges it once the tab comes to
    /// front.
    /// </summary>
    protected int currentSelectedWorldViewType;
    protected int currentSelectedLeagueViewType;
    /// <summary>
    /// Views reapplied by UpdateSelectedContent whenever a tab is brought to front; Show sets the
    /// league one each time the window opens.
    /// </summary>
    protected int WorldBattleViewType_Default;
    protected int LeagueBattleViewType_Default;

    protected override void Awake()
    {
        base.Awake();

        // The toggles are looked up by child object name, so these names must match the children
        // in the window prefab for ShowWorldToggle and ShowLeagueToggle to work.
        toggleWorld = GameObjectUtil.GetChildGameObject(gameObject, "PageButton_2world").GetComponent<UIToggle>();
        toggleLeague = GameObjectUtil.GetChildGameObject(gameObject, "PageButton_3league").GetComponent<UIToggle>();

        // Clears static lists and flags that a previously shown instance may have left filled.
        ClearWorldBattles();
        ClearLeagueBattles();
    }

    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        // Each handler registered here has a matching removal in UnRegisterDelegates; keep the two
        // methods paired, with the same null checks.
        if (WorldBattleScrollView != null)
        {
            // Ending a drag moves rows under the open popup, so the drag handlers close it.
            WorldBattleScrollView.onDragFinished += OnWorldBattlePanelChanged;
        }

        if (LeagueBattleScrollView != null)
        {
            LeagueBattleScrollView.onDragFinished += OnLeagueBattlePanelChanged;
        }

        if (BackButton != null)
        {
            EventDelegate.Add(BackButton.onClick, OnBackButtonClick);
        }

        if (WorldBattleShowRewardDetailButton != null)
        {
            EventDelegate.Add(WorldBattleShowRewardDetailButton.onClick, OnShowWorldBattleRewardDetailButtonClick);
        }

        if (LeagueBattleShowRewardDetailButton != null)
        {
            EventDelegate.Add(LeagueBattleShowRewardDetailButton.onClick, OnLeagueBattleRewardDetailButtonClick);
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (WorldBattleScrollView != null)
        {
            WorldBattleScrollView.onDragFinished -= OnWorldBattlePanelChanged;
        }

        if (LeagueBattleScrollView != null)
        {
            LeagueBattleScrollView.onDragFinished -= OnLeagueBattlePanelChanged;
        }

        if (BackButton != null)
        {
            EventDelegate.Remove(BackButton.onClick, OnBackButtonClick);
        }

        if (WorldBattleShowRewardDetailButton != null)
        {
            EventDelegate.Remove(WorldBattleShowRewardDetailButton.onClick, OnShowWorldBattleRewardDetailButtonClick);
        }

        if (LeagueBattleShowRewardDetailButton != null)
        {
            EventDelegate.Remove(LeagueBattleShowRewardDetailButton.onClick, OnLeagueBattleRewardDetailButtonClick);
        }
    }

    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);

        // Set before UpdateSelectedContent reads the active toggle, so the window opens on the
        // league tab.
        toggleLeague.value = true;

        LeagueUserGroupInfo myLeagueInfo = DataManager.Instance.LeagueUserGroupInfo;
        // A rank of 0 opens the reward detail view; otherwise a pending demote opens the demote
        // view, else ranking. Example: Rank 2 with IsLeagueGroupDemote true gives view 2 (Demote).
        // The guard is passed as false because currendSelectedContent is only set later by
        // UpdateSelectedContent.
        if (myLeagueInfo != null && myLeagueInfo.Rank == 0)
        {
            LeagueBattleViewType_Default = LeagueBattleViewType_RewardDetail;
            ShowLeagueBattleView(LeagueBattleViewType_Default, false);
        }
        else
        {
            LeagueBattleViewType_Default = (DataManager.Instance.IsLeagueGroupDemote
                ? LeagueBattleViewType_Demote
                : LeagueBattleViewType_Ranking);
            ShowLeagueBattleView(LeagueBattleViewType_Default, false);
        }
        // Cleared right after being read, so a later Show falls back to the ranking view unless
        // the flag is raised again before it.
        DataManager.Instance.IsLeagueGroupDemote = false;

        ClearNotification(); // 清空排行榜图标的紅點。

        // The lists and rewards stay empty until the public Update methods below are called.
        OnlineClient.Instance.OnlineRequest_TopRank_GetTopRank();
        OnlineClient.Instance.OnlineRequest_TopRank_GetRewardNotes();
        OnlineClient.Instance.OnlineRequest_League_GetGroupInfo();

        UpdateSelectedContent();

        if (FriendBattlePopupMenu != null)
        {
            // Both arrow offsets are minus half a row height with integer division: a
            // 121-unit-high row prefab gives 121 / -2 = -60.
            FriendBattlePopupMenu.arrowUpHeight = WorldBattleListItemPrefab.GetComponent<UIWidget>().height / -2;
            FriendBattlePopupMenu.arrowDownHeight = WorldBattleListItemPrefab.GetComponent<UIWidget>().height / -2;
        }

        // check newly shown tutorial content
        OnShow_CheckTutorial();
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);

        // Empties the static lists so a reopened window starts blank until new data is passed in.
        ClearWorldBattles();
        ClearLeagueBattles();

        NetworkTextureManager.Instance.OptimizeCache(3);

        // 以下控制熱拉回收，以免連續開啟熱拉視窗後熱拉 Prefab 被回收
        WorldBattleGridBetter.DeallocAll();
        LeagueBattleGridBetter.DeallocAll();
    }

    public void OnBackButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();

        // Here and in the other button handlers FriendBattlePopupMenu must be assigned; only the
        // drag and toggle handlers check it for null.
        FriendBattlePopupMenu.HidePopupButtons(null, true);

        // Both calls keep the tab guard, so only the tab in front returns to its ranking view; the
        // hidden tab keeps its current view.
        ShowWorldBattleView(WorldBattleViewType_Ranking);
        ShowLeagueBattleView(LeagueBattleViewType_Ranking);
    }

    void OnShowWorldBattleRewardDetailButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();

        FriendBattlePopupMenu.HidePopupButtons(null, true);

        ShowWorldBattleView(WorldBattleViewType_RewardDetail);
    }

    void OnLeagueBattleRewardDetailButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();

        FriendBattlePopupMenu.HidePopupButtons(null, true);

        ShowLeagueBattleView(LeagueBattleViewType_RewardDetail);
    }

    protected void ShowWorldBattleView(int showType, bool shouldOnWorldContent = true)
    {
        // With the guard on and the world tab not in front, nothing changes, including
        // currentSelectedWorldViewType.
        if (shouldOnWorldContent && currendSelectedContent != WorldContent) { return; }   // 必须在选中世界时显示，否则返回

        currentSelectedWorldViewType = showType;

        // All views are hidden first so at most one stays active; an id outside the cases leaves
        // none shown but still updates the back button.
        WorldBattleViewRanking.SetActive(false);
        WorldBattleViewRewardDetail.SetActive(false);

        GameObject showObj = null;
        switch (showType)
        {
            case WorldBattleViewType_Ranking:
                showObj = WorldBattleViewRanking;
                break;
            case WorldBattleViewType_RewardDetail:
                showObj = WorldBattleViewRewardDetail;
                break;
            default:
                break;
        }

        if (showObj != null) { showObj.SetActive(true); }

        UpdateBackButtonActive();
    }

    protected void ShowLeagueBattleView(int showType, bool shouldOnLeagueContent = true)
    {
        // Same guard as the world version: with shouldOnLeagueContent true and the league tab
        // hidden, the call changes nothing.
        if (shouldOnLeagueContent && currendSelectedContent != LeagueContent) { return; }   // 必须在选中联赛时显示，否则返回

        currentSelectedLeagueViewType = showType;

        // All three league views are hidden before the chosen one is activated; an unknown id
        // leaves all of them hidden.
        LeagueBattleViewRanking.SetActive(false);
        LeagueBattleViewRewardDetail.SetActive(false);
        LeagueBattleViewDemote.SetActive(false);

        GameObject showObj = null;
        switch (showType)
        {
            case LeagueBattleViewType_Ranking:
                showObj = LeagueBattleViewRanking;
                break;
            case LeagueBattleViewType_RewardDetail:
                showObj = LeagueBattleViewRewardDetail;
                WorldBattleRewardGrid.repositionNow = true;
                break;
            case LeagueBattleViewType_Demote:
                showObj = LeagueBattleViewDemote;
                break;
            default:
                break;
        }

        if (showObj != null) { showObj.SetActive(true); }

        UpdateBackButtonActive();
    }

    protected void UpdateBackButtonActive()
    {
        // The back button appears only on a non-ranking view of the tab in front; for league views
        // it also needs a rank above 0, so a null LeagueUserGroupInfo keeps it hidden there.
        bool newShow = ((currentSelectedWorldViewType == WorldBattleViewType_RewardDetail
            && currendSelectedContent == WorldContent)
            || ((currentSelectedLeagueViewType == LeagueBattleViewType_RewardDetail ||
                currentSelectedLeagueViewType == LeagueBattleViewType_Demote)
                && currendSelectedContent == LeagueContent
                && DataManager.Instance.LeagueUserGroupInfo != null
                && DataManager.Instance.LeagueUserGroupInfo.Rank > 0));
        // The button is only touched when its state has to change.
        if (newShow != BackButton.gameObject.activeSelf)
        {
            BackButton.gameObject.SetActive(newShow);
        }
    }

    void SetNotification(int count)
    {
        // SetNotification(1) is used when a demote is pending; ClearNotification sends 0.
        GUIManager.Instance.GUIModulesController.UpdateFriendRankingNotificationCount(count);
    }

    void ClearNotification()
    {
        GUIManager.Instance.GUIModulesController.UpdateFriendRankingNotificationCount(0);
    }

    protected void OnLeagueBattlePanelChanged()
    {
        if (FriendBattlePopupMenu != null)
        {
            FriendBattlePopupMenu.HidePopupButtons(null, true);
        }
    }

    protected void OnWorldBattlePanelChanged()
    {
        if (FriendBattlePopupMenu != null)
        {
            FriendBattlePopupMenu.HidePopupButtons(null, true);
        }
    }

    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();

        // Clearing the static selection here and in OnBtnMaskClick means a later PopupMenu call
        // for the same entry opens the menu instead of hiding it.
        selectedFbi = null;

        FriendBattlePopupMenu.HidePopupButtons(null, true);

        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
    }

    protected override void OnBtnMaskClick()
    {
        base.OnBtnMaskClick();

        selectedFbi = null;

        FriendBattlePopupMenu.HidePopupButtons(null, true);

        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
    }

    public void PopupMenu(FriendBattleListItem item, FriendBattleInfo fbi)
    {
        if (fbi == null) { return; }

        OperationUtil.PlayCommonButtonClickedSound();

        // A second click on the entry whose menu is open hides the menu instead of rebuilding it.
        if (selectedFbi == fbi)
        {
            FriendBattlePopupMenu.HidePopupButtons(null, true);
        }
        else
        {
            // Button order sets the index the callback receives: Visit is always index 0 and Add
            // Friend index 1. Add Friend is offered only for league entries whose player is not
            // already a friend.
            List<PopupButtonProperty> properties = new List<PopupButtonProperty>(2);

            // "Visit"
            PopupButtonProperty property = new PopupButtonProperty(
                WILocalizationResources.Wording.GetText("TID_VISIT_BUTTON"),
                "text_green_fangwen",
                null,
                0,
                "icon_res_gold");
            properties.Add(property);

            if (fbi.BattleInfoType == EBattleInfoType.BattleInfoLeague && !GUIWindow_MyFriends.IsFriendAlready(WIStringUtility.StringToUtf8Bytes(fbi.OpenIdWithPrefix)))
            {
                // "Add Friend"
                property = new PopupButtonProperty(
                    WILocalizationResources.Wording.GetText("TID_FRIEND_REQUEST_MENU"),
                    "text_green_jiaweihaoyou",
                    null,
                    0,
                    "icon_res_gold");
                properties.Add(property);
            }

            if (properties != null)
            {
                // The anchor (BattleResult, or VictoryPoint when that is null) x is scaled by half
                // the screen height and placed from screen center, 100 units left; item y maps
                // -1..1 to 0..height. Example on 1280x720 with anchor x 0.5 and item y 0.2: x =
                // 0.5*360 + 640 - 100 = 720, y = (0.1 + 0.5)*720 = 432.
                Vector2 position = new Vector2((item.BattleResult == null ? item.VictoryPoint.transform.position.x : item.BattleResult.transform.position.x) * (0.5f * Screen.height) + (0.5f * Screen.width) - 100, (item.transform.position.y * 0.5f + 0.5f) * Screen.height);
                GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
                FriendBattlePopupMenu.DisplayPopupButtons(PopupButtonsCallbackHandler, properties, position);
            }
            // Recorded after the menu is displayed so the callback knows which entry its buttons
            // refer to.
            selectedFbi = fbi;
        }
    }

    void PopupButtonsCallbackHandler(PopupButtonProperty senderProperty, bool isCancel, int selectedIndex)
    {
        // Cancel does nothing extra but still reaches the reset of selectedFbi at the end.
        if (isCancel)
        {
        }
        else
        {
            if (selectedFbi == null)
            {
                WICore.GeneralWarning("the selected FriendBattleInfo is null at PopupButtonsCallbackHandler");
                return;
            }

            OperationUtil.PlayCommonButtonClickedSound();

            // Indexes match the order the buttons were added in PopupMenu.
            switch (selectedIndex)
            {
                // Go to See
                case 0:
                    // The replay identifier is set before GoToMatch starts the scout match, and
                    // the window closes afterwards.
                    LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "FB_" + selectedFbi.OpenIdWithPrefix;

                    // The final argument is true for every entry that is not a friend battle info,
                    // such as league entries.
                    GUIManager.Instance.MatchBattleController.GoToMatch(selectedFbi, null, EGameMode.Scout, EGameplayMode.Normal, GUIManager.Instance.GUICommonController.LoadingCloud, selectedFbi.BattleInfoType != EBattleInfoType.BattleInfoFriend);

                    CloseWindow();

                    break;
                // Friend Request
                case 1:
                    // The open id is passed as UTF-8 bytes, the same conversion PopupMenu uses for
                    // IsFriendAlready.
                    GUIManager.Instance.GUIPlayerBaseController.ShowFriendRequestWindow(WIStringUtility.StringToUtf8Bytes(selectedFbi.OpenIdWithPrefix), 3, selectedFbi.Nickname);
                    break;
                default:
                    break;
            }
        }

        selectedFbi = null; // 确保一定会清空
    }

    /// <summary>
    /// Any tab change hides the popup and tooltip first, since they belong to rows of the old tab.
    /// </summary>
    public void EventToggleButtonValueChanged()
    {
        if (FriendBattlePopupMenu != null)
        {
            FriendBattlePopupMenu.HidePopupButtons(null, true);
        }

        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);

        UpdateSelectedContent();
    }

    protected void UpdateSelectedContent()
    {
        // Reads the active toggle of group 1 and takes the first object it activates as the new
        // content root; with no active toggle or no activated objects the previous selection is
        // kept.
        UIToggle UIToggle = UIToggle.GetActiveToggle(1);
        if (UIToggle == null) { return; }
        UIToggledObjects UIToggledObjects = UIToggle.gameObject.GetComponent<UIToggledObjects>();
        if (UIToggledObjects == null || UIToggledObjects.activate.Count == 0)
        {
            return;
        }
        GameObject newSelectedContent = UIToggledObjects.activate[0];

        UIGridBetter newGridBetter = null;
        // Reset before matching, so an unrecognised root leaves currendSelectedContent null, which
        // blocks guarded view switches on both tabs and skips the back button update.
        currendSelectedContent = null;
        if (WorldContent == newSelectedContent)
        {
            currendSelectedContent = WorldContent;
            newGridBetter = WorldBattleGridBetter;
            // Guard is off because currendSelectedContent was just set; the tab's default view is
            // reapplied each time it comes to front.
            ShowWorldBattleView(WorldBattleViewType_Default, false);
        }
        else if (LeagueContent == newSelectedContent)
        {
            currendSelectedContent = LeagueContent;
            newGridBetter = LeagueBattleGridBetter;
            ShowLeagueBattleView(LeagueBattleViewType_Default, false);
        }

        if (currendSelectedContent != null)
        {
            UpdateBackButtonActive();
        }
    }

    protected void ClearWorldBattles()
    {
        worldBattleItemList.Clear();

        if (WorldBattleGrid != null)
        {
            GameObjectUtil.DestroyChildren(WorldBattleGrid.gameObject);
        }

        selectedWroldBattleItem = null;

        worldBattleShown = false;
        worldBattleReady = false;
    }

    public void UpdateWorldBattles(List<FriendBattleInfo> topList, List<FriendBattleInfo> neighbourList)
    {
        if (WorldBattleGrid == null || topList == null || WorldBattleListItemPrefab == null)
        {
            return;
        }

        // Example: 3 top entries and 2 neighbours give 6 rows, index 3 being the blank divider;
        // with a null or empty neighbour list there is no divider.
        worldBattleItemList.Clear();

        foreach (FriendBattleInfo fbi in topList)
        {
            worldBattleItemList.Add(fbi);
        }

        if (neighbourList != null && neighbourList.Count > 0)
        {
            FriendBattleInfo divider = new FriendBattleInfo(); // 空白資料表示分割線
            worldBattleItemList.Add(divider);
            foreach (FriendBattleInfo fbi in neighbourList)
            {
                worldBattleItemList.Add(fbi);
            }
        }

        worldBattleReady = true;

        // Binds this window as the grid's adapter and asks it to refresh, which reads rows through
        // GetCount and GetItemData.
        ShowWorldBattlesBetter();
    }

    protected void ShowWorldBattlesBetter()
    {
        WorldBattleGridBetter.SetAdapter(this);
        WorldBattleGridBetter.NotifyDataChanged();
    }

    public void UpdateWorldBattlesReward(List<RankingAwardInfo> awardInfos)
    {
        if (awardInfos == null || WorldBattleRewardGrid == null) { return; }

        // ctr counts only non-null entries: for [null, A, B, C, D] the three labels get A, B and
        // C, and every non-null entry, D included, gets a grid row.
        int ctr = 0;

        // Old reward rows are destroyed first so repeated calls do not stack.
        GameObjectUtil.DestroyChildren(WorldBattleRewardGrid.gameObject);

        GameObject root = WorldBattleRewardGrid.gameObject;

        foreach (RankingAwardInfo awardInfo in awardInfos)
        {
            if (awardInfo == null) { continue; }

            if (ctr == 0)
            {
                WorldBattleRewardNo1.text = awardInfo.awardNumber.ToString();
            }
            else if (ctr == 1)
            {
                WorldBattleRewardNo2.text = awardInfo.awardNumber.ToString();
            }
            else if (ctr == 2)
            {
                WorldBattleRewardNo3.text = awardInfo.awardNumber.ToString();
            }

            GameObject item = NGUITools.AddChild(root, WorldBattleRewardListItemPrefab);
            NGUITools.SetLayer(item, root.layer);
            item.GetComponent<WorldRewardListItem>().SetReward(awardInfo);

            ctr++;
        }

        WorldBattleRewardGrid.repositionNow = true;
        WorldBattleRewardGrid.Reposition();
    }

    protected void ClearLeagueBattles()
    {
        leagueBattleItemList.Clear();

        if (LeagueBattleGrid != null)
        {
            GameObjectUtil.DestroyChildren(LeagueBattleGrid.gameObject);
        }

        leagueBattleShown = false;
        leagueBattleReady = false;

        // Finished league group rows are cleared together with the league list.
        ClearLeagueGroups();
    }

    public void UpdateLeagueBattles(List<FriendBattleInfo> topList)
    {
        if (LeagueBattleGrid == null || topList == null || LeagueBattleListItemPrefab == null)
        {
            return;
        }

        leagueBattleItemList.Clear();

        foreach (FriendBattleInfo fbi in topList)
        {
            leagueBattleItemList.Add(fbi);
        }

        leagueBattleReady = true;

        ShowLeagueBattlesBetter();
    }

    protected void ShowLeagueBattlesBetter()
    {
        // Returns until UpdateLeagueBattles has marked the data ready.
        if (!leagueBattleReady || leagueBattleShown) { return; }

        LeagueBattleGridBetter.SetAdapter(this);
        LeagueBattleGridBetter.NotifyDataChanged();
    }

    public void UpdateLeagueBattlesLeagueReward(LeagueUserGroupInfo userGroupInfo)
    {
        // A rank of 0 stops here, before group display and the demote check; a null info skips
        // group display but still reaches the demote check.
        if (userGroupInfo != null && userGroupInfo.Rank == 0) { return; }

        if (userGroupInfo != null)
        {
            if (LeaguePlayerGroupItem != null)
            {
                LeaguePlayerGroupItem.SetGroupInfo(userGroupInfo);
            }

            ShowLeagueGroups(userGroupInfo.Rank);
        }

        if (DataManager.Instance.IsLeagueGroupDemote)
        {
            SetNotification(1);

            if (LeagueGroupUpgradeView != null)
            {
                ShowLeagueBattleView(LeagueBattleViewType_Demote, false);
                // The rank passed on comes from DataManager, not from the userGroupInfo argument.
                LeagueGroupUpgradeView.OnLeagueGroupUpgraded(DataManager.Instance.LeagueUserGroupInfo.Rank);

                UpdateBackButtonActive();
            }
        }
    }

    protected void ShowLeagueGroups(int currentRank)
    {
        if (LeagueGroupNext != null)
        {
            // Example: currentRank 3 shows group 4 as next if the database has key 4, else hides
            // the item; the finished grid then gets groups 3, 2, 1 in that order, skipping missing
            // keys. currentRank 0 adds no finished rows.
            int nextRank = currentRank + 1;
            LogicalLeagueGroup nextLeagueGroup = null;
            if (LogicalData.GlobalLeagueGroupDatabase.ContainsKey(nextRank))
            {
                nextLeagueGroup = LogicalData.GlobalLeagueGroupDatabase[nextRank];
            }

            if (nextLeagueGroup != null)
            {
                LeagueGroupNext.gameObject.SetActive(true);
                LeagueGroupNext.SetGroupInfo(nextLeagueGroup);
            }
            else
            {
                LeagueGroupNext.gameObject.SetActive(false);
            }
        }

        if (LeagueGroupFinishedGrid != null)
        {
            ClearLeagueGroups();

            GameObject root = LeagueGroupFinishedGrid.gameObject;

            for (int tempRank = currentRank; tempRank > 0; tempRank--)
            {
                LogicalLeagueGroup tempLeagueGroup = null;

                if (LogicalData.GlobalLeagueGroupDatabase.ContainsKey(tempRank))
                {
                    tempLeagueGroup = LogicalData.GlobalLeagueGroupDatabase[tempRank];
                }
                if (tempLeagueGroup == null) { continue; }

                GameObject item = NGUITools.AddChild(root, LeagueGroupListItemPrefab);
                NGUITools.SetLayer(item, root.layer);
                item.GetComponent<LeagueGroupListItem>().SetGroupInfo(tempLeagueGroup);
            }

            LeagueGroupFinishedGrid.repositionNow = true;
            LeagueGroupFinishedGrid.Reposition();
            // The scroll view is reset after the rebuild so the list starts at its first row.
            LeagueGroupFinishedScrollView.ResetPosition();
        }
    }

    protected void ClearLeagueGroups()
    {
        if (LeagueGroupFinishedGrid != null)
        {
            GameObjectUtil.DestroyChildren(LeagueGroupFinishedGrid.gameObject);
        }
    }

    #region IUIListBetterAdapter

    public int GetCount(IUIListBetter listBetter)
    {
        List<FriendBattleInfo> currentItemsList = GetTargetList(listBetter);
        int targetCount = (currentItemsList == null ? 0 : currentItemsList.Count);
        // Only the world list is capped: 120 entries report 100, so with 100 top entries the
        // divider and neighbours are never shown. The league count has no cap.
        if (listBetter == WorldBattleGridBetter && targetCount > 100)
        {
            targetCount = 100;
        }
        return targetCount;
    }

    protected List<FriendBattleInfo> GetTargetList(IUIListBetter listBetter)
    {
        // An unknown grid maps to null, which GetCount turns into 0 and GetItemData into null.
        List<FriendBattleInfo> currentItemsList = null;
        if (listBetter == WorldBattleGridBetter)
        {
            currentItemsList = worldBattleItemList;
        }
        else if (listBetter == LeagueBattleGridBetter)
        {
            currentItemsList = leagueBattleItemList;
        }

        return currentItemsList;
    }

    public IListBetterData GetItemData(IUIListBetter listBetter, int index)
    {
        List<FriendBattleInfo> currentItemsList = GetTargetList(listBetter);
        // An index past the end returns null instead of throwing.
        if (currentItemsList != null && currentItemsList.Count > index)
        {
            return currentItemsList[index];
        }

        return null;
    }

    public IListBetterView GetItemView(IUIListBetter listBetter, IListBetterView oldView, IListBetterData data, int index)
    {
        // A view passed back in is reused as it is; a new one is made only when none is given.
        if (oldView == null)
        {
            GameObject targetPrefab = null;
            if (listBetter == WorldBattleGridBetter)
            {
                targetPrefab = WorldBattleListItemPrefab;
            }
            else if (listBetter == LeagueBattleGridBetter)
            {
                targetPrefab = LeagueBattleListItemPrefab;
            }

            if (targetPrefab != null)
            {
                // New rows are parented to the window object itself; the first component
                // implementing IListBetterView is returned, or null if the prefab has none or the
                // grid is unknown.
                GameObject newChild = NGUITools.AddChild(gameObject, targetPrefab);
                MonoBehaviour[] scripts = newChild.GetComponents<MonoBehaviour>();
                for (int i = 0, imax = scripts.Length; i < imax; ++i)
                {
                    MonoBehaviour mb = scripts[i];
                    if (mb is IListBetterView)
                    {
                        oldView = mb as IListBetterView;
                        break;
                    }
                }
            }
        }

        return oldView;
    }

    public bool OnUIListBetterItemClick(IUIListBetter listBetter, IListBetterView view, int index)
    {
        IListBetterData data = GetItemData(listBetter, index);

        FriendBattleInfo fbi = (FriendBattleInfo)data;
        if (fbi != null)
        {
            // The logged-in user's own row only hides the menu; the method returns true in every
            // case.
            if (fbi.IsCurrentLoginedUser())
            {
                FriendBattlePopupMenu.HidePopupButtons(null, true);
            }
            else
            {
                // The row view of both list prefabs must be a FriendBattleListItem, or this cast
                // throws.
                PopupMenu((FriendBattleListItem)view, fbi);
            }
        }

        return true;
    }

    /// <summary>
    /// Data changes need no handling here.
    /// </summary>
    public void OnUIListBetterDataChanged(IUIListBetter listBetter)
    {
    }

    #endregion

    #region Reward for Outside Window

    public void ShowWorldToggle()
    {
        // Both toggles are set explicitly so the chosen tab becomes the active one.
        toggleWorld.value = true;   // 选中世界
        toggleLeague.value = false;
    }

    public void ShowLeagueToggle()
    {
        toggleLeague.value = true;   // 选中联赛
        toggleWorld.value = false;
    }
    #endregion

    #region IGUITutorialContent

    void OnShow_CheckTutorial()
    {
        // Called last in Show, after the tab and its view are set.
        MonoBehaviourSingleton<TutorialManager>.Instance.EventShowRankPanel();
    }

    #endregion
}
