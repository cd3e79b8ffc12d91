/// <summary>
/// Makes a soldier wander idly around an anchor point at reduced speed, while watching for enemy
/// soldiers during battle or retreat. Entering picks the anchor: heroes use their matching team 0
/// hero transporter's location, other soldiers an offset from their own team's transporter, either
/// falling back to the soldier's own location. Each idle tick either starts a random stand-still
/// pause or picks a new position through ChooseRandomPosToMove, with occasional idle or attack
/// animations. A nearby enemy switches the soldier to MoveToAttack at raised speed; Leaving
/// restores normal speed and resets the pause counters.
/// </summary>
public class LogicalWanderState : LogicalSoldierActionState
{
    /// <summary>
    /// -1 after entry and Leaving, 0 when ready to move or pause, positive while a pause of that
    /// many frames lasts. The -1 skips the random pause on the first idle tick, so the soldier
    /// moves at once.
    /// </summary>
    protected int nStandAwhileFrameNum = -1;
    protected HundredfoldIntPosition wanderFloorOffset = new HundredfoldIntPosition(150, 0, 0);

    protected int wanderRadius = 175;

    protected HundredfoldIntPosition originalPos;
    protected LogicalBuilding guardHeroFloor;
    /// <summary>
    /// Random pauses are enabled only in Operate mode, or in normal scout mode for team 0.
    /// </summary>
    protected bool needRandomStandAwhile;
    protected int nBeginStandAwhileFrame;

    protected LogicalBuilding transporterWanderFloor;
    protected HundredfoldIntPosition wanderTargetPos;

    /// <summary>
    /// Idle ticks between rolls for a random attack animation; the current counter resets to this
    /// value after each roll.
    /// </summary>
    protected int wanderRandomPlayAttackAnimFrameCount = 30;
    protected int currentWanderRandomPlayAttackAnimFrameCount;

    public LogicalWanderState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get { return ESoldierActionStatus.Wander; }
    }

    public override void Entering()
    {
        base.Entering();
        
        if (soldier is LogicalHeroGeneral)
        {
            //find the refexive player since hero wanders around the player's refexive floor
            for (int i = 0; i < LogicalWorld.Instance.Game.BuildingList.Count; ++i)
            {
                LogicalBuilding logicalBuilding = LogicalWorld.Instance.Game.BuildingList[i];
                if (logicalBuilding is LogicalHeroTransporter && logicalBuilding.GetTeamNum() == 0)
                {
                    LogicalTransporter transporter = logicalBuilding as LogicalTransporter;

                    if (transporter.TransporterIndex == soldier.BelongedTransporterIndex)
                    {
                        guardHeroFloor = logicalBuilding;
                        break;
                    }
                }
            }

            if (guardHeroFloor != null)
            {
                originalPos = guardHeroFloor.Location;
            }
            else
            {
                originalPos = soldier.Location;
            }
        }
        else
        {
            for (int i = 0; i < LogicalWorld.Instance.Game.BuildingList.Count; ++i)
            {
                LogicalTransporter transporter = LogicalWorld.Instance.Game.BuildingList[i] as LogicalTransporter;
                if (transporter != null && transporter.GetTeamNum() == soldier.GetTeamNum() &&
                    soldier.BelongedTransporterIndex == transporter.TransporterIndex)
                {
                    transporterWanderFloor = transporter;
                    break;
                }
            }

            if (transporterWanderFloor != null)
            {
                // Shifts the anchor from the transporter's location by wanderFloorOffset, 150
                // along the first axis.
                originalPos = transporterWanderFloor.Location + wanderFloorOffset;
            }
            else
            {
                originalPos = soldier.Location;
            }
        }

        soldier.IsWalking = true;
        // Walks at 45% of InitSpeed, truncated by the int cast: an InitSpeed of 250 gives 112.
        soldier.UpdateMovementSpeed((int)(soldier.InitSpeed * 0.45));
        soldier.UpdateMovementState();

        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate ||
            (LogicalWorld.Instance.Game.IsNormalScoutMode() && soldier.GetTeamNum() == 0))
        {
            needRandomStandAwhile = true;
        }
    }

    public override void Tick()
    {
        if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle ||
            LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
        {
            // Considers only enemy soldiers within a squared 2D distance of 1440000, which is 1200
            // in position units, and keeps the nearest one.
            if (LogicalWorld.Instance.Game.SoldierList.Count > 1)
            {
                LogicalSoldier enemySoldier = null;
                for (int i = 0; i < LogicalWorld.Instance.Game.SoldierList.Count; ++i)
                {
                    LogicalSoldier soldierEnemy = LogicalWorld.Instance.Game.SoldierList[i];
                    if (soldierEnemy.GetTeamNum() == soldier.GetTeamNum())
                    {
                        continue;
                    }

                    if ((soldierEnemy.Location - soldier.Location).Get2dLengthSquared() > 1440000)
                    {
                        continue;
                    }

                    if (enemySoldier == null)
                    {
                        enemySoldier = soldierEnemy;
                    }
                    else if ((enemySoldier.Location - soldier.Location).Get2dLengthSquared() >
                        (soldierEnemy.Location - soldier.Location).Get2dLengthSquared())
                    {
                        enemySoldier = soldierEnemy;
                    }
                }

                if (enemySoldier != null)
                {
                    soldier.SetTargetUnit(enemySoldier);
                    // Chases at 1.5 times InitSpeed, so 200 becomes 300; the return skips the
                    // wander logic for this tick.
                    soldier.UpdateMovementSpeed((int) (soldier.InitSpeed * 1.5));
                    soldier.SwitchActionStatus(ESoldierActionStatus.MoveToAttack, ESoldierActionStatus.None, ESoldierActionStatus.None);
                    return;
                }
            }
        }

        // Wander decisions are made only when the soldier has no current movement frame and no
        // pending target positions.
        if (soldier.CurrentMovementFrame == 0 &&
            soldier.PendingMovementTargetPositions.Count == 0)
        {
            if (nStandAwhileFrameNum > 0)
            {
                // The pause ends on the first frame past its end: begun at frame 1000 for 90
                // frames, the soldier resumes at frame 1091, and the zeroed counter lets the check
                // below choose a new position in the same tick.
                if (nBeginStandAwhileFrame + nStandAwhileFrameNum < LogicalWorld.Instance.FrameCount)
                {
                    nStandAwhileFrameNum = 0;
                    nBeginStandAwhileFrame = 0;
                    soldier.OnBubbleTipStateChanged(false);
                }
            }
            else if (needRandomStandAwhile && nStandAwhileFrameNum == 0)
            {
                if (soldier is LogicalHeroGeneral)
                {
                    // Heroes pause only when the draw is 0, for about 60 to 120 frames, with a
                    // bubble tip shown.
                    uint randomstandproc = LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(0, 40);
                    if (randomstandproc == 0)
                    {
                        nBeginStandAwhileFrame = LogicalWorld.Instance.FrameCount;
                        soldier.StopMovement();
                        nStandAwhileFrameNum = (int)LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(60, 120);
                        soldier.OnBubbleTipStateChanged(true);
                    }
                }
                else if (!(soldier is LogicalHeroGeneral))
                {
                    uint randomPlayAnimProc = LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(0, 10);
                    // Draws 0 to 3 start a pause of about 360 to 450 frames: 2 also plays attack,
                    // 0 and 1 play idle, and 3 just stands. Higher draws leave the counter at 0,
                    // so a new position is chosen below.
                    if (randomPlayAnimProc <= 3)
                    {
                        nBeginStandAwhileFrame = LogicalWorld.Instance.FrameCount;
                        soldier.StopMovement();
                        nStandAwhileFrameNum = (int)LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(360, 450);

                        if (randomPlayAnimProc == 2)
                        {
                            soldier.OnPlayAnimation("attack", 0, string.Empty);
                        }

                        if (randomPlayAnimProc <= 1)
                        {
                            soldier.OnPlayAnimation("idle", 0, string.Empty);
                        }
                    }
                }
            }

            // Separately from pauses, an idle non-hero rolls once per countdown for an attack
            // animation and plays it on draws 0 and 1.
            if (currentWanderRandomPlayAttackAnimFrameCount == 0 && soldier.CurrentMovementStatus == ESoldierMovementStatus.NoMovement &&
                !(soldier is LogicalHeroGeneral))
            {
                uint randomPlayAnimProc = LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(0, 10);
                if (randomPlayAnimProc <= 1)
                {
                    soldier.OnPlayAnimation("attack", 0, string.Empty);
                }

                currentWanderRandomPlayAttackAnimFrameCount = wanderRandomPlayAttackAnimFrameCount;
            }

            --currentWanderRandomPlayAttackAnimFrameCount;

            // Moves only when no pause is running; a pause started earlier in this tick skips the
            // move.
            if (nStandAwhileFrameNum <= 0)
            {
                nStandAwhileFrameNum = 0;
                ChooseRandomPosToMove();
            }
        }
    }

    protected void ChooseRandomPosToMove()
    {
        // In Operate mode the anchor follows the guarded hero floor for as long as that floor is a
        // valid target.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate && guardHeroFloor != null && guardHeroFloor.IsValidTarget())
        {
            originalPos = guardHeroFloor.Location;
        }

        LogicalCore.DoubledGridPosition dGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(originalPos);
        HundredfoldIntPosition targetPos = originalPos;

        float unityX = 0.0f;
        float unityY = 0.0f;
        float unityZ = 0.0f;
        WICore.HundredfoldIntCoordToUnityCoord(soldier.Location, out unityX, out unityY, out unityZ);
        // Records whether the soldier currently stands in a landing area, judged by a non-negative
        // index at its Unity x/z coordinates.
        bool byInAreaMapBlocking = LogicalMapLoader.Instance.GetLandingAreaIndex((int)unityX, (int)unityZ) >= 0;

        // Tries up to 101 random non-blocking grid cells within radius 5 of the anchor; if every
        // one is rejected, targetPos stays at originalPos.
        for (int i = 100; i >= 0; --i)
        {
            LogicalCore.DoubledGridPosition rndGridPos = LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(dGridPos, 5);
            HundredfoldIntPosition currRndPos = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(rndGridPos);

            WICore.HundredfoldIntCoordToUnityCoord(currRndPos, out unityX, out unityY, out unityZ);
            // A soldier outside every landing area may not pick a point inside one; a soldier
            // already inside one has no such limit.
            if (!byInAreaMapBlocking && LogicalMapLoader.Instance.GetLandingAreaIndex((int)unityX, (int)unityZ) >= 0)
            {
                continue;
            }

            // Rejects points within a squared distance of 40000, which is 200 units, of the
            // soldier so that each step covers some ground.
            if ((currRndPos - soldier.Location).Get2dLengthSquared() < 40000)
            {
                continue;
            }

            targetPos = currRndPos;
            break;
        }

        // Heroes pathfind to the searched point and stay put if no path is found; other soldiers
        // instead move directly to a fresh random point within wanderRadius of the anchor.
        if (soldier is LogicalHeroGeneral)
        {
            if (LogicalWorld.Instance.Game.FindPathImmediately(soldier.Location, targetPos, ref LogicalGame.TempImmediatePathFindingResult, false))
            {
                soldier.StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult, 0, null, false, false, false, false, false);
            }
        }
        else
        {
            targetPos = (LogicalCore.GetRandomPositionWithinRadiusLogically(originalPos, wanderRadius));
            soldier.DirectMove2PosNoStateChange(targetPos);
        }
    }

    public override void Leaving()
    {
        soldier.IsWalking = false;
        soldier.UpdateMovementSpeed(soldier.InitSpeed);
        soldier.UpdateMovementState();
        nStandAwhileFrameNum = -1;
        nBeginStandAwhileFrame = 0;
    }
}
