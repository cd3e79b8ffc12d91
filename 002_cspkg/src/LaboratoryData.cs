/// <summary>
/// Snapshot of one research item; a nonzero start or end time marks it as upgrading.
/// </summary>
public class ResearchInfo
{
    public int ResearchItemID = 0;
    public int CurrentLevel = 0;
    public bool IsUpgrading = false;
    public uint UpgradeStartTime = 0;
    public uint UpgradeEndTime = 0;
    public uint UpgradeTotalTime = 0;

    public ResearchInfo(int ItemID, int Level, uint StartTime, uint EndTime, uint TotalTime)
    {
        ResearchItemID  = ItemID;
        CurrentLevel    = Level;
        UpgradeStartTime    = StartTime; 
        UpgradeEndTime      = EndTime;
        UpgradeTotalTime    = TotalTime;

        IsUpgrading = (StartTime != 0 || EndTime != 0);
    }
}

public class HeroResearchInfo : ResearchInfo
{
    public int Status = 0;

    public HeroResearchInfo(int ItemID, int Level, uint StartTime, uint EndTime, uint TotalTime, int inStatus) :
        base(ItemID,Level,StartTime,EndTime,TotalTime)
    {
        Status = inStatus;
    }
}

/// <summary>
/// Base class for a researchable unit; the defaults of 0 or empty are overridden per unit kind.
/// </summary>
public class ResearchUpgradeInfo
{
    public EUnitTypeID  id;          //!< Identifies the unit that is being upgraded
    public ResearchInfo researchInfo= null;    //!<   QueueInformation ( current level, and if it is upgrading, the start and end time.
    public ResearchUpgradeInfo()
    {
    }

    //
    // Queries
    //
    /**
    * @fn virtual int GetUnlockTownHallLevel()
    * @brief Return the Town Hall Level that this unit is unlocked in.
    * @return TownHallLevel this unit is unlocked in.
    */
    public virtual int GetUnlockTownHallLevel()
    {
        return 0;
    }
    /**
    * @fn virtual int GetRequiredResearchCenterLevel(int currentLevel)
    * @brief Returns the required researchCenter level for the next upgrade.
    *
    * @param currentLevel The current level
    * @return The required researchCenter level for the next upgrade.
    */
    public virtual int GetRequiredResearchCenterLevel(int currentLevel)
    {
        return 0;
    }
    /**
    * @fn virtual int GetUpgradeGoldCost(int currentLevel)
    * @brief Returns the cost in gold required for the next upgrade.
    *
    * @param currentLevel The current level
    * @return The cost in gold required for the next upgrade.
    */
    public virtual int GetUpgradeGoldCost(int currentLevel)
    {
        return 0;
    }
    /**
    * @fn virtual int GetUpgradeTimeCost(int currentLevel)
    * @brief Returns the time required for the next upgrade.
    *
    * @param currentLevel The current level
    * @return The time required for the next upgrade.
    */
    public virtual int GetUpgradeTimeCost(int currentLevel)
    {
        return 0;
    }
    /**
    * @fn virtual string GetItemNameTIDKey()
    * @brief Return the TID Key that correlates to the items name, ready to be passed into L10N.
    *
    * @return The TID Key to the items name.
    */
    public virtual string GetItemNameTIDKey()
    {
        return string.Empty;
    }
    /**
    * @fn virtual string GetInfoTIDKey()
    * @brief Return the TID Key that correlates to the items info, ready to be passed into L10N.
    *
    * @return The TID Key to the items info.
    */
    public virtual string GetInfoTIDKey()
    {
        return string.Empty;
    }
    /**
    * @fn virtual string GetFlavorTIDKey()
    * @brief Return the TID Key that correlates to the items flavor text, ready to be passed into L10N.
    *
    * @return The TID Key to the items flavor text.
    */
    public virtual string GetFlavorTIDKey()
    {
        return string.Empty;
    }
    /**
    * @fn virtual int GetUpgradeXP()
    * @brief Return the XP earned for upgrading this unit to the next level.
    *
    * @return The XP earned for upgrading this unit to the next level
    */
    public virtual int GetUpgradeXP()
    {
        return 0;
    }

    //
    // Validation
    //
    /**
    * @fn bool IsUnlocked()
    * @brief Returns true if the player has unlocked this unit for upgrades. IE, false means they cannot even upgrade it because of their town hall level.
    *
    * @return True if enough town hall level to unlock the item into the upgrade system.
    */
    public bool IsUnlocked()
    {
        // In replay mode everything counts as unlocked, whatever the town hall level.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
            return true;
        return DataManager.Instance.GetTownHallLevel() >= GetUnlockTownHallLevel();
    }
    /**
    * @fn bool CanUpgrade()
    * @brief Returns true if the item is unlocked, not at max level, and enough researchcenter level to immediately begin upgrading.
    *
    * @return True if the item is unlocked, not at max level, and enough researchcenter level to immediately begin upgrading.
    */
    public bool CanUpgrade()
    {
        // researchInfo must be non-null here because CurrentLevel is read without a check.
        if
        (
            this.IsUnlocked() &&
            !this.HasReachedMaxLevel() &&
            OperationUtil.GetResearchCenterLevel() >= this.GetRequiredResearchCenterLevel(this.researchInfo.CurrentLevel + 1)
        )
        {
            return true;
        }
        return false;
    }
    /**
    * @fn virtual bool HasReachedMaxLevel()
    * @brief Returns true if the item cannot be the target of any more upgrades.
    *
    * @return True if the item cannot be the target of any more upgrades.
    */
    public virtual bool HasReachedMaxLevel()
    {
        return false;
    }
}

public class SoldierUpgradeInfo : ResearchUpgradeInfo
{
    public LogicalSoldierData soldierData;  //!<   Typical Logical Data found in singleton.

    public SoldierUpgradeInfo(EUnitTypeID inID, LogicalSoldierData inSoldierData, ResearchInfo inResearchInfo)
    {
        id = inID;
        soldierData = inSoldierData;
        researchInfo = inResearchInfo;
    }
    /// <summary>
    /// Gets the unlock town hall level.
    /// </summary>
    /// <returns></returns>
    public override int GetUnlockTownHallLevel()
    {
        if (null != this.soldierData)
        {
            return this.soldierData.GetUnlockTownHallLevel();
        }
        return 0;
    }
    /// <summary>
    /// Gets the required research center level.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetRequiredResearchCenterLevel(int currentLevel)
    {
        if (null != this.soldierData)
        {
            return this.soldierData.GetResearchCenterLevel(currentLevel);
        }
        return 0;
    }
    /// <summary>
    /// Gets the upgrade gold cost.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetUpgradeGoldCost(int currentLevel)
    {
        if (null != this.soldierData)
        {
            // A cost string that cannot be parsed yields 0.
            return StringUtil.ConvertStringToInt(this.soldierData.GetUpgradeCost(currentLevel), 0);
        }
        return 0;
    }
    /// <summary>
    /// Gets the upgrade time cost.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetUpgradeTimeCost(int currentLevel)
    {
        if (null != this.soldierData)
        {
            // Table times are in hours; for example 2 hours gives 7200 seconds.
            return this.soldierData.GetUpgradeTimeH(currentLevel) * 3600; // 一小时等于3600秒
        }
        return 0;
    }
    /// <summary>
    /// Gets the name of the item name TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetItemNameTIDKey()
    {
        if (null != this.soldierData)
        {
            return this.soldierData.GetNameL10nKey();
        }
        return string.Empty;
    }
    /// <summary>
    /// Gets the information TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetInfoTIDKey()
    {
        // Unlike the name key, this dereferences soldierData without a null check.
        return this.soldierData.GetInfoTID();
    }
    /// <summary>
    /// Gets the flavor TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetFlavorTIDKey()
    {
        return this.soldierData.GetFlavorTID();
    }
    /// <summary>
    /// Gets the upgrade exp.
    /// </summary>
    /// <returns></returns>
    public override int GetUpgradeXP()
    {
        return this.soldierData.GetXPGain(this.researchInfo.CurrentLevel);
    }
    /// <summary>
    /// Determines whether [has reached max level].
    /// </summary>
    /// <returns></returns>
    public override bool HasReachedMaxLevel()
    {
        // A missing data table or researchInfo counts as not maxed.
        if
        (
            null != this.soldierData &&
            null != this.researchInfo &&
            this.researchInfo.CurrentLevel >= this.soldierData.GetLevelCount()
        )
        {
            return true;
        }
        return false;
    }
}

public class SkillUpgradeInfo : ResearchUpgradeInfo
{
    public LogicalSkillData skillData;  //!<   Typical Logical Data found in singleton.

    public SkillUpgradeInfo(EUnitTypeID inID, LogicalSkillData inSkillData, ResearchInfo inResearchInfo)
    {
        id = inID;
        skillData = inSkillData;
        researchInfo = inResearchInfo;
    }
    /// <summary>
    /// Gets the unlock town hall level.
    /// </summary>
    /// <returns></returns>
    public override int GetUnlockTownHallLevel()
    {
        if (null != this.skillData)
        {
            return this.skillData.GetUnlockTownHallLevel();
        }
        return 0;
    }
    /// <summary>
    /// Gets the required research center level.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetRequiredResearchCenterLevel(int currentLevel)
    {
        if (null != this.skillData)
        {
            return this.skillData.GetResearchCenterLevel(currentLevel);
        }
        return 0;
    }
    /// <summary>
    /// Gets the upgrade gold cost.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetUpgradeGoldCost(int currentLevel)
    {
        if (null != this.skillData)
        {
            return StringUtil.ConvertStringToInt(this.skillData.GetUpgradeCost(currentLevel), 0);
        }
        return 0;
    }
    /// <summary>
    /// Gets the upgrade time cost.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetUpgradeTimeCost(int currentLevel)
    {
        if (null != this.skillData)
        {
            return this.skillData.GetUpgradeTimeH(currentLevel) * 3600; // 1小时 == 3600秒
        }
        return 0;
    }
    /// <summary>
    /// Gets the name of the item name TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetItemNameTIDKey()
    {
        if (null != this.skillData)
        {
            return this.skillData.GetNameL10nKey();
        }
        return string.Empty;
    }
    /// <summary>
    /// Gets the information TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetInfoTIDKey()
    {
        return this.skillData.GetInfoTID();
    }
    /// <summary>
    /// Gets the upgrade exp.
    /// </summary>
    /// <returns></returns>
    public override int GetUpgradeXP()
    {
        return this.skillData.GetXPGain(this.researchInfo.CurrentLevel);
    }
    /// <summary>
    /// Determines whether [has reached max level].
    /// </summary>
    /// <returns></returns>
    public override bool HasReachedMaxLevel()
    {
        if
        (
            null != this.skillData &&
            null != this.researchInfo &&
            this.researchInfo.CurrentLevel >= this.skillData.GetLevelCount()
        )
        {
            return true;
        }
        return false;
    }
}

public class TrapUpgradeInfo : ResearchUpgradeInfo
{
    public LogicalTrapsData trapData;  //!<   Typical Logical Data found in singleton.

    public TrapUpgradeInfo(EUnitTypeID inID, LogicalTrapsData inTrapData, ResearchInfo inResearchInfo)
    {
        id = inID;
        trapData = inTrapData;
        researchInfo = inResearchInfo;
    }
    /// <summary>
    /// Gets the unlock town hall level.
    /// </summary>
    /// <returns></returns>
    public override int GetUnlockTownHallLevel()
    {
        // Scans town hall levels 0 to 100 inclusive and returns the first one that permits at
        // least one of this trap; if none does it returns 0, which means always unlocked.
        LogicalTownHallLevelsData logicalTownHallData = null;
        for (int level = 100, i = 0; i <= level; i++)
        {
            if (LogicalData.GlobalTownHallLevelsDatabase.ContainsKey(i))
            {
                logicalTownHallData = LogicalData.GlobalTownHallLevelsDatabase[i];
                int maxCount = 0;
                logicalTownHallData.GetUnitMaxCount(this.trapData.TypeID, ref maxCount);
                if (maxCount > 0)
                {
                    return i;
                }
            }

        }
        return 0;
    }
    /// <summary>
    /// Gets the required research center level.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetRequiredResearchCenterLevel(int currentLevel)
    {
        if (null != this.trapData)
        {
            return this.trapData.GetResearchCenterLevel(currentLevel);
        }
        // With no trap data, a requirement of 100 effectively blocks upgrading, unlike the other
        // kinds, which return 0.
        return 100;
    }
    /// <summary>
    /// Gets the upgrade gold cost.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetUpgradeGoldCost(int currentLevel)
    {
        if (null != this.trapData)
        {
            return StringUtil.ConvertStringToInt(this.trapData.GetUpgradeCost(currentLevel), 0);
        }
        return 0;
    }
    /// <summary>
    /// Gets the upgrade time cost.
    /// </summary>
    /// <param name="currentLevel">The current level.</param>
    /// <returns></returns>
    public override int GetUpgradeTimeCost(int currentLevel)
    {
        if (null != this.trapData)
        {
            return this.trapData.GetUpgradeTimeH(currentLevel) * 3600; // 一小时等于3600秒
        }
        return 0;
    }
    /// <summary>
    /// Gets the name of the item name TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetItemNameTIDKey()
    {
        if (null != this.trapData)
        {
            // Index 0 selects the first-level key.
            return this.trapData.GetNameL10nKey(0);
        }
        return string.Empty;
    }
    /// <summary>
    /// Gets the information TID key.
    /// </summary>
    /// <returns></returns>
    public override string GetInfoTIDKey()
    {
        return this.trapData.GetInfoL10nKey(0);
    }
    /// <summary>
    /// Gets the upgrade exp.
    /// </summary>
    /// <returns></returns>
    public override int GetUpgradeXP()
    {
        return this.trapData.GetXPGain(this.researchInfo.CurrentLevel);
    }
    public override bool HasReachedMaxLevel()
    {
        if
        (
            null != this.trapData &&
            null != this.researchInfo &&
            this.researchInfo.CurrentLevel >= this.trapData.GetLevelCount()
        )
        {
            return true;
        }
        return false;
    }
}
