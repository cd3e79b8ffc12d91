/*
 * Runs one match of the logical game. StartMatch builds the attacking soldier groups, their
 * transporters and the defender heroes from game info, server data or island files, seeds the
 * random generator and sets the frame budgets. Update is then called once per logical frame: it
 * starts the battle when the before-battle frames run out, drives the sync manager, ends the match
 * on timeout, retreat, surrender or unit loss, runs the victory building-explosion sequence and
 * serves up to ten queued path searches. Time is counted in frames of 33 ms taken from
 * LogicalWorld.Instance.FrameCount. matchStatus moves from None through BeforeBattle or NotBattle,
 * InBattle and Retreating to BattleEnded, and static events tell listeners of each change. Reset
 * clears the lists and flags so the next StartMatch starts from None, while StartReplayInOperate
 * and CleanupAfterRelayInOperate swap the home-base groups and transporters out for a replay and
 * back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 游戏逻辑游戏局核心
/// </summary>
public class LogicalGame : WISubsystem
{
    /// <summary>
    /// Used in this class as the seconds-to-milliseconds factor: durations in seconds or minutes
    /// are multiplied by it before TimeInMillisecondToFrameCount turns them into frames.
    /// </summary>
    public const int WorldGravity = 1000;
    /// <summary>Length of a burning effect, in milliseconds.</summary>
    public const int FiveSeconds = 5000;

    public const float HalfGravity = WorldGravity * 0.5f;

    public delegate void MatchStatusChangedHandler(EMatchStatus status);
    /// <summary>
    /// Raised with the new status when BeginBattle moves to InBattle, at the end of StartMatch, on
    /// RequireRetreat and on EndMatch. Being static, its subscribers are shared by every
    /// LogicalGame and survive Reset.
    /// </summary>
    public static event MatchStatusChangedHandler EventMatchStatusChanged;

    public delegate void GameModeChangedHandler(EGameMode mode);
    /// <summary>
    /// Raised by StartMatch and by CleanupAfterRelayInOperate after the mode is switched back to
    /// Operate.
    /// </summary>
    public static event GameModeChangedHandler EventGameModeChanged;

    public delegate void PlayCameraShakeHandler(CameraShakeParam param);
    /// <summary>
    /// Raised only through PlayCameraShake; with no subscriber the shake request is dropped.
    /// </summary>
    public static event PlayCameraShakeHandler OnPlayShake;

    public delegate void BuildingExplodeForVictoryFinished();
    /// <summary>
    /// Raised when a victory needs no more explosions: straight from EndMatch when end-of-match
    /// explosions are turned off, otherwise from Update once ChooseBuilding2Explode finds nothing
    /// left to blow up.
    /// </summary>
    public static event BuildingExplodeForVictoryFinished OnBuildingExplodeForVictoryFinished;

    public delegate void CloseCloudForDefeat();
    /// <summary>
    /// Raised by EndMatch for a non-victory result outside Replay mode, and only when BeginBattle
    /// was never reached.
    /// </summary>
    public static event CloseCloudForDefeat OnCloseCloudForDefeat;

    public delegate void EventSoldierGroupChanged();
    /// <summary>
    /// Raised whenever the attacking groups change: once per group read from server data, after
    /// each attacking soldier is removed in UnitDestroyed, and after a successful
    /// DeployTransporter.
    /// </summary>
    public static event EventSoldierGroupChanged EventSoldierGroupChangedHandler;

    /// <summary>
    /// Budget of counted path searches per logical frame. Update stops draining pathFindingQueue at
    /// this count, and FindPathByPosition answers Queued to non-immediate callers once it is
    /// reached.
    /// </summary>
    protected const int maxPathFindingPerLogicalFrame = 10;

    #region 战斗时长

    /// <summary>
    /// In-battle length. InitializeSyncManager turns 4 minutes into 4*60*1000/33 = 7272 frames for
    /// Attack and Replay matches.
    /// </summary>
    private int gameInBattleLengthInMinute = 4;
    //战斗前阶段40秒
    private int gameBeforeBattleLengthInSecond = 40;

    #endregion

    #region private data member

    /// <summary>
    /// Current phase of the match. It is written only by InitializeSyncManager, BeginBattle,
    /// RequireRetreat, EndMatch, StartReplayInOperate, CleanupAfterRelayInOperate and Reset.
    /// </summary>
    private EMatchStatus matchStatus = EMatchStatus.None;

    /// <summary>
    /// Set once by BeginBattle, so the battle start and its notifications happen only once per
    /// match. Reset clears it, and the public setter can change it without those side effects.
    /// </summary>
    private bool hasEnterBeginBattle = false;

    /// <summary>
    /// Number of frames the in-battle phase may last, counted from firstFrameOfInBattle; zero
    /// outside Attack and Replay.
    /// </summary>
    private int gameInBattleFramesTotal = 0;

    /// <summary>
    /// Frame number at which Update calls BeginBattle while the match is still BeforeBattle. It is
    /// compared with the absolute FrameCount rather than with an offset.
    /// </summary>
    private int gameBeforeBattleFramesTotal = 0;

    /// <summary>
    /// Frame at which BeginBattle ran. The timeout check and the remaining-time getter add it to
    /// gameInBattleFramesTotal, so an early deployment starts the in-battle clock early.
    /// </summary>
    private int firstFrameOfInBattle = 0;

    /// <summary>
    /// True from RequireRetreat until Reset. While it is set and no end delay is running, Update
    /// polls IsRetreatComplete instead of checking the timeout.
    /// </summary>
    private bool isDuringRetreat = false;

    #endregion

    #region logical objects

    /// <summary>
    /// Every soldier on the map, attacking and defending. The team number tells them apart, and
    /// this class treats team 0 as the defending side in BeginBattle and UnitDestroyed.
    /// </summary>
    private List<LogicalSoldier> gameSoldierList = new List<LogicalSoldier>();
    private List<LogicalBuilding> gameBuildingList = new List<LogicalBuilding>();
    private List<LogicalObstacle> gameObstacleList = new List<LogicalObstacle>();

    //单位全量信息
    private List<SoldierGroup> logicalSoldierGroups = new List<SoldierGroup>();
    /// <summary>
    /// Group ids in the order they were deployed, filled through SetDeployedGroupId.
    /// InitializeTestSoldierUnits sizes it to the group count and fills it with -1, so unused slots
    /// never match a real group id.
    /// </summary>
    private int[] deployedGroupIds;
    /// <summary>
    /// Attacker transporters, index-aligned with logicalSoldierGroups. Each reader adds one
    /// transporter per kept group, and RequireRetreat and DeployTransporter look up a group's
    /// transporter by the same index.
    /// </summary>
    private List<LogicalTransporter> logicalTransporters = new List<LogicalTransporter>();

    /// <summary>
    /// Operate-mode transporters set aside by StartReplayInOperate while a replay runs. They are
    /// put back either on a failed load or by CleanupAfterRelayInOperate.
    /// </summary>
    private List<LogicalTransporter> logicalTransportersBeforeReplayInOperate = new List<LogicalTransporter>();
    /// <summary>
    /// Operate-mode soldier groups set aside for the replay, handled the same way as the
    /// transporter stash above.
    /// </summary>
    private List<SoldierGroup> logicalSoldierGroupsBeforeReplayInOperate = new List<SoldierGroup>();
    #endregion

    /// <summary>
    /// Result passed to the EndMatch call that moved the status to BattleEnded.
    /// </summary>
    protected EMatchResult matchResult = EMatchResult.MR_None;

    protected EGameMode curGameMode = EGameMode.None;
    /// <summary>
    /// Set by gameInfo.PreStartMatch in StartMatch. Defence decides which side wins on timeout and
    /// which source the attacking groups are read from.
    /// </summary>
    protected EGameplayMode curGameType = EGameplayMode.Normal;

    /// <summary>
    /// Copied in EndMatch together with lastMatchResult. Reset does not clear either of them, so
    /// they outlive the match.
    /// </summary>
    protected int lastMatchMapID = 0;
    protected EMatchResult lastMatchResult = EMatchResult.MR_None;

    /// <summary>
    /// Damage that each destroyed building deals to the main base, computed by
    /// ComputeBuildingDestroyDamageToMainBase at match start.
    /// </summary>
    protected int buildingDestroyDamageToMainBase = 0;
    protected bool allowMatchEndBuildingExplode = true;
    /// <summary>
    /// Frames between victory explosions. The constructor sets 300/33 = 9, and because Update
    /// decrements before testing, a building explodes every 10 frames.
    /// </summary>
    protected int buildingExplodeIntervalFrame = 0;
    /// <summary>
    /// Countdown to the next explosion. It starts at 0, so the first explosion fires on the first
    /// frame of the sequence.
    /// </summary>
    protected int curBuildingExplodeIntervalFrame = 0;
    /// <summary>
    /// Set by EndMatch on victory when explosions are allowed; Update runs the explosion sequence
    /// while it stays true.
    /// </summary>
    protected bool startMatchEndBuildingExplode = false;
    /// <summary>
    /// Frames left before a delayed defeat. A nonzero value means a delayed end is pending: this
    /// blocks a second RequireSurrender and takes precedence over the retreat and timeout checks in
    /// Update.
    /// </summary>
    private int curDelayEndGameFrameNums = 0;
    /// <summary>
    /// Delay used by DelayEndMatch: 1*1000/33 = 30 frames.
    /// </summary>
    private int defeatDelayEndTimeInSeconds = 1;
    protected LogicalBuilding mainBase = null;
    protected LogicalResearchCenter researchCenter = null;

    /// <summary>
    /// Chooses which way the special units in UnitDestroyed end the match. When true, destroying
    /// them is a victory and losing every attacker only starts a delayed defeat. When false,
    /// destroying them is a defeat and losing every attacker is an immediate victory.
    /// </summary>
    protected bool isMainBaseDestroyedVictory = true;

    /// <summary>
    /// Grid path finder. FindPathByPosition copies its PathFindingResult into the caller's list
    /// right after each FindPathByGrid call.
    /// </summary>
    private LogicalPathFinder pathFinder = new LogicalPathFinder();
    /// <summary>
    /// Initialised by InitializeSyncManager, started by StartMatch, updated every frame by Update
    /// and told the result in EndMatch; it also receives the random seed.
    /// </summary>
    private LogicalSyncManager syncManager = new LogicalSyncManager();
	/// <summary>
	/// Cleared by Reset and by CleanupAfterRelayInOperate.
	/// </summary>
	private List<LogicalSoldier> woundedSoldierList = new List<LogicalSoldier>();
    /// <summary>
    /// 临时寻路保存结果
    /// 只在ImmediatePath的时候用
    /// 只在函数调用过程有作用，没有逻辑意义
    /// </summary>
    public static List<HundredfoldIntPosition> TempImmediatePathFindingResult = new List<HundredfoldIntPosition>();

    /// <summary>
    /// The unit whose debug display DebugDisplayTarget last switched; Reset clears it.
    /// </summary>
    protected LogicalUnit displayDebugUnit;

    #region 海滩方向类型，用于检测部队能否部署

    /// <summary>
    /// Chosen by InitBeachDirection from which coordinate of a position is larger; StartMatch
    /// forces BD_DownLeft in Operate mode.
    /// </summary>
    public enum BeachDirectionType
    {
        BD_DownLeft = 0,
        BD_DownRight = 1
    }

    #endregion

    /// <summary>
    /// Beach Direction..
    /// </summary>
    protected BeachDirectionType beachDir = BeachDirectionType.BD_DownLeft;
    /// <summary>
    /// Unit axis that matches beachDir: (1,0) for BD_DownRight and (0,1) for BD_DownLeft. Only
    /// InitBeachDirection writes it.
    /// </summary>
    protected HundredfoldIntPosition beachDirection = new HundredfoldIntPosition();

    /// <summary>
    /// test..
    /// </summary>
    protected bool isTestReadDataFromFile = false;

    /// <summary>
    /// Match setup passed to StartMatch. It may be null, in which case PreStartMatch and
    /// PostStartMatch are skipped and no guard heroes, defender soldiers or server attack units are
    /// loaded.
    /// </summary>
    protected LogicalGameInfo gameInfo = null;

    /// <summary>
    /// path finding
    /// </summary>
    protected int pathFindingRawCountForCurrentFrame = 0;
    /// <summary>
    /// Counted searches this frame. Update resets it before draining the queue; immediate searches
    /// made with count false raise only the raw count.
    /// </summary>
    protected int pathFindingCountForCurrentFrame = 0;
    /// <summary>
    /// Soldiers waiting for a path search. Each soldier carries its request in
    /// PathFindingInformation, so a soldier that is already queued has its request updated instead
    /// of being queued twice.
    /// </summary>
    protected Queue<LogicalSoldier> pathFindingQueue = null;

    /// <summary>
    /// Field initializers run before this body, so soldierAttackedPriorityList, declared near the
    /// end of the class, already exists when the priorities are added here.
    /// </summary>
    public LogicalGame()
    {
        // 300 ms / 33 = 9 frames.
        buildingExplodeIntervalFrame = TimeInMillisecondToFrameCount(300);
        curBuildingExplodeIntervalFrame = 0;
        startMatchEndBuildingExplode = false;

        logicalSoldierGroups = new List<SoldierGroup>();
        logicalTransporters = new List<LogicalTransporter>();

        isDuringRetreat = false;

        matchStatus = EMatchStatus.None;
        curGameMode = EGameMode.None;
        hasEnterBeginBattle = false;

        isTestReadDataFromFile = false;

        // Zooka, Rifleman and Warrior get priority 1 and the other listed types get 0.
        // GetSoldierAttackedPriority also answers 0 for unlisted types, so the zero entries only
        // spell out the set.
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.Zooka, 1));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.Rifleman, 1));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.Warrior, 1));

        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.Tank, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.Heavy, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.Healer, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.GuanYu, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.SunSX, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.LiuBei, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.SunCe, 0));
        soldierAttackedPriorityList.Add(new SoldierAttackedPriority(EUnitTypeID.ZhangJiao, 0));

        // Initial capacity of 200; the queue grows past it when more soldiers wait.
        pathFindingQueue = new Queue<LogicalSoldier>(200);
    }

    #region 公共接口

    public EMatchStatus MatchStatus
    {
        get { return matchStatus; }
    }

    public bool HasEnterBeginBattle
    {
        get
        {
            return hasEnterBeginBattle;
        }
        set
        {
            hasEnterBeginBattle = value;
        }
    }

    public int GameInBattleFramesTotal
    {
        get
        {
            return gameInBattleFramesTotal;
        }
    }

    #region 设置战斗前阶段总帧数

    /// <summary>
    /// Takes effect only at the next InitializeSyncManager in Attack or Replay mode; Reset sets it
    /// back to 40.
    /// </summary>
    public int GameBeforeBattleLengthInSecond
    {
        set
        {
            gameBeforeBattleLengthInSecond = value;
        }
    }
    #endregion

    public int GameBeforeBattleFramesTotal
    {
        get
        {
            return gameBeforeBattleFramesTotal;
        }
    }
    public EMatchResult MatchResult
    {
        get
        {
            return matchResult;
        }
    }

    public EGameMode CurrentGameMode
    {
        get { return curGameMode; }
        set { curGameMode = value; }
    }

    public EGameplayMode CurrentGameType
    {
        get { return curGameType; }
    }

    public int LastMatchMapID
    {
        get { return lastMatchMapID; }
    }

    public EMatchResult LastMatchResult
    {
        get { return lastMatchResult; }
    }

    /// <summary>
    /// Read by EndMatch on victory. False skips the explosion sequence and raises
    /// OnBuildingExplodeForVictoryFinished at once; Reset sets it back to true.
    /// </summary>
    public bool AllowMatchEndBuildingExplode
    {
        set { allowMatchEndBuildingExplode = value; }
    }

    public bool IsMainBaseDestroyedVictory
    {
        set { isMainBaseDestroyedVictory = value; }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers that add or remove soldiers change the
    /// match state directly.
    /// </summary>
    public List<LogicalSoldier> SoldierList
    {
        get
        {
            return gameSoldierList;
        }
    }

    public List<LogicalBuilding> BuildingList
    {
        get
        {
            return gameBuildingList;
        }
    }
    public List<LogicalObstacle> GameObstacleList
    {
        get
        {
            return gameObstacleList;
        }
    }

    public List<SoldierGroup> LogicalSoldierGroups
    {
        get
        {
            return logicalSoldierGroups;
        }
    }

    public List<LogicalTransporter> LogicalTransporters
    {
        get
        {
            return logicalTransporters;
        }
    }

    public int BuildingDestroyDamageToMainBase
    {
        get
        {
            return buildingDestroyDamageToMainBase;
        }
        set
        {
            buildingDestroyDamageToMainBase = value;
        }
    }

    public LogicalBuilding MainBase
    {
        get
        {
            return mainBase;
        }
        set
        {
            mainBase = value;
        }
    }

    public LogicalResearchCenter ResearchCenter
    {
        get
        {
            return researchCenter;
        }
        set
        {
            researchCenter = value;
        }
    }

    public LogicalPathFinder PathFinder
    {
        get { return pathFinder; }
    }

    public LogicalSyncManager SyncManager
    {
        get { return syncManager; }
    }

	public List<LogicalSoldier> WoundedList
	{
		get{ return woundedSoldierList; }
	}

    public BeachDirectionType BeachDir
    {
        get { return beachDir; }
    }

    public HundredfoldIntPosition BeachDirection
    {
        get { return beachDirection; }
    }

    public bool IsTestReadDataFromFile
    {
        get { return isTestReadDataFromFile; }
        set { isTestReadDataFromFile = value; }
    }

    public LogicalGameInfo GameInfo
    {
        get { return gameInfo; }
        set { gameInfo = value; }
    }

    public int PathFindingCountForCurrentFrame
    {
        get { return pathFindingCountForCurrentFrame; }
    }

    /// <summary>
    /// 真正意义上的开战
    /// </summary>
    public void BeginBattle()
    {
        // After the first call, repeated calls do nothing. These come from Update when the prelude
        // runs out and from every DeployTransporter.
        if (!hasEnterBeginBattle)
        {
            hasEnterBeginBattle = true;
            //从缓兵阶段开始计时游戏时间
            firstFrameOfInBattle = LogicalWorld.Instance.FrameCount;

            //进入InBattle.
            if (MatchStatus == EMatchStatus.BeforeBattle)
            {
                // Only BeforeBattle moves to InBattle. From NotBattle the flag and the start frame
                // are still set, but the status stays as it is.
                matchStatus = EMatchStatus.InBattle;
                if (EventMatchStatusChanged != null)
                {
                    EventMatchStatusChanged(matchStatus);
                }
            }

            //周知所有进攻方部队. 已经开战！
            for (int i = 0; i < LogicalSoldierGroups.Count; i++)
            {
                // Attacking soldiers are reached through their groups rather than through
                // SoldierList; defenders are then taken from SoldierList by team 0.
                SoldierGroup soldierGroup = LogicalSoldierGroups[i];
                for (int j = 0; j < soldierGroup.LogicalSoldierGroup.Count; j++)
                {
                    LogicalSoldier soldier = soldierGroup.LogicalSoldierGroup[j];
                    soldier.OnBeginBattle();
                }
            }

            //周知所有防守方部队.

            for (int i = 0; i < SoldierList.Count; i++)
            {
                LogicalSoldier s = SoldierList[i];
                if (s.GetTeamNum() == 0)
                {
                    s.OnBeginBattle();
                }
            }
        }

    }

    public void StartMatch(EGameMode inGameMode,LogicalGameInfo inGameInfo = null)
    {
        // Runs only from None. A second call without Reset, or without StartReplayInOperate
        // setting the status back to None, is ignored.
        if (matchStatus != EMatchStatus.None)
            return;

        LogicalWorld.Instance.AllowLogicalUpdate = true;

        curGameMode = inGameMode;
        gameInfo = inGameInfo;

        //1.设定当前的游戏模式. -- 防守方，进攻方
        if (gameInfo != null)
            curGameType = gameInfo.PreStartMatch(this);

        // Operate always uses the down-left beach. Attack, Replay and Defence-type scouting reset
        // the world-map toggle instead.
        if (inGameMode == EGameMode.Operate)
        {
            beachDir = BeachDirectionType.BD_DownLeft;
        }
        else if (inGameMode == EGameMode.Attack || inGameMode == EGameMode.Replay ||
            (inGameMode == EGameMode.Scout && CurrentGameType == EGameplayMode.Defence))
            LogicalWorld.Instance.ResetToggleWorldMap();

        // Sets matchStatus, the frame budgets and the random seed. It must come before the units
        // are built and before the status event below reports the status.
        InitializeSyncManager();

        LogicalSkillManager.Instance.Initialize();

        LogicalTreeManager.Instance.Initialize();

        // Builds the groups after the skill and tree managers are initialised and before
        // syncManager.StartMatch runs.
        InitializeSoldierUnits();
        // Attacking soldiers (team not 0) start hidden in Attack, Operate and Scout, unless the
        // gameplay type is Defence.
        if (curGameMode == EGameMode.Attack || curGameMode == EGameMode.Operate || curGameMode == EGameMode.Scout)
        {
            if (CurrentGameType != EGameplayMode.Defence)
            {
                for (int i = 0; i < logicalSoldierGroups.Count; i++)
                {
                    SoldierGroup soldierGroup = logicalSoldierGroups[i];
                    for (int j = 0; j < soldierGroup.LogicalSoldierGroup.Count; j++)
                    {
                        LogicalSoldier s = soldierGroup.LogicalSoldierGroup[j];
                        if (s.GetTeamNum() != 0)
                            s.SetDrawableActive(false);
                    }
                }
            }
        }

        syncManager.StartMatch();

        //2.启动比赛. 
        if (EventGameModeChanged != null)
        {
            EventGameModeChanged(CurrentGameMode);
        }
		if (EventMatchStatusChanged != null)
		{
			EventMatchStatusChanged(matchStatus);
		}

        // Computed after InitializeSoldierUnits, so the building list is complete when the
        // attackable buildings are counted.
        ComputeBuildingDestroyDamageToMainBase();

        // Drops path requests left over from a previous match.
        pathFindingQueue.Clear();

        if (gameInfo != null)
            gameInfo.PostStartMatch(this);
    }

    /// <summary>
    /// Called by StartMatch; also decides the starting status. Attack and Replay go to BeforeBattle
    /// with a 40 s prelude (1212 frames) and a 4 min battle (7272 frames); every other mode goes to
    /// NotBattle with zero budgets.
    /// </summary>
    public void InitializeSyncManager()
    {
        if (curGameMode == EGameMode.Attack || curGameMode == EGameMode.Replay)
        {
            syncManager.InitializeSyncManager();
            syncManager.Init();
        }

        LogicalBattleInfo currentBattleInfo = BattleData.GetCurrentBattleInfo();
        // The stored battle's seed is used only when the pending mode is Attack; otherwise the
        // generator is seeded without an argument. Both calls go through
        // LogicalWorld.Instance.Game rather than the syncManager field.
        if (currentBattleInfo != null && LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack)
        {
            LogicalWorld.Instance.Game.SyncManager.InitializeRandomNumberGenerator(currentBattleInfo.RandSeed);
        }
        else
        {
            LogicalWorld.Instance.Game.SyncManager.InitializeRandomNumberGenerator();
        }

        if (curGameMode == EGameMode.Attack || curGameMode == EGameMode.Replay)
        {
            //预初始化游戏时间.
            gameInBattleFramesTotal = TimeInMillisecondToFrameCount(gameInBattleLengthInMinute * 60 * LogicalGame.WorldGravity);
            gameBeforeBattleFramesTotal = TimeInMillisecondToFrameCount(gameBeforeBattleLengthInSecond * WorldGravity);
            firstFrameOfInBattle = 0;

            matchStatus = EMatchStatus.BeforeBattle;
        }
        else
        {
            gameInBattleFramesTotal = 0;
            gameBeforeBattleFramesTotal = 0;
            firstFrameOfInBattle = 0;
            matchStatus = EMatchStatus.NotBattle;
        }
    }

    /// <summary>
    /// Only the deployment manager is initialised here; per-match setup happens in StartMatch.
    /// </summary>
    public override void Init()
    {
        LogicalDeploymentManager.Instance.Init();
    }

    /// <summary>
    /// Returns lists, flags and modes to their starting values so StartMatch passes its None guard
    /// again. lastMatchMapID and lastMatchResult are left as they are.
    /// </summary>
    public override void Reset()
    {
        syncManager.Reset();

        if (gameSoldierList != null)
        {
            gameSoldierList.Clear();
        }
        if (gameBuildingList != null)
        {
            gameBuildingList.Clear();
        }
        if (logicalSoldierGroups != null)
        {
            logicalSoldierGroups.Clear();
        }
        if (logicalTransporters != null)
        {
            logicalTransporters.Clear();
        }
		if (WoundedList != null) 
		{
			WoundedList.Clear ();
		}
        if (gameObstacleList != null)
        {
            gameObstacleList.Clear();
        }
        // These are static resets, so they affect state shared by every LogicalGame.
        LogicalFormationGroup.Reset();
        LogicalDefenseBuilding.Reset();
        LogicalSoldier.Reset();

        isDuringRetreat = false;

        matchStatus = EMatchStatus.None;
        curGameMode = EGameMode.None;
        curGameType = EGameplayMode.Normal;
        hasEnterBeginBattle = false;

        displayDebugUnit = null;

        curBuildingExplodeIntervalFrame = 0;
        startMatchEndBuildingExplode = false;

        curDelayEndGameFrameNums = 0;

        gameBeforeBattleLengthInSecond = 40;

        isMainBaseDestroyedVictory = true;
        allowMatchEndBuildingExplode = true;

        LogicalDeploymentManager.Instance.Reset();
        LogicalSkillManager.Instance.Reset();
    }

    public override void Shutdown()
    {
        syncManager.Shutdown();

        LogicalDeploymentManager.Instance.Shutdown();

        WICore.GeneralLog(string.Format("LogicalGame Shutdown..."));
    }

    public bool IsInBuildingExplosionForVictoryPhase()
    {
        return startMatchEndBuildingExplode;
    }

    /// <summary>
    /// Integer division truncates: 300 ms gives 9 frames, 1000 ms gives 30, and anything under 33
    /// ms gives 0.
    /// </summary>
    public int TimeInMillisecondToFrameCount(int inTimeMS)
    {
        return inTimeMS / 33;
    }
    /// <summary>
    /// Inverse of TimeInMillisecondToFrameCount up to truncation: 9 frames give 297 ms, not 300.
    /// </summary>
    public int FrameCountToTimeInMillisecond(int nFrameNum)
    {
        return nFrameNum * 33;
    }
    //获取逻辑游戏已经持续的时间 时间单位（毫秒）
    public int GetGameTimeInMillisecond()
    {
        // Counts from the last ResetFrameCount, so the before-battle phase is included.
        return LogicalWorld.Instance.FrameCount * 33;
    }
    //获取逻辑游戏战斗阶段剩余的时间 时间单位（毫秒）
    public int GetRemainingInBattleTimeInMillisecond()
    {
        // Retreating keeps the in-battle clock running. Example: a total of 7272,
        // firstFrameOfInBattle 1212 and FrameCount 2000 give 6484 frames, which is 213972 ms.
        if (matchStatus == EMatchStatus.InBattle || matchStatus == EMatchStatus.Retreating)
        {
            return FrameCountToTimeInMillisecond(GameInBattleFramesTotal - LogicalWorld.Instance.FrameCount + firstFrameOfInBattle);
        }
        else
        {
            return 0;
        }
    }
    //获取逻辑游戏战斗前阶段剩余的时间 时间单位（毫秒）
    public int GetRemainingBeforeBattleTimeInMillisecond()
    {
        if (matchStatus == EMatchStatus.BeforeBattle)
        {
            // Counts from frame zero, matching the BeforeBattle check in Update. With 1212 frames
            // and FrameCount 1000 it returns 212*33 = 6996 ms.
            return FrameCountToTimeInMillisecond(GameBeforeBattleFramesTotal - LogicalWorld.Instance.FrameCount);
        }
        else
        {
            return 0;
        }
    }

    //获取系统回放剩余量的时间 时间单位（毫秒）
    public int GetRemainingReplayTimeInMillisecond()
    {
        if (curGameMode == EGameMode.Replay)
        {
            // Uses the replay length reported by the sync manager, so the value depends on replay
            // data having been loaded.
            return FrameCountToTimeInMillisecond(syncManager.GetReplayLengthInFrame() - LogicalWorld.Instance.FrameCount);
        }
        else
            return 0;
    }

    //重置战斗逻辑帧数. 
    public void ResetGameTime()
    {
        // Resets the world frame count and frame rate, then lets every soldier in SoldierList
        // reset its match-start state.
        LogicalWorld.Instance.ResetFrameCount();
        LogicalWorld.Instance.ResetFrameRate();
        for (int i = 0; i < SoldierList.Count; ++i)
        {
            LogicalSoldier s = SoldierList[i];
            s.OnResetStateBeginMatch();
        }
    }

    /// <summary>
    /// 进行匹配的引子. 即开启已经进入游戏地图之后的 的 所有系列开启
    /// </summary>
    /// <param name="filePath"></param>
    public bool StartReplayInOperate(string filePath)
    {
        // Only works from Operate; any other mode returns false without touching state.
        if (curGameMode != EGameMode.Operate)
        {
            return false;
        }

        // Kept so a failed load can put the pending mode back.
        EGameMode originalPreferredGameMode = LogicalWorld.Instance.PendingPreferredGameMode;

        //Replay模式下清除和回放模式冲突的数据类表和
        if (logicalTransporters != null && logicalTransporters.Count > 0)
        {
            // The home-base transporters and groups are moved aside rather than destroyed, so they
            // can be restored after the replay or after a failed load.
            logicalTransportersBeforeReplayInOperate.AddRange(logicalTransporters);
            logicalTransporters.Clear();
        }
        //防守方部队包位置不清除
        if (logicalSoldierGroups != null && logicalSoldierGroups.Count > 0)
        {
            logicalSoldierGroupsBeforeReplayInOperate.AddRange(logicalSoldierGroups);
            logicalSoldierGroups.Clear();
        }

        LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.Replay;
        bool readSuccedded;
        // The file bytes are copied into the static DownloadedReplayData, which
        // LoadSerializedReplayData then reads. A missing or empty file counts as failure, and the
        // && short-circuit then skips LoadSerializedReplayData.
        byte[] data = WICore.ReadBinaryFileDataFromResource(filePath);
        if (data != null && data.Length > 0)
        {
            LogicalSyncManager.DownloadedReplayDataFrom = filePath;
            LogicalSyncManager.DownloadedReplayData = new byte[data.Length];
            System.Buffer.BlockCopy(data, 0, LogicalSyncManager.DownloadedReplayData, 0, LogicalSyncManager.DownloadedReplayData.Length);
            readSuccedded = true;
        }
        else
        {
            readSuccedded = false;
        }
        readSuccedded = readSuccedded && syncManager.LoadSerializedReplayData();
        // On failure the pending mode and both stashed lists are restored, leaving Operate as it
        // was.
        if (!readSuccedded)
        {
            LogicalWorld.Instance.PendingPreferredGameMode = originalPreferredGameMode;

            if (logicalTransportersBeforeReplayInOperate != null && logicalTransportersBeforeReplayInOperate.Count > 0)
            {
                logicalTransporters.AddRange(logicalTransportersBeforeReplayInOperate);
                logicalTransportersBeforeReplayInOperate.Clear();
            }
            if (logicalSoldierGroupsBeforeReplayInOperate != null && logicalSoldierGroupsBeforeReplayInOperate.Count > 0)
            {
                logicalSoldierGroups.AddRange(logicalSoldierGroupsBeforeReplayInOperate);
                logicalSoldierGroupsBeforeReplayInOperate.Clear();
            }
            return false;
        }

        LogicalWorld.Instance.ResetFrameCount();
        // Back to None so the StartMatch guard below lets the replay start.
        matchStatus = EMatchStatus.None;

        //考虑到回放版本中包含攻击方部队信息，在回放时再加载数据
        LogicalBattleInfo bi = BattleData.GetCurrentBattleInfo();
        // The attacking units and defender heroes come from the stored battle info and are copied
        // into the map loader's game info, which StartMatch then receives.
        if (bi != null && bi.AttackUnits != null)
        {
            if (LogicalMapLoader.Instance.GameInfo != null)
            {
                LogicalMapLoader.Instance.GameInfo.SetAttackUnits(bi.AttackUnits);
            }
        }

        // This local gameInfo shadows the field; StartMatch replaces the field itself.
        LogicalGameInfo gameInfo = LogicalMapLoader.Instance.GameInfo;
        if (gameInfo != null && bi != null)
        {
            gameInfo.SetDefenderHeros(bi.defenderHeroes);
        }

        StartMatch(EGameMode.Replay, LogicalMapLoader.Instance.GameInfo);

        return true;
    }

    //回到主城时，清理回放完成调用
    public void CleanupAfterRelayInOperate()
    {
        // Does nothing unless a replay is running. A second call therefore returns at once,
        // because the mode is Operate by then.
        if (curGameMode != EGameMode.Replay)
            return;

        if (gameSoldierList != null)
        {
            gameSoldierList.Clear();
        }

        if (logicalSoldierGroups != null)
        {
            logicalSoldierGroups.Clear();
        }
		if (WoundedList != null) 
		{
			WoundedList.Clear ();
		}
        if (syncManager != null)
        {
            if (syncManager.LoadedGunBoat != null)
            {
                // The gun boat and the replay transporters are destroyed before the stashed
                // Operate transporters are added back, so the list ends up holding only the
                // originals.
                syncManager.LoadedGunBoat.Destroy();
                syncManager.LoadedGunBoat = null;
            }
        }

        if (logicalTransporters != null)
        {
            for (int i = 0; i < logicalTransporters.Count; ++i)
            {
                LogicalTransporter t = logicalTransporters[i];
                t.Destroy();
            }
            logicalTransporters.Clear();
        }

        //恢复主城玩的数据
        if (logicalTransportersBeforeReplayInOperate != null && logicalTransportersBeforeReplayInOperate.Count > 0)
        {
            logicalTransporters.AddRange(logicalTransportersBeforeReplayInOperate);
            logicalTransportersBeforeReplayInOperate.Clear();
        }

        if (logicalSoldierGroupsBeforeReplayInOperate != null && logicalSoldierGroupsBeforeReplayInOperate.Count > 0)
        {
            logicalSoldierGroups.AddRange(logicalSoldierGroupsBeforeReplayInOperate);
            logicalSoldierGroupsBeforeReplayInOperate.Clear();
        }

        for (int i = 0; i < SoldierList.Count; ++i)
        {
            LogicalSoldier s = SoldierList[i];
            s.SetActorStatus(EActorStatus.Active);
        }

        for (int i = 0; i < BuildingList.Count; ++i)
        {
            LogicalBuilding b = BuildingList[i];
            b.SetActorStatus(EActorStatus.Active);
        }

        // Switches straight back to Operate with status NotBattle, without going through
        // StartMatch; only the mode event is raised.
        LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.None;
        curGameMode = EGameMode.Operate;
        matchStatus = EMatchStatus.NotBattle;

        if (EventGameModeChanged != null)
            EventGameModeChanged(curGameMode);
    }

    #endregion

    #region 内部实现

    /// <summary>
    /// Order matters: the attacking groups are read first, then guard heroes, which need
    /// BuildingList to be loaded so they can find their transporters, then the villagers and
    /// transporters.
    /// </summary>
    private void InitializeSoldierUnits()
    {
        //军队单位初始化.
        InitializeTestSoldierUnits();
        InitializeGuardHeros();
        // On the home map in Operate mode, the building whose data is 1000000 is passed to
        // InitializeBuildVillagers and each one with data 1000001 to InitializeReapVillagers. If
        // no building matches the first value, null is passed.
        if (CurrentGameMode == EGameMode.Operate && LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
        {
            // This local shadows the MainBase property and does not assign it.
            LogicalBuilding MainBase = null;
            for (int i = 0; i < BuildingList.Count; ++i)
            {
                LogicalBuilding b = BuildingList[i];

                if (b.data == 1000000)
                {
                    MainBase = b;
                }

                if (b.data == 1000001)
                {
                    LogicalMapLoader.Instance.InitializeReapVillagers(b);
                }

            }

            //初始化建筑工
            LogicalMapLoader.Instance.InitializeBuildVillagers(MainBase);
        }

        // Outside Operate, the map loader places the transporters built above and initialises the
        // soldiers of every group.
        if (curGameMode != EGameMode.Operate)
        {
            LogicalMapLoader.Instance.InitializeTransporters(logicalTransporters, 1);
            LogicalMapLoader.Instance.InitializeSoldierUnits(logicalSoldierGroups);
        }

        //当前是否防守地图的单机模式
        if (IsNormalScoutMode())
        {
            // Only Scout mode with the Normal gameplay type loads defender troops into
            // transporters.
            InitializeDefenderSoldiers();
        }
    }

    /// <summary>
    /// Builds one Heavy soldier with group id 0, member id 0 and level 1, and appends its group; no
    /// transporter is created for it.
    /// </summary>
    private void InitializeOnlyOneSoldierUnit()
    {
        SoldierGroup soldierGroup = new SoldierGroup();
        soldierGroup.MaxCount = 1;
        soldierGroup.Type = EUnitTypeID.Heavy;

        soldierGroup.LogicalSoldierGroup = new List<LogicalSoldier>();
        InitializeSoldier<LogicalHeavy>(soldierGroup.LogicalSoldierGroup, 0, 0, 1);

        logicalSoldierGroups.Add(soldierGroup);
    }

    /// <summary>
    /// Picks the source of the attacking groups: the island file when isTestReadDataFromFile is
    /// set, server data for non-Defence games and Defence replays, and the soldier file for other
    /// Defence games.
    /// </summary>
    private void InitializeTestSoldierUnits()
    {
        if (isTestReadDataFromFile)
        {
            ParseIslandDataInfo();
        }
        else
        {
            if (CurrentGameType == EGameplayMode.Defence)
            {
                if (CurrentGameMode == EGameMode.Replay)
                {
                    ReadAttackSoldierInfoFromServerData();
                }
                else
                {
                    ParseSoldierInfo();
                }
            }
            else
            {
                ReadAttackSoldierInfoFromServerData();
            }
        }
        // 非法值化
        {
            int cnt = logicalSoldierGroups.Count;
            // Sized after the readers run, so it has exactly one slot per kept group.
            deployedGroupIds = new int[cnt];
            for (int i = 0; i < cnt; ++i)
                deployedGroupIds[i] = -1;
        }
    }

    /// <summary>
    /// Places one defender hero per entry in gameInfo.DefenderHeroes, next to the team-0 hero
    /// transporter with the same transporter index. A hero with no matching transporter is skipped
    /// with a warning.
    /// </summary>
    private void InitializeGuardHeros()
    {
        if (gameInfo == null || gameInfo.DefenderHeroes == null || gameInfo.DefenderHeroes.Count == 0)
        {
            return;
        }

        for (int index = 0; index < gameInfo.DefenderHeroes.Count; ++index)
        {
            LogicalDefenderHeroInfo defenderHero = gameInfo.DefenderHeroes[index];

            LogicalBuilding heroTransporter = null;
            for (int i = 0; i < BuildingList.Count; ++i)
            {
                LogicalBuilding building = BuildingList[i];

                if (building.GetTeamNum() != 0)
                {
                    continue;
                }

                if (building is LogicalHeroTransporter)
                {
                    LogicalHeroTransporter logicalHeroTansporter = building as LogicalHeroTransporter;

                    if (logicalHeroTansporter.TransporterIndex == defenderHero.transporterIndex)
                    {
                        heroTransporter = building;
                        break;
                    }
                }
            }

            if (heroTransporter == null)
            {
                WICore.GeneralWarning(string.Format("InitializeTestGuardHeros defender hero {0} can not find hero transporter !", defenderHero.dataID));
                continue;
            }

            // The data id is cast straight to a unit type, and the transporter index is narrowed
            // to a byte.
            LogicalHeroGeneral heroGeneral = new LogicalHeroGeneral((EUnitTypeID)defenderHero.dataID);
            heroGeneral.SetGroupLevel(defenderHero.level);
            heroGeneral.BelongedTransporterIndex = (byte)defenderHero.transporterIndex;

            LogicalMapLoader.Instance.AssembleDataForSoldier(heroGeneral);
            LogicalMapLoader.Instance.InitializeSoldier(heroGeneral, 0);

            //获取英雄坐标，随机创建一个不挨着建筑的坐标

            LogicalCore.DoubledGridPosition heroPosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(heroTransporter.Location);

            // The radius of 5 is measured in doubled-grid cells around the transporter's converted
            // location.
            LogicalCore.DoubledGridPosition randomDoubleGrid = LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(heroPosition, 5);

            HundredfoldIntPosition newLocation = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(randomDoubleGrid);

            // FarMove places the hero at once, before it is added to SoldierList.
            heroGeneral.FarMove(newLocation);

            SoldierList.Add(heroGeneral);

            //初始化守卫状态，直接进入被守卫状态.

            heroGeneral.SetActorStatus(EActorStatus.Active);

            heroGeneral.SwitchActionStatus(ESoldierActionStatus.Wander, ESoldierActionStatus.None, ESoldierActionStatus.None);
        }        
    }

    //普通防守方模式下，初始化防守方部队信息
    private void InitializeDefenderSoldiers()
    {
        // Checked again here, so a direct call in any other mode does nothing.
        if (IsNormalScoutMode())
        {
            if (gameInfo == null || gameInfo.DefenderSoldierList == null || gameInfo.DefenderSoldierList.Count == 0)
            {
                return;
            }

            for (int index = 0; index < gameInfo.DefenderSoldierList.Count; ++index)
            {
                LogicalDefenderSoldierInfo defenderSoldier = gameInfo.DefenderSoldierList[index];

                // Every team-0 transporter whose index matches receives the troop, so duplicate
                // indices fill several transporters. The count is passed as both of the first two
                // count arguments.
                for (int i = 0; i < BuildingList.Count; ++i)
                {
                    if (BuildingList[i].GetTeamNum() == 0)
                    {
                        if (BuildingList[i] is LogicalTransporter)
                        {
                            LogicalTransporter t = BuildingList[i] as LogicalTransporter;

                            if (defenderSoldier.transporterIndex == t.TransporterIndex)
                            {
                                t.SetToopInfo((EUnitTypeID)defenderSoldier.dataID, defenderSoldier.count,
                                    defenderSoldier.count, false, 0, 0, 0);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits 70% of the main base's hitpoints across the other attackable buildings and caps each
    /// share at 20%. Example: 5000 hitpoints with 11 attackable buildings gives 5000*0.7/10 = 350;
    /// with 3 buildings, 3500/2 = 1750 is capped to 1000.
    /// </summary>
    protected void ComputeBuildingDestroyDamageToMainBase()
    {
        //找出所有可被攻击的建筑的数量
        int buildingCount = 0;
        for (int i = 0; i < BuildingList.Count; i++)
        {
            LogicalBuilding building = BuildingList[i];
            if (building.CanBeAttacked)
                buildingCount++;
        }

        //可被攻击的建筑 减去 主基地. 得到被破坏可产生攻击到主基地的建筑数量
        int buildingDestroyCount = buildingCount - 1;

        // Without a main base the previous value is kept.
        if (MainBase == null) return;

        //计算得出每个建筑被摧毁可产生的对主基地的攻击伤害值
        BuildingDestroyDamageToMainBase = (int)(MainBase.hitpoints * 0.7 / buildingDestroyCount);

        if (BuildingDestroyDamageToMainBase > (int)(MainBase.hitpoints * 0.2))
        {
            BuildingDestroyDamageToMainBase = (int)(MainBase.hitpoints * 0.2);
        }
    }

    private void OnSoldierGroupChanged()
    {
        if (EventSoldierGroupChangedHandler != null)
        {
            EventSoldierGroupChangedHandler();
        }
    }

    #region 模拟攻击方开始战斗发送士兵信息到游戏逻辑(从PlayerBase读取兵种组信息)

    /// <summary>
    /// Builds attacking groups, with one transporter each, from DataManager's transporter list.
    /// Empty transporters and types whose level cannot be found are skipped.
    /// </summary>
    private void ReadSoldierDataFromPlayerBase()
    {
        if (curGameMode == EGameMode.Operate)
            return;

        logicalTransporters.Clear();

        List<TransporterInfo> tInfoList = DataManager.Instance.GetTransporterInfoList();

        if (tInfoList != null)
        {
            // groupIndex advances only for kept groups, so group ids and transporter list
            // positions stay aligned even when entries are skipped.
            int groupIndex = 0;
            for (int i = 0; i < tInfoList.Count; ++i)
            {
                TransporterInfo transporterInfo = tInfoList[i];

                if (transporterInfo.TroopData.SoldierNum == 0)
                {
                    continue;
                }

                SoldierGroup logicalSoldierGroup = new SoldierGroup();

                logicalSoldierGroup.Type = transporterInfo.TroopData.SoldierType;
                logicalSoldierGroup.MaxCount = transporterInfo.TroopData.SoldierNum;
                // -1 stands for 'not found' until a research entry for this type supplies the
                // level.
                logicalSoldierGroup.Level = -1;

                EUnitTypeID soldierType = logicalSoldierGroup.Type;
                bool bIsHero = false;

                // Types from GuanYu to SunCe in enum order are treated as heroes: their level
                // comes from the hero research list and they get a hero transporter.
                if (soldierType >= EUnitTypeID.GuanYu && soldierType <= EUnitTypeID.SunCe)
                {
                    bIsHero = true;
                    List<HeroResearchInfo> heroInfoList = DataManager.Instance.GetHeroInfoList();
                    for (int j = 0; j < heroInfoList.Count; ++j)
                    {
                        HeroResearchInfo info = heroInfoList[j];
                        if (info.ResearchItemID == (int)soldierType)
                        {
                            logicalSoldierGroup.Level = info.CurrentLevel;
                            break;
                        }
                    }
                }
                else
                {
                    List<ResearchInfo> researchInfoList = DataManager.Instance.GetResearchInfoList();
                    for (int j = 0; j < researchInfoList.Count; ++j)
                    {
                        ResearchInfo info = researchInfoList[j];
                        if (info.ResearchItemID == (int)soldierType)
                        {
                            logicalSoldierGroup.Level = info.CurrentLevel;
                            break;
                        }
                    }
                }

                if (logicalSoldierGroup.Level == -1)
                {
                    WICore.InternalWarning(string.Format("logicalSoldierGroup.Level == -1 when Initialize soldier {0}", logicalSoldierGroup.Type));
                    continue;
                }

                logicalSoldierGroup.LogicalSoldierGroup = new List<LogicalSoldier>();
                InitGroupSoldier(logicalSoldierGroup.MaxCount, logicalSoldierGroup.LogicalSoldierGroup, groupIndex, logicalSoldierGroup.Type, logicalSoldierGroup.Level);

                logicalSoldierGroups.Add(logicalSoldierGroup);

                LogicalTransporter transporter = null;
                if (!bIsHero)
                {
                    transporter = new LogicalTransporter(EUnitTypeID.Boat);
                }
                else
                {
                    transporter = new LogicalHeroTransporter(EUnitTypeID.HeroBoat);
                }

                InitTransporterState(transporter);

                transporter.SoldierGroupIndex = groupIndex;
                transporter.SetTeamNum(1);
                transporter.TransporterIndex = transporterInfo.TransporterIndex;
                logicalTransporters.Add(transporter);

                groupIndex++;
            }
        }
        else
        {
            WICore.InternalWarning(string.Format("ReadSoldierDataFromPlayerBase GetTransporterInfoList() == null"));
        }
    }

    #endregion
    #region 模拟攻击方开始战斗发送士兵信息到游戏逻辑(从ServerData读取兵种组信息)

    /// <summary>
    /// Works like the player-base reader but is driven by gameInfo.AttackUnits. Empty entries and
    /// officers are skipped, the level comes straight from the data, and each entry's hero flag
    /// picks the transporter type.
    /// </summary>
    private void ReadAttackSoldierInfoFromServerData()
    {
        if (curGameMode == EGameMode.Operate)
            return;

		if (gameInfo == null || gameInfo.AttackUnits == null)
		{
			WICore.GeneralError("Dev: In LogicalGame.ReadAttackSoldierInfoFromServerData(), gameInfo is null or gameInfo.AttackUnits is null.");
			return;
		}

        logicalTransporters.Clear();

        int groupIndex = 0;
        for (int i = 0; i < gameInfo.AttackUnits.Count; ++i)
        {
            LogicalAttackUnitInfo attackUnitInfo = gameInfo.AttackUnits[i];

            if (attackUnitInfo.count == 0)
            {
                continue;
            }

            // 过滤指挥官
            if (LogicalTypes.IsOfficer(attackUnitInfo.dataID))
            {
                continue;
            }

            SoldierGroup logicalSoldierGroup = new SoldierGroup();
            logicalSoldierGroup.Type = (EUnitTypeID)attackUnitInfo.dataID;
            logicalSoldierGroup.MaxCount = attackUnitInfo.count;

            logicalSoldierGroup.Level = attackUnitInfo.level;

            if (logicalSoldierGroup.Level == -1)
            {
                WICore.InternalWarning(string.Format("logicalSoldierGroup.Level == -1 when Initialize soldier {0}", logicalSoldierGroup.Type));
                continue;
            }

            logicalSoldierGroup.LogicalSoldierGroup = new List<LogicalSoldier>();
            InitGroupSoldier(logicalSoldierGroup.MaxCount, logicalSoldierGroup.LogicalSoldierGroup, groupIndex, logicalSoldierGroup.Type, logicalSoldierGroup.Level);

            logicalSoldierGroups.Add(logicalSoldierGroup);

            // Raised once per group added, not once at the end.
            OnSoldierGroupChanged();

            LogicalTransporter transporter = null;
            if (!attackUnitInfo.bIsHero)
            { 
                transporter = new LogicalTransporter(EUnitTypeID.Boat);
            }
            else
            {
                transporter = new LogicalHeroTransporter(EUnitTypeID.HeroBoat);
            }

            InitTransporterState(transporter);
            transporter.SoldierGroupIndex = groupIndex;
            transporter.SetTeamNum(1);

            // The transporter index comes from the unit data, while SoldierGroupIndex is the
            // compacted position.
            transporter.TransporterIndex = attackUnitInfo.transporterIndex;
            logicalTransporters.Add(transporter);

            groupIndex++;
        }
    }

    #endregion

    #region 模拟攻击方开始战斗发送士兵信息到游戏逻辑(从二进制文件读取兵种组信息)

    /// <summary>
    /// Reads attacking groups from the map's soldier file. Every entry is kept, the type goes
    /// through the deployment manager's mapping, and the group position doubles as the transporter
    /// index.
    /// </summary>
    private void ParseSoldierInfo()
    {
        if (curGameMode == EGameMode.Operate)
            return;

        logicalTransporters.Clear();

        string islandFileName = LogicalWorld.Instance.GetSoldierFileName(LogicalWorld.Instance.CurrentMapID);
        if (LogicalIslandDataReader.Reader.ReadIslandData(islandFileName, false))
        {
            LogicalIslandData data = LogicalIslandDataReader.Reader.GetIsLandData(islandFileName, false);
            if (data != null)
            {
                LogicalIslandSoldierGroup[] islandSoldierGroups = data.SoldierGroupList;
                int originDataGroups = 0;
                for (int i = 0; i < islandSoldierGroups.Length; ++i)
                {
                    LogicalIslandSoldierGroup islandSoldierGroup = islandSoldierGroups[i];

                    SoldierGroup logicalSoldierGroup = new SoldierGroup();
                    logicalSoldierGroup.MaxCount = (int)islandSoldierGroup.count;

                    logicalSoldierGroup.Type = LogicalDeploymentManager.Instance.GetSoldierType(islandSoldierGroup.data);

                    // Stored levels are offset by one: lvl 0 in the file becomes level 1.
                    logicalSoldierGroup.Level = islandSoldierGroup.lvl + 1;
                    logicalSoldierGroup.LogicalSoldierGroup = new List<LogicalSoldier>();
                    InitGroupSoldier(logicalSoldierGroup.MaxCount, logicalSoldierGroup.LogicalSoldierGroup, originDataGroups, logicalSoldierGroup.Type, logicalSoldierGroup.Level);

                    logicalSoldierGroups.Add(logicalSoldierGroup);

                    LogicalTransporter transporter = null;
                    if(LogicalTypes.IsHero((int)logicalSoldierGroup.Type))
                    {
                        transporter = new LogicalHeroTransporter(EUnitTypeID.HeroBoat);
                    }
                    else
                    {
                        transporter = new LogicalTransporter(EUnitTypeID.Boat);
                    }

                    InitTransporterState(transporter);

                    transporter.SoldierGroupIndex = originDataGroups;
                    transporter.TransporterIndex = originDataGroups;
                    transporter.SetTeamNum(1);
                    logicalTransporters.Add(transporter);

                    originDataGroups++;
                }
            }
        }
    }

	#endregion

    /// <summary>
    /// Used when isTestReadDataFromFile is set. It works like ParseSoldierInfo, but the island
    /// file's data is cast directly to a unit type and no transporter index is assigned.
    /// </summary>
    private void ParseIslandDataInfo()
    {
        if (curGameMode == EGameMode.Operate)
            return;

        logicalTransporters.Clear();

        string islandFileName = LogicalWorld.Instance.GetIslandFileName(LogicalWorld.Instance.CurrentMapID);
        if (LogicalIslandDataReader.Reader.ReadIslandData(islandFileName, false))
        {
            LogicalIslandData data = LogicalIslandDataReader.Reader.GetIsLandData(islandFileName, false);
            if (data != null)
            {
                LogicalIslandSoldierGroup[] islandSoldierGroups = data.SoldierGroupList;
                int originDataGroups = 0;
                for (int i = 0; i < islandSoldierGroups.Length; ++i)
                {
                    LogicalIslandSoldierGroup islandSoldierGroup = islandSoldierGroups[i];

                    SoldierGroup logicalSoldierGroup = new SoldierGroup();
                    logicalSoldierGroup.MaxCount = (int)islandSoldierGroup.count;

                    logicalSoldierGroup.Type = (EUnitTypeID)islandSoldierGroup.data;

                    logicalSoldierGroup.Level = islandSoldierGroup.lvl + 1;
                    logicalSoldierGroup.LogicalSoldierGroup = new List<LogicalSoldier>();
                    InitGroupSoldier(logicalSoldierGroup.MaxCount, logicalSoldierGroup.LogicalSoldierGroup, originDataGroups, logicalSoldierGroup.Type, logicalSoldierGroup.Level);

                    logicalSoldierGroups.Add(logicalSoldierGroup);

                    LogicalTransporter transporter = null;
                    if(LogicalTypes.IsHero((int)logicalSoldierGroup.Type))
                    {
                        transporter = new LogicalHeroTransporter(EUnitTypeID.HeroBoat);
                    }
                    else
                    {
                        transporter = new LogicalTransporter(EUnitTypeID.Boat);
                    }

                    InitTransporterState(transporter);

                    transporter.SoldierGroupIndex = originDataGroups;
                    transporter.SetTeamNum(1);
                    logicalTransporters.Add(transporter);

                    originDataGroups++;
                }
            }
        }
    }

    /// <summary>
    /// Overwrites entry inGroupID in the island data the reader returns for the current map;
    /// nothing happens when the reader returns null.
    /// </summary>
    private void ResetIslandDataInfo(int inGroupID, LogicalIslandSoldierGroup islandSoldierGroup)
    {
        string islandFileName = LogicalWorld.Instance.GetIslandFileName(LogicalWorld.Instance.CurrentMapID);

        LogicalIslandData data = LogicalIslandDataReader.Reader.GetIsLandData(islandFileName, false);

        if (data != null)
        {
            data.SoldierGroupList[inGroupID] = islandSoldierGroup;
        }
    }

    /// <summary>
    /// Creates soldierCount members of one type, each with the group id and its own member index.
    /// An unknown type only logs a warning per member and adds nothing, so the group stays shorter
    /// than MaxCount.
    /// </summary>
    protected void InitGroupSoldier(int soldierCount, List<LogicalSoldier> logicalSoldierGroup, int groupId, EUnitTypeID soldierType, int level)
    {
        for (int actorMemeberIndex = 0; actorMemeberIndex < soldierCount; actorMemeberIndex++)
        {
            switch (soldierType)
            {
                case EUnitTypeID.Rifleman:
                    // The ids are narrowed to bytes, so a group id or member index above 255 keeps
                    // only its low 8 bits.
                    InitializeSoldier<LogicalRifleman>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Heavy:
                    InitializeSoldier<LogicalHeavy>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Healer:
                    InitializeSoldier<LogicalMedic>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Tank:
                    InitializeSoldier<LogicalTank>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Zooka:
                    InitializeSoldier<LogicalZooka>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Warrior:
                    InitializeSoldier<LogicalWarrior>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;

                // All eight hero types share the LogicalHeroGeneral class, built with the type id.
                case EUnitTypeID.GuanYu:
                case EUnitTypeID.ZhangFei:
                case EUnitTypeID.LiuBei:
                case EUnitTypeID.ZhangJiao:
                case EUnitTypeID.HuangGai:
                case EUnitTypeID.MengHuo:
                case EUnitTypeID.SunSX:
                case EUnitTypeID.SunCe:
                    InitializeHero(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level, soldierType);
                    break;
                default:
                    WICore.GeneralWarning(string.Format("Wrong soldier type [{0}] in InitGroupSoldier", (int)soldierType));
                    break;
            }
        }
    }

    /// <summary>
    /// Appends an empty group with the given type, count and level and returns it for
    /// CreateGroupSoldiers to fill; no transporter is created.
    /// </summary>
    public SoldierGroup CreateSoldierGroup(EUnitTypeID soldierType, int soldierNum, int soldierLevel, int groupId)
    {
        SoldierGroup logicalSoldierGroup = new SoldierGroup();
        logicalSoldierGroup.MaxCount = soldierNum;
        logicalSoldierGroup.Type = soldierType;
        logicalSoldierGroup.Level = soldierLevel;

        logicalSoldierGroup.LogicalSoldierGroup = new List<LogicalSoldier>();
        logicalSoldierGroups.Add(logicalSoldierGroup);
        return logicalSoldierGroup;
    }

    /// <summary>
    /// Public counterpart of InitGroupSoldier with the same type dispatch, for callers that fill a
    /// group created by CreateSoldierGroup.
    /// </summary>
    public void CreateGroupSoldiers(int SoldierNum, List<LogicalSoldier> logicalSoldierGroup, int groupId, EUnitTypeID soldierType, int level)
    {
        for (int actorMemeberIndex = 0; actorMemeberIndex < SoldierNum; actorMemeberIndex++)
        {
            switch (soldierType)
            {
                case EUnitTypeID.Rifleman:
                    InitializeSoldier<LogicalRifleman>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Heavy:
                    InitializeSoldier<LogicalHeavy>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Healer:
                    InitializeSoldier<LogicalMedic>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Tank:
                    InitializeSoldier<LogicalTank>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Zooka:
                    InitializeSoldier<LogicalZooka>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;
                case EUnitTypeID.Warrior:
                    InitializeSoldier<LogicalWarrior>(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level);
                    break;

                case EUnitTypeID.GuanYu:
                case EUnitTypeID.ZhangFei:
                case EUnitTypeID.LiuBei:
                case EUnitTypeID.ZhangJiao:
                case EUnitTypeID.HuangGai:
                case EUnitTypeID.MengHuo:
                case EUnitTypeID.SunSX:
                case EUnitTypeID.SunCe:
                    InitializeHero(logicalSoldierGroup, (byte)groupId, (byte)actorMemeberIndex, level, soldierType);
                    break;
                default:
                    WICore.GeneralWarning(string.Format("Wrong soldier type [{0}] in CreateGroupSoldiers", (int)soldierType));
                    break;
            }
        }
    }

    /// <summary>
    /// Replaces group inGroupID with the contents of islandSoldierGroup. The island data entry is
    /// updated, the old members are destroyed as actors, and the group is rebuilt, initialised by
    /// the map loader and hidden. An id outside the list changes nothing.
    /// </summary>
    public void ResetGroupSoldier(int inGroupID, LogicalIslandSoldierGroup islandSoldierGroup)
    {
        int groupIndex = 0;
        for (int i = 0; i < logicalSoldierGroups.Count; i++)
        {
            SoldierGroup logicalSoldierGroup = logicalSoldierGroups[i];
            // groupIndex always equals i here, so this matches the list position.
            if (groupIndex == inGroupID)
            {
                //先把岛文件修改掉
                ResetIslandDataInfo(inGroupID, islandSoldierGroup);
                //先删除原先的小怪
                for (int j = 0; j < logicalSoldierGroup.LogicalSoldierGroup.Count; j++)
                {
                    LogicalSoldier soldier = logicalSoldierGroup.LogicalSoldierGroup[j];
                    LogicalWorld.Instance.DestroyActor(soldier);
                }

                logicalSoldierGroup.LogicalSoldierGroup.Clear();
                logicalSoldierGroup.MaxCount = islandSoldierGroup.count;

                logicalSoldierGroup.Type = LogicalDeploymentManager.Instance.GetSoldierType(islandSoldierGroup.data);
                logicalSoldierGroup.Level = islandSoldierGroup.lvl + 1;

                InitGroupSoldier(logicalSoldierGroup.MaxCount, logicalSoldierGroup.LogicalSoldierGroup, inGroupID, logicalSoldierGroup.Type, logicalSoldierGroup.Level);
				LogicalMapLoader.Instance.InitializeGroupSoldier(inGroupID, logicalSoldierGroup.LogicalSoldierGroup, 1);
                for (int j = 0; j < logicalSoldierGroup.LogicalSoldierGroup.Count; ++j)
                {
                    LogicalSoldier s = logicalSoldierGroup.LogicalSoldierGroup[j];
                    s.SetDrawableActive(false);
                }
                break;
            }
            ++groupIndex;
        }

    }

    /// <summary>
    /// T needs a parameterless constructor; the soldier's data is assembled before it joins the
    /// group.
    /// </summary>
    private void InitializeSoldier<T>(List<LogicalSoldier> group, byte groupId, byte memberId, int level) where T : LogicalSoldier, new()
    {
        T s = new T();
        s.SetGroupAndMemberId(groupId, memberId);
        s.SetGroupLevel(level);
        LogicalMapLoader.Instance.AssembleDataForSoldier(s);
        group.Add(s);
    }

    private void InitializeHero(List<LogicalSoldier> group, byte groupId, byte memberId, int level, EUnitTypeID id)
    {
        LogicalHeroGeneral s = new LogicalHeroGeneral(id);
        s.SetGroupAndMemberId(groupId, memberId);
        s.SetGroupLevel(level);
        LogicalMapLoader.Instance.AssembleDataForSoldier(s);
        group.Add(s);
    }

    #endregion

    #region 请求进行游戏主动要求

    /// <summary>
    /// 请求投降，进入结算阶段
    /// </summary>
    public void RequireSurrender()
    {
        // Ignored outside BeforeBattle and InBattle, and while a delayed end is already counting
        // down, so repeated requests do not restart the 30-frame delay. The match then ends as a
        // defeat when Update runs the countdown out.
        if ((matchStatus != EMatchStatus.BeforeBattle &&
            matchStatus != EMatchStatus.InBattle) ||
            curDelayEndGameFrameNums > 0)
        {
            return;
        }
        DelayEndMatch();
    }

    /// <summary>
    /// 请求撤退，进入结算阶段
    /// </summary>
    public void RequireRetreat()
    {
        // Orders every valid attacking soldier back to its group's transporter and switches to
        // Retreating. Update ends the match once IsRetreatComplete reports that all of them are
        // back.
        if (matchStatus != EMatchStatus.BeforeBattle &&
            matchStatus != EMatchStatus.InBattle)
        {
            return;
        }

        int groupIndex = 0;
        for (int i = 0; i < logicalSoldierGroups.Count; i++)
        {
            SoldierGroup soldierGroup = logicalSoldierGroups[i];
            // Group i uses transporter i, relying on the index alignment the readers keep.
            LogicalTransporter transporter = logicalTransporters[groupIndex];
            // memberIndex counts only valid soldiers, so survivors fill formation slots 0, 1, 2
            // and so on without gaps.
            int memberIndex = 0;

            for (int j = 0; j < soldierGroup.LogicalSoldierGroup.Count; j++)
            {
                LogicalSoldier soldier = soldierGroup.LogicalSoldierGroup[j];
                if (!soldier.IsValidTarget())
                {
                    continue;
                }

                //计算人的撤退目的地
                HundredfoldIntPosition movePos = transporter.GatePointPosition;

                // The formation slot is computed from the transporter's location plus its start
                // offset and heading, then lifted to the transporter's height; tanks are placed
                // 1.5 times as high.
                HundredfoldIntPosition transformArrayPos = LogicalSkillManager.Instance.TheGunBoat.CalcDeployFormationPos(soldier.DeploymentGroupId, memberIndex, transporter.Location + transporter.GetSoldierFormationStartPointOffset(false), transporter.MoveForwardAngle, false);
                transformArrayPos.T = transporter.transporterHeight;
                if (soldier is LogicalTank)
                {
                    transformArrayPos.T = (int)(transformArrayPos.T * 1.5);
                }

                soldier.RetreatMove(movePos, transformArrayPos);

                memberIndex++;
            }
            groupIndex++;
        }

        matchStatus = EMatchStatus.Retreating;
        if (EventMatchStatusChanged != null)
        {
            EventMatchStatusChanged(matchStatus);
        }

        isDuringRetreat = true;
    }

    /// <summary>
    /// 判断撤退是否已经完毕
    /// </summary>
    /// <returns></returns>
    protected bool IsRetreatComplete()
    {
        // Returns true once no valid soldier in SoldierList is still retreating. An empty list, or
        // one with no retreating soldiers, counts as complete.
        if (!isDuringRetreat)
        {
            return false;
        }

        bool retreatComplete = true;
        for (int i = 0; i < SoldierList.Count; i++)
        {
            LogicalSoldier soldier = SoldierList[i];
            if (!soldier.IsValidTarget())
            {
                continue;
            }

            //正在撤退并且未达终点
            if (soldier.ShouldRetreat() && !soldier.IsFinishRetreat())
            {
                retreatComplete = false;
                break;
            }
        }
        return retreatComplete;
    }

    /// <summary>
    /// 停止回放，进入结算阶段
    /// </summary>
    public void StopReplay()
    {
        if (curGameMode != EGameMode.Replay &&
            matchStatus != EMatchStatus.InBattle)
        {
            return;
        }
        // Ends with MR_None; EndMatch ignores the call unless the match is in a running status.
        EndMatch(EMatchResult.MR_None);
    }

    #endregion

    #region IsXXX

    public bool IsScout()
    {
        return curGameMode == EGameMode.Scout;
    }

    public bool IsAttack()
    {
        return curGameMode == EGameMode.Attack;
    }

    public bool IsOperate()
    {
        return curGameMode == EGameMode.Operate;
    }

    #endregion

    #region 调试、开发模式下的调用实现

    /// <summary>
    /// Selecting the same unit again toggles its debug display; selecting another unit turns the
    /// old one off and the new one on.
    /// </summary>
    public void DebugDisplayTarget(LogicalUnit inTargetUnit)
    {
        if (displayDebugUnit != null)
        {
            if (displayDebugUnit == inTargetUnit)
            {
                displayDebugUnit.DisplayDebug = !displayDebugUnit.DisplayDebug;
            }
            else
            {
                displayDebugUnit.DisplayDebug = false;
                inTargetUnit.DisplayDebug = true;
            }
        }
        else
        {
            inTargetUnit.DisplayDebug = true;
        }
        displayDebugUnit = inTargetUnit;
    }
    #endregion


    #region 视图-逻辑坐标转换部分(待Refactor)需要重构

    /// <summary>
    /// Searches buildings only when the navigation grid is blocked at the cell, and returns the
    /// first one whose blocking area covers it.
    /// </summary>
    protected LogicalBuilding GetBuildingAtPos(HundredfoldIntPosition inTargetPos)
    {
        LogicalCore.DoubledGridPosition doubledPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(inTargetPos);
        if (LogicalNaviGrid.Instance.IsBlockedAt(doubledPos.P, doubledPos.Q))
        {
            for (int i = 0; i < BuildingList.Count; i++)
            {
                LogicalBuilding b = BuildingList[i];
                if (b.InMyBlockingArea(doubledPos.P, doubledPos.Q))
                    return b;
            }
        }
        return null;
    }


    //该函数依赖于视图，调用必须通过上层接口 GetUnitAtPosition, 该函数的实现过于耗时，需要深入分析优化。
    public LogicalUnit GetSelectableUnitAtPos(HundredfoldIntPosition inTargetPos)
    {
        // A blocked cell is resolved to a building, then to an obstacle. Otherwise, or if nothing
        // claims the cell, the lookup falls back to a soldier within 2 cells.
        LogicalCore.DoubledGridPosition doubledPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(inTargetPos);
        if (LogicalNaviGrid.Instance.IsBlockedAt(doubledPos.P, doubledPos.Q))
        {
            for (int i = 0; i < BuildingList.Count; i++)
            {
                LogicalBuilding b = BuildingList[i];
                if (b.InMyBlockingArea(doubledPos.P, doubledPos.Q))
                    return b;
            }

            for (int i = 0; i < GameObstacleList.Count; i++)
            {
                LogicalObstacle o = GameObstacleList[i];
                if (o.InMyBlockingArea(doubledPos.P, doubledPos.Q))
                    return o;
            }
        }

        return GetSoldierAtPos(inTargetPos, 2);
    }

    /// <summary>
    /// Soldiers are looked for only on unblocked cells, and the first one in list order within
    /// checkRange on both axes wins. Example: with checkRange 2, a soldier at P+2, Q-1 matches,
    /// while one at P+3 does not.
    /// </summary>
    public LogicalSoldier GetSoldierAtPos(HundredfoldIntPosition inTargetPos, int checkRange = 0)
    {
        LogicalCore.DoubledGridPosition doubledPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(inTargetPos);
        if (!LogicalNaviGrid.Instance.IsBlockedAt(doubledPos.P, doubledPos.Q))
        {
            for (int i = 0; i < SoldierList.Count; i++)
            {
                LogicalSoldier soldier = SoldierList[i];
                LogicalCore.DoubledGridPosition inSoldierDoubledGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(soldier.Location);
                if (Math.Abs(inSoldierDoubledGridPos.P - doubledPos.P) <= checkRange && Math.Abs(inSoldierDoubledGridPos.Q - doubledPos.Q) <= checkRange)
                    return soldier;
            }
        }

        return null;
    }

    //该函数依赖于视图，调用必须通过上层接口 GetUnitAtPosition, 该函数的实现过于耗时，需要深入分析优化。
    public LogicalUnit GetUnitAtPos(HundredfoldIntPosition inTargetPos, int inCheckRange = 0)
    {

        // Soldiers take precedence. Buildings are then tried by blocking cell and finally by
        // clickable collision region, and traps are never returned by that last check.
        LogicalUnit unit = GetSoldierAtPos(inTargetPos, inCheckRange);
        if (unit == null)
        {
            unit = GetBuildingAtPos(inTargetPos);
            if (unit != null)
                return unit;

            for (int i = 0; i < BuildingList.Count; i++)
            {
                LogicalBuilding b = BuildingList[i];
                if (b.IsClickedInCollisionRegion(inTargetPos) && !(b is LogicalTrap))
                    return b;
            }
        }

        return unit;
    }

    /// <summary>
    /// The unit at the position that is hostile to the given side (for Satellite, any unit).
    /// </summary>
    public LogicalUnit GetUnitAtPos(HundredfoldIntPosition inTargetPos, LogicalTypes.ETeamID inSide)
    {
        LogicalUnit unit = GetUnitAtPos(inTargetPos);
        return (unit != null && (inSide == LogicalTypes.ETeamID.TeamID_Satellite || unit.GetTeamNum() != (int)inSide)) ? unit : null;
    }

    /// <summary>
    /// Unlike the other lookups, this one does not consult the navigation grid first.
    /// </summary>
    public LogicalObstacle GetObstacleAtPos(HundredfoldIntPosition inTargetPos)
    {
        for (int i = 0; i < GameObstacleList.Count; i++)
        {
            LogicalObstacle o = GameObstacleList[i];
            LogicalCore.DoubledGridPosition doubledPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(inTargetPos);
            if (o.InMyBlockingArea(doubledPos))
                return o;
        }
        return null;
    }

    //根据部队组ID获取该部队组第一个部队 --当前配兵界面调用
    public LogicalSoldier GetSoldierByGroupID(int inGroupID)
    {
        // Out-of-range ids and empty groups both give null.
        if ((inGroupID < 0) || (inGroupID >= logicalSoldierGroups.Count))
            return null;

        if (logicalSoldierGroups[inGroupID].LogicalSoldierGroup.Count > 0)
            return logicalSoldierGroups[inGroupID].LogicalSoldierGroup[0];
        else
            return null;
    }

    /// <summary>
    /// Searches only the first SoldierGroupsDeployed slots, so the index returned is the deployment
    /// order. -1 means the group was not deployed or the array does not exist yet.
    /// </summary>
    public int GetGroupSoldierDeployedOrder(int groupId)
    {
        if(deployedGroupIds == null)
        {
            WICore.GeneralError(string.Format("In LogicalGame.GetGroupSoldierDeployedOrder(), deployedGroupIds = null!"));
            return -1;
        }

        for(int i=0; i<LogicalDeploymentManager.Instance.SoldierGroupsDeployed; ++i)
        {
            if (groupId == deployedGroupIds[i])
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Running out of time favours the defender: victory in Defence games, defeat otherwise.
    /// </summary>
    private void TimeOutToEndMatch()
    {
        if (curGameType == EGameplayMode.Defence)
            EndMatch(EMatchResult.MR_Victory);
        else
            EndMatch(EMatchResult.MR_Defeat);
    }

    #endregion

    /// <summary>
    /// Does nothing when the GUI has no current camera controller.
    /// </summary>
    private void NotifyCameraZoomOutMax()
    {
        CameraController camera = GUIManager.Instance.GetCurrentCameraController();
        if (camera != null)
        {
            camera.BeginZoomOut();
        }
    }

    /// <summary>
    /// Acts only from BeforeBattle, InBattle or Retreating, and sets BattleEnded first, so later
    /// calls from timeouts, countdowns or destroyed units are ignored.
    /// </summary>
    public virtual void EndMatch(EMatchResult result)
    {
        if (matchStatus == EMatchStatus.BeforeBattle || matchStatus == EMatchStatus.InBattle || matchStatus == EMatchStatus.Retreating)
        {
            matchStatus = EMatchStatus.BattleEnded;
            matchResult = result;

            for (int i = 0; i < SoldierList.Count; i++)
            {
                LogicalSoldier s = SoldierList[i];
                s.OnMatchEnd();
            }

            for (int i = 0; i < BuildingList.Count; i++)
            {
                LogicalBuilding b = BuildingList[i];
                b.OnMatchEnd();
            }
            if (EventMatchStatusChanged != null)
            {
                EventMatchStatusChanged(matchStatus);
            }
            // The sync manager learns the result after the units and listeners have seen the
            // status change.
            syncManager.EndMatch(result);
            if (result == EMatchResult.MR_Victory)
            {
                // Victory either starts the explosion sequence driven by Update or, when
                // explosions are off, reports it finished at once; in both cases the camera zooms
                // out.
                if (allowMatchEndBuildingExplode)
                {
                    startMatchEndBuildingExplode = true;
                }
                else
                {
                    NotifyBuildingExplodeForVictoryFinished();
                }

                NotifyCameraZoomOutMax();
            }
            else
            {
                // Defeat or MR_None raises the cloud-closing event only outside Replay, and only
                // if the battle never began.
                if (CurrentGameMode != EGameMode.Replay)
                {
                    if (!LogicalWorld.Instance.Game.HasEnterBeginBattle)
                        NotifyCloseCloudForDefeat();
                }
            }

            // Recorded after all notifications and kept through Reset.
            lastMatchMapID = LogicalWorld.Instance.CurrentMapID;
            lastMatchResult = result;
        }
    }

    private void NotifyBuildingExplodeForVictoryFinished()
    {
        if (OnBuildingExplodeForVictoryFinished != null)
            OnBuildingExplodeForVictoryFinished();
    }

    private void NotifyCloseCloudForDefeat()
    {
        if (OnCloseCloudForDefeat != null)
            OnCloseCloudForDefeat();
    }

    public void PlayCameraShake(CameraShakeParam param)
    {
        if (OnPlayShake != null)
            OnPlayShake(param);
    }
    /// <summary>
    /// Starts the 30-frame countdown that Update turns into a defeat. It does not check the match
    /// status itself.
    /// </summary>
    private void DelayEndMatch()
    {
        curDelayEndGameFrameNums = TimeInMillisecondToFrameCount(defeatDelayEndTimeInSeconds * WorldGravity);
    }

    /// <summary>
    /// Runs one logical frame in a fixed order: battle start, sync update, end-of-match checks,
    /// explosions, then path searches. The queued searches therefore see the state after this
    /// frame's sync.
    /// </summary>
    public override void Update()
    {
        LogicalTreeManager.Instance.WindBlowing();
        if (matchStatus == EMatchStatus.BeforeBattle)
        {
            // With 1212 before-battle frames, the battle begins at frame 1212 even if nothing was
            // deployed.
            if (LogicalWorld.Instance.FrameCount >= gameBeforeBattleFramesTotal)
                BeginBattle();
        }

        if (syncManager != null)
        {
            WIProfiler.BeginSample("syncManager.Update");

            syncManager.Update();

            WIProfiler.EndSample();
        }
        if (matchStatus == EMatchStatus.InBattle || matchStatus == EMatchStatus.BeforeBattle || matchStatus == EMatchStatus.Retreating)
        {
            // End conditions are checked only in Attack and Replay. The countdown takes precedence
            // over the retreat check, and the retreat check over the timeout. Example: with a
            // total of 7272 and firstFrameOfInBattle 1212, the match times out at frame 8483.
            if (CurrentGameMode == EGameMode.Attack || CurrentGameMode == EGameMode.Replay)
            {
                if (curDelayEndGameFrameNums > 0)
                {
                    --curDelayEndGameFrameNums;
                    if (curDelayEndGameFrameNums == 0)
                    {
                        EndMatch(EMatchResult.MR_Defeat);
                    }
                }
                else if (isDuringRetreat)
                {
                    if (IsRetreatComplete())
                    {
                        // A retreat after the battle began waits out the 30-frame delay; one
                        // during the prelude ends in defeat at once.
                        if (matchStatus != EMatchStatus.BeforeBattle && hasEnterBeginBattle)
                        {
                            DelayEndMatch();
                        }
                        else
                        {
                            EndMatch(EMatchResult.MR_Defeat);
                        }
                    }
                }
                else if (LogicalWorld.Instance.FrameCount >= GameInBattleFramesTotal + firstFrameOfInBattle - 1)
                    TimeOutToEndMatch();
            }
        }

        if (startMatchEndBuildingExplode)
        {
            // The decrement happens before the test, so a counter of 0 fires on the first frame
            // and a reload of 9 fires every 10 frames.
            if ((--curBuildingExplodeIntervalFrame) < 0)
            {
                if (ChooseBuilding2Explode())
                {
                    curBuildingExplodeIntervalFrame = buildingExplodeIntervalFrame;
                }
                else
                {
                    // With no building left to explode, the sequence ends and reports that it has
                    // finished.
                    startMatchEndBuildingExplode = false;
                    NotifyBuildingExplodeForVictoryFinished();
                }
            }
        }

        #region Update PathFinding Queue

        // Both counters restart only here, so searches other code makes between Updates share the
        // count left after the last drain.
        pathFindingRawCountForCurrentFrame = 0;

        pathFindingCountForCurrentFrame = 0;
        // Stops after 10 counted searches. Entries whose soldier is no longer valid or has no
        // request are dropped without counting, and same-cell requests are answered without
        // counting.
        while (pathFindingCountForCurrentFrame < maxPathFindingPerLogicalFrame && pathFindingQueue.Count > 0)
        {
            LogicalSoldier s = pathFindingQueue.Dequeue();
            if (s.IsValid() && s.PathFindingInformation != null)
            {
                // Requests run with immediate and count both true, so each one uses the budget and
                // never comes back Queued.
                s.PathFindingInformation.Summary = FindPathByPosition(s.PathFindingInformation.Start, s.PathFindingInformation.End, ref s.PathFindingInformation.Result, true, true);
            }
        }

        #endregion

    }

    /// <summary>
    /// Explodes one building picked uniformly from those that can explode at game end, using the
    /// logical random generator when there is more than one. Returns false when none remain.
    /// </summary>
    protected bool ChooseBuilding2Explode()
    {
        bool resultChooseSuccess = false;

        List<LogicalBuilding> ableToExplodeBuildings = new List<LogicalBuilding>();
        for (int i = 0; i < BuildingList.Count; ++i)
        {
            LogicalBuilding building = BuildingList[i];
            if (!building.CanExplodeWhenGameFinished())
            {
                continue;
            }
            ableToExplodeBuildings.Add(building);
        }
        if (ableToExplodeBuildings.Count == 0)
        {
            return resultChooseSuccess;
        }
        if (ableToExplodeBuildings.Count == 1)
        {
            LogicalBuilding buildingWillExplode = ableToExplodeBuildings[0];
            buildingWillExplode.Explode();
            resultChooseSuccess = true;
        }
        else
        {
            // The bound check guards the index, and the loop below then explodes the element at
            // that position.
            uint randomIndex = LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint)ableToExplodeBuildings.Count);
            if (randomIndex >= ableToExplodeBuildings.Count)
            {
                WICore.GeneralError(string.Format("RandomNumberGenerator error, out of bounds."));
                return false;
            }
            int counter = 0;
            for (int i = 0; i < ableToExplodeBuildings.Count; ++i)
            {
                LogicalBuilding building = ableToExplodeBuildings[i];
                if (counter == randomIndex)
                {
                    resultChooseSuccess = true;
                    building.Explode();
                    break;
                }
                counter++;
            }
        }

        return resultChooseSuccess;
    }

    #region PathFinding

    /// <summary>
    /// Enqueue Path finding request for a soldier
    /// the previous path finding request for this soldier would be dismissed
    /// </summary>
    /// <param name="s"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="action"></param>
    /// <param name="extraInfo"></param>
    public void PathFindingEnqueue(LogicalSoldier s, HundredfoldIntPosition start, HundredfoldIntPosition end, PostPathFindingAction action, object extraInfo = null)
    {
        if (s == null)
        {
            return;
        }
        // A soldier without a request gets one from the pool and joins the queue.
        if (s.PathFindingInformation == null)
        {
            s.PathFindingInformation = LogicalWorld.Instance.Game.GetPendingPathFindingInfomationFromPool(start, end, action, extraInfo);
            pathFindingQueue.Enqueue(s);
        }
        else if (s.PathFindingInformation.Summary == EFindPathSummary.Queued)
        {
            // Still queued: only the parameters are replaced, so the soldier is not queued twice
            // and the newest target wins.
            s.PathFindingInformation.SetInfo(start, end, action, extraInfo);

        }
        else
        {
            // A request that already has a result is reused, and the soldier is queued again.
            s.PathFindingInformation.SetInfo(start, end, action, extraInfo);
            pathFindingQueue.Enqueue(s);
        }
    }

    /// <summary>
    /// Counts against the frame budget. Once 10 counted searches have run, it returns Queued
    /// without searching, and the caller has to try again later.
    /// </summary>
    public EFindPathSummary FindPathQueueably(HundredfoldIntPosition startPosition, HundredfoldIntPosition goalPosition, ref List<HundredfoldIntPosition> findPathResult)
    {
        return FindPathByPosition(startPosition, goalPosition, ref findPathResult, false, true);
    }

    /// <summary>
    /// Always searches, ignoring the budget; with count false it raises only the raw count. An
    /// immediate call should never come back Queued, so that answer is logged and treated as
    /// failure.
    /// </summary>
    public bool FindPathImmediately(HundredfoldIntPosition startPosition, HundredfoldIntPosition goalPosition, ref List<HundredfoldIntPosition> findPathResult, bool count = false)
    {

        EFindPathSummary summary = FindPathByPosition(startPosition, goalPosition, ref findPathResult, true, count);
        switch (summary)
        {
            case EFindPathSummary.Found:
                return true;
            case EFindPathSummary.Failed:
                return false;
            default:
                WICore.GeneralError(string.Format("In LogicalGame.FindPathImmediatelyByPosition(), path finding get queued even parameter immediate is true!"));
                return false;
        }
    }

    /// <summary>
    /// Converts both positions to doubled-grid cells, runs the grid search and turns the node list
    /// back into positions, trimming the first and last node when they would make the walker step
    /// backwards. The result list is created or cleared first, so it never keeps an earlier path.
    /// </summary>
    protected EFindPathSummary FindPathByPosition(HundredfoldIntPosition startPosition, HundredfoldIntPosition goalPosition, ref List<HundredfoldIntPosition> findPathResult,bool immediately, bool count)
    {
        LogicalCore.DoubledGridPosition start = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(startPosition);
        LogicalCore.DoubledGridPosition end = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(goalPosition);
        if (findPathResult == null)
        {
            findPathResult = new List<HundredfoldIntPosition>(pathFinder.PathFindingResult.Count);
        }
        else
        {
            findPathResult.Clear();
        }

        // Same cell: different exact positions give the direct two-point path, and identical
        // positions fail. Neither case uses the budget.
        if (start == end)
        {
            if (startPosition != goalPosition)
            {
                findPathResult.Add(startPosition);
                findPathResult.Add(goalPosition);
                return EFindPathSummary.Found;
            }
            else
                return EFindPathSummary.Failed;
        }

        if (!immediately)
        {
            if (pathFindingCountForCurrentFrame >= maxPathFindingPerLogicalFrame)
                return EFindPathSummary.Queued;
        }


        // The raw count includes every real search; the budgeted count includes only those made
        // with count true.
        pathFindingRawCountForCurrentFrame++;
        if (count)
        {
            pathFindingCountForCurrentFrame++;
        }

        bool result = pathFinder.FindPathByGrid(start, end);

        if (result)
        {
            int begin = 0;

            // Reads the first two nodes, so a successful search needs to yield at least two.
            HundredfoldIntPosition pos0 = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(pathFinder.PathFindingResult[0]);
            HundredfoldIntPosition pos1 = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(pathFinder.PathFindingResult[1]);
            HundredfoldIntPosition d1 = pos0 - startPosition;
            HundredfoldIntPosition d2 = pos1 - pos0;
            if (startPosition != pos0)
            {
                int dotProduct = d1.R * d2.R + d1.S * d2.S;
                findPathResult.Add(startPosition);
                // A negative dot product means the first node lies behind the start along the
                // path. Example: start (150,0), first node (100,0) and second node (200,0) give d1
                // = (-50,0) and d2 = (100,0); the dot product is -5000, so the first node is
                // skipped.
                if (dotProduct >= 0)
                    begin = 0;
                else
                    begin = 1;
            }

            // Adds every node except the last; the last node is decided below.
            for (int i = begin; i < pathFinder.PathFindingResult.Count - 1; i++)
            {
                findPathResult.Add(LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(pathFinder.PathFindingResult[i]));
            }

            pos0 = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(pathFinder.PathFindingResult[pathFinder.PathFindingResult.Count - 2]);
            pos1 = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(pathFinder.PathFindingResult[pathFinder.PathFindingResult.Count - 1]);
            d1 = pos1 - pos0;
            d2 = goalPosition - pos1;
            if (pos1 != goalPosition)
            {
                int dotProduct = d1.R * d2.R + d1.S * d2.S;
                // The last node is kept only if going on from it to the goal does not turn back;
                // the exact goal is then always appended.
                if (dotProduct >= 0)
                    findPathResult.Add(LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(pathFinder.PathFindingResult[pathFinder.PathFindingResult.Count - 1]));
            }
            findPathResult.Add(goalPosition);

            return EFindPathSummary.Found;
        }

        return EFindPathSummary.Failed;
    }

    #endregion

    #region soldier or building destroyed

    /// <summary>
    /// 战斗有关的逻辑. 以及结束rounds.
    /// </summary>
    public void UnitDestroyed(LogicalUnit logicalUnit)
    {
        // Handles a destroyed unit. Units with one of three data values end the match at once,
        // with the winner decided by isMainBaseDestroyedVictory. An attacking soldier is removed
        // from its group, and when no group members remain the match either starts the delayed
        // defeat or ends in victory.
        if (logicalUnit != null)
        {
            if (logicalUnit.data == 1000000 ||
                logicalUnit.data == 1000027 ||
                logicalUnit.data == 1000025)
            {
                // With status None these units end nothing, but the method still returns without
                // touching the groups.
                if (matchStatus != EMatchStatus.None)
                {
                    if (isMainBaseDestroyedVictory)
                        EndMatch(EMatchResult.MR_Victory);
                    else
                        EndMatch(EMatchResult.MR_Defeat);
                }
                return;
            }
        }

        LogicalSoldier logicalSoldier = logicalUnit is LogicalSoldier ? (LogicalSoldier)logicalUnit : null;
        if (logicalSoldierGroups != null && logicalSoldier != null)
        {
            // Team-0 soldiers are not in the attacking groups, so they are ignored.
            if (logicalUnit.GetTeamNum() == 0)
            {
                return;
            }
            int damagedLeftCount = 0;
            // Every group is searched, and damagedLeftCount sums the remaining members of all
            // groups.
            for (int i = 0; i < logicalSoldierGroups.Count; ++i)
            {
                SoldierGroup group = logicalSoldierGroups[i];
                if (group.LogicalSoldierGroup.Contains(logicalSoldier))
                {
                    group.LogicalSoldierGroup.Remove(logicalSoldier);
                }
                damagedLeftCount = damagedLeftCount + group.LogicalSoldierGroup.Count;
            }
            OnSoldierGroupChanged();

            if (matchStatus != EMatchStatus.None && damagedLeftCount == 0)
            {
                // Losing every attacker ends in defeat after the 30-frame delay when destroying
                // the special units means victory, and in immediate victory otherwise.
                if (isMainBaseDestroyedVictory)
                {
                    LogicalWorld.Instance.Game.DelayEndMatch();
                }
                else
                {
                    EndMatch(EMatchResult.MR_Victory);
                }
            }
        }
    }
    #endregion

    public void SetDeployedGroupId(int index, int groupId)
    {
        // Indices past the array end are ignored; the array exists only after StartMatch has built
        // the groups.
        if (index >= deployedGroupIds.Length)
            return;

        deployedGroupIds[index] = groupId;
    }

    #region 兵种部署优先级
    private List<SoldierAttackedPriority> soldierAttackedPriorityList = new List<SoldierAttackedPriority>();

    public int GetSoldierAttackedPriority(EUnitTypeID soldierType)
    {
        // Linear search; types missing from the constructor's list get 0.
        for (int index = 0; index < soldierAttackedPriorityList.Count; ++index)
        {
            SoldierAttackedPriority attackedPriority = soldierAttackedPriorityList[index];
            if (attackedPriority.type == soldierType)
            {
                return attackedPriority.priority;
            }
        }
        return 0;
    }
    #endregion

    #region 海滩方向

    public void InitBeachDirection(HundredfoldIntPosition pos)
    {
        // A position with R greater than S selects the (1,0) axis and BD_DownRight; ties and
        // larger S select (0,1) and BD_DownLeft. Example: (300,100) gives DownRight and (100,100)
        // gives DownLeft.
        if (pos.R > pos.S)
        {
            beachDirection.R = 1;
            beachDirection.S = 0;
            beachDir = BeachDirectionType.BD_DownRight;
        }
        else
        {
            beachDirection.R = 0;
            beachDirection.S = 1;
            beachDir = BeachDirectionType.BD_DownLeft;
        }
    }

    #endregion

    #region 建筑摆放合法性计算

    /// <summary>
    /// A footprint can be placed only if its area lies inside the base grid, every covered cell has
    /// type TreeAbleToBuild, and it overlaps no building or obstacle.
    /// </summary>
    public bool CreateBuildingPositionTest(int startX, int startY, int floorSpaceWidth, int floorSpaceHeight)
    {
        bool result = true;

        float minX, maxX, minY, maxY;
        LogicalCore.GetCreateBuildingArea(startX, startY, floorSpaceWidth, floorSpaceHeight, out minX, out maxX, out minY, out maxY);
        if (minX < 0 || maxX >= LogicalCore.BaseGridWidth ||
            maxY >= LogicalCore.BaseGridHeight || minY < 0)
        {
            return false;
        }

        // Cells are scanned over [minX, maxX) and [minY, maxY), with the float bounds truncated to
        // ints.
        for (int x = (int)minX; x < (int)maxX; ++x)
        {
            for (int y = (int)minY; y < (int)maxY; ++y)
            {
                if (LogicalMapLoader.Instance.GetAreaTypeAt(x, y) != HomeAreaType.TreeAbleToBuild)
                {
                    return false;
                }
            }
        }

        for (int i = 0; i < BuildingList.Count; i++)
        {
            LogicalUnit building1 = BuildingList[i];
            if (IntersectTest(building1, startX, startY, floorSpaceWidth, floorSpaceHeight))
            {
                result = false;
                break;
            }
        }

        for (int i = 0; i < GameObstacleList.Count; i++)
        {
            LogicalUnit gameObstacle = GameObstacleList[i];
            if (IntersectTest(gameObstacle, startX, startY, floorSpaceWidth, floorSpaceHeight))
            {
                result = false;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Rectangles that only share an edge do not overlap, because the tests use &gt;= and &lt;=;
    /// for example, maxX1 = 10 and minX2 = 10 give false. A null unit never intersects.
    /// </summary>
    private bool IntersectTest(LogicalUnit building1, int x, int y, int floorSpaceWidth, int floorSpaceHeight)
    {
        if (building1 != null)
        {
            float minX1, maxX1, minY1, maxY1;
            LogicalCore.GetCreateBuildingArea(building1.x, building1.y, building1.GetFloorSpaceWidth(), building1.GetFloorSpaceHeight(), out minX1, out maxX1, out minY1,
                out maxY1);

            float minX2, maxX2, minY2, maxY2;
            LogicalCore.GetCreateBuildingArea(x, y, floorSpaceWidth, floorSpaceHeight, out minX2, out maxX2, out minY2,
                out maxY2);
            if (minX1 >= maxX2 ||
                maxX1 <= minX2 ||
                minY1 >= maxY2 ||
                maxY1 <= minY2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    protected void InitTransporterState(LogicalTransporter transporter)
    {
        HundredfoldIntPosition shipFlippedShadowPos = new HundredfoldIntPosition(-9999, -9999, -9999);
        transporter.Location = shipFlippedShadowPos;
        HundredfoldIntPosition goalLeftPoint;
        goalLeftPoint = new HundredfoldIntPosition();
        HundredfoldIntPosition goalRightPoint;
        goalRightPoint = new HundredfoldIntPosition();
        LogicalMapLoader.Instance.GetShipLandingLine(0, out goalLeftPoint, out goalRightPoint);
        if (goalLeftPoint.R == 0 && goalLeftPoint.S == 0 && goalLeftPoint.T == 0)
        {
            WICore.InternalWarning(string.Format("GetShipLandingLine failed by index {0} in InitTransporterState", 0));
            return;
        }

        transporter.MoveForwardAngle = LogicalCore.AdjustAngle(ref goalLeftPoint, ref goalRightPoint);

        HundredfoldIntPosition planeUsualPosition;
        planeUsualPosition = new HundredfoldIntPosition();
        // Midpoint of the landing line. Example: left (100,200) and right (300,400) give
        // (200,300).
        planeUsualPosition.R = (goalRightPoint.R + goalLeftPoint.R) / 2;
        planeUsualPosition.S = (goalRightPoint.S + goalLeftPoint.S) / 2;

        HundredfoldIntPosition shipLandedPoint = transporter.CalcLandedPoint(planeUsualPosition, goalLeftPoint, goalRightPoint, true);
        HundredfoldIntPosition falseShipOrigin = transporter.CalcLandedFromPoint(shipLandedPoint, goalLeftPoint, goalRightPoint);

        HundredfoldIntPosition temp = shipLandedPoint - falseShipOrigin;

        vector forwardDir = new vector((float)temp.R, (float)temp.S, (float)temp.T);
        forwardDir.Normalize(1e-08f);

        transporter.MoveForwardDir = forwardDir;

        // Location is set to the start point only after the heading has been computed from it.
        transporter.Location = falseShipOrigin;
        transporter.LocalRotation.Y = transporter.MoveForwardAngle;
        transporter.LandedPosition = planeUsualPosition;
        transporter.SelfLandedPosition = shipLandedPoint;
    }

    #endregion

    #region 核心亮点逻辑：预演(旧版本软空降)操作逻辑

    /// <summary>
    /// 核心亮点逻辑部署函数
    /// </summary>
    /// <param name="groupId">部队组唯一ID</param>
    /// <param name="clickPosition">部署目标点</param>
    public bool DeployTransporter(int groupId, HundredfoldIntPosition clickPosition, int durationFrameCount)
    {
        // Starts the battle, then sends transporter groupId from its computed start point to the
        // landed point near clickPosition over durationFrameCount frames and marks it Landing.
        // BeginBattle runs before any check, so even a rejected deploy starts the battle clock.
        // Returns false if the transporter is not AttackReady or no landing line fits the click.
        BeginBattle();

        // groupId indexes the transporter list directly, relying on the alignment between groups
        // and transporters.
        LogicalTransporter transporter = logicalTransporters[groupId];

        if (transporter == null || transporter.transporterStatus != LogicalTransporterStatus.AttackReady)
        {
            return false;
        }

        //计算左右基准点(相当于战列舰侧边逻辑地理坐标点)
        HundredfoldIntPosition goalLeftPoint;
        goalLeftPoint = new HundredfoldIntPosition();
        HundredfoldIntPosition goalRightPoint;
        goalRightPoint = new HundredfoldIntPosition();
        if (!transporter.GetLandingLine(clickPosition, out goalLeftPoint, out goalRightPoint))
        {
            return false;
        }

        transporter.MoveForwardAngle = LogicalCore.AdjustAngle(ref goalLeftPoint, ref goalRightPoint);


        //计算战列舰中心逻辑坐标点
        HundredfoldIntPosition shipLandedPoint = transporter.CalcLandedPoint(clickPosition, goalLeftPoint, goalRightPoint, false);
        HundredfoldIntPosition falseShipOrigin = transporter.CalcLandedFromPoint(shipLandedPoint, goalLeftPoint, goalRightPoint);

        HundredfoldIntPosition temp = shipLandedPoint - falseShipOrigin;

        vector forwardDir = new vector((float)temp.R, (float)temp.S, (float)temp.T);
        forwardDir.Normalize(1e-08f);

        transporter.MoveForwardDir = forwardDir;

        if (transporter != null)
        {
            transporter.LocalRotation.Y = transporter.MoveForwardAngle;
            transporter.LandedPosition = clickPosition;
            transporter.SelfLandedPosition = shipLandedPoint;
            // The gate point, where RequireRetreat later sends soldiers, is the landed point plus
            // the transporter's gate offset.
            transporter.GatePointPosition = shipLandedPoint + transporter.GetGatePointOffset();
            transporter.CurrentLogicalEndPosition = shipLandedPoint;
            transporter.CurrentLogicalStartPosition = falseShipOrigin;
            transporter.CurrentMovementTotalFrame = durationFrameCount;
            // The position is snapped first and the gradual move begins next; only then is the
            // status change announced.
            transporter.OnPositionSuddenlyChanged();
            transporter.OnNextGradualMovementBegan();
            transporter.transporterStatus = LogicalTransporterStatus.Landing;
            transporter.OnStatusChanged(transporter.transporterStatus);
        }

        OnSoldierGroupChanged();
        return true;
    }

    /// <summary>
    /// 计算出部队组所属开场战列舰的理论登陆点。
    /// </summary>
    /// <returns></returns>
    public int GetAttackAngle()
    {
        HundredfoldIntPosition goalLeftPoint;
        goalLeftPoint = new HundredfoldIntPosition();
        HundredfoldIntPosition goalRightPoint;
        goalRightPoint = new HundredfoldIntPosition();
        LogicalMapLoader.Instance.GetShipLandingLine(0, out goalLeftPoint, out goalRightPoint);
        if (goalLeftPoint.R == 0 && goalLeftPoint.S == 0 && goalLeftPoint.T == 0)
        {
            WICore.InternalWarning(string.Format("GetShipLandingLine failed by index {0} in GetAttackAngle", 0));
            return 0;
        }
        return LogicalCore.AdjustAngle(ref goalLeftPoint, ref goalRightPoint);
    }

    #endregion

    #region Game Event Related

    /// <summary>
    /// Reusable path-finding requests; a LinkedList keeps removal from the front cheap.
    /// </summary>
    protected LinkedList<PendingPathFindingInfomation> pathFindingInfomationPool = new LinkedList<PendingPathFindingInfomation>();

    public PendingPathFindingInfomation GetPendingPathFindingInfomationFromPool(HundredfoldIntPosition start, HundredfoldIntPosition end, PostPathFindingAction action, object extraInfo)
    {
        // Takes the first pooled request and overwrites it, or allocates a new one when the pool
        // is empty.
        if (pathFindingInfomationPool != null && pathFindingInfomationPool.Count > 0)
        {
            PendingPathFindingInfomation info = pathFindingInfomationPool.First.Value;
            pathFindingInfomationPool.RemoveFirst();
            info.SetInfo(start, end, action, extraInfo);
            return info;
        }
        else
        {
            PendingPathFindingInfomation info = new PendingPathFindingInfomation(start, end, action, extraInfo);
            return info;
        }
    }

    public void ReturnPendingPathFindingInfomationToPool(PendingPathFindingInfomation info)
    {
        if (pathFindingInfomationPool == null)
        {
            pathFindingInfomationPool = new LinkedList<PendingPathFindingInfomation>();
        }
        // Requests are reset before pooling, and a request already in the pool is not added again;
        // Contains makes this linear in the pool size.
        if (info != null && !pathFindingInfomationPool.Contains(info))
        {
            info.Reset();
            pathFindingInfomationPool.AddLast(info);
        }
    }

    public bool IsNormalScoutMode()
    {
        // True only for Scout mode with the Normal gameplay type; Defence-type scouting is
        // excluded.
        return curGameMode == EGameMode.Scout && curGameType == EGameplayMode.Normal;
    }

    #endregion

    public bool IsUsingNewUI = true;

}
