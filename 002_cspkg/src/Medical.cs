/*
 * A Soldier that, after the base stop-fire handling, also stops the fire animation on a child
 * TroopsAnimationController when its logic is a LogicalMedic.
 */
using UnityEngine;

public class Medical : Soldier
{
	protected override void EventStopFireEffect()
	{
		base.EventStopFireEffect();
		if (this.logicalUnit is LogicalMedic)
		{
			TroopsAnimationController component = base.gameObject.GetComponentInChildren<TroopsAnimationController>();
			if (component != null)
			{
				component.StopFireAnim();
			}
		}
	}
}
