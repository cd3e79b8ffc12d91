/*
 * Drives a world-space progress indicator built from child sprite renderers and a text mesh: an
 * icon, a horizontal fill bar, two background sprites and a remaining-time label. Start finds
 * those children by name, records the resting transform and then applies whatever state was stored
 * earlier, so SetProgressBarInfo may be called before or after Start. SetInfo is the one place
 * that turns the stored type, item id, progress and seconds into visuals. setSelected swaps
 * between the resting and a selected scale and position, and ChangeSortingOrder moves all layers
 * up or down together.
 */
using System;
using UnityEngine;

public class CommonProgressBar : MonoBehaviour
{
    /// <summary>
    /// Sprites assigned in the inspector; the first two serve the create and upgrade icons, the
    /// rest are chosen by item id in GetItemSpriteNameByID.
    /// </summary>
    public Sprite SpriteCreating;
    public Sprite SpriteUpdating;
    public Sprite SpriteSoldierRifleman;
    public Sprite SpriteSoldierHeavy;
    public Sprite SpriteSoldierZooka;
    public Sprite SpriteSoldierWarrior;
    public Sprite SpriteSoldierTank;
    public Sprite SpriteSoldierHealer;
    public Sprite SpriteSkillArtillery;
    public Sprite SpriteSkillFlare;
    public Sprite SpriteSkillMedkit;
    public Sprite SpriteSkillStun;
    public Sprite SpriteSkillAirstrike;
    public Sprite SpriteSkillSmoke;
    public Sprite SpriteTrapMine;
    public Sprite SpriteTrapTankMine;
    public Sprite SpriteHeroGuanYu;
    public Sprite SpriteHeroZhangFei;
    public Sprite SpriteHeroLiuBei;
    public Sprite SpriteHeroZhangJiao;
    public Sprite SpriteHeroHuangGai;
    public Sprite SpriteHeroMengHuo;
    public Sprite SpriteHeroZhuGeLiang;
    public Sprite SpriteHeroZhouYu;
    public Sprite SpriteHeroLuSu;
    public Sprite SpriteHeroChenGong;
    public Sprite SpriteHeroSunSX;
    public Sprite SpriteHeroSunCe;

    /// <summary>
    /// Found in Start by child name; each stays null if its child is missing, and SetInfo skips any
    /// null one.
    /// </summary>
    private SpriteRenderer ItemSprite;
    private SpriteRenderer ProgressSprite;
    private TextMesh TimeText;
    private SpriteRenderer ProgressBgSprite;
    private SpriteRenderer ItemBgSprite;

    /// <summary>
    /// Last values passed to SetProgressBarInfo, kept so Start can apply them if they arrived
    /// before the children were found.
    /// </summary>
    private EProgressBarType progressType;
    private EUnitTypeID itemID;
    private float Progress;
    /// <summary>
    /// Seconds left, never negative because SetProgressBarInfo clamps it to zero.
    /// </summary>
    private int RestTime;

    /// <summary>
    /// A zero vector here means "not set", and Start replaces it with the resting value.
    /// </summary>
    public Vector3 SelectedLocalScale = Vector3.zero;
    public Vector3 SelectedLocalPosition = Vector3.zero;

    private Vector3 defaultLocalScale;
    private Vector3 defaultLocalPosition;
    /// <summary>
    /// Set at the end of Start; setSelected does nothing until then because the resting transform
    /// has not been recorded yet.
    /// </summary>
    private bool hasStart = false;

    /// <summary>
    /// Child object names searched for under this object in Start, with true passed as the third
    /// argument.
    /// </summary>
    private static string NAME_ItemSprite = "ItemSprite";
    private static string NAME_ProgressSprite = "ProgressBar";
    private static string NAME_TimeLabel = "TimeText";
    private static string NAME_ProgressBgSprite = "ProgressBarBG";
    private static string NAME_ItemBgSprite = "ItemBG";

    // Use this for initialization
    void Start()
    {
        if (this.gameObject != null)
        {
            GameObject childObj_ItemSprite = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_ItemSprite, true);
            if (childObj_ItemSprite != null)
            {
                ItemSprite = childObj_ItemSprite.GetComponent<SpriteRenderer>();
            }

            GameObject childObj_ProgressSprite = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_ProgressSprite, true);
            if (childObj_ProgressSprite != null)
            {
                ProgressSprite = childObj_ProgressSprite.GetComponent<SpriteRenderer>();
            }

            GameObject childObj_TimeLabel = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_TimeLabel, true);
            if (childObj_TimeLabel != null)
            {
                TimeText = childObj_TimeLabel.GetComponent<TextMesh>();
            }

            GameObject childObj_ProgressBgSprite = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_ProgressBgSprite, true);
            if (childObj_ProgressBgSprite != null)
            {
                ProgressBgSprite = childObj_ProgressBgSprite.GetComponent<SpriteRenderer>();
            }

            GameObject childObj_ItemBgSprite = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_ItemBgSprite, true);
            if (childObj_ItemBgSprite != null)
            {
                ItemBgSprite = childObj_ItemBgSprite.GetComponent<SpriteRenderer>();
            }

            // The resting transform is captured before any selection changes it, because
            // setSelected restores these values.
            Transform selfTransform = this.gameObject.transform;
            defaultLocalScale = selfTransform.localScale;
            defaultLocalPosition = selfTransform.localPosition;
            if (SelectedLocalScale == Vector3.zero)
            {
                SelectedLocalScale = defaultLocalScale;
            }
            if (SelectedLocalPosition == Vector3.zero)
            {
                SelectedLocalPosition = defaultLocalPosition;
            }
            // Whatever was set above, the selected position becomes the resting position shifted
            // by (0.3, -3.7, 0); a resting position of (1, 2, 0) gives (1.3, -1.7, 0).
            SelectedLocalPosition = defaultLocalPosition + new Vector3(0.3f, -3.7f, 0);
        }

        // Applies state stored by any SetProgressBarInfo call made before Start, when the
        // renderers were still null.
        SetInfo(progressType, Progress);

        hasStart = true;
    }

    /// <summary>
    /// Two fixed layer sets keep the backgrounds one below the icon and bar, and the label one
    /// above them: 16/17/18 when higher, 13/14/15 otherwise. All four renderers and the label must
    /// have been found by Start.
    /// </summary>
    public void ChangeSortingOrder(bool higher)
    {
        if (higher)
        {
            ItemSprite.sortingOrder = 17;
            ProgressSprite.sortingOrder = 17;
            ProgressBgSprite.sortingOrder = 16;
            ItemBgSprite.sortingOrder = 16;
            GameObjectUtil.SetSortingOrder(TimeText.gameObject, "InGameHUD", 18, true);
        }
        else
        {
            ItemSprite.sortingOrder = 14;
            ProgressSprite.sortingOrder = 14;
            ProgressBgSprite.sortingOrder = 13;
            ItemBgSprite.sortingOrder = 13;
            GameObjectUtil.SetSortingOrder(TimeText.gameObject, "InGameHUD", 15, true);
        }
    }

    public void SetProgressBarInfo(EProgressBarType type, float progress, int restTime, EUnitTypeID inItemID = EUnitTypeID.Unused)
    {
        progressType = type;
        Progress = progress;
        // Negative times become 0, so -5 is shown as 0 seconds.
        RestTime = restTime >= 0 ? restTime : 0;
        itemID = inItemID;

        // Before Start this only stores state, since the renderers are still null and SetInfo
        // skips them.
        SetInfo(progressType, Progress);
    }

    private void SetInfo(EProgressBarType type, float progress)
    {
        if (ItemSprite != null)
        {
            // For any other type the icon keeps whatever sprite it already has.
            switch (type)
            {
                case EProgressBarType.EPBT_Create:
                    ItemSprite.sprite = SpriteCreating;
                    break;
                case EProgressBarType.EPBT_Upgrade:
                    ItemSprite.sprite = SpriteUpdating;
                    break;
                case EProgressBarType.EPBT_Item:
                    // An item id with no mapping yields null, which clears the icon.
                    ItemSprite.sprite = GetItemSpriteNameByID(itemID);
                    break;
                default:
                    break;
            }
        }

        if (ProgressSprite != null)
        {
            // Only the local copy is clamped; the stored Progress keeps the raw value. For
            // example, 1.4 draws a full bar, -0.2 an empty one and 0.5 a half-width one.
            progress = Mathf.Clamp(progress, 0f, 1f);
            // The fill is drawn by scaling the bar on its x axis only.
            ProgressSprite.gameObject.transform.localScale = new Vector3(progress, 1, 1);
        }

        if (TimeText != null)
        {
            // The label is refreshed from RestTime on every call, even when only the type or
            // progress changed.
            TimeText.text = L10NUtil.GetTimeString(RestTime);
        }
    }

    public void setSelected(bool isSelected)
    {
        if (!hasStart)
        {
            return;
        }
        Transform selfTransform = this.gameObject.transform;
        // Selection toggles both scale and position between the selected and resting values
        // recorded in Start.
        selfTransform.localScale = isSelected ? SelectedLocalScale : defaultLocalScale;
        selfTransform.localPosition = isSelected ? SelectedLocalPosition : defaultLocalPosition;
        // The new scale is passed as the original scale to an AutoScaleBasedOnFov on the same
        // object, if one is present.
        AutoScaleBasedOnFov scaleBasedOnFov = this.gameObject.GetComponent<AutoScaleBasedOnFov>();
        if (scaleBasedOnFov != null)
        {
            scaleBasedOnFov.SetOriginalScale(selfTransform.localScale);
        }
    }
    /// <summary>
    /// Maps a unit type id to its icon sprite; any id without a case, such as Unused, returns null.
    /// </summary>
    private Sprite GetItemSpriteNameByID(EUnitTypeID id)
    {
        Sprite sprite = null;
        switch (id)
        {
            case EUnitTypeID.Rifleman:
                sprite = SpriteSoldierRifleman;
                break;
            case EUnitTypeID.Heavy:
                sprite = SpriteSoldierHeavy;
                break;
            case EUnitTypeID.Zooka:
                sprite = SpriteSoldierZooka;
                break;
            case EUnitTypeID.Warrior:
                sprite = SpriteSoldierWarrior;
                break;
            case EUnitTypeID.Tank:
                sprite = SpriteSoldierTank;
                break;
            case EUnitTypeID.Healer:
                sprite = SpriteSoldierHealer;
                break;
            case EUnitTypeID.Artillery:
                sprite = SpriteSkillArtillery;
                break;
            case EUnitTypeID.Flare:
                sprite = SpriteSkillFlare;
                break;
            case EUnitTypeID.Medkit:
                sprite = SpriteSkillMedkit;
                break;
            case EUnitTypeID.Stun:
                sprite = SpriteSkillStun;
                break;
            case EUnitTypeID.Airstrike:
                sprite = SpriteSkillAirstrike;
                break;
            case EUnitTypeID.Smoke:
                sprite = SpriteSkillSmoke;
                break;
            case EUnitTypeID.Mine:
                sprite = SpriteTrapMine;
                break;
            case EUnitTypeID.TankMine:
                sprite = SpriteTrapTankMine;
                break;
            case EUnitTypeID.GuanYu:
                sprite = SpriteHeroGuanYu;
                break;
            case EUnitTypeID.ZhangFei:
                sprite = SpriteHeroZhangFei;
                break;
            case EUnitTypeID.LiuBei:
                sprite = SpriteHeroLiuBei;
                break;
            case EUnitTypeID.ZhangJiao:
                sprite = SpriteHeroZhangJiao;
                break;
            case EUnitTypeID.HuangGai:
                sprite = SpriteHeroHuangGai;
                break;
            case EUnitTypeID.MengHuo:
                sprite = SpriteHeroMengHuo;
                break;
            case EUnitTypeID.ZhuGeLiang:
                sprite = SpriteHeroZhuGeLiang;
                break;
            case EUnitTypeID.ZhouYu:
                sprite = SpriteHeroZhouYu;
                break;
            case EUnitTypeID.LuSu:
                sprite = SpriteHeroLuSu;
                break;
            case EUnitTypeID.ChenGong:
                sprite = SpriteHeroChenGong;
                break;
            case EUnitTypeID.SunSX:
                sprite = SpriteHeroSunSX;
                break;
            case EUnitTypeID.SunCe:
                sprite = SpriteHeroSunCe;
                break;
        }
        return sprite;
    }
}
