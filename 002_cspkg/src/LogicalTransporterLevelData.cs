using System;
using System.Collections.Generic;


/// <summary>
/// Logical data holder for universal Transporter level data.
/// Connects Logical Data System with Data Source (C2S message with binary protocol or other data system). 
/// </summary>
public class LogicalTransporterLevelData
{
    // internal name
    private string internalName;

    /// <summary>
    /// each level corresponds to an entry: [0] = level 1, [1] = level 2, [2] = level 3
    /// </summary>
    private List<LogicalTransporterDataPerLevel> dataPerLevel = new List<LogicalTransporterDataPerLevel>();

    /// <summary>
    /// External interface.
    /// </summary>
    public string InternalName
    {
        get { return internalName; }
    }

    public void SetInternalName(string value)
    {
        internalName = value;
    }

    public string GetInternalName()
    {
        return internalName;
    }

    /// <summary>
    /// Removes redundant code for getting an element from the data vector.
    /// </summary>
    private LogicalTransporterLevelData.LogicalTransporterDataPerLevel GetDataPerLevelWhenGetting(int level, string functionName)
    {
        // Levels are 1-based: level 1 reads slot 0. Zero, negative or past-the-end levels are
        // logged and give null.
        if (level < 1 || level > dataPerLevel.Count)
        {
            WICore.GeneralLog(string.Format("jsmith: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        return dataPerLevel[level - 1];
    }

    /// <summary>
    /// Removes redundant code for setting an element in the data vector.
    /// </summary>
    private LogicalTransporterLevelData.LogicalTransporterDataPerLevel GetDataPerLevelWhenSetting(int level, string functionName)
    {
        // Levels above the current count grow the list with empty entries. Example: setting level
        // 3 on an empty list creates levels 1 to 3, with levels 1 and 2 left at capacity zero.
        if (level < 1)
        {
            WICore.GeneralLog(string.Format("jsmith: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        else if (level > dataPerLevel.Count)
        {
            while (level > dataPerLevel.Count)
            {
                dataPerLevel.Add(new LogicalTransporterDataPerLevel());
            }
        }
        return dataPerLevel[level - 1];
    }

    /// <summary>
    /// Set unit capacity.
    /// </summary>
    public void SetUnitCapacity(int level, int value)
    {
        LogicalTransporterLevelData.LogicalTransporterDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTransporterDataPerLevel.SetUnitCapacity()");
        if (dlist == null)
        {
            return;
        }
        dlist.UnitCapacity = value;
        // The entry is a class, so the field write above already updated it; this store puts back
        // the same reference.
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// Get Unit Capacity.
    /// </summary>
    public int GetUnitCapacity(int level)
    {
        LogicalTransporterLevelData.LogicalTransporterDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTransporterDataPerLevel.GetUnitCapacity()");
        if (dlist == null)
        {
            return 0;
        }
        return dlist.UnitCapacity;
    }
    
    /// <summary>
    /// Stores data per level.
    /// </summary>
    private class LogicalTransporterDataPerLevel
    {
        // unit capacity
        public int UnitCapacity;
    }
    
    public LogicalTransporterLevelData()
    {
    }
}
