using System;
using System.Text;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>
/// Friends, the rankings and the league: the rank window from the home's slide menu, and the
/// server stand-in's rules for friend requests, messages and friend battles through the client's
/// own requests.
/// </summary>
[Collection("Network")]
public class FriendTests : IDisposable
{
    /// <summary>
    /// Root of the friend window's object path; the lookups below append to it, so renaming the
    /// window object breaks every one of them.
    /// </summary>
    private const string Window = "UI Root CommonGUI/Center/UIWinFrindPanel/";

    /// <summary>
    /// Kept so that Dispose can stop this test's server and the tests can read or set the player's
    /// state on the server side.
    /// </summary>
    private readonly GameServer.GameServerHost server;

    public FriendTests()
    {
        Program.RealTime = false;
        // StartSplash hands back the server host before SignInHome runs, so the sign-in talks to
        // this test's own server.
        server = StartTests.StartSplash();
        StartTests.SignInHome();
    }

    public void Dispose()
    {
        // xUnit disposes the class after each test, pass or fail, so the game is unloaded and the
        // server stopped before the next test builds its own.
        StartTests.Unload();
        server.Stop();
    }

    [Fact]
    public void RankWindowShowsTheTopRankWithThePlayersOwnRowAndItsLeagueGroup()
    {
        // Tap's result is asserted so that a missing button fails here, not later as a timed-out
        // wait.
        Assert.True(UICamera.Tap(GUIManager.Instance.GUIModulesController.GetButton(ModuleIconButton.ModuleType.Friends).gameObject));
        // The league tab first: the player's group, 450 cups, is the second of LeagueGroups
        // (400-799) with its daily award of 5 diamonds; its members, most cups first.
        Assert.True(StartTests.FramesUntil(() => Program.Find(Window + "LeagueContent/LeagueBattleGrid/listitem(3)/FriendBattleListItem(Clone)/Nickname") != null, 300));
        Assert.Equal("Daily award: 5 diamonds", Label(Window + "LeagueContent/LeaguePlayerGroupItem/GroupDailyRewardsLabel"));
        Assert.Equal("400-799", Label(Window + "LeagueContent/LeaguePlayerGroupItem/GroupRankScopeLabel"));
        // Rank is the group's place in LeagueGroups: 450 cups falls in the second group, 400-799,
        // so it is 2, not the player's row.
        Assert.Equal(2, DataManager.Instance.LeagueUserGroupInfo.Rank);
        Assert.Equal(server.Player.Nickname, Label(Window + "LeagueContent/LeagueBattleGrid/listitem(3)/FriendBattleListItem(Clone)/Nickname"));
        // With no listitem(4), the league grid has exactly four rows, and the player's row at
        // index 3 is the last, the fewest cups of the group.
        Assert.Null(Program.Find(Window + "LeagueContent/LeagueBattleGrid/listitem(4)"));
        // Only one tab's content exists at a time: WorldContent is absent here, and LeagueContent
        // is gone after the switch.
        Assert.Null(Program.Find(Window + "WorldContent"));

        // The world tab: every player, Delta 700, Charlie 610, Bravo 520, then the player.
        Assert.True(UICamera.Tap(Program.Find(Window + "PageButton_2world")));
        // A predicate that is always false simply runs 10 frames for the tab to build its grid;
        // the result is not asserted because it always times out.
        StartTests.FramesUntil(() => false, 10);
        string own = Window + "WorldContent/WorldBattleGrid/listitem(3)/FriendBattleListItem(Clone)/";
        Assert.Equal("Delta", Label(Window + "WorldContent/WorldBattleGrid/listitem(0)/FriendBattleListItem(Clone)/Nickname"));
        Assert.Equal(server.Player.Nickname, Label(own + "Nickname"));
        // Row index 3 is shown as place "4", the index plus one.
        Assert.Equal("4", Label(own + "Ordinal"));
        Assert.Null(Program.Find(Window + "LeagueContent"));
    }

    [Fact]
    public void PlayerRecommendedInTheFriendHelpWindowIsAddedAsAFriend()
    {
        const string windows = "UI Root CommonGUI/Center/";
        // As an attack on a PVE island opens it (MatchBattleController.CheckFriendsHelp), once
        // the home's own windows have come up.
        StartTests.FramesUntil(() => false, 60);
        GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpWindow();
        string helper = windows + "UIWinFriendsHelp/Grid/listitem(0)/FriendsHelpInfoItem(Clone)/nicknameLabel";
        Assert.True(StartTests.FramesUntil(() => Program.Find(helper) != null, 300));
        Assert.Equal("Bravo", Label(helper));

        Assert.True(UICamera.Tap(Program.Find(windows + "UIWinFriendsHelp/AddFriendsButton")));
        // The highest level first: Delta (level 5).
        string item = windows + "UIWinRecommendFriends/Grid/listitem(0)/RecommendFriendItem(Clone)/";
        Assert.True(StartTests.FramesUntil(() => Program.Find(item + "nicknameLabel") != null, 300));
        Assert.Equal("Delta", Label(item + "nicknameLabel"));
        Assert.True(UICamera.Tap(Program.Find(item + "addFriendBtn")));
        Assert.True(StartTests.FramesUntil(() => Program.Find(windows + "UIWinFriendRequest/SendRequestButton") != null, 300));
        Assert.True(UICamera.Tap(Program.Find(windows + "UIWinFriendRequest/SendRequestButton")));
        // Friend ids travel as UTF-8 bytes, and both the client's check and the server's Friends
        // list are matched through the same encoding of "player-4".
        Assert.True(StartTests.FramesUntil(() => GUIWindow_MyFriends.IsFriendAlready(Encoding.UTF8.GetBytes("player-4")), 300));
        Assert.Contains(server.Player.Friends, f => Encoding.UTF8.GetString(f) == "player-4");
    }

    [Fact]
    public void FriendRequestsAreRefusedToFriendsAndToPlayersAskedAlready()
    {
        GameServer.PlayerState player = server.Player;
        OnlineClient.Instance.OnlineRequest_Friend_AddRequest(Encoding.UTF8.GetBytes("player-3"), 3);
        Assert.True(StartTests.FramesUntil(() => player.SentFriendRequests.Contains("player-3"), 300));
        // Asked again: the game's own message, and no second request.
        OnlineClient.Instance.OnlineRequest_Friend_AddRequest(Encoding.UTF8.GetBytes("player-3"), 3);
        UITextList messages = null;
        // The list is assigned inside the predicate, and the null-conditional keeps the predicate
        // false until the message list exists.
        Assert.True(StartTests.FramesUntil(() => (messages = Program.Find("UI Root CommonGUI/Top/MessageList/TextList")?.GetComponent<UITextList>()) != null
            && messages.textLabel.text == L10NUtil.GetText("TID_FRIEND_REQUEST_ALREADY_SEND"), 300));
        // Still one request after the repeat, so the duplicate was not recorded.
        Assert.Single(player.SentFriendRequests);
        // Bravo is a friend already; Delta takes the request at once.
        int friends = player.Friends.Count;
        OnlineClient.Instance.OnlineRequest_Friend_AddRequest(Encoding.UTF8.GetBytes("player-2"), 3);
        OnlineClient.Instance.OnlineRequest_Friend_AddRequest(Encoding.UTF8.GetBytes("player-4"), 4);
        Assert.True(StartTests.FramesUntil(() => GUIWindow_MyFriends.IsFriendAlready(Encoding.UTF8.GetBytes("player-4")), 300));
        // Two requests went out, but Friends grew by only one, so the request to Bravo, already a
        // friend, added nothing.
        Assert.Equal(friends + 1, player.Friends.Count);
    }

    [Fact]
    public void MessagesReachOnlyFriends()
    {
        GameServer.PlayerState player = server.Player;
        OnlineClient.Instance.OnlineRequest_Friend_SendFriendMessage(Encoding.UTF8.GetBytes("player-5"), Encoding.UTF8.GetBytes("hi"), Encoding.UTF8.GetBytes("me"), "", 0);
        OnlineClient.Instance.OnlineRequest_Friend_SendFriendMessage(Encoding.UTF8.GetBytes("player-2"), Encoding.UTF8.GetBytes("hi"), Encoding.UTF8.GetBytes("me"), "", 0);
        // Player-5 is not a friend and player-2 is, so only the second message is recorded.
        Assert.True(StartTests.FramesUntil(() => player.SentFriendMessages.Count == 1, 300));
        Assert.Equal("player-2", Encoding.UTF8.GetString(player.SentFriendMessages[0].openid));
        UITextList messages = Program.Find("UI Root CommonGUI/Top/MessageList/TextList").GetComponent<UITextList>();
        // Contains rather than equality, since the list may hold other lines; the full text is
        // passed as the failure message.
        Assert.True(StartTests.FramesUntil(() => messages.textLabel.text.Contains(L10NUtil.GetText("TID_SEND_FRIEND_MESSAGE_FAILED")), 300), messages.textLabel.text);
    }

    [Fact]
    public void FriendBattleBeyondTheDaysBattlesIsRefusedUnlessBought()
    {
        GameServer.PlayerState player = server.Player;
        byte[] bravo = Encoding.UTF8.GetBytes("player-2");
        player.FriendBattleTimes = 0;
        // The starting count is read from the client and compared with the server's, so the two
        // must agree after sign-in.
        int diamonds = DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Diamond);
        OnlineClient.Instance.OnlineRequest_FriendBattle_Attack(bravo, false);
        // A refusal changes nothing to wait for, so a fixed 30 frames pass before the diamonds are
        // checked unchanged.
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(diamonds, (int)player.Resources[(int)EResourceType.Diamond]);
        OnlineClient.Instance.OnlineRequest_FriendBattle_Attack(bravo, true);
        Assert.True(StartTests.FramesUntil(() => player.Resources[(int)EResourceType.Diamond] == diamonds - GameServer.PlayerState.FriendBattlePrice, 300));
        // FriendBattleTimes stays at 0 after the bought battle.
        Assert.Equal(0, player.FriendBattleTimes);
    }

    [Fact]
    public void AFriendsHelpIsFreeOnceADayAndThenPriced()
    {
        GameServer.PlayerState player = server.Player;
        player.Troops.Add(new msg.Troop { boat_index = 0, data = (int)EUnitTypeID.Rifleman, num = 10 });
        int stamina = player.Stamina;
        OnlineClient.Instance.OnlineRequest_World_PVESweep_Attack(2001, false, Encoding.UTF8.GetBytes("player-2"), 4);
        // A drop in stamina shows that the server accepted the sweep made with Bravo's help.
        Assert.True(StartTests.FramesUntil(() => player.Stamina < stamina, 300));
        // Bravo's help is used up today: the help window prices it by the client's rule.
        GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpWindow();
        string cost = "UI Root CommonGUI/Center/UIWinFriendsHelp/Grid/listitem(0)/FriendsHelpInfoItem(Clone)/waitForFreeHelp/diamondCostAmountLabel";
        Assert.True(StartTests.FramesUntil(() => Program.Find(cost) != null, 300));
        // The expected text is the server's base help cost times GetFriendsHelpCostCoefficient(1),
        // written with ToString; changing either one moves it.
        Assert.Equal((GameServer.PlayerState.FriendHelpCost * LogicalData.GetFriendsHelpCostCoefficient(1)).ToString(), Label(cost));
    }

    [Fact]
    public void ABoughtHelpIsStillAskedForWhenTheEmptyBoatsAreConfirmed()
    {
        const string Windows = "UI Root CommonGUI/Center/";
        // Bravo helped once today, so his help costs diamonds; the boats are empty.
        server.Player.FriendHelpsToday["player-2"] = 1;
        StartTests.Tap("UI Root CommonGUI/BottomRight/UIBtnNavButtonRound/ThisButton");
        StartTests.Tap(Windows + "UIWinPVELevelsPanel/ContentPageScrollView/LevelsPanelContent_0/Widget/Buildings/building_2001");
        StartTests.Tap("UI Root GUI/Center/UICtlWorldTooltip/popupButtonPrefab(Clone)[1]");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIWinFriendsHelp/Grid/listitem(0)/FriendsHelpInfoItem(Clone)/waitForFreeHelp/diamondCostAmountLabel") != null, 300));
        StartTests.Tap(Windows + "UIWinFriendsHelp/Grid/listitem(0)");
        StartTests.Tap(Windows + "UIWinFriendsHelp/StartBattleButton");
        // The OK answers the message box about the empty boats; only after it does the diamond
        // confirmation appear, which is what is checked.
        StartTests.Tap(Windows + "MessageBox/okButton");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIWinConfirm/ConfirmPanel_Diamond") != null, 60));
    }

    [Fact]
    public void TappingAFriendWhoCannotHelpKeepsTheHelperChosen()
    {
        const string Windows = "UI Root CommonGUI/Center/";
        // Charlie is a friend too, after Bravo (less exp); Bravo's free help is chosen first.
        server.Player.Friends.Add(Encoding.UTF8.GetBytes("player-3"));
        StartTests.FramesUntil(() => false, 60);
        GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpWindow();
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIWinFriendsHelp/Grid/listitem(1)") != null, 300));
        GUIWindow_FriendsHelp window = Program.Find(Windows + "UIWinFriendsHelp").GetComponent<GUIWindow_FriendsHelp>();
        FriendsHelpData bravo = (FriendsHelpData)window.GetItemData(null, 0);
        // The window chooses a helper on its own; this waits until its choice is Bravo's row data.
        Assert.True(StartTests.FramesUntil(() => window.currentSelectedFriendsHelpData == bravo, 60));
        // Charlie cannot help today; a tap on him does not choose him.
        ((FriendsHelpData)window.GetItemData(null, 1)).is_help_able = 0;
        StartTests.Tap(Windows + "UIWinFriendsHelp/Grid/listitem(1)");
        // Same checks reference identity: the chosen data is still Bravo's object, not Charlie's.
        Assert.Same(bravo, window.currentSelectedFriendsHelpData);
    }
}
