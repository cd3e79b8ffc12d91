/*
 * Keeps the player's resource records, one per type. Each record holds the amount, protected
 * amount, storage capacity and hourly production, plus the state of that type's resource boat and
 * villages. PlayerResourceData keeps these Resource objects in a list that is searched linearly by
 * type. GetResource with the create flag adds a record for a missing type. The other update and
 * query methods do nothing, or return 0 or false, when the type is not in the list. Changing a
 * count pushes the new total out to the resource buildings, and boat updates are forwarded to the
 * player base manager when it exists.
 */
using System.Collections.Generic;
using System;

public class Resource
{
    public const int MaxType = 4;
    
    int type;
    int count;
    int protectedCount;
    int storageCapacity;
    int productionPerHour;

    public uint boatProductPerHour;         // 1小时产量
    public uint villageNpcProductPerHour;   // 村庄NPC所属联盟1小时产量
    public uint villagePlayerProductPerHour; // 村庄玩家所属联盟1小时产量
    public uint villageProductPerHour;      // 村庄1小时产量
    public uint villageNum;                 // 村庄数量
    public uint boatLastCollectTime;        // 上次收集矿船的时间
    public uint boatLastDisplayTime;        // 上次显示资源矿的时间
    public uint boatCapacity;               // 矿船的容量
    public uint boatUncollectNum;           // 上次收集后到现在的挖掘量

    public int Type { get { return type; } }
    public int Count { get { return count; } }
    public int ProtectedCount { get { return protectedCount; } }
    public int StorageCapacity { get { return storageCapacity; } }
    public int ProductionPerHour { get { return productionPerHour; } }

    /// <summary>
    /// Stores the boat and village figures. It then hands the player base manager, when one exists,
    /// the display time, the amount collectable at the current server time and the hourly rate.
    /// </summary>
    public void UpdateBoatInfo(uint productPerHour, uint lastCollectTime, uint lastDisplayTime, uint capacity, uint uncollectNum, uint inVillageNum = 0, uint productNpcPerHour = 0, uint productPlayerPerHour = 0)
    {
        boatProductPerHour = productPerHour;
        boatLastCollectTime = lastCollectTime;
        boatLastDisplayTime = lastDisplayTime;
        boatCapacity = capacity;
        boatUncollectNum = uncollectNum;

        villageNum = inVillageNum;
        villageNpcProductPerHour = productNpcPerHour;
        villagePlayerProductPerHour = productPlayerPerHour;

        // The per-village rate is the total divided by the village count, with integer truncation:
        // 100 over 3 villages gives 33. With no villages, the previous per-village value is kept.
        if (villageNum > 0)
        {
            villageProductPerHour = productPerHour / villageNum;
        }

        if (null != GameClient.Instance.playerBaseManager)
        {
            uint serverTime = OnlineClient.Instance.GetServerTime();
            GameClient.Instance.playerBaseManager.UpdateBoatInfo(Type, lastDisplayTime, GetCollectResourceCountFromWorld(serverTime), (int)boatProductPerHour);
        }
    }

    /// <summary>
    /// Computes the elapsed time since the last collection in unsigned arithmetic. That time goes
    /// to OperationUtil together with the amount already mined, the rate and the capacity, and
    /// OperationUtil produces the collectable amount.
    /// </summary>
    public int GetCollectResourceCountFromWorld(uint serverTime)
    {
        uint increaseTime = serverTime - boatLastCollectTime;
        return OperationUtil.CalcCollectResourceCountFromWorld(increaseTime, (int)boatUncollectNum, (int)boatProductPerHour, (int)boatCapacity);
    }

    public void SetType(int newType)
    {
        type = newType;
    }

    /// <summary>
    /// Setting the count redistributes the whole new total across the resource buildings of this
    /// type.
    /// </summary>
    public void UpdateResourceCount(int newCount)
    {
        count = newCount;        
        AllocateResource();
    }

    public void AllocateResource()
    {
        OperationUtil.AllocateResourceToResourceBuilding(type, count);
    }

    /// <summary>
    /// Diamond has no storage cap and is never clamped.
    /// </summary>
    public int ClampAddResourceCount(int countToAdd)
    {
        if (type == (int)EResourceType.Diamond)
        {
            return countToAdd;
        }

        // The result is the room left, capped at the amount offered: capacity 1000, count 900 and
        // 250 to add gives 100. The result is negative when count already exceeds capacity.
        int actualAddAmount = System.Math.Min(storageCapacity - count, countToAdd);
        return actualAddAmount;
    }

    public void UpdateProtectedCount(int newCount)
    {
        protectedCount = newCount;
    }

    public void UpdateStorageCapacity(int newCapacity)
    {
        storageCapacity = newCapacity;
    }

    public void UpdateProductionPerHour(int newCount)
    {
        productionPerHour = newCount;
    }

    public float GetStoragePercentage()
    {
        // With no capacity the ratio counts as 1, so a zero-capacity resource reports itself full.
        // Otherwise the ratio is count over capacity, so 500 of 2000 gives 0.25.
        return storageCapacity > 0 ? (float)count / (float)storageCapacity : 1.0f;
    }

    public bool IsStorageFull()
    {
        return GetStoragePercentage() >= 1.0f;
    }

    /// <summary>
    /// Recomputes capacity, protected amount and hourly production from the local base state. The
    /// locals shadow the fields of the same names, so the new values reach the fields only through
    /// the Update calls.
    /// </summary>
    public void ClientAdjustResourceInfo()
    {
        int capacity = OperationUtil.GetPlayerResourceStorageCapacity(type);
        int protectedCount = OperationUtil.GetPlayerResourceProtectedCount(type);
        int productionPerHour = OperationUtil.GetPlayerResourcePerHourAtPlayerbase(type);
        UpdateProtectedCount(protectedCount);
        UpdateStorageCapacity(capacity);
        UpdateProductionPerHour(productionPerHour);
    }
}

public class PlayerResourceData : IDataStore
{
    public List<Resource> resources = new List<Resource>();

    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
        resources.Clear();
    }
    
    #region Resource

    /// <summary>
    /// Returns the first record of this type. When there is none and creation is requested, it
    /// appends a new record with only its type set and every amount at zero.
    /// </summary>
    public Resource GetResource(int type, bool creatNewIfNotExist)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == type)
            {
                return res;
            }
        }

        if (creatNewIfNotExist)
        {
            Resource newRes = new Resource();
            newRes.SetType(type);
            resources.Add(newRes);

            return newRes;
        }

        return null;
    }

    #endregion

    #region Boat

    public void UpdateBoatInfo(int resType, uint productPerHour, uint lastCollectTime, uint lastDisplayTime, uint capacity, uint uncollectNum, uint villageNum = 0, uint productNpcPerHour = 0, uint productPlayerPerHour = 0)
    {
        foreach(Resource res in resources)
        {
            if(res.Type == resType)
            {
                res.UpdateBoatInfo(productPerHour, lastCollectTime, lastDisplayTime, capacity, uncollectNum, villageNum, productNpcPerHour, productPlayerPerHour);
                break;
            }
        }
    }

    public int GetCollectResourceCountFromWorld(int resType, uint serverTime)
    {
        int count = 0;
        foreach (Resource res in resources)
        {
            if (res.Type == resType)
            {
                count = res.GetCollectResourceCountFromWorld(serverTime);
                break;
            }
        }
        return count;
    }

    #endregion

    #region Count

    public void UpdateResourceCount(int type, int newCount)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == type)
            {
                res.UpdateResourceCount(newCount);
                break;
            }
        }
    }


    public void UpdateResourceCount(EResourceType resourceType, int newCount)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == (int)resourceType)
            {
                res.UpdateResourceCount(newCount);
                break;
            }
        }
    }

    public int GetResourceCount(int type)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == type)
            {
                return res.Count;
            }
        }
        return 0;
    }

    public int GetResourceCount(EResourceType resourceType)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == (int)resourceType)
            {
                return res.Count;
            }
        }
        return 0;
    }

    public bool IsStorageFull(int type)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == type)
            {
                return res.IsStorageFull();
            }
        }

        return false;
    }

    public int ClampAddResourceCount(int type, int countToAdd)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == type)
            {
                return res.ClampAddResourceCount(countToAdd);
            }
        }

        // A type with no record allows nothing to be added.
        return 0;
    }

    public void AllocateResource()
    {
        foreach (Resource res in resources)
        {
            res.AllocateResource();
        }
    }

    #endregion

    /// <summary>
    /// A type counts as unlocked only when a record exists and its storage capacity is above zero.
    /// </summary>
    public bool IsResourceUnlocked(EResourceType type)
    {
        foreach (Resource res in resources)
        {
            if (res.Type == (int)type && res.StorageCapacity > 0)
            {
                return true;
            }
        }

        return false;
    }

    public void ClientAdjustResourceInfo()
    {
        if (null != resources)
        {
            foreach (Resource res in resources)
            {
                res.ClientAdjustResourceInfo();
            }
        }
    }
}
