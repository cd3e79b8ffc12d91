/*
 * Keeps one achievement's state and its per-level table, and answers per-level queries by mapping
 * a 1-based level to index level - 1 of achievementDataPerLevelList. Each getter returns -1 or an
 * empty string when the level is outside 1..MAX_LEVEL or past the end of the list.
 */
using System.Collections.Generic;

/// <summary>
/// One row of the per-level table; row i describes level i + 1.
/// </summary>
public class AchievementDataPerLevel
{
    public int currentLevelTargetValue;
    public int diamondRewardAmount;
    public string propRewardName;
    public int propRewrdAmount;
    public string descriptionTID;
}

public class LogicalAchievementData
{
    public int ID;

    public string nameTID;

    public string iconName;

    public int currentLevel;

    public int reclaimedRewardTimes;

    public int completeProgressValue;

    public ulong completedTime;

    public AchievementRewardType rewardType;
    
    public List<AchievementDataPerLevel> achievementDataPerLevelList;
    
    /// <summary>
    /// Upper bound for every level check below; it is a static field, so a change affects every
    /// achievement.
    /// </summary>
    public static int MAX_LEVEL = 5;

    /// <summary>
    /// The loop stops at index level - 1, which gives the same result as indexing the list after a
    /// bounds check. Example: level 3 reads index 2, and with only two rows it returns -1. The list
    /// must be non-null whenever the level is in range.
    /// </summary>
    public int GetTargetValueOfLevel(int level)
    {
        if (level >= 1 && level <= MAX_LEVEL)
        {
            int i = 0;
            for (int j = this.achievementDataPerLevelList.Count; i < j; i++)
            {
                if (level - 1 == i)
                {
                    return this.achievementDataPerLevelList[i].currentLevelTargetValue;
                }
            }
        }
        return -1;
    }
    
    public int GetDiamondRewardAmountOfLevel(int level)
    {
        if (level >= 1 && level <= MAX_LEVEL)
        {
            int i = 0;
            for (int j = this.achievementDataPerLevelList.Count; i < j; i++)
            {
                if (level - 1 == i)
                {
                    return this.achievementDataPerLevelList[i].diamondRewardAmount;
                }
            }
        }
        return -1;
    }
    
    public string GetPropRewardNameOfLevel(int level)
    {
        if (level >= 1 && level <= MAX_LEVEL)
        {
            int i = 0;
            for (int j = this.achievementDataPerLevelList.Count; i < j; i++)
            {
                if (level - 1 == i)
                {
                    return this.achievementDataPerLevelList[i].propRewardName;
                }
            }
        }
        return string.Empty;
    }
    
    public int GetPropRewrdAmountOfLevel(int level)
    {
        if (level >= 1 && level <= MAX_LEVEL)
        {
            int i = 0;
            for (int j = this.achievementDataPerLevelList.Count; i < j; i++)
            {
                if (level - 1 == i)
                {
                    return this.achievementDataPerLevelList[i].propRewrdAmount;
                }
            }
        }
        return -1;
    }
    
    public string GetDescriptionTIDOfLevel(int level)
    {
        if (level >= 1 && level <= MAX_LEVEL)
        {
            int i = 0;
            for (int j = this.achievementDataPerLevelList.Count; i < j; i++)
            {
                if (level - 1 == i)
                {
                    return this.achievementDataPerLevelList[i].descriptionTID;
                }
            }
        }
        return string.Empty;
    }
    
    /// <summary>
    /// True while more levels are reached than rewards taken; for example, level 3 with 2 reclaims
    /// leaves one to claim.
    /// </summary>
    public bool IsReclaimable()
    {
        return this.currentLevel > this.reclaimedRewardTimes;
    }
}
