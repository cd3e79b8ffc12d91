/*
 * Provides static queries over the player's base buildings, all read from the building list held
 * in DataManager's player base backup. Each query scans that list again, so results follow the
 * list's current contents. Two extension methods on MapObjectData report whether a building is
 * being built or upgraded, based on its time stamps. The remaining methods look buildings up by
 * type id (the data field) or by build index, count or pick among them, and decide whether the
 * headquarters can be upgraded.
 */
using System.Collections.Generic;
using System.Linq;

public static class PlayerBaseProxy
{
    // HQ最多20级
    private static int MaxHQLevel = 20;

    /// <summary>
    /// Reads the backup's list on every access with no caching, so every query below sees the list
    /// as it is when called.
    /// </summary>
    public static List<MapObjectData> BuildingList
    {
        get
        {
            return DataManager.Instance.playerBaseBackup.BuildingList;
        }
    }

    /// <summary>
    /// A building counts as under construction when either its start or its end time is nonzero;
    /// only both being zero means it is not building.
    /// </summary>
    public static bool InBuildingProcess(this MapObjectData objData)
    {
        return objData.build_start_time != 0 || objData.build_end_time != 0;
    }

    public static bool InUpgradingProcess(this MapObjectData objData)
    {
        return objData.upgrade_start_time != 0 || objData.upgrade_end_time != 0;
    }

    /// <summary>
    /// Takes the first building whose type id matches the fixed id and returns its level, or 0 when
    /// no such building exists.
    /// </summary>
    public static int GetPlayerHQLevel()
    {
       MapObjectData HQ = BuildingList.FirstOrDefault(e => e.data == 1000000);
        return HQ != null ? HQ.lvl : 0;
    }


    public static bool BuildingExist(int typeID)
    {
        return ! (BuildingList.FirstOrDefault(e => e.data == typeID) == null);
    }

    public static MapObjectData GetBuildingByIndex(int buildingIndex)
    {
        return BuildingList.FirstOrDefault(e => e.build_index == buildingIndex);
    }

    public static MapObjectData GetBuildingByTypeID(int typeID)
    {
        return BuildingList.FirstOrDefault(e => e.data == typeID);
    }

    /// <summary>
    /// Returns 0 when no building has the given index.
    /// </summary>
    public static int GetTypeIDByBuildingIndex(int buildingIndex)
    {
        var objData = GetBuildingByIndex(buildingIndex);
        if(objData!=null)
        {
            return objData.data;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when no building has the given type id.
    /// </summary>
    public static int GetBuildingIndexByTypeID(int typeID)
    {
        var objData = GetBuildingByTypeID(typeID);
        if (objData != null)
        {
            return objData.build_index;
        }
        return 0;
    }

    public static int GetPlayerBuildingCount(int typeID)
    {
        int amount = 0;
        for (int i = 0; i < BuildingList.Count; i++)
        {
            MapObjectData building = BuildingList[i];
            if (building.data == typeID)
            {
                amount++;
            }
        }
        return amount;
    }

    /// <summary>
    /// 获得最低等级的建筑，如果不存在就返回null
    /// </summary>
    /// <param name="typeID"></param>
    /// <returns></returns>
    public static MapObjectData GetPlayerBuildingWithMinLevelOfType(int typeID)
    {
        // Because minLevel starts at 99, only buildings below level 99 can be chosen. The strict
        // comparison keeps the first of equal levels: for levels 3, 1, 1 the first level-1
        // building is returned.
        int minLevel = 99;
        MapObjectData retBuilding = null;
        for (int i = 0; i < BuildingList.Count; i++)
        {
            MapObjectData building = BuildingList[i];
            if (building.data == typeID && building.lvl < minLevel)
            {
                minLevel = building.lvl;
                retBuilding = building;
            }
        }

        return retBuilding;
    }


    /// <summary>
    /// 找到基地里所有防御建筑建造时间最少的一个。
    /// </summary>
    /// <returns></returns>
    public static MapObjectData GetDefenseBuildingWithMinBuildTime()
    {
        // Build time is computed for every building before the defense check. Only times below
        // 999999 qualify, and with ties the earliest building in the list wins; with no defense
        // building the result is null.
        int minBuildTime = 999999;
        MapObjectData buildingWithMinBuildTime = null;
        for (int i = 0; i < BuildingList.Count; i++)
        {
            MapObjectData building = BuildingList[i];
            int buildTime = OperationUtil.GetBuildTimeInSeconds(building.data, building.lvl);
            if (LogicalTypes.IsDefenseBuilding(building.data) && buildTime < minBuildTime)
            {
                minBuildTime = buildTime;
                buildingWithMinBuildTime = building;
            }
        }
        return buildingWithMinBuildTime;
    }

    /// <summary>
    /// 指挥中心可升级
    /// 1、小于20级
    /// 2、大于指挥中心等级限制
    /// </summary>
    /// <returns></returns>
    public static bool CanUpgradeHQ()
    {
        // Returns false as soon as the headquarters is at MaxHQLevel. Otherwise the result depends
        // only on the player level: with player level 12 and 10 needed it is true, with 8 it is
        // false.
        bool result = false;
        int HQLevel = PlayerBaseProxy.GetPlayerHQLevel();

        if(HQLevel == MaxHQLevel)
        {
            return result;
        }

        int playerLevel = DataManager.Instance.GetPlayerLevel();     
        int playerLevelNeeded = OperationUtil.GetPlayerLevelNeededToUpgradeHQ();

        result =  playerLevel >= playerLevelNeeded? true : false;

        return result;
    }
}
