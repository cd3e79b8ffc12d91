/*
 * A Soldier that, half a second after its attack animation starts, plays the hit sound and spawns
 * a muzzle effect one unit toward its target. The effect is returned to the pool after 0.6
 * seconds.
 */
using UnityEngine;

public class Warrior : Soldier
{
	protected override void PlayAttackingAnimation()
	{
		base.PlayAttackingAnimation();
		// Invoke looks the method up by name, so renaming PlayWarriorAttackingEffect breaks this
		// call.
		base.Invoke("PlayWarriorAttackingEffect", 0.5f);
	}

	protected void PlayWarriorAttackingEffect()
	{
		if (this.resource != null)
		{
			this.resource.PlayHitSound();
		}
		float d = 1f;
		if (this.logicalUnit.targetUnit == null)
		{
			// The hit sound has already played, but no effect is spawned without a target.
			return;
		}
		HundredfoldIntPosition hundredfoldIntPosition = this.logicalUnit.targetUnit.Location - this.logicalUnit.Location;
		Vector3 a;
		a = new Vector3();
		// S and R are divided by the 2D length to give a unit direction on the x and z axes.
		a.x = (float)hundredfoldIntPosition.S / (float)hundredfoldIntPosition.Get2dLengthInInt32();
		a.z = (float)hundredfoldIntPosition.R / (float)hundredfoldIntPosition.Get2dLengthInInt32();
		GameObject gameObject = ClientObjectPool.Instance.Spawn(this.CurrentWeaponInfo.muzzlePrefab, base.transform.position + a * d, CameraController.cameraRot, 1f, true);
		ClientObjectPool.Instance.DelayDestroy(gameObject, Time.time + 0.6f);
	}
}
