/*
 * Holds the per-level numbers for one privilege type, a percentage delta and a number delta, in a
 * dictionary keyed by VIP level. Setters create the level entry on first write and accept only
 * levels minVIPLevel to maxVIPLevel, logging an internal error otherwise. Getters never create
 * entries and return 0 for any level never set, so reads outside 1 to 20 also give 0.
 */
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// 保存给定等级特权数据的简单类
/// </summary>
public class LogicalVIPData
{
    /// <summary>
    /// Inclusive bounds, checked only on writes in GetVIPDataPerLevelWhenSetting.
    /// </summary>
    public const int minVIPLevel = 1;
    public const int maxVIPLevel = 20;

    // 文档数据的Key
    public const string PrivilegeKey = "Privilege";
    public const string TIDKey = "TID";
    public const string LevelKey = "Level";
    public const string PercentageDeltaKey = "PercentageDelta";
    public const string NumberDeltaKey = "NumberDelta";

    private EPrivilegeType privilegeType;
    private string tid;	// 文本ID, 用于返回描述, 不是所有特权类别都用到文本ID, 但这是一个统一的机制, 需要'文案+程序'+'美术图片(如果需要)'联合的机制
 
    // 每个等级的特权类型的数据
    private Dictionary<int, LogicalVIPDataPerLevel> perLevelDataDict = new Dictionary<int, LogicalVIPDataPerLevel>();


    // 构造函数
    public LogicalVIPData(EPrivilegeType type)
    {
        privilegeType = type;
    }

    #region members data
    // 特权类型
    EPrivilegeType PrivilegeType
    {
        get
        {
            return privilegeType;
        }
    }

    // 文本ID
    public string TID
    {
        get
        {
            return tid;
        }
    }

    #endregion

    // 获取指定等级的数据
    private LogicalVIPDataPerLevel GetVIPDataPerLevelWhenGetting(int level)
    {
        // Read path with no range check and no insertion. A missing level yields null, which the
        // public getters turn into 0.
        if (perLevelDataDict != null && perLevelDataDict.ContainsKey(level))
        {
            return perLevelDataDict[level];
        }
        return null;
    }

    // 获取指定等级的数据
    private LogicalVIPDataPerLevel GetVIPDataPerLevelWhenSetting(int level)
    {
        // For example, SetNumberDelta(21, 5) logs the error and stores nothing, and
        // GetNumberDelta(21) then returns 0.
        if (level < minVIPLevel || level > maxVIPLevel)
        {
            WICore.InternalError(string.Format("devuser: GetVIPDataPerLevelWhenSetting invalid privilege level {0}", level));
            return null;
        }

        if (perLevelDataDict != null)
        {
            // Adds an empty entry the first time a level is written, so setting only the
            // percentage for a level leaves its number delta at 0. A later call for the same level
            // reuses that entry.
            if (!perLevelDataDict.ContainsKey(level))
            {
                perLevelDataDict.Add(level, new LogicalVIPDataPerLevel());
            }
            return perLevelDataDict[level];
        }
        
        return null;
    }

    // 设置TID
    public void SetTID(string inTID)
    {
        this.tid = inTID;
    }

    // 设置特权给定等级的百分比Delta值
    public void SetPercentageDelta(int level, int value)
    {
        LogicalVIPDataPerLevel currData  = GetVIPDataPerLevelWhenSetting(level);
        if (currData != null)
        {
            currData.percentageDelta = value;
        }
    }

    // 根据等级获取相应的百分比Delta值
    public int GetPercentageDelta(int level)
    {
        LogicalVIPDataPerLevel currData = GetVIPDataPerLevelWhenGetting(level);
        return (currData != null) ? currData.percentageDelta : 0;
    }

    // 设置指定等级的值
    public void SetNumberDelta(int level, int value)
    {
        LogicalVIPDataPerLevel currData = GetVIPDataPerLevelWhenSetting(level);
        if (currData != null)
        {
            currData.numberDelta = value;
        }
    }

    // 获取指定等级的值
    public int GetNumberDelta(int level)
    {
        LogicalVIPDataPerLevel currData = GetVIPDataPerLevelWhenGetting(level);
        return (currData != null) ? currData.numberDelta : 0;
    }

    /// <summary>
    /// 保存VIP数据的内部类
    /// </summary>
    public class LogicalVIPDataPerLevel
    {
        public int level;
        public int percentageDelta;
        public int numberDelta;
    }
}
