/// <summary>
/// Holds a soldier in an instant-skill action for a fixed one-second wait, then executes the skill
/// and chooses the next action from the target's state. If the soldier was moving on entry, a
/// hesitate flag is raised so the moving animation is restored after the wait; Leaving always
/// clears it.
/// </summary>
public class LogicalInstantSkillState : LogicalSoldierActionState
{
    protected int waitEndFrame;

    public LogicalInstantSkillState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get { return ESoldierActionStatus.InstantSkill; }
    }

    public override void Entering()
    {
        base.Entering();
        // The deadline is an absolute frame number that Tick compares with FrameCount, converted
        // from 1000 ms by the game.
        waitEndFrame = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(1000);
        if (soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving)
        {
            soldier.IsHesitateDuringMovement = true;
        }

        soldier.OnPlayAnimation("skill01", 0, string.Empty);
    }

    public override void Tick()
    {
        if (waitEndFrame <= LogicalWorld.Instance.FrameCount)
        {
            if (soldier.Skill != null)
            {
                soldier.Skill.OnDelayExecute();
            }

            if (soldier.IsHesitateDuringMovement)
            {
                soldier.SyncAnimMovementStatus(ESoldierMovementStatus.Moving);
            }

            // A valid target in building attack range means attack in place; a soldier target out
            // of range means chase it; any other target means move toward a position; no valid
            // target means PostAttack.
            if (soldier.TargetUnit != null && soldier.TargetUnit.IsValidTarget())
            {
                if (soldier.TestIfTheSoldierCanAttackBuilding(soldier.Location, soldier.TargetUnit) ==
                    LogicalCore.AttackRangeTestResult.WithinAttackRange)
                {
                    soldier.SwitchActionStatus(ESoldierActionStatus.StandAttacking, ESoldierActionStatus.None, ESoldierActionStatus.LookingForTarget);
                }
                else if (soldier.TargetUnit is LogicalSoldier)
                {
                    soldier.SwitchActionStatus(ESoldierActionStatus.MoveToAttack, ESoldierActionStatus.None, ESoldierActionStatus.LookingForTarget);
                }
                else
                {
                    soldier.SwitchActionStatus(ESoldierActionStatus.MoveToPosition, ESoldierActionStatus.None, ESoldierActionStatus.None);
                }
            }
            else
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack, ESoldierActionStatus.None, ESoldierActionStatus.None);
            }
        }
    }

    public override void Leaving()
    {
        soldier.IsHesitateDuringMovement = false;
    }
}
