using System;
using System.IO;
using msg;

/// <summary>
/// A unit that stands on the island: soldiers, buildings, obstacles, decorations and ships. It
/// holds the unit's data id, level and footprint in base grid cells (x, y, width, height), its team,
/// its target and attack timing, takes damage and treatment, can be stunned, blocks its area of the
/// navigation grid and raises the events the visual side listens to.
/// </summary>
public class LogicalUnit : LogicalAttackable, ILogicalVerifiable
{
    #region delegates
    public delegate void PositionChangedHandler();
    public delegate void PlacementFinishedHandler(bool positionActuallyChanged, bool positionChanged);
    public delegate void FireBulletHandler(LogicalBullet logicalBullet);
    public delegate void FireProjecttileHandler(LogicalProjectile projecttile);
    public delegate void StopFireEffectHandler();
    public delegate void StartFireHandler(LogicalUnit attacker, HundredfoldIntPosition firePos);
    public delegate void PlayStunnedEffectHandler(bool stunned);
    public delegate void TargetChangedHandler(LogicalUnit sender, LogicalUnit target);
    public delegate void AnimationStateChangedHandler();
    public delegate void PlayAnimationHandler(string strAnimName, int numFrame = 0, string strDefaultAnim = "");
    public delegate void SelectStateChangedHandler(bool selected);
    public delegate void SkillSelectedStateChangedHandler(bool bActive);
    public delegate void PlayEffectHandler(EAssetTypeID targetAsset, int nDelay2Del, HundredfoldIntPosition pos, LogicalUnit attachTo = null, float scale = 1.0f);
    public delegate void RemoveEffectHandler(EAssetTypeID targetAsset);
    public delegate void FlareTargetedHandler();
    public delegate void DialogueSpeekHandler(string strContent, bool bAlighRight, string iconName);
    public delegate void TakeTreatmentHandler();
    public delegate void BuildingOperationStateChangedHandler(EBuildingOperationState newState);
    public delegate void CheckResourceCollectStateHandler();
    public delegate void PlayMineExplodeEffectHandler();
    public delegate void ShakeTreeHandler(LogicalTree sender);
    public delegate void PlayLeavesFlyEffectHandler(LogicalTree sender);
    public delegate void PlayerTouchTreeHandler();
    #endregion

    #region events
    public event PositionChangedHandler EventPositionChanged;
    public event PlacementFinishedHandler EventPlacementFinished;
    public event FireBulletHandler EventFireBullet;
    public event FireProjecttileHandler EventFireProjecttile;
    public event StopFireEffectHandler EventStopFireEffect;
    public event StartFireHandler EventStartFire;
    public event PlayStunnedEffectHandler EventPlayStunnedEffect;
    public event TargetChangedHandler EventTargetChanged;
    public event AnimationStateChangedHandler EventAnimationStateChanged;
    public event PlayAnimationHandler EventPlayAnimation;
    public event SelectStateChangedHandler EventSelectStateChanged;
    public event SkillSelectedStateChangedHandler EventSkillSelectedStateChanged;
    public event PlayEffectHandler EventPlayEffect;
    public event RemoveEffectHandler EventRemoveEffect;
    public event FlareTargetedHandler EventFlareTargeted;
    public event DialogueSpeekHandler EventDialogueSpeek;
    public event TakeTreatmentHandler EventTakeTreatment;
    public event BuildingOperationStateChangedHandler EventBuildingOperationStateChanged;
    public event CheckResourceCollectStateHandler EventCheckResourceCollectState;
    public event PlayMineExplodeEffectHandler EventPlayMineExplodeEffect;
    public event ShakeTreeHandler EventShakeTree;
    public event PlayLeavesFlyEffectHandler EventPlayLeavesFlyEffect;
    public event PlayerTouchTreeHandler EventPlayerTouchTree;
    #endregion

    #region data
    protected EUnitTypeID unitTypeID;
    /// <summary>Data id of the unit (its EUnitTypeID as an int).</summary>
    public int data;
    public int lvl;
    /// <summary>Footprint corner and size in base grid cells.</summary>
    public int x;
    public int y;
    public int width;
    public int height;
    public int buildingWidth;
    public int buildingHeight;
    public int uniqueIndex;
    public string nameL10nKey;
    public string infoL10nKey;
    public string subtitleL10nKey;
    public bool fixedInBuildingMode;
    public bool hasTurret;
    public uint mineCollectTime;
    public uint unCollectNum;
    public uint mineDisplayTime;
    public float LastDestroyedPercent;
    public int lootCount;
    public int lootResource;
    public string clearCost;
    public int requiredTownHallLevel;
    public CollisionRegionData Collision2DData;
    public bool selected;
    private EBuildingOperationState operationState = EBuildingOperationState.EBS_Normal;
    #endregion

    #region attack
    public LogicalUnit targetUnit;
    public LogicalUnit previousTarget;
    public EAmmoTypeID ammoType;
    public int realDamage;
    public int projectileGravity = 1000;
    /// <summary>Horizontal speed of this unit's projectiles, in hundredfold units per second.</summary>
    public int projectileSpeed = 2000;
    public bool enableLookingForEnemy = true;

    /// <summary>Warm-up before the first shot at a target, in milliseconds and in frames.</summary>
    public int intervalBeforeAttacking;
    public int intervalFrameCountBeforeAttacking;
    public int curIntervalFrameCountBeforeAttacking;
    /// <summary>Random rest after a shot, in milliseconds and in frames.</summary>
    public int intervalMinAfterAttacking;
    public int intervalMaxAfterAttacking;
    public int intervalMinFrameCountAfterAttacking;
    public int intervalMaxFrameCountAfterAttacking;
    public int curIntervalFrameCountAfterAttacking;
    /// <summary>Frames between two shots (from attackSpeed) and between bursts (from reloadTime).</summary>
    public int fireIntervalFrameCount;
    public int curfireIntervalFrameCount;
    public int reloadFrameCount;
    public int curReloadFrameCount;
    public int curShotsBeforeReload;
    public int animPlayDelayFrameCount;
    public int curAnimPlayDelayFrameCount;
    public bool isFixingAnim;
    #endregion

    #region skill
    private const int PreSkillWarningMS = 1000;
    protected SkillEffectNugget skillEffectNugget;
    private LogicalAttributeModifierUpdatePool modifierPool;
    /// <summary>
    /// Direction that counts as 0 degrees when a move is turned into one of the 8 sprite
    /// directions: R and S growing together (down-right on screen).
    /// </summary>
    protected static readonly HundredfoldIntPosition referenceDir = new HundredfoldIntPosition(1, 1);
    #endregion

    #region stun
    public bool stunned;
    private int stunEndFrame;
    #endregion

    protected byte teamNum;
    private bool blocking;
    private int blockingStartP, blockingStartQ, blockingWidth, blockingHeight;

    public LogicalUnit(EUnitTypeID inTypeID)
    {
        unitTypeID = inTypeID;
        data = (int)inTypeID;
    }

    public EUnitTypeID UnitTypeID
    {
        get { return unitTypeID; }
    }

    public int CurIntervalFrameCountBeforeAttacking
    {
        get { return curIntervalFrameCountBeforeAttacking; }
        set { curIntervalFrameCountBeforeAttacking = value; }
    }

    public int CurIntervalFrameCountAfterAttacking
    {
        get { return curIntervalFrameCountAfterAttacking; }
        set { curIntervalFrameCountAfterAttacking = value; }
    }

    public int IntervalMinFrameCountAfterAttacking
    {
        get { return intervalMinFrameCountAfterAttacking; }
    }

    public int IntervalMaxFrameCountAfterAttacking
    {
        get { return intervalMaxFrameCountAfterAttacking; }
    }

    public bool EnableLookingForEnemy
    {
        get { return enableLookingForEnemy; }
        set { enableLookingForEnemy = value; }
    }

    public int ReloadFrameCount
    {
        get { return reloadFrameCount; }
    }

    public int CurShotsBeforeReload
    {
        get { return curShotsBeforeReload; }
    }

    public int FireIntervalFrameCount
    {
        get { return fireIntervalFrameCount; }
    }

    public int CurfireIntervalFrameCount
    {
        get { return curfireIntervalFrameCount; }
    }

    public int IntervalFrameCountBeforeAttacking
    {
        get { return intervalFrameCountBeforeAttacking; }
        set
        {
            intervalFrameCountBeforeAttacking = value;
            curIntervalFrameCountBeforeAttacking = value;
        }
    }

    public EBuildingOperationState OperationState
    {
        get { return operationState; }
        set
        {
            if (operationState != value)
            {
                operationState = value;
                if (EventBuildingOperationStateChanged != null)
                {
                    EventBuildingOperationStateChanged(value);
                }
            }
        }
    }

    #region verification
    public override int GetFullVerificationDataSize()
    {
        int size = base.GetFullVerificationDataSize();
        size += sizeof(int); // data
        size += sizeof(int); // lvl
        size += sizeof(int); // team
        size += sizeof(int); // target actor id
        return size;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(data), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(lvl), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes((int)teamNum), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetUnit == null ? -1 : targetUnit.ActorId), 0, sizeof(int));
    }

    public override void GetProtoBufVerificationData(ref LogicalActorDetail actorDetail)
    {
        base.GetProtoBufVerificationData(ref actorDetail);
        actorDetail.data_id = data;
        actorDetail.x = x;
        actorDetail.y = y;
        actorDetail.level = lvl;
        actorDetail.team_num = teamNum;
    }
    #endregion

    public override string ToString()
    {
        return string.Format("[LogicalUnit({0}): ActorId={1}, ActorStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, TeamNum={8}, HP={9}/{10}]",
            GetType().Name, ActorId, GetActorStatus(), Location, data, x, y, lvl, teamNum, hitpoints, maxHitpoints);
    }

    #region initialization
    /// <summary>
    /// Called by the unit's drawable once it is created: sets the team, turns the loaded data into
    /// the running values (full hit points, damage, frame counts) and blocks the unit's area.
    /// </summary>
    public virtual void Initialize(byte teamNum)
    {
        SetTeamNum(teamNum);

        if (maxHitpoints <= 0)
        {
            maxHitpoints = hitpoints;
        }
        initMaxHitpoints = maxHitpoints;
        if (hitpoints <= 0 || hitpoints > maxHitpoints)
        {
            hitpoints = maxHitpoints;
        }

        initRealDamage = damage;
        realDamage = damage;
        InitAttackSpeed = attackSpeed;

        // attackSpeed and reloadTime are milliseconds.
        fireIntervalFrameCount = MillisecondToFrameCount(attackSpeed);
        reloadFrameCount = MillisecondToFrameCount(reloadTime);
        curReloadFrameCount = 0;
        curShotsBeforeReload = shotsBeforeReload;
        curfireIntervalFrameCount = 0;
        curIntervalFrameCountBeforeAttacking = intervalFrameCountBeforeAttacking;

        stunned = false;
        stunEndFrame = 0;

        SetupBlocking(true);
    }

    /// <summary>
    /// Extra setup when the unit is shown in operating (home) mode.
    /// </summary>
    public virtual void Initialize_Op()
    {
    }

    public virtual void OnResetStateBeginMatch()
    {
    }

    protected static int MillisecondToFrameCount(int milliseconds)
    {
        return milliseconds * LogicalCore.LogicalFrameRate / 1000;
    }
    #endregion

    #region operating mode
    /// <summary>Producer building ids per resource kind.</summary>
    public static class labelGold { public const int data = (int)EUnitTypeID.Housing; }
    public static class labelWood { public const int data = (int)EUnitTypeID.WoodcuttersHut; }
    public static class labelStone { public const int data = (int)EUnitTypeID.StoneQuarry; }
    public static class labelMetal { public const int data = (int)EUnitTypeID.MetalMine; }
    /// <summary>Storage building ids per resource kind.</summary>
    public static class labelTreasury { public const int data = (int)EUnitTypeID.GoldStorage; }
    public static class labelTailor { public const int data = (int)EUnitTypeID.WoodStorage; }
    public static class labelSmith { public const int data = (int)EUnitTypeID.StoneStorage; }
    public static class labelMess { public const int data = (int)EUnitTypeID.MetalStorage; }
    /// <summary>The building where heroes are recruited and trained.</summary>
    public static class labelTrainingGround { public const int data = (int)EUnitTypeID.ArtifactWorkshop; }
    /// <summary>The transporter that brings in treasure (currency).</summary>
    public static class labelTreasure { public const int data = (int)EUnitTypeID.OfficialBoat; }

    public int resourceType = -1;
    public int resourcePerHour;
    public int resourceMax;
    private Pair<int, int>[] storageInfo;
    /// <summary>True once the unit has been moved and its placement is not finished yet.</summary>
    public bool positionChanged;
    private int placementStartX, placementStartY;

    public bool IsPreviewState
    {
        get { return operationState == EBuildingOperationState.EBS_Preview; }
    }

    public bool InWreckState()
    {
        return operationState == EBuildingOperationState.EBS_Wrecked;
    }

    /// <summary>
    /// The creation or upgrade of this building that the player's builder runs: DataManager's
    /// current operating building (set from the home's data on load and by each build or upgrade,
    /// and copied into PlayerBaseBackup from these getters); only the home island in operating
    /// mode has one.
    /// </summary>
    protected BuildingOperationInfo GetOwnOperation(BuildingOperateType operationType)
    {
        if (LogicalWorld.Instance.Game == null || (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate && LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Operate) || DataManager.Instance == null)
        {
            return null;
        }
        BuildingOperationInfo info = DataManager.Instance.GetCurrentOperatingBuildingInfo();
        return info != null && info.operationType == operationType && info.index == uniqueIndex && info.data == data
            && (info.start_Time != 0 || info.end_Time != 0) ? info : null;
    }

    public bool InBuildingProcess()
    {
        return GetOwnOperation(BuildingOperateType.BOT_Create) != null;
    }

    public bool InUpgradingProcess()
    {
        return GetOwnOperation(BuildingOperateType.BOT_Upgrade) != null;
    }

    public uint GetBuildingCreatingStartTime()
    {
        BuildingOperationInfo info = GetOwnOperation(BuildingOperateType.BOT_Create);
        return info == null ? 0 : info.start_Time;
    }

    public uint GetBuildingCreatingEndTime()
    {
        BuildingOperationInfo info = GetOwnOperation(BuildingOperateType.BOT_Create);
        return info == null ? 0 : info.end_Time;
    }

    public uint GetBuildingUpgradingStartTime()
    {
        BuildingOperationInfo info = GetOwnOperation(BuildingOperateType.BOT_Upgrade);
        return info == null ? 0 : info.start_Time;
    }

    public uint GetBuildingUpgradeEndTime()
    {
        BuildingOperationInfo info = GetOwnOperation(BuildingOperateType.BOT_Upgrade);
        return info == null ? 0 : info.end_Time;
    }

    /// <summary>
    /// Length of the running creation or upgrade, in seconds.
    /// </summary>
    public uint GetBuildingTotalTime()
    {
        BuildingOperationInfo info = GetOwnOperation(BuildingOperateType.BOT_Create) ?? GetOwnOperation(BuildingOperateType.BOT_Upgrade);
        return info == null ? 0 : info.total_Time;
    }

    public bool CanProduceResource()
    {
        return resourceType >= 0 && resourcePerHour > 0;
    }

    /// <summary>
    /// Sets up, per resource kind, the amount stored here (empty) and the capacity of this level
    /// ("MaxStoredResource" of the building data); OperationUtil shares the player's resources out
    /// over these.
    /// </summary>
    public void InitializeResourceStorage()
    {
        storageInfo = new Pair<int, int>[Resource.MaxType];
        for (int type = 0; type < storageInfo.Length; ++type)
        {
            int capacity = 0;
            OperationUtil.GetBuildingMaxResouceStorage(data, lvl, type, ref capacity);
            if (capacity > 0)
            {
                storageInfo[type] = new Pair<int, int>(0, capacity);
            }
        }
    }

    /// <summary>
    /// Amount stored here and capacity for resource kind type, null when this unit stores none.
    /// </summary>
    public Pair<int, int> GetStorageInfo(int type)
    {
        if (storageInfo == null)
        {
            InitializeResourceStorage();
        }
        if (type < 0 || type >= storageInfo.Length)
        {
            return null;
        }
        return storageInfo[type];
    }

    public int GetRealStorageCapacity(int type)
    {
        Pair<int, int> info = GetStorageInfo(type);
        return info == null ? 0 : info.second;
    }

    public int GetRealStorageCapacity(EResourceType type)
    {
        return GetRealStorageCapacity((int)type);
    }

    /// <summary>
    /// Moves the footprint while the player drags the building: the area is not blocked until
    /// FinishPlacement.
    /// </summary>
    public void SetPosition(int newX, int newY)
    {
        if (!positionChanged)
        {
            placementStartX = x;
            placementStartY = y;
            SetupBlocking(false);
        }
        positionChanged = true;
        x = newX;
        y = newY;
        Location = GetHundredfoldCenterPosition();
        OnLocationChanged();
        OnPositionChanged();
    }

    public void FinishPlacement()
    {
        bool moved = positionChanged;
        bool actuallyMoved = moved && (placementStartX != x || placementStartY != y);
        positionChanged = false;
        SetupBlocking(true);
        if (!(this is LogicalSoldier))
        {
            LogicalGridCell.Instance.UpdateCellInfo(this, false);
        }
        OnPlacementFinished(actuallyMoved, moved);
    }

    /// <summary>
    /// True when pos (hundredfold) lies on the building's floor area, the cells it takes on the
    /// building grid.
    /// </summary>
    public bool IsClickedInBuildingExpansionRegion(HundredfoldIntPosition pos)
    {
        int left = x * LogicalCore.BaseGridScale;
        int top = y * LogicalCore.BaseGridScale;
        return pos.R >= left && pos.R < left + width * LogicalCore.BaseGridScale &&
               pos.S >= top && pos.S < top + height * LogicalCore.BaseGridScale;
    }

    /// <summary>
    /// True when the doubled-grid cell (p, q) lies on the floor area.
    /// </summary>
    public bool InMyFloorArea(int p, int q)
    {
        return p >= x * 2 && p < (x + width) * 2 && q >= y * 2 && q < (y + height) * 2;
    }
    #endregion

    #region team
    public byte GetTeamNum()
    {
        return teamNum;
    }

    public void SetTeamNum(byte inTeamNum)
    {
        teamNum = inTeamNum;
    }

    public void SetTeamNum(int inTeamNum)
    {
        teamNum = (byte)inTeamNum;
    }
    #endregion

    #region position
    /// <summary>
    /// Centre of the footprint in hundredfold coordinates: a 3 x 3 unit at (10, 20) gives (1150, 2150).
    /// </summary>
    public HundredfoldIntPosition GetHundredfoldCenterPosition()
    {
        return new HundredfoldIntPosition(x * LogicalCore.BaseGridScale + width * LogicalCore.BaseGridScale / 2,
                                          y * LogicalCore.BaseGridScale + height * LogicalCore.BaseGridScale / 2);
    }

    /// <summary>
    /// Centre of the footprint in engine units, as WICore.HundredfoldIntCoordToUnityCoord maps
    /// GetHundredfoldCenterPosition: engine x from y + height / 2, engine z from x + width / 2.
    /// </summary>
    public void GetUnityCenterPosition(out float centerX, out float centerZ)
    {
        centerX = y + height * 0.5f;
        centerZ = x + width * 0.5f;
    }

    public int GetFloorSpaceWidth()
    {
        return width;
    }

    public int GetFloorSpaceHeight()
    {
        return height;
    }

    /// <summary>
    /// Moves the unit at once to (r, s, t): its blocking area is lifted first, and the owner
    /// blocks it again at the new place.
    /// </summary>
    public virtual void FarMove(int r, int s, int t)
    {
        SetupBlocking(false);
        Location = new HundredfoldIntPosition(r, s, t);
        OnLocationChanged();
        OnPositionChanged();
    }

    public void OnPositionChanged()
    {
        if (EventPositionChanged != null)
        {
            EventPositionChanged();
        }
    }

    public void OnPlacementFinished(bool positionActuallyChanged, bool positionChanged)
    {
        if (EventPlacementFinished != null)
        {
            EventPlacementFinished(positionActuallyChanged, positionChanged);
        }
    }
    #endregion

    #region blocking
    /// <summary>
    /// Size of the blocked area on the navigation (doubled) grid. It is the footprint width in
    /// cells, so the blocked square is half the footprint, centred on it, and troops can walk up to
    /// the building's walls.
    /// </summary>
    public virtual int GetBlockingWidth()
    {
        return GetFloorSpaceWidth();
    }

    public virtual int GetBlockingHeight()
    {
        return GetFloorSpaceHeight();
    }

    /// <summary>
    /// First doubled-grid cell of the blocked area: the area is centred on the unit's location.
    /// </summary>
    public void GetNaviGridBlockingStart(out int startP, out int startQ)
    {
        int half = LogicalCore.DoubledGridScale / 2;
        startP = (Location.R - GetBlockingWidth() * half + half) / LogicalCore.DoubledGridScale;
        startQ = (Location.S - GetBlockingHeight() * half + half) / LogicalCore.DoubledGridScale;
    }

    /// <summary>
    /// Blocks (or frees) this unit's area on the navigation grid. The area blocked last is
    /// remembered, so freeing always frees exactly that area even after a move.
    /// </summary>
    public virtual void SetupBlocking(bool bBlocked)
    {
        if (blocking)
        {
            LogicalNaviGrid.Instance.SetBlockedAt(blockingStartP, blockingStartQ, blockingWidth, blockingHeight, false);
            blocking = false;
        }
        if (bBlocked && GetBlockingWidth() > 0 && GetBlockingHeight() > 0)
        {
            GetNaviGridBlockingStart(out blockingStartP, out blockingStartQ);
            blockingWidth = GetBlockingWidth();
            blockingHeight = GetBlockingHeight();
            LogicalNaviGrid.Instance.SetBlockedAt(blockingStartP, blockingStartQ, blockingWidth, blockingHeight, true);
            blocking = true;
        }
    }

    /// <summary>
    /// Whether the building's sprite is mirrored: its target lies on the far side of the
    /// down-right diagonal (further along S than along R), as the turret animation mirrors.
    /// </summary>
    public bool IsFlip()
    {
        if (targetUnit == null)
        {
            return false;
        }
        HundredfoldIntPosition dir = targetUnit.Location - Location;
        return dir.S > dir.R;
    }

    public bool InMyBlockingArea(int p, int q)
    {
        int startP, startQ;
        GetNaviGridBlockingStart(out startP, out startQ);
        return p >= startP && p < startP + GetBlockingWidth() && q >= startQ && q < startQ + GetBlockingHeight();
    }

    public bool InMyBlockingArea(LogicalCore.DoubledGridPosition pos)
    {
        return InMyBlockingArea(pos.P, pos.Q);
    }

    /// <summary>
    /// True when pos (hundredfold) falls on a set cell of the unit's collision region, or, without
    /// a region, inside its footprint.
    /// </summary>
    public bool IsClickedInCollisionRegion(HundredfoldIntPosition pos)
    {
        if (Collision2DData == null || Collision2DData.Flags == null || Collision2DData.Width <= 0)
        {
            int left = x * LogicalCore.BaseGridScale;
            int top = y * LogicalCore.BaseGridScale;
            return pos.R >= left && pos.R < left + width * LogicalCore.BaseGridScale &&
                   pos.S >= top && pos.S < top + height * LogicalCore.BaseGridScale;
        }
        // The region's first cell lies Offset cells before the unit's own cell; flags run along
        // P (Width columns) then Q.
        LogicalCore.DoubledGridPosition cell = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(pos);
        LogicalCore.DoubledGridPosition own = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(Location);
        int column = cell.P - (own.P - Collision2DData.OffsetX);
        int row = cell.Q - (own.Q - Collision2DData.OffsetY);
        if (column < 0 || row < 0 || column >= Collision2DData.Width || row >= Collision2DData.Height)
        {
            return false;
        }
        int index = row * Collision2DData.Width + column;
        return index < Collision2DData.Flags.Length && Collision2DData.Flags[index];
    }
    #endregion

    #region target
    public LogicalUnit TargetUnit
    {
        get { return targetUnit; }
    }

    public void SetTargetUnit(LogicalUnit newTarget)
    {
        if (targetUnit == newTarget)
        {
            return;
        }
        previousTarget = targetUnit;
        targetUnit = newTarget;
        OnTargetChanged(previousTarget);
    }

    protected virtual void OnTargetChanged(LogicalUnit inPreviousTarget)
    {
        if (EventTargetChanged != null)
        {
            EventTargetChanged(this, targetUnit);
        }
    }

    /// <summary>
    /// A unit can be shot at while it is alive and active in the battle.
    /// </summary>
    public bool IsValidTarget()
    {
        return IsValid() && !IsDead();
    }

    public virtual bool CanBeAttackedBy(LogicalUnit attacker)
    {
        if (!IsValidTarget())
        {
            return false;
        }
        if (attacker != null && attacker.GetTeamNum() == GetTeamNum())
        {
            return false;
        }
        LogicalBuilding building = this as LogicalBuilding;
        if (building != null && !building.CanBeAttacked)
        {
            return false;
        }
        return true;
    }

    public virtual bool CanTakeAllianceDamage()
    {
        return false;
    }

    public virtual bool IsShouldBeSelected()
    {
        return true;
    }

    public virtual void SetSelected(bool newSelected)
    {
        selected = newSelected;
        if (EventSelectStateChanged != null)
        {
            EventSelectStateChanged(newSelected);
        }
    }

    public void OnSkillSelectedStateChanged(bool bActive)
    {
        if (EventSkillSelectedStateChanged != null)
        {
            EventSkillSelectedStateChanged(bActive);
        }
    }
    #endregion

    #region health
    public bool IsDead()
    {
        return hitpoints <= 0;
    }

    public bool IsDamaged()
    {
        return hitpoints < maxHitpoints;
    }

    public bool IsHealthy()
    {
        return hitpoints >= maxHitpoints;
    }

    /// <summary>
    /// Share of the damage that passes the armour: defenseValue percent is taken off, at most 90.
    /// </summary>
    protected virtual float CalcDamageFactorByArmor(DamageInfo info)
    {
        int armor = Math.Max(0, Math.Min(defenseValue, 90));
        return (100 - armor) / 100f;
    }

    /// <summary>
    /// Takes the damage after armour (at least 1 point of a non-zero hit). At 0 hit points the unit
    /// dies: it is removed from the world and the game is told, which decides whether the match
    /// ends.
    /// </summary>
    public virtual void TakeDamage(DamageInfo info)
    {
        if (info == null || IsDead() || !IsValid())
        {
            return;
        }
        int realDamageTaken = info.damage;
        if (realDamageTaken > 0)
        {
            realDamageTaken = Math.Max(1, (int)(realDamageTaken * CalcDamageFactorByArmor(info)));
        }
        hitpoints -= realDamageTaken;
        if (hitpoints > maxHitpoints)
        {
            hitpoints = maxHitpoints;
        }
        OnTakeDamage(info);
        if (hitpoints <= 0)
        {
            hitpoints = 0;
            LogicalWorld.Instance.DestroyActor(this);
            LogicalWorld.Instance.Game.UnitDestroyed(this);
        }
    }

    /// <summary>
    /// Heals by info.damage, up to the maximum hit points.
    /// </summary>
    public virtual void TakeTreatment(DamageInfo info)
    {
        if (info == null || IsDead() || !IsValid())
        {
            return;
        }
        hitpoints = Math.Min(maxHitpoints, hitpoints + info.damage);
        if (EventTakeTreatment != null)
        {
            EventTakeTreatment();
        }
    }

    /// <summary>
    /// Heals healthTotal every intervalTime milliseconds for durationTime milliseconds.
    /// </summary>
    public void TakeAutoHeal(int healthTotal, int durationTime, int intervalTime, LogicalUnit healer)
    {
        if (!IsValidTarget() || healthTotal <= 0 || intervalTime <= 0)
        {
            return;
        }
        int times = Math.Max(1, durationTime / intervalTime);
        LogicalWorld.Instance.WorldTimer.AddTimer(new AutoHealRoutine(this, healer, healthTotal, times), intervalTime, true, intervalTime);
    }

    private class AutoHealRoutine : WorldTimerRoutine
    {
        private readonly LogicalUnit target;
        private readonly LogicalUnit healer;
        private readonly int amount;
        private int timesLeft;

        public AutoHealRoutine(LogicalUnit inTarget, LogicalUnit inHealer, int inAmount, int inTimes)
        {
            target = inTarget;
            healer = inHealer;
            amount = inAmount;
            timesLeft = inTimes;
        }

        public override bool OnTime()
        {
            if (!target.IsValidTarget())
            {
                return false;
            }
            DamageInfo info = new DamageInfo();
            info.damage = amount;
            info.damageSource = healer;
            target.TakeTreatment(info);
            return --timesLeft > 0;
        }
    }

    public bool IsInFlameDamage()
    {
        return FindModule(typeof(LogicalFlameEffectModule)) != null;
    }

    /// <summary>
    /// Frames left of the burning effect, 0 when not burning.
    /// </summary>
    public int GetFlameLeftTime()
    {
        LogicalFlameEffectModule module = FindModule(typeof(LogicalFlameEffectModule)) as LogicalFlameEffectModule;
        return module == null ? 0 : Math.Max(0, module.GetLeftTime());
    }

    /// <summary>
    /// A dying unit frees its area of the grid, drops its target and leaves the grid cells.
    /// </summary>
    public override void OnDying()
    {
        base.OnDying();
        SetupBlocking(false);
        SetTargetUnit(null);
        LogicalGridCell.Instance.RemoveUnit(this);
    }
    #endregion

    #region stun
    protected virtual bool CanBeStunned()
    {
        return true;
    }

    public bool IsStunned()
    {
        return stunned;
    }

    /// <summary>
    /// Stuns the unit for timeMS milliseconds; a longer stun extends a running one.
    /// </summary>
    public void Stun(int timeMS)
    {
        if (!CanBeStunned() || !IsValidTarget() || timeMS <= 0)
        {
            return;
        }
        int endFrame = LogicalWorld.Instance.FrameCount + Math.Max(1, MillisecondToFrameCount(timeMS));
        if (endFrame > stunEndFrame)
        {
            stunEndFrame = endFrame;
        }
        if (!stunned)
        {
            stunned = true;
            if (EventPlayStunnedEffect != null)
            {
                EventPlayStunnedEffect(true);
            }
            OnStunned();
        }
    }

    protected virtual void OnStunned()
    {
    }

    public virtual void OnStunFinished()
    {
        stunned = false;
        if (EventPlayStunnedEffect != null)
        {
            EventPlayStunnedEffect(false);
        }
    }

    public override void Tick()
    {
        if (stunned && LogicalWorld.Instance.FrameCount >= stunEndFrame)
        {
            OnStunFinished();
        }
        base.Tick();
    }
    #endregion

    #region firing
    public virtual bool CanStartFire()
    {
        return !stunned;
    }

    protected virtual bool IsStrafe()
    {
        return false;
    }

    protected virtual int GetBulletDamage()
    {
        return realDamage;
    }

    protected virtual LogicalUnit GetBulletTarget()
    {
        return targetUnit;
    }

    protected virtual HundredfoldIntPosition GetBulletTargetPos()
    {
        return targetUnit != null ? targetUnit.Location : Location;
    }

    protected virtual LogicalProjectile CreateLogicalProjectile()
    {
        return new LogicalProjectile();
    }

    /// <summary>
    /// Where the shot lands: the target's location.
    /// </summary>
    protected virtual HundredfoldIntPosition GetHitPos()
    {
        return targetUnit != null ? targetUnit.Location : Location;
    }

    /// <summary>
    /// Muzzle of the unit as a ground position and a height; by default the unit's own location.
    /// </summary>
    protected virtual void ComputeProjecttileFirePos(HundredfoldIntPosition spawnPos, out HundredfoldIntPosition planePos, out int height)
    {
        planePos = spawnPos;
        height = 0;
    }

    /// <summary>
    /// Turret muzzle offset of a building from its socket data (X, Y height, Z).
    /// </summary>
    public vector GetTurrentFireOffset()
    {
        System.Collections.Generic.List<vector> socket = LogicalData.GetSocket(data, lvl);
        if (socket == null || socket.Count == 0)
        {
            return new vector(0.0f, 0.0f, 0.0f);
        }
        return new vector(socket[0].Z, socket[0].Y, socket[0].X);
    }

    /// <summary>
    /// Whether a projectile landing at projectilePos with the given radius hits this unit: by
    /// default the unit is a point.
    /// </summary>
    public virtual bool CheckInProjectileRange(int attackRange, HundredfoldIntPosition projectilePos)
    {
        int dR = Location.R - projectilePos.R;
        int dS = Location.S - projectilePos.S;
        return dR * dR + dS * dS <= attackRange * attackRange;
    }

    public virtual bool CanEffectedByFlare()
    {
        return false;
    }

    /// <summary>
    /// Fires a bullet from the muzzle at GetBulletTarget (or at GetBulletTargetPos when strafing).
    /// </summary>
    protected LogicalBullet FireBullet()
    {
        LogicalUnit bulletTarget = GetBulletTarget();
        bool strafe = IsStrafe();
        if (bulletTarget == null && !strafe)
        {
            return null;
        }
        HundredfoldIntPosition planePos;
        int fireHeight;
        ComputeProjecttileFirePos(Location, out planePos, out fireHeight);
        planePos.T = fireHeight;

        LogicalBullet bullet = new LogicalBullet();
        bullet.Owner = this;
        bullet.TargetUnit = strafe ? null : bulletTarget;
        bullet.IsStrafe = strafe;
        bullet.Damage = GetBulletDamage();
        bullet.spawnPos = planePos;
        bullet.targetPos = GetBulletTargetPos();
        bullet.Init();
        if (EventFireBullet != null)
        {
            EventFireBullet(bullet);
        }
        return bullet;
    }

    /// <summary>
    /// Throws a projectile (CreateLogicalProjectile) from the muzzle to GetHitPos.
    /// </summary>
    protected LogicalProjectile FireProjectile()
    {
        if (targetUnit == null)
        {
            return null;
        }
        HundredfoldIntPosition planePos;
        int fireHeight;
        ComputeProjecttileFirePos(Location, out planePos, out fireHeight);
        planePos.T = fireHeight;

        LogicalProjectile projectile = CreateLogicalProjectile();
        projectile.Owner = this;
        projectile.Target = targetUnit;
        projectile.damage = GetBulletDamage();
        // A single-target shot hits what is within half a navigation cell of where it lands.
        projectile.damageRadius = Math.Max(damageRadius, LogicalCore.DoubledGridScale);
        projectile.damageRadiusAgainstTroops = projectile.damageRadius;
        projectile.skillType = ESkillType.None;
        projectile.Speed = projectileSpeed;
        HundredfoldIntPosition hitPos = GetHitPos();
        if (!projectile.Initialize(planePos, hitPos, projectileSpeed, true, fireHeight, projectileGravity))
        {
            LogicalWorld.Instance.DestroyActor(projectile);
            return null;
        }
        projectile.InitProperty();
        if (EventFireProjecttile != null)
        {
            EventFireProjecttile(projectile);
        }
        return projectile;
    }

    /// <summary>
    /// Projectile of a skill: its kind follows the skill (flare, smoke, medkit, stun or a damaging
    /// shell); damage, radii and duration come from the skill data at this unit's skill level,
    /// speed is the given value in engine units per second.
    /// </summary>
    public LogicalProjectile FireSkillProjectile(ESkillType skillType, HundredfoldIntPosition launchPos, HundredfoldIntPosition targetPos, int damage, int speed, bool useAsHorizontalVelocity, int damageRadius, int damageRadiusAgainstTroops, int lastFrame, int gravity)
    {
        LogicalProjectile projectile;
        switch (skillType)
        {
            case ESkillType.Flare:
                projectile = new LogicalFlareProj();
                break;
            case ESkillType.Smoke:
                projectile = new LogicalSmokeProj();
                break;
            case ESkillType.Medkit:
                projectile = new LogicalMedkitProj();
                break;
            case ESkillType.Stun:
                projectile = new LogicalStunProj();
                break;
            default:
                projectile = new LogicalProjectile();
                break;
        }
        projectile.Owner = this;
        projectile.skillType = skillType;
        projectile.damage = damage;
        projectile.damageRadius = damageRadius;
        projectile.damageRadiusAgainstTroops = damageRadiusAgainstTroops;
        projectile.lastFrame = lastFrame;
        projectile.Speed = speed * LogicalCore.BaseGridScale;
        if (!projectile.Initialize(launchPos, targetPos, projectile.Speed, useAsHorizontalVelocity, launchPos.T - targetPos.T, gravity))
        {
            LogicalWorld.Instance.DestroyActor(projectile);
            return null;
        }
        projectile.InitProperty();
        if (EventFireProjecttile != null)
        {
            EventFireProjecttile(projectile);
        }
        return projectile;
    }

    public LogicalProjectile FireSkillProjectile(ESkillType skillType, HundredfoldIntPosition launchPos, HundredfoldIntPosition targetPos, int damage, bool isBoost, int gravity)
    {
        CastSkillInfo info;
        LogicalSkillManager.Instance.LoadCastSkillData(skillType, GetSkillLevel(skillType), out info);
        if (damage <= 0)
        {
            damage = info.damage;
        }
        return FireSkillProjectile(skillType, launchPos, targetPos, damage, info.speed, false, info.damageRadius, info.damageRadiusAgainstTroops, info.LastFrame, gravity);
    }

    /// <summary>
    /// Damage multiplier of an attacker against a target: tanks take double.
    /// </summary>
    protected int GetDamageCoefficient(LogicalUnit attacker, LogicalUnit target)
    {
        return target is LogicalTank ? 2 : 1;
    }

    public virtual int GetSkillLevel(ESkillType skillType)
    {
        return lvl;
    }

    protected virtual void OnStartFire()
    {
        if (EventStartFire != null)
        {
            EventStartFire(this, targetUnit != null ? targetUnit.Location : Location);
        }
    }

    protected void OnStopFireEffect()
    {
        if (EventStopFireEffect != null)
        {
            EventStopFireEffect();
        }
    }

    public virtual bool CanActiveSkill()
    {
        return false;
    }

    public SkillEffectNugget Skill
    {
        get { return skillEffectNugget; }
    }

    public void ResetSkill()
    {
        if (skillEffectNugget != null)
        {
            skillEffectNugget.Reset();
        }
    }

    /// <summary>
    /// Starts the unit's skill at targetPos: the skill is marked active and a pre-skill timer
    /// (with a warning for the attackers' heroes) fires it.
    /// </summary>
    public void ActiveSkill(HundredfoldIntPosition targetPos)
    {
        if (skillEffectNugget == null || !skillEffectNugget.IsEnable())
        {
            return;
        }
        skillEffectNugget.TargetPosition = targetPos;
        skillEffectNugget.PreActive();
        LogicalWorld.Instance.WorldTimer.AddTimer(new PreSkillRoutine(this), GetTeamNum() == 1 ? PreSkillWarningMS : 0);
    }

    /// <summary>
    /// Applies a timed attribute change; the unit's modifier pool reverts it when it runs out.
    /// </summary>
    public void AddModifier(AttributeModifier modifier)
    {
        if (modifierPool == null)
        {
            modifierPool = CreateUpdateModule(typeof(LogicalAttributeModifierUpdatePool), this, int.MaxValue / 2) as LogicalAttributeModifierUpdatePool;
        }
        modifierPool.AddModiffier(modifier);
    }

    /// <summary>
    /// An attack-speed change also changes the frames between shots.
    /// </summary>
    public void OnModifierStarted(AttributeModifier.AttributeType type)
    {
        if (type == AttributeModifier.AttributeType.AttackSpeed)
        {
            fireIntervalFrameCount = MillisecondToFrameCount(attackSpeed);
        }
    }

    public void OnModifierFinished(AttributeModifier.AttributeType type)
    {
        OnModifierStarted(type);
    }

    /// <summary>
    /// Fires a skill bullet at target (or at targetPos when strafing). speed is in engine units
    /// per second; damageAttenuatedCount lets it pierce that many units, losing a fifth of its
    /// damage at each.
    /// </summary>
    public LogicalBullet FireSkillBullet(ESkillType skillType, LogicalUnit target, HundredfoldIntPosition targetPos, int damage, int speed, int damageRadius, bool isStrafe, int damageAttenuatedCount)
    {
        LogicalBullet bullet = new LogicalBullet();
        bullet.Owner = this;
        bullet.TargetUnit = target;
        bullet.SkillType = skillType;
        bullet.IsStrafe = isStrafe;
        bullet.Damage = damage;
        bullet.Speed = speed;
        bullet.DamageRadius = damageRadius;
        bullet.DamageAttenuatedCount = damageAttenuatedCount;
        bullet.spawnPos = Location;
        bullet.targetPos = targetPos;
        bullet.Init();
        if (EventFireBullet != null)
        {
            EventFireBullet(bullet);
        }
        return bullet;
    }

    public void FlareTargeted()
    {
        OnFlareTargeted();
    }

    public virtual void OnActiveSkill()
    {
    }
    #endregion

    #region drawable events
    public void OnAnimStateChanged()
    {
        if (EventAnimationStateChanged != null)
        {
            EventAnimationStateChanged();
        }
    }

    public void OnPlayAnimation(string strAnimName, int numFrame, string strDefaultAnim)
    {
        if (EventPlayAnimation != null)
        {
            EventPlayAnimation(strAnimName, numFrame, strDefaultAnim);
        }
    }

    public void OnPlayEffect(EAssetTypeID targetAsset, int nDelay2Del, HundredfoldIntPosition pos, LogicalUnit attachTo, float scale)
    {
        if (EventPlayEffect != null)
        {
            EventPlayEffect(targetAsset, nDelay2Del, pos, attachTo, scale);
        }
    }

    public void OnRemoveEffect(EAssetTypeID targetAsset)
    {
        if (EventRemoveEffect != null)
        {
            EventRemoveEffect(targetAsset);
        }
    }

    public void OnFlareTargeted()
    {
        if (EventFlareTargeted != null)
        {
            EventFlareTargeted();
        }
    }

    public void OnDialogueSpeek(string strContent, bool bAlighRight, string iconName)
    {
        if (EventDialogueSpeek != null)
        {
            EventDialogueSpeek(strContent, bAlighRight, iconName);
        }
    }

    public void OnCheckResourceCollectState()
    {
        if (EventCheckResourceCollectState != null)
        {
            EventCheckResourceCollectState();
        }
    }

    protected virtual void OnPlayMineExplodeEffect()
    {
        if (EventPlayMineExplodeEffect != null)
        {
            EventPlayMineExplodeEffect();
        }
    }

    protected void OnShakeTree(LogicalTree sender)
    {
        if (EventShakeTree != null)
        {
            EventShakeTree(sender);
        }
    }

    protected void OnPlayLeavesFlyEffect(LogicalTree sender)
    {
        if (EventPlayLeavesFlyEffect != null)
        {
            EventPlayLeavesFlyEffect(sender);
        }
    }

    protected void OnPlayerTouchTree()
    {
        if (EventPlayerTouchTree != null)
        {
            EventPlayerTouchTree();
        }
    }
    #endregion
}
