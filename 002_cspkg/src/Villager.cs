/*
 * Drives one villager actor through a per-logical-frame loop of straight-line movement plus a
 * swappable action state. Tick catches up on every elapsed logical frame. Each frame first
 * advances movement along a queue of route segments, then ticks the current VillagerActionState.
 * Action states are objects built once in Initialize and swapped only through SwitchActionState,
 * which checks a fixed from/to table and then calls Leaving, the animation notification and
 * Entering in that order. Movement, direction and status changes are pushed to the
 * VillagerAnimationController, while the state classes read the movement queue to decide when a
 * route has finished and what to do next.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the movement queue, the facing direction and the action state; each state object holds a
/// back-reference to it and calls its public movement and switching methods.
/// </summary>
public class Villager : NonSynchronizableActor
{
    /// <summary>
    /// One reusable instance per status, created in Initialize and handed out by
    /// GetActionStateByStatus, so switching states never allocates and a state object's fields
    /// persist between visits.
    /// </summary>
    protected VillagerIdleState villagerIdleState;
    protected VillagerWanderState villagerWanderState;
    protected VillagerWorkState villagerWorkState;
    protected VillagerTakeBreakState villagerTakeBreakState;
    protected VillagerTransportState villagerTransportState;
    protected VillagerWaitForTargetState villagerWaitForTargetState;
    protected VillagerStandingState villagerStandingState;
    /// <summary>
    /// Null from Initialize until the first successful switch; TickOneLogicalFrame calls its Tick
    /// without a null check, so InitStatus must run before the first Tick.
    /// </summary>
    protected VillagerActionState currentActionState;

    public VillagerActionState CurrentActionState { get { return currentActionState; } }
    /// <summary>
    /// With no current state this yields the enum's zero value, which SwitchActionState then reads
    /// as the from-status of the very first switch.
    /// </summary>
    public EVillagerActionStatus CurrentActionStatus { get { return (EVillagerActionStatus)(CurrentActionState == null ? 0 : (int)CurrentActionState.Status); } }

    [HideInInspector]
    public int Speed; //The speed of the villager(motion aggregate points per second)
    [HideInInspector]
    public int IdleFrame;
    [HideInInspector]
    public List<PendingMovementAndTotalFrame> PendingMovementTargetPositions; //store multiple paths in order
    [HideInInspector]
    public EResourceType transportedResourceType;
    [HideInInspector]
    public LogicalBuilding transportationTarget;
    [HideInInspector]
    public LogicalUnit moveTarget;

    protected HundredfoldIntPosition currentLogicalStartPosition; //current path
    protected HundredfoldIntPosition currentLogicalEndPosition;
    /// <summary>
    /// Frames left in the current segment, counting down to 0; 0 means no segment is in progress,
    /// so the next ProcessMovement pulls one from the queue. totalLogicalFrameOfMovement keeps the
    /// segment's full length as the interpolation denominator.
    /// </summary>
    protected int currentLogicalFrameOfMovement;
    protected int totalLogicalFrameOfMovement;

    public HundredfoldIntPosition CurrentLogicalStartPosition { get { return currentLogicalStartPosition; } }
    public HundredfoldIntPosition CurrentLogicalEndPosition { get { return currentLogicalEndPosition; } }
    public int CurrentLogicalFrameOfMovement { get { return currentLogicalFrameOfMovement; } }
    public int TotalLogicalFrameOfMovement { get { return totalLogicalFrameOfMovement; } }

    public enum EVillagerDirection
    {
        None = 0,
        Down = 1,
        DownRight = 2,
        Right = 3,
        UpRight = 4,
        Up = 5,
        UpLeft = 6,
        Left = 7,
        DownLeft = 8,
    }
    protected EVillagerDirection currentDirection;
    protected EVillagerDirection targetDirection;
    /// <summary>
    /// Reads return the direction already applied, while writes only set a target; ProcessMovement
    /// copies the target over at the end of the frame and only then fires OnDirectionChanged, so
    /// several writes within one frame raise at most one notification.
    /// </summary>
    public EVillagerDirection VillagerDirection
    {
        get { return currentDirection; }
        set { targetDirection = value; }
    }
    public VillagerAnimationController animScript; //animation script
    public CommonResource sResource; //resource

    protected int minimumFramePerDirection = 5;
    protected int lastLogicalFrameOfDirectionChange;

    /// <summary>
    /// Runs once for every logical frame that passed since the last call, so a villager ticked late
    /// still advances in fixed steps. For example, lastUpdatedLogicalFrame 10 and FrameCount 13
    /// give three calls to TickOneLogicalFrame; if FrameCount has not moved, none run.
    /// </summary>
    public override void Tick()
    {
        base.Tick();

        int curLogicalFrame = LogicalWorld.Instance.FrameCount;
        int logicalFrameToTick = curLogicalFrame - lastUpdatedLogicalFrame;
        for (int i = 0; i < logicalFrameToTick; i++)
        {
            TickOneLogicalFrame();
        }
        lastUpdatedLogicalFrame = curLogicalFrame;
    }

    /// <summary>
    /// Movement goes first so the state's Tick sees this frame's remaining frame count and queue
    /// size when it checks whether a route has just finished.
    /// </summary>
    protected void TickOneLogicalFrame()
    {
        ProcessMovement(); //Villager's Position calculation
        currentActionState.Tick();
    }

    /// <summary>
    /// Builds every state object, resets speed, idle countdown and the movement queue, then caches
    /// the child animation and resource components. The final call places the animation at the
    /// start Location at once rather than gliding it there.
    /// </summary>
    public override void Initialize(HundredfoldIntPosition location)
    {
        base.Initialize(location);
        villagerIdleState = new VillagerIdleState(this);
        villagerWanderState = new VillagerWanderState(this);
        villagerWorkState = new VillagerWorkState(this);
        villagerTakeBreakState = new VillagerTakeBreakState(this);
        villagerTransportState = new VillagerTransportState(this);
        villagerWaitForTargetState = new VillagerWaitForTargetState(this);
        villagerStandingState = new VillagerStandingState(this);
        currentActionState = null;
        // Default speed; with 200, a segment of distance 1000 gets 1000 * 30 / 200 = 150 logical
        // frames in StartMovementByRoute.
        Speed = 200;
        IdleFrame = 0;
        PendingMovementTargetPositions = new List<PendingMovementAndTotalFrame>();
        animScript = gameObject.GetComponentInChildren<VillagerAnimationController>();
        sResource = gameObject.GetComponentInChildren<CommonResource>();

        animScript.PositionSuddenlyChanged(this, Location);
    }

    /// <summary>
    /// Marks the actor active and enters its first state. If the requested status is rejected, an
    /// internal error is logged and Idle is tried instead.
    /// </summary>
    public void InitStatus(EVillagerActionStatus initialStatus)
    {
        ActorStatus = ENonSynchronizableActorStatus.Active;
        if (!SwitchActionStatus(initialStatus))
        {
            WICore.InternalError($"DevA: In NonSynchronizableActorManager.InstantiateVillager(initialStatus={initialStatus}), initialStatus is invalid!");
            SwitchActionStatus(EVillagerActionStatus.Idle); //if error, switch to idle
        }
    }

    /// <summary>
    /// Resolves a status to one of the seven state objects built in Initialize. Any other status,
    /// such as MoveToBuild or Sow, logs a warning and returns null here unless an override supplies
    /// it.
    /// </summary>
    protected virtual VillagerActionState GetActionStateByStatus(EVillagerActionStatus status)
    {
        switch (status)
        {
            case EVillagerActionStatus.Idle:
                return villagerIdleState;
            case EVillagerActionStatus.Wander:
                return villagerWanderState;
            case EVillagerActionStatus.Work:
                return villagerWorkState;
            case EVillagerActionStatus.TakeBreak:
                return villagerTakeBreakState;
            case EVillagerActionStatus.Transport:
                return villagerTransportState;
            case EVillagerActionStatus.WaitForTarget:
                return villagerWaitForTargetState;
            case EVillagerActionStatus.Standing:
                return villagerStandingState;

            default:
                WICore.InternalWarning($"In Villager.GetActionStateByStatus(status={status}), status is invalid.");
                return null;
        }
    }

    /// <summary>
    /// Public entry for state changes: a status with no state object is rejected with a warning and
    /// false; otherwise the table in SwitchActionState decides.
    /// </summary>
    public virtual bool SwitchActionStatus(EVillagerActionStatus toStatus)
    {
        VillagerActionState toState = GetActionStateByStatus(toStatus);
        if (toState != null)
        {
            return SwitchActionState(toState);
        }
        WICore.InternalWarning($"In Villager.SwitchActionStatus(toStatus={toStatus}), toStatus is invalid.");
        return false;
    }

    /// <summary>
    /// Allows only the from/to pairs listed below; any unlisted pair, including a switch to the
    /// same status, is refused. For example, Idle may go to Wander, MoveToBuild or Standing, but
    /// Idle to Transport logs an error and returns false with the current state untouched.
    /// </summary>
    protected virtual bool SwitchActionState(VillagerActionState toState) //judge if this Switch is correct
    {
        EVillagerActionStatus fromStatus = CurrentActionStatus;
        EVillagerActionStatus toStatus = toState.Status;

        bool success = false;
        switch (fromStatus)
        {
            // A None from-status accepts any target state.
            case EVillagerActionStatus.None:
                success = true;
                break;

            case EVillagerActionStatus.Idle:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Wander:
                        success = true;
                        break;

                    case EVillagerActionStatus.MoveToBuild:
                        success = true;
                        break;
                    
                    case EVillagerActionStatus.Standing:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.Wander:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Idle:
                        success = true;
                        break;

                    case EVillagerActionStatus.MoveToBuild:
                        success = true;
                        break;

                    case EVillagerActionStatus.Standing:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.Transport:
                switch (toStatus)
                {
                    case EVillagerActionStatus.WaitForTarget:
                        success = true;
                        break;
                        
                    case EVillagerActionStatus.MoveToBuild:
                        success = true;
                        break;
                    
                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.WaitForTarget:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Transport:
                        success = true;
                        break;
                        
                    case EVillagerActionStatus.MoveToBuild:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.MoveToBuild:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Build:
                        success = true;
                        break;

                    case EVillagerActionStatus.Idle:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.Build:
                switch (toStatus)
                {
                    case EVillagerActionStatus.MoveToBuild:
                        success = true;
                        break;

                    case EVillagerActionStatus.Idle:
                        success = true;
                        break;

                    case EVillagerActionStatus.ChangeBuildPos:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.ChangeBuildPos:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Build:
                        success = true;
                        break;

                    case EVillagerActionStatus.MoveToBuild:
                        success = true;
                        break;

                    case EVillagerActionStatus.Idle:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;
            
            case EVillagerActionStatus.Standing:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Idle:
                        success = true;
                        break;

                    case EVillagerActionStatus.Sow:
                        success = true;
                        break;

                    case EVillagerActionStatus.Muck:
                        success = true;
                        break;

                    case EVillagerActionStatus.Reap:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.ReadyToReap:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Sow:
                        success = true;
                        break;

                    case EVillagerActionStatus.Muck:
                        success = true;
                        break;

                    case EVillagerActionStatus.Reap:
                        success = true;
                        break;

                    case EVillagerActionStatus.Standing:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.MoveToReap:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Standing:
                        success = true;
                        break;

                    case EVillagerActionStatus.Sow:
                        success = true;
                        break;

                    case EVillagerActionStatus.Muck:
                        success = true;
                        break;

                    case EVillagerActionStatus.Reap:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;
                
            case EVillagerActionStatus.Sow:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Muck:
                        success = true;
                        break;

                    case EVillagerActionStatus.MoveToReap:
                        success = true;
                        break;

                    case EVillagerActionStatus.Standing:
                        success = true;
                        break;

                    case EVillagerActionStatus.Reap:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            case EVillagerActionStatus.Muck:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Reap:
                        success = true;
                        break;

                    case EVillagerActionStatus.MoveToReap:
                        success = true;
                        break;

                    case EVillagerActionStatus.Sow:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;
                
            case EVillagerActionStatus.Reap:
                switch (toStatus)
                {
                    case EVillagerActionStatus.Sow:
                        success = true;
                        break;

                    case EVillagerActionStatus.Muck:
                        success = true;
                        break;

                    case EVillagerActionStatus.MoveToReap:
                        success = true;
                        break;

                    case EVillagerActionStatus.Standing:
                        success = true;
                        break;

                    default:
                        break;
                }
                break;

            default:
                break;
        }

        if (success)
        {
            // Order matters: the old state's Leaving runs before the swap, the animation
            // controller hears of the change next, and the new state's Entering runs last, so
            // Entering already sees itself as CurrentActionState and can start routes or stop
            // movement after the status was announced.
            if (currentActionState != null)
            {
                currentActionState.Leaving();
            }
            
            currentActionState = toState; //if success, switch
            OnActionStatusChanged(fromStatus, toStatus);
            currentActionState.Entering();
        }
        else
        {
            // On refusal neither Leaving nor Entering runs, and currentActionState keeps its old
            // value.
            WICore.InternalError($"In Villager.SwitchActionState(), failed to switch from {fromStatus} to {toStatus}.");
        }

        return success;
    }

    /// <summary>
    /// Forwards each accepted status change to the animation controller; being virtual, derived
    /// villagers can extend it.
    /// </summary>
    protected virtual void OnActionStatusChanged(EVillagerActionStatus fromStatus, EVillagerActionStatus toStatus)
    {
        animScript.EventActionStatusChanged(this, fromStatus, toStatus);
    }

    /// <summary>
    /// Advances movement by exactly one logical frame and then applies any pending direction
    /// change.
    /// </summary>
    protected void ProcessMovement()
    {
        //Position calculation

        if (CurrentLogicalFrameOfMovement == 0 && PendingMovementTargetPositions.Count == 0)
        {
            StopMovement();
        }

        // When the last segment ended on the previous frame, the next queued segment is loaded
        // here with its full frame count.
        if (CurrentLogicalFrameOfMovement == 0)
        {
            BeginNextPendingMovement();
        }

        // Also runs in the same frame a segment is loaded, so there is no stationary frame between
        // segments: a 150-frame segment is loaded with 150 and immediately stepped to 149.
        if (CurrentLogicalFrameOfMovement > 0)
        {
            ProcessCurrentMovement();
        }

        // Applies the target written through VillagerDirection, including one just set by
        // BeginNextPendingMovement, and notifies the animation only when the facing actually
        // changes.
        if (currentDirection != targetDirection)
        {
            currentDirection = targetDirection;
            OnDirectionChanged();
        }
    }

    /// <summary>
    /// Loads the front segment into the current start, end and frame fields, announces it, turns
    /// the villager toward its end point and removes it from the queue. Does nothing when the queue
    /// is empty.
    /// </summary>
    public void BeginNextPendingMovement() //Take the next Movement
    {
        if (PendingMovementTargetPositions.Count == 0)
        {
            return;
        }

        currentLogicalStartPosition = PendingMovementTargetPositions[0].StartPosition;
        currentLogicalEndPosition = PendingMovementTargetPositions[0].EndPosition;
        totalLogicalFrameOfMovement = PendingMovementTargetPositions[0].TotalFrame;
        currentLogicalFrameOfMovement = totalLogicalFrameOfMovement;

        OnNextGradualMovementBegan();

        // A zero-length segment keeps the previous facing instead of asking GetVillagerDirection
        // about a zero vector.
        if (currentLogicalStartPosition != currentLogicalEndPosition)
        {
            UpdateVillagerDirection(currentLogicalStartPosition, currentLogicalEndPosition);
        }

        // Removed only after its values were copied, since the copy reads entry 0.
        PendingMovementTargetPositions.RemoveAt(0);
    }

    /// <summary>
    /// Interpolates between the segment's start and end by the share of frames already used. For a
    /// 150-frame segment, passing 149 gives step 1 of 150, and passing 0 gives 150 of 150, the end
    /// point.
    /// </summary>
    public HundredfoldIntPosition CalcNextFrameMovementPos(int nextMovementFrame)
    {
        return LogicalCore.Lerp(currentLogicalStartPosition, currentLogicalEndPosition,
            totalLogicalFrameOfMovement - nextMovementFrame, totalLogicalFrameOfMovement);
    }

    /// <summary>
    /// Steps one frame: decrement first, then place Location at the interpolated point, so the step
    /// that brings the counter to 0 lands exactly on the segment's end.
    /// </summary>
    public void ProcessCurrentMovement()
    {
        currentLogicalFrameOfMovement--;
        Location = CalcNextFrameMovementPos(currentLogicalFrameOfMovement);

        OnPositionGraduallyChanged();
    }

    /// <summary>
    /// Drops the current segment and the whole queue and tells the animation to snap to the present
    /// Location, which may lie mid-segment. Nothing is sent when no movement was pending.
    /// </summary>
    public void StopMovement()
    {
        if (PendingMovementTargetPositions.Count > 0 || currentLogicalFrameOfMovement > 0)
        {
            currentLogicalFrameOfMovement = 0;
            PendingMovementTargetPositions.Clear();
            OnPositionSuddenlyChanged();
        }
    }

    /// <summary>
    /// Replaces any queued movement with one segment per consecutive pair of route points, timing
    /// each by its length and Speed; calcDistIn3d picks the 3D rather than the 2D distance. The
    /// first segment is not loaded here but on the next ProcessMovement.
    /// </summary>
    public void StartMovementByRoute(List<HundredfoldIntPosition> route, bool calcDistIn3d = false)
    {
        // A route needs at least a start and an end point; a shorter one is logged and the current
        // movement is left as it is.
        if (route.Count < 2)
        {
            WICore.InternalError($"In Villager.StartMovementByRoute(route), route.Count is {route.Count}");
            return;
        }

        PendingMovementTargetPositions.Clear();
        PendingMovementAndTotalFrame newPendingMovement = new PendingMovementAndTotalFrame();
        for (int i = 1; i < route.Count; i++)
        {
            newPendingMovement.StartPosition = route[i - 1];
            newPendingMovement.EndPosition = route[i];
            int dis = calcDistIn3d ? LogicalCore.Get3dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(newPendingMovement.StartPosition, newPendingMovement.EndPosition)
                                : LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(newPendingMovement.StartPosition, newPendingMovement.EndPosition);
            // A zero-length step is only logged; it is still queued and gets the one-frame minimum
            // below.
            if(dis == 0)
            {
                WICore.GeneralError($"In Villager.StartMovementByRoute(), distance is zero!.");
            }
            // Rounded to the nearest frame: distance 1000 at Speed 200 gives 150 frames, while
            // distance 3 gives 0.45 + 0.5, truncated to 0, which is lifted to 1 so every segment
            // lasts at least one frame and the interpolation never divides by zero.
            newPendingMovement.TotalFrame = (int)((float)dis * 30f / this.Speed + 0.5f); // totalframe = dis * 30 / Speed 
            if (newPendingMovement.TotalFrame == 0)
            {
                newPendingMovement.TotalFrame = 1;
            }
            PendingMovementTargetPositions.Add(newPendingMovement); //add to PendingMovementTargetPositions
        }
        // The animation snaps to the current Location, and the zeroed counter abandons any
        // half-walked segment so the next frame loads the first new segment.
        OnPositionSuddenlyChanged();
        currentLogicalFrameOfMovement = 0;
    }

    /// <summary>
    /// These notifiers skip the call when no animation controller was found, so logical movement
    /// still runs without one.
    /// </summary>
    private void OnNextGradualMovementBegan()
    {
        if (animScript != null)
        {
            animScript.NextGradualMovementBegan(this, currentLogicalStartPosition, currentLogicalEndPosition);
        }
    }

    private void OnPositionGraduallyChanged()
    {
        if (animScript != null)
        {
            animScript.PositionGraduallyChanged(this, currentLogicalFrameOfMovement, totalLogicalFrameOfMovement);
        }
    }

    private void OnPositionSuddenlyChanged()
    {
        if (animScript != null)
        {
            animScript.PositionSuddenlyChanged(this, Location);
        }
    }

    /// <summary>
    /// Sends an explicit sprite index and flip flag, unlike the parameterless overload that derives
    /// both from VillagerDirection.
    /// </summary>
    public void OnDirectionChanged(int spriteDirection, bool spriteFlip)
    {
        if (animScript != null)
        {
            animScript.DirectionChanged(this, spriteDirection, spriteFlip);
        }
    }

    /// <summary>
    /// Picks a random point around moveTarget and, if a path there is found, replaces the movement
    /// queue with it. When pathfinding fails, the previous queue and segment are kept.
    /// </summary>
    public void SetMovementRouteToTarget()
    {
        HundredfoldIntPosition posDest = GetRandomPositionAroundTarget(moveTarget);

        // The path is written into a static result list shared by every caller, so it is turned
        // into queued segments at once, before another search can overwrite it.
        if (LogicalWorld.Instance.Game.FindPathImmediately(Location, posDest, ref LogicalGame.TempImmediatePathFindingResult, false))
        {
            this.StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult);
        }
    }

    /// <summary>
    /// The empty position created first is replaced by the WICore helper's result; being virtual,
    /// derived villagers can choose their own spot.
    /// </summary>
    public virtual HundredfoldIntPosition GetRandomPositionAroundTarget(LogicalUnit target)
    {
        HundredfoldIntPosition result = new HundredfoldIntPosition();
        result = WICore.GetRandomPositionAroundTarget(target, true, true, true, true);
        return result;
    }

    /// <summary>
    /// Flips when R is not greater than S: (R=2, S=5) and (R=3, S=3) flip, (R=5, S=2) does not.
    /// </summary>
    protected bool ShouldSoldierAnimFlip(HundredfoldIntPosition dir)
    {
        return (dir.R > dir.S) ? false : true;
    }

    /// <summary>
    /// Turns a movement delta into one of eight facings. The angle to referenceDirection is
    /// bucketed into 45-degree steps, and ShouldSoldierAnimFlip, which compares R and S, decides
    /// whether the buckets run from DownRight through Right and Up, or through Down and Left.
    /// </summary>
    public EVillagerDirection GetVillagerDirection(int deltaR, int deltaS)
    {
        EVillagerDirection direction = EVillagerDirection.None;
        HundredfoldIntPosition deltaPos = new HundredfoldIntPosition(deltaR, deltaS);
        float angle = LogicalCore.Angle(deltaPos, referenceDirection);
        // Angle reports -1 for a zero vector; treating it as 90 degrees gives bucket 2, and since
        // a zero delta has R equal to S it takes the flipped branch and ends as DownLeft.
        if (angle == -1)
        {
            //vector a is zero-vector or vector b is zero-vector
            angle = 90;
        }
        else
        {
            angle = angle * 180 / 3.1415927f;
        }

        // Divides degrees by 45 and rounds, so 0 to 180 degrees yields buckets 0 to 4; 100 degrees
        // gives 2.22, rounded to 2. System.Math.Round sends exact halves to the even neighbour, so
        // 22.5 degrees gives 0 and 67.5 degrees gives 2.
        int iA = (int)System.Math.Round((angle / 22.5f * 0.5), 0);
        int iT = 0;

        // The flipped branch counts down from DownRight (2): buckets 0 to 4 give 2, 1, 0, -1, -2,
        // and adding 8 to values at or below zero yields DownRight, Down, DownLeft, Left, UpLeft.
        if (ShouldSoldierAnimFlip(deltaPos))
        {
            //if should flip
            iT = (2 - iA);
            if (iT <= 0)
            {
                iT += 8;
            }
            direction = (EVillagerDirection)iT;
        }
        else
        {
            // The unflipped branch counts up from DownRight: buckets 0 to 4 give DownRight, Right,
            // UpRight, Up, UpLeft.
            iT = 2 + iA;
            direction = (EVillagerDirection)iT;
        }

        return direction;
    }

    public void UpdateVillagerDirection(HundredfoldIntPosition from, HundredfoldIntPosition to)
    {
        VillagerDirection = GetVillagerDirection(to.R - from.R, to.S - from.S);
    }

    public void UpdateVillagerDirectionTo(EVillagerDirection direction)
    {
        VillagerDirection = direction;
    }

    /// <summary>
    /// The three facings drawn mirrored; with GetSpriteDirectionFromOrientation, Down reuses the
    /// Right sprite index, Left the Up index and DownLeft the UpRight index, each flipped.
    /// </summary>
    public bool ShouldSpriteFlipInDirection(EVillagerDirection direction)
    {
        if (direction == EVillagerDirection.DownLeft || direction == EVillagerDirection.Left || direction == EVillagerDirection.Down)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Maps a facing to a sprite index from 0 to 4; mirrored pairs share an index, and None falls
    /// through with 0, the same index as DownRight.
    /// </summary>
    protected virtual int GetSpriteDirectionFromOrientation(EVillagerDirection direction)
    {
        int iS = 0;

        switch (direction)
        {
            case EVillagerDirection.Up:
                iS = 3;
                break;
            case EVillagerDirection.Right:
                iS = 1;
                break;
            case EVillagerDirection.UpRight:
                iS = 2;
                break;
            case EVillagerDirection.Left:
                iS = 3;
                break;
            case EVillagerDirection.Down:
                iS = 1;
                break;
            case EVillagerDirection.DownLeft:
                iS = 2;
                break;
            case EVillagerDirection.UpLeft:
                iS = 4;
                break;
            case EVillagerDirection.DownRight:
                iS = 0;
                break;
        }

        return iS;
    }

    /// <summary>
    /// Sends the sprite index and flip flag for the facing ProcessMovement has just applied; being
    /// virtual, subclasses can map facings differently.
    /// </summary>
    public virtual void OnDirectionChanged()
    {
        if (animScript != null)
        {
            animScript.DirectionChanged(this, GetSpriteDirectionFromOrientation(VillagerDirection), ShouldSpriteFlipInDirection(VillagerDirection));
        }
    }
}


/// <summary>
/// Base of every action state: holds its villager and is driven through Entering, Tick and Leaving
/// by Villager.SwitchActionState and TickOneLogicalFrame.
/// </summary>
public abstract class VillagerActionState
{
    protected Villager theVillager;
    protected BuildVillager builder;
    protected ReaperVillager reaper;

    public abstract EVillagerActionStatus Status { get; }

    public abstract void Tick();

    /// <summary>
    /// Caches typed views of the villager; builder or reaper stays null unless the villager is that
    /// subtype, so a state that dereferences one without a check works only for that subtype.
    /// </summary>
    public VillagerActionState(Villager v)
    {
        theVillager = v;
        builder = theVillager as BuildVillager;
        reaper= theVillager as ReaperVillager;
    }

    public virtual void Entering() { }

    public virtual void Leaving() { }
}

public class VillagerIdleState : VillagerActionState
{
    public VillagerIdleState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Idle; }
    }

    /// <summary>
    /// Counts down IdleFrame, then sends the villager on a stroll to a random reachable spot and
    /// switches to Wander. When builder.CheckIfSwitchToMoveToBuildState returns true, the rest of
    /// the tick is skipped.
    /// </summary>
    public override void Tick()
    {
         //only used in Builder 
        if(builder != null && builder.CheckIfSwitchToMoveToBuildState())
        {
            return;
        }
        
        theVillager.IdleFrame--;
        if (theVillager.IdleFrame <= 0)
        {
            // Clamped at 0 so a failed path search is retried on each following frame rather than
            // counting further below zero.
            theVillager.IdleFrame = 0;

             // villager move around to result in realistic visual effects
            LogicalCore.DoubledGridPosition current = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(theVillager.Location);
            // Random non-blocking cell within radius 10 of the villager's own cell, both in
            // doubled-grid coordinates.
            LogicalCore.DoubledGridPosition dest = WICore.GetRandomNonBlockingGridWithInRadiusViaSystem(current, 10);
            // Halving Q and P gives the map cell whose area type is checked; cells of any of the
            // three landing types are re-rolled until another type comes up.
            int areaTypeAt = LogicalMapLoader.Instance.GetAreaTypeAt(dest.Q / 2, dest.P / 2);
            while (areaTypeAt == LogicalMapLoader.AREATYPE_LANDING || areaTypeAt == LogicalMapLoader.AREATYPE_LANDING1 || areaTypeAt == LogicalMapLoader.AREATYPE_LANDING2)
            {
                dest = WICore.GetRandomNonBlockingGridWithInRadiusViaSystem(current, 10);
                areaTypeAt = LogicalMapLoader.Instance.GetAreaTypeAt(dest.Q / 2, dest.P / 2);
            }


            // Picks a random point inside the chosen cell as the actual destination.
            HundredfoldIntPosition move_dest = WICore.GetRandomPositionWithinDoubledGridViaSystem(dest);

            // Only a found path starts the stroll and the Wander switch; otherwise the villager
            // stays Idle and tries again next frame.
            if (LogicalWorld.Instance.Game.FindPathImmediately(theVillager.Location, move_dest, ref LogicalGame.TempImmediatePathFindingResult, false))
            {
                theVillager.StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult);
                theVillager.SwitchActionStatus(EVillagerActionStatus.Wander);
            }
        }
    }
}

public class VillagerWanderState : VillagerActionState
{
    public VillagerWanderState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Wander; }
    }

    /// <summary>
    /// Waits until the queue is empty and no segment remains, then sets a random idle pause from
    /// Next(20, 60) and returns to Idle, closing the Idle/Wander loop; the builder check works as
    /// in Idle.
    /// </summary>
    public override void Tick()
    {
        if(builder != null && builder.CheckIfSwitchToMoveToBuildState())
        {
            return;
        }

        if (theVillager.PendingMovementTargetPositions.Count == 0 && theVillager.CurrentLogicalFrameOfMovement <= 0)
        {
            theVillager.IdleFrame = WICore.RandomNumberGenerator.Next(20, 60);
            theVillager.SwitchActionStatus(EVillagerActionStatus.Idle);
        }
    }
}

public class VillagerMoveToBuildState : VillagerActionState
{
    public VillagerMoveToBuildState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.MoveToBuild; }
    }

    /// <summary>
    /// Routes to a random point around the target on entry; for a villager that is not a builder,
    /// entry has no effect.
    /// </summary>
    public override void Entering()
    {
        if (builder != null)
        {
            builder.SetMovementRouteToTarget();
        }
    }

    /// <summary>
    /// Re-routes when the build target reports it has moved and clears the flag so each move
    /// triggers one rebuild. On arrival it switches to Build and turns the builder toward the
    /// building. builder is dereferenced without a check here.
    /// </summary>
    public override void Tick()
    {
        if (builder.hasBuildTargetMoved)
        {
            builder.SetMovementRouteToTarget();
            builder.hasBuildTargetMoved = false;
        }

        if (builder.PendingMovementTargetPositions.Count == 0 && theVillager.CurrentLogicalFrameOfMovement <= 0)
        {
            builder.SwitchActionStatus(EVillagerActionStatus.Build);
            builder.OnChangeBuildingDirection();
        }
    }
}

public class VillagerBuildState : VillagerActionState
{
    int initBuildFram = 0;
    public VillagerBuildState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Build; }
    }

    /// <summary>
    /// Counts down a random number of frames while building, then moves to a new spot through
    /// ChangeBuildPos; a moved target is handed to CheckIfSwitchToMoveToBuildState.
    /// </summary>
    public override void Tick()
    {
        if(builder.hasBuildTargetMoved)
        {
            builder.CheckIfSwitchToMoveToBuildState();
            builder.hasBuildTargetMoved = false;
        }

        // Compared with == 0, so the switch fires on the single frame the counter reaches zero; a
        // draw of 40 switches on the 40th tick after Entering.
        initBuildFram--;
        if (initBuildFram == 0)
        {
            builder.SwitchActionStatus(EVillagerActionStatus.ChangeBuildPos);
        }
    }

    /// <summary>
    /// Draws a fresh duration between builder.randomBuildFrameMin and randomBuildFrameMax on each
    /// entry, so each Build visit can last a different time.
    /// </summary>
    public override void Entering()
    {
        initBuildFram = WICore.RandomNumberGenerator.Next(builder.randomBuildFrameMin, builder.randomBuildFrameMax);
    }
}

public class VillagerChangeBuildPosState : VillagerActionState
{

    public VillagerChangeBuildPosState(Villager v) : base(v){ }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.ChangeBuildPos; }
    }

    /// <summary>
    /// Walks to another random spot around the build target and returns to Build on arrival, so
    /// Build and ChangeBuildPos alternate while work continues.
    /// </summary>
    public override void Tick()
    {
        if(builder.hasBuildTargetMoved)
        {
            builder.CheckIfSwitchToMoveToBuildState();
            builder.hasBuildTargetMoved = false;
        }

        if (theVillager.PendingMovementTargetPositions.Count == 0 && theVillager.CurrentLogicalFrameOfMovement <= 0)
        {
            builder.SwitchActionStatus(EVillagerActionStatus.Build);
            builder.OnChangeBuildingDirection();
        }
    }

    /// <summary>
    /// Starts the walk on entry, replacing whatever movement was queued.
    /// </summary>
    public override void Entering()
    {
        builder.SetMovementRouteToTarget();
    }
}

/// <summary>
/// Carries only its status; Tick does nothing, as in the Work, TakeBreak and WaitForTarget states.
/// </summary>
public class VillagerCelebrateState : VillagerActionState
{

    public VillagerCelebrateState(Villager v) : base(v){ }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Celebrate; }
    }

    public override void Tick()
    {

    }
}

public class VillagerWorkState : VillagerActionState
{

    public VillagerWorkState(Villager v) : base(v){ }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Work; }
    }

    public override void Tick()
    {

    }
}

public class VillagerTakeBreakState : VillagerActionState
{

    public VillagerTakeBreakState(Villager v) : base(v){ }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.TakeBreak; }
    }

    public override void Tick()
    {

    }
}

public class VillagerTransportState : VillagerActionState
{

    public VillagerTransportState(Villager v) : base(v){ }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Transport; }
    }

    /// <summary>
    /// Once the route is finished, the actor is handed to NonSynchronizableActorManager for
    /// destruction, so a Transport villager lives only until it arrives.
    /// </summary>
    public override void Tick()
    {
        if (theVillager.PendingMovementTargetPositions.Count == 0 && theVillager.CurrentLogicalFrameOfMovement <= 0)
        {
            NonSynchronizableActorManager.Instance.DestroyNonSynchronizableActor(theVillager);
        }
    }
}

public class VillagerWaitForTargetState : VillagerActionState
{

    public VillagerWaitForTargetState(Villager v) : base(v){ }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.WaitForTarget; }
    }

    public override void Tick()
    {

    }
}

public class VillagerStandingState : VillagerActionState
{

    public VillagerStandingState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Standing; }
    }

    public override void Tick()
    {

    }
    /// <summary>
    /// Halts the villager where it stands and snaps the animation there.
    /// </summary>
    public override void Entering()
    {
        theVillager.StopMovement();
    }
}

public class VillagerReadyToReapState : VillagerActionState
{
    public VillagerReadyToReapState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.MoveToReap; }
    }
    /// <summary>
    /// Places the reaper directly at a random point around moveTarget with no walk, then tells the
    /// animation to snap there.
    /// </summary>
    public override void Entering()
    {
        reaper.Location = reaper.GetRandomPositionAroundTarget(reaper.moveTarget);
        reaper.animScript.PositionSuddenlyChanged(reaper, reaper.Location);

    }

    /// <summary>
    /// On each frame the reap building's resource state is anything but Empty, that state is
    /// forwarded to OnStateChanged; while Empty the reaper just waits.
    /// </summary>
    public override void Tick()
    {
        ECollectBuildingResourceState state = reaper.reapBuilding.ReourceState;
        if (state!= ECollectBuildingResourceState.Empty)
        {
            reaper.OnStateChanged(state);
        }
    }
}

public class VillagerMoveToReapState : VillagerActionState
{
    public VillagerMoveToReapState(Villager v) : base(v) { }

    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.MoveToReap; }
    }

    /// <summary>
    /// Walks the reaper to a random point around moveTarget, replacing any queued movement.
    /// </summary>
    public override void Entering()
    {
        reaper.SetMovementRouteToTarget();
    }

    /// <summary>
    /// On arrival forwards the reap building's current resource state to OnStateChanged and turns
    /// the reaper toward its work.
    /// </summary>
    public override void Tick()
    {
        if (reaper.PendingMovementTargetPositions.Count == 0 && theVillager.CurrentLogicalFrameOfMovement <= 0)
        {
            reaper.OnStateChanged(reaper.reapBuilding.ReourceState);
            reaper.OnChangeReapDirection();
        }
    }
}

/// <summary>
/// Sow, Muck and Reap states carry only their status; their Tick and Entering do nothing.
/// </summary>
public class VillagerSowState : VillagerActionState
{
    public VillagerSowState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Sow; }
    }

    public override void Tick()
    {

    }
    public override void Entering()
    {

    }
}

public class VillagerMuckState : VillagerActionState
{
    public VillagerMuckState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Muck; }
    }

    public override void Tick()
    {

    }
    public override void Entering()
    {

    }
}

public class VillagetReapState : VillagerActionState
{
    public VillagetReapState(Villager v) : base(v) { }
    public override EVillagerActionStatus Status
    {
        get { return EVillagerActionStatus.Reap; }
    }

    public override void Tick()
    {

    }
    public override void Entering()
    {

    }
}
