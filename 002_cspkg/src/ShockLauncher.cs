/*
 * A Building that forwards fire and target-change events to a child GuardTowerAnimation found in
 * Initialize. It destroys that animation's guard object before the base teardown.
 */
using System;
using UnityEngine;

public class ShockLauncher : Building
{
	private GuardTowerAnimation guardAnimation;

	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		this.guardAnimation = base.GetComponentInChildren<GuardTowerAnimation>();
	}

	protected override void EventStartFire(LogicalUnit attacker, HundredfoldIntPosition firePos)
	{
		// The base handler always receives a zero position, whatever firePos was passed in.
		base.EventStartFire(attacker, new HundredfoldIntPosition(0, 0));
		if (this.guardAnimation != null)
		{
			this.guardAnimation.OnStartFire(attacker);
		}
	}

	protected override void EventTargetChanged(LogicalUnit sender, LogicalUnit target)
	{
		base.EventTargetChanged(sender, target);
		if (this.guardAnimation != null)
		{
			// Passes base.targetUnit to the animation, not the target argument.
			this.guardAnimation.OnFireTargetChanged(base.targetUnit);
		}
	}

	public override void Destory()
	{
		if (this.guardAnimation != null)
		{
			UnityEngine.Object.Destroy(this.guardAnimation.guard.gameObject);
		}
		base.Destory();
	}
}
