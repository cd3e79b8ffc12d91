/*
 * Keeps per-level hero boost values in a list indexed by level minus one, with levels starting at
 * 1. Each value has a getter and a setter. Getters read through GetDataPerLevelWhenGetting and
 * return 0 or null for a level with no entry. Setters go through GetDataPerLevelWhenSetting, which
 * grows the list with zeroed entries up to the requested level. The list therefore only grows, and
 * its length is the highest level ever set. HeroBookInfo describes one book entry that a level may
 * list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Plain record for one book entry of a level; all fields are public and start at 0 or null.
/// </summary>
public class HeroBookInfo
{
    public int bookTypeID = 0;
    public string bookType = null;
    public int bookMaxLevel = 0;

    public HeroBookInfo() { }
}

public class LogicalHeroLevelBoostData
{
    private int heroID;
    private string heroInternalName;
    private string heroClass;
    private List<LogicalHeroLevelBoostPerLevelData> dataPerLevel;

    public LogicalHeroLevelBoostData(string internalName)
    {
        // The list starts empty, so every getter returns 0 or null until a setter has created the
        // level.
        dataPerLevel = new List<LogicalHeroLevelBoostPerLevelData>();
        heroInternalName = internalName;
        // The ID comes from LogicalTypes.InternalNameToID and is cast to int; this is the only
        // place heroID is assigned, so SetHeroName later does not change it.
        heroID = (int)LogicalTypes.InternalNameToID(internalName);
    }

    public int HeroID
    {
        get { return heroID; }
    }

    /// <summary>
    /// Equals the highest level any setter has touched, since setting level 10 on an empty list
    /// creates 10 entries, with levels 1 to 9 holding zeros.
    /// </summary>
    public int GetLevelCount()
    {
        return dataPerLevel.Count;
    }

    /// <summary>
    /// Read-side lookup that never changes the list: with 3 levels stored, level 0 or level 4 gives
    /// null, and level 3 gives the entry at index 2.
    /// </summary>
    private LogicalHeroLevelBoostPerLevelData GetDataPerLevelWhenGetting(int level, string functionName)
    {
        if (level >= 1 && level <= dataPerLevel.Count)
        {
            return dataPerLevel[level - 1];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Write-side lookup: levels below 1 give null, and a level past the end first grows the list.
    /// For example, with 2 levels stored, level 5 appends three zeroed entries and returns index 4,
    /// so levels 3 and 4 now exist with all values at 0.
    /// </summary>
    private LogicalHeroLevelBoostPerLevelData GetDataPerLevelWhenSetting(int level, string functionName)
    {
        // Zero and negative levels are rejected, so a negative index is never formed from level -
        // 1.
        if (level >= 1)
        {
            if (level <= dataPerLevel.Count)
            {
                return dataPerLevel[level - 1];
            }
            else
            {
                // Expand the list so it has a value for this level.
                while (level > dataPerLevel.Count)
                {
                    // Adds one entry per missing level, up to and including the requested one, so
                    // no slot is ever left null.
                    dataPerLevel.Add(new LogicalHeroLevelBoostPerLevelData());
                }
                return dataPerLevel[level - 1];
            }
        }
        else
        {
            // Returning null makes the calling setter return without any change.
            return null;
        }
    }

    public string GetHeroName()
    {
        return heroInternalName;
    }
    public void SetHeroName(string value)
    {
        heroInternalName = value;
    }

    public string GetHeroClass()
    {
        return heroClass;
    }
    public void SetHeroClass(string value)
    {
        heroClass = value;
    }

    /// <summary>
    /// Like the other getters, returns 0 both for an unset level and for a stored zero, so callers
    /// cannot tell the two apart from the result.
    /// </summary>
    public int GetUpgradeCurrencyCost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetUpgradeCurrencyCost()");
        // An out-of-range level reaches this branch, and no exception is raised.
        if (data == null)
        {
            return 0;
        }
        return data.upgradeCurrencyCost;
    }
    /// <summary>
    /// Like every setter here, does nothing for level 0 or below, and for a higher level creates
    /// the missing levels before storing the value.
    /// </summary>
    public void SetUpgradeCurrencyCost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetUpgradeCurrencyCost()");
        if (data == null)
        {
            return;
        }
        data.upgradeCurrencyCost = value;
        // Indexing with level - 1 cannot go out of range here, because the lookup above has
        // already grown the list to at least level entries.
        dataPerLevel[level - 1] = data;
    }

    public int GetUpgradeDiamondCost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetUpgradeDiamondCost()");
        if (data == null)
        {
            return 0;
        }
        return data.upgradeDiamondCost;
    }
    public void SetUpgradeDiamondCost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetUpgradeDiamondCost()");
        if (data == null)
        {
            return;
        }
        data.upgradeDiamondCost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTrainingTime(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetTrainingTime()");
        if (data == null)
        {
            return 0;
        }
        return data.trainingTime;
    }
    /// <summary>
    /// Setting level 3 on a hero with one stored level leaves Count at 3, and GetTrainingTime(2)
    /// then returns 0.
    /// </summary>
    public void SetTrainingTime(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetTrainingTime()");
        if (data == null)
        {
            return;
        }
        data.trainingTime = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTrainingCost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetTrainingCost()");
        if (data == null)
        {
            return 0;
        }
        return data.trainingCost;
    }
    public void SetTrainingCost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetTrainingCost()");
        if (data == null)
        {
            return;
        }
        data.trainingCost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetDamageBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetDamageBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.damageBoost;
    }
    public void SetDamageBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetDamageBoost()");
        if (data == null)
        {
            return;
        }
        data.damageBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetHitpointsBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetHitpointsBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.hitpointsBoost;
    }
    public void SetHitpointsBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetHitpointsBoost()");
        if (data == null)
        {
            return;
        }
        data.hitpointsBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTroopDamageBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetTroopDamageBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.troopDamageBoost;
    }
    public void SetTroopDamageBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetTroopDamageBoost()");
        if (data == null)
        {
            return;
        }
        data.troopDamageBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTroopHPBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetTroopHPBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.troopHPBoost;
    }
    public void SetTroopHPBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetTroopHPBoost()");
        if (data == null)
        {
            return;
        }
        data.troopHPBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetBuildingHPBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetBuildingHPBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.buildingHPBoost;
    }
    public void SetBuildingHPBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetBuildingHPBoost()");
        if (data == null)
        {
            return;
        }
        data.buildingHPBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetBuildingDamageBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetBuildingDamageBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.buildingDamageBoost;
    }
    public void SetBuildingDamageBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetBuildingDamageBoost()");
        if (data == null)
        {
            return;
        }
        data.buildingDamageBoost = value;
        dataPerLevel[level - 1] = data;
    }

    /// <summary>
    /// Returns the stored amount as is; no scaling or clamping is applied, and a negative value set
    /// earlier comes back unchanged.
    /// </summary>
    public int GetGoldBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetGoldBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.goldBoost;
    }
    public void SetGoldBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetGoldBoost()");
        if (data == null)
        {
            return;
        }
        data.goldBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetWoodBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetWoodBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.woodBoost;
    }
    public void SetWoodBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetWoodBoost()");
        if (data == null)
        {
            return;
        }
        data.woodBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetStoneBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetStoneBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.stoneBoost;
    }
    public void SetStoneBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetStoneBoost()");
        if (data == null)
        {
            return;
        }
        data.stoneBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetMetalBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetMetalBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.metalBoost;
    }
    public void SetMetalBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetMetalBoost()");
        if (data == null)
        {
            return;
        }
        data.metalBoost = value;
        dataPerLevel[level - 1] = data;
    }

    /// <summary>
    /// Like the gold, wood, stone and metal boosts, this reads one independent field; values for
    /// different levels are stored separately and are not summed.
    /// </summary>
    public int GetGunboatEnergyBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetGunboatEnergyBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.gunboatEnergyBoost;
    }
    public void SetGunboatEnergyBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetGunboatEnergyBoost()");
        if (data == null)
        {
            return;
        }
        data.gunboatEnergyBoost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetLootBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetLootBoost()");
        if (data == null)
        {
            return 0;
        }
        return data.lootBoost;
    }
    public void SetLootBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetLootBoost()");
        if (data == null)
        {
            return;
        }
        data.lootBoost = value;
        dataPerLevel[level - 1] = data;
    }

    /// <summary>
    /// Same contract as the other getters, written as a conditional: a missing level gives 0.
    /// </summary>
    public int GetCurrencyBoost(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetCurrencyBoost()");
        return data != null ? data.currencyBoost : 0;
    }
    /// <summary>
    /// Inverts the usual early return but keeps the same rule: a level below 1 is ignored and
    /// nothing is created.
    /// </summary>
    public void SetCurrencyBoost(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetCurrencyBoost()");
        if (data != null)
        {
            data.currencyBoost = value;
            dataPerLevel[level - 1] = data;
        }
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, so adding to or removing from the result
    /// changes that level's books. A missing level gives null, not an empty list.
    /// </summary>
    public List<HeroBookInfo> GetHeroBookInfoList(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetHeroBookInfoList()");
        if (data == null)
        {
            return null;
        }
        return data.bookList;
    }
    /// <summary>
    /// Merges books into the level's list instead of replacing it: an entry is added only when its
    /// bookType is non-empty and not already present. Example: with A stored, input A, B, empty, B
    /// adds only B, since the second B finds the first. A null array or a null element throws when
    /// read.
    /// </summary>
    public void SetHeroBookInfoList(int level, HeroBookInfo[] books)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetLootBoost()");
        if (data == null)
        {
            return;
        }

        // The loop runs in array order, so when two inputs share a bookType, the first one's
        // bookMaxLevel is the one kept.
        foreach (HeroBookInfo book in books)
        {
            if (book.bookType != null && book.bookType != string.Empty && data.bookList.Find(book1 => book1.bookType == book.bookType) == null)
            {
                // A fresh HeroBookInfo is stored, so later changes to the caller's objects do not
                // reach the stored list.
                HeroBookInfo hbi = new HeroBookInfo();
                hbi.bookType = book.bookType;
                hbi.bookMaxLevel = book.bookMaxLevel;
                // bookTypeID is always derived from the type name through LogicalTypes, overriding
                // any ID set on the input.
                hbi.bookTypeID = LogicalTypes.BookTypeNameToBookTypeID(hbi.bookType);

                // Appending also makes this bookType visible to the Find check for the remaining
                // inputs.
                data.bookList.Add(hbi);
            }
        }
        dataPerLevel[level - 1] = data;
    }

    /// <summary>
    /// Returns 0 for a level with no entry, the same value as a stored limit of 0.
    /// </summary>
    public int GetTownHallLevelLimit(int level)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenGetting(level, "LogicalHeroLevelBoostData.GetTownHallLevelLimit");
        if (data == null)
        {
            return 0;
        }
        return data.townHallLevelLimit;
    }
    public void SetTownHallLevelLimit(int level, int value)
    {
        LogicalHeroLevelBoostPerLevelData data = GetDataPerLevelWhenSetting(level, "LogicalHeroLevelBoostData.SetTownHallLevelLimit()");
        if (data == null)
        {
            return;
        }
        data.townHallLevelLimit = value;
        dataPerLevel[level - 1] = data;
    }

    /// <summary>
    /// One row of per-level values; all fields start at 0 and bookList starts empty, which is what
    /// gap-filled levels hold.
    /// </summary>
    private class LogicalHeroLevelBoostPerLevelData
    {
        public int upgradeCurrencyCost = 0;
        public int upgradeDiamondCost = 0;
        public int trainingTime = 0;
        public int trainingCost = 0;
        public int damageBoost = 0;
        public int hitpointsBoost = 0;
        public int troopDamageBoost = 0;
        public int troopHPBoost = 0;
        public int buildingHPBoost = 0;
        public int buildingDamageBoost = 0;
        public int goldBoost = 0;
        public int woodBoost = 0;
        public int stoneBoost = 0;
        public int metalBoost = 0;
        public int gunboatEnergyBoost = 0;
        public int lootBoost = 0;
        public int currencyBoost = 0;
        public int townHallLevelLimit = 0;
        /// <summary>
        /// Created with the entry, so getters may return it without a null check, and
        /// SetHeroBookInfoList can call Find on it directly.
        /// </summary>
        public List<HeroBookInfo> bookList = new List<HeroBookInfo>();

        public LogicalHeroLevelBoostPerLevelData()
        {
        }
    }
}
