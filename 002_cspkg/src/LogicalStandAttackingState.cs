/*
 * Stationary attack state. Entering clears the pre-attack flag and faces a valid target. Each tick
 * it fires when ready, re-aiming at soldier targets, and moves back to move-to-attack when a
 * soldier target slips out of range. It drops to post attack once the target is missing or
 * invalid. Leaving stops firing.
 */
using UnityEngine;



public class LogicalStandAttackingState : LogicalSoldierActionState
{
    public LogicalStandAttackingState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.StandAttacking;
        }
    }

    public override void Entering()
    {
        base.Entering();
		// 编队移动若碰到怪物，则只进入攻击状态并播放攻击动画，不触发警报降级状态和肉盾状态
		soldier.IsNeedEnterPreAttackState = false;

        if (soldier.targetUnit != null && soldier.targetUnit.IsValidTarget())
        {
			// 士兵初次站立攻击时, 更新士兵朝向
        	soldier.UpdateSoldierDirection(soldier.Location, soldier.targetUnit.Location);
		}
    }

    public override void Tick()
    {
        if (soldier.CanStartFire())
        {
            if (soldier.targetUnit is LogicalSoldier)
            {
				// 更新士兵朝向, 修正追求敌机转圈的问题 
				soldier.UpdateSoldierDirection(soldier.Location, soldier.targetUnit.Location);
            }
            soldier.OnFire();
        }
		bool targetTooFar = false;
		if (soldier.TargetUnit is LogicalSoldier)
		{
			var attackRangeTestResult = soldier.TestIfTheSoldierCanAttackSoldier(soldier.TargetUnit);
			// Being out of range is not enough on its own when maxAttackRange is positive: the
			// squared distance must also exceed (attackRange + 100) squared, for example a
			// distance beyond 400 for an attackRange of 300.
			if (attackRangeTestResult != LogicalCore.AttackRangeTestResult.WithinAttackRange)
			{
				//SWDM-735 [CS] Erratic Targeting Logic: Tanks ignoring buildings
				// 若攻击的是导弹车, 则2个攻击距离相差1/4个单位将伤害清零, 异常
				// 故修改: 攻击距离相差 1 个单位(forThreeStarOrKillHero)
				if (soldier.maxAttackRange == 0 || 
					(soldier.maxAttackRange > 0 && (soldier.Location - soldier.TargetUnit.Location).Get2dLengthSquared() > (soldier.attackRange + 100) * (soldier.attackRange + 100)))
                { 
					// Returning here skips the invalid-target check and base Tick for this frame.
					soldier.SwitchActionStatus(ESoldierActionStatus.MoveToAttack,
						ESoldierActionStatus.None,
						successtoStatus);
					return;
				}
			}
		}
		
        if (soldier.targetUnit == null || targetTooFar || 
            (soldier.targetUnit != null && !soldier.targetUnit.IsValidTarget()))
        {
            soldier.SetTargetUnit(null);
            soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack,
                    ESoldierActionStatus.None,
                    successtoStatus);
        }
        base.Tick();
    }

    public override void Leaving()
    {
        // Firing stops on every exit from this state, whatever status comes next.
        soldier.OnStopFire();
    }
}
