using System;
using System.Collections.Generic;
using UnityEngine;
using msg;

/// <summary>
/// The game's rules over the configuration (LogicalData) and the player's state (DataManager and the
/// home base that LogicalWorld holds): prices in diamonds, levels, counts and limits, costs and
/// times of buildings, troops and research, resource production and storage, hero and book
/// conditions, and the small UI effects (sounds, drifting resources) that go with them.
/// </summary>
public static class OperationUtil
{
    /// <summary>
    /// The resource types the drifting resource animation knows; the values are EResourceType's.
    /// </summary>
    public enum EResourceIncrementAnimationResourceType
    {
        Gold = (int)EResourceType.Gold,
        Wood = (int)EResourceType.Wood,
        Stone = (int)EResourceType.Stone,
        Metal = (int)EResourceType.Metal,
        Diamond = (int)EResourceType.Diamond,
    }

    private const int SecondsPerHour = 3600;

    /// <summary>
    /// A resource building shows its collect icon once more than this much is waiting (Building's
    /// HasResourceToCollect), so it is the least worth collecting.
    /// </summary>
    private const int MinCollectableCount = 5;

    /// <summary>
    /// The outposts' boats bring the world's resources home once per this interval.
    /// </summary>
    private const int DefaultResourceCollectIntervalSecs = 3600;

    /// <summary>
    /// The drifting icons of one resource animation: at most this many when clamped.
    /// </summary>
    private const int MaxEffectCount = 10;

    /// <summary>
    /// Diamonds for buying one revenge, multiplied by the number already bought.
    /// </summary>
    private const int DiamondPerRevenge = 10;

    #region Player state

    private static LogicalGame Game
    {
        get { return LogicalWorld.Instance.Game; }
    }

    /// <summary>
    /// The headquarters' level: the home's main base once loaded, else the level the server sent.
    /// </summary>
    public static int GetPlayerHQLevel()
    {
        if (Game != null && Game.MainBase != null)
        {
            return Game.MainBase.lvl;
        }
        return DataManager.Instance.GetTownHallLevel();
    }

    public static bool IsHQLoaded()
    {
        return Game != null && Game.MainBase != null;
    }

    public static int GetResearchCenterLevel()
    {
        if (Game != null && Game.ResearchCenter != null)
        {
            return Game.ResearchCenter.lvl;
        }
        return 0;
    }

    /// <summary>
    /// Buildings of the type that stand in the home (a preview not yet placed does not count).
    /// </summary>
    public static int GetPlayerBuildingCount(int typeID)
    {
        int count = 0;
        if (Game != null && Game.BuildingList != null)
        {
            foreach (LogicalBuilding building in Game.BuildingList)
            {
                if (building.data == typeID && !building.IsPreviewState)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public static LogicalBuilding GetPlayerBuilding(int typeID, int uniqueIndex)
    {
        if (Game != null && Game.BuildingList != null)
        {
            foreach (LogicalBuilding building in Game.BuildingList)
            {
                if (building.data == typeID && building.uniqueIndex == uniqueIndex)
                {
                    return building;
                }
            }
        }
        return null;
    }

    public static LogicalBuilding GetPlayerTrap(int typeID)
    {
        if (Game != null && Game.BuildingList != null)
        {
            foreach (LogicalBuilding building in Game.BuildingList)
            {
                if (building is LogicalTrap && building.data == typeID)
                {
                    return building;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The level of the home building with this unique index, 0 when there is none.
    /// </summary>
    public static int GetBuildingLevel(int uniqueIndex)
    {
        LogicalBuilding building = GetBuildingByIndex(uniqueIndex);
        return building != null ? building.lvl : 0;
    }

    private static LogicalBuilding GetBuildingByIndex(int uniqueIndex)
    {
        if (Game != null && Game.BuildingList != null)
        {
            foreach (LogicalBuilding building in Game.BuildingList)
            {
                if (building.uniqueIndex == uniqueIndex && !(building is LogicalTrap))
                {
                    return building;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The one building the worker is creating or upgrading, or null when the worker is free
    /// (traps need no worker).
    /// </summary>
    public static LogicalBuilding GetCurrentCreatingOrUpgradingBuilding()
    {
        if (Game != null && Game.BuildingList != null)
        {
            foreach (LogicalBuilding building in Game.BuildingList)
            {
                if (!(building is LogicalTrap) && !building.IsPreviewState
                    && (building.InBuildingProcess() || building.InUpgradingProcess()))
                {
                    return building;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The unit being placed (preview state): of the given type, or any type for 0 or less. While
    /// a mainline tutorial runs, only a preview of its target counts unless _checkTutorial is false.
    /// </summary>
    public static LogicalUnit GetCurrentPreviewStateUnit(int typeID = 0, bool _checkTutorial = true)
    {
        if (Game == null || Game.BuildingList == null)
        {
            return null;
        }
        foreach (LogicalBuilding building in Game.BuildingList)
        {
            if (building.IsPreviewState && (typeID <= 0 || building.data == typeID))
            {
                if (_checkTutorial && TutorialManager.Instance != null && TutorialManager.Instance.InMainlineTutorial()
                    && TutorialManager.Instance.GetTargetID() != building.data)
                {
                    continue;
                }
                return building;
            }
        }
        return null;
    }

    public static bool IsResearchItemUpgrading()
    {
        foreach (ResearchUpgradeInfo info in DataManager.Instance.GetResearchUpgradeInfoList())
        {
            if (info.researchInfo != null && info.researchInfo.IsUpgrading)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The research level of the mines (or of the tank mines), which every trap of the kind takes.
    /// </summary>
    public static int GetTrapLevel(bool isTankMine)
    {
        ResearchUpgradeInfo info = DataManager.Instance.GetResearchUpgradeInfoByID(isTankMine ? EUnitTypeID.TankMine : EUnitTypeID.Mine);
        if (info != null && info.researchInfo != null)
        {
            return info.researchInfo.CurrentLevel;
        }
        return 1;
    }

    public static bool IsAllWindowClosed()
    {
        return !GUIManager.Instance.IsAnyWindowOpened();
    }

    #endregion

    #region Player level

    /// <summary>
    /// The player's level for a total experience: each level's ExpPoints is what it takes to reach
    /// the next one, so the levels are climbed while the experience lasts. Level 1 is the least.
    /// </summary>
    public static int GetPlayerLevelByExperience(int experience)
    {
        int level = 0;
        int expDelta = 0;
        int expPoints = 0;
        GetPlayerLevelByExperience(experience, ref level, ref expDelta, ref expPoints);
        return level;
    }

    /// <summary>
    /// As above, also giving the experience gathered inside the level (expDelta) and what the
    /// level takes in all (expPoints; 0 at the last level).
    /// </summary>
    public static void GetPlayerLevelByExperience(int experience, ref int level, ref int expDelta, ref int expPoints)
    {
        level = 1;
        expDelta = Math.Max(experience, 0);
        expPoints = 0;
        while (true)
        {
            int pointsOfLevel = GetExpPointsOfLevel(level);
            if (pointsOfLevel <= 0 || LogicalData.GetExperienceLevelsData(level + 1) == null)
            {
                // The last level: nothing more to reach.
                expPoints = 0;
                return;
            }
            if (expDelta < pointsOfLevel)
            {
                expPoints = pointsOfLevel;
                return;
            }
            expDelta -= pointsOfLevel;
            level++;
        }
    }

    private static int GetExpPointsOfLevel(int level)
    {
        int points = 0;
        LogicalExperienceLevelsData data = LogicalData.GetExperienceLevelsData(level);
        if (data != null)
        {
            data.GetIntValue(LogicalExperienceLevelsData.ExpPointsKey, ref points);
        }
        return points;
    }

    /// <summary>
    /// The player level that the next headquarters level asks for (its town hall row's "level").
    /// </summary>
    public static int GetPlayerLevelNeededToUpgradeHQ()
    {
        int level = 0;
        LogicalTownHallLevelsData data = LogicalData.GetTownHallLevelsData(GetPlayerHQLevel() + 1);
        if (data != null)
        {
            data.GetIntValue(LogicalTownHallExpData.RequiredPlayerLevelKey, ref level);
        }
        return level;
    }

    /// <summary>
    /// [Client only] adds the experience at once and lets it fly from the given place to the
    /// experience counter.
    /// </summary>
    public static void ClientAddXPGain(int xpGain, Transform from)
    {
        if (xpGain <= 0)
        {
            return;
        }
        DataManager.Instance.ClientAddXPGain(xpGain);
        if (from != null)
        {
            EffectManager.Instance.PlayExperienceAnimation(from.position, xpGain);
        }
    }

    public static int GetXpGainForBuilding(int typeID, int level)
    {
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData != null)
        {
            return buildingData.GetXPGain(level);
        }
        LogicalTrapsData trapData = LogicalData.GetTrapData(typeID);
        if (trapData != null)
        {
            return trapData.GetXPGain(level);
        }
        return 0;
    }

    #endregion

    #region Diamonds

    /// <summary>
    /// Diamonds to finish at once what still takes remainingSeconds of a totalSeconds job (the
    /// remaining time is bounded by the whole job's); nothing when no time is left.
    /// </summary>
    public static int GetDiamondNumForTime(float remainingSeconds, float totalSeconds)
    {
        if (totalSeconds > 0 && remainingSeconds > totalSeconds)
        {
            remainingSeconds = totalSeconds;
        }
        if (remainingSeconds <= 0)
        {
            return 0;
        }
        return LogicalData.GetDiamondForResource((int)Math.Ceiling(remainingSeconds), (int)EResourceType.Time);
    }

    /// <summary>
    /// Diamonds to finish at once the creating or upgrading of a building; with
    /// useFreeSpeedUpTime the player's free speed-up time is taken off first.
    /// </summary>
    public static int GetDiamondNumForTime(LogicalUnit unit, bool useFreeSpeedUpTime)
    {
        if (unit == null)
        {
            return 0;
        }
        uint startTime;
        uint endTime;
        if (unit.InBuildingProcess())
        {
            startTime = unit.GetBuildingCreatingStartTime();
            endTime = unit.GetBuildingCreatingEndTime();
        }
        else if (unit.InUpgradingProcess())
        {
            startTime = unit.GetBuildingUpgradingStartTime();
            endTime = unit.GetBuildingUpgradeEndTime();
        }
        else
        {
            return 0;
        }
        uint now = OnlineClient.Instance.GetServerTime();
        float remaining = endTime > now ? (float)(endTime - now) : 0f;
        if (useFreeSpeedUpTime)
        {
            remaining -= DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft;
        }
        float total = endTime > startTime ? (float)(endTime - startTime) : 0f;
        return GetDiamondNumForTime(remaining, total);
    }

    /// <summary>
    /// Diamonds that buy the missing resources: each shortage priced by the resource's rate, the
    /// membership's DiamondForResource bonus making each diamond buy more; revenge tickets at their own price.
    /// </summary>
    public static int GetDiamondNumForShortageOfResource(List<ShortageOfResource> shortageList)
    {
        if (shortageList == null)
        {
            return 0;
        }
        float coefficient = VIPUtil.GetDiamondForResourceCoef();
        int diamonds = 0;
        foreach (ShortageOfResource shortage in shortageList)
        {
            if (shortage == null || shortage.ShortageCount <= 0)
            {
                continue;
            }
            int amount = coefficient > 0 ? (int)Math.Ceiling(shortage.ShortageCount / coefficient) : shortage.ShortageCount;
            diamonds += shortage.ResourceType == EResourceType.RevengeTicket ? GetDiamondNumForRevengeCount(shortage.ShortageCount) : LogicalData.GetDiamondForResource(amount, (int)shortage.ResourceType);
        }
        return diamonds;
    }

    /// <summary>
    /// An instant research upgrade pays its whole time and its whole gold in diamonds.
    /// </summary>
    public static int GetDiamondForInstantUpgrade(ResearchUpgradeInfo info)
    {
        if (info == null || info.researchInfo == null)
        {
            return 0;
        }
        int level = info.researchInfo.CurrentLevel;
        int timeCost = info.GetUpgradeTimeCost(level);
        int goldCost = info.GetUpgradeGoldCost(level);
        List<ShortageOfResource> shortageList = new List<ShortageOfResource>();
        shortageList.Add(new ShortageOfResource(EResourceType.Gold, goldCost, goldCost));
        return GetDiamondNumForTime(timeCost, timeCost) + GetDiamondNumForShortageOfResource(shortageList);
    }

    /// <summary>
    /// Each revenge bought today costs more than the one before.
    /// </summary>
    public static int GetDiamondNumForRevengeCount(int boughtCount)
    {
        return DiamondPerRevenge * (Math.Max(boughtCount, 0) + 1);
    }

    #endregion

    #region Building counts and limits

    /// <summary>
    /// How many of a building type the headquarters' level allows (its town hall row).
    /// </summary>
    public static int GetPlayerBuildingMaxCount(int typeID, int hqLevel)
    {
        int maxCount = 0;
        LogicalTownHallLevelsData data = LogicalData.GetTownHallLevelsData(hqLevel);
        // A level past the table's last allows what the last level does.
        for (int level = hqLevel - 1; data == null && level >= 1; level--)
        {
            data = LogicalData.GetTownHallLevelsData(level);
        }
        if (data != null)
        {
            data.GetUnitMaxCount(typeID, ref maxCount);
        }
        return maxCount;
    }

    public static bool CanCreateBuilding(int typeID)
    {
        return GetPlayerBuildingCount(typeID) < GetPlayerBuildingMaxCount(typeID, GetPlayerHQLevel());
    }

    /// <summary>
    /// How many more buildings of the group the headquarters' level still allows.
    /// </summary>
    public static int GetAvailableUnitCountToBuild(EUnitGroup group)
    {
        int available = 0;
        int hqLevel = GetPlayerHQLevel();
        int[] typeIDs = LogicalTypes.GetUnitGroupIDs(group);
        if (typeIDs != null)
        {
            foreach (int typeID in typeIDs)
            {
                available += Math.Max(GetPlayerBuildingMaxCount(typeID, hqLevel) - GetPlayerBuildingCount(typeID), 0);
            }
        }
        return available;
    }

    /// <summary>
    /// The headquarters level that a building's level asks for.
    /// </summary>
    public static int GetBuildingHQLevelRequirement(int typeID, int level)
    {
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData != null && level >= 1 && level <= buildingData.GetMaxLevel())
        {
            return buildingData.GetTownHallLevel(level);
        }
        return 0;
    }

    public static bool IsBuildingReachMaxLevel(LogicalUnit unit)
    {
        if (unit == null)
        {
            return true;
        }
        return unit.lvl >= GetMaxLevel(unit.data);
    }

    private static int GetMaxLevel(int typeID)
    {
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData != null)
        {
            return buildingData.GetMaxLevel();
        }
        LogicalTrapsData trapData = LogicalData.GetTrapData(typeID);
        if (trapData != null)
        {
            return trapData.GetMaxLevel();
        }
        return 0;
    }

    /// <summary>
    /// The headquarters can rise while it is below its last level and the player's level reaches
    /// what the next headquarters level asks for.
    /// </summary>
    public static bool CanUpgradeHQ()
    {
        int hqLevel = GetPlayerHQLevel();
        if (hqLevel >= GetMaxLevel((int)EUnitTypeID.HQ))
        {
            return false;
        }
        return DataManager.Instance.GetPlayerLevel() >= GetPlayerLevelNeededToUpgradeHQ();
    }

    /// <summary>
    /// A building can rise while it is below its last level and the headquarters stands at the
    /// level that the next one asks for.
    /// </summary>
    public static bool CanUpgradeBuilding(LogicalUnit unit)
    {
        if (unit == null || IsBuildingReachMaxLevel(unit))
        {
            return false;
        }
        return GetBuildingHQLevelRequirement(unit.data, unit.lvl + 1) <= GetPlayerHQLevel();
    }

    /// <summary>
    /// Whether a cost of the level can never be paid because it is above what the player can
    /// store; costLimitIndex is the cost's place (0 wood, 1 stone, 2 metal).
    /// </summary>
    public static bool CheckBuildingBuildCostLimit(int typeID, int level, out int costLimitIndex)
    {
        costLimitIndex = -1;
        int[] costs = GetBuildingCostArray(typeID, level);
        if (costs == null)
        {
            return false;
        }
        for (int i = 0; i < costs.Length && i < CostResourceTypes.Length; i++)
        {
            if (costs[i] > GetPlayerResourceStorageCapacity((int)CostResourceTypes[i]))
            {
                costLimitIndex = i;
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Building costs and times

    /// <summary>
    /// The resources a build cost string lists, in its order.
    /// </summary>
    private static readonly EResourceType[] CostResourceTypes = { EResourceType.Wood, EResourceType.Stone, EResourceType.Metal };

    /// <summary>
    /// The cost of a building's (or trap's) level as the data writes it: "wood,stone,metal".
    /// </summary>
    public static string GetBuildingBuildCost(int typeID, int level)
    {
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData != null)
        {
            return buildingData.GetBuildCost(level);
        }
        LogicalTrapsData trapData = LogicalData.GetTrapData(typeID);
        if (trapData != null)
        {
            return trapData.GetBuildCost(level);
        }
        return null;
    }

    private static int[] GetBuildingCostArray(int typeID, int level)
    {
        int[] costs = null;
        StringUtil.CommaSeparatedStringToIntArray(GetBuildingBuildCost(typeID, level), out costs);
        return costs;
    }

    private static Dictionary<EResourceType, int> GetBuildingCost(int typeID, int level)
    {
        Dictionary<EResourceType, int> cost = new Dictionary<EResourceType, int>();
        int[] costs = GetBuildingCostArray(typeID, level);
        if (costs != null)
        {
            for (int i = 0; i < costs.Length && i < CostResourceTypes.Length; i++)
            {
                if (costs[i] > 0)
                {
                    cost[CostResourceTypes[i]] = costs[i];
                }
            }
        }
        return cost;
    }

    /// <summary>
    /// Whether the player holds every resource the level costs; costResources gets the costs.
    /// </summary>
    public static bool IsResourceAvailableForBuilding(int typeID, int level, out Dictionary<EResourceType, int> costResources)
    {
        costResources = GetBuildingCost(typeID, level);
        foreach (KeyValuePair<EResourceType, int> cost in costResources)
        {
            if (GetPlayerResourceCount(cost.Key) < cost.Value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A building level's time (days, hours, minutes and seconds in the data), shortened by the
    /// membership's BuildUpgrade bonus. Traps are laid at once.
    /// </summary>
    public static int GetBuildTimeInSeconds(int typeID, int level)
    {
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData == null || level < 1 || level > buildingData.GetMaxLevel())
        {
            return 0;
        }
        int seconds = GetRawBuildTimeInSeconds(buildingData, level);
        return (int)(seconds * VIPUtil.GetBuildUpgradeTimeCoef());
    }

    private static int GetRawBuildTimeInSeconds(LogicalBuildingData buildingData, int level)
    {
        return buildingData.GetBuildTimeD(level) * 24 * SecondsPerHour
            + buildingData.GetBuildTimeH(level) * SecondsPerHour
            + buildingData.GetBuildTimeM(level) * 60
            + buildingData.GetBuildTimeS(level);
    }

    /// <summary>
    /// The upgrading time of the home building with this index to its next level.
    /// </summary>
    public static uint GetUpgradeTimeForBuilding(int uniqueIndex)
    {
        LogicalBuilding building = GetBuildingByIndex(uniqueIndex);
        if (building == null)
        {
            return 0;
        }
        return (uint)GetBuildTimeInSeconds(building.data, building.lvl + 1);
    }

    public static string GetBuildTimeString(LogicalBuildingData buildingData, int level)
    {
        if (buildingData == null)
        {
            return string.Empty;
        }
        return L10NUtil.GetTimeString(GetBuildTimeInSeconds(buildingData.TypeID, level));
    }

    /// <summary>
    /// The build time with every unit the data gives (days, hours, minutes, seconds).
    /// </summary>
    public static string GetBuildTimeStringCn(LogicalBuildingData buildingData, int level)
    {
        if (buildingData == null || level < 1 || level > buildingData.GetMaxLevel())
        {
            return string.Empty;
        }
        int seconds = GetBuildTimeInSeconds(buildingData.TypeID, level);
        int days = seconds / (24 * SecondsPerHour);
        int hours = seconds % (24 * SecondsPerHour) / SecondsPerHour;
        int minutes = seconds % SecondsPerHour / 60;
        int restSeconds = seconds % 60;
        List<string> parts = new List<string>();
        if (days > 0)
            parts.Add(days + L10NUtil.GetText("TID_TIME_DAYS"));
        if (hours > 0)
            parts.Add(hours + L10NUtil.GetText("TID_TIME_HOURS"));
        if (minutes > 0)
            parts.Add(minutes + L10NUtil.GetText("TID_TIME_MINS"));
        if (restSeconds > 0 || parts.Count == 0)
            parts.Add(restSeconds + L10NUtil.GetText("TID_TIME_SECS"));
        return string.Join(" ", parts.ToArray());
    }

    #endregion

    #region Resource changes of the home's operations (client prediction)

    private static CSTxResDelta NewResDelta(EResourceType type, int delta)
    {
        CSTxResDelta resDelta = new CSTxResDelta();
        resDelta.res_type = (int)type;
        resDelta.res_delta = delta;
        return resDelta;
    }

    /// <summary>
    /// Creating or upgrading a building to the level pays its cost; an instant finish pays the cost
    /// and the time in diamonds; buying the missing resources pays what the player lacks in diamonds.
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaForBuildingOperation(int typeID, int level, bool instantFinish, bool buyMissingRes = false)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        // An instant finish pays every resource of the cost in diamonds as well as the time, as the
        // upgrade window prices it (NormalBuildingUpgradeWindow); bought, the missing resources are
        // paid in diamonds as the diamond window prices them, and the rest of the cost as it is.
        List<ShortageOfResource> allInDiamonds = new List<ShortageOfResource>();
        foreach (KeyValuePair<EResourceType, int> cost in GetBuildingCost(typeID, level))
        {
            if (instantFinish)
            {
                allInDiamonds.Add(new ShortageOfResource(cost.Key, cost.Value, cost.Value));
            }
            else if (buyMissingRes && GetPlayerResourceCount(cost.Key) < cost.Value)
            {
                int held = GetPlayerResourceCount(cost.Key);
                allInDiamonds.Add(new ShortageOfResource(cost.Key, cost.Value, cost.Value - held));
                deltas.Add(NewResDelta(cost.Key, -held));
            }
            else
            {
                deltas.Add(NewResDelta(cost.Key, -cost.Value));
            }
        }
        if (instantFinish || allInDiamonds.Count > 0)
        {
            int seconds = instantFinish ? GetBuildTimeInSeconds(typeID, level) : 0;
            int diamonds = GetDiamondNumForTime(seconds, seconds) + GetDiamondNumForShortageOfResource(allInDiamonds);
            if (diamonds > 0)
            {
                deltas.Add(NewResDelta(EResourceType.Diamond, -diamonds));
            }
        }
        return deltas;
    }

    /// <summary>
    /// Ending a building's creating: an instant finish pays the time left in diamonds; a stop gives
    /// back the share of the level's cost that the cancel window tells (StopCreatingUpdatingWindow);
    /// a natural end changes nothing.
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaListForEndCreatingBuilding(int uniqueIndex, int endMethod)
    {
        return GetResDeltaForEndBuildingOperation(uniqueIndex, 1, endMethod);
    }

    public static List<CSTxResDelta> GetResDeltaListForEndUpgradingBuilding(int uniqueIndex, int targetLevel, int endMethod)
    {
        return GetResDeltaForEndBuildingOperation(uniqueIndex, targetLevel, endMethod);
    }

    private static List<CSTxResDelta> GetResDeltaForEndBuildingOperation(int uniqueIndex, int level, int endMethod)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        LogicalBuilding building = GetBuildingByIndex(uniqueIndex);
        if (endMethod == (int)EndOperateBuildingType.ECBT_InstantFinish)
        {
            int diamonds = GetDiamondNumForTime(building, false);
            if (diamonds > 0)
            {
                deltas.Add(NewResDelta(EResourceType.Diamond, -diamonds));
            }
        }
        else if (endMethod == (int)EndOperateBuildingType.ECBT_Stop && building != null)
        {
            foreach (KeyValuePair<EResourceType, int> cost in GetBuildingCost(building.data, level))
            {
                deltas.Add(NewResDelta(cost.Key, cost.Value * StopCreatingUpdatingWindow.ReturnResPercent / 100));
            }
        }
        return deltas;
    }

    /// <summary>
    /// Removing an obstacle pays its clear cost ("amount" or "type,amount" in the data, gold when
    /// no type is given).
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaForRemoveObstacle(int typeID)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        LogicalObstaclesData obstacleData = LogicalData.GetObstacleData(typeID);
        if (obstacleData == null)
        {
            return deltas;
        }
        string clearCost = null;
        int cost = 0;
        if (obstacleData.GetStringValue(LogicalObstaclesData.ClearCostKey, ref clearCost))
        {
            int[] values = null;
            StringUtil.CommaSeparatedStringToIntArray(clearCost, out values);
            if (values != null && values.Length >= 2)
            {
                deltas.Add(NewResDelta((EResourceType)values[0], -values[1]));
            }
            else if (values != null && values.Length == 1)
            {
                cost = values[0];
            }
        }
        else
        {
            obstacleData.GetIntValue(LogicalObstaclesData.ClearCostKey, ref cost);
        }
        if (cost > 0)
        {
            deltas.Add(NewResDelta(EResourceType.Gold, -cost));
        }
        // The obstacle's loot comes with its removal (the spade window checks the storage's room).
        int lootCount = 0;
        string lootResource = null;
        obstacleData.GetIntValue(LogicalObstaclesData.LootCountKey, ref lootCount);
        obstacleData.GetStringValue(LogicalObstaclesData.LootResourceKey, ref lootResource);
        int lootType = LogicalTypes.ResourceNameToID(lootResource);
        if (lootType >= 0 && lootCount > 0)
        {
            deltas.Add(NewResDelta((EResourceType)lootType, lootCount));
        }
        return deltas;
    }

    /// <summary>
    /// Pays a cost in one resource; bought, what the player lacks of it is paid in diamonds as the
    /// diamond window prices it, and the rest as it is.
    /// </summary>
    private static void AddCost(List<CSTxResDelta> deltas, EResourceType type, int cost, bool buyMissingRes)
    {
        int held = GetPlayerResourceCount(type);
        if (buyMissingRes && held < cost)
        {
            List<ShortageOfResource> shortage = new List<ShortageOfResource>();
            shortage.Add(new ShortageOfResource(type, cost, cost - held));
            deltas.Add(NewResDelta(type, -held));
            deltas.Add(NewResDelta(EResourceType.Diamond, -GetDiamondNumForShortageOfResource(shortage)));
            return;
        }
        deltas.Add(NewResDelta(type, -cost));
    }

    /// <summary>
    /// Filling transporters pays the gold of the soldiers trained; a change of troop type pays only
    /// what the new troop is worth above the old one; bought, the missing gold is paid in diamonds.
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaListForProduceTroop(List<CSProduceTroopReqItem> prods, bool buyMissingRes = false)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        if (prods == null)
        {
            return deltas;
        }
        int gold = 0;
        foreach (CSProduceTroopReqItem item in prods)
        {
            if (item.is_hero)
            {
                continue;
            }
            int cost = GetTrainGoldForSoldier((EUnitTypeID)item.data, item.prod_num);
            if (item.change)
            {
                TransporterInfo transporterInfo = DataManager.Instance.GetTransporterInfoByIndex(item.boat_index);
                if (transporterInfo != null && transporterInfo.TroopData != null)
                {
                    cost -= GetTrainGoldForSoldier(transporterInfo.TroopData.SoldierType, transporterInfo.TroopData.SoldierNum);
                }
            }
            gold += Math.Max(cost, 0);
        }
        if (gold > 0)
        {
            AddCost(deltas, EResourceType.Gold, gold, buyMissingRes);
        }
        return deltas;
    }

    /// <summary>
    /// Finishing the training at once pays the training time left in diamonds.
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaListForEndProduceTroop(List<int> boatIndexes, int endMethod)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        if (boatIndexes == null || endMethod != (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT)
        {
            return deltas;
        }
        uint now = OnlineClient.Instance.GetServerTime();
        int diamonds = 0;
        foreach (int boatIndex in boatIndexes)
        {
            TransporterInfo transporterInfo = DataManager.Instance.GetTransporterInfoByIndex(boatIndex);
            if (transporterInfo != null && transporterInfo.TroopData != null && transporterInfo.TroopData.IsTraining)
            {
                LogicalTroopData troop = transporterInfo.TroopData;
                float remaining = troop.TrainEndTime > now ? (float)(troop.TrainEndTime - now) : 0f;
                diamonds += GetDiamondNumForTime(remaining, troop.TrainTotalTime);
            }
        }
        if (diamonds > 0)
        {
            deltas.Add(NewResDelta(EResourceType.Diamond, -diamonds));
        }
        return deltas;
    }

    /// <summary>
    /// Researching pays the gold of the next level (bought, the missing gold in diamonds); an
    /// instant research pays its time and its gold in diamonds instead.
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaListForResearchUpgrade(int researchID, bool instantFinish, bool buyMissingRes = false)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        ResearchUpgradeInfo info = DataManager.Instance.GetResearchUpgradeInfoByID((EUnitTypeID)researchID);
        if (info == null || info.researchInfo == null)
        {
            return deltas;
        }
        if (instantFinish)
        {
            int diamonds = GetDiamondForInstantUpgrade(info);
            if (diamonds > 0)
            {
                deltas.Add(NewResDelta(EResourceType.Diamond, -diamonds));
            }
        }
        else
        {
            int gold = info.GetUpgradeGoldCost(info.researchInfo.CurrentLevel);
            if (gold > 0)
            {
                AddCost(deltas, EResourceType.Gold, gold, buyMissingRes);
            }
        }
        return deltas;
    }

    /// <summary>
    /// Finishing a research at once pays the research time left in diamonds.
    /// </summary>
    public static List<CSTxResDelta> GetResDeltaListForEndResearchUpgrade(int researchID, int endMethod)
    {
        List<CSTxResDelta> deltas = new List<CSTxResDelta>();
        if (endMethod != (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT)
        {
            return deltas;
        }
        ResearchUpgradeInfo info = DataManager.Instance.GetResearchUpgradeInfoByID((EUnitTypeID)researchID);
        if (info != null && info.researchInfo != null && info.researchInfo.IsUpgrading)
        {
            uint now = OnlineClient.Instance.GetServerTime();
            uint endTime = info.researchInfo.UpgradeEndTime;
            float remaining = endTime > now ? (float)(endTime - now) : 0f;
            int diamonds = GetDiamondNumForTime(remaining, info.researchInfo.UpgradeTotalTime);
            if (diamonds > 0)
            {
                deltas.Add(NewResDelta(EResourceType.Diamond, -diamonds));
            }
        }
        return deltas;
    }

    /// <summary>
    /// Takes the removed obstacle out of the home.
    /// </summary>
    public static void RemoveObstacle(int typeID, int x, int y)
    {
        if (Game == null || Game.GameObstacleList == null)
        {
            return;
        }
        for (int i = 0; i < Game.GameObstacleList.Count; i++)
        {
            LogicalObstacle obstacle = Game.GameObstacleList[i];
            if (obstacle.data == typeID && obstacle.x == x && obstacle.y == y)
            {
                obstacle.SetupBlocking(false);
                Game.GameObstacleList.RemoveAt(i);
                Obstacle sceneObstacle = UnitManager.GetObstacleFromLogicalObstacle(obstacle);
                if (sceneObstacle != null)
                {
                    UnitManager.obstacleList.Remove(sceneObstacle);
                    UnitManager.DestroyUnit(sceneObstacle.gameObject);
                }
                return;
            }
        }
    }

    #endregion

    #region Troops

    /// <summary>
    /// The troop info of a soldier type (its research level) or of a hero (its own level).
    /// </summary>
    public static TroopInfo GetSoldierInfoByType(EUnitTypeID soldierType)
    {
        SoldierUpgradeInfo soldierInfo = DataManager.Instance.GetResearchUpgradeInfoByID(soldierType) as SoldierUpgradeInfo;
        if (soldierInfo != null && soldierInfo.soldierData != null && !(soldierInfo.researchInfo is HeroResearchInfo))
        {
            return new TroopInfo(soldierInfo.soldierData, 0, false, soldierInfo.researchInfo);
        }
        HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID((int)soldierType);
        if (heroInfo != null)
        {
            return new TroopInfo(heroInfo.HeroData ?? LogicalData.GetSoldierData((int)soldierType), heroInfo.Level, heroInfo.HasBeenRecruited);
        }
        LogicalSoldierData soldierData = LogicalData.GetSoldierData((int)soldierType);
        return soldierData != null ? new TroopInfo(soldierData, 1) : null;
    }

    private static int GetTroopLevel(TroopInfo troopInfo)
    {
        return Math.Max(troopInfo.GetLevel(), 1);
    }

    /// <summary>
    /// The space a transporter of the level holds.
    /// </summary>
    public static int GetTransporterCapacity(int transporterLevel)
    {
        LogicalTransporterLevelData transporterData = LogicalData.GetTransporterData();
        return transporterData != null && transporterLevel >= 1 ? transporterData.GetUnitCapacity(transporterLevel) : 0;
    }

    /// <summary>
    /// How many soldiers of the type fill a transporter of the level: its space over the space
    /// one soldier takes. A hero alone fills a transporter.
    /// </summary>
    public static int GetSoldierCapacityForTransporter(int transporterLevel, EUnitTypeID soldierType)
    {
        if (LogicalTypes.IsHero((int)soldierType))
        {
            return 1;
        }
        TroopInfo troopInfo = GetSoldierInfoByType(soldierType);
        if (troopInfo == null || troopInfo.soldierData == null)
        {
            return 0;
        }
        int unitSpace = troopInfo.soldierData.GetUnitSpace(GetTroopLevel(troopInfo));
        if (unitSpace <= 0)
        {
            return 0;
        }
        return GetTransporterCapacity(transporterLevel) / unitSpace;
    }

    /// <summary>
    /// The gold of training soldierNum soldiers of the type at their research level.
    /// </summary>
    public static int GetTrainGoldForSoldier(EUnitTypeID soldierType, int soldierNum)
    {
        if (soldierNum <= 0)
        {
            return 0;
        }
        TroopInfo troopInfo = GetSoldierInfoByType(soldierType);
        if (troopInfo == null || troopInfo.soldierData == null)
        {
            return 0;
        }
        int level = GetTroopLevel(troopInfo);
        if (troopInfo.IsHeroInfo())
        {
            LogicalHeroLevelBoostData heroData = LogicalData.GetHeroLevelDataByHeroID((int)soldierType);
            return heroData != null ? heroData.GetTrainingCost(level) * soldierNum : 0;
        }
        return troopInfo.soldierData.GetTrainingCost(level) * soldierNum;
    }

    /// <summary>
    /// The seconds of training soldierNum soldiers of the type, one after the other.
    /// </summary>
    public static int GetTrainTimeForSoldier(EUnitTypeID soldierType, int soldierNum)
    {
        if (soldierNum <= 0)
        {
            return 0;
        }
        TroopInfo troopInfo = GetSoldierInfoByType(soldierType);
        if (troopInfo == null || troopInfo.soldierData == null)
        {
            return 0;
        }
        int level = GetTroopLevel(troopInfo);
        if (troopInfo.IsHeroInfo())
        {
            LogicalHeroLevelBoostData heroData = LogicalData.GetHeroLevelDataByHeroID((int)soldierType);
            return heroData != null ? heroData.GetTrainingTime(level) * soldierNum : 0;
        }
        return troopInfo.soldierData.GetTrainingTime(level) * soldierNum;
    }

    /// <summary>
    /// Whether the player's gold pays for loading soldierNum soldiers of the type in place of
    /// oldSoldierNum of the old type (only what the new troop is worth above the old one).
    /// </summary>
    public static bool IsResourceEnoughForTrainingSoldier(EUnitTypeID soldierType, int soldierNum, EUnitTypeID oldSoldierType, int oldSoldierNum)
    {
        int cost = GetTrainGoldForSoldier(soldierType, soldierNum) - GetTrainGoldForSoldier(oldSoldierType, oldSoldierNum);
        return cost <= GetPlayerResourceCount(EResourceType.Gold);
    }

    /// <summary>
    /// The place of a transporter among the transporters that wait in line at the beach (hero
    /// transporters have their own berth).
    /// </summary>
    public static int GetTransporterOrderByTransporterIndex(int transporterIndex)
    {
        int order = 0;
        if (Game != null && Game.LogicalTransporters != null)
        {
            foreach (LogicalTransporter transporter in Game.LogicalTransporters)
            {
                if (!(transporter is LogicalHeroTransporter) && transporter.TransporterIndex < transporterIndex)
                {
                    order++;
                }
            }
        }
        return order;
    }

    /// <summary>
    /// The berth of the transporter in that place: the transporters' sockets in the data (grid x
    /// in X, grid y in Z); a zero vector when there is none.
    /// </summary>
    public static vector GetTransporterPositionByIndex(int order)
    {
        List<vector> berths = LogicalData.GetSocket((int)EUnitTypeID.Boat, 0);
        if (berths == null || order < 0 || order >= berths.Count)
        {
            return new vector(0, 0, 0);
        }
        return berths[order];
    }

    #endregion

    #region Research

    public static string GetResearchItemMaxLevelTipsTID(ResearchUpgradeInfo info)
    {
        if (info is SoldierUpgradeInfo)
        {
            return "TID_TROOP_MAX_LEVEL_REACHED";
        }
        if (info is SkillUpgradeInfo)
        {
            return "TID_SKILL_MAX_LEVEL_REACHED";
        }
        return "TID_RESEARCH_MAX_LEVEL_REACHED";
    }

    /// <summary>
    /// The rows a research's upgrade shows: each value now and what the next level adds.
    /// </summary>
    public static List<ItemAttributeInfo> GetAttributeListForResearchItemUpgrade(ResearchUpgradeInfo info)
    {
        List<ItemAttributeInfo> list = new List<ItemAttributeInfo>();
        if (info == null || info.researchInfo == null)
        {
            return list;
        }
        int level = info.researchInfo.CurrentLevel;
        SoldierUpgradeInfo soldierInfo = info as SoldierUpgradeInfo;
        if (soldierInfo != null && soldierInfo.soldierData != null)
        {
            LogicalSoldierData data = soldierInfo.soldierData;
            AddAttribute(list, L10NUtil.DamagePerShot, "icon_res_damage", data.GetDamage(level), data.GetDamage(level + 1));
            AddAttribute(list, L10NUtil.HitPoints, "icon_res_hp", data.GetHitPoints(level), data.GetHitPoints(level + 1));
            return list;
        }
        TrapUpgradeInfo trapInfo = info as TrapUpgradeInfo;
        if (trapInfo != null && trapInfo.trapData != null)
        {
            AddAttribute(list, L10NUtil.DamagePerShot, "icon_res_damage", trapInfo.trapData.GetDamage(level), trapInfo.trapData.GetDamage(level + 1));
            return list;
        }
        SkillUpgradeInfo skillInfo = info as SkillUpgradeInfo;
        if (skillInfo != null && skillInfo.skillData != null)
        {
            AddAttribute(list, L10NUtil.DamagePerShot, "icon_res_damage", skillInfo.skillData.GetDamage(level), skillInfo.skillData.GetDamage(level + 1));
        }
        return list;
    }

    private static void AddAttribute(List<ItemAttributeInfo> list, string name, string icon, int current, int next)
    {
        int bonus = next - current;
        list.Add(new ItemAttributeInfo(name, icon, current.ToString(), bonus > 0 ? string.Format("+{0}", bonus) : string.Empty));
    }

    /// <summary>
    /// The rows a research's info shows at its level; isBoost tells that some value is above the
    /// data's (a hero's boost on the troops).
    /// </summary>
    public static List<ItemAttributeInfo> GetAttributeListForResearchItemInfo(ResearchUpgradeInfo info, out bool isBoost)
    {
        isBoost = false;
        List<ItemAttributeInfo> list = new List<ItemAttributeInfo>();
        if (info == null || info.researchInfo == null)
        {
            return list;
        }
        SoldierUpgradeInfo soldierInfo = info as SoldierUpgradeInfo;
        if (soldierInfo != null && soldierInfo.soldierData != null)
        {
            return GetAttributeListForTroopInfo(new TroopInfo(soldierInfo.soldierData, 0, false, soldierInfo.researchInfo), out isBoost);
        }
        int level = info.researchInfo.CurrentLevel;
        TrapUpgradeInfo trapInfo = info as TrapUpgradeInfo;
        if (trapInfo != null && trapInfo.trapData != null)
        {
            list.Add(new ItemAttributeInfo(L10NUtil.DamagePerShot, "icon_res_damage", trapInfo.trapData.GetDamage(level).ToString(), string.Empty));
        }
        SkillUpgradeInfo skillInfo = info as SkillUpgradeInfo;
        if (skillInfo != null && skillInfo.skillData != null)
        {
            list.Add(new ItemAttributeInfo(L10NUtil.DamagePerShot, "icon_res_damage", skillInfo.skillData.GetDamage(level).ToString(), string.Empty));
        }
        return list;
    }

    /// <summary>
    /// A troop's rows: damage and hit points at its level, with the boost of the heroes on the
    /// transporters; isBoost tells that a boost applies.
    /// </summary>
    public static List<ItemAttributeInfo> GetAttributeListForTroopInfo(TroopInfo troopInfo, out bool isBoost)
    {
        isBoost = false;
        List<ItemAttributeInfo> list = new List<ItemAttributeInfo>();
        if (troopInfo == null || troopInfo.soldierData == null)
        {
            return list;
        }
        int damage = troopInfo.GetDamage();
        int hitPoints = troopInfo.GetHitPoints();
        if (!troopInfo.IsHeroInfo())
        {
            double damageBoost = 0;
            double hitPointBoost = 0;
            foreach (HeroInfo hero in DataManager.Instance.GetHeroInfoListByTransporter(true))
            {
                damageBoost += HeroNumericalUtils.GetTroopDamageBoost(hero);
                hitPointBoost += HeroNumericalUtils.GetTroopHpBoost(hero);
            }
            int damageBonus = (int)(damage * damageBoost);
            int hitPointBonus = (int)(hitPoints * hitPointBoost);
            isBoost = damageBonus > 0 || hitPointBonus > 0;
            list.Add(new ItemAttributeInfo(L10NUtil.DamagePerShot, "icon_res_damage", damage.ToString(), damageBonus > 0 ? string.Format("+{0}", damageBonus) : string.Empty));
            list.Add(new ItemAttributeInfo(L10NUtil.HitPoints, "icon_res_hp", hitPoints.ToString(), hitPointBonus > 0 ? string.Format("+{0}", hitPointBonus) : string.Empty));
            return list;
        }
        list.Add(new ItemAttributeInfo(L10NUtil.DamagePerShot, "icon_res_damage", damage.ToString(), string.Empty));
        list.Add(new ItemAttributeInfo(L10NUtil.HitPoints, "icon_res_hp", hitPoints.ToString(), string.Empty));
        return list;
    }

    /// <summary>
    /// What the headquarters level newly allows: the buildings whose allowed count rises (with how
    /// many more) and the researches it unlocks.
    /// </summary>
    public static List<UnlockItemInfo> GetUnlockItemInfoList(int townHallLevel)
    {
        List<UnlockItemInfo> list = new List<UnlockItemInfo>();
        if (LogicalData.GlobalBuildingDatabase != null)
        {
            foreach (KeyValuePair<int, LogicalBuildingData> pair in LogicalData.GlobalBuildingDatabase)
            {
                int typeID = pair.Key;
                if (typeID == (int)EUnitTypeID.HQ)
                {
                    continue;
                }
                int before = GetPlayerBuildingMaxCount(typeID, townHallLevel - 1);
                int after = GetPlayerBuildingMaxCount(typeID, townHallLevel);
                if (after > before)
                {
                    list.Add(new UnlockItemInfo(typeID, after - before, true, before == 0,
                        L10NUtil.GetText(pair.Value.GetNameL10nKey(1)), L10NUtil.GetText(pair.Value.GetInfoL10nKey(1))));
                }
            }
        }
        list.AddRange(GetUnlockResearchInfo(townHallLevel));
        return list;
    }

    public static List<UnlockItemInfo> GetUnlockResearchInfo(int townHallLevel)
    {
        List<UnlockItemInfo> list = new List<UnlockItemInfo>();
        foreach (ResearchUpgradeInfo info in DataManager.Instance.GetResearchUpgradeInfoList())
        {
            if (info.GetUnlockTownHallLevel() == townHallLevel)
            {
                list.Add(new UnlockItemInfo((int)info.id, 1, false, true,
                    L10NUtil.GetText(info.GetItemNameTIDKey()), L10NUtil.GetText(info.GetInfoTIDKey())));
            }
        }
        return list;
    }

    #endregion

    #region Damage

    /// <summary>
    /// Continuous-fire defences (their data gives a damage over five seconds) show damage per
    /// second rather than per shot.
    /// </summary>
    public static bool IsShouldShowDamagePerSecondBuilding(LogicalUnit unit)
    {
        if (unit == null)
        {
            return false;
        }
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(unit.data);
        return buildingData != null && unit.lvl >= 1 && unit.lvl <= buildingData.GetMaxLevel()
            && buildingData.GetDamageOverFiveSeconds(unit.lvl) > 0;
    }

    /// <summary>
    /// The unit's own damage at its level, as the data gives it (per second for continuous fire).
    /// </summary>
    public static int CalculateDamageData(LogicalUnit unit)
    {
        return unit == null ? 0 : GetDamageAtLevel(unit, unit.lvl);
    }

    /// <summary>
    /// What the next level adds to the damage.
    /// </summary>
    public static int CalculateNextLevelDamageUpData(LogicalUnit unit)
    {
        return unit == null ? 0 : GetDamageAtLevel(unit, unit.lvl + 1) - GetDamageAtLevel(unit, unit.lvl);
    }

    /// <summary>
    /// What the level added to the damage of the level before.
    /// </summary>
    public static int CalculatePrevLevelDamageUpData(LogicalUnit unit)
    {
        return unit == null ? 0 : GetDamageAtLevel(unit, unit.lvl) - GetDamageAtLevel(unit, unit.lvl - 1);
    }

    private static int GetDamageAtLevel(LogicalUnit unit, int level)
    {
        if (level < 1)
        {
            return 0;
        }
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(unit.data);
        if (buildingData != null)
        {
            if (level > buildingData.GetMaxLevel())
            {
                return 0;
            }
            int damageOverFiveSeconds = buildingData.GetDamageOverFiveSeconds(level);
            return damageOverFiveSeconds > 0 ? damageOverFiveSeconds / 5 : buildingData.GetDamage(level);
        }
        LogicalTrapsData trapData = LogicalData.GetTrapData(unit.data);
        if (trapData != null)
        {
            return level <= trapData.GetMaxLevel() ? trapData.GetDamage(level) : 0;
        }
        LogicalSoldierData soldierData = LogicalData.GetSoldierData(unit.data);
        if (soldierData != null)
        {
            return level <= soldierData.GetLevelCount() ? soldierData.GetDamage(level) : 0;
        }
        return 0;
    }

    #endregion

    #region Resources

    public static int GetPlayerResourceCount(EResourceType type)
    {
        return DataManager.Instance.resourceData.GetResourceCount(type);
    }

    /// <summary>
    /// A building level's storage of one resource (its "MaxStoredResource" lists the four basic
    /// resources in order).
    /// </summary>
    public static void GetBuildingMaxResouceStorage(int typeID, int level, int resType, ref int storage)
    {
        storage = 0;
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData == null || level < 1 || level > buildingData.GetMaxLevel())
        {
            return;
        }
        int[] values = null;
        StringUtil.CommaSeparatedStringToIntArray(buildingData.GetMaxStoredResource(level), out values);
        if (values != null && resType >= 0 && resType < values.Length)
        {
            storage = values[resType];
        }
    }

    public static void GetBuildingResourceProtectionPercent(int typeID, int level, ref int percent)
    {
        percent = 0;
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData != null && level >= 1 && level <= buildingData.GetMaxLevel())
        {
            percent = buildingData.GetResourceProtectionPercent(level);
        }
    }

    /// <summary>
    /// What a producing building makes at the level: the resource, how much an hour and how much
    /// it holds until collected.
    /// </summary>
    public static void GetBuildingResourceProductionInfo(int typeID, int level, ref int resType, ref int perHour, ref int max)
    {
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData == null || level < 1 || level > buildingData.GetMaxLevel())
        {
            return;
        }
        resType = buildingData.GetProducesResource();
        perHour = buildingData.GetResourcePerHour(level);
        max = buildingData.GetResourceMax(level);
    }

    public static void GetProduceResourceType(int typeID, ref int resType)
    {
        if (LogicalTypes.CanProduceResource(typeID))
        {
            LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
            if (buildingData != null)
            {
                resType = buildingData.GetProducesResource();
            }
        }
    }

    /// <summary>
    /// The home's buildings that count for storage and production: standing, not previewed and
    /// not still being created.
    /// </summary>
    private static IEnumerable<LogicalBuilding> GetStandingBuildings()
    {
        if (Game == null || Game.BuildingList == null)
        {
            yield break;
        }
        foreach (LogicalBuilding building in Game.BuildingList)
        {
            if (!building.IsPreviewState && !building.InBuildingProcess())
            {
                yield return building;
            }
        }
    }

    /// <summary>
    /// How much of a resource the home's buildings can store in all.
    /// </summary>
    public static int GetPlayerResourceStorageCapacity(int resType)
    {
        int capacity = 0;
        foreach (LogicalBuilding building in GetStandingBuildings())
        {
            int storage = 0;
            GetBuildingMaxResouceStorage(building.data, building.lvl, resType, ref storage);
            capacity += storage;
        }
        return capacity;
    }

    /// <summary>
    /// How much of a resource is safe from looting: each building protects its percentage of what
    /// it stores.
    /// </summary>
    public static int GetPlayerResourceProtectedCount(int resType)
    {
        int protectedCount = 0;
        foreach (LogicalBuilding building in GetStandingBuildings())
        {
            int percent = 0;
            GetBuildingResourceProtectionPercent(building.data, building.lvl, ref percent);
            if (percent <= 0)
            {
                continue;
            }
            Pair<int, int> storageInfo = building.GetStorageInfo(resType);
            if (storageInfo != null && storageInfo.first > 0)
            {
                protectedCount += storageInfo.first * percent / 100;
            }
        }
        return protectedCount;
    }

    /// <summary>
    /// What the home's producing buildings make of a resource in an hour.
    /// </summary>
    public static int GetPlayerResourcePerHourAtPlayerbase(int resType)
    {
        int perHour = 0;
        foreach (LogicalBuilding building in GetStandingBuildings())
        {
            int buildingResType = -1;
            int buildingPerHour = 0;
            int max = 0;
            if (!LogicalTypes.CanProduceResource(building.data))
            {
                continue;
            }
            GetBuildingResourceProductionInfo(building.data, building.lvl, ref buildingResType, ref buildingPerHour, ref max);
            if (buildingResType == resType)
            {
                perHour += buildingPerHour;
            }
        }
        return perHour;
    }

    /// <summary>
    /// A resource's production an hour: the home's buildings (generatePerHour), the world's boats
    /// and villages (freeGenPerHour) and the heroes' boost on the home's (techGenPerHour); the sum
    /// is returned.
    /// </summary>
    public static int GetPlayerResourceProduction(int resType, ref int generatePerHour, ref int freeGenPerHour, ref int techGenPerHour)
    {
        generatePerHour = GetPlayerResourcePerHourAtPlayerbase(resType);
        Resource resource = DataManager.Instance.resourceData.GetResource(resType, false);
        freeGenPerHour = resource != null ? (int)(resource.boatProductPerHour + resource.villageProductPerHour) : 0;
        double boost = 0;
        foreach (HeroInfo hero in DataManager.Instance.GetHeroInfoListByTransporter(true))
        {
            boost += HeroNumericalUtils.GetResourceBoost(hero, resType);
        }
        techGenPerHour = (int)(generatePerHour * boost);
        return generatePerHour + freeGenPerHour + techGenPerHour;
    }

    /// <summary>
    /// Spreads the player's count of a resource over the buildings that store it, each in
    /// proportion to its storage (what is left over goes to the first ones).
    /// </summary>
    public static void AllocateResourceToResourceBuilding(int resType, int count)
    {
        List<Pair<int, int>> storages = new List<Pair<int, int>>();
        int totalCapacity = 0;
        foreach (LogicalBuilding building in GetStandingBuildings())
        {
            Pair<int, int> storageInfo = building.GetStorageInfo(resType);
            if (storageInfo != null && storageInfo.second > 0)
            {
                storages.Add(storageInfo);
                totalCapacity += storageInfo.second;
            }
        }
        if (totalCapacity <= 0)
        {
            return;
        }
        int toAllocate = Mathf.Clamp(count, 0, totalCapacity);
        int allocated = 0;
        foreach (Pair<int, int> storage in storages)
        {
            storage.first = (int)((long)toAllocate * storage.second / totalCapacity);
            allocated += storage.first;
        }
        foreach (Pair<int, int> storage in storages)
        {
            if (allocated >= toAllocate)
            {
                break;
            }
            int extra = Math.Min(storage.second - storage.first, toAllocate - allocated);
            storage.first += extra;
            allocated += extra;
        }
    }

    /// <summary>
    /// What a producing building has made since it was last collected: what was left plus an
    /// hour's rate over the time, no more than it holds.
    /// </summary>
    public static int CalcCollectResourceCountFromHome(uint deltaSeconds, int unCollectNum, int perHour, int max, int resType)
    {
        long count = unCollectNum + (long)deltaSeconds * perHour / SecondsPerHour;
        if (max > 0 && count > max)
        {
            count = max;
        }
        return (int)Math.Max(count, 0);
    }

    /// <summary>
    /// The coins a civil hero's transporter has made since last collected.
    /// </summary>
    public static int CalcCollectCurrencyCount(uint deltaSeconds, uint unCollectNum, LogicalTroopData troopData, int max)
    {
        if (troopData == null || !troopData.IsHero || troopData.IsTraining || troopData.SoldierNum <= 0)
        {
            return (int)unCollectNum;
        }
        int perHour = HeroNumericalUtils.GetHeroCurrencyCount(DataManager.Instance.GetHeroInfoByID((int)troopData.SoldierType));
        return CalcCollectResourceCountFromHome(deltaSeconds, (int)unCollectNum, perHour, max, (int)EResourceType.Currency);
    }

    /// <summary>
    /// What the world's boats hold of a resource: what was left plus their hourly yield over the
    /// time, no more than they carry.
    /// </summary>
    public static int CalcCollectResourceCountFromWorld(uint increaseSeconds, int unCollectNum, int perHour, int capacity)
    {
        long count = unCollectNum + (long)increaseSeconds * perHour / SecondsPerHour;
        if (capacity > 0 && count > capacity)
        {
            count = capacity;
        }
        return (int)Math.Max(count, 0);
    }

    public static int GetCollectResourceCountFromWorld(int resType, uint serverTime)
    {
        return DataManager.Instance.resourceData.GetCollectResourceCountFromWorld(resType, serverTime);
    }

    public static int GetResourceCollectIntervalSecs()
    {
        return DefaultResourceCollectIntervalSecs;
    }

    /// <summary>
    /// The seconds a building of the rate takes to make enough to be worth collecting (a day when
    /// it makes nothing).
    /// </summary>
    public static int GetCollectResourceMinTime(int perHour)
    {
        if (perHour <= 0)
        {
            return 24 * SecondsPerHour;
        }
        return (int)Math.Ceiling((MinCollectableCount + 1) * (double)SecondsPerHour / perHour);
    }

    /// <summary>
    /// Tells every home building to show or hide its collect icon after a change of resources.
    /// </summary>
    public static void CheckResourceCollectState()
    {
        if (Game == null || Game.BuildingList == null)
        {
            return;
        }
        foreach (LogicalBuilding building in Game.BuildingList)
        {
            if (building.CanProduceResource())
            {
                building.OnCheckResourceCollectState();
            }
        }
    }

    /// <summary>
    /// Gold per hour that each liberated village brings: the villages' hourly gold as the server
    /// last reported it, shared among them (Resource.villageProductPerHour).
    /// </summary>
    public static uint GetGoldIncomeFromEachLiberatedVillages(int villageType)
    {
        Resource gold = DataManager.Instance.resourceData.GetResource((int)EResourceType.Gold, false);
        return gold != null ? gold.villageProductPerHour : 0;
    }

    /// <summary>
    /// Gold to attack an island: the attack cost of the defender's level (an NPC island's own
    /// level, else the player's).
    /// </summary>
    public static int GetAttakLevelCost(int mapID)
    {
        return GetAttakLevelCost(mapID, DataManager.Instance.GetPlayerLevel());
    }

    public static int GetAttakLevelCost(int mapID, int playerLevel)
    {
        int level = playerLevel;
        LogicalNPCData npc;
        if (LogicalData.NPCDatabase != null && LogicalData.NPCDatabase.TryGetValue(mapID, out npc) && npc.level > 0)
        {
            level = npc.level;
        }
        int cost = 0;
        LogicalExperienceLevelsData data = LogicalData.GetExperienceLevelsData(level);
        if (data != null)
        {
            data.GetIntValue(LogicalExperienceLevelsData.AttackCostKey, ref cost);
        }
        return cost;
    }

    #endregion

    #region Placement

    /// <summary>
    /// Whether a building of the type fits with its corner at the grid position.
    /// </summary>
    public static bool CanCreateBuildingAt(int typeID, int x, int y)
    {
        if (Game == null)
        {
            return false;
        }
        int width;
        int height;
        GetFloorSpace(typeID, out width, out height);
        return Game.CreateBuildingPositionTest(x, y, width, height);
    }

    public static bool CanCreateBuildingAt(int typeID, Vector3 position)
    {
        int x;
        int y;
        UnityPositionToGrid(position, out x, out y);
        return CanCreateBuildingAt(typeID, x, y);
    }

    /// <summary>
    /// Whether a home building stands within the radius (in grid cells) of the position.
    /// </summary>
    public static bool HasBuildingInRadius(Vector3 position, int radius)
    {
        if (Game == null || Game.BuildingList == null)
        {
            return false;
        }
        int x;
        int y;
        UnityPositionToGrid(position, out x, out y);
        foreach (LogicalBuilding building in Game.BuildingList)
        {
            if (building.IsPreviewState)
            {
                continue;
            }
            int centerX = building.x + building.width / 2;
            int centerY = building.y + building.height / 2;
            if (Math.Abs(centerX - x) <= radius && Math.Abs(centerY - y) <= radius)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A free place for a new building of the floor space, near the headquarters first.
    /// </summary>
    public static void FindPositionForNewBuilding(out int x, out int y, int floorSpaceWidth, int floorSpaceHeight)
    {
        FindPosition(out x, out y, floorSpaceWidth, floorSpaceHeight, false);
    }

    /// <summary>
    /// A free place for a new defence: out towards the edge of the home first.
    /// </summary>
    public static void FindPositionForNewDefenseBuilding(out int x, out int y, int floorSpaceWidth, int floorSpaceHeight)
    {
        FindPosition(out x, out y, floorSpaceWidth, floorSpaceHeight, true);
    }

    private static void FindPosition(out int x, out int y, int width, int height, bool outwardFirst)
    {
        x = 0;
        y = 0;
        if (Game == null)
        {
            return;
        }
        int centerX = LogicalCore.BaseGridWidth / 2;
        int centerY = LogicalCore.BaseGridHeight / 2;
        if (Game.MainBase != null)
        {
            centerX = Game.MainBase.x;
            centerY = Game.MainBase.y;
        }
        int maxRadius = Math.Max(LogicalCore.BaseGridWidth, LogicalCore.BaseGridHeight);
        int start = outwardFirst ? maxRadius : 0;
        int step = outwardFirst ? -1 : 1;
        for (int radius = start; radius >= 0 && radius <= maxRadius; radius += step)
        {
            for (int dx = -radius; dx <= radius; dx++)
            {
                for (int dy = -radius; dy <= radius; dy++)
                {
                    if (Math.Abs(dx) != radius && Math.Abs(dy) != radius)
                    {
                        continue;
                    }
                    int testX = centerX + dx;
                    int testY = centerY + dy;
                    if (testX > 0 && testY > 0 && Game.CreateBuildingPositionTest(testX, testY, width, height))
                    {
                        x = testX;
                        y = testY;
                        return;
                    }
                }
            }
        }
    }

    private static void GetFloorSpace(int typeID, out int width, out int height)
    {
        width = 1;
        height = 1;
        LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
        if (buildingData != null)
        {
            width = buildingData.GetWidth();
            height = buildingData.GetHeight();
            return;
        }
        LogicalTrapsData trapData = LogicalData.GetTrapData(typeID);
        if (trapData != null)
        {
            width = trapData.GetWidth();
            height = trapData.GetHeight();
        }
    }

    private static void UnityPositionToGrid(Vector3 position, out int x, out int y)
    {
        LogicalCore.BaseGridPosition grid = LogicalCore.ConvertHundredfoldIntegerCoordinatesToBaseGrid(WICore.UnityCoordToHundredfoldIntCoord(position));
        x = grid.P;
        y = grid.Q;
    }

    /// <summary>
    /// After a replay in the home, every building takes back its health.
    /// </summary>
    public static void StartBuildingRecovery()
    {
        foreach (Unit unit in UnitManager.buildingList)
        {
            Building building = unit as Building;
            if (building != null && building.logicalUnit != null)
            {
                building.logicalUnit.hitpoints = building.logicalUnit.maxHitpoints;
            }
        }
    }

    /// <summary>
    /// Lets every home building check whether to show its "can upgrade" mark.
    /// </summary>
    public static void NotifyBuildingCheckShowUpgradeTips()
    {
        foreach (Unit unit in UnitManager.buildingList)
        {
            Building building = unit as Building;
            if (building != null)
            {
                building.CheckShowUpgradeTips();
            }
        }
    }

    #endregion

    #region Heroes and books

    private static List<HeroInfo> GetHeroes()
    {
        OfficersDataStorage officers = DataManager.Instance.officerData;
        return officers != null && officers.HeroInfoList != null ? officers.HeroInfoList : new List<HeroInfo>();
    }

    private static int GetPropCountByName(string propName)
    {
        if (string.IsNullOrEmpty(propName))
        {
            return 0;
        }
        return DataManager.Instance.PlayerBagData.GetPropCount((int)LogicalTypes.PropNameToPropID(propName));
    }

    public static bool IsHeroLoaded()
    {
        return DataManager.Instance.GetHeroInfoListByTransporter(true).Count > 0;
    }

    /// <summary>
    /// A hero can be recruited with the souls its recruitment asks for.
    /// </summary>
    private static bool CanHeroBeRecruited(HeroInfo hero)
    {
        if (hero == null || hero.HasBeenRecruited || hero.HeroStarData == null)
        {
            return false;
        }
        return GetPropCountByName(hero.HeroStarData.GetRecruitCostSoulName()) >= hero.HeroStarData.GetRecruitCostSoulNum();
    }

    private static bool IsOfKind(HeroInfo hero, bool general, bool civil)
    {
        return hero.IsGeneral() ? general : civil;
    }

    /// <summary>
    /// Whether a hero of the kinds (generals, civil heroes) waits to be recruited and can be.
    /// </summary>
    public static bool HeroCanBeRecuitedExists(bool general, bool civil)
    {
        foreach (HeroInfo hero in GetHeroes())
        {
            if (IsOfKind(hero, general, civil) && CanHeroBeRecruited(hero))
            {
                return true;
            }
        }
        return false;
    }

    public static bool RecruitedHeroExists(bool general, bool civil)
    {
        foreach (HeroInfo hero in GetHeroes())
        {
            if (IsOfKind(hero, general, civil) && hero.HasBeenRecruited)
            {
                return true;
            }
        }
        return false;
    }

    public static bool CivilHeroNotRecruitedCanBeRecruited()
    {
        return HeroCanBeRecuitedExists(false, true);
    }

    public static bool CivilHeroNotRecruitedCanNotBeRecruited()
    {
        foreach (HeroInfo hero in GetHeroes())
        {
            if (!hero.IsGeneral() && !hero.HasBeenRecruited && !CanHeroBeRecruited(hero))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A recruited hero rises a level below its last one, when the headquarters stands at the
    /// level the hero's level asks for and the player has the coins.
    /// </summary>
    public static bool CanHeroUpgradeLevel(HeroInfo hero, ref EHeroUpgradeLimit limitType)
    {
        limitType = EHeroUpgradeLimit.None;
        if (hero == null || !hero.HasBeenRecruited || hero.HeroBoostData == null)
        {
            return false;
        }
        if (hero.Level >= hero.HeroBoostData.GetLevelCount())
        {
            limitType = EHeroUpgradeLimit.MaxLevelLimit;
            return false;
        }
        if (DataManager.Instance.GetTownHallLevel() < hero.HeroBoostData.GetTownHallLevelLimit(hero.Level))
        {
            limitType = EHeroUpgradeLimit.TownHallLevelLimit;
            return false;
        }
        if (DataManager.Instance.PlayerBagData.Currency < hero.HeroBoostData.GetUpgradeCurrencyCost(hero.Level))
        {
            limitType = EHeroUpgradeLimit.MoneyLimit;
            return false;
        }
        return true;
    }

    /// <summary>
    /// A recruited hero gains a star below its last one with the souls and the star pieces the
    /// next star asks for.
    /// </summary>
    public static bool CanHeroUpgradeStar(HeroInfo hero, ref EHeroUpgradeLimit limitType)
    {
        limitType = EHeroUpgradeLimit.None;
        if (hero == null || !hero.HasBeenRecruited || hero.HeroStarData == null)
        {
            return false;
        }
        LogicalHeroStarData starData = hero.HeroStarData;
        if (hero.StarLevel >= starData.GetMaxStarLevel())
        {
            limitType = EHeroUpgradeLimit.StarLimit;
            return false;
        }
        if (GetPropCountByName(starData.GetUpgradeCostSoulName()) < starData.GetUpgradeCostSoulNum(hero.StarLevel))
        {
            limitType = EHeroUpgradeLimit.SoulStarLimit;
            return false;
        }
        if (GetPropCountByName(starData.GetUpgradeCostStarEquipName(hero.StarLevel)) < starData.GetUpgradeCostStarEquipNum(hero.StarLevel))
        {
            limitType = EHeroUpgradeLimit.SoulLimit;
            return false;
        }
        return true;
    }

    public static bool HeroCanUpgradeLevelExists()
    {
        EHeroUpgradeLimit limitType = EHeroUpgradeLimit.None;
        foreach (HeroInfo hero in GetHeroes())
        {
            if (CanHeroUpgradeLevel(hero, ref limitType))
            {
                return true;
            }
        }
        return false;
    }

    public static bool HeroCanUpgradeStarExists()
    {
        EHeroUpgradeLimit limitType = EHeroUpgradeLimit.None;
        foreach (HeroInfo hero in GetHeroes())
        {
            if (CanHeroUpgradeStar(hero, ref limitType))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// How many of a combining source the player has, and its name to show.
    /// </summary>
    public static void GetCombineSourceInfo(string sourceName, ref int currentNum, ref string text)
    {
        currentNum = GetPropCountByName(sourceName);
        LogicalPropBaseData propData = LogicalData.GetPropBaseDataByID((int)LogicalTypes.PropNameToPropID(sourceName));
        text = propData != null ? L10NUtil.GetText(propData.NameTID) : sourceName;
    }

    /// <summary>
    /// The talent's next book can be combined when the player does not have it yet, has every
    /// source it takes and the coins; bookID is that book.
    /// </summary>
    public static bool CanBookCombined(HeroInfo hero, HeroTalentInfo talent, ref int bookID, ref EBookCombineLimt limitType)
    {
        limitType = EBookCombineLimt.None;
        if (hero == null || talent == null)
        {
            return false;
        }
        LogicalBookData nextBook = LogicalData.GetBookDataByTypeAndLevel(talent.BookType, talent.BookLevel + 1);
        if (nextBook == null)
        {
            return false;
        }
        bookID = nextBook.ID;
        if (DataManager.Instance.PlayerBagData.GetPropCount(nextBook.ID) > 0)
        {
            limitType = EBookCombineLimt.AlreadyCominbed;
            return false;
        }
        if (nextBook.CombineSourceList != null)
        {
            foreach (CombineSource source in nextBook.CombineSourceList)
            {
                if (GetPropCountByName(source.name) < source.count)
                {
                    limitType = EBookCombineLimt.SourceLimt;
                    return false;
                }
            }
        }
        if (DataManager.Instance.PlayerBagData.Currency < nextBook.CombineCost)
        {
            limitType = EBookCombineLimt.MoneyLimit;
            return false;
        }
        return true;
    }

    /// <summary>
    /// The talent can learn its next book when the player has the book and the hero's level allows
    /// the book's level.
    /// </summary>
    public static bool CanBookLearned(HeroInfo hero, HeroTalentInfo talent)
    {
        if (hero == null || talent == null || hero.HeroBoostData == null)
        {
            return false;
        }
        LogicalBookData nextBook = LogicalData.GetBookDataByTypeAndLevel(talent.BookType, talent.BookLevel + 1);
        if (nextBook == null || DataManager.Instance.PlayerBagData.GetPropCount(nextBook.ID) <= 0)
        {
            return false;
        }
        List<HeroBookInfo> books = hero.HeroBoostData.GetHeroBookInfoList(hero.Level);
        if (books == null)
        {
            return false;
        }
        foreach (HeroBookInfo book in books)
        {
            if (book.bookTypeID == talent.BookType && nextBook.Level <= book.bookMaxLevel)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether a book of one of the hero's talents can be combined; bookID is the first such, and
    /// hasCount how many of it the player already has.
    /// </summary>
    public static bool CanHeroCombineBook(HeroInfo hero, ref int bookID, ref int hasCount)
    {
        if (hero == null || !hero.HasBeenRecruited || hero.TalentList == null)
        {
            return false;
        }
        foreach (HeroTalentInfo talent in hero.TalentList)
        {
            EBookCombineLimt limitType = EBookCombineLimt.None;
            int id = 0;
            if (CanBookCombined(hero, talent, ref id, ref limitType))
            {
                bookID = id;
                hasCount = DataManager.Instance.PlayerBagData.GetPropCount(id);
                return true;
            }
        }
        return false;
    }

    public static bool BookCanCombinedExists()
    {
        int bookID = 0;
        int heroID = 0;
        return BookCanCombinedExists(ref bookID, ref heroID);
    }

    /// <summary>
    /// Whether any recruited hero has a book to combine; bookID and heroID name the first one.
    /// </summary>
    public static bool BookCanCombinedExists(ref int bookID, ref int heroID)
    {
        foreach (HeroInfo hero in GetHeroes())
        {
            int hasCount = 0;
            if (CanHeroCombineBook(hero, ref bookID, ref hasCount))
            {
                heroID = hero.ID;
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Sounds and effects

    private static MusicManager Music
    {
        get { return GameClient.Instance.ClientMusicManager; }
    }

    private static void PlayUISound(FMODAsset asset)
    {
        if (asset != null)
        {
            GameObjectUtil.PlayUISound(asset);
        }
    }

    public static void PlayCommonButtonClickedSound()
    {
        if (Music != null)
            PlayUISound(Music.commonButtonClickClipAsset);
    }

    public static void PlayCloseButtonClickedSound()
    {
        if (Music != null)
            PlayUISound(Music.closeButtonClickSoundAsset);
    }

    public static void PlaySwitchButtonClickedSound()
    {
        if (Music != null)
            PlayUISound(Music.switchButtonClickSoundAsset);
    }

    public static void PlayUnitPlacementSound()
    {
        if (Music != null)
            PlayUISound(Music.unitPlacementAsset);
    }

    public static void PlayUnitCreatedSound()
    {
        if (Music != null)
            PlayUISound(Music.unitCreatedAsset);
    }

    public static void PlayUnitUpgradedSound()
    {
        if (Music != null)
            PlayUISound(Music.unitUpgradedAsset);
    }

    /// <summary>
    /// Trees and stones sound their own way when tapped.
    /// </summary>
    public static void PlayUnitSelectedSound(Unit unit)
    {
        if (Music == null)
        {
            return;
        }
        if (unit is Tree)
            PlayUISound(Music.treeSelectedAsset);
        else if (unit is Obstacle)
            PlayUISound(Music.stoneSelectedAsset);
        else
            PlayUISound(Music.unitSelectedAsset);
    }

    /// <summary>
    /// How many icons fly for a gain: more for larger gains (the magnitude scales it), at most
    /// MaxEffectCount when clamped.
    /// </summary>
    public static int GetEffectCountByNumericalValue(int value, bool clamp, float magnitude = 1.0f)
    {
        if (value <= 0)
        {
            return 0;
        }
        int count = Math.Max(1, (int)(Math.Log10(value) * 3 * magnitude));
        return clamp ? Math.Min(count, MaxEffectCount) : count;
    }

    public static Color GetResourceTextColorByType(EResourceType type)
    {
        switch (type)
        {
            case EResourceType.Gold:
                return new Color(1f, 0.85f, 0.2f);
            case EResourceType.Wood:
                return new Color(0.8f, 0.55f, 0.3f);
            case EResourceType.Stone:
                return new Color(0.75f, 0.75f, 0.75f);
            case EResourceType.Metal:
                return new Color(0.6f, 0.7f, 0.85f);
            case EResourceType.Diamond:
                return new Color(0.5f, 1f, 0.5f);
            default:
                return Color.white;
        }
    }

    public static void PlayResourceIncrementAnimation(Vector3 iconStartPosition, Vector3 textStartPosition, int resType, int resourceCount, bool showTextEffect = true, bool uiStyle = false, bool clampCount = false)
    {
        EffectManager.Instance.PlayResourceIncrementAnimation(iconStartPosition, textStartPosition, resType, resourceCount, showTextEffect, uiStyle, clampCount);
    }

    /// <summary>
    /// The gains of an operation drift up from the unit the player last tapped.
    /// </summary>
    public static void PlayAddResourceAnimationForLastSelectedUnit(List<CSTxResDelta> resDeltaList)
    {
        Unit unit = UnitManager.Instance.SelectedUnit;
        if (unit == null || resDeltaList == null)
        {
            return;
        }
        foreach (CSTxResDelta delta in resDeltaList)
        {
            if (delta.res_delta > 0)
            {
                PlayResourceIncrementAnimation(unit.transform.position, unit.transform.position, delta.res_type, delta.res_delta);
            }
        }
    }

    #endregion
}
