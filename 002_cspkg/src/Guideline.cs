/*
 * Base class for one tutorial step. The owner configures the step through the Set methods and
 * calls Execute. A subclass overrides the event hooks it cares about and calls Accomplished when
 * the player does the target action. Accomplished runs OnAccomplished and sets completed; the
 * guard on completed makes both happen at most once until Reset. It then raises EventAccomplished
 * with the success flag.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの導入
/// </summary>

public class Guideline
{
	/// <summary>
	/// Passes the guideline itself, so one handler can serve several steps.
	/// </summary>
	public delegate void AccomplishedDelegate(Guideline guideline, bool success);
	public event AccomplishedDelegate EventAccomplished;
	
	public bool AbortOnFailure
	{
		get { return this.abortOnFailure; }
	}
	
	public bool SkipOnAbort
	{
		get { return this.skipOnAbort; }
	}
	
	public bool MileStone
	{
		get { return this.mileStone; }
	}
	
	public ETutorialOp TargetOp
	{
		get { return this.targetOp; }
	}
	
	public string TargetName
	{
		get { return this.targetName; }
	}
	
	public int TargetID
	{
		get { return this.targetID; }
	}
	
	public int TargetIndex
	{
		get { return this.targetIndex; }
	}
	
	public int TargetValue
	{
		get { return this.targetValue; }
	}
	
	public Vector3 TargetPosition
	{
		get { return this.targetPosition; }
	}
	
	public string TextTID
	{
		get { return this.textTID; }
	}

	public string TextOnFailureTID
	{
		get { return this.textOnFailureTID; }
	}

	public bool TextAlignRight
	{
		get { return this.textAlignRight; }
	}

	public string IconName
	{
		get { return this.iconName; }
	}

	public string ButtonIconName
	{
		get { return this.buttonIconName; }
	}

	public string ReplayFile
	{
		get { return this.replayFile; }
	}

	public bool ClearSelection
	{
		get { return this.clearSelection; }
	}

	public bool Completed
	{
		get { return this.completed; }
	}

	public bool Skipped
	{
		get { return this.skipped; }
	}
	
	protected Tutorial parent;
	protected bool mileStone;
	protected ETutorialOp targetOp;
	protected string targetName;
	protected int targetID;
	protected int targetIndex;
	protected int targetValue;
	protected Vector3 targetPosition;
	/// <summary>
	/// targetSize and targetOffset have no public getters; only subclasses read them.
	/// </summary>
	protected Vector3 targetSize;
	protected Vector3 targetOffset;
	protected string textTID;
	protected string textOnFailureTID;
	protected bool textAlignRight;
	protected string iconName;
	protected string buttonIconName;
	protected string replayFile;
	protected bool clearSelection;
	protected bool abortOnFailure;
	protected bool skipOnAbort;
	protected bool completed;
	protected bool skipped;

	public override string ToString()
	{
		return base.ToString() + ": " + string.Format("MileStone = {0}, TargetOp = {1}, TargetID = {2}, TargetValue = {3}", 
			this.mileStone, this.targetOp, this.targetID, this.targetValue);
	}
	
	public void SetParent(Tutorial inParent)
	{
		this.parent = inParent;
	}

	public void SetMileStone(bool inMileStone)
	{
		this.mileStone = inMileStone;
	}

	public void SetAbortOnFailure(bool inAbortOnFailure)
	{
		this.abortOnFailure = inAbortOnFailure;
	}

	public void SetSkipOnAbort(bool inSkipOnAbort)
	{
		this.skipOnAbort = inSkipOnAbort;
	}

	/// <summary>
	/// Calling this with no arguments resets the target to ETutorialOp.None, zero IDs, an empty
	/// name, and zero vectors.
	/// </summary>
	public void SetTargetInfo(ETutorialOp inTargetOp = ETutorialOp.None, int inTargetID = 0, int inTargetValue = 0, string inTargetName = "", 
		Vector3 inTargetPosition = default(Vector3), Vector3 inTargetSize = default(Vector3), Vector3 inTargetOffset = default(Vector3))
	{
		this.targetOp = inTargetOp;
		this.targetID = inTargetID;
		this.targetValue = inTargetValue;
		this.targetName = inTargetName;
		this.targetPosition = inTargetPosition;
		this.targetSize = inTargetSize;
		this.targetOffset = inTargetOffset;
	}

	public void SetTextInfo(string inTextTID, string inTextOnFailureTID, bool inTextAlignRight, string inIconName, string inButtonIconName)
	{
		this.textTID = inTextTID;
		this.textOnFailureTID = inTextOnFailureTID;
		this.textAlignRight = inTextAlignRight;
		this.iconName = inIconName;
		this.buttonIconName = inButtonIconName;
	}
	
	public void SetReplayInfo(string inReplayFile)
	{
		this.replayFile = inReplayFile;
	}

	public void SetClearSelection(bool inClearSelection)
	{
		this.clearSelection = inClearSelection;
	}
	
	public virtual void Init()
	{
	}

	/// <summary>
	/// Subclasses call this first so that unit selection is cleared, when configured, before they
	/// point at their target.
	/// </summary>
	public virtual void Execute(bool tutorialFailed = false)
	{
		if(clearSelection) {
			TutorialUtil.ClearUnitSelection();
		}
	}
	
	/// <summary>
	/// Calls OnAccomplished directly and leaves completed false, with no event raised; a later
	/// Accomplished call still runs OnAccomplished again and notifies subscribers.
	/// </summary>
	public void Skip()
	{
		skipped = true;
		OnAccomplished(true);
	}
	
	/// <summary>
	/// Also drops every EventAccomplished subscriber, so the owner must subscribe again after a
	/// reset.
	/// </summary>
	public void Reset()
	{
		this.completed = false;
		this.skipped = false;
		this.EventAccomplished = null;
	}

	public virtual bool CheckPrerequisites()
	{
		return true;
	}
	
	/// <summary>
	/// Goes through Accomplished, so the completed guard still applies.
	/// </summary>
	public virtual void ForceAccomplished(bool success = true)
	{
		this.Accomplished(success);
	}

	/// <summary>
	/// OnAccomplished runs before completed is set, so overrides still see it as false. completed
	/// is set before the event fires, so a handler that calls Accomplished again returns at once.
	/// </summary>
	public virtual void Accomplished(bool success = true)
	{
		if(this.completed) {
			return;
		}
		
		OnAccomplished(success);

		this.completed = true;
		if(this.EventAccomplished != null) {
			this.EventAccomplished(this, success);
		}
	}
	
	protected virtual void OnAccomplished(bool success)
	{
		ClearIndicator();
	}
	
	protected virtual void ClearIndicator()
	{
		// Passes a null target to IndicatorPointTo.
		MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(null, Vector3.zero, null, false, true);
	}
	
	/// <summary>
	/// The defaults below describe a step with no target, tip, or scenario requirement; subclasses
	/// override what they need.
	/// </summary>
	public virtual Transform GetTargetTransform()
	{
		return null;
	}
	
	public virtual string GetTip()
	{
		return null;
	}
	
	public virtual bool ShouldDisableSelection(LogicalUnit newUnit)
	{
		return false;
	}

	public virtual bool NeedsToSwitchScenario()
	{
		return false;
	}

	public virtual bool CheckScenario()
	{
		return true;
	}

	public virtual void OnTargetChanged()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	/// <summary>
	/// Empty event hooks; a subclass overrides only the ones its step watches.
	/// </summary>
	public virtual void EventBuildingCreateStarted(int unitTypeID)
	{
	}
	
	public virtual void EventBuildingCreateFinished(int unitTypeID)
	{
	}

	public virtual void EventBuildingUpgradeStarted(int unitTypeID)
	{
	}

	public virtual void EventBuildingUpgradeFinished(int unitTypeID)
	{
	}
	
	public virtual void EventTrainTroopsStarted(int unitTypeID, int transporterIndex)
	{
	}

	public virtual void EventTrainTroopsFinished(int unitTypeID, int transporterIndex)
	{
	}
	
	public virtual void EventTrainTroopsFinishedAll(int unitTypeID)
	{
	}
	
	public virtual void EventTrainTroopsHelpButtonClicked()
	{
	}
	
	public virtual void EventFinishPlacement(int unitTypeID)
	{
	}
	
	public virtual void EventSelectStateChanged(bool selected, Transform unit)
	{
	}
	
	public virtual void EventAttackedIsland(int islandID)
	{
	}
	
	public virtual void EventMatchResult(EMatchResult result, int islandID)
	{
	}
	
	public virtual void EventScenarioChanged()
	{
	}
	
	public virtual void EventLoadHomeFinished()
	{
	}
	
	public virtual void EventBattleButtonSelected(SelectButtonProperty button)
	{
	}
	
	public virtual void EventDeploySoldierCommand(int groupId)
	{
	}

	public virtual void EventSkillCommand(ESkillType skillTyp)
	{
	}

	public virtual void EventReplayStatusChanged(EMatchStatus status)
	{
	}
	
	public virtual void EventDefenseStatusChanged(EMatchStatus status)
	{
	}
	
	public virtual void EventDefenceBuildingButtonStateChanged(bool selected)
	{
	}
	
	public virtual void EventDefenceBuildingCreated()
	{
	}
	
	public virtual void EventWindowOpened(EAssetTypeID wndAssetTypeID)
	{
	}
	
	public virtual void EventWindowClosed(EAssetTypeID wndAssetTypeID)
	{
	}
	
	public virtual void EventLotteryTryOnceClicked()
	{
	}
	
	public virtual void EventLotteryResultConfirmed()
	{
	}
	
	public virtual void EventHeroUpgradedLevel()
	{
	}
	
	public virtual void EventHeroUpgradedStar()
	{
	}
}
