/*
 * Drives the visible object for one LogicalBullet. Initialize resolves the target's GameObject,
 * copies the weapon's hit effect and sound, subscribes to four logical-bullet events, orients the
 * model and, for cannon shots, attaches a ground shadow. After that the logical side pushes
 * position changes and hit events. The destroy event unsubscribes the handlers and returns the
 * shadow and the bullet's root object to ClientObjectPool, and effects spawned from that pool are
 * released after a delay.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public LogicalBullet logicalBullet;
    private Transform _transform;
    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public GameObject hitEffect;

    [HideInInspector]
    public FMODAsset hitSoundAsset;
    public GameObject hitGroundEffect;

    protected GameObject shadow;
    protected Vector3 directionLight;
	protected MapLoader mapLoaderScript;
    
    /// <summary>
    /// Reference axis (+Z) for measuring the machine-gun arrow angle in EventHitGround.
    /// </summary>
    Vector3 referVector = new Vector3(0f, 0f, 1f);
    private string arrowChildObjName = "Cannon_Arrow 1_0";

    void OnEnable()
    {
        // Position and rotation are applied to the hierarchy root, not this component's own
        // object; the root is re-cached on each enable.
        _transform = base.transform.root.transform;
        mapLoaderScript = GameClient.Instance.ClientMapLoader;
    }

    public void Initialize(LogicalBullet bullet, WeaponInfo weapon)
    {
        if (bullet.TargetUnit != null)
        {
            Unit targetUnit = null;
            targetUnit = UnitManager.FindUnit(bullet.TargetUnit);

            if (targetUnit != null)
            {
                target = targetUnit.gameObject;
            }
        }

        logicalBullet = bullet;
        hitEffect = weapon.bulletHitEffect;
        hitSoundAsset = weapon.hitSoundAsset;

        // SetRotation and InitBulletShadow read logicalBullet, so they run after it is assigned.
        InitializeDelegate();

        SetRotation();
        InitBulletShadow();
    }

    public void InitializeDelegate()
    {
        if (logicalBullet != null)
        {
            logicalBullet.EventDrawableDestroy += new LogicalActor.DrawableDestroyHandler(EventDrawableDestroy);
            logicalBullet.EventHitTarget += new LogicalBullet.HitTargetHandler(EventHitTarget);
            logicalBullet.EventHitGround += new LogicalBullet.HitGroundHandler(EventHitGround);
            logicalBullet.EventDrawableLocationChanged += new LogicalActor.DrawableLocationChangedHandler(EventDrawableLocationChanged);
        }
    }

    private void InitBulletShadow()
    {
        // Only cannon bullets get a shadow; an existing one is reactivated, otherwise one is
        // spawned from a fixed asset ID.
        if (logicalBullet.Owner is LogicalCannon) 
        {
			directionLight = new Vector3(-1f, -1f, 1f);

			if (shadow == null) 
			{
				shadow = ClientObjectPool.Instance.Spawn(AssetStore.Instance.FindAsset(100000045),
					Vector3.zero,
					CameraController.cameraRot, 1f, true);
			} 
			else 
			{
				shadow.SetActive(true);
			}
			
			UpdateShadowPosition();
        }
    }

    /// <summary>
    /// Turns the flattened spawn-to-target direction into a yaw from +Z, then prepends a rotation
    /// that takes the current up axis onto the reversed camera forward, so the arrow lines up with
    /// the screen.
    /// </summary>
    private void SetRotation()
    {
		Vector3 dueDir = WICore.HundredfoldIntCoordToUnityCoord(logicalBullet.targetPos - logicalBullet.spawnPos);
        dueDir.y = 0;
        dueDir = dueDir.normalized;
        Quaternion targetQuaRotY = Quaternion.FromToRotation(Vector3.forward, dueDir);
        // 确保箭头和屏幕正方向对齐(The arrow and screen positive alignment)
        Quaternion quaDirFix = Quaternion.FromToRotation(_transform.up, CameraController.cameraRot * Vector3.forward * -1);
        _transform.localRotation = quaDirFix * targetQuaRotY;
    }

    void EventDrawableDestroy()
    {
        // Removing with new delegate instances works because C# delegates compare equal when their
        // target and method match.
        logicalBullet.EventDrawableDestroy -= new LogicalActor.DrawableDestroyHandler(EventDrawableDestroy);
        logicalBullet.EventHitTarget -= new LogicalBullet.HitTargetHandler(EventHitTarget);
        logicalBullet.EventHitGround -= new LogicalBullet.HitGroundHandler(EventHitGround);
        logicalBullet.EventDrawableLocationChanged -= new LogicalActor.DrawableLocationChangedHandler(EventDrawableLocationChanged);
        if (shadow != null && logicalBullet.Owner is LogicalCannon)
        {
            ClientObjectPool.Instance.Destroy(shadow);
            shadow = null;
        }
        Destory();
    }

    protected void EventDrawableLocationChanged()
    {
		Vector3 pos = WICore.HundredfoldIntCoordToUnityCoord(this.logicalBullet.Location);
        _transform.position = pos;
    }
	
	private void Update()
	{
		if (this.logicalBullet == null)
			return;
		
        if (this.logicalBullet.Owner is LogicalCannon) // Shadow only spawn for cannon bullet
		{
			this.UpdateShadowPosition();
		}
	}

    /// <summary>
    /// Projects the bullet along directionLight onto the ground plane y = 0. Example: a bullet at
    /// (2, 4, 6) with light (-1, -1, 1) gives x = 2 - 4 = -2 and z = 6 + 4 = 10.
    /// </summary>
    protected virtual void UpdateShadowPosition()
    {
        float posX = base.transform.position.x - base.transform.position.y * directionLight.x / directionLight.y;
        float posZ = base.transform.position.z - base.transform.position.y * directionLight.z / directionLight.y;
        shadow.transform.position = new Vector3(posX, 0, posZ);
    }

   
    /// <summary>
    /// Does nothing when hit-ground effects are off in settings or no effect is set; the spawned
    /// effect is released half a second later.
    /// </summary>
    public void EventHitGround()
    {
        if (!SystemSettings.Instance.AllowHitGroundEffect)
        {
            return;
        }
        if (hitGroundEffect != null)
        {

            GameObject obj = ClientObjectPool.Instance.Spawn(hitGroundEffect, base.transform.position, CameraController.cameraRot, 1f, true);
            // Machine-gun effects rotate their arrow child about Z. The 0–180 angle from +Z
            // becomes 360 minus itself when x is positive, then 30 is added. Example: direction
            // (1, 0, 1) gives 360 - 45 + 30 = 345, and (-1, 0, 1) gives 75.
            if (logicalBullet.Owner is LogicalMachineGunNest)
            {
				Vector3 dueDir = WICore.HundredfoldIntCoordToUnityCoord(logicalBullet.targetPos - logicalBullet.spawnPos);
                float angle = Vector3.Angle(dueDir, referVector);
                if (dueDir.x > 0)
                {
                    angle = 360 - angle + 30;
                }
                else
                {
                    angle = angle + 30;
                }
                Vector3 eularAngle = new Vector3(0, 0, angle);

                GameObjectUtil.GetChildGameObject(obj, arrowChildObjName, true).transform.localEulerAngles = eularAngle; 
            }						
			ClientObjectPool.Instance.DelayDestroy(obj, Time.time + 0.5f);
        }
    }

    /// <summary>
    /// Converts the hit point from hundredfold integers to Unity units on the ground; for example,
    /// S 250 and R 400 become (2.5, 0, 4). If the target is still active and the effect has a
    /// SpriteEffect child, the target's HitEffectPlayer plays it, soldiers also get a pooled copy,
    /// and the hit sound plays. Otherwise a pooled copy is spawned at the hit point. Any spawned
    /// copy is released after two seconds.
    /// </summary>
    public void EventHitTarget(HundredfoldIntPosition targetPos)
    {
        if (! SystemSettings.Instance.AllowHitEffect)
        {
            return;
        }

        if (hitEffect != null)
        {
            Vector3 localVec = new Vector3(
                targetPos.S / 100f,
                0,
                targetPos.R / 100f);
            GameObject obj = null;
            if (target != null && target.activeInHierarchy && GameObjectUtil.GetChildGameObject(hitEffect, "SpriteEffect", true) != null)
            {
                // 目标实例化了
                HitEffectPlayer hitEffectPlayer = target.GetComponent<HitEffectPlayer>();
                if (hitEffectPlayer != null)
                {
                    hitEffectPlayer.AddHitEffect(hitEffect, localVec, CameraController.cameraRot);
                }
                Soldier soldier = target.GetComponent<Soldier>();
                if (soldier != null && hitEffect != null)
                {
                    obj = ClientObjectPool.Instance.Spawn(hitEffect, localVec, CameraController.cameraRot, 1f, true);				
					if (obj != null)
 					{
 						ClientObjectPool.Instance.DelayDestroy(obj, Time.time + 0.75f);
 					}
                }
                //hit sound
                if (hitSoundAsset != null)
                {
                    FMOD_StudioSystem.instance.PlayOneShot(hitSoundAsset.id, transform.position);
                }
            }
            else
            {
                obj = ClientObjectPool.Instance.Spawn(hitEffect, localVec, CameraController.cameraRot, 1f, true);
            }

			if (obj != null)
			{
				ClientObjectPool.Instance.DelayDestroy(obj, Time.time + 2);
			}
        }
    }

    /// <summary>
    /// Clears the target and hands the whole root hierarchy back to the pool instead of destroying
    /// it.
    /// </summary>
    protected virtual void Destory()
    {
        this.target = null;        
        ClientObjectPool.Instance.Destroy(base.transform.root.gameObject);
    }
}
