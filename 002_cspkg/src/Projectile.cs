/*
 * Shows a logical projectile in the scene. Initialize copies the effect, sound and shake assets
 * from the weapon, subscribes to the logical projectile's effect, explode and destroy events,
 * spawns a ground shadow and records the start and target points through Fire. Each Update copies
 * the logical position into the transform, turns the sprite to face the camera along its velocity,
 * and moves the shadow with it. The explode event spawns hit or ground effects, sound and camera
 * shake; skill effect events spawn flare, smoke or medkit visuals and make nearby trees
 * translucent. The destroy event removes the handlers and returns the object and its shadow to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile : MonoBehaviour
{
    public const float diffLen = 0.5f;
    private Vector3 _startVelocity = Vector3.zero;    
    public LogicalProjectile logicalProjectile;

    // 一定在行走范围以内，用来做销毁的临界点
    private float killZ = -3.0f;

    [HideInInspector]
    public GameObject explosionPrefab;
    [HideInInspector]
    public FMODAsset explosionSoundAsset;
    [HideInInspector]
    public CameraShakeParam cShakePara;
    [HideInInspector]
    public GameObject target;

    /// <summary>
    /// True for any skill type other than None; it lets explosion and ground effects show even when
    /// the system settings turn them off.
    /// </summary>
    private bool _isSkillProjectile;

    private Transform _transform;
    private Transform _cameraTrasform;
    private Vector3 _startPosition;
    private Vector3 _targetPosition;
    private LineRenderer _predictionLine;
    private bool _enablePrediction;
    private bool _fired;

    public bool enableShadow = true;
    protected GameObject shadow;
    /// <summary>
    /// The shadow alpha goes from 1 at height 0 toward minShadowAlpha just below this height, and
    /// is 0 at or above it.
    /// </summary>
    protected float maxProjectileHeight = 5f;
    protected float minShadowAlpha = 0.2f;
    protected Vector3 directionLight;
    protected MapLoader mapLoaderScript;

    // 技能用 闪光弹、烟雾弹、药包
    [HideInInspector]
    public	bool		hasSpecialExplodeEffect = false;

    // 闪光弹相关特效
    private string 					smokeEffectChildrenObjName			= "SpriteEffect";
    /// <summary>
    /// Divided by the smoke lifetime in milliseconds to set the smoke animator speed.
    /// </summary>
    private float					smokeEffectMaxLastTime				= 9000f;
    /// <summary>
    /// Reused across effects and cleared before each GetObstacleInRadius query, so results from an
    /// earlier flare or smoke do not carry over.
    /// </summary>
    private List<LogicalUnit> 		obstacleListForFlareEffect			= new List<LogicalUnit>();
    private List<LogicalUnit> 		obstacleListForSmokeEffect			= new List<LogicalUnit>();

    void Awake()
    {
        // Caches the main camera transform, which Update and GetLookAtDirection read every frame
        // to turn the sprite toward the camera.
        _cameraTrasform = Camera.main.transform;
        _transform = transform;
        // Light direction used to project the shadow onto the ground; UpdateShadowPosition divides
        // by its y component, so y must stay non-zero.
        directionLight = new Vector3(-0.5f, -1, 0.5f);
    }

    // Use this for initialization
    void Start()
    {       
        if (_enablePrediction)
        {
            _predictionLine = GetComponentInChildren<LineRenderer>();
            if (_predictionLine)
            {
				_predictionLine.SetWidth(0.05f, 0.05f);
                _predictionLine.enabled = true;
            }
        }
    }

    void OnEnable()
    {
        SetPredictionLineEnable(true);
    }

    void OnDisable()
    {
        SetPredictionLineEnable(false);
    }

    public void Initialize(LogicalProjectile projecttile, WeaponInfo weapon, Vector3 spawnPos)
    {
        // Without an ammo prefab nothing is set up: logicalProjectile stays null, no events are
        // subscribed and Fire is not called.
        if (weapon.ammoPrefab == null)
        {
            return;
        }

        // Flare, smoke and medkit skills spawn their visuals through EventCreateProjectileEffect,
        // so this flag turns off the normal ground explosion for them.
        if (projecttile.skillType == ESkillType.Flare || projecttile.skillType == ESkillType.Smoke || projecttile.skillType == ESkillType.Medkit)
        {
            hasSpecialExplodeEffect = true;
        }

        _isSkillProjectile = projecttile.skillType != ESkillType.None;

        logicalProjectile = projecttile;
        explosionPrefab = weapon.explosionPrefab;
        explosionSoundAsset = weapon.hitSoundAsset;
        cShakePara = weapon != null ? weapon.GetCameraShakeParam() : null;
        enableShadow = weapon != null ? weapon.enableShadow : true;

        // The target GameObject is set only when the logical target resolves to a Unit;
        // EventProjectileExplode uses it to attach a hit effect.
        if (projecttile.Target != null)
        {
			Unit targetUnit = UnitManager.FindUnit(projecttile.Target);
	        if (targetUnit != null)
	        {
	            target = targetUnit.gameObject;
	        }
        }

        mapLoaderScript = GameClient.Instance.ClientMapLoader;

        // The three handlers added here are removed again in EventDrawableDestroy, so any handler
        // added here needs a matching removal there.
        InitializeDelegate();
        InitProjectileShadow();

        Vector3 newTargetPosition = WICore.HundredfoldIntCoordToUnityCoord(projecttile.TargetPosition);
        // The start point is raised half a Unity unit above the spawn position.
        Fire(spawnPos + new Vector3(0, 0.5f, 0), newTargetPosition, projecttile.Speed);        
    }

    public virtual void InitializeDelegate(){
        logicalProjectile.EventCreateProjectileEffect += EventCreateProjectileEffect;
        logicalProjectile.EventDrawableDestroy += EventDrawableDestroy;
        logicalProjectile.EventProjectileExplode += EventProjectileExplode;
    }

    private void InitProjectileShadow()
    {
        // Medkit skills and add-blood projectiles get no shadow, the same exclusion Update uses
        // before moving the shadow.
        if (enableShadow && logicalProjectile.skillType != ESkillType.Medkit && !(logicalProjectile is LogicalAddBloodProj))
        {			
	    	// The shadow comes from the pool with the camera's rotation and goes back to the pool
	    	// in EventDrawableDestroy.
	    	shadow = ClientObjectPool.Instance.Spawn(AssetStore.Instance.FindAsset(100000045), new Vector3(0, 0, 0), CameraController.cameraRot, 1f);
	    	UpdateShadowPosition();
	    }
    }

    protected virtual void UpdateShadowPosition()
    {
        if (!enableShadow)
        {
            return;
        }
        if (shadow == null)
        {
            return;
        }
        float sN, sW, alpha;
        // Follows directionLight down to y = 0. With light (-0.5, -1, 0.5) and the projectile at
        // (2, 4, 3): sW = 2 - 4 * 0.5 = 0 and sN = 3 + 4 * 0.5 = 5.
        sW = transform.position.x - transform.position.y * directionLight.x / directionLight.y;
        sN = transform.position.z - transform.position.y * directionLight.z / directionLight.y;

        alpha = 0;
        if (transform.position.y < maxProjectileHeight)
        {
            // At height 2.5 with the default values, alpha = 0.2 + 0.8 * 2.5 / 5 = 0.6.
            alpha = minShadowAlpha + (1 - minShadowAlpha) * (maxProjectileHeight - transform.position.y) / maxProjectileHeight;
        }
        shadow.transform.position = new Vector3(sW, 0, sN);

        SpriteRenderer sprRend = shadow.GetComponent<SpriteRenderer>();
        // Keeps the material colour's RGB and replaces only its alpha; reading renderer.material
        // gives this renderer its own material instance.
        Color color = sprRend.material.GetColor("_Color");
        sprRend.material.SetColor("_Color", new Color(color.r, color.g, color.b, alpha));
    }

    protected void EventDrawableDestroy()
    {
        logicalProjectile.EventCreateProjectileEffect -= EventCreateProjectileEffect;
        logicalProjectile.EventDrawableDestroy -= EventDrawableDestroy;
        logicalProjectile.EventProjectileExplode -= EventProjectileExplode;
        // Returns the whole root object to the pool, not just this component's object. Clearing
        // _fired below stops the facing rotation in Update.
        ClientObjectPool.Instance.Destroy(_transform.root.gameObject);
        if (shadow != null)
        {
            ClientObjectPool.Instance.Destroy(shadow);
        }
        _fired = false;
        SetPredictionLineEnable(false);
    }

    // ---------------------------------- Delegates --------------------------------------------------
    // 用来处理类似烟雾弹、止血包 一类技能
    protected void EventCreateProjectileEffect(LogicalEffectBase effect){
        // Chooses a handler by the effect's runtime type; any other effect type is ignored.
        if (effect is LogicalMediKit){
            EventCreateEffectNugget(effect);

        }else if(effect is LogicalFlare){
            EventCreateFlareEffect(effect);

        }else if(effect is LogicalSmoke){
            EventCreateSmokeEffect(effect);
        }
    }

    protected void EventCreateEffectNugget(LogicalActor effectNugget)
    {
        if (effectNugget is LogicalMediKit){
            LogicalMediKit medicitNugget = effectNugget as LogicalMediKit;
            if (medicitNugget != null){
                Vector3 showPos = WICore.HundredfoldIntCoordToUnityCoord(effectNugget.Location);
                GameObject instance = ClientObjectPool.Instance.Spawn(explosionPrefab, showPos, CameraController.cameraRot);

                if (instance != null)
                {
                    // The lifetime is in milliseconds, so 3000 ms keeps the effect alive for 3
                    // seconds of game time.
                    ClientObjectPool.Instance.DelayDestroy(instance, Time.time + medicitNugget.LifeTimeMS / 1000f);
                }

            }
        }
    }


    protected void EventCreateFlareEffect(LogicalEffectBase bEffect){
        LogicalFlare logicalFlare = bEffect as LogicalFlare;
        if (logicalFlare != null && explosionPrefab != null){
            Vector3 showPos = WICore.HundredfoldIntCoordToUnityCoord(logicalFlare.Location);
            GameObject instance = ClientObjectPool.Instance.Spawn(explosionPrefab, showPos, CameraController.cameraRot);
            if (instance != null)
            {
                ClientObjectPool.Instance.DelayDestroy(instance, Time.time + logicalFlare.LifeTimeMS / 1000);
                // Plays the effect's ending animation two seconds before the scheduled destroy
                // time.
                ClientObjectPool.Instance.DelayToPlayAnimation(instance, Time.time + logicalFlare.LifeTimeMS / 1000 - 2, false);
                // 其实有点诡异的做法 把特效放到LayerSort对象下面 通过操作每个renderer的sortingOrder达到最终效果
				GameObjectUtil.SetSortingOrder(instance, SortingLayers.effectHigher, 0, true);
            }
            // Add any object should be washed by flare to processingList (like trees)
            obstacleListForFlareEffect.Clear();
            // The radius of 500 is in the same hundredfold units as the flare location.
            LogicalGridCell.Instance.GetObstacleInRadius(logicalFlare.Location, 500, ref obstacleListForFlareEffect);

            if (obstacleListForFlareEffect != null){
                // create doubledGrid in a square:  P from d.P-2 to d.P; Q from d.Q-2 to d.Q
                LogicalCore.DoubledGridPosition dINt = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(logicalFlare.Location);
                LogicalCore.DoubledGridPosition test = new LogicalCore.DoubledGridPosition();
                for (int i = 0; i < obstacleListForFlareEffect.Count; i++) {
                    LogicalTree logicTree = obstacleListForFlareEffect[i] as LogicalTree;
                    if (logicTree != null){
                        bool hasChanged = false;
                        for(test.P = dINt.P - 2; test.P <= dINt.P && !hasChanged; test.P += 1){
                            for(test.Q = dINt.Q - 2; test.Q <= dINt.Q && !hasChanged; test.Q += 1){
                                HundredfoldIntPosition targetHFIP = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(test); 
                                if (logicTree.IsClickedInCollisionRegion(targetHFIP)) {
                                    logicTree.FireTranslucentEffect(logicalFlare.LifeTimeMS);
                                    hasChanged = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    protected void EventCreateSmokeEffect(LogicalEffectBase bEffect)
    {
        LogicalSmoke logicalSmoke = bEffect as LogicalSmoke;
        if (logicalSmoke != null && explosionPrefab != null)
        {
            Vector3 showPos = WICore.HundredfoldIntCoordToUnityCoord(logicalSmoke.Location);
            GameObject instance = ClientObjectPool.Instance.Spawn(explosionPrefab, showPos, CameraController.cameraRot);
            if (instance != null)
            {
                GameObjectUtil.SetSortingOrder(instance, SortingLayers.effectLower, 0, true);

                // 将effect播放时间调整为 实际LifeTime coefficient倍
                Animator 	smokeEffAnimator	= GameObjectUtil.GetChildGameObject(instance, smokeEffectChildrenObjName, true).GetComponent<Animator>();
                // A 3000 ms smoke gives a speed of 9000 / 3000 = 3, so a shorter smoke plays its
                // animation faster and ends with its lifetime.
                smokeEffAnimator.speed = smokeEffectMaxLastTime / logicalSmoke.LifeTimeMS;

                ClientObjectPool.Instance.DelayDestroy(instance, Time.time + logicalSmoke.LifeTimeMS / 1000f);

                // Add any object should be washed by smoke to processingList (like trees)
                obstacleListForSmokeEffect.Clear();
                // Smoke searches a radius of 400 where the flare uses 500, and every tree found is
                // made translucent without a collision-cell check.
                int processRange = 400;
                LogicalGridCell.Instance.GetObstacleInRadius(logicalSmoke.Location, processRange, ref obstacleListForSmokeEffect);

                if (obstacleListForSmokeEffect != null){
                    for (int i = 0; i < obstacleListForSmokeEffect.Count; i++) {
                        LogicalTree logicTree = obstacleListForSmokeEffect[i] as LogicalTree;
                        if (logicTree != null){
                            logicTree.FireTranslucentEffect(logicalSmoke.LifeTimeMS);
                        }
                    }
                }
            }
        }
    }

    protected void EventProjectileExplode()
    {
        // Skill projectiles show their explosion even when the explosion setting is off.
        if (SystemSettings.Instance.AllowExplosionEffect || _isSkillProjectile)
        {
            if (explosionPrefab)
            {
                bool spawnGroundEffect = true;
                // Target hit effect
                if (target != null)
                {
                    WIProfiler.BeginSample("HitEffectPlayer AddHitEffect");
                    HitEffectPlayer hitEffectPlayer = target.GetComponent<HitEffectPlayer>();
                    // Soldier-owned projectiles never use the target's hit effect; they go on to
                    // the ground effect below.
                    if (hitEffectPlayer != null && !(logicalProjectile.Owner is LogicalSoldier) )
                    {
                        spawnGroundEffect = false;     

                        // 这个endwithenable无耻的特效是从HitEffectPlayer抄袭过来的
                        hitEffectPlayer.AddHitEffect(explosionPrefab, _targetPosition, CameraController.cameraRot * explosionPrefab.transform.rotation);
                    }
                    WIProfiler.EndSample();
                }

                // The ground effect spawns only when no hit effect was attached and the projectile
                // is not a flare, smoke or medkit skill.
                if (!hasSpecialExplodeEffect && spawnGroundEffect)
                {
                    // Ground effect
                    if (SystemSettings.Instance.AllowHitGroundEffect || _isSkillProjectile)
                    {
                        WIProfiler.BeginSample("Spawn hit groundeffect");
                        GameObject hitEffect = ClientObjectPool.Instance.Spawn(explosionPrefab, _targetPosition, CameraController.cameraRot * explosionPrefab.transform.rotation);
                        if (hitEffect != null)
                        {
                            // Hack: fixed lifetime of 2 seconds for the ground effect
                            ClientObjectPool.Instance.DelayDestroy(hitEffect, Time.time + 2.0f);
                        }

                        // Runs even if the spawn returned null, because the method returns early
                        // on null.
                        SetSortingOrderDependOnBlocking(hitEffect, _targetPosition);
                        WIProfiler.EndSample();
                    }
                }

                WIProfiler.BeginSample("PlaySound");
                if (explosionSoundAsset != null)
                {
                    //Start the sound in the selected weapon
                    FMOD_StudioSystem.instance.PlayOneShot(explosionSoundAsset.id, transform.position);							
                }
                WIProfiler.EndSample();

                TrailParticleDetach detatch = GetComponentInChildren<TrailParticleDetach>();
                if (detatch != null)
                {
                    detatch.Detach();
                }

                WIProfiler.BeginSample("PlayCameraShake");
                if (cShakePara != null)
                {
                    LogicalWorld.Instance.PlayCameraShake(cShakePara);
                }
                WIProfiler.EndSample();
            }

        }        
    }

    private void SetSortingOrderDependOnBlocking(GameObject go, Vector3 pos)
    {
        if (go == null)
        {
            return;
        }

        // An effect over a blocked navigation cell is drawn on the higher layer, otherwise on the
        // lower one.
        LogicalCore.DoubledGridPosition grid = WICore.UnityCoordToDoubledGrid(pos);
        bool isBlocked = LogicalNaviGrid.Instance.IsBlockedAt(grid);
        GameObjectUtil.SetSortingOrder(go, isBlocked ? SortingLayers.effectHigher : SortingLayers.effectLower, 0, true);
    }

    /// <summary>
    /// Stores both endpoints, snaps the transform to the start and marks the projectile as fired,
    /// which turns on the facing rotation in Update.
    /// </summary>
    public void Fire(Vector3 startPosition, Vector3 targetPosition, float speed)
    {
        _startPosition = startPosition;
        _targetPosition = targetPosition;
        _transform.position = startPosition;        
        _fired = true;
    }

    // ------------------------------------------ Behaviours -----------------------------------------------
    private void SetPredictionLineEnable(bool enable)
    {
        if (_enablePrediction && _predictionLine)
        {
            _predictionLine.enabled = enable;
            if (!enable)
            {
                _predictionLine.SetVertexCount(0);
            }
        }
    }

    private bool ShouldUpdatePredictionLine()
    {
        return _enablePrediction && _predictionLine && _fired;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the same exclusion as InitProjectileShadow, so projectiles without a shadow skip
        // the shadow update.
        if (logicalProjectile != null && logicalProjectile.skillType != ESkillType.Medkit && !(logicalProjectile is LogicalAddBloodProj))
		{
            UpdateShadowPosition();
        }

        if (ShouldUpdatePredictionLine())
        {
            UpdatePredictionLine();
        }


        // 工程版本中产生移动之后的important bug。只有一次被NaN引起移动到500,500,500 之后再也没出现.预防性质的加入检测机制
        if (_transform.position.y < killZ){
            WICore.GeneralWarning("[jdoe] projectile fall through the ground");
            LogicalWorld.Instance.DestroyActor(logicalProjectile);
        }

        if(logicalProjectile != null){
            // Logical coordinates are hundredfold integers: S maps to x, T plus startHeight to y
            // and R to z, each divided by 100, so S=250 becomes x=2.5.
            _transform.position = new Vector3(logicalProjectile.CurrentPosition.S / 100.0f, (logicalProjectile.CurrentPosition.T + logicalProjectile.startHeight) / 100.0f, logicalProjectile.CurrentPosition.R / 100.0f);
        }

        if (_fired)
        {
			Vector3 aim = _transform.position + GetLookAtDirection();
			_transform.LookAt(aim);

			// LookAt points forward along the screen-plane velocity; this extra world rotation
			// then turns the sprite's up vector to face the camera.
			Quaternion adjustRotation = Quaternion.FromToRotation(_transform.up, _cameraTrasform.forward * -1);
			_transform.Rotate(adjustRotation.eulerAngles, Space.World);
        }
    }


    Vector3 GetLookAtDirection()
    {
		Vector3 velocity = WICore.HundredfoldIntCoordToUnityCoord(logicalProjectile.CurrentVelocity).normalized;
	    Vector3 axis = _cameraTrasform.forward;

		// Removes the part of the velocity along the camera's forward axis, which leaves its
		// projection on the screen plane.
		Vector3 dir = velocity - Vector3.Dot(velocity, axis) * axis;
		return dir;
    }

    void UpdatePredictionLine()
    {
        if (_predictionLine == null)
        {
            return;
        }

        // The vertex count scales with the inverse of the time scale: 180 at 1 and 360 at 0.5.
        int numSegment = (int)(180 / Time.timeScale);
        _predictionLine.SetVertexCount(numSegment);

        Vector3 prevPoint = _startPosition;
        for (int i = 0; i < numSegment; i++)
        {
            Vector3 currentPoint = WeaponInfo.PredictTrajectoryPoint(_startPosition, _startVelocity, i);

            Vector3 dir = currentPoint - prevPoint;
            dir.Normalize();
            float dist = Vector3.Distance(currentPoint, prevPoint);

            RaycastHit hitInfo = new RaycastHit();
            // Stops at the first segment that hits a collider; otherwise the line goes on to the
            // next predicted point.
            if (Physics.Raycast(prevPoint, dir, out hitInfo, dist))
            {
                _predictionLine.SetPosition(i, hitInfo.point);
                _predictionLine.SetVertexCount(i);
                break;
            }
            else
            {
                prevPoint = currentPoint;
                _predictionLine.SetPosition(i, currentPoint);
            }
        }
    }
}
