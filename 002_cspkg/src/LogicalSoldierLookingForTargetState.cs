/*
 * Target search that runs once when the state is entered; ticking does nothing. Unless looking for
 * enemies is disabled or the soldier is retreating, it gathers every building and soldier and
 * keeps the valid ones this soldier can attack. It picks the nearest, preferring a defense
 * building the soldier can already hit whenever the nearest pick is a building. It then sets that
 * target and switches to stand attacking, pre-attack or move to attack, or starts a formation move
 * for an out-of-range building.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogicalSoldierLookingForTargetState : LogicalSoldierActionState
{
    public LogicalSoldierLookingForTargetState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.LookingForTarget;
        }
    }

    /// <summary>
    /// Cleared and refilled on each entry rather than reallocated.
    /// </summary>
    protected List<LogicalUnit> targetList = new List<LogicalUnit>();

    public override void Entering()
    {
        base.Entering();

		if(!soldier.EnableLookingForEnemy || soldier.IsRetreatMove) 
		{
			return;
		}

        WIProfiler.BeginSample("Entering LogicalSoldierLookingForTargetState");

        LogicalUnit targetUnit = null;
        LogicalUnit defenseBuilding = null;
        int minDist = int.MaxValue;
        int minDistDefense = int.MaxValue;

        targetList.Clear();
        for (int i=0;i<LogicalWorld.Instance.Game.BuildingList.Count;i++)
        {
            var target = LogicalWorld.Instance.Game.BuildingList[i];
            targetList.Add(target);
        }
        for (int i=0;i<LogicalWorld.Instance.Game.SoldierList.Count;i++)
        {
            var target = LogicalWorld.Instance.Game.SoldierList[i];
            targetList.Add(target);
        }

		bool found =false;
        for (int i=0;i<targetList.Count;i++)
        {
            var target = targetList[i];
            if(!target.IsValidTarget())
            {
                continue;
            }
            if(!target.CanBeAttackedBy(soldier))
            {
                continue;
            }
			
            int calculatedDist = int.MaxValue;		
			if (target is LogicalSoldier)
			{
				// Soldiers are measured by straight-line distance between locations.
				calculatedDist = (soldier.Location - target.Location).Get2dLengthInInt32();
			}
			else
			{
				// Buildings are measured to the nearest non-blocking grid cell around them rather
				// than to the building's location.
				var doubleCell = LogicalCore.GetNearestNonBlockingGrid(target, LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(soldier.Location));
                calculatedDist = (int)LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(soldier.Location, LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(doubleCell));
                // A defense building qualifies only within 1.1 times the attack range (for
                // example, under 330 for an attackRange of 300) and only if the range test also
                // passes.
                if (target is LogicalDefenseBuilding && calculatedDist <minDistDefense && calculatedDist < soldier.attackRange *1.1F && soldier.TestIfTheSoldierCanAttackBuilding(soldier.Location, target) == LogicalCore.AttackRangeTestResult.WithinAttackRange)
                {
                    minDistDefense = calculatedDist;
                    defenseBuilding = target;
                }
			}
            if(calculatedDist<minDist)
            {
				found=true;
                minDist = calculatedDist;
                targetUnit = target;
            }
        }
		if (found)
		{
	        // The defense override applies only when the nearest pick is a building, so a nearer
	        // enemy soldier is never replaced.
	        if (targetUnit is LogicalBuilding && defenseBuilding != null)
	        {
	            targetUnit = defenseBuilding;
	        }
	        if (targetUnit != null)
	        {
	            soldier.SetTargetUnit(targetUnit);

	            var attackRangeTestResult = soldier.TestIfTheSoldierCanAttackBuilding(soldier.Location, targetUnit);


	            // In range: soldiers with a maxAttackRange above zero, or not flagged for
	            // pre-attack, attack at once; the others go through pre-attack first.
	            if (attackRangeTestResult == LogicalCore.AttackRangeTestResult.WithinAttackRange)
	            {	
					// if 我是弹道导弹, 且我的最远对空导弹攻击距离为0, 则说明我不具备对空攻击的能力, 
					// 那么一旦在范围内发现敌机, 就应该立马转入 ESoldierActionStatus.PreAttack 状态, 这样才简便可行
					if (soldier.maxAttackRange > 0 || !soldier.IsNeedEnterPreAttackState)
					{
						soldier.SwitchActionStatus(ESoldierActionStatus.StandAttacking, 
							ESoldierActionStatus.None,
							ESoldierActionStatus.LookingForTarget);
					}
					else
					{
						soldier.SwitchActionStatus(ESoldierActionStatus.PreAttack, 
							ESoldierActionStatus.None,
							ESoldierActionStatus.LookingForTarget);
					}
	            }
	            else
	            {
	                if (targetUnit is LogicalSoldier)
	                {
	                    soldier.SwitchActionStatus(ESoldierActionStatus.MoveToAttack, 
	                        ESoldierActionStatus.None,
	                        ESoldierActionStatus.LookingForTarget);
	                }
						else
						{
							// An out-of-range building is approached through a formation move
							// instead of move to attack.
							soldier.StartFormationMove(false);
						}
	            }
	        }
        }
        else
        {
            WICore.InternalWarning(string.Format("Soldier {0} can't find target in LogicalSoldierLookingForTargetState", soldier.ActorId));
        }
        WIProfiler.EndSample();
    }

    public override void Tick()
    {
    }
}
