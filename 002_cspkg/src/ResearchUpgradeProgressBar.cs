/*
 * Shows one queued research or upgrade item in world space as an icon, a progress bar and a
 * remaining-time text. SetProgressBarInfo only stores the values and raises a flag. The next Start
 * or Update applies them through SetInfo, which clears the flag, so the renderers are refreshed
 * once per call rather than every frame. Start finds the three child renderers by name and records
 * the object's default scale and position. setSelected later swaps between those defaults and the
 * selected values.
 */
using System;
using UnityEngine;

public class ResearchUpgradeProgressBar : MonoBehaviour
{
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

    public Sprite SpriteHeroHeavy; 

    /// <summary>
    /// These three are filled in Start from the child objects named below. Any that stays null is
    /// skipped by SetInfo.
    /// </summary>
    private SpriteRenderer ItemSprite;
    private SpriteRenderer ProgressSprite;
    private TextMesh TimeText;

    /// <summary>
    /// Pending values held between SetProgressBarInfo and the next SetInfo. RestTime is read from
    /// the field, since SetInfo takes no time parameter.
    /// </summary>
    private EUnitTypeID ItemID;
    private float Progress = 0f;
    private uint RestTime = 0;
    private bool ShouldUpdateInfo = false;

    private Vector3 defaultLocalScale;
    private Vector3 defaultLocalPosition;
    /// <summary>
    /// A zero vector counts as unset: Start replaces it with the default scale or position, so a
    /// value of exactly zero cannot be kept.
    /// </summary>
    public Vector3 SelectedLocalScale = Vector3.zero;
    public Vector3 SelectedLocalPosition = Vector3.zero;

    #region MonoBehaviour methods

    private static String NAME_ItemSprite = "ItemSprite";
    private static String NAME_ProgressSprite = "ProgressBar";
    private static String NAME_TimeLabel = "TimeText";

    void Start()
    {
        if (gameObject != null)
        {
            GameObject itemSpriteObject = GameObjectUtil.GetChildGameObject(gameObject, NAME_ItemSprite, true);
            if (itemSpriteObject != null)
            {
                ItemSprite = itemSpriteObject.GetComponent<SpriteRenderer>();
            }

            GameObject progressSpriteObject = GameObjectUtil.GetChildGameObject(gameObject, NAME_ProgressSprite, true);
            if (progressSpriteObject != null)
            {
                ProgressSprite = progressSpriteObject.GetComponent<SpriteRenderer>();
            }

            GameObject textLabelObject = GameObjectUtil.GetChildGameObject(gameObject, NAME_TimeLabel, true);
            if (textLabelObject != null)
            {
                TimeText = textLabelObject.GetComponent<TextMesh>();
            }

            Transform tmpTransform = gameObject.transform;
            defaultLocalScale = tmpTransform.localScale;
            defaultLocalPosition = tmpTransform.localPosition;

            // Only applies when no selected value was given. The selected state then looks the
            // same as the default one.
            if (SelectedLocalScale == Vector3.zero)
            {
                SelectedLocalScale = defaultLocalScale;
            }
            if (SelectedLocalPosition == Vector3.zero)
            {
                SelectedLocalPosition = defaultLocalPosition;
            }
        }

        // Covers a SetProgressBarInfo call made before Start. Update could not show it until the
        // child renderers had been looked up.
        if (ShouldUpdateInfo)
        {
            SetInfo(ItemID, Progress);
        }
    }

    void Update()
    {
        // The flag makes this run at most once per SetProgressBarInfo call. Several calls in one
        // frame show only the last values.
        if (ShouldUpdateInfo)
        {
            SetInfo(ItemID, Progress);
        }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Nothing visible changes here; the next Start or Update draws the stored values.
    /// </summary>
    public void SetProgressBarInfo(EUnitTypeID itemID, float progress, uint restTime)
    {
        ItemID = itemID;
        Progress = progress;
        RestTime = restTime;
        ShouldUpdateInfo = true;
    }

    private void SetInfo(EUnitTypeID itemID, float progress)
    {
        // Cleared first, so the bar is not redrawn on the following frames.
        ShouldUpdateInfo = false;

        if (ItemSprite != null)
        {
            // The icon scale is reset to 0.45 on every refresh, whichever sprite is chosen.
            ItemSprite.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
            // An ID with no case here leaves the previous sprite in place.
            switch (itemID)
            {
                case EUnitTypeID.Rifleman:
                    ItemSprite.sprite = SpriteSoldierRifleman;
                    break;
                case EUnitTypeID.Heavy:
                    ItemSprite.sprite = SpriteSoldierHeavy;
                    break;
                case EUnitTypeID.Zooka:
                    ItemSprite.sprite = SpriteSoldierZooka;
                    break;
                case EUnitTypeID.Warrior:
                    ItemSprite.sprite = SpriteSoldierWarrior;
                    break;
                case EUnitTypeID.Tank:
                    ItemSprite.sprite = SpriteSoldierTank;
                    break;
                case EUnitTypeID.Healer:
                    ItemSprite.sprite = SpriteSoldierHealer;
                    break;

                case EUnitTypeID.Artillery:
                    ItemSprite.sprite = SpriteSkillArtillery;
                    break;
                case EUnitTypeID.Flare:
                    ItemSprite.sprite = SpriteSkillFlare;
                    break;
                case EUnitTypeID.Medkit:
                    ItemSprite.sprite = SpriteSkillMedkit;
                    break;
                case EUnitTypeID.Stun:
                    ItemSprite.sprite = SpriteSkillStun;
                    break;
                case EUnitTypeID.Airstrike:
                    ItemSprite.sprite = SpriteSkillAirstrike;
                    break;
                case EUnitTypeID.Smoke:
                    ItemSprite.sprite = SpriteSkillSmoke;
                    break;

                case EUnitTypeID.Mine:
                    ItemSprite.sprite = SpriteTrapMine;
                    break;
                case EUnitTypeID.TankMine:
                    ItemSprite.sprite = SpriteTrapTankMine;
                    break;

                case EUnitTypeID.GuanYu:
                    ItemSprite.sprite = SpriteHeroHeavy;
                    break;
            }

        }

        if (ProgressSprite != null)
        {
            // Only the bar object's X scale carries the progress. For example, 0.4 gives scale
            // (0.4, 1, 1); 1.3 is clamped to 1 and -0.2 to 0.
            progress = Mathf.Clamp(progress, 0f, 1f);
            ProgressSprite.gameObject.transform.localScale = new Vector3(progress, 1f, 1f);
        }

        if (TimeText != null)
        {
            // Uses the stored RestTime, converted to float for L10NUtil.GetTimeString.
            TimeText.text = L10NUtil.GetTimeString((float)RestTime);
        }
    }

    /// <summary>
    /// Uses the defaults recorded in Start, so it must run after Start. Before that, the defaults
    /// are still zero vectors.
    /// </summary>
    public void setSelected(bool isSelected)
    {
        Transform tmpTransform = gameObject.transform;

        tmpTransform.localScale = isSelected ? SelectedLocalScale : defaultLocalScale;
        tmpTransform.localPosition = isSelected ? SelectedLocalPosition : defaultLocalPosition;

        AutoScaleBasedOnFov autoScaleComponenet = gameObject.GetComponent<AutoScaleBasedOnFov>();
        if (null != autoScaleComponenet)
        {
            // AutoScaleBasedOnFov, when present, is switched off while the item is selected and
            // back on when it is deselected.
            autoScaleComponenet.IsEnabled = !isSelected;
        }
    }
    #endregion
}
