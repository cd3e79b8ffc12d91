using System;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>
/// The module windows as the player uses them from home: a tap on the slide menu opens the window
/// through GUIWindowManager, the window shows what the client holds, and a tap in it reaches the
/// server stand-in and changes the client's state.
/// </summary>
[Collection("Network")]
public class WindowTests : IDisposable
{
    private const string Windows = "UI Root CommonGUI/Center/";

    private readonly GameServer.GameServerHost server;

    public WindowTests()
    {
        Program.RealTime = false;
        server = StartTests.StartSplash();
        StartTests.SignInHome();
    }

    public void Dispose()
    {
        StartTests.Unload();
        server.Stop();
    }

    private static int Count(EResourceType type)
    {
        return DataManager.Instance.resourceData.GetResourceCount((int)type);
    }

    [Fact]
    public void ReadingTheWelcomeMailInTheMailWindowTakesItsGold()
    {
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.GetSystemMailList().Count == 2, 300));
        TapModule(ModuleIconButton.ModuleType.Mail);
        // Newest first: the stand-in dates both mails at its start, in one second or in two.
        Assert.Equal("Welcome", Label(Windows + "UIWinMailPanel/MailGridPanel/MailGrid/{Welcome}/MailTitle"));

        Tap(Windows + "UIWinMailPanel/MailGridPanel/MailGrid/{Welcome}");
        Assert.Equal("+100", Label(Windows + "UIWinMailPanel/MailDetailPanel/RewardPanel/MailRewardGrid/MailRewardItemPrefab(Clone)/Text"));
        int gold = Count(EResourceType.Gold);
        Tap(Windows + "UIWinMailPanel/MailDetailPanel/BtnAcceptMail");
        Assert.True(StartTests.FramesUntil(() => Count(EResourceType.Gold) == gold + 100, 300));
        Assert.Single(DataManager.Instance.GetSystemMailList());
        Assert.Single(server.Player.Mails);
        Assert.Equal("League award", Label(Windows + "UIWinMailPanel/MailGridPanel/MailGrid/MailItem/MailTitle"));
    }

    [Fact]
    public void BuyingGoldInTheMallWindowPaysItsDiamonds()
    {
        TapModule(ModuleIconButton.ModuleType.Mall);
        const string item = Windows + "UIWinMall/commodityGrid/CommodityItem";
        // Commodity 0 of the server's mall: 100 gold for 10 diamonds.
        Assert.True(StartTests.FramesUntil(() => OnlineSession.Answered() && Label(item + "/nameLab") == "Gold", 300));
        Assert.Equal("10", Label(item + "/price"));
        int gold = Count(EResourceType.Gold), diamonds = Count(EResourceType.Diamond);

        Tap(item + "/buyBtn");
        Assert.Equal("Gold", Label(Windows + "UIWinMall/BuyCommodityConfirmPanel/buyPropName"));
        Tap(Windows + "UIWinMall/BuyCommodityConfirmPanel/buyConfirmBtn");
        Assert.True(StartTests.FramesUntil(() => Count(EResourceType.Gold) == gold + 100, 300));
        Assert.Equal(diamonds - 10, Count(EResourceType.Diamond));
        Assert.Equal(StringUtil.FormatNumber(diamonds - 10), Label(Windows + "UIWinMall/goldLab"));
        Assert.NotNull(Program.Find(item + "/soldOutPic"));
    }

    [Fact]
    public void AcceptingTheFriendRequestInMyFriendsListsTheNewFriend()
    {
        const string window = Windows + "UIWinMyFriends/";
        TapModule(ModuleIconButton.ModuleType.MyFriends);
        Tap(window + "FriendsChannelToggle");
        const string request = window + "FriendsChannelContent/FriendsChannelGrid/listitem(0)/FriendsChannelInfoItem(Clone)/friendsAdd/";
        Assert.True(StartTests.FramesUntil(() => Program.Find(request + "friendsAddNicknameLabel") != null, 300));
        Assert.Equal("Ally", Label(request + "friendsAddNicknameLabel"));
        // The window's other answers may still rebuild the list: the player taps the row once it is quiet.
        NetworkManager network = OnlineClient.Instance.TheNetworkManager;
        Assert.True(StartTests.FramesUntil(() => network.LastReceivedPkgSequenceID == network.LastSendPkgSequenceID, 300));
        StartTests.FramesUntil(() => false, 10);

        Tap(request + "friendsAddAcceptButton");
        Assert.True(StartTests.FramesUntil(() => server.Player.Friends.Count == 2, 300));
        Assert.Equal("Charlie", Label(request + "friendsAddNicknameLabel"));

        // Opened again, the window asks for the friend list anew: the new friend is on it.
        Tap(window + "btnClose");
        TapModule(ModuleIconButton.ModuleType.MyFriends);
        const string friend = window + "FriendsContent/FriendsGrid/listitem(2)/FriendBattleListItem(Clone)/Nickname";
        Assert.True(StartTests.FramesUntil(() => Program.Find(friend) != null, 300));
        Assert.Equal("Ally", Label(friend));
        Assert.Equal("friend-1", GUIWindow_MyFriends.GetFriendBattleInfo("friend-1").OpenIdWithPrefix);
    }

    [Fact]
    public void HomeShowsItsNavButtonsAndARefusedPurchaseShowsItsMessage()
    {
        foreach (ENavButtonType type in new[] { ENavButtonType.WorldMap, ENavButtonType.PVELevel, ENavButtonType.AddBuilding })
        {
            Assert.True(GUIManager.Instance.GUINavigationController.GetButton(type).ThisButton.gameObject.activeInHierarchy, type.ToString());
        }
        // The bag currency (100) buys commodity 4 (50); commodity 5 (60) is then refused.
        TapModule(ModuleIconButton.ModuleType.Mall);
        const string grid = Windows + "UIWinMall/commodityGrid/";
        Assert.True(StartTests.FramesUntil(() => OnlineSession.Answered() && Label(grid + "CommodityItem(Clone)[4]/price") == "60", 300));
        Tap(grid + "CommodityItem(Clone)[3]/buyBtn");
        Tap(Windows + "UIWinMall/BuyCommodityConfirmPanel/buyConfirmBtn");
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.PlayerBagData.Currency == 50, 300));
        Tap(grid + "CommodityItem(Clone)[4]/buyBtn");
        Tap(Windows + "UIWinMall/BuyCommodityConfirmPanel/buyConfirmBtn");
        Assert.Equal("not enough money", Program.Find("UI Root CommonGUI/Top/MessageList/TextList").GetComponent<UITextList>().textLabel.text);
        Assert.Equal(50, DataManager.Instance.PlayerBagData.Currency);
    }
}
