using System;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>
/// Tasks, the daily sign-in and the activities as the player meets them from home: the windows
/// open from the slide menu, the news and the sign-in at sign-in, and the rewards change the
/// balances by the client's tables on both sides.
/// </summary>
[Collection("Network")]
public class TaskTests : IDisposable
{
    private const string Windows = "UI Root CommonGUI/Center/";
    private const string LoginPanel = "UI Root GUI/Center/LoginInputPanel";

    private readonly GameServer.GameServerHost server;

    public TaskTests()
    {
        Program.RealTime = false;
        // The stand-in's missions are the client's tables, as its program loads them first.
        LogicalData.LoadAllData();
        server = StartTests.StartSplash();
        Assert.True(StartTests.FramesUntil(() => Program.Find(LoginPanel) != null, 300));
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
    public void UpgradingABuildingFinishesItsTaskAndTheTaskWindowGivesItsDiamonds()
    {
        StartTests.SignInHome();
        Assert.True(UICamera.Tap(GUIManager.Instance.GUIModulesController.GetButton(ModuleIconButton.ModuleType.Task).gameObject));
        const string rows = Windows + "UIWinTaskPanel/DailyTaskPanel/ScrollView/Grid/TaskItemPrefab(Clone)";
        Assert.True(StartTests.FramesUntil(() => Program.Find(rows + "[1]/Title") != null, 60));
        Assert.Equal("Builder", Label(rows + "/Title"));
        Assert.Equal("0/1", Label(rows + "/Progress/ProgressLabel"));
        Assert.Equal("Drill", Label(rows + "[1]/Title"));
        Tap(Windows + "UIWinTaskPanel/Tabs/AchievementBtn");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIWinTaskPanel/AchievementPanel/ScrollView/Grid/AchievementItemPrefab(Clone)/Name") != null, 60));
        Assert.Equal("Master builder", Label(Windows + "UIWinTaskPanel/AchievementPanel/ScrollView/Grid/AchievementItemPrefab(Clone)/Name"));
        Assert.Equal("0/1", Label(Windows + "UIWinTaskPanel/AchievementPanel/ScrollView/Grid/AchievementItemPrefab(Clone)/Ratio"));
        Tap(Windows + "UIWinTaskPanel/Tabs/DailyTaskBtn");

        // Doing what the task asks: the house goes up a level.
        LogicalBuilding housing = LogicalWorld.Instance.Game.BuildingList.Find(b => b.data == (int)EUnitTypeID.Housing);
        OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(housing.data, housing.uniqueIndex, false, housing.lvl);
        Assert.True(StartTests.FramesUntil(() => Label(rows + "/Progress/ProgressLabel") == "1/1", 120));
        Assert.True(StartTests.FramesUntil(() => LogicalData.GetAchievementDataByID(1).currentLevel == 1, 60));

        int diamonds = Count(EResourceType.Diamond);
        long onServer = server.Player.Resources[(int)EResourceType.Diamond];
        Tap(rows + "/GetRewardBtn");
        Assert.True(StartTests.FramesUntil(() => server.Player.Missions[2].IsAward == 1, 120));
        Assert.Equal(diamonds + 10, Count(EResourceType.Diamond));
        Assert.Equal(onServer + 10, server.Player.Resources[(int)EResourceType.Diamond]);
        Assert.True(Program.Find(rows + "/GotReward").activeInHierarchy);

        // The award is given once: a second ask is refused and changes nothing.
        OnlineClient.Instance.OnlineRequest_Task_GetTaskReward(2);
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(onServer + 10, server.Player.Resources[(int)EResourceType.Diamond]);

        // The achievement reached by the same deed (its row shows it once the window opens
        // again) gives its first level's diamonds, once.
        Tap(Windows + "UIWinTaskPanel/BtnClose");
        Assert.True(UICamera.Tap(GUIManager.Instance.GUIModulesController.GetButton(ModuleIconButton.ModuleType.Task).gameObject));
        StartTests.FramesUntil(() => false, 30);
        Tap(Windows + "UIWinTaskPanel/Tabs/AchievementBtn");
        string receive = Windows + "UIWinTaskPanel/AchievementPanel/ScrollView/Grid/AchievementItemPrefab(Clone)/ReceiveRewardButton";
        Assert.True(StartTests.FramesUntil(() => Program.Find(receive) != null, 60));
        Tap(receive);
        Assert.True(StartTests.FramesUntil(() => server.Player.AchievementAwards.ContainsKey(1), 120));
        Assert.Equal(onServer + 15, server.Player.Resources[(int)EResourceType.Diamond]);
        Assert.True(StartTests.FramesUntil(() => Count(EResourceType.Diamond) == diamonds + 15, 60));
        OnlineClient.Instance.OnlineRequest_GetAchievementReward(1, 1);
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(onServer + 15, server.Player.Resources[(int)EResourceType.Diamond]);

        // Signed in again, the award taken is not offered again.
        StartTests.Unload();
        Program.Start("Splash");
        StartTests.SignInHome();
        TapModule(ModuleIconButton.ModuleType.Task);
        Tap(Windows + "UIWinTaskPanel/Tabs/AchievementBtn");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIWinTaskPanel/AchievementPanel/ScrollView/Grid/AchievementItemPrefab(Clone)/Name") != null, 60));
        Assert.Null(Program.Find(receive));
    }

    [Fact]
    public void ANewcomerOfTheDayReadsTheNewsAndSignsInOnceForTheDaysReward()
    {
        StartTests.SignInHome("20020");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIWinAnnouncement/Title") != null, 120));
        Assert.Equal("Spring event", Label(Windows + "UIWinAnnouncement/Title"));
        Assert.Equal("The server is down for maintenance tomorrow 02:00-04:00 UTC.", Label("UI Root CommonGUI/Top/MessageList/TextList/TextListLabel"));

        // Done with the news, the day's sign-in follows: day 4 of the Registration table, 400 gold.
        int gold = Count(EResourceType.Gold);
        long goldOnServer = server.Player.Resources[(int)EResourceType.Gold];
        Tap(Windows + "UIWinAnnouncement/BtnClose");
        Assert.True(StartTests.FramesUntil(() => Program.Find(Windows + "UIActivityWinRegistration/TodayRewardPanel/Number") != null, 120));
        Assert.Equal("X 400", Label(Windows + "UIActivityWinRegistration/TodayRewardPanel/Number"));
        Assert.Equal("4", Label(Windows + "UIActivityWinRegistration/StatusLabel"));
        Assert.Equal(gold + 400, Count(EResourceType.Gold));
        Assert.Equal(goldOnServer + 400, server.Player.Resources[(int)EResourceType.Gold]);

        // Once more the same day: refused, the days and the gold stay.
        LogicalActivityData.Registration_Progress = -1;
        LogicalActivityData.CheckRegistrationInfo();
        Assert.True(StartTests.FramesUntil(() => LogicalActivityData.Registration_Progress == 4, 60));
        Assert.Equal(gold + 400, Count(EResourceType.Gold));
        Assert.Equal(goldOnServer + 400, server.Player.Resources[(int)EResourceType.Gold]);
    }

    [Fact]
    public void TheDaysStaminaIsTakenOnceAndASecondClaimInFlightIsRefused()
    {
        StartTests.SignInHome();
        // Home asks for the day's sign-in, then the activity list; the window opens after both.
        Assert.True(StartTests.FramesUntil(() => LogicalActivityData.Registration_Progress >= 0 && LogicalActivityData.GetActivityGroup((int)EActivityGroupType.Stamina) != null, 120));
        Tap("UI Root CommonGUI/BottomLeft/UIActivityNavButton/ThisButton");
        const string claim = Windows + "UIActivityWinActivity/MainContent/UIActivityContentStamina/ClaimRewardButton";
        Assert.True(StartTests.FramesUntil(() => Program.Find(claim) != null, 60));
        int stamina = server.Player.Stamina;

        Assert.True(UICamera.Tap(Program.Find(claim)));
        Assert.True(UICamera.Tap(Program.Find(claim)));
        Assert.StartsWith("Your reward is on its way", Label("UI Root CommonGUI/Top/MessageList/TextList/TextListLabel"));
        Assert.True(StartTests.FramesUntil(() => !Program.Find(claim).GetComponent<UIButton>().enabled, 120));
        Assert.Equal(stamina + 20, server.Player.Stamina);
        Assert.Equal(stamina + 20, DataManager.Instance.GetPlayerStamina());

        // Asked again past the game's own check, the stand-in gives nothing more.
        LogicalActivityData.ClaimRewardStamina(201, 1);
        StartTests.FramesUntil(() => false, 30);
        Assert.Equal(stamina + 20, server.Player.Stamina);
    }
}
