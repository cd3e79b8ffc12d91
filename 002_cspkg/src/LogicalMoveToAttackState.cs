/// <summary>
/// Moves a soldier toward its target unit until it is close enough to attack, re-running
/// pathfinding on a frame-based interval. Entering finds an initial path; Tick checks that the
/// target is still valid, hands off to StandAttacking once within attack range, may fire while
/// within maximum range, and for team 0 may switch to a closer enemy soldier before repathing. The
/// follow-up status in successtoStatus is passed on when leaving, with Wander as the fallback.
/// Leaving restores team 0's base speed and clears a target that has become invalid.
/// </summary>
public class LogicalMoveToAttackState : LogicalSoldierActionState
{
    /// <summary>
    /// Repath period in frames; curFindPathInterval counts down from it.
    /// </summary>
    protected int findpathIntervalFrameNum = 5;

    protected int curFindPathInterval;

    public LogicalMoveToAttackState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get { return ESoldierActionStatus.MoveToAttack; }
    }

    public override void Entering()
    {
        base.Entering();

        // The flag stays true when the target is null or invalid, or when it is valid and a path
        // is found. Team 0 then drops back to Wander at once, as does any team with a null
        // target; only a valid target with no path keeps team 0 in this state.
        bool successFindPath = true;
        if (soldier.targetUnit == null)
        {
            WICore.GeneralWarning("soldier.targetUnit == null when enter LogicalMoveToAttackState");
        }
        else if (soldier.targetUnit.IsValidTarget())
        {
            successFindPath = false;
            if(LogicalWorld.Instance.Game.FindPathImmediately(soldier.Location, soldier.targetUnit.Location, ref LogicalGame.TempImmediatePathFindingResult, false))
            {
                soldier.StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult, 0, null, false, false, false, false, false);
                // The countdown restarts only when a path was found; otherwise it keeps whatever
                // value it already had, which is 0 on a new instance, so the first Tick repaths at
                // once.
                curFindPathInterval = findpathIntervalFrameNum;
            }
        }

        if ((successFindPath && soldier.GetTeamNum()== 0) || soldier.targetUnit == null)
        {
            soldier.SwitchActionStatus(ESoldierActionStatus.Wander, ESoldierActionStatus.None, ESoldierActionStatus.None);
        }
    }

    public override void Tick()
    {
        // An invalid target ends the chase: PostAttack then forwards successtoStatus, or the
        // soldier wanders if none was set.
        if (!soldier.TargetUnit.IsValidTarget())
        {
            if (successtoStatus != ESoldierActionStatus.None)
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack, ESoldierActionStatus.None, successtoStatus);
            }
            else
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.Wander, ESoldierActionStatus.None, ESoldierActionStatus.None);
            }
            
            return;
        }

        LogicalCore.AttackRangeTestResult attackRangeRes = soldier.TestIfTheSoldierCanAttackSoldier(soldier.TargetUnit);
        if (attackRangeRes == LogicalCore.AttackRangeTestResult.WithinAttackRange)
        {
            if (soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving)
            {
                soldier.StopMovement();
            }

            if (successtoStatus != ESoldierActionStatus.None)
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.StandAttacking, ESoldierActionStatus.None, successtoStatus);
            }
            else
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.StandAttacking, ESoldierActionStatus.None, ESoldierActionStatus.Wander);
            }

            return;
        }
        else if (attackRangeRes == LogicalCore.AttackRangeTestResult.WithinMaxAttackRange && soldier.CanStartFire())
        {
            soldier.OnFire();
        }

        // Subtracts the frames elapsed since the previous tick rather than 1, so longer gaps
        // between ticks still count fully.
        curFindPathInterval -= LogicalWorld.Instance.FrameCount - lastTickFrameCount;
        if (curFindPathInterval <= 0)
        {
            //for tangyuan hero, the target may be chosen by player operation, we shouldn't change it
            if (soldier.GetTeamNum() == 0)
            {
                // Looks for the nearest enemy soldier strictly closer than the current target,
                // comparing squared 2D distances; if none is closer, the target stays.
                LogicalSoldier backupSearchTarget = null;
                int minDistance = int.MaxValue;
                int selfTargetDist = (soldier.Location - soldier.TargetUnit.Location).Get2dLengthSquared();
                for (int i = 0; i < LogicalWorld.Instance.Game.SoldierList.Count; ++i)
                {
                    LogicalSoldier logicalSoldier = LogicalWorld.Instance.Game.SoldierList[i];
                    if (logicalSoldier.GetTeamNum() == soldier.GetTeamNum())
                    {
                        continue;
                    }

                    int disToSoldier = (logicalSoldier.Location - soldier.Location).Get2dLengthSquared();
                    if (disToSoldier >= selfTargetDist)
                    {
                        continue;
                    }

                    if (minDistance > disToSoldier)
                    {
                        backupSearchTarget = logicalSoldier;
                        minDistance = disToSoldier;
                    }
                }

                if (backupSearchTarget != null && backupSearchTarget != soldier.TargetUnit)
                {
                    soldier.SetTargetUnit(backupSearchTarget);
                }
            }

            if (LogicalWorld.Instance.Game.FindPathImmediately(soldier.Location, soldier.TargetUnit.Location, ref LogicalGame.TempImmediatePathFindingResult, false))
            {
                soldier.StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult, 0, null, false, false, false, false, false);
            }
            // Adds the period instead of resetting it, so overshoot carries over: a counter at -2
            // starts the next countdown at 3.
            curFindPathInterval += findpathIntervalFrameNum;
        }

        base.Tick();
    }

    public override void Leaving()
    {
        // Undoes a speed change, such as the 1.5x boost Wander applies before switching here, but
        // only for team 0.
        if (soldier.GetTeamNum() == 0 && soldier.InitSpeed != soldier.Speed)
        {
            soldier.UpdateMovementSpeed(soldier.InitSpeed);
        }

        // Clears only a target that exists but is no longer valid; a valid target is kept for the
        // next state.
        if (soldier.TargetUnit != null && !soldier.TargetUnit.IsValidTarget())
        {
            soldier.SetTargetUnit(null);
        }    
    }
}
