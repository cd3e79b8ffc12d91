/*
 * Holds a hero's client-side state: whether it was recruited, its level and star level, the static
 * data looked up by hero ID, and a list of talent slots that are each backed by a book. The
 * constructor fills the talent list from the level-1 book layout, with every book at level 0.
 * UpdateHeroTalents then applies a list of book growth entries, but it only changes the level of a
 * slot whose position and book type already match. Each level change re-reads that slot's book
 * data. The boost getters each sum one stat field of that data across all slots.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// One talent slot. BookData caches the book row for BookType at the current level.
/// </summary>
public class HeroTalentInfo
{
    public int TalentPos;
    public int BookType;
    int _BookLevel;
    /// <summary>
    /// The getter only returns the stored level. The setter also refreshes BookData from BookType
    /// and the new level, so a slot's data stays in step with its level.
    /// </summary>
    public int BookLevel
    {
        set
        {
            _BookLevel = value;
            BookData = LogicalData.GetBookDataByTypeAndLevel(BookType, _BookLevel);
        }

        get
        {
            return _BookLevel;
        }
    }
    public LogicalBookData BookData;

    public HeroTalentInfo(int pos, int type, int level)
    {
        BookType = type;
        TalentPos = pos;
        // Assigned last, and through the property, so that the BookData lookup uses the BookType
        // set above rather than the default 0.
        BookLevel = level;
    }
}

public class HeroInfo
{
    public int ID;
    public bool HasBeenRecruited;
    public int Level;
    public int StarLevel;

    public List<HeroTalentInfo> TalentList = new List<HeroTalentInfo>();

    public LogicalSoldierData HeroData;
    public LogicalHeroLevelBoostData HeroBoostData;
    public LogicalHeroStarData HeroStarData;

    public HeroInfo(int inID, int inLevel, int inStarLevel, bool hasBeenRecruited)
    {
        ID = inID;
        Level = inLevel;
        StarLevel = inStarLevel;
        HasBeenRecruited = hasBeenRecruited;
        HeroData = LogicalData.GetSoldierData(ID);
        HeroBoostData = LogicalData.GetHeroLevelDataByHeroID(ID);
        HeroStarData = LogicalData.GetHeroStarDataByHeroID(ID);

        InitializeTalent();
    }

    /// <summary>
    /// A position that is already present is skipped without an error. The first entry for a slot
    /// wins, and a later call cannot change its type.
    /// </summary>
    void AddTalentInfo(int pos, int type, int level)
    { 
        //make sure pos is unique
        bool find  = TalentList.Find(info => info.TalentPos == pos) != null;

        if (!find)
        {
            HeroTalentInfo talentInfo = new HeroTalentInfo(pos, type, level);
            TalentList.Add(talentInfo);
        }
    }

    /// <summary>
    /// Slots are numbered from 1 in the order of the level-1 book list, with type names converted
    /// to IDs, and every slot starts at level 0. With no boost data or no list, the hero gets no
    /// talents.
    /// </summary>
    void InitializeTalent()
    {
        if (HeroBoostData != null)
        {
            List<HeroBookInfo> bookInfos = HeroBoostData.GetHeroBookInfoList(1);
            if (bookInfos != null)
            {
                for (int i = 1; i <= bookInfos.Count; ++i)
                {
                    AddTalentInfo(i, LogicalTypes.BookTypeNameToBookTypeID(bookInfos[i - 1].bookType), 0);
                }
            }
        }
    }

    /// <summary>
    /// Logs a warning and changes nothing when no slot has this position or the slot holds a
    /// different book type. A matching slot gets the new level, which also refreshes its BookData.
    /// </summary>
    public void UpdateTalentInfo(int pos, int type, int level)
    {
         HeroTalentInfo info = TalentList.Find(talent => talent.TalentPos == pos);

        if (info != null && info.BookType == type)
        {
            info.BookLevel = level;
        }
        else
        {
            WICore.GeneralWarning(string.Format("[dev_b]UpdateTalentInfo Error! Pos: {0}, Type: {1}", pos, type));
        }
    }

    public void UpdateHeroTalents(List<msg.HeroBookGrowthInfo> books)
    {
        foreach (msg.HeroBookGrowthInfo book in books)
        {
            UpdateTalentInfo(book.book_pos, book.book_type, book.book_lvl);
        }
    }

    /// <summary>
    /// Scans hero levels upward from 1 and returns the first level whose book list has this type
    /// with a max level of at least talentLevel. For example, if the type first appears at hero
    /// level 3 with max level 5, asking for talent level 4 gives 3. A result of 0 means no level
    /// qualifies or there is no boost data.
    /// </summary>
    public int GetRequiredHeroLevelForTalent(int talentType, int talentLevel)
    {
        if (HeroBoostData != null)
        {
            int levelCount = HeroBoostData.GetLevelCount();

            for (int level = 1; level <= levelCount; level++)
            {
                List<HeroBookInfo> books = HeroBoostData.GetHeroBookInfoList(level);

                if (books != null)
                {
                    foreach (HeroBookInfo book in books)
                    {
                        if (book.bookTypeID == talentType && book.bookMaxLevel >= talentLevel)
                        {
                            return level;
                        }
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Sums the troop HP bonus over every slot, and slots whose BookData is null add nothing. Each
    /// of the boost getters below follows the same pattern for its own field.
    /// </summary>
    public int GetTroopHPBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.TroopHPBoost;
                }
            }
        }

        return boost;
    }

    public int GetTroopDamageBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.TroopDamageBoost;
                }
            }
        }

        return boost;
    }

    public int GetBuildingHPBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.BuildingHPBoost;
                }
            }
        }

        return boost;
    }

    public int GetBuildingDamageBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.BuildingDamageBoost;
                }
            }
        }

        return boost;
    }

    public int GetGunboatEnergyBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.GunboatEnergyBoost;
                }
            }
        }

        return boost;
    }

    public int GetLootBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.LootBoost;
                }
            }
        }

        return boost;
    }

    public int GetGoldBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.GoldBoost;
                }
            }
        }

        return boost;
    }

    public int GetWoodBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.WoodBoost;
                }
            }
        }

        return boost;
    }

    public int GetStoneBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.StoneBoost;
                }
            }
        }

        return boost;
    }

    public int GetMetalBoostFromTalent()
    {
        int boost = 0;
        if (TalentList != null)
        {
            foreach (var info in TalentList)
            {
                if (info.BookData != null)
                {
                    boost += info.BookData.MetalBoost;
                }
            }
        }

        return boost;
    }

    /// <summary>
    /// Uses an exact, case-sensitive comparison of the star data's class string. Returns false when
    /// there is no star data.
    /// </summary>
    public bool IsGeneral()
    {
        if (HeroStarData != null)
        {
            return HeroStarData.GetHeroClass() == "general";
        }

        return false;
    }
}
