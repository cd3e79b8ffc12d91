/*
 * Builds and shows the floating name, level, health and damage label for a selected unit.
 * BuildingAboutTextInfo turns unit figures into two strings: a name and level line, and a health
 * and damage line. BuildingInfo keeps one shared label object, created on first use from an asset.
 * ShowBuildingInfo places that label, sets its height by the unit's floor width and fills its two
 * TextMesh children. Camera moves rescale the text with the field of view.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds one unit's label values and formats them; each instance reuses its own two StringBuilders
/// across calls.
/// </summary>
public class BuildingAboutTextInfo
{
    public string name;

    private System.Text.StringBuilder stringBufferMainWithoutColor;

    private System.Text.StringBuilder stringBufferSecondaryWithoutColor;

    public int level;

    public int health;

    public int damage;

    public bool showText;

    public bool showHealthAndDamage;

    public bool isPerSecondDamageInfoType;

    public int buffHealth;

    public int buffDamage;

    /// <summary>
    /// These labels are static and shared by every instance; the constructor loads the level,
    /// health and star labels once, when textLevel is still empty.
    /// </summary>
    private static string textLevel;

    private static string textHealth;

    private static string textDamage;

    private static string textStar;

    /// <summary>
    /// Checked with LogicalTypes.IsHero; heroes get no name or level line and no green bonus
    /// values.
    /// </summary>
    private int unitID = -1;

    private static string TID_LEVEL = "TID_LEVEL_NUM";

    private static string TID_HEALTH = "TID_HITPOINTS_VISIT";

    private static string TID_DAMAGE = "TID_DPS_VISIT";

    private static string TID_STAR = "TID_STAR_NUM";


    /// <summary>
    /// The damage label is static, so each new instance replaces it for all instances: a per-second
    /// label when inIsPerSecondDamageInfoType is set, otherwise the per-shot label.
    /// </summary>
    public BuildingAboutTextInfo(int unitID, string name, int level, int health, int inDamage, bool showText = true, bool showHealthAndDamage = true, bool inIsPerSecondDamageInfoType = false, int inBuffHealth = 0, int inBuffDamage = 0)
    {
        this.unitID = unitID;
        this.name = name;
        this.level = level;
        this.health = health;
        this.damage = inDamage;
        this.showText = showText;
        this.showHealthAndDamage = showHealthAndDamage;
        this.isPerSecondDamageInfoType = inIsPerSecondDamageInfoType;
        this.buffHealth = inBuffHealth;
        this.buffDamage = inBuffDamage;
        if (isPerSecondDamageInfoType)
        {
            textDamage = L10NUtil.GetText(TID_DAMAGE);
        }
        else 
        {
            textDamage = L10NUtil.DamagePerShot;
        }
        if (string.IsNullOrEmpty(textLevel))
        {
            textLevel = L10NUtil.GetText(TID_LEVEL);
            textHealth = L10NUtil.GetText(TID_HEALTH);
            textStar = L10NUtil.GetText(TID_STAR);
        }
    }

    /// <summary>
    /// Returns "name\n" followed by the level label with "&lt;number&gt;" replaced, e.g. name
    /// "Cannon", level 3 gives "Cannon\n" plus the label holding "3". A level of 0 or less leaves
    /// out the level part, heroes get an empty string, and showText false returns string.Empty.
    /// </summary>
    public string getTextMeshMainString()
    {
        if (!this.showText)
        {
            return string.Empty;
        }
        if (this.stringBufferMainWithoutColor == null)
        {
            this.stringBufferMainWithoutColor = new StringBuilder();
        }
        else
        {
            // Clears the buffer so that text from earlier calls is not carried over.
            this.stringBufferMainWithoutColor.Remove(0, this.stringBufferMainWithoutColor.Length);
        }

        //append name
        if (!LogicalTypes.IsHero(unitID))
        {
            stringBufferMainWithoutColor.Append(string.Format("{0}\n", name));

            if (level > 0)
            {
                //append level
                string textLvL = StringUtil.ReplaceString(textLevel, "<number>", level.ToString());
                stringBufferMainWithoutColor.Append(string.Format("{0}", textLvL));
            }
        }

        return this.stringBufferMainWithoutColor.ToString();
    }

    /// <summary>
    /// Builds the health line, then the damage line. A value of 0 or less leaves out that line, and
    /// showHealthAndDamage false gives an empty string.
    /// </summary>
    public string getTextMeshSecondaryString()
    {
        if (!this.showText)
        {
            return string.Empty;
        }

        if (this.stringBufferSecondaryWithoutColor == null)
        {
            this.stringBufferSecondaryWithoutColor = new StringBuilder();
        }
        else
        {
            this.stringBufferSecondaryWithoutColor.Remove(0, this.stringBufferSecondaryWithoutColor.Length);
        }

        if (this.showHealthAndDamage)
        {
            if (health > 0)
            {
                if ((buffHealth > 0) && (LogicalTypes.IsHero(unitID) == false))
                {
                    // The label comes first ({1}), then a tab and the value, then the bonus in
                    // green, e.g. health 400 with buffHealth 50 gives "<label> \t400
                    // <color=#64f60d>+50</color>" and a newline.
                    stringBufferSecondaryWithoutColor.Append(string.Format("{1} \t{0} <color=#64f60d>+{2}</color>\n", health, textHealth, buffHealth));
                }
                else
                {
                    stringBufferSecondaryWithoutColor.Append(string.Format("{1} \t{0}\n", health, textHealth));
                }

            }
            if (damage > 0)
            {
                if ((buffDamage > 0) && (LogicalTypes.IsHero(unitID) == false))
                {
                    // The damage line ends without a newline because it is the last line of the
                    // string.
                    stringBufferSecondaryWithoutColor.Append(string.Format("{1} \t{0} <color=#64f60d>+{2}</color>", damage, textDamage, buffDamage));
                }
                else
                {
                    stringBufferSecondaryWithoutColor.Append(string.Format("{1} \t{0}", damage, textDamage));
                }

            }
        }

        return this.stringBufferSecondaryWithoutColor.ToString();
    }
}


/// <summary>
/// MonoBehaviour on the shared label prefab; the static ShowBuildingInfo drives it, and its
/// instance methods update the text meshes.
/// </summary>
public class BuildingInfo : MonoBehaviour
{
    public bool isDisplay;

    public EBuildingAttackScopeType scopeType;

    public GameObject buildingInfoRoot;

    /// <summary>
    /// Child objects found in Awake; when "aboutText" is missing these stay null and
    /// UpdateBuildingInfo leaves the text alone.
    /// </summary>
    private GameObject _aboutText;

    private TextMesh _aboutTextMain;

    private TextMesh _aboutTextSecondary;

    /// <summary>
    /// Character size set on the prefab, used as the base that OnCameraMove scales.
    /// </summary>
    private float _textDefaultCharterSize;

    private static String OBJECT_NAME_TEXT = "aboutText";

    private static String OBJECT_NAME_TEXTAMain = "aboutTextAMain";

    private static String OBJECT_NAME_TEXTBSecondary = "aboutTextBSecondary";

    private float lastFOV;

    public float textScaleSpeed = 1f;

    /// <summary>
    /// Finds the "aboutText" child under buildingInfoRoot, then its main and secondary TextMesh
    /// children, and records the main text's starting size. Without a root, no lookup runs.
    /// </summary>
    private void Awake()
    {
        if (buildingInfoRoot == null)
        {
            return;
        }
        Transform aboutTextTransform = this.buildingInfoRoot.gameObject.transform.FindChild(OBJECT_NAME_TEXT);
        if (aboutTextTransform)
        {
            _aboutText = aboutTextTransform.gameObject;

            _aboutTextMain = aboutTextTransform.FindChild(OBJECT_NAME_TEXTAMain).GetComponent<TextMesh>();

            _textDefaultCharterSize = this._aboutTextMain.characterSize;

            _aboutTextSecondary = aboutTextTransform.FindChild(OBJECT_NAME_TEXTBSecondary).GetComponent<TextMesh>();
        }
    }

    /// <summary>
    /// Local heights for the main text, chosen in ShowBuildingInfo by the unit's floor width;
    /// Default covers widths other than 1 to 5 and calls with no logical unit.
    /// </summary>
    public static Vector3 AboutTextPositionDefault = new Vector3(0f, 2.5f, 0f);

    public static Vector3 AboutTextPositionGrid0 = new Vector3(0f, 0f, 0f);

    public static Vector3 AboutTextPositionGrid1 = new Vector3(0f, 0.4f, 0f);

    public static Vector3 AboutTextPositionGrid2 = new Vector3(0f, 0.4f, 0f);

    public static Vector3 AboutTextPositionGrid3 = new Vector3(0f, 2.0f, 0f);

    public static Vector3 AboutTextPositionGrid4 = new Vector3(0f, 2.5f, 0f);

    public static Vector3 AboutTextPositionGrid5 = new Vector3(0f, 2.8f, 0f);



    /// <summary>
    /// One label object serves every unit; it is created on first show and reused after that.
    /// </summary>
    private static BuildingInfo buildingInfoInstance = null;

    /// <summary>
    /// With isDisplay true, the shared instance is moved to worldPosition, filled from textInfo and
    /// activated. With false it is unparented and hidden. The instance is rotated to
    /// CameraController.cameraRot only when it is created.
    /// </summary>
    public static void ShowBuildingInfo(bool isDisplay, Vector3 worldPosition, BuildingAboutTextInfo textInfo = null, LogicalUnit logicalUnit=null)
    {
        if (buildingInfoInstance == null)
        {
            GameObject model = AssetStore.Instance.FindAsset(100000085) as GameObject;
            GameObject buildingInfoObj = Instantiate(model) as GameObject;
            if (buildingInfoObj != null)
            {
                buildingInfoInstance = buildingInfoObj.GetComponent<BuildingInfo>();

                Transform transform = buildingInfoObj.transform;

                transform.localRotation = CameraController.cameraRot;
            }
        }

        if (isDisplay)
        {
            Vector3 aboutTextMainPosition = AboutTextPositionDefault;
            if (logicalUnit != null)
            {
                int floorGridSize = logicalUnit.GetFloorSpaceWidth();
                // Example: a width-2 unit at level 0 gets Grid0 (height 0), at level 1 or more it
                // gets Grid2 (height 0.4), and width 3 gets 2.0. This case reads textInfo.level,
                // so textInfo must not be null here.
                switch (floorGridSize)
                {
                    case 1:
                        aboutTextMainPosition = AboutTextPositionGrid1;
                        break;
                    case 2:
                        aboutTextMainPosition = (textInfo.level > 0) ? AboutTextPositionGrid2 : AboutTextPositionGrid0;
                        break;
                    case 3:
                        aboutTextMainPosition = AboutTextPositionGrid3;
                        break;
                    case 4:
                        aboutTextMainPosition = AboutTextPositionGrid4;
                        break;
                    case 5:
                        aboutTextMainPosition = AboutTextPositionGrid5;
                        break;
                    default:
                        aboutTextMainPosition = AboutTextPositionDefault;
                        break;
                }
            }

            if (buildingInfoInstance != null)
            {
                // Hero generals get the label as a child, so it moves with the unit; other units
                // leave it unparented at a fixed world position.
                if (logicalUnit is LogicalHeroGeneral)
                {
                    Unit unit = UnitManager.FindUnit(logicalUnit);
                    if (unit != null)
                    {
                        buildingInfoInstance.gameObject.transform.parent = unit.gameObject.transform;
                    }
                }
                else
                {
                    buildingInfoInstance.gameObject.transform.parent = null;
                }

                if (isDisplay)
                {
                    // The position is set after parenting, so the label goes to worldPosition
                    // whatever its parent.
                    buildingInfoInstance.gameObject.transform.position = worldPosition;
                    buildingInfoInstance.UpdateBuildingInfo(isDisplay, textInfo, aboutTextMainPosition);
                }
                buildingInfoInstance.gameObject.SetActive(isDisplay);
            }
        }
        else
        {
            buildingInfoInstance.gameObject.transform.parent = null;
            buildingInfoInstance.Hide();
        }
    }

    /// <summary>
    /// Returns null instead of failing when the named child is absent.
    /// </summary>
    private TextMesh FindChildTextMesh(Transform parentTransform, String name)
    {
        Transform childTransform = parentTransform.FindChild(name);
        if (childTransform == null)
            return null;
        return childTransform.GetComponent<TextMesh>();
    }


    /// <summary>
    /// Applies the serialized isDisplay to the root when the object first runs.
    /// </summary>
    private void Start()
    {
        if (buildingInfoRoot == null)
        {
            return;
        }
        buildingInfoRoot.gameObject.SetActive(this.isDisplay);
    }


    /// <summary>
    /// Subscribes to the static camera-move event only while enabled; OnDisable removes the
    /// handler, so disabled objects receive no calls.
    /// </summary>
    public void OnEnable()
    {
        CameraController.OnCameraMove += OnCameraMove;
    }

    public void OnDisable()
    {
        CameraController.OnCameraMove -= OnCameraMove;
    }

    /// <summary>
    /// Needs a non-null textInfo whenever the "aboutText" child was found. The main text also takes
    /// its local height from aboutTextMainPosition.
    /// </summary>
    public void UpdateBuildingInfo(bool isDisplay, BuildingAboutTextInfo textInfo, Vector3 aboutTextMainPosition)
    {
        if (this.buildingInfoRoot == null)
        {
            return;
        }

        this.isDisplay = isDisplay;
        this.buildingInfoRoot.gameObject.SetActive(this.isDisplay);

        if (this._aboutText != null)
        {
            Transform localTrans = this._aboutTextMain.transform;

            this._aboutTextMain.text = textInfo.getTextMeshMainString();
            localTrans.localPosition = aboutTextMainPosition;
            // Both text transforms get hasChanged set after their text changes.
            localTrans.hasChanged = true;

            this._aboutTextSecondary.text = textInfo.getTextMeshSecondaryString();
            this._aboutTextSecondary.gameObject.transform.hasChanged = true;
        }
    }


    /// <summary>
    /// Clears isDisplay even when the object is already inactive, and only deactivates it when it
    /// is active.
    /// </summary>
    private void Hide()
    {
        this.isDisplay = false;
        if (!gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(false);

    }

    /// <summary>
    /// Does nothing while the main text is missing or inactive.
    /// </summary>
    private void OnCameraMove()
    {
        if (_aboutTextMain == null || !this._aboutTextMain.gameObject.activeSelf)
        {
            return;
        }

        CameraController curCamera = GUIManager.Instance.GetCurrentCameraController();
        if (curCamera != null)
        {
            float fov = curCamera.CurrentFov;
            float fovDefault = curCamera.camDefaultFOV;
            if (this.lastFOV != fov)
            {
                // Size is default × (fov / defaultFov) ^ textScaleSpeed, e.g. default 0.1, fov 30,
                // default fov 60, speed 1 gives 0.05; both texts get the same size.
                float charaterSize = _textDefaultCharterSize * Mathf.Pow(fov / fovDefault, textScaleSpeed);
                this._aboutTextMain.characterSize = charaterSize;
                this._aboutTextSecondary.characterSize = charaterSize;
            }

        }


        _aboutTextMain.gameObject.transform.hasChanged = true;
        _aboutTextSecondary.gameObject.transform.hasChanged = true;
    }
}
