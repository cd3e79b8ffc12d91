/*
 * Two plain data holders: one records a resource type with the total amount needed and how much is
 * missing, the other a soldier type with a count.
 */
using UnityEngine;

public class ShortageOfResource
{
    public EResourceType ResourceType;
    public int TotalCountNeeded;
    public int ShortageCount;

    public ShortageOfResource(EResourceType inType, int inTotalCount, int inShortage)
    {
        ResourceType = inType;
        TotalCountNeeded = inTotalCount;
        ShortageCount = inShortage;
    }
}

public class SupplyTroopInfo
{
    public EUnitTypeID soldierType;
    public int soldierNum;

    public SupplyTroopInfo(EUnitTypeID inType, int inNum)
    {
        soldierType = inType;
        soldierNum = inNum;
    }
}
