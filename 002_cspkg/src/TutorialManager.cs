/*
 * Drives the guided tutorials: it builds Tutorial objects and their Guideline steps from tutorial
 * data, runs the mainline tutorials one after another, and queues branch tutorials that game
 * events trigger once the mainline is done. The public Event methods and the handlers subscribed
 * to data events mostly forward to currentTutorial, the single shared slot for the running
 * tutorial, or call TriggerBranchTutorial with a target op. Init must run before
 * StartMainlineTutorial or any trigger, and CreateResource needs both Init and loaded assets.
 * Finished steps are stored through DataManager, so later loads skip them. Helper UI objects are
 * instantiated lazily from AssetStore and destroyed when every tutorial has ended or on Shutdown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Init and Shutdown override the singleton base's lifecycle calls; everything else is per-instance
/// state except isPVILocked and announcementFinished, which are static and reset by hand in
/// Shutdown.
/// </summary>
public class TutorialManager : MonoBehaviourSingleton<TutorialManager>
{
	private const int townHallLevelToUnlockPVP 	= 3;								// PVP unlock township level.
	private const ETutorialStep tutorialStepToUnlockPVI	= ETutorialStep.Step24;		// PVI unlock tutorial step.
	public const int unlockPVIIslandID = 2004;										// PVI unlock island ID.
	public const int firstAttackIslandID = 2001;									// First attack island ID.
	
	private Dialogue mDialogue;			// Dialogue tutorial asset and helper class
	private Indicator mIndicator;		// Indicator tutorial asset and helper class
	private Finger mFinger;				// Finger tutorial asset and helper class
	private MovieHUD mMovieHUD;			// MovieHUD tutorial asset and helper class
	
	private Diagram mDiagram;			// Diagram tutorial asset and helper class
	private FrameUI mFrameUI;			// FrameUI tutorial asset and helper class
	private TipsWithButton mTipsWithButton;// TipsWithButton tutorial asset and helper class
	
	/// <summary>
	/// These flags are only ever OR-ed to true in CreateTutorials, from the target ops of the
	/// loaded guidelines, and are cleared only in Shutdown; they decide which optional helpers get
	/// created and which assets ShouldLoadAssetForTutorial lets load.
	/// </summary>
	private bool needsMovieHUD;
	private bool needsFinger;
	private bool needsDiagram;
	private bool needsFrameUI;
	private bool needsTipsWithButton;
	
	/// <summary>
	/// Each helper property creates its object on first read through CreateHepler and caches it in
	/// the backing field. If the asset is not in AssetStore yet, the getter returns null and tries
	/// again on the next read, so callers must check for null.
	/// </summary>
	private Dialogue dialogue
	{
		get
		{
			if(mDialogue != null)
				return mDialogue;
			else
				return mDialogue = CreateHepler<Dialogue>(EAssetTypeID.Dialogue);
		}
	}
	
	private Indicator indicator
	{
		get
		{
			if(mIndicator != null)
				return mIndicator;
			else
				return mIndicator = CreateHepler<Indicator>(EAssetTypeID.Indicator);
		}
	}

	private Finger finger
	{
		get
		{
			if(mFinger != null)
				return mFinger;
			else
				return mFinger = CreateHepler<Finger>(EAssetTypeID.Finger);
		}
	}

	private MovieHUD movieHUD
	{
		get
		{
			if(mMovieHUD != null)
				return mMovieHUD;
			else
				return mMovieHUD = CreateHepler<MovieHUD>(EAssetTypeID.MovieHUD);
		}
	}

	private Diagram diagram
	{
		get
		{
			if(mDiagram != null)
				return mDiagram;
			else
				return mDiagram = CreateHepler<Diagram>(EAssetTypeID.Diagram);
		}
	}
	
	private FrameUI frameUI
	{
		get
		{
			if(mFrameUI != null)
				return mFrameUI;
			else
				return mFrameUI = CreateHepler<FrameUI>(EAssetTypeID.FrameUI);
		}
	}
	
	private TipsWithButton tipsWithButton
	{
		get
		{
			if(mTipsWithButton != null)
				return mTipsWithButton;
			else
				return mTipsWithButton = CreateHepler<TipsWithButton>(EAssetTypeID.TipsWithButton);
		}
	}

	public bool NeedsMovieHUD
	{
		get {return needsMovieHUD;}
	}
	public bool NeedsFinger
	{
		get {return needsFinger;}
	}
	public bool NeedsDiagram
	{
		get {return needsDiagram;}
	}
	public bool NeedsFrameUI
	{
		get {return needsFrameUI;}
	}
	public bool NeedsTipsWithButton
	{
		get {return needsTipsWithButton;}
	}

	/// <summary>
	/// After CreateTutorials sorts it, the list holds mainline tutorials first, ordered by step,
	/// then branch tutorials ordered by step; ExecuteNextMainlineTutorial relies on this order.
	/// </summary>
	private List<Tutorial>	tutorialList = new List<Tutorial>();		// All tutorials
	/// <summary>
	/// Queue of triggered branch tutorials; index 0 runs first, and a tutorial is removed when it
	/// finishes, is removed by op, or loses its target after a level load.
	/// </summary>
	private List<Tutorial>	pendingBranchTutorials = new List<Tutorial>();// Pending branch tutorials
	/// <summary>
	/// It may also hold a branch tutorial that is only pending, which is why many checks also test
	/// IsPending.
	/// </summary>
	private Tutorial	currentTutorial;	// The tutorial that is currently being executed
	/// <summary>
	/// Set once by StartMainlineTutorial so later calls do nothing; cleared only in Shutdown.
	/// </summary>
	private bool		mainlineStarted;
	private bool		initialized;
	/// <summary>
	/// Static, so it keeps its value across instances; it starts locked, is unlocked by
	/// CheckUnlockPVI once branch step Step24 is done, and is locked again only in Shutdown.
	/// </summary>
	private static bool isPVILocked = true;

	public static bool TutorialEnabled
	{
		get {return true;}
	}
	
	public static bool BranchTutorialEnabled
	{
		get {return true;}
	}
	
	public EScenario CurrentScenario {get {return LogicalWorld.Instance.CurrentScenario;}}
	public bool Initialzied{
		get{return initialized;}
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the data-event handlers live only
	/// while the component is enabled.
	/// </summary>
	public void OnEnable()
	{
		RegisterDelegates();
	}

	public void OnDisable()
	{
		UnRegisterDelegates();
	}

	#region DATA READY DELEGATES
	private void RegisterDelegates()
	{
		// Each handler is removed before it is added, so calling this again (OnEnable and
		// OnLevelWasLoaded both do) never leaves a handler subscribed twice; removing a handler
		// that is not subscribed does nothing.
		LogicalGame.EventMatchStatusChanged -= new LogicalGame.MatchStatusChangedHandler(EventMatchStatusChanged);
		LogicalGame.EventMatchStatusChanged += new LogicalGame.MatchStatusChangedHandler(EventMatchStatusChanged);
		LogicalWorld.Instance.EventScenarioChanged -= new LogicalWorld.ScenarioChangedHandler(EventScenarioChanged);
		LogicalWorld.Instance.EventScenarioChanged += new LogicalWorld.ScenarioChangedHandler(EventScenarioChanged);
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= new LogicalWorldMap.WorldMapDataReadyHandler(EventWorldMapDataReady);
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady += new LogicalWorldMap.WorldMapDataReadyHandler(EventWorldMapDataReady);
		DataManager.Instance.EventLoadHomeFinished -= new DataManager.CommonEventDelegate(EventLoadHomeFinished);
		DataManager.Instance.EventLoadHomeFinished += new DataManager.CommonEventDelegate(EventLoadHomeFinished);
		DataManager.Instance.EventOfficerInfoReady -= new DataManager.EventOfficerInfoReadyDelegate(EventOfficerInfoReady);
		DataManager.Instance.EventOfficerInfoReady += new DataManager.EventOfficerInfoReadyDelegate(EventOfficerInfoReady);
		BattleLog.EventNewBattleLog -= new BattleLog.NewBattleLogDelegate(EventNewBattleLog);
		BattleLog.EventNewBattleLog += new BattleLog.NewBattleLogDelegate(EventNewBattleLog);
		
		OnlineClient.Instance.EventFriendRankDataReceived -= new OnlineClient.FriendRankDataReceivedHandler (OnFriendRankDataReceived);
		OnlineClient.Instance.EventFriendRankDataReceived += new OnlineClient.FriendRankDataReceivedHandler (OnFriendRankDataReceived);
	}
	private void UnRegisterDelegates()
	{
		LogicalGame.EventMatchStatusChanged -= new LogicalGame.MatchStatusChangedHandler(EventMatchStatusChanged);
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= new LogicalWorldMap.WorldMapDataReadyHandler(EventWorldMapDataReady);
		LogicalWorld.Instance.EventScenarioChanged -= new LogicalWorld.ScenarioChangedHandler(EventScenarioChanged);
		DataManager.Instance.EventLoadHomeFinished -= new DataManager.CommonEventDelegate(EventLoadHomeFinished);
		DataManager.Instance.EventOfficerInfoReady -= new DataManager.EventOfficerInfoReadyDelegate(EventOfficerInfoReady);
		BattleLog.EventNewBattleLog -= new BattleLog.NewBattleLogDelegate(EventNewBattleLog);
		OnlineClient.Instance.EventFriendRankDataReceived -= OnFriendRankDataReceived;
	}
	#endregion
	
	/// <summary>
	/// Calling Init again after success returns early, so tutorials are built only once per session
	/// until Shutdown clears initialized.
	/// </summary>
	public override void Init()
	{
		if(TutorialEnabled)
		{
			if(initialized)
				return;
			
			// LoadTutorials has to fill the global tutorial database first, because
			// CreateTutorials reads LogicalData.GlobalTutorialDatabase and returns false when it
			// is null; its return value is not checked, so initialized becomes true even then.
			LogicalData.LoadTutorials();
			CreateTutorials();
			
			initialized = true;
		}
		else
		{
			// For debugging before the tutorial data is ready in release mode. Always display PVI button when tutorial is disabled.
			isPVILocked = false;
		}

		WICore.InternalLog("[solvitix] Tutorial initialized.");
	}
	
	/// <summary>
	/// Puts the manager back to its pre-Init state so the next session can call Init again and
	/// rebuild tutorials from fresh data.
	/// </summary>
	public override void Shutdown()
	{
		base.Shutdown();
		
		currentTutorial = null;
		tutorialList.Clear();
		pendingBranchTutorials.Clear();
		initialized = false;
		mainlineStarted = false;
		
		// reset for every game session
		signInTaskAlreadyFinished = false;
		seasonFriendRankShowFinished = false;
		isPVILocked = true;
		
		needsMovieHUD = false;
		needsFinger = false;
		needsDiagram = false;
		needsFrameUI = false;
		needsTipsWithButton = false;

		DestoryHelpers();
		
		announcementFinished = false;
	}
	
	/// <summary>
	/// Builds one Tutorial per database entry, skipping entries that are disabled, have an unknown
	/// step or scenario, or whose step is already stored as done. Returns true when at least one
	/// tutorial was added. Each guideline class name is turned into an instance through reflection
	/// and given its target, text and replay settings from the same row index n.
	/// </summary>
	private bool CreateTutorials()
	{
		if(LogicalData.GlobalTutorialDatabase == null || DataManager.Instance.tutorialData == null)
			return false;
		
		foreach(LogicalTutorialData tutorialData in LogicalData.GlobalTutorialDatabase.Values)
		{
			if(tutorialData.Disabled)
			{
				WICore.InternalLog("[solvitix] TutorialMananger::CreateTutorials, tutorial is disabled: " + tutorialData.TutorialName);
				continue;
			}

			ETutorialStep step;
			if(!LogicalTypes.TryParseToEnum<ETutorialStep>(tutorialData.TutorialStep, out step))
			{
				WICore.InternalError("[solvitix] TutorialMananger::CreateTutorials, unknown tutorial step: " + tutorialData.TutorialStep);				
				continue;
			}
			
			// scenario
			EScenario scenario = EScenario.None;
			// An empty scenario string leaves the tutorial at EScenario.None; only a non-empty
			// string that fails to parse drops the whole tutorial.
			if(!string.IsNullOrEmpty(tutorialData.TutorialScenario) && !LogicalTypes.TryParseToEnum<EScenario>(tutorialData.TutorialScenario, out scenario))
			{
				WICore.InternalError("[solvitix] TutorialMananger::CreateTutorials, unknown tutorial scenario: " + tutorialData.TutorialScenario);				
				continue;
			}
			
			// Every skipped done step also re-runs CheckUnlockPVI, so the PVI lock state and
			// button follow stored progress even when no tutorial is created.
			if(IsTutorialStepDone(tutorialData.Mainline, step))
			{
				CheckUnlockPVI();
				WICore.InternalLog(string.Format("[solvitix] TutorialMananger::CreateTutorials, tutorial is done. Mainline: {0} Step: {1}", tutorialData.Mainline, step));				
				continue;
			}
			
			Tutorial newTutorial = new Tutorial(tutorialData.TutorialName, tutorialData.Mainline, step);
			newTutorial.SetDisablePlacement(tutorialData.DisablePlacement);
			newTutorial.SetRestartOnFailure(tutorialData.RestartOnFailure);
			newTutorial.SetPendingOnWindow(tutorialData.PendingOnWindow);
			newTutorial.SetCanNotPending(tutorialData.CanNotPending);
			newTutorial.SetScenario(scenario);
			
			// These locals are shared by every guideline iteration and overwritten for each n.
			bool guidelineMileStone = false;
			bool guidelineAbortOnFailure = false;
			bool guidelineSkipOnAbort = false;
			int guidelineTargetID = 0;
			string guidelineTargetName = string.Empty;
			string guidelineTargetOpName = string.Empty;
			int guidelineTargetValue = 0;
			ETutorialOp guidelineTargetOp = ETutorialOp.None;
			string guidelineTargetPosition = string.Empty;
			string guidelineTargetSize = string.Empty;
			string guidelineTargetOffset = string.Empty;
			Vector3 tPosition = Vector3.zero;
			Vector3 tSize = Vector3.zero;
			Vector3 tOffset= Vector3.zero;
			string guidelineText = string.Empty;
			string guidelineTextOnFailure = string.Empty;
			bool guidelineTextAlignRight = false;
			string guidelineIcon = string.Empty;
			string guidelineButtonIcon = string.Empty;
            string guidelineReplayFile = string.Empty;
			int guidelineCount = tutorialData.GetGuidelineCount();
			bool guidelineClearSelection = false;
			for(int n = 0; n < guidelineCount; n++)
			{
				// With throwOnError false an unknown class name yields null instead of an
				// exception, and the true argument makes the name match case-insensitively.
				System.Type type = System.Type.GetType(tutorialData.GetGuidelineClass(n), false, true);
				if(type != null)
				{
					// A branch tutorial is expected to open with a Guideline_Trigger; a different
					// first class is only logged, and the guideline is still added.
					if(n == 0 && !tutorialData.Mainline && type != typeof(Guideline_Trigger))
					{
						WICore.InternalError("[solvitix] TutorialMananger::CreateTutorials, invalid guidelineClass for branch tutorial: " + newTutorial);
					}
					guidelineMileStone = tutorialData.GetMileStone(n);
					guidelineAbortOnFailure = tutorialData.GetAbortOnFailure(n);
					guidelineSkipOnAbort = tutorialData.GetSkipOnAbort(n);
					guidelineTargetName = tutorialData.GetTargetName(n);
					guidelineTargetID = tutorialData.GetTargetID(n);
					guidelineTargetOpName = tutorialData.GetTargetOp(n);
					guidelineTargetValue = tutorialData.GetTargetValue(n);
					guidelineText = tutorialData.GetText(n);
					guidelineTextOnFailure = tutorialData.GetTextOnFailure(n);
					guidelineTextAlignRight = tutorialData.GetTextAlignRight(n);
					guidelineIcon = tutorialData.GetIcon(n);
					guidelineButtonIcon = tutorialData.GetButtonIcon(n);
					guidelineTargetPosition = tutorialData.GetTargetPosition(n);
					guidelineTargetSize = tutorialData.GetTargetSize(n);
					guidelineTargetOffset = tutorialData.GetTargetOffset(n);
					guidelineReplayFile = tutorialData.GetReplayFile(n);
					guidelineClearSelection = tutorialData.GetClearSelection(n);
					// The vectors are reset on every iteration so a guideline with an empty
					// position, size or offset string gets zero rather than the previous
					// guideline's value.
					tPosition = Vector3.zero;
					tSize = Vector3.zero;
					tOffset = Vector3.zero;
					if(!string.IsNullOrEmpty(guidelineTargetPosition))
					{
						tPosition = StringUtil.ConvertStringToVector3(guidelineTargetPosition);
					}
					if(!string.IsNullOrEmpty(guidelineTargetSize))
					{
						tSize = StringUtil.ConvertStringToVector3(guidelineTargetSize);
					}
					if(!string.IsNullOrEmpty(guidelineTargetOffset))
					{
						tOffset = StringUtil.ConvertStringToVector3(guidelineTargetOffset);
					}
					bool isValidOp = LogicalTypes.TryParseToEnum<ETutorialOp>(guidelineTargetOpName, out guidelineTargetOp);
					if(!string.IsNullOrEmpty(guidelineTargetOpName) && !isValidOp)
					{
						WICore.InternalError("[solvitix] TutorialMananger::CreateTutorials, unknown targetOpName " + guidelineTargetOpName);
					}

					// The flags are updated before the base-class check below, so a rejected
					// guideline still marks its helper as needed.
					needsMovieHUD |= (guidelineTargetOp == ETutorialOp.Replay_Operate);
					needsFinger |= (guidelineTargetOp == ETutorialOp.Placement || guidelineTargetOp == ETutorialOp.Replay_Start);
					needsDiagram |= (guidelineTargetOp == ETutorialOp.Diagram);
					needsFrameUI |= (guidelineTargetOp == ETutorialOp.FrameUI);
					needsTipsWithButton |= (guidelineTargetOp == ETutorialOp.TipsWithButton);
					
					// Guideline itself cannot be used, only a subclass; this guideline is skipped
					// and the tutorial is still built from the rest.
					if(type == typeof(Guideline))
					{
						WICore.InternalError("[solvitix] TutorialMananger::CreateTutorials, can not use base class Guideline");
						continue;
					}
					// Activator.CreateInstance uses the parameterless constructor of the resolved
					// type.
					Guideline guideline = Activator.CreateInstance(type) as Guideline;
					guideline.SetMileStone(guidelineMileStone);
					guideline.SetAbortOnFailure(guidelineAbortOnFailure);
					guideline.SetSkipOnAbort(guidelineSkipOnAbort);
					guideline.SetTargetInfo(guidelineTargetOp, guidelineTargetID, guidelineTargetValue, guidelineTargetName, tPosition, tSize, tOffset);
					guideline.SetTextInfo(guidelineText, guidelineTextOnFailure, guidelineTextAlignRight, guidelineIcon, guidelineButtonIcon);
					guideline.SetReplayInfo(guidelineReplayFile);
					guideline.SetClearSelection(guidelineClearSelection);
					newTutorial.AddGuideline(guideline);
				}
				else
				{
					WICore.InternalError("[solvitix] TutorialMananger::CreateTutorials, unknown guide line class: " + tutorialData.GetGuidelineClass(n));
				}
			}
			// A tutorial with no valid guidelines is still added; AddTutorial rejects it only when
			// its mainline flag and step duplicate an existing one.
			AddTutorial(newTutorial);
		}
		
		if(tutorialList != null && tutorialList.Count > 1)
		{
			// Sort order example: mainline Step3, branch Step1 and mainline Step1 end up as
			// mainline Step1, mainline Step3, branch Step1; mainline always wins first, then steps
			// compare by enum value.
			tutorialList.Sort(delegate(Tutorial t1, Tutorial t2)
			{
				int result = 0;
				if(t1.Mainline == t2.Mainline)
				{
					result = t1.Step == t2.Step ? 0 : (t1.Step < t2.Step ? -1 : 1);
				}
				else
				{
					// mainline tutorials always come before branch tutorial
					result = t1.Mainline ? -1 : 1;
				}
				return result;
			});
		}
		
		return tutorialList != null && tutorialList.Count > 0;
	}
	
	/// <summary>
	/// Only the first tutorial for a given mainline flag and step is kept; a later duplicate is
	/// logged and dropped without subscribing to its event.
	/// </summary>
	protected void AddTutorial(Tutorial newTutorial)
	{
		if(tutorialList != null && newTutorial != null)
		{
			//Prevent duplicated mainline steps
			for(int i = 0; i < tutorialList.Count; i++)
			{
				Tutorial oldTutorial = tutorialList[i];
				if(oldTutorial.Mainline == newTutorial.Mainline && oldTutorial.Step == newTutorial.Step)
				{
					WICore.InternalError(string.Format("[solvitix] TutorialMananger::AddTutorial, Duplicated step found <{0}> - <{1}>", 
					                oldTutorial.Name, 
					                newTutorial.Name));
					return;
				}
			}
			
			// This subscription is how the manager learns a tutorial ended;
			// EventTutorialAccomplished removes it again and re-adds it only on restart.
			newTutorial.EventAccomplished += new Tutorial.AccomplishDelegate(EventTutorialAccomplished);
			
			tutorialList.Add(newTutorial);
		}
	}
	
	/// <summary>
	/// Runs once per session: it needs initialized, and mainlineStarted blocks repeat calls even
	/// when no mainline tutorial was left to run.
	/// </summary>
	public void StartMainlineTutorial()
	{
		if(!TutorialEnabled)
			return;
		
		if(!initialized)
		{
			WICore.InternalWarning("[solvitix] TutorialManager::StartMainlineTutorial failed, tutorial is not initialized");
			return;
		}
		
		if(mainlineStarted)
			return;
		
		mainlineStarted = true;
		
		if(tutorialList != null && tutorialList.Count > 0)
		{
			if(!ExecuteNextMainlineTutorial())
			{
				WICore.InternalLog("All mainline tutorials are finished");
			}
			else
			{
				// OnMainlineTutorialsStarted hides the navigation and module buttons, so it is
				// called only when a mainline tutorial actually began.
				OnMainlineTutorialsStarted();
			}
		}
	}
	
	/// <summary>
	/// Starts the first mainline tutorial in list order that is neither completed nor canceled and
	/// makes it currentTutorial; returns false when none remains, leaving currentTutorial
	/// unchanged.
	/// </summary>
	protected bool ExecuteNextMainlineTutorial()
	{
		bool executing = false;
		
		for(int i = 0; i < tutorialList.Count; i++)
		{
			Tutorial tutorial = tutorialList[i];
			if(!tutorial.Mainline || tutorial.Completed || tutorial.Canceled)
				continue;
			
			currentTutorial = tutorial;
			tutorial.Execute();
			
			executing = true;
			break;
		}
		
		return executing;
	}
	
	/// <summary>
	/// With allTutorials true it checks every tutorial; otherwise it checks only those whose
	/// Mainline equals mainline. For example, (false) asks whether the mainline is done and (false,
	/// false) whether the branches are done. An empty list counts as finished.
	/// </summary>
	private bool IsTutorialsFinished(bool allTutorials, bool mainline = true)
	{
		for(int i = 0; i < tutorialList.Count; i++)
		{
			Tutorial tutorial = tutorialList[i];
			if(allTutorials)
			{
				if(!tutorial.Completed && !tutorial.Canceled)
					return false;
			}
			else
			{
				if(tutorial.Mainline == mainline && !tutorial.Completed && !tutorial.Canceled)
					return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Central completion handler: it records the step, clears currentTutorial, then either
	/// restarts a failed restartable mainline tutorial, moves to the next mainline tutorial, or
	/// runs the next queued branch tutorial.
	/// </summary>
	protected void EventTutorialAccomplished(Tutorial finishedTutorial)
	{
		if(finishedTutorial == null)
		{
			WICore.InternalError("[solvitix] TutorialManager::EventTutorialAccomplished finishedTutorial is null");
			return;
		}
		
		WICore.GeneralLog("Tutorial finished: " + finishedTutorial.ToString());
		
		// Unsubscribing first means a tutorial that fires its event again is not handled twice; a
		// restart subscribes it again below.
		finishedTutorial.EventAccomplished -= new Tutorial.AccomplishDelegate(EventTutorialAccomplished);
		
		if(!(finishedTutorial.Failed && finishedTutorial.RestartOnFailure))
		{
			// Mark this tutorial step as done, so that next time it won't be triggered again.
			SetTutorialStepDone(finishedTutorial.Mainline, finishedTutorial.Step);
		}
		
		currentTutorial = null;
		
		if(finishedTutorial.Mainline)
		{
			// The step was not stored as done above for this case, so a restart keeps it pending
			// in saved progress as well.
			if(finishedTutorial.Failed && finishedTutorial.RestartOnFailure)
			{
				//
				// Tutorial failed and we need to restart it.
				//
				currentTutorial = finishedTutorial;
				finishedTutorial.Restart();
				finishedTutorial.EventAccomplished += new Tutorial.AccomplishDelegate(EventTutorialAccomplished);
			}
			else if(!ExecuteNextMainlineTutorial())
			{
				OnMainlineTutorialsFinished();
			}
		}
		else
		{
			// The finished branch tutorial leaves the queue before ExecuteNextBranchTutorial looks
			// for the next one, so it cannot be picked again.
			pendingBranchTutorials.Remove(finishedTutorial);
			if(!ExecuteNextBranchTutorial())
			{
				// All pending branch tutorials are finished
			}
		}
		
		// Once every tutorial, mainline and branch, is completed or canceled, the helper UI
		// objects are no longer needed and are destroyed.
		if(IsTutorialsFinished(true))
		{
			DestoryHelpers();
			WICore.InternalLog("All tutorials are finished");
		}
	}
	
	public void EventTutorialStartsExecuting(Tutorial tutorial)
	{
	}
	
	/// <summary>
	/// Triggers the branch tutorial with specified parameters.
	/// </summary>
	/// <param name="targetOp">Target op.</param>
	/// <param name="targetTransform">Target transform. Set to NULL if you don't care.</param>
	/// <param name="targetID">Target ID. Set to 0 if you don't care.</param>
	/// <param name="targetValue">Target value. Set to 0 if you don't care.</param>
	private bool TriggerBranchTutorial(ETutorialOp targetOp, Transform targetTransform = null, int targetID = 0, int targetValue = 0)
	{
		if(!BranchTutorialEnabled)
			return false;
		
		if(!initialized)
		{
			WICore.InternalWarning("[solvitix] TutorialManager::TriggerBranchTutorial failed, tutorial is not initialized");
			return false;
		}
		
		// If there are no more mainline tutorial, execute branch tutorial
		if(IsTutorialsFinished(true) || !IsTutorialsFinished(false) || IsTutorialsFinished(false, false))
		{
			// Branch tutorials are refused while any mainline tutorial is still open, and also
			// when nothing is left or only finished branches remain.
			return false;
		}
		
		for(int i = 0; i < tutorialList.Count; i++)
		{
			Tutorial tutorial = tutorialList[i];
			if(tutorial.Mainline || tutorial.Completed || tutorial.Canceled)
				continue;

			// Skipping queued tutorials keeps one trigger event firing repeatedly from queuing the
			// same tutorial twice.
			if(IsTutorialStepDone(tutorial.Mainline, tutorial.Step) || pendingBranchTutorials.Contains(tutorial))
				continue;
			
			if(tutorial.GuidelineExist(targetOp, targetID, targetValue))
			{
				// The target is set before queuing so the tutorial knows what to point at when it
				// eventually executes.
				tutorial.InitTarget(targetTransform);

				if(tutorial.CanNotPending)
				{
					// indicating this tutorial needs to be aborted any currently executing tutorial
					if(IsCurrentBranchTutorialExecuting())
					{
						// Current tutorial must be a branch tutorial
						// Force accomplished the executing tutorial
						// Add the new tutorial in pending list and wait until EventTutorialAccomplished is called
						//
						int index = pendingBranchTutorials.IndexOf(currentTutorial);
						// The new tutorial goes right after the running one. For example, with the
						// queue [A, B] and B running it lands at index 2; if currentTutorial is
						// not in the queue, IndexOf gives -1 and it lands at index 0.
						pendingBranchTutorials.Insert(index + 1, tutorial);
						ForceCurrentBranchTutorialAccomplished();
					}
					else
					{
						// There is no tutorial executing now
						// Insert the new tutorial to pending list index 0 and execute next
						//
						pendingBranchTutorials.Insert(0, tutorial);
						// Going to the front means it runs before any tutorial queued earlier.
						ExecuteNextBranchTutorial();
					}
				}
				else
				{
					// add tutorial to pending list
					// execute next pending tutorial
					// this tutorial will be executed after all previous branch tutorial are finished
					pendingBranchTutorials.Add(tutorial);
					// If another branch tutorial is already executing, ExecuteNextBranchTutorial
					// returns without starting this one, so it waits its turn in the queue.
					ExecuteNextBranchTutorial();
				}
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Branch tutorials start only after at least one of these two flags is set by its event; until
	/// then triggered tutorials just wait in the queue.
	/// </summary>
	private bool signInTaskAlreadyFinished;
	private bool seasonFriendRankShowFinished;
	/// <summary>
	/// Starts the first queued tutorial that is not mainline, completed or canceled. A tutorial
	/// that is executing and not pending blocks it; a pending currentTutorial does not block, so it
	/// is passed over and may be replaced. Returns true when a tutorial is running or was started.
	/// </summary>
	protected bool ExecuteNextBranchTutorial()
	{
		if(!signInTaskAlreadyFinished && !seasonFriendRankShowFinished)
		{
			return false;
		}
		
		if(currentTutorial != null && !currentTutorial.IsPending())
		{
			// a branch tutorial is currently executing
			return true;
		}
		
		bool executing = false;
		
		for(int i = 0; i < pendingBranchTutorials.Count; i++)
		{
			Tutorial tutorial = pendingBranchTutorials[i];
			if(tutorial.Mainline || tutorial.Completed || tutorial.Canceled)
				continue;
			
			// skip already pending tutorial
			if(currentTutorial != null && currentTutorial.IsPending() && tutorial == currentTutorial)
				continue;
			
			// The started tutorial stays in the queue until EventTutorialAccomplished or a removal
			// takes it out.
			currentTutorial = tutorial;
			tutorial.Execute();
			
			executing = true;
			break;
		}
		
		if(!executing)
		{
			// When nothing in the queue can run, the leftover completed or canceled entries are
			// dropped.
			pendingBranchTutorials.Clear();
		}
		
		return executing;
	}
	
	/// <summary>
	/// Lets the HQ and official-boat checks keep the queue in step with a condition: queue the op's
	/// tutorial while the condition holds, drop its pending one when it no longer does.
	/// </summary>
	private void TriggerOrRemoveBranchTutorial(bool trigger, ETutorialOp targetOp, Transform targetTransform = null, int targetID = 0, int targetValue = 0)
	{
		if(trigger)
		{
			TriggerBranchTutorial(targetOp, targetTransform, targetID, targetValue);
		}
		else
		{
			RemovePendingBranchTutorial(targetOp);
		}
	}
	
	/// <summary>
	/// Removes only the first queued tutorial that is pending and whose current op is targetOp; a
	/// tutorial already executing is left alone.
	/// </summary>
	public void RemovePendingBranchTutorial(ETutorialOp targetOp)
	{
		if(pendingBranchTutorials == null || pendingBranchTutorials.Count == 0)
			return;
		
		Tutorial tutorial = pendingBranchTutorials.Find(delegate(Tutorial tTutorial) {
			return tTutorial.IsPending() && (tTutorial.GetTargetOp() == targetOp);
		});
		
		if(tutorial != null)
		{
			pendingBranchTutorials.Remove(tutorial);
			// When the removed tutorial occupied currentTutorial, the slot is freed and the next
			// queued tutorial gets the chance to start.
			if(tutorial == currentTutorial)
			{
				currentTutorial = null;
				ExecuteNextBranchTutorial();
			}
			
			WICore.InternalLog("[solvitix] RemovePendingBranchTutorial, Tutorial is removed: " + tutorial.ToString());
		}
	}
	
	/// <summary>
	/// Sets the tutorial state to finished
	/// </summary>
	public void SetTutorialStepDone(bool mainline, ETutorialStep step)
	{
		// Without tutorial data nothing is stored and the PVI lock is not rechecked; otherwise
		// every stored step also refreshes the PVI unlock state.
		if(DataManager.Instance.tutorialData != null)
		{
			DataManager.Instance.tutorialData.SetTutorialStepDone(mainline, step);
			CheckUnlockPVI();
		}
	}
	
	/// <summary>
	/// Determines whether this instance is tutorial finished
	/// </summary>
	public bool IsTutorialStepDone(bool mainline, ETutorialStep step)
	{
		// Missing tutorial data makes every step count as not done.
		if(DataManager.Instance.tutorialData != null)
		{
			return DataManager.Instance.tutorialData.IsTutorialStepDone(mainline, step);
		}
		return false;
	}
	
	/// <summary>
	/// Keeps the player's buttons hidden and building attachments off while the mainline tutorial
	/// has control of the screen.
	/// </summary>
	private void OnMainlineTutorialsStarted()
	{
		WICore.InternalLog("Mainline tutorials are started");
		
		NotifyMainlineTutorialStarted(true);
		TutorialUtil.SetBuildingAttachmentsVisible(false);
	}
	
	/// <summary>
	/// Restores the buttons, editor and building attachments that the mainline hid, then requests
	/// the announcement.
	/// </summary>
	private void OnMainlineTutorialsFinished()
	{
		WICore.InternalLog("Mainline tutorials are finished");
		
		NotifyMainlineTutorialStarted(false);
		TutorialUtil.SetInGameEditorEnabled(true);
		TutorialUtil.SetBuildingAttachmentsVisible(true);
		
		TutorialUtil.RequestAnnouncement();
	}
	
	/// <summary>
	/// These accessors return neutral defaults when no tutorial runs: 0 IDs, ETutorialOp.None, null
	/// strings and transforms, and Vector3.zero.
	/// </summary>
	public int GetTargetID()
	{
		return currentTutorial != null ? currentTutorial.GetTargetID() : 0;
	}
	
	public int GetTargetID(ref ETutorialOp targetOp)
	{
		return currentTutorial != null ? currentTutorial.GetTargetID(ref targetOp) : 0;
	}
	
	public int GetTargetValue(ref ETutorialOp targetOp)
	{
		return currentTutorial != null ? currentTutorial.GetTargetValue(ref targetOp) : -1;	// default is -1, set 0 would cause some tutorial failure(via EventMatchResult).
	}
	
	public Vector3 GetTargetPosition(ref ETutorialOp targetOp)
	{
		return currentTutorial != null ? currentTutorial.GetTargetPosition(ref targetOp) : Vector3.zero;
	}
	
	public ETutorialOp GetTargetOp()
	{
		return currentTutorial != null ? currentTutorial.GetTargetOp() : ETutorialOp.None;
	}
	
	public string GetTip()
	{
		return currentTutorial != null ? currentTutorial.GetTip() : null;
	}
	
	public Transform GetTargetTransform()
	{
		return currentTutorial != null ? currentTutorial.GetTargetTransform() : null;
	}
	
	/// <summary>
	/// Only a branch tutorial exposes its target here; during a mainline tutorial this returns
	/// null.
	/// </summary>
	public Transform GetBranchTarget()
	{
		return currentTutorial != null && !currentTutorial.Mainline ? currentTutorial.GetTarget() : null;
	}
	
	public string GetButtonIconName()
	{
		return currentTutorial != null ? currentTutorial.GetButtonIconName() : null;
	}
	
	public bool InTutorial()
	{
		return currentTutorial != null;
	}
	
	public bool InMainlineTutorial()
	{
		return currentTutorial != null ? currentTutorial.Mainline : false;
	}
	
	public bool IsTutorialPending()
	{
		return currentTutorial != null ? currentTutorial.IsPending() : false;
	}
	
	/// <summary>
	/// A tutorial counts as a replay tutorial when it has either replay op among its guidelines,
	/// checked with 0 as the target ID and value.
	/// </summary>
	public bool InReplayTutorial()
	{
		return currentTutorial != null ? currentTutorial.GuidelineExist(ETutorialOp.Replay_Start, 0, 0) ||
			currentTutorial.GuidelineExist(ETutorialOp.Replay_Operate, 0, 0) : false;
	}
	
	/// <summary>
	/// Called before a level starts so the helper objects are not destroyed along with the objects
	/// they are attached to.
	/// </summary>
	public void EventPreStartLevel()
	{
		PreventHelpersFromDestroyed();
	}
	
	/// Time.fixedDeltaTime has to be equal to frame time.
	private void FixedUpdate()
	{
		if(currentTutorial != null)
		{
			currentTutorial.FixedUpdate();
		}
	}
	
	/// <summary>
	/// After a scene load, queued branch tutorials whose target vanished with the old scene are
	/// dropped first, then the delegates are re-registered, which the remove-then-add pattern makes
	/// harmless.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		ValidateBranchTutorialTarget();
		RegisterDelegates();
	}
	
	/// <summary>
	/// Drops queued branch tutorials that are pending but whose target is now null.
	/// </summary>
	private void ValidateBranchTutorialTarget()
	{
		for(int i = 0; i < pendingBranchTutorials.Count; i++)
		{
			Tutorial tutorial = pendingBranchTutorials[i];
			if(tutorial.Mainline || tutorial.Completed || tutorial.Canceled)
				continue;
			
			if(tutorial != null && tutorial.IsPending() && tutorial.GetTarget() == null)
			{
				pendingBranchTutorials.Remove(tutorial);
				if(tutorial == currentTutorial)
				{
					currentTutorial = null;
				}
				// Stepping i back after a removal makes the loop examine the element that shifted
				// into the freed index.
				i--;
				WICore.InternalLog("[solvitix] ValidateBranchTutorialTarget, Tutorial is removed because target is invalid: " + tutorial.ToString());
			}
		}
	}

	public void EventBuildingCreateStarted(int unitTypeID)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventBuildingCreateStarted(unitTypeID);
		}
	}
	
	public void EventBuildingCreateFinished(int unitTypeID)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventBuildingCreateFinished(unitTypeID);
		}
	}

	/// <summary>
	/// Upgrades only feed the running tutorial; when none runs, the Engineering Department upgrade
	/// instead tries to trigger the Upgrade_Start branch tutorial.
	/// </summary>
	public void EventBuildingUpgradeStarted(int unitTypeID)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventBuildingUpgradeStarted(unitTypeID);
		}
		else if(unitTypeID == 1000015)	// TypeID of Engineering Department
		{
			TriggerBranchTutorial(ETutorialOp.Upgrade_Start, null, unitTypeID, 0);
		}
	}
	
	public void EventBuildingUpgradeFinished(int unitTypeID, int lvl)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventBuildingUpgradeFinished(unitTypeID);
		}
	}
	
	/// <summary>
	/// Each research item unlocked at the new town hall level tries to trigger the Unlocked branch
	/// tutorial with that item's ID as the target ID.
	/// </summary>
	public void EventHQUpgradeFinishToUnlockItem(int townHallLevel)
	{
		List<UnlockItemInfo> list = OperationUtil.GetUnlockResearchInfo(townHallLevel);
		if(list != null)
		{
			for(int i = 0; i < list.Count; i++)
			{
				UnlockItemInfo info = list[i];
				EventResearchItemUnlocked(info.ID);
			}
		}
	}
	
	public void EventTrainTroopsStarted(int unitTypeID, int transporterIndex)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventTrainTroopsStarted(unitTypeID, transporterIndex);
		}
	}
	
	public void EventTrainTroopsFinished(int unitTypeID, int transporterIndex)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventTrainTroopsFinished(unitTypeID, transporterIndex);
		}
	}
	
	public void EventTrainTroopsFinishedAll(int unitTypeID)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventTrainTroopsFinishedAll(unitTypeID);
		}
	}
	
	public void EventTrainTroopsHelpButtonClicked()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventTrainTroopsHelpButtonClicked();
		}
	}
	
	public void EventFinishPlacement(int unitTypeID)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventFinishPlacement(unitTypeID);
		}
	}
	
	/// <summary>
	/// The order matters: the running tutorial sees the selection first, the official-boat checks
	/// may queue tutorials, then deselection can force-finish the recovery, civil and HQ branch
	/// tutorials and re-check which HQ tutorials still apply.
	/// </summary>
	public void EventSelectStateChanged(bool selected, Unit unit)
	{
		if(unit == null)
			return;
		
		if(currentTutorial != null)
		{
			currentTutorial.EventSelectStateChanged(selected, unit.transform);
		}
		
		// Check official boat related tutorials.
		if(selected && TutorialUtil.IsUnitType(unit, EUnitTypeID.OfficialBoat) && TutorialUtil.IsUnitReady(unit))
		{
			CheckOfficialBoatRelatedTutorial();
		}
		
		// Selecting while a Scout guideline exists finishes the indicator pointing at this unit;
		// the other forced finishes happen only on deselection.
		if(currentTutorial != null)
		{
			if(selected)
			{
				// force indicator finish
				if(currentTutorial.GuidelineExist(ETutorialOp.Scout, 0, 0))
				{
					ForceIndicatorFinish(unit.transform);
				}
			}
			else
			{
				// HeroTransporter, force recriut branch tutorial finish
				if(unit is HeroTransporter)
				{
					ForceBranchTutorialAccomplished(ETutorialOp.RecoveryHero);
				}
				
				// HQ, force HQ branch tutorial finish
				if(TutorialUtil.IsUnitType(unit, EUnitTypeID.HQ))
				{
					ForceCivilRelatedTutorialFinished();
					ForceHQRelatedTutorialFinished();
					UpdateHQRelatedTutorial();
				}
			}
		}
	}
	
	/// <summary>
	/// Clicking recruit ends any open HQ branch tutorial and an indicator that was pointing at the
	/// clicked target.
	/// </summary>
	public void EventHeroRecruitClicked(Transform target)
	{
		ForceHQRelatedTutorialFinished();
		ForceIndicatorFinish(target);
	}
	
	public void EventOfficerInfoButtonClicked()
	{
		ForceHQRelatedTutorialFinished();
		ForceCivilRelatedTutorialFinished();
	}
	
	public void EventRecruitTabClicked()
	{
		ForceHQRelatedTutorialFinished();
		ForceCivilRelatedTutorialFinished();
	}
	
	/// <summary>
	/// Force-finishes the running branch tutorial only when its current op is one of the four
	/// HQ-related ops; a mainline or pending tutorial is left alone by
	/// ForceBranchTutorialAccomplished.
	/// </summary>
	private void ForceHQRelatedTutorialFinished()
	{
		ETutorialOp targetOp = GetTargetOp();
		if(targetOp == ETutorialOp.Recruit)
		{
			ForceBranchTutorialAccomplished(ETutorialOp.Recruit);
		}
		else if(targetOp == ETutorialOp.HeroUpgradeLevel)
		{
			ForceBranchTutorialAccomplished(ETutorialOp.HeroUpgradeLevel);
		}
		else if(targetOp == ETutorialOp.HeroUpgradeStar)
		{
			ForceBranchTutorialAccomplished(ETutorialOp.HeroUpgradeStar);
		}
		else if(targetOp == ETutorialOp.BookCombine)
		{
			ForceBranchTutorialAccomplished(ETutorialOp.BookCombine);
		}
	}
	
	private void ForceCivilRelatedTutorialFinished()
	{
		ETutorialOp targetOp = GetTargetOp();
		if(targetOp == ETutorialOp.CivilHero_NotRecruited_CanBeRecruited)
		{
			ForceBranchTutorialAccomplished(ETutorialOp.CivilHero_NotRecruited_CanBeRecruited);
		}
	}
	
	/// <summary>
	/// After forwarding the attack, each research item of the player's town hall level that has a
	/// skill button on screen tries to trigger its first-usage tutorial with that button as the
	/// target.
	/// </summary>
	public void EventAttackedIsland(int islandID)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventAttackedIsland(islandID);
		}
		
		int townHallLevel = DataManager.Instance.GetTownHallLevel();
		List<UnlockItemInfo> list = OperationUtil.GetUnlockResearchInfo(townHallLevel);
		if(list != null)
		{
			for(int i = 0; i < list.Count; i++)
			{
				UnlockItemInfo info = list[i];
				Transform btnTrans = TutorialUtil.GetSkillButton(info.ID);
				if(btnTrans != null)
				{
					EventSkillFirstTimeUsage(info.ID, btnTrans);
				}
			}
		}
	}
	
	public void EventBattleButtonSelected(SelectButtonProperty button)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventBattleButtonSelected(button);
		}
	}
	
	public void EventSkillCommand(ESkillType skillTyp)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventSkillCommand(skillTyp);
		}
	}
	
	public void EventDeploySoldierCommand(int groupId)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventDeploySoldierCommand(groupId);
		}
	}
	
	/// <summary>
	/// Only soldiers with a button found on screen can trigger the HeroUsage tutorial.
	/// </summary>
	public void EventSoldierStartAttacking(int unitTypeID)
	{
		Transform btnTrans = TutorialUtil.GetSoldierButton(unitTypeID);
		if(btnTrans != null)
		{
			EventSoldierFirstTimeUsage(btnTrans);
		}
	}
	
	public void EventScenarioChanged()
	{
		// A branch tutorial that does not need to follow the scenario change is finished through
		// its current op before the new scenario is handled.
		if(currentTutorial != null && !currentTutorial.NeedsToSwitchScenario())
		{
			ForceBranchTutorialAccomplished(currentTutorial.GetTargetOp());
		}
		
		if(CurrentScenario == EScenario.WorldMap)
		{
			CheckFirstOutpostTutorial();
		}
		
		if(CurrentScenario == EScenario.Home || CurrentScenario == EScenario.WorldMap)
		{
			if(InMainlineTutorial())
			{
				SetButtonVisibleForMainline(false);
			}
			
			// Change to home or world map scenario, close the defense tutorial
			ForceBranchTutorialAccomplished(ETutorialOp.Defense);
		}
		
		if(currentTutorial != null)
		{
			currentTutorial.EventScenarioChanged();
		}
	}
	
	/// <summary>
	/// The OutpostAppear tutorial is triggered only while a free outpost is present, and it points
	/// at that outpost.
	/// </summary>
	private void CheckFirstOutpostTutorial()
	{
		Transform outpostTrans = TutorialUtil.GetFreeOutpost();
		if(outpostTrans != null)
		{
			TriggerBranchTutorial(ETutorialOp.OutpostAppear, outpostTrans, 0, 0);
		}
	}
	
	/// <summary>
	/// This only ever unlocks; it never sets isPVILocked back to true, and it always refreshes the
	/// PVI button.
	/// </summary>
	private void CheckUnlockPVI()
	{
		if(IsTutorialStepDone(false, ETutorialStep.Step24))
		{
			isPVILocked = false;
		}
		CheckPVIButtonVisible();
	}
	
	public void EventWorldMapBuildingClicked(Transform target)
	{
		// Sweep star rating island
		ForceIndicatorFinish(target);
	}
	
	/// <summary>
	/// While the SweepIsland tutorial runs, showing the tooltip moves its target to the tooltip's
	/// sweeping button.
	/// </summary>
	public void EventDisplayWorldPopupTooltip(bool show, WorldMapBuildingTooltip popupToolTip)
	{
		ETutorialOp targetOp = GetTargetOp();
		if(targetOp == ETutorialOp.SweepIsland && popupToolTip != null)
		{
			// Sweep star rating island
			if(show)
			{
				Transform btnTrans = popupToolTip.GetPopupButton(L10NUtil.ButtonSweepingAttack);
				if(btnTrans != null)
				{
					UpdateTutorialTarget(btnTrans);
				}
			}
			else
			{
				// no matter if the target button is clicked or not, as long as tooltip is hidden, finish sweeping tutorial
				ForceBranchTutorialAccomplished(ETutorialOp.SweepIsland);
			}
		}
	}
	
	/// <summary>
	/// During SweepIsland, clicking a building other than the branch target ends the tutorial,
	/// while clicking the target itself only finishes its indicator.
	/// </summary>
	public void EventWorldMapBuildingButtonClicked(Transform target)
	{
		ETutorialOp targetOp = GetTargetOp();
		if(targetOp == ETutorialOp.SweepIsland)
		{
			// Sweep star rating island
			Transform branchTarget = GetBranchTarget();
			if(branchTarget != null)
			{
				if(branchTarget != target)
				{
					ForceBranchTutorialAccomplished(ETutorialOp.SweepIsland);
				}
				else
				{
					ForceIndicatorFinish(target);
				}
			}
		}
	}
	
	/// <summary>
	/// Home loads keep building attachments hidden during the mainline; outside it they trigger the
	/// announcement request instead.
	/// </summary>
	public void EventLoadHomeFinished()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventLoadHomeFinished();
		}
		
		if(InMainlineTutorial())
		{
			TutorialUtil.SetBuildingAttachmentsVisible(false);
		}
		else
		{
			TutorialUtil.RequestAnnouncement();
		}
	}
	
	/// <summary>
	/// Officer data changes which HQ actions are possible, so the HQ tutorials are re-evaluated
	/// before the running tutorial hears of it.
	/// </summary>
	public void EventOfficerInfoReady()
	{
		UpdateHQRelatedTutorial();
		
		if(currentTutorial != null)
		{
			currentTutorial.EventOfficerInfoReady();
		}
	}
	
	/// <summary>
	/// Each of the four HQ conditions either queues its tutorial with the HQ as target or removes
	/// its pending one; nothing happens without an HQ on screen.
	/// </summary>
	private void UpdateHQRelatedTutorial()
	{
		Transform HQ = TutorialUtil.GetHQ();
		if(HQ != null)
		{
			TriggerOrRemoveBranchTutorial(OperationUtil.HeroCanBeRecuitedExists(true, true), ETutorialOp.Recruit, HQ, 0, 0);
			TriggerOrRemoveBranchTutorial(OperationUtil.HeroCanUpgradeLevelExists(), ETutorialOp.HeroUpgradeLevel, HQ, 0, 0);
			TriggerOrRemoveBranchTutorial(OperationUtil.HeroCanUpgradeStarExists(), ETutorialOp.HeroUpgradeStar, HQ, 0, 0);
			TriggerOrRemoveBranchTutorial(OperationUtil.BookCanCombinedExists(), ETutorialOp.BookCombine, HQ, 0, 0);
		}
	}
	
	/// <summary>
	/// The not-recruitable case points at the task module button, the recruitable case at the HQ;
	/// each check runs only if its target is found.
	/// </summary>
	private void CheckOfficialBoatRelatedTutorial()
	{
		Transform target;
		target = TutorialUtil.GetModuleButton(ModuleIconButton.ModuleType.Task);
		if(target != null)
		{
			TriggerOrRemoveBranchTutorial(OperationUtil.CivilHeroNotRecruitedCanNotBeRecruited(), ETutorialOp.CivilHero_NotRecruited_CanNotBeRecruited, target, 0, 0);
		}
		
		target = TutorialUtil.GetHQ();
		if(target != null)
		{
			TriggerOrRemoveBranchTutorial(OperationUtil.CivilHeroNotRecruitedCanBeRecruited(), ETutorialOp.CivilHero_NotRecruited_CanBeRecruited, target, 0, 0);
		}
	}
	
	public void EventHeroUpgradedLevel()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventHeroUpgradedLevel();
		}
	}
	
	public void EventHeroUpgradedStar()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventHeroUpgradedStar();
		}
	}

	/// <summary>
	/// When the island that unlocks PVI is already free but PVI is still locked, the step is stored
	/// as done and PVI unlocked here.
	/// </summary>
	public void EventWorldMapDataReady(bool isCachedData)
	{
		// Check whether the island status is missing in story data.
		if(isPVILocked && TutorialUtil.IsIslandFree(unlockPVIIslandID))
		{
			// SetTutorialStepDone already calls CheckUnlockPVI when tutorial data exists; the
			// explicit call below also refreshes the button when it does not.
			SetTutorialStepDone(false, ETutorialStep.Step24);
			CheckUnlockPVI();
		}

		if(currentTutorial != null)
		{
			currentTutorial.EventWorldMapDataReady();
		}
	}
	
	public void EventLotteryTryOnceClicked()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventLotteryTryOnceClicked();
		}
	}
	
	public void EventLotteryResultConfirmed()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventLotteryResultConfirmed();
		}
	}
	
	public void EventWindowOpened(GUIWindow wnd)
	{
		if(currentTutorial != null && wnd != null)
		{
			currentTutorial.EventWindowOpened(wnd.AssetTypeID);
		}
	}
	
	public void EventWindowClosed(GUIWindow wnd)
	{
		// Wait for 0.5 second before notifying tutorial ClosedWindow
		// This is a workaround, espencially for the First Formation Tutorial, 
		// where scenario is switched from Home to Battle when closing the HeroSelection Window.
		// If we notify tutorial Close Wnd immediately, the above mentioned logic will result in accomplishing the first formation tutorial 
		// which causing player cannot jump to 2nd battle
		
		CancelInvoke("DelayedNotifyWindowClosed");
		// Together with the CancelInvoke just above, this restarts the 0.5 second timer, so
		// several windows closing in quick succession produce one delayed notification, sent to
		// whatever tutorial is current when it fires.
		Invoke("DelayedNotifyWindowClosed", 0.5f);
		
		// The immediate window-closed notification is still sent; only DelayedNotifyWindowClosed
		// is postponed.
		if(currentTutorial != null && wnd != null)
		{
			currentTutorial.EventWindowClosed(wnd.AssetTypeID);
		}
	}
	
	private void DelayedNotifyWindowClosed()
	{
		if(currentTutorial != null)
		{
			currentTutorial.DelayedNotifyWindowClosed();
		}
	}
	
	public void EventDefenceBuildingButtonStateChanged(bool selected)
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventDefenceBuildingButtonStateChanged(selected);
		}
	}
	
	public void EventDefenceBuildingCreated()
	{
		if(currentTutorial != null)
		{
			currentTutorial.EventDefenceBuildingCreated();
		}
	}
	
	public void EventShowDefeatResultPanel(Transform playerHelpBtn)
	{
		// Show PlayerHelp tutorial when player defeated
		if(playerHelpBtn != null)
		{
			TriggerBranchTutorial(ETutorialOp.PlayerHelp_Lost, playerHelpBtn, 0, 0);
		}
	}
	
	/// <summary>
	/// Routes match status by game mode: attack results and replay status go to the running
	/// tutorial, entering a normal non-friend scout battle triggers the Scout tutorial, and defence
	/// matches trigger or advance the Defense tutorial.
	/// </summary>
	private void EventMatchStatusChanged(EMatchStatus status)
	{
		if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack && 
			status == EMatchStatus.BattleEnded && currentTutorial != null)
		{
			ETutorialOp targetOp = GetTargetOp();
			// At the end of an attack battle the tutorial is moved to its Occupy_NPC guideline, if
			// it has one, before it receives the match result.
			if(targetOp != ETutorialOp.Occupy_NPC)
			{
				JumpToGuideline(ETutorialOp.Occupy_NPC);
			}
			
			currentTutorial.EventMatchResult(LogicalWorld.Instance.Game.MatchResult, LogicalWorld.Instance.CurrentMapID);
		}
		
		if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay && currentTutorial != null)
		{
			currentTutorial.EventReplayStatusChanged(status);
		}
		
		if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout && 
			LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Normal &&
			!TutorialUtil.IsFriendBattle())
		{
			// Show scout tutorial when entering PvP battle
			Unit defenseUnit = UnitManager.GetDefenseUnitToAttack();
			// The Scout tutorial points at the defense unit to attack and is skipped when there is
			// none.
			if(defenseUnit != null)
			{
				TriggerBranchTutorial(ETutorialOp.Scout, defenseUnit.transform, 0, 0);
			}
		}
		
		if(LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
		{
			if(status == EMatchStatus.NotBattle)
			{
				if(TutorialUtil.PlayerHasDefenseBuilding())
				{
					TriggerBranchTutorial(ETutorialOp.Defense, null, 0, 0);
				}
			}
			else if(status == EMatchStatus.BeforeBattle)
			{
				if(GetTargetOp() == ETutorialOp.Defense)
				{
					// When a defence battle is about to start during the Defense tutorial, it
					// jumps ahead to its Defense_Start guideline.
					JumpToGuideline(ETutorialOp.Defense_Start);
				}
			}
			
			if(currentTutorial != null)
			{
				currentTutorial.EventDefenseStatusChanged(status);
			}
		}
	}
	
	/// <summary>
	/// Returns false when no tutorial runs; otherwise the tutorial's own result.
	/// </summary>
	public bool JumpToGuideline(ETutorialOp inTargetOp)
	{
		if(currentTutorial != null)
		{
			return currentTutorial.JumpToGuideline(inTargetOp);
		}
		return false;
	}
	
	public void EventResourceTribute(Transform targetTransform)
	{
		if(targetTransform != null)
		{
			TriggerBranchTutorial(ETutorialOp.ResourceTribute, targetTransform, 0, 0);
		}
	}
	
	public void EventCollectResource(Transform targetTransform)
	{
		if(targetTransform != null)
		{
			TriggerBranchTutorial(ETutorialOp.CollectResource, targetTransform, 0, 0);
		}
	}
	
	public void EventMapRadiusLimit()
	{
		TriggerBranchTutorial(ETutorialOp.MapRadius, null, 0, 0);
	}
	
	/// <summary>
	/// The two passes are separate, so home-defeat tutorials are tried for every new log before any
	/// BattleLog_NPC trigger. Old logs are skipped, and repeated triggers for the same op queue at
	/// most one tutorial.
	/// </summary>
	public void EventNewBattleLog(int newLogCount)
	{
		for(int i = 0; i < BattleLog.logList.Count; i++)
		{
			BattleLogData logData = BattleLog.logList[i];
			if(!logData.newLog)
				continue;
			
			if(logData.logType == EBattleLogType.BattleLog_Home && 
				logData.battleResult == EBattleResult.BattleResult_Lost)
			{
				// When no BattleLog_Revenge tutorial can be queued, the PlayerHelp_Attacked
				// tutorial is tried instead, pointing at the player-help module button.
				if(!TriggerBranchTutorial(ETutorialOp.BattleLog_Revenge, null, 0, 0))
				{
					Transform btnTran = TutorialUtil.GetModuleButton(ModuleIconButton.ModuleType.PlayerHelp);
					if(btnTran != null)
					{
						TriggerBranchTutorial(ETutorialOp.PlayerHelp_Attacked, btnTran, 0, 0);
					}
				}
			}
		}
		
		for(int i = 0; i < BattleLog.logList.Count; i++)
		{
			BattleLogData logData = BattleLog.logList[i];
			if(!logData.newLog)
				continue;
			
			if(logData.logType == EBattleLogType.BattleLog_NPCBase ||
				logData.logType == EBattleLogType.BattleLog_PlayerBase)
			{
				TriggerBranchTutorial(ETutorialOp.BattleLog_NPC, null, 0, 0);
			}
		}
	}
	
	public void EventResearchItemUnlocked(int unitTypeID)
	{
		TriggerBranchTutorial(ETutorialOp.Unlocked, null, unitTypeID, 0);
	}
	
	public void EventSkillFirstTimeUsage(int unitTypeID, Transform targetTransform)
	{
		TriggerBranchTutorial(ETutorialOp.Usage, targetTransform, unitTypeID, 0);
	}
	
	public void EventSoldierFirstTimeUsage(Transform targetTransform)
	{
		TriggerBranchTutorial(ETutorialOp.HeroUsage, targetTransform, 0, 0);
	}
	
	public void EventUnlockPVIEntry()
	{
		TriggerBranchTutorial(ETutorialOp.UnlockPVI, null, 0, 0);
	}

	public void EventUnlockPVPEntry()
	{
		TriggerBranchTutorial(ETutorialOp.UnlockPVP, null, 0, 0);
	}

	public void EventPVIBattleVictory()
	{
		TriggerBranchTutorial(ETutorialOp.PVI_Victory, null, 0, 0);
	}
	
	public void EventRecoveryHero(Transform targetTransform)
	{
		TriggerBranchTutorial(ETutorialOp.RecoveryHero, targetTransform, 0, 0);
	}
	
	/// <summary>
	/// The league toggle in the friends window is shown only when a ShowRankPanel tutorial was
	/// actually queued.
	/// </summary>
	public void EventShowRankPanel()
	{
		bool hasRankTutorial = TriggerBranchTutorial(ETutorialOp.ShowRankPanel, null, 0, 0);
		if (hasRankTutorial)
		{
			TutorialUtil.ShowFriendsWindowLeagueToggle ();
		}
	}
	
	public void EventSoldierLoss(Transform targetTransform)
	{
		if(targetTransform != null)
		{
			TriggerBranchTutorial(ETutorialOp.SoldierLoss, targetTransform, 0, 0);
		}
	}
	
	public void EventSweepStarRatingIsland(Transform targetTransform)
	{
		if(targetTransform != null)
		{
			TriggerBranchTutorial(ETutorialOp.SweepIsland, targetTransform, 0, 0);
		}
	}
	/// <summary>
	/// Static and reset in Shutdown: before the first announcement finishes, received announcements
	/// open the window; afterwards they lead to a mail request.
	/// </summary>
	private static bool announcementFinished = false;
	public void EventNormalAnnouncementRecived()
	{
		if(!announcementFinished)
		{
			TutorialUtil.ShowAnnouncementWindow();
		}
		else
		{
			TutorialUtil.RequestMail();
		}
	}
	
	public void EventAnnouncementFinished()
	{
		if(!announcementFinished)
		{	
			announcementFinished = true;
			TutorialUtil.RequestMail();
		}
	}
	
	/// <summary>
	/// Either of these two events opens the gate in ExecuteNextBranchTutorial and immediately tries
	/// to start the first queued branch tutorial.
	/// </summary>
	public void EventSignInTaskAlreadyFinished()
	{
		signInTaskAlreadyFinished = true;
		ExecuteNextBranchTutorial();
	}
	
	public void EventSeasonFriendRankShowFinished()
	{
		seasonFriendRankShowFinished = true;
		ExecuteNextBranchTutorial();
	}

	public void EventResourceCollected(Transform target)
	{
		ForceIndicatorFinish(target);
	}
	
	public void EventBattleLogWindowClosed()
	{
		ForceBranchTutorialAccomplished(ETutorialOp.BattleLog_NPC);
	}

	public void EventPVIWindowClosed()
	{
		ForceBranchTutorialAccomplished(ETutorialOp.UnlockPVI);
	}

	public void EventBattleLogItemClicked(Transform target)
	{
		ForceIndicatorFinish(target);
	}
	
	public void EventNaviButtonClicked(ENavButtonType buttonType, Transform target)
	{
		ForceIndicatorFinish(target);
	}
	
	/// <summary>
	/// Module buttons finish indicators only during the mainline tutorial.
	/// </summary>
	public void EventModuleButtonClicked(ModuleIconButton button)
	{
		if(InMainlineTutorial() && button != null && button.transform != null)
		{
			ForceIndicatorFinish(button.transform);
		}
	}
	
	public void EventResultPanelReturnClicked(Transform target)
	{
		ForceIndicatorFinish(target);
	}
	
	public void EventResultPanelPlayerHelpClicked(Transform target)
	{
		ForceIndicatorFinish(target);
	}
	
	public void EventUpgradeHeroLevelClicked()
	{
		ETutorialOp targetOp = GetTargetOp();
		if(targetOp == ETutorialOp.HeroUpgradeLevel)
		{
			ForceIndicatorFinish();
		}
	}
	
	public void EventForceIndicatorFinish()
	{
		ForceIndicatorFinish();
	}
	
	/// <summary>
	/// Tutorial will be finished no matter whether the operation is performed
	/// For example: If you call ForceBranchTutorialAccomplished(ETutorialOp.Recruit), then tutorial will be 
	///				 finished when Server respond recruit message, regardless whether you have clicked the recruit button now
	/// </summary>
	/// <param name="targetOp">Target op.</param>
	public void ForceBranchTutorialAccomplished(ETutorialOp targetOp)
	{
		// Only an executing, non-pending branch tutorial that has a guideline with targetOp is
		// forced; mainline tutorials are never forced here.
		if(currentTutorial != null && !currentTutorial.Mainline && !currentTutorial.IsPending() && 
			currentTutorial.GuidelineExist(targetOp, 0, 0))
		{
			currentTutorial.ForceAccomplished();
		}
	}
	
	/// <summary>
	/// Same rule without the op check; TriggerBranchTutorial uses it to make room for a tutorial
	/// that cannot wait.
	/// </summary>
	public void ForceCurrentBranchTutorialAccomplished()
	{
		if(currentTutorial != null && !currentTutorial.Mainline && !currentTutorial.IsPending())
		{
			currentTutorial.ForceAccomplished();
		}
	}
	
	public bool IsCurrentBranchTutorialExecuting()
	{
		return currentTutorial != null && !currentTutorial.Mainline && !currentTutorial.IsPending();
	}
	
	/// <summary>
	/// The indicator guideline is finished only if the running tutorial's current guideline is an
	/// indicator pointing at this exact target; clicks elsewhere are ignored.
	/// </summary>
	private void ForceIndicatorFinish(Transform target)
	{
		if(currentTutorial != null && target != null)
		{
			Guideline_Indicate guideline = currentTutorial.CurrentGuideline as Guideline_Indicate;
			if(guideline != null && guideline.TargetTransform == target)
			{
				guideline.ForceAccomplished(true);
			}
		}
	}
	
	/// <summary>
	/// Finishes the current indicator guideline whatever it points at.
	/// </summary>
	private void ForceIndicatorFinish()
	{
		if(currentTutorial != null)
		{
			Guideline_Indicate guideline = currentTutorial.CurrentGuideline as Guideline_Indicate;
			if(guideline != null)
			{
				guideline.ForceAccomplished(true);
			}
		}
	}
	
	/// <summary>
	/// Same match-the-target rule as ForceIndicatorFinish, for the defense acceleration guideline.
	/// </summary>
	public void EventDefenseModeAccelClicked(Transform target)
	{
		if(currentTutorial != null && target != null)
		{
			Guideline_DefenseAccel guideline = currentTutorial.CurrentGuideline as Guideline_DefenseAccel;
			if(guideline != null && guideline.TargetTransform == target)
			{
				guideline.ForceAccomplished(true);
			}
		}
	}
	
	public void UpdateTutorialTarget(Transform target)
	{
		if(currentTutorial != null)
		{
			currentTutorial.UpdateTarget(target);
		}
	}
	
	/// <summary>
	/// MovieHUD, Finger, Diagram, FrameUI and TipsWithButton load only when a tutorial op needs
	/// them; every other asset type returns true.
	/// </summary>
	public bool ShouldLoadAssetForTutorial(EAssetTypeID assetTypeID)
	{
		// UI assets may be cached before the tutorial is initialized, so the tutorial-related helpers
		// are only loaded when some tutorial needs them.
		if(assetTypeID == EAssetTypeID.MovieHUD)
		{
			WICore.InternalLog("[solvitix] TutorialManager::ShouldLoadAssetForTutorial needsMovieHUD = " + needsMovieHUD);
			return needsMovieHUD;
		}
		else if(assetTypeID == EAssetTypeID.Finger)
		{
			WICore.InternalLog("[solvitix] TutorialManager::ShouldLoadAssetForTutorial needsFinger = " + needsFinger);
			return needsFinger;
		}
		else if(assetTypeID == EAssetTypeID.Diagram)
		{
			WICore.InternalLog("[solvitix] TutorialManager::ShouldLoadAssetForTutorial needsDiagram = " + needsDiagram);
			return needsDiagram;
		}
		else if(assetTypeID == EAssetTypeID.FrameUI)
		{
			WICore.InternalLog("[solvitix] TutorialManager::ShouldLoadAssetForTutorial needsFrameUI = " + needsFrameUI);
			return needsFrameUI;
		}
		else if(assetTypeID == EAssetTypeID.TipsWithButton)
		{
			WICore.InternalLog("[solvitix] TutorialManager::ShouldLoadAssetForTutorial needsTipsWithButton = " + needsTipsWithButton);
			return needsTipsWithButton;
		}
		return true;
	}
	
	/// <summary>
	/// Helpers can be created only when both Init has built the tutorials, which sets the needs
	/// flags, and AssetStore has loaded the templates.
	/// </summary>
	public void CreateResource()
	{
		if(initialized && AssetStore.Instance.AssetsLoaded)
		{
			CreateHelpers();
		}
		WICore.InternalLog(string.Format("[solvitix] TutorialManager::CreateResource {0} {1}", initialized, AssetStore.Instance.AssetsLoaded));
	}
	
	/// <summary>
	/// Reading each property runs its lazy getter, so these conditions themselves create the
	/// helpers: the dialogue and indicator always, the others only when their needs flag is set.
	/// </summary>
	private void CreateHelpers()
	{
		if(dialogue == null)
		{
		}
		
		if(indicator == null)
		{
		}
		
		if(needsFinger && finger == null)
		{
		}
		
		if(needsMovieHUD && movieHUD == null)
		{
		}
		
		if(needsDiagram && diagram == null)
		{
		}
		
		if(needsFrameUI && frameUI == null)
		{
		}
		
		if(needsTipsWithButton && tipsWithButton == null)
		{
		}
	}
	
	/// <summary>
	/// Creates the hepler with specified T.
	/// </summary>
	/// <returns>The hepler.</returns>
	/// <param name="assetTypeID">Asset type ID.</param>
	/// <typeparam name="T">The generic helper type, MonoBehaviour derived.</typeparam>
	public T CreateHepler<T>(EAssetTypeID assetTypeID) where T:MonoBehaviour
	{
		// The template is looked up by the enum's integer value; an absent template makes this
		// return null, and the caller's property retries later.
		GameObject template = AssetStore.Instance.FindAsset((int)assetTypeID);
		if(template != null)
		{
			GameObject newHelper = GameObject.Instantiate(template) as GameObject;
			// The copy starts inactive and is kept across scene loads; the helper activates itself
			// when used. If the object lacks a T component, null is returned.
			newHelper.gameObject.SetActive(false);
			DontDestroyOnLoad(newHelper);
			return newHelper.GetComponent<T>();
		}
		return null;
	}
	
	/// <summary>
	/// Destroys whichever helpers exist and clears their fields, so the properties would recreate
	/// them on next use, then lets Unity unload the assets no longer referenced.
	/// </summary>
	private void DestoryHelpers()
	{
		if(mDialogue != null)
		{
			Destroy(mDialogue.gameObject);
			mDialogue = null;
		}
		
		if(mIndicator != null)
		{
			Destroy(mIndicator.gameObject);
			mIndicator = null;
		}
		
		if(mFinger != null)
		{
			Destroy(mFinger.gameObject);
			mFinger = null;
		}
		
		if(mMovieHUD != null)
		{
			Destroy(mMovieHUD.gameObject);
			mMovieHUD = null;
		}
		
		if(mDiagram != null)
		{
			Destroy(mDiagram.gameObject);
			mDiagram = null;
		}
		
		if(mFrameUI != null)
		{
			Destroy(mFrameUI.gameObject);
			mFrameUI = null;
		}
		
		if(mTipsWithButton != null)
		{
			Destroy(mTipsWithButton.gameObject);
			mTipsWithButton = null;
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Detaching each live helper from its parent means destroying that former parent no longer
	/// takes the helper with it.
	/// </summary>
	private void PreventHelpersFromDestroyed()
	{
		if(mDialogue != null)
		{
			mDialogue.gameObject.transform.parent = null;
		}
		
		if(mIndicator != null)
		{
			mIndicator.gameObject.transform.parent = null;
		}
		
		if(mFinger != null)
		{
			mFinger.gameObject.transform.parent = null;
		}
		
		if(mMovieHUD != null)
		{
			mMovieHUD.gameObject.transform.parent = null;
		}
		
		if(mDiagram != null)
		{
			mDiagram.gameObject.transform.parent = null;
		}
		
		if(mFrameUI != null)
		{
			mFrameUI.gameObject.transform.parent = null;
		}
		
		if(mTipsWithButton != null)
		{
			mTipsWithButton.gameObject.transform.parent = null;
		}
	}
	
	/// <summary>
	/// Show calls go through the lazy properties and may create the helper; end and hide calls
	/// below use the fields, so they never create a helper just to hide it.
	/// </summary>
	public void BeginDialogue(Dialogue.ESide dockSide, string text, string iconName, string buttonIconName = null, float duration = 0,  Vector2 charOffset = default(Vector2), Dialogue.AccomplishDelegate accomplishDelegate = null)
	{
		if(dialogue != null)
		{
			dialogue.Begin(dockSide, text, iconName, buttonIconName, duration, charOffset, accomplishDelegate);
		}
	}
	
	public void EndDialogue()
	{
		if(mDialogue != null)
		{
			mDialogue.EndDialogue();
		}
	}
	
	public void ShowDiagram(bool visible, Diagram.AccomplishDelegate accomplishDelegate = null)
	{
		if(diagram != null)
		{
			diagram.Show(visible, accomplishDelegate);
		}
	}
	
	public void ShowFrameUI(Transform anchorTarget, Vector2 size, Vector2 offset = default(Vector2), float duration = 0)
	{
		if(frameUI != null)
		{
			frameUI.Show(anchorTarget, size, offset, duration);
		}
	}
	
	public void HideFrameUI()
	{
		if(mFrameUI != null)
		{
			mFrameUI.Hide();
		}
	}
	
	public void ShowTipsWithButton(string tips, int btnEnableTime)
	{
		if(tipsWithButton != null)
		{
			tipsWithButton.Show(tips, btnEnableTime);
		}
	}
	
	public void HideTipsWithButton()
	{
		if(mTipsWithButton != null)
		{
			mTipsWithButton.Hide();
		}
	}
	
	public void IndicatorPointTo(Transform target, Vector3 worldPosition = default(Vector3), string tip = null, 
		bool focusOnTarget = false, bool attachToUITarget = true, float duration = 0, float angle = 0, float offset = 0)
	{
		if(indicator != null)
		{
			indicator.PointTo(target, worldPosition, tip, focusOnTarget, attachToUITarget, duration, angle, offset);
		}
	}
	
	public Transform GetIndicatorTarget()
	{
		return mIndicator != null ? mIndicator.TargetTransform : null;
	}
	
	public void StartGesture(EGestureType inType, Vector3 inStartPosition, Vector3 inOffset, bool inIsWorldCameraPosition)
	{
		if(finger != null)
		{
			finger.StartGesture(inType, inStartPosition, inOffset, inIsWorldCameraPosition);
		}
	}
	
	public void StopGesture()
	{
		if(mFinger != null)
		{
			mFinger.StopGesture();
		}
	}
	
	public void ShowMovieHUD(bool show)
	{
		if(movieHUD != null)
		{
			movieHUD.Play(show);
		}
	}

	/// <summary>
	/// Buttons are hidden while the mainline runs and shown again after it, while the PVI button
	/// always follows isPVILocked instead.
	/// </summary>
	public void NotifyMainlineTutorialStarted(bool started)
	{
		SetButtonVisibleForMainline(!started);
		CheckPVIButtonVisible();
	}
	
	public void CheckPVIButtonVisible()
	{
		TutorialUtil.SetNaviButtonVisible(ENavButtonType.PVILevel, !isPVILocked);
	}
	
	/// <summary>
	/// The same set of navigation and module buttons is toggled when the mainline starts or
	/// finishes and when the scenario changes during it.
	/// </summary>
	private void SetButtonVisibleForMainline(bool visible)
	{
		TutorialUtil.SetNaviButtonVisible(ENavButtonType.AddBuilding, visible);
		TutorialUtil.SetNaviButtonVisible(ENavButtonType.WorldMap, visible);
		TutorialUtil.SetNaviButtonVisible(ENavButtonType.PVELevel, visible);
		TutorialUtil.SetNaviButtonVisible(ENavButtonType.Activity, visible);
		TutorialUtil.SetNaviButtonVisible(ENavButtonType.Registration, visible);
		TutorialUtil.SetModuleButtonVisible(visible);
	}
	
	/// <summary>
	/// Blocks selecting units during the mainline tutorial when the unit's data differs from the
	/// current target ID, and clears the selection if that unit was already selected. A unit that
	/// matches the target ID is left to the running tutorial's own check. Outside the mainline
	/// nothing is blocked.
	/// </summary>
	public bool ShouldDisableSelection(LogicalUnit newUnit)
	{
		int curTargetID = GetTargetID();
		
		bool inTutorial = InMainlineTutorial();
		if(inTutorial && newUnit != null)
		{
			if(curTargetID != newUnit.data)
			{
				ETutorialOp curOpType = GetTargetOp();					

				// Exception to the block: during Attack_NPC, a unit whose data is 1000017 stays
				// selectable while TutorialUtil reports its transporter as not full.
				if (curOpType == ETutorialOp.Attack_NPC && 
					newUnit.data == 1000017 && 
					!TutorialUtil.IsTransporterFull(newUnit))
				{
					return false;
				}
				
				if (newUnit == TutorialUtil.GetInGameEditorSelectedUnit() || newUnit == TutorialUtil.GetSelectedUnit())
				{
					TutorialUtil.ClearUnitSelection();
				}
				return true;
			}
			else
			{
				return currentTutorial != null ? currentTutorial.ShouldDisableSelection(newUnit) : false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Example: town hall level 2 is below the required 3, so PVP is locked; level 3 or higher
	/// unlocks it.
	/// </summary>
	public static bool IsPVPLocked()
	{
		int townHallLevel = DataManager.Instance.GetTownHallLevel();
		return townHallLevel < townHallLevelToUnlockPVP;
	}

	public static bool IsPVILocked()
	{
		return isPVILocked;
	}
	
	/// <summary>
	/// Only type 2 with no rank data counts as the season friend rank show being finished, which
	/// opens the branch tutorial gate.
	/// </summary>
	private void OnFriendRankDataReceived(int type, bool hasRankData)
	{
		if(type == 2)
			if(!hasRankData)
				EventSeasonFriendRankShowFinished();
	}
}
