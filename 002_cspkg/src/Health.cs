/*
 * Drives a unit's floating health bar from its logical hitpoints. Start finds the Unit in the root
 * hierarchy, and Initialize runs again on every map load. Each frame, Update compares the cached
 * health with the logical hitpoints, shows or hides the bar, rescales it, swaps in a low-health
 * sprite at half health or below, and runs the death effects once hitpoints reach zero.
 * MakeHealthBlinking starts a short flash that temporarily puts a flicker material on the bar and
 * restores the original material afterwards. Both Start and Update do nothing while artist
 * simulation is on.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    /// <summary>
    /// A blink lasts until more than this many seconds of frame time have built up.
    /// </summary>
    protected float blinkTime = 0.3f;
    protected Color blinkColor = new Color(3.0f, 3.0f, 3.0f, 0.2f);

    public Transform healthBar;
    public Transform healthBG;
    public Sprite healthBarSprite;
    public Sprite healthBarLowSprite;
    public Sprite defencerHealthBarSprite;

    /// <summary>
    /// Set in Awake only when healthBar carries a SpriteRenderer. The blink code and
    /// UpdateHealthBar both draw through it.
    /// </summary>
    private SpriteRenderer _barSpriteRenderer;
    /// <summary>
    /// Last hitpoint value seen. Update acts only when the logical value differs from this one.
    /// </summary>
    private float _health = 100.0f;
    private float _maxHealth = 100.0f;
    private bool _healthBarVisible = false;
    /// <summary>
    /// The bar's original scale, captured once, so scaling it by the health fraction never
    /// compounds across updates.
    /// </summary>
    private Vector3 _healthScale;
    private Unit _unitScript;
    private LogicalUnit _logicalUnit;
    public GameObject wreckPreab;
    public CameraShakeParam shakeParam;
    public bool isPlayCameraShake = false;
    public FMODAsset deathSoundAsset = null;
    protected bool isBlink = false;
    protected Color curHealthBarColor;
    protected float curBlinkTime = 0;

    protected  Material flickerMaterial;
    protected  Material originalMaterial;
    /// <summary>
    /// True while the flicker material is on the bar, so the original material is restored exactly
    /// once.
    /// </summary>
    protected bool bInitflickerMaterial = false;
    protected  MapLoader mapLoaderScript;
    private string SpriteCustom = "Sprites/Custom";

    private void Awake() {
        bInitflickerMaterial = false;
        if (healthBar != null)
        {
            _barSpriteRenderer = healthBar.gameObject.GetComponent<SpriteRenderer>();
            if (_barSpriteRenderer != null)
            {
                _healthScale = _barSpriteRenderer.transform.localScale;
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            SpriteCustom = "Sprites/AndroidCustom";
        }
    }

    private void Start()
    {

        if (AnimationEventHandler.isSimulatingForArtist)
            return;

        _unitScript = this.transform.root.GetComponentInChildren<Unit>();
        // The main base shows its bar from the start in every game mode except Operate.
        if (_unitScript != null && _unitScript.logicalUnit == LogicalWorld.Instance.Game.MainBase &&
            LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
        {
            SetHealthBarVisible(true);
        }
        if (_unitScript != null)
        {
            _logicalUnit = _unitScript.logicalUnit;
        }

        // Cached for Destroyed, which takes the building explosion sound from it.
        mapLoaderScript = GameClient.Instance.ClientMapLoader;
        Initialize();
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled bar does not react to map
        // loads.
        LogicalMapLoader.OnMapLoaded += OnMapLoaded;
    }

    private void OnDisable()
    {
        LogicalMapLoader.OnMapLoaded -= OnMapLoaded;
    }

    protected void Update()
    {
        if (AnimationEventHandler.isSimulatingForArtist)
            return;


        if (isBlink)
        {
            // On the first blinking frame, the shared material and the bar's current color are
            // saved so both can be put back when the blink ends.
            if (!bInitflickerMaterial)
            {
                bInitflickerMaterial = true;
                //保存原始的material
                originalMaterial = _barSpriteRenderer.sharedMaterial;
                //保存自定义的material
                if (flickerMaterial == null)
                {
                    flickerMaterial = new Material(Shader.Find(SpriteCustom));
                }
                //新建一个临时material
                _barSpriteRenderer.material = flickerMaterial;

                _barSpriteRenderer.material.SetInt("_ColorMode", 2);
                curHealthBarColor = _barSpriteRenderer.material.GetColor("_Color");
            }
            curBlinkTime += Time.deltaTime;
            // Example: with blinkTime 0.3 at 60 fps (deltaTime about 0.0167), blinkColor is
            // applied for roughly 18 frames, and then the saved color is restored.
            if (curBlinkTime > blinkTime)
            {
                isBlink = false;
                curBlinkTime = 0;
                _barSpriteRenderer.material.SetColor("_Color", curHealthBarColor);
            }
            else
            {
                _barSpriteRenderer.material.SetColor("_Color", blinkColor);
            }

        }
        else
        {
            // The frame after a blink ends, the original shared material goes back on the bar.
            if (bInitflickerMaterial)
            {
                bInitflickerMaterial = false;
                _barSpriteRenderer.sharedMaterial = originalMaterial;
            }
        }

        if (_logicalUnit != null)
        {
            int hitpoints = _logicalUnit.hitpoints;
            _maxHealth = _logicalUnit.maxHitpoints;

            if (_health != hitpoints)
            {
                _health = hitpoints;

                // At full health the bar hides. Below full it appears only if the health-bar
                // setting allows it, and it is then rescaled.
                if (_health >= _maxHealth)
                {
                    SetHealthBarVisible(false);
                }

                if (_health < _maxHealth)
                {
                    if (!_healthBarVisible && SystemSettings.Instance.AllowShowHealthBar)
                    {
                        WIProfiler.BeginSample("OnTakeDamage SetHealthBarVisible");
                        SetHealthBarVisible(true);
                        WIProfiler.EndSample();
                    }

                    WIProfiler.BeginSample("OnTakeDamage UpdateHealthBar");
                    UpdateHealthBar(_health);
                    WIProfiler.EndSample();

                    // This runs only on a frame where hitpoints change, so Destroyed fires once
                    // for each change to a value of zero or below.
                    if (_health <= 0)
                    {
                        WIProfiler.BeginSample("OnTakeDamage Destroyed");
                        Destroyed();
                        WIProfiler.EndSample();
                    }
                }
            }

            //挑战情景下，我方的英雄也显示蓝色血条
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack&&
                LogicalTypes.IsHero(_logicalUnit.data)&&
                _logicalUnit.GetTeamNum() == 0)
            {
                // This check runs every frame, not only on change. It keeps team-0 heroes' bars
                // visible in Attack mode even when the health-bar setting is off.
                if(defencerHealthBarSprite!=null)
                {
                    _barSpriteRenderer.sprite = defencerHealthBarSprite;
                }
                SetHealthBarVisible(true);
            }
        }
    }

    private void OnMapLoaded(string mapName)
    {
        Initialize();
    }

    /// <summary>
    /// Only fills in the unit when Start did not find one, and then resets health to the unit's
    /// maximum.
    /// </summary>
    private void Initialize()
    {
        if (_unitScript == null)
        {
            _unitScript = GameObjectUtil.GetUnitScriptInHierarchy(gameObject);
            if( _unitScript )
            {
                _maxHealth = _unitScript.logicalUnit.maxHitpoints;
                _health = _maxHealth;
            }
        }
    }

    /// <summary>
    /// Spawns the wreck prefab at the root position facing the camera and registers it with
    /// UnitManager. Death effects, death sound and camera shake follow only when death effects are
    /// enabled.
    /// </summary>
    public void Destroyed()
    {
        Vector3 pos = this.transform.root.position;

        FMOD.Studio.EventInstance wreckSoundEventInstance = null;

        if (wreckPreab != null)
        {
            GameObject wreckPrefabObj = ClientObjectPool.Instance.Spawn(wreckPreab, pos,
                                                                        CameraController.cameraRot);
            UnitManager.Instance.AddWreck(wreckPrefabObj);
        }

        if (SystemSettings.Instance.AllowDeathEffect)
        {
            GameObject asset = null;

            Quaternion rotation = Quaternion.identity;
            // Soldiers and other units use different effect asset IDs. Only non-soldiers take the
            // map loader's explosion sound, and it plays only if the effect asset exists.
            if (this._unitScript.logicalUnit is LogicalSoldier)
            {
                asset = AssetStore.Instance.FindAsset(100000009);
            }
            else
            {
                asset = AssetStore.Instance.FindAsset(100000003);
                wreckSoundEventInstance = mapLoaderScript.buildingExplodeSoundEventInstance;
            }

            rotation = CameraController.cameraRot;

            if (asset != null)
            {
                //暗黑王比较大，所以为暗黑王特殊处理
                float scale = _logicalUnit.data == 1000000 || _logicalUnit.data == 1000027 ? 2.5f : 1f; 

                GameObject assetObj = ClientObjectPool.Instance.Spawn(asset, base.transform.root.position,
                                                                      rotation, scale);

                if (wreckSoundEventInstance != null)
                {
                    FMOD.Studio.UnityUtil.ERRCHECK(wreckSoundEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume));
                    FMOD.Studio.UnityUtil.ERRCHECK(wreckSoundEventInstance.start());
                }

                // The pooled effect object is scheduled for removal 2 seconds after spawning.
                ClientObjectPool.Instance.DelayDestroy(assetObj, Time.time + 2.0f);
            }

            if (deathSoundAsset != null)
            {
                FMOD_StudioSystem.instance.PlayOneShot(deathSoundAsset.id, transform.position);
            }

            if (isPlayCameraShake)
            {
                LogicalWorld.Instance.PlayCameraShake(shakeParam);
            }
        }
    }

    /// <summary>
    /// Example: with _maxHealth 200 and health 90, the fraction is 0.45, which is 0.5 or below, so
    /// the low sprite shows and the bar's x scale becomes 0.45 of the original. A health of 250 is
    /// clamped to 200, which gives 1.0.
    /// </summary>
    public void UpdateHealthBar(float health)
    {
        if (_barSpriteRenderer != null)
        {
            health = Mathf.Clamp(health, 0.0f, _maxHealth);
            float healthAmount = health / _maxHealth;

            //change sprite
            if (healthAmount <= 0.5 && healthBarLowSprite != null)
            {
                _barSpriteRenderer.sprite = healthBarLowSprite;
            }
            else
            {
                _barSpriteRenderer.sprite = healthBarSprite;
            }

            //change bar scale
            _barSpriteRenderer.transform.localScale = new Vector3(_healthScale.x * healthAmount, _healthScale.y, 1.0f);
        }
    }

    /// <summary>
    /// If either transform is unassigned, nothing changes, including the recorded visibility.
    /// </summary>
    public void SetHealthBarVisible(bool bShow)
    {
        if (healthBar != null && healthBG != null)
        {
            healthBar.gameObject.SetActive(bShow);
            healthBG.gameObject.SetActive(bShow);
            _healthBarVisible = bShow;
        }
    }

    /// <summary>
    /// Calling this during a blink does not restart the timer, because curBlinkTime keeps counting.
    /// </summary>
    public void MakeHealthBlinking()
    {
        isBlink = true;
    }
}
