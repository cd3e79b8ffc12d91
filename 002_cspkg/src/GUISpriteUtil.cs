/*
 * Maps game enums, IDs and ranks to sprite-name strings for the GUI, and lays out a building
 * prefab's sprite renderers on a set of UI2DSprite widgets. Most lookups are switch statements
 * over constants or literals. When no case matches they return an empty string, null or
 * NAME_BLANK, so callers must handle all three. Unit, prop and book lookups read the LogicalData
 * and LogicalTypes tables. The "Disable" variants add a suffix to a normal lookup. ShowUnitIcon
 * copies renderers in depth order into free widget slots and places each relative to the first
 * renderer. It can then recenter and fit the group by scaling the shared parent, mirror some
 * turret types and enlarge one type. ReplaceUI2DSpriteShader and the Android branch of
 * ShowUnitIcon both swap a widget's material for a platform material built from a shader and the
 * sprite's separate alpha texture.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Holds no state: every member is a constant or a static method. Calls can come in any order, and
/// the only side effects are on the widgets and transforms passed in.
/// </summary>
public static class GUISpriteUtil
{
    /// <summary>
    /// Placeholder sprite name returned when nothing should be drawn. League sub-group ranks of
    /// zero or below, unknown world-occupied types, the None text-button icon and the Feedback
    /// module's text slot all fall back to it.
    /// </summary>
    public const string NAME_BLANK = "blank";

    /// <summary>
    /// Resource icon names shared by GetResourceIconByType (both overloads) and
    /// GetAwardItemSpriteName. Changing one constant changes every lookup that returns it.
    /// </summary>
    public const string NAME_ICON_Gold = "icon_res_gold";
    public const string NAME_ICON_Wood = "icon_res_wood";
    public const string NAME_ICON_Stone = "icon_res_ore";
    public const string NAME_ICON_Metal = "icon_res_oil";
    public const string NAME_ICON_Diamond = "icon_res_diamond";
    public const string NAME_ICON_HP = "icon_res_HP";
    public const string NAME_ICON_XP = "icon_res_XP";
    public const string NAME_ICON_Damage = "icon_res_damage";
    public const string NAME_ICON_Speed = "icon_res_speed";
    public const string NAME_ICON_Time = "icon_res_Time";
    public const string NAME_ICON_RadarRange = "icon_res_RadarRange";
    public const string NAME_ICON_Treatment = "icon_res_treatment";
    public const string NAME_ICON_SoldierSpace = "icon_res_MadeSoldiersSpace";
    public const string NAME_ICON_AttackRange = "icon_res_AttackRange";
    /// <summary>
    /// Returned by GetSkillPointSpriteName. The constant name and the sprite name differ, so search
    /// by constant, not by sprite name.
    /// </summary>
    public const string NAME_ICON_SkillPoint = "ingame_icon_fire";
    public const string NAME_ICON_VictoryPoint = "icon_res_medal";
    public const string NAME_ICON_Protected = "icon_res_defense";
    public const string NAME_ICON_Number = "icon_res_Number";
    public const string NAME_ICON_Stamina = "icon_res_jitui";
    public const string NAME_ICON_SweepTicket = "icon_res_shaodang";
    public const string NAME_ICON_BattleLog_Lost = "icon_res_fork";
    public const string NAME_ICON_BattleLog_Exclamation = "icon_res_Exclamation";
    public const string NAME_ICON_FriendBattle_Waiting = "icon_friendspanel_waiting";
    public const string NAME_ICON_FriendBattle_Victory = "icon_friendspanel_victory";
    public const string NAME_ICON_FriendBattle_Failure = "icon_friendspanel_failure";

    // 文字按钮
    public const string NAME_TEXTBUTTON_SCOUT = "text_green_chakan";
    /// <summary>
    /// Of these text-button sprites, the attack, PK and defense names are the ones
    /// GetTextButtonTextSprite returns. Note that the Compete text type maps to the PK sprite, not
    /// to the compete constant.
    /// </summary>
    public const string NAME_TEXTBUTTON_ATTACK = "text_green_gongji";
    public const string NAME_TEXTBUTTON_HOME = "text_green_huizhujidi";
    public const string NAME_TEXTBUTTON_OUTPOST = "text_green_denglulingdi";
    public const string NAME_TEXTBUTTON_REMATCH = "text_green_genghuanduishou";
    public const string NAME_TEXTBUTTON_VISIT = "text_green_fangwen";
    public const string NAME_TEXTBUTTON_COMPETE = "text_green_bishi";
    public const string NAME_TEXTBUTTON_DEFENSE = "text_green_fangshou";
    public const string NAME_TEXTBUTTON_REPLAY = "text_green_huizhujidi";
    public const string NAME_TEXTBUTTON_FRIEND_REQUEST = "text_green_jiaweihaoyou";
    public const string NAME_TEXTBUTTON_DELETE_FRIEND = "text_orange_shanchuhaoyou";
    public const string NAME_TEXTBUTTON_SEND_FRIEND_MESSAGE = "text_green_liuyan";
    public const string NAME_TEXTBUTTON_PK = "text_green_PK";
    public const string NAME_TEXTBUTTON_TROOP_TRAINING = "text_green_lianbing";


    // 高级作战使用道具的 Action 按钮
    public const string NAME_TEXTBUTTON_SWEEPING_ATTACK = "text_green_saodang";
    public const string NAME_TEXTBUTTON_SWEEPING_ELITERESET = "text_green_chongzhi";

  
    // 补充兵和恢复武将的文本
    public const string NAME_TEXT_SUPPLY_TROOP = "text_green_buchongbingli";
    public const string NAME_TEXT_SUPPLY_HERO = "text_green_huifuwujiang";

    // 更换兵种、武将、文官的 Action 按钮
    public const string NAME_TEXT_CHANGE_TROOP = "text_yellow_genghuanbingzhong";
    public const string NAME_TEXT_CHANGE_HERO = "text_yellow_genghuanwujiang";
    public const string NAME_TEXT_CHANGE_OFFICER = "text_yellow_genghuanwenguan";


    #region TabButton Sprite Names
    public const string NAME_TabButton_Normal = "bt_3_common_normal";
    public const string NAME_TabButton_Selected = "bt_3_common_selected";
    #endregion

    #region Currency
    /// <summary>
    /// Used as the Currency icon by both GetResourceIconByType overloads and by
    /// GetAwardItemSpriteName.
    /// </summary>
    public const string NAME_Currency_Sprite = "icon_res_coppercoin";
    #endregion

    #region Common toolTips
    public const string NAME_COMMON_TIPS_DROPONE = "tips_common_backdrop1";
    public const string NAME_COMMON_TIPS_DROPNUMBER = "tips_common_backdrop";
    #endregion

    /// <summary>
    /// Integer overload for callers that hold the resource type as an int. Each case casts the
    /// enum, so the int must equal the enum's underlying value. Unlike the enum overload it has no
    /// SweepTicket case, so that value returns an empty string here.
    /// </summary>
    public static string GetResourceIconByType(int resType)
    {
        // Unmatched types keep this empty string rather than null.
        string strIconSpriteName = string.Empty;
        switch (resType)
        {
            case (int)(EResourceType.Gold):
                {
                    strIconSpriteName = NAME_ICON_Gold;
                }
                break;

            case (int)(EResourceType.Wood):
                {
                    strIconSpriteName = NAME_ICON_Wood;
                }
                break;

            case (int)(EResourceType.Stone):
                {
                    strIconSpriteName = NAME_ICON_Stone;
                }
                break;

            case (int)(EResourceType.Metal):
                {
                    strIconSpriteName = NAME_ICON_Metal;
                }
                break;

            case (int)(EResourceType.Diamond):
                {
                    strIconSpriteName = NAME_ICON_Diamond;
                }
                break;
            case (int)(EResourceType.VictoryPoint):
                {
                    strIconSpriteName = NAME_ICON_VictoryPoint;
                }break;
            case (int)(EResourceType.Currency):
                {
                    strIconSpriteName = NAME_Currency_Sprite;
                }break;
            case (int)EResourceType.Stamina: 
                {
                    strIconSpriteName = NAME_ICON_Stamina;
                }break;
            default:
                break;
        }
        return strIconSpriteName;
    }

    /// <summary>
    /// 获取士兵头像所使用的图集名
    /// </summary>
    public static string GetSoldierHeadSpriteName(EUnitTypeID soldierType)
    {
        // 加载士兵头像图片
        LogicalSoldierData sld = LogicalData.GetSoldierData((int)soldierType);
        // A soldier type missing from the soldier table yields an empty string instead of
        // throwing.
        if (sld != null)
        {
            return sld.GetIconExportName();
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取士兵大图的精灵名
    /// </summary>
    /// <param name="soldierType"></param>
    /// <returns></returns>
    public static string GetSoldierBodySpriteName(EUnitTypeID soldierType)
    {
        // Reads the same soldier table as GetSoldierHeadSpriteName but returns the large-picture
        // name, with no null check on the lookup result.
        return LogicalData.GetSoldierData((int)soldierType).GetBigPicture();
    }

    /// <summary>
    /// 获取技能点图标的精灵名
    /// </summary>
    public static string GetSkillPointSpriteName()
    {
        return NAME_ICON_SkillPoint;
    }

    /// <summary>
    /// 获取士兵头像（灰色）的图片名
    /// </summary>
    public static string GetSoliderIconSpriteNameDisable(EUnitTypeID soldierType)
    {
        // Appends "Disable" to the head sprite name, so a head named "abc" gives "abcDisable". A
        // soldier missing from the table gives just "Disable".
        return string.Format("{0}Disable", GetSoldierHeadSpriteName(soldierType));
    }

    //获取英雄技能图标
    public static string GetHeroSkillIconName(EUnitTypeID heroType)
    {
        // Only five hero types have an icon; every other type gets an empty string. GuanYu shares
        // "icon_skill_hero_normal" with three skill types in GetSkillIconSpriteName.
        string strIconName = string.Empty;
        switch (heroType)
        {
            case EUnitTypeID.GuanYu:
                strIconName = "icon_skill_hero_normal";
                break;
            case EUnitTypeID.LiuBei:
                strIconName = "icon_skill_hero_rende";
                break;
            case EUnitTypeID.SunSX:
                strIconName = "icon_skill_hero_chuancizhijian";
                break;
            case EUnitTypeID.SunCe:
                strIconName = "icon_skill_hero_chuancizhiren";
                break;
            case EUnitTypeID.ZhangJiao:
                strIconName = "icon_skill_hero_luoleishu";
                break;
            default:
                break;
        }
        return strIconName;
    }

    //获取技能的精灵名
    public static string GetSkillIconSpriteName(ESkillType skillType)
    {
        // Starts as null, not empty. Skill types without a case, None included, therefore return
        // null, which differs from the empty-string lookups in this class.
        string iconName = null;
        switch (skillType)
        {
            case ESkillType.Airstrike:
                {
                    iconName = "icon_skill_BombBursts_normal";
                }
                break;
            case ESkillType.Artillery:
                {
                    iconName = "icon_skill_Bomb_normal";
                }
                break;
            case ESkillType.Flare:
                {
                    iconName = "icon_skill_Flares_normal";
                }
                break;
            case ESkillType.Medkit:
                {
                    iconName = "icon_skill_Blood_normal";
                }
                break;
            case ESkillType.Smoke:
                {
                    iconName = "icon_skill_SmokeBomb_normal";
                }
                break;
            case ESkillType.Stun:
                {
                    iconName = "icon_skill_Freeze_normal";
                }
                break;
            // SwordRangeAttack, AttackSpeedUp and ThunderBolt all resolve to the same generic hero
            // icon below.
            case ESkillType.SwordRangeAttack:
                {
                    iconName = "icon_skill_hero_normal";
                }
                break;
            case ESkillType.SMRangeHeal:
                {
                    iconName = "icon_skill_hero_rende";
                }
                break;
            case ESkillType.CrystalArrow:
                {
                    iconName = "icon_skill_hero_xuliyiji";
                }
                break;
            case ESkillType.AttackSpeedUp:
                {
                    iconName = "icon_skill_hero_normal";
                }
                break;
            case ESkillType.ThunderBolt:
                {
                    iconName = "icon_skill_hero_normal";
                }
                break;

        }
        return iconName;
    }

    //获取技能的精灵名(灰色)
    public static string GetSkillIconSpriteNameDisable(ESkillType skillType)
    {
        // string.Format writes a null argument as empty. An unmatched skill therefore yields the
        // bare name "Disable" rather than throwing.
        return string.Format("{0}Disable", GetSkillIconSpriteName(skillType));
    }

    /// <summary>
    /// 获取奖励物品的图标精灵名
    /// </summary>
    /// <param name="awardItemType"></param>
    /// <returns></returns>
    public static string GetAwardItemSpriteName(EResourceType awardItemType)
    {
        // Returns null for types without a case. Stamina and SweepTicket are handled by
        // GetResourceIconByType but not here.
        string strAwardItemKind = null;
        switch (awardItemType)
        {
            case EResourceType.Gold:
                {
                    strAwardItemKind = NAME_ICON_Gold;
                }
                break;
            case EResourceType.VictoryPoint:
                {
                    strAwardItemKind = NAME_ICON_VictoryPoint;
                }
                break;
            case EResourceType.Wood:
                {
                    strAwardItemKind = NAME_ICON_Wood;
                }
                break;
            case EResourceType.Stone:
                {
                    strAwardItemKind = NAME_ICON_Stone;
                }
                break;
            case EResourceType.Metal:
                {
                    strAwardItemKind = NAME_ICON_Metal;
                }
                break;
            case EResourceType.Diamond:
                {
                    strAwardItemKind = NAME_ICON_Diamond;
                }
                break;
            case EResourceType.Currency:
                {
                    strAwardItemKind = NAME_Currency_Sprite;
                }break;
            default:
                break;
        }
        return strAwardItemKind;
    }

    /// <summary>
    /// 获取数字图标的精灵名
    /// </summary>
    /// <param name="number">数字</param>
    public static string GetTextNumberSpriteName(int number)
    {
        string strName = null;
        // Shifts the number down by one before prefixing "1". For example, 3 becomes "12" and 1
        // becomes "10". An input of 0 gives "1-1".
        number -= 1;
        strName = string.Format("1{0}", number);
        return strName;
    }

    /// <summary>
    /// A type that maps to a skill uses the skill icon. None means "no skill here".
    /// </summary>
    public static string GetIconSpriteNameFromResearchItemID(EUnitTypeID id)
    {
        // Checks in a fixed order: skill mapping first, then ordinary units, then the mine cases.
        // A type that maps to a skill never reaches the soldier or mine branches.
        string strName = string.Empty;
        ESkillType skillType = LogicalTypes.TypeIDToSkillType(id);
        if (skillType != ESkillType.None)
        {
            return GetSkillIconSpriteName(skillType);
        }
        else if (!LogicalTypes.IsMine(id) && id != 0)
        {
            // Any non-mine, non-zero type is treated as a soldier. A type missing from the soldier
            // table therefore comes back empty through GetSoldierHeadSpriteName.
            return GetSoldierHeadSpriteName(id);
        }
        else
        {
            // Reached for mine types and for id 0. Id 0 and any mine type other than these two
            // keep the empty string.
            switch (id)
            {
                case EUnitTypeID.Mine:
                    {
                        strName = "icon_Mine";
                    }
                    break;
                case EUnitTypeID.TankMine:
                    {
                        strName = "icon_TankMine";
                    }
                    break;
            }
        }
        return strName;
    }

    public static string GetDisableIconSpriteNameFromResearchItemID(EUnitTypeID id)
    {
        // Same suffix rule as the other Disable helpers. An id with no icon gives just "Disable",
        // and a skill id whose lookup returned null gives the same.
        return string.Format("{0}Disable", GetIconSpriteNameFromResearchItemID(id));
    }

    // 通过资源类型获得相应icon的精灵名
    public static string GetResourceIconByType(EResourceType type)
    {
        // Enum overload. Compared with the int overload it also covers SweepTicket. Unlisted types
        // return an empty string because there is no default case.
        string strIconSpriteName = string.Empty;
        switch (type)
        {
            case EResourceType.Gold:
                {
                    strIconSpriteName = NAME_ICON_Gold;
                }
                break;

            case EResourceType.Wood:
                {
                    strIconSpriteName = NAME_ICON_Wood;
                }
                break;

            case EResourceType.Stone:
                {
                    strIconSpriteName = NAME_ICON_Stone;
                }
                break;

            case EResourceType.Metal:
                {
                    strIconSpriteName = NAME_ICON_Metal;
                }
                break;

            case EResourceType.Diamond:
                {
                    strIconSpriteName = NAME_ICON_Diamond;
                }
                break;
            case EResourceType.VictoryPoint:
                {
                    strIconSpriteName = NAME_ICON_VictoryPoint;
                }              
                break;

            case EResourceType.Stamina:
                {
                    strIconSpriteName = NAME_ICON_Stamina;
                }
                break;
            case EResourceType.SweepTicket:
                {
                    strIconSpriteName = NAME_ICON_SweepTicket;
                }break;
            case EResourceType.Currency:
                {
                    strIconSpriteName = NAME_Currency_Sprite;
                }break;
        }
        return strIconSpriteName;
    }

    // 用于在GUI上显示游戏单位的图片
    public static void ShowUnitIcon(GameObject buildingPrefab, EUnitTypeID buildingype, UI2DSprite[] unit2DSpriteArray, bool grayScale = false, bool rotation = true, bool keepInRect = true)
    {
        // Passes true so renderers on inactive children are collected as well. A null prefab
        // becomes a null array and takes the early exit below.
        SpriteRenderer[] tabSprite = buildingPrefab != null ? buildingPrefab.GetComponentsInChildren<SpriteRenderer>(true) : null;
        // Returning here leaves the widgets exactly as they were; the reset loop further down has
        // not yet run.
        if (tabSprite == null || unit2DSpriteArray == null || unit2DSpriteArray.Length == 0)
        {
            return;
        }

        List<SpriteRenderer> unitAtlasSprites = new List<SpriteRenderer>();
        foreach (SpriteRenderer sr in tabSprite)
        {
            // Only renderers on the unit sorting layer, tagged as unit, that have a sprite are
            // copied. Shadows or effects on other layers or tags are skipped.
            if (sr.sortingLayerName == SortingLayers.unit && sr.CompareTag(Tags.unit) && sr.sprite != null)
            {
                unitAtlasSprites.Add(sr);
            }
        }

        // First orders by sortingOrder, ascending. The comparer returns 1 when r1's order is
        // larger, so lower orders come first.
        unitAtlasSprites.Sort((r1, r2) =>
        {
            int nLayer1 = r1.sortingOrder;
            int nLayer2 = r2.sortingOrder;
            return nLayer2 == nLayer1 ? 0 : (nLayer2 < nLayer1 ? 1 : -1);
        });

        // Then orders by Z depth, descending: when z1 is smaller the comparer returns 1, so deeper
        // renderers come first. The renderer first in this order becomes the reference for all
        // positions and scales.
        unitAtlasSprites.Sort((r1, r2) =>
        {
            float z1 = GameObjectUtil.GetSpriteRendererZDepth(r1);
            float z2 = GameObjectUtil.GetSpriteRendererZDepth(r2);
            return z2 == z1 ? 0 : (z1 < z2 ? 1 : -1);
        });

        // Orders the widget slots with NGUI's full widget comparer. Slots are then filled in that
        // order, so the first slot receives the reference renderer.
        Array.Sort<UI2DSprite>(unit2DSpriteArray, UIWidget.FullCompareFunc);

        // State carried across the fill loop. oldSpr, oldTrans and oldScale describe the reference
        // renderer. ratio is the pixel-to-UI factor fixed by the first widget and reused for all
        // later ones.
        Sprite oldSpr = null;
        Transform oldTrans = null;
        float ratio = 0f;       // ratio of 1 pixel to UI length
        Vector3 oldScale = Vector3.one;
        // Prefab units map to this many UI units before ratio is applied. The position offsets
        // below are scaled by UNIT_LENGTH * ratio.
        const float UNIT_LENGTH = 100f;     // maximum length of building 
        
        //以下数据存储的是，unit2dsprite的最大最小边界宽度
        // this keeps track of the max and min width
        Vector4 lteMax = Vector4.zero;  //x: left   y: top   z: right   w: bottom
        
        // 因为这个数组里面存的UISprite的大小是不是一样的，所以引起的边界+中心点对不齐的情况
        // 当UISprite边界比中心重，新遍历的UI比中心重的话，原有的就会出现对齐错误
        Vector2 sizeMax = new Vector2(unit2DSpriteArray[0].width, unit2DSpriteArray[0].height);



        //清空数据以防止残留
        foreach (UI2DSprite item in unit2DSpriteArray)
        {
            // Every slot is cleared and hidden first, so slots not filled in this call stay hidden
            // with no sprite. This also lets the sprite2D check below mean "already filled in this
            // call" and not a leftover from an earlier call.
            item.sprite2D = null;
            item.gameObject.transform.localPosition = Vector3.zero;
            item.gameObject.transform.localScale = Vector3.one;
            item.ClearManualPivot();
            item.gameObject.SetActive(false);
        }


        foreach (SpriteRenderer sr in unitAtlasSprites)
        {
            foreach (UI2DSprite item in unit2DSpriteArray)
            {
                // 跳过已经被赋值过的UI2DSprite
                if (item.sprite2D != null)
                {
                    // Each renderer fills the first empty slot and then breaks out, so one
                    // renderer maps to one slot. Renderers beyond the number of slots find no
                    // empty slot and are dropped.
                    continue;
                }

                // force update spriteWidth/Height to draw the original texture size of bg assets
                item.sprite2D = sr.sprite;
                item.SetGrayScale(grayScale);
                // On platforms that use separate alpha textures, the widget gets a material built
                // from its own shader plus this sprite's alpha texture. If no alpha texture
                // exists, the material is left as it was.
                if (RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid() && sr.sprite != null)
                {
                    Texture2D alphaTexture = RalteRiaPlatform.spriteToAlphaTexture.GetAlphaTexture(sr.sprite);
                    if (alphaTexture != null)
                    {
                        item.material = RalteRiaPlatform.GetAndroidSpecificMaterialByShader(item.shader.name, alphaTexture);
                    }
                }
                // The first widget fixes ratio from its width-based aspect fit. Every later widget
                // is sized from its original sprite size times that same ratio, so parts keep
                // their relative sizes.
                if (ratio == 0f)
                {
                    ratio = item.KeepAspectRatioBasedOnWidth();
                }
                // If first building, keep track of the scale that will be applied to all buildings being displayed
                // This ensure that proper building sizes are relative to its neighbors.
                else
                {
                    item.SetScaleBasedOnOriginalSize(ratio);
                }

                // If first building, keep track of scale
                if (oldSpr == null)
                {
                    // set normal values for first building
                    oldTrans = sr.transform;
                    // The reference renderer's widget stays at the origin with unit scale and the
                    // pivot cleared during the reset. Only later renderers get offsets, pivots and
                    // scales.
                    oldSpr = sr.sprite;
                    // Product of the reference's local x and y scales up to the top of the
                    // hierarchy. It is used to undo that scale when converting offsets.
                    oldScale = GetScaleRelativeToPrefabRoot(oldTrans);
                }
                else
                {
                    // Both world positions are rotated by the inverse root rotation, so the offset
                    // is measured in the root's unrotated frame. A rotated prefab still lays out
                    // as if upright.
                    Quaternion rootRotInv = Quaternion.Inverse(oldTrans.root.rotation);

                    float length = UNIT_LENGTH * ratio;
                    // Offset of this renderer's origin from the reference renderer's origin, in
                    // world units after the rotation is removed.
                    Vector3 localCenter = rootRotInv * sr.transform.TransformPoint(0f, 0f, 0f) - rootRotInv * oldTrans.TransformPoint(0f, 0f, 0f);

                    // posOffset gets length
                    Vector3 posOffset = localCenter * length;
                    // Example: a renderer 0.5 units to the right, with ratio 1 and a reference
                    // scale of 2, gives 0.5 * 100 = 50, which this division reduces to 25.
                    posOffset.x /= oldScale.x;
                    posOffset.y /= oldScale.y;
                    item.gameObject.transform.localPosition = posOffset;

                    // make UISprite's center to spirte's center
                    if (item.sprite2D != null)
                    {
                        // The pivot is set so the widget's anchor matches the sprite's pivot. The
                        // platform supplies per-sprite pivots when it replaces them; otherwise the
                        // center (0.5, 0.5) is used.
                        if (RalteRiaPlatform.ShouldReplaceSpritePivot())
                        {
                            Vector2 spritePivot = RalteRiaPlatform.GetSpritePivot(item.sprite2D.name);
                            item.manualPivot = spritePivot;
                        }
                        else
                        {
                            item.manualPivot = new Vector2(0.5f, 0.5f);
                        }
                    }

                    // use scale of building
                    Vector3 relativeScale = GetRelativeScale(oldTrans, sr.transform);
                    // The 2048 atlas setting doubles the relative scale.
                    if (RalteRiaPlatform.IsUsing2048AtlasForBuildings())
                    {
                        relativeScale *= 2;
                    }
                    item.gameObject.transform.localScale = relativeScale;
                }

                //screen in keepInRect we need to adjust all the sprites to avoid showing empty space on the side
                if (keepInRect)
                {
                    //normal height and width
                    int temp_width = item.width;
                    // Bounds use the widget's width and height around its local position. Widget
                    // scale is not applied, so they are in the parent's units before scaling.
                    int temp_height = item.height;

                    //remember max and min for each item's positioning
                                        Vector4 maxAndMin_sprite = new Vector4(-temp_width / 2.0f + item.gameObject.transform.localPosition.x, temp_height / 2.0f + item.gameObject.transform.localPosition.y,
                                                            temp_width / 2.0f + item.gameObject.transform.localPosition.x, -temp_height / 2.0f + item.gameObject.transform.localPosition.y);


                    // lteMax starts at zero, so the accumulated box always contains the origin. A
                    // single 200x100 widget at the origin gives (-100, 50, 100, -50).
                    if (maxAndMin_sprite.x < lteMax.x)
                    {
                        lteMax.x = maxAndMin_sprite.x;
                    }
                    if (maxAndMin_sprite.y > lteMax.y)
                    {
                        lteMax.y = maxAndMin_sprite.y;
                    }
                    if (maxAndMin_sprite.z > lteMax.z)
                    {
                        lteMax.z = maxAndMin_sprite.z;
                    }
                    if (maxAndMin_sprite.w < lteMax.w)
                    {
                        lteMax.w = maxAndMin_sprite.w;
                    }
                }



                // Only filled slots are reactivated. The break then moves on to the next renderer.
                item.gameObject.SetActive(true);
                break;
            }
        }

        // Skipped when fitting is off or when no bounds were recorded, which also avoids dividing
        // by a zero-width box below.
        if (keepInRect && lteMax != Vector4.zero)
        {

            // Shifts everything so the box center lands on the origin. For example, left -100 and
            // right 300 give a center of 100, so x moves by -100.
            Vector2 centerChange = new Vector2(-(lteMax.z + lteMax.x) / 2, -(lteMax.y + lteMax.w) / 2);

            //把所有sprite2d的位置都做一次偏差，使中点与Root对齐
            foreach (UI2DSprite item in unit2DSpriteArray)
            {
                // Only slots filled in this call are moved; hidden, empty slots keep their zero
                // position.
                if (item.sprite2D != null)
                {
                    Vector3 item_new_pos = item.gameObject.transform.localPosition;
                    item_new_pos.x += centerChange.x;
                    item_new_pos.y += centerChange.y;
                    item.gameObject.transform.localPosition = item_new_pos;
                }
            }


            // The first slot's parent is treated as the container for all slots. The fit and the
            // later mirror and enlarge steps all change only that parent's scale.
            Vector3 scaleRatio = unit2DSpriteArray[0].transform.parent.localScale;

            //让整个sprite适应UIWidget的大小
            scaleRatio.x *= sizeMax.x / (lteMax.z - lteMax.x);
            // sizeMax holds the first slot's width and height as captured before any sprite was
            // assigned. Each axis factor is that target size divided by the box size. For example,
            // a 100x100 target and a 200x100 box give x *= 0.5 and y *= 1.
            scaleRatio.y *= sizeMax.y / (lteMax.y - lteMax.w);

            //如果高度和宽度超出了UIWidget，我们就显示较为宽广的一方，另一方作适当减小
            if (Math.Abs(scaleRatio.x) < Math.Abs(scaleRatio.y))
            {
                // Both axes take the smaller magnitude so the whole box fits with uniform scale,
                // and each axis keeps its own sign so an existing mirror survives. In the example
                // above, y becomes 0.5.
                scaleRatio.y = Math.Abs(scaleRatio.x) * scaleRatio.y / Math.Abs(scaleRatio.y);
            }
            else
            {
                scaleRatio.x = Math.Abs(scaleRatio.y) * scaleRatio.x / Math.Abs(scaleRatio.x);
            }
            // The fit is written back in one assignment, so the mirroring below starts from the
            // fitted scale.
            unit2DSpriteArray[0].transform.parent.localScale = scaleRatio;
        }

        // adjust rotation based on unit type if rotation is authorized
        if (rotation)
        {
            // These turret types are drawn mirrored horizontally when rotation is allowed.
            switch (buildingype)
            {
                case EUnitTypeID.Mortar:
                case EUnitTypeID.MachineGunNest:
                case EUnitTypeID.MissileLauncher:
                case EUnitTypeID.FlameThrower:
                case EUnitTypeID.Cannon:
                case EUnitTypeID.BigBertha:
                    Vector3 spriteScale = unit2DSpriteArray[0].transform.parent.localScale;
                    // Flips only a positive x scale. Repeated calls on the same widgets, or an
                    // already mirrored parent, are not flipped back.
                    if (spriteScale.x > 0)
                    {
                        // mirror building horizontally
                        spriteScale.x *= -1;
                        unit2DSpriteArray[0].transform.parent.localScale = spriteScale;
                    }
                    break;
            }
        }

        //让BigBertha显示更大
        if (!keepInRect && buildingype == EUnitTypeID.BigBertha)
        {
            // Enlarges BigBertha by 1.3 only when fitting is off. With keepInRect the fit step has
            // already set the size.
            Vector3 spriteScale = unit2DSpriteArray[0].transform.parent.localScale;
            spriteScale.x *= 1.3f;
            spriteScale.y *= 1.3f;
            unit2DSpriteArray[0].transform.parent.localScale = spriteScale;
        }
    }

    /// <summary>
    /// Multiplies local x and y scales from t up to the top of the hierarchy, not just to a prefab
    /// root. z is left at 1.
    /// </summary>
    static Vector3 GetScaleRelativeToPrefabRoot(Transform t)
    {
        Transform go = t;
        Vector3 relativeScale = Vector3.one;
        while (go != null)
        {
            relativeScale.x *= go.localScale.x;
            relativeScale.y *= go.localScale.y;
            go = go.parent;
        }

        return relativeScale;
    }

    /// <summary>
    /// Returns t1's scale relative to t0, each measured up to their closest common ancestor.
    /// Example: if t0 sits under a parent scaled 2 and t1 is directly under the common ancestor at
    /// scale 1, the result is 0.5 on x and y.
    /// </summary>
    static Vector3 GetRelativeScale(Transform t0, Transform t1)
    {
        // find the common root of both transforms
        Transform goParent0 = t0;
        Transform goParent1 = null;

        // Finds the common ancestor by walking t1 up to the root for each ancestor of t0 in turn.
        // The cost grows with the product of the two depths.
        while (goParent0 != null)
        {
            goParent1 = t1;
            while (goParent1 != null && goParent1 != goParent0)
            {
                goParent1 = goParent1.parent;
            }

            if (goParent0 == goParent1)
            {
                break;
            }

            goParent0 = goParent0.parent;
        }

        // When the transforms share no ancestor, both loops run off the top and commonRoot is
        // null. The products below then cover the full hierarchies.
        Transform commonRoot = goParent0;

        Vector3 relativeScale = Vector3.one;
        Vector3 relativeScale1 = Vector3.one;
        goParent0 = t0;
        while (goParent0 != commonRoot)
        {
            relativeScale.x *= goParent0.localScale.x;
            relativeScale.y *= goParent0.localScale.y;

            goParent0 = goParent0.parent;
        }

        goParent1 = t1;
        while (goParent1 != commonRoot)
        {
            relativeScale1.x *= goParent1.localScale.x;
            relativeScale1.y *= goParent1.localScale.y;

            goParent1 = goParent1.parent;
        }

        // Ratio of t1's accumulated scale to t0's. A zero scale anywhere on t0's path would make
        // this divide by zero.
        Vector3 finalRelativeScale = new Vector3(relativeScale1.x / relativeScale.x, relativeScale1.y / relativeScale.y, 1f);

        // When x and y match, z is set to the same value so the widget scales uniformly. Otherwise
        // z stays 1.
        if (Mathf.Approximately(finalRelativeScale.x, finalRelativeScale.y))
        {
            finalRelativeScale.y = finalRelativeScale.z = finalRelativeScale.x;
        }

        return finalRelativeScale;
    }

    #region league icon helper
    /// <summary>
    /// Groups ranks in threes: ranks 1-3 give Level1 and 4-6 give Level2. Ranks of zero or below
    /// fall back to a profile sprite.
    /// </summary>
    public static string GetLeagueGroupIconName(int rank)
    {
        string strIcon = "profile_level4";
        if (rank > 0)
        {
            strIcon = string.Format("icon_League_Level{0}",
                ((rank - 1) / 3) + 1);
        }
        return strIcon;
    }

    /// <summary>
    /// Within each group of three the number counts down: rank 1 gives icon_Level3, rank 2 gives
    /// Level2, rank 3 gives Level1 and rank 4 gives Level3 again. Ranks of zero or below give
    /// NAME_BLANK.
    /// </summary>
    public static string GetLeagueSubGroupIconName(int rank)
    {
        string strIcon = NAME_BLANK;
        if (rank > 0)
        {
            strIcon = string.Format("icon_Level{0}",
                3 - ((rank - 1) % 3));
        }
        return strIcon;
    }
    #endregion

    #region Common

    // Get Occurpied icon name for World Map Player's building
    public static string GetWorldOccupiedIconName(WorldOccupiedTimerType buildingType)
    {
        // Timer types other than the two listed keep NAME_BLANK.
        string strIconName = NAME_BLANK;
        switch (buildingType)
        {
            case WorldOccupiedTimerType.PLAYER:
                strIconName = "bg_a_background_157";
                break;
            case WorldOccupiedTimerType.NPC:
                strIconName = "bg_a_background_156";
                break;
        }

        return strIconName;
    }

    /// <summary>
    /// 获得运营功能模块按钮图标的精灵名
    /// </summary>
    public static void GetModuleIconSprite(ModuleIconButton.ModuleType functionType, out string iconSpriteString, out string textSpriteString)
    {
        // Both outputs are reset to null so unmatched module types return null for both. Callers
        // must check before using them.
        iconSpriteString = null;
        textSpriteString = null;

        switch (functionType)
        {
            case ModuleIconButton.ModuleType.Bag:
                iconSpriteString = "icon_res_Backpack";
                textSpriteString = "bt_2_common_beibao";
                break;

            case ModuleIconButton.ModuleType.Friends:
                iconSpriteString = "icon_res_friends";
                textSpriteString = "bt_2_common_paihang";
                break;

            case ModuleIconButton.ModuleType.Lottery:
                iconSpriteString = "icon_res_luckdraw";
                textSpriteString = "bt_2_common_xunbao";
                break;

            case ModuleIconButton.ModuleType.Mail:
                iconSpriteString = "icon_res_mail";
                textSpriteString = "bt_2_common_youxiang";
                break;

            case ModuleIconButton.ModuleType.Setup:
                iconSpriteString = "icon_res_SetUp";
                textSpriteString = "bt_2_common_shezhi";
                break;

            case ModuleIconButton.ModuleType.Task:
                iconSpriteString = "icon_res_task";
                textSpriteString = "bt_2_common_renwu";
                break;

            case ModuleIconButton.ModuleType.TroopTraining:
                iconSpriteString = "icon_res_achievement";
                textSpriteString = "bt_2_common_guankatujian";
                break;

            case ModuleIconButton.ModuleType.PlayerHelp:
                iconSpriteString = "icon_res_Help";
                textSpriteString = "bt_2_common_bangzhu";
                break;

            case ModuleIconButton.ModuleType.MyFriends:
                iconSpriteString = "icon_res_haoyou";
                textSpriteString = "bt_2_common_haoyou";
                break;

            case ModuleIconButton.ModuleType.Mall:
                iconSpriteString = "icon_res_shangcheng";
                textSpriteString = "bt_2_common_shangcheng";
                break;
            case ModuleIconButton.ModuleType.Announcement:
                iconSpriteString = "icon_res_gonggao";
                textSpriteString = "bt_2_common_gonggao";
                break;
            // Feedback is the only module whose icon slot holds a button sprite and whose text
            // slot is NAME_BLANK.
            case ModuleIconButton.ModuleType.Feedback:
                iconSpriteString = "bt_2_common_tijiaofankui";
                textSpriteString = NAME_BLANK;
                break;
			case ModuleIconButton.ModuleType.Registration:
                iconSpriteString = "icon_res_qiandao";
                textSpriteString = "bt_2_common_qiandao";
                break;
        }

    }

    /// <summary>
    /// 获得导航按钮图标的精灵名
    /// </summary>
    public static void GetNavButtonSprite(ENavButtonType buttonType, out string iconSpriteString, out string textSpriteString, out string textSelectedSprteString)
    {
        // All three outputs start null; an unmatched button type leaves the icon null.
        iconSpriteString = null;
        textSpriteString = null;
        textSelectedSprteString = null;

        switch (buttonType)
        {
            case ENavButtonType.AddBuilding:
                iconSpriteString = "icon_res_build";
                textSpriteString = "bt_2_common_jianzao";
                break;

            case ENavButtonType.BattleLog:
                iconSpriteString = "icon_res_record";
                textSpriteString = "bt_2_common_rizhi";
                break;

            case ENavButtonType.Home:
                iconSpriteString = "icon_res_home";
                textSpriteString = "bt_2_common_huicheng";
                break;

            case ENavButtonType.WorldMapPlayIntroduction:
                iconSpriteString = "Exploration_icon";
                textSpriteString = "bt_2_common_wanfajieshao";
                break;

            case ENavButtonType.WorldMap:
                iconSpriteString = "icon_res_map";
                textSpriteString = "bt_2_common_zhengzhan";
                break;

            case ENavButtonType.PVELevel:
                iconSpriteString = "icon_res_achievement";
                textSpriteString = "bt_2_common_chuangguan";
                break;

            case ENavButtonType.PVILevel:
                iconSpriteString = "icon_res_tiaozhan";
                textSpriteString = "bt_2_common_tiaozhan";
                break;
            // Only the two sub-modes here set a distinct selected-text sprite. Every other case
            // falls through to the copy below.
            case ENavButtonType.PVISubOccupied:
                iconSpriteString = "bg_a_background_202";
                textSpriteString = "bt_2_common_waizuruqin";
                textSelectedSprteString = "bt_2_common_waizuruqin_2";
                break;

            case ENavButtonType.PVISubInfinite:
                iconSpriteString = "bg_a_background_203";
                textSpriteString = "bt_2_common_wujinguan";
                textSelectedSprteString = "bt_2_common_wujinguan_2";
                break;
            case ENavButtonType.PVISubTraining:
                iconSpriteString = "Exploration_icon";
                textSpriteString = "bt_2_common_shixun";
                break;
            case ENavButtonType.PVISubExpedition:
                iconSpriteString = "Exploration_icon";
                textSpriteString = "bt_2_common_yuanzheng";
                break;
            case ENavButtonType.PVISubHuperzia:    //独立玩法有关的导航
                iconSpriteString = "Exploration_icon";
                textSpriteString = "bt_2_common_qiancengta";
                break;
			case ENavButtonType.Registration:    
                iconSpriteString = "icon_res_qiandao";
                textSpriteString = "bt_2_common_qiandao";
                break;
			case ENavButtonType.Activity:    
                iconSpriteString = "icon_res_huodong";
                textSpriteString = "bt_2_common_huodong";
                break;
        }

        // The selected text defaults to the normal text, so a case only needs to set it when the
        // selected look differs. For unmatched types both stay null.
        if (textSelectedSprteString == null)
        {
            textSelectedSprteString = textSpriteString;
        }

    }

    /// <summary>
    /// 获取文字按钮的文字精灵名
    /// </summary>
    public static string GetTextButtonTextSprite(TextButton.ETextButtonTextType textType)
    {
        // Unmatched text types, including any added later, return null.
        string strIconName = null;
        switch (textType)
        {
            case TextButton.ETextButtonTextType.Attack:
                {
                    strIconName = NAME_TEXTBUTTON_ATTACK;
                }
                break;
            case TextButton.ETextButtonTextType.Compete:
                {
                    strIconName = NAME_TEXTBUTTON_PK;
                }
                break;
            case TextButton.ETextButtonTextType.Defence:
                {
                    strIconName = NAME_TEXTBUTTON_DEFENSE;
                }
                break;
            case TextButton.ETextButtonTextType.Retreat:
                {
                    strIconName = "text_orange_tuichu";
                }
                break;
            case TextButton.ETextButtonTextType.Revenge:
                {
                    strIconName = "text_green_fuchou";
                }
                break;
            case TextButton.ETextButtonTextType.Accelerate:
                {
                    strIconName = "text_green_jiashu";
                }
                break;
            case TextButton.ETextButtonTextType.exit:
                {
                    strIconName = "text_orange_tuichu1";
                }
                break;
        }
        return strIconName;
    }

    /// <summary>
    /// 获取文字按钮的图标精灵名
    /// </summary>
    public static string GetTextButtonIconSprite(TextButton.ETextButtonIconType iconType)
    {
        string strIconName = null;
        switch (iconType)
        {
            // None maps to NAME_BLANK and not null, so an icon-less button still gets a drawable,
            // empty sprite name.
            case TextButton.ETextButtonIconType.None:
                strIconName = NAME_BLANK;
                break;
            case TextButton.ETextButtonIconType.IconX1:
                strIconName = "text_green_X1";
                break;
            case TextButton.ETextButtonIconType.IconX2:
                strIconName = "text_green_X2";
                break;
            case TextButton.ETextButtonIconType.IconX4:
                strIconName = "text_green_X4";
                break;
            case TextButton.ETextButtonIconType.Icon0Slash2:
                strIconName = "text_green_fuchou-0";
                break;
            case TextButton.ETextButtonIconType.Icon1Slash2:
                strIconName = "text_green_fuchou-1";
                break;
            case TextButton.ETextButtonIconType.Icon2Slash2:
                strIconName = "text_green_fuchou-2";
                break;
        }
        return strIconName;
    }
    #endregion //Common

    #region Property
    /// <summary>
    /// 获得道具的图标的精灵名
    /// </summary>
    public static string GetPropSpriteName(int propID)
    {
        // Unknown prop IDs return an empty string instead of throwing.
        LogicalPropBaseData lpfData = LogicalData.GetPropBaseDataByID(propID);
        if (lpfData != null)
        {
            return lpfData.PicStr;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获得图书章节的的精灵名
    /// </summary>
    public static string GetBookChapterSpriteName(int bookID)
    {
        // The label sprite is built from the book's level, so level 3 gives "bookLabel_3", the
        // same name GetBookChapterSpriteNameByBookLevel(3) returns.
        LogicalBookData lbd = LogicalData.GetBookDataByID(bookID);
        if (lbd != null)
        {
            return "bookLabel_" + lbd.Level.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// 获得道具背景的精灵名
    /// </summary>
    public static string GetResourceBGSpriteName()
    {
        // Always the level-1 background, whatever the prop.
        return "bg_d_soldiers_normal_lv1";
    }

    /// <summary>
    /// 获得道具选中边框的精灵名
    /// </summary>
    public static string GetPropSelectedSpriteName(int propID)
    {
        // Background tier depends on prop type: disposable props use 1, soul props 4 and star
        // props 5. Books use their own level, and any other type uses 1.
        EPropType type = LogicalTypes.GetPropTypeByID(propID);
        string strBGPic = string.Empty;
        switch (type)
        {
            case EPropType.EP_DisposableProp:
                strBGPic = string.Format("bg_d_soldiers_normal_lv{0}", 1);
                break;
            case EPropType.EP_Soul:
                strBGPic = string.Format("bg_d_soldiers_normal_lv{0}", 4);
                break;
            case EPropType.EP_Star:
                strBGPic = string.Format("bg_d_soldiers_normal_lv{0}", 5);
                break;
            case EPropType.EP_Book:
                // Book props read their level from the book table using the same ID as the prop.
                LogicalBookData lbd = LogicalData.GetBookDataByID(propID);
                strBGPic = "bg_d_soldiers_normal_lv" + lbd.Level.ToString();
                break;
            default:
                strBGPic = "bg_d_soldiers_normal_lv1";
                break;
        }
        return strBGPic;
    }

    /// <summary>
    /// Same naming rule as GetBookChapterSpriteName, for callers that already have the level.
    /// </summary>
    public static string GetBookChapterSpriteNameByBookLevel(int bookLevel)
    {

        return "bookLabel_" + bookLevel.ToString();
    }
    #endregion //propery

    #region GUIMall
    /// <summary>
    /// 获得付费道具的钻石的精灵名
    /// </summary>
    /// <param name="payItemID">付费道具的ID</param>
    public static string GetDiamondSpriteForPayment(int payItemID)
    {
        // Clamps the ID into 0..5, so -3 uses the first sprite and 9 uses the last. The default
        // branch below can therefore never be reached.
        if (payItemID < 0)
        {
            payItemID = 0;
        }
        if (payItemID > 5)
        {
            payItemID = 5;
        }

        switch (payItemID)
        {
            case 0:
                return "bg_a_background_225";
            case 1:
                return "bg_a_background_226";
            case 2:
                return "bg_a_background_227";
            case 3:
                return "bg_a_background_228";
            case 4:
                return "bg_a_background_229";
            case 5:
                return "bg_a_background_230";
            default:
                return string.Empty;
        }
    }
    #endregion //GUIMall

    //在UI2DSprite没有显示之前，调用此方法触发Widet中OnEnable方法，从而使初始化正确的 shader

    public static void ReplaceUI2DSpriteShader(UI2DSprite sprite, bool isGray = false)
    {
        // Name fragments swapped to toggle gray. The two separate-alpha shader names are the names
        // a widget's shader reports.
        const string ShaderNameColored = "Colored";
        const string ShaderNameGrayScale = "GrayScale";
        const string ShaderNameTransparentSeperateColored = "Unlit/Transparent SeperateAlpha";
        const string ShaderNameTransparentSeperateGrayScale = "Unlit/Transparent GrayScale SeperateAlpha";

        //此处ShaderKey参照自RalteRiaPlatform.spriteToShader中RalteRiaResourceManager加载的ShaderKey
        //UI2DSprite.shader中获得的ShaderName和RalteRiaPlatform.spriteToShader中获得的ShaderKey不一样。
        //间接的问题使OnEnable方法无法通过ShaderKey获得寄存在RalteRiaPlatform.spriteToShader字典中的GetAndroidSpriteShader
        //此处暂时换成OnEnable方法中获得的ShaderName

        const string ShaderKeyTransparentSeperateColored = "Unlit/Transparent Colored";
        // Keys that the platform's shader lookup expects. They differ from the separate-alpha
        // names the widget reports, so those names are mapped to these keys before the lookup.
        const string ShaderKeyTransparentSeperateGrayScale = "Unlit/Transparent GrayScale";

        string shaderFromSprite = null;

        // Does nothing unless the platform replaces shaders, a sprite is given and the
        // alpha-texture map exists. In every other case the widget keeps its current material.
        if (RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid() && sprite != null && RalteRiaPlatform.spriteToAlphaTexture != null)
        {
            // Example trace: "Unlit/Transparent SeperateAlpha" with isGray true first maps to
            // "Unlit/Transparent Colored", then becomes "Unlit/Transparent GrayScale".
            shaderFromSprite = sprite.shader.name;
            //需要将SeparateAlpha的Shader对应到Widget中使用的Shader的ShaderKey
            if (ShaderNameTransparentSeperateColored.Equals(shaderFromSprite))
            {
                shaderFromSprite = ShaderKeyTransparentSeperateColored;
            }
            else if (ShaderNameTransparentSeperateGrayScale.Equals(shaderFromSprite))
            {
                shaderFromSprite = ShaderKeyTransparentSeperateGrayScale;
            }

            // Swaps the Colored and GrayScale fragments to match isGray. A name containing neither
            // passes through unchanged.
            if (isGray && shaderFromSprite.Contains(ShaderNameColored))
            {
                shaderFromSprite = shaderFromSprite.Replace(ShaderNameColored, ShaderNameGrayScale);
            }
            else if (!isGray && shaderFromSprite.Contains(ShaderNameGrayScale))
            {
                shaderFromSprite = shaderFromSprite.Replace(ShaderNameGrayScale, ShaderNameColored);
            }

            // Looks up the platform shader for the key. The alpha texture comes from the sprite
            // currently assigned, so sprite2D should be set before calling.
            string shaderName = RalteRiaPlatform.GetSpriteShaderForAndroid(shaderFromSprite);
            Texture2D alphaTexture = RalteRiaPlatform.spriteToAlphaTexture.GetAlphaTexture(sprite.sprite2D);
            // Logs a warning when an alpha texture exists but no shader matched the key. The
            // shader name is still null at that point and is passed to the material call below.
            if (alphaTexture != null && shaderName == null)
            {
                WICore.GeneralWarning(string.Format("Fail to get shaderName for sprite, spriteShader:{0}, isGray:{1}, spriteShaderTarget:{2}", sprite.shader.name, isGray, shaderFromSprite));
            }
            //同文件低端机兵种采用特殊Shader的方法，但将透明纹理部分替换为当前显示精灵的透明纹理
            if (alphaTexture != null)
            {
                // Sets the material only when the sprite has a separate alpha texture; otherwise
                // the widget keeps its current material.
                sprite.material = RalteRiaPlatform.GetAndroidSpecificMaterialByShader(shaderName, alphaTexture);
            }
        }
    }
}
