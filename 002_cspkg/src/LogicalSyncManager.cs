/*
 * Records, sends and replays the deterministic event stream of a battle, and writes it to files.
 * In Attack mode, PushCommand queues player commands. Update then stamps each with the current
 * frame, executes it and hands it to DistributeSyncEvent, which puts it both in an outbox sent to
 * the server in batches and in a list kept for the whole battle; server confirmations trim the
 * outbox. In Replay mode, Update executes commands decoded from DownloadedReplayData once their
 * frame is reached. InitializeSyncManager must run before Init, and Reset or Shutdown must run
 * before it can run again. EndMatch followed by PostEndMatch writes the saved events, and
 * optionally per-frame actor details, under ParentDirectory.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using NPack;
using ProtoBuf;
using msg;

/// <summary>
/// Summary of LogicalSyncManager.
/// 此类暂时用于使服务端和客户端（各Client之间）的行为保持逻辑同步。
/// </summary>
public sealed class LogicalSyncManager : WISubsystem
{
    /// <summary>
    /// Bits of the server's battle sync_result, one per bit of msg.EBattleSyncResultBitSet.
    /// </summary>
    public enum ESyncResult
    {
        /// <summary>
        /// Zero has no bit set, so a sync_result of 0 means every check passed; the other members
        /// are single-bit masks that can be combined with | and tested with &amp;.
        /// </summary>
        SSR_NoErrorDetected = 0,
        /// <summary>
        /// Each mask is 1 shifted left by the integer value of its msg.EBattleSyncResultBitSet
        /// member; a member whose value is 3 would give the mask 8.
        /// </summary>
        SSR_OtherErrors = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_INTERNAL_ERROR,
        SSR_UnitLossDifference = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_DESTROYED_TROOPS_FAIL,
        SSR_BattleEndState = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_END_RESULT_FAIL,
        SSR_BattleDuration = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_END_FRAME_FAIL,
        SSR_EndCommandMissing = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_NO_END_VERIFIER_PKG,
        SSR_AttackResult = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_ESSENTIAL_VERIFIER_FAIL,
        SSR_BeginCommandMissing = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_NO_START_VERIFIER_PKG,
        SSR_RemainTroops = 1 << (int)msg.EBattleSyncResultBitSet.BATTLE_SYNC_AVAILABLE_TROOPS_FAIL,
    }

    #region Serialized data
    /// <summary>
    /// Rebuilt from randomSeed by InitializeRandomNumberGenerator and set to null by Reset and
    /// Shutdown, so it is unusable between a reset and the next initialization.
    /// </summary>
    public MersenneTwister RandomNumberGenerator = null;
    /// <summary>
    /// Set from the clock in InitializeSyncManager, or from random_seed when a replay is loaded;
    /// SaveAllData writes it as four little-endian bytes in front of the saved events.
    /// </summary>
    protected int randomSeed = 0;
    public int RandomSeed { get { return randomSeed; } }

    /// <summary>
    /// When still null at InitializeSyncManager it becomes the current map ID as text. Reset does
    /// not clear it, so later initializations reuse the same file names unless a caller assigns a
    /// new value.
    /// </summary>
    public string ReplayIdentifier = null;
	/// <summary>
	/// Relative folder for every saved file; the file paths are built from it, and
	/// ClearOldSerializedData combines it with the data folder path to find stale files.
	/// </summary>
	public static readonly string ParentDirectory = "Resources/SyncEvents";
	#endregion

    //////////////////////////////////////////////////////////////////////////

    private bool isInitialized = false;

    /// <summary>
    /// Filled by PushCommand and drained only by Update in Attack mode while the match is in a
    /// battle status; nothing drains it in Replay mode.
    /// </summary>
    private List<LogicalCommand> pendingCommands = new List<LogicalCommand>(20);
    /// <summary>
    /// Events sent or waiting to be sent to the server. A confirmation removes them from the front,
    /// so the list keeps distribution order and its first element always follows the last confirmed
    /// event.
    /// </summary>
    private List<LogicalSyncEvent> outboxOfSyncEvents = new List<LogicalSyncEvent>(50);
    /// <summary>
    /// Every event distributed or replayed during the battle, in order; SaveAllData serializes it,
    /// and in Replay mode it also collects the commands executed from the loaded queue.
    /// </summary>
    private List<LogicalSyncEvent> savedSyncEvents = new List<LogicalSyncEvent>(200);

	/// <summary>
	/// Zero-based index of the last event the server confirmed, counted over the whole battle; -1
	/// means none yet. After the first five events are confirmed it is 4.
	/// </summary>
	private int latestIndexOfConfirmedSyncEvents = -1;
	/// <summary>
	/// Seconds between send attempts during battle; the next field turns it into frames.
	/// </summary>
	private static readonly float syncEventsSendIntervalInSecond = 2.0f;
	/// <summary>
	/// (int)(30 * 2.0) gives 60, so during battle a new batch is tried at most once every 60
	/// logical frames.
	/// </summary>
	private static readonly int syncEventsSendInterval = (int)(30 * syncEventsSendIntervalInSecond);
    /// <summary>
    /// Frame of the last real send attempt; TryToSendSyncEventsInOutbox updates it only when it
    /// actually calls the network layer, not when it returns early.
    /// </summary>
    private int lastFrameOfTryingToSendSyncEvents = 0;
    /// <summary>
    /// True from a successful send call until a confirmation arrives, the timeout is noticed, or
    /// the manager is reset; while true, no further batch is sent.
    /// </summary>
    private bool isPendingForConfirmation = false;

    // Upper-limit of confirmation timeout should consider network delay and server latency.
    private DateTime timePendingForConfirmation = DateTime.UtcNow;
    /// <summary>
    /// Five seconds after a send with no reply, TryToSendSyncEventsInOutbox drops the pending state
    /// and resends the whole outbox, including the unconfirmed events.
    /// </summary>
    private static readonly TimeSpan confirmationTimeout = new TimeSpan(0, 0, 5);

    // Insure to call EndMatch() manually when finishing or retreating a battle
    private bool endBattleVerifierAdded = false;

    //////////////////////////////////////////////////////////////////////////

    public bool IsInitialized { get { return isInitialized; } }

    public bool EndBattleVerifierAdded { get { return endBattleVerifierAdded; } }

	/// <summary>
	/// Becomes true again only through ConfirmSyncEventsFromOutboxToSent, Reset, Shutdown, or a
	/// send attempt that notices the confirmation timeout.
	/// </summary>
	public bool IsAbleToQuitGame { get { return (!this.isPendingForConfirmation); } }
    
    //////////////////////////////////////////////////////////////////////////
    // For loaded replay data

    public string LoadedTerrainType { get { return loadedTerrainType; } }
    public int LoadedIslandId { get { return loadedIslandId; } }
	public int LoadedIslandType { get { return loadedIslandType; } }
    /// <summary>
    /// Built from the replay's defender_map_info by LogicalMapLoader during loading; null when no
    /// replay data was decoded.
    /// </summary>
    public LogicalMap TargetMapData { get { return targetMapData; } }

    // For AttackerInfo from server
    public List<ResearchInfo> LoadedResearchInfoList = null;
    /// <summary>
    /// DeserializeReplayDataAsProtoBuf sets these lists to new empty lists on each load, while the
    /// replay's attacker data itself is passed to DataManager's Init...List methods.
    /// </summary>
    public List<HeroResearchInfo> LoadedHeroInfoList = null;
    public List<TransporterInfo> LoadedTransporterInfoList = null;
    public List<ResearchUpgradeInfo> LoadedResearchUpgradeInfoList = null;
    public List<SoldierUpgradeInfo> LoadedHeroUpgradeInfoList = null;

    // For DefenceModeGameInfo from server
    public LogicalDefenceModeGameInfo LoadedDefenceModeGameInfo = null;

    // For gunboat from server
    public MapObjectData LoadedGunBoatData = null;
    /// <summary>
    /// Data ID written into the gunboat record when a replay is saved, and stamped on
    /// LoadedGunBoatData when one is loaded, so both directions use the same value.
    /// </summary>
    private int LOADED_GUNBOAT_DATA = 1000015;
    public LogicalGunBoat LoadedGunBoat = null;

    private string loadedTerrainType = null;
    /// <summary>
    /// Replay commands in the order they were stored. Update dequeues those whose frame has been
    /// reached and stops at the first later one, so the stored order must be by frame. It is null
    /// until a replay is loaded, which GetReplayLengthInFrame checks.
    /// </summary>
    private Queue<LogicalSyncEvent> LoadedLogicalCommands = null;
    private int loadedIslandId = 0;
    private int loadedIslandType = 0;
    private LogicalMap targetMapData = null;

    /// <summary>
    /// Frame of the most recently saved event; it becomes replay_frame_count when the replay data
    /// is serialized.
    /// </summary>
    private int lastFrameOfSyncEvents = 0;
    /// <summary>
    /// replay_frame_count from the loaded replay; GetReplayLengthInFrame adds one to it.
    /// </summary>
    private int lastFrameOfReplayData = 0;

    //////////////////
    // For temporary replay mode (without local action)
    // Those fields are only used and will be reset in temporary replay mode.
    //////////////////
    public static string DownloadedReplayDataFrom = null;
    /// <summary>
    /// Raw protobuf bytes of a BattleReplay, read by LoadSerializedReplayData and the Extract...
    /// methods. Being static, these fields are shared by every instance, are left alone by Reset
    /// and Shutdown, and are cleared only by ClearExtraInfoForReplayMode.
    /// </summary>
    public static byte[] DownloadedReplayData = null;
    public static string DownloadedReplayTerrainName = null;
    public static int DownloadedReplaySceneId = 0;
    public static int DownloadedReplayVersion = 0;
    public static string DownloadedReplayVersionString = null;

    //////////////////////////////////////////////////////////////////////////

    private string pathSerializedSyncEvents = null;
    /// <summary>
    /// Built once per initialization from ParentDirectory and ReplayIdentifier: the .pbdata files
    /// hold protobuf bytes and the .txt files hold readable dumps.
    /// </summary>
    private string pathStringsOfSyncEvents = null;
    private string pathSerializedActorData = null;
    private string pathStringsOfActorData = null;

    /// <summary>
    /// Each stream is open only for a short write: the Append... method opens it, the caller writes
    /// and flushes, and Close... closes it and sets the field back to null. Flush... and Close...
    /// check for null, so they do nothing when the stream is closed.
    /// </summary>
    private FileStream fsSerializedSyncEvents = null;
    private FileStream fsStringsOfSyncEvents = null;
    private FileStream fsSerializedActorData = null;
    private FileStream fsStringsOfActorData = null;

    //////////////////////////////////////////////////////////////////////////
    // For DebugActorData

    private List<msg.BattlePerFrameDetails> serializedAllFrameActorData = null;
    /// <summary>
    /// Copied from the current battle info in Init. A value above 0 enables per-frame actor capture
    /// and the actor-data files, and a value of exactly 1 also uploads the compressed file after
    /// saving.
    /// </summary>
    public int SerializedActorDataOutputMode = 0;

    //////////////////
    // For ProtoBuf conversion

    // It is not necessary to recreate it for each serialize/deserialize operation.
    private static CSProtoSerializer serializer = new CSProtoSerializer();

    //////////////////////////////////////////////////////////////////////////

    public LogicalSyncManager()
        : base()
    {       
        // A new manager is not initialized; InitializeSyncManager has to run before Init or Init
        // refuses to open any file.
        isInitialized = false;
    }

    //////////////////////////////////////////////////////////////////////////

    public override void Init()
    {
        // Without InitializeSyncManager the file paths are still null, so Init logs an error and
        // returns before touching the file system.
        if (this.IsInitialized == false)
        {
            WICore.GeneralError("DevA: LogicalSyncManager.Init() is called before being initialized.");
            return;
        }

        // Reset and Shutdown read this value later to decide whether the actor-data streams need
        // closing, so it stays as set here until the next Init.
        SerializedActorDataOutputMode = BattleData.GetCurrentBattleInfo().OutputFrameDetailsFlag;

        // Each Initialize... call opens its file in Create mode and closes it at once, which
        // leaves an empty file; the later Append... calls in SaveAllData then write this battle's
        // data into it.
        InitializeFsSerializedSyncEvents();
        InitializeFsStringsOfSyncEvents();

        if (SerializedActorDataOutputMode > 0)
        {
            InitializeFsSerializedActorData();
            InitializeFsStringsOfActorData();
            // A fresh list, so actor frames from an earlier battle are not saved again.
            serializedAllFrameActorData = new List<BattlePerFrameDetails>();
        }
    }

    /// <summary>
    /// Runs once per logical frame. It drives command execution and sending in Attack mode, replay
    /// simulation in Replay mode, and actor capture in both.
    /// </summary>
    public override void Update()
    {

		if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
		{
			// Battle has started
			if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle
				|| LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle
                || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
			{
                // Execute commands from players, send them to server or record into files.
                WIProfiler.BeginSample("syncManager execute PendingCommands");
				// The loop reads Count on every pass, so a command pushed while another one
				// executes is still handled in this frame before the Clear below.
				for (int i = 0; i < this.pendingCommands.Count; ++i)
				{
					LogicalCommand cmd = this.pendingCommands[i];

					// Trigger a hidden event when first place a troop.
                    if (this.outboxOfSyncEvents.Count == 0 && this.savedSyncEvents.Count == 0)
                    {
                        // Fires only while nothing has been distributed yet; DistributeSyncEvent
                        // adds to both lists, so once any event is recorded, including a start
                        // verifier from StartMatch, later commands skip this call.
                        LogicalWorld.Instance.Game.BeginBattle();
                    }

					// The frame is overwritten with the frame of execution, whenever the command
					// was pushed; replay later re-executes it at this frame, so it must be set
					// before Execute and before the command is stored.
					cmd.FrameIndex = LogicalWorld.Instance.FrameCount;
					cmd.Execute();
					this.DistributeSyncEvent(cmd);
				}
				// Clearing after the loop, rather than removing one at a time, keeps the indices
				// valid while commands run.
				this.pendingCommands.Clear();
                WIProfiler.EndSample();

                // If the last attempt was at frame 100, the next one happens at frame 160 or
                // later.
                if (LogicalWorld.Instance.FrameCount - this.lastFrameOfTryingToSendSyncEvents >= syncEventsSendInterval)
                    this.TryToSendSyncEventsInOutbox();
			}
			else
			{
                // Outside the battle statuses the interval is ignored and a send is tried on every
                // Update, so events added after the battle, such as an end verifier, still reach
                // the server once no batch is pending.
                this.TryToSendSyncEventsInOutbox();
			}
		}
		else if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            // Battle has started
            if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle
                || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle
                || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
            {
				// Already done one frame in this round, don't handle more sync events
				for (int i = 0; i < this.outboxOfSyncEvents.Count; ++i)
				{
					// Replay sends nothing to the server, so events distributed since the last
					// Update go straight into the saved list.
					LogicalSyncEvent se = this.outboxOfSyncEvents[i];
					this.lastFrameOfSyncEvents = se.FrameIndex;
					this.savedSyncEvents.Add(se);
				}
				this.outboxOfSyncEvents.Clear();

                // Simulator
                while (this.LoadedLogicalCommands.Count > 0)
                {
                    // Only the front of the queue is checked. With commands at frames 10, 10 and
                    // 25 and the current frame at 12, the first two run now and the loop stops at
                    // the third until frame 25.
                    LogicalSyncEvent se = this.LoadedLogicalCommands.Peek();
                    if (se.FrameIndex <= LogicalWorld.Instance.FrameCount)
                    {
						// Any non-command entry is dequeued and discarded without being saved.
						if (se is LogicalCommand)
						{
							LogicalCommand cmd = (LogicalCommand) se;
							cmd.Execute();

							this.lastFrameOfSyncEvents = se.FrameIndex;
							this.savedSyncEvents.Add(se);
						}

						this.LoadedLogicalCommands.Dequeue();
                    }
                    else
                    {
                        break;
                    }
                }

				// A second pass collects events distributed while the replayed commands ran this
				// frame, so they are saved in the same frame.
				for (int i = 0; i < this.outboxOfSyncEvents.Count; ++i)
				{
					LogicalSyncEvent se = this.outboxOfSyncEvents[i];
					this.lastFrameOfSyncEvents = se.FrameIndex;
					this.savedSyncEvents.Add(se);
				}
				this.outboxOfSyncEvents.Clear();
            }			
        }

		// Actor state is captured once per Update in both modes while the match is in a battle
		// status; the list is recreated if it is null.
		if (SerializedActorDataOutputMode > 0)
		{
			if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack
				|| LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
			{
				if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle
					|| LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle
					|| LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
				{
					WIProfiler.BeginSample("syncManager WriteActorData");	
					if (this.serializedAllFrameActorData == null)
					{
						serializedAllFrameActorData = new List<BattlePerFrameDetails>();
					}
					this.serializedAllFrameActorData.Add(this.SerializeActorDataOfCurrentFrameAsProtoBuf(LogicalWorld.Instance.GetActorList()));					
					WIProfiler.EndSample();
				}
			}
		}
    }

    /// <summary>
    /// Closes the files, clears the queues and the confirmation state, and drops the loaded replay
    /// data. It also clears isInitialized, so InitializeSyncManager and Init must run again before
    /// the next battle.
    /// </summary>
    public override void Reset()
    {
        this.RandomNumberGenerator = null;

        this.CloseFsSerializedSyncEvents();
        this.CloseFsStringsOfSyncEvents();

        // Uses the mode read by the last Init to decide whether actor-data streams may be open.
        if (SerializedActorDataOutputMode > 0)
		{
            this.CloseFsSerializedActorData();
            this.CloseFsStringsOfActorData();
		}

        this.pendingCommands.Clear();
        this.outboxOfSyncEvents.Clear();
        this.savedSyncEvents.Clear();
        this.lastFrameOfTryingToSendSyncEvents = 0;
        this.latestIndexOfConfirmedSyncEvents = -1;
        this.isPendingForConfirmation = false;
        this.timePendingForConfirmation = DateTime.UtcNow;

        this.loadedTerrainType = null;
        this.loadedIslandId = 0;
		this.loadedIslandType = 0;
        this.targetMapData = null;

        this.LoadedResearchInfoList = null;
        this.LoadedHeroInfoList = null;
        this.LoadedTransporterInfoList = null;
        this.LoadedResearchUpgradeInfoList = null;
        this.LoadedHeroUpgradeInfoList = null;
        this.LoadedDefenceModeGameInfo = null;
        this.LoadedGunBoatData = null;
        this.LoadedGunBoat = null;

        this.isInitialized = false;
    }

    /// <summary>
    /// Does the same cleanup as Reset but keeps the loaded replay fields, then logs the shutdown.
    /// </summary>
    public override void Shutdown()
    {
        this.RandomNumberGenerator = null;

        this.CloseFsSerializedSyncEvents();
        this.CloseFsStringsOfSyncEvents();

        if (SerializedActorDataOutputMode > 0)
		{
            this.CloseFsSerializedActorData();
            this.CloseFsStringsOfActorData();
		}

        this.pendingCommands.Clear();
        this.outboxOfSyncEvents.Clear();
        this.savedSyncEvents.Clear();
        this.lastFrameOfTryingToSendSyncEvents = 0;
        this.latestIndexOfConfirmedSyncEvents = -1;
        this.isPendingForConfirmation = false;
        this.timePendingForConfirmation = DateTime.UtcNow;

        this.isInitialized = false;
        WICore.GeneralLog(string.Format("LogicalSyncManager Shutdown..."));
    }

    //////////////////////////////////////////////////////////////////////////

    public void InitializeSyncManager()
    {
        // Repeated calls return at once, so the seed and the paths from the first call stay until
        // Reset or Shutdown.
        if (isInitialized)
            return;

        if (this.ReplayIdentifier == null)
            this.ReplayIdentifier = LogicalWorld.Instance.CurrentMapID.ToString();

		// With ReplayIdentifier "42" this gives "Resources/SyncEvents/SavedSyncEvents_42.pbdata",
		// and the text file gets the same name ending in .txt.
		this.pathSerializedSyncEvents = string.Format("{0}/SavedSyncEvents_{1}.pbdata", ParentDirectory, this.ReplayIdentifier);
		this.pathStringsOfSyncEvents = string.Format("{0}/SavedSyncEvents_{1}.txt", ParentDirectory, this.ReplayIdentifier);
        this.pathSerializedActorData = string.Format("{0}/SavedActorData_{1}.pbdata", ParentDirectory, this.ReplayIdentifier);
        this.pathStringsOfActorData = string.Format("{0}/SavedActorData_{1}.txt", ParentDirectory, this.ReplayIdentifier);

        //////////////////

        this.randomSeed = DateTime.Now.Millisecond;
        // The seed is the millisecond part of the local clock, so it is always between 0 and 999;
        // the generator is built from it right away.
        this.InitializeRandomNumberGenerator();

        this.isInitialized = true;
    }

    public void InitializeRandomNumberGenerator()
    {
        // Reuses the stored seed. LoadSerializedReplayData calls this after loading random_seed,
        // so a replay draws the same number sequence as the recorded battle.
        InitializeRandomNumberGenerator(this.randomSeed);
    }

    public void InitializeRandomNumberGenerator(int randSeed)
    {
        this.randomSeed = randSeed;
        // A new generator restarts the sequence from the seed, so everything drawn from the
        // previous generator is discarded.
        this.RandomNumberGenerator = new MersenneTwister(randomSeed);
    }

    public void PushCommand(LogicalCommand cmd)
    {
        // Only queues the command; it runs and is recorded at the next Update that is in Attack
        // mode with a battle status.
        this.pendingCommands.Add(cmd);
    }

    /// <summary>
    /// Distribute a synchronous event to outbox and storage asynchronously
    /// </summary>
    /// <param name="se"></param>
    private void DistributeSyncEvent(LogicalSyncEvent se)
    {
        // Send synchronous messages to server at regular intervals.
        this.outboxOfSyncEvents.Add(se);

        // Save moves locally, used for UI replaying and later comparisons
        this.savedSyncEvents.Add(se);
        // Kept in step with every distributed event so that replay_frame_count matches the last
        // recorded frame.
        this.lastFrameOfSyncEvents = se.FrameIndex;
    }

    public void TryToSendSyncEventsInOutbox()
    {
        // An empty outbox returns without updating the attempt frame. The interval check in Update
        // therefore stays true, and the first new event is sent on the next frame.
        if (this.outboxOfSyncEvents.Count == 0)
            return;

        TimeSpan timeElapsedSinceLastSent = TimeSpan.Zero;
        if (this.isPendingForConfirmation == true)
        {
            // The timeout is measured in real UTC time, not in frames, so it runs out even when
            // the logical world is paused.
            timeElapsedSinceLastSent = DateTime.UtcNow - this.timePendingForConfirmation;
            if (timeElapsedSinceLastSent >= confirmationTimeout)
            {
                isPendingForConfirmation = false;
            }
        }

        if (isPendingForConfirmation == false)
        {
            try
            {
                // The whole outbox is sent, including events from an earlier unconfirmed batch,
                // together with the index of the last confirmed event.
                OnlineClient.Instance.OnlineRequest_Battle_LogicalEventSync(
                    this.outboxOfSyncEvents, this.latestIndexOfConfirmedSyncEvents);

                // The pending state is set only if the call did not throw; after an exception the
                // next attempt follows the normal interval.
                this.timePendingForConfirmation = DateTime.UtcNow;
                this.isPendingForConfirmation = true;
            }
            catch (Exception ex)
            {
                WICore.GeneralError(ex.ToString());
            }
            // The attempt frame is recorded even when the call failed, which delays the retry by
            // one interval during battle.
            this.lastFrameOfTryingToSendSyncEvents = LogicalWorld.Instance.FrameCount;
        }
    }

    /// <summary>
    /// Called by network module to confirm messages sent
    /// </summary>
    public void ConfirmSyncEventsFromOutboxToSent(int result, int latestSyncEventIndex)
    {
        // A confirmation that arrives with an empty outbox is ignored entirely, and
        // isPendingForConfirmation keeps its value.
        if (this.outboxOfSyncEvents.Count == 0)
            return;

        int countOfConfirmedSyncEvents;
        // A result of 0 accepts the batch up to latestSyncEventIndex; any other result is treated
        // as a refusal.
        if (result == 0)
        {
            // Remove confirmed sync events from OutboxOfSyncEvent
            countOfConfirmedSyncEvents = latestSyncEventIndex - this.latestIndexOfConfirmedSyncEvents;
            WICore.GeneralLog(string.Format("DevB: outboxOfSyncEvents's _size is {0},countOfConfirmedSyncEvents is {1}",
                    this.outboxOfSyncEvents.Count, countOfConfirmedSyncEvents));
            this.outboxOfSyncEvents.RemoveRange(0, countOfConfirmedSyncEvents);

            this.latestIndexOfConfirmedSyncEvents = latestSyncEventIndex;
        }
        // A refused batch keeps all its sync events in the outbox (they will be sent again), and the
        // index at the last confirmed one, so that the next batch is numbered from there again.
        this.isPendingForConfirmation = false;
    }


    /// <summary>
    /// Adds the start verifier in Attack mode only. The build ID from the config becomes 0 when it
    /// is not a valid integer.
    /// </summary>
    public  void StartMatch()
    {

		int buildId = 0;
        int.TryParse(WIConfig.GetAppBuildID(), out buildId);

		if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
		{

			// Records the current frame, the seed and the version, so the server can compare them
			// with the random sequence used in the battle.
			LogicalStartBattleVerifier se = new LogicalStartBattleVerifier(
				LogicalWorld.Instance.FrameCount, this.RandomSeed,
				buildId, WIConfig.GetAppVersion());
			this.DistributeSyncEvent(se);
		}
    }

    /// <summary>
    /// Works in Attack and Replay mode. In Replay mode the verifier is moved from the outbox into
    /// the saved list by the next Update instead of being sent.
    /// </summary>
    public void EndMatch(EMatchResult result)
    {

        if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Attack
            && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay)
            return;

        LogicalEndBattleVerifier se = new LogicalEndBattleVerifier(LogicalWorld.Instance.FrameCount, result);
        this.DistributeSyncEvent(se);
        this.endBattleVerifierAdded = true;
    }

    /// <summary>
    /// Does nothing unless EndMatch ran since the last call, so the files are written once per
    /// ended battle.
    /// </summary>
    public void PostEndMatch()
    {
        if (this.endBattleVerifierAdded == false)
            return;

        this.endBattleVerifierAdded = false;

        // Contains transforming of ProtoBuf, ensure all data are sent to server before processing this step.
        this.SaveAllData();
    }

    /// <summary>
    /// A replay_frame_count of 300 gives 301, counting frames 0 through 300; outside Replay mode,
    /// or before a replay is loaded, it is 0.
    /// </summary>
    public int GetReplayLengthInFrame()
    {
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay
            && this.LoadedLogicalCommands != null)
        {
            return this.lastFrameOfReplayData + 1;
        }
        else
        {
            return 0;
        }
    }

    //////////////////////////////////////////////////////////////////////////

    private void OpenFileForWriting(out FileStream fs, string path, FileMode mode)
    {
        // Every file is opened from the user data folder with write access while other readers may
        // still open it.
        fs = WICore.GetFileStreamFromUserData(path, mode, FileAccess.Write, FileShare.Read);
    }

    //----------------------------------------------------------------------
	// For serialized sync events

    private void InitializeFsSerializedSyncEvents()
    {
        // Create truncates or creates the file, and closing it at once leaves an empty file for
        // the later appends.
        OpenFileForWriting(out this.fsSerializedSyncEvents, this.pathSerializedSyncEvents, FileMode.Create);
        this.CloseFsSerializedSyncEvents();
    }

    private void AppendFsSerializedSyncEvents()
    {
        // Reopened in Append mode only for the short write in SaveAllData, which closes it again
        // afterwards.
        OpenFileForWriting(out this.fsSerializedSyncEvents, this.pathSerializedSyncEvents, FileMode.Append);
    }

    private void FlushFsSerializedSyncEvents()
    {
        if (this.fsSerializedSyncEvents != null)
            this.fsSerializedSyncEvents.Flush();
    }

    /// <summary>
    /// Setting the field to null makes a second Close harmless and tells Flush and the save code
    /// that no stream is open.
    /// </summary>
    private void CloseFsSerializedSyncEvents()
    {
        if (this.fsSerializedSyncEvents != null)
        {
            this.fsSerializedSyncEvents.Close();
            this.fsSerializedSyncEvents = null;
        }
    }

    //----------------------------------------------------------------------
	// For sync event strings

    private void InitializeFsStringsOfSyncEvents()
    {
		// Same truncate-then-close step as for the protobuf file, for the readable list of events.
		OpenFileForWriting(out this.fsStringsOfSyncEvents, this.pathStringsOfSyncEvents, FileMode.Create);
		this.CloseFsStringsOfSyncEvents();
    }

    private void AppendFsStringsOfSyncEvents()
    {
		OpenFileForWriting(out this.fsStringsOfSyncEvents, this.pathStringsOfSyncEvents, FileMode.Append);
    }

    private void FlushFsStringsOfSyncEvents()
    {
        if (this.fsStringsOfSyncEvents != null)
            this.fsStringsOfSyncEvents.Flush();
    }

    private void CloseFsStringsOfSyncEvents()
    {
        if (this.fsStringsOfSyncEvents != null)
        {
            this.fsStringsOfSyncEvents.Close();
            this.fsStringsOfSyncEvents = null;
        }
    }

    //----------------------------------------------------------------------
	// ActorData

    private void InitializeFsSerializedActorData()
    {
        // Only called when actor output is enabled, so the actor files are created only for
        // battles that capture frames.
        OpenFileForWriting(out this.fsSerializedActorData, this.pathSerializedActorData, FileMode.Create);
        this.CloseFsSerializedActorData();
    }

    private void AppendFsSerializedActorData()
    {
        OpenFileForWriting(out this.fsSerializedActorData, this.pathSerializedActorData, FileMode.Append);
    }

    private void FlushFsSerializedActorData()
    {
        if (this.fsSerializedActorData != null)
            this.fsSerializedActorData.Flush();
    }

    private void CloseFsSerializedActorData()
    {
        if (this.fsSerializedActorData != null)
        {
            this.fsSerializedActorData.Close();
            this.fsSerializedActorData = null;
        }
    }

    //----------------------------------------------------------------------

    private void InitializeFsStringsOfActorData()
    {
        OpenFileForWriting(out this.fsStringsOfActorData, this.pathStringsOfActorData, FileMode.Create);
        this.CloseFsStringsOfActorData();
    }

    private void AppendFsStringsOfActorData()
    {
        OpenFileForWriting(out this.fsStringsOfActorData, this.pathStringsOfActorData, FileMode.Append);
    }

    private void FlushFsStringsOfActorData()
    {
        if (this.fsStringsOfActorData != null)
            this.fsStringsOfActorData.Flush();
    }

    private void CloseFsStringsOfActorData()
    {
        if (this.fsStringsOfActorData != null)
        {
            this.fsStringsOfActorData.Close();
            this.fsStringsOfActorData = null;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////
    //////////////////
	// For CS ProtoBuf conversion

    private void SerializeDefenceBuildingInfoAsProtoBuf(HomeMapInfo homeInfo, List<MapObjectDataBase> buildingList)
    {
        // A null or empty list returns without clearing homeInfo, so whatever building and trap
        // entries it already holds stay in place.
        if (buildingList == null)
            return;

        if (buildingList.Count == 0)
            return;

        homeInfo.buildings.Clear();
        homeInfo.traps.Clear();
        for (int i = 0; i < buildingList.Count; ++i)
        {
            MapObjectDataBase building = buildingList[i];
            // Entries whose data equals either of these two values go to the traps list and all
            // others to the buildings list; both record types get the same five fields.
            if (building.data == 12000000
                || building.data == 12000001)
            {
                msg.Trap trap = new msg.Trap();
                trap.build_index = building.build_index;
                trap.data = building.data;
                trap.lvl = building.lvl;
                trap.x = building.x;
                trap.y = building.y;
                homeInfo.traps.Add(trap);
            }
            else
            {
                msg.Building bd = new msg.Building();
                bd.build_index = building.build_index;
                bd.data = building.data;
                bd.lvl = building.lvl;
                bd.x = building.x;
                bd.y = building.y;
                homeInfo.buildings.Add(bd);
            }
        }
    }

    /// <summary>
    /// Writes one Troop per transporter, counting the group's full MaxCount as available, whatever
    /// has since been deployed or lost.
    /// </summary>
    private void SerializeAvailableTroopsAsProtoBuf(
        List<Troop> result, List<LogicalTransporter> transporters)
    {
        result.Clear(); // This is overkill, but just to be safe.

        for (int i = 0; i < transporters.Count; ++i)
        {
            LogicalTransporter transporter = transporters[i];
            Troop troop = new Troop();
            List<SoldierGroup> soldierGroups = LogicalWorld.Instance.Game.LogicalSoldierGroups;

            troop.boat_index = transporter.TransporterIndex;
            // In TransporterInfo, SoldierGroupIndex == BoatTypeID.
            SoldierGroup soldierGroup = soldierGroups[transporter.SoldierGroupIndex];
            troop.data = (int)soldierGroup.Type;
            troop.is_hero = transporter is LogicalHeroTransporter;
            troop.num = soldierGroup.MaxCount;

            result.Add(troop);
        }
    }

    private void SerializeDestroyedTroopsAsProtoBuf(
        List<Troop> result, List<LogicalTransporter> transporters)
    {
        result.Clear(); // This is overkill, but just to be safe.

        for (int i = 0; i < transporters.Count; i++)
        {
            LogicalTransporter transporter = transporters[i];
            Troop troop = new Troop();
            List<SoldierGroup> soldierGroups = LogicalWorld.Instance.Game.LogicalSoldierGroups;

            troop.boat_index = transporter.TransporterIndex;
            // In TransporterInfo, SoldierGroupIndex == BoatTypeID.
            SoldierGroup soldierGroup = soldierGroups[transporter.SoldierGroupIndex];
            troop.data = (int)soldierGroup.Type;
            troop.is_hero = transporter is LogicalHeroTransporter;
            // Losses are the group's MaxCount minus the soldiers still alive; with MaxCount 10 and
            // 3 left, 7 are reported destroyed.
            troop.num = soldierGroup.MaxCount -soldierGroup.LogicalSoldierGroup.Count;

            result.Add(troop);
        }
    }

    /// <summary>
    /// The target list is cleared first, so repeated calls do not add duplicate entries.
    /// </summary>
    public void SerializeResearchesAsProtoBuf(List<msg.Research> result, List<ResearchInfo> researches)
    {
        result.Clear();

        for (int i = 0; i < researches.Count; ++i)
        {
            ResearchInfo research = researches[i];
            msg.Research researchPB = new msg.Research();
            researchPB.data = research.ResearchItemID;
            researchPB.lvl = research.CurrentLevel;
            result.Add(researchPB);
        }
    }

    /// <summary>
    /// Same copy as for researches, with the hero's status also copied.
    /// </summary>
    public void SerializeHeroResearchesAsProtoBuf(List<msg.Hero> result, List<HeroResearchInfo> heroes)
    {
        result.Clear();

        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroResearchInfo hero = heroes[i];
            msg.Hero heroPB = new msg.Hero();
            heroPB.data = hero.ResearchItemID;
            heroPB.lvl = hero.CurrentLevel;
            heroPB.status = hero.Status;
            result.Add(heroPB);
        }
    }

    /// <summary>
    /// Builds the request sent to the server and also the body of the saved event file. The numeric
    /// codes used here (event_type 1 and 2, command_type 1 to 4, verifier_type 1 to 3) must match
    /// the switch cases in DeserializeSyncEventsAsProtoBuf.
    /// </summary>
    public msg.CSBattleLogicalEventSyncReq SerializeSyncEventsAsProtoBuf(List<LogicalSyncEvent> syncEvents)
    {
        msg.CSBattleLogicalEventSyncReq syncEventsFoPB = new msg.CSBattleLogicalEventSyncReq();

        LogicalBattleInfo lbi = BattleData.GetCurrentBattleInfo();
        // Without current battle info, battle_id is left at its default value.
        if (lbi != null)
        {
            syncEventsFoPB.battle_id = lbi.BattleId;
        }

        for (int i = 0; i < syncEvents.Count; ++i)
        {
            LogicalSyncEvent syncEvent = syncEvents[i];
            msg.LogicalSyncEvent syncEventPB = new msg.LogicalSyncEvent();

            // A command of a class not listed below is sent with only its frame index and no
            // command_type.
            if (syncEvent is LogicalCommand)
            {
                syncEventPB.event_type = 1;
                syncEventPB.logical_command = new msg.LogicalCommand();

                LogicalCommand cmd = (LogicalCommand)syncEvent;
                syncEventPB.logical_command.frame_index = cmd.FrameIndex;

                if (cmd is LogicalDeploymentCommand)
                {
                    LogicalDeploymentCommand dcmd = (LogicalDeploymentCommand)cmd;

                    syncEventPB.logical_command.command_type = 1;

                    syncEventPB.logical_command.target_position = new msg.HundredfoldIntPosition();
                    syncEventPB.logical_command.target_position.r = dcmd.TargetPosition.R;
                    syncEventPB.logical_command.target_position.s = dcmd.TargetPosition.S;
                    syncEventPB.logical_command.target_position.t = dcmd.TargetPosition.T;

                    syncEventPB.logical_command.deployment_command = new msg.LogicalDeploymentCommand();
                    syncEventPB.logical_command.deployment_command.groupid_to_be_deployed = dcmd.GroupIdToBeDeployed;
                    syncEventPB.logical_command.deployment_command.boat_index_to_be_deployed = dcmd.TransporterIndex;
                }
                else if (cmd is LogicalSkillCommand)
                {
                    LogicalSkillCommand scmd = (LogicalSkillCommand)cmd;

                    syncEventPB.logical_command.command_type = 2;

                    syncEventPB.logical_command.target_position = new msg.HundredfoldIntPosition();
                    syncEventPB.logical_command.target_position.r = scmd.TargetPosition.R;
                    syncEventPB.logical_command.target_position.s = scmd.TargetPosition.S;
                    syncEventPB.logical_command.target_position.t = scmd.TargetPosition.T;

                    syncEventPB.logical_command.skill_command = new msg.LogicalSkillCommand();
                    syncEventPB.logical_command.skill_command.skill_type = (int)scmd.SkillType;
                }
                else if (cmd is LogicalRetreatCommand)
                {
                    syncEventPB.logical_command.command_type = 3;
                }
                else if (cmd is LogicalHeroCastSkillCommand)
                {
                    LogicalHeroCastSkillCommand hcmd = (LogicalHeroCastSkillCommand)cmd;

                    syncEventPB.logical_command.command_type = 4;

                    syncEventPB.logical_command.target_position = new msg.HundredfoldIntPosition();
                    syncEventPB.logical_command.target_position.r = hcmd.TargetPosition.R;
                    syncEventPB.logical_command.target_position.s = hcmd.TargetPosition.S;
                    syncEventPB.logical_command.target_position.t = hcmd.TargetPosition.T;

                    syncEventPB.logical_command.hero_cast_skill_command = new msg.LogicalHeroCastSkillCommand();
                    syncEventPB.logical_command.hero_cast_skill_command.groupid = hcmd.GroupId;
                    syncEventPB.logical_command.hero_cast_skill_command.boat_index = hcmd.TransporterIndex;
                }
            }
            else if (syncEvent is LogicalVerifier)
            {
                syncEventPB.event_type = 2;
                syncEventPB.logical_verifier = new msg.LogicalVerifier();

                LogicalVerifier vrf = (LogicalVerifier)syncEvent;
                syncEventPB.logical_verifier.frame_index = vrf.FrameIndex;

                if (vrf is LogicalEssentialVerifier)
                {
                    LogicalEssentialVerifier evrf = (LogicalEssentialVerifier)vrf;

                    syncEventPB.logical_verifier.verifier_type = 1;
                    syncEventPB.logical_verifier.essential_verifier = new msg.LogicalEssentialVerifier();
                    syncEventPB.logical_verifier.essential_verifier.essential_verifier_type = (int)evrf.VerifierType;
                    // The verifier's integer parameters are copied as a list, in order.
                    syncEventPB.logical_verifier.essential_verifier.int_params.AddRange(evrf.IntParams);
                }
                else if (vrf is LogicalStartBattleVerifier)
                {
                    LogicalStartBattleVerifier stvrf = (LogicalStartBattleVerifier)vrf;

                    syncEventPB.logical_verifier.verifier_type = 2;
                    syncEventPB.logical_verifier.start_battle_verifier = new msg.LogicalStartBattleVerifier();
                    syncEventPB.logical_verifier.start_battle_verifier.random_seed = stvrf.RandomSeed;

                    syncEventPB.logical_verifier.start_battle_verifier.battle_target = new BattleTarget();
                    BattleTarget target = syncEventPB.logical_verifier.start_battle_verifier.battle_target;
                    // Island information is optional; without it the battle target object is still
                    // created, with default fields.
                    if (stvrf.IslandInfo != null)
                    {
                        target.island_id = stvrf.IslandInfo.mapID;
                        target.island_type = stvrf.IslandInfo.dataID;
						target.npc_id = stvrf.IslandInfo.npcID;
						target.defender_openid = stvrf.IslandInfo.playerOpenID;
                    }
                   
					syncEventPB.logical_verifier.start_battle_verifier.current_version = stvrf.Version;
					// A null version string is sent as an empty string, so the field is never null
					// in the message.
					syncEventPB.logical_verifier.start_battle_verifier.current_version_str = (stvrf.VersionString != null) ? stvrf.VersionString : string.Empty;

                    // Please note LogicalWorld has cleared home buildings.
                    if (stvrf.HomeBuildings != null)
                    {
                        // Defender map info is attached only when the verifier holds buildings;
                        // the serializer keeps its traps and buildings apart.
                        syncEventPB.logical_verifier.start_battle_verifier.defender_map_info = new HomeMapInfo();
                        this.SerializeDefenceBuildingInfoAsProtoBuf(syncEventPB.logical_verifier.start_battle_verifier.defender_map_info, stvrf.HomeBuildings);
                    }

                    this.SerializeAvailableTroopsAsProtoBuf(syncEventPB.logical_verifier.start_battle_verifier.attacker_available_troops, stvrf.Transporters);

                    this.SerializeResearchesAsProtoBuf(syncEventPB.logical_verifier.start_battle_verifier.attacker_researches, stvrf.Researches);
                    this.SerializeHeroResearchesAsProtoBuf(syncEventPB.logical_verifier.start_battle_verifier.attacker_heroes, stvrf.Heroes);
                }
                else if (vrf is LogicalEndBattleVerifier)
                {
                    LogicalEndBattleVerifier edvrf = (LogicalEndBattleVerifier)vrf;

                    syncEventPB.logical_verifier.verifier_type = 3;
                    syncEventPB.logical_verifier.end_battle_verifier = new msg.LogicalEndBattleVerifier();
                    syncEventPB.logical_verifier.end_battle_verifier.battle_result = (int)edvrf.BattleResult;
                    // Deployed troops reuse the available-troops serializer, so they report
                    // MaxCount; destroyed troops report MaxCount minus the survivors.
                    this.SerializeAvailableTroopsAsProtoBuf(syncEventPB.logical_verifier.end_battle_verifier.attacker_deployed_troops, edvrf.Transporters);
                    this.SerializeDestroyedTroopsAsProtoBuf(syncEventPB.logical_verifier.end_battle_verifier.attacker_destroyed_troops, edvrf.Transporters);
                }
            }
            syncEventsFoPB.sync_events.Add(syncEventPB);
        }
        // The index claims every sent event: with 4 as the last confirmed index and 3 events in
        // the list, it is 7. In SaveAllData the whole saved list is passed, so the same formula is
        // applied to it.
        syncEventsFoPB.latest_sync_event_index = this.latestIndexOfConfirmedSyncEvents + syncEvents.Count;

        return syncEventsFoPB;
    }

    /// <summary>
    /// Turns a sync-event request back into a queue in stored order and reports the frame of the
    /// last recognized event through the out parameter, which is 0 when none is recognized. Unknown
    /// event, command or verifier types are skipped. A start verifier is rebuilt from its frame,
    /// seed and version only.
    /// </summary>
    private Queue<LogicalSyncEvent> DeserializeSyncEventsAsProtoBuf(msg.CSBattleLogicalEventSyncReq data, out int lastFrameOfLoadedSyncEvents)
    {
        Queue<LogicalSyncEvent> syncEvents = new Queue<LogicalSyncEvent>();

        lastFrameOfLoadedSyncEvents = 0;
        for (int i = 0; i < data.sync_events.Count; ++i)
        {
            msg.LogicalSyncEvent syncEventPB = data.sync_events[i];
            switch (syncEventPB.event_type)
            {
                // Logical Command
                case 1:
                    {
                        msg.LogicalCommand cmdPB = syncEventPB.logical_command;
                        switch (cmdPB.command_type)
                        {
                            // Logical Deployment command
                            case 1:
                                {
                                    msg.LogicalDeploymentCommand dcmd = cmdPB.deployment_command;
                                    LogicalDeploymentCommand cmd = new LogicalDeploymentCommand(new HundredfoldIntPosition(cmdPB.target_position.r, cmdPB.target_position.s, cmdPB.target_position.t), dcmd.groupid_to_be_deployed, dcmd.boat_index_to_be_deployed);
                                    cmd.FrameIndex = cmdPB.frame_index;
                                    lastFrameOfLoadedSyncEvents = cmd.FrameIndex;
                                    syncEvents.Enqueue(cmd);
                                }
                                break;

                            // Logical Skill command
                            case 2:
                                {
                                    msg.LogicalSkillCommand scmd = cmdPB.skill_command;
                                    LogicalSkillCommand cmd = new LogicalSkillCommand(new HundredfoldIntPosition(cmdPB.target_position.r, cmdPB.target_position.s, cmdPB.target_position.t), (ESkillType)scmd.skill_type);
                                    cmd.FrameIndex = cmdPB.frame_index;
                                    lastFrameOfLoadedSyncEvents = cmd.FrameIndex;
                                    syncEvents.Enqueue(cmd);
                                }
                                break;

                            // Logical Retreat command
                            case 3:
                                {
                                    LogicalRetreatCommand cmd = new LogicalRetreatCommand();
                                    cmd.FrameIndex = cmdPB.frame_index;
                                    lastFrameOfLoadedSyncEvents = cmd.FrameIndex;
                                    syncEvents.Enqueue(cmd);
                                }
                                break;

                            // Case 4 because mistakes were made! Don't move!
                            case 4:
                                {
                                    msg.LogicalHeroCastSkillCommand hcmd = cmdPB.hero_cast_skill_command;
                                    LogicalHeroCastSkillCommand cmd;

                                    // A hero skill command may come without a target position,
                                    // which selects the two-argument constructor.
                                    if (cmdPB.target_position == null)
                                        cmd = new LogicalHeroCastSkillCommand(hcmd.groupid, hcmd.boat_index);
                                    else
                                        cmd = new LogicalHeroCastSkillCommand(hcmd.groupid, hcmd.boat_index, new HundredfoldIntPosition(cmdPB.target_position.r, cmdPB.target_position.s, cmdPB.target_position.t));
                                    cmd.FrameIndex = cmdPB.frame_index;
                                    lastFrameOfLoadedSyncEvents = cmd.FrameIndex;
                                    syncEvents.Enqueue(cmd);
                                }
                                break;

                            // Logical others
                            default:
                                break;
                        }
                    }
                    break;

                // Logical Verifier
                case 2:
                    {
                        msg.LogicalVerifier vrfPB = syncEventPB.logical_verifier;
                        switch (vrfPB.verifier_type)
                        {
                            // Logical Essential Verifier
                            case 1:
                                {
                                    msg.LogicalEssentialVerifier evrfPB = vrfPB.essential_verifier;
                                    // The repeated integer field is copied into an array for the
                                    // verifier's constructor.
                                    int[] parameters = evrfPB.int_params.ToArray();
                                    LogicalEssentialVerifier vrf = new LogicalEssentialVerifier(vrfPB.frame_index, (EEssentialVerifierType)evrfPB.essential_verifier_type, parameters);
                                    lastFrameOfLoadedSyncEvents = vrf.FrameIndex;
                                    syncEvents.Enqueue(vrf);
                                }
                                break;

                            // Logical StartBattle Verifier
                            case 2:
                                {
                                    msg.LogicalStartBattleVerifier stvrfPB = vrfPB.start_battle_verifier;
                                    LogicalStartBattleVerifier vrf = new LogicalStartBattleVerifier(vrfPB.frame_index
                                    , stvrfPB.random_seed, vrfPB.start_battle_verifier.current_version, vrfPB.start_battle_verifier.current_version_str);
                                    lastFrameOfLoadedSyncEvents = vrf.FrameIndex;
                                    syncEvents.Enqueue(vrf);
                                }
                                break;

                            // Logical EndBattle Verifier
                            case 3:
                                {
                                    msg.LogicalEndBattleVerifier edvrfPB = vrfPB.end_battle_verifier;
                                    LogicalEndBattleVerifier vrf = new LogicalEndBattleVerifier(vrfPB.frame_index, (EMatchResult)edvrfPB.battle_result);
                                    lastFrameOfLoadedSyncEvents = vrf.FrameIndex;
                                    syncEvents.Enqueue(vrf);
                                }
                                break;

                            // Logical others
                            default:
                                break;
                        }
                    }
                    break;

                // Logical others
                default:
                    break;
            }
        }

        return syncEvents;
    }

    /// <summary>
    /// Builds the full replay from the saved list and from the current world and player data. Only
    /// the four command classes are written to commands; verifiers in the list match no branch and
    /// are left out.
    /// </summary>
    private msg.BattleReplay SerializeReplayDataAsProtoBuf()
    {
        msg.BattleReplay replayPB = new msg.BattleReplay();

        LogicalBattleInfo lbi = BattleData.GetCurrentBattleInfo();

        replayPB.battle_id = lbi.BattleId;
        replayPB.random_seed = this.RandomSeed;

        // The replay length is the frame of the last saved event, whatever its type.
        replayPB.replay_frame_count = this.lastFrameOfSyncEvents;
        for (int i = 0; i < this.savedSyncEvents.Count; ++i)
        {
            LogicalSyncEvent syncEvent = this.savedSyncEvents[i];
            msg.LogicalCommand cmdPB = new msg.LogicalCommand();

            if (syncEvent is LogicalDeploymentCommand)
            {
                LogicalDeploymentCommand dcmd = (LogicalDeploymentCommand)syncEvent;
                cmdPB.frame_index = dcmd.FrameIndex;
                cmdPB.command_type = 1;

                cmdPB.target_position = new msg.HundredfoldIntPosition();
                cmdPB.target_position.r = dcmd.TargetPosition.R;
                cmdPB.target_position.s = dcmd.TargetPosition.S;
                cmdPB.target_position.t = dcmd.TargetPosition.T;

                cmdPB.deployment_command = new msg.LogicalDeploymentCommand();
                cmdPB.deployment_command.groupid_to_be_deployed = dcmd.GroupIdToBeDeployed;
                cmdPB.deployment_command.boat_index_to_be_deployed = dcmd.TransporterIndex;

                replayPB.commands.Add(cmdPB);
            }
            else if (syncEvent is LogicalSkillCommand)
            {
                LogicalSkillCommand scmd = (LogicalSkillCommand)syncEvent;
                cmdPB.frame_index = scmd.FrameIndex;
                cmdPB.command_type = 2;

                cmdPB.target_position = new msg.HundredfoldIntPosition();
                cmdPB.target_position.r = scmd.TargetPosition.R;
                cmdPB.target_position.s = scmd.TargetPosition.S;
                cmdPB.target_position.t = scmd.TargetPosition.T;

                cmdPB.skill_command = new msg.LogicalSkillCommand();
                cmdPB.skill_command.skill_type = (int)scmd.SkillType;

                replayPB.commands.Add(cmdPB);
            }
            else if (syncEvent is LogicalRetreatCommand)
            {
                LogicalRetreatCommand rcmd = (LogicalRetreatCommand)syncEvent;
                cmdPB.frame_index = rcmd.FrameIndex;
                cmdPB.command_type = 3;

                replayPB.commands.Add(cmdPB);
            }
            else if (syncEvent is LogicalHeroCastSkillCommand)
            {
                LogicalHeroCastSkillCommand hcmd = (LogicalHeroCastSkillCommand)syncEvent;
                cmdPB.frame_index = hcmd.FrameIndex;
                cmdPB.command_type = 4;

                cmdPB.target_position = new msg.HundredfoldIntPosition();
                cmdPB.target_position.r = hcmd.TargetPosition.R;
                cmdPB.target_position.s = hcmd.TargetPosition.S;
                cmdPB.target_position.t = hcmd.TargetPosition.T;

                cmdPB.hero_cast_skill_command = new msg.LogicalHeroCastSkillCommand();
                cmdPB.hero_cast_skill_command.groupid = hcmd.GroupId;
                cmdPB.hero_cast_skill_command.boat_index = hcmd.TransporterIndex;

                replayPB.commands.Add(cmdPB);
            }
        }

        replayPB.defender_map_info = new HomeMapInfo();
        replayPB.battle_target = new BattleTarget();
        if (lbi != null && lbi.IslandInfo != null)
        {
            // The terrain name comes from the world map entry of the current map.
            replayPB.defender_terrain_type = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(LogicalWorld.Instance.CurrentMapID).BaseLevelFile;
            
            replayPB.battle_target.island_id = lbi.IslandInfo.mapID;
            replayPB.battle_target.island_type = lbi.IslandInfo.dataID;
        }
        else
        {
            WICore.GeneralWarning("lbi.IslandInfo is null!");
            // Without island info, the terrain from a previously loaded replay is used, or an
            // empty string when none was loaded.
            replayPB.defender_terrain_type = this.loadedTerrainType == null ? string.Empty : this.loadedTerrainType;
        }

        // Attacker's ResearchInfo.
        {
            List<ResearchInfo> researchInfos = DataManager.Instance.GetResearchInfoList();
            if (researchInfos != null)
            {
                for (int i = 0; i < researchInfos.Count; ++i)
                {
                    ResearchInfo srcResearch = researchInfos[i];
                    msg.Research researchPB = new msg.Research();

                    researchPB.data = srcResearch.ResearchItemID;
                    researchPB.lvl = srcResearch.CurrentLevel;

                    replayPB.attacker_researches.Add(researchPB);
                }
            }
        }

        // Attacker's HeroInfo.
        {
            List<HeroResearchInfo> heroInfos = DataManager.Instance.GetHeroInfoList();
            if (heroInfos != null)
            {
                for (int i = 0; i < heroInfos.Count; ++i)
                {
                    HeroResearchInfo srcHero = heroInfos[i];
                    msg.Hero heroPB = new msg.Hero();

                    heroPB.data = srcHero.ResearchItemID;
                    heroPB.lvl = srcHero.CurrentLevel;
                    heroPB.status = srcHero.Status;

                    replayPB.attacker_heroes.Add(heroPB);
                }
            }
        }

        // Attacker's Transporter Info
        {
            List<TransporterInfo> transporterInfos = DataManager.Instance.GetTransporterInfoList();
            if (transporterInfos != null)
            {
                for (int i = 0; i < transporterInfos.Count; ++i)
                {
                    TransporterInfo transporter = transporterInfos[i];
                    LogicalTroopData troopData = transporter.TroopData;

                    msg.Troop troopPB = new msg.Troop();
                    troopPB.boat_index = transporter.TransporterIndex;
                    troopPB.is_hero = troopData.IsHero;
                    troopPB.data = (int)troopData.SoldierType;
                    troopPB.num = troopData.SoldierNum;
                    // prod_num is the number of soldiers missing from the troop; with a maximum of
                    // 20 and 15 present it is 5.
                    troopPB.prod_num = troopData.MaxSoldierNum - troopData.SoldierNum;

                    replayPB.attacker_troops.Add(troopPB);
                }
            }
        }

        LogicalGunBoat gunBoat = LogicalSkillManager.Instance.TheGunBoat;
        if (gunBoat != null)
        {
            msg.Building gunBoatPB = new msg.Building();
            // The gunboat is stored as a building record tagged with the same constant that
            // loading stamps on LoadedGunBoatData.
            gunBoatPB.data = this.LOADED_GUNBOAT_DATA;
            gunBoatPB.lvl = gunBoat.lvl;
            gunBoatPB.x    = gunBoat.x;
            gunBoatPB.y   = gunBoat.y;
            gunBoatPB.build_index = gunBoat.uniqueIndex;
            gunBoatPB.build_start_time = gunBoat.GetBuildingCreatingStartTime();
            gunBoatPB.build_end_time = gunBoat.GetBuildingCreatingEndTime();
            gunBoatPB.upgrade_start_time = gunBoat.GetBuildingUpgradingStartTime();
            gunBoatPB.upgrade_end_time = gunBoat.GetBuildingUpgradeEndTime();
            gunBoatPB.mine_collect_time = gunBoat.mineCollectTime;
            gunBoatPB.mine_uncollect_num = gunBoat.unCollectNum;

            replayPB.attacker_gunboat = gunBoatPB;
        }

        return replayPB;
    }

    private void DeserializeReplayDataAsProtoBuf(msg.BattleReplay data)
    {
        // A null replay gives seed 0 and length 0, so the generator and GetReplayLengthInFrame
        // still have defined values.
        this.randomSeed = data == null ? 0 : data.random_seed;
        this.lastFrameOfReplayData = data == null ? 0 : data.replay_frame_count;
        // A new queue replaces any earlier replay's commands, and it is created even when data is
        // null.
        this.LoadedLogicalCommands = new Queue<LogicalSyncEvent>();
        if (data != null)
        {
            for (int i = 0; i < data.commands.Count; ++i)
            {
                msg.LogicalCommand cmdPB = data.commands[i];
                switch (cmdPB.command_type)
                {
                    // Logical Deployment command
                    case 1:
                        {
                            msg.LogicalDeploymentCommand dcmd = cmdPB.deployment_command;
                            LogicalDeploymentCommand cmd = new LogicalDeploymentCommand(new HundredfoldIntPosition(cmdPB.target_position.r, cmdPB.target_position.s, cmdPB.target_position.t), dcmd.groupid_to_be_deployed, dcmd.boat_index_to_be_deployed);
                            cmd.FrameIndex = cmdPB.frame_index;
                            this.LoadedLogicalCommands.Enqueue(cmd);
                        }
                        break;

                    // Logical Skill command
                    case 2:
                        {
                            msg.LogicalSkillCommand scmd = cmdPB.skill_command;
                            LogicalSkillCommand cmd = new LogicalSkillCommand(new HundredfoldIntPosition(cmdPB.target_position.r, cmdPB.target_position.s, cmdPB.target_position.t), (ESkillType)scmd.skill_type);
                            cmd.FrameIndex = cmdPB.frame_index;
                            this.LoadedLogicalCommands.Enqueue(cmd);
                        }
                        break;

                    // Logical Retreat Command
                    case 3:
                        {
                            LogicalRetreatCommand cmd = new LogicalRetreatCommand();
                            cmd.FrameIndex = cmdPB.frame_index;
                            this.LoadedLogicalCommands.Enqueue(cmd);
                        }
                        break;

                    // Case 4 because mistakes were made! Don't move!
                    case 4:
                        {
                            msg.LogicalHeroCastSkillCommand hcmd = cmdPB.hero_cast_skill_command;
                            LogicalHeroCastSkillCommand cmd;

                            if (cmdPB.target_position == null)
                                cmd = new LogicalHeroCastSkillCommand(hcmd.groupid, hcmd.boat_index);
                            else
                                cmd = new LogicalHeroCastSkillCommand(hcmd.groupid, hcmd.boat_index, new HundredfoldIntPosition(cmdPB.target_position.r, cmdPB.target_position.s, cmdPB.target_position.t));
                            cmd.FrameIndex = cmdPB.frame_index;
                            this.LoadedLogicalCommands.Enqueue(cmd);
                        }
                        break;

                    // Logical others
                    default:
                        break;
                }
            }
        }

        if (data == null)
        {
            this.loadedTerrainType = string.Empty;
            this.loadedIslandId = 0;
			this.loadedIslandType = 0;
            this.targetMapData = null;
        }
        else
        {

            this.loadedTerrainType = data.defender_terrain_type;
            if (data.battle_target != null)
            {
                this.loadedIslandId = data.battle_target.island_id;
                this.loadedIslandType = data.battle_target.island_type;
            }
            else
            {
                this.loadedIslandId = 0;
                this.loadedIslandType = 0;
            }
            // Converts the stored defender map into the logical map used to build the battlefield.
            this.targetMapData = LogicalMapLoader.Instance.TranslateFromPBData(data.defender_map_info);
        }

        // Parse Defender Heros

        List<LogicalDefenderHeroInfo> defenderHeroInfos = BattleData.ParseDenfenderHeros(data.defender_heroes, data.defender_researches, data.defender_troops);
        // The parsed defender heroes replace those in the current battle info.
        LogicalBattleInfo lbi = BattleData.GetCurrentBattleInfo();
        lbi.defenderHeroes = defenderHeroInfos;


        this.LoadedResearchInfoList = new List<ResearchInfo>();
        this.LoadedResearchUpgradeInfoList = new List<ResearchUpgradeInfo>();
        // The replay's attacker researches, heroes and troops are handed to DataManager, which
        // receives null when there is no data.
        DataManager.Instance.InitResearchInfoList((data != null) ? data.attacker_researches : null);

        this.LoadedHeroInfoList = new List<HeroResearchInfo>();
        this.LoadedHeroUpgradeInfoList = new List<SoldierUpgradeInfo>();
        DataManager.Instance.InitHeroInfoList((data != null) ? data.attacker_heroes : null);

        this.LoadedTransporterInfoList = new List<TransporterInfo>();
        DataManager.Instance.InitTransporterInfoList((data != null) ? data.attacker_troops : null);


        // For way point info
        if (data.npc_troop_way_points == null)
        {
            this.LoadedDefenceModeGameInfo = null;
        }

        else
        {
            // One waypoint entry per NPC troop, each holding an array the size of that troop's
            // point list; two troops with 3 and 4 points give arrays of length 3 and 4.
            LogicalWayPointInfo[] wayPoints = new LogicalWayPointInfo[data.npc_troop_way_points.Count];
            for (int i = 0; i < data.npc_troop_way_points.Count; ++i)
            {
                wayPoints[i] = new LogicalWayPointInfo();
                wayPoints[i].wayPointList = new WayPoint[data.npc_troop_way_points[i].way_points.Count];
				
                for (int j = 0; j < data.npc_troop_way_points[i].way_points.Count; ++j)
                {
                    wayPoints[i].wayPointList[j] = new WayPoint();
                    wayPoints[i].wayPointList[j].x = data.npc_troop_way_points[i].way_points[j].x;
                    wayPoints[i].wayPointList[j].y = data.npc_troop_way_points[i].way_points[j].y;
                }
            }

            // Replay data with waypoints produces defence-mode game info; without waypoints the
            // field is set to null.
            this.LoadedDefenceModeGameInfo = new LogicalDefenceModeGameInfo(wayPoints, true);
        }

        // LoadedGunBoatData is always created with the constant data ID. Its other fields are
        // filled only when the replay holds a gunboat, and otherwise keep their default values
        // after a warning.
        this.LoadedGunBoatData = new MapObjectData();
        this.LoadedGunBoatData.data = LOADED_GUNBOAT_DATA;

        if (data != null)
        {
            msg.Building gunBoatPB = data.attacker_gunboat;

            if (null != gunBoatPB)
            {
                this.LoadedGunBoatData.lvl = gunBoatPB.lvl;
                this.LoadedGunBoatData.x    = gunBoatPB.x;
                this.LoadedGunBoatData.y    = gunBoatPB.y;
                this.LoadedGunBoatData.build_index = gunBoatPB.build_index;
                this.LoadedGunBoatData.build_start_time = gunBoatPB.build_start_time;
                this.LoadedGunBoatData.build_end_time = gunBoatPB.build_end_time;
                this.LoadedGunBoatData.upgrade_start_time = gunBoatPB.upgrade_start_time;
                this.LoadedGunBoatData.upgrade_end_time = gunBoatPB.upgrade_end_time;
                this.LoadedGunBoatData.mine_collect_time = gunBoatPB.mine_collect_time;
                this.LoadedGunBoatData.boat_index = gunBoatPB.boat_index;
                this.LoadedGunBoatData.mine_uncollect_num = gunBoatPB.mine_uncollect_num;
                this.LoadedGunBoatData.mine_display_time = gunBoatPB.mine_display_time;
            }
            else
            {
                WICore.GeneralWarning("Cannot load gunboat from replay file.");
            }
        }

		// Attack units built from the attacker lists replace those in the current battle info.
		List<LogicalAttackUnitInfo> attackUnitInfos = BattleData.ParseAttackUnitInfos(data.attacker_heroes,data.attacker_researches,data.attacker_troops);
		lbi.AttackUnits = attackUnitInfos;

        // Buff
        List<LogicalBattleBuffer> bufferInfos = BattleData.ParseBattleBuffer(data.attacker_buffs, data.defender_buffs);
        // Battle buffs go to the same current battle info that received the heroes and attack
        // units.
        LogicalBattleInfo buffer = BattleData.GetCurrentBattleInfo();
        buffer.BattleBuffers = bufferInfos;
    }

    /// <summary>
    /// Each actor fills its own detail record through GetProtoBufVerificationData, so the fields
    /// captured per actor depend on the actor's class.
    /// </summary>
    private msg.BattlePerFrameDetails SerializeActorDataOfCurrentFrameAsProtoBuf(List<LogicalActor> actorList)
    {
        msg.BattlePerFrameDetails frameDetailsPB = new msg.BattlePerFrameDetails();
        frameDetailsPB.frame_index = LogicalWorld.Instance.FrameCount;

        for (int i = 0; i < actorList.Count; ++i)
        {
            LogicalActor actor = actorList[i];
            msg.LogicalActorDetail actorDetailPB = new msg.LogicalActorDetail();

            actor.GetProtoBufVerificationData(ref actorDetailPB);

            frameDetailsPB.actor_details.Add(actorDetailPB);
        }

        return frameDetailsPB;
    }

    //////////////////////////////////////////////////////////////////////////

    private void SaveSerializedActorData()
    {
        // Any exception is logged as a warning and swallowed, so SaveAllData still goes on to the
        // upload and the text dump.
        try
        {
            AppendFsSerializedActorData();

            // All collected frames go into one BattleFrameDetails message, written with a single
            // Serialize call.
            msg.BattleFrameDetails frameDetailsSet = new msg.BattleFrameDetails();
            if (this.serializedAllFrameActorData != null)
            {
                for (int i = 0; i < this.serializedAllFrameActorData.Count; ++i)
                {
                    frameDetailsSet.frame_details.Add(this.serializedAllFrameActorData[i]);
                }
            }
            
            serializer.Serialize(this.fsSerializedActorData, frameDetailsSet);
            
            FlushFsSerializedActorData();
            CloseFsSerializedActorData();
        }
        catch (Exception ex)
        {
            WICore.GeneralWarning("DevA: Exception occurred SaveSerializedActorData(): " + ex.ToString());
        }
    }

    /// <summary>
    /// Writes the current actors as text; a negative frameIndex leaves out the frame header line.
    /// </summary>
    private void SaveStringsOfActorData(int frameIndex)
    {
        AppendFsStringsOfActorData();

        if (this.fsStringsOfActorData != null)
        {

            // The writer is flushed but not closed; the stream beneath it is closed by
            // CloseFsStringsOfActorData.
            StreamWriter sw = new StreamWriter(this.fsStringsOfActorData, Encoding.UTF8);

            if (frameIndex >= 0)
                sw.WriteLine(string.Format("[FrameIndex={0}]", frameIndex));

            List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList();
            for (int i = 0; i < actorList.Count; ++i)
            {
                LogicalActor actor = actorList[i];
                sw.WriteLine(actor.ToString());
            }

            sw.Flush();
            FlushFsStringsOfActorData();
        }

        CloseFsStringsOfActorData();
    }

    /// <summary>
    /// Writes, in order, the protobuf event file, the readable event list, the actor frames, an
    /// optional upload, and the text actor dump. Each file is opened, written and closed in turn.
    /// </summary>
    private void SaveAllData()
    {
        AppendFsSerializedSyncEvents();

        if (this.fsSerializedSyncEvents != null)
        {
			// Convert random seed into byte stream
			MemoryStream tpmms = new MemoryStream();
			// BitConverter gives the machine's byte order, so big-endian bytes are reversed: a
			// seed of 500 is always written as F4 01 00 00.
			byte[] seedBytes = System.BitConverter.GetBytes(this.randomSeed);
			if (!System.BitConverter.IsLittleEndian)
				System.Array.Reverse(seedBytes);
			tpmms.Write(seedBytes, 0, 4);

            // The whole saved list is serialized as one request message and appended after the
            // four seed bytes.
            CSBattleLogicalEventSyncReq syncData = this.SerializeSyncEventsAsProtoBuf(this.savedSyncEvents);

			// Seed and message are built in memory first, so the file gets them in a single write.
			serializer.Serialize(tpmms, syncData);
			
			BinaryWriter bw = new BinaryWriter(this.fsSerializedSyncEvents);
			bw.Write(tpmms.ToArray());
			bw.Flush();
			
            this.FlushFsSerializedSyncEvents();
        }

        this.CloseFsSerializedSyncEvents();

        ////////////////////
        // Save SyncEvent strings

        AppendFsStringsOfSyncEvents();

        if (this.fsStringsOfSyncEvents != null)
        {
            StreamWriter sw = new StreamWriter(this.fsStringsOfSyncEvents, Encoding.UTF8);

            /// For debug random number generator
            sw.WriteLine(string.Format("[RandomSeed={0}]", RandomSeed));

            // One line per saved event, from the event's own ToString.
            for (int i = 0; i < this.savedSyncEvents.Count; ++i)
            {
                LogicalSyncEvent syncEvent = this.savedSyncEvents[i];
                sw.WriteLine(syncEvent);
            }

            sw.Flush();
            this.FlushFsStringsOfSyncEvents();
        }

        this.CloseFsStringsOfSyncEvents();

        if (SerializedActorDataOutputMode > 0)
        {
            /// save pbdata immediately and close the file, well flushed.
            this.SaveSerializedActorData();
        }

        // The upload runs after the actor file has been written and closed. With ReplayIdentifier
        // "42" and battle 7 the name is SavedActorData_42_B7.pbdata.bzip2.
        if (SerializedActorDataOutputMode == 1)
        {
            this.UploadSerializedActorData(
            string.Format("SavedActorData_{0}_B{1}.pbdata.bzip2", this.ReplayIdentifier, BattleData.GetCurrentBattleInfo().BattleId));
        }

        // The text actor dump is written whatever the output mode, headed by the current frame.
        this.SaveStringsOfActorData(LogicalWorld.Instance.FrameCount);
    }

    public void UploadSerializedActorData(string filename)
    {
        // A null or empty file name returns before the file is read.
        if (string.IsNullOrEmpty(filename))
            return;

        try
        {
        	// The actor file is reopened read-only, its bytes are passed to WICore for compressing
        	// and uploading, and any exception is logged as a warning.
        	FileStream fs = WICore.GetFileStreamFromUserData(this.pathSerializedActorData, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (fs != null)
            {
                byte[] serializedData = new byte[fs.Length];
                // The file is read with a single Read call into a buffer sized to its length.
                fs.Read(serializedData, 0, serializedData.Length);
                fs.Close();

                /// Upload
                WICore.Instance.CompressAndUploadSerializedActorData(serializedData, filename);
            }
        }
        catch (Exception ex)
        {
            WICore.GeneralWarning(ex.ToString());
        }
    }

    //////////////////////////////////////////////////////////////////////////

    public bool LoadSerializedReplayData()
    {
        // Returns false only when no replay bytes were downloaded. Once bytes exist it returns
        // true, and errors while decoding or loading them are only logged.
        if (DownloadedReplayData == null || DownloadedReplayData.Length == 0)
            return false;

        MemoryStream ms = new MemoryStream(DownloadedReplayData);
        if (ms == null)
            return false;

        msg.BattleReplay replayPB = null;
        
        try
        {
            // A failed decode leaves replayPB null, and the loading step below still runs with it.
            replayPB = serializer.Deserialize(ms, null, typeof(msg.BattleReplay)) as msg.BattleReplay;
        }
        catch (Exception ex)
        {
            WICore.GeneralError("DevA: In LogicalSyncManager.LoadSerializedReplayData(), failed to deserialize binary data to ProtoBuf object: " + ex.ToString());
        }

        try
        {
            this.DeserializeReplayDataAsProtoBuf(replayPB);
        }
        catch (Exception ex)
        {
            WICore.GeneralError("DevA: In LogicalSyncManager.LoadSerializedReplayData(), failed to load data from ProtoBuf object: " + ex.ToString());
        }

        ms.Close();

        // Rebuilds the generator from the seed just loaded, which is 0 when no replay data was
        // decoded.
        this.InitializeRandomNumberGenerator();
        return true;
    }

    /// <summary>
    /// Deletes files in the save folder whose names start with "Saved" and end in .pbdata or .txt,
    /// and whose last write is more than three days old; other extensions are kept. Returns how
    /// many were deleted, or 0 when the folder is missing. A file that cannot be deleted is logged
    /// and skipped.
    /// </summary>
    public static int ClearOldSerializedData()
    {
        string parentDirectory = Path.Combine(WICore.GetDataFolderPath(), ParentDirectory);
        if (Directory.Exists(parentDirectory) == false)
            return 0;

        DirectoryInfo dirInfo = new DirectoryInfo(parentDirectory);
        FileSystemInfo[] files = dirInfo.GetFileSystemInfos("Saved*");
        // The cutoff is in UTC, so a file last written four days ago is deleted and one written
        // two days ago is kept.
        DateTime oldTime = DateTime.UtcNow.AddDays(-3);

        int count = 0;
        FileSystemInfo file;
        for (int i = 0; i < files.Length; ++i)
        {
            file = files[i];
            if (file.FullName.EndsWith(".pbdata") == false && file.FullName.EndsWith(".txt") == false)
                continue;

            if (file.LastWriteTimeUtc < oldTime)
            {
                try
                {
                    file.Delete();
                    ++count;
                }
                catch (Exception ex)
                {
                    WICore.GeneralLog(string.Format("DevA: Failed to clear {0} at startup: {1}", file.FullName, ex.ToString()));
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Resets every static replay field, so the Extract... methods and LoadSerializedReplayData see
    /// no downloaded data until new bytes are assigned.
    /// </summary>
    public static void ClearExtraInfoForReplayMode()
    {
        LogicalSyncManager.DownloadedReplayDataFrom = null;
        LogicalSyncManager.DownloadedReplayData = null;
        LogicalSyncManager.DownloadedReplayTerrainName = null;
        LogicalSyncManager.DownloadedReplaySceneId = 0;
        LogicalSyncManager.DownloadedReplayVersion = 0;
        LogicalSyncManager.DownloadedReplayVersionString = null;
    }

    public static void ExtractVersionInfoFromReplayData()
    {
        // Both values are reset first, so missing data or a decode failure leaves 0 and null.
        LogicalSyncManager.DownloadedReplayVersion = 0;
        LogicalSyncManager.DownloadedReplayVersionString = null;

        if (LogicalSyncManager.DownloadedReplayData != null && LogicalSyncManager.DownloadedReplayData.Length > 0)
        {
            MemoryStream ms = new MemoryStream(LogicalSyncManager.DownloadedReplayData);
            if (ms != null)
            {
                msg.BattleReplay replayPB = null;

                try
                {
                    replayPB = serializer.Deserialize(ms, null, typeof(msg.BattleReplay)) as msg.BattleReplay;

                    if (replayPB.logical_verifier != null)
                    {
                        for (int i = 0; i < replayPB.logical_verifier.Count; ++i)
                        {
                            msg.LogicalVerifier vrfPB = replayPB.logical_verifier[i];
                            // Every start verifier in the list overwrites the values, so the last
                            // one with verifier_type 2 decides the result.
                            if (vrfPB.verifier_type == 2)
                            {
                                msg.LogicalStartBattleVerifier stvrfPB = vrfPB.start_battle_verifier;
                                LogicalSyncManager.DownloadedReplayVersion = stvrfPB.current_version;
                                LogicalSyncManager.DownloadedReplayVersionString = stvrfPB.current_version_str;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WICore.GeneralError("DevA: In LogicalSyncManager.ExtractVersionInfoFromReplayData(), failed to deserialize version info from binary data: " + ex.ToString());
                }

                ms.Close();                
            }
        }
    }

    public static bool IsVersionInfoMatching()
    {
        // The numeric replay version is compared as text with the app build ID, and the version
        // string with the app version; both must be equal. After a failed extraction, 0 and null
        // take part in the comparison.
        bool result = (LogicalSyncManager.DownloadedReplayVersion.ToString() == WIConfig.GetAppBuildID())
            && (LogicalSyncManager.DownloadedReplayVersionString == WIConfig.GetAppVersion()) ;
        return result;
    }

    public static void ExtractTerrainInfoFromReplayData()
    {
        // Name and scene ID are reset first; if decoding throws, they keep these values unless the
        // failure comes after the name was assigned.
        LogicalSyncManager.DownloadedReplayTerrainName = null;
        LogicalSyncManager.DownloadedReplaySceneId = 0;

        if (LogicalSyncManager.DownloadedReplayData != null && LogicalSyncManager.DownloadedReplayData.Length > 0)
        {
            MemoryStream ms = new MemoryStream(LogicalSyncManager.DownloadedReplayData);
            if (ms != null)
            {
                msg.BattleReplay replayPB = null;

                try
                {
                    replayPB = serializer.Deserialize(ms, null, typeof(msg.BattleReplay)) as msg.BattleReplay;

                    LogicalSyncManager.DownloadedReplayTerrainName = replayPB.defender_terrain_type;
                    // The scene ID is looked up from the terrain name just read, so it depends on
                    // WorldMapStore knowing that name.
                    LogicalSyncManager.DownloadedReplaySceneId = WorldMapStore.GetTerrainSceneId(LogicalSyncManager.DownloadedReplayTerrainName);
                }
                catch (Exception ex)
                {
                    WICore.GeneralError("DevA: In LogicalSyncManager.ExtractTerrainAndSceneFromReplayData(), failed to deserialize terrain info from binary data: " + ex.ToString());
                }

                ms.Close();                
            }
        }
    }
}
