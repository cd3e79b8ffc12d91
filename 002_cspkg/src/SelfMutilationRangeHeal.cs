/*
 * Implements a skill in which the caster wounds itself and grants a heal-over-time to nearby
 * allies. Active puts the caster into the instant-skill action state. OnDelayExecute then applies
 * the self-damage and queues the heals. IsAutoCastSuitable lets non-team-1 owners auto-cast when a
 * team-0 soldier is nearby, checking at most once every 60 frames. Both methods reuse targetList
 * and clear it before each query.
 */
using System.Collections.Generic;

class SelfMutilationRangeHeal : SkillEffectNugget
{
    /// <summary>
    /// The frame of the last auto-cast check, used to throttle IsAutoCastSuitable.
    /// </summary>
    protected int lastCheckFrameNum = 0;

    protected int durationTime = 5000;
    protected int intervalTime = 333;
    protected float selfDamageFactor = 0.2f;
    protected float addHealthFactor = 0.5f;
    protected int defenderAffectRadius = 500;

    /// <summary>
    /// A reused buffer filled by the grid queries.
    /// </summary>
    protected List<LogicalUnit> targetList = new List<LogicalUnit>();

    public SelfMutilationRangeHeal(LogicalUnit inOwner, int inCDTime, int inDuration)
        : base(inOwner, ESkillType.SMRangeHeal, inCDTime, inDuration, false)
    { 

    }

    public override bool Active(LogicalUnit inTarget)
    {
        base.Active(inTarget);
        targetUnit = inTarget;
       
        // inTarget is treated as a soldier. The actual self-damage and healing wait until
        // OnDelayExecute.
        LogicalSoldier target = inTarget as LogicalSoldier;
        target.SwitchActionStatus(ESoldierActionStatus.InstantSkill, ESoldierActionStatus.None, ESoldierActionStatus.None);
        return true;
    }

    public override void OnDelayExecute()
    {
        if (targetUnit.IsValidTarget())
        {
            // Self-damage is 20 percent of max hitpoints, capped so the caster keeps at least 1
            // HP. For example, max 1000 and HP 150 give 200, which is capped to 149. At 1 HP the
            // result is 0, and nothing happens.
            int damage = (int)(targetUnit.maxHitpoints * selfDamageFactor);

            if (targetUnit.hitpoints <= damage)
            {
                damage = targetUnit.hitpoints - 1;
            }

            if (damage > 0)
            {
                DamageInfo info = new DamageInfo();
                info.damage = damage;
                info.damageSource = targetUnit;
                targetUnit.TakeDamage(info);

                targetList.Clear();

                // Team 1 gathers only soldiers within a fixed 350 radius; the other team gathers
                // all units within defenderAffectRadius.
                if (targetUnit.GetTeamNum() == 1)
                {
                    LogicalGridCell.Instance.GetSoldierInRadius(targetUnit.Location, 350, ref targetList );

                    if (targetList.Count > 0)
                    {
                        for (int i = 0; i < targetList.Count; i++)
                        {
                            if (!targetList[i].IsValidTarget() || targetList[i] == targetUnit || targetList[i].GetTeamNum() != targetUnit.GetTeamNum())
                            {
                                continue;
                            }

                            // Each ally's heal total is damage × 0.5 / 5 / 3, truncated and at
                            // least 1. For example, damage 200 gives 6.67, which becomes 6.
                            int healthTotal = (int)(damage * addHealthFactor / 5.0f / 3);

                            if (healthTotal == 0)
                            {
                                healthTotal = 1;
                            }

                            targetList[i].TakeAutoHeal(healthTotal, durationTime, intervalTime, targetUnit);
                        }
                    }
                }
                else
                {
                    // Outside team 1, any unit type within defenderAffectRadius counts, but only
                    // those on the caster's team are healed.
                    LogicalGridCell.Instance.GetUnitInRadius(targetUnit.Location, defenderAffectRadius, ref targetList);

                    if (targetList.Count > 0)
                    {
                        for (int i = 0; i < targetList.Count; i++)
                        {
                            if (!targetList[i].IsValidTarget() || targetList[i] == targetUnit)
                            {
                                 continue;
                            }

                            if (targetList[i].GetTeamNum() == targetUnit.GetTeamNum())
                            {
                                int healthTotal = (int)(damage * addHealthFactor / 5.0f / 3);

                                if (healthTotal == 0)
                                {
                                    healthTotal = 1;
                                }

                                targetList[i].TakeAutoHeal(healthTotal, durationTime, intervalTime, targetUnit);                                    
                            }
                        }
                    }
                }
            }
        }
    }

    public override bool IsAutoCastSuitable()
    {
        if (owner.GetTeamNum() == 1)
        {
            return false;
        }

        // This throttles the check: after a check at frame 100, the next one can run at frame 160.
        // The frame is recorded only when the check actually runs.
        if (LogicalWorld.Instance.FrameCount - lastCheckFrameNum < 60)
        {
            return false;
        }

        lastCheckFrameNum = LogicalWorld.Instance.FrameCount;

        targetList.Clear();

        LogicalGridCell.Instance.GetSoldierInRadius(owner.Location, defenderAffectRadius, ref targetList);

        if (targetList.Count > 0)
        {
            for (int i = 0; i < targetList.Count; i++)
            {
                if (targetList[i] == owner)
                {
                    continue;
                }

                // Auto-cast is suitable when any valid team-0 soldier other than the owner is
                // within defenderAffectRadius.
                if (targetList[i].GetTeamNum() == 0 && targetList[i].IsValidTarget())
                {
                    return true;
                }
            }
        }

        return false;
    }
}
