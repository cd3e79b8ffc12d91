/*
 * Base logic for buildings. It places the building on the shared grid when it is created and again
 * after far moves. It keeps its formation group updated each tick and destroys it on death. It
 * appends res_time to the verification data, which derived buildings extend further. When a
 * building dies it may award skill points and, unless it is the main base, damage the main base.
 * Explode raises EventExplode before the world destroys the actor, and CheckInProjectileRange
 * turns the tile footprint into hundredfold units for hit tests.
 */
using System;
using System.IO;
using msg;

/// <summary>
/// 建筑类，基类
/// </summary>
public class LogicalBuilding : LogicalUnit, ILogicalVerifiable
{
    #region 枚举类型

    /// <summary>
    /// Signature for EventExplode subscribers; it takes no arguments, so handlers read any state
    /// they need from the building itself.
    /// </summary>
    public delegate void ExplodeHandler();

    #endregion

    #region 全局变量

    #region 事件处理相关
    public event ExplodeHandler EventExplode;
    #endregion

    /// <summary>
    /// Written as four bytes into the full verification data and shown as ResTime in ToString.
    /// </summary>
    public int res_time;
    /// <summary>
    /// When false, OnDying skips the main-base damage step.
    /// </summary>
    protected bool canBeAttacked = true;
    protected LogicalFormationGroup formationGroup = new LogicalFormationGroup();
    #endregion

    #region public 函数

    public bool CanBeAttacked
    {
        get
        {
            return canBeAttacked;
        }
        set
        {
            canBeAttacked = value;
        }
    }

    /// <summary>
    /// Every new building starts in the Active status.
    /// </summary>
    public LogicalBuilding(EUnitTypeID inTypeID)
        : base(inTypeID)
    {
        SetActorStatus(EActorStatus.Active);
    }

    /// <summary>
    /// Must equal what GetFullVerificationData writes: the base size plus four bytes for res_time,
    /// with subclasses adding their own fields on top.
    /// </summary>
    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        res += base.GetFullVerificationDataSize();
        res += sizeof(int);
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        // Appended after the base data, so the byte order is the base fields followed by res_time.
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(res_time), 0, sizeof(int));
    }

    public LogicalFormationGroup GetFormationGroup()
    {
        return formationGroup;
    }

    #endregion

    public override string ToString()
    {
        return string.Format("[LogicalBuilding({0}): ActorId={1}, ActorStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, TeamNum={8}, ResTime={9}, HP={10}/{11}, Damage={12}/{13}]", GetType().Name, ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }

    /// <summary>
    /// The grid cell info is updated after base initialization, and the formation group is bound to
    /// this building last.
    /// </summary>
    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        LogicalGridCell.Instance.UpdateCellInfo(this, false);
        formationGroup.Initialize(this);
    }

    public override void Initialize_Op()
    {
        base.Initialize_Op();
        // Selects the collision region that matches the current data id and level; see
        // SetCurrentCollisionRegionData.
        SetCurrentCollisionRegionData();
    }

    public override void Tick()
    {
        base.Tick();
        WIProfiler.BeginSample("formationGroup Update");
        // The formation group advances once per building tick, after the base tick.
        formationGroup.Update();
        WIProfiler.EndSample();
    }

    public override void FarMove(int r, int s, int t)
    {
        base.FarMove(r, s, t);
        // After the move, blocking is set up again and the grid cell info is refreshed for the new
        // position.
        SetupBlocking(true);
        LogicalGridCell.Instance.UpdateCellInfo(this, false);
    }

    /// <summary>
    /// Returns false during the building-explosion-for-victory phase, so buildings destroyed then
    /// give no skill points; subclasses may narrow this further.
    /// </summary>
    protected virtual bool CanRewardSkillPointByKilled()
    {
        if (LogicalWorld.Instance.Game.IsInBuildingExplosionForVictoryPhase())
        {
            return false;
        }
        return true;
    }

    public override void OnDying()
    {
        base.OnDying();

        // Three skill points are granted only in Attack or Replay mode and only when the gameplay
        // type is not Defence; if the skill manager is missing, the event is logged instead.
        if (CanRewardSkillPointByKilled())
        {
            if ((LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack) || (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay))
            {
                if (LogicalWorld.Instance.Game.CurrentGameType != EGameplayMode.Defence)
                {
                    if (null != LogicalSkillManager.Instance)
                    {
                        LogicalSkillManager.Instance.AddSkillPoint(this, 3);
                    }
                    else
                    {
                        WICore.GeneralLog("LogicalSkillManager.Instance is NullError");      
                    }
                }
            }
        }

        //删除编队链表
        formationGroup.Destroy();

        //处理己方主基地被摧毁的伤害问题
        if (CanBeAttacked && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Scout)
        {
            // The main base itself and a missing main base are excluded. Any other attackable
            // building destroyed outside Operate and Scout modes deals
            // BuildingDestroyDamageToMainBase to the main base and makes its health bar blink.
            LogicalBuilding lbtemp = LogicalWorld.Instance.Game.MainBase;
            if (this!= lbtemp && lbtemp!= null)
            {
                DamageInfo info = new DamageInfo();
                info.damage = LogicalWorld.Instance.Game.BuildingDestroyDamageToMainBase;
                LogicalWorld.Instance.Game.MainBase.TakeDamage(info);
                LogicalWorld.Instance.Game.MainBase.OnMakeHealthBarBlink();
            }
        }
    }

    /// <summary>
    /// Subscribers run while the building still exists in the world; DestroyActor is called
    /// afterward, even when no handler is attached.
    /// </summary>
    public void Explode()
    {
        if (EventExplode != null)
        {
            EventExplode();
        }
        LogicalWorld.Instance.DestroyActor(this);
    }

    /// <summary>
    /// Subclasses override this to keep a building from exploding when the game ends; the base
    /// answer is true.
    /// </summary>
    public virtual bool CanExplodeWhenGameFinished()
    {
        return true;
    }

    public override bool CheckInProjectileRange(int attackRange, HundredfoldIntPosition projectilePos)
    {
        // Tile coordinates and size are scaled by 100 into hundredfold units. For x=3, y=4,
        // width=2 and height=2, the tested rectangle starts at (300, 400) and spans 200 by 200,
        // and it is compared against the projectile's R and S.
        int x0 = x * 100;
        int y0 = y * 100;
        int w = width * 100;
        int h = height * 100;
        LogicalCore.AttackRangeTestResult result = LogicalCore.TestIfCanAttackUnit(x0, y0, w, h, projectilePos.R, projectilePos.S, attackRange, 0);
        if (result == LogicalCore.AttackRangeTestResult.WithinAttackRange)
        {
            return true;
        }
        return false;
    }

    public void SetCurrentCollisionRegionData()
    {
        // Requires a positive data id that is present in GlobalBuildingDatabase. The sprite index
        // for the current lvl then selects the first region entry matching both id and sprite;
        // Collision2DData is left unchanged when nothing matches.
        if (data > 0 && LogicalData.GlobalBuildingDatabase.ContainsKey(data))
        {
            LogicalBuildingData sdata = LogicalData.GlobalBuildingDatabase[data];
            int spriteIndex = sdata.GetBuildSprite(lvl);
            foreach (CollisionRegionData dataIter in LogicalData.GCollisionRegionDataSet.RegionDataList)
            {
                if (dataIter.Index == data && dataIter.SpriteIndex == spriteIndex)
                {
                    Collision2DData = dataIter;
                    break;
                }
            }
        }
    }
}
