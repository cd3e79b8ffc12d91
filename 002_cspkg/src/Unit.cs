/*
 * Presents one game unit in Unity as the view of a LogicalUnit. Initialize subscribes to the
 * logical unit's events, and each handler turns them into transforms, pooled effects, sounds,
 * buffs and info panels. EventDrawableDestroy removes those same subscriptions and calls Died,
 * which tears down the effects and the GameObject. Awake has to run first: it caches child
 * components, builds the socket map and collects the sprite renderers and animated transforms that
 * the buff code (material swap, color pulse, shake, popup) works on in every LateUpdate. A static
 * material cache, a static scope indicator and a static tick counter are shared by all units.
 * Selection and placement also feed the tutorial manager and, in Operate mode, the online client.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Unit : MonoBehaviour
{
    /// <summary>
    /// Name of the child whose descendants become sockets in SetupSockets.
    /// </summary>
    private const string socketRootName = "Sockets";
    /// <summary>
    /// Period of both the static UnitHashID counter and the per-unit unitTickCounter; each wraps
    /// back to 0 when it reaches this value, so both cycle through 0..5.
    /// </summary>
    private const int UNIT_TICK_FREQ = 6;

    /// <summary>
    /// Filled by BuffInit with only the SpriteRenderers that are on the unit sorting layer and
    /// carry the unit tag; every color and material buff acts on this list alone.
    /// </summary>
    private List<SpriteRenderer> spriteRenderersWithTagUnit;
    /// <summary>
    /// Shared material each tagged renderer had at BuffInit, used to restore it when the color mode
    /// returns to None. BuffInit fills it with Dictionary.Add, so running BuffInit twice without
    /// BuffReset throws on the first repeated renderer.
    /// </summary>
    protected Dictionary<SpriteRenderer, Material> originalMaterials = new Dictionary<SpriteRenderer, Material>();

    /// <summary>
    /// Last mode applied by SetSpriteFlickerType; a request for the same mode is skipped.
    /// </summary>
    protected ESpriteColorMode currentSpriteColorMode;
    /// <summary>
    /// Endpoints and clamp option of the color pulse that BuffUpdateColor applies each frame while
    /// buffColorChangeOn is set.
    /// </summary>
    protected Color buffColorFrom;
    protected Color buffColorTo;
    protected bool buffColorClamp;
    protected bool buffColorChangeOn;

    /// <summary>
    /// Shake parameters set by EnterShakeBuff. changingSpeed scales time inside the sine,
    /// changingMagnitude scales the offset, and a non-zero shakeDir switches to the one-axis shake.
    /// </summary>
    private float changingSpeed;
    private float changingMagnitude;
    private Vector3 shakeDir;
    protected bool isShakeBuffOn;

    /// <summary>
    /// Shader name passed to GetMaterialByShader when a color mode other than None is entered.
    /// </summary>
    private string SpriteCustom = "Sprites/Custom";
    /// <summary>
    /// Index-aligned with spriteDefaultPositionList: entry i here is a transform moved by shake and
    /// popup, and entry i there is its local position at BuffInit. Shakes add offsets to that
    /// position, and ResetToDefaultPosition returns the transform to it.
    /// </summary>
    protected List<Transform> spriteAnimTransformList = new List<Transform>();
    protected List<Vector3> spriteDefaultPositionList = new List<Vector3>();

    /// <summary>
    /// Passed unchanged to GameObjectUtil.PlayPopupEffect for every animated transform.
    /// </summary>
    protected Vector3 popupPosOffset = new Vector3(0f, 0.3f);
    protected float popupPosDuration = 0.2f;
    protected float popupPosScale = 1.15f;

    /// <summary>
    /// At most one pooled visual effect instance per unit. EnterVisualEffectBuff spawns only while
    /// this is null, and LeaveVisualEffectBuff returns it to the pool and clears it.
    /// </summary>
    private GameObject buffEffect;

    public EffectbuffManager buffMgr = new EffectbuffManager();

    public LogicalUnit logicalUnit;
    public Unit parentUnit;
    public Unit childUnit;
    public Unit targetUnit;

    private WeaponInfo _weapon;
    protected Health _health;

    protected TurretAnimation turretAnim;
    private TurrentAnimationController turrentAnimController;
    protected AnimationEventHandler animationEventHanlder;
    protected Animator anim;

    protected CommonResource resource;

    // sockets //
    private Dictionary<string, Transform> sockets = new Dictionary<string, Transform>();
    /// <summary>
    /// Set by SetupSockets. Toggling it in SetAttachmentsVisible hides or shows every socket and
    /// whatever is attached to them.
    /// </summary>
    private Transform socketRoot;

    //Skill Effect
    private GameObject skillEffect;
    /// <summary>
    /// Persistent effects spawned by EventPlayEffect with no delay, keyed by asset; the map is
    /// created lazily and emptied in Destory.
    /// </summary>
    private Dictionary<EAssetTypeID, GameObject> effectsMap;
    // sockets //

    // animations //
    protected BuildingInfo _buildingInfo;

    /// <summary>
    /// Animator state hashes computed once in Awake, so subclasses can pass these to the Animator
    /// instead of state names.
    /// </summary>
    protected int idleAnimationID;
    protected int runAnimationID;
    protected int attackAnimationID;
    protected int runattackAnimationID;
    // animations //

    /// <summary>
    /// Server Tick Management
    /// </summary>
    private int unitTickCounter = 0;

    /// <summary>
    /// Static, so it is shared by all units; each InitTickHashID call advances it by one through
    /// 0..5.
    /// </summary>
    private static int UnitHashID = 0;

    /// <summary>
    /// 避免在Textile Shader 更改顏色的時候，會讓所有物件都跟著變色
    /// import material 做原來設定
    /// </summary>
    private static Dictionary<string, Material> shaderNameToMaterial = new Dictionary<string, Material>();

    /// <summary>
    /// Hook called at the end of Initialize only when the current or pending game mode is Operate;
    /// it is empty here.
    /// </summary>
    protected virtual void Initialize_Op(byte teamNum)
    {
    }

    /// <summary>
    /// Requires logicalUnit to be set; UnRegisterOpertaionEventHandlers removes exactly these two
    /// handlers.
    /// </summary>
    protected virtual void RegisterOpertaionEventHandlers()
    {
        logicalUnit.EventPositionChanged += this.EventPositionChanged;
        logicalUnit.EventPlacementFinished += this.EventPlacementFinished;
    }

    protected virtual void UnRegisterOpertaionEventHandlers()
    {
        logicalUnit.EventPositionChanged -= this.EventPositionChanged;
        logicalUnit.EventPlacementFinished -= this.EventPlacementFinished;
    }

    /// <summary>
    /// Moves the GameObject to the logical unit's center. Only x and z are filled, so y stays 0.
    /// The info refresh passes false for the scope animation, so the pulse does not replay on every
    /// move while dragging.
    /// </summary>
    protected virtual void EventPositionChanged()
    {
        Vector3 realPos = Vector3.zero;
        logicalUnit.GetUnityCenterPosition(out realPos.x, out realPos.z);
        this.transform.position = realPos;
        ShowUnitInfo(logicalUnit.selected, logicalUnit.IsPreviewState, false, false);
    }

    /// <summary>
    /// Sends the arrange request to the server only when the position really changed, the unit is
    /// not in preview and the game is in Operate mode. The placement sound depends on
    /// positionChanged alone, and the tutorial receives both flags.
    /// </summary>
    public void EventPlacementFinished(bool positionActuallyChanged, bool positionChanged)
    {
        if (positionActuallyChanged && !logicalUnit.IsPreviewState &&
            LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
        {
            OnlineClient.Instance.OnlineRequest_Arrange(logicalUnit.data, logicalUnit.uniqueIndex,
                logicalUnit.x, logicalUnit.y);
        }
        if (positionChanged)
        {
            OperationUtil.PlayUnitPlacementSound();
        }
        EventPlacementFinished_CheckTutorial(positionActuallyChanged, positionChanged);
    }

    /// <summary>
    /// Default resource-collection behavior for units without resources: these return false or 0
    /// here, and subclasses override them.
    /// </summary>
    public virtual bool HasResourceToCollect()
    {
        return false;
    }

    public virtual int GetCollectResourceMinTime()
    {
        return 0;
    }

    public virtual bool CanCollectResource()
    {
        return false;
    }

    public virtual bool CollectResource()
    {
        return false;
    }

    public virtual bool SetProgressBarSelected(bool isSelected)
    {
        return false;
    }

    /// <summary>
    /// Empty hooks for subclasses; this class never calls them.
    /// </summary>
    protected virtual void EventFinishedCreating(bool instantFinish)
    {

    }

    protected virtual void EventFinishedUpgrading(bool instantFinish)
    {

    }

    /// <summary>
    /// Returns false instead of throwing once Destory has cleared logicalUnit.
    /// </summary>
    public bool IsSelected()
    {
        if (logicalUnit != null)
        {
            return logicalUnit.selected;
        }
        return false;
    }

    /// <summary>
    /// The tutorial check runs after the change and may hide the attachments again.
    /// </summary>
    public void SetAttachmentsVisible(bool visible)
    {
        if (socketRoot != null)
        {
            socketRoot.gameObject.SetActive(visible);
        }
        SetAttachmentsVisible_CheckTutorial(visible);
    }

    private void EventPlacementFinished_CheckTutorial(bool positionActuallyChanged, bool positionChanged)
    {
        // With no tutorial target operation there is nothing to report.
        if (ETutorialOp.None == MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp())
        {
            return;
        }

        // NOTE I need the chance to update TutorialManager each time user move the unit.
        if (positionActuallyChanged || positionChanged)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventFinishPlacement(logicalUnit.data);
        }
    }

    private void EventSelectStateChanged_CheckTutorial(bool selected)
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventSelectStateChanged(selected, this);
    }

    private void SetAttachmentsVisible_CheckTutorial(bool visible)
    {
        // During the mainline tutorial a request to show is turned into a hide. The nested call
        // passes false, so it does not re-enter this branch.
        if (visible && MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial())
        {
            SetAttachmentsVisible(false);
            return;
        }
    }

    public List<SpriteRenderer> SpriteRenderersWithTagUnit
    {
        get { return spriteRenderersWithTagUnit; }
    }

    public Dictionary<SpriteRenderer, Material> OriginalMaterials
    {
        get { return originalMaterials; }
    }

    /// <summary>
    /// Returns one Material per shader name, created on the first request and kept in the static
    /// cache for all units. Callers assign it to renderer.material. In Unity, reading
    /// renderer.material afterwards gives that renderer its own copy, so property changes do not
    /// reach other units.
    /// </summary>
    public static Material GetMaterialByShader(string shaderName)
    {
        Material material = null;
        if (!shaderNameToMaterial.TryGetValue(shaderName, out material))
        {
            material = new Material(Shader.Find(shaderName));
            shaderNameToMaterial.Add(shaderName, material);
        }
        return material;
    }

    #region Buff

    /// <summary>
    /// Must run once before any buff method, because those methods use the renderer list and
    /// transform lists built here. Example: with a first-level child named Main, only that child is
    /// shaken and popped. With children A and B and no Main, both are, each with its own saved
    /// local position.
    /// </summary>
    private void BuffInit()
    {
        spriteRenderersWithTagUnit = new List<SpriteRenderer>();
        SpriteRenderer[] renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in renderers)
        {
            if (spriteRenderer.sortingLayerName == SortingLayers.unit && spriteRenderer.CompareTag(Tags.unit))
            {
                spriteRenderersWithTagUnit.Add(spriteRenderer);
            }
        }

        foreach (SpriteRenderer spriteRenderer in spriteRenderersWithTagUnit)
        {
            originalMaterials.Add(spriteRenderer, spriteRenderer.sharedMaterial);
        }

        // 找一階child中是否有Main物件
        Transform mainT = GameObjectUtil.GetFirstLevelChildTransform(this.gameObject, "Main", true);
        if (mainT != null)
        {
            spriteAnimTransformList.Add(mainT);
            spriteDefaultPositionList.Add(mainT.localPosition);
        }
        else
        {
            for (int ii = 0; ii < this.transform.childCount; ++ii)
            {
                spriteAnimTransformList.Add(this.transform.GetChild(ii));
                spriteDefaultPositionList.Add(this.transform.GetChild(ii).localPosition);
            }
        }
    }

    /// <summary>
    /// Clears only the renderer list and the saved materials; the animated transform lists are left
    /// as they are.
    /// </summary>
    private void BuffReset()
    {
        spriteRenderersWithTagUnit.Clear();
        originalMaterials.Clear();
    }

    /// <summary>
    /// Called from LateUpdate every frame; each step returns at once when its buff is off.
    /// </summary>
    private void BuffUpdate()
    {
        BuffUpdateColor();
        BuffUpdateTransform();
    }

    /// <summary>
    /// Sprites/Custom 更換
    /// </summary>
    public void EnterChangeMaterialBuff(ESpriteColorMode _flickerType)
    {
        SetSpriteFlickerType(_flickerType);
    }

    /// <summary>
    /// 結束 Sprites/Custom 更換
    /// </summary>
    public void LeaveChangeMaterialBuff()
    {
        SetSpriteFlickerType(ESpriteColorMode.ColorMode_None);
    }

    /// <summary>
    /// Does nothing when the requested mode equals the current one. Entering a mode assigns the
    /// cached Sprites/Custom material, unless the platform check asks to keep the current shader;
    /// in both cases it then writes _ColorMode on the renderer's own material. Returning to None
    /// restores the saved material (or, on the kept-shader path, writes None to _ColorMode) and
    /// resets _Color to white. Renderers missing from originalMaterials are left unchanged.
    /// </summary>
    protected void SetSpriteFlickerType(ESpriteColorMode flickerType)
    {
        // When true, the renderers keep their current material and only its properties are
        // changed.
        bool isShouldReplaceSpriteShader = RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid();
        Material material = GetMaterialByShader(SpriteCustom);

        if (currentSpriteColorMode != flickerType)
        {
            List<SpriteRenderer> originalList = spriteRenderersWithTagUnit;
            for (int ii = 0; ii < originalList.Count; ++ii)
            {
                SpriteRenderer spriteRenderer = originalList[ii];
                if (flickerType != ESpriteColorMode.ColorMode_None)
                {
                    if (!isShouldReplaceSpriteShader)
                    {
                        spriteRenderer.material = material;
                    }
                    // Reading material here yields this renderer's own instance, so the mode is
                    // set per renderer.
                    spriteRenderer.material.SetInt("_ColorMode", (int)flickerType);
                }
                else
                {
                    if (originalMaterials.ContainsKey(spriteRenderer))
                    {
                        if (!isShouldReplaceSpriteShader)
                        {
                            spriteRenderer.material = originalMaterials[spriteRenderer];
                            spriteRenderer.material.SetColor("_Color", Color.white);
                        }
                        else
                        {
                            spriteRenderer.material.SetInt("_ColorMode", (int)ESpriteColorMode.ColorMode_None);
                            spriteRenderer.material.SetColor("_Color", Color.white);
                        }
                    }
                }
            }
            currentSpriteColorMode = flickerType;
        }
    }

    /// <summary>
    /// 進入 Sprites/Custom 顏色更換
    /// </summary>
    public void EnterChangeColorBuff(Color _colorFrom, Color _colorTo, bool _clamp = true)
    {
        // Only stores the parameters; BuffUpdateColor applies them from the next LateUpdate on.
        buffColorFrom = _colorFrom;
        buffColorTo = _colorTo;
        buffColorClamp = _clamp;
        buffColorChangeOn = true;
    }

    /// <summary>
    /// 結束掉 Sprites/Custom 顏色更換
    /// </summary>
    public void LeaveChangeColorBuff()
    {
        // Sets _Color back to white at once, because BuffUpdateColor stops writing as soon as the
        // flag is cleared and would leave the last pulse color.
        for (int ii = 0; ii < spriteRenderersWithTagUnit.Count; ++ii)
        {
            SpriteRenderer spriteRenderer = spriteRenderersWithTagUnit[ii];
            spriteRenderer.material.SetColor("_Color", Color.white);
        }
        buffColorChangeOn = false;
    }

    protected void BuffUpdateColor()
    {
        if (buffColorChangeOn)
        {
            // PingPong(t, 2) runs from 0 to 2 and back, so value runs from -1 to 1 and back every
            // 4 seconds. With clamp, negative values become 0: the weight is 0 from t 0 to 1, 0.5
            // at t 1.5 and 1 at t 2, so the from color is held for half of each cycle. Without
            // clamp the absolute value is used: the weight is 1 at t 0, 0 at t 1 and 1 at t 2.
            float value = Mathf.PingPong(Time.time, 2.0f) - 1.0f;
            float value2 = buffColorClamp == true ? Mathf.Clamp01(value) : Mathf.Abs(value);
            for (int ii = 0; ii < spriteRenderersWithTagUnit.Count; ++ii)
            {
                SpriteRenderer spriteRenderer = spriteRenderersWithTagUnit[ii];
                spriteRenderer.material.SetColor("_Color", Color.Lerp(buffColorFrom, buffColorTo, value2));
            }
        }
    }

    /// <summary>
    /// 進入抖動
    /// </summary>
    public void EnterShakeBuff(float _speed, float _magnitude, Vector3 _shakeDir = new Vector3())
    {
        // Takes effect on the next LateUpdate through BuffUpdateTransform.
        changingSpeed = _speed;
        changingMagnitude = _magnitude;
        shakeDir = _shakeDir;
        isShakeBuffOn = true;
    }

    /// <summary>
    /// 結束抖動
    /// </summary>
    public void LeaveShakeBuff()
    {
        // Puts every animated transform back to its saved position before clearing the flag,
        // because the update only writes offsets and never undoes them.
        ResetToDefaultPosition();
        isShakeBuffOn = false;
    }

    /// <summary>
    /// A non-zero shakeDir hands the frame to UpdateTransformInSpecialDirection. Otherwise the
    /// offset is built from Perlin noise sampled at a clamped sine of time.
    /// </summary>
    protected void BuffUpdateTransform(bool continuedShaking = false)
    {
        if (!isShakeBuffOn)
        {
            return;
        }
        // It would shake along the indicted dir if the shake dir is valid.
        if (shakeDir != Vector3.zero)
        {
            UpdateTransformInSpecialDirection();
            return;
        }

        float alpha = 0.0f;

        // set alpha value to make the sprite to loop between default and shaking position, 根據 Time.time 調整出不規則的抖動
        if (continuedShaking)
        {
            alpha = 1.0f;
        }
        else
        {
            // Shakes only during the second half of each second. At t 3.7 the fraction 0.7 gives
            // alpha 1; at t 3.2 it gives 0, and the sprites sit at their saved positions.
            alpha = Time.time - (int)Time.time > 0.5f ? 1.0f : 0.0f;
        }

        // The clamp holds the sample at 0 for the negative half of the sine, so the offset stays
        // constant during that half.
        float value = Mathf.Sin(Time.time * changingSpeed);
        float value2 = Mathf.Clamp(value, 0.0f, 1.0f);

        // 仿照 Body Sway 效果，採用 Perlin Noise 取值
        float offsetX = changingMagnitude * (Mathf.PerlinNoise(value2, 0.0f) * 2.0f - 1.0f) * alpha;
        // PerlinNoise returns about 0 to 1, so multiplying by 2 and subtracting 1 gives about -1
        // to 1. With magnitude 0.1, the x and y offsets stay within about 0.1 of the saved
        // position.
        float offsetY = changingMagnitude * (Mathf.PerlinNoise(0.0f, value2) * 2.0f - 1.0f) * alpha;

        // Only x and y move; z keeps its saved value.
        for (int ii = 0; ii < spriteAnimTransformList.Count; ++ii)
        {
            Vector3 defaultPos = spriteDefaultPositionList[ii];
            spriteAnimTransformList[ii].localPosition = new Vector3(defaultPos.x + offsetX, defaultPos.y + offsetY, defaultPos.z);
        }
    }

    /// <summary>
    /// Always runs at full strength, with the offset scaled by five times the magnitude and applied
    /// along shakeDir. Example: magnitude 0.02, a noise term of 0.5 and shakeDir (1, 0, 0) move x
    /// by 0.05.
    /// </summary>
    protected void UpdateTransformInSpecialDirection()
    {
        // set alpha value to make the sprite to loop between default and shaking position, 根據 Time.time 調整出不規則的抖動
        float alpha = 1.0f;

        float value = Mathf.Sin(Time.time * changingSpeed);
        float value2 = Mathf.Clamp(value, 0.0f, 1.0f);
        // 仿照 Body Sway 效果，採用 Perlin Noise 取值
        float offset = changingMagnitude * 5 * (Mathf.PerlinNoise(value2, 0.0f) * 2.0f - 1.0f) * alpha;
        for (int ii = 0; ii < spriteAnimTransformList.Count; ++ii)
        {
            Vector3 defaultPos = spriteDefaultPositionList[ii];
            Vector3 shakeOffset = shakeDir * offset;
            spriteAnimTransformList[ii].localPosition = new Vector3(defaultPos.x + shakeOffset.x, defaultPos.y + shakeOffset.y, defaultPos.z);
        }
    }

    /// <summary>
    /// Runs the popup on each animated transform with the shared offset, duration and scale.
    /// </summary>
    public void PlayPopupEffect()
    {
        for (int ii = 0; ii < spriteAnimTransformList.Count; ++ii)
        {
            GameObjectUtil.PlayPopupEffect(spriteAnimTransformList[ii], popupPosOffset, popupPosDuration, popupPosScale);
        }
    }

    /// <summary>
    /// Relies on both lists having the same order and length, as BuffInit builds them.
    /// </summary>
    protected void ResetToDefaultPosition()
    {
        for (int ii = 0; ii < spriteAnimTransformList.Count; ++ii)
        {
            spriteAnimTransformList[ii].localPosition = spriteDefaultPositionList[ii];
        }
    }

    // visual effect buff //
    public void EnterVisualEffectBuff(GameObject _effectPrefab, Vector3 _scale, Vector3 _offset, bool _attachToMain)
    {
        // A second call while the effect exists reuses it and only reapplies the parent and scale.
        if (buffEffect == null)
        {
            buffEffect = ClientObjectPool.Instance.Spawn(_effectPrefab, this.transform.position + _offset,
                CameraController.cameraRot, 1.0f, true);
        }
        // Reparents the effect under Main, if found, so it follows that child; otherwise it stays
        // where it was spawned.
        if (buffEffect != null && _attachToMain && GameObjectUtil.GetChildGameObject(this.gameObject, "Main", true) != null)
        {
            buffEffect.transform.parent = GameObjectUtil.GetChildGameObject(this.gameObject, "Main", true).transform;
        }
        buffEffect.transform.localScale = _scale;
    }

    public void LeaveVisualEffectBuff()
    {
        if (buffEffect != null)
        {
            // The scale is reset and the effect unparented before it goes back to the pool, so it
            // keeps neither this buff's scale nor a link to this unit.
            buffEffect.transform.localScale = Vector3.one;
            // Remove it out from the buffed unit.
            buffEffect.transform.parent = null;
            ClientObjectPool.Instance.Destroy(buffEffect);
            buffEffect = null;
        }
    }
    #endregion

    public WeaponInfo CurrentWeaponInfo
    {
        get
        {
            return _weapon;
        }
    }

    #region Unity function
    /// <summary>
    /// For each role, caches the first matching component found under this object, or null.
    /// BuffInit runs last, after the components and sockets are set up.
    /// </summary>
    protected virtual void Awake()
    {
        _health = GetComponentInChildren<Health>();
        _weapon = GetComponentInChildren<WeaponInfo>();
        turretAnim = GetComponentInChildren<TurretAnimation>();
        turrentAnimController = GetComponentInChildren<TurrentAnimationController>();
        resource = GetComponentInChildren<CommonResource>();
        _buildingInfo = GetComponentInChildren<BuildingInfo>();
        animationEventHanlder = this.gameObject.GetComponentInChildren<AnimationEventHandler>();
        anim = this.GetComponentInChildren<Animator>();

        // sockets //
        SetupSockets();
        // sockets //

        // animations //
        idleAnimationID = Animator.StringToHash("idle");
        runAnimationID = Animator.StringToHash("run");
        attackAnimationID = Animator.StringToHash("attack");
        runattackAnimationID = Animator.StringToHash("runattack");
        // animations //
        BuffInit();
    }

    /// <summary>
    /// Indexes every descendant of the socket root by name, excluding the root itself. The first
    /// transform with a given name wins; later ones with the same name are logged and cannot be
    /// reached through GetSocket.
    /// </summary>
    private void SetupSockets()
    {
        socketRoot = GameObjectUtil.GetChildTransform(this.gameObject, socketRootName, true);
        if (socketRoot != null)
        {
            Transform[] children = socketRoot.GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                //skip the root
                if (child == socketRoot)
                {
                    continue;
                }

                if (!sockets.ContainsKey(child.name))
                {
                    // setup sockets  
                    sockets.Add(child.name, child);
                }
                else
                {
                    WICore.InternalWarning("[jdoe] Unit::SetupSockets duplicated socket name " + child.name);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a null or empty name and for a name not in the map.
    /// </summary>
    public Transform GetSocket(string name)
    {
        return (!string.IsNullOrEmpty(name) && sockets.ContainsKey(name)) ? sockets[name] : null;
    }

    /// <summary>
    /// With a known socket, the target is snapped to the socket's origin with no rotation.
    /// Otherwise, including for an empty name, it is parented to the unit root at a fixed offset
    /// and scale. The return value is the socket, so null tells the caller the fallback was used. A
    /// null target or null name returns null and changes nothing.
    /// </summary>
    public Transform AttachToSocket(Transform target, string socketName)
    {
        if (null == target || socketName == null)
            return null;

        Transform socket = GetSocket(socketName);

        //if socket do not exist, attach it to the root with default setting
        if (socket != null)
        {
            target.parent = socket;
            target.localPosition = Vector3.zero;
            target.localRotation = Quaternion.identity;
        }
        else
        {
            target.parent = this.gameObject.transform;
            target.localPosition = new Vector3(0, 4, 0);
            target.localRotation = Quaternion.identity;
            target.localScale = new Vector3(3, 3, 1);
        }
        return socket;
    }


    /**
    * 這個Function目的是：
    * (1) 假設現在有Unit X
    * (2) Unit X 先綁某技能，並呼叫X->Initialize() 會初始Unit X endTime、periodTime, 供驗證執行的週期。
    * (3) 這時X 馬上被綁了第二個技能，並呼叫X->Initialize() 仍然也會初始Unit X endTime、periodTime, 供驗證執行的週期。
    * (4) 偏向於目的（1），讓同時設Skill，被同時驗證到執行期間
    */
    public void InitTickHashID()
    {
        // Cycles 1, 2, 3, 4, 5, 0, 1 across calls from all units, starting from 0.
        ++UnitHashID;
        if (UnitHashID >= UNIT_TICK_FREQ)
        {
            UnitHashID = 0;
        }
    }

    /// <summary>
    /// Subscribes all handlers before calling logicalUnit.Initialize, so events raised during that
    /// call already reach this view; the unit is then registered with UnitManager.
    /// RegisterOpertaionEventHandlers uses logicalUnit, so it must be assigned before this call.
    /// </summary>
    public virtual void Initialize(byte teamNum)
    {
        InitTickHashID();
        if (this.logicalUnit != null)
        {
            this.logicalUnit.EventDrawableDestroy += this.EventDrawableDestroy;
            this.logicalUnit.EventTakeDamage += this.EventTakeDamage;
            this.logicalUnit.EventMakeHealthBarBlink += this.EventMakeHealthBarBlink;
            this.logicalUnit.EventFireBullet += this.EventFireBullet;
            this.logicalUnit.EventStopFireEffect += this.EventStopFireEffect;
            this.logicalUnit.EventFireProjecttile += this.EventFireProjecttile;
            this.logicalUnit.EventStartFire += this.EventStartFire;
            this.logicalUnit.EventPlayStunnedEffect += this.EventPlayStunnedEffect;
            this.logicalUnit.EventTargetChanged += this.EventTargetChanged;
            this.logicalUnit.EventSetDrawableActive += this.EventSetDrawableActive;
            this.logicalUnit.EventAnimationStateChanged += this.EventAnimationStateChanged;
            this.logicalUnit.EventPlayAnimation += this.EventPlayAnimation;
            this.logicalUnit.EventSelectStateChanged += this.EventSelectStateChanged;
            this.logicalUnit.EventPlayEffect += this.EventPlayEffect;
            this.logicalUnit.EventRemoveEffect += this.EventRemoveEffect;
            this.logicalUnit.EventFlareTargeted += this.EventFlareTargeted;
            this.logicalUnit.EventDialogueSpeek += this.EventDialogueSpeek;
            this.logicalUnit.EventTakeTreatment += this.EventTakeTreatment;
            this.logicalUnit.Initialize(teamNum);
            if (this.logicalUnit != null)
            {
                UnitManager.unitList.Add(this);
            }
        }
        // The animation components read state directly from the logical unit, so they are given
        // the same reference.
        if (turretAnim != null)
        {
            turretAnim.logicalUnit = this.logicalUnit;
        }

        if (turrentAnimController != null)
        {
            turrentAnimController.logicalUnit = this.logicalUnit;
        }
        RegisterOpertaionEventHandlers();
        // The pending mode is checked too, so a unit created while switching into Operate still
        // gets its Operate setup.
        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Operate ||
            LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
        {
            Initialize_Op(teamNum);
        }
    }

    /// <summary>
    /// Removes the same eighteen handlers that Initialize adds; any handler added there has to be
    /// removed here as well. buffMgr is reset and set to null before Died, so no buff-manager call
    /// may run after this.
    /// </summary>
    public virtual void EventDrawableDestroy()
    {
        logicalUnit.EventDrawableDestroy -= this.EventDrawableDestroy;
        logicalUnit.EventTakeDamage -= this.EventTakeDamage;
        logicalUnit.EventMakeHealthBarBlink -= this.EventMakeHealthBarBlink;
        logicalUnit.EventFireBullet -= this.EventFireBullet;
        logicalUnit.EventFireProjecttile -= this.EventFireProjecttile;
        logicalUnit.EventStartFire -= this.EventStartFire;
        logicalUnit.EventStopFireEffect -= this.EventStopFireEffect;
        logicalUnit.EventPlayStunnedEffect -= this.EventPlayStunnedEffect;
        logicalUnit.EventTargetChanged -= this.EventTargetChanged;
        logicalUnit.EventSetDrawableActive -= this.EventSetDrawableActive;
        logicalUnit.EventAnimationStateChanged -= this.EventAnimationStateChanged;
        logicalUnit.EventPlayAnimation -= this.EventPlayAnimation;
        logicalUnit.EventSelectStateChanged -= this.EventSelectStateChanged;
        logicalUnit.EventPlayEffect -= this.EventPlayEffect;
        logicalUnit.EventRemoveEffect -= this.EventRemoveEffect;
        logicalUnit.EventFlareTargeted -= this.EventFlareTargeted;
        logicalUnit.EventDialogueSpeek -= this.EventDialogueSpeek;
        logicalUnit.EventTakeTreatment -= this.EventTakeTreatment;
        UnRegisterOpertaionEventHandlers();
        buffMgr.ReSetAll();
        buffMgr = null;
        this.Died();
    }

    /// <summary>
    /// Driven by the logical unit, so hiding or showing the unit follows the simulation.
    /// </summary>
    protected void EventSetDrawableActive(bool bActive)
    {
        this.gameObject.SetActive(bActive);
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Outside Operate mode the counter advances one step per frame through 0..5 and wraps.
    /// buffMgr.Update is guarded by logicalUnit, which Destory clears after buffMgr has been set to
    /// null.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
        {
            //Server Tick Management
            unitTickCounter++;
            // 讓TickHashID 最大值不用每次都算，設定一個給這個count 先比較
            if (unitTickCounter >= UNIT_TICK_FREQ)
            {
                unitTickCounter = 0;
            }
        }

        if (logicalUnit != null)
        {
            buffMgr.Update();
        }

        BuffUpdate();
    }

    /// <summary>
    /// Runs only when the logical unit asks for debug output. Soldiers, defense buildings and
    /// transporters each get their own text; other types write nothing.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (logicalUnit != null && logicalUnit.DisplayDebug)
        {
            string strDebug = String.Empty;
            strDebug += string.Format("{0} [{1}]", logicalUnit.GetType().ToString(), logicalUnit.ActorId) + "\n";
            if (logicalUnit is LogicalSoldier)
            {
                LogicalSoldier tSoldier = logicalUnit as LogicalSoldier;
                strDebug += tSoldier.FormatDebugString();
                strDebug += String.Format("Unit Position is {0}", this.transform.position) + "\n" +
                    String.Format("Unit Rotation is {0}", this.transform.rotation) + "\n";
                GUIManager.Instance.GUICommonController.debugLabel.SetDebugContent(strDebug);
            }
            else if (logicalUnit is LogicalDefenseBuilding)
            {
                LogicalDefenseBuilding tBuilding = logicalUnit as LogicalDefenseBuilding;
                strDebug += String.Format("CurIntervalFrameCountBeforeAttacking is {0}", tBuilding.CurIntervalFrameCountBeforeAttacking) + "\n" +
                    String.Format("IntervalFrameCountBeforeAttacking is {0}", tBuilding.IntervalFrameCountBeforeAttacking) + "\n" +
                    String.Format("shotsBeforeReload is {0}", tBuilding.shotsBeforeReload) + "\n" +
                    String.Format("ReloadFrameCount is {0}", tBuilding.ReloadFrameCount) + "\n" +
                    String.Format("CurShotsBeforeReload is {0}", tBuilding.CurShotsBeforeReload) + "\n" +
                    String.Format("curfireIntervalFrameCount is {0}", tBuilding.CurfireIntervalFrameCount) + "\n" +
                    String.Format("FireIntervalFrameCount is {0}", tBuilding.FireIntervalFrameCount) + "\n";
                if (logicalUnit.targetUnit != null)
                {
                    strDebug += String.Format("targetUnit is {0}", logicalUnit.targetUnit.ToString());
                }
                GUIManager.Instance.GUICommonController.debugLabel.SetDebugContent(strDebug);
            }
            else if (logicalUnit is LogicalTransporter)
            {
                LogicalTransporter tTransport = logicalUnit as LogicalTransporter;
                strDebug += String.Format("Location is {0}", tTransport.Location) + "\n" +
                    String.Format("Location is {0}", tTransport.Location) + "\n" +
                    String.Format("CurrentLogicalStartPosition is {0}", tTransport.CurrentLogicalStartPosition) + "\n" +
                    String.Format("CurrentLogicalEndPosition is {0}", tTransport.CurrentLogicalEndPosition) + "\n";
                GUIManager.Instance.GUICommonController.debugLabel.SetDebugContent(strDebug);
            }
        }
    }

    /// <summary>
    /// Triggers the Health destruction only once hitpoints reach zero or below; damage that leaves
    /// hitpoints above zero changes nothing here.
    /// </summary>
    protected virtual void EventTakeDamage(DamageInfo info)
    {
        if (logicalUnit.hitpoints <= 0 && _health != null)
        {
            _health.Destroyed();
        }
    }

    protected void EventMakeHealthBarBlink()
    {
        // Searched from the hierarchy root, so the first Health under the root is used, which is
        // not necessarily the one cached in _health.
        Health health_bar = transform.root.GetComponentInChildren<Health>();
        if (health_bar != null)
        {
            health_bar.MakeHealthBlinking();
        }
    }

    /// <summary>
    /// Looks through the gunboat's weapons first and this unit's second, returning the first one
    /// with the given skill type, or null.
    /// </summary>
    protected WeaponInfo GetSkillWeaponInfo(ESkillType skillType)
    {
        WeaponInfo[] weaponInfoList;
        weaponInfoList = UnitManager.gunboat.GetComponentsInChildren<WeaponInfo>();
        for (int ii = 0; ii < weaponInfoList.Length; ++ii)
        {
            if (weaponInfoList[ii].skillType == skillType)
            {
                return weaponInfoList[ii];
            }
        }

        weaponInfoList = this.gameObject.GetComponentsInChildren<WeaponInfo>();
        for (int ii = 0; ii < weaponInfoList.Length; ++ii)
        {
            if (weaponInfoList[ii].skillType == skillType)
            {
                return weaponInfoList[ii];
            }
        }

        return null;
    }

    /// <summary>
    /// Ignores skillType here and returns the first WeaponInfo under the unit; subclasses can
    /// override this to choose by skill.
    /// </summary>
    protected virtual WeaponInfo GetWeaponInfo(ESkillType skillType)
    {
        WeaponInfo weapon = null;
        WIProfiler.BeginSample("GetComponentInChildren<WeaponInfo>");
        weapon = this.gameObject.GetComponentInChildren<WeaponInfo>() as WeaponInfo; // right now, there is only one weapon
        WIProfiler.EndSample();
        return weapon;
    }

    /// <summary>
    /// Skipped entirely when bullet effects are disabled. Otherwise spawns the weapon's ammo from
    /// the pool at the bullet's spawn position, converted from hundredfold integer coordinates, and
    /// hands the logical bullet and weapon to the Bullet component if one is present.
    /// </summary>
    protected virtual void EventFireBullet(LogicalBullet logicalBullet)
    {
        if (!SystemSettings.Instance.AllowBulletEffect)
        {
            return;
        }

        WeaponInfo weapon = GetWeaponInfo(logicalBullet.SkillType);
        if (weapon == null)
        {
            WICore.GeneralWarning(string.Format("EventFireBullet can't find wp, skilltype is {0}", logicalBullet.SkillType.ToString()));
            return;
        }
        Vector3 start = WICore.HundredfoldIntCoordToUnityCoord(logicalBullet.spawnPos);
        GameObject ammo = ClientObjectPool.Instance.Spawn(weapon.ammoPrefab,
            start, weapon.ammoPrefab.transform.rotation, 1.0f, true);
        Bullet blt = ammo.GetComponentInChildren<Bullet>();
        if (blt != null)
        {
            blt.Initialize(logicalBullet, weapon);
        }

        if (weapon != null)
        {
            weapon.PlayFireSound();
        }
    }

    /// <summary>
    /// Follows the same flow as EventFireBullet, but for projectiles and under its own setting; the
    /// Projectile also receives the start point.
    /// </summary>
    private void EventFireProjecttile(LogicalProjectile projecttile)
    {
        if (!SystemSettings.Instance.AllowProjecttileEffect)
        {
            return;
        }
        WeaponInfo weapon = null;

        weapon = GetWeaponInfo(projecttile.skillType);

        Vector3 startPoint = WICore.HundredfoldIntCoordToUnityCoord(projecttile.StartPosition);

        WIProfiler.BeginSample("Spwan Projectile");

        GameObject projectlegGameObject = ClientObjectPool.Instance.Spawn(weapon.ammoPrefab,
            startPoint, weapon.ammoPrefab.transform.rotation, 1.0f, true);

        WIProfiler.EndSample();

        WIProfiler.BeginSample("GetComponentInChildren<Projectile>");

        Projectile proj = projectlegGameObject.GetComponentInChildren<Projectile>();

        WIProfiler.EndSample();

        if (proj != null)
        {
            proj.Initialize(projecttile, weapon, startPoint);
        }

        WIProfiler.BeginSample("Play sound");

        //@airstrike sound bug
        if (projecttile.skillType != ESkillType.Airstrike)
        {
            weapon.PlayFireSound();
        }

        WIProfiler.EndSample();
    }

    protected virtual void EventStopFireEffect()
    {
        if (animationEventHanlder != null)
        {
            animationEventHanlder.StopParticalEffect();
        }
    }

    protected virtual void EventStartFire(LogicalUnit attacker, HundredfoldIntPosition firePos)
    {
    }

    protected virtual void EventTargetChanged(LogicalUnit sender, LogicalUnit target)
    {
    }

    protected virtual void PlayAttackingAnimation()
    {
    }

    protected virtual void EventAnimationStateChanged()
    {
    }

    protected virtual void EventPlayAnimation(string strAnimName, int numFrame = 0, string strDefaultAnim = "")
    {
    }

    /// <summary>
    /// Default for buildings; subclasses return their own type, which is passed to the stun buff.
    /// </summary>
    protected virtual StunBuffEffect.StunEffectType GetStunEffectType()
    {
        return StunBuffEffect.StunEffectType.SET_Building;
    }

    /// <summary>
    /// Stun is shown through a single buff, added once with the stun weapon's muzzle prefab while
    /// stunned and removed when the stun ends. Repeated stun events while the buff is present add
    /// nothing.
    /// </summary>
    protected virtual void EventPlayStunnedEffect(bool stunned)
    {
        WeaponInfo stunWeapon = GetSkillWeaponInfo(ESkillType.Stun);
        if (stunned)
        {
            if (!buffMgr.Containbuff(BuffName.BN_Stun))
            {
                EffectbuffCreateParameter stunParam = new EffectbuffCreateParameter();
                stunParam.effectPrefab = stunWeapon.muzzlePrefab;
                stunParam.stunTargetType = GetStunEffectType();
                BuffEffect tmpBuff = EffectbuffManager.CreateOrGetCachedBuff(BuffName.BN_Stun, this, stunParam);
                buffMgr.AddEffectbuff(tmpBuff);
            }
        }
        else
        {
            buffMgr.ReSet(BuffName.BN_Stun);
        }
    }

    // LogicalHeroSoldier 與 GO core的overwrite
    protected virtual void EventSelectStateChanged(bool selected)
    {
        // Selecting adds the select buff at most once and plays the sound every time. Deselecting
        // removes the buff, and a Tree with a TreeAnimController also starts fading out.
        if (selected)
        {
            if (!buffMgr.Containbuff(BuffName.BN_Select))
            {
                EffectbuffCreateParameter param = new EffectbuffCreateParameter();
                BuffEffect tmpBuff = EffectbuffManager.CreateOrGetCachedBuff(BuffName.BN_Select, this, param);
                buffMgr.AddEffectbuff(tmpBuff);
            }
            OperationUtil.PlayUnitSelectedSound(this);
        }
        else
        {
            buffMgr.ReSet(BuffName.BN_Select);

            // 28731:You have to click on it once more before you can open the info dialog
            if (this is Tree)
            {
                TreeAnimController tLogic = base.gameObject.GetComponent<TreeAnimController>();
                if (tLogic != null)
                {
                    tLogic.SetFadeStatus(TreeAnimController.TreeFadeState.EFade_Out, 1.0f);
                }
            }
        }
        ShowUnitInfo(selected, true, false);    // because I have to close the base info card which is created in GlobalController
        EventSelectStateChanged_CheckTutorial(selected);        // tutorial related
    }
    #endregion

    #region function
    /// <summary>
    /// Only forwards to Destory.
    /// </summary>
    public void Died()
    {
        Destory();
    }

    //关联子模块删除
    public virtual void Destory()
    {
        // Order matters here. logicalUnit is still needed for the editor reference removal, so it
        // is cleared last, after the GameObject is scheduled for destruction. Pooled effects are
        // returned to the pool rather than destroyed along with the unit.
        if (animationEventHanlder != null)
        {
            animationEventHanlder.DestroyParticaleEffect();
        }

        UnitManager.unitList.Remove(this);

        if (GameClient.Instance.ClientMapLoader.IsObjectReferencesInEditorMode())
        {
            // Remove the reference from the Building References Array once the unit is destroyed.
            GameClient.Instance.ClientMapLoader.RemoveCurrentBuildingReference(logicalUnit);
        }

        if (skillEffect != null)
        {
            ClientObjectPool.Instance.Destroy(skillEffect);
            skillEffect = null;
        }

        if (effectsMap != null && effectsMap.Count > 0)
        {
            //Destroy current active effectsMap        
            foreach (GameObject effect in effectsMap.Values)
            {
                ClientObjectPool.Instance.Destroy(effect);
            }
            effectsMap.Clear();
        }
        GameObject.Destroy(this.gameObject);
        logicalUnit = null;
    }

    public virtual void OnDestroyed()
    {

    }

    /// <summary>
    /// Requires logicalUnit; after Destory it is null.
    /// </summary>
    public byte GetTeamNum()
    {
        return logicalUnit.GetTeamNum();
    }

    #endregion

    // The kind of attack scop type of this unit
    protected virtual EBuildingAttackScopeType GetAttackScopType()
    {
        return EBuildingAttackScopeType.BAT_NONE;
    }

    /// <summary>
    /// 依據attack 和All.atlas裡Scout physics circle size ratio
    /// </summary>
    protected virtual float GetAttackingScopScale()
    {
        // Hero generals scale by their guard radius and other units by attack range; both are
        // divided by 21, so an attack range of 42 gives a scale of 2.
        if (logicalUnit is LogicalHeroGeneral)
        {
            LogicalHeroGeneral heroGeneral = logicalUnit as LogicalHeroGeneral;
            return heroGeneral.GetGuardRadius() / 21f;
        }

        return logicalUnit.attackRange / 21f;
    }

    #region new ui operation api////////////////////////////////////////////////
    /// <summary>
    /// One indicator shared by all units, created on first use and reparented to whichever unit
    /// shows it last.
    /// </summary>
    private static GameObject scoutObject = null;
    public void ShowAttackingScope(bool ifShow, bool showAttackScoleAnimation = true)
    {
        if (scoutObject == null)
        {
            scoutObject = Instantiate(AssetStore.Instance.FindAsset(100000083)) as GameObject;
        }

        if (ifShow)
        {
            scoutObject.transform.position = transform.position;

            float scale = GetAttackingScopScale();

            // for sentry gun small scout circle
            float innerScale = 0.0f;
            // Size of the inner circle as a fraction of the outer one: minAttackRange 3 and
            // attackRange 12 give 0.25. A minAttackRange of 0 leaves the inner circle at 0.
            if (logicalUnit.minAttackRange != 0)
            {
                innerScale = (float)logicalUnit.minAttackRange / (float)logicalUnit.attackRange;
            }
            scoutObject.renderer.material.SetFloat("_SmallCircleScale", innerScale);
            scoutObject.renderer.material.SetFloat("_ScoutScale", scale);
            scoutObject.transform.localScale = new Vector3(scale, scale, 0f);
            scoutObject.transform.parent = transform;
            scoutObject.SetActive(true);
        }
        else
        {
            scoutObject.SetActive(false);
        }

        // Runs even when hiding. The scale tweens to 1.1 times its value over 0.1 seconds, and
        // OnScaleFinished, added as a one-shot callback, divides by 1.1, so a scale of 2 goes to
        // 2.2 and back to 2.
        if (showAttackScoleAnimation)
        {
            Vector3 orgLocalScale = scoutObject.transform.localScale;
            Vector3 newLocalScale = orgLocalScale * 1.1f;
            TweenScale tweenScale = TweenScale.Begin(scoutObject, 0.1f, newLocalScale);

            EventDelegate.Add(tweenScale.onFinished, OnScaleFinished, true);
        }
    }

    /// <summary>
    /// Undoes the 1.1 scale-up from ShowAttackingScope on the shared indicator, whichever unit
    /// currently holds it.
    /// </summary>
    private void OnScaleFinished()
    {
        Vector3 orgLocalScale = scoutObject.transform.localScale / 1.1f;
        scoutObject.transform.localScale = orgLocalScale;
    }

    /// <summary>
    /// Updates the unit information
    /// </summary>
    /// <param name="ifShow">If set to <c>true</c> if show.</param>
    /// <param name="showAttackScoleAnimation">If set to <c>true</c> show attack scole animation.</param>
    public virtual void ShowUnitInfo(bool ifShow, bool showText = true,
        bool showHealthAndDamage = false, bool showAttackScoleAnimation = true)
    {
        ShowAttackingScope(ifShow, showAttackScoleAnimation);

        string name = L10NUtil.GetText(logicalUnit.nameL10nKey);
        int currentLevel = logicalUnit.lvl;
        // Heroes show their current maximum hitpoints with no armor modifier. Other units show the
        // initial maximum, with the difference as the modifier: 1000 initial and 1200 current show
        // 1000 with a modifier of 200.
        int initMaxHitpoints = LogicalTypes.IsHero(logicalUnit.data) ? logicalUnit.maxHitpoints : logicalUnit.initMaxHitpoints;
        int armorModifier = LogicalTypes.IsHero(logicalUnit.data) ? 0 :
            logicalUnit.maxHitpoints - logicalUnit.initMaxHitpoints;
        int initRealDamage = OperationUtil.CalculateDamageData(logicalUnit);
        // The modifier uses the logical unit's own initial damage, while the displayed base value
        // comes from OperationUtil.CalculateDamageData.
        int damageModifier = logicalUnit.realDamage - logicalUnit.initRealDamage;
        // such as Antiaircraft Gun.
        bool shouldShowDamagePS = OperationUtil.IsShouldShowDamagePerSecondBuilding(logicalUnit);

        // Trees, obstacles and crates show level 0.
        if (this is Tree || this is Obstacle || this is Crate)
        {
            currentLevel = 0;
        }

        BuildingAboutTextInfo info = new BuildingAboutTextInfo(logicalUnit.data, name, currentLevel,
            initMaxHitpoints, initRealDamage, showText, showHealthAndDamage, shouldShowDamagePS,
            armorModifier, damageModifier
        );

        BuildingInfo.ShowBuildingInfo(ifShow, this.gameObject.transform.position, info, logicalUnit);
    }

    /// <summary>
    /// Forwards to ShowUnitInfo, but shows health and damage by default.
    /// </summary>
    protected void EventScoutTarget(bool isDispaly, bool showText = true,
        bool showHealthAndDamage = true, bool showAttackScoleAnimation = true)
    {
        ShowUnitInfo(isDispaly, showText, showHealthAndDamage, showAttackScoleAnimation);
    }

    /// <summary>
    /// Spawns either the asset named by targetAsset or, for None, the current skill's weapon
    /// effect, which is remembered in skillEffect. The effect is parented to the unit found for
    /// attachTo, if any. A positive delay schedules its destruction that many seconds later. With
    /// no delay, a non-None effect is kept in effectsMap until EventRemoveEffect or Destory.
    /// </summary>
    protected void EventPlayEffect(EAssetTypeID targetAsset, int nDelay2Del, HundredfoldIntPosition pos,
        LogicalUnit attachTo = null, float scale = 1.0f)
    {
        GameObject go = null;
        if (EAssetTypeID.None != targetAsset) // 播特效
        {
            Vector3 start = WICore.HundredfoldIntCoordToUnityCoord(pos);
            go = ClientObjectPool.Instance.Spawn(
                        AssetStore.Instance.FindAsset((int)targetAsset),
                        start,
                        CameraController.cameraRot,
                        scale,
                        true
                        );
        }
        else // 找attack顆粒效果
        {
            WeaponInfo wp = null;
            wp = GetWeaponInfo(logicalUnit.Skill.SkillType);
            if (wp != null)
            {
                Vector3 start;
                if (attachTo == null)
                {
                    start = WICore.HundredfoldIntCoordToUnityCoord(pos);
                }
                else
                {
                    start = WICore.HundredfoldIntCoordToUnityCoord(attachTo.Location); //fire热浪用
                }
                go = ClientObjectPool.Instance.Spawn(
                    wp.SkillEffect,
                    start,
                    CameraController.cameraRot,
                    scale,
                    true
                    );
                skillEffect = go;
            }
        }

        if (go != null)
        {
            Unit attachToUnit = UnitManager.FindUnit(attachTo);
            if (attachToUnit != null)
            {
                // this skill can't show the effect
                // if we use GameObjectUtil.AttachTo()
                go.transform.parent = attachToUnit.gameObject.transform;
            }

            if (nDelay2Del > 0)
            {
                ClientObjectPool.Instance.DelayDestroy(go, Time.time + nDelay2Del);
            }
            else
            {
                if (targetAsset != EAssetTypeID.None)
                {
                    if (effectsMap == null)
                    {
                        effectsMap = new Dictionary<EAssetTypeID, GameObject>();
                    }
                    // Dictionary.Add throws if the same asset is still stored, so each persistent
                    // effect must be removed before it is played again.
                    effectsMap.Add(targetAsset, go);
                }
            }
        }
    }

    /// <summary>
    /// None refers to the weapon skill effect; any other value refers to an entry in effectsMap,
    /// and unknown entries are ignored.
    /// </summary>
    protected void EventRemoveEffect(EAssetTypeID targetAsset)
    {
        if (EAssetTypeID.None == targetAsset)
        {
            if (skillEffect != null)
            {
                ClientObjectPool.Instance.Destroy(skillEffect);
                skillEffect = null;
            }
        }
        else
        {
            if ((effectsMap != null) && effectsMap.ContainsKey(targetAsset))
            {
                GameObject goEffect = effectsMap[targetAsset];
                ClientObjectPool.Instance.Destroy(goEffect);
                effectsMap.Remove(targetAsset);
            }
        }
    }

    /// <summary>
    /// Spawns the flare marker at the unit only if the asset exists, and returns it to the pool two
    /// seconds later.
    /// </summary>
    public void EventFlareTargeted()
    {
        if (AssetStore.Instance.FindAsset((int)EAssetTypeID.Flare_target01) != null)
        {
            GameObject scopeEffect = ClientObjectPool.Instance.Spawn(
                AssetStore.Instance.FindAsset((int)EAssetTypeID.Flare_target01),
                transform.position,
                CameraController.cameraRot,
                1.0f,
                true
            );

            ClientObjectPool.Instance.DelayDestroy(scopeEffect, Time.time + 2.0f);
        }
    }

    /// 更改unit道具（例如cannonball）顯示層級
    public void SetSelected(bool isSelected)
    {
        // For the framework
        Building building = this as Building;
        // Buildings raise or lower their progress bar sorting order to match the selection.
        if (building != null)
        {
            building.ChangeProgressBarSortingOrder(isSelected);
        }

        // The logical selection changes only for units that accept selection, or for any unit when
        // the game type is Defence.
        if (logicalUnit != null)
        {
            // Logic
            if (logicalUnit.IsShouldBeSelected() || LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
            {
                logicalUnit.SetSelected(isSelected);
            }
        }
    }

    /// <summary>
    /// Shows the localized text in a top-left tutorial dialogue with the given icon.
    /// </summary>
    protected void EventDialogueSpeek(string strContent, bool bAlighRight, string iconName)
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.BeginDialogue(Dialogue.ESide.TopLeft,
            "[50321E]" + L10NUtil.GetRandomText(strContent, 4), iconName, string.Empty, 1.5f, new Vector2(), null);
    }

    /// <summary>
    /// Adds the treatment buff if it is absent and schedules OnStopTreatment 0.3 seconds later.
    /// Invoke finds the method by its name, so renaming OnStopTreatment breaks this without a
    /// compile error.
    /// </summary>
    protected void EventTakeTreatment()
    {
        if (!buffMgr.Containbuff(BuffName.BN_Treatment))
        {
            buffMgr.AddEffectbuff(EffectbuffManager.CreateOrGetCachedBuff(BuffName.BN_Treatment, this, new EffectbuffCreateParameter()));
        }
        Invoke("OnStopTreatment", 0.3f);
    }

    /// <summary>
    /// Removes the treatment buff; it is called only through Invoke.
    /// </summary>
    protected void OnStopTreatment()
    {
        buffMgr.ReSet(BuffName.BN_Treatment);
    }
    #endregion

    protected virtual void PlayTreasureBoxesBurstOutEffect()
    {
    }
}    // class Unit end
