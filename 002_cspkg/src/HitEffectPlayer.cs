/*
 * Keeps a fixed set of slots for pooled hit effects, with each slot holding its prefab, its
 * spawned instance and its age. AddHitEffect asks FindSlotToReplace for a slot, clears whatever is
 * in that slot and spawns the new effect through ClientObjectPool. Update ages each live effect by
 * RealTime.deltaTime and returns the effect to the pool once its life exceeds maxLife. The slot
 * array is built in Start, so AddHitEffect must not run before Start. OnDestroy hands back any
 * effects that are still live.
 */
using UnityEngine;

public class HitEffectPlayer : MonoBehaviour
{
	private class PlayingEffect
	{
		public GameObject prefab;

		public GameObject effect;

		public float life;

		public float maxLife;
	}

	private HitEffectPlayer.PlayingEffect[] playingEffects;

	/// <summary>
	/// Read in Start to size the slot array, and every loop runs up to this count, so it has to
	/// match the array length.
	/// </summary>
	public int maxEffectNum = 6;

	private void Start()
	{
		// Each slot is filled with an empty PlayingEffect here, so later loops can read .effect
		// without null checks.
		this.playingEffects = new HitEffectPlayer.PlayingEffect[this.maxEffectNum];
		for (int i = 0; i < this.maxEffectNum; i++)
		{
			this.playingEffects[i] = new HitEffectPlayer.PlayingEffect();
		}
	}

	private void OnDestroy()
	{
		if (this.playingEffects == null)
		{
			return;
		}
		for (int i = 0; i < this.maxEffectNum; i++)
		{
			if (this.playingEffects[i] != null && this.playingEffects[i].effect != null)
			{
				ClientObjectPool.Instance.Destroy(this.playingEffects[i].effect);
				this.playingEffects[i].effect = null;
				this.playingEffects[i].prefab = null;
			}
		}
	}

	private void Update()
	{
		if (this.playingEffects == null)
		{
			return;
		}
		for (int i = 0; i < this.maxEffectNum; i++)
		{
			if (this.playingEffects[i].effect != null)
			{
				// Ages the effect in real time rather than scaled game time.
				this.playingEffects[i].life += RealTime.deltaTime;
				if (this.playingEffects[i].life > this.playingEffects[i].maxLife)
				{
					this.DestroyEffect(i);
				}
			}
		}
	}

	public void AddHitEffect(GameObject effectPrefab, Vector3 inHitEffectPos, Quaternion rotation)
	{
		// A return value of -1 means no slot fits, and the hit effect is dropped.
		int num = this.FindSlotToReplace(effectPrefab);
		if (num > -1)
		{
			this.DestroyEffect(num);
			this.playingEffects[num].effect = ClientObjectPool.Instance.Spawn(effectPrefab, inHitEffectPos, rotation, 1f, true);
			this.playingEffects[num].prefab = effectPrefab;
			this.playingEffects[num].life = 0f;
			this.playingEffects[num].maxLife = this.GetEffectLength(effectPrefab);
		}
	}

	private void DestroyEffect(int slot)
	{
		if (this.playingEffects[slot] != null && this.playingEffects[slot].effect != null)
		{
			ClientObjectPool.Instance.Destroy(this.playingEffects[slot].effect);
			this.playingEffects[slot].effect = null;
			this.playingEffects[slot].prefab = null;
		}
	}

	private int FindSlotToReplace(GameObject effectPrefab)
	{
		// num counts live effects with the same prefab and num2 counts all live effects. num3 and
		// result hold the highest progress among same-prefab effects. num4 and result2 hold the
		// highest progress among all live effects. result3 holds the last empty slot seen.
		int num = 0;
		int num2 = 0;
		int result = -1;
		int result2 = -1;
		float num3 = 0f;
		float num4 = 0f;
		int result3 = -1;
		for (int i = 0; i < this.maxEffectNum; i++)
		{
			if (this.playingEffects[i].effect != null)
			{
				num2++;
				// Progress is life/maxLife. An effect whose maxLife is near zero counts as fully
				// done, at 1.
				float num5 = 1f;
				if (this.playingEffects[i].maxLife > 0.001f)
				{
					num5 = this.playingEffects[i].life / this.playingEffects[i].maxLife;
				}
				if (this.playingEffects[i].prefab == effectPrefab)
				{
					num++;
					if (result == -1 || num3 < num5)
					{
						result = i;
						num3 = num5;
					}
				}
				if (result2 == -1 || num4 < num5)
				{
					result2 = i;
					num4 = num5;
				}
			}
			else
			{
				result3 = i;
			}
		}
		// For example, three live effects of this prefab with the furthest at 0.7 progress reuse
		// the most advanced live slot of any prefab.
		if (num > 2 && num3 >= 0.6f)
		{
			return result2;
		}
		// If every slot is busy and nothing is past 0.6, the 0.75 test below also fails and
		// result3 is still -1, so the effect is dropped.
		if (num2 >= this.maxEffectNum && num4 > 0.6f)
		{
			return result2;
		}
		if (num4 > 0.75f)
		{
			return result2;
		}
		// Returns the last empty slot, or -1 when there is none.
		return result3;
	}

	private float GetEffectLength(GameObject prefab)
	{
		// Every branch returns 0.15, so each effect lives 0.15 seconds.
		if (prefab.name == "S_Hit01")
		{
			return 0.15f;
		}
		if (prefab.name == "S_Hit02")
		{
			return 0.15f;
		}
		return 0.15f;
	}

	private Vector3 GenerateEffectPosition()
	{
		// Gives a point 0.3 above the object, offset 0 to 0.6 on x and ±0.6 on z.
		float x = UnityEngine.Random.Range(0f, 0.6f);
		float z = UnityEngine.Random.Range(-0.6f, 0.6f);
		return base.transform.position + new Vector3(x, 0.3f, z);
	}

	private Quaternion GenerateRandomOrientation()
	{
		float f = UnityEngine.Random.Range(-30f, 30f);
		Quaternion quaternion = Quaternion.AngleAxis(f, Vector3.forward);
		// Applies a random roll of ±30° about the forward axis on top of the camera rotation.
		return CameraController.cameraRot * quaternion;
	}
}
