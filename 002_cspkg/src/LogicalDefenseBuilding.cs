/*
 * Shared targeting and firing loop for defense buildings. TryToFire runs every tick and counts
 * down the pre-attack, reload, fire-interval and animation delays before calling BuildingFire,
 * which subclasses extend to launch their ammunition. The heavier work, the base building tick and
 * target selection, runs once every framePerStateUpdate ticks on a slot taken from a static
 * counter at initialization, which spreads that work across frames. ChooseTarget picks the nearest
 * attackable enemy soldier found through the grid. The range test also excludes a dead zone when
 * minAttackRange is positive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using msg;

public class LogicalDefenseBuilding : LogicalBuilding, ILogicalVerifiable
{
    #region options
    /// <summary>
    /// 一次状态更新后隔多少帧才进行下一次状态更新
    /// </summary>
    private const int framePerStateUpdate = 10;
    /// <summary>
    /// 每次状态更新都有一个标志，防止建筑同时进行状态更新，否则会引发不必要的“卡帧”
    /// </summary>
    private static int updateHashIndex = 0;
    #endregion

    /// <summary>
    /// Set by BuildingFire and cleared by BuildingStopFire; it goes into the full verification data
    /// as one byte.
    /// </summary>
    protected bool IsStartingFire = false;

    /// <summary>
    /// Set by ChooseTarget when an enemy returned by the grid query fails the range test. While it
    /// is set, TryToFire without a target keeps its countdowns instead of resetting them; only
    /// UpdateTarget clears it.
    /// </summary>
    protected bool HasEnemyInAttackRange = false;

    //cached state, updated when position or rotation is changed
    protected bool cachedIsBuildingOrUpgrading = false;

    /// <summary>
    /// Slot, from 0 to framePerStateUpdate - 1, on which this building runs its state update.
    /// </summary>
    private int updateHash;
    /// <summary>
    /// Cycles through 0 to framePerStateUpdate - 1, one step per tick.
    /// </summary>
    private int updateTicker;
    /// <summary>
    /// Reused by ChooseTarget so each search does not allocate a new list; it is cleared before
    /// every grid query.
    /// </summary>
    private List<LogicalUnit> soldierList = new List<LogicalUnit>();

    public LogicalDefenseBuilding(EUnitTypeID inTypeID) :
        base(inTypeID)
    {

    }

    #region public方法，需要帧同步的方法，重载接口方法

    /// <summary>
    /// Base size plus sizeof(bool), which is one byte, matching the IsStartingFire write below.
    /// </summary>
    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        res += base.GetFullVerificationDataSize();
        res += sizeof(bool);
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(IsStartingFire), 0, sizeof(bool));
    }

    public override string ToString()
    {
        return string.Format("[LogicalDefenseBuilding({0}): ActorId={1}, ActorStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, TeamNum={8}, ResTime={9}, IsStartingFire={10}, HP={11}/{12}, Damage={13}/{14}]",
            GetType().Name, ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, IsStartingFire, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }

    #endregion
    /// <summary>
    /// Restores the static slot counter, so buildings initialized in the same order get the same
    /// update slots again; for that to hold, it must run before a new set of buildings is
    /// initialized.
    /// </summary>
    public static void Reset()
    {
        updateHashIndex = 0;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="teamNum">0:player, 1:computer</param>
    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        IsStartingFire = false;
        // Slots are dealt round-robin: the first building gets 0, the tenth gets 9 and the
        // eleventh gets 0 again, so the updates are spread over ten ticks.
        updateHash = updateHashIndex++ % framePerStateUpdate;
        // Filled now because CanFire reads only this cache.
        UpdateCachedBuildingState();
    }

    public override void Tick()
    {
        // The firing countdowns advance on every tick, before the update-slot check.
        TryToFire();
        updateTicker = (updateTicker + 1) % framePerStateUpdate;
        // Starting from 0, the ticker reads 1 on the first tick. A building in slot 1 therefore
        // updates on ticks 1, 11, 21 and so on, and one in slot 0 on ticks 10, 20 and so on.
        if (updateTicker != updateHash)
        {
            return;
        }
        // The base tick, including the formation group update, therefore runs only once every ten
        // ticks for defense buildings.
        base.Tick();
        WIProfiler.BeginSample("LogicalBuilding AutoFire");
        UpdateTarget();
        WIProfiler.EndSample();
    }
    public override void OnMatchEnd()
    {
        base.OnMatchEnd();
        // Firing effects are stopped at match end only if the building is still marked as firing.
        if (IsStartingFire)
        {
            BuildingStopFire();
        }
    }

    //子类可覆盖方法
    protected virtual bool NeedChooseAnotherTarget()
    {
        // Subclasses return true to make UpdateTarget choose again even when the current target is
        // still valid.
        return false;
    }

    protected virtual bool HasValidTarget()
    {
        return IsTargetValid(targetUnit);
    }

    protected virtual bool IsTargetValid(LogicalUnit target)
    {
        // A target is valid only if it exists, accepts attacks from this building, and passes the
        // range test, including the dead zone.
        return (target != null && target.CanBeAttackedBy(this) && IsInAttackRange((LogicalSoldier)target));
    }

    public void UpdateCachedBuildingState()
    {
        // The cache must be refreshed whenever a build or upgrade starts or ends, or CanFire will
        // answer from the old state.
        cachedIsBuildingOrUpgrading = (InBuildingProcess() || InUpgradingProcess());
    }

    protected virtual bool CanFire()
    {
        // Stunned buildings and buildings under construction or upgrade neither fire nor advance
        // any countdown.
        return !stunned && !cachedIsBuildingOrUpgrading;
    }

    //逻辑函数
    protected void TryToFire()
    {
        if (!CanFire())
        {
            return;
        }

        if (targetUnit != null)
        {
            // Pre-attack delay: with a value of 3, the first two ticks return early (at 2, then 1)
            // and the third reaches 0 and goes on; negative values are clamped to 0.
            if (--curIntervalFrameCountBeforeAttacking > 0)
            {
                return;
            }
            else if (curIntervalFrameCountBeforeAttacking < 0)
            {
                curIntervalFrameCountBeforeAttacking = 0;
            }

            // Burst mode, used when both reload settings are positive. The shot fires as soon as
            // the interval elapses, and after shotsBeforeReload shots the reload countdown is
            // reset, so the next reloadFrameCount - 1 ticks return early.
            if (reloadFrameCount > 0 && shotsBeforeReload > 0)
            {
                if (--curReloadFrameCount > 0)
                {
                    return;
                }
                if (--curfireIntervalFrameCount <= 0)
                {
                    curfireIntervalFrameCount = fireIntervalFrameCount;
                    BuildingFire();
                    OnStartFire();
                    if (--curShotsBeforeReload <= 0)
                    {
                        curReloadFrameCount = reloadFrameCount;
                        curShotsBeforeReload = shotsBeforeReload;
                    }
                }
            }
            else
            {
                // Without reloads, OnStartFire plays first and the shot follows once the animation
                // delay runs out. A delay of 14 is set on the start tick and decremented on that
                // same tick, so the shot fires 13 ticks later; a delay of 0 or 1 fires on the
                // start tick itself.
                if (--curfireIntervalFrameCount <= 0)
                {
                    curfireIntervalFrameCount = fireIntervalFrameCount;
                    OnStartFire();
                    curAnimPlayDelayFrameCount = animPlayDelayFrameCount;
                    isFixingAnim = true;
                }
                if (--curAnimPlayDelayFrameCount <= 0 && isFixingAnim)
                {
                    isFixingAnim = false;
                    BuildingFire();
                }
            }
        }
        else
        {
            if (!HasEnemyInAttackRange)
            {
                // With no target and no enemy nearby, the interval is zeroed so the next target is
                // shot as soon as the restored pre-attack delay passes.
                curfireIntervalFrameCount = 0;
                curIntervalFrameCountBeforeAttacking = intervalFrameCountBeforeAttacking;
            }
        }
    }

    protected override void ComputeProjecttileFirePos(HundredfoldIntPosition spawnPos, out HundredfoldIntPosition planePos, out int height)
    {
        planePos = new HundredfoldIntPosition(0, 0, 0);
        vector temp_vec3 = new vector(0, 0, 0);
        temp_vec3 = GetTurrentFireOffset();
        // The turret offset's Z goes to R and its X goes to S, and its Y becomes the launch
        // height.
        planePos = spawnPos + new HundredfoldIntPosition((int)temp_vec3.Z, (int)temp_vec3.X);
        height = (int)temp_vec3.Y;
    }

    protected void UpdateTarget()
    {
        // A new target is chosen only when the current one is invalid or a subclass asks for it;
        // ChooseTarget may return the same unit again.
        if (!HasValidTarget() || NeedChooseAnotherTarget())
        {
            SetTargetUnit(ChooseTarget());
            // If the search finds nothing while the building is firing, firing stops and the
            // pre-attack delay is restored, so a later target waits the full delay.
            if (targetUnit == null && IsStartingFire)
            {
                HasEnemyInAttackRange = false;
                BuildingStopFire();
                curIntervalFrameCountBeforeAttacking = intervalFrameCountBeforeAttacking;
            }
        }
    }
    protected virtual void BuildingStopFire()
    {
        IsStartingFire = false;
        targetUnit = null;
        OnStopFireEffect();
    }
    protected virtual void BuildingFire()
    {
        // Only marks the building as firing; subclasses call this first and then launch their
        // ammunition.
        IsStartingFire = true;
        return;
    }
    public LogicalCore.AttackRangeTestResult TestIfCanAttackSoldier(HundredfoldIntPosition attackerLocation, LogicalUnit logicalUnit)
    {
        return TestIfCanAttackSoldier(attackerLocation, logicalUnit.Location);
    }
    public LogicalCore.AttackRangeTestResult TestIfCanAttackSoldier(HundredfoldIntPosition attackerLocation, HundredfoldIntPosition targetLocation)
    {
        LogicalCore.AttackRangeTestResult tempResult = LogicalCore.AttackRangeTestResult.NotWithinAttackRange;
        // Example: a minAttackRange of 300 gives a dead-zone radius of 250, so a target at
        // distance 200 (squared 40000, below 62500) is rejected.
        if (minAttackRange > 0) // check if it is in the dead zone, like artillery
        {
            int dis = (targetLocation.R - attackerLocation.R) * (targetLocation.R - attackerLocation.R)
                    + (targetLocation.S - attackerLocation.S) * (targetLocation.S - attackerLocation.S);
            if (dis < (minAttackRange - 50) * (minAttackRange - 50))
            {
                tempResult = LogicalCore.AttackRangeTestResult.WithinAttackRange;
            }
        }
        if (tempResult != LogicalCore.AttackRangeTestResult.WithinAttackRange) // if was not in the dead zone, then test if in attack range
        {
            // Passes the target position with a radius of 50 and the attacker position with
            // attackRange.
            tempResult = LogicalCore.TestIfCanAttackUnitInRadius(targetLocation.R, targetLocation.S, 50, attackerLocation.R, attackerLocation.S, attackRange, 0);
        }
        else // the unit was already in the dead zone, set result to False
        {
            tempResult = LogicalCore.AttackRangeTestResult.NotWithinAttackRange;
        }
        return tempResult;
    }

    protected bool IsInAttackRange(LogicalUnit logicalSoldier)
    {
        if (logicalSoldier == null)
        {
            return false;
        }
        // Range is measured from this building's Location, not from its center.
        LogicalCore.AttackRangeTestResult result = TestIfCanAttackSoldier(Location, logicalSoldier);
        if (result == LogicalCore.AttackRangeTestResult.WithinAttackRange)
        {
            return true;
        }
        return false;
    }

    protected virtual LogicalUnit ChooseTarget()
    {
        WIProfiler.BeginSample("LogicalBuilding ChooseTarget");
        LogicalSoldier target = null;
        int dis = int.MaxValue;
        HundredfoldIntPosition center = GetHundredfoldCenterPosition();
        soldierList.Clear();
        // The grid query uses attackRange around the building's center, and each candidate is then
        // filtered again with the exact range test from Location.
        LogicalGridCell.Instance.GetSoldierInRadius(center, attackRange, ref soldierList);
        for (int i = 0; i < soldierList.Count; i++)
        {
            LogicalUnit actor = soldierList[i];
            LogicalSoldier soldier = (actor as LogicalSoldier);
            if ((soldier == null) || (actor == this))
            {
                continue;
            }

            if (!soldier.IsValidTarget() || soldier.GetTeamNum() == GetTeamNum())
            {
                continue;
            }

            if (!IsInAttackRange(soldier))
            {
                // Enemies that the grid returns but the range test rejects still count as nearby,
                // which keeps TryToFire from resetting its delays.
                HasEnemyInAttackRange = true;
                continue;
            }

            if (!soldier.CanBeAttackedBy(this))
            {
                continue;
            }

            // Nearest by squared 2D distance from Location; on a tie, the soldier earlier in the
            // list is kept.
            int curdis = (Location - soldier.Location).Get2dLengthSquared();
            if (curdis < dis)
            {
                dis = curdis;
                target = soldier;
            }
        }
        WIProfiler.EndSample();
        return target;
    }
}
