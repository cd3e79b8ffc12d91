/// <summary>
/// Debarkation action state for a soldier. On entry it looks up the transporter for the soldier's
/// deployment group, records that transporter's current debarkation count as a baseline, and
/// signals the soldier through OnDebarking. Each tick it watches only the movement data, and it
/// ends the move once the current leg and the pending queue are both used up while the soldier is
/// still flagged as moving.
/// </summary>
public class LogicalDebarkationState : LogicalSoldierActionState
{
	public LogicalDebarkationState(LogicalSoldier s)
	: base(s)
	{
		MaxDebarkationSoldierNum = 24;
		// Squared radius for the gate check, compared against squared distances: 625 is 25
		// squared, so positions closer than 25 coordinate units count as inside.
		DebarkationlenSquare = 625;
	}

	public override ESoldierActionStatus Status
	{
		get
		{
			return ESoldierActionStatus.Debarkation;
		}
	}

	LogicalTransporter transporter;

	protected int LastDebarkationSoldierNum;
	protected int InitDebarkationSoldierNum;
	protected int MaxDebarkationSoldierNum;

	protected int DebarkationlenSquare;
	public override void Entering()
	{
		base.Entering();
		transporter = LogicalWorld.Instance.Game.LogicalTransporters[(int)soldier.DeploymentGroupId];
		LastDebarkationSoldierNum = transporter.CurDebarkationSoldierNum;
		InitDebarkationSoldierNum = transporter.CurDebarkationSoldierNum;
		soldier.OnDebarking();
	}

	protected bool IsInDebarkationGateArea(HundredfoldIntPosition pos)
	{
		if ((soldier.DebarkationPosition-pos).Get2dLengthSquared() < DebarkationlenSquare)
		{
			return true;
		}
		return false;
	}

	public override void Tick()
	{
		WIProfiler.BeginSample("LogicalDebarkationState Tick");
		Tick_Real();
		WIProfiler.EndSample();
	}

	private void Tick_Real()
	{
		if (soldier.CurrentMovementFrame == 0 && 
			soldier.PendingMovementTargetPositions.Count == 0 && 
			soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving)
		{			
			soldier.StopMovingToPosition();
		}
	}
}
