/*
 * Tests that drive the world map's jobs through OnlineClient against a GameServerHost and check
 * both the client's data and the server's PlayerState. WorldTests sends each request directly and
 * calls OnlineSession.PumpUntilAnswered before asserting, so the answer is applied first.
 * WorldWindowTests plays the same jobs by tapping UI paths and waiting frame by frame until a
 * widget or server value appears. Both classes share the game's singletons, so each Dispose calls
 * StartTests.Unload. WorldTests also puts back the two GUIManager controllers it swapped out.
 * Every test stops or closes its server in finally, even when an assertion fails.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The world map's jobs as the game sends them: the world's islands, an attack and the end of its
/// battle, the loot box of a won battle, the PVE levels and their sweep, through OnlineClient and
/// the game server stand-in.
/// </summary>
[Collection("Network")]
public class WorldTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so these fields capture the controllers before
    /// LoadHome replaces them, and Dispose puts them back.
    /// </summary>
    readonly MatchBattleController matchBattleController = GUIManager.Instance.MatchBattleController;
    readonly GUIModulesController modulesController = GUIManager.Instance.GUIModulesController;

    public void Dispose()
    {
        // Putting the original controllers back keeps the next test in the Network collection from
        // seeing this test's throwaway instances.
        GUIManager.Instance.MatchBattleController = matchBattleController;
        GUIManager.Instance.GUIModulesController = modulesController;
        // The world's data started the tutorial of the test's new account: the game ends it as it resets.
        StartTests.Unload();
    }

    /// <summary>
    /// LoadHome installs fresh controllers before JobTests.LoadHome, so answers that arrive during
    /// the load reach them. The callback adds the two troop entries first and then runs before, so
    /// a caller can change the defaults, as the refused-attack test does by zeroing every num.
    /// </summary>
    static GameServer.GameServerHost LoadHome(System.Action<GameServer.PlayerState> before = null)
    {
        // The battle screen and the modules that the answers go to (GUIManager.Init makes them).
        GUIManager.Instance.MatchBattleController = new MatchBattleController();
        GUIManager.Instance.GUIModulesController = new GUIModulesController();
        return JobTests.LoadHome(player =>
        {
            // The boats hold the troops the player trained: riflemen and heavies.
            player.Troops.Add(new msg.Troop { boat_index = 0, data = (int)EUnitTypeID.Rifleman, num = 10 });
            player.Troops.Add(new msg.Troop { boat_index = 1, data = (int)EUnitTypeID.Heavy, num = 5 });
            if (before != null)
            {
                before(player);
            }
        });
    }

    /// <summary>
    /// Count reads the client's resource count, while server.Player.Resources holds the server's
    /// value. Several tests assert both to show the two agree.
    /// </summary>
    static int Count(EResourceType type)
    {
        return DataManager.Instance.resourceData.GetResourceCount((int)type);
    }

    /// <summary>The battle's end as the client's sync manager sends it: its end verifier at its frame.</summary>
    static void EndBattle(GameServer.GameServerHost server, msg.EBattleResult result, int frame = 0, params msg.Troop[] destroyed)
    {
        // The verifier's battle_result and the attacker's destroyed troops go into one sync event,
        // and latest_sync_event_index is 1 to match that single event. frame_index carries the
        // battle's duration: 21 * LogicalFrameRate is 21 seconds.
        msg.LogicalEndBattleVerifier end = new msg.LogicalEndBattleVerifier { battle_result = (int)result };
        end.attacker_destroyed_troops.AddRange(destroyed);
        // battle_id comes from the server's player, so the sync targets whatever battle the last
        // attack opened.
        msg.CSBattleLogicalEventSyncReq sync = new msg.CSBattleLogicalEventSyncReq { battle_id = server.Player.BattleId, latest_sync_event_index = 1 };
        sync.sync_events.Add(new msg.LogicalSyncEvent { logical_verifier = new msg.LogicalVerifier { frame_index = frame, end_battle_verifier = end } });
        OnlineClient.Instance.TheNetworkManager.Request_Battle_LogicalEventSync(sync);
        OnlineSession.PumpUntilAnswered();
    }

    [Fact]
    public void AnAttackChargesGoldAndItsWonBattleBringsTheLootAndALootBox()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // The world data is loaded and pumped first, so AllWorldMapObjectDictionary holds the
            // islands before they are counted.
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
            OnlineSession.PumpUntilAnswered();
            List<WorldMapObject> islands = new List<WorldMapObject>(LogicalWorld.Instance.TheWorldMap.AllWorldMapObjectDictionary.Values);
            Assert.True(islands.FindAll(i => i.IsWorldTypePVP() && i.IsPlayerBase()).Count >= 2);
            Assert.True(islands.FindAll(i => i.IsWorldTypePVE()).Count >= 2);

            int gold = Count(EResourceType.Gold);
            // A plain attack on island 101: revenge is false, and the log index and openid are 0
            // and null, unlike the revenge call further down.
            OnlineClient.Instance.OnlineRequest_World_AttackIsland(101, false, 0, null);
            OnlineSession.PumpUntilAnswered();
            // Only the attack cost leaves the client's gold. For example, 1000 gold with a cost of
            // 200 leaves 800.
            Assert.Equal(gold - OperationUtil.GetAttakLevelCost(101), Count(EResourceType.Gold));

            // riflemen is the server's own troop object, so its num shows the battle's losses
            // directly.
            msg.Troop riflemen = server.Player.Troops.Find(t => t.data == (int)EUnitTypeID.Rifleman);
            int aboard = riflemen.num;
            // The victory reports 3 of that boat's riflemen destroyed.
            EndBattle(server, msg.EBattleResult.BATTLE_RESULT_VICTORY, 0, new msg.Troop { boat_index = riflemen.boat_index, data = riflemen.data, num = 3 });
            // The loot adds 500 on top of the charged gold. Tracing the example, 1000 - 200 + 500
            // = 1300.
            Assert.Equal(gold - OperationUtil.GetAttakLevelCost(101) + 500, Count(EResourceType.Gold));
            // With the 10 riflemen from LoadHome, 3 destroyed leaves 7.
            Assert.Equal(aboard - 3, riflemen.num);
            Assert.Single(server.Player.BattleEvents);

            // Assert.Single both checks that exactly one box exists and returns it.
            msg.DropLotteryBox box = Assert.Single(server.Player.LotteryBoxes);
            int wood = Count(EResourceType.Wood);
            long stone = server.Player.Resources[(int)EResourceType.Stone];
            // The box is opened for island 101 as a player base, with 3 and an empty list as its
            // last arguments; afterwards the box lists three resources.
            OnlineClient.Instance.OnlineRequest_Battle_UseDropLotteryBox(101, WorldMapObject.TYPE_PLAYER_BASE, box.box_id, 3, new List<int>());
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(3, box.resource_list.Count);
            // Any one of wood, stone or gold rising passes the test, since the check accepts
            // whichever resource the box drew.
            Assert.True(Count(EResourceType.Wood) > wood || server.Player.Resources[(int)EResourceType.Stone] > stone || Count(EResourceType.Gold) > gold);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void APVELevelGetsAStarLessForEachOfItsQuestsTheBattleMissed()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // Level 2002's quests: the base destroyed, no more than 15 troops lost, won within 20 seconds.
            OnlineClient.Instance.OnlineRequest_World_PVESweep_Attack(2002, false, null, 0);
            OnlineSession.PumpUntilAnswered();
            // A victory at frame 21 * LogicalFrameRate lasts 21 seconds, over the 20-second quest.
            EndBattle(server, msg.EBattleResult.BATTLE_RESULT_VICTORY, 21 * LogicalCore.LogicalFrameRate);
            // Only quest 3 is unreached, so the level keeps 3 - 1 = 2 stars.
            Assert.Equal(new List<int> { 3 }, DataManager.Instance.GetMatchResultUnReachStarQuest());
            Assert.Equal(2, server.Player.Islands.Find(i => i.id == 2002).star_rating);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void ARevengeAttacksTheRaidersBaseAndCountsOneOfTheDaysRevenges()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // The raid that Raider 101 won against the home.
            msg.CSBattleLog raid = server.Player.Logs.Find(l => System.Text.Encoding.UTF8.GetString(l.log_content.attacker_info.player_openid) == "raider-101");
            // A revenge names the home map with revenge true, the log's index and the raider's
            // openid; the server then opens the battle on the raider's island 101.
            OnlineClient.Instance.OnlineRequest_World_AttackIsland(WorldMapStore.MAPID_HOME, true, raid.index, raid.log_content.attacker_info.player_openid);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(101, server.Player.BattleIsland.id);
            // Even a defeat marks the log as revenged.
            EndBattle(server, msg.EBattleResult.BATTLE_RESULT_DEFEAT);
            Assert.True(raid.log_content.has_revenged);
            // The day's revenge count reaches the client only through a fresh world load.
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(1, LogicalWorld.Instance.PlayerRevengeCountToday);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void AnAttackWithoutTroopsOrOnAnUnknownIslandIsRefusedAndChargesNothing()
    {
        // The callback runs after LoadHome adds its troops, so every boat ends up empty.
        GameServer.GameServerHost server = LoadHome(player => player.Troops.ForEach(t => t.num = 0));
        try
        {
            int gold = Count(EResourceType.Gold);
            // Island 101 is refused for lack of troops, and island 3000 is refused as unknown.
            OnlineClient.Instance.OnlineRequest_World_AttackIsland(101, false, 0, null);
            OnlineSession.PumpUntilAnswered();
            OnlineClient.Instance.OnlineRequest_World_AttackIsland(3000, false, 0, null);
            OnlineSession.PumpUntilAnswered();
            // Client gold, server gold and a zero BattleId together show that neither refusal
            // charged anything or opened a battle.
            Assert.Equal(gold, Count(EResourceType.Gold));
            Assert.Equal(gold, server.Player.Resources[(int)EResourceType.Gold]);
            Assert.Equal(0, server.Player.BattleId);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void APVELevelCostsItsStaminaAndSweepsOnlyOnceWonWithAllItsStars()
    {
        // With stamina 5, the first attack on 2001 is refused: stamina stays 5 and no battle
        // opens.
        GameServer.GameServerHost server = LoadHome(player => player.Stamina = 5);
        try
        {
            int cost = LogicalData.GetPhysicalCostByIslandID(2001);
            OnlineClient.Instance.OnlineRequest_World_PVESweep_Attack(2001, false, null, 0);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(5, server.Player.Stamina);
            Assert.Equal(0, server.Player.BattleId);

            // With 60 stamina, the sweep still leaves stamina untouched, because the level has not
            // been won yet.
            server.Player.Stamina = 60;
            OnlineClient.Instance.OnlineRequest_World_PVESweep_Mopup(2001);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(60, server.Player.Stamina);

            OnlineClient.Instance.OnlineRequest_World_PVESweep_Attack(2001, false, null, 0);
            OnlineSession.PumpUntilAnswered();
            // The attack itself charges the cost. With a cost of 6, stamina goes from 60 to 54.
            Assert.Equal(60 - cost, server.Player.Stamina);
            EndBattle(server, msg.EBattleResult.BATTLE_RESULT_VICTORY);

            long currency = server.Player.Resources[(int)EResourceType.Currency];
            msg.BagItem ticket = server.Player.Bag.Find(b => b.data == (int)EPropID.SweepingTicket);
            int tickets = ticket.num;
            // The sweep of the won level charges the cost again (54 to 48 in the example), uses
            // one sweeping ticket and drops currency within its region's range.
            OnlineClient.Instance.OnlineRequest_World_PVESweep_Mopup(2001);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(60 - 2 * cost, server.Player.Stamina);
            Assert.Equal(tickets - 1, ticket.num);
            RegionData region = LogicalData.GetRegionDataByIslandID(2001);
            Assert.InRange(server.Player.Resources[(int)EResourceType.Currency] - currency, region.dropCurrencyMin, region.dropCurrencyMax);

            // An elite level won with its stars: each sweep counts one of its three attacks of the day down, kept
            // at the next world load; its reset gives them back for the table's price, as the client predicts it.
            server.Player.Islands.Find(i => i.id == 9).star_rating = 3;
            // Three sweeps use up level 9's three attacks of the day.
            for (int i = 0; i < 3; i++)
            {
                OnlineClient.Instance.OnlineRequest_World_PVESweep_Mopup(9);
                OnlineSession.PumpUntilAnswered();
            }
            // The reload brings back the server's count, so 0 remaining shows the sweeps were
            // kept.
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(0, LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(9).pveEliteAttrib.RemainAttackTimes);
            int diamonds = Count(EResourceType.Diamond);
            OnlineClient.Instance.OnlineRequest_PVESweep_EliteReset(9);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(diamonds - LogicalData.GetDiamondPriceResetElite(0), Count(EResourceType.Diamond));
            // After the reset, the client's diamonds equal the server's, so the client's predicted
            // price matches what the server charged.
            Assert.Equal(Count(EResourceType.Diamond), server.Player.Resources[(int)EResourceType.Diamond]);
            Assert.Equal(3, LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(9).pveEliteAttrib.RemainAttackTimes);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }
}

/// <summary>
/// The world's battles as the player plays them from the windows: a PVE level won and swept, and
/// another player's island won, its loot box bought whole, then the world map again.
/// </summary>
[Collection("Network")]
public class WorldWindowTests : System.IDisposable
{
    public void Dispose()
    {
        StartTests.Unload();
    }

    // The boats carry what train.txt trains: riflemen and zookas.
    static GameServer.GameServerHost StartWithTroops()
    {
        Program.RealTime = false;
        // The troops are added between the splash and SignInHome, so the home sign-in loads them.
        GameServer.GameServerHost server = StartTests.StartSplash();
        server.Player.Troops.Add(new msg.Troop { boat_index = 0, data = (int)EUnitTypeID.Rifleman, num = 10 });
        server.Player.Troops.Add(new msg.Troop { boat_index = 1, data = (int)EUnitTypeID.Zooka, num = 5 });
        StartTests.SignInHome();
        return server;
    }

    // As the scripts do: the camera comes to the island, then both kinds land and the artillery fires on the HQ.
    static void Deploy()
    {
        // The soldier bar may take up to 300 frames to appear; the next 300 frames let the camera
        // arrive before any touch lands.
        Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root GUI/BottomLeft/UIGrid/AttackSoldierItem(Clone)") != null, 300));
        Program.Frames(300);
        // Each tap picks a troop kind from the bottom-left bar, and the touch after it lands that
        // kind at those screen coordinates.
        Program.Run("tap UI Root GUI/BottomLeft/UIGrid/AttackSoldierItem(Clone)[0]", System.Console.Out);
        Program.Run("touch 906 784", System.Console.Out);
        Program.Run("tap UI Root GUI/BottomLeft/UIGrid/AttackSoldierItem(Clone)[1]", System.Console.Out);
        Program.Run("touch 804 843", System.Console.Out);
        Program.Frames(30);
        // The bottom-right bar's first item is then aimed at the HQ by touching its object.
        Program.Run("tap UI Root GUI/BottomRight/UIGrid/AttackSoldierItem(Clone)[0]", System.Console.Out);
        Program.Run("touch HQ(Clone)", System.Console.Out);
    }

    [Fact]
    public void APVELevelWonFromItsWindowShowsItsThreeStarsAndThenSweepsForItsStamina()
    {
        GameServer.GameServerHost server = StartWithTroops();
        try
        {
            int cost = LogicalData.GetPhysicalCostByIslandID(2001);
            int stamina = server.Player.Stamina;
            // Level is kept as a constant because the same button is tapped again after the return
            // home.
            const string Level = "UI Root CommonGUI/Center/UIWinPVELevelsPanel/ContentPageScrollView/LevelsPanelContent_0/Widget/Buildings/building_2001";
            StartTests.Tap("UI Root CommonGUI/BottomRight/UIBtnNavButtonRound/ThisButton");
            StartTests.Tap(Level);
            StartTests.Tap("UI Root GUI/Center/UICtlWorldTooltip/popupButtonPrefab(Clone)[1]");
            Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root CommonGUI/Center/UIWinFriendsHelp/StartBattleButton") != null, 300));
            StartTests.Tap("UI Root CommonGUI/Center/UIWinFriendsHelp/StartBattleButton");
            Deploy();
            // Stamina is charged when the battle starts, before it ends.
            Assert.Equal(stamina - cost, server.Player.Stamina);

            // The level's base falls: three stars in the result window, and the level won with them.
            Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root GUI/Center/MatchResultPanel/pveVictoryPanel/Stars/Star3") != null, 3000));
            Assert.NotNull(Program.Find("UI Root GUI/Center/MatchResultPanel/pveVictoryPanel/Stars/Star1"));
            Assert.Equal(3, server.Player.Islands.Find(i => i.id == 2001).star_rating);

            // Back home the levels window opens again; the won level's tooltip offers its sweep.
            StartTests.Tap("UI Root GUI/Center/MatchResultPanel/resultReturnButton");
            // The wait also covers the loading cloud going inactive, so the next tap reaches the
            // level and not the cloud.
            Assert.True(StartTests.FramesUntil(() => Program.Find(Level) != null && !NewLoadingCloud.Instance.gameObject.activeSelf, 600));
            long currency = server.Player.Resources[(int)EResourceType.Currency];
            StartTests.Tap(Level);
            StartTests.Tap("UI Root GUI/Center/UICtlWorldTooltip/popupButtonPrefab(Clone)[2]");
            // The sweep charges the cost once more, so stamina ends two costs below where it
            // started.
            Assert.True(StartTests.FramesUntil(() => server.Player.Stamina == stamina - 2 * cost, 300));
            StartTests.Tap("UI Root CommonGUI/Center/UIWinPVELevelsPanel/btnClose");
            Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root CommonGUI/Center/UIWinOnceSweep") != null, 60));
            // The sweep window's label shows exactly the currency the server added.
            Assert.Equal((server.Player.Resources[(int)EResourceType.Currency] - currency).ToString(), StartTests.Label("UI Root CommonGUI/Center/UIWinOnceSweep/dropCurrencyLable"));
        }
        finally
        {
            // This class starts its servers through StartTests, so it stops them with Stop rather
            // than OnlineSession.Close.
            server.Stop();
        }
    }

    [Fact]
    public void AnIslandWonFromTheWorldMapSellsItsWholeLootBoxAndTheMapComesBackWithItsIslands()
    {
        GameServer.GameServerHost server = StartWithTroops();
        try
        {
            const string Island = "UI Root/WorldMapInGameGUIController/buildingRootTransform/WBuildContainer(Clone)(102)";
            StartTests.Tap("UI Root CommonGUI/BottomRight/UIBtnNavButtonLarge/ThisButton");
            Assert.True(StartTests.FramesUntil(() => Program.Find(Island) != null, 300));
            StartTests.Tap(Island);
            StartTests.Tap("UI Root GUI/Center/UICtlWorldTooltip/popupButtonWithTipsPrefab(Clone)");
            Deploy();
            // The treasure box panel appears once the battle on island 102 is won.
            Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root GUI/Center/TreasureBoxPanel/buyAllBtn") != null, 3000));

            // Buy All asks to confirm its diamonds over the box, and confirmed takes every resource of the box.
            msg.DropLotteryBox box = Assert.Single(server.Player.LotteryBoxes);
            long diamonds = server.Player.Resources[(int)EResourceType.Diamond];
            long wood = server.Player.Resources[(int)EResourceType.Wood];
            StartTests.Tap("UI Root GUI/Center/TreasureBoxPanel/buyAllBtn");
            StartTests.Tap("UI Root CommonGUI/Center/UITipsPanel/yesButton");
            Assert.True(StartTests.FramesUntil(() => server.Player.LotteryBoxes.Count == 0, 300));
            // The charge is the buy-all price for town hall level 3.
            Assert.Equal(diamonds - LogicalData.GetTreasureBoxBuyAllPrizeDataByTownHallLevel(3).BuyAllPrize, server.Player.Resources[(int)EResourceType.Diamond]);
            // Wood grows by exactly the wood entry in the box.
            Assert.Equal(wood + box.resource_list.Find(r => r.resource.res_type == (int)EResourceType.Wood).resource.res_num, server.Player.Resources[(int)EResourceType.Wood]);

            // The result window's return brings the world map back with its islands.
            Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root GUI/Center/MatchResultPanel/resultReturnButton") != null, 300));
            StartTests.Tap("UI Root GUI/Center/MatchResultPanel/resultReturnButton");
            Assert.True(StartTests.FramesUntil(() => Program.Find(Island) != null, 300));
        }
        finally
        {
            server.Stop();
        }
    }
}
