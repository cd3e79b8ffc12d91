/*
 * Tests the player's home jobs end to end against a GameServer.GameServerHost. LoadHome logs in,
 * lets the caller change the server's PlayerState, requests the home, and pumps until the home and
 * its follow-up requests are answered. Each fact then sends one OnlineClient request as the GUI
 * would, pumps with OnlineSession.PumpUntilAnswered, and compares DataManager or LogicalWorld with
 * server.Player. Every fact closes the session in finally, so a failed assertion still frees the
 * server for the next fact in the Network collection.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The player's jobs as the game runs them: the GUI's OnlineClient request, the frames to the
/// game server stand-in and back, and the client's own state after the answer.
/// </summary>
[Collection("Network")]
public class JobTests
{
    /// <summary>
    /// Logs in and loads home the way the player base scene does; before is given the server's
    /// player to change before its home is sent.
    /// </summary>
    internal static GameServer.GameServerHost LoadHome(System.Action<GameServer.PlayerState> before = null)
    {
        // The game data is loaded before the world is reset and initialised.
        LogicalData.LoadAllData();
        LogicalWorld.Instance.Reset();
        LogicalWorld.Instance.Init();
        // The home's state (as GameClient.Init starts it) and the GUI controllers that the answers
        // refresh (GUIManager.Init makes them); without a scene there are no units or buttons to show.
        DataManager.Instance.Init();
        GUIManager.Instance.GUIPlayerBaseController = new GUIPlayerBaseController();
        GUIManager.Instance.GUICommonController = new GUICommonController();
        GUIManager.Instance.GUIModulesController = new GUIModulesController();
        GUIManager.Instance.GUINavigationController = new GUINavigationController();
        GUIManager.Instance.GUIActivityController = new GUIActivityController();
        int loginResult;
        // Login returns the server it connected to and puts its result in loginResult. Anything
        // but RESULT_OK fails the fact before any state is changed.
        GameServer.GameServerHost server = OnlineSession.Login(out loginResult);
        Assert.Equal(OnlineClient.RESULT_OK, loginResult);
        // before runs after login but before the home is requested, so its changes are in the home
        // the server sends.
        if (before != null)
        {
            before(server.Player);
        }
        bool loaded = false;
        // The handler is kept in a variable so it can be removed afterwards. This leaves no
        // subscription on the shared DataManager.
        DataManager.CommonEventDelegate onLoaded = () => loaded = true;
        DataManager.Instance.EventLoadHomeFinished += onLoaded;
        // The current map is set to the home before the home is requested.
        LogicalWorld.Instance.CurrentMapID = WorldMapStore.MAPID_HOME;
        OnlineClient.Instance.OnlineRequest_Home_LoadHome();
        // Pump runs until loaded becomes true and fails the fact if it never does.
        Assert.True(OnlineSession.Pump(() => loaded));
        DataManager.Instance.EventLoadHomeFinished -= onLoaded;
        // The loaded home asks for the bag, the stamina, the league award and the survey; the
        // player starts once they are answered, so that no test changes the server's player while
        // it still serves them.
        OnlineSession.PumpUntilAnswered();
        return server;
    }

    static int Count(EResourceType type)
    {
        // The client's count, as DataManager holds it after the answers.
        return DataManager.Instance.resourceData.GetResourceCount((int)type);
    }

    static LogicalBuilding HomeBuilding(EUnitTypeID type)
    {
        // The first building of that type in the loaded home, or null if there is none.
        return LogicalWorld.Instance.Game.BuildingList.Find(b => b.data == (int)type);
    }

    [Fact]
    public void LoadHomeFillsTheBuildingsAndResourcesOfTheServersPlayer()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // One logical building for each building the server sent.
            Assert.Equal(server.Player.Home.buildings.Count, LogicalWorld.Instance.Game.BuildingList.Count);
            Assert.Equal(5000, Count(EResourceType.Gold));
            // The client's next building index continues from the server's NextBuildIndex.
            Assert.Equal(server.Player.NextBuildIndex, DataManager.Instance.GetNextBuildingIndex());
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void BuildingStartsWithItsBuildTimerAndItsCostIsTakenFromTheResources()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            int wood = Count(EResourceType.Wood);
            // The index the new building takes. After the build, the next index is one higher.
            int index = DataManager.Instance.GetNextBuildingIndex();
            // A woodcutter's hut: 150 wood, one minute (Data/Buildings.json).
            OnlineClient.Instance.OnlineRequest_Home_CreateBuilding((int)EUnitTypeID.WoodcuttersHut, 40, 40, false, false);
            OnlineSession.PumpUntilAnswered();

            BuildingOperationInfo info = DataManager.Instance.GetCurrentOperatingBuildingInfo();
            Assert.Equal((int)EUnitTypeID.WoodcuttersHut, info.data);
            Assert.Equal(index, info.index);
            // Times are unsigned seconds, so one minute is 60u.
            Assert.Equal(60u, info.end_Time - info.start_Time);
            Assert.Equal(wood - 150, Count(EResourceType.Wood));
            Assert.Equal(index + 1, DataManager.Instance.GetNextBuildingIndex());
            // The client's count and the server's must agree after the answer.
            Assert.Equal(wood - 150, server.Player.Resources[(int)EResourceType.Wood]);

            // A mortar (1200 wood) with the wood short, bought: the client's figure is the stand-in's.
            int diamonds = Count(EResourceType.Diamond);
            // The last argument buys the wood shortage.
            OnlineClient.Instance.OnlineRequest_Home_CreateBuilding((int)EUnitTypeID.Mortar, 44, 40, false, true);
            // Read before pumping, so this is the client's own prediction, made before any answer
            // arrives.
            int predicted = Count(EResourceType.Diamond);
            OnlineSession.PumpUntilAnswered();
            Assert.True(predicted < diamonds);
            // The server's diamonds after the answer equal the prediction exactly.
            Assert.Equal(server.Player.Resources[(int)EResourceType.Diamond], predicted);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void UpgradeStartsTheNextLevelsTimerAndTakesItsCost()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            int wood = Count(EResourceType.Wood);
            // Housing level 1 -> 2: 300 wood, ten minutes.
            LogicalBuilding housing = HomeBuilding(EUnitTypeID.Housing);
            // The current level is sent, and the building upgrades from that level to the next.
            OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(housing.data, housing.uniqueIndex, false, housing.lvl);
            OnlineSession.PumpUntilAnswered();

            BuildingOperationInfo info = DataManager.Instance.GetCurrentOperatingBuildingInfo();
            Assert.Equal(BuildingOperateType.BOT_Upgrade, info.operationType);
            Assert.Equal(housing.uniqueIndex, info.index);
            // 600 s is ten minutes. The server stores the same length on the building itself.
            Assert.Equal(600u, info.end_Time - info.start_Time);
            Assert.Equal(wood - 300, Count(EResourceType.Wood));
            Assert.Equal(600u, server.Player.Home.buildings.Find(b => b.build_index == housing.uniqueIndex).upgrade_time_len);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void CollectingAMineAddsWhatItMadeAndRestartsItsClock()
    {
        // Moving mine_collect_time back 36000 s, ten hours, before the home is sent makes the hut
        // full when it loads.
        GameServer.GameServerHost server = LoadHome(player => player.Home.buildings.Find(b => b.data == (int)EUnitTypeID.WoodcuttersHut).mine_collect_time -= 36000);
        try
        {
            int wood = Count(EResourceType.Wood);
            // The hut was last collected ten hours ago: it holds its most, 800 wood. Its production
            // info and the count are set and counted as its drawable does (Building).
            LogicalBuilding hut = HomeBuilding(EUnitTypeID.WoodcuttersHut);
            // CalcCollectResourceCountFromHome needs resourceType, resourcePerHour and
            // resourceMax, so they are filled here from the hut's data and level.
            OperationUtil.GetBuildingResourceProductionInfo(hut.data, hut.lvl, ref hut.resourceType, ref hut.resourcePerHour, ref hut.resourceMax);
            uint now = OnlineClient.Instance.GetServerTime();
            // It takes the seconds elapsed and the uncollected count. With ten hours elapsed the
            // result reaches the hut's 800.
            int made = OperationUtil.CalcCollectResourceCountFromHome(now - hut.mineCollectTime, (int)hut.unCollectNum, hut.resourcePerHour, hut.resourceMax, hut.resourceType);
            Assert.Equal(800, made);
            OnlineClient.Instance.OnlineRequest_Home_CollectMine(hut.data, hut.uniqueIndex, hut.resourceType,
                DataManager.Instance.resourceData.ClampAddResourceCount(hut.resourceType, made), now);
            OnlineSession.PumpUntilAnswered();

            Assert.Equal(wood + 800, Count(EResourceType.Wood));
            Assert.Equal(wood + 800, server.Player.Resources[(int)EResourceType.Wood]);
            // The clock restarts at or after the sent time, and nothing is left uncollected.
            Assert.True(hut.mineCollectTime >= now);
            Assert.Equal(0u, hut.unCollectNum);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void TrainingFillsTheTransporterOverTheTrainingTimeForItsGold()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            int gold = Count(EResourceType.Gold);
            // A level 1 boat holds 10 riflemen: 40 gold and 20 seconds each.
            LogicalTransporter boat = (LogicalTransporter)HomeBuilding(EUnitTypeID.Boat);
            // Capacity depends on the boat's level and the soldier type: 10 riflemen at level 1.
            int num = OperationUtil.GetSoldierCapacityForTransporter(boat.lvl, EUnitTypeID.Rifleman);
            Assert.Equal(10, num);
            OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(boat.TransporterIndex, EUnitTypeID.Rifleman, num, true, false);
            OnlineSession.PumpUntilAnswered();

            LogicalTroopData troop = DataManager.Instance.GetTransporterInfoByIndex(boat.TransporterIndex).TroopData;
            Assert.Equal(EUnitTypeID.Rifleman, troop.SoldierType);
            Assert.True(troop.IsTraining);
            Assert.Equal(10, troop.MaxSoldierNum);
            // 10 riflemen × 20 s = 200 s of training.
            Assert.Equal(200u, troop.TrainEndTime - troop.TrainStartTime);
            // 10 riflemen × 40 gold = 400 gold.
            Assert.Equal(gold - 400, Count(EResourceType.Gold));
            Assert.Equal(gold - 400, server.Player.Resources[(int)EResourceType.Gold]);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void ResearchStartsTheNextLevelsTimerForItsGold()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            int gold = Count(EResourceType.Gold);
            // Rifleman level 1 -> 2: 3000 gold, four hours (Data/Soldiers.json).
            ResearchUpgradeInfo rifleman = DataManager.Instance.GetResearchUpgradeInfoByID(EUnitTypeID.Rifleman);
            int level = rifleman.researchInfo.CurrentLevel;
            OnlineClient.Instance.OnlineRequest_Home_Research((int)rifleman.id, level, false);
            OnlineSession.PumpUntilAnswered();

            // The research info is fetched again so the asserts read the state after the answer.
            rifleman = DataManager.Instance.GetResearchUpgradeInfoByID(EUnitTypeID.Rifleman);
            Assert.True(rifleman.researchInfo.IsUpgrading);
            // The level stays the same while upgrading. It rises only when the research finishes.
            Assert.Equal(level, rifleman.researchInfo.CurrentLevel);
            // 4 × 3600 = 14400 s.
            Assert.Equal(4 * 3600u, rifleman.researchInfo.UpgradeEndTime - rifleman.researchInfo.UpgradeStartTime);
            Assert.Equal(gold - 3000, Count(EResourceType.Gold));
            Assert.Equal(gold - 3000, server.Player.Resources[(int)EResourceType.Gold]);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void ReadingTheWelcomeMailHandsOutItsGoldOnce()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            OnlineClient.Instance.OnlineRequest_Home_GetMailList();
            OnlineSession.PumpUntilAnswered();
            // Newest first: the stand-in dates both mails at its start, in one second or in two.
            SystemMailInfo mail = DataManager.Instance.GetSystemMailList().Find(m => m.Title == "Welcome");
            Assert.NotNull(mail);

            // As the mail panel's accept button does.
            int gold = Count(EResourceType.Gold);
            OnlineClient.Instance.OnlineRequest_Home_ReadMail(new List<int> { mail.MailID }, (int)msg.MailType.CS_MAIL_TYPE_SYSTEM);
            // The client removes the mail itself, as the panel does. The gold arrives with the
            // server's answer.
            DataManager.Instance.ReadAndDeleteSystemMail(mail.MailID);
            OnlineSession.PumpUntilAnswered();
            // The Welcome mail pays 100 gold on both sides.
            Assert.Equal(gold + 100, Count(EResourceType.Gold));
            Assert.Equal(gold + 100, server.Player.Resources[(int)EResourceType.Gold]);

            // Read mail is gone from the server too, so its gold can't be had again.
            OnlineClient.Instance.OnlineRequest_Home_GetMailList();
            OnlineSession.PumpUntilAnswered();
            // Only the league award mail is left, so the Welcome mail was deleted on the server.
            Assert.Equal("League award", Assert.Single(DataManager.Instance.GetSystemMailList()).Title);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void BuyingInTheMallPaysItsDiamondsAndSellsOutTheCommodity()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            OnlineClient.Instance.OnlineRequest_Home_GetMall();
            OnlineSession.PumpUntilAnswered();
            // Commodity 0: 100 gold for 10 diamonds.
            msg.Commodity gold = DataManager.Instance.mallData.GetCommodity(0);
            Assert.Equal((int)EResourceType.Gold, gold.id);
            int goldCount = Count(EResourceType.Gold);
            int diamonds = Count(EResourceType.Diamond);

            // The commodity is bought by its index in the mall.
            OnlineClient.Instance.OnlineRequest_Home_BuyCommodity(gold.index);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(goldCount + 100, Count(EResourceType.Gold));
            Assert.Equal(diamonds - 10, Count(EResourceType.Diamond));
            // The client's mall data marks the commodity sold out once the answer arrives.
            Assert.True(DataManager.Instance.mallData.GetCommodity(0).has_sold_out);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void AddedFriendIsListed()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // Delta takes a request at once.
            byte[] friend = System.Text.Encoding.ASCII.GetBytes("player-4");
            // The list is static and outlives a fact, so it is emptied before the request refills
            // it.
            GUIWindow_MyFriends.FriendsOpenIdList.Clear();
            OnlineClient.Instance.OnlineRequest_Friend_AddRequest(friend, 0);
            // Both requests go out before a single pump. The list in the answer must already
            // include Delta.
            OnlineClient.Instance.OnlineRequest_Friend_GetFriendsOpenId();
            OnlineSession.PumpUntilAnswered();
            // xUnit compares the byte arrays item by item, so the match is by content, not by
            // reference.
            Assert.Contains(friend, GUIWindow_MyFriends.FriendsOpenIdList);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void WorldMapHoldsTheIslandsOfTheRegionData()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // As the world map scene asks for it (WorldInfo).
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
            OnlineSession.PumpUntilAnswered();
            // Island 2001 is the one the friend-help facts attack.
            WorldMapObject island = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(2001);
            Assert.NotNull(island);
            Assert.Equal(WorldMapObject.TYPE_NPC_BASE, island.dataID);
            // It must be an NPC base on the PVE side of the map.
            Assert.Equal(WorldMapObject.WorldType.PVE, island.worldType);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    // The rules the jobs rest on.

    [Fact]
    public void UpgradeTheResourcesDoNotCoverIsRefusedUnlessTheShortageIsBoughtWithDiamonds()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // Map room level 1 -> 2 costs 2000 wood and 500 stone; the player has 1000 wood.
            LogicalBuilding mapRoom = HomeBuilding(EUnitTypeID.MapRoom);
            // The upgrade is sent without buying while the player holds only 1000 of the 2000
            // wood.
            OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(mapRoom.data, mapRoom.uniqueIndex, false, mapRoom.lvl);
            OnlineSession.PumpUntilAnswered();
            // Refused: the client reloads its resources and has its wood back.
            Assert.Equal(1000, Count(EResourceType.Wood));
            Assert.Equal(1000, server.Player.Resources[(int)EResourceType.Wood]);
            // An upgrade_end_time of zero on the server means no upgrade was started.
            Assert.Equal(0u, server.Player.Home.buildings.Find(b => b.build_index == mapRoom.uniqueIndex).upgrade_end_time);

            // Bought: all the wood goes, and the 1000 missing are paid in diamonds.
            int diamonds = Count(EResourceType.Diamond);
            // The client's own price for the wood shortage, built from the 2000 needed and the
            // 1000 held.
            int price = OperationUtil.GetDiamondNumForShortageOfResource(new List<ShortageOfResource> { new ShortageOfResource(EResourceType.Wood, 2000, 1000) });
            Assert.True(price > 0);
            // The extra true buys the shortage.
            OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(mapRoom.data, mapRoom.uniqueIndex, false, mapRoom.lvl, true);
            OnlineSession.PumpUntilAnswered();
            // Every piece of wood is spent and the rest is paid in diamonds, which the server
            // matches.
            Assert.Equal(0, Count(EResourceType.Wood));
            Assert.Equal(diamonds - price, Count(EResourceType.Diamond));
            Assert.Equal(diamonds - price, server.Player.Resources[(int)EResourceType.Diamond]);
            Assert.Equal(BuildingOperateType.BOT_Upgrade, DataManager.Instance.GetCurrentOperatingBuildingInfo().operationType);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void StoppingABuildGivesHalfItsCostBackAndFinishingItNowPaysTheTimeLeftInDiamonds()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            int wood = Count(EResourceType.Wood);
            int index = DataManager.Instance.GetNextBuildingIndex();
            // This overload sends no purchase of shortages.
            OnlineClient.Instance.OnlineRequest_Home_CreateBuilding((int)EUnitTypeID.WoodcuttersHut, 40, 40, false);
            OnlineSession.PumpUntilAnswered();
            // The empty delta list sends no resource changes with the stop.
            OnlineClient.Instance.OnlineRequest_Home_EndCreateBuilding((int)EUnitTypeID.WoodcuttersHut, index, EndOperateBuildingType.ECBT_Stop, new List<msg.CSTxResDelta>());
            OnlineSession.PumpUntilAnswered();
            // The hut's 150 wood, half of it given back as the cancel window tells.
            Assert.Equal(wood - 75, Count(EResourceType.Wood));
            Assert.Equal(wood - 75, server.Player.Resources[(int)EResourceType.Wood]);
            // Stopping a new build removes it from the server's home entirely.
            Assert.Null(server.Player.Home.buildings.Find(b => b.build_index == index));

            int diamonds = Count(EResourceType.Diamond);
            OnlineClient.Instance.OnlineRequest_Home_CreateBuilding((int)EUnitTypeID.WoodcuttersHut, 40, 40, false);
            OnlineSession.PumpUntilAnswered();
            // The second hut took index + 1, because every create takes the next index.
            OnlineClient.Instance.OnlineRequest_Home_EndCreateBuilding((int)EUnitTypeID.WoodcuttersHut, index + 1, EndOperateBuildingType.ECBT_InstantFinish, new List<msg.CSTxResDelta>());
            OnlineSession.PumpUntilAnswered();
            // A minute left is worth a diamond.
            Assert.Equal(diamonds - OperationUtil.GetDiamondNumForTime(60, 60), Count(EResourceType.Diamond));
            Assert.Equal(Count(EResourceType.Diamond), server.Player.Resources[(int)EResourceType.Diamond]);
            // The finished hut stands at level 1 on the server.
            Assert.Equal(1, server.Player.Home.buildings.Find(b => b.build_index == index + 1).lvl);
            // A data of 0 means no building is being operated any more.
            Assert.Equal(0, DataManager.Instance.GetCurrentOperatingBuildingInfo().data);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void CollectingStopsAtWhatTheStorageHolds()
    {
        // 100 below the wood the home's buildings store; the hut full (last collected ten hours ago).
        int storage = 0;
        GameServer.GameServerHost server = LoadHome(player =>
        {
            foreach (msg.Building building in player.Home.buildings)
            {
                int stored = 0;
                OperationUtil.GetBuildingMaxResouceStorage(building.data, building.lvl, (int)EResourceType.Wood, ref stored);
                storage += stored;
            }
            // Wood is set 100 short of full.
            player.Resources[(int)EResourceType.Wood] = storage - 100;
            player.Home.buildings.Find(b => b.data == (int)EUnitTypeID.WoodcuttersHut).mine_collect_time -= 36000;
        });
        try
        {
            LogicalBuilding hut = HomeBuilding(EUnitTypeID.WoodcuttersHut);
            // ClampAddResourceCount trims the hut's 800 to the 100 of room left.
            int room = DataManager.Instance.resourceData.ClampAddResourceCount((int)EResourceType.Wood, 800);
            Assert.Equal(100, room);
            OnlineClient.Instance.OnlineRequest_Home_CollectMine(hut.data, hut.uniqueIndex, (int)EResourceType.Wood, room, OnlineClient.Instance.GetServerTime());
            OnlineSession.PumpUntilAnswered();
            // Wood ends exactly full on both sides. The other 700 is not added.
            Assert.Equal(storage, Count(EResourceType.Wood));
            Assert.Equal(storage, server.Player.Resources[(int)EResourceType.Wood]);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void ASoldOutCommodityOrOneTheBagCurrencyCannotPayIsNotSold()
    {
        // 100 bag currency: commodity 4 costs 50 of it, commodity 5 costs 60.
        GameServer.GameServerHost server = LoadHome();
        try
        {
            OnlineClient.Instance.OnlineRequest_Home_GetMall();
            OnlineSession.PumpUntilAnswered();
            // Commodity 4 takes 50 of the 100 bag currency.
            OnlineClient.Instance.OnlineRequest_Home_BuyCommodity(4);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(50, server.Player.Resources[(int)EResourceType.Currency]);
            Assert.Equal(50, DataManager.Instance.PlayerBagData.Currency);
            long gold = server.Player.Resources[(int)EResourceType.Gold];

            // A second buy of 4 is refused as sold out, and 5 costs 60 with only 50 left. Both go
            // out before a single pump.
            OnlineClient.Instance.OnlineRequest_Home_BuyCommodity(4);
            OnlineClient.Instance.OnlineRequest_Home_BuyCommodity(5);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(50, server.Player.Resources[(int)EResourceType.Currency]);
            // Unchanged gold on the server shows that neither buy was made.
            Assert.Equal(gold, server.Player.Resources[(int)EResourceType.Gold]);
            // The refused commodity is not marked sold out on the client.
            Assert.False(DataManager.Instance.mallData.GetCommodity(5).has_sold_out);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void TrainingFinishedNowFillsTheTransporterForTheTimeLeftInDiamonds()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            LogicalTransporter boat = (LogicalTransporter)HomeBuilding(EUnitTypeID.Boat);
            // Ten riflemen are started, and then finished at once below.
            OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(boat.TransporterIndex, EUnitTypeID.Rifleman, 10, true, false);
            OnlineSession.PumpUntilAnswered();
            int diamonds = Count(EResourceType.Diamond);

            // As the transporter's finish-now button does.
            OnlineClient.Instance.OnlineRequest_Home_EndProduceTroop(boat.TransporterIndex, false);
            OnlineSession.PumpUntilAnswered();
            LogicalTroopData troop = DataManager.Instance.GetTransporterInfoByIndex(boat.TransporterIndex).TroopData;
            Assert.False(troop.IsTraining);
            Assert.Equal(10, troop.SoldierNum);
            // With no time passed, the whole 200 s is priced in diamonds.
            Assert.Equal(diamonds - OperationUtil.GetDiamondNumForTime(200, 200), Count(EResourceType.Diamond));
            Assert.Equal(Count(EResourceType.Diamond), server.Player.Resources[(int)EResourceType.Diamond]);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void OnANewDayTheDaysCountsStartOverAndItsStaminaIsGivenAgain()
    {
        GameServer.GameServerHost server = LoadHome();
        try
        {
            // Yesterday each count was used once and the day's stamina taken.
            GameServer.PlayerState player = server.Player;
            // An activity that gives stamina. Its times are moved a day back below.
            msg.ActivityInfo stamina = player.Activities.Find(a => a.StaminaNum > 0);
            // The world is loaded before the server's day counts are changed.
            OnlineClient.Instance.OnlineRequest_World_LoadWorld();
            OnlineSession.PumpUntilAnswered();
            // Moving CountsDay back one makes the server's next request fall on a new day.
            player.CountsDay--;
            player.FriendHelpsToday["player-2"] = 1;
            player.FriendBattleTimes--;
            // Island 9's elite attacks are used up.
            player.Islands.Find(i => i.id == 9).elite_attrib.remain_attack_times = 0;
            player.StaminaBuyTimes = player.MallRefreshTimes = player.BuyCurrencyTimes = stamina.AwardNum = 1;
            player.TroopSpeedUpUsed = player.ResearchSpeedUpUsed = player.LotteryCount = 1;
            player.BuildingSpeedup.used_speedup_seconds_today = 1;
            foreach (msg.WorldOccupiedTimer timer in player.OccupiedTimers.Values)
            {
                timer.buy_refresh_count_today = 1;
            }
            // The activity's window moves back 86400 s, one day, together with the day counter.
            stamina.StartTime -= 86400;
            stamina.EndTime -= 86400;
            int before = player.Stamina;

            // Claiming the stamina is the request that comes on the new day.
            OnlineClient.Instance.OnlineRequest_Activity_GetRewardStamina(stamina.ActivityId, stamina.Level);
            OnlineSession.PumpUntilAnswered();
            // Stamina must rise by at least the activity's StaminaNum, so >= is checked rather
            // than equality.
            Assert.True(player.Stamina >= before + stamina.StaminaNum);
            Assert.Empty(player.FriendHelpsToday);
            Assert.Equal(GameServer.PlayerState.FriendBattleTimesPerDay, player.FriendBattleTimes);
            Assert.Equal(GameServer.PlayerState.EliteAttacksPerDay, player.Islands.Find(i => i.id == 9).elite_attrib.remain_attack_times);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { player.StaminaBuyTimes, player.MallRefreshTimes, player.BuyCurrencyTimes });
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { player.TroopSpeedUpUsed, player.ResearchSpeedUpUsed, player.LotteryCount, (int)player.BuildingSpeedup.used_speedup_seconds_today });
            // Both occupied timers are kept. Only their day counts go back to zero.
            Assert.Equal(2, player.OccupiedTimers.Count);
            Assert.All(player.OccupiedTimers.Values, timer => Assert.Equal(0, timer.buy_refresh_count_today));
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }
}
