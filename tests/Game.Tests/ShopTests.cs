/*
 * Drives the running client through its own windows against a local GameServer host. After each
 * answer it compares the client's DataManager with the server's player state. The constructor
 * turns RealTime off, starts the splash, signs in to the home, waits until the bag holds 3
 * currency fireworks and stamina is 30, and then runs 90 more frames. Dispose unloads the client
 * and stops the server, so every test starts from a freshly signed-in player. Tests tap paths
 * under the common window root, wait with FramesUntil for the answer, and read the totals on both
 * sides through Diamonds and ServerBagCount.
 */
using System;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>
/// The bag, the lottery, the mall's refresh, bag currency and stamina from home, as the player uses
/// them: the client's own windows and rules, the server stand-in's balances after the answer.
/// </summary>
[Collection("Network")]
public class ShopTests : IDisposable
{
    /// <summary>
    /// Prefix of every window path passed to Tap, Label and Program.Find.
    /// </summary>
    private const string Windows = "UI Root CommonGUI/Center/";

    /// <summary>
    /// Kept so Dispose can stop it and tests can read the server player's balances and timers.
    /// </summary>
    private readonly GameServer.GameServerHost server;

    public ShopTests()
    {
        Program.RealTime = false;
        server = StartTests.StartSplash();
        StartTests.SignInHome();
        // The home asks for the bag and the stamina after it loads.
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.PlayerBagData.GetPropCount((int)EPropID.CurrencyFirework) == 3 && DataManager.Instance.GetPlayerStamina() == 30, 300));
        // The condition is never true, so FramesUntil runs all 90 frames before the first test
        // tap.
        StartTests.FramesUntil(() => false, 90);
    }

    public void Dispose()
    {
        // The client is unloaded before the server it talks to is stopped.
        StartTests.Unload();
        server.Stop();
    }

    private static int Diamonds()
    {
        return DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Diamond);
    }

    private int ServerBagCount()
    {
        int count = 0;
        // Sums the quantity of every item entry, not the number of entries, so a draw that adds to
        // an existing stack still counts.
        server.Player.Bag.ForEach(item => count += item.num);
        return count;
    }

    [Fact]
    public void SellingAPropInTheBagPaysItsPriceInBagCurrency()
    {
        TapModule(ModuleIconButton.ModuleType.Bag);
        const string bag = Windows + "UIWinBag/";
        // The bag fits on one page. The test then switches to disposable props and opens the info
        // of the item at index 1.
        Assert.Equal("1/1", Label(bag + "pageInfoLabel"));
        Tap(bag + "showDisposablePropBtn");
        Tap(bag + "itemGrid/UIBagItem(Clone)[1]/infoBtn");
        Assert.Equal("Coin Fireworks", Label(bag + "PropInfoPanel/nameLabel"));
        // saleCountLabel shows the count chosen for sale over the count held; addBtn raises the
        // choice from 1 to 2 of 3.
        Assert.Equal("1/3", Label(bag + "PropInfoPanel/saleCountLabel"));
        Tap(bag + "PropInfoPanel/addBtn");
        Assert.Equal("2/3", Label(bag + "PropInfoPanel/saleCountLabel"));

        Tap(bag + "PropInfoPanel/sellBtn");
        const int firework = (int)EPropID.CurrencyFirework;
        // Selling 2 fireworks for 40 raises bag currency from 100 to 140 on both sides. One
        // firework is left in the client bag, in the server bag and on the grid's count label.
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.PlayerBagData.Currency == 100 + 40, 300));
        Assert.Equal(1, DataManager.Instance.PlayerBagData.GetPropCount(firework));
        Assert.Equal(140, server.Player.Resources[(int)EResourceType.Currency]);
        Assert.Equal(1, server.Player.Bag.Find(item => item.data == firework).num);
        Assert.Equal("1", Label(bag + "itemGrid/UIBagItem(Clone)[1]/countLabel"));

        // A victory uses a firework as MatchResultController does: the bag's, then the server's.
        const int diamondFirework = (int)EPropID.DiamondFirework;
        // The client bag drops first, and the request then tells the server. The wait is on the
        // server's count, since only its answer changes that side.
        Assert.True(DataManager.Instance.PlayerBagData.UseProp(diamondFirework, 1));
        OnlineClient.Instance.OnlineRequest_Battle_UseProp(diamondFirework, 1);
        Assert.True(StartTests.FramesUntil(() => server.Player.Bag.Find(item => item.data == diamondFirework).num == 1, 300));
        Assert.Equal(1, DataManager.Instance.PlayerBagData.GetPropCount(diamondFirework));
    }

    [Fact]
    public void APaymentChosenInThePayPanelStaysUnpaid()
    {
        TapModule(ModuleIconButton.ModuleType.Mall);
        Tap(Windows + "UIWinMall/buyDiamondBtn");
        const string item = Windows + "UIPayPanel/PayItemGrid/UIPayItem(Clone)";
        // The first pay item's diamond label must come from the first entry of LogicalData's
        // payment list.
        Assert.Equal(LogicalData.GetPaymentList()[0].DiamondNum.ToString(), Label(item + "[0]/gainDiamondNumLabel"));
        Assert.Equal("First purchase gift", Label(item + "[0]/descLabel"));
        int diamonds = Diamonds();
        // Choosing a payment and letting 30 frames pass must credit no diamonds on either side.
        Tap(item + "[0]/button");
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(diamonds, Diamonds());
        Assert.Equal(diamonds, server.Player.Resources[(int)EResourceType.Diamond]);
    }

    [Fact]
    public void TheDiamondDrawIsFreeOnceADayByItsTimer()
    {
        // Moving the free draw's end time to now makes the diamond draw free when the window
        // opens.
        server.Player.DiamondLotteryEndTime = GameServer.PlayerState.Now();
        TapModule(ModuleIconButton.ModuleType.Lottery);
        const string lottery = Windows + "UIWinLottery/";
        // Waits for the lottery window to build its check button before tapping it.
        Assert.True(StartTests.FramesUntil(() => Program.Find(lottery + "DiamondPanel/PageOne/CheckButton") != null, 300));
        Tap(lottery + "DiamondPanel/PageOne/CheckButton");
        Assert.NotNull(Program.Find(lottery + "DiamondPanel/PageTwo/TryOnceFreeHintLabel"));
        // Both totals are read just before the draw, so its cost and its gain can be measured.
        int diamonds = Diamonds(), props = ServerBagCount();

        Tap(lottery + "DiamondPanel/PageTwo/TryOnceButton");
        Assert.True(StartTests.FramesUntil(() => Program.Find(lottery + "LotteryResultPanel/confirmLotteryResultButton") != null, 600));
        Assert.Equal(diamonds, Diamonds());
        Assert.Equal(diamonds, server.Player.Resources[(int)EResourceType.Diamond]);
        // A free draw spends no diamonds and adds exactly one item to the server bag.
        Assert.Equal(props + 1, ServerBagCount());
        // The next free one is a day away; until then a draw costs its diamonds.
        Assert.Equal((ulong)server.Player.DiamondLotteryEndTime, DataManager.Instance.lotteryData.diamondLotteryEndTime);
        // The new end time must be at least DiamondLotteryWait from now, with 5 seconds of slack
        // for the frames spent waiting.
        Assert.True(server.Player.DiamondLotteryEndTime >= GameServer.PlayerState.Now() + GameServer.PlayerState.DiamondLotteryWait - 5);
        Tap(lottery + "LotteryResultPanel/confirmLotteryResultButton");
        // Once the free draw is used, the page shows DIAMOND_TRY_ONCE_COST in place of the free
        // hint.
        Assert.Equal(LotteryDataStorage.DIAMOND_TRY_ONCE_COST.ToString(), Label(lottery + "DiamondPanel/PageTwo/TryOnceCost/TryOnceCostInfo"));
    }

    [Fact]
    public void ALotteryDrawTooDearIsRefusedAndTenDiamondDrawsPayAndFillTheBag()
    {
        TapModule(ModuleIconButton.ModuleType.Lottery);
        const string lottery = Windows + "UIWinLottery/";
        Assert.True(StartTests.FramesUntil(() => Program.Find(lottery + "CurrencyPanel/PageOne/CheckButton") != null, 300));
        // 100 bag currency, a draw costs 10,000 and the free one's timer still runs.
        Tap(lottery + "CurrencyPanel/PageOne/CheckButton");
        Tap(lottery + "CurrencyPanel/PageTwo/TryOnceButton");
        // The refused draw only opens a message box. The server's LotteryCount and currency stay
        // as they were.
        Assert.Equal("Not enough coins for this draw. Buy coins?", Label(Windows + "MessageBox/labelInfo"));
        Assert.Equal(1, server.Player.LotteryCount);
        Assert.Equal(100, server.Player.Resources[(int)EResourceType.Currency]);
        // Cancel closes the box, so the diamond panel can be tapped next.
        Tap(Windows + "MessageBox/cancelButton");

        int diamonds = Diamonds(), props = ServerBagCount();
        Tap(lottery + "DiamondPanel/PageOne/CheckButton");
        Tap(lottery + "DiamondPanel/PageTwo/TryTenTimesButton");
        Assert.True(StartTests.FramesUntil(() => Program.Find(lottery + "LotteryResultPanel/confirmLotteryResultButton") != null, 600));
        // Ten draws fill ten cells of the result grid and cost DIAMOND_TRY_TEN_TIMES_COST on both
        // sides. They also add ten to the server bag and to the client's summed PropList counts.
        Assert.Equal(10, Program.Find(lottery + "LotteryResultPanel/TenPropsPanel/propsGrid").transform.childCount);
        Assert.Equal(diamonds - LotteryDataStorage.DIAMOND_TRY_TEN_TIMES_COST, Diamonds());
        Assert.Equal(Diamonds(), server.Player.Resources[(int)EResourceType.Diamond]);
        Assert.Equal(props + 10, ServerBagCount());
        int clientProps = 0;
        DataManager.Instance.PlayerBagData.PropList.ForEach(prop => clientProps += prop.propCount);
        Assert.Equal(props + 10, clientProps);
    }

    [Fact]
    public void MallRefreshesCostTheirDaysPriceAndEndWhenTheTableDoes()
    {
        TapModule(ModuleIconButton.ModuleType.Mall);
        // Waits for the mall's goods to arrive, so the diamond total is read after the window's
        // own request has been answered.
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.mallData.GetCommodity(0) != null, 300));
        int diamonds = Diamonds();
        for (int times = 1; times <= 3; times++)
        {
            Tap(Windows + "UIWinMall/refreshBtn");
            // The confirm dialog must show GetRefreshDiamond(times) for refresh number times. The
            // loop waits for the refresh count to reach times before it taps again.
            Assert.Equal(LogicalData.GetRefreshDiamond(times).ToString(), Label(Windows + "UIWinConfirm/ConfirmPanel_Diamond/ConfirmButton/DiamondCost/DiamondNumLabel"));
            Tap(Windows + "UIWinConfirm/ConfirmPanel_Diamond/ConfirmButton");
            Assert.True(StartTests.FramesUntil(() => DataManager.Instance.GetMallRefreshTimes() == times, 300));
        }
        // The three refreshes cost 10, 20 and 50, 80 in all. Afterwards metal is the first good.
        Assert.Equal(diamonds - 10 - 20 - 50, Diamonds());
        Assert.Equal(Diamonds(), server.Player.Resources[(int)EResourceType.Diamond]);
        Assert.Equal((int)EResourceType.Metal, DataManager.Instance.mallData.GetCommodity(0).id);
        // No fourth refresh today: the window asks nothing and the server refuses one.
        Tap(Windows + "UIWinMall/refreshBtn");
        // After the third refresh, the button opens no confirm window. A request sent directly
        // still leaves MallRefreshTimes at 3 and the diamonds unchanged.
        Assert.Null(Program.Find(Windows + "UIWinConfirm"));
        OnlineClient.Instance.OnlineRequest_Home_RefreshMall();
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(3, server.Player.MallRefreshTimes);
        Assert.Equal(Diamonds(), server.Player.Resources[(int)EResourceType.Diamond]);
    }

    [Fact]
    public void TheMallRenewsItsGoodsByItselfOnceItsTimeHasPassed()
    {
        // Moving the automatic refresh time to now makes the server renew the goods when the mall
        // opens.
        server.Player.MallAutoRefreshTime = GameServer.PlayerState.Now();
        TapModule(ModuleIconButton.ModuleType.Mall);
        // Gold first before, wood after.
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.mallData.GetCommodity(0)?.id == (int)EResourceType.Wood, 300));
        // The next one is on the next hour, and until then the goods stay.
        uint next = server.Player.MallAutoRefreshTime;
        // The client's next refresh time equals the server's, and the label ends with that time's
        // hour followed by ":00".
        Assert.Equal((int)next, DataManager.Instance.GetMallNextRefreshTime());
        Assert.EndsWith(DateTimeUtil.GetDateTime(next).Hour + ":00", Label(Windows + "UIWinMall/refreshTimeLab"));
        // Asking for the mall again before that time must leave wood as the first good on the
        // server.
        OnlineClient.Instance.OnlineRequest_Home_GetMall();
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal((int)EResourceType.Wood, server.Player.Commodities[0].id);
    }

    [Fact]
    public void StaminaAndBagCurrencyAreBoughtAtTheDaysPriceAndStaminaComesBackOverTime()
    {
        int diamonds = Diamonds();
        // Both purchases are sent back to back, and the wait holds until each side counts two.
        OnlineClient.Instance.OnlineRequest_Home_BuyStamina();
        OnlineClient.Instance.OnlineRequest_Home_BuyStamina();
        // The day's first purchase costs 50 diamonds, the second 100 (Data/BuyStamina); 120 each, as the windows offer.
        Assert.True(StartTests.FramesUntil(() => server.Player.StaminaBuyTimes == 2 && DataManager.Instance.GetStaminaBuyTimesCurDay() == 2, 300));
        // From 30 stamina, two purchases of 120 make 270, and diamonds drop by 50 + 100 = 150.
        Assert.Equal(270, DataManager.Instance.GetPlayerStamina());
        Assert.Equal(270, server.Player.Stamina);
        Assert.Equal(diamonds - 150, Diamonds());
        Assert.Equal(diamonds - 150, server.Player.Resources[(int)EResourceType.Diamond]);

        // The window is opened through the controller, and 10 frames let it appear before okBtn is
        // tapped.
        GUIManager.Instance.GUIPlayerBaseController.ShowBuyCurrencyWindow();
        StartTests.FramesUntil(() => false, 10);
        Tap(Windows + "UIWinBuyCurrency/okBtn");
        // The level 3 headquarters buys 150,000 (Data/BuyCurrencyHQ).
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.PlayerBagData.Currency == 150100, 300));
        Assert.Equal(150100, server.Player.Resources[(int)EResourceType.Currency]);
        Assert.Equal(diamonds - 250, Diamonds());
        Assert.Equal("200", Label(Windows + "UIWinBuyCurrency/diamondLabel"));

        // Below the level's cap (60) a point comes back every 300 seconds, up to the cap.
        server.Player.Stamina = 40;
        server.Player.StaminaCountTime -= 650;
        OnlineClient.Instance.OnlineRequest_Home_GetStamina();
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.GetPlayerStamina() == 42, 300));
        server.Player.StaminaCountTime -= 100000;
        OnlineClient.Instance.OnlineRequest_Home_GetStamina();
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.GetPlayerStamina() == 60, 300));
    }
}
