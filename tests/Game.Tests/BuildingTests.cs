/*
 * Runs the game client against an in-process GameServer.GameServerHost and checks that both sides
 * agree after building actions, reading the server's player directly and the client through
 * DataManager and its logical units. There are two setups. StartTests.StartSplash with SignInHome
 * drives the real GUI through Program.Run commands and waits in frames. JobTests.LoadHome can
 * first edit the server's player in a callback, then sends requests through OnlineClient and waits
 * with OnlineSession.PumpUntilAnswered. Every test stops its server in a finally block, so a
 * failed assertion still stops it, and Dispose unloads with StartTests.Unload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Base building from the home: the add-building window, the place and its confirm, the free
/// speed-up, obstacles, and a timer that runs at sign-in.
/// </summary>
[Collection("Network")]
public class BuildingTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so RealTime is set to false before every test and
    /// Dispose runs after every one. The Network collection keeps these tests from running in
    /// parallel with others in it, since they all touch static state such as Program and
    /// LogicalWorld.Instance.
    /// </summary>
    public BuildingTests()
    {
        Program.RealTime = false;
    }

    public void Dispose()
    {
        StartTests.Unload();
    }

    /// <summary>
    /// Gives the client's count of a resource, so a test can compare it with the server's count in
    /// server.Player.Resources, as done for wood at the end of the obstacle test.
    /// </summary>
    static int Count(EResourceType type)
    {
        return DataManager.Instance.resourceData.GetResourceCount((int)type);
    }

    /// <summary>
    /// Finds the popup item of the given type among the unit's children and projects its world
    /// position to the screen through Camera.main. It then sends a touch at that point, as a
    /// player's finger would. The assertion fails the test when the menu does not show that item.
    /// </summary>
    static void TouchMenuItem(Unit unit, EPopupMenuItemType type)
    {
        PopupMenuItem item = Array.Find(unit.GetComponentsInChildren<PopupMenuItem>(), i => i.MenuItemType == type);
        Assert.NotNull(item);
        Vector3 point = Camera.main.WorldToScreenPoint(item.transform.position);
        Program.Run("touch " + point.x + " " + point.y, Console.Out);
    }

    [Fact]
    public void AQuarryChosenInTheAddBuildingWindowIsPlacedBuiltAndFinishedByTheFreeSpeedUp()
    {
        GameServer.GameServerHost server = StartTests.StartSplash();
        try
        {
            StartTests.SignInHome();
            // The home's first answers (the day's sign-in last) are in before the player starts.
            Assert.True(StartTests.FramesUntil(() => LogicalActivityData.Registration_Progress >= 0, 120));

            Program.Run("tap UI Root CommonGUI/BottomLeft/UIBtnNavButtonLarge/ThisButton", Console.Out);
            // The quarry's item among those the headquarters' level allows.
            const string items = "UI Root CommonGUI/Bottom/UIWinCreateBuilding/Economy/ScrollView/Grid/BuildingItemButton(Clone)";
            // The grid only lists what the headquarters' level allows, so the quarry's position is
            // found by scanning the item labels instead of using a fixed index.
            int index = 0;
            while (Program.Find(items + "[" + index + "]/Name").GetComponent<UILabel>().text != "Stone Quarry")
            {
                index++;
            }
            string item = items + "[" + index + "]";
            Program.Run("tap " + item, Console.Out);
            // The tap creates a preview quarry; the ten frames let it appear in
            // UnitManager.buildingList before the Find, which would otherwise give null.
            Program.Frames(10);
            Unit quarry = UnitManager.buildingList.Find(u => u.logicalUnit.data == (int)EUnitTypeID.StoneQuarry);
            Assert.True(quarry.logicalUnit.IsPreviewState);

            TouchMenuItem(quarry, EPopupMenuItemType.EPMIT_Confirm);
            // The confirm is only known to have worked once the server's home lists a quarry,
            // waited for here for up to 300 frames.
            Assert.True(StartTests.FramesUntil(() => server.Player.Home.buildings.Exists(b => b.data == (int)EUnitTypeID.StoneQuarry), 300));
            msg.Building onServer = server.Player.Home.buildings.Find(b => b.data == (int)EUnitTypeID.StoneQuarry);
            // The expected wood is written as a starting 1000 less the quarry's cost of 150,
            // leaving 850, and the build takes 60 seconds.
            Assert.Equal(60u, onServer.build_time_len);
            Assert.Equal(1000 - 150, server.Player.Resources[(int)EResourceType.Wood]);
            Assert.True(StartTests.FramesUntil(() => quarry.logicalUnit.InBuildingProcess(), 60));

            // The free speed-up covers the minute: built at once, the minute spent of today's five.
            Program.Frames(10);
            TouchMenuItem(quarry, EPopupMenuItemType.EPMIT_FreeSpeedUpTime);
            Assert.True(StartTests.FramesUntil(() => onServer.lvl == 1 && !quarry.logicalUnit.InBuildingProcess(), 300));
            Assert.Equal(0u, onServer.build_end_time);
            // Some of the minute may already have run before the touch, so the used seconds equal
            // only what was left, between 55 and 60.
            Assert.InRange(server.Player.BuildingSpeedup.used_speedup_seconds_today, 55, 60);
            // The client's free time left must come to 300 less what the server counted as used:
            // for example, 300 - 58 = 242.
            Assert.True(StartTests.FramesUntil(() => DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft == 300 - server.Player.BuildingSpeedup.used_speedup_seconds_today, 60));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void AVillagerSentOnANewRouteMidWalkWalksOnlyTheNewRoute()
    {
        GameServer.GameServerHost server = StartTests.StartSplash();
        try
        {
            StartTests.SignInHome();
            Villager villager = NonSynchronizableActorManager.Instance.VillagerList[0];
            HundredfoldIntPosition start = villager.Location;
            // The new end lies 200 along R from where the villager stands, unlike the first
            // route's corner points, so the check can tell the two routes apart.
            HundredfoldIntPosition end = new HundredfoldIntPosition(start.R + 200, start.S);
            // A route given while another is still queued replaces it, as a builder sent to a building
            // mid-wander walks there from where it stands.
            villager.StartMovementByRoute(new List<HundredfoldIntPosition> { start, new HundredfoldIntPosition(start.R, start.S + 200), new HundredfoldIntPosition(start.R + 200, start.S + 200) });
            villager.StartMovementByRoute(new List<HundredfoldIntPosition> { start, end });
            // If the first route were not dropped, its two segments would still be queued ahead of
            // the new one and Assert.Single would fail.
            PendingMovementAndTotalFrame segment = Assert.Single(villager.PendingMovementTargetPositions);
            Assert.Equal(start, segment.StartPosition);
            Assert.Equal(end, segment.EndPosition);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void AFreeSpeedUpSpendsNoMoreThanTheFreeTimeLeftToday()
    {
        GameServer.GameServerHost server = JobTests.LoadHome();
        try
        {
            LogicalBuilding housing = LogicalWorld.Instance.Game.BuildingList.Find(b => b.data == (int)EUnitTypeID.Housing);
            // Starts a housing upgrade on the server, then waits for the answer, so the server's
            // end time read below is already set.
            OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(housing.data, housing.uniqueIndex, false, housing.lvl);
            OnlineSession.PumpUntilAnswered();
            msg.Building onServer = server.Player.Home.buildings.Find(b => b.build_index == housing.uniqueIndex);
            // Saved so that both speed-ups can be measured against the upgrade's original end.
            uint end = onServer.upgrade_end_time;

            // Ten minutes to go and five free: the timer runs on, five minutes shorter. (The
            // request goes out as OnlineRequest_Home_SpeedUpUpgradeBuilding sends it, without its
            // local message, which needs the home's GUI.)
            OnlineClient.Instance.TheNetworkManager.Request_Home_SpeedUpUpgradeBuilding(new msg.CSSpeedUpUpgradeBuildingReq { data = housing.data, build_index = housing.uniqueIndex, use_speedup_seconds = 600 });
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(end - 300, onServer.upgrade_end_time);
            Assert.Equal(1, onServer.lvl);
            Assert.Equal(onServer.upgrade_end_time, housing.GetBuildingUpgradeEndTime());
            // All 300 free seconds went on the first request, so the client's count falls to 0
            // even though 600 were asked for.
            Assert.Equal(0, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft);

            // None left: a second one changes nothing.
            OnlineClient.Instance.TheNetworkManager.Request_Home_SpeedUpUpgradeBuilding(new msg.CSSpeedUpUpgradeBuildingReq { data = housing.data, build_index = housing.uniqueIndex, use_speedup_seconds = 300 });
            OnlineSession.PumpUntilAnswered();
            // The end stays at end - 300 and the day's use stays at 300 and does not rise to 600,
            // so the second request spent nothing.
            Assert.Equal(end - 300, onServer.upgrade_end_time);
            Assert.Equal(300, server.Player.BuildingSpeedup.used_speedup_seconds_today);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void RemovingAnObstaclePaysItsClearCostAndGivesItsLootOrIsRefusedWithoutTheGold()
    {
        // The callback sets gold to 100 before the home loads, too little for the clear cost, so
        // the first removal must leave both the trees and the gold unchanged.
        GameServer.GameServerHost server = JobTests.LoadHome(player => player.Resources[(int)EResourceType.Gold] = 100);
        try
        {
            msg.Obstacle trees = server.Player.Home.obstacles.Find(o => o.data == (int)EUnitTypeID.Trees1);
            OnlineClient.Instance.OnlineRequest_RemoveObstacle(trees.data, trees.x, trees.y, false);
            OnlineSession.PumpUntilAnswered();
            Assert.Contains(trees, server.Player.Home.obstacles);
            Assert.Equal(100, server.Player.Resources[(int)EResourceType.Gold]);

            // Gold is raised on the server directly, so the second request is the same one, now
            // affordable: 5000 - 4800 = 200 gold spent.
            server.Player.Resources[(int)EResourceType.Gold] = 5000;
            OnlineClient.Instance.OnlineRequest_RemoveObstacle(trees.data, trees.x, trees.y, false);
            OnlineSession.PumpUntilAnswered();
            Assert.DoesNotContain(trees, server.Player.Home.obstacles);
            Assert.Equal(4800, server.Player.Resources[(int)EResourceType.Gold]);
            Assert.Equal(1050, server.Player.Resources[(int)EResourceType.Wood]);
            // The loot must reach the client's count too, not only the server's resources.
            Assert.Equal(1050, Count(EResourceType.Wood));
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void ACollectAfterAFinishGivesWhatWasMadeSinceTheFinish()
    {
        // The residence's upgrade ended an hour ago: at level 2 it made 300 gold since.
        uint now = GameServer.PlayerState.Now();
        GameServer.GameServerHost server = JobTests.LoadHome(player =>
        {
            msg.Building onServer = player.Home.buildings.Find(b => b.data == (int)EUnitTypeID.Housing);
            // The upgrade began 4200 seconds ago and took 600, so 4200 - 600 = 3600 seconds, an
            // hour, have passed since it finished.
            onServer.upgrade_start_time = now - 4200;
            onServer.upgrade_end_time = now - 3600;
            onServer.upgrade_time_len = 600;
        });
        try
        {
            LogicalBuilding housing = LogicalWorld.Instance.Game.BuildingList.Find(b => b.data == (int)EUnitTypeID.Housing);
            // Fills the building's resource type, rate and cap for its current level by reference,
            // before the collect is computed from them.
            OperationUtil.GetBuildingResourceProductionInfo(housing.data, housing.lvl, ref housing.resourceType, ref housing.resourcePerHour, ref housing.resourceMax);
            uint time = OnlineClient.Instance.GetServerTime();
            int made = OperationUtil.CalcCollectResourceCountFromHome(time - housing.mineCollectTime, (int)housing.unCollectNum, housing.resourcePerHour, housing.resourceMax, housing.resourceType);
            // The amount made counts the seconds since the last collect time, plus what was
            // uncollected. The upper bound leaves room for one more unit from the time that passes
            // during the test.
            Assert.InRange(made, 300, 301);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void AnUpgradeRunningAtSignInCountsWhileTheHomeIsAboutToBeOperated()
    {
        // Taken before the home loads: the upgrade started 60 seconds before now and ends 540
        // after it, which adds up to its length of 600.
        uint now = GameServer.PlayerState.Now();
        GameServer.GameServerHost server = JobTests.LoadHome(player =>
        {
            msg.Building housing = player.Home.buildings.Find(b => b.data == (int)EUnitTypeID.Housing);
            housing.upgrade_start_time = now - 60;
            housing.upgrade_end_time = now + 540;
            housing.upgrade_time_len = 600;
        });
        // LogicalWorld.Instance outlives this test, so the pending mode is saved here and put back
        // in finally for the tests that run after it.
        EGameMode pending = LogicalWorld.Instance.PendingPreferredGameMode;
        try
        {
            // As when the home's units are made: operating is pending, not yet the mode.
            LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.Operate;
            LogicalWorld.Instance.Game.CurrentGameMode = EGameMode.None;
            LogicalBuilding housing = LogicalWorld.Instance.Game.BuildingList.Find(b => b.data == (int)EUnitTypeID.Housing);
            // The upgrade must count as running, and its end must match the server's, although the
            // current mode is still None.
            Assert.True(housing.InUpgradingProcess());
            Assert.Equal(now + 540, housing.GetBuildingUpgradeEndTime());
        }
        finally
        {
            // Restored before the server closes, so a failing assertion still leaves the shared
            // world as it was.
            LogicalWorld.Instance.PendingPreferredGameMode = pending;
            OnlineSession.Close(server);
        }
    }
}
