using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Troops and research: training on the home's boats from their popup, charged and timed at the
/// player's research level, and the day's free speed-up time as the client and the server stand-in
/// both spend it.
/// </summary>
[Collection("Network")]
public class TroopTests : IDisposable
{
    public TroopTests()
    {
        Program.RealTime = false;
    }

    public void Dispose()
    {
        StartTests.Unload();
    }

    // Touches a unit of the home where the player sees it, as the host's touch does.
    static void Touch(Unit unit)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(unit.transform.position);
        Program.Run("touch " + point.x + " " + point.y, Console.Out);
    }

    static void TouchMenuItem(Unit unit, EPopupMenuItemType type)
    {
        Program.Frames(10);
        PopupMenuItem item = Array.Find(unit.GetComponentsInChildren<PopupMenuItem>(), i => i.MenuItemType == type);
        Assert.NotNull(item);
        Vector3 point = Camera.main.WorldToScreenPoint(item.transform.position);
        Program.Run("touch " + point.x + " " + point.y, Console.Out);
    }

    [Fact]
    public void ABoatsPopupTrainsASecondKindOfSoldierAndTheFreeSpeedUpTimeFinishesIt()
    {
        // The server stand-in's player knows the soldiers of the game's data.
        LogicalData.LoadAllData();
        GameServer.GameServerHost server = StartTests.StartSplash();
        try
        {
            StartTests.SignInHome();
            Transporter boat = (Transporter)UnitManager.buildingList.Find(u => u is Transporter && ((Transporter)u).TransporterIndex == 0);
            Unit hq = UnitManager.buildingList.Find(u => u.logicalUnit.data == (int)EUnitTypeID.HQ);
            // The player waits for the camera to come to rest after arriving.
            Vector3 seen = Vector3.zero;
            Assert.True(StartTests.FramesUntil(() => { Vector3 at = Camera.main.WorldToScreenPoint(boat.transform.position); bool still = (at - seen).sqrMagnitude < 1f; seen = at; return still; }, 300));

            // The HQ at level 2 unlocks the Zooka: 5 fill a level 1 boat, 150 gold and 40 s each.
            Touch(boat);
            Assert.Same(boat, UnitManager.Instance.SelectedUnit);
            TouchMenuItem(boat, EPopupMenuItemType.EPMIT_Troop);
            Assert.NotNull(Program.Find("UI Root CommonGUI/Center/UIWinTroopSupplyment"));
            Program.Run("tap UI Root CommonGUI/Center/UIWinTroopSupplyment/ItemGridPanel/ItemGrid/TroopItem(Clone)[1]", Console.Out);
            msg.Troop onServer = null;
            Assert.True(StartTests.FramesUntil(() => (onServer = server.Player.Troops.Find(t => t.boat_index == 0)) != null, 300));
            Assert.True(StartTests.FramesUntil(() => boat.IsTraining, 300));
            Assert.Equal((int)EUnitTypeID.Zooka, onServer.data);
            Assert.Equal(5, onServer.prod_num);
            Assert.Equal(200u, onServer.prod_time_len);
            Assert.Equal(5000 - 750, server.Player.Resources[(int)EResourceType.Gold]);
            Assert.True(StartTests.FramesUntil(() => DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Gold) == 5000 - 750, 60));

            // While free speed-up time is left the popup offers it in place of the diamonds.
            long diamonds = server.Player.Resources[(int)EResourceType.Diamond];
            Touch(hq);
            Program.Frames(5);
            Touch(boat);
            TouchMenuItem(boat, EPopupMenuItemType.EPMIT_FreeSpeedUpTime);
            Assert.True(StartTests.FramesUntil(() => onServer.num == 5 && !boat.IsTraining, 300));
            Assert.Equal(5, boat.TroopData.SoldierNum);
            // The server's answer sets the time left to what it counted as used.
            Assert.True(StartTests.FramesUntil(() => DataManager.Instance.playerProfile.TroopFreeSpeedUpTimeLeft == 300 - server.Player.TroopSpeedUpUsed, 60));
            Assert.Equal(diamonds, server.Player.Resources[(int)EResourceType.Diamond]);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TrainingIsChargedAndTimedAtTheSoldiersResearchLevel()
    {
        // Rifleman researched to level 2: 60 gold a soldier (40 at level 1), 20 s each.
        GameServer.GameServerHost server = JobTests.LoadHome(player => player.Researchs.Find(r => r.data == (int)EUnitTypeID.Rifleman).lvl = 2);
        try
        {
            OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(0, EUnitTypeID.Rifleman, 10, true, false);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(5000 - 600, server.Player.Resources[(int)EResourceType.Gold]);
            Assert.Equal(5000 - 600, DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Gold));
            Assert.Equal(200u, server.Player.Troops.Find(t => t.boat_index == 0).prod_time_len);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void TheGunboatsArtilleryIsResearchedAtItsSkillPrice()
    {
        // Artillery (Skills.json) level 1 to 2: 4,000 gold and 6 hours, as the client counts them.
        GameServer.GameServerHost server = JobTests.LoadHome();
        try
        {
            OnlineClient.Instance.OnlineRequest_Home_Research(3000000, 1, false);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(5000 - 4000, server.Player.Resources[(int)EResourceType.Gold]);
            Assert.Equal(5000 - 4000, DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Gold));
            Assert.Equal(6 * 3600u, server.Player.Researchs.Find(r => r.data == 3000000).upgrade_time_len);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void FreeSpeedUpTimeFinishesWhatItCoversShortensTheRestAndIsKeptForTheNextSignIn()
    {
        GameServer.GameServerHost server = JobTests.LoadHome();
        try
        {
            // Two boats of 200 s each against the day's 300 s: the first is finished, the second
            // comes 100 s or so nearer its end, and no time is left.
            OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(0, EUnitTypeID.Rifleman, 10, true, false);
            OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(1, EUnitTypeID.Zooka, 5, true, false);
            OnlineSession.PumpUntilAnswered();
            OnlineClient.Instance.OnlineRequest_Home_SpeedUpProduceTroop(0);
            OnlineClient.Instance.OnlineRequest_Home_SpeedUpProduceTroop(1);
            OnlineSession.PumpUntilAnswered();
            msg.Troop first = server.Player.Troops.Find(t => t.boat_index == 0);
            msg.Troop second = server.Player.Troops.Find(t => t.boat_index == 1);
            Assert.Equal(10, first.num);
            Assert.Equal(0u, first.prod_end_time);
            Assert.Equal(0, second.num);
            Assert.InRange(second.prod_end_time - GameServer.PlayerState.Now(), 95u, 101u);
            Assert.Equal(second.prod_end_time, DataManager.Instance.GetTransporterInfoByIndex(1).TroopData.TrainEndTime);
            Assert.Equal(300, server.Player.TroopSpeedUpUsed);
            Assert.Equal(0, DataManager.Instance.playerProfile.TroopFreeSpeedUpTimeLeft);

            // A research of four hours: the 300 s of research speed-up leave the level as it is.
            OnlineClient.Instance.OnlineRequest_Home_Research((int)EUnitTypeID.Rifleman, 1, false);
            OnlineSession.PumpUntilAnswered();
            msg.Research rifleman = server.Player.Researchs.Find(r => r.data == (int)EUnitTypeID.Rifleman);
            uint end = rifleman.upgrade_end_time;
            OnlineClient.Instance.OnlineRequest_Home_SpeedUpResearch((int)EUnitTypeID.Rifleman, 0);
            OnlineSession.PumpUntilAnswered();
            Assert.Equal(end - 300, rifleman.upgrade_end_time);
            Assert.Equal(1, rifleman.lvl);
            Assert.Equal(rifleman.upgrade_end_time, DataManager.Instance.GetResearchUpgradeInfoByID(EUnitTypeID.Rifleman).researchInfo.UpgradeEndTime);

            // Home loaded anew: the used time stays used.
            bool loaded = false;
            DataManager.CommonEventDelegate onLoaded = () => loaded = true;
            DataManager.Instance.EventLoadHomeFinished += onLoaded;
            OnlineClient.Instance.OnlineRequest_Home_LoadHome();
            Assert.True(OnlineSession.Pump(() => loaded));
            DataManager.Instance.EventLoadHomeFinished -= onLoaded;
            Assert.Equal(0, DataManager.Instance.playerProfile.TroopFreeSpeedUpTimeLeft);
            Assert.Equal(0, DataManager.Instance.playerProfile.ResearchFreeSpeedUpTimeLeft);
            Assert.Equal(300, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }
}
