using UnityEngine;

/// <summary>
/// A linear tutorial. Guidelines run one at a time in the order they were added, and it finishes
/// once none is left to run. A null current guideline means the tutorial is pending, or that it has
/// finished.
/// </summary>
public class Tutorial 
{
	protected string						name;			// Tutorial name.
	protected bool							mainline;
	protected bool							disablePlacement;	// Disable placement for this tutorial.
	protected bool							restartOnFailure;	// Flag if the tutorial should restart when failed in backgroud
	protected bool							pendingOnWindow;	// Flag if the tutorial should pending while any window opened
	protected bool							canNotPending;	// Flag if the tutorial cann't be pending, used for step lock jump
	protected ETutorialStep					step; 			// Additional step for mainline tutorial.
	protected EScenario						scenario; 		// Tutorial should run under which scenario.
	protected UnityEngine.Transform			target; 		// Target of the tutorial.
	protected Guideline						currentGuideline;
	protected bool							finished; 		// Tutorial has been accomplished.
	protected bool							failed; 		// Tutorial has been failed.
	protected bool							canceled; 		// Tutorial has been cancelled.
	protected bool							aborted; 		// Tutorial aborted and will skip unneeded line

	private System.Collections.Generic.List<Guideline>	guidelineList = new System.Collections.Generic.List<Guideline>(); // The linear guide line.
	
	public Tutorial(string inName, bool inMainline, ETutorialStep inStep)
	{
		name = inName;
		mainline = inMainline;
		step = inStep;
	}

	/// <summary>
	/// Invoked when the tutorial gets accomplished.
	/// </summary>
	public event AccomplishDelegate EventAccomplished;
	
	/// <summary>
	/// Gets the name.
	/// </summary>
	public string Name { get { return name; } }
	/// <summary>
	/// Gets a value indicating if this tutorial is a mainline tutorial.
	/// </summary>
	public bool Mainline { get { return mainline; } }
	/// <summary>
	/// Gets a value indicating if the player could do ingame assets placement.
	/// </summary>
	public bool DisablePlacement { get { return disablePlacement; } }
	/// <summary>
	/// Gets a value indicating if the tutorial will restart when failed.
	/// </summary>
	public bool RestartOnFailure { get { return restartOnFailure; } }

	/// <summary>
	/// Gets a value indicating if the tutorial can not be pending
	/// </summary>
	public bool CanNotPending { get { return canNotPending; } }

	/// <summary>
	/// Gets the step id of mainline tutorial .
	/// </summary>
	public ETutorialStep Step { get { return step; } }
	/// <summary>
	/// Gets the scenario tutorial should run.
	/// </summary>
	public EScenario Scenario { get { return scenario; } }
	/// <summary>
	/// Gets the current guideline.
	/// </summary>
	public Guideline CurrentGuideline { get { return currentGuideline; } }
	/// <summary>
	/// Gets a value indicating if the tutorial has been accomplished.
	/// </summary>
	public bool Completed { get { return finished; } }
	/// <summary>
	/// Gets a value indicating if the tutorial failed.
	/// </summary>
	public bool Failed { get { return failed; } }
	/// <summary>
	/// Gets a value indicating if the tutorial canceled.
	/// </summary>
	public bool Canceled { get { return canceled; } }
	
	/// <summary>
	/// Gets a value indicating if the tutorial aborted
	/// </summary>
	public bool Aborted { get { return aborted; } }

	public override string ToString() 
	{
		return base.ToString() + ": " + string.Format(
				"name = {0}, mainline = {1}, step = {2}, finished = {3}]",
				new object[]{ name, mainline, step, finished });
	}
	
	#region Sets
	/// <summary>
	/// Sets the  flag to disable placement.
	/// </summary>
	public void SetDisablePlacement(bool inDisablePlacement)
	{
		this.disablePlacement = inDisablePlacement;
	}
	/// <summary>
	/// Sets if the tutorial will restart automatically if failed in background
	/// </summary>
	/// <param name="inRestartOnFailure"></param>
	public void SetRestartOnFailure(bool inRestartOnFailure)
	{
		this.restartOnFailure = inRestartOnFailure;
	}
	/// <summary>
	/// Sets if the tutorial should pending while any window opened
	/// </summary>
	/// <param name="inPendingOnWindow"></param>
	public void SetPendingOnWindow(bool inPendingOnWindow)
	{
		this.pendingOnWindow = inPendingOnWindow;
	}
	public void SetCanNotPending(bool inCanNotPending)
	{
		this.canNotPending = inCanNotPending;
	}
	/// <summary>
	/// Sets the tutorial scenario
	/// </summary>
	/// <param name="inScenario"></param>
	public void SetScenario(EScenario inScenario)
	{
		this.scenario = inScenario;
	}
	/// <summary>
	/// Sets the  target for the tutorial.
	/// </summary>
	public void InitTarget(UnityEngine.Transform inTarget)
	{
		SetTarget(inTarget);
	}
		
	/// <summary>
	/// Ignored while pending, because SetTarget would otherwise leave the change with no current
	/// guideline to notify.
	/// </summary>
	public void UpdateTarget(UnityEngine.Transform inTarget)
	{
		if (!IsPending()) 
		{
			SetTarget(inTarget);
		}
		else
		{
			WICore.InternalWarning("Tutorial::UpdateTarget is not allowed when pending -> " + ToString());
		}
	}
		
	/// <summary>
	/// The current guideline is only told about a target when the reference actually changes.
	/// </summary>
	private void SetTarget(UnityEngine.Transform inTarget)
	{
		bool changed = this.target != inTarget;
		this.target = inTarget;
		if (changed && this.currentGuideline != null)
		{
			this.currentGuideline.OnTargetChanged();
		}
	}	

	public UnityEngine.Transform GetTarget()
	{
	   return this.target;
	}
	
	/// <summary>
	/// Null guidelines are ignored. Each guideline added is subscribed to, and is given this
	/// tutorial as its parent.
	/// </summary>
	public void AddGuideline(Guideline newGuildeLine)
	{
		if (this.guidelineList != null && newGuildeLine != null)
		{
			newGuildeLine.EventAccomplished += EventGuidelineAccomplished;
			newGuildeLine.SetParent(this);
			this.guidelineList.Add(newGuildeLine);
		}
	}
	#endregion

	#region logic
	/// <summary>
	/// "Executes" the tutorial.
	/// </summary>
	public void Execute() 
	{
		if (this.guidelineList != null && this.guidelineList.Count > 0)
		{
			if (CheckTutorialScenario())
			{
				if (CheckPrerequisites())
				{
					PreExecute();
					ExecuteNextGuideline();
					WICore.GeneralLog("Tutorial started: " + ToString());
				}
				else
				{
					this.canceled = true;
					WICore.InternalLog("Tutorial canceled: " + ToString());
					Accomplished();
				}
			}
			else
			{
				WICore.GeneralLog("Tutorial pending: " + ToString());
			}
		}
		else
		{
			WICore.InternalError("[jdoe] Tutorial::Execute failed, no guideline exist. " + ToString());	
			Accomplished();	
		}
	
		// A tutorial that is not mainline reports its step as done as soon as it is no longer
		// pending. This also happens when it was canceled or had no guidelines, because
		// either of those finishes it.
		if (!Mainline && (!IsPending() || this.finished))
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.SetTutorialStepDone(Mainline, Step);	
		}
	}
	
	/// <summary>
	/// Every condition must hold: no window is open if pendingOnWindow is set, every guideline
	/// accepts the scenario, and the required scenario is the current one. For Home, the home and
	/// the world map must also be loaded and the cloud must not be closing.
	/// </summary>
	private bool CheckTutorialScenario()
	{
		if (pendingOnWindow && TutorialUtil.IsAnyWindowOpened()) return false;
		
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = guidelineList[i];
			if (!guideline.CheckScenario()) return false;
		}
			
		// None means any scenario will do.
		if (this.scenario == EScenario.None) return true;
		
		if (this.scenario == EScenario.Home)
		{
			if (!TutorialUtil.IsHomeLoaded() || !TutorialUtil.IsWorldMapLoaded())
			{
				return false;
			}
			if(TutorialUtil.IsCloudStartClosing())
			{
				return false;
			}
		}
			
		return this.scenario == MonoBehaviourSingleton<TutorialManager>.Instance.CurrentScenario;
	}
		
	private bool CheckPrerequisites()
	{
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			if (!guideline.CheckPrerequisites()) return false;
		}
		return true;
	}
		
	/// <summary>
	/// Restart clears every flag and the target, then runs from the first guideline.
	/// </summary>
	public void Restart()
	{
		Reset();
		Execute();
		WICore.InternalLog("[jdoe] Tutorial::Restart " + ToString());
		
	}
		
	/// <summary>
	/// Reset subscribes every guideline again because each one unsubscribed itself when it
	/// finished. Without this, a restarted tutorial would never hear about its guidelines
	/// finishing.
	/// </summary>
	private void Reset()
	{
		this.finished = false;
		this.canceled = false;
		this.failed = false;
		this.aborted = false;
		this.target = null;
		this.currentGuideline = null;
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			guideline.Reset();
			guideline.EventAccomplished += EventGuidelineAccomplished;
		}
	}

	/// <summary>
	/// Executes the next linear step.
	/// </summary>
	protected bool ExecuteNextGuideline() 
	{
		if (this.finished) 
		{
			return false;
		}
		bool nextExecuted = false;
		// Guidelines are always searched from the start, so the first one that is neither
		// completed nor skipped is the one that runs.
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			// Once the tutorial is aborted, each guideline marked SkipOnAbort is skipped as the
			// scan reaches it, even before an unfinished guideline is found.
			if ((aborted) && guideline.SkipOnAbort)
			{
				guideline.Skip();
			}
			if (!guideline.Completed && !guideline.Skipped)
			{
				this.currentGuideline = guideline;
				guideline.Execute(failed);
				nextExecuted = true;
				break;
			}
		}
		if (!nextExecuted)
		{
			this.currentGuideline = null;
		}
		return nextExecuted;
	}
	
	/// <summary>
	/// Skips every unfinished guideline that comes before the first unfinished one matching the op,
	/// then runs that match. The method returns false when the match is already current or when no
	/// unfinished guideline matches, and in those cases nothing is skipped.
	/// </summary>
	public bool JumpToGuideline(ETutorialOp inTargetOp)
	{
		if (currentGuideline != null && currentGuideline.TargetOp == inTargetOp)
		{
			return false;
		}
		
		bool targetExist = false;
		// This first pass checks that a match exists before the second pass skips anything, so a
		// target that cannot be found leaves the list untouched.
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			if (!guideline.Completed && (guideline.TargetOp == inTargetOp))
			{
				targetExist = true;
				break;
			}
		}
		if (!targetExist)
		{
			return false;
		}
		
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			if (!guideline.Completed && (guideline.TargetOp != inTargetOp))
			{
				guideline.Skip();
			}
			else if (!guideline.Completed && (guideline.TargetOp == inTargetOp))
			{
				this.currentGuideline = guideline;
				guideline.Execute(failed);
				return true;
			}
		}
		
		return false;
	}
	
	public bool GuidelineExist(ETutorialOp targetOp, int targetID = 0, int targetValue = 0)
	{
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			if (guideline.TargetOp == targetOp 
				&& guideline.TargetID == targetID
				&& guideline.TargetValue == targetValue) return true;
		}
		return false;
	}

	public T GetGuideline<T>() where T : Guideline
	{
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			if (guideline is T)
			{
				return guideline as T;
			}
		}
		return null;
	}

	/// <summary>
	/// Called when a guideline reports its result. The handler is unsubscribed first so a guideline
	/// only counts once until Reset subscribes it again. Any single failure makes the tutorial
	/// failed until the next Reset.
	/// </summary>
	protected void EventGuidelineAccomplished(Guideline finishedGuideline, bool success) 
	{
		finishedGuideline.EventAccomplished -= EventGuidelineAccomplished;		
		// Uses |= so that a later success cannot clear an earlier failure. The failed flag is then
		// passed to every following guideline's Execute.
		this.failed |= !success;
		// Only a successful milestone guideline reports step progress to the manager, so a
		// tutorial can report several times while it runs.
		if (success && finishedGuideline.MileStone)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.SetTutorialStepDone(Mainline, Step);
		}
		
		if (!success && finishedGuideline.AbortOnFailure)
		{
			this.aborted = true;
			WICore.InternalLog("[jdoe] Tutorial aborted: " + ToString());		  
		}
		
		// When no guideline is left to run, the tutorial accomplishes itself from inside the
		// guideline's own callback.
		if (ExecuteNextGuideline()) 
		{
			return;
		}
		Accomplished();
	}


	/// <summary>
	/// "Pre Execution" the tutorial e.g. disable ingame assets placement...
	/// </summary>
	protected virtual void PreExecute() 
	{
		TutorialUtil.SetInGameEditorEnabled(!this.disablePlacement);
		MonoBehaviourSingleton<TutorialManager>.Instance.EventTutorialStartsExecuting(this);
	}

	/// <summary>
	/// Does what needs to be done when accomplishing this tutorial.
	/// </summary>
	protected virtual void OnAccomplished() 
	{
		this.target = null;
		this.currentGuideline = null;
		TutorialUtil.SetInGameEditorEnabled(true);
		MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(null, default(Vector3), null, false, true);
		MonoBehaviourSingleton<TutorialManager>.Instance.StopGesture();
		MonoBehaviourSingleton<TutorialManager>.Instance.EndDialogue();
	}
	
	/// <summary>
	/// Perform all actions necessary when the tutorial accomplished, invoke EventAccomplished.
	/// </summary>
	protected virtual void Accomplished() 
	{
		if (this.finished) 
		{
			return;
		}
		
		OnAccomplished();
		this.finished = true;
		
		if (EventAccomplished != null) 
		{
			EventAccomplished(this);
		}
	}
	/// <summary>
	/// Accomplishes the tutorial first, and only then force-finishes the guidelines that are still
	/// open. Any callbacks they raise then find it already finished, so Accomplished does not run a
	/// second time.
	/// </summary>
	public void ForceAccomplished()
	{
		Accomplished();
		for(int i = 0; i < guidelineList.Count; i++)
		{
			var guideline = guidelineList[i];
			if (!guideline.Completed && !guideline.Skipped)
			{
				guideline.ForceAccomplished(true);
			}
		}
		WICore.InternalLog("Tutorial forced accomplish: " + ToString());
	}
#endregion

#region Visualization
	public virtual int GetTargetID(ref ETutorialOp targetOp)
	{
		if (this.currentGuideline != null)
		{
			targetOp = GetTargetOp();
			return this.currentGuideline.TargetID;
		}
		return 0;
	}
	
	public virtual int GetTargetID()
	{
		ETutorialOp targetOp = ETutorialOp.None;
	    return GetTargetID(ref targetOp);
	}
	
	public virtual int GetTargetValue(ref ETutorialOp targetOp)
	{
		if (this.currentGuideline != null)
		{
			targetOp = GetTargetOp();
			return this.currentGuideline.TargetValue;
		}
		// -1 means there is no current guideline. GetTargetID returns 0 in that case.
		return -1;
	}
	
	public Vector3 GetTargetPosition(ref ETutorialOp targetOp)
	{
		if (this.currentGuideline != null)
		{
			targetOp = GetTargetOp();
			return this.currentGuideline.TargetPosition;
		}
		return default(Vector3);
	}
	
	/// <summary>
	/// A mainline tutorial reports the op of its current guideline. Any other tutorial reports the
	/// op of its first Guideline_Trigger, whichever guideline is running.
	/// </summary>
	public ETutorialOp GetTargetOp()
	{
		if (this.mainline)		
		{
			return this.currentGuideline != null? this.currentGuideline.TargetOp: ETutorialOp.None;
		}
		else
		{
			for (int i = 0; i < this.guidelineList.Count; i++)
			{
				Guideline guideline = this.guidelineList[i];
				if (guideline is Guideline_Trigger)
				{
					return guideline.TargetOp;
				}
			}		
		}
		
		return ETutorialOp.None;
	}
		
	public virtual string GetTip()
	{
		return this.currentGuideline != null? this.currentGuideline.GetTip(): null;
	}	
	
	public Transform GetTargetTransform()
	{
		return this.currentGuideline != null? this.currentGuideline.GetTargetTransform(): null;
	}

	public string GetButtonIconName()
	{
		return this.currentGuideline != null ? this.currentGuideline.ButtonIconName : null;
	}

	public bool ShouldDisableSelection(LogicalUnit newUnit)
	{
		return (this.currentGuideline != null) ? this.currentGuideline.ShouldDisableSelection(newUnit) : false;
	}

#endregion


#region Event Handling
	public void FixedUpdate()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.FixedUpdate();
		}
	}
		
	public void EventBuildingCreateStarted(int unitTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventBuildingCreateStarted(unitTypeID);
		}
	}
	
	public void EventBuildingCreateFinished(int unitTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventBuildingCreateFinished(unitTypeID);
		}
	}

	public void EventBuildingUpgradeStarted(int unitTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventBuildingUpgradeStarted(unitTypeID);
		}
	}


	public void EventBuildingUpgradeFinished(int unitTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventBuildingUpgradeFinished(unitTypeID);
		}
	}

	public void EventTrainTroopsStarted(int unitTypeID, int transporterIndex)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventTrainTroopsStarted(unitTypeID, transporterIndex);
		}
	}

	public void EventTrainTroopsFinished(int unitTypeID, int transporterIndex)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventTrainTroopsFinished(unitTypeID, transporterIndex);
		}
	}

	public void EventTrainTroopsFinishedAll(int unitTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventTrainTroopsFinishedAll(unitTypeID);
		}
	}

	public void EventTrainTroopsHelpButtonClicked()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventTrainTroopsHelpButtonClicked();
		}
	}

	public void EventFinishPlacement(int unitTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventFinishPlacement(unitTypeID);
		}
	}

	public void EventSelectStateChanged(bool selected, Transform unit)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventSelectStateChanged(selected, unit);
		}
	}

	public void EventAttackedIsland(int islandID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventAttackedIsland(islandID);
		}
	}
	
	public void EventMatchResult(EMatchResult result, int islandID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventMatchResult(result, islandID);
		}
	}
	
	/// <summary>
	/// Also true once the tutorial has finished, because accomplishing clears the current
	/// guideline.
	/// </summary>
	public bool IsPending()
	{
		return this.currentGuideline == null;
	}
	
	/// <summary>
	/// Resume events only start the tutorial again while no guideline is current, so a running
	/// guideline is never restarted.
	/// </summary>
	private void ResumeExecute()
	{
		if (this.currentGuideline == null)
		{
			this.Execute();
		}
	}
		
	/// <summary>
	/// With a current guideline the event is forwarded to it. Otherwise the tutorial tries to start
	/// again.
	/// </summary>
	public void EventScenarioChanged()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventScenarioChanged();
		}
		else
		{
			ResumeExecute();
		}
	}
	
	public bool NeedsToSwitchScenario()
	{
		for (int i = 0; i < this.guidelineList.Count; i++)
		{
			Guideline guideline = this.guidelineList[i];
			if (guideline.NeedsToSwitchScenario())
			{
				return true;
			}
		}
		return false;
	}	

	public void EventLoadHomeFinished()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventLoadHomeFinished();
		}
		else
		{
			ResumeExecute();
		}
	}
	
	public void EventOfficerInfoReady()
	{
		ResumeExecute();
	}
	
	public void EventWorldMapDataReady()
	{
		ResumeExecute();
	}
	
	public void DelayedNotifyWindowClosed()
	{
		ResumeExecute();
	}

	public void EventBattleButtonSelected(SelectButtonProperty button)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventBattleButtonSelected(button);
		}
	}	
	public void EventDeploySoldierCommand(int groupId)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventDeploySoldierCommand(groupId);
		}
	}
	
	public void EventSkillCommand(ESkillType skillTyp)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventSkillCommand(skillTyp);
		}
	}
	
	public void EventReplayStatusChanged(EMatchStatus status)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventReplayStatusChanged(status);
		}
	}

	public void EventDefenseStatusChanged(EMatchStatus status)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventDefenseStatusChanged(status);
		}
	}

	public void EventDefenceBuildingButtonStateChanged(bool selected)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventDefenceBuildingButtonStateChanged(selected);
		}
	}

	public void EventDefenceBuildingCreated()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventDefenceBuildingCreated();
		}
	}
	public void EventWindowOpened(EAssetTypeID wndAssetTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventWindowOpened(wndAssetTypeID);
		}
	}
	
	public void EventWindowClosed(EAssetTypeID wndAssetTypeID)
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventWindowClosed(wndAssetTypeID);
		}
	}
	
	public void EventLotteryTryOnceClicked()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventLotteryTryOnceClicked();
		}
	}
	
	public void EventLotteryResultConfirmed()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventLotteryResultConfirmed();
		}
	}
	
	public void EventHeroUpgradedLevel()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventHeroUpgradedLevel();
		}
	}
	
	public void EventHeroUpgradedStar()
	{
		if (this.currentGuideline != null)
		{
			this.currentGuideline.EventHeroUpgradedStar();
		}
	}
#endregion

	// Delegate signature for accomplishing the complete tutorial.
	public delegate void AccomplishDelegate(Tutorial tutorial);

}
