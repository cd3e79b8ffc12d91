/*
 * Runs a healer soldier that never looks for enemies. Instead it follows one friendly soldier,
 * walks to a point at its heal range, and fires healing projectiles while that soldier is damaged.
 * Tick drives everything: every fifth tick it decides whether to pick a new patient or chase the
 * current one, and every tick it heals when in range. Medics share the per-soldier MedicCount:
 * SwitchTarget and TakeDamage adjust it, and target selection reads it so that medics spread over
 * the wounded. The verification methods write the medic's own fields after the base data, and both
 * must list the same fields.
 */
using System;
using System.IO;
using System.Text;

public class LogicalMedic : LogicalSoldier, ILogicalVerifiable
{
    protected const int PATH_CHECKING_FRAME_INTERVAL = 5;

    /// <summary>
    /// Counts Tick calls. It resets to 0 each time it reaches PATH_CHECKING_FRAME_INTERVAL.
    /// </summary>
    protected int TickCount = 0;    // Use for LogicalMatch.Tick synchronize
    protected LogicalSoldier followTarget = null;
    /// <summary>
    /// The target's location when it was last recorded. IsTargetMoved compares against it and
    /// refreshes it.
    /// </summary>
    public HundredfoldIntPosition followTargetOriPos;       //target original position
    protected bool bNearTarget = false;                     //already near the target or not
    protected bool bNeedStopMove = false;                   // stop move
    protected bool bAttacking = false;
    
    public LogicalMedic() : base(EUnitTypeID.Healer)
    {
        SoliderType = EUnitTypeID.Healer;
        ammoType = EAmmoTypeID.HealAmmo;
        InterpolationStepLength = 0;
        InterpolationStepCount = 0;
  
        intervalBeforeAttacking = 500;
        intervalMinAfterAttacking = 0;
        intervalMaxAfterAttacking = 33;
    }

    //Verify begin
    public override int GetFullVerificationDataSize()
    {
        // Must match the bytes written by GetFullVerificationData. That is the base size plus five
        // 4-byte ints (the tick count, the target id and three position parts) and three 1-byte
        // flags: 23 bytes.
        int totalBytes = 0;

        totalBytes += base.GetFullVerificationDataSize();    // Include LogicalUnit + LogicalSoliderBase
        // TickCount
        totalBytes += sizeof(int);
        // followTarget
        totalBytes += sizeof(int);
        // followTargetOriPos
        totalBytes += sizeof(int);
        totalBytes += sizeof(int);
        totalBytes += sizeof(int);
        // bNearTarget
        totalBytes += sizeof(byte);
        // bNeedStopMove
        totalBytes += sizeof(byte);
        // bAttacking
        totalBytes += sizeof(byte);

        return totalBytes;
    }
    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(TickCount), 0, sizeof(Int32));
        // With no target, -1 is written in place of an actor id, so the layout stays the same
        // size.
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(followTarget == null ? -1 : followTarget.ActorId), 0, sizeof(Int32));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(followTargetOriPos.R), 0, sizeof(Int32));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(followTargetOriPos.S), 0, sizeof(Int32));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(followTargetOriPos.T), 0, sizeof(Int32));
        // BitConverter.GetBytes on a bool gives one byte, which fits the sizeof(byte) entries in
        // the size count.
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(bNearTarget), 0, sizeof(byte));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(bNeedStopMove), 0, sizeof(byte));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(bAttacking), 0, sizeof(byte));
    }
    //Verify end

    public override string ToString()
    {
        return string.Format("[LogicalMedic: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TickCount={7}, FollowTarget={8}, FollowTargetOrIPos={9}, HP={10}/{11}, Damage={12}/{13}]", ActorId, GetActorStatus(), Location, data, x, y, lvl, TickCount, followTarget == null ? -1 : followTarget.ActorId, followTargetOriPos, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }

    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        // Medics only heal, so enemy search is turned off and the follow-and-heal flags start
        // cleared.
        enableLookingForEnemy = false;
        bNearTarget = false;
        bNeedStopMove = false;
        bAttacking = false;
    }

    public override bool CanTakeAllianceDamage()
    {
        return true;
    }

    public override bool CanEffectedByFlare()
    {
        return false;
    }

    public override void Tick()
    {
        base.Tick();

        // Nothing medic-specific runs while the unit is invalid, retreating, debarking or
        // following waypoints. In those cases only base.Tick runs.
        if (!IsValidTarget() || IsRetreatMove
            || CurrentActionStatus == ESoldierActionStatus.Debarkation || isFollowWaypointMove)
        {
            return;
        }

        // stand still
        if (CurrentMovementStatus == ESoldierMovementStatus.Moving 
            && CurrentMovementFrame == 0 && PendingMovementTargetPositions.Count == 0)
        {
            // This clears a Moving status that has no frames in progress and no pending targets,
            // so the later range checks see a stopped unit.
            StopMovement();
        }

        WIProfiler.BeginSample("LogicalMedic Tick");

        TickCount++;

        // Target checks run once per PATH_CHECKING_FRAME_INTERVAL ticks. TickCount goes 1, 2, 3,
        // 4, 5, runs the check at 5 and returns to 0.
        if (TickCount >= PATH_CHECKING_FRAME_INTERVAL)
        {
            TickCount = 0;

            bool bMove = false;

            bool changeTarget = ShouldChangeTreatTarget();

            // change target and run to target
            if (changeTarget)
            {
                // wait wounded queue first, 
                SearchingFriendSoldier(this);
                
                // SearchingFriendSoldier may find nobody and leave followTarget as it was. The
                // medic then still moves toward its existing target, if it is valid.
                bMove = true;
            }
            else if (followTarget != null)
            {
                bMove = ShouldMoveToTarget();
            }
            
            if (followTarget != null && bMove && followTarget.IsValidTarget())
            {
                // start moving
                UpdateUnitDestination(CalcAttackPos(followTarget));
                // The destination is recalculated from the target's current spot, so a medic keeps
                // repositioning as the target walks away.
                bNeedStopMove = true;
            }
        }

        if (followTarget != null)
        {
            // Inside attackRange the medic halts and turns to face the target once. Between
            // attackRange and maxAttackRange it heals without stopping.
            if (IsTargetInMinHealRange())
            {
                if (CurrentMovementStatus == ESoldierMovementStatus.Moving)
                {
                    StopMovement();

                    // The firing effect is stopped only when the target is standing still or is
                    // judged to be walking toward the medic.
                    if (!followTarget.IsMoving() || (followTarget.IsMoving() && IsTargetFaceWalkingToMe()))
                        OnStopFireEffect();
                }

                if (!bNearTarget)
                {
                    // bNearTarget makes this turn happen once per approach. It is cleared again
                    // only when there is no target.
                    UpdateSoldierDirection(Location, followTarget.Location);
                    bNearTarget = true;
                }

                HealTargetSoldier();
            }
            else if (IsTargetInMaxHealRange())
            {
                HealTargetSoldier();
            }
        }
        else
        {
            bNearTarget = false;
        }

        WIProfiler.EndSample();
    }

    protected HundredfoldIntPosition CalcAttackPos(LogicalSoldier inTarget)
    {
        // goalPos starts as the target's location, so its T part stays the target's and only R and
        // S are replaced.
        HundredfoldIntPosition goalPos = inTarget.Location;

        vector medicLoc = new vector(Location);
        vector soldierLoc = new vector(inTarget.Location);

        // This direction points from the target toward the medic, so the goal lies on the medic's
        // side. For example, medic (1000,0), target (0,0) and attackRange 300 give dir (1,0) and
        // goal (300,0).
        vector dir = medicLoc - soldierLoc;
        dir.Normalize(1e-8f);

        goalPos.R = (int)(soldierLoc.X + (dir.X * attackRange));
        goalPos.S = (int)(soldierLoc.Y + (dir.Y * attackRange));

        // The direct point is kept only if it is unblocked, within range, and not crowding another
        // soldier. Otherwise a nearby alternative is searched.
        if (!CanStandableAttack(goalPos, inTarget) || !IsFormationStanadableGrid(goalPos))
        {
            // find a free grid within attack range
            goalPos = CalcFormaionAngleSuitablePos(goalPos, inTarget);
        }

        return goalPos;
    }

    private HundredfoldIntPosition CalcFormaionAngleSuitablePos(HundredfoldIntPosition goalPos, LogicalSoldier inTarget)
    {
        HundredfoldIntPosition rightPos = new HundredfoldIntPosition();
        HundredfoldIntPosition ponyPos = new HundredfoldIntPosition();

        // Two candidates come from LogicalCore.ComputeStandGridByAngleW with 15. The ponyPos
        // candidate is tried before rightPos.
        LogicalCore.ComputeStandGridByAngleW(15, inTarget.Location, goalPos, out ponyPos, out rightPos);
        if (CanStandableAttack(ponyPos, inTarget) && IsFormationStanadableGrid(ponyPos))
        {
            return ponyPos;
        }
        if (CanStandableAttack(rightPos, inTarget) && IsFormationStanadableGrid(rightPos))
        {
            return rightPos;
        }

        // Up to 1000 rounds follow. Each round tries one random point within 100 of rightPos and
        // then one within 100 of ponyPos. If every try fails, the goalPos that was passed in is
        // returned unchanged.
        int retryNum = 1000;
        while (retryNum-- > 0)
        {
            HundredfoldIntPosition random = LogicalCore.GetRandomPositionWithinRadiusLogically(rightPos, (int)(100));

            if (CanStandableAttack(random, inTarget) && IsFormationStanadableGrid(random))
            {
                goalPos = random;
                break;
            }
            else
            {
                random = LogicalCore.GetRandomPositionWithinRadiusLogically(ponyPos, (int)(100));
				
				if (CanStandableAttack(random, inTarget) && IsFormationStanadableGrid(random))
                {
                    goalPos = random;
                    break;
                }
            }
        }
       
        return goalPos;
    }

    private bool IsFormationStanadableGrid(HundredfoldIntPosition inTargetPos)
    {
        // Any soldier of either team except this medic blocks the spot if it stands closer than
        // 50, which is a squared distance under 2500.
        for (int i = 0; i < LogicalWorld.Instance.Game.SoldierList.Count; i++)
        {
            LogicalSoldier soldier = LogicalWorld.Instance.Game.SoldierList[i];
            if (soldier == this)
            {
                continue;
            }

            if ((soldier.Location - inTargetPos).Get2dLengthSquared() < 50 * 50)
            {
                return false;
            }
        }

        return true;
    }

    private bool CanStandableAttack(HundredfoldIntPosition testPos, LogicalSoldier inTarget)
    {
        bool bStandable = false;
        // A spot qualifies only if its navigation grid cell is not blocked and it is strictly
        // closer to the target than attackRange.
        LogicalCore.DoubledGridPosition dgp = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(testPos);
        if (!LogicalNaviGrid.Instance.IsBlockedAt(dgp.P, dgp.Q))
        {
            if ((inTarget.Location - testPos).Get2dLengthSquared() < attackRange * attackRange)
            {
                bStandable = true;
            }
        }

        return bStandable;
    }

    private bool IsTargetInRangeCircle()
    {
        HundredfoldIntPosition distance = followTarget.Location - Location;
        // True when the target is closer than 90 percent of attackRange, for example under 270
        // when attackRange is 300.
        int a = distance.Get2dLengthInInt32();

        if (followTarget != null && a < attackRange * 0.9)
        {
            return true;
        }

        return false;
    }
    
    private bool ShouldChangeTreatTarget()
    {
        // There are three reasons to switch: no valid target; a healthy target while any wounded
        // soldier is listed; or a damaged target already served by two or more medics while some
        // wounded soldier has no medic.
        if (followTarget == null || !followTarget.IsValidTarget())
        {
            return true;
        }
        else if (followTarget.IsHealthy() && LogicalWorld.Instance.Game.WoundedList.Count > 0)
        {
            return true;
        }
        else if (followTarget.IsDamaged() && followTarget.MedicCount >= 2)
        {
            return IsWoundedSoldierWaitingForTreatment();
        }

        return false;
    }

    private bool IsWoundedSoldierWaitingForTreatment()
    {
        bool isWaiting = false;

        for (int i = 0; i < LogicalWorld.Instance.Game.WoundedList.Count; i++)
        {
            LogicalSoldier soldier = LogicalWorld.Instance.Game.WoundedList[i];

            // This looks for any damaged soldier in WoundedList, other than this medic, that has
            // no medic assigned.
            if (soldier != this && soldier.MedicCount < 1 && soldier.IsDamaged())
            {
                isWaiting = true;
                break;
            }
        }

        return isWaiting;
    }

    // whether the target has moved away
    protected bool IsTargetMoved()
    {
        HundredfoldIntPosition distance = followTarget.Location - followTargetOriPos;

        // A target counts as moved once it is more than 100 from the recorded position. The
        // recorded position is then updated, so the next check measures from the new spot.
        if (followTarget != null && distance.Get2dLengthInInt32() > 100)
        {
            followTargetOriPos = followTarget.Location;
            return true;
        }

        return false;
    }

    protected bool ShouldMoveToTarget()
    {
        // target has moved away, update pos
        if (!IsTargetMoved())
        {
            return false;
        }

        // move when the distance is > maxhealrange
        if ( (followTarget.Location - Location).Get2dLengthSquared() > attackRange * attackRange)
        {
            return true;
        }

        return false;
    }

    public void SetTargetSoldierInfo(LogicalSoldier target)
    {
        // A null target is ignored and the current target is kept.
        if (target != null)
        {
            followTarget = target;
            followTargetOriPos = target.Location;
        }
    }

    /// <summary>
    /// Uses maxAttackRange. The Min variant below uses attackRange. Inside attackRange both return
    /// true, and in the band between them only this one does.
    /// </summary>
    public bool IsTargetInMaxHealRange()
    {
        if (followTarget != null && followTarget.IsValidTarget())
        {
            HundredfoldIntPosition distance = Location - followTarget.Location;
            int a = distance.Get2dLengthInInt32();

            if (a < maxAttackRange)
            {
                return true;
            }

        }

        return false;
    }

    public bool IsTargetInMinHealRange()
    {
        if (followTarget != null && followTarget.IsValidTarget())
        {
            HundredfoldIntPosition distance = Location - followTarget.Location;
            int a = distance.Get2dLengthInInt32();

            if (a < attackRange)
            {
                return true;
            }
        }

        return false;
    }

    protected override HundredfoldIntPosition GetHitPos()
    {
        // Healing projectiles are aimed at the followed soldier's current location.
        return followTarget.Location;
    }

    protected void HealTargetSoldier()
    {
        if (followTarget == null || !followTarget.IsValidTarget())
        {
            return;
        }

        // The first branch handles the band between attackRange and maxAttackRange, the second
        // handles inside attackRange. Both fire only at a damaged target and only when
        // CanStartFire allows it.
        if (IsTargetInMaxHealRange() && !IsTargetInMinHealRange())
        {
            if (followTarget.IsDamaged())
            {
                if (CanStartFire())
                {
                    // fire first bullet, then trigger UI effect
                    if (followTarget != null)
                    {
                        UpdateSoldierDirection(Location, followTarget.Location);
                    }
                    FireProjectile();

                    OnStartFire();

                    bAttacking = true;
                }
            }
            else
            {
                // Once the target is healthy, the fire effect stops and bAttacking is cleared.
                if (bAttacking)
                {
                    OnStopFireEffect();
                    bAttacking = false;
                }
            }
        }
        else if (IsTargetInMaxHealRange() && IsTargetInMinHealRange())
        {
            if (followTarget.IsDamaged())
            {
                if (CanStartFire())
                {
                    // fire first bullet, then trigger UI effect
                    if (followTarget != null)
                    {
                        UpdateSoldierDirection(Location, followTarget.Location);
                    }
                    FireProjectile();

                    OnStartFire();

                    bAttacking = true;
                }
            }
            else
            {
                // bAttacking is not cleared in this branch, so OnStopFireEffect is called again on
                // each later call while the target stays healthy and close.
                if (bAttacking)
                {
                    OnStopFireEffect();
                }
            }
        }
    }

    protected override LogicalProjectile CreateLogicalProjectile()
    {
        // Each shot is a LogicalAddBloodProj.
        return new LogicalAddBloodProj();
    }
    
    // Moves the medic towards a healing position
    private void UpdateUnitDestination(HundredfoldIntPosition goalPosition)
    {
        // The medic does no automatic path moves in Operate mode or in normal scout mode.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate || LogicalWorld.Instance.Game.IsNormalScoutMode())
        {
            return;
        }

        int expectedRadius = 0;
        
        // Medic's MoveTo should be immediate
        if (LogicalWorld.Instance.Game.FindPathImmediately(Location, goalPosition, ref LogicalGame.TempImmediatePathFindingResult, false))
        {
            StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult,
                expectedRadius, null, true, false, false, false, true);
        }
    }
    
    private void SearchingFriendSoldier(LogicalSoldier sender)
    {
        // Three nearest-candidate trackers are kept in priority order: wounded with no medic,
        // wounded already with a medic, and healthy soldiers that are not medics. Distances are
        // squared R/S differences measured from sender.
        int nearestWoundedDistanceSquare = int.MaxValue;
        LogicalSoldier nearestWoundedSoldier = null;
        int nearestWoundedWithMedicDistanceSquare = int.MaxValue;
        LogicalSoldier nearestWoundedWithMedicSoldier = null;
        int nearestHealthyDistanceSquare = int.MaxValue;
        LogicalSoldier nearestHealthySoldier = null;

        for (int i = 0; i < LogicalWorld.Instance.Game.SoldierList.Count; i++)
        {
            LogicalSoldier soldier = LogicalWorld.Instance.Game.SoldierList[i];

            // Only valid soldiers of the medic's own team are considered, and the medic itself is
            // skipped.
            if (soldier == null || !soldier.IsValidTarget())
            {
                continue;
            }

            if (soldier.GetTeamNum() != GetTeamNum())
            {
                continue;
            }

            if (soldier != this)
            {
                int distance = (sender.Location.R - soldier.Location.R) * (sender.Location.R - soldier.Location.R) +
                    (sender.Location.S - soldier.Location.S) * (sender.Location.S - soldier.Location.S);

                if (soldier.IsDamaged() && soldier.MedicCount < 1 && distance < nearestWoundedDistanceSquare)
                {
                    nearestWoundedDistanceSquare = distance;
                    nearestWoundedSoldier = soldier;
                }
                if (soldier.IsDamaged() && soldier.MedicCount >= 1 && distance < nearestWoundedWithMedicDistanceSquare)
                {
                    nearestWoundedWithMedicDistanceSquare = distance;
                    nearestWoundedWithMedicSoldier = soldier;
                }
                if (soldier.IsHealthy() && distance < nearestHealthyDistanceSquare)
                {
                    // Healthy medics are never chosen as a fallback target.
                    LogicalMedic medic = soldier as LogicalMedic;
                    if (medic != null)
                    {
                        continue;
                    }
                    nearestHealthyDistanceSquare = distance;
                    nearestHealthySoldier = soldier;
                }
            }
        }

        // The first non-empty category wins, even if a lower-priority soldier is closer. If all
        // three are empty, the target is unchanged.
        if (nearestWoundedSoldier != null)
        {
            SwitchTarget(nearestWoundedSoldier);
        }
        else if (nearestWoundedWithMedicSoldier != null)
        {
            SwitchTarget(nearestWoundedWithMedicSoldier);
        }
        else if (nearestHealthySoldier != null)
        {
            SwitchTarget(nearestHealthySoldier);
        }
    }

    protected void SwitchTarget(LogicalSoldier inNewTarget)
    {
        if (followTarget != null)
        {
            // The old target is released before the new one is claimed. If the new target is the
            // current one, the decrement and increment cancel.
            followTarget.MedicCount--;
        }
        SetTargetSoldierInfo(inNewTarget);
        inNewTarget.MedicCount++;
    }

    public override void TakeDamage(DamageInfo info)
    {
        base.TakeDamage(info);

        // When this damage kills the medic, its claim on the followed soldier's MedicCount is
        // released.
        if (IsDead() && followTarget != null)
        {
            followTarget.MedicCount--;
        }
    }

    public bool IsTargetValid()
    {
        if (followTarget != null)
        {
            return followTarget.IsValidTarget();
        }
        return false;
    }

    protected bool IsTargetFaceWalkingToMe()
    {
        HundredfoldIntPosition targetDir = followTarget.GetCurrentWalkingDir();

        HundredfoldIntPosition myDir = GetCurrentWalkingDir();

        // The target counts as facing the medic when the angle between the two walking directions
        // is at least 5π/11 (about 1.43 radians, roughly 82 degrees), or when LogicalCore.Angle
        // returns -1.
        float angle = LogicalCore.Angle(targetDir, myDir);

        if (angle >= (Math.PI * 5 / 11) || angle == -1)
        {
            return true;
        }

        return false;
    }

    // override for now, just let blood located on us
    public override void OnFire()
    {
        // Do nothing
    }
}
