/*
 * Reacts to animation events that name a socket by placing pooled visual effects and playing FMOD
 * sounds at that socket. OnAnimationEvent sorts each event into one of three paths: a prepare-cast
 * effect, a fire or skill-cast muzzle effect, or a flame tower idle effect. Each path looks up a
 * socket index in parallel inspector arrays, and CaculateWorldPosAndRot turns that socket's offset
 * and rotation into a world pose, mirrored when IsPlayFlipAnim reports a flip. Effect objects are
 * spawned once, then reactivated and moved on later events, and are returned to the pool in
 * OnDestroy. Start resolves the unit and creates the sound instances that the later calls rely on.
 */
using UnityEngine;
using System;

public class AnimationEventHandler : MonoBehaviour {

	//	正方向
	public static Quaternion ROT_EFFECT_LOCAL_TO_WORLD = Quaternion.AngleAxis (-90, Vector3.forward) * Quaternion.AngleAxis (90, Vector3.right) * Quaternion.AngleAxis (90, Vector3.up);	// 角度 <-> 四元数 正方向旋转矩阵
	
	//	负方向
	public static Quaternion ROT_EFFECT_WORLD_TO_LOCAL = Quaternion.AngleAxis (-90, Vector3.up) * Quaternion.AngleAxis (-90, Vector3.right) * Quaternion.AngleAxis (90, Vector3.forward);	// 角度 <-> 四元数 反方向旋转矩阵
	
	/// <summary>
	/// Rotation about the Z axis by the given number of degrees; GetAngleXYPlaneFromRotation reads
	/// such an angle back.
	/// </summary>
	public static Quaternion GetRotationFromAngleXYPlane(float angle)
	{	
		return Quaternion.AngleAxis (angle, Vector3.forward);
	}
	
	/// <summary>
	/// Reads the Z-plane angle of a rotation as a value in [0, 360).
	/// </summary>
	public static float GetAngleXYPlaneFromRotation(Quaternion rot)
	{
		float angle = 0;
		Vector3 axis;
		rot.ToAngleAxis (out angle, out axis);
		
		// A rotation of a degrees about -Z equals 360 - a about +Z; for example, 90 about -Z
		// becomes 270.
		if(axis.z < 0)
		{
			angle = 360 - angle;
		}
		
		// Folds the case 360 - 0 = 360 back to 0.
		if(angle >= 360)
		{
			angle -= 360;
		}
		
		return angle;
	}
	
	/// <summary>
	/// Same reading as GetAngleXYPlaneFromRotation, but it first multiplies by
	/// ROT_EFFECT_WORLD_TO_LOCAL to remove the fixed effect orientation; used when
	/// legacyRotationMethod is true.
	/// </summary>
	public static float GetAngleXYPlaneFromRotationOld(Quaternion rot)
	{
		Quaternion tRot = rot * ROT_EFFECT_WORLD_TO_LOCAL;
		float angle = 0;
		Vector3 axis;
		tRot.ToAngleAxis (out angle, out axis);
		
		if(axis.z < 0)
		{
			angle = 360 - angle;
		}
		
		if(angle >= 360)
		{
			angle -= 360;
		}
		
		return angle;
	}

    /// <summary>
    /// Set only while one OnAnimationEvent call handles a "Skill_" socket; it makes
    /// PlayAnimationEffect use the cast-skill prefab and object.
    /// </summary>
    protected bool isCastingSkill = false;
    GameObject castSkillMuzzleObject;
    static readonly string SKILL_SOCKET_PREFIX = "Skill_";

	public GameObject fireMuzzlePrefab;
	//Important: For the flame tower.
	public GameObject castSkillMuzzlePrefab;

	public GameObject idleMuzzlePrefab;
	protected GameObject idleEffectObject;
	protected ParticleSystem idleMuzzleParticle;
	GameObject idleVFX;

	public GameObject prepareCastEffectPrefab;
	private GameObject prepareCastEffectObject;

	public bool hasPrepareCastEffect = false;
	public bool editPrepareCastEffect = false;

	/// <summary>
	/// Countdown of idle events before the flame tower idle effect is reshuffled, reset to about
	/// idleTickCount.
	/// </summary>
	protected int currentIdleTickCout = 0;
	protected int idleTickCount = 600;
	protected bool isPlayingIdleEffect = true;

	public static bool isSimulatingForArtist = false;

	void Awake()
	{
		// Hashed once so each SetTrigger call avoids a string lookup.
		playAnimationID = Animator.StringToHash ("Play");
	}
	// Use this for initialization
	void Start () 
	{
		// May be null, for example on objects without a Unit at the root; IsPlayFlipAnim and
		// CanTriggerAnimation handle that case.
		unit = this.transform.root.GetComponent<Unit>();
		isFlameTower = false;
		if(unit != null && unit.logicalUnit is LogicalFlameTower)
		{
			isFlameTower = true;
		}
		
		// Instances are null for any sound asset not assigned, and every sound method checks for
		// that.
		GetEventInstances ();
	}

	protected Unit unit;
	bool isFlameTower;

    public bool isPlaySoundFromBeginning = true;

	protected GameObject muzzleEffectObject;
    protected GameObject vfx;
    protected ParticleSystem muzzle;

	void OnDestroy()
	{
		if(muzzleEffectObject != null)
		{
			// Effects come from ClientObjectPool, so they go back to it instead of being destroyed
			// directly.
			ClientObjectPool.Instance.Destroy(muzzleEffectObject);
			muzzleEffectObject = null;
		}

		if(prepareCastEffectObject != null)
		{
			ClientObjectPool.Instance.Destroy(prepareCastEffectObject);
			prepareCastEffectObject = null;
		}

        if (castSkillMuzzleObject != null)
        {
            ClientObjectPool.Instance.Destroy(castSkillMuzzleObject);
            castSkillMuzzleObject = null;
        }
		
		ReleaseEventInstances ();
    }

	//-----------FMOD sound-----------------
	public FMODAsset fireSoundAsset;
	public FMODAsset continueFireSoundAsset;

	protected FMOD.Studio.EventInstance eventInstance;
	protected FMOD.Studio.EventInstance continueEventInstance;

	void GetEventInstances()
	{
		eventInstance = GetEventInstance (fireSoundAsset);
		
		continueEventInstance = GetEventInstance (continueFireSoundAsset);
	}

	void ReleaseEventInstances()
	{
		ReleaseEventInstance (eventInstance);
		ReleaseEventInstance (continueEventInstance);
	}

	FMOD.Studio.EventInstance GetEventInstance(FMODAsset asset)
	{
		if(asset != null)
		{
			return FMOD_StudioSystem.instance.GetEvent(asset.id);
		}
		return null;
	}
	
	void ReleaseEventInstance(FMOD.Studio.EventInstance eventInstance)
	{
		// Skips the stop and release once the FMOD studio system is no longer valid.
		if(eventInstance != null && FMOD_StudioSystem.IsValid())
		{
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT));
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
			
			eventInstance = null;
		}
	}

	// -----------动画回调--------------
	int playAnimationID;

	/// <summary>
	/// Linear search giving the index into socketTrans and socketRotation, or -1 when the name is
	/// absent.
	/// </summary>
	protected int FindIndex(string name)
	{
		for(int i = 0; i < socketNames.Length; i++)
		{
			if(socketNames[i] == name)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Decides whether effects are mirrored. With no Unit, it uses the TroopsAnimationController
	/// flip. A soldier facing left counts as flipped. A flame tower with no target follows its
	/// turret controller. Otherwise it uses the building's IsFlip.
	/// </summary>
	protected bool IsPlayFlipAnim()
	{
		if (unit == null)
		{
			TroopsAnimationController turrentAnimController = this.transform.root.GetComponentInChildren<TroopsAnimationController> ();            //DefenseTownHall, use TrooperAnim;
			if (turrentAnimController != null)
			{
				return turrentAnimController.CurSpriteFlip;
			}
		}
		else
		{
			LogicalSoldier logicalSoldier = unit.logicalUnit as LogicalSoldier;
            if ((logicalSoldier != null) && logicalSoldier.IsInLeftDirection())
            {
                return true;
            }

            //Important: logicalBuilding.targetUnit === null is for archer tower.
            LogicalBuilding logicalBuilding = unit.logicalUnit as LogicalBuilding;                      //Should use DefenseTownHall and LogicalBuilding.
			if (logicalBuilding != null && logicalBuilding.targetUnit == null && isFlameTower)
			{
				TurrentAnimationController turrentAnimController = this.transform.root.GetComponentInChildren<TurrentAnimationController> ();
				if (turrentAnimController != null)
				{
					return turrentAnimController.currentFlip;
				}
			}

            if ((logicalBuilding != null) && logicalBuilding.IsFlip())
            {
                return true;
            }
        }
        

		return false;
    }

	/// <summary>
	/// Returns the whole root of the current particle effect to the pool and clears whichever
	/// tracked reference pointed to it, so the next event spawns a fresh object.
	/// </summary>
	public void DestroyParticaleEffect()
	{
		if(muzzle != null)
		{
			GameObject muzzleRoot = muzzle.transform.root.gameObject;
			ClientObjectPool.Instance.Destroy(muzzleRoot);
			if(muzzleEffectObject == muzzleRoot)
				muzzleEffectObject = null;
			if(castSkillMuzzleObject == muzzleRoot)
				castSkillMuzzleObject = null;
			muzzle = null;
		}
	}

	public void StopParticalEffect()
	{
		if (muzzle != null)
		{
			muzzle.Stop();
			muzzle.Clear(false);
		}

		if(eventInstance != null)
		{
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT));
		}
	}

	/// <summary>
	/// Position and volume are set again before every start so the sound follows the emitter.
	/// </summary>
	void PlayOneSound(FMOD.Studio.EventInstance eventInstance, Vector3 position, float volume)
	{
		if(eventInstance != null)
		{
			FMOD.Studio._3D_ATTRIBUTES attributes = FMOD.Studio.UnityUtil.to3DAttributes(position);
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.set3DAttributes(attributes));
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.setVolume(volume));
			FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.start ());
		}
	}

	/// <summary>
	/// With fromBegin false, a sound that is not stopped keeps playing; otherwise the instance is
	/// started again from the beginning.
	/// </summary>
	public void PlaySound(bool fromBegin = true)
	{
		if(eventInstance == null)
		{
			return;
		}

		FMOD.Studio.PLAYBACK_STATE state;
		eventInstance.getPlaybackState (out state);

		//not play from beginning and is playing then skip
		if(!fromBegin && state != FMOD.Studio.PLAYBACK_STATE.STOPPED)
		{
			return;
		}
		
		if (unit != null && unit.logicalUnit is LogicalRifleman)
		{
			PlayOneSound(eventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
		}
		else if(fireSoundAsset != null)
		{
			PlayOneSound(eventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
		}
	}

	public void PlayContinueFireSound()
	{
		FMOD.Studio.PLAYBACK_STATE state;

		if(continueFireSoundAsset != null && continueEventInstance != null)
		{
			continueEventInstance.getPlaybackState(out state);
			// This only starts the continue sound from the stopped state, so a sound that is
			// already playing is not restarted.
			if(state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
			{
				PlayOneSound(continueEventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
			}
		}
	}

	/// <summary>
	/// Needs muzzle to be non-null. An idle muzzle restarts the one-shot fire sound, while a
	/// running muzzle uses the continuous sound instead.
	/// </summary>
	protected void PlayFireSound()
	{
		if (!muzzle.isPlaying)
		{
			//海的变化、野蛮人的咆哮、小攀枝的跳跃、工程兵的M2、弹跳手的封天封地还是需要继续播放每次重头播放
			PlaySound();
		}
		else
		{
            //如果是工程兵这里插入播发不同的声音，这个地方两个声音好浪费，不过只能临时这样了。
            PlayContinueFireSound();
        }
		
	}

	// -----------动画回调--------------
	// 动画播放回调
	public void PlayAnimationEffect(int animIndex)
	{
        // 直接找，不再查找表，其中AimX和StandX是对应的
        if (!SystemSettings.Instance.AllowMuzzleEffect && !isFlameTower)
        {
            // When muzzle effects are turned off in the settings, only flame towers still show
            // them.
            return;
        }

		if (animIndex != -1)
        {
			Vector3 worldPos;
            Quaternion rot;

			GameObject spriteObject = GameObjectUtil.GetChildGameObject(muzzleEffectObject, "SpriteEffect", true);
			// The VFX child of the existing fire muzzle decides whether the legacy rotation is
			// used; this applies only when no skill is being cast.
			vfx = GameObjectUtil.GetChildGameObject(muzzleEffectObject, "VFX", true);

			bool legacyRotateation = false;
			if(!isCastingSkill)
			{
				//Mercenary Archer, only archer in WYAA.				
				if(vfx != null)							
				{
					legacyRotateation = true;
				}
			}
			CaculateWorldPosAndRot(animIndex, out worldPos, out rot, legacyRotateation);
            GameObject tgtPrefab = isCastingSkill? castSkillMuzzlePrefab: fireMuzzlePrefab;
            GameObject tgtObject = isCastingSkill ? castSkillMuzzleObject : muzzleEffectObject;
            // Spawns only the first time; later events reuse the same object by reactivating it.
            if (tgtPrefab != null && tgtObject == null)
            {
                tgtObject = ClientObjectPool.Instance.Spawn(tgtPrefab, worldPos, rot);
            }
			else if(tgtObject != null)
            {
				tgtObject.SetActive(true);
			}

			if(idleVFX != null && idleMuzzleParticle != null)
			{
				// The flame tower's idle flame is stopped whenever a real muzzle effect plays.
				idleMuzzleParticle.Stop ();
			}

			// Without a prefab or an existing object there is nothing to show, so no sound plays
			// either.
			if(tgtObject == null)
				return;
            // The object is stored back into its field so the next event reuses it, and the
            // cast-skill children are looked up again on it.
            if (isCastingSkill)
            {
                castSkillMuzzleObject = tgtObject;
                castSkillMuzzleObject.transform.position = worldPos; 
                castSkillMuzzleObject.transform.rotation = rot;
                vfx = GameObjectUtil.GetChildGameObject(castSkillMuzzleObject, "VFX", true);
                spriteObject = GameObjectUtil.GetChildGameObject(castSkillMuzzleObject, "SpriteEffect", true);
            }
            else if (fireMuzzlePrefab != null)
            {
                muzzleEffectObject = tgtObject;
                muzzleEffectObject.transform.position = worldPos;
                muzzleEffectObject.transform.rotation = rot;
            }

			if(tgtObject != null)
			{
				// A particle VFX child takes priority; otherwise a sprite animator is triggered.
				if (vfx != null)
				{
					muzzle = vfx.GetComponent<ParticleSystem> ();
					if (muzzle != null)
					{
						muzzle.Play ();
						muzzle.transform.position = worldPos;
						muzzle.transform.rotation = rot;
					}
				}
				else if (spriteObject != null)
				{
					Animator ani = spriteObject.GetComponent<Animator>();
					if (ani != null) {
						ani.SetTrigger(playAnimationID);
					}
				}

				// A stunned unit's particle is started and then stopped at once, so nothing stays
				// visible.
				if (unit != null && unit.logicalUnit != null && unit.logicalUnit.IsStunned() && muzzle != null)
				{
					muzzle.Stop();
				}
			}
            PlaySound();
        }
		else
		{
			// Reached when FindIndex returned -1, so the message shows the index -1, not the
			// socket name.
			WICore.InternalWarning(string.Format("No socket with name ({0}) was found in this gameobject.", animIndex));
		}
	}

	/// <summary>
	/// Needs a non-null unit; OnAnimationEvent calls it only for flame towers.
	/// </summary>
	public void PlayIdleAnimationEffect(int animIndex)
	{
		Vector3 worldPos;
		Quaternion rot;
		
		CaculateWorldPosAndRot(animIndex, out worldPos, out rot);
		// Outside Attack and Replay modes, the flame tower's idle effect is spawned under this
		// object and moved to the socket.
		if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Attack && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay && unit.logicalUnit as LogicalFlameTower != null)
		{
			if(idleMuzzlePrefab != null)
			{
				if(idleEffectObject == null)
				{
					idleEffectObject = ClientObjectPool.Instance.Spawn(idleMuzzlePrefab, worldPos, rot);
					idleEffectObject.gameObject.transform.parent = this.gameObject.transform;
					idleVFX = GameObjectUtil.GetChildGameObject(idleEffectObject, "VFX", true);
				}
				else
				{
					idleEffectObject.SetActive(true);
				}
				idleEffectObject.transform.position = worldPos;
				idleEffectObject.transform.rotation = rot;
			}

			if(idleVFX != null)
			{
				idleMuzzleParticle = idleVFX.GetComponent<ParticleSystem>();
				// The first call takes the count from 0 to -1, which triggers a reshuffle at once.
				currentIdleTickCout--;
				if(currentIdleTickCout < 0)
				{
					// Random.Range(-200, 200) on ints gives -200 to 199, so the next reshuffle
					// comes after 400 to 799 idle events.
					currentIdleTickCout = idleTickCount + UnityEngine.Random.Range(-200, 200);
					int randomCount = UnityEngine.Random.Range(0, 10);
					//重新洗牌，随机切换FX播放与否
					if(randomCount <4 )
					{
						idleMuzzleParticle.Stop();
						isPlayingIdleEffect = false;
					}
					else
					{
						idleMuzzleParticle.Play();
						isPlayingIdleEffect = true;
					}
				}
				
				idleMuzzleParticle.transform.position = worldPos;
				idleMuzzleParticle.transform.rotation = rot;
			}
		}

		// In Attack mode, and while building, upgrading or wrecked, a playing idle flame is
		// stopped.
		if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack || unit.logicalUnit.InBuildingProcess() || unit.logicalUnit.InUpgradingProcess() || unit.logicalUnit.InWreckState())
		{
			if(idleVFX != null && isPlayingIdleEffect)
			{
				idleMuzzleParticle = idleVFX.GetComponent<ParticleSystem>();
				idleMuzzleParticle.Stop ();
			}
		}
	}
	
	// 计算特效创建的目标位置和朝向
	
	bool IsLegacyRotatedEffect()
	{
		return false;	//hardcoded this to false since version 6.3: vehicles and flame tower were all sorted.
	}
	
	/// <summary>
	/// Always returns true. For prepare-cast effects it takes offsets from prepareCastSocketTrans
	/// but rotations from socketRotation at the same index, so both arrays must cover animIndex.
	/// </summary>
	protected bool CaculateWorldPosAndRot(int animIndex, out Vector3 worldPos, out Quaternion rot, bool legacyRotationMethod = false, bool forPrepareCastEffect = false)
	{
		Vector3 localPos;
		float angle = 0;
        if (!legacyRotationMethod)
        {
            // A flipped rotation is built as angle = 360 - 2 * socketAngle. For a 30 degree
            // socket, angle is 300, so changeQuat * socket gives 330, which is -30, the mirror
            // image.
            angle = 360 - GetAngleXYPlaneFromRotation(socketRotation[animIndex])*2;
        }
        else
        {
            angle = 360 - GetAngleXYPlaneFromRotationOld(socketRotation[animIndex])*2;
        }    
		Vector3[] socketTransTmp = socketTrans;
		if (forPrepareCastEffect)
		{
			socketTransTmp = prepareCastSocketTrans;
		}
		Quaternion changeQuat = Quaternion.AngleAxis(angle, new Vector3(0f, 0f, 1f));

		if (IsPlayFlipAnim())
		{
			// Mirrors the rotated offset by swapping its X and Z parts; for example, (1, 2, 0)
			// becomes (0, 2, 1) with no root rotation.
			localPos = new Vector3((transform.rotation * socketTransTmp[animIndex]).z,(transform.rotation * socketTransTmp[animIndex]).y,(transform.rotation * socketTransTmp[animIndex]).x);
			rot = transform.rotation * changeQuat * socketRotation[animIndex];
		}
		else
		{
			localPos = transform.rotation * socketTransTmp[animIndex];
			rot = transform.rotation * socketRotation[animIndex];
		}
		worldPos = transform.position + localPos;
		
		return true;
	}
    
    /// <summary>
    /// Units without a Unit, medics and heroes always trigger. Other units need a target and must
    /// not be stunned.
    /// </summary>
    protected bool CanTriggerAnimation()
    {
		if (unit == null)
			return true;

		if (unit.logicalUnit as LogicalMedic != null)
        {
            return true;
        }

		if (unit.logicalUnit as LogicalHeroBase != null)
		{
            return true;
        }

		//攻击单位
		if(unit.targetUnit == null)
		{
			return false;
		}

        //眩晕不让攻击.
        if (unit.logicalUnit.IsStunned())
        {
            return false;
        }
        return true;
    }

	void OnAnimationEvent(string socketName)
	{
		// Prepare-cast sockets use their own name and offset arrays.
		if (socketName.StartsWith("PrepareSocket"))
		{
			int animIdx = FindPrepareCastSocketIndex(socketName);
			PlayPrepareCastEffect(animIdx);
		}
		else
		{
            if (socketName.StartsWith(SKILL_SOCKET_PREFIX))
            {
                isCastingSkill = true;
				// The "Skill_" prefix is removed so the remaining name matches an ordinary entry
				// in socketNames.
				socketName = socketName.Substring (SKILL_SOCKET_PREFIX.Length);
            }
			if (CanTriggerAnimation())
			{
				int animIdx = FindIndex(socketName);
				PlayAnimationEffect(animIdx);
			}
			else if (isFlameTower && unit.targetUnit == null && !unit.logicalUnit.IsPreviewState)
			{
				int animIdx = FindIndex(socketName);
				if (animIdx != -1)
					PlayIdleAnimationEffect(animIdx);
			}
            // Reset after every ordinary event, so the skill flag never carries over to the next
            // one.
            isCastingSkill = false;
        }
	}

	#region prepare cast effect

	int FindPrepareCastSocketIndex(string name)
	{
		for(int i = 0; i < prepareCastSocketNames.Length; i++)
		{
			if(prepareCastSocketNames[i] == name)
				return i;
		}
		return -1;
	}

	public void PlayPrepareCastEffect(int animIndex)
	{
		if (animIndex != -1)
		{
			Vector3 worldPos;
			Quaternion rot;
			
			CaculateWorldPosAndRot(animIndex, out worldPos, out rot, false, true);
			
			if(prepareCastEffectPrefab != null)
			{
				if(prepareCastEffectObject == null)
				{
					prepareCastEffectObject = ClientObjectPool.Instance.Spawn(prepareCastEffectPrefab, worldPos, rot);
				}
				else
				{
					prepareCastEffectObject.SetActive(true);
				}

				prepareCastEffectObject.transform.position = worldPos;
				prepareCastEffectObject.transform.rotation = rot;
                GameObject effect = GameObjectUtil.GetChildGameObject(prepareCastEffectObject, "VFX", true);
                GameObject spriteObject = GameObjectUtil.GetChildGameObject(prepareCastEffectObject, "SpriteEffect", true);
                if ((effect != null))
				{
					// This local shadows the muzzle field, so prepare-cast particles never change
					// what PlayFireSound or StopParticalEffect act on.
					ParticleSystem muzzle = effect.GetComponent<ParticleSystem> ();
					if (muzzle != null)
					{
						muzzle.Play ();
						muzzle.transform.position = worldPos;
						muzzle.transform.rotation = rot;
					}
				}
				else if (spriteObject != null)
				{
					Animator ani = spriteObject.GetComponent<Animator>();
					if (ani != null) {
						ani.SetTrigger(playAnimationID);
					}
				}
			}
		}
		else
		{
			WICore.InternalWarning(string.Format("No socket with name ({0}) was found in this gameobject.", animIndex));
		}
	}

	#endregion
	
	/// <summary>
	/// Parallel arrays filled in the inspector; each index in socketNames selects the matching
	/// offset in socketTrans and rotation in socketRotation.
	/// </summary>
	public string[] socketNames;
	public Vector3[] socketTrans;
	public Quaternion[] socketRotation;

	public string[] prepareCastSocketNames;
	public Vector3[] prepareCastSocketTrans;

	public int editingSocket = 0;
	[HideInInspector]public bool editingRotation = false;		// 在编辑器中使用
}
