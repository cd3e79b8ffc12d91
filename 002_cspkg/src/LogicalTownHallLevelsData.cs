/*
 * Holds the settings for one level passed to the constructor and exposed as HQlevel: an int store
 * and a string store keyed by name, plus maximum counts keyed by unit type ID. Each getter reports
 * presence through its bool result and writes the ref argument only on a hit, so on a miss the
 * caller's value is left as it was. Each setter inserts a new key or overwrites an existing one.
 */
using System.Collections.Generic;
/// <summary>
/// Logical data holder of TownHallLevels.
/// Connects Logical Data Systems with Data Sources (C2S message with binary protocol or other data system). 
/// </summary>
public class LogicalTownHallLevelsData 
{
    public const string RequiredBuildingKey = "RequiredBuilding";
    public const string RequiredBuildingLevelKey = "RequiredBuildingLevel";
    public const string FarmerUnlockedNumKey = "Farmer";
    public const string DefenceBuildingKey = "DefenceBuilding";

    private Dictionary<string, int> intData = new Dictionary<string, int>();
    private Dictionary<string, string> stringData = new Dictionary<string, string>();
    private int hqLevel;
    private Dictionary<int, int> typeIDMaxCountDict = new Dictionary<int, int>();

    public LogicalTownHallLevelsData(int hqLevel)
    {
        this.hqLevel = hqLevel;
    }

    public int HQlevel
    {
        get { return hqLevel; }
    }

    /// <summary>
    /// Example: after SetUnitMaxCount(3, 10), GetUnitMaxCount(3, ref n) sets n to 10 and returns
    /// true; for type 4 it returns false and n keeps its earlier value.
    /// </summary>
    public bool GetUnitMaxCount(int typeID, ref int maxCount)
    {
        if (typeIDMaxCountDict != null && typeIDMaxCountDict.ContainsKey(typeID))
        {
            maxCount = typeIDMaxCountDict[typeID];
            return true;
        }
        return false;
    }

    public void SetUnitMaxCount(int typeID, int maxCount)
    {
        // Dictionary.Add throws on a duplicate key, hence the check; a later set for the same type
        // replaces the earlier value.
        if (!typeIDMaxCountDict.ContainsKey(typeID))
        {
            typeIDMaxCountDict.Add(typeID, maxCount);
        }
        else
            typeIDMaxCountDict[typeID] = maxCount;
    }

    public bool GetIntValue(string key, ref int value)
    {
        if (intData != null && intData.ContainsKey(key))
        {
            value = intData[key];
            return true;
        }
        return false;
    }

    public void SetIntValue(string key, int value)
    {
        if (!intData.ContainsKey(key))
        {
            intData.Add(key, value);
        }
        else
            intData[key] = value;
    }

    public bool GetStringValue(string key, ref string value)
    {
        if (stringData != null && stringData.ContainsKey(key))
        {
            value = stringData[key];
            return true;
        }
        return false;
    }

    public void SetStringValue(string key, string value)
    {
        if (!stringData.ContainsKey(key))
        {
            stringData.Add(key, value);
        }
        else
            stringData[key] = value;
    }
}
