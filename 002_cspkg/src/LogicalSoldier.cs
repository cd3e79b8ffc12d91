using System; 
using System.Collections.Generic; 
using System.IO; 
 
/** 
 * @brief This abstract class stands for soldier object in logical world. 
 * In LogicalSoldier, our main concern is the moving and attacking. 
 * The movement and attacking are the main parts of logical world, which controls where 
 * the soldier is going and how the battle result determined. 
 */ 
public abstract class LogicalSoldier : LogicalUnit, ILogicalVerifiable 
{ 
    /// <summary> the type of soldier</summary> 
    public EUnitTypeID SoliderType; 
 
    /// <summary>
    /// Holds Moving or NoMovement as set in this class. ProcessMovement advances segments only
    /// while it is Moving, and StartMovementByRoute, DirectMove2PosNoStateChange, StopMovement and
    /// OnStunFinished change it and raise EventMovementStatusChanged themselves.
    /// </summary>
    private ESoldierMovementStatus currentMovementStatus; 
 
    /// <summary>
    /// One object for each action state is built in the constructor with this soldier as owner, and
    /// the same object is reused on every switch into that status instead of being created again.
    /// </summary>
    protected LogicalSoldierUnDeployState logicalSoldierUnDeployState; 
 
    protected LogicalMoveToPositionState logicalMoveToPositionState; 
    protected LogicalFollowWaypointsState logicalFollowWaypointsState; 
    protected LogicalMoveAttackingState logicalMoveAttackingState; 
    protected LogicalRetreatingState logicalRetreatingState; 
    protected LogicalIdleState logicalIdleState; 
    protected LogicalDebarkationState logicalDebarkationState; 
    protected LogicalJumpState logicalJumpState; 
    protected LogicalWanderState logicalWanderState; 
    protected LogicalMoveToAttackState logicalMoveToAttackState; 
 
    protected LogicalSoldierLookingForTargetState logicalSoldierLookingForTargetState; 
    protected LogicalSoldierPreAttackState logicalSoldierPreAttackState; 
    protected LogicalStandAttackingState logicalStandAttackingState; 
    protected LogicalChargeAttackingState logicalChargeAttackingState; 
    protected LogicalInstantSkillState logicalInstantSkillState; 
 
    protected LogicalSoldierPostAttackState logicalSoldierPostAttackState; 
    protected LogicalSoldierCelebratingState logicalSoldierCelebratingState; 
 
    /// <summary>
    /// Starts as the undeploy state. Within this class only SwitchActionState replaces it, and only
    /// after the transition table accepts the move.
    /// </summary>
    protected LogicalSoldierActionState currentActionState; 
 
    /// <summary>
    /// Status that was current before the most recent successful switch. SwitchActionState writes
    /// it just before it swaps the state object.
    /// </summary>
    private ESoldierActionStatus preSoldierActionStatus;   
 
    /// <summary>
    /// Read and written only through BelongedTransporterIndex in this class.
    /// </summary>
    protected byte belongedTransporterIndex; 
 
    // Server only, used to sync deployment group members logics 
    protected byte deploymentGroupId;	// 部队布置时按层次序列化的大分队编号，0号表示英雄，1-40子弹车，41-60 Tank， 61-100士兵，101-126载具， 127为生成怪物用的部队，在客户端确认是怪物 
    /// <summary>
    /// Both IDs are set together by SetGroupAndMemberId and written into the verification stream.
    /// DeploymentGroupId also indexes the game's transporter list when a retreat path comes back.
    /// </summary>
    protected byte deploymentMemberIdInGroup;	// 服务器端用来区分部署分队的端口，对战斗逻辑没有任何意义 
 
    /// <summary>
    /// Counts overlapping smoke sources rather than holding a flag. For example, entering two
    /// smokes gives 2 and leaving one gives 1, so the soldier stays hidden and can't be attacked
    /// until the count reaches 0.
    /// </summary>
    private int inSmoke;         // In smoke. 
 
    /// <summary>
    /// Shared by every soldier. Each constructor takes the next value to pick its update slot, so
    /// after Reset the same creation order gives the same slots and the same update pattern from
    /// match to match.
    /// </summary>
    private static int updateHashIndex = 0; 
    /// <summary>
    /// Slot from 0 to 4 in which this soldier runs its full update. updateTicker cycles through 0
    /// to 4 once per Tick and is compared with it.
    /// </summary>
    private int updateHash; 
    private int updateTicker; 
    /// <summary>
    /// Sets both how often the full state update runs, once every 5 ticks, and the least number of
    /// frames between two single-step turns.
    /// </summary>
    private const int framePerStateUpdate = 5; 
 
    /// <summary>
    /// Pending path request. While its Summary is Queued, Tick freezes movement and skips the full
    /// update. Once it is resolved, Tick runs its action and hands it back to the pool.
    /// </summary>
    public PendingPathFindingInfomation PathFindingInformation; 
 
    private int medicCount; //记录需要次此兵来加速治疗的士兵数量 
 
    /// <summary>Current soldier direction.</summary> 
    public enum ESoldierDirection 
    { 
        /// <summary>
        /// The numeric order matters: GetWISoldierDirectionType casts the integers 1 to 8 straight
        /// to these values, so reordering them changes every computed facing. A current value of
        /// SD_None makes GetNextDirection jump straight to the target.
        /// </summary>
        SD_None = 0, 
        SD_Down, 
        SD_DownRight, 
        SD_Right, 
        SD_UpRight, 
        SD_Up, 
        SD_UpLeft, 
        SD_Left, 
        SD_DownLeft, 
    }; 
 
    /// <summary>
    /// ProcessMovement turns currentDirection by one step only when this many frames have passed
    /// since the last step. Turning from SD_Up to SD_Down goes UpRight, Right, DownRight, Down, so
    /// it takes four steps with at least 5 frames between each pair.
    /// </summary>
    private int minimumFramePerDirection = framePerStateUpdate; 
 
    // Events 
    public delegate void DirectionChangedHandler(LogicalSoldier sender, int spriteDirection, bool spriteFlip); 
    public delegate void MovementStatusChangedHandler(LogicalSoldier sender, ESoldierMovementStatus fromStatus, ESoldierMovementStatus toStatus); 
    /// <summary>
    /// Listeners get the segment's start, end and frame count once per segment, then only the
    /// remaining frame count each tick through PositionGraduallyChanged, so they can interpolate
    /// the drawn position themselves.
    /// </summary>
    public delegate void NextGradualMovementBeganHandler(LogicalSoldier sender, HundredfoldIntPosition logicalStartPosition, HundredfoldIntPosition logicalEndPosition, int movementTotalFrame); 
    public delegate void PositionGraduallyChangedHandler(LogicalSoldier sender, int currentMovementFrame); 
    public delegate void PositionSuddenlyChangedHandler(LogicalSoldier sender, HundredfoldIntPosition currentLogicalPosition); 
    public delegate void DebarkingHandler(LogicalSoldier sender); 
    public delegate void ActionStatusChangedHandler(LogicalSoldier sender, ESoldierActionStatus fromStatus, ESoldierActionStatus toStatus); 
    public delegate void InSmokeStateChangedHandler(); 
    public delegate void BubbleTipStateChangedHandler(bool bShow); 
 
    public delegate void TakeEffectDamageHandler(LogicalUnit attacker); 
    public delegate void StopTakeEffectDamageHandler(); 
    public delegate void UpdateTurretDirHandler(vector dir); 
 
    /// <summary>Event for turret direction changed.</summary> 
    public event UpdateTurretDirHandler EventUpdateTurretDir; 
 
    /// <summary>Event for in smoke state changed.</summary> 
    public event InSmokeStateChangedHandler EventInSmokeStateChanged; 
    /// <summary>Event for bubble tip state changed.</summary> 
    public event BubbleTipStateChangedHandler EventBubbleTipStateChanged; 
 
    /// <summary>
    /// TakeFlameEffectDamage raises the first event after each flame hit is applied.
    /// StopTakeEffectDamage raises the second.
    /// </summary>
    public event TakeEffectDamageHandler EventTakeEffectDamage; 
    public event StopTakeEffectDamageHandler EventStopTakeEffectDamage; 
 
    // These will be needed by LogicalSoldierMediator 
 
    /// <summary>Event for direction changed.</summary> 
    public event DirectionChangedHandler DirectionChanged; 
    /// <summary>Event for movement status changed.</summary> 
    public event MovementStatusChangedHandler EventMovementStatusChanged; 
    /// <summary>Event for new movement began.</summary> 
    public event NextGradualMovementBeganHandler NextGradualMovementBegan; 
    /// <summary>Event for position gradually changed.</summary> 
    public event PositionGraduallyChangedHandler PositionGraduallyChanged; 
    /// <summary>Event for position suddenly changed.</summary> 
    public event PositionSuddenlyChangedHandler PositionSuddenlyChanged; 
 
    /// <summary>Event for soldier debarking.</summary> 
    public event DebarkingHandler EventDebarking; 
 
    /// <summary>Event for soldier action status changed.</summary> 
    public event ActionStatusChangedHandler EventActionStatusChanged; 
 
    protected HundredfoldIntPosition rallyPosition; 
    protected bool hasValidRallyPoint = false; 
    public HundredfoldIntPosition RallyPosition 
    { 
        get { return rallyPosition; } 
        set { rallyPosition = value; } 
    } 
    public bool HasValidRallyPoint 
    { 
        get { return hasValidRallyPoint; } 
        set { hasValidRallyPoint = value; } 
    } 
 
    /// <summary>
    /// Speed is not set here. Derived code has to give it a value before Initialize, which copies
    /// it into InitSpeed and uses it in every frame-count formula.
    /// </summary>
    public LogicalSoldier(EUnitTypeID inTypeID) : base(inTypeID) 
    { 
        // Spreads soldiers over the five update slots in creation order. For example, the fourth
        // soldier built since Reset takes index 3 and slot 3, and the sixth takes index 5 and slot
        // 5 % 5 = 0.
        updateHash = updateHashIndex++ % framePerStateUpdate; 
        updateTicker = 0; 
 
        currentMovementStatus = ESoldierMovementStatus.NoMovement; 
 
        logicalSoldierUnDeployState = new LogicalSoldierUnDeployState(this); 
        logicalMoveAttackingState = new LogicalMoveAttackingState(this); 
        logicalFollowWaypointsState = new LogicalFollowWaypointsState(this); 
        logicalMoveToPositionState = new LogicalMoveToPositionState(this); 
        logicalWanderState = new LogicalWanderState(this); 
        logicalMoveToAttackState = new LogicalMoveToAttackState(this); 
        logicalJumpState = new LogicalJumpState(this); 
        logicalDebarkationState = new LogicalDebarkationState(this); 
        logicalIdleState = new LogicalIdleState(this); 
        logicalRetreatingState = new LogicalRetreatingState(this); 
 
        logicalSoldierLookingForTargetState = new LogicalSoldierLookingForTargetState(this); 
        logicalSoldierPreAttackState = new LogicalSoldierPreAttackState(this); 
        logicalInstantSkillState = new LogicalInstantSkillState(this); 
        logicalChargeAttackingState = new LogicalChargeAttackingState(this); 
        logicalStandAttackingState = new LogicalStandAttackingState(this); 
        logicalSoldierPostAttackState = new LogicalSoldierPostAttackState(this); 
        logicalSoldierCelebratingState = new LogicalSoldierCelebratingState(this); 
 
        // Every soldier starts as undeployed. From UnDeploy the transition table accepts only the
        // targets listed in SwitchActionState.
        currentActionState = logicalSoldierUnDeployState; 
        preSoldierActionStatus = ESoldierActionStatus.UnDeploy; 
 
        // If the property is missing, InterpolationStepLength keeps the int default of 0. If it is
        // present but can't be parsed, a warning is logged and the fallback of 4 stays. A step
        // length of 0 makes the look-ahead in GetStartPositionForNextRoute 0, and
        // MergeMovementTargetPositions then uses new routes without blending.
        string propertyContents = WIConfig.GetConfig().GetProperty("logical_soldier_interpolation_step_length"); 
        if (propertyContents != null) 
        { 
            InterpolationStepLength = 4; 
            try 
            { 
                InterpolationStepLength = Convert.ToInt32(propertyContents); 
            } 
            catch (Exception exception) 
            { 
                WICore.GeneralWarning(exception.ToString()); 
            } 
        } 
 
        // Same pattern for the step count, with a fallback of 6. With both fallbacks,
        // InterpolationDefaultFrames and the blend window are 4 * 6 = 24 frames.
        propertyContents = WIConfig.GetConfig().GetProperty("logical_soldier_interpolation_step_count"); 
        if (propertyContents != null) 
        { 
            InterpolationStepCount = 6; 
            try 
            { 
                InterpolationStepCount = Convert.ToInt32(propertyContents); 
            } 
            catch (Exception exception) 
            { 
                WICore.GeneralWarning(exception.ToString()); 
            } 
        } 
 
        // This list and the flare result buffer have to exist before the first Tick or
        // FormatDebugString call, because both read them without null checks.
        PendingMovementTargetPositions = new List<PendingMovementAndTotalFrame>(); 
        flareFindingPathResult = new List<HundredfoldIntPosition>(); 
        // (-1, -1) is the sentinel for not being in a formation move. IsInFormationMove,
        // UpdateFormationMove and ActionOnFindPathForFormationMove all test for it, and
        // ClearFormationRouteInfo sets it back.
        targetFormationPos.P = -1; 
        targetFormationPos.Q = -1; 
        formationGridDensity = 2; 
        isRetreatMove = false; 
        IsNeedEnterPreAttackState = true; 
        stopMovingOnceEnteredAttackRange = false; 
        isHesitateDuringMovement = false; 
        IsWalking = false; 
        // Integer division: with animationNum 5 this gives 180 / 8 = 22, not 22.5.
        // GetWISoldierDirectionType divides angles by this value.
        halfAngleBetweenAnimationFrame = 180 / ( 2*(animationNum - 1) ); 
    } 
 
    /// <summary>
    /// Call before a match's soldiers are constructed so that slot numbers repeat in the same
    /// creation order.
    /// </summary>
    public static void Reset() 
    { 
        updateHashIndex = 0; 
    } 
 
    /// <summary>
    /// Adds three int-sized and three byte-sized entries to the base size, 15 bytes in all.
    /// </summary>
    public override int GetFullVerificationDataSize() 
    { 
        int resultSize = 0; 
        resultSize += base.GetFullVerificationDataSize(); 
        resultSize += (int)sizeof(int); 
        resultSize += (int)sizeof(int); 
        resultSize += (int)sizeof(byte); 
        resultSize += (int)sizeof(byte); 
        resultSize += (int)sizeof(byte); 
        resultSize += (int)sizeof(int); 
        return resultSize; 
    } 
 
    /// <summary>
    /// Writes after the base data, in this order: movement status, group ID, member ID, smoke count
    /// and Speed.
    /// </summary>
    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData) 
    { 
        base.GetFullVerificationData(ref memoryStreamForVerificationData); 
        memoryStreamForVerificationData.Write(BitConverter.GetBytes((int)CurrentMovementStatus), 0, sizeof(int)); 
        // Only the first byte of each converted value is written. On a little-endian platform that
        // is the low byte, so the smoke count appears as its value modulo 256.
        memoryStreamForVerificationData.Write(BitConverter.GetBytes((short)DeploymentGroupId), 0, sizeof(byte)); 
        memoryStreamForVerificationData.Write(BitConverter.GetBytes((short)DeploymentMemberIdInGroup), 0, sizeof(byte)); 
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(inSmoke), 0, sizeof(byte)); 
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(Speed), 0, sizeof(int)); 
    } 
 
    /// <summary>
    /// Sends the movement status, the segment frame counters and the soldier type as the data ID
    /// alongside the base fields.
    /// </summary>
    public override void GetProtoBufVerificationData(ref msg.LogicalActorDetail actorDetail) 
    { 
        base.GetProtoBufVerificationData(ref actorDetail); 
        actorDetail.movement_status = (int)CurrentMovementStatus; 
        actorDetail.current_movement_frame = currentMovementFrame; 
        actorDetail.current_movement_total_frame = currentMovementTotalFrame; 
        actorDetail.data_id = (int)SoliderType; 
    } 
	 
    public ESoldierMovementStatus CurrentMovementStatus { 
	get { return currentMovementStatus;} 
    }   
    public LogicalSoldierActionState CurrentActionState { get { return currentActionState; } } 
    /// <summary>
    /// Read from the state object itself, so it always matches currentActionState.
    /// </summary>
    public ESoldierActionStatus CurrentActionStatus { get { return CurrentActionState.Status; } } 
    public ESoldierActionStatus PreSoldierActionStatus { get { return preSoldierActionStatus; } } 
 
    public byte BelongedTransporterIndex { 
        get { return belongedTransporterIndex; } 
        set { belongedTransporterIndex = value; } 
    } 
    public byte DeploymentGroupId { get { return deploymentGroupId; } } 
    public byte DeploymentMemberIdInGroup { get { return deploymentMemberIdInGroup; } } 
 
    public int MedicCount{  
     get{ return medicCount; }   
     set{ medicCount = value;    }   
    } 
 
    /// <summary>
    /// Only relays the flag to EventBubbleTipStateChanged subscribers, and does nothing when there
    /// are none.
    /// </summary>
    public void OnBubbleTipStateChanged(bool bShow) 
    { 
        if (EventBubbleTipStateChanged != null) 
        { 
            EventBubbleTipStateChanged(bShow); 
        } 
    } 
 
    /// <summary>
    /// Number of ticks ProcessDelayAttacking waits after OnFire before RealFire. Initialize sets it
    /// from data, and the public setter can change it later.
    /// </summary>
    protected int realAttackingFrame; 
    public int RealAttackingFrame 
    { 
        get { return realAttackingFrame; } 
        set { realAttackingFrame = value; } 
    } 
    /// <summary>
    /// Copy of the configured delay taken in Initialize. It is kept so code can compare the current
    /// delay with the configured one after changing it.
    /// </summary>
    protected int realAttackingFrameConfig; 
    public int RealAttackingFrameConfig 
    { 
        get { return realAttackingFrameConfig; } 
    } 
    /// <summary>
    /// Set by OnFire and cleared by OnStopFire, OnFlareStarted or the shot itself.
    /// curAttackingFrame counts ticks while it is set.
    /// </summary>
    protected bool isBeginAttacking; 
    protected int curAttackingFrame; 
 
    //使得攻击效果动画合理地从静态到动态 
    //每次士兵开始攻击/发射效果之后，将currentDirection逐步改为targetDirection 
    ESoldierDirection currentDirection; 
    /// <summary>
    /// SoldierDirection's setter writes targetDirection, but its getter returns currentDirection.
    /// Reading it right after setting can therefore give the old facing until ProcessMovement has
    /// stepped all the way round.
    /// </summary>
    ESoldierDirection targetDirection; 
    /// <summary>
    /// Frame of the last single-step turn. OnResetStateBeginMatch sets it to 0.
    /// </summary>
    int lastFrameOfDirectionChange; //记录上次调整方向的帧数 
 
    /// <summary>Soldier direction.</summary> 
    public ESoldierDirection SoldierDirection { get { return currentDirection; } set { targetDirection = value; } } 
    /// <summary>
    /// Also fixes halfAngleBetweenAnimationFrame in the constructor. Changing it after construction
    /// does not recompute that value.
    /// </summary>
    public int animationNum = 5; //动画帧数 
    public int halfAngleBetweenAnimationFrame; //动画帧间的夹角的一半 
 
    // Movement 
    public int Speed; 
    /// <summary>
    /// Snapshot of Speed taken in Initialize. RetreatMove overwrites Speed later.
    /// </summary>
    public int InitSpeed; 
    /// <summary>
    /// The step length and the step count shape the blend in MergeMovementTargetPositions: count
    /// steps, each advancing both paths by length frames.
    /// </summary>
    public int InterpolationStepLength; 
    public int InterpolationStepCount; 
    /// <summary>
    /// The look-ahead that GetStartPositionForNextRoute starts from before backing off blocked
    /// cells.
    /// </summary>
    public int InterpolationDefaultFrames { get { return InterpolationStepLength * InterpolationStepCount; } } 
    public bool IsWalking; 
 
    /// <summary>
    /// Null until the first StartWaypointMove. StartMovementByRoute and BeginNextWaypointMove check
    /// for null before using it.
    /// </summary>
    private Queue<HundredfoldIntPosition> pendingWaypoints; 
    public Queue<HundredfoldIntPosition> PendingWaypoints { get { return pendingWaypoints; } } 
 
    protected bool isFollowWaypointMove; 
    public bool IsFollowWaypointMove { get { return isFollowWaypointMove; } } 
    /// <summary>
    /// Segments still to be walked after the current one. BeginNextPendingMovement removes the
    /// front entry. StartMovementByRoute and UpdateMovementSpeed replace the whole list, so a
    /// reference held elsewhere to the old list stops being updated.
    /// </summary>
    public List<PendingMovementAndTotalFrame> PendingMovementTargetPositions;           // These two variables are holding 2d position. We calculate intersept between 
    // two position and add to the location, we get the graphical position of the soldier for visual stuff. 
    protected HundredfoldIntPosition currentLogicalStartPosition; 
    public HundredfoldIntPosition CurrentLogicalStartPosition { get { return currentLogicalStartPosition; } } 
    protected HundredfoldIntPosition currentLogicalEndPosition; 
    public HundredfoldIntPosition CurrentLogicalEndPosition { get { return currentLogicalEndPosition; } } 
    /// <summary>
    /// Counts down from currentMovementTotalFrame to 0. At 0 the next ProcessMovement call loads
    /// the next pending segment.
    /// </summary>
    protected int currentMovementFrame;                                                 // Decrements during movement. 
    public int CurrentMovementFrame { get { return currentMovementFrame; } set { currentMovementFrame = value; } } 
    /// <summary>
    /// Changed by BeginNextPendingMovement, UpdateMovementSpeed and DirectMove2PosNoStateChange.
    /// </summary>
    protected int currentMovementTotalFrame;                                            // Constant for the distance. 
    public int CurrentMovementTotalFrame { get { return currentMovementTotalFrame; } } 
 
    /// <summary>
    /// Once true, StartMovementByRoute and RetreatMove return at once, and StopMovement keeps the
    /// remaining route. Nothing in this class sets it back to false.
    /// </summary>
    protected bool isRetreatMove; 
    public bool IsRetreatMove { get { return isRetreatMove; } } 
    //更新炮塔方向 
    public void OnUpdateTurretDir(vector dir) 
    { 
        // Only relays the direction to subscribers of EventUpdateTurretDir.
        if (EventUpdateTurretDir != null) 
        { 
            EventUpdateTurretDir(dir); 
        } 
 
    } 
 
    // Formation Move 
    protected LogicalCore.DoubledGridPosition targetFormationPos; 
    public LogicalCore.DoubledGridPosition TargetFormationPos { get { return targetFormationPos; } } 
    /// <summary>
    /// Goal in hundredfold coordinates. IsReachedForamtionGoalPos measures the squared distance to
    /// it against FormationToleranceRadius.
    /// </summary>
    protected HundredfoldIntPosition targetFormationLocation; 
    /// <summary>
    /// Every caller in this class passes 0, which makes the reached check succeed only at the exact
    /// goal position.
    /// </summary>
    protected int FormationToleranceRadius;                   // Tolerance distance measured in pixels. 
	protected int	formationGridDensity;	// Tolerance distance measured in DoubledGridPosition size. Belongs to (currentFormationOwner.GetBlockingWidth() + 1) * 50 * 2 and (currentFormationOwner.GetBlockingWidth() + 1) * 50. 
    public int FormationGridDensity { get { return formationGridDensity; } } 
  
    // Fire in the hole 
    private LogicalCore.DoubledGridPosition flarePos; 
    /// <summary>
    /// flarePos holds (-1, -1) when no flare is being followed. OnFlareStarted sets it, and
    /// StopMovement and StopMovingToPosition clear it, so that OnFlareEnded returns early.
    /// </summary>
    public LogicalUnit TargetWhenFlareTrigger { get { return targetWhenFlareTrigger; } set { targetWhenFlareTrigger = value; } } 
 
    private LogicalUnit targetWhenFlareTrigger; 
    /// <summary>
    /// One-shot flag: OnFlareStarted sets it and OnSearchWayToFlarePos clears it on its first run,
    /// so a second search for the same flare does nothing.
    /// </summary>
    private bool isSearchingFlarePos; 
    public LogicalFlare effectedFlare; 
 
    // Find Path 
    private List<HundredfoldIntPosition> flareFindingPathResult; 
 
    // Debarkation 
    protected HundredfoldIntPosition debarkationPosition; 
    public HundredfoldIntPosition DebarkationPosition { get { return debarkationPosition; } set { debarkationPosition = value; } } 
 
    /// <summary>
    /// While true, ProcessMovement returns at once, so segment progress and stepwise turning both
    /// stop.
    /// </summary>
    protected bool isHesitateDuringMovement; 
 
    public bool IsHesitateDuringMovement { get { return isHesitateDuringMovement; } set { isHesitateDuringMovement = value; } } 
 
    // Attack 
    private int lastAttackFrame; 
 
    /// <summary>
    /// Each StartMovementByRoute call overwrites it. TestForTargetUnitMovingAttack and
    /// StopMovingToPosition read it to decide whether moving and attacking can overlap.
    /// </summary>
    protected bool isAttackingAllowedWhileMoving; 
    public bool IsAttackingAllowedWhileMoving { get { return isAttackingAllowedWhileMoving; } } 
 
    /// <summary>
    /// False from the constructor, and only derived code can change it.
    /// TestForTargetUnitMovingAttack stops the soldier at attack range only when it is true.
    /// </summary>
    protected bool stopMovingOnceEnteredAttackRange; 
    public bool StopMovingOnceEnteredAttackRange { get { return stopMovingOnceEnteredAttackRange; } } 
 
    /// <summary>
    /// Decides whether a melee soldier that reaches range goes through PreAttack or straight to
    /// StandAttacking. The constructor and OnStunFinished set it to true.
    /// </summary>
    public bool IsNeedEnterPreAttackState; 
    /// <summary>
    /// State for the no-movement watchdog in Tick: the last position seen, the frame the soldier
    /// was first seen standing there (0 for none), the frame the check starts at, and a once-only
    /// flag.
    /// </summary>
    private HundredfoldIntPosition lastCheckPos; 
    private float debugLastStandFrameNumForNomovementCheck; 
    /// <summary>
    /// The watchdog stays silent until the world frame count passes this value.
    /// </summary>
    private float debugLastFrameNumForNomovementCheck = 150f; 
    private bool hasPrintDebugInfoForNomovementCheck; 
 
    /// <summary>Debugging print string.</summary> 
    /// <returns>Debugging print string.</returns> 
    public override string ToString() 
    { 
        // Lists type name, actor ID, status, location, data, grid x and y, level, hit points and
        // both damage values in one line.
        return string.Format("[LogicalSoldier({0}): ActorId={1}, ActorStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, HP={8}/{9}, Damage={10}/{11}]", 
                this.GetType().Name, ActorId, this.GetActorStatus(), Location, data, 
                x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds); 
    } 
 
    /// <summary>
    /// The order matters: a path result is applied before movement, movement and the delayed shot
    /// run every tick, and only then is the full update limited to this soldier's slot.
    /// </summary>
    public override void Tick() 
    { 
        WIProfiler.BeginSample("CheckPathFindingResult"); 
        // A null request counts as not queued, so movement goes on as normal.
        bool bIsFindPathQueued = (PathFindingInformation != null) ? (PathFindingInformation.Summary == EFindPathSummary.Queued) : false; 
        bool bThisSoldierIsProcessedByPathFinding = false; 
 
        if (PathFindingInformation != null && !bIsFindPathQueued) 
        { 
            // The field is cleared before Act runs, so anything the action places in
            // PathFindingInformation survives this tick and is not handed back to the pool.
            PendingPathFindingInfomation result = PathFindingInformation; 
            PathFindingInformation = null; 
            if (!result.IsActionNull()) 
            { 
                result.Act(); 
            } 
            // The object goes back to the pool after its action and must not be touched through
            // result afterwards.
            LogicalWorld.Instance.Game.ReturnPendingPathFindingInfomationToPool(result); 
            bThisSoldierIsProcessedByPathFinding = true; 
        } 
        WIProfiler.EndSample(); 
 
        WIProfiler.BeginSample("ProcessMovement"); 
        // While a search is queued the soldier stays on the spot, neither moving nor turning,
        // until the result arrives.
        if (!bIsFindPathQueued) 
        { 
            ProcessMovement(); 
        } 
        WIProfiler.EndSample(); 
 
        WIProfiler.BeginSample("ProcessDelayAttacking"); 
        ProcessDelayAttacking(); 
        WIProfiler.EndSample(); 
 
        // Advanced before the slot test. For slot 2 the full update runs on the second tick after
        // construction, then on every fifth tick.
        updateTicker = (updateTicker + 1) % framePerStateUpdate; 
        // A soldier whose path result was just handled runs the full update at once, whatever its
        // slot, so its state reacts to the new route in the same tick.
        if (!bThisSoldierIsProcessedByPathFinding) 
        { 
            if (updateHash != updateTicker || bIsFindPathQueued) 
            {  
               return;  
            } 
        } 
 
        base.Tick(); 
 
        WIProfiler.BeginSample("currentActionState Tick"); 
        // The current state's Tick can switch states. Any new state first ticks on the soldier's
        // next slot.
        currentActionState.Tick(); 
        WIProfiler.EndSample(); 
 
        // Watchdog for soldiers that should be moving: it runs only in attack mode, outside the
        // four stationary statuses, after frame 150, and at most once per soldier. Because it sits
        // after the slot test, it samples about every fifth tick.
        if (!hasPrintDebugInfoForNomovementCheck && 
            (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack) && 
            (currentActionState.Status != ESoldierActionStatus.UnDeploy) && 
            (currentActionState.Status != ESoldierActionStatus.Celebrating) && 
            (currentActionState.Status != ESoldierActionStatus.Idle) && 
            (currentActionState.Status != ESoldierActionStatus.StandAttacking) && 
            (LogicalWorld.Instance.FrameCount > debugLastFrameNumForNomovementCheck)) 
        { 
            debugLastFrameNumForNomovementCheck = 150f; 
            // Same position as last time: record when standing began, or warn once more than 900
            // frames have passed. For example, standing from frame 1000 gives warnings after frame
            // 1900.
            if (lastCheckPos == this.Location) 
            { 
                if (debugLastStandFrameNumForNomovementCheck == 0.0f) 
                { 
                    debugLastStandFrameNumForNomovementCheck = LogicalWorld.Instance.FrameCount; 
                } 
                else if ((LogicalWorld.Instance.FrameCount - debugLastStandFrameNumForNomovementCheck) > 900) 
                { 
                    hasPrintDebugInfoForNomovementCheck = true; 
                    WICore.GeneralWarning(string.Format("[NoMovementCheck] Soldier {0}[{1}] no movement !!!!!", UnitTypeID.ToString(), ActorId)); 
                    WICore.GeneralWarning(FormatDebugString()); 
                } 
            } 
            else 
            { 
                debugLastStandFrameNumForNomovementCheck = 0.0f; 
                lastCheckPos = this.Location; 
            } 
        } 
    } 
 
    /// <summary>
    /// Builds a multi-line report of state, facing, movement counters, speed and hit points. The
    /// target line is added only when a target is set.
    /// </summary>
    public string FormatDebugString() 
    { 
        string debugInfo = String.Empty; 
        debugInfo += string.Format("Action State is {0}", CurrentActionState.ToString()) + "\n"; 
        debugInfo += string.Format("Current Direction is {0}", SoldierDirection.ToString()) + "\n"; 
        debugInfo += string.Format("Movement State is {0}", CurrentMovementStatus.ToString()) + "\n"; 
        debugInfo += string.Format("Movement CurrentMovementFrame is {0}", CurrentMovementFrame) + "\n"; 
        debugInfo += string.Format("Movement PendingMovementTargetPositions count is {0}", PendingMovementTargetPositions.Count) + "\n"; 
        debugInfo += string.Format("PreSoldierActionStatus is {0}", PreSoldierActionStatus.ToString()) + "\n"; 
        debugInfo += string.Format("Speed is {0}", Speed) + "\n"; 
        debugInfo += string.Format("HP is {0}", hitpoints) + "\n"; 
        if (this.targetUnit != null) 
        { 
            debugInfo += string.Format("targetUnit is {0}", this.targetUnit.ToString()); 
        } 
        return debugInfo; 
    } 
 
    /// <summary>
    /// Call after the interval fields hold their configured values. Initialize does this after the
    /// base class has loaded data.
    /// </summary>
    protected void InitFrameIntervalInAttacking() 
    { 
        // Integer division by 33, so 500 gives 15 and any value below 33 gives 0.
        intervalFrameCountBeforeAttacking = intervalBeforeAttacking / 33; 
        intervalMinFrameCountAfterAttacking = intervalMinAfterAttacking / 33; 
        intervalMaxFrameCountAfterAttacking = intervalMaxAfterAttacking / 33; 
        curIntervalFrameCountBeforeAttacking = intervalFrameCountBeforeAttacking; 
        // Draws from the world's logical random generator, so the number and order of these calls
        // affect every later draw from it.
        curIntervalFrameCountAfterAttacking = (int)LogicalWorld.LogicalRandomNumberGenerator.NextUInt32( 
            (uint)intervalMinFrameCountAfterAttacking, 
            (uint)intervalMaxFrameCountAfterAttacking); 
    } 
 
    /// <summary>Init teamNum and Initial status.</summary> 
    public override void Initialize(byte teamNum) 
    { 
        // Speed has to be set before this call, since it is copied into InitSpeed right after the
        // base initialization.
        base.Initialize(teamNum); 
 
        InitSpeed = Speed; 
        // The delay comes from this soldier's data entry, and a copy is kept as the configured
        // value.
        realAttackingFrame = LogicalData.GetSoldierDelayAttackFrame(this.data); 
        realAttackingFrameConfig = realAttackingFrame; 
 
        InitFrameIntervalInAttacking(); 
    } 
 
    /// <summary>
    /// Covers the same three directions that ShouldSpriteFlipInDirection flips, and reads the
    /// current facing, not the target.
    /// </summary>
    public bool IsInLeftDirection() 
    { 
        if (SoldierDirection == ESoldierDirection.SD_Down || 
            SoldierDirection == ESoldierDirection.SD_DownLeft || 
            SoldierDirection == ESoldierDirection.SD_Left) 
        { 
            return true; 
        } 
        return false; 
    } 
 
    public override void SetupBlocking(bool bBlocked) 
    { 
    } 
 
    /// <summary>
    /// Returns one 45-degree step from current toward target. When the two are opposite, each
    /// direction turns a fixed way: SD_Up goes to SD_UpRight and SD_Down to SD_DownLeft. For
    /// example, from SD_Right toward SD_UpLeft it returns SD_UpRight.
    /// </summary>
    private ESoldierDirection GetNextDirection(ESoldierDirection current, ESoldierDirection target) 
    { 
        switch (current) 
        { 
            case ESoldierDirection.SD_Up: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_Right: 
                        case ESoldierDirection.SD_UpRight: 
                            return ESoldierDirection.SD_UpRight; 
                        case ESoldierDirection.SD_UpLeft: 
                        case ESoldierDirection.SD_Left: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_UpLeft; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_UpRight: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Up: 
                        case ESoldierDirection.SD_UpLeft: 
                        case ESoldierDirection.SD_Left: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_Up; 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_Right: 
                            return ESoldierDirection.SD_Right; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_Right: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Up: 
                        case ESoldierDirection.SD_UpRight: 
                        case ESoldierDirection.SD_UpLeft: 
                        case ESoldierDirection.SD_Left: 
                            return ESoldierDirection.SD_UpRight; 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_DownRight; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_DownRight: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_Left: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_Down; 
                        case ESoldierDirection.SD_Right: 
                        case ESoldierDirection.SD_UpRight: 
                        case ESoldierDirection.SD_Up: 
                        case ESoldierDirection.SD_UpLeft: 
                            return ESoldierDirection.SD_Right; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_Down: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Up: 
                        case ESoldierDirection.SD_UpLeft: 
                        case ESoldierDirection.SD_Left: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_DownLeft; 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_Right: 
                        case ESoldierDirection.SD_UpRight: 
                            return ESoldierDirection.SD_DownRight; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_DownLeft: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_UpRight: 
                        case ESoldierDirection.SD_Up: 
                        case ESoldierDirection.SD_UpLeft: 
                        case ESoldierDirection.SD_Left: 
                            return ESoldierDirection.SD_Left; 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_Right: 
                            return ESoldierDirection.SD_Down; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_Left: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Right: 
                        case ESoldierDirection.SD_UpRight: 
                        case ESoldierDirection.SD_Up: 
                        case ESoldierDirection.SD_UpLeft: 
                            return ESoldierDirection.SD_UpLeft; 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_DownLeft; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierDirection.SD_UpLeft: 
                { 
                    switch (target) 
                    { 
                        case ESoldierDirection.SD_Right: 
                        case ESoldierDirection.SD_UpRight: 
                        case ESoldierDirection.SD_Up: 
                            return ESoldierDirection.SD_Up; 
                        case ESoldierDirection.SD_Down: 
                        case ESoldierDirection.SD_DownRight: 
                        case ESoldierDirection.SD_Left: 
                        case ESoldierDirection.SD_DownLeft: 
                            return ESoldierDirection.SD_Left; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            // A current value with no case, including SD_None, leaves the switch and returns
            // target, so the facing snaps in one step. A target equal to current also falls
            // through and returns target.
            default: 
            case ESoldierDirection.SD_None: 
                { 
                    break; 
                } 
        } 
 
        //Instant change if the unit is currently not facing any direction 
        return target; 
    } 
 
    /// <summary>
    /// Puts the frame of the last turn back to 0, so the frame gap that ProcessMovement measures
    /// starts from zero for the new match.
    /// </summary>
    public override void OnResetStateBeginMatch() 
    { 
        this.lastFrameOfDirectionChange = 0; 
    } 
 
    /// <summary>
    /// Runs every tick, unless a path search is queued. Stun and the hesitate flag stop both
    /// movement and turning.
    /// </summary>
    protected void ProcessMovement() 
    { 
        // Stun check. 
        if (IsStunned()) { return; } 
 
        // Can not move when it is in defending stance 
        if (isHesitateDuringMovement) 
        { 
            return; 
        } 
 
        // Movement stuff. 
        if (this.CurrentMovementStatus == ESoldierMovementStatus.Moving) 
        { 
            // A finished segment is replaced here. Every segment built in this class lasts at
            // least one frame, so the check below then advances the new segment in the same call.
            // When nothing is pending, the frame stays 0 and the status stays Moving.
            if (currentMovementFrame == 0) 
            { 
                // Start this next movement on next frame. It will help stop at target for at least one frame, which is prolly what we want. 
                BeginNextPendingMovement(); 
            } 
 
            // Interpolates one frame along the current segment and raises
            // PositionGraduallyChanged.
            if (currentMovementFrame > 0) 
            { 
                ProcessCurrentMovement(); 
            } 
        } 
 
        // Turns by at most one step per minimumFramePerDirection frames, toward the direction last
        // written through SoldierDirection.
        if ((currentDirection != targetDirection) && 
            ((LogicalWorld.Instance.FrameCount - lastFrameOfDirectionChange) >= minimumFramePerDirection)) 
        { 
            this.currentDirection = GetNextDirection(this.currentDirection, this.targetDirection); 
            // Listeners get the sprite index and the flip flag worked out from the new current
            // facing.
            this.OnDirectionChanged(GetSpriteDirectionFromOrientation(this.SoldierDirection), ShouldSpriteFlipInDirection(this.SoldierDirection)); 
 
            this.lastFrameOfDirectionChange = LogicalWorld.Instance.FrameCount; 
        } 
    } 
 
    /// <summary>Update the target direction and raise the DirectionChanged event for it immediately.</summary> 
    public void UpdateDirectionImmediately(HundredfoldIntPosition from, HundredfoldIntPosition to) 
    { 
        // Sets only the target direction, yet announces its sprite at once. currentDirection, and
        // so the SoldierDirection getter, keeps catching up through ProcessMovement's single
        // steps.
        this.UpdateSoldierDirection(from, to); 
        this.OnDirectionChanged(GetSpriteDirectionFromOrientation(this.targetDirection), ShouldSpriteFlipInDirection(this.targetDirection)); 
    } 
 
    /// <summary>
    /// Makes a new speed take effect in the middle of a route: the current segment is restarted
    /// from where the soldier stands, and every pending segment gets a new frame count.
    /// </summary>
    public void UpdateMovementSpeed(int inNewSpeed) 
    { 
        this.Speed = inNewSpeed; 
 
        if (this.CurrentMovementFrame > 0) 
        { 
            // Restarting from Location keeps the soldier from jumping, since the progress so far
            // no longer fits the new frame count. For example, 600 units left at the new Speed of
            // 600 give 600 * 30 / 600 + 0.5 = 30.5, so 30 frames.
            this.currentLogicalStartPosition = this.Location; 
            this.currentMovementTotalFrame = CalcMoveFrame(this.currentLogicalStartPosition, this.currentLogicalEndPosition, this.Speed); 
            this.currentMovementFrame = this.currentMovementTotalFrame; 
 
            OnNextGradualMovementBegan(); 
        } 
 
        // Each entry keeps its start and end. Only TotalFrame is recomputed, and the rebuilt list
        // replaces the field.
        if (this.PendingMovementTargetPositions.Count > 0) 
        { 
            List<PendingMovementAndTotalFrame> recalculatedList = new List<PendingMovementAndTotalFrame>(PendingMovementTargetPositions.Count); 
            for (int i = 0; i < PendingMovementTargetPositions.Count; ++i) 
            { 
                PendingMovementAndTotalFrame pendingMovement = PendingMovementTargetPositions[i]; 
                pendingMovement.TotalFrame = CalcMoveFrame(PendingMovementTargetPositions[i].StartPosition, PendingMovementTargetPositions[i].EndPosition, this.Speed); 
                recalculatedList.Add(pendingMovement); 
            } 
 
            PendingMovementTargetPositions.Clear(); 
            PendingMovementTargetPositions = recalculatedList; 
        } 
    } 
 
    /// <summary>
    /// Frame count for a segment at a speed, rounded half up and never below 1. For example,
    /// distance 1000 at Speed 400 gives 75.5, so 75 frames, and distance 5 gives 0.875, so 0, which
    /// is raised to 1.
    /// </summary>
    private int CalcMoveFrame(HundredfoldIntPosition startPos, HundredfoldIntPosition endPos, int inSpeed) 
    { 
        int distance = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(startPos, endPos); 
        if (distance == 0) 
        { 
            WICore.GeneralWarning(string.Format("In LogicalSoldier.CalcMoveFrame() #4, distance is zero!.")); 
            return 1; 
        } 
 
        int totalFrame = 0; 
        // The cast cuts the fraction off, so adding 0.5 first rounds values that are not negative
        // to the nearest whole number.
        totalFrame = (int)(distance * 30f / inSpeed + 0.5f); 
        if (totalFrame == 0) 
        { 
            totalFrame = 1; 
        } 
 
        return totalFrame; 
    } 
 
    /// <summary>Move to target position without state changed.</summary> 
    public void DirectMove2PosNoStateChange(HundredfoldIntPosition inTargetPos) 
    { 
        // Makes a straight segment from the present location to the target the current one.
        // Pending segments and the action state stay as they are, so whatever was pending follows
        // after this segment.
        if (this.currentMovementStatus != ESoldierMovementStatus.Moving) 
        { 
            this.currentMovementStatus = ESoldierMovementStatus.Moving; 
 
            OnMovementStateChanged(ESoldierMovementStatus.NoMovement, ESoldierMovementStatus.Moving); 
        } 
 
        // Updates the facing before the segment starts, so listeners hear of the new direction
        // before the movement event.
        UpdateDirectionImmediately(this.Location, inTargetPos); 
        this.currentLogicalStartPosition = this.Location; 
        this.currentLogicalEndPosition = inTargetPos; 
        this.currentMovementTotalFrame = CalcMoveFrame(this.currentLogicalStartPosition, this.currentLogicalEndPosition, this.Speed); 
        this.currentMovementFrame = this.currentMovementTotalFrame; 
 
        OnNextGradualMovementBegan(); 
    } 
 
    /// <summary>
    /// The only writer of both deployment IDs in this class.
    /// </summary>
    public void SetGroupAndMemberId(byte groupId, byte memberId) 
    { 
        this.deploymentGroupId = groupId; 
        this.deploymentMemberIdInGroup = memberId; 
    } 
 
    /// <summary>
    /// Writes the level field that GetSoldierFireOffset uses to look up sockets.
    /// </summary>
    public void SetGroupLevel(int level) 
    { 
        this.lvl = level; 
    } 
 
    /// <summary>
    /// Leaves the first enabled flare found in the actor list, then drops to Idle so no action
    /// state runs its logic while the soldier is stunned.
    /// </summary>
    protected override void OnStunned() 
    { 
        List<LogicalActor> actors = LogicalWorld.Instance.GetActorList(); 
        for (int i = 0; i < actors.Count; i++) 
        { 
            LogicalActor actor = actors[i]; 
            if (actor is LogicalFlare) 
            { 
                LogicalFlare flare = actor as LogicalFlare; 
                if (flare.IsEnable()) 
                { 
                    flare.UnRegisgerAffectedSoldier(this); 
                    break; 
                } 
            } 
        } 
 
        // Guarded because the transition table has no Idle to Idle entry, and such a request would
        // fail and log an internal error.
        if (CurrentActionStatus != ESoldierActionStatus.Idle) 
        { 
            SwitchActionStatus(ESoldierActionStatus.Idle); 
        } 
    } 
 
    /// <summary>
    /// After a stun there are three outcomes. A retreating soldier goes back to Retreating and
    /// reports Moving again, which restarts the route StopMovement kept. Other soldiers go to
    /// PostAttack, and team 0 asks to go on to Wander after it.
    /// </summary>
    public override void OnStunFinished() 
    { 
        base.OnStunFinished(); 
        IsNeedEnterPreAttackState = true; 
        // The route kept by StopMovement during a retreat is still queued, so setting the status
        // back to Moving lets ProcessMovement carry on along it.
        if (isRetreatMove && CurrentActionStatus != ESoldierActionStatus.Retreating) 
        { 
            SwitchActionStatus(ESoldierActionStatus.Retreating); 
            currentMovementStatus = ESoldierMovementStatus.Moving; 
            OnMovementStateChanged(ESoldierMovementStatus.NoMovement, ESoldierMovementStatus.Moving); 
        } 
        else if (CurrentActionStatus != ESoldierActionStatus.PostAttack && CurrentActionStatus != ESoldierActionStatus.Retreating) 
        { 
            // The third argument is passed to the PostAttack state as its status for success,
            // through SetDefaultStatus.
            if (GetTeamNum() == 0) 
            { 
                SwitchActionStatus(ESoldierActionStatus.PostAttack, ESoldierActionStatus.None, ESoldierActionStatus.Wander); 
            } 
            else 
            { 
                SwitchActionStatus(ESoldierActionStatus.PostAttack); 
            } 
        } 
    } 
 
    // Action status machine. 
    public virtual bool SwitchActionStatus(ESoldierActionStatus toStatus, ESoldierActionStatus failToStatus = ESoldierActionStatus.None, ESoldierActionStatus successToStatus = ESoldierActionStatus.None) 
    { 
        // Maps the status enum to its state object and lets SwitchActionState decide whether the
        // move is allowed. failToStatus and successToStatus are handed to the target state through
        // SetDefaultStatus.
        switch (toStatus) 
        { 
            case ESoldierActionStatus.UnDeploy: 
                return SwitchActionState(logicalSoldierUnDeployState, failToStatus, successToStatus); 
            case ESoldierActionStatus.LookingForTarget: 
                return SwitchActionState(logicalSoldierLookingForTargetState, failToStatus, successToStatus); 
            case ESoldierActionStatus.PreAttack: 
                return SwitchActionState(logicalSoldierPreAttackState, failToStatus, successToStatus); 
            case ESoldierActionStatus.StandAttacking: 
                return SwitchActionState(logicalStandAttackingState, failToStatus, successToStatus); 
            case ESoldierActionStatus.PostAttack: 
                return SwitchActionState(logicalSoldierPostAttackState, failToStatus, successToStatus); 
            case ESoldierActionStatus.Celebrating: 
                return SwitchActionState(logicalSoldierCelebratingState, failToStatus, successToStatus); 
            case ESoldierActionStatus.MoveToPosition: 
                return SwitchActionState(logicalMoveToPositionState, failToStatus, successToStatus); 
            case ESoldierActionStatus.MoveAttacking: 
                return SwitchActionState(logicalMoveAttackingState, failToStatus, successToStatus); 
            case ESoldierActionStatus.Retreating: 
                return SwitchActionState(logicalRetreatingState, failToStatus, successToStatus); 
            case ESoldierActionStatus.Idle: 
                return SwitchActionState(logicalIdleState, failToStatus, successToStatus); 
            case ESoldierActionStatus.Debarkation: 
                return SwitchActionState(logicalDebarkationState, failToStatus, successToStatus); 
            case ESoldierActionStatus.Jump: 
                return SwitchActionState(logicalJumpState, failToStatus, successToStatus); 
            case ESoldierActionStatus.FollowWaypoints: 
                return SwitchActionState(logicalFollowWaypointsState, failToStatus, successToStatus); 
            case ESoldierActionStatus.Wander: 
                return SwitchActionState(logicalWanderState, failToStatus, successToStatus); 
            case ESoldierActionStatus.MoveToAttack: 
                return SwitchActionState(logicalMoveToAttackState, failToStatus, successToStatus); 
            case ESoldierActionStatus.ChargeAttack: 
                return SwitchActionState(logicalChargeAttackingState, failToStatus, successToStatus); 
            case ESoldierActionStatus.InstantSkill: 
                return SwitchActionState(logicalInstantSkillState, failToStatus, successToStatus); 
            // A status with no state object in this class logs an internal error and returns false
            // without changing anything. Derived classes can override this method to add states.
            default: 
                WICore.InternalError(string.Format("SwitchActionStatus, can't find state {0}", toStatus.ToString())); 
                break; 
        } 
        return false; 
    } 
 
    /// <summary>
    /// The allowed moves are listed by current status. No status lists itself as a target, so
    /// callers test CurrentActionStatus first to avoid an internal error for a repeated switch.
    /// </summary>
    protected virtual bool SwitchActionState(LogicalSoldierActionState toState, ESoldierActionStatus failToStatus = ESoldierActionStatus.None, ESoldierActionStatus successToStatus = ESoldierActionStatus.None) 
    { 
        ESoldierActionStatus currentStatus = CurrentActionStatus; 
        ESoldierActionStatus toStatus = toState.Status; 
 
        bool success = false; 
        switch (currentStatus) 
        { 
            case ESoldierActionStatus.UnDeploy: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.PreAttack: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.Debarkation: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.FollowWaypoints: 
                        case ESoldierActionStatus.Wander: 
                        case ESoldierActionStatus.Idle: 
                            success = true; 
                            break; 
 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.Debarkation: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Jump: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.LookingForTarget: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.UnDeploy: 
                        case ESoldierActionStatus.PreAttack: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.MoveToAttack: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.MoveToPosition: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.MoveAttacking: 
                        case ESoldierActionStatus.PreAttack: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.FollowWaypoints: 
                        case ESoldierActionStatus.MoveToAttack: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.PreAttack: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.UnDeploy: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.MoveToAttack: 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.StandAttacking: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.UnDeploy: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.MoveToAttack: 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.MoveAttacking: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.UnDeploy: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.PostAttack: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.UnDeploy: 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Celebrating: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.FollowWaypoints: 
                        case ESoldierActionStatus.Wander: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.Retreating: 
                { 
                    // A retreating soldier can only go to Idle or Jump, so retreat can't be cut
                    // short by attack or move orders.
                    switch (toStatus) 
                    { 
                        // Landing 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.Jump: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.Idle: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.Wander: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.Celebrating: 
                { 
                    // No target is listed, so Celebrating accepts no switch at all and every
                    // request logs an internal error.
                    switch (toStatus) 
                    { 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.Jump: 
                { 
                    switch (toStatus) 
                    { 
                        // Flee 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.Retreating: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.FollowWaypoints: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.StandAttacking: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.Wander: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.MoveToAttack: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.MoveToAttack: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.Wander: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.LookingForTarget: 
                        case ESoldierActionStatus.ChargeAttack: 
                        case ESoldierActionStatus.InstantSkill: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.ChargeAttack: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.Retreating: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            case ESoldierActionStatus.InstantSkill: 
                { 
                    switch (toStatus) 
                    { 
                        case ESoldierActionStatus.Idle: 
                        case ESoldierActionStatus.PostAttack: 
                        case ESoldierActionStatus.Retreating: 
                        case ESoldierActionStatus.StandAttacking: 
                        case ESoldierActionStatus.MoveToPosition: 
                        case ESoldierActionStatus.MoveToAttack: 
                        case ESoldierActionStatus.LookingForTarget: 
                            success = true; 
                            break; 
                        default: 
                            break; 
                    } 
                } 
                break; 
            default: 
                break; 
        } 
 
        // On success the old state leaves first and the new state gets its follow-up statuses.
        // BeforeSwitchActionState still sees the old state as current. The listeners and
        // AfterSwitchActionState see the new state, and its Entering runs last of all.
        if (success) 
        { 
            currentActionState.Leaving(); 
 
            toState.SetDefaultStatus(failToStatus, successToStatus); 
 
            BeforeSwitchActionState(currentStatus, toStatus); 
 
            // Equal to currentStatus, since currentActionState has not been replaced yet.
            preSoldierActionStatus = currentActionState.Status; 
            currentActionState = toState; 
 
            OnActionStateChanged(currentStatus, toStatus); 
 
            AfterSwitchActionState(currentStatus, toStatus); 
 
            currentActionState.Entering(); 
        } 
        else 
        { 
            // A rejected move changes nothing, does not call Leaving, and returns false after
            // logging.
            WICore.InternalError(string.Format("Error switching from {1} to {2}, Actor is {0}.", ToString(), currentStatus, toStatus)); 
        } 
 
        return success; 
    } 
 
    /// <summary>
    /// Hook for derived classes. It runs after the new state has received its follow-up statuses,
    /// while the old state is still current.
    /// </summary>
    protected virtual void BeforeSwitchActionState(ESoldierActionStatus fromStatus, ESoldierActionStatus toStatus) 
    { 
 
    } 
 
    /// <summary>
    /// Hook for derived classes. It runs after the listeners are told, before the new state's
    /// Entering.
    /// </summary>
    protected virtual void AfterSwitchActionState(ESoldierActionStatus fromStatus, ESoldierActionStatus toStatus) 
    { 
 
    } 
 
    public bool IsMoving() 
    { 
        return this.CurrentMovementStatus == ESoldierMovementStatus.Moving; 
    } 
 
    /// <summary>
    /// Base rule: only a stunned soldier can't move. Derived classes can add more conditions.
    /// </summary>
    protected virtual bool CanMove() { return !(IsStunned()); } 
    /// <summary>
    /// Any smoke count above zero hides the soldier from every attacker, before the base class
    /// rules are checked.
    /// </summary>
    public override bool CanBeAttackedBy(LogicalUnit attacker) 
    { 
        return !IsInSmoke() && base.CanBeAttackedBy(attacker); 
    } 
    public bool IsInSmoke() { return (inSmoke > 0); } 
 
    /// <summary>
    /// True when R is not larger than S, so an equal split such as (5, 5) counts as flipped.
    /// </summary>
    protected bool ShouldSoldierAnimFlip(HundredfoldIntPosition dir) 
    { 
        return dir.R <= dir.S; 
    } 
 
    /// <summary>
    /// Turns an offset into one of the eight directions. The angle to referenceDir in degrees is
    /// divided by 22 and halved, then rounded away from zero, which puts the boundaries at 22, 66,
    /// 110 and 154 degrees. For example, 90 degrees gives 2, which becomes SD_UpRight (4) unflipped
    /// or SD_DownLeft (8) flipped.
    /// </summary>
    public ESoldierDirection GetWISoldierDirectionType(int deltaR, int deltaS) 
    { 
        ESoldierDirection direction = ESoldierDirection.SD_None; 
        HundredfoldIntPosition soldierToPositionDir = new HundredfoldIntPosition(deltaR, deltaS); 
        // The angle in radians is changed to degrees below unless the special -1 comes back.
        float radius = LogicalCore.Angle(soldierToPositionDir, referenceDir); 
        if (radius == -1) 
        { 
            //角度可能为-1 应校正为90度 
            radius = 90; 
        } 
        else 
        { 
            radius = radius * 180f / (float)Math.PI; 
        } 
 
        // For angles from 0 to 180 degrees, direction0 ranges from 0 to 4.
        int direction0 = (int)Math.Round((radius / halfAngleBetweenAnimationFrame) * 0.5, MidpointRounding.AwayFromZero); 
 
        int direction1 = 0; 
        // The flipped side counts down from 2 and wraps past 0 by adding 8. For example,
        // direction0 3 gives -1 + 8 = 7, SD_Left, and direction0 4 gives 6, SD_UpLeft, which the
        // unflipped side also reaches at 180 degrees.
        if (ShouldSoldierAnimFlip(soldierToPositionDir)) 
        { 
            //注意四方向与八方向的编号不同 
            direction1 = 2- direction0; 
            if (direction1 <= 0) 
            { 
                direction1 += 8; 
            } 
            direction = (ESoldierDirection)(direction1); 
        } 
        else 
        { 
            // The unflipped side counts up from 2, so direction0 0 to 4 gives SD_DownRight to
            // SD_UpLeft.
            direction1 = 2 + direction0; 
            direction = (ESoldierDirection)(direction1); 
        } 
 
 
        return direction; 
    } 
 
    /// <summary>
    /// Sets only the target facing through the SoldierDirection setter. ProcessMovement turns
    /// toward it later.
    /// </summary>
    public void UpdateSoldierDirection(HundredfoldIntPosition from, HundredfoldIntPosition to) 
    { 
        this.SoldierDirection = this.GetWISoldierDirectionType(to.R - from.R, to.S - from.S); 
    } 
 
    public void UpdateSoldierDirectionTo(ESoldierDirection direction) 
    { 
        this.SoldierDirection = direction; 
    } 
 
    /// <summary>
    /// The three left-facing directions reuse a right-facing sprite, mirrored.
    /// GetSpriteDirectionFromOrientation pairs SD_Left with SD_Up, SD_Down with SD_Right and
    /// SD_DownLeft with SD_UpRight.
    /// </summary>
    public bool ShouldSpriteFlipInDirection(ESoldierDirection direction) 
    { 
        if (direction == ESoldierDirection.SD_DownLeft || 
            direction == ESoldierDirection.SD_Left || 
            direction == ESoldierDirection.SD_Down) 
        { 
            return true; 
        } 
        return false; 
    } 
 
    /// <summary>
    /// Picks the fire offset for the current facing from the per-level socket list. Sockets 0 to 4
    /// belong to SD_DownRight, SD_Right, SD_UpRight, SD_Up and SD_UpLeft, so a facing that uses
    /// socket 4 needs five entries.
    /// </summary>
    public vector GetSoldierFireOffset() 
    { 
        List<vector> socket = LogicalData.GetSocket(this.data, (int)this.lvl); 
        // With no socket data the shot starts from the unit's own position, offset zero.
        if (socket == null || socket.Count == 0) 
        { 
            return new vector(0.0f, 0.0f, 0.0f); 
        } 
        vector offset; 
        offset = new vector(); 
        switch (SoldierDirection) 
        { 
            case ESoldierDirection.SD_DownRight: 
                offset = socket[0]; 
                break; 
            case ESoldierDirection.SD_Right: 
                offset = socket[1]; 
                break; 
            case ESoldierDirection.SD_UpRight: 
                offset = socket[2]; 
                break; 
            case ESoldierDirection.SD_Up: 
                offset = socket[3]; 
                break; 
            case ESoldierDirection.SD_UpLeft: 
                offset = socket[4]; 
                break; 
            case ESoldierDirection.SD_Left: 
                // Mirrored directions reuse the partner socket with X and Z swapped, and all three
                // take their height Y from socket 3. SD_None matches no case and keeps the freshly
                // constructed vector.
                offset = new vector(socket[3].Z, socket[3].Y, socket[3].X); 
                break; 
            case ESoldierDirection.SD_DownLeft: 
                offset = new vector(socket[2].Z, socket[3].Y, socket[2].X); 
                break; 
            case ESoldierDirection.SD_Down: 
                offset = new vector(socket[1].Z, socket[3].Y, socket[1].X); 
                break; 
        } 
        return offset; 
    } 
 
    /// <summary>
    /// Sprite rows 0 to 4 cover five facings. The three mirrored facings share rows with their
    /// partners, and SD_None gives row 0.
    /// </summary>
    protected int GetSpriteDirectionFromOrientation(ESoldierDirection direction) 
    { 
        int spriteDirection = 0; 
 
        switch (direction) 
        { 
            case ESoldierDirection.SD_Up: 
                spriteDirection = 3; 
                break; 
            case ESoldierDirection.SD_Right: 
                spriteDirection = 1; 
                break; 
            case ESoldierDirection.SD_UpRight: 
                spriteDirection = 2; 
                break; 
            case ESoldierDirection.SD_Left: 
                spriteDirection = 3; 
                break; 
            case ESoldierDirection.SD_Down: 
                spriteDirection = 1; 
                break; 
            case ESoldierDirection.SD_DownLeft: 
                spriteDirection = 2; 
                break; 
            case ESoldierDirection.SD_UpLeft: 
                spriteDirection = 4; 
                break; 
            case ESoldierDirection.SD_DownRight: 
                spriteDirection = 0; 
                break; 
        } 
        return spriteDirection; 
    } 
 
    /// <summary>
    /// Derived classes can override this to react to turns. The base version only raises
    /// DirectionChanged.
    /// </summary>
    protected virtual void OnDirectionChanged(int spriteDirection, bool spriteFlip) 
    { 
        if (this.DirectionChanged != null) 
        { 
            this.DirectionChanged(this, spriteDirection, spriteFlip); 
        } 
    } 
 
    /// <summary>
    /// Raises the event only when the requested status is already the current one, reporting it as
    /// both from and to, which re-announces the present status to listeners.
    /// </summary>
    public void SyncAnimMovementStatus(ESoldierMovementStatus targetStatus) 
    { 
        if (currentMovementStatus != targetStatus) 
        { 
            return; 
        } 
 
        OnMovementStateChanged(this.currentMovementStatus, targetStatus); 
    } 
 
    protected virtual void OnMovementStateChanged(ESoldierMovementStatus fromStatus, ESoldierMovementStatus toStatus) 
    { 
        if (this.EventMovementStatusChanged != null) 
        { 
            this.EventMovementStatusChanged(this, fromStatus, toStatus); 
        } 
    } 
 
    /// <summary>
    /// Reports None as the old status, so listeners treat it as a fresh announcement of the current
    /// status.
    /// </summary>
    public void UpdateMovementState() 
    { 
        if (this.EventMovementStatusChanged != null) 
        { 
            this.EventMovementStatusChanged(this, ESoldierMovementStatus.None, CurrentMovementStatus); 
        } 
    } 
 
    /// <summary>
    /// Sends the whole current segment, so a listener can draw motion for its full length.
    /// </summary>
    protected virtual void OnNextGradualMovementBegan() 
    { 
        if (this.NextGradualMovementBegan != null) 
        { 
            this.NextGradualMovementBegan(this, this.currentLogicalStartPosition, this.currentLogicalEndPosition, this.currentMovementTotalFrame); 
        } 
    } 
 
    /// <summary>
    /// Sends only the frames left. Listeners work out the position from the segment they got from
    /// NextGradualMovementBegan.
    /// </summary>
    protected virtual void OnPositionGraduallyChanged() 
    { 
        if (this.PositionGraduallyChanged != null) 
        { 
            this.PositionGraduallyChanged(this, this.currentMovementFrame); 
        } 
    } 
 
    public virtual void OnPositionSuddenlyChanged() 
    { 
        if (this.PositionSuddenlyChanged != null) 
        { 
            this.PositionSuddenlyChanged(this, this.Location); 
        } 
    } 
 
    public virtual void OnDebarking() 
    { 
        if (this.EventDebarking != null) 
        { 
            this.EventDebarking(this); 
        } 
    } 
 
    protected virtual void NotifyInSmokeStateChanged() { 
        if (this.EventInSmokeStateChanged != null) 
        { 
            this.EventInSmokeStateChanged(); 
        } 
    } 
 
    /*========================*/ 
    public bool isSoldierStanding() 
    { 
        // Counts only segments, not the movement status. A soldier with status Moving and an empty
        // queue counts as standing.
        return PendingMovementTargetPositions.Count == 0 && currentMovementFrame == 0; 
    } 
 
    public void BeginNextPendingMovement() 
    { 
        // With nothing queued the current frame stays 0, and ProcessMovement calls this method
        // again on every tick.
        if (PendingMovementTargetPositions.Count == 0) { return; } 
 
        // Sometimes the start logical position is still the same as the end logical position when soldier walking. It causes that the Direction stucks. 
 
        currentLogicalStartPosition = PendingMovementTargetPositions[0].StartPosition; 
        currentLogicalEndPosition = PendingMovementTargetPositions[0].EndPosition; 
        currentMovementTotalFrame = PendingMovementTargetPositions[0].TotalFrame; 
 
        currentMovementFrame = currentMovementTotalFrame; 
 
        OnNextGradualMovementBegan(); 
 
        // A segment of zero length has no direction, so the facing is left alone instead of being
        // set from a zero offset.
        if (currentLogicalStartPosition != currentLogicalEndPosition) 
        { 
            UpdateSoldierDirection(currentLogicalStartPosition, currentLogicalEndPosition); 
        } 
 
        // The entry is removed only after its values are copied into the current-segment fields.
        PendingMovementTargetPositions.RemoveAt(0); 
    } 
 
    /// <summary>
    /// Progress equals frames elapsed. For example, a total of 10 with 7 frames left places the
    /// point 3/10 of the way from start to end.
    /// </summary>
    public HundredfoldIntPosition CalcNextFrameMovementPos(int nextMovementFrame) 
    { 
        return LogicalCore.Lerp(currentLogicalStartPosition, 
                                currentLogicalEndPosition, 
                                currentMovementTotalFrame - nextMovementFrame, 
                                currentMovementTotalFrame); 
    } 
 
    public void ProcessCurrentMovement() 
    { 
        // Decremented before the position is computed, so the tick that reaches 0 puts the soldier
        // exactly on the end point.
        currentMovementFrame--; 
        Location = CalcNextFrameMovementPos(currentMovementFrame); 
        // The grid cell bookkeeping is refreshed each step, so lookups by cell see the new
        // location in the same tick.
        LogicalGridCell.Instance.UpdateCellInfo(this); 
 
        OnPositionGraduallyChanged(); 
    } 
 
    public void FarMove(int r, int s) { FarMove(r, s, 0); } 
    /// <summary>
    /// A teleport: it drops the current segment and the whole queue but leaves the movement status
    /// as it is, then raises PositionSuddenlyChanged.
    /// </summary>
    public override void FarMove(int r, int s, int t) 
    { 
        base.FarMove(r, s, t); 
 
        // With frame 0 and an empty queue, isSoldierStanding reports true even if the status is
        // still Moving.
        currentMovementFrame = 0; 
        PendingMovementTargetPositions.Clear(); 
 
        LogicalGridCell.Instance.UpdateCellInfo(this); 
 
        OnPositionSuddenlyChanged(); 
    } 
 
    public void FarMove(HundredfoldIntPosition pos) 
    { 
        this.FarMove(pos.R, pos.S, pos.T); 
    } 
 
    /// <summary>
    /// Base rule: every soldier may retreat. Derived classes can refuse.
    /// </summary>
    public virtual bool ShouldRetreat() 
    { 
        return true; 
    } 
 
    /// <summary>
    /// A retreat counts as finished once it has started and the actor has become inactive.
    /// </summary>
    public bool IsFinishRetreat() 
    { 
        if ((isRetreatMove == true) && (GetActorStatus() == EActorStatus.Inactive)) 
        { 
            return true; 
        } 
 
        return false; 
    } 
 
    public void RetreatMove(HundredfoldIntPosition middlePos, HundredfoldIntPosition goalPos) 
    { 
        // Only the first call has an effect. Later calls return here once the flag is set.
        if (isRetreatMove) { return; } 
 
        // Retreat uses a fixed speed of 400 instead of the soldier's own, and drops the current
        // target.
        Speed = 400; 
        SetTargetUnit(null); 
 
        int interpolationFrame = 0; 
        HundredfoldIntPosition startPosition = this.Location; 
        // Goes straight to the goal when the soldier stands on the middle point or is already
        // nearer the goal than the middle point is. For example, 100 squared units from the goal
        // against 400 for the middle point means no search.
        if ((startPosition == middlePos) || 
            ((startPosition - goalPos).Get2dLengthSquared() < (middlePos - goalPos).Get2dLengthSquared())) 
        { 
            // The shared temporary list can be reused right after the call, because
            // StartMovementByRoute copies its points into new segment records. The flag is set
            // after that call, since StartMovementByRoute returns at once when it is already true.
            LogicalGame.TempImmediatePathFindingResult.Clear(); 
            LogicalGame.TempImmediatePathFindingResult.Add(startPosition); 
            LogicalGame.TempImmediatePathFindingResult.Add(goalPos); 
            StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult, interpolationFrame, null, false, true); 
            isRetreatMove = true; 
        } 
        else 
        { 
            // The queued search goes only to the middle point. The goal rides along as extra info,
            // and ActionOnFindPathForRetreating adds it to the route.
            LogicalWorld.Instance.Game.PathFindingEnqueue(this, startPosition, middlePos, ActionOnFindPathForRetreating, goalPos); 
        } 
    } 
 
    /// <summary>
    /// Has an effect only while Moving. It announces the stop and a sudden position change, and
    /// clears flarePos so OnFlareEnded later returns early.
    /// </summary>
    public void StopMovement() 
    { 
        // Stop the chain movement.  
        if (this.CurrentMovementStatus == ESoldierMovementStatus.Moving) 
        { 
            this.currentMovementStatus = ESoldierMovementStatus.NoMovement; 
            // During a retreat the segment and the queue are kept while the status becomes
            // NoMovement. OnStunFinished later sets Moving again to resume them.
            if (isRetreatMove == false) 
            { 
                CurrentMovementFrame = 0; 
                PendingMovementTargetPositions.Clear(); 
            } 
            OnMovementStateChanged(ESoldierMovementStatus.Moving, ESoldierMovementStatus.NoMovement); 
            OnPositionSuddenlyChanged(); 
            // Clearing the flare position makes OnFlareEnded skip its retargeting for a soldier
            // that has already stopped.
            flarePos.P = -1; 
            flarePos.Q = -1; 
        } 
    } 
 
    /// <summary>
    /// Picks where a new route should begin: a point up to the look-ahead number of frames further
    /// along the current segment, moving back one frame at a time while that point's cell is
    /// blocked. For example, with 24 frames, a total of 100 and 70 left, it first tries progress
    /// 54/100.
    /// </summary>
    public HundredfoldIntPosition GetStartPositionForNextRoute(out int interpolationFrame) 
    { 
        interpolationFrame = InterpolationStepLength * InterpolationStepCount; 
 
        // Not moving: the present location is returned, but interpolationFrame keeps the full
        // look-ahead, so MergeMovementTargetPositions still blends over that many frames.
        if (CurrentMovementStatus == ESoldierMovementStatus.NoMovement) 
        { 
            return Location; 
        } 
        HundredfoldIntPosition startPosition = Location; 
        // Each blocked cell costs one frame of look-ahead. The loop stops at the first free point
        // or when the count reaches 0.
        while (interpolationFrame > 0) 
        { 
            startPosition = LogicalCore.Lerp(currentLogicalStartPosition, currentLogicalEndPosition, 
                currentMovementTotalFrame - currentMovementFrame + interpolationFrame, currentMovementTotalFrame); 
            LogicalCore.DoubledGridPosition doubledGridPosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(startPosition); 
            if (LogicalNaviGrid.NaviGrid[doubledGridPosition.P, doubledGridPosition.Q] == true) 
            { 
                // The position we choose is occupied. 
                interpolationFrame--; 
            } 
            else 
            { 
                // We are OK. 
                break; 
            } 
        } 
 
        // No free point was found, so the route starts from the present location with a look-ahead
        // of 0, and the new route is then used without blending.
        if (interpolationFrame == 0) 
        { 
            return Location; 
        } 
 
        return startPosition; 
    } 
 
    public void StartMovementByRoute(List<HundredfoldIntPosition> route, int interpolationFrame, LogicalUnit target, 
bool isAttackingAllowedWhileMoving, bool inIsRetreating = false, bool isDebarkation = false, bool calcDistIn3d = false, bool changeActionState = true) 
    { 
        // Once a retreat is under way no other route replaces it, which is why the retreat code
        // sets the flag only after its own call here.
        if (isRetreatMove) { return; } 
 
        // A stunned soldier ignores every route except a retreat.
        if (!inIsRetreating && IsStunned()) { return; } 
 
        // A route needs at least two points to make one segment.
        if (route.Count < 2) 
        { 
            WICore.InternalError(string.Format("In StartMovementByRoute(), route.Count is {0}", route.Count)); 
            return; 
        } 
 
        // The caller decides for each route whether attacks can happen on the move.
        // TestForTargetUnitMovingAttack and StopMovingToPosition read this later.
        this.isAttackingAllowedWhileMoving = isAttackingAllowedWhileMoving; 
 
        PendingMovementAndTotalFrame tempPendingInfo = new PendingMovementAndTotalFrame(); 
        List<PendingMovementAndTotalFrame> pendingInfo = new List<PendingMovementAndTotalFrame>(route.Count - 1); 
        // Turns n points into n - 1 segments with the same frame rule as CalcMoveFrame. A
        // three-point route gives two segments.
        for (int i = 1; i < route.Count; i++) 
        { 
            tempPendingInfo.StartPosition = route[i - 1]; 
            tempPendingInfo.EndPosition = route[i]; 
            int distance; 
            if (calcDistIn3d) 
            { 
                distance = LogicalCore.Get3dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(tempPendingInfo.StartPosition, tempPendingInfo.EndPosition); 
            } 
            else 
            { 
                distance = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(tempPendingInfo.StartPosition, tempPendingInfo.EndPosition); 
            } 
            if (distance == 0) 
            { 
                WICore.GeneralError(string.Format("In LogicalSoldier.StartMovementByRoute() #3, distance is zero!.")); 
            } 
 
            // A segment of zero length only logs an error here and still gets 1 frame from the
            // check below.
            tempPendingInfo.TotalFrame = (int)(distance * 30f / Speed + 0.5f); 
            if (tempPendingInfo.TotalFrame == 0) 
            { 
                tempPendingInfo.TotalFrame = 1; 
            } 
            pendingInfo.Add(tempPendingInfo); 
        } 
 
        // There could be pending movements already. 
        PendingMovementTargetPositions = MergeMovementTargetPositions(this.currentLogicalStartPosition, this.currentLogicalEndPosition,  
            this.Location, this.currentMovementFrame, this.currentMovementTotalFrame, this.PendingMovementTargetPositions,  
            pendingInfo, this.InterpolationStepLength, this.InterpolationStepCount, interpolationFrame, calcDistIn3d); 
 
        // Listeners get a position reset because the merged list replaces the segment they were
        // drawing.
        OnPositionSuddenlyChanged(); 
 
        // Setting the frame to 0 makes the next ProcessMovement load the first merged segment at
        // once. The rest of the old segment survives only as far as the merge blended it in.
        currentMovementFrame = 0; 
 
        if (this.currentMovementStatus != ESoldierMovementStatus.Moving) 
        { 
            this.currentMovementStatus = ESoldierMovementStatus.Moving; 
            OnMovementStateChanged(ESoldierMovementStatus.NoMovement, ESoldierMovementStatus.Moving); 
        } 
 
        // With changeActionState false the caller's own action state is kept.
        // ActionOnFindPathForMoveToAttack uses this.
        if (!changeActionState) 
        { 
            return; 
        } 
 
        // The state is chosen in this order: retreat, then debarkation, then waypoint following,
        // then plain MoveToPosition. Each switch is skipped when the soldier is already in that
        // status.
        if (inIsRetreating) 
        { 
            if (this.CurrentActionStatus != ESoldierActionStatus.Retreating) 
            { 
                SwitchActionStatus(ESoldierActionStatus.Retreating); 
            } 
        } 
        else if (isDebarkation) 
        { 
            if (this.CurrentActionStatus != ESoldierActionStatus.Debarkation) 
            { 
                SwitchActionStatus(ESoldierActionStatus.Debarkation); 
            } 
        } 
        else if (this.PendingWaypoints != null && 
            (this.PendingWaypoints.Count > 0 || this.IsFollowWaypointMove)) 
        { 
            if (this.CurrentActionStatus != ESoldierActionStatus.FollowWaypoints) 
            { 
                SwitchActionStatus(ESoldierActionStatus.FollowWaypoints); 
            } 
        } 
        else 
        { 
            if (this.CurrentActionStatus != ESoldierActionStatus.MoveToPosition) 
            { 
                SwitchActionStatus(ESoldierActionStatus.MoveToPosition); 
            } 
        } 
    } 
 
    protected List<PendingMovementAndTotalFrame> MergeMovementTargetPositions(HundredfoldIntPosition startPos1, HundredfoldIntPosition endPos1, 
        HundredfoldIntPosition currentPos1, int currentFrame1, int totalFrame1, List<PendingMovementAndTotalFrame> list1, 
        List<PendingMovementAndTotalFrame> list2, int stepLength, int stepCount, int maxInterpolationFrame, bool calcDistIn3d) 
    { 
        // Blends the old motion into the new route: in up to stepCount steps of stepLength frames,
        // both paths advance frame by frame in step. Each step ends at a point between the
        // old-path position and the new-path position, weighted by list2Frame /
        // actualMaxInterpolationFrame. The rest of the new route is appended unchanged. With no
        // look-ahead the new route is returned as it is.
        if (maxInterpolationFrame <= 0) 
        { 
            return list2; 
        } 
 
        // Capacity only. Blended steps plus the rest of list2 can still grow past it.
        List<PendingMovementAndTotalFrame> resultList = new List<PendingMovementAndTotalFrame>(Math.Max(list1.Count, list2.Count) + stepCount); 
 
        // Index -1 on list1 means the segment still in progress, startPos1 to endPos1, which
        // currentFrame1 starts counting down. Index -1 on list2 means not started, and the first
        // LookForNextFrameWhenMerging call moves it to entry 0.
        int listIndex1 = -1;    // Points to the end position of the current Fraph in list1 being merged. 
        int listIndex2 = -1;    // Points to the end position of the current Fraph in list2 being merged. 
        int currentFrame2 = 0; 
        int totalFrame2 = 0; 
 
        int totalFrame = 0; 
        for (int index = 0; index < list2.Count; index++) 
        { 
            PendingMovementAndTotalFrame thisPending = list2[index]; 
            totalFrame += thisPending.TotalFrame; 
        } 
        // The blend never lasts longer than the new route. For example, a route of 10 frames with
        // a window of 24 blends over 10.
        int actualMaxInterpolationFrame = (totalFrame <= maxInterpolationFrame) ? totalFrame : maxInterpolationFrame; 
 
        int list1Frame = 0; 
        int list2Frame = 0; 
        bool shouldBreak = false; 
        // The old motion is empty only when no segment is in progress and nothing is queued. Then
        // only list2 advances, and each step starts from the present position.
        bool isList1Empty = ((currentFrame1 == 0) && (list1.Count == 0)) ? true : false; 
        bool isList2Empty = ((list2.Count == 0)) ? true : false; 
 
        HundredfoldIntPosition stepPos1 = currentPos1; 
        // Reading list2[0] needs a route with at least one segment, which StartMovementByRoute
        // always supplies.
        HundredfoldIntPosition startPos2 = list2[0].StartPosition; 
        for (int stepIndex = 0; stepIndex < stepCount; stepIndex++) 
        { 
            for (int frameIndex = 0; frameIndex < stepLength; frameIndex++) 
            { 
                // Once the window is used up, the remaining inner frames of this step do nothing,
                // and the outer loop stops after adding this step.
                if (!shouldBreak) 
                { 
                    if (!isList1Empty) 
                    { 
                        LookForNextFrameWhenMerging(ref currentFrame1, ref totalFrame1, list1, ref listIndex1); 
                        list1Frame++; 
 
                        isList1Empty = (listIndex1 >= list1.Count) ? true : false; 
                    } 
 
                    if (!isList2Empty) 
                    { 
                        LookForNextFrameWhenMerging(ref currentFrame2, ref totalFrame2, list2, ref listIndex2); 
                        list2Frame++; 
 
                        isList2Empty = (listIndex2 >= list2.Count) ? true : false; 
                    } 
 
                    // Both counters rise together while both lists last, and list1Frame stops once
                    // the old motion runs out, so list2Frame reaches the window first or at the
                    // same time.
                    shouldBreak = ((list1Frame >= actualMaxInterpolationFrame) || 
                                    ((list2Frame >= actualMaxInterpolationFrame))) ? true : false; 
                } 
            } 
 
            // move to next step 
            if (isList1Empty) 
            { 
                // The old motion has run out. The point is taken from its last segment at a
                // progress past that segment's total by the frames list2 has moved ahead of list1.
                if (listIndex1 == -1) 
                { 
                    stepPos1 = currentPos1; 
                } 
                else if (listIndex1 == 0) 
                { 
                    stepPos1 = LogicalCore.Lerp(startPos1, endPos1, 
                        this.currentMovementTotalFrame + (list2Frame - list1Frame), this.currentMovementTotalFrame); 
                } 
                else 
                { 
                    stepPos1 = LogicalCore.Lerp(list1[listIndex1 - 1].StartPosition, list1[listIndex1 - 1].EndPosition, 
                        list1[listIndex1 - 1].TotalFrame + (list2Frame - list1Frame), list1[listIndex1 - 1].TotalFrame); 
                } 
            } 
            else 
            { 
                // The old motion is still running. The point is its position at the present
                // progress through its current segment.
                if (listIndex1 == -1) 
                { 
                    stepPos1 = LogicalCore.Lerp(startPos1, endPos1, totalFrame1 - currentFrame1, totalFrame1); 
                } 
                else 
                { 
                    stepPos1 = LogicalCore.Lerp(list1[listIndex1].StartPosition, list1[listIndex1].EndPosition, totalFrame1 - currentFrame1, totalFrame1); 
                } 
            } 
 
            // The new route has run out, so its side of the blend is the end of its last segment.
            if (isList2Empty) 
            { 
                if (listIndex2 == -1) 
                { 
                    startPos2 = stepPos1; 
                } 
                else 
                { 
                    startPos2 = list2[listIndex2 - 1].EndPosition; 
                } 
            } 
            else 
            { 
                // Position on the new route at the present progress through its current segment.
                // After the loop this is also the start of the appended remainder.
                startPos2 = LogicalCore.Lerp(list2[listIndex2].StartPosition, list2[listIndex2].EndPosition, totalFrame2 - currentFrame2, totalFrame2); 
            } 
 
            PendingMovementAndTotalFrame tempPending = new PendingMovementAndTotalFrame(); 
            // Each blended step starts where the one before ended, and the first starts at the
            // soldier's location, so the chain has no gaps.
            tempPending.StartPosition = (stepIndex == 0) ? currentPos1 : resultList[stepIndex - 1].EndPosition; 
            // The weight grows by stepLength / window each step. With a window of 24 and steps of
            // 4, the first end point lies 4/24 of the way from the old path to the new, and the
            // sixth lies on the new path.
            tempPending.EndPosition = LogicalCore.Lerp(stepPos1, startPos2, list2Frame, actualMaxInterpolationFrame); 
 
            int distance; 
            if (calcDistIn3d) 
            { 
                distance = LogicalCore.Get3dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(tempPending.StartPosition, tempPending.EndPosition); 
            } 
            else 
            { 
                distance = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(tempPending.StartPosition, tempPending.EndPosition); 
            } 
 
            // A blended step lasts at least stepLength frames, and longer when its length at Speed
            // needs more. For example, 200 units at Speed 400 give 15 frames rather than 4.
            tempPending.TotalFrame = Math.Max(stepLength, (int)(distance * 30f / Speed + 0.5f)); 
            if (tempPending.TotalFrame == 0) 
            { 
                tempPending.TotalFrame = 1; 
            } 
 
            resultList.Add(tempPending); 
 
            // Also stops when both paths are used up before the window is spent.
            if (shouldBreak || (isList1Empty && isList2Empty)) 
            { 
                break; 
            } 
        } 
 
        // The rest of the new route follows: first the unfinished part of its current segment,
        // which keeps that segment's remaining frame count, then every later segment as it was.
        if (!isList2Empty) 
        { 
            if (currentFrame2 != 0) 
            { 
                PendingMovementAndTotalFrame tempPending = new PendingMovementAndTotalFrame(); 
                tempPending.StartPosition = startPos2; 
                tempPending.EndPosition = list2[listIndex2].EndPosition; 
                tempPending.TotalFrame = currentFrame2; 
                resultList.Add(tempPending); 
            } 
 
            // Segments after the current one are copied unchanged, including their original frame
            // counts.
            for (int index = listIndex2 + 1; index < list2.Count; index++) 
            { 
                resultList.Add(list2[index]); 
            } 
        } 
 
        return resultList; 
    } 
 
    protected void LookForNextFrameWhenMerging(ref int currentFrame, ref int totalFrame, List<PendingMovementAndTotalFrame> list, ref int listIndex) 
    { 
        // Moves the cursor one frame forward. For example, at frame 0 on index 0 it moves to index
        // 1, loads its total of 5 and leaves 4. Past the end the total is 0 and the frame becomes
        // -1, and the caller then finds the index at or beyond Count.
        if (currentFrame == 0) 
        { 
            listIndex++; 
            if (listIndex < list.Count) 
            { 
                totalFrame = list[listIndex].TotalFrame; 
            } 
            else 
            { 
                totalFrame = 0; 
            } 
            currentFrame = totalFrame; 
        } 
 
        // The frame is taken even when a new segment was just loaded, so loading counts as that
        // segment's first frame.
        currentFrame--; 
    } 
 
    public bool TestForTargetUnitMovingAttack(bool bHasReachedFormationGoalPos) 
    { 
        // Only a moving soldier with a target, which may stop at range or attack on the move, and
        // is in MoveToPosition or MoveAttacking, is tested. Only true says an action switch
        // happened.
        if (CurrentMovementStatus == ESoldierMovementStatus.Moving) 
        { 
            if (targetUnit != null) 
            { 
                if (stopMovingOnceEnteredAttackRange || isAttackingAllowedWhileMoving) 
                { 
                    // Other statuses manage their own attack transitions, so moving through them
                    // never triggers an attack from here.
                    if (CurrentActionStatus == ESoldierActionStatus.MoveToPosition || 
                        CurrentActionStatus == ESoldierActionStatus.MoveAttacking) 
                    { 
                        // 允许边走边打（才能打时才有效，只能打靠近的，不能管顶多少帧内有人靠近的） 
                        LogicalCore.AttackRangeTestResult attackRangeTestResult = TestIfTheSoldierCanAttackBuilding(targetUnit); 
                        if (attackRangeTestResult != LogicalCore.AttackRangeTestResult.NotWithinAttackRange) 
                        { 
                            // Big range. If we can attack the target, start attacking. Don't before that. 
                            if (attackRangeTestResult == LogicalCore.AttackRangeTestResult.WithinAttackRange) 
                            { 
                                // In full range without the stop rule nothing happens here, and
                                // the soldier keeps walking.
                                if (stopMovingOnceEnteredAttackRange) 
                                { 
                                    StopMovement(); 
                                    // A ranged soldier, or one that may skip the pre-attack step,
                                    // attacks standing at once. A melee soldier goes through
                                    // PreAttack first.
                                    if ((maxAttackRange > 0) || !IsNeedEnterPreAttackState) 
                                    { 
                                        if (CurrentActionStatus != ESoldierActionStatus.StandAttacking) 
                                        { 
                                            SwitchActionStatus(ESoldierActionStatus.StandAttacking); 
                                            return true; 
                                        } 
                                    } 
                                    else 
                                    { 
                                        if (CurrentActionStatus != ESoldierActionStatus.PreAttack) 
                                        { 
                                            SwitchActionStatus(ESoldierActionStatus.PreAttack); 
                                            return true; 
                                        } 
                                    } 
                                } 
                            } 
                            else if (attackRangeTestResult == LogicalCore.AttackRangeTestResult.WithinMaxAttackRange) 
                            { 
                                // Small range. It's a spear. We should start attack directly. 
                                if (CurrentActionStatus != ESoldierActionStatus.MoveAttacking) 
                                { 
                                    // In the outer range only, the soldier attacks without
                                    // stopping. The switch is skipped when it is already doing so.
                                    SwitchActionStatus(ESoldierActionStatus.MoveAttacking); 
                                    return true; 
                                } 
                            } 
                        } 
                    } 
                } 
            } 
        } 
 
        return false; 
    } 
 
    public void StopMovingToPosition() 
    { 
        // Fire in the hole 
        flarePos.P = -1; 
        // Acts only on a soldier that may not attack while moving: it stops it and then picks the
        // next state from how its formation move stands.
        flarePos.Q = -1; 
 
        if ((this.CurrentMovementStatus == ESoldierMovementStatus.Moving) && !IsAttackingAllowedWhileMoving) 
        { //停止路上，既禁止边移动边攻击的士兵，锁定目标 
            StopMovement(); 
 
            bool moveInFormationSucceed = true; 
 
            // In a formation move with a valid target, either the building's group gives a new
            // goal and the owner soldier it names is re-routed, or an attack range check decides.
            // Without a valid target the soldier goes to PostAttack.
            if (IsInFormationMove()) 
            { //回到队列移动 
                if ((targetUnit != null) && targetUnit.IsValidTarget()) 
                { 
                    bool bIsCurrentTargetRectAlreadyReached = false; 
                    if (targetUnit is LogicalBuilding) 
                    { 
                        LogicalSoldier formationOwner = null; 
                        HundredfoldIntPosition newGoalPos; 
                        // The group may name another soldier as owner. UpdateFormationMove then
                        // re-routes that soldier, forced, toward the new goal.
                        if ((targetUnit as LogicalBuilding).GetFormationGroup().TargetReachedGoalPos(this, out formationOwner, out newGoalPos)) 
                        { 
                            if (UpdateFormationMove(formationOwner, null, newGoalPos, true)) 
                            { 
                                bIsCurrentTargetRectAlreadyReached = true; 
                            } 
                        } 
                    } 
                     
                    if (!bIsCurrentTargetRectAlreadyReached) 
                    { 
                        LogicalCore.AttackRangeTestResult attackRangeTestResult = TestIfTheSoldierCanAttackBuilding(targetUnit); 
                        if (attackRangeTestResult != LogicalCore.AttackRangeTestResult.NotWithinAttackRange) 
                        { 
                            moveInFormationSucceed = false; 
                            // In range, the move ends here without looking for a target. A melee
                            // soldier must be able to enter PreAttack, and a failed switch is
                            // logged. A ranged soldier keeps its present state.
                            if ((maxAttackRange == 0) && !SwitchActionStatus(ESoldierActionStatus.PreAttack)) 
                            { 
                                WICore.InternalError(string.Format("FormationMove, failed switching to PreAttack, the current action status is {0}", CurrentActionStatus)); 
                            } 
                        } 
                    } 
                    else 
                    { 
                        moveInFormationSucceed = false; 
                    } 
                } 
                else 
                { 
                    // The flag stays true after this branch, so the soldier goes through
                    // PostAttack and then on to LookingForTarget below.
                    SwitchActionStatus(ESoldierActionStatus.PostAttack); 
                } 
            } 
 
            if (moveInFormationSucceed) 
            { 
                // The first enabled flare is remembered only when the soldier leaves a plain move
                // to position.
                if (CurrentActionStatus == ESoldierActionStatus.MoveToPosition) 
                { 
                    List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList(); 
                    for (int i = 0; i < actorList.Count; i++) 
                    { 
                        LogicalActor actor = actorList[i]; 
                        if (actor is LogicalFlare) 
                        { 
                            LogicalFlare flare = actor as LogicalFlare; 
                            if (flare.IsEnable()) 
                            { 
                                effectedFlare = flare; 
                                break; 
                            } 
                        } 
                    } 
                } 
 
                // Reached when no formation move was active, when the target was out of range, or
                // after the PostAttack branch above.
                SwitchActionStatus(ESoldierActionStatus.LookingForTarget); 
            } 
        } 
    } 
 
    public void StartFormationMove(bool bIsFlareForceAttack = false) 
    { 
        // First frees this soldier's formation slot at the building it attacked before, then asks
        // the new target building's group for a goal and routes there. With no goal given it
        // attacks in place when already in range.
        WIProfiler.BeginSample("StartFormationMove"); 
 
        // 已经打一个接一个换到不同角度的目标的处理 
        if (previousTarget != null) 
        { 
            // Only a building target holds a formation slot. Leaving it also clears this soldier's
            // own formation goal, so the next route is taken as a fresh formation move.
            LogicalBuilding previousTargetBuilding = previousTarget as LogicalBuilding; 
            if (previousTargetBuilding != null) 
            { 
                // 到达既定目的，下面另调度队型坐标。 
                previousTargetBuilding.GetFormationGroup().TargetCancel(this); 
 
                // Make the soyldier start its own formation move. 
                targetFormationPos.P = -1; 
                targetFormationPos.Q = -1; 
            } 
        } 
 
        // A target that is not a building gets no formation handling here.
        if (targetUnit != null) 
        { 
            LogicalBuilding targetBuilding = targetUnit as LogicalBuilding; 
 
            if (targetBuilding != null) 
            { 
                HundredfoldIntPosition goalPosition; 
                // Given a goal, the route starts from this soldier. The flare flag decides whether
                // the path is searched now or queued.
                if (targetBuilding.GetFormationGroup().TargetSelected(this, out goalPosition)) 
                { // New target building has been found, update others' route 
                    UpdateFormationMove(this, targetBuilding, goalPosition, false, bIsFlareForceAttack); 
                } 
                else 
                { 
                    // No goal was given: a soldier already in range stops and attacks standing, or
                    // only turns toward the target when it is already doing so.
                    if (TestIfTheSoldierCanAttackBuilding(this.Location, targetUnit) == LogicalCore.AttackRangeTestResult.WithinAttackRange) 
                    { 
                        // Attack target directly. 
                        if (CurrentActionStatus != ESoldierActionStatus.StandAttacking) 
                        { 
                            StopMovement(); 
                            SwitchActionStatus(ESoldierActionStatus.StandAttacking); 
                        } 
                        else 
                        { 
                            // Already attacking standing: only the facing is updated toward the
                            // target.
                            this.UpdateSoldierDirection(Location, targetUnit.Location); 
                        } 
                    } 
                    else 
                    { 
                        WICore.GeneralWarning(string.Format("StartFormationMove, soldier [{0}] can't TargetSelected {1}", ActorId.ToString(), targetUnit.ToString())); 
                    } 
                } 
            } 
        } 
 
        WIProfiler.EndSample(); 
    } 
 
    private void UpdateFormationMoveForFlare(LogicalBuilding formationOwner, HundredfoldIntPosition goalPosition) 
    { 
        // The look-ahead point is the start, and the search is queued.
        // ActionOnFindPathForFormationMove gets the building as extra info and applies the route
        // later.
        int interpolationFrame = 0; 
        HundredfoldIntPosition startPosition = this.Location; 
        startPosition = GetStartPositionForNextRoute(out interpolationFrame); 
        LogicalWorld.Instance.Game.PathFindingEnqueue(this, startPosition, goalPosition, ActionOnFindPathForFormationMove, formationOwner); 
    } 
 
    private bool UpdateFormationMove(LogicalSoldier source, LogicalBuilding formationOwner, HundredfoldIntPosition goalPosition, bool bForced = false, bool bIsFlareForceAttack = false) 
    {              
        // The source can be another soldier, named by the building's group, and every route change
        // below is made on source. It returns false only when the immediate search fails.
        bool updateSucceeded = true; 
 
        int interpolationFrame = 0; 
        HundredfoldIntPosition startPosition = source.Location; 
 
        // A flare-forced move of this soldier skips the immediate search and queues a path
        // instead.
        if (bIsFlareForceAttack && source == this) 
        { // 手榴弹攻击建筑时，不需要对路径进行中间点插值，因为很短，并且动画有问题，建议强制更新的源头不被转向 
            UpdateFormationMoveForFlare(formationOwner, goalPosition); 
            return true; 
        } 
 
        // For a flare-forced move of another soldier, the route starts from that soldier's
        // look-ahead point with blending. Otherwise it starts from its location, with no blending.
        if (bIsFlareForceAttack) 
        { 
            startPosition = source.GetStartPositionForNextRoute(out interpolationFrame); 
        } 
 
        // Find path immediately. 
        if (LogicalWorld.Instance.Game.FindPathImmediately(startPosition, goalPosition, ref LogicalGame.TempImmediatePathFindingResult)) 
        { 
            // Query path successed. 
            if (bForced || (source.TargetFormationPos.P == -1 && source.TargetFormationPos.Q == -1)) 
            { 
                // A forced move, or a source not yet in formation, passes the building only to a
                // ranged soldier and null to a melee one. A source already in formation always
                // gets the building.
                if (source.maxAttackRange > 0) 
                { 
                    source.SetFormationRouteInfo(LogicalGame.TempImmediatePathFindingResult, goalPosition, interpolationFrame, 0, formationOwner); 
                } 
                else 
                { 
                    source.SetFormationRouteInfo(LogicalGame.TempImmediatePathFindingResult, goalPosition, interpolationFrame, 0, null); 
                } 
            } 
            else 
            {  //强制更新的时候，不能更改正常的移动方向 
                source.SetFormationRouteInfo(LogicalGame.TempImmediatePathFindingResult, goalPosition, interpolationFrame, 0, formationOwner); 
            } 
        } 
        else 
        { 
            // On failure nothing is changed and the caller learns of it from the result.
            updateSucceeded = false; 
            // Area types are looked up with S / 100 first and R / 100 second. For example, R 1250
            // and S 830 look up (8, 12).
            WICore.GeneralWarning(string.Format("UpdateFormationMove, soldier {0} can't find path from {1}({3}), to {2}({4})...", 
                                                source.ActorId, source.Location, goalPosition, 
                                                LogicalMapLoader.Instance.GetAreaTypeAt(source.Location.S / 100, 
                                                                                        source.Location.R / 100), 
                                                LogicalMapLoader.Instance.GetAreaTypeAt(goalPosition.S / 100, 
                                                                                        goalPosition.R / 100))); 
        } 
        return updateSucceeded; 
    } 
 
    public bool IsInFormationMove() 
    { 
        // Both grid coordinates have to equal -1. Any other pair means a formation goal is set.
        if (targetFormationPos.P == -1 && targetFormationPos.Q == -1) 
        { 
            return false; 
        } 
 
        return true; 
    } 
 
    public void SetFormationRouteInfo(List<HundredfoldIntPosition> findPathResult, HundredfoldIntPosition goalPos, int interpolationFrame, int inFormationToleranceRadius, LogicalUnit inTargetUnit) 
    { 
        // The goal is kept both as a point and as its grid cell. The cell, being set, marks the
        // soldier as in a formation move.
        targetFormationLocation = goalPos; 
        targetFormationPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(targetFormationLocation); 
        FormationToleranceRadius = inFormationToleranceRadius; 
 
        bool isAttackWhileWalking = false; 
        // Only a ranged soldier may attack while walking to its formation goal.
        if (this.maxAttackRange > 0) 
        { 
            isAttackWhileWalking = true; 
        } 
 
        // This goes through the full route start, so the stun and retreat guards, the merge and
        // the action state choice all apply.
        StartMovementByRoute(findPathResult, interpolationFrame, inTargetUnit, isAttackWhileWalking); 
    } 
 
    public void ClearFormationRouteInfo() 
    { 
        // Marks the soldier as not in formation. IsInFormationMove and the formation reached check
        // then return false.
        targetFormationPos.P = -1; 
        targetFormationPos.Q = -1; 
    } 
 
    public bool IsReachedForamtionGoalPos() 
    { 
        if (!IsInFormationMove()) { return false; } 
 
        // Compares squared distances, so no square root is needed. For example, a tolerance of 50
        // and an offset of (30, 40) give 2500 against 2500, which counts as reached.
        int distanceSquare = (targetFormationLocation.R - this.Location.R) * (targetFormationLocation.R - this.Location.R) 
            + (targetFormationLocation.S - this.Location.S) * (targetFormationLocation.S - this.Location.S); 
        if ((FormationToleranceRadius * FormationToleranceRadius) >= distanceSquare) 
        { 
            return true; 
        } 
        else 
        { 
            return false; 
        } 
    } 
 
    protected virtual void OnActionStateChanged(ESoldierActionStatus fromStatus, ESoldierActionStatus toStatus) 
    { 
        if (this.EventActionStatusChanged != null) 
        { 
            this.EventActionStatusChanged(this, fromStatus, toStatus); 
        } 
    } 
 
    public LogicalCore.AttackRangeTestResult TestIfTheSoldierCanAttackBuilding(HundredfoldIntPosition attackerTestPos, LogicalUnit logicalUnit) 
    { 
         // The target's radius is its blocking width times 50, so a width of 3 gives 150. A null
         // unit is never in range.
         if (logicalUnit != null) 
         { 
            return LogicalCore.TestIfCanAttackUnitInRadius( 
                        logicalUnit.Location.R, 
                        logicalUnit.Location.S, 
                        logicalUnit.GetBlockingWidth() * 50, 
                        attackerTestPos.R, 
                        attackerTestPos.S, 
                        attackRange, maxAttackRange); 
        } 
 
        return LogicalCore.AttackRangeTestResult.NotWithinAttackRange; 
    } 
 
    protected LogicalCore.AttackRangeTestResult TestIfTheSoldierCanAttackBuilding(LogicalUnit logicalUnit) 
    { 
        // Same test from the soldier's present location.
        return this.TestIfTheSoldierCanAttackBuilding(this.Location, logicalUnit); 
    } 
 
    public LogicalCore.AttackRangeTestResult TestIfTheSoldierCanAttackSoldier(LogicalUnit logicalUnit) 
    { 
        // Measures from centre to centre with no target radius, and both bounds include their
        // limit. The unit must not be null, since no check is made.
        int distanceSquare = (this.Location - logicalUnit.Location).Get2dLengthSquared(); 
        if (distanceSquare <= (this.attackRange * this.attackRange)) 
        { 
            return LogicalCore.AttackRangeTestResult.WithinAttackRange; 
        } 
        else if ((this.maxAttackRange > 0) && (distanceSquare <= (this.maxAttackRange * this.maxAttackRange))) 
        { // Another target in maximum attack range.  
            return LogicalCore.AttackRangeTestResult.WithinMaxAttackRange; 
        } 
 
        return LogicalCore.AttackRangeTestResult.NotWithinAttackRange; 
    } 
 
    public sealed override bool CanStartFire() 
    { 
        // A medic ignores smoke. The cooldown in frames is attackSpeed * 30 / 1000, and more than
        // that must have passed, so attackSpeed 1000 needs 31 frames. A true result records this
        // frame, so calling this starts the next cooldown.
        bool result = (!IsInSmoke() || (this is LogicalMedic)) && !IsStunned() && (LogicalWorld.Instance.FrameCount - lastAttackFrame) > ((this.attackSpeed * 30) / 1000); 
        if (result) 
        { 
            lastAttackFrame = LogicalWorld.Instance.FrameCount; 
        } 
        return result; 
    } 
 
    public virtual void OnFire() 
    { 
        OnStartFire(); 
        isBeginAttacking = true; 
    } 
 
    public virtual void OnStopFire() 
    { 
        isBeginAttacking = false; 
        curAttackingFrame = 0; 
    } 
 
    void ProcessDelayAttacking() 
    { 
        // Runs every tick from Tick, outside the slot check. With realAttackingFrame 6 the shot
        // fires on the sixth tick after OnFire, and with 1 or less it fires on the next tick.
        if (isBeginAttacking) 
        { 
            curAttackingFrame += 1; 
            // Counting stops after the shot, so one OnFire gives one RealFire unless OnFire is
            // called again.
            if (curAttackingFrame >= realAttackingFrame) 
            { 
                WIProfiler.BeginSample("LogicalSoldier RealFire"); 
                RealFire(); 
                WIProfiler.EndSample(); 
 
                curAttackingFrame = 0; 
                isBeginAttacking = false; 
            } 
        } 
    } 
 
    protected override void ComputeProjecttileFirePos(HundredfoldIntPosition spawnPos, out HundredfoldIntPosition planePos, out int height) 
    { 
        // The fire position is the spawn point moved by the facing's socket offset, with Z added
        // to R and X added to S. Y becomes the height, and every part is cut to a whole number.
        planePos = new HundredfoldIntPosition(0, 0, 0); 
        vector offset = new vector(0.0f, 0.0f, 0.0f); 
 
        offset = GetSoldierFireOffset(); 
        planePos = spawnPos + new HundredfoldIntPosition((int)offset.Z, (int)offset.X); 
        height = (int)offset.Y; 
    } 
 
    protected virtual void RealFire() 
    { 
    } 
 
    public override bool CheckInProjectileRange(int attackRange, HundredfoldIntPosition projectilePos) 
    { 
        int distanceSquare = (this.Location.R - projectilePos.R) * (this.Location.R - projectilePos.R) 
            + (this.Location.S - projectilePos.S) * (this.Location.S - projectilePos.S); 
        // A strict test: a projectile exactly at range does not count.
        if (distanceSquare < (attackRange * attackRange)) 
        { 
            return true; 
        } 
 
        return false; 
    } 
 
    public override bool CanEffectedByFlare() 
    { 
        // Debarking or stunned soldiers are not affected by flares, so OnSearchWayToFlarePos
        // leaves them alone.
        if (this.CurrentActionStatus == ESoldierActionStatus.Debarkation || 
            this.stunned == true) 
        { // Don't attack someone get rid of the transporter 
            return false; 
        } 
 
        return true; 
    } 
 
    public void SetInSmoke(bool newInSmoke) { 
        bool oldInSmoke = IsInSmoke(); 
        // Each leave takes one away, but the count never drops below 0, so leaving without
        // entering is harmless.
        inSmoke = Math.Max(inSmoke + (newInSmoke ? 1 : -1), 0); 
        // Listeners hear only when the soldier crosses between hidden and visible, not on every
        // change of the count.
        if (IsInSmoke() != oldInSmoke) { 
            NotifyInSmokeStateChanged(); 
        } 
    } 
 
 
    public void TakeFlameEffectDamage(LogicalUnit attacker) 
    { 
        // Already got a debuff. 
        LogicalFlameEffectModule Module = FindModule(typeof(LogicalFlameEffectModule)) as LogicalFlameEffectModule; 
        // The first hit creates a module that sleeps for five seconds' worth of frames and carries
        // the attacker's damage over five seconds. A later hit sets the existing module's awake
        // frame to the next frame.
        if (Module == null) 
        { 
            int sleepTime = LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(LogicalGame.FiveSeconds); 
            Module = CreateUpdateModule(typeof(LogicalFlameEffectModule), this, sleepTime) as LogicalFlameEffectModule; 
            Module.TotalDamage = attacker.DamageOverFiveSeconds; 
        } 
        else 
        { 
            // Refresh duration. 
            Module.SetAwakeFrame(LogicalWorld.Instance.FrameCount + 1); 
        } 
 
        // Deal 1 frame damage. 
        DamageInfo damageInfo = new DamageInfo(); 
        damageInfo.damageSource = attacker; 
        // Integer damage for one frame. For example, damage 50 and attackSpeed 200 give 50 * 200 /
        // 1000 = 10.
        damageInfo.damage = attacker.damage * attacker.attackSpeed / 1000; // 1 frame damage 
        TakeDamage(damageInfo); 
 
        if (this.EventTakeEffectDamage != null) 
        { 
            EventTakeEffectDamage(attacker); 
        } 
    } 
 
    public void StopTakeEffectDamage() 
    { 
        if (this.EventStopTakeEffectDamage != null) 
        { 
            this.EventStopTakeEffectDamage(); 
        } 
    } 
 
    public override void TakeDamage(DamageInfo info) 
    { 
        base.TakeDamage(info); 
        ProcessInOutWoundedList(); 
    } 
 
    private void ProcessInOutWoundedList() 
    { 
        // Keeps each soldier in the game's wounded list at most once: in while alive and hurt, out
        // when dead or back to full health.
        if (!IsDead() && IsDamaged()) 
        { 
            //已有伤检查 
            if (!LogicalWorld.Instance.Game.WoundedList.Contains(this)) 
            { 
                LogicalWorld.Instance.Game.WoundedList.Add(this); 
            } 
        } 
        else if (IsDead() || IsHealthy()) 
        { 
            //回满血，或者挂了 
            if (LogicalWorld.Instance.Game.WoundedList.Contains(this)) 
            { 
                LogicalWorld.Instance.Game.WoundedList.Remove(this); 
            } 
        } 
    } 
 
    public override bool IsShouldBeSelected() 
    { 
        return false; 
    } 
 
    public HundredfoldIntPosition GetCurrentWalkingDir() 
    { 
        // Offset from the present location to the end of the current segment. It is zero when the
        // soldier stands on that end point.
        return this.currentLogicalEndPosition - this.Location; 
    } 
 
    protected override void OnTargetChanged(LogicalUnit inPreviousTarget) 
    { 
        base.OnTargetChanged(inPreviousTarget); 
 
        // Frees the formation slot at the old target building only while that building is still a
        // valid target, then clears this soldier's formation goal in every case.
        if (inPreviousTarget != null) 
        { 
            if (inPreviousTarget.IsValidTarget()) 
            { 
                if (inPreviousTarget is LogicalBuilding) 
                { 
                    LogicalBuilding inPreTargetBuilding = inPreviousTarget as LogicalBuilding; 
                    inPreTargetBuilding.GetFormationGroup().TargetCancel(this); 
                } 
            } 
        } 
 
        ClearFormationRouteInfo(); 
    } 
 
    public void OnFlareStarted(LogicalCore.DoubledGridPosition flarePosition, LogicalUnit targetLogicalUnit, bool isObstaclePos) 
    { 
        WIProfiler.BeginSample("LOnFlareStarted"); 
 
        // Records the flare and its target and cancels any delayed shot waiting to fire before
        // searching.
        isSearchingFlarePos = true; 
        flarePos = flarePosition; 
        targetWhenFlareTrigger = targetLogicalUnit; 
        // Only the started flag is cleared, not curAttackingFrame.
        isBeginAttacking = false; 
 
        OnSearchWayToFlarePos(isObstaclePos); 
        WIProfiler.EndSample(); 
    } 
 
    public void OnSearchWayToFlarePos(bool isObstaclePos) 
    { 
        // Runs once for each OnFlareStarted call.
        if (!isSearchingFlarePos) 
        { 
            return; 
        } 
        isSearchingFlarePos = false; 
 
        // Soldiers that are not valid, or can't be affected by flares, keep their present
        // behaviour.
        if ((IsValidTarget() == false) || (CanEffectedByFlare() == false)) 
        { // Current state doesn't need search new target. 
            return; 
        } 
 
        // With no trigger target, or one on team 1, the soldier walks to a free spot near the
        // flare. The path is queued with ActionOnFindPathForFlare as the callback, which clears
        // the soldier's target.
        if ((targetWhenFlareTrigger == null) || (targetWhenFlareTrigger.GetTeamNum() == 1)) 
        { 
            int interpolationFrame = 0; 
            HundredfoldIntPosition startPosition = this.Location; 
            startPosition = GetStartPositionForNextRoute(out interpolationFrame); 
 
            // When the flare is on an obstacle, the point is chosen next to that obstacle instead
            // of on the flare cell.
            HundredfoldIntPosition randomPosInFlarePos = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(flarePos); 
            if (!isObstaclePos) 
            { 
                // Otherwise, a random free cell within 2 grid cells of the flare and a random
                // point inside it.
                randomPosInFlarePos = LogicalCore.GetRandomPositionWithinDoubledGridLogically( 
                    LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(flarePos, 2)); 
            } 
            else 
            { 
                // Finds the free cell of the obstacle nearest the soldier. If that cell is blocked
                // after all, it falls back to the free point farthest from the soldier, then picks
                // a random point within 1 cell of it.
                HundredfoldIntPosition doubleFlarePosInPosition = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(flarePos); 
                LogicalUnit grid = LogicalWorld.Instance.Game.GetObstacleAtPos(doubleFlarePosInPosition); 
                if (grid != null) 
                { 
                    LogicalCore.DoubledGridPosition startGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(Location); 
                    LogicalCore.DoubledGridPosition nonBlockingGridPos = LogicalCore.GetNearestNonBlockingGrid(grid, startGridPos); 
                    randomPosInFlarePos = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(nonBlockingGridPos); 
                    // A second blocked check, on the cell returned by the nearest-cell search.
                    if (LogicalNaviGrid.Instance.IsBlockedAt(nonBlockingGridPos.P, nonBlockingGridPos.Q)) 
                    { 
                        randomPosInFlarePos = LogicalCore.GetFarthestNonBlockingGrid(randomPosInFlarePos, this.Location); 
                        nonBlockingGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(randomPosInFlarePos); 
                    } 
                    randomPosInFlarePos = LogicalCore.GetRandomPositionWithinDoubledGridLogically( 
                        LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(nonBlockingGridPos, 1)); 
                } 
            } 
 
            if (flareFindingPathResult.Count != 0) 
            { 
                flareFindingPathResult.Clear(); 
            } 
            // No extra info is passed, so the callback sets a null target and the soldier walks
            // without a target.
            LogicalWorld.Instance.Game.PathFindingEnqueue(this, startPosition, randomPosInFlarePos, ActionOnFindPathForFlare); 
        } 
        else if (targetWhenFlareTrigger is LogicalBuilding) 
        {// 攻击建筑时，拉火一定不让士兵停到目标建筑内部 
            // A building trigger target takes over as the target only when it differs from the
            // present one, and the formation move is run with the flare flag.
            if (targetWhenFlareTrigger != targetUnit) 
            {// 这样用可以使效果很好，但是没有调查清楚是为什么可以这样用 
                SetTargetUnit(targetWhenFlareTrigger); 
                StartFormationMove(true); 
            } 
        } 
        else if (targetWhenFlareTrigger is LogicalSoldier && targetWhenFlareTrigger.GetTeamNum() == 0) 
        {// 拉火点有蓝方士兵时，同样应该冲过去，转入MoveToAttack状态 
            if (targetWhenFlareTrigger != targetUnit) 
            {// 这样用可以使效果很好，但是没有调查清楚是为什么可以这样用 
                SetTargetUnit(targetWhenFlareTrigger); 
                // An enemy soldier at the flare is chased: the soldier gets it as target and
                // enters MoveToAttack, which is told to go on to LookingForTarget.
                SwitchActionStatus(ESoldierActionStatus.MoveToAttack, 
                                    ESoldierActionStatus.None, ESoldierActionStatus.LookingForTarget); 
            } 
        } 
        else 
        {//攻击士兵，拉火会让位移到其身边，结束后仍然会攻击士兵或建筑 
            // Any other trigger target: the path goes to a free cell next to that unit rather than
            // to the flare. The unit is passed as extra info, so the callback makes it the target.
            int interpolationFrame = 0; 
            HundredfoldIntPosition startPosition = this.Location; 
 
            startPosition = GetStartPositionForNextRoute(out interpolationFrame); 
            // The nearest free cell to the target, measured from the soldier's cell, then a random
            // point inside it.
            HundredfoldIntPosition randomPosAroundFlarePos = 
                LogicalCore.GetRandomPositionWithinDoubledGridLogically( 
                LogicalCore.GetNearestNonBlockingGrid(targetWhenFlareTrigger, LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(this.Location)));    // Unlike other case, we target to the soldier rather than the position. 
 
            if (flareFindingPathResult.Count != 0) 
            { 
                flareFindingPathResult.Clear(); 
            } 
 
            LogicalWorld.Instance.Game.PathFindingEnqueue(this, startPosition, randomPosAroundFlarePos, ActionOnFindPathForFlare, targetWhenFlareTrigger); 
        } 
    } 
 
    public void OnFlareEnded() 
    { 
        // The trigger target is always dropped, but the rest is skipped when flarePos was already
        // cleared.
        targetWhenFlareTrigger = null; 
        //如果该纬度的坐标没有改变，说明已经没有受到flare的影响，无须将目标取消了 
        if (flarePos.P == -1 && flarePos.Q == -1) 
        { 
            return; 
        } 
 
        // Retreating or formation-moving soldiers keep their route. Others look for a new target,
        // unless they are standing and attacking a valid target.
        if ((IsValidTarget()) && 
            (!isRetreatMove) && 
            (!this.IsInFormationMove())) 
        { 
            // A soldier attacking standing with a valid target is left alone.
            if (targetUnit == null || targetUnit.IsValidTarget() == false || CurrentActionStatus != ESoldierActionStatus.StandAttacking) 
            { 
                if (CurrentActionStatus != ESoldierActionStatus.LookingForTarget) 
                { 
                    StopMovement(); 
                    SwitchActionStatus(ESoldierActionStatus.LookingForTarget); 
                } 
            } 
        } 
    } 
 
    public void AddFollowWaypointsBehavior(Queue<HundredfoldIntPosition> inWaypoints, bool canAttackUnitWithinRange = false) 
    { 
        // Creates a behaviour module for this soldier and gives it the waypoints and the attack
        // rule. The module drives the walk from then on.
        LogicalFollowWaypointsBehavior behavior = this.CreateBehaviorModule(typeof(LogicalFollowWaypointsBehavior), this, true) as LogicalFollowWaypointsBehavior; 
        behavior.SetWaypoints(inWaypoints); 
        behavior.CanAttackUnitWithinRange = canAttackUnitWithinRange; 
    } 
 
    public void StartWaypointMove(Queue<HundredfoldIntPosition> inWaypoints, bool canAttackUnitWithinRange = false) 
    { 
        // The queue is made on first use and cleared on later calls, so a new call replaces any
        // waypoints left over.
        if (pendingWaypoints == null) 
        { 
            pendingWaypoints = new Queue<HundredfoldIntPosition>(); 
        } 
 
        // The caller's queue is emptied into this soldier's own, so the caller ends up with an
        // empty queue.
        pendingWaypoints.Clear(); 
        while (inWaypoints.Count > 0) 
        { 
            HundredfoldIntPosition thisWaypoint = inWaypoints.Peek(); 
            pendingWaypoints.Enqueue(thisWaypoint); 
            inWaypoints.Dequeue(); 
        } 
 
        // An empty queue only logs a warning and clears the waypoint flag.
        if (pendingWaypoints.Count > 0) 
        { 
            if (BeginNextWaypointMove()) 
            { 
                isFollowWaypointMove = true; 
                if (logicalFollowWaypointsState != null) 
                { 
                    logicalFollowWaypointsState.CanAttackUnitWithinRange = canAttackUnitWithinRange; 
                } 
            } 
        } 
        else 
        { 
            isFollowWaypointMove = false; 
            WICore.GeneralWarning(string.Format("StartWaypointMove pendingWaypoints.Count == 0")); 
        } 
    } 
 
    public bool BeginNextWaypointMove() 
    { 
        // A missing or empty queue ends waypoint following and returns false.
        if (pendingWaypoints == null || pendingWaypoints.Count == 0) 
        { // Called from behavior module. 
            isFollowWaypointMove = false; 
            return false; 
        } 
 
        // Set before the path search, so the waypoint flag is on even when the search below fails.
        isFollowWaypointMove = true; 
 
        HundredfoldIntPosition waypointPos = pendingWaypoints.Peek(); 
        // We need to find the nearest logical unit or position. Let's use the empty x on the r0 c0. 
        // This is because we don't need a precise landing spot yet, making the procedure easier. 
        LogicalCore.DoubledGridPosition doubledGridPosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(waypointPos); 
        // The waypoint is scattered to a random point in a free cell within 2 grid cells, so a
        // group sent to the same waypoint does not land on one spot.
        waypointPos = LogicalCore.GetRandomPositionWithinDoubledGridLogically( 
            LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(doubledGridPosition, 2)); 
 
        // The waypoint is removed only after a path is found. A failure leaves it at the front, so
        // the next call tries it again, and the method still returns true.
        if (LogicalWorld.Instance.Game.FindPathImmediately(this.Location, waypointPos, ref LogicalGame.TempImmediatePathFindingResult)) 
        { 
            pendingWaypoints.Dequeue(); 
            StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult, 0, null, false); 
        } 
        else 
        { 
            WICore.GeneralWarning(string.Format("BeginNextWaypointMove FindPathByPosition failed ,with next waypoint {0}", waypointPos.ToString())); 
        } 
 
        // True means a waypoint was there to try, not that the move started.
        return true; 
    } 
 
    protected override HundredfoldIntPosition GetHitPos() 
    { 
        // Sets where the hit lands for the current target: near a building's edge, or on a
        // soldier's position. For any other target it returns a default-constructed position.
        LogicalCore.DoubledGridPosition thisPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(Location); 
        HundredfoldIntPosition attackPos = new HundredfoldIntPosition(); 
        // For a building: the free cell nearest the soldier, pushed toward the building by
        // CalcAttackerHitForwardPos, then moved to a random point within 25.
        if (targetUnit is LogicalBuilding) 
        { 
            LogicalCore.DoubledGridPosition gritPos = LogicalCore.GetNearestNonBlockingGrid(targetUnit, thisPos); 
 
            attackPos = CalcAttackerHitForwardPos(targetUnit as LogicalBuilding, this, LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(gritPos)); 
            attackPos = LogicalCore.GetRandomPositionWithinRadiusLogically(attackPos, 25); 
        } 
        else if (targetUnit is LogicalSoldier) 
        { 
            attackPos = targetUnit.Location; 
        } 
        return attackPos; 
    } 
 
    public HundredfoldIntPosition CalcAttackerHitForwardPos(LogicalBuilding building, LogicalSoldier inAttacker, HundredfoldIntPosition curPos) 
    { 
        // Without a building or attacker the position is returned unchanged.
        if (building == null || inAttacker == null) 
        { 
            return curPos; 
        } 
 
        // Push distance is 50, or 100 for buildings at least 3 wide, and it is scaled by facing:
        // none for SD_DownRight, half for SD_Down and SD_Right, one and a half for SD_UpRight and
        // SD_DownLeft, full for SD_Up and SD_Left, double for SD_UpLeft.
        int dis = 50; 
        if (building.GetBlockingWidth() >= 3) 
        { 
            dis = 100; 
        } 
 
        if (inAttacker.SoldierDirection == ESoldierDirection.SD_DownRight) 
        { 
            dis = 0; 
        } 
        else if (inAttacker.SoldierDirection == ESoldierDirection.SD_Down) 
        { 
            dis = (int)(0.5f * dis); 
        } 
        else if (inAttacker.SoldierDirection == ESoldierDirection.SD_Right) 
        { 
            dis = (int)(0.5f * dis); 
        } 
        else if (inAttacker.SoldierDirection == ESoldierDirection.SD_UpRight || inAttacker.SoldierDirection == ESoldierDirection.SD_DownLeft) 
        { 
            dis = (int)(1.5f * dis); 
        } 
        else if (inAttacker.SoldierDirection == ESoldierDirection.SD_Up || inAttacker.SoldierDirection == ESoldierDirection.SD_Left) 
        { 
            ; 
        } 
        else if (inAttacker.SoldierDirection == ESoldierDirection.SD_UpLeft) 
        { 
            dis = (int)(2.0f * dis); 
        } 
 
        // The direction is the unit vector from attacker to building. For example, a 200 push
        // along (0.6, 0.8) adds 120 to R and 160 to S.
        vector other = new vector(inAttacker.Location); 
        vector me = new vector(building.Location); 
        vector otherToMe = me - other; 
        otherToMe.Normalize(1e-8f); 
 
        curPos.R = curPos.R + (int)(otherToMe.X * dis); 
        curPos.S = curPos.S + (int)(otherToMe.Y * dis); 
 
        return curPos; 
    } 
 
    public virtual void PlayVictoryAnimation() 
    { 
        OnPlayAnimation("victory", 0, ""); 
    } 
 
    public virtual void PlayLoopVictoryAnimation() 
    { 
        OnPlayAnimation("loopVictory", 0, ""); 
    } 
 
    public override void OnMatchEnd() 
    { 
        // Soldiers not already idle go to Idle. The loop victory animation plays only on that
        // path, and only for a finished battle that was won.
        if (CurrentActionStatus != ESoldierActionStatus.Idle) 
        { 
            SwitchActionStatus(ESoldierActionStatus.Idle); 
 
            if ((LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BattleEnded) && 
                (LogicalWorld.Instance.Game.MatchResult == EMatchResult.MR_Victory)) 
            { 
                PlayLoopVictoryAnimation(); 
            } 
        } 
 
        base.OnMatchEnd(); 
    } 
 
    public virtual int GetGuardRadius() 
    { 
        return attackRange; 
    } 
 
    # region action 
    /// <summary>
    /// Has the path-finding callback signature and an empty body.
    /// </summary>
    public void DemoAction(EFindPathSummary summary, List<HundredfoldIntPosition> result, HundredfoldIntPosition startPos, HundredfoldIntPosition endPos, object extraInfo) 
    { 
    } 
 
    public void ActionOnFindPathForLanding(EFindPathSummary summary, 
                                           List<HundredfoldIntPosition> result, 
                                           HundredfoldIntPosition startPos, 
                                           HundredfoldIntPosition endPos, 
                                           object extraInfo) 
    { 
        // Found: the route is walked as a debarkation with distances measured in 3D. Failed: the
        // soldier is moved straight to the end point and starts looking for a target.
        if (summary == EFindPathSummary.Found) 
        { 
            StartMovementByRoute(result, 
            0, 
            null, 
            false, false, true, true); 
        } 
        else if (summary == EFindPathSummary.Failed) 
        { 
            // The teleport clears any movement, so LookingForTarget starts from the end point.
            FarMove(endPos); 
            SwitchActionStatus(ESoldierActionStatus.LookingForTarget); 
        } 
        else 
        { 
            WICore.GeneralWarning("ActionOnFindPathForLanding Called when the path finding is still inQueue!"); 
        } 
    } 
 
    public void ActionOnFindPathForFlare(EFindPathSummary summary, 
                                         List<HundredfoldIntPosition> result, 
                                         HundredfoldIntPosition startPos, 
                                         HundredfoldIntPosition endPos, 
                                         object extraInfo) 
    { 
            // The look-ahead call is made only for its frame count, which sets how much the new
            // route is blended.
            if (summary == EFindPathSummary.Found) 
            { 
                int interpolationFrame = 0; 
                GetStartPositionForNextRoute(out interpolationFrame); 
 
                flareFindingPathResult.Clear(); 
                // The result is copied into this soldier's own buffer before the route starts from
                // it.
                flareFindingPathResult.AddRange(result); 
 
                LogicalUnit targetLogicalUnit = null; 
                if (extraInfo != null) 
                { 
                    targetLogicalUnit = extraInfo as LogicalUnit; 
                } 
                // A null extra info clears the target, so a flare walk toward a point has no
                // target.
                SetTargetUnit(targetLogicalUnit); 
                StartMovementByRoute(flareFindingPathResult, interpolationFrame, targetLogicalUnit, false); 
            } 
            else if (summary == EFindPathSummary.Failed) 
            { 
                WICore.GeneralWarning(string.Format("ActionOnFindPathForFlare find path failed, soldier is {0} ", ToString())); 
            } 
            else 
            { 
                WICore.GeneralWarning("ActionOnFindPathForFlare Called when the path finding is still inQueue!"); 
            } 
    } 
 
    public void ActionOnFindPathForRetreating(EFindPathSummary summary, 
                                               List<HundredfoldIntPosition> result, 
                                               HundredfoldIntPosition startPos, 
                                               HundredfoldIntPosition endPos, 
                                               object extraInfo) 
    { 
            // Found routes of 3 or more points may lose their second-to-last point when it lies
            // within 200 of the transporter's landing line. Then the final goal from extra info is
            // added.
            if (summary == EFindPathSummary.Found) 
            { 
                if (result.Count >= 3) 
                { 
                    // The deployment group ID is used as the index into the game's transporter
                    // list.
                    LogicalTransporter transporter = LogicalWorld.Instance.Game.LogicalTransporters[DeploymentGroupId]; 
                    HundredfoldIntPosition startLandingPosition = new HundredfoldIntPosition(); 
                    HundredfoldIntPosition endLandingPosition = new HundredfoldIntPosition(); 
                    if (transporter.GetLandingLine(endPos, out startLandingPosition, out endLandingPosition)) 
                    { 
                        HundredfoldIntPosition pos = result[result.Count - 2]; 
                        int dis = LogicalCore.CalcPoint2LineDist(pos, startLandingPosition, endLandingPosition); 
                        // The distance from that point to the landing line is measured before the
                        // point is removed.
                        if (dis < 200) 
                        { 
                            result.RemoveAt(result.Count - 2); 
                        } 
                    } 
                } 
 
                // The extra info is the goal passed by RetreatMove, unboxed here and added as the
                // last point.
                if (extraInfo != null) 
                { 
                    HundredfoldIntPosition finalPos = (HundredfoldIntPosition)extraInfo; 
                    result.Add(finalPos); 
                } 
 
                // Runs before the flag is set, because StartMovementByRoute returns at once during
                // a retreat.
                StartMovementByRoute(result, 0, null, false, true); 
            } 
            else if (summary == EFindPathSummary.Failed) 
            { 
                // On failure only an error is logged, with area types looked up by S / 100 and R /
                // 100.
                HundredfoldIntPosition finalPos = endPos; 
                if (extraInfo != null) 
                { 
                    finalPos = (HundredfoldIntPosition)extraInfo; 
                } 
 
                WICore.GeneralError(string.Format("RetreatMove error, {0}({4})/{1}({5})/{2}({6}), {3} can't find path.", 
                    startPos, endPos, finalPos, this.ToString(), 
                    LogicalMapLoader.Instance.GetAreaTypeAt(startPos.S / 100, 
                        startPos.R / 100), 
                        LogicalMapLoader.Instance.GetAreaTypeAt(endPos.S / 100, 
                        endPos.R / 100), 
                        LogicalMapLoader.Instance.GetAreaTypeAt(finalPos.S / 100, 
                        finalPos.R / 100))); 
            } 
            else 
            { 
                WICore.GeneralWarning("ActionOnFindPathForRetreating Called when the path finding is still inQueue!"); 
            } 
 
            // Set whatever the outcome, so RetreatMove does nothing on later calls even after a
            // failed search.
            this.isRetreatMove = true; 
    } 
 
    public void ActionOnFindPathForNextWayPoint(EFindPathSummary summary, 
                                                List<HundredfoldIntPosition> result, 
                                                HundredfoldIntPosition startPos, 
                                                HundredfoldIntPosition endPos, 
                                                object extraInfo) 
    { 
        if (summary == EFindPathSummary.Found) 
        { 
            // The waypoint is removed only when its path was found.
            pendingWaypoints.Dequeue(); 
            StartMovementByRoute(result, 0, null, false); 
        } 
        else if (summary == EFindPathSummary.Failed) 
        { 
            WICore.GeneralWarning("Find Path Failed in ActionOnFindPathForNextWayPoint!"); 
        } 
        else 
        { 
            WICore.GeneralWarning("ActionOnFindPathForNextWayPoint Called when the path finding is still inQueue!"); 
        } 
    } 
 
    public void ActionOnFindPathForMoveToAttack(EFindPathSummary summary, 
                                                List<HundredfoldIntPosition> result, 
                                                HundredfoldIntPosition startPos, 
                                                HundredfoldIntPosition endPos, 
                                                object extraInfo) 
    { 
        if (summary == EFindPathSummary.Found) 
        { 
            // Keeps the MoveToAttack state by starting the route without an action state change.
            StartMovementByRoute(result, 0, null, false, false, false, false, false); 
        } 
        else if (summary == EFindPathSummary.Failed) 
        { 
            WICore.GeneralWarning("Find Path Failed in ActionOnFindPathForMoveToAttack!"); 
        } 
        else 
        { 
            WICore.GeneralWarning("ActionOnFindPathForMoveToAttack Called when the path finding is still inQueue!"); 
        } 
    } 
 
    public void ActionOnFindPathForFormationMove(EFindPathSummary summary, 
                                                 List<HundredfoldIntPosition> result, 
                                                 HundredfoldIntPosition startPos, 
                                                 HundredfoldIntPosition endPos, 
                                                 object extraInfo) 
    { 
        // The look-ahead is computed before the outcome is checked. It serves only to blend a
        // found route.
        LogicalBuilding currentFormationOwnterBuilding = null; 
        int interpolationFrame = 0; 
        // The start position is not used here, since the found route supplies its own points.
        HundredfoldIntPosition startPosition = GetStartPositionForNextRoute(out interpolationFrame); 
 
        if (extraInfo != null) 
        { 
            currentFormationOwnterBuilding = extraInfo as LogicalBuilding; 
        } 
 
        if (summary == EFindPathSummary.Found) 
        { 
            // Same target rule as UpdateFormationMove: a soldier not yet in formation passes the
            // building only when it is ranged, and one already in formation always passes it.
            if (TargetFormationPos.P == -1 && TargetFormationPos.Q == -1) 
            { 
                if (maxAttackRange > 0) 
                { 
                    SetFormationRouteInfo(result, endPos, interpolationFrame, 0, currentFormationOwnterBuilding); 
                } 
                else 
                { 
                    SetFormationRouteInfo(result, endPos, interpolationFrame, 0, null); 
                } 
            } 
            else 
            { 
                SetFormationRouteInfo(result, endPos, interpolationFrame, 0, currentFormationOwnterBuilding); 
            } 
 
        } 
        else if (summary == EFindPathSummary.Failed) 
        { 
            WICore.GeneralWarning("Find Path Failed in ActionOnFindPathForFormationMove!"); 
        } 
        else 
        { 
            WICore.GeneralWarning("ActionOnFindPathForFormationMove Called when the path finding is still inQueue!"); 
        } 
    } 
 
    #endregion 
} 
