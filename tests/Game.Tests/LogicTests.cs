using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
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

    // The boats of an attack need a beach: this island's terrain has its landing area along the
    // left edge, and its landing line at x 3 (S 300).
    const string BeachTerrainType = "small_a";
    static readonly List<msg.Research> Researches = new List<msg.Research> {
        new msg.Research { data = (int)EUnitTypeID.Rifleman, lvl = 1 },
        new msg.Research { data = (int)EUnitTypeID.Heavy, lvl = 1 } };

    static LogicalGame LoadBattle(int seed)
    {
        LogicalGame game = StartAttack(seed, new List<msg.Troop>(), null);
        game.BeginBattle();
        return game;
    }

    /// <summary>
    /// Loads the base as the game does for an attack: the attack reply's seed and troops in the
    /// battle info, map and terrain from the loader, each created unit initialized by its drawable
    /// with its team, then the match, before the battle until the first deployment.
    /// </summary>
    static LogicalGame StartAttack(int seed, List<msg.Troop> troops, string terrainType)
    {
        LogicalData.LoadAllData();
        LogicalWorld world = LogicalWorld.Instance;
        world.Reset();
        LogicalSoldier.Reset();
        LogicalDefenseBuilding.Reset();
        world.Init();
        world.CurrentMapID = WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE;
        world.PendingPreferredGameMode = EGameMode.Attack;
        LogicalBattleInfo battle = BattleData.GetCurrentBattleInfo();
        battle.SetRandSeed(seed);
        battle.AttackUnits = BattleData.ParseAttackUnitInfos(new List<msg.Hero>(), Researches, troops);
        // Every frame's verification data is kept (2: saved locally at the match end, not uploaded).
        battle.SetOutputFrameDetailsFlag(2);
        InitializeAsDrawables();

        world.Game.SyncManager.InitializeSyncManager();
        string terrain = terrainType == null ? world.GetTerrainFile(world.CurrentMapID) : "LevelConfig/terrain/terrain_" + terrainType;
        Assert.True(LogicalMapLoader.Instance.LoadMapFromJson(BaseJson, terrain));
        world.Game.StartMatch(EGameMode.Attack, LogicalMapLoader.Instance.GameInfo);
        return world.Game;
    }

    static void InitializeAsDrawables()
    {
        LogicalMapLoader loader = LogicalMapLoader.Instance;
        loader.EventLogicalUnitsCreated -= InitializeAsDrawable;
        loader.EventLogicalUnitsCreated += InitializeAsDrawable;
        loader.EventLogicalSoldierCreated -= InitializeAsDrawable;
        loader.EventLogicalSoldierCreated += InitializeAsDrawable;
        loader.EventLogicalTransporterCreated -= InitializeAsDrawable;
        loader.EventLogicalTransporterCreated += InitializeAsDrawable;
        loader.EventLogicalGunBoatCreated -= InitializeAsDrawable;
        loader.EventLogicalGunBoatCreated += InitializeAsDrawable;
        loader.EventLogicalArtilleryLauncherCreated -= InitializeAsDrawable;
        loader.EventLogicalArtilleryLauncherCreated += InitializeAsDrawable;
    }

    static void InitializeAsDrawable(LogicalMapLoader sender, LogicalUnit unit, byte teamNum, byte type, bool isUpgrade)
    {
        unit.Initialize(teamNum);
    }

    static bool InitializeAsDrawable(LogicalMapLoader sender, LogicalSoldier soldier, byte teamNum)
    {
        soldier.Initialize(teamNum);
        return true;
    }

    static bool InitializeAsDrawable(LogicalMapLoader sender, LogicalTransporter transporter, byte teamNum)
    {
        transporter.Initialize(teamNum);
        return true;
    }

    static bool InitializeAsDrawable(LogicalMapLoader sender, LogicalGunBoat gunboat)
    {
        gunboat.Initialize(0);
        return true;
    }

    static bool InitializeAsDrawable(LogicalMapLoader sender, LogicalArtilleryLauncher launcher)
    {
        launcher.Initialize(1);
        return true;
    }

    /// <summary>
    /// The replay that the server keeps of a battle: the seed, the commands at their frames, the
    /// length, the defender's base and terrain, the attacker's troops.
    /// </summary>
    static byte[] ReplayData(int seed, List<msg.LogicalCommand> commands, int frameCount, List<msg.Troop> troops)
    {
        msg.BattleReplay replay = new msg.BattleReplay { random_seed = seed, replay_frame_count = frameCount,
            defender_terrain_type = BeachTerrainType, defender_map_info = new msg.HomeMapInfo() };
        replay.defender_map_info.buildings.Add(new msg.Building { data = 1000001, x = 30, y = 30, lvl = 1, build_index = 1 });
        replay.defender_map_info.buildings.Add(new msg.Building { data = 1000022, x = 40, y = 30, lvl = 1, build_index = 2 });
        replay.commands.AddRange(commands);
        replay.attacker_troops.AddRange(troops);
        replay.attacker_researches.AddRange(Researches);
        MemoryStream data = new MemoryStream();
        Serializer.Serialize(data, replay);
        return data.ToArray();
    }

    /// <summary>
    /// Starts a downloaded replay as the game does: the level pending in replay mode (as the
    /// level request leaves it), the world reset and initialized by the new scene, then the map
    /// loaded from the replay data.
    /// </summary>
    static LogicalGame StartReplay(byte[] replayData)
    {
        // The game's data and world as the player has them when asking (Init gives the map ids).
        LogicalData.LoadAllData();
        LogicalWorld world = LogicalWorld.Instance;
        world.Init();
        LogicalSyncManager.DownloadedReplayData = replayData;
        world.PendingMapID = WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE;
        world.PendingPreferredGameMode = EGameMode.Replay;
        world.Reset();
        world.Init();
        InitializeAsDrawables();
        world.LoadMap(world.PendingMapID);
        Assert.Equal(EGameMode.Replay, world.Game.CurrentGameMode);
        return world.Game;
    }

    static byte[] SavedFile(string kind)
    {
        return File.ReadAllBytes(Path.Combine(WICore.GetDataFolderPath(), LogicalSyncManager.ParentDirectory,
            kind + "_" + LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier + ".pbdata"));
    }

    static void UpdateUntilTheBattleEnds(LogicalGame game)
    {
        for (int frame = 0; frame < 8000 && game.MatchStatus != EMatchStatus.BattleEnded; ++frame)
        {
            LogicalWorld.Instance.Update();
        }
        Assert.Equal(EMatchStatus.BattleEnded, game.MatchStatus);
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

    [Fact]
    public void DefenceModesAttackPhaseActivatesTheSoldiersThatWaitedInactive()
    {
        LogicalGame game = StartAttack(1234, new List<msg.Troop>(), null);
        LogicalBuilding housing = Building(game, EUnitTypeID.Housing);
        LogicalRifleman rifleman = Deploy<LogicalRifleman>(game, EUnitTypeID.Rifleman, new HundredfoldIntPosition(3100, 2650));
        // As the defence mode's PostStartMatch leaves its soldiers until the attack phase.
        rifleman.SetActorStatus(EActorStatus.Inactive);

        new LogicalDefenceModeGameInfo(new LogicalWayPointInfo[0], false).PostStartAttackInMatch(game);
        for (int frame = 0; frame < 900 && housing.hitpoints == housing.maxHitpoints; ++frame)
        {
            LogicalWorld.Instance.Update();
        }

        Assert.True(game.HasEnterBeginBattle);
        Assert.Equal(400 - 19, housing.hitpoints);
    }

    /// <summary>
    /// A battle recorded as the game records it (deployments and a retreat pushed into the sync
    /// manager through the GUI's events, the sync events saved at the match end) and replayed from
    /// them: the same seed and the same commands on the same frames give the same battle, frame by
    /// frame, to the same end.
    /// </summary>
    [Fact]
    public void AReplayOfTheSavedSyncEventsEndsInTheSameState()
    {
        List<msg.Troop> troops = new List<msg.Troop> {
            new msg.Troop { data = (int)EUnitTypeID.Rifleman, num = 3, boat_index = 0 },
            new msg.Troop { data = (int)EUnitTypeID.Heavy, num = 2, boat_index = 1 } };
        LogicalGame game = StartAttack(77, troops, BeachTerrainType);
        MatchGUIEvents gui = new MatchGUIEvents();
        for (int frame = 0; frame < 700; ++frame)
        {
            if (frame == 30)
                gui.DeploymentSoldier(0, 0, WICore.HundredfoldIntCoordToUnityCoord(new HundredfoldIntPosition(3000, 300)));
            if (frame == 130)
                gui.DeploymentSoldier(1, 1, WICore.HundredfoldIntCoordToUnityCoord(new HundredfoldIntPosition(4000, 300)));
            LogicalWorld.Instance.Update();
        }
        // The housing is hit (damaged, or already destroyed and gone from the list).
        Assert.True(Building(game, EUnitTypeID.Housing) == null || Building(game, EUnitTypeID.Housing).IsDamaged());
        gui.RequireRetreat();
        UpdateUntilTheBattleEnds(game);
        int endFrame = LogicalWorld.Instance.FrameCount;
        string end = Snapshot();
        byte[] recordedFrames = SavedFile("SavedActorData");
        // The saved sync events: the seed (4 bytes, little-endian), then the request as sent.
        byte[] saved = SavedFile("SavedSyncEvents");
        msg.CSBattleLogicalEventSyncReq sent = Serializer.Deserialize<msg.CSBattleLogicalEventSyncReq>(new MemoryStream(saved, 4, saved.Length - 4));
        List<msg.LogicalCommand> commands = sent.sync_events.FindAll(e => e.event_type == 1).ConvertAll(e => e.logical_command);
        Assert.Equal(3, commands.Count);
        int lastFrame = sent.sync_events.FindLast(e => e.event_type == 2).logical_verifier.frame_index;

        game = StartReplay(ReplayData(BitConverter.ToInt32(saved, 0), commands, lastFrame, troops));
        UpdateUntilTheBattleEnds(game);

        Assert.Equal(EMatchResult.MR_Defeat, game.MatchResult);
        Assert.Equal(endFrame, LogicalWorld.Instance.FrameCount);
        Assert.Equal(end, Snapshot());
        Assert.Equal(recordedFrames, SavedFile("SavedActorData"));
    }

    /// <summary>
    /// The replay's rules: it draws from the replay's seed, not the one the sync manager took from
    /// the clock, lasts its frame count, and runs each loaded command on its frame, not earlier.
    /// </summary>
    [Fact]
    public void AReplayRunsEachCommandOnItsFrameWithTheReplaysSeed()
    {
        List<msg.Troop> troops = new List<msg.Troop> { new msg.Troop { data = (int)EUnitTypeID.Rifleman, num = 3, boat_index = 0 } };
        msg.LogicalCommand deployment = new msg.LogicalCommand { frame_index = 30, command_type = 1,
            target_position = new msg.HundredfoldIntPosition { r = 3000, s = 300 },
            deployment_command = new msg.LogicalDeploymentCommand { groupid_to_be_deployed = 0, boat_index_to_be_deployed = 0 } };

        LogicalGame game = StartReplay(ReplayData(4711, new List<msg.LogicalCommand> { deployment }, 600, troops));

        Assert.Equal(4711, game.SyncManager.RandomSeed);
        Assert.Equal(601, game.SyncManager.GetReplayLengthInFrame());
        for (int frame = 0; frame < 30; ++frame)
        {
            LogicalWorld.Instance.Update();
        }
        Assert.Equal(LogicalTransporterStatus.AttackReady, game.LogicalTransporters[0].transporterStatus);
        Assert.Equal(EMatchStatus.BeforeBattle, game.MatchStatus);
        LogicalWorld.Instance.Update();
        Assert.NotEqual(LogicalTransporterStatus.AttackReady, game.LogicalTransporters[0].transporterStatus);
        Assert.Equal(EMatchStatus.InBattle, game.MatchStatus);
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
    public void TheSelfMutilationHealOfAnAttackerHealsItsAlliesNotTheEnemy()
    {
        LogicalGame game = LoadBattle(7);
        // On the beach, far out of the machine gun's range: the general Liu Bei, an ally and an
        // enemy (team 0) within his heal's 350.
        HundredfoldIntPosition spot = new HundredfoldIntPosition(3000, 300);
        LogicalSoldier caster = Deploy<LogicalSoldier>(game, EUnitTypeID.LiuBei, spot);
        LogicalHeavy ally = Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, spot + new HundredfoldIntPosition(200, 0));
        LogicalHeavy enemy = Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, spot + new HundredfoldIntPosition(0, 200), 0);
        caster.EnableLookingForEnemy = ally.EnableLookingForEnemy = enemy.EnableLookingForEnemy = false;
        // A general's hit points come with his growth info, which this battle has none of.
        caster.maxHitpoints = caster.hitpoints = 1000;
        ally.TakeDamage(new DamageInfo { damage = 50 });
        enemy.TakeDamage(new DamageInfo { damage = 50 });
        int allyHitpoints = ally.hitpoints, enemyHitpoints = enemy.hitpoints;

        Assert.Equal(ESkillType.SMRangeHeal, caster.Skill.SkillType);
        caster.Skill.Active(caster);
        caster.Skill.OnDelayExecute();
        for (int frame = 0; frame < 60; ++frame)
        {
            LogicalWorld.Instance.Update();
        }

        Assert.True(caster.hitpoints < caster.maxHitpoints);
        Assert.True(ally.hitpoints > allyHitpoints);
        Assert.Equal(enemyHitpoints, enemy.hitpoints);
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
    public void AModifierThatRunsOutLeavesAttackSpeedAndHitpointCapAsTheyWere()
    {
        LogicalGame game = LoadBattle(6);
        HundredfoldIntPosition center = Building(game, EUnitTypeID.Housing).GetHundredfoldCenterPosition();
        LogicalHeavy heavy = Deploy<LogicalHeavy>(game, EUnitTypeID.Heavy, center + new HundredfoldIntPosition(0, -600), 0);
        heavy.EnableLookingForEnemy = false;
        int attackSpeed = heavy.attackSpeed;
        int maxHitpoints = heavy.maxHitpoints;
        heavy.hitpoints -= 50;

        heavy.AddModifier(new AttributeModifier(AttributeModifier.AttributeType.AttackSpeed, 0.6f, 100));
        heavy.AddModifier(new AttributeModifier(AttributeModifier.AttributeType.HP, 100, 100, true));
        Assert.Equal(maxHitpoints + 100, heavy.maxHitpoints);
        for (int frame = 0; frame < 12; ++frame)
        {
            LogicalWorld.Instance.Update();
        }

        Assert.Equal(attackSpeed, heavy.attackSpeed);
        Assert.Equal(maxHitpoints, heavy.maxHitpoints);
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
