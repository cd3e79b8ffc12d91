/*
 * Holds a weapon's effect prefabs, sound assets and camera-shake settings, plays its fire and hit
 * sounds as positioned FMOD Studio events, and offers static helpers for projectile paths. Event
 * instances are created in Start, recreated on demand by the play methods if missing, and stopped
 * and released in OnDestroy.
 */
using UnityEngine;

[System.Serializable]
public class WeaponInfo:MonoBehaviour
{
	public ESkillType  skillType;
	public GameObject	ammoPrefab;
	public GameObject	muzzlePrefab;
	public GameObject	explosionPrefab;
	public GameObject	bulletHitEffect;
	public FMODAsset	fireSoundAsset;
	public FMODAsset	hitSoundAsset;
	public GameObject  	AnimEffect;
    public GameObject SkillEffect;

	
	private FMOD.Studio.EventInstance  fireSoundEventInstance;
	private FMOD.Studio.EventInstance  hitSoundEventInstance;

	public CameraShakeParam shakeParam;
	public bool isPlayCameraShake = false;
	public bool enableShadow=true;
	
	void Start()
	{
		// In artist simulation no event instances are fetched up front; the play methods still
		// fetch them on first use.
		if (AnimationEventHandler.isSimulatingForArtist)
		{
			return;
		}

		GetEventInstances();
	}
	
	void OnDestroy()
	{
		ReleaseEventInstances();
	}
	
	void GetEventInstances()
	{
		fireSoundEventInstance = GetEventInstance(fireSoundAsset);
		hitSoundEventInstance = GetEventInstance(hitSoundAsset);
	}
	
	void ReleaseEventInstances()
	{
		ReleaseEventInstance(fireSoundEventInstance);
		ReleaseEventInstance(hitSoundEventInstance);
	}
	
	FMOD.Studio.EventInstance GetEventInstance(FMODAsset asset)
	{
		if (asset != null)
		{
			return FMOD_StudioSystem.instance.GetEvent(asset.id);
		}
		return null;
	}
	
	void ReleaseEventInstance(FMOD.Studio.EventInstance eventInstance)
	{
		// Skipped once the studio system is no longer valid, as during shutdown.
		if (eventInstance != null && FMOD_StudioSystem.IsValid())
		{
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
			eventInstance = null;
		}
	}
	
	void PlayOneSound(FMOD.Studio.EventInstance eventInstance, Vector3 position, float volume)
	{
		if (eventInstance != null)
		{
			// Each play moves the one reused instance to the given position and applies the global
			// effects volume before starting it.
			FMOD.Studio._3D_ATTRIBUTES attributes = FMOD.Studio.UnityUtil.to3DAttributes(position);
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.set3DAttributes(attributes));
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.setVolume(volume));
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.start());
		}
	}
	
	public void PlayFireSound()
	{
		if (fireSoundEventInstance == null && fireSoundAsset != null)
		{
			fireSoundEventInstance = GetEventInstance(fireSoundAsset);
		}

		if (fireSoundEventInstance != null)
		{
			PlayOneSound(fireSoundEventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
		}
	}

	public void PlayHitSound()
	{
		if (hitSoundEventInstance == null && hitSoundAsset != null)
		{
			hitSoundEventInstance = GetEventInstance(hitSoundAsset);
		}

		if (hitSoundEventInstance != null)
		{
			PlayOneSound(hitSoundEventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
		}
	}
	
	public CameraShakeParam GetCameraShakeParam()
	{
		// Returns null unless shake is enabled, even when shakeParam is set.
		if (isPlayCameraShake)
		{
			return shakeParam;
		}
		return null;
	}


    /// <summary>
    /// timeStep is a count of physics frames, not seconds. The gravity factor (n*n + n)/2 is 1 + 2
    /// + ... + n, the sum of gravity increments when velocity gains g*dt before each position step.
    /// With dt = 0.02 and n = 50, the velocity term is v times 1 s and gravity adds 1275 * 0.0004 *
    /// g, that is 0.51 * g.
    /// </summary>
    public static Vector3 PredictTrajectoryPoint(Vector3 startPosition, Vector3 initialVelocity, float timeStep)
    {
        float physicsFrameTime = Time.fixedDeltaTime;
        Vector3 stepVelocity = initialVelocity * physicsFrameTime;
        Vector3 stepGravity = Physics.gravity * physicsFrameTime * physicsFrameTime;
        
        return startPosition + timeStep * stepVelocity + (timeStep * timeStep + timeStep) * stepGravity / 2;
    }

    /// <summary>
    /// Inverts PredictTrajectoryPoint: the frame count N is timeToTarget * ceil(1/dt), e.g. 2 s at
    /// dt = 0.02 gives 100, the per-frame velocity is (target - start - (N*N + N)/2 * g*dt*dt) / N,
    /// and dividing by dt turns it into units per second.
    /// </summary>
    public static Vector3 CalcProjInitialVelocity(Vector3 startPosition, Vector3 targetPosition, float timeToTarget)
    {
        float physicsFrameTime = Time.fixedDeltaTime;
        float physicsFrameCountPerSecond = Mathf.Ceil(1f/physicsFrameTime);
        float physicsFrameCountToTarget = timeToTarget * physicsFrameCountPerSecond;
        Vector3 stepGravity = Physics.gravity * physicsFrameTime * physicsFrameTime;
        Vector3 currentTargetPosition = targetPosition;
        Vector3 currentStartPosition = startPosition;

        Vector3 v1 = ((currentStartPosition + (physicsFrameCountToTarget * physicsFrameCountToTarget + physicsFrameCountToTarget) * stepGravity / 2 - currentTargetPosition) * -1) / physicsFrameCountToTarget;

        //由逐帧“速度”变为每秒“速度”
        v1 /= physicsFrameTime;

        return v1;
    }
    
    /// <summary>
    /// Continuous ballistic solution assuming gravity points along -y: horizontal speed is ground
    /// distance over time, vertical speed dy/t + g*t/2. For a difference of (30, 5, 40) over t = 2
    /// with |g| = 9.81: vxz = 25, giving (15, 0, 20) horizontally, and vy = 2.5 + 9.81 = 12.31.
    /// timeToTarget must be non-zero.
    /// </summary>
    public static Vector3 CalcProjInitialVelocityEx(Vector3 startPosition, Vector3 targetPosition, float timeToTarget)
    {
        Vector3 diff = targetPosition - startPosition;
        Vector3 v = diff;
        v.y = 0;

        float dy = diff.y;
        float d = v.magnitude;
        float t = timeToTarget;

        float vxz = d/t;
        float vy = (dy/t) + 0.5f * Physics.gravity.magnitude * t;

        Vector3 initVelocity = v.normalized;
        initVelocity *= vxz;
        initVelocity.y = vy;

        return initVelocity;
    }
}
