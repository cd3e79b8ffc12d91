/*
 * Shows one world-map island building and keeps it in step with a WorldMapObject.
 * SetWorldMapObject, or the worldMapData setter, fills the held data. It throws away the
 * instantiated base visual when the data's kind or explored state changes, then calls RefreshData.
 * RefreshData creates the base prefab if needed and pushes flag, selection, name, level, stars,
 * gray state, markers and visibility into it. Update calls RefreshData again once isDataChanged is
 * set by the name, flag or success-animation paths, and updates the endless-level countdown every
 * frame. Awake must run before data arrives, because it picks the label formats RefreshData uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapBuilding : BaseWorldMapBuilding, IWorldMapBuildingButton
{
    /// <summary>
    /// Animator inside the success flag made by DisplaySuccessAnimation; SetWorldMapObject destroys
    /// its GameObject when the island goes from free to not free.
    /// </summary>
    private Animator successAnimator;

    /// <summary>
    /// Allocated once by SetWorldMapObject and then filled with SetData from each incoming object,
    /// instead of keeping the caller's reference.
    /// </summary>
    private WorldMapObject _worldMapData;
    private bool isDataChanged = false; //if true then refresh UI of the building
    /// <summary>
    /// Instantiated base visual under this object. It is null until RefreshData creates it, and
    /// reset to null by SetWorldMapObject so the next refresh builds a matching prefab.
    /// </summary>
    private WorldmapBuildingBase _worldmapBuildingBase;
    /// <summary>
    /// Fireworks instance from DisplaySuccessAnimation; made only while this is null and destroyed
    /// in OnDisable.
    /// </summary>
    private GameObject fireworksGo;
    private bool isActive = false;

    public GameObject selectedObject;
    public GameObject SuccessFlagPrefab;
    public GameObject SuccessFireworksPrefab;
    public SpriteRenderer UnlockMask;

    public Sprite FlagIconSimpleGreen;
    public Sprite FlagIconSimpleRed;
    public Sprite ResourceIconWood;
    public Sprite ResourceIconIron;
    public Sprite ResourceIconOil;
    /// <summary>
    /// Flag child shared by two paths: RefreshFlag attaches it from the asset store, and
    /// DisplaySuccessAnimation replaces it with a SuccessFlagPrefab instance.
    /// </summary>
    protected GameObject FlagDynamicallyObject;
    /// <summary>
    /// Awake overwrites these three labels. ZeroLevel must be what LevelFormat gives for level 0,
    /// so RefreshData can swap it for DefaultLevel.
    /// </summary>
    private string LevelFormat = "{0}";
    private string DefaultLevel = "?";
    private string ZeroLevel = "0";
    /// <summary>
    /// Captured in Awake before any tween runs; every scale tween ends back at this value.
    /// </summary>
    private Vector3 originalScale;
    /// <summary>
    /// False only after SetWorldMapObject is called with isGUIMap true. It chooses the prefab table
    /// in GetBuildingBasePrefab and whether RefreshData fits the scale to the camera FOV.
    /// </summary>
    private bool isInGameUI = true;
    private Collider cacheCollider;

    public float BaseScale = 2f;
    /// <summary>
    /// Peak uniform scale of the press bounce in BeginScaling.
    /// </summary>
    private float targetScale = 1.3f;

    /// <summary>
    /// When false, RefreshFlag removes the flag and RefreshData blanks the level labels of every
    /// building except outposts.
    /// </summary>
    protected bool ifDisplayFlag = true;
    /// <summary>
    /// Set false in Awake when no UnlockMask is assigned. It then selects the "LV." labels and the
    /// GUI flag assets.
    /// </summary>
    protected bool isPrefabIngameUI = true;

    protected bool isDisplayingStars = true;

    // reset the last selected map.
    private int lastSelectedMapID = -1;

    /// <summary>
    /// Gates all name, level and star text; SetNameVisible changes it.
    /// </summary>
    protected bool isNameVisible = true;

    /// <summary>
    /// Setting goes through SetWorldMapObject with isGUIMap false, so every assignment refreshes at
    /// once and sets isInGameUI back to true.
    /// </summary>
    public WorldMapObject worldMapData
    {
        get { return _worldMapData; }
        set
        {
            SetWorldMapObject(value);
        }
    }

    public bool IsDisplayingStars
    {
        get
        {
            return isDisplayingStars;
        }

        set
        {
            this.isDisplayingStars = value;
        }
    }

    /// <summary>
    /// Hides the selection marker and unlock mask, then picks the label style from whether this
    /// prefab has an UnlockMask.
    /// </summary>
    public void Awake()
    {
        originalScale = gameObject.transform.localScale;
        selectedObject.SetActive(false);
        SetUnlockMaskVisible(false);
        if (UnlockMask == null)
        {
            isPrefabIngameUI = false;
        }
        if (isPrefabIngameUI)
        {
            LevelFormat = "{0}";
            DefaultLevel = "?";
            ZeroLevel = "0";
        }
        else
        {
            LevelFormat = "LV.{0}";
            DefaultLevel = "LV.?";
            ZeroLevel = "LV.0";
        }
    }

    /// <summary>
    /// Removes the fireworks so a disabled building leaves no effect behind;
    /// DisplaySuccessAnimation can make a new one later.
    /// </summary>
    private void OnDisable()
    {
        if (fireworksGo != null)
        {
            Destroy(fireworksGo);
            fireworksGo = null;
        }
    }

    /// <summary>
    /// Does nothing until data has been assigned. The endless countdown text is refreshed every
    /// frame because it shows remaining seconds.
    /// </summary>
    private void Update()
    {
        if (worldMapData == null)
        {
            return;
        }

        if (isDataChanged)
        {
            RefreshData();
            isDataChanged = false;
        }
        if (_worldMapData.IsEndlessLevelEnable())
        {
            ShowEndlessLevelInfo();
        }
    }

    /// <summary>
    /// Builds the base visual on demand and writes every displayed state into it. The order
    /// matters: the base must exist before any label call, and the label values are worked out
    /// before the exploration checks, which may blank them again.
    /// </summary>
    private void RefreshData()
    {
        // True whenever the base was missing on entry, even if no prefab was found.
        bool isInstantiated = false;

        if (_worldmapBuildingBase == null)
        {
            GameObject buildingBasePrefab = GetBuildingBasePrefab();
            if (buildingBasePrefab != null)
            {
                GameObject instance = Instantiate(buildingBasePrefab) as GameObject;
                GameObjectUtil.SetLayerRecursively(instance.transform, gameObject.layer);
                if (instance != null)
                {
                    instance.transform.parent = transform;
                    instance.transform.localPosition = Vector3.zero;
                    instance.transform.localScale = Vector3.one * BaseScale;
                    instance.transform.localRotation = Quaternion.identity;
                    _worldmapBuildingBase = instance.GetComponent<WorldmapBuildingBase>();
                }
            }
            isInstantiated = true;
        }

        // Without a base, such as when no prefab matches this data, nothing below can be shown.
        if (_worldmapBuildingBase == null)
        {
            return;
        }

        // One-time entrance for an endless base. The GUIManager flag is consumed so only the first
        // one grows. Scale drops to zero, and after 1 second BeginScalingUpWithoutArgs tweens back
        // to originalScale over 1 second. Invoke finds the method by its name string.
        if (_worldMapData.IsEndlessLevelBase() && isInstantiated && GUIManager.Instance.endlessLevelScale && _worldMapData.IsEndlessLevelEnable())
        {
            GUIManager.Instance.endlessLevelScale = false;
            gameObject.transform.localScale = Vector3.zero;
            Invoke("BeginScalingUpWithoutArgs", 1f);
        }
        // Clears the main-pass label up front; only branches below that set text would fill it.
        _worldmapBuildingBase.SetMainPassLevel(String.Empty);

        bool free = worldMapData.IsIslandFree();

        RefreshFlag();
        RefreshSelected();

        // Fetch the settings for display.
        String bName = _worldMapData.regionName;
        // Defaults: a free island shows no level and no portrait. Branches below override these
        // for home bases, outposts and player bases.
        String baseLevel = free ? String.Empty : string.Format(LevelFormat, _worldMapData.level.ToString());
        String portraitUrl = free ? String.Empty : _worldMapData.playerPortraitUrl;

        if (_worldMapData.IsHomeBase())
        {
            bName = _worldMapData.name;
            baseLevel = string.Format(LevelFormat, _worldMapData.level.ToString());
            portraitUrl = DataManager.Instance.playerProfile.PortraitURL;
        }
        else if (_worldMapData.IsOutPost())
        {
            bName = _worldMapData.name;
            baseLevel = _worldMapData.IsIslandFree() ? string.Empty : string.Format(LevelFormat, _worldMapData.level.ToString());
            
            Sprite sprite = _worldMapData.IsIslandFree() ? null : GetResourceIcon();
            _worldmapBuildingBase.SetResourceIcon(sprite);
        }
        else if (_worldMapData.IsPlayerBase())
        {
            bName = free ? String.Empty : _worldMapData.playerName;
        }
        else
        {
            if (_worldMapData.IsWorldTypePVI())
            {
                if(!worldMapData.IsEndlessLevelBase())
                {
                    bName = _worldMapData.npcName;
                }
            }                
            else if (_worldMapData.IsWorldTypePVE())
            {
                bName = _worldMapData.regionName;
            }

            // Free islands lose their name unless they are main-pass, elite or endless bases.
            if (free && !_worldMapData.IsMainPassLevelIsland() && !_worldMapData.IsEliteNPCbase() && !_worldMapData.IsEndlessLevelBase())
            {
                bName = string.Empty;
            }
        }

        if (isNameVisible)
        {
            _worldmapBuildingBase.SetRegionName(bName);
            if (_worldMapData.IsWorldTypePVE())
            {
                // With stars hidden, the rating passed is 0 but winCount still goes through.
                if (isDisplayingStars)
                {
                    _worldmapBuildingBase.SetLevelStar(_worldMapData.starRating, _worldMapData.winCount, false);
                }
                else
                {
                    _worldmapBuildingBase.SetLevelStar(0, _worldMapData.winCount, false);
                }
            }
            else
            {
                _worldmapBuildingBase.SetLevelStar(0, 0, false);
            }
        }

        // For example, level 0 with "LV.{0}" formats to "LV.0", which equals ZeroLevel and so
        // shows as "LV.?".
        if (ZeroLevel.Equals(baseLevel))
        {
            baseLevel = DefaultLevel;
        }

        if (isNameVisible)
        {
            _worldmapBuildingBase.SetBaseLevel(baseLevel);
        }

        // Priority order: unexplored, then main pass, then endless, then all others. Unexplored
        // bases are grayed, and non-elite ones lose name and level; endless ones hide their tip
        // and level instead.
        if (!_worldMapData.hasBeenExplored)
        {
            if (_worldMapData.IsEndlessLevelBase())
            {
                _worldmapBuildingBase.SetEndlessLevelTipVisable(false);
                _worldmapBuildingBase.SetBaseLevelVisable(false);
            }
            else if (!_worldMapData.IsEliteNPCbase())
            {
                _worldmapBuildingBase.SetRegionName(string.Empty);
                _worldmapBuildingBase.SetBaseLevel(string.Empty);
            }
            _worldmapBuildingBase.SetBaseGray(true);
        }
        else if (_worldMapData.IsMainPassLevel())
        {
            _worldmapBuildingBase.SetBaseLevel(baseLevel);
            _worldmapBuildingBase.SetBaseGray(!_worldMapData.IsAttackable());
            if (isNameVisible)
            {
                _worldmapBuildingBase.SetMainPassLevel(String.Empty);
            }
        }
        else if (_worldMapData.IsEndlessLevelBase())
        {
            bool endlessEnabled = _worldMapData.IsEndlessLevelEnable();
            _worldmapBuildingBase.SetBaseGray(!endlessEnabled);
            _worldmapBuildingBase.SetEndlessLevelTipVisable(endlessEnabled);
            _worldmapBuildingBase.SetBaseLevelVisable(endlessEnabled);
            // endlessLevelEndTime is Unix seconds, so it is added to the UTC epoch. For example,
            // 86400 gives 2 Jan 1970. The passed tip shows when today's UTC date equals the end
            // date and the step is above the max step.
            DateTime endTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            endTime = endTime.AddSeconds((double)_worldMapData.endlessLevelEndTime);
            DateTime now = DateTime.UtcNow;
            if (now.Year == endTime.Year && now.Month == endTime.Month && now.Day == endTime.Day && _worldMapData.endlessLevelStep > _worldMapData.endlessLevelMaxStep)
            {
                _worldmapBuildingBase.SetEndlessLevelTipVisable(true);
                _worldmapBuildingBase.SetEndlessLevelTip(L10NUtil.GetText("TID_ENDLESSLEVEL_PASSED"));
            }
        }
        else
        {
            _worldmapBuildingBase.SetBaseGray(false);
        }

        SetUnlockMaskVisible(!_worldMapData.hasBeenExplored);

        // Outposts keep their level even when flags are off.
        if (!ifDisplayFlag && !_worldMapData.IsOutPost())
        {
            _worldmapBuildingBase.SetBaseLevel(string.Empty);
            _worldmapBuildingBase.SetMainPassLevel(string.Empty);
        }

        _worldmapBuildingBase.SetRematchIconDisplay(_worldMapData.CanRematch());
        // A portrait is shown only for explored islands that are not free; all others hide the
        // player icon.
        if (!_worldMapData.IsIslandFree() && _worldMapData.hasBeenExplored)
        {
            _worldmapBuildingBase.SetPlayerIcon(portraitUrl);
        }
        else
        {
            _worldmapBuildingBase.DisplayPlayerIcon(false);
        }

        // Marker priority: recommended next main-pass level, then a recently updated base (grab
        // marker for player bases, cave marker for the rest), otherwise none.
        if (_worldMapData.IsNextMainPassLevel())
        {
            _worldmapBuildingBase.SetPopupMarkerIcon(WorldmapBuildingPopMarkerType.Recommend);
        }
        else if (_worldMapData.isUpdateRecently)
        {
            WorldmapBuildingPopMarkerType type = _worldMapData.IsPlayerBase() ? WorldmapBuildingPopMarkerType.GrabObj : WorldmapBuildingPopMarkerType.CaveObj;
            _worldmapBuildingBase.SetPopupMarkerIcon(type);
            WICore.GeneralLog(string.Format("UpdateRecently: {0}", _worldMapData.ToString()));
        }
        else
        {
            _worldmapBuildingBase.SetPopupMarkerIcon(WorldmapBuildingPopMarkerType.None);
        }

        // Free islands whose data asks to hide when free are deactivated; any other outcome turns
        // the object back on.
        if (_worldMapData.IsHideWhenFree() && free)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        // GUI maps skip the FOV fit.
        if (isInGameUI)
        {
            AutoFitScaleWithFOV();
        }
    }

    /// <summary>
    /// UICamera calls this with true on press and false on release; only the press is handled.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            ProcessClickEvent();
        }
    }

    /// <summary>
    /// Keeps at most one flag child. An existing flag is kept if its name starts with the wanted
    /// asset's name, because instances carry a suffix, and it is moved to the base's flag socket if
    /// the socket moved. A different flag is destroyed and attached again. When flags are off or no
    /// asset applies, the flag is removed.
    /// </summary>
    private void RefreshFlag()
    {
        if (ifDisplayFlag)
        {
            bool isBig = false;
            bool isUseBase = true;
            EAssetTypeID prefab = EAssetTypeID.None;
            GetFlagMain(out isBig, out isUseBase, out prefab);
            if (prefab != EAssetTypeID.None)
            {
                if (FlagDynamicallyObject != null)
                {
                    GameObject obj = AssetStoreUtil.FindAsset(prefab);
                    if (!FlagDynamicallyObject.name.StartsWith(obj.name))
                    {
                        FlagDynamicallyObject.SetActive(false);
                        GameObject.Destroy(FlagDynamicallyObject);
                        FlagDynamicallyObject = null;
                    }
                    else if (FlagDynamicallyObject.transform.position != _worldmapBuildingBase.GetSocketFlag().transform.position)
                    {
                        FlagDynamicallyObject.transform.position = _worldmapBuildingBase.GetSocketFlag().transform.position;
                    }
                }

                if (FlagDynamicallyObject == null)
                {
                    var flagTransform = AssetStoreUtil.AttachAsset<Transform>(prefab, gameObject);
                    if (flagTransform != null)
                    {
                        flagTransform.position = _worldmapBuildingBase.GetSocketFlag().transform.position;
                        FlagDynamicallyObject = flagTransform.gameObject;
                    }
                }
                return;
            }
        }
        if (FlagDynamicallyObject != null)
        {
            FlagDynamicallyObject.SetActive(false);
            GameObject.Destroy(FlagDynamicallyObject);
            FlagDynamicallyObject = null;
        }
    }

    /// <summary>
    /// Endless bases never take the selection marker. Other buildings are selected when their mapID
    /// matches the current match map ID (only when above 0) and they are not free. Otherwise the
    /// marker is hidden.
    /// </summary>
    private void RefreshSelected()
    {
        if(_worldMapData.IsEndlessLevelBase())
        {
            return;
        }
        // check if should selecte
        int newSelectedMapID = GUIManager.Instance.currentMatchMapID;

        if (newSelectedMapID > 0 && _worldMapData.mapID == newSelectedMapID && !_worldMapData.IsIslandFree())
        {
            SelectThisButton();
        }
        else if(selectedObject.activeSelf)
        {
            selectedObject.SetActive(false);
        }

        // The home base also takes the selection when the selected map object is missing, is free,
        // or is itself, so something stays selected.
        if (_worldMapData.IsHomeBase())
        {
            WorldMapObject currentSelectedObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(newSelectedMapID);

            if (currentSelectedObj == null || currentSelectedObj.IsIslandFree() || _worldMapData.mapID == newSelectedMapID)
            {
                SelectThisButton();
            }
        }
    }

    #region Implementation of IWorldMapBuildingButton
    public bool IsActive()
    {
        return isActive;
    }

    public void SetActive(bool isActive)
    {
        this.isActive = isActive;
    }

    public WorldMapObject GetWorldMapObject()
    {
        return _worldMapData;
    }

    /// <summary>
    /// Three steps in order: handle the free-to-owned change, drop the base visual if its prefab
    /// may differ, then fill the data and refresh.
    /// </summary>
    public void SetWorldMapObject(WorldMapObject worldMapObject, bool isGUIMap = false)
    {
        // When a free island becomes owned, the success flag animation is removed and flags are
        // switched back on.
        if (worldMapObject != null && _worldMapData != null && _worldMapData.IsIslandFree() && !worldMapObject.IsIslandFree())
        {
            ifDisplayFlag = true;
            if (successAnimator != null && successAnimator.gameObject != null)
            {
                successAnimator.gameObject.SetActive(false);
                Destroy(successAnimator.gameObject);
            }
        }
        
        if (worldMapObject != null && _worldMapData != null && _worldmapBuildingBase != null)
        {
            // GetBuildingBasePrefab depends on dataID and hasBeenExplored, so a change in either
            // needs a new base instance.
            if (worldMapObject.dataID != _worldMapData.dataID || worldMapObject.hasBeenExplored != _worldMapData.hasBeenExplored)
            {
                _worldmapBuildingBase.transform.gameObject.SetActive(false);
                Destroy(_worldmapBuildingBase.transform.gameObject);
                _worldmapBuildingBase = null;
            }
        }
        if (_worldMapData == null)
        {
            _worldMapData = WorldMapObject.AllocWorldMapObject();
        }

        _worldMapData.SetData(worldMapObject);
        isInGameUI = !isGUIMap;
        RefreshData();
    }

    public GameObject GetSocketFlag()
    {
        if (_worldmapBuildingBase != null)
        {
            return _worldmapBuildingBase.GetSocketFlag();
        }
        return null;
    }

    /// <summary>
    /// Looks up the collider once and keeps the reference.
    /// </summary>
    public Collider GetCollider()
    {
        if (cacheCollider == null)
        {
            cacheCollider = gameObject.GetComponent<Collider>();
        }
        return cacheCollider;
    }

    /// <summary>
    /// Press bounce: 0.1 seconds up to targetScale, then OnScaleUpFinished takes 0.1 seconds back
    /// to originalScale.
    /// </summary>
    private void BeginScaling()
    {
        TweenScale obj = TweenScale.Begin(gameObject, 0.1f, new Vector3(targetScale, targetScale, targetScale));
        EventDelegate.Add(obj.onFinished, OnScaleUpFinished);
    }

    private void OnScaleUpFinished()
    {
        TweenScale.Begin(gameObject, 0.1f, originalScale);
    }

    /// <summary>
    /// Plays the touch sound, bounces, then routes by world type. PVP reports this button to the
    /// building button controller. PVE and PVI pass the mapID and the building's screen position to
    /// their level panels.
    /// </summary>
    public void ProcessClickEvent()
    {
        WorldMapGUIUtil.PlayTouchIslandSound();
        if (worldMapData != null && transform != null && UICamera.mainCamera != null)
        {
            BeginScaling();
            int mapID = worldMapData.mapID;
            if (worldMapData.IsWorldTypePVP())
            {
                if (GUIManager.Instance != null && GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController != null)
                {
                    GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.NotifyWorldMapBuildingButtonStateChanged(this, true, 0f);
                }
            }
            else if (worldMapData.IsWorldTypePVE())
            {
                if (UICamera.mainCamera == null)
                {
                    WICore.InternalError("UICamera.mainCamera is null.[WorldMapBuilding ProcessClickEvent]");
                }
                else {
                    Vector3 bPosition = UICamera.mainCamera.WorldToScreenPoint(transform.position);
                    GUIManager.Instance.GUIModulesController.OnLevelsPanelBuildingClicked(mapID, bPosition);
                }
            }
            else if (worldMapData.IsWorldTypePVI())
            {
                if (UICamera.mainCamera == null)
                {
                    WICore.InternalError("UICamera.mainCamera is null.[WorldMapBuilding ProcessClickEvent]");
                }
                else
                {
                    Vector3 bPosition = UICamera.mainCamera.WorldToScreenPoint(transform.position);
                    GUIManager.Instance.GUIModulesController.OnPVILevelsPanelBuildingClicked(mapID, bPosition);
                }
            }
        }
        else
        {
            WICore.GeneralWarning(string.Format("Jsmith: WorldMapBuilding ProcessClickEvent fail, WorldMapData:{0}, Building Transform:{1}, UICamera:{2}", worldMapData, transform, UICamera.mainCamera));
        }
    }

    /// <summary>
    /// Reads the active camera's FOV range and passes 0 as the previous FOV.
    /// </summary>
    public void AutoFitScaleWithFOV()
    {
        var cameraController = GUIManager.Instance.GetCurrentCameraController();
        if(cameraController != null)
        {
            float currentFOV = cameraController.CurrentFov;
            float minFov = cameraController.camMinFOV;
            float maxFov = cameraController.camMaxFOV;
            AutoFitScaleWithFOV(0, currentFOV, minFov, maxFov);
        }
    }

    public void AutoFitScaleWithFOV(float lastFOV, float currentFOV, float minFov, float maxFov)
    {
        if (_worldmapBuildingBase != null)
        {
            _worldmapBuildingBase.AutoFitFOV(lastFOV, currentFOV, minFov, maxFov);
        }
    }

    /// <summary>
    /// Hiding clears the labels at once. Showing again after being hidden only sets isDataChanged,
    /// so the next Update rebuilds the text. Nothing changes, not even isNameVisible, while no base
    /// exists.
    /// </summary>
    public void SetNameVisible(bool isVisible)
    {
        if (_worldmapBuildingBase != null)
        {
            if(!isVisible)
            {
                _worldmapBuildingBase.SetRegionName(String.Empty);
                _worldmapBuildingBase.SetMainPassLevel(String.Empty);
                _worldmapBuildingBase.SetBaseLevel(String.Empty);
                _worldmapBuildingBase.SetOccupiedPlayerInfo(String.Empty);
            }
            else if(!isNameVisible)
            {
                isDataChanged = true;
            }
            isNameVisible = isVisible;
        }
    }

    /// <summary>
    /// Grows from zero to originalScale over duration seconds.
    /// </summary>
    public void BeginScalingUp(float duration = 1f)
    {
        gameObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, duration, originalScale);
    }

    /// <summary>
    /// Has no parameters so Invoke can call it by name.
    /// </summary>
    public void BeginScalingUpWithoutArgs()
    {
        BeginScalingUp(1f);
    }

    /// <summary>
    /// Touches the mask only when its active state really changes.
    /// </summary>
    public void SetUnlockMaskVisible(bool isVisible)
    {
        if (UnlockMask != null && UnlockMask.gameObject.activeSelf != isVisible)
        {
            UnlockMask.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Sets isDataChanged only on a real change, which avoids needless RefreshData calls in Update.
    /// </summary>
    public void EnableDisplayFlag(bool ifEnable)
    {
        if (ifDisplayFlag != ifEnable)
        {
            isDataChanged = true;
        }
        ifDisplayFlag = ifEnable;
    }

    /// <summary>
    /// Runs only for a free island that is active in the hierarchy, neither hidden when free nor an
    /// endless base. It puts a success flag at the flag socket's local position, adds fireworks
    /// once, and animates the PVE stars. After 0.45 seconds FinishSuccessAnimation stops the
    /// animator and turns flags back on.
    /// </summary>
    public void DisplaySuccessAnimation()
    {
        if (worldMapData == null)
        {
            return;
        }
        if (SuccessFlagPrefab && worldMapData.IsIslandFree() && gameObject.activeInHierarchy && !worldMapData.IsHideWhenFree() && !worldMapData.IsEndlessLevelBase())
        {
            if (SuccessFlagPrefab != null)
            {
                FlagDynamicallyObject = Instantiate(SuccessFlagPrefab) as GameObject;
                if (FlagDynamicallyObject)
                {
                    FlagDynamicallyObject.transform.parent = gameObject.transform;
                    FlagDynamicallyObject.transform.localPosition = GetSocketFlag().transform.localPosition;
                    FlagDynamicallyObject.transform.localScale = new Vector3(1, 1, 1);
                    successAnimator = FlagDynamicallyObject.GetComponentInChildren<Animator>();
                    if (successAnimator != null)
                    {
                        StartCoroutine(FinishSuccessAnimation(successAnimator, 0.45f));
                    }
                }
            }

            if (SuccessFireworksPrefab != null)
            {
                if(fireworksGo == null)
                {
                    fireworksGo = Instantiate(SuccessFireworksPrefab) as GameObject;
                    if (fireworksGo)
                    {
                        fireworksGo.transform.parent = gameObject.transform;
                        fireworksGo.transform.localPosition = Vector3.zero;
                        fireworksGo.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }

            if (_worldMapData.IsWorldTypePVE())
            {
                _worldmapBuildingBase.SetLevelStar(_worldMapData.starRating, _worldMapData.winCount, true);
            }
            else
            {
                _worldmapBuildingBase.SetLevelStar(0, 0, false);
            }
            IsDisplayingStars = true;
        }
    }

    /// <summary>
    /// Stops the success animator after the delay. EnableDisplayFlag(true) marks data changed only
    /// if flags were off.
    /// </summary>
    private IEnumerator FinishSuccessAnimation(Animator animator, float delay)
    {
        if (animator == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(delay);

        if (animator != null)
        {
            animator.enabled = false;
        }
        EnableDisplayFlag(true);
    }

    /// <summary>
    /// Maps dataID to a base prefab. The in-game table covers more IDs than the GUI table. For
    /// example, dataID 4 or 7 with outpostType 2 gives WBuildOutpostStone, but outpostType 5 gives
    /// None, and the method then logs a warning and returns null. An unexplored main-pass level
    /// always uses the unexplored prefab in game.
    /// </summary>
    protected GameObject GetBuildingBasePrefab()
    {
        int dataID = worldMapData.dataID;
        GameObject asset = null;
        EAssetTypeID prefab = EAssetTypeID.None;

        if (isInGameUI)
        {
            switch (dataID)
            {
                case 1: prefab = EAssetTypeID.WBuildHome; break;
                case 2: prefab = worldMapData.IsMainPassLevel() ? EAssetTypeID.WBuildMainPassNPC : EAssetTypeID.WBuildNPC; break;
                case 5: prefab = EAssetTypeID.WBuildMainPassNPCEmpty; break;
                case 10: prefab = EAssetTypeID.WBuildReg; break;
                case 6: prefab = EAssetTypeID.WBuildPlayer; break;
                case 4:
                case 7:
                    {
                        switch (worldMapData.outpostType)
                        {
                            case 1: prefab = EAssetTypeID.WBuildOutpostWood; break;
                            case 2: prefab = EAssetTypeID.WBuildOutpostStone; break;
                            case 3: prefab = EAssetTypeID.WBuildOutpostMetal; break;
                        }
                    }
                    break;
                case 3: prefab = EAssetTypeID.WBuildElite; break;
                case 9: prefab = EAssetTypeID.WBuildMainPassDefence; break;
                case 8: prefab = EAssetTypeID.WBuildInfinite; break;
                default: break;
            }
            if (_worldMapData.IsMainPassLevel() && !_worldMapData.hasBeenExplored)
            {
                prefab = EAssetTypeID.WBuildUnexplored;
            }
        }
        else
        {
            switch (dataID)
            {
                case 9: prefab = EAssetTypeID.WBuildGUIMainPassDefence; break;
                case 2: prefab = worldMapData.IsMainPassLevel() ? EAssetTypeID.WBuildGUIMainPassNPC : EAssetTypeID.WBuildGUINPC; break;
                case 8: prefab = EAssetTypeID.WBuildGUIInfinite; break;
                case 3: prefab = EAssetTypeID.WBuildGUIElite; break;
                default: break;
            }
        }

        if (prefab != EAssetTypeID.None)
        {
            asset = AssetStoreUtil.FindAsset(prefab);
        }
        if (asset == null)
        {
            WICore.InternalWarning(string.Format("no island building prefab match for worldMapData: {0}", worldMapData));
        }
        return asset;
    }


    /// <summary>
    /// The returned sprite is null on every path; callers use only the out values. Unexplored
    /// islands get no flag. Free islands get green and others red, from the in-game or GUI set.
    /// Home bases get none, and in the GUI set endless bases get none too.
    /// </summary>
    protected Sprite GetFlagMain(out bool isFlagBig, out bool isUseFlagBase, out EAssetTypeID flagPrefab)
    {
        Sprite result = null;
        isFlagBig = false;
        flagPrefab = EAssetTypeID.None;
        isUseFlagBase = false;
        //Hide the FloatingFlag 
        if (!worldMapData.hasBeenExplored)
        {
            return result;
        }

        bool free = worldMapData.IsIslandFree();
        if (isPrefabIngameUI)
        {
            flagPrefab = free ? EAssetTypeID.WBuildFlagGreen : EAssetTypeID.WBuildFlagRed;
            if (worldMapData.IsHomeBase())
            {
                flagPrefab = EAssetTypeID.None;
            }
        }
        else
        {
            flagPrefab = free ? EAssetTypeID.WBuildFlagGUIGreen : EAssetTypeID.WBuildFlagGUIRed;
            if (worldMapData.IsHomeBase() || worldMapData.IsEndlessLevelBase())
            {
                flagPrefab = EAssetTypeID.None;
            }
        }

        return result;
    }

    /// <summary>
    /// outpostType 1 to 3 picks wood, iron or oil; any other value gives null, which clears the
    /// icon.
    /// </summary>
    protected Sprite GetResourceIcon()
    {
        Sprite result = null;
        switch (worldMapData.outpostType)
        {
            case 1: result = ResourceIconWood; break;
            case 2: result = ResourceIconIron; break;
            case 3: result = ResourceIconOil; break;
        }
        return result;
    }

    /// <summary>
    /// Shows the marker. When this building's mapID differs from the last one it recorded, it
    /// reports the previously recorded object to the world map as changed, with false, and then
    /// records this mapID.
    /// </summary>
    private void SelectThisButton()
    {
        if (!selectedObject.activeSelf)
        {
            selectedObject.SetActive(true);
        }

        //set the status of lastMapObject
        if (lastSelectedMapID != _worldMapData.mapID)
        {
            WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(lastSelectedMapID);
            if (worldMapObject != null)
            {
                LogicalWorld.Instance.TheWorldMap.NotifyWorldMapDataChange(worldMapObject, false);
            }
            lastSelectedMapID = _worldMapData.mapID;
        }
    }

    /// <summary>
    /// Waits delayTime seconds, then grows from zero.
    /// </summary>
    private IEnumerator DelayScalingUp(float delayTime, float duration = 1f)
    {
        yield return new WaitForSeconds(delayTime);
        BeginScalingUp(duration);
    }

    /// <summary>
    /// Shows the endless tip once for each event. The saved end time is compared with the event
    /// start, and showing it saves the end time. For example, with start 1000, end 5000 and saved
    /// 0, the tip shows and 5000 is saved; on the next call 5000 &lt; 1000 fails.
    /// </summary>
    private void ShowEndlessLevelTips()
    {
        if (!WorldMapSceneGUILoader.isInWorldMap)
        {
            return;
        }
        if (_worldMapData.endlessLevelStartTime > 0 && _worldMapData.endlessLevelEndTime > _worldMapData.endlessLevelStartTime)
        {
            int lastTime = PersistanceDataManager.Instance.EndlessLevelEndTimeGet();
            if (lastTime < _worldMapData.endlessLevelStartTime)
            {
                //Show the tips
                Vector3 screen = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                string text = L10NUtil.GetText("TID_ENDLESSLEVEL_TIPS");
                GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(text, screen, UIWidget.Pivot.Center, 200, null);
                PersistanceDataManager.Instance.EndlessLevelEndTimeSave(_worldMapData.endlessLevelEndTime);
            }
        }
    }

    /// <summary>
    /// Splits the seconds left into hours, minutes and seconds. For example, 3725 gives remainder
    /// 125, hour 1, second 5 and min 2. Nothing is written once the end time has passed.
    /// </summary>
    private void ShowEndlessLevelInfo()
    {
        if (_worldMapData.endlessLevelStep > 0 && _worldMapData.endlessLevelEndTime > 0)
        {
            uint now = OnlineClient.Instance.GetServerTime();
            int time = _worldMapData.endlessLevelEndTime - (int)now;
            if (time > 0)
            {
                int remainder = time % 3600;
                int hour = (time - remainder) / 3600;
                int second = remainder % 60;
                int min = (remainder - second) / 60;
                string tip = L10NUtil.GetEndlessLevelLevel(_worldMapData.endlessLevelStep);
                tip += "\n";
                tip += L10NUtil.GetEndlessLevelTime(hour, min, second);
                _worldmapBuildingBase.SetEndlessLevelTip(tip);
            }
        }
    } 
    #endregion
}
