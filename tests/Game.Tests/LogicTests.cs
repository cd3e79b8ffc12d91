using System.Collections.Generic;
using Xunit;

/// <summary>
/// The battle simulation: a small battle loaded and ticked through LogicalWorld and LogicalGame,
/// its replay with the same seed, and the rules it rests on.
/// </summary>
public class LogicTests
{
    // The attacked base: one housing and one machine gun nest of the defender (team 0), on the
    // player-base island (LevelConfig/mountain and LevelConfig/terrain of the data files).
    const string BaseJson = "{\"buildings\":[" +
        "{\"data\":1000001,\"x\":30,\"y\":30,\"lvl\":1,\"build_index\":1}," +
        "{\"data\":1000022,\"x\":40,\"y\":30,\"lvl\":1,\"build_index\":2}]," +
        "\"obstacles\":[],\"traps\":[],\"decos\":[],\"resource_ships\":[]}";

    /// <summary>
    /// Loads the base as the game does for an attack: seeded sync manager, map and terrain from
    /// the loader, each created unit initialized by its drawable with its team, then the match.
    /// </summary>
    static LogicalGame LoadBattle(int seed)
    {
        LogicalData.LoadAllData();
        LogicalWorld world = LogicalWorld.Instance;
        world.Reset();
        LogicalSoldier.Reset();
        LogicalDefenseBuilding.Reset();
        world.Init();
        world.CurrentMapID = WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE;
        world.PendingPreferredGameMode = EGameMode.Attack;
        LogicalMapLoader.Instance.EventLogicalUnitsCreated -= InitializeAsDrawable;
        LogicalMapLoader.Instance.EventLogicalUnitsCreated += InitializeAsDrawable;

        world.Game.SyncManager.InitializeSyncManager();
        world.Game.SyncManager.InitializeRandomNumberGenerator(seed);
        Assert.True(LogicalMapLoader.Instance.LoadMapFromJson(BaseJson, world.GetTerrainFile(world.CurrentMapID)));
        world.Game.StartMatch(EGameMode.Attack, LogicalMapLoader.Instance.GameInfo);
        world.Game.BeginBattle();
        return world.Game;
    }

    static void InitializeAsDrawable(LogicalMapLoader sender, LogicalUnit unit, byte teamNum, byte type, bool isUpgrade)
    {
        unit.Initialize(teamNum);
    }

    /// <summary>
    /// Puts an attacking soldier (team 1) on the beach spot given and lets it look for a target,
    /// as the deployment manager does for a soldier that lands without a boat path.
    /// </summary>
    static T Deploy<T>(LogicalGame game, EUnitTypeID type, HundredfoldIntPosition pos, byte team = 1) where T : LogicalSoldier
    {
        SoldierGroup group = game.CreateSoldierGroup(type, 1, 1, game.LogicalSoldierGroups.Count);
        game.CreateGroupSoldiers(1, group.LogicalSoldierGroup, game.LogicalSoldierGroups.Count - 1, type, 1);
        T soldier = (T)group.LogicalSoldierGroup[0];
        soldier.Initialize(team);
        game.SoldierList.Add(soldier);
        soldier.FarMove(pos);
        soldier.SwitchActionStatus(ESoldierActionStatus.LookingForTarget, ESoldierActionStatus.None, ESoldierActionStatus.None);
        soldier.SetActorStatus(EActorStatus.Active);
        return soldier;
    }

    static LogicalBuilding Building(LogicalGame game, EUnitTypeID type)
    {
        return game.BuildingList.Find(b => b.data == (int)type);
    }

    static string Snapshot()
    {
        var text = new System.Text.StringBuilder();
        foreach (LogicalActor actor in LogicalWorld.Instance.GetActorList())
        {
            text.Append(actor.ToString()).Append('\n');
        }
        return text.ToString();
    }

    [Fact]
    public void DeployedRiflemanTargetsTheHousingAndDamagesIt()
    {
        LogicalGame game = LoadBattle(1234);
        LogicalBuilding housing = Building(game, EUnitTypeID.Housing);
        Assert.Equal(400, housing.maxHitpoints);
        // 450 from the housing: within its range of 400 plus the housing's half width (100),
        // and out of the machine gun's 900.
        LogicalRifleman rifleman = Deploy<LogicalRifleman>(game, EUnitTypeID.Rifleman, new HundredfoldIntPosition(3100, 2650));

        for (int frame = 0; frame < 900 && housing.hitpoints == housing.maxHitpoints; ++frame)
        {
            LogicalWorld.Instance.Update();
        }

        Assert.Same(housing, rifleman.TargetUnit);
        // A rifle shot of 20 less the housing's armour of 2 percent.
        Assert.Equal(400 - 19, housing.hitpoints);
    }

    /// <summary>
    /// What a replay rests on: the same seed and the same deployments on the same frames give the
    /// same battle, actor by actor.
    /// </summary>
    [Fact]
    public void SameSeedAndSameEventsReplayToTheSameState()
    {
        string[] ends = new string[2];
        for (int run = 0; run < 2; ++run)
        {
            LogicalGame game = LoadBattle(77);
            LogicalBuilding housing = Building(game, EUnitTypeID.Housing);
            Deploy<LogicalRifleman>(game, EUnitTypeID.Rifleman, new HundredfoldIntPosition(3100, 2650));
            // In range of the housing and of the machine gun, which shoots back.
            LogicalHeavy heavy = Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, new HundredfoldIntPosition(3450, 3100));
            for (int frame = 0; frame < 600; ++frame)
            {
                LogicalWorld.Instance.Update();
            }
            Assert.True(heavy.IsDamaged() && housing.IsDamaged());
            ends[run] = Snapshot();
        }
        Assert.Equal(ends[0], ends[1]);
    }

    [Fact]
    public void DefenceTargetsTheNearestEnemyInRangeOnly()
    {
        LogicalGame game = LoadBattle(5);
        LogicalBuilding machineGun = Building(game, EUnitTypeID.MachineGunNest);
        HundredfoldIntPosition center = machineGun.GetHundredfoldCenterPosition();
        // Range 900: an own soldier right beside it, an enemy at 600 and one at 300 beyond range.
        Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, center + new HundredfoldIntPosition(0, 250), 0).EnableLookingForEnemy = false;
        LogicalHeavy near = Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, center + new HundredfoldIntPosition(0, -600));
        LogicalHeavy far = Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, center + new HundredfoldIntPosition(1200, 0));
        near.EnableLookingForEnemy = far.EnableLookingForEnemy = false;

        for (int frame = 0; frame < 12; ++frame)
        {
            LogicalWorld.Instance.Update();
        }

        Assert.Same(near, machineGun.TargetUnit);
        Assert.Equal(far.maxHitpoints, far.hitpoints);
    }

    [Fact]
    public void DamagePassesArmourAndABuildingAtZeroDiesAndFreesItsGround()
    {
        LogicalGame game = LoadBattle(9);
        LogicalBuilding housing = Building(game, EUnitTypeID.Housing);
        LogicalCore.DoubledGridPosition cell = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(housing.Location);
        Assert.True(LogicalNaviGrid.Instance.IsBlockedAt(cell));

        // Defense value 2: 100 damage takes 98.
        housing.TakeDamage(new DamageInfo { damage = 100 });
        Assert.Equal(302, housing.hitpoints);
        Assert.True(housing.IsDamaged());

        housing.TakeDamage(new DamageInfo { damage = 1000 });
        Assert.True(housing.IsDead());
        Assert.False(housing.IsValidTarget());
        Assert.False(LogicalNaviGrid.Instance.IsBlockedAt(cell));
        LogicalWorld.Instance.Update();
        Assert.DoesNotContain(housing, game.BuildingList);
    }

    [Fact]
    public void PathGoesAroundABlockingBuilding()
    {
        LogicalGame game = LoadBattle(3);
        LogicalBuilding housing = Building(game, EUnitTypeID.Housing);
        HundredfoldIntPosition start = housing.Location + new HundredfoldIntPosition(-300, 0);
        HundredfoldIntPosition goal = housing.Location + new HundredfoldIntPosition(300, 0);
        List<HundredfoldIntPosition> route = null;

        Assert.True(game.FindPathImmediately(start, goal, ref route));

        Assert.Equal(start, route[0]);
        Assert.Equal(goal, route[route.Count - 1]);
        Assert.True(route.Count > 2);
        for (int i = 1; i < route.Count; ++i)
        {
            for (int step = 0; step <= 10; ++step)
            {
                HundredfoldIntPosition p = LogicalCore.Lerp(route[i - 1], route[i], step, 10);
                Assert.False(housing.InMyBlockingArea(LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(p)));
            }
        }
    }
}
