/// <summary>
/// Retreat action state that uses a 50-unit radius around the soldier's debarkation position. While
/// a tank inside that area still has pending movement and the transporter has no current
/// debarkation soldier, it turns the turret opposite the transporter's forward direction. When
/// movement ends, the soldier goes idle and inactive. Leaving clears the transporter's debarkation
/// slot and restores the soldier's initial speed.
/// </summary>
public class LogicalRetreatingState : LogicalSoldierActionState
{
	public LogicalRetreatingState(LogicalSoldier s)
	: base(s)
	{
		// 2500 is 50 squared and is compared against squared distances.
		DebarkationlenSquare = 2500;
	}

	public override ESoldierActionStatus Status
	{
		get
		{
			return ESoldierActionStatus.Retreating;
		}
	}

	LogicalTransporter transporter;
	protected int DebarkationlenSquare;

	public override void Entering()
	{
		base.Entering();
		transporter = LogicalWorld.Instance.Game.LogicalTransporters[(int)soldier.DeploymentGroupId];
		soldier.OnAnimStateChanged();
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
		if (transporter.CurDebarkationSoldier == null && soldier is LogicalTank && IsInDebarkationGateArea(soldier.Location))
		{
			if (soldier.PendingMovementTargetPositions.Count > 0)
			{
				LogicalTank tank = (soldier as LogicalTank);
				// Negating each component points the turret backwards relative to the
				// transporter's direction of travel.
				vector dir = transporter.MoveForwardDir;
				dir.X *= -1.0f;
				dir.Y *= -1.0f;
				dir.Z *= -1.0f;
				tank.UpdateTurretDirection(dir);
			}
		}
		// Outgoing only: when moving has arrived, change to idle
		if (soldier.CurrentMovementFrame == 0 && 
			soldier.PendingMovementTargetPositions.Count == 0 && 
			soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving)
		{		
			soldier.SwitchActionStatus(ESoldierActionStatus.Idle, 
                ESoldierActionStatus.None,
                ESoldierActionStatus.None);
			soldier.SetActorStatus(EActorStatus.Inactive);
			
		}
	}

	public override void Leaving()
	{
		transporter.CurDebarkationSoldier = null;
		soldier.Speed = soldier.InitSpeed;
		soldier.OnAnimStateChanged();
	}
}
