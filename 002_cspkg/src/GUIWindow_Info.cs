#define USE_INGAME_SELECT_REWORK

using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_Info : GUIWindow
{
    public UILabel boostLabel = null;
    protected bool bShowSecondVal = false;
    protected List<HeroInfo> heroInfoList = null;
    protected bool generalBoost = false;
    protected bool officerBoost = false;

    #region virtual methods
    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);

#if USE_INGAME_SELECT_REWORK
        if (target != null && target.GetComponent<Unit>() != null)
        {
            LogicalUnit unit = target.GetComponent<Unit>().logicalUnit;
            if (unit != null)
            {
                heroInfoList = DataManager.Instance.GetHeroInfoListByTransporter(true, true);
                generalBoost = false;
                officerBoost = false;

                SetBasicInfo(unit);

                if (unit is LogicalGunBoat)
                {
                    ShowUnitIcon(target);
                    ShowSkillPointInfo(unit);
                    ShowSkillInfo(unit);
                    if (bShowSecondVal)
                        ShowExpInfo(unit);
                    AdjustNumberInfoGridPos();
                    ShowBoostLabel();
                    return;
                }

                ShowUnitIcon(target);
                ShowHealthInfo(unit);
                ShowProductionInfo(unit);
                ShowStorageInfo(unit);
                ShowBoatCapacityInfo(unit);
                ShowCurrencyInfo(unit);
                ShowRadarInfo(unit);
                ShowDefenceBuildingInfo(unit);
                if (bShowSecondVal)
                    ShowExpInfo(unit);
                AdjustNumberInfoGridPos();
                ShowBoostLabel();
            }
        }
#endif // USE_INGAME_SELECT_REWORK
    }
    #endregion // virtual methods

    #region common functions
    protected virtual void SetBasicInfo(LogicalUnit unit)
    {
        labelTitle.text = L10NUtil.GetText(unit.nameL10nKey);
        labelSubtitle.text = L10NUtil.GetLevelNum(unit.lvl);
        labelInfo.text = L10NUtil.GetText(unit.infoL10nKey);
    }

    private void ShowHealthInfo(LogicalUnit unit)
    {
        if (unit != null && unit.maxHitpoints > 0)
        {
            NumericalInfo info = CreateNumericalInfo("icon_res_HP");
            if (info != null)
            {
                if (!bShowSecondVal)
                {
                    int hitpoints = unit.maxHitpoints;
                    LogicalBuildingData buildingData = LogicalData.GetBuildingData(unit.data);
                    if (buildingData != null)
                        hitpoints = buildingData.GetHitPoints(unit.lvl);

                    // process General HP boost
                    double buildingHpBoost = 0.0f;
                    for (int i = 0; i < heroInfoList.Count; ++i)
                    {
                        if (heroInfoList[i].IsGeneral())
                            buildingHpBoost += HeroNumericalUtils.GetBuildingHpBoost(heroInfoList[i]);
                    }
                    int boostedVal = (int)(hitpoints * buildingHpBoost);
                    if (boostedVal > 0)
                    {
                        generalBoost = true;
                        info.Show(L10NUtil.HitPoints, hitpoints.ToString(), "+" + boostedVal.ToString(), true, false);
                    }
                    else
                    {
                        info.Show(L10NUtil.HitPoints, hitpoints.ToString(), string.Empty, false, false);
                    }
                }
                else
                {
                    int hitpoints = 0;
                    int hitpointsNextLevel = 0;
                    LogicalBuildingData buildingData = LogicalData.GetBuildingData(unit.data);
                    if (buildingData != null)
                    {
                        hitpoints = buildingData.GetHitPoints(unit.lvl);
                        hitpointsNextLevel = buildingData.GetHitPoints(unit.lvl + 1);
                    }
                    hitpointsNextLevel = hitpointsNextLevel - hitpoints;

                    string valBonus = string.Format("+{0}", hitpointsNextLevel.ToString());
                    info.Show(L10NUtil.HitPoints, hitpoints.ToString(), valBonus, true, false);
                }
            }
        }
    }

    private void ShowExpInfo(LogicalUnit unit)
    {
        if (unit != null)
        {
            int xpGain = OperationUtil.GetXpGainForBuilding(unit.data, unit.lvl + 1);
            if (xpGain > 0)
            {
                NumericalInfo info = CreateNumericalInfo("icon_res_XP");
                if (info != null)
                {
                    string valBonus = string.Format("+{0}", xpGain.ToString());
                    info.Show(L10NUtil.Exp, string.Empty, valBonus, true, false);
                }
            }
        }
    }

    private void ShowProductionInfo(LogicalUnit unit)
    {
        int resType = 0;
        int baseRate = 0;
        int levelRate = 0;
        OperationUtil.GetBuildingResourceProductionInfo(unit.data, unit.lvl, ref resType, ref baseRate, ref levelRate);

        int baseRateNextLevel = 0;
        int levelRateNextLevel = 0;
        if (bShowSecondVal)
            OperationUtil.GetBuildingResourceProductionInfo(unit.data, unit.lvl + 1, ref resType, ref baseRateNextLevel, ref levelRateNextLevel);

        if (baseRate <= 0)
            return;

        string iconSpriteImage = GUISpriteUtil.GetResourceIconByType(resType);
        if (!bShowSecondVal)
        {
            NumericalInfo infoRate = CreateNumericalInfo(iconSpriteImage);
            if (infoRate != null)
            {
                infoRate.Show(L10NUtil.ProductionCapacity, levelRate.ToString(), string.Empty, false, false);
            }
        }
        else
        {
            int levelUpValRate = levelRateNextLevel - levelRate;
            if (levelUpValRate > 0)
            {
                NumericalInfo infoRate = CreateNumericalInfo(iconSpriteImage);
                if (infoRate != null)
                {
                    string valBonus = string.Format("+{0}", levelUpValRate.ToString());
                    infoRate.Show(L10NUtil.ProductionCapacity, levelRate.ToString(), valBonus, true, false);
                }
            }
        }

        if (!bShowSecondVal)
        {
            NumericalInfo infoProduction = CreateNumericalInfo(iconSpriteImage);
            if (infoProduction != null)
            {
                // process Officer Production Per Hour boost
                double productionBoost = 0.0f;
                for (int i = 0; i < heroInfoList.Count; ++i)
                {
                    if (!heroInfoList[i].IsGeneral())
                        productionBoost += HeroNumericalUtils.GetResourceBoost(heroInfoList[i], resType);
                }
                int boostedVal = (int)(baseRate * productionBoost);
                if (boostedVal > 0)
                {
                    officerBoost = true;
                    infoProduction.Show(L10NUtil.GetProductionRate(resType), baseRate.ToString(), "+" + boostedVal.ToString(), true, false);
                }
                else
                {
                    infoProduction.Show(L10NUtil.GetProductionRate(resType), baseRate.ToString(), string.Empty, false, false);
                }
            }
        }
        else
        {
            int levelUpVal = baseRateNextLevel - baseRate;
            if (levelUpVal > 0)
            {
                NumericalInfo info = CreateNumericalInfo(iconSpriteImage);
                if (info != null)
                {
                    string valBonus = string.Format("+{0}", levelUpVal.ToString());
                    info.Show(L10NUtil.GetProductionRate(resType), baseRate.ToString(), valBonus, true, false);
                }
            }
        }
    }

    private void ShowStorageInfo(LogicalUnit unit)
    {
        if (unit == null)
            return;

        for (int i = 0; i < LogicalTypes.GetBasicResourceCount(); ++i)
        {
            Pair<int, int> storageInfo = unit.GetStorageInfo(i);
            if (storageInfo != null && storageInfo.second > 0)
            {
                string valBonus = string.Empty;
                string iconSpriteImage = GUISpriteUtil.GetResourceIconByType(i);

                if (!bShowSecondVal)
                {
                    NumericalInfo info = CreateNumericalInfo(iconSpriteImage);
                    if (info != null)
                    {
                        string valBase = storageInfo.first.ToString() + "/" + storageInfo.second.ToString();
                        info.Show(L10NUtil.ResourceStorageCapacity, valBase, string.Empty, false, false);
                    }
                }
                else
                {
                    int maxResourceStorageVal = 0;
                    OperationUtil.GetBuildingMaxResouceStorage(unit.data, unit.lvl + 1, i, ref maxResourceStorageVal);
                    maxResourceStorageVal = maxResourceStorageVal - storageInfo.second;
                    if (maxResourceStorageVal > 0)
                    {
                        NumericalInfo info = CreateNumericalInfo(iconSpriteImage);
                        if (info != null)
                        {
                            valBonus = string.Format("+{0}", maxResourceStorageVal.ToString());
                            info.Show(L10NUtil.ResourceStorageCapacity, storageInfo.second.ToString(), valBonus, true, false);
                        }
                    }
                }
            }
        }

        if (unit.data == (int)EUnitTypeID.HQ)
        {
            int protectionPercenProductionDepot = 0;
            OperationUtil.GetBuildingResourceProtectionPercent(unit.data, 
                unit.lvl, 
                ref protectionPercenProductionDepot);
            NumericalInfo info = CreateNumericalInfo("icon_res_defense");
            if (info != null)
            {
                if (!bShowSecondVal)
                {
                    info.Show(L10NUtil.ProtectionPercentage, L10NUtil.GetProtectionRate(protectionPercenProductionDepot), string.Empty, false, false);
                }
                else
                {
                    int productionPercenProductionDepot = 0;
                    OperationUtil.GetBuildingResourceProtectionPercent(unit.data, 
                        unit.lvl + 1, 
                        ref productionPercenProductionDepot);
                    productionPercenProductionDepot = productionPercenProductionDepot - protectionPercenProductionDepot;
                    string valBonus = string.Format("+{0}", productionPercenProductionDepot.ToString());
                    info.Show(L10NUtil.ProtectionPercentage, L10NUtil.GetProtectionRate(protectionPercenProductionDepot), valBonus, true, false);
                }

                labelInfo.text = labelInfo.text.Replace("<number>", protectionPercenProductionDepot.ToString());
            }
        }
    }

    private void ShowRadarInfo(LogicalUnit unit)
    {
        if (unit != null && unit.data == (int)EUnitTypeID.MapRoom)
        {
            NumericalInfo infoRadarRange = CreateNumericalInfo("icon_res_RadarRange");
            if (infoRadarRange != null)
            {
                LogicalBuildingData buildingRadarValueData = LogicalData.GetBuildingData(unit.data);
                if (buildingRadarValueData != null)
                {
                    if (!bShowSecondVal)
                    {
                        infoRadarRange.Show(
                            L10NUtil.GetText("TID_MAP_RADIUS"), 
                            buildingRadarValueData.GetExplorableRegions(unit.lvl).ToString(),
                            string.Empty,
                            false,
                            false);
                    }
                    else
                    {
                        int mapRadiusNextLevel = buildingRadarValueData.GetExplorableRegions(unit.lvl + 1) - 
                            buildingRadarValueData.GetExplorableRegions(unit.lvl);
                        string valBonus = string.Format("+{0}", mapRadiusNextLevel.ToString());
                        infoRadarRange.Show(
                            L10NUtil.GetText("TID_MAP_RADIUS"), 
                            buildingRadarValueData.GetExplorableRegions(unit.lvl).ToString(),
                            valBonus,
                            true,
                            false);
                    }
                }
            }

            NumericalInfo infoPlayerMatchNum = CreateNumericalInfo("icon_res_Number");
            NumericalInfo infoPlayerMatchTime = CreateNumericalInfo("icon_res_Time");
            NumericalInfo infoNPCMatchNum = CreateNumericalInfo("icon_res_Number");
            NumericalInfo infoNPCMatchTime = CreateNumericalInfo("icon_res_Time");

            LogicalIslandMatchData islandMatchNPCData = LogicalData.GetIslandMatchData(LogicalIslandMatchData.NAME_NPC_BASE);
            LogicalIslandMatchData islandMatchPlayerData = LogicalData.GetIslandMatchData(LogicalIslandMatchData.NAME_PLAYER_BASE);
            int matchIslandNumNPCBase = 0;
            int refreshTimeNPCBase = 0;
            int matchIslandNumNPCBaseNextLevel = 0;
            int refreshTimeNPCBaseNextLevel = 0;
            if (islandMatchNPCData != null)
            {
                matchIslandNumNPCBase = islandMatchNPCData.GetMatchIslandNum(unit.lvl);
                refreshTimeNPCBase = islandMatchNPCData.GetRefreshTime(unit.lvl);

                matchIslandNumNPCBaseNextLevel = islandMatchNPCData.GetMatchIslandNum(unit.lvl + 1);
                refreshTimeNPCBaseNextLevel = islandMatchNPCData.GetRefreshTime(unit.lvl + 1);
            }

            int matchIslandNumPlayerBase = 0;
            int refreshTimePlayerBase = 0;
            int matchIslandNumPlayerBaseNextLevel = 0;
            int refreshTimePlayerBaseNextLevel = 0;
            if (islandMatchPlayerData != null)
            {
                matchIslandNumPlayerBase = islandMatchPlayerData.GetMatchIslandNum(unit.lvl);
                refreshTimePlayerBase = islandMatchPlayerData.GetRefreshTime(unit.lvl);

                matchIslandNumPlayerBaseNextLevel = islandMatchPlayerData.GetMatchIslandNum(unit.lvl + 1);
                refreshTimePlayerBaseNextLevel = islandMatchPlayerData.GetRefreshTime(unit.lvl + 1);
            }

            if (!bShowSecondVal)
            {
                infoNPCMatchNum.Show(L10NUtil.GetText("TID_NPC_MATCH_NUMBER"), matchIslandNumNPCBase.ToString(), string.Empty, false, false);
                infoNPCMatchTime.Show(L10NUtil.GetText("TID_NPC_MATCH_TIME"), L10NUtil.GetTimeString(refreshTimeNPCBase), string.Empty, false, false);
                infoPlayerMatchNum.Show(L10NUtil.GetText("TID_PLAYER_MATCH_NUMBER"), matchIslandNumPlayerBase.ToString(), string.Empty, false, false);
                infoPlayerMatchTime.Show(L10NUtil.GetText("TID_PLAYER_MATCH_TIME"), L10NUtil.GetTimeString(refreshTimePlayerBase), string.Empty, false, false);
            }
            else
            {
                string valBonus = string.Empty;
                if (matchIslandNumNPCBaseNextLevel > matchIslandNumNPCBase)
                {
                    valBonus = "+" + (matchIslandNumNPCBaseNextLevel - matchIslandNumNPCBase).ToString();
                }
                else
                {
                    valBonus = string.Empty;
                }
                infoNPCMatchNum.Show(L10NUtil.GetText("TID_NPC_MATCH_NUMBER"), matchIslandNumNPCBase.ToString(), valBonus, true, false);

                if (refreshTimeNPCBaseNextLevel < refreshTimeNPCBase)
                {
                    valBonus = "-" + L10NUtil.GetTimeString(refreshTimeNPCBase - refreshTimeNPCBaseNextLevel);
                }
                else if (refreshTimeNPCBaseNextLevel > refreshTimeNPCBase)
                {
                    valBonus = "+" + L10NUtil.GetTimeString(refreshTimeNPCBaseNextLevel - refreshTimeNPCBase);
                }
                else
                {
                    valBonus = string.Empty;
                }
                infoNPCMatchTime.Show(L10NUtil.GetText("TID_NPC_MATCH_TIME"), L10NUtil.GetTimeString(refreshTimeNPCBase), valBonus, true, false);

                if (matchIslandNumPlayerBaseNextLevel > matchIslandNumPlayerBase)
                {
                    valBonus = "+" + (matchIslandNumPlayerBaseNextLevel - matchIslandNumPlayerBase).ToString();
                }
                else
                {
                    valBonus = string.Empty;
                }
                infoPlayerMatchNum.Show(L10NUtil.GetText("TID_PLAYER_MATCH_NUMBER"), matchIslandNumPlayerBase.ToString(), valBonus, true, false);

                if (refreshTimePlayerBaseNextLevel < refreshTimePlayerBase)
                {
                    valBonus = "-" + L10NUtil.GetTimeString(refreshTimePlayerBase - refreshTimePlayerBaseNextLevel);
                }
                else if (refreshTimePlayerBaseNextLevel > refreshTimePlayerBase)
                {
                    valBonus = "+" + L10NUtil.GetTimeString(refreshTimePlayerBaseNextLevel - refreshTimePlayerBase);
                }
                else
                {
                    valBonus = string.Empty;
                }
                infoPlayerMatchTime.Show(L10NUtil.GetText("TID_PLAYER_MATCH_TIME"), L10NUtil.GetTimeString(refreshTimePlayerBase), valBonus, true, false);
            }
        }
    }

    private void ShowSkillPointInfo(LogicalUnit unit)
    {
        if (unit != null && unit is LogicalGunBoat)
        {
            NumericalInfo info = CreateNumericalInfo("ingame_icon_fire");
            if(info != null)
            {
                LogicalBuildingData buildingData = LogicalData.GetBuildingData(unit.data);                
                if(buildingData != null)
                {
                    if(!bShowSecondVal)
                    {
                        int startingSkillpoints = buildingData.GetStartingEnergy(unit.lvl);
                        double gunboatSpBoost = 0.0f;
                        for(int i = 0; i < heroInfoList.Count; ++i)
                        {
                            if(heroInfoList[i].IsGeneral())
                                gunboatSpBoost += HeroNumericalUtils.GetGunboatSpBoost(heroInfoList[i]);
                        }

                        int boostedVal = Mathf.CeilToInt((float)(startingSkillpoints * gunboatSpBoost));
                        if(boostedVal > 0)
                        {
                            generalBoost = true;
                            info.Show(L10NUtil.GetText("TID_STARTING_ENERGY"), startingSkillpoints.ToString(), "+" + boostedVal.ToString(), true, false);
                        }
                        else
                        {
                            info.Show(L10NUtil.GetText("TID_STARTING_ENERGY"), startingSkillpoints.ToString(), string.Empty, false, false);
                        }
                    }
                    else
                    {
                        int levelUp = buildingData.GetStartingEnergy(unit.lvl + 1) - buildingData.GetStartingEnergy(unit.lvl);
                        string valBonus = string.Format("+{0}", levelUp.ToString());
                        info.Show(L10NUtil.GetText("TID_STARTING_ENERGY"), buildingData.GetStartingEnergy(unit.lvl).ToString(), valBonus, true, false);
                    }
                }
            }
        }
    }

    private void ShowBoatCapacityInfo(LogicalUnit unit)
    {
        if(unit != null && unit is LogicalTransporter)
        {
            LogicalTransporter transporter = unit as LogicalTransporter;

            NumericalInfo info = CreateNumericalInfo("icon_res_MadeSoldiersSpace");

            LogicalTransporterLevelData transporterLevelData = LogicalData.GetTransporterData();
            int maxUnitStorageCapacity = 0;
            int currentUnitStorageCapacity = 0;
            if (transporterLevelData != null)
            {
                maxUnitStorageCapacity = transporterLevelData.GetUnitCapacity(unit.lvl);
                if (transporter.TroopData != null)
                {
                    if (transporter.TroopData.SoldierType != EUnitTypeID.None && transporter.TroopData.SoldierNum != 0)
                    {
                        TroopInfo troopInfo = OperationUtil.GetSoldierInfoByType(transporter.TroopData.SoldierType);
                        currentUnitStorageCapacity = transporter.TroopData.SoldierNum *
                            troopInfo.soldierData.GetUnitSpace(troopInfo.GetLevel());
                    }
                }
            }

            if (unit is LogicalHeroTransporter)
            {
                // handle the logic here for hero and soldier coexist display
                if (transporter.TroopData.SoldierType != EUnitTypeID.None)
                {
                    info.Show(L10NUtil.UnitStorageCapacity, "1/1", string.Empty, false, false);
                }
                else
                {
                    info.Show(L10NUtil.UnitStorageCapacity, "0/1", string.Empty, false, false);
                }
            }
            else
            {
                if (!bShowSecondVal)
                {
                    info.Show(
                        L10NUtil.UnitStorageCapacity,
                        currentUnitStorageCapacity.ToString() + "/" + maxUnitStorageCapacity.ToString(),
                        string.Empty,
                        false,
                        false);
                }
                else
                {
                    int unitStorageCapacity = OperationUtil.GetSoldierCapacityForTransporter(unit.lvl + 1, EUnitTypeID.Rifleman);
                    unitStorageCapacity = unitStorageCapacity - maxUnitStorageCapacity;

                    string valBonus = string.Format("+{0}", unitStorageCapacity.ToString());
                    info.Show(L10NUtil.UnitStorageCapacity, maxUnitStorageCapacity.ToString(), valBonus, true, false);
                }
            }
        }
    }

    private void ShowDefenceBuildingInfo(LogicalUnit unit)
    {
        if (unit != null && unit.damage > 0)
        {
            NumericalInfo info = CreateNumericalInfo("icon_res_damage");
            if (info != null)
            {
                if (!bShowSecondVal)
                {
                    int damageValue = OperationUtil.CalculateDamageData(unit);

                    // process General building damage boost, summing up the bonuses of all Generals
                    double damageBoost = 0.0f;
                    for (int i = 0; i < heroInfoList.Count; ++i)
                    {
                        if (heroInfoList[i].IsGeneral())
                            damageBoost += HeroNumericalUtils.GetBuildingDamageBoost(heroInfoList[i]);
                    }

                    int boostedVal = (int)(damageValue * damageBoost);
                    if (boostedVal > 0)
                    {
                        generalBoost = true;
                        if (OperationUtil.IsShouldShowDamagePerSecondBuilding(unit))
                            info.Show(L10NUtil.DamagePerSecond, damageValue.ToString(), "+" + boostedVal.ToString(), true, false);
                        else
                            info.Show(L10NUtil.DamagePerShot, damageValue.ToString(), "+" + boostedVal.ToString(), true, false);
                    }
                    else
                    {
                        if (OperationUtil.IsShouldShowDamagePerSecondBuilding(unit))
                            info.Show(L10NUtil.DamagePerSecond, damageValue.ToString(), string.Empty, false, false);
                        else
                            info.Show(L10NUtil.DamagePerShot, damageValue.ToString(), string.Empty, false, false);
                    }

                    if(!OperationUtil.IsShouldShowDamagePerSecondBuilding(unit))
                    {
                        NumericalInfo attackSpeedInfo = CreateNumericalInfo("icon_res_speed");
                        if(attackSpeedInfo != null)
                        {
                            float attackSpeed = unit.attackSpeed / 1000.0f;
                            attackSpeedInfo.Show(
                                L10NUtil.GetText("TID_ATTACK_SPEED"), 
                                string.Format("{0:f1}{1}", attackSpeed, L10NUtil.GetText("TID_ATTACK_SPEED_UNIT")), 
                                string.Empty, 
                                false, 
                                false);
                        }
                    }
                }
                else
                {
                    int currentLvlDamageData = OperationUtil.CalculateDamageData(unit);
                    int nextLvlDamageData = OperationUtil.CalculateNextLevelDamageUpData(unit);

                    string valBonus = string.Format("+{0}", nextLvlDamageData.ToString());
                    if (OperationUtil.IsShouldShowDamagePerSecondBuilding(unit))
                        info.Show(L10NUtil.DamagePerSecond, currentLvlDamageData.ToString(), valBonus, true, false);
                    else
                        info.Show(L10NUtil.DamagePerShot, currentLvlDamageData.ToString(), valBonus, true, false);
                }
            }
        }
    }
    #endregion

    #region public functions
    public void SetShowSecondValue(bool bShow)
    {
        bShowSecondVal = bShow;
    }
    #endregion

    #region support functions
    private void ShowSkillInfo(LogicalUnit unit)
    {
        if (!bShowSecondVal && unit != null && unit.data == (int)EUnitTypeID.Gunboat)
        {
            NumericalInfo info = CreateNumericalInfo(string.Empty);
            info.Show(string.Empty, string.Empty, string.Empty, false, false);
            for (int skillItemID = (int)EUnitTypeID.Artillery; skillItemID <= (int)EUnitTypeID.Smoke; ++skillItemID)
            {
                SkillUpgradeInfo skillInfo = null;
                skillInfo = DataManager.Instance.GetResearchUpgradeInfoByID((EUnitTypeID)skillItemID) as SkillUpgradeInfo;

                if (skillInfo != null && skillInfo.IsUnlocked())
                {
                    NumericalInfo infoSkill = CreateNumericalInfo(GUISpriteUtil.GetIconSpriteNameFromResearchItemID((EUnitTypeID)skillItemID));
                    if (!bShowSecondVal)
                        infoSkill.Show(GetInfoKeyForSkillInfo(skillInfo), GetValueForSkillInfo(skillInfo), string.Empty, false, false);
                }
            }
        }
    }

    private string GetInfoKeyForSkillInfo(SkillUpgradeInfo skillInfo)
    {
        string retVal = L10NUtil.GetText(skillInfo.GetItemNameTIDKey()) + "(";
        string infoType = string.Empty;
        switch (skillInfo.id)
        {
            case EUnitTypeID.Artillery:
                infoType = L10NUtil.SpellDamage;
                break;
            case EUnitTypeID.Flare:
                infoType = L10NUtil.SpellDuration;
                break;
            case EUnitTypeID.Medkit:
                infoType = L10NUtil.HealingPerSecond;
                break;
            case EUnitTypeID.Stun:
                infoType = L10NUtil.SpellDuration;
                break;
            case EUnitTypeID.Airstrike:
                infoType = L10NUtil.SpellDamage;
                break;
            case EUnitTypeID.Smoke:
                infoType = L10NUtil.SpellDuration;
                break;
            default:
                break;
        }
        retVal += infoType;
        retVal += ")";

        return retVal;
    }

    private string GetValueForSkillInfo(SkillUpgradeInfo skillInfo)
    {
        if (skillInfo == null)
            return string.Empty;

        int skillDamage = skillInfo.skillData.GetDamage(skillInfo.researchInfo.CurrentLevel);
        int skillNum = skillInfo.skillData.GetNumberOfHits(skillInfo.researchInfo.CurrentLevel);
        float skillDurationSec = skillInfo.skillData.GetBoostTimeMS(skillInfo.researchInfo.CurrentLevel) / 1000.0f;
        float skillTimeBetweenHitsSec = skillInfo.skillData.GetTimeBetweenHitsMS(skillInfo.researchInfo.CurrentLevel) / 1000.0f;
        switch (skillInfo.id)
        {
            case EUnitTypeID.Artillery:
                return skillDamage.ToString();
            case EUnitTypeID.Flare:
                return L10NUtil.GetTimeString(skillDurationSec);
            case EUnitTypeID.Medkit:
                return Mathf.Abs(skillDamage * skillNum).ToString();
            case EUnitTypeID.Stun:
                return L10NUtil.GetTimeString(skillDurationSec);
            case EUnitTypeID.Airstrike:
                return skillDamage.ToString();
            case EUnitTypeID.Smoke:
                return L10NUtil.GetTimeString(skillTimeBetweenHitsSec * skillNum);
            default:
                break;
        }

        return string.Empty;
    }

#endregion

    #region vertical align numerical info list
    private void AdjustNumberInfoGridPos()
    {
        if (numericalInfoGrid != null && numericalInfoGrid.transform.childCount > 0)
        {
            int numInfoCount  = numericalInfoGrid.transform.childCount;
            numInfoCount = (numInfoCount > 5 ? numInfoCount : 5);
            Vector3 gridLocalPos = numericalInfoGrid.transform.localPosition;
            gridLocalPos.y = ((float)numInfoCount - 1) / 2 * numericalInfoGrid.cellHeight + 20.0f;

            numericalInfoGrid.transform.localPosition = gridLocalPos;
        }
    }
    #endregion

    #region boost label
    private void ShowBoostLabel()
    {
        if (boostLabel != null)
        {
            if (generalBoost && officerBoost)
            {
                boostLabel.text = L10NUtil.GetText("TID_GENERAL_AND_OFFICER_BOOST_TIP");
                boostLabel.gameObject.SetActive(true);
            }
            else if (generalBoost)
            {
                boostLabel.text = L10NUtil.GetText("TID_GENERAL_BOOST_TIP");
                boostLabel.gameObject.SetActive(true);
            }
            else if (officerBoost)
            {
                boostLabel.text = L10NUtil.GetText("TID_OFFICER_BOOST_TIP");
                boostLabel.gameObject.SetActive(true);
            }
            else
            {
                boostLabel.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region hero currency production info
    private void ShowCurrencyInfo(LogicalUnit unit)
    {
        LogicalHeroTransporter heroTransporter = unit as LogicalHeroTransporter;
        if (heroTransporter != null && heroTransporter.TroopData != null)
        {            
            HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID((int)heroTransporter.TroopData.SoldierType);
            if (heroInfo != null && !heroInfo.IsGeneral())
            {
                string iconSpriteImage = GUISpriteUtil.GetResourceIconByType((int)EResourceType.Currency);
                NumericalInfo infoRate = CreateNumericalInfo(iconSpriteImage);
                if (infoRate != null)
                {
                    infoRate.Show(
                        L10NUtil.GetProductionRate((int)EResourceType.Currency), 
                        HeroNumericalUtils.GetHeroCurrencyCount(heroInfo).ToString(), 
                        string.Empty, 
                        false, 
                        false);
                }
            }
        }  
    }
    #endregion
}
