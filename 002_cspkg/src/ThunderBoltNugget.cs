/*
 * Implements an area strike: Active accepts a cast only when TargetPosition is within cast range
 * and puts the caster into its instant-skill state. OnDelayExecute then damages every enemy of the
 * owner within attackRange of that position. Damage is the owner's damage scaled by damageFactor
 * as a percentage.
 */
using System.Collections.Generic;

class ThunderBoltNugget : SkillEffectNugget
{
    protected int damageFactor;

    protected List<LogicalUnit> targetList = new List<LogicalUnit>();
    
    public ThunderBoltNugget(LogicalUnit inOwner, int inCDTime, int inDuration, int inAttackRange, int inDamageFactor, int inCastRange)
        : base(inOwner, ESkillType.ThunderBolt, inCDTime, inDuration, true)
    {
        damageFactor = inDamageFactor;
        attackRange = inAttackRange;
        castRange = inCastRange;
    }

    public override bool Active(LogicalUnit inTarget)
    {
        // A target position beyond cast range rejects the cast before any base activation or state
        // change.
        if (!IsInCastRange(TargetPosition))
        {
            return false;
        }

        base.Active(inTarget);
        targetUnit = inTarget;

        LogicalSoldier target = inTarget as LogicalSoldier;
        target.SwitchActionStatus(ESoldierActionStatus.InstantSkill, ESoldierActionStatus.None, ESoldierActionStatus.None);

        return true;
    }

    public override void OnDelayExecute()
    {
        targetList.Clear();

        // A team-0 owner hits only soldiers. Any other owner queries all units in the radius.
        if (owner.GetTeamNum() == 0)
        {
            LogicalGridCell.Instance.GetSoldierInRadius(TargetPosition, attackRange, ref targetList);
        }
        else
        {
            LogicalGridCell.Instance.GetUnitInRadius(TargetPosition, attackRange, ref targetList);
        } 
        
        if (targetList.Count > 0)
        {
            // damageFactor is a percentage: ZhangJiao's 200 turns owner damage 50 into 100.
            skillDamage = (int)(Owner.damage * (damageFactor / 100.0f));

            // A single DamageInfo, flagged as a critical hit, is passed to every target in the
            // area.
            DamageInfo info = new DamageInfo();
            info.damage = skillDamage;
            info.damageSource = owner;
            info.isCriticalHit = true;

            for (int i = 0; i < targetList.Count; i++)
            {
                // Units on the owner's team are skipped, so the strike never hurts allies.
                if (targetList[i].GetTeamNum() == owner.GetTeamNum())
                {
                    continue;
                }
                targetList[i].TakeDamage(info);
            }
        }
    }

    public override bool IsInCastRange(HundredfoldIntPosition pos)
    {
        float distance = (Owner.Location - pos).Get2dLengthSquared();

        // Squared distances are compared. A point exactly at CastRange still counts as in range,
        // and one unit farther does not.
        if (distance > CastRange * CastRange)
        {
            return false;
        }

        return true;
    }
}
