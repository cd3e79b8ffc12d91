/*
 * Computes the hero stats shown in the UI, and the boost fractions, from three sources:
 * level-based values (HeroBoostData), star-level percentages (HeroStarData, turned into a
 * multiplier by GetStarRate dividing by 100) and talent bonuses. GetHeroResearchInfoList builds
 * display rows, each pairing a current value with the gain the next level would bring. A general
 * within its level table gets movement speed, attack range, damage, hit points and six percentage
 * boosts. A non-general gets four resource boosts and a currency value. The per-boost getters
 * return the same current percentage divided by 100, and the hit point, damage and currency
 * getters return the scaled integers.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HeroNumericalUtils
{
    /// <summary>
    /// Returns an empty list for a general whose Level exceeds the boost table's level count. A
    /// non-general gets its rows whatever its level.
    /// </summary>
    public static List<HeroNumericalInfo> GetHeroResearchInfoList(HeroInfo inHeroInfo)
    {
        List<HeroNumericalInfo> tempNumList = new List<HeroNumericalInfo>();
        
        if (inHeroInfo.IsGeneral() && inHeroInfo.Level <= inHeroInfo.HeroBoostData.GetLevelCount())
        {
            // Speed and attack range are shown as localized text looked up by ID, with no gain
            // column.
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetText("TID_MOVEMENT_SPEED"), "icon_res_speed", L10NUtil.GetText(inHeroInfo.HeroData.GetSpeedTID()), string.Empty));
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetText("TID_ATTACK_RANGE"), "icon_res_AttackRange", L10NUtil.GetText(inHeroInfo.HeroData.GetAttackRangeTID()), string.Empty));
            // The star rate is the star table's percentage over 100: for example, 150 gives 1.5,
            // so a level damage value of 200 displays as 300.
            float damageStarRate = GetStarRate(inHeroInfo.HeroStarData.GetDamageBoost(inHeroInfo.StarLevel));
            // Damage and hit points show absolute values truncated to int, not percentages.
            int damageBoostA = (int)(inHeroInfo.HeroBoostData.GetDamageBoost(inHeroInfo.Level) * damageStarRate);
            int damageBoostB = (int)(inHeroInfo.HeroBoostData.GetDamageBoost(inHeroInfo.Level + 1) * damageStarRate);
            // A next-level value of 0 is replaced by the current one, so no gain is shown.
            damageBoostB = damageBoostB == 0 ? damageBoostA : damageBoostB;

            float hitpointsStarRate = GetStarRate(inHeroInfo.HeroStarData.GetHitpointsBoost(inHeroInfo.StarLevel));
            int hitpointBoostA = (int)(inHeroInfo.HeroBoostData.GetHitpointsBoost(inHeroInfo.Level) * hitpointsStarRate);
            int hitpointBoostB = (int)(inHeroInfo.HeroBoostData.GetHitpointsBoost(inHeroInfo.Level + 1) * hitpointsStarRate);
            hitpointBoostB = hitpointBoostB == 0 ? hitpointBoostA : hitpointBoostB;

            // The gain text is "+" and the difference, or empty when the two values are equal: for
            // example, 300 now and 330 next give "+30".
            string damageBoostAdd = damageBoostB == damageBoostA ? string.Empty : "+" + (damageBoostB - damageBoostA).ToString();
            string hitpointBoostAdd = hitpointBoostB == hitpointBoostA ? string.Empty : "+" + (hitpointBoostB - hitpointBoostA).ToString();
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.DamagePerSecond, "icon_res_damage", damageBoostA.ToString(), damageBoostAdd));
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.HitPoints, "icon_res_HP", hitpointBoostA.ToString(), hitpointBoostAdd));

            float troopDamageStarRate = GetStarRate(inHeroInfo.HeroStarData.GetTroopDamageBoost(inHeroInfo.StarLevel));
            // For percentage boosts, the gain is the next-level table value minus the current one,
            // scaled by the star rate, and a drop counts as no gain. The current value is the
            // level table value plus the talent bonus, scaled by the star rate. For example, table
            // values 10 and 12, talent 2 and star rate 1.5 give a gain of 3 and a current value of
            // 18, shown as "18.0%" and "+3.0%".
            float troopDamageBoostA = inHeroInfo.HeroBoostData.GetTroopDamageBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetTroopDamageBoost(inHeroInfo.Level);
            troopDamageBoostA = troopDamageBoostA >= 0 ? troopDamageBoostA * troopDamageStarRate : 0f;
            float troopDamageBoostB = 0f;
            // The talent bonus counts only toward the current value, never toward the gain.
            troopDamageBoostB = (inHeroInfo.HeroBoostData.GetTroopDamageBoost(inHeroInfo.Level) + inHeroInfo.GetTroopDamageBoostFromTalent()) * troopDamageStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetTroopDamageBoost(), "icon_res_damage", troopDamageBoostB.ToString("0.0") + "%", SetBoostNumString(troopDamageBoostA)));

            float troopHpStarRate = GetStarRate(inHeroInfo.HeroStarData.GetTroopHPBoost(inHeroInfo.StarLevel));
            float troopHpBoostA = inHeroInfo.HeroBoostData.GetTroopHPBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetTroopHPBoost(inHeroInfo.Level);
            troopHpBoostA = troopHpBoostA >= 0 ? troopHpBoostA * troopHpStarRate : 0f;
            float troopHpBoostB = 0f;
            troopHpBoostB = (inHeroInfo.HeroBoostData.GetTroopHPBoost(inHeroInfo.Level) + inHeroInfo.GetTroopHPBoostFromTalent()) * troopHpStarRate;
                
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetTroopHitpointsBoost(), "icon_res_HP", troopHpBoostB.ToString("0.0") + "%", SetBoostNumString(troopHpBoostA)));

            float buildingDamageStarRate = GetStarRate(inHeroInfo.HeroStarData.GetBuildingDamageBoost(inHeroInfo.StarLevel));
            float buildingDamageBoostA = inHeroInfo.HeroBoostData.GetBuildingDamageBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetBuildingDamageBoost(inHeroInfo.Level);
            buildingDamageBoostA = buildingDamageBoostA >= 0 ? buildingDamageBoostA * buildingDamageStarRate : 0f;
            float buildingDamageBoostB = 0f;
            buildingDamageBoostB = (inHeroInfo.HeroBoostData.GetBuildingDamageBoost(inHeroInfo.Level) + inHeroInfo.GetBuildingDamageBoostFromTalent()) * buildingDamageStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetBuildingDamageBoost(), "icon_res_damage", buildingDamageBoostB.ToString("0.0") + "%", SetBoostNumString(buildingDamageBoostA)));

            float buildingHpStarRate = GetStarRate(inHeroInfo.HeroStarData.GetBuildingHPBoost(inHeroInfo.StarLevel));
            float buildingHpBoostA = inHeroInfo.HeroBoostData.GetBuildingHPBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetBuildingHPBoost(inHeroInfo.Level);
            buildingHpBoostA = buildingHpBoostA >= 0 ? buildingHpBoostA * buildingHpStarRate : 0;
            float buildingHpBoostB = 0f;
            buildingHpBoostB = (inHeroInfo.HeroBoostData.GetBuildingHPBoost(inHeroInfo.Level) + inHeroInfo.GetBuildingHPBoostFromTalent()) * buildingHpStarRate;
            // Building HP, gunboat energy, loot and the resource rows use the default float
            // format; the troop and building damage rows fix one decimal place.
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetBuildingHitpointsBoost(), "icon_res_HP", buildingHpBoostB.ToString() + "%", SetBoostNumString(buildingHpBoostA)));

            float gunboatEnergyStarRate = GetStarRate(inHeroInfo.HeroStarData.GetGunShipEnergyBoost(inHeroInfo.StarLevel));
            float gunboatEnergyBoostA = inHeroInfo.HeroBoostData.GetGunboatEnergyBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetGunboatEnergyBoost(inHeroInfo.Level);
            gunboatEnergyBoostA = gunboatEnergyBoostA >= 0 ? gunboatEnergyBoostA * gunboatEnergyStarRate : 0;
            float gunboatEnergyBoostB = 0f;
            gunboatEnergyBoostB = (inHeroInfo.HeroBoostData.GetGunboatEnergyBoost(inHeroInfo.Level) + inHeroInfo.GetGunboatEnergyBoostFromTalent()) * gunboatEnergyStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetEnergyPointsBoost(), "icon_res_damage", gunboatEnergyBoostB.ToString() + "%", SetBoostNumString(gunboatEnergyBoostA)));

            float lootStarRate = GetStarRate(inHeroInfo.HeroStarData.GetLootBoost(inHeroInfo.StarLevel));
            float lootBoostA = inHeroInfo.HeroBoostData.GetLootBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetLootBoost(inHeroInfo.Level);
            lootBoostA = lootBoostA >= 0f ? lootBoostA * lootStarRate : 0f;
            float lootBoostB = 0f;
            lootBoostB = (inHeroInfo.HeroBoostData.GetLootBoost(inHeroInfo.Level) + inHeroInfo.GetLootBoostFromTalent()) * lootStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetLootBoost(), "icon_res_gold", lootBoostB.ToString() + "%", SetBoostNumString(lootBoostA)));
        }
        else if (!inHeroInfo.IsGeneral())
        {
            // The resource rows use the same difference-and-scale scheme as the general's
            // percentage rows.
            float goldStarRate = GetStarRate(inHeroInfo.HeroStarData.GetGoldBoost(inHeroInfo.StarLevel));
            float goldBoostA = inHeroInfo.HeroBoostData.GetGoldBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetGoldBoost(inHeroInfo.Level);
            goldBoostA = goldBoostA >= 0 ? goldBoostA * goldStarRate : 0f;
            float goldBoostB = 0f;
            goldBoostB = (inHeroInfo.HeroBoostData.GetGoldBoost(inHeroInfo.Level) + inHeroInfo.GetGoldBoostFromTalent()) * goldStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetGoldBoost(), "icon_res_gold", goldBoostB.ToString() + "%", SetBoostNumString(goldBoostA)));

            float woodStarRate = GetStarRate(inHeroInfo.HeroStarData.GetWoodBoost(inHeroInfo.StarLevel));
            float woodBoostA = inHeroInfo.HeroBoostData.GetWoodBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetWoodBoost(inHeroInfo.Level);
            woodBoostA = woodBoostA >= 0 ? woodBoostA * woodStarRate : 0f;
            float woodBoostB = 0f;
            woodBoostB = (inHeroInfo.HeroBoostData.GetWoodBoost(inHeroInfo.Level) + inHeroInfo.GetWoodBoostFromTalent()) * woodStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetWoodBoost(), "icon_res_wood", woodBoostB.ToString() + "%", SetBoostNumString(woodBoostA)));

            float stoneStarRate = GetStarRate(inHeroInfo.HeroStarData.GetStoneBoost(inHeroInfo.StarLevel));
            float stoneBoostA = inHeroInfo.HeroBoostData.GetStoneBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetStoneBoost(inHeroInfo.Level);
            stoneBoostA = stoneBoostA >= 0 ? stoneBoostA * stoneStarRate : 0f;
            float stoneBoostB = 0f;
            stoneBoostB = (inHeroInfo.HeroBoostData.GetStoneBoost(inHeroInfo.Level) + inHeroInfo.GetStoneBoostFromTalent()) * stoneStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetStoneBoost(), "icon_res_ore", stoneBoostB.ToString() + "%", SetBoostNumString(stoneBoostA)));

            float oreStarRate = GetStarRate(inHeroInfo.HeroStarData.GetMetalBoost(inHeroInfo.StarLevel));
            float oreBoostA = inHeroInfo.HeroBoostData.GetMetalBoost(inHeroInfo.Level + 1) - inHeroInfo.HeroBoostData.GetMetalBoost(inHeroInfo.Level);
            oreBoostA = oreBoostA >= 0 ? oreBoostA * oreStarRate : 0f;
            float oreBoostB = 0f;
            oreBoostB = (inHeroInfo.HeroBoostData.GetMetalBoost(inHeroInfo.Level) + inHeroInfo.GetMetalBoostFromTalent()) * oreStarRate;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetMetalBoost(), "icon_res_oil", oreBoostB.ToString() + "%", SetBoostNumString(oreBoostA)));

            float currencyStarRate = GetStarRate(inHeroInfo.HeroStarData.GetCurrencyBoost(inHeroInfo.StarLevel));
            // The currency value scales absolute table values and truncates them to int. Its gain
            // is shown with a leading space and only when it is positive: for example, 40 and 45
            // give "40" and " +5".
            int currencyBoostA = (int)(inHeroInfo.HeroBoostData.GetCurrencyBoost(inHeroInfo.Level) * currencyStarRate);
            int currencyBoostB = (int)(inHeroInfo.HeroBoostData.GetCurrencyBoost(inHeroInfo.Level + 1) * currencyStarRate);
            int currencyBoostAdd = currencyBoostB - currencyBoostA;
            tempNumList.Add(new HeroNumericalInfo(L10NUtil.GetCurrencyBoost(), "icon_res_coppercoin", currencyBoostA.ToString(), currencyBoostAdd > 0 ? " +" + currencyBoostAdd.ToString() : string.Empty));
        }

        return tempNumList;
    }
    
    /// <summary>
    /// Formats a gain as a percentage with one decimal: for example, 3 gives "+3.0%". Zero gives an
    /// empty string. A negative value logs a config error and also gives an empty string, although
    /// the rows above clamp negatives to 0 before calling.
    /// </summary>
    public static string SetBoostNumString(float theNum)
    {
        if (theNum < 0)
        {
            WICore.InternalLog("HeroLevel CSV Config Error");
        }
        else if (theNum == 0f)
        {
            return string.Empty;
        }
        else
        {
            return "+" + theNum.ToString("0.0") + "%";
        }

        return string.Empty;
    }

    /// <summary>
    /// Turns a star-table percentage into a multiplier, for example 150 into 1.5.
    /// </summary>
    public static float GetStarRate(float num)
    {
        return num / 100f;
    }

    /// <summary>
    /// Current troop HP boost as a fraction, 0 for null info: (level value + talent) times star
    /// rate, divided by 100. For example, (10 + 2) × 1.5 / 100 = 0.18. The boost getters below use
    /// the same formula.
    /// </summary>
    public static double GetTroopHpBoost(HeroInfo info)
    {
        double num = 0;

        if (info != null)
        {
            num = (info.HeroBoostData.GetTroopHPBoost(info.Level) + info.GetTroopHPBoostFromTalent()) * GetStarRate(info.HeroStarData.GetTroopHPBoost(info.StarLevel));
        }

        return num / 100;
    }

    public static double GetTroopDamageBoost(HeroInfo info)
    {
        double num = 0;

        if (info != null)
        {
            num = (info.HeroBoostData.GetTroopDamageBoost(info.Level) + info.GetTroopDamageBoostFromTalent()) * GetStarRate(info.HeroStarData.GetTroopDamageBoost(info.StarLevel));
        }

        return num / 100;
    }

    public static double GetBuildingHpBoost(HeroInfo info)
    {
        double num = 0;
        
        if (info != null)
        {
            num = (info.HeroBoostData.GetBuildingHPBoost(info.Level) + info.GetBuildingHPBoostFromTalent()) * GetStarRate(info.HeroStarData.GetBuildingHPBoost(info.StarLevel));
        }

        return num / 100;
    }

    public static double GetBuildingDamageBoost(HeroInfo info)
    {
        double num = 0;

        if (info != null)
        {
            num = (info.HeroBoostData.GetBuildingDamageBoost(info.Level) + info.GetBuildingDamageBoostFromTalent()) * GetStarRate(info.HeroStarData.GetBuildingDamageBoost(info.StarLevel));
        }

        return num / 100;
    }

    public static double GetGunboatSpBoost(HeroInfo info)
    {
        double num = 0;
        
        if (info != null)
        {
            num = (info.HeroBoostData.GetGunboatEnergyBoost(info.Level) + info.GetGunboatEnergyBoostFromTalent()) * GetStarRate(info.HeroStarData.GetGunShipEnergyBoost(info.StarLevel));
        }

        return num / 100;
    }

    public static double GetLootBoost(HeroInfo info)
    {
        double num = 0;
        
        if (info != null)
        {
            num = (info.HeroBoostData.GetLootBoost(info.Level) + info.GetLootBoostFromTalent()) * GetStarRate(info.HeroStarData.GetLootBoost(info.StarLevel));
        }

        return num / 100;
    }

    /// <summary>
    /// Resource boost as a fraction for an EResourceType passed as int; types other than the four
    /// listed give 0. Base plus talent is multiplied by the raw star percentage in int arithmetic,
    /// then divided by 100 × 100 as a double: for example, (10 + 2) × 150 / 10000 = 0.18.
    /// </summary>
    public static double GetResourceBoost(HeroInfo info, int type)
    {
        double num = 0;

        int boostBase = 0;
        int boostFromTalent = 0;
        int boostStar = 0;

        if (info != null)
        {
            switch ((EResourceType)type)
            {
                case EResourceType.Gold:
                    boostBase = info.HeroBoostData.GetGoldBoost(info.Level);
                    boostFromTalent = info.GetGoldBoostFromTalent();
                    boostStar = info.HeroStarData.GetGoldBoost(info.StarLevel);
                    break;
                case EResourceType.Wood:
                    boostBase = info.HeroBoostData.GetWoodBoost(info.Level);
                    boostFromTalent = info.GetWoodBoostFromTalent();
                    boostStar = info.HeroStarData.GetWoodBoost(info.StarLevel);
                    break;
                case EResourceType.Stone:
                    boostBase = info.HeroBoostData.GetStoneBoost(info.Level);
                    boostFromTalent = info.GetStoneBoostFromTalent();
                    boostStar = info.HeroStarData.GetStoneBoost(info.StarLevel);
                    break;
                case EResourceType.Metal:
                    boostBase = info.HeroBoostData.GetMetalBoost(info.Level);
                    boostFromTalent = info.GetMetalBoostFromTalent();
                    boostStar = info.HeroStarData.GetMetalBoost(info.StarLevel);
                    break;
            }
        }

        num = (boostBase + boostFromTalent) * boostStar / (100 * 100d);

        return num;
    }

    /// <summary>
    /// Level hit points times the star rate, truncated to int; 0 for null info.
    /// </summary>
    public static int GetHeroHitPoints(HeroInfo info)
    {
        int value = 0;

        if (info != null)
        {
            float oreBoostR = GetStarRate(info.HeroStarData.GetHitpointsBoost(info.StarLevel));
            value = (int)(info.HeroBoostData.GetHitpointsBoost(info.Level) * oreBoostR);
        }

        return value;
    }

    /// <summary>
    /// Level damage times the star rate, truncated to int; 0 for null info.
    /// </summary>
    public static int GetHeroDamage(HeroInfo info)
    {
        int value = 0;

        if (info != null)
        {
            float oreBoostR = GetStarRate(info.HeroStarData.GetDamageBoost(info.StarLevel));
            value = (int)(info.HeroBoostData.GetDamageBoost(info.Level) * oreBoostR);
        }

        return value;
    }

    /// <summary>
    /// Returns 0 for null info or a general. Otherwise it uses int division: for example, 7 × 150 /
    /// 100 = 10, with the .5 dropped.
    /// </summary>
    public static int GetHeroCurrencyCount(HeroInfo info)
    {
        int num = 0;
        
        if (info != null && !info.IsGeneral())
        {
            int currencyBoost = info.HeroBoostData.GetCurrencyBoost(info.Level);

            int starBoost = info.HeroStarData.GetCurrencyBoost(info.StarLevel);
            num = currencyBoost * starBoost / 100;
        }

        return num;
    }
}
