/*
 * Tracks a skill's cooldown in world frames and gives subclasses hooks for its effect. Active
 * stamps CoolDownFrame as the current frame plus CDTime converted to frames. IsEnable then
 * requires three things: the owner allows skills, the skill is not mid-activation unless checked
 * internally, and the frame count has passed that stamp. PreActive and EndActive bracket the
 * activation, and OnDelayExecute is where a subclass fires its delayed effect. One subclass adds
 * an attack-speed modifier; the other charges and then fires a projectile or a range-clamped
 * bullet.
 */
using UnityEngine;
using msg;

public class SkillEffectNugget
{
    public static int InfiniteRange = 999900;
    public ESkillType skillType;
    public ESkillType SkillType
    {
        get { return skillType; }
    }
    protected bool isDuringActive;
    public bool IsDuringActive
    {
        get { return isDuringActive; }
    }

    /// <summary>
    /// CDTime is in milliseconds and is converted to frames wherever a cooldown is stamped.
    /// </summary>
    public int CDTime;
    public int Duration;
    protected int CoolDownFrame = 0;
    protected int CoolDownTotalFrameNum;
    public int CoolDownTotalFrame
    {
        get { return CoolDownTotalFrameNum; }
    }
    public virtual int GetChargeTime()
    {
        return 0;
    }
    protected bool isTargeting = false;
    public bool IsTargeting
    {
        get { return isTargeting; }
    }

    protected HundredfoldIntPosition targetPosition;
    public HundredfoldIntPosition TargetPosition
    {
        get { return targetPosition; }
        set { targetPosition = value;}
    }

    protected LogicalUnit targetUnit;    
    public LogicalUnit TargetUnit
    {
        get { return targetUnit; }
        set { targetUnit = value; }
    }

    protected LogicalUnit owner;
    public LogicalUnit Owner
    {
        get { return owner; }
    }
    
    protected int attackRange;
    public int AttackRange
    {
        get { return attackRange; }
    }
    protected int castRange;
    public int CastRange
    {
        get { return castRange; }
    }
    protected int skillDamage;

    public SkillEffectNugget(LogicalUnit inOwner, ESkillType inSkillType, int inCDTime,int inDuration, bool inIsTargeting)
    {
        owner = inOwner;
        skillType = inSkillType;
        CDTime = inCDTime;
        Duration = inDuration;
        isTargeting = inIsTargeting;
    }

    /// <summary>
    /// 恢复冷却时间
    /// </summary>
    public void Reset()
    {
        // CoolDownTotalFrameNum is set only here, and GetCoolDownPercent divides by it, so Reset
        // must run first for a finite ratio.
        CoolDownTotalFrameNum = LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(CDTime);
        CoolDownFrame = 0;
    }
    /// <summary>
    /// 当前冷却百分比
    /// </summary>
    /// <returns></returns>
    public float GetCoolDownPercent()
    {      
        // Example: 100 cooldown frames, activated at frame 500, make CoolDownFrame 600; at frame
        // 550 this returns 50 / 100 = 0.5, and from frame 600 on it returns 0.
        if (CoolDownFrame < LogicalWorld.Instance.FrameCount)
        {           
            return 0.0f;
        }        
        return (float)(CoolDownFrame - LogicalWorld.Instance.FrameCount) / (float)CoolDownTotalFrameNum;//剩余百分比        
    }
    /// <summary>
    /// 是否可是用该技能
    /// </summary>
    /// <param name="bInternalCheck">如果检查该nugget，则不需检查isDuringActive</param>
    /// <returns></returns>
    public bool IsEnable(bool bInternalCheck = false)
    {
        if (owner.CanActiveSkill())
        {
            // Equivalent to bInternalCheck || !isDuringActive.
            if ((bInternalCheck == true && isDuringActive == true) || isDuringActive == false)
            {
                // Strictly greater, so with CoolDownFrame 600 the skill becomes usable at frame
                // 601.
                if (LogicalWorld.Instance.FrameCount > CoolDownFrame)
                {
                    return true;
                }
            }
        }
       
        return false;        
    }
    /// <summary>
    /// 主动技能 直接使用（部分主动技能可能会先瞄准 点击释放技能）
    /// </summary>
    public virtual bool Active(LogicalUnit inTarget)
    {       
        // Both overloads start the cooldown the same way; subclasses call base first and then
        // apply their effect.
        CoolDownFrame = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(CDTime);
        return true;
    }
    /// <summary>
    /// 主动技能 直接使用（部分主动技能可能会先瞄准 点击释放技能
    /// </summary>
    public virtual bool Active(HundredfoldIntPosition inPosition)
    {
        CoolDownFrame = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(CDTime);//冷却
        return true;
    }
    
    /// <summary>
    /// 技能延迟施放 子类覆写
    /// </summary>
    public virtual void OnDelayExecute()
    {
        
    }
    /// <summary>
    /// 是否在施法范围内
    /// </summary>
    public virtual bool IsInCastRange(HundredfoldIntPosition pos)
    {
        return true;
    }
    public void PreActive()
    {
        isDuringActive = true;
    }
    public void EndActive()
    {
        isDuringActive = false;
    }

    public virtual bool IsAutoCastSuitable()
    {
        return true;
    }
}

class AttackSpeedUpNugget : SkillEffectNugget
{    
    public AttackSpeedUpNugget(LogicalUnit inOwner, int inCDTime, int inDuration) : base(inOwner, ESkillType.AttackSpeedUp, inCDTime, inDuration, false)
    {

    }

    public override bool Active(LogicalUnit inTarget)
    {
        base.Active(inTarget);

        // The modifier goes on inTarget, not on the owner, and lasts for this nugget's Duration.
        AttributeModifier mod = new AttributeModifier(AttributeModifier.AttributeType.AttackSpeed, 0.5f, Duration, false);
        inTarget.AddModifier(mod);
        
        return true;
    }
}

class ChargeAttackNugget : SkillEffectNugget
{
    protected int chargeDurationFrameNum;
    protected int damageFactor;  //技能伤害系数

    public ChargeAttackNugget(LogicalUnit inOwner, ESkillType inSkillType, int inCDTime, int inDuration, int inChargeDuration, bool inIsTargeting,int inAttackRange,int inCastRange, int nDamageFactor = 30)
        : base(inOwner, inSkillType, inCDTime, inDuration,inIsTargeting)
    {
        // Charge time is converted from milliseconds to frames once, at construction, and
        // GetChargeTime returns frames.
        chargeDurationFrameNum = LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(inChargeDuration);
        castRange = inCastRange;
        attackRange = inAttackRange;
        damageFactor = nDamageFactor;
    }
    
    public override int GetChargeTime()
    {
        return chargeDurationFrameNum;
    }

    public override bool Active(LogicalUnit inTarget)
    {        
        base.Active(inTarget);
        // inTarget must be a LogicalSoldier: the as cast yields null for anything else, and the
        // next call would then throw.
        LogicalSoldier soldier = inTarget as LogicalSoldier;
        soldier.SwitchActionStatus(ESoldierActionStatus.ChargeAttack, ESoldierActionStatus.None, ESoldierActionStatus.None);

        return true;
    }

    public override void OnDelayExecute()
    {                
        // Only CrystalArrow and SwordRangeAttack do anything here; other skill types fall through.
        if(SkillType == ESkillType.CrystalArrow)
        {
            // damageFactor is a percentage with a default of 30, so an owner damage of 200 gives a
            // skill damage of 60, truncated to int.
            skillDamage = (int)(Owner.damage * (damageFactor / 100.0f));
            Owner.FireSkillProjectile(ESkillType.CrystalArrow, Owner.Location, Owner.Skill.TargetPosition, skillDamage, true, 1000);
        }else if(SkillType == ESkillType.SwordRangeAttack)
        {
            HundredfoldIntPosition realTargetPos = TargetPosition;

            int distance = (owner.Location - TargetPosition).Get2dLengthInInt32();
            // Targets beyond attackRange are pulled back along the owner-to-target line: owner (0,
            // 0), target (600, 800) and range 500 give (300, 400) with T = 0.
            if (distance > attackRange)
            {
                vector ownerPos = new vector(owner.Location);
                vector targetPos = new vector(TargetPosition);
                vector offset = targetPos - ownerPos;
                offset.Normalize(0.00000001f);
                realTargetPos.R = (int)(ownerPos.X + offset.X * attackRange);
                realTargetPos.S = (int)(ownerPos.Y + offset.Y * attackRange);
                realTargetPos.T = 0;
            }

            skillDamage = (int)(Owner.damage * (damageFactor / 100.0f));
            Owner.FireSkillBullet(ESkillType.SwordRangeAttack, null, realTargetPos, skillDamage, 20, 50, true, 3);
        }
    }
}
