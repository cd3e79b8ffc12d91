using System;
using System.Collections.Generic;

/// <summary>
/// Logical data holder for traps.
/// Connects Logical Data Systems with Data Sources (C2S message with binary protocol or other data system). 
/// </summary>
public class LogicalTrapsData 
{
    // original
    private int typeID;			                        // book keeping
    private string swf;				                    // swf
    private string exportName;			                // export name (the class name used by the gfx library)
    private string iconSWF;				                // icon swf
    private string bigPicture;			                // big picture (the name of the class)
    private int damageRadius;			                // damage zone radius for the trap in tiles
    private int triggerRadius;			                // trigger zone radius for the trap in tiles
    private int width;					                // width of the trap in tiles
    private int height;					                // height of the trap in tiles
    private string effect;				                // attack effect
    private string effect2;				                // attack effect 2
    private string damageEffect;                        // effect of the damage

    // balancable
    private bool passable;				                // can units walk past this object
    private string buildingCost;			            // build cost for the trap
    private bool ejectVictims;			                // whether the trap ejects those inside a building when the building is destroyed
    private int ejectHousingLimit;		                // the maximum size of units with special properties (e.g. Giant) that can be ejected when the building is destroyed
    private string exportNameTriggered;	                // export name when it's triggered and visible by player
    private int actionFrame;			                // frame number that leads to attack
    private string pickUpEffect;                        // effect to play when the trap is picked up
    private string placingEffect;                       // effect to play when the trap is placed
    private string appearEffect;                        // effect to play when the trap is reset
    private bool hiden;                                 // if trap is hiden
    private string nameL10nKey;                         // name of trap
    private string infoL10nKey;                         // info of trap
    private string subtitleL10nKey;                     // subtitle of trap

    /// <summary>
    /// One entry per level, 1-based: slot 0 holds level 1.
    /// </summary>
    private List<LogicalTrapsDataPerLevel> dataPerLevel;// level list

    /// <summary>
    /// Constructor
    /// </summary>
    public LogicalTrapsData(int typeID)
    {
        dataPerLevel = new List<LogicalTrapsDataPerLevel>();
        this.typeID = typeID;
    }

    /// <summary>
    /// External Interface
    /// </summary>
    public int TypeID
    {
        get { return typeID; }
    }

    /// <summary>
    /// Get level count.
    /// </summary>
    public int GetLevelCount()
    {
        // Counts every slot, including empty ones created by setting a higher level first.
        return dataPerLevel.Count;
    }

    /// <summary>
    /// Removes redundant code for getting an element from the data vector.
    /// </summary>
    private LogicalTrapsData.LogicalTrapsDataPerLevel GetDataPerLevelWhenGetting(int level, string functionName)
    {
        // Levels are 1-based. Zero, negative or past-the-end levels are logged and give null, so
        // the getters fall back to 0 or string.Empty.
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
    private LogicalTrapsData.LogicalTrapsDataPerLevel GetDataPerLevelWhenSetting(int level, string functionName)
    {
        // Setting level N on a shorter list fills the gap with default entries. Example:
        // SetDamage(4, x) on a two-level list adds levels 3 and 4, leaving level 3 with zero and
        // null values.
        if (level < 1)
        {
            WICore.GeneralLog(string.Format("jsmith: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        else if (level > dataPerLevel.Count)
        {
            while (level > dataPerLevel.Count)
            {
                dataPerLevel.Add(new LogicalTrapsDataPerLevel());
            }
        }
        return dataPerLevel[level - 1];
    }

    /// <summary>
    /// The character string name used by the localization system.
    /// </summary>
    public string GetNameL10nKey(int level)
    {
        return nameL10nKey;
    }

    public void SetNameL10nKey(int level, string value)
    {
        nameL10nKey = value;
    }

    /// <summary>
    /// The character string info used by localization systems.
    /// </summary>
    public string GetInfoL10nKey(int level)
    {
        return infoL10nKey;
    }

    public void SetInfoL10nKey(int level, string value)
    {
        infoL10nKey = value;
    }

    /// <summary>
    /// The character string subtitle used by localization systems.
    /// </summary>
    public string GetSubtitleL10nKey(int level)
    {
        return subtitleL10nKey;
    }

    public void SetSubtitleL10nKey(int level, string value)
    {
        subtitleL10nKey = value;
    }

    /// <summary>
    /// On the level of defensive value.
    /// </summary>
    public void SetDefenseValue(int level, int value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsData::SetDefenseValue()");
        if (dlist == null)
        {
            return;
        }
        dlist.defenceValue = value;
        // The entry is a reference type, so this store puts back the object that was just
        // modified.
        dataPerLevel[level - 1] = dlist;
    }

    public int GetDefenseValue(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsData::GetDefenseValue()");
        if (dlist == null)
        {
            return 0;
        }
        return dlist.defenceValue;
    }

    /// <summary>
    /// Width of collider.
    /// </summary>
    public int GetWidth(int level = 0)
    {
        return width;
    }

    public void SetWidth(int level, int value)
    {
        width = value;
    }

    /// <summary>
    /// Height of collider.
    /// </summary>
    public int GetHeight(int level = 0)
    {
        return height;
    }

    public void SetHeight(int level, int value)
    {
        height = value;
    }

    /// <summary>
    /// Exportname / The class name to use in the gfx library.
    /// </summary>
    public string GetExportName(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsData::GetExportName()");
        if (dlist == null)
        {
            return string.Empty;
        }
        // May be null for a level that was created only to fill a gap.
        return dlist.ExportName;
    }

    public void SetExportName(int level, string value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsData::SetExportName()");
        if (dlist == null)
        {
            return;
        }
        dlist.ExportName = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// Radius of damage field.
    /// </summary>
    public int GetDamageRadius(int level = 0)
    {
        return damageRadius;
    }

    public void SetDamageRadius(int level, int value)
    {
        damageRadius = value;
    }

    /// <summary>
    /// Radius of trigger field.
    /// </summary>
    public int GetTriggerRadius(int level = 0)
    {
        return triggerRadius;
    }

    public void SetTriggerRadius(int level, int value)
    {
        triggerRadius = value;
    }

    /// <summary>
    /// Frame attack.
    /// </summary>
    public int GetActionFrame(int level = 0)
    {
        return actionFrame;
    }

    public void SetActionFrame(int level, int value)
    {
        actionFrame = value;
    }

    /// <summary>
    /// Damage.
    /// </summary>
    public int GetDamage(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsData::GetDamage()");
        if (dlist == null)
        {
            return 0;
        }
        return dlist.Damage;
    }

    public void SetDamage(int level, int value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsData::SetDamage()");
        if (dlist == null)
        {
            return;
        }
        dlist.Damage = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// To upgrade the level of the laboratory.
    /// </summary>
    public int GetResearchCenterLevel(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsDataPerLevel.GetResearchCenterLevel()");
        if (dlist == null)
        {
            return 0;
        }
        return dlist.UpgradeHouseLevel;
    }

    public void SetResearchCenterLevel(int level, int value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsDataPerLevel.SetResearchCenterLevel()");
        if (dlist == null)
        {
            return;
        }
        dlist.UpgradeHouseLevel = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// Upgrade time.
    /// </summary>
    public int GetUpgradeTimeH(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsDataPerLevel.GetUpgradeTimeH()");
        if (dlist == null)
        {
            return 0;
        }
        return dlist.UpgradeTimeH;
    }

    public void SetUpgradeTimeH(int level, int value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsDataPerLevel.SetUpgradeTimeH()");
        if (dlist == null)
        {
            return;
        }
        dlist.UpgradeTimeH = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// To upgrade the cost.
    /// </summary>
    public string GetUpgradeCost(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsDataPerLevel.GetUpgradeCost()");
        if (dlist == null)
        {
            return string.Empty;
        }
        return dlist.UpgradeCost;
    }

    public void SetUpgradeCost(int level, string value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsDataPerLevel.SetUpgradeCost()");
        if (dlist == null)
        {
            return;
        }
        dlist.UpgradeCost = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// To build cost.
    /// </summary>
    public string GetBuildCost(int level)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapsDataPerLevel::GetBuildCost()");
        if (dlist == null)
        {
            return string.Empty;
        }
        // Reads the per-level cost, not the trap-wide buildingCost field.
        return dlist.BuildingCost;
    }

    public void SetBuildCost(int level, string value)
    {
        LogicalTrapsData.LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapsDataPerLevel.SetBuildCost()");
        if (dlist == null)
        {
            return;
        }
        dlist.BuildingCost = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// XPGain
    /// </summary>
    public int GetXPGain(int level)
    {
        LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenGetting(level, "LogicalTrapData::GetXPGain()");
        if (dlist == null)
        {
            return 0;
        }
        return dlist.XPGain;
    }

    public void SetXPGain(int level, int value)
    {
        LogicalTrapsDataPerLevel dlist = GetDataPerLevelWhenSetting(level, "LogicalTrapData::SetXPGain()");
        if (dlist == null)
        {
            return;
        }
        dlist.XPGain = value;
        dataPerLevel[level - 1] = dlist;
    }

    /// <summary>
    /// Get maximum level.
    /// </summary>
    public int GetMaxLevel()
    {
        // Same value as GetLevelCount; the highest level is also the slot count because levels
        // start at 1.
        return dataPerLevel.Count;
    }


    //--------------------------------------------------------------------------------
    //
    // Internal storage structure
    //
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Each level of the data.
    /// </summary>
    public class LogicalTrapsDataPerLevel
    {
        public int defenceValue;
        public int UpgradeTimeH;
        public string UpgradeCost;
        public int UpgradeHouseLevel;
        public int Damage;
        public string BuildingCost;
        public int XPGain;
        public string ExportName;

        public LogicalTrapsDataPerLevel()
        {
        }
    }
}
