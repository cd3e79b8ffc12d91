/*
 * A tree view built on Obstacle. Initialize subscribes to the logical tree's shake, leaves, touch
 * and translucency events, and the handlers forward each one to a child TreeAnimController. Update
 * polls every tenth frame. It fades the tree in while the logical tree reports a collision or a
 * translucency window is open, and fades it out otherwise. EventDrawableDestroy unsubscribes from
 * all four events.
 */
using UnityEngine;

public class Tree : Obstacle
{
	protected LogicalTree logicalTree;

	protected TreeAnimController treeAnimCtrl;

	/// <summary>
	/// Frame counter for the 10-frame poll. It is reset to 0 each time the poll runs.
	/// </summary>
	private int tick;

	/// <summary>
	/// Game time until which the tree stays faded in, set by EventTranslucentEffect.
	/// </summary>
	private float translucentTime;

	protected override void Update()
	{
		base.Update();
		this.tick++;
		if (this.tick % 10 == 0 && this.logicalTree != null && this.treeAnimCtrl != null)
		{
			this.tick = 0;
			// A translucency window stays in effect until Time.time passes translucentTime, even
			// with no collision.
			if (this.logicalTree.DetectCollision() || this.translucentTime > Time.time)
			{
				this.treeAnimCtrl.SetFadeStatus(TreeAnimController.TreeFadeState.EFade_In);
			}
			else
			{
				this.treeAnimCtrl.SetFadeStatus(TreeAnimController.TreeFadeState.EFade_Out);
			}
		}
	}

	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		this.logicalTree = (this.logicalUnit as LogicalTree);
		if (this.logicalTree != null)
		{
			this.logicalTree.EventShakeTree += new LogicalUnit.ShakeTreeHandler(this.EventShakeTree);
			this.logicalTree.EventPlayLeavesFlyEffect += new LogicalUnit.PlayLeavesFlyEffectHandler(this.EventPlayLeavesFlyEffect);
			this.logicalTree.EventPlayerTouchTree += new LogicalUnit.PlayerTouchTreeHandler(this.EventPlayerTouchTree);
			this.logicalTree.EventTranslucentEffect += new LogicalTree.EventTranslucentEffectHandler(this.EventTranslucentEffect);
		}
		this.treeAnimCtrl = base.GetComponentInChildren<TreeAnimController>();
	}

	protected void EventShakeTree(LogicalTree sender)
	{
		if (sender != null && this.treeAnimCtrl != null)
		{
			this.treeAnimCtrl.OnShake(sender);
		}
	}

	protected void EventPlayLeavesFlyEffect(LogicalTree sender)
	{
		if (sender != null && this.treeAnimCtrl != null)
		{
			this.treeAnimCtrl.PlayLeavesFlyEffect(sender);
		}
	}

	protected void EventPlayerTouchTree()
	{
		if (this.treeAnimCtrl != null)
		{
			this.treeAnimCtrl.OnPlayerTouched();
		}
	}

	public override void EventDrawableDestroy()
	{
		base.EventDrawableDestroy();
		if (this.logicalTree != null)
		{
			this.logicalTree.EventShakeTree -= new LogicalUnit.ShakeTreeHandler(this.EventShakeTree);
			this.logicalTree.EventPlayLeavesFlyEffect -= new LogicalUnit.PlayLeavesFlyEffectHandler(this.EventPlayLeavesFlyEffect);
			this.logicalTree.EventPlayerTouchTree -= new LogicalUnit.PlayerTouchTreeHandler(this.EventPlayerTouchTree);
			this.logicalTree.EventTranslucentEffect -= new LogicalTree.EventTranslucentEffectHandler(this.EventTranslucentEffect);
		}
	}

	private void EventTranslucentEffect(int ms)
	{
		// Milliseconds are turned into seconds from now; for example, 500 keeps the tree faded in
		// for half a second, checked on the next polls.
		this.translucentTime = Time.time + (float)ms / 1000f;
	}
}
