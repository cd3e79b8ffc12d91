/*
 * Unparents a particle trail so it stops following its owner and, if stopEmissionAfterDetach is
 * set, turns off new emission. It then asks the object pool to destroy it at Time.time plus
 * lifeTimeAfterDetach, which is two seconds later by default.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class TrailParticleDetach : MonoBehaviour 
{
	public float lifeTimeAfterDetach = 2.0f;
	public bool stopEmissionAfterDetach = true;

	public void Detach()
	{
		gameObject.transform.parent = null;
		if(gameObject.particleSystem != null && stopEmissionAfterDetach)
		{
			gameObject.particleSystem.enableEmission = false;
		}

		ClientObjectPool.Instance.DelayDestroy(gameObject, Time.time + lifeTimeAfterDetach);
	}
}
