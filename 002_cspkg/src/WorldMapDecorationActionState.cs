/*
 * Defines the states driven by WorldMapDecoration. Each state holds a reference back to the
 * decoration, reports its status and reacts in Tick, with optional Entering and Leaving hooks
 * called during a switch. Idle and Wander alternate: Idle waits out IdleTime and then starts a
 * random segment, while Wander waits for the segment to end and then sets a new idle wait of 2 to
 * 3 seconds. Glide does nothing on its own.
 */
using System;
using UnityEngine;

public abstract class WorldMapDecorationActionState
{
	protected WorldMapDecoration theWorldMapDecoration;

	public WorldMapDecorationActionState(WorldMapDecoration d)
	{
		this.theWorldMapDecoration = d;
	}

	public abstract EWorldMapDecorationActionStatus Status
	{
		get;
	}

	public virtual void Entering()
	{
		
	}

	public virtual void Leaving()
	{
		
	}

	public abstract void Tick();
}

public class WorldMapDecorationIdleState : WorldMapDecorationActionState
{
	public WorldMapDecorationIdleState(WorldMapDecoration d)
		: base(d)
	{
		
	}

	public override EWorldMapDecorationActionStatus Status
	{
		get
		{
			return EWorldMapDecorationActionStatus.Idle;
		}
	}

	public override void Tick()
	{
		this.theWorldMapDecoration.IdleTime -= Time.deltaTime;
		if (this.theWorldMapDecoration.IdleTime <= 0)
		{
			this.theWorldMapDecoration.IdleTime = 0;

			// Apply random movements.
			Vector3 currentRelativePosition = this.theWorldMapDecoration.CurrentRelativePosition;
			// The target is drawn from a fixed box around the map center rather than offset from
			// the current position, so the decoration stays near that box; z stays zero.
			Vector3 nextRelativePosition = new Vector3(
				// Randomly in range [-1, +1)
				UnityEngine.Random.Range(-1f, +1f),
				// Randomly in range [-0.5, +0.5)
				UnityEngine.Random.Range(-0.5f, +0.5f),
				// Just move on x-y field.
				0);
			this.theWorldMapDecoration.BeginNextMovement(currentRelativePosition, nextRelativePosition);
			// BeginNextMovement runs before the switch so that Wander starts with time left and
			// does not at once return to Idle.
			this.theWorldMapDecoration.SwitchActionStatus(EWorldMapDecorationActionStatus.Wander);
		}
	}
}

public class WorldMapDecorationWanderState : WorldMapDecorationActionState
{
	public WorldMapDecorationWanderState(WorldMapDecoration d)
		: base(d)
	{

	}

	public override EWorldMapDecorationActionStatus Status
	{
		get
		{
			return EWorldMapDecorationActionStatus.Wander;
		}
	}

	public override void Tick()
	{
		// Stop when reach endpoint.
		if (this.theWorldMapDecoration.LeftTimeOfMovement <= 0)
		{
			this.theWorldMapDecoration.IdleTime = UnityEngine.Random.Range(2f, 3f);
			this.theWorldMapDecoration.SwitchActionStatus(EWorldMapDecorationActionStatus.Idle);
		}
	}
}

public class WorldMapDecorationGlideState : WorldMapDecorationActionState
{
	public WorldMapDecorationGlideState(WorldMapDecoration d)
		: base(d)
	{

	}

	public override EWorldMapDecorationActionStatus Status
	{
		get
		{
			return EWorldMapDecorationActionStatus.Glide;
		}
	}

	public override void Entering()
	{
	}

	public override void Tick()
	{
	}
}
