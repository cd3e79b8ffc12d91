/*
 * Ballistic projectile actor whose flight is solved once in Initialize and replayed in Tick. The
 * horizontal position is interpolated from start to target over TotalFlyFrameCount frames, and the
 * height follows constant-gravity motion from VerticalVelocity. When the frame index reaches the
 * total, Explode applies hits near the landing point through the overridable CanTrigger,
 * CheckActorAffect and AffectActor. It then shakes nearby trees, lets subclasses spawn an effect,
 * raises EventProjectileExplode and destroys the actor. Subclasses change who is hit, what a hit
 * does and which effect appears.
 */
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 投射物抛物线运动
/// 本质：斜抛运动，受到初始速度（输入）和重力加速度（投射物固有）的影响。
/// 设计思路：采用分离Z轴与水平面的方法。
/// 水平面（XY）：输入初始速度，平移投射物
/// 空间Z：初速度由发射点与目标点的距离以及水平运动初速度计算，重力加速度为投射物固有属性，持续对投射物进行属性值变化。
/// </summary>
public class LogicalProjectile : LogicalActor, ILogicalVerifiable
{
    public LogicalUnit Target;
    public LogicalUnit Owner;

    public int damage = 0;
    public float damageRadius = 0;
    /// <summary>
    /// Used instead of damageRadius for soldiers when a skill type is set and the projectile is not
    /// a LogicalShockProj.
    /// </summary>
    public float damageRadiusAgainstTroops = 0;
    public ESkillType skillType;

    public int Speed;
    /// <summary>
    /// 用于效果生成的时机
    /// </summary>
    public int lastFrame;
    /// <summary>
    /// 投射物投射出去的位置与落点的高度差
    /// </summary>
    public int startHeight;

    public HundredfoldIntPosition StartPosition;
    public HundredfoldIntPosition TargetPosition;
    public HundredfoldIntPosition CurrentPosition;
    /// <summary>
    /// The R and S components are fixed in Initialize; only T is refreshed each tick.
    /// </summary>
    public HundredfoldIntPosition CurrentVelocity;
    /// <summary>
    /// 水平速度
    /// </summary>
    public int HorizontalVelocity;
    /// <summary>
    /// 垂直方向初速度
    /// </summary>
    public int VerticalVelocity;
    /// <summary>
    /// 重力加速度
    /// </summary>
    public int gravity;

    public int TotalFlyFrameCount;
    /// <summary>
    /// Counts calls to Tick, including skipped ones, so halving the tick rate does not stretch the
    /// flight.
    /// </summary>
    public int CurrentFrameIndex;
    /// <summary>
    /// Tick does nothing until Initialize sets this; Explode clears it so no further flight work
    /// runs.
    /// </summary>
    private bool IsActivated;
    /// <summary>
    /// 是否可以降低Tick频率，需注意投射物轨迹偏移问题。
    /// </summary>       
    private bool _canHalveTickFrequency;
    /// <summary>
    /// Alternates 1, 2 to skip every second Tick when halving is allowed.
    /// </summary>
    private int TickCounter;
    public delegate void CreateProjectileEffectHandler(LogicalEffectBase effect);

    public event CreateProjectileEffectHandler EventCreateProjectileEffect;

    public delegate void ProjectileExplodeHandler();
    public event ProjectileExplodeHandler EventProjectileExplode;

    public LogicalProjectile()
    {
        IsActivated = false;
        SetActorStatus(EActorStatus.Active);
    }

    public override int GetFullVerificationDataSize ()
    {
        int dataSize = 0;
        dataSize += base.GetFullVerificationDataSize ();
        dataSize += sizeof(int);    // Owner ActorId
        dataSize += sizeof(int);    // damage
        dataSize += sizeof(int);    // damage radius
        dataSize += sizeof(int);    // SkillType
        dataSize += sizeof(int);    // Speed
        dataSize += sizeof(int);    // StartPosition R 
        dataSize += sizeof(int);    // StartPosition S 
        dataSize += sizeof(int);    // StartPosition T 
        dataSize += sizeof(int);    // TargetPosition R 
        dataSize += sizeof(int);    // TargetPosition S 
        dataSize += sizeof(int);    // TargetPosition T
        dataSize += sizeof(int);    // CurrentPosition R
        dataSize += sizeof(int);    // CurrentPosition S
        dataSize += sizeof(int);    // CurrentPosition T
        dataSize += sizeof(int);    // CurrentVelocity R
        dataSize += sizeof(int);    // CurrentVelocity S
        dataSize += sizeof(int);    // CurrentVelocity T
        dataSize += sizeof(int);    // Horizontal Velocity
        dataSize += sizeof(int);    // Vertical Velocity
        dataSize += sizeof(int);    // Total Fly Frame Count
        dataSize += sizeof(int);    // Current Frame Index
        dataSize += sizeof(int);
        return dataSize;
    }

    public override void GetFullVerificationData (ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData (ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (Owner == null ? -1 : Owner.ActorId), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (damage), 0, sizeof(int));
        // damageRadius is a float, so its four IEEE bytes are written rather than an integer
        // value.
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (damageRadius), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes ((int)skillType), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (Speed), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (StartPosition.R), 0, sizeof(int));	
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (StartPosition.S), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (StartPosition.T), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (TargetPosition.R), 0, sizeof(int));	
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (TargetPosition.S), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (TargetPosition.T), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentPosition.R), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentPosition.S), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentPosition.T), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentVelocity.R), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentVelocity.S), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentPosition.T), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (HorizontalVelocity), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (VerticalVelocity), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (TotalFlyFrameCount), 0, sizeof(int));
        memoryStreamForVerificationData.Write (System.BitConverter.GetBytes (CurrentFrameIndex), 0, sizeof(int));
    }

    public override string ToString ()
    {
        return string.Format ("[LogicalProjectile: ActorId={0}, ActorStatus={1}, Location={2}, OwnerId={3}, Damage={4}, DamageRadius={5}, SkillType={6}, Speed={7}, StartPosition={8}, TargetPosition={9}, CurrentPosition={10}, CurrentVelocity={11}, HorizontalVelocity={12}, VerticalVelocity={13}, TotalFlyFrameCount={14}, CurrentFrameIndex={15}]", ActorId, GetActorStatus (), Location, Owner == null ? -1 : Owner.ActorId, damage, damageRadius, skillType, Speed, StartPosition, TargetPosition, CurrentPosition, CurrentVelocity, HorizontalVelocity, VerticalVelocity, TotalFlyFrameCount, CurrentFrameIndex);
    }

    public virtual void InitProperty()
    {
    }

    /// <summary>
    /// 计算投射物的方向并赋予初始速度。
    /// 计算出飞行开始到飞行结束总共所需时间，水平速度，垂直速度。
    /// </summary>
    /// <param name="inStartPosition">投射出发点</param>
    /// <param name="inTargetPosition">目标点</param>
    /// <param name="inVelocityInHundredfoldIntCoords">初速度</param>
    /// <returns></returns>
    public bool Initialize(HundredfoldIntPosition inStartPosition, HundredfoldIntPosition inTargetPosition, int inVelocityInHundredfoldIntCoords)
    {
        // Uses the speed as horizontal velocity, a height offset of 0 and gravity 1000.
        return Initialize(inStartPosition, inTargetPosition, inVelocityInHundredfoldIntCoords, true, 0, 1000);
    }

	/// <summary>
	/// 计算投射物的方向并赋予初始速度。
    /// 计算出飞行开始到飞行结束总共所需时间，水平速度，垂直速度。
	/// </summary>
	/// <param name="inStartPosition">投射出发点</param>
	/// <param name="inTargetPosition">目标点</param>
	/// <param name="inVelocityInHundredfoldIntCoords">初速度</param>
    /// <param name="bUseAsHorizontalVelocity">该初速度是否用于水平移动，否则作为总初速度计算飞行时间</param>
	/// <param name="iStartHeight">发出点与目标点的高度差</param>
    /// <param name="inGravity">重力加速度</param>
	/// <returns></returns>
	public bool Initialize(HundredfoldIntPosition inStartPosition, HundredfoldIntPosition inTargetPosition, int inVelocityInHundredfoldIntCoords, bool bUseAsHorizontalVelocity, int iStartHeight = 0, int inGravity = 1000)
	{
        StartPosition = inStartPosition;
        TargetPosition = inTargetPosition;
        startHeight = iStartHeight;
        gravity = inGravity;

        HundredfoldIntPosition curDisplacement = TargetPosition - StartPosition;
        if (bUseAsHorizontalVelocity)
        {
            HorizontalVelocity = inVelocityInHundredfoldIntCoords;

            // 飞行时间，用于后续计算
            double flyTime = (float)LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(StartPosition, TargetPosition) / HorizontalVelocity;
            
            // Flight time in seconds is the horizontal distance divided by horizontal speed,
            // turned into frames at 30 per second plus one.
            TotalFlyFrameCount = (int)(flyTime * 30 + 1);

            // 计算得到垂直方向初速度
            VerticalVelocity = (int)((TargetPosition.T - StartPosition.T) / flyTime + (0.5f * gravity * flyTime) + 0.5);
        }
        else  // 初速度为总速度，求飞行时间
        {
            double targetPos_Horizon_Distance2 = curDisplacement.R * curDisplacement.R
                                                  + curDisplacement.S * curDisplacement.S;

            double targetPos_Vertical_Distance2 = curDisplacement.T * curDisplacement.T;

            double inVelocity2 = inVelocityInHundredfoldIntCoords * inVelocityInHundredfoldIntCoords;

            double a = gravity;
            // Comes from solving v² = (D²)/t² + g·h + g²·t²/4 for t², where D is the full 3D
            // distance and h the rise. b below zero means no positive solution exists.
            double b = inVelocity2 - gravity * curDisplacement.T;

            // velocity^2 >= g*h
            if (b < 0)
            {
                WICore.GeneralError ("Impossible parameters for a projectile");
                return false;
            }

            double pow_m = b / a;
            double m = pow_m * pow_m;

            // (b/a)^2 - (h1^2+h2^2+h3^2) >= 0
            double val = m - targetPos_Horizon_Distance2 - targetPos_Vertical_Distance2;
            // A negative discriminant means the speed cannot reach the target. For example, with g
            // 1000 on flat ground 1000 units away, speed 1000 gives val 0 (the minimum speed that
            // reaches), and anything slower fails.
            if (val < 0)
            {
                WICore.GeneralError ("Impossible parameters for a projectile");
                return false;
            }
            double root = System.Math.Sqrt(val);

            // t^2 = 2 * (sqrt((b/a)^2-(h1^2+h2^2+h3^2))+b/a)/a;
            double t2          = (2 * (root + pow_m)) / a;

            double powRootTime = System.Math.Sqrt (t2);

            TotalFlyFrameCount = (int)(powRootTime * 30 + 1);

            VerticalVelocity = (int)((TargetPosition.T - StartPosition.T) / powRootTime + (0.5f * gravity * powRootTime) + 0.5);
            
            HorizontalVelocity = (int)(LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(StartPosition, TargetPosition) / powRootTime);
        }

        CurrentFrameIndex = 0;
        CurrentPosition   = StartPosition;

        vector _forward;
        _forward.X = curDisplacement.R;
        _forward.Y = curDisplacement.S;
        _forward.Z = 0;
        // When start and target share R and S, normalization fails, CurrentVelocity keeps its
        // previous value and only a log line is written.
        if (_forward.Normalize(1e-08f))
        {
            CurrentVelocity.R = (int)((double)_forward.X * (double)HorizontalVelocity + 0.5);
            CurrentVelocity.S = (int)((double)_forward.Y * (double)HorizontalVelocity + 0.5);
            CurrentVelocity.T = VerticalVelocity;
        }
        else
        {
            WICore.GeneralLog("can't normalize curDisplacement");
        }

        IsActivated = true;
        #region config tick frequency for projectiles
        // 在FrameCount间适量地锚定LogicalProjectile的更新时机。
        _canHalveTickFrequency = true;
        // Mortar shots flip the flag so they update every frame; every other projectile skips one
        // tick in two.
        if (Owner != null && Owner is LogicalMortar)
        {
            _canHalveTickFrequency = !_canHalveTickFrequency;
        }
        TickCounter = default(int);
        #endregion config tick frequency for projectiles

        return true;
	}

    /// <summary>
    /// by default, logicalprojectiles skip every second frame; mortar projectiles react every frame.
    /// </summary>
	public override void Tick ()
    {
        if (IsActivated)
        {
            CurrentFrameIndex++;
            if (_canHalveTickFrequency)
            {
                // If the final frame lands on a skipped call, the next call sees an index past the
                // total and clamps it, so the explosion is at most one frame late.
                if ((TickCounter += 1) == 2)
                {
                    TickCounter = default(int);
                    return;
                }
            }

            WIProfiler.BeginSample("LogicalProjecttile Tick");

            if (CurrentFrameIndex >= TotalFlyFrameCount)
			{
                CurrentPosition = TargetPosition;
                CurrentFrameIndex = TotalFlyFrameCount;
                WIProfiler.BeginSample("Projectile Explode");
                Explode();
                WIProfiler.EndSample();
            }
            else
            {
                // fixed time step（coherency logic - recalc each frame）
                CurrentPosition    = LogicalCore.Lerp(StartPosition, TargetPosition, CurrentFrameIndex, TotalFlyFrameCount);

                // step
                float fSeconds = (1.0f / 30) * CurrentFrameIndex;

                // compute the displacement and velocity on the vertical direction
                CurrentPosition.T = (int)(StartPosition.T + VerticalVelocity * fSeconds
                                                          - 0.5 * gravity * fSeconds * fSeconds
                                                          + 0.5); 
                CurrentVelocity.T = (int)(VerticalVelocity - gravity * fSeconds + 0.5);
            }

            WIProfiler.EndSample();
        }
	}

    
	public virtual void CreateExplodeEffect()
	{
		
	}

	protected void OnCreateProjectileEffect(LogicalEffectBase effect)
	{
		if (EventCreateProjectileEffect != null)
		{
			EventCreateProjectileEffect(effect);
		}
	}

    /// <summary>
    /// Hits are applied first, then tree shakes, the effect, the event and finally destruction;
    /// clearing IsActivated first stops any further flight updates.
    /// </summary>
    public void Explode()
    {
        IsActivated = false;

        // Only R and S are passed on, so the range checks in CheckActorAffect work on the ground
        // plane.
        var iTargetPositionR = TargetPosition.R;
        var iTargetPositionS = TargetPosition.S;

        // Calc damage

        WIProfiler.BeginSample("CheckActorAffect");
        CheckActorAffect(iTargetPositionR, iTargetPositionS);
        WIProfiler.EndSample();

        WIProfiler.BeginSample("CauseNearbyTreesShake");
        CauseNearbyTreesShake();
        WIProfiler.EndSample();

        CreateExplodeEffect();

        WIProfiler.BeginSample("EventProjectileExplode");

        if (EventProjectileExplode != null)
            EventProjectileExplode();

        WIProfiler.EndSample();

        WIProfiler.BeginSample("Destroy this projectile");
        LogicalWorld.Instance.DestroyActor(this);
        WIProfiler.EndSample();
    }

    /// <summary>
    /// Shakes every tree whose centre lies less than 5 * 100 hundredfold units from the landing
    /// point, measured in 2D.
    /// </summary>
    public void CauseNearbyTreesShake()
    {
        for (int ix = 0; ix < LogicalWorld.Instance.Game.GameObstacleList.Count; ++ix)
        {
            LogicalObstacle _obstacle = LogicalWorld.Instance.Game.GameObstacleList[ix];
            LogicalTree _tree = _obstacle as LogicalTree;
            if (_tree is LogicalTree)
            {
                var _localhundredFoldInterPos = _tree.GetHundredfoldCenterPosition();
                var _toTargetPos          = TargetPosition;
                if ((_localhundredFoldInterPos - _toTargetPos).Get2dLengthInInt32() < 5 * 100)
                    _tree.OnBombExplode(this.TargetPosition);
            }
        }
    }

    /// <summary>
    /// Invoked by LogicalWorld
    /// </summary>
    /// <param name="other"></param>
    public void OnCollide(LogicalUnit other)
    {
        // Damages only soldiers that are not on the owner's team; the DamageInfo carries no damage
        // source or critical flag.
        if (other == null)
            return;

        if (Owner != null && Owner.GetTeamNum() == other.GetTeamNum())
            return;

        if (other is LogicalSoldier)
        {
            DamageInfo hitInfo = new DamageInfo();
            hitInfo.damage = damage;
            other.TakeDamage(hitInfo);
        }

    }
    
    /// <summary>
    /// Projectiles with any skill type other than None or CrystalArrow pass same-team targets, and
    /// with no owner every valid unit passes.
    /// </summary>
    protected virtual bool CanTrigger(LogicalUnit target){
        if (target == null || !target.IsValidTarget())
            return false;

        // Player can not affect self.
        if (Owner != null && Owner.GetTeamNum() == target.GetTeamNum() )
        {
            // Crystal Arrow can not affect own team either.
            if (skillType == ESkillType.None || skillType == ESkillType.CrystalArrow)
                return false;
        }

        return true;
    }

    protected virtual void CheckActorAffect(int targetPosR,int targetPosS)
    {
        List<LogicalActor> actors = LogicalWorld.Instance.GetActorList();
        for (int i = 0; i < actors.Count; i++)
        {
            LogicalActor actor = actors[i];
            LogicalUnit target = actor as LogicalUnit;
            // Actors that are not LogicalUnit become null here and are rejected by CanTrigger.
            if (!CanTrigger(target))
                continue;


            // 技能投射物对士兵使用单独的伤害半径。
            // damageRadius
            int rangeToCheckUse = 0;
            if (skillType != ESkillType.None && !(this is LogicalShockProj) && target is LogicalSoldier)
                rangeToCheckUse = (int)damageRadiusAgainstTroops;
            else
                rangeToCheckUse = (int)damageRadius;

            bool bIsInRange = target.CheckInProjectileRange(rangeToCheckUse,new HundredfoldIntPosition(targetPosR, targetPosS));
            
            if (bIsInRange)
            {
                AffectActor(target);
            }
        }
    }
    
    public virtual void AffectActor(LogicalUnit logicalUnit)
    {
        // Traps are never damaged. Only Airstrike, Artillery and CrystalArrow hits activate them,
        // and other shots leave them untouched.
        if (logicalUnit is LogicalTrap)
        {
            if (skillType == ESkillType.Airstrike || skillType == ESkillType.Artillery || skillType == ESkillType.CrystalArrow)
            {
                LogicalTrap logicalTrap=logicalUnit as LogicalTrap;
                logicalTrap.isActive = true;
            }
        }
        else
        {
            DamageInfo info = new DamageInfo();
            info.damage = damage;
            info.damageSource = this;
            info.isCriticalHit = (skillType != ESkillType.None);
            logicalUnit.TakeDamage(info);
        }
    }
}
