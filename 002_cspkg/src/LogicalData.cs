/*
 * Loads the game's static configuration from JSON into static lookup tables and answers queries on
 * them. LoadAllData reads each table through ReadTable, ReadKeyedTable or ReadJson. For unit-type
 * rows it pushes every column into the data object through ApplyRow, ApplyColumns, FindSetter and
 * ConvertColumn, which pick a public Set method by reflection and convert the raw JSON value to
 * that method's parameter type. The loaded tables live in static fields shared by the whole
 * program, with no locking. LoadAllData must run before any getter; until then and after Shutdown
 * the fields are null, and the getters, through Find, answer null, 0, -1 or an empty result
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using JsonFx.Json;

/// <summary>
/// The static database of the game's configuration. LoadAllData reads every table from the JSON
/// files under Resources/Data (one file per table, named after it) and keeps them until Shutdown.
/// A table whose file is missing stays empty.
///
/// Tables of unit types (buildings, soldiers, skills, traps, the transporter, heroes, tutorials ...)
/// are arrays of rows { "ID", "Name", "Values": { column: value }, "Levels": [ { column: value } ] }:
/// each column is handed to the data class's Set&lt;column&gt; method, "Values" once for the type and
/// each entry of "Levels" for its level (the first entry is level 1). Key/value tables (town hall
/// levels, experience levels, obstacles) hand their "Values" to SetIntValue / SetStringValue. The
/// other tables are read straight into their data classes.
/// </summary>
public static class LogicalData
{
    /// <summary>
    /// These bases come from EUnitTypeID members at compile time, so renumbering those members
    /// changes them everywhere they are used.
    /// </summary>
    public const int BuildingIDBase = (int)EUnitTypeID.HQ;
    public const int TrapIDBase = (int)EUnitTypeID.Mine;
    public const int ObstacleIDBase = (int)EUnitTypeID.Trees1;

    /// <summary>
    /// Prefixed to every table name in ReadJson, so the table "Buildings" is requested as
    /// Data/Buildings.
    /// </summary>
    private const string DataFolder = "Data/";

    /// <summary>
    /// One row of a unit-type or key/value table, as the files hold it.
    /// </summary>
    private class LogicalDataRow
    {
        /// <summary>
        /// The key of most unit tables; for town hall and experience rows it is the level instead.
        /// </summary>
        public int ID;
        public string Name;
        /// <summary>
        /// May be absent from a row. The key/value loops read it through Values(), which turns null
        /// into an empty dictionary, and ApplyColumns skips a null map itself.
        /// </summary>
        public Dictionary<string, object> Values;
        /// <summary>
        /// Entry i is applied at level firstLevel + i; null means the type has no per-level
        /// columns.
        /// </summary>
        public Dictionary<string, object>[] Levels;
        /// <summary>
        /// Read only for town hall rows, where each pair is handed to SetUnitMaxCount as key then
        /// value; every other table ignores it.
        /// </summary>
        public Dictionary<int, int> UnitMaxCount;
    }

    /// <summary>
    /// One survey question and the town hall level its survey is asked at.
    /// </summary>
    private class SurveyQuestionRow
    {
        /// <summary>
        /// Passed to AddSurverQuestion as its first argument.
        /// </summary>
        public int triggerLevel;
        public int id;
        public int type;
        public string question;
        public List<string> choices;
    }

    #region Tables

    /// <summary>
    /// Public tables can be written by any caller and are null until LoadAllData assigns them, so
    /// code that uses one directly before then meets null, unlike the getters below, which handle
    /// it.
    /// </summary>
    public static Dictionary<int, LogicalBuildingData> GlobalBuildingDatabase;
    public static Dictionary<int, LogicalTownHallLevelsData> GlobalTownHallLevelsDatabase;
    public static Dictionary<int, LogicalHeroStarData> GlobalHeroStarDatabase;
    public static Dictionary<string, LogicalTutorialData> GlobalTutorialDatabase;
    public static Dictionary<int, LogicalLeagueGroup> GlobalLeagueGroupDatabase;
    public static List<PlayerHelpData> GlobalPlayerHelpDatabase;
    public static List<CostDiamondBuyStaminaData> GlobalCostDiamondBuyStaminaDataBase;
    public static Dictionary<int, int> GlobalDiamondBuyRefreshWorldMapData;
    public static List<string> GlobalCurrencyTenTimesLotteryDatabase;
    public static List<string> GlobalDiamondTenTimesLotteryDatabase;
    public static CollisionRegionDataSet GCollisionRegionDataSet;

    public static List<LogicalTaskData> TaskDatabase;
    public static Dictionary<int, LogicalAchievementData> AchievementDatabase;
    public static Dictionary<int, LogicalNPCData> NPCDatabase;
    public static Dictionary<string, LogicalNPCData> NPCDatabaseLevelFile;
    public static Dictionary<int, RegionData> RegionDatabase;
    public static Dictionary<int, HintData> HintDatabase;
    public static Dictionary<int, FreeSpeedUpTime> FreeSpeedUpTimeDatabase;
    public static Dictionary<int, FriendsRankRewardData> FriendsRankRewardDatabase;
    public static Dictionary<int, int> CallFriendsRewardDatabase;

    /// <summary>
    /// Private tables are reached only through the getters below, which tolerate a null table.
    /// </summary>
    private static Dictionary<int, LogicalSoldierData> soldierDatabase;
    private static Dictionary<int, LogicalSkillData> skillDatabase;
    private static Dictionary<int, LogicalTrapsData> trapDatabase;
    private static Dictionary<int, LogicalObstaclesData> obstacleDatabase;
    private static Dictionary<int, LogicalExperienceLevelsData> experienceLevelsDatabase;
    private static Dictionary<int, LogicalHeroLevelBoostData> heroLevelDatabase;
    private static Dictionary<int, LogicalSocketData> socketDatabase;
    private static Dictionary<string, LogicalIslandMatchData> islandMatchDatabase;
    private static Dictionary<EPrivilegeType, LogicalVIPData> vipDatabase;
    /// <summary>
    /// A single object rather than a dictionary: every row of the Transporter table is applied to
    /// it.
    /// </summary>
    private static LogicalTransporterLevelData transporterData;

    private static Dictionary<int, LogicalPropBaseData> propDatabase;
    private static Dictionary<int, LogicalStarConditionData> starConditionDatabase;
    private static Dictionary<string, DefaultFriendData> defaultFriendDatabase;
    private static Dictionary<int, StunEffectOffsetData> stunEffectOffsetDatabase;
    private static Dictionary<int, TreasureBoxRemoveData> treasureBoxRemoveDatabase;
    private static Dictionary<int, TreasureBoxBuyAllData> treasureBoxBuyAllDatabase;
    private static List<LogicalBuyCurrencyData> buyCurrencyDatabase;
    private static Dictionary<int, LogicalBuyCurrencyHQData> buyCurrencyHQDatabase;
    private static List<LogicalMallRefreshTimeData> mallRefreshDatabase;
    private static Dictionary<int, int> diamondPriceResetEliteDatabase;
    private static Dictionary<int, int> friendsHelpCostCoefficientDatabase;
    private static Dictionary<int, int> resourcePerDiamondDatabase;
    private static List<RegistrationData> registrationDatabase;
    /// <summary>
    /// Filled entry by entry from the Payments table rather than deserialized whole, so it holds
    /// only what AddPayData records.
    /// </summary>
    private static LogicalPaymentData paymentData;
    private static LogicalSurveyData surveyData;

    #endregion

    #region Loading

    /// <summary>
    /// Builds every table afresh, replacing each field with a new collection, so calling it again
    /// reloads everything. A file that is missing or fails to parse leaves only its own table empty
    /// while the rest still load. Order matters only for the shared propDatabase and for
    /// surveyData, whose infos are added before its questions.
    /// </summary>
    public static void LoadAllData()
    {
        GlobalBuildingDatabase = new Dictionary<int, LogicalBuildingData>();
        // Assigning by index instead of Add means a repeated ID does not throw: the later row
        // replaces the earlier one. The same holds for every keyed table below.
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Buildings"))
        {
            GlobalBuildingDatabase[row.ID] = ApplyRow(new LogicalBuildingData(row.ID), row, 1);
        }

        soldierDatabase = new Dictionary<int, LogicalSoldierData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Soldiers"))
        {
            soldierDatabase[row.ID] = ApplyRow(new LogicalSoldierData(row.ID), row, 1);
        }

        skillDatabase = new Dictionary<int, LogicalSkillData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Skills"))
        {
            skillDatabase[row.ID] = ApplyRow(new LogicalSkillData(row.ID), row, 1);
        }

        trapDatabase = new Dictionary<int, LogicalTrapsData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Traps"))
        {
            trapDatabase[row.ID] = ApplyRow(new LogicalTrapsData(row.ID), row, 1);
        }

        obstacleDatabase = new Dictionary<int, LogicalObstaclesData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Obstacles"))
        {
            LogicalObstaclesData obstacle = new LogicalObstaclesData(row.ID);
            // Obstacle values are split by JSON type. Strings go to SetStringValue; everything
            // else is converted to int with the invariant culture, so 2.7 arrives as 3, a null
            // becomes 0, and a list or object value makes Convert.ToInt32 throw, which stops
            // LoadAllData.
            foreach (KeyValuePair<string, object> pair in Values(row))
            {
                if (pair.Value is string)
                    obstacle.SetStringValue(pair.Key, (string)pair.Value);
                else
                    obstacle.SetIntValue(pair.Key, Convert.ToInt32(pair.Value, CultureInfo.InvariantCulture));
            }
            obstacleDatabase[row.ID] = obstacle;
        }

        // The ID of a town hall row is its level.
        GlobalTownHallLevelsDatabase = new Dictionary<int, LogicalTownHallLevelsData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("TownHallLevels"))
        {
            LogicalTownHallLevelsData townHall = new LogicalTownHallLevelsData(row.ID);
            foreach (KeyValuePair<string, object> pair in Values(row))
            {
                if (pair.Value is string)
                    townHall.SetStringValue(pair.Key, (string)pair.Value);
                else
                    townHall.SetIntValue(pair.Key, Convert.ToInt32(pair.Value, CultureInfo.InvariantCulture));
            }
            // Unit limits sit outside Values and are optional; a row without them never calls
            // SetUnitMaxCount.
            if (row.UnitMaxCount != null)
            {
                foreach (KeyValuePair<int, int> pair in row.UnitMaxCount)
                {
                    townHall.SetUnitMaxCount(pair.Key, pair.Value);
                }
            }
            GlobalTownHallLevelsDatabase[row.ID] = townHall;
        }

        // The ID of an experience row is the player level.
        experienceLevelsDatabase = new Dictionary<int, LogicalExperienceLevelsData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("ExperienceLevels"))
        {
            // The experience object takes its ID as text, while the table itself is keyed by the
            // number.
            LogicalExperienceLevelsData experience = new LogicalExperienceLevelsData(row.ID.ToString());
            foreach (KeyValuePair<string, object> pair in Values(row))
            {
                // Unlike the other key/value tables, there is no string check here. Every value
                // goes through Convert.ToInt32, so a text value must hold digits.
                experience.SetIntValue(pair.Key, Convert.ToInt32(pair.Value, CultureInfo.InvariantCulture));
            }
            experienceLevelsDatabase[row.ID] = experience;
        }

        transporterData = new LogicalTransporterLevelData();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Transporter"))
        {
            // Name and levels come from every row in turn. With several rows the last name wins,
            // and each row's Levels restart at level 1, overwriting the same levels.
            transporterData.SetInternalName(row.Name);
            ApplyRow(transporterData, row, 1);
        }

        islandMatchDatabase = new Dictionary<string, LogicalIslandMatchData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("IslandMatch"))
        {
            islandMatchDatabase[row.Name] = ApplyRow(new LogicalIslandMatchData(row.Name), row, 1);
        }

        vipDatabase = new Dictionary<EPrivilegeType, LogicalVIPData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("VIP"))
        {
            // Enum.Parse is case sensitive and throws on a name that is not an EPrivilegeType
            // member, which stops LoadAllData; a number written as text is also accepted.
            EPrivilegeType privilege = (EPrivilegeType)Enum.Parse(typeof(EPrivilegeType), row.Name);
            vipDatabase[privilege] = ApplyRow(new LogicalVIPData(privilege), row, 1);
        }

        GlobalHeroStarDatabase = new Dictionary<int, LogicalHeroStarData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("HeroStars"))
        {
            GlobalHeroStarDatabase[row.ID] = ApplyRow(new LogicalHeroStarData(row.ID), row, 1);
        }

        heroLevelDatabase = new Dictionary<int, LogicalHeroLevelBoostData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("HeroLevels"))
        {
            // Keyed by the row's ID, but the data object is built from its Name.
            heroLevelDatabase[row.ID] = ApplyRow(new LogicalHeroLevelBoostData(row.Name), row, 1);
        }

        socketDatabase = new Dictionary<int, LogicalSocketData>();
        // Socket rows are deserialized straight into LogicalSocketData, with no setter pass.
        foreach (LogicalSocketData socket in ReadTable<LogicalSocketData>("Sockets"))
        {
            socketDatabase[socket.id] = socket;
        }

        // Souls, books, stars and disposable props share one dictionary keyed by prop ID and are
        // filled in this order. An ID that appears in two of these files keeps the entry from the
        // later file, and the typed getters then see only that type.
        propDatabase = new Dictionary<int, LogicalPropBaseData>();
        AddProps(ReadTable<LogicalSoulData>("Souls"));
        AddProps(ReadTable<LogicalBookData>("Books"));
        AddProps(ReadTable<LogicalStarData>("Stars"));
        AddProps(ReadTable<LogicalDisposablePropData>("DisposableProps"));

        starConditionDatabase = new Dictionary<int, LogicalStarConditionData>();
        foreach (LogicalStarConditionData star in ReadTable<LogicalStarConditionData>("StarConditions"))
        {
            starConditionDatabase[star.StarQuestID] = star;
        }

        // Kept as a list in file order, because GetNextSameTypeTaskIndex walks forward from an
        // index to find the next task of a kind.
        TaskDatabase = new List<LogicalTaskData>(ReadTable<LogicalTaskData>("Tasks"));

        AchievementDatabase = new Dictionary<int, LogicalAchievementData>();
        foreach (LogicalAchievementData achievement in ReadTable<LogicalAchievementData>("Achievements"))
        {
            AchievementDatabase[achievement.ID] = achievement;
        }

        RegionDatabase = new Dictionary<int, RegionData>();
        foreach (RegionData region in ReadTable<RegionData>("Regions"))
        {
            RegionDatabase[region.Id] = region;
        }

        NPCDatabase = new Dictionary<int, LogicalNPCData>();
        NPCDatabaseLevelFile = new Dictionary<string, LogicalNPCData>();
        foreach (LogicalNPCData npc in ReadTable<LogicalNPCData>("NPCs"))
        {
            NPCDatabase[npc.Id] = npc;
            // The level-file index is secondary. NPCs with a null or empty LevelFile are reachable
            // only by Id, and when two NPCs share a file, the later one is indexed.
            if (!string.IsNullOrEmpty(npc.LevelFile))
            {
                NPCDatabaseLevelFile[npc.LevelFile] = npc;
            }
        }

        defaultFriendDatabase = new Dictionary<string, DefaultFriendData>();
        foreach (DefaultFriendData friend in ReadTable<DefaultFriendData>("DefaultFriends"))
        {
            // Keyed by openId exactly as the file holds it; IsDefaultFriend compares the whole
            // string, including any prefix.
            defaultFriendDatabase[friend.openId] = friend;
        }

        GlobalLeagueGroupDatabase = new Dictionary<int, LogicalLeagueGroup>();
        foreach (LogicalLeagueGroup group in ReadTable<LogicalLeagueGroup>("LeagueGroups"))
        {
            GlobalLeagueGroupDatabase[group.Rank] = group;
        }

        FreeSpeedUpTimeDatabase = new Dictionary<int, FreeSpeedUpTime>();
        foreach (FreeSpeedUpTime freeTime in ReadTable<FreeSpeedUpTime>("FreeSpeedUpTime"))
        {
            FreeSpeedUpTimeDatabase[freeTime.level] = freeTime;
        }

        FriendsRankRewardDatabase = new Dictionary<int, FriendsRankRewardData>();
        foreach (FriendsRankRewardData reward in ReadTable<FriendsRankRewardData>("FriendsRankRewards"))
        {
            FriendsRankRewardDatabase[reward.rank] = reward;
        }

        stunEffectOffsetDatabase = new Dictionary<int, StunEffectOffsetData>();
        foreach (StunEffectOffsetData offset in ReadTable<StunEffectOffsetData>("StunEffectOffsets"))
        {
            stunEffectOffsetDatabase[offset.id] = offset;
        }

        treasureBoxRemoveDatabase = new Dictionary<int, TreasureBoxRemoveData>();
        foreach (TreasureBoxRemoveData remove in ReadTable<TreasureBoxRemoveData>("TreasureBoxRemove"))
        {
            treasureBoxRemoveDatabase[remove.TownHallLevel] = remove;
        }

        treasureBoxBuyAllDatabase = new Dictionary<int, TreasureBoxBuyAllData>();
        foreach (TreasureBoxBuyAllData buyAll in ReadTable<TreasureBoxBuyAllData>("TreasureBoxBuyAll"))
        {
            treasureBoxBuyAllDatabase[buyAll.TownHallLevel] = buyAll;
        }

        buyCurrencyHQDatabase = new Dictionary<int, LogicalBuyCurrencyHQData>();
        foreach (LogicalBuyCurrencyHQData hqData in ReadTable<LogicalBuyCurrencyHQData>("BuyCurrencyHQ"))
        {
            buyCurrencyHQDatabase[hqData.hqLevel] = hqData;
        }

        // List tables keep file order. GetBuyCurrencyData falls back on the last entry of
        // buyCurrencyDatabase, and the sign-in month is read from the first registration row.
        buyCurrencyDatabase = new List<LogicalBuyCurrencyData>(ReadTable<LogicalBuyCurrencyData>("BuyCurrency"));
        mallRefreshDatabase = new List<LogicalMallRefreshTimeData>(ReadTable<LogicalMallRefreshTimeData>("MallRefresh"));
        GlobalPlayerHelpDatabase = new List<PlayerHelpData>(ReadTable<PlayerHelpData>("PlayerHelp"));
        GlobalCostDiamondBuyStaminaDataBase = new List<CostDiamondBuyStaminaData>(ReadTable<CostDiamondBuyStaminaData>("BuyStamina"));
        GlobalCurrencyTenTimesLotteryDatabase = new List<string>(ReadTable<string>("CurrencyTenTimesLottery"));
        GlobalDiamondTenTimesLotteryDatabase = new List<string>(ReadTable<string>("DiamondTenTimesLottery"));
        registrationDatabase = new List<RegistrationData>(ReadTable<RegistrationData>("Registration"));

        // Tables keyed by a count or level: { "1": value, "2": value ... }.
        GlobalDiamondBuyRefreshWorldMapData = ReadKeyedTable("DiamondBuyRefreshWorldMap");
        // Each keyed table becomes empty rather than null when its file is missing, so after
        // LoadAllData these dictionaries are never null.
        CallFriendsRewardDatabase = ReadKeyedTable("CallFriendsRewards");
        diamondPriceResetEliteDatabase = ReadKeyedTable("DiamondPriceResetElite");
        friendsHelpCostCoefficientDatabase = ReadKeyedTable("FriendsHelpCostCoefficient");
        resourcePerDiamondDatabase = ReadKeyedTable("ResourcePerDiamond");

        // Collision regions form one object, not an array, so ReadJson is used directly. The two
        // null checks give callers a non-null set with a non-null, possibly empty, RegionDataList.
        GCollisionRegionDataSet = ReadJson<CollisionRegionDataSet>("CollisionRegions") ?? new CollisionRegionDataSet();
        if (GCollisionRegionDataSet.RegionDataList == null)
        {
            GCollisionRegionDataSet.RegionDataList = new CollisionRegionData[0];
        }

        paymentData = new LogicalPaymentData();
        foreach (Payment payment in ReadTable<Payment>("Payments"))
        {
            // Each Payment row is copied into paymentData field by field; the row object itself is
            // not passed on.
            paymentData.AddPayData(payment.Id, payment.DiamondNum, payment.Price, payment.FirstGiftDesc, payment.PayGiftDesc, payment.IsRecommended, payment.IsFirstPay);
        }

        surveyData = new LogicalSurveyData();
        foreach (LogicalSurveyInfo survey in ReadTable<LogicalSurveyInfo>("Surveys"))
        {
            surveyData.AddSurveyInfo(survey.surveyID, survey.level, survey.rewardNum);
        }
        // Questions are added only after every survey info has been added.
        foreach (SurveyQuestionRow question in ReadTable<SurveyQuestionRow>("SurveyQuestions"))
        {
            surveyData.AddSurverQuestion(question.triggerLevel, question.id, question.type, question.question, question.choices);
        }

        // Tutorials and hints are loaded last through their public methods, which can also be
        // called alone to reload just those tables. Forcing the hint load here replaces any hints
        // read earlier.
        LoadTutorials();
        LoadHintsData(true);
    }

    /// <summary>
    /// Each call rebuilds the tutorial table from its file, keyed by Name, so when two rows share a
    /// Name the later one is kept.
    /// </summary>
    public static void LoadTutorials()
    {
        GlobalTutorialDatabase = new Dictionary<string, LogicalTutorialData>();
        foreach (LogicalDataRow row in ReadTable<LogicalDataRow>("Tutorials"))
        {
            // Tutorial steps are counted from 0.
            GlobalTutorialDatabase[row.Name] = ApplyRow(new LogicalTutorialData(row.Name), row, 0);
        }
    }

    /// <summary>
    /// Hints are keyed 0..count-1 in file order; they are read again only when forced or not read yet.
    /// </summary>
    public static void LoadHintsData(bool force)
    {
        // Without force, hints already read are kept, even an empty table from a missing file,
        // since only null counts as not read.
        if (HintDatabase != null && !force)
        {
            return;
        }
        HintDatabase = new Dictionary<int, HintData>();
        foreach (HintData hint in ReadTable<HintData>("Hints"))
        {
            // Using the current Count as the key numbers hints 0, 1, 2 in file order, with no
            // gaps, since entries are only ever added.
            HintDatabase[HintDatabase.Count] = hint;
        }
    }

    /// <summary>
    /// Drops every reference so the data can be collected. Afterwards the getters return null, 0,
    /// -1 or empty results, and the public fields read null until LoadAllData runs again.
    /// HintDatabase is nulled too, so a later LoadHintsData(false) reads the hints again.
    /// </summary>
    public static void Shutdown()
    {
        GlobalBuildingDatabase = null;
        GlobalTownHallLevelsDatabase = null;
        GlobalHeroStarDatabase = null;
        GlobalTutorialDatabase = null;
        GlobalLeagueGroupDatabase = null;
        GlobalPlayerHelpDatabase = null;
        GlobalCostDiamondBuyStaminaDataBase = null;
        GlobalDiamondBuyRefreshWorldMapData = null;
        GlobalCurrencyTenTimesLotteryDatabase = null;
        GlobalDiamondTenTimesLotteryDatabase = null;
        GCollisionRegionDataSet = null;
        TaskDatabase = null;
        AchievementDatabase = null;
        NPCDatabase = null;
        NPCDatabaseLevelFile = null;
        RegionDatabase = null;
        HintDatabase = null;
        FreeSpeedUpTimeDatabase = null;
        FriendsRankRewardDatabase = null;
        CallFriendsRewardDatabase = null;
        soldierDatabase = null;
        skillDatabase = null;
        trapDatabase = null;
        obstacleDatabase = null;
        experienceLevelsDatabase = null;
        heroLevelDatabase = null;
        socketDatabase = null;
        islandMatchDatabase = null;
        vipDatabase = null;
        transporterData = null;
        propDatabase = null;
        starConditionDatabase = null;
        defaultFriendDatabase = null;
        stunEffectOffsetDatabase = null;
        treasureBoxRemoveDatabase = null;
        treasureBoxBuyAllDatabase = null;
        buyCurrencyDatabase = null;
        buyCurrencyHQDatabase = null;
        mallRefreshDatabase = null;
        diamondPriceResetEliteDatabase = null;
        friendsHelpCostCoefficientDatabase = null;
        resourcePerDiamondDatabase = null;
        registrationDatabase = null;
        paymentData = null;
        surveyData = null;
    }

    /// <summary>
    /// Returns the file's JSON deserialized as T. When no reader is obtained or parsing fails, it
    /// returns default(T), which is null for the array, dictionary and class types used here. The
    /// reader is read to the end and closed before parsing begins.
    /// </summary>
    private static T ReadJson<T>(string tableName)
    {
        TextReader reader = null;
        WICore.GetTextReaderFromAppData(out reader, null, DataFolder + tableName);
        // A missing file is logged through InternalLog rather than GeneralError, and the caller
        // substitutes an empty table.
        if (reader == null)
        {
            WICore.InternalLog(string.Format("LogicalData: no data file {0}{1}, the table stays empty", DataFolder, tableName));
            return default(T);
        }
        string json = reader.ReadToEnd();
        reader.Close();

        try
        {
            return JsonReader.Deserialize<T>(json);
        }
        catch (Exception e)
        {
            // Any parse exception, including one thrown while building a row type, is logged with
            // the table name and swallowed, so one bad file empties only its own table.
            WICore.GeneralError(string.Format("LogicalData: can't read data file {0}{1}: {2}", DataFolder, tableName, e));
            return default(T);
        }
    }

    private static T[] ReadTable<T>(string tableName)
    {
        // The fallback gives every loop in LoadAllData an array, never null, even when the file is
        // missing or unreadable.
        return ReadJson<T[]>(tableName) ?? new T[0];
    }

    private static Dictionary<int, int> ReadKeyedTable(string tableName)
    {
        // The same fallback for count- or level-keyed tables, giving an empty dictionary instead
        // of null.
        return ReadJson<Dictionary<int, int>>(tableName) ?? new Dictionary<int, int>();
    }

    /// <summary>
    /// Generic so each typed array can go into the shared propDatabase without casting.
    /// propDatabase must already exist, and LoadAllData creates it just before the four calls.
    /// </summary>
    private static void AddProps<T>(T[] props) where T : LogicalPropBaseData
    {
        foreach (T prop in props)
        {
            propDatabase[prop.ID] = prop;
        }
    }

    private static Dictionary<string, object> Values(LogicalDataRow row)
    {
        // Lets the key/value loops run over a row with no Values block without a null check.
        return row.Values ?? new Dictionary<string, object>();
    }

    /// <summary>
    /// Hands every column of the row to target's Set&lt;column&gt; method: "Values" with firstLevel,
    /// and Levels[i] with firstLevel + i. A setter taking one argument gets the value alone.
    /// </summary>
    private static T ApplyRow<T>(T target, LogicalDataRow row, int firstLevel)
    {
        // Values are applied before Levels, with level firstLevel, so a two-argument setter called
        // from Values writes the same level as Levels[0]. If both set it, the Levels entry,
        // applied later, wins.
        ApplyColumns(target, row.Values, firstLevel);
        if (row.Levels != null)
        {
            for (int i = 0; i < row.Levels.Length; i++)
            {
                // With firstLevel 1 and three Levels entries, the calls use levels 1, 2 and 3;
                // tutorials pass 0, giving 0, 1 and 2.
                ApplyColumns(target, row.Levels[i], firstLevel + i);
            }
        }
        return target;
    }

    /// <summary>
    /// For each column, finds Set plus the column name on the target's runtime type, converts the
    /// value to that setter's last parameter type and invokes it. An unknown column only logs a
    /// warning and is skipped, and a null column map does nothing.
    /// </summary>
    private static void ApplyColumns(object target, Dictionary<string, object> columns, int level)
    {
        if (columns == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> column in columns)
        {
            // Looked up again for every column of every row. The name match is case sensitive, so
            // a column "Speed" needs a method named SetSpeed, not Setspeed.
            MethodInfo setter = FindSetter(target.GetType(), "Set" + column.Key);
            if (setter == null)
            {
                WICore.InternalWarning(string.Format("LogicalData: {0} has no setter for column {1}", target.GetType().Name, column.Key));
                continue;
            }
            ParameterInfo[] parameters = setter.GetParameters();
            // The value always goes to the last parameter; for a two-parameter setter the first
            // one is the int level, as FindSetter requires.
            object value = ConvertColumn(column.Value, parameters[parameters.Length - 1].ParameterType);
            // An exception thrown by the setter comes back wrapped by reflection and is not caught
            // in this class, so it ends LoadAllData.
            setter.Invoke(target, parameters.Length == 2 ? new object[] { level, value } : new object[] { value });
        }
    }

    /// <summary>
    /// Scans the public instance methods, inherited ones included, and returns the first with the
    /// wanted name that takes either one argument, or an int followed by one more. With several
    /// such overloads, the one returned depends on the order reflection lists them.
    /// </summary>
    private static MethodInfo FindSetter(Type type, string name)
    {
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (method.Name != name)
                continue;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1 || (parameters.Length == 2 && parameters[0].ParameterType == typeof(int)))
                return method;
        }
        return null;
    }

    /// <summary>
    /// Turns a raw JSON value into the setter's parameter type; null and values already of that
    /// type pass through unchanged.
    /// </summary>
    private static object ConvertColumn(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
            return value;
        // Enums accept either a member name, parsed case sensitively, or a number, which
        // Enum.ToObject wraps even if no member has that value.
        if (type.IsEnum)
            return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
        // Numbers, strings and booleans convert through Convert.ChangeType with the invariant
        // culture. For an int setter, "3" becomes 3 and 2.5 becomes 2, since Convert rounds halves
        // to even.
        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        // Lists and objects (a hero's books ...) are read into the setter's own type.
        return JsonReader.Deserialize(JsonWriter.Serialize(value), type);
    }

    /// <summary>
    /// The shared lookup for the getters. A null table (before load or after Shutdown) or a null
    /// key returns null instead of throwing; for value-type keys the key check always passes.
    /// </summary>
    private static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> table, TKey key) where TValue : class
    {
        TValue value = null;
        if (table != null && key != null)
        {
            table.TryGetValue(key, out value);
        }
        return value;
    }

    #endregion

    #region Units

    public static LogicalBuildingData GetBuildingData(int typeID)
    {
        return Find(GlobalBuildingDatabase, typeID);
    }

    public static LogicalSoldierData GetSoldierData(int typeID)
    {
        return Find(soldierDatabase, typeID);
    }

    /// <summary>
    /// Returns 0 for an unknown type, the same as a soldier whose delay is 0, so callers cannot
    /// tell the two apart.
    /// </summary>
    public static int GetSoldierDelayAttackFrame(int typeID)
    {
        LogicalSoldierData soldierData = GetSoldierData(typeID);
        return soldierData == null ? 0 : soldierData.GetDelayAttackFrame();
    }

    public static LogicalSkillData GetSkillData(int typeID)
    {
        return Find(skillDatabase, typeID);
    }

    public static LogicalTrapsData GetTrapData(int typeID)
    {
        return Find(trapDatabase, typeID);
    }

    public static LogicalObstaclesData GetObstacleData(int typeID)
    {
        return Find(obstacleDatabase, typeID);
    }

    public static LogicalTownHallLevelsData GetTownHallLevelsData(int level)
    {
        return Find(GlobalTownHallLevelsDatabase, level);
    }

    public static LogicalExperienceLevelsData GetExperienceLevelsData(int level)
    {
        return Find(experienceLevelsDatabase, level);
    }

    /// <summary>
    /// Returns the one shared object, not a copy, so changes made through it are seen by every
    /// caller.
    /// </summary>
    public static LogicalTransporterLevelData GetTransporterData()
    {
        return transporterData;
    }

    /// <summary>
    /// Island types are keyed by the row's Name, so the lookup string must match it exactly.
    /// </summary>
    public static LogicalIslandMatchData GetIslandMatchData(string islandTypeName)
    {
        return Find(islandMatchDatabase, islandTypeName);
    }

    public static LogicalVIPData GetVIPData(EPrivilegeType privilege)
    {
        return Find(vipDatabase, privilege);
    }

    /// <summary>
    /// Hero IDs here are the row IDs of the HeroStars table; heroLevelDatabase below is keyed the
    /// same way from HeroLevels.
    /// </summary>
    public static LogicalHeroStarData GetHeroStarDataByHeroID(int heroID)
    {
        return Find(GlobalHeroStarDatabase, heroID);
    }

    public static LogicalHeroLevelBoostData GetHeroLevelDataByHeroID(int heroID)
    {
        return Find(heroLevelDatabase, heroID);
    }

    /// <summary>
    /// The attachment points of a unit type's model at the given level, or null for a type
    /// without sockets.
    /// </summary>
    public static List<vector> GetSocket(int typeID, int level)
    {
        // The level is interpreted by LogicalSocketData.GetSocketInfo; this method only selects
        // the type.
        LogicalSocketData socket = Find(socketDatabase, typeID);
        return socket == null ? null : socket.GetSocketInfo(level);
    }

    public static StunEffectOffsetData GetStunEffectOffsetDataByID(int typeID)
    {
        return Find(stunEffectOffsetDatabase, typeID);
    }

    #endregion

    #region Props

    public static LogicalPropBaseData GetPropBaseDataByID(int propID)
    {
        return Find(propDatabase, propID);
    }

    /// <summary>
    /// Like the other typed getters, returns null both for an unknown ID and for an ID whose prop
    /// is of another kind, because of the as cast.
    /// </summary>
    public static LogicalSoulData GetSouleDataByID(int propID)
    {
        return GetPropBaseDataByID(propID) as LogicalSoulData;
    }

    public static LogicalBookData GetBookDataByID(int propID)
    {
        return GetPropBaseDataByID(propID) as LogicalBookData;
    }

    public static LogicalStarData GetStarDataByID(int propID)
    {
        return GetPropBaseDataByID(propID) as LogicalStarData;
    }

    public static LogicalDisposablePropData GetDisposablePropDataByID(int propID)
    {
        return GetPropBaseDataByID(propID) as LogicalDisposablePropData;
    }

    /// <summary>
    /// Scans every prop, so the cost grows with the prop table. If several books share type and
    /// level, which one comes back depends on dictionary enumeration order.
    /// </summary>
    public static LogicalBookData GetBookDataByTypeAndLevel(int bookType, int level)
    {
        if (propDatabase != null)
        {
            foreach (LogicalPropBaseData prop in propDatabase.Values)
            {
                LogicalBookData book = prop as LogicalBookData;
                if (book != null && book.BookTypeID == bookType && book.Level == level)
                {
                    return book;
                }
            }
        }
        return null;
    }

    public static LogicalStarConditionData GetStarQuestInfo(int starQuestID)
    {
        return Find(starConditionDatabase, starQuestID);
    }

    #endregion

    #region World map

    public static RegionData GetRegionDataByIslandID(int islandID)
    {
        return Find(RegionDatabase, islandID);
    }

    /// <summary>
    /// The thousands digit of an island id is the map it belongs to (ENextGenerationMapType).
    /// </summary>
    private static bool IsIslandInMap(int islandID, ENextGenerationMapType mapType)
    {
        // Integer division drops the last three digits: island 2005 gives 2 and belongs to the map
        // whose ENextGenerationMapType value is 2, while island 999 gives 0.
        return islandID / 1000 == (int)mapType;
    }

    public static bool IsPVEIsland(int islandID)
    {
        return IsIslandInMap(islandID, ENextGenerationMapType.PVE);
    }

    public static int GetPhysicalCostByIslandID(int islandID)
    {
        // An island with no region row costs 0.
        RegionData region = GetRegionDataByIslandID(islandID);
        return region == null ? 0 : region.physicalCost;
    }

    /// <summary>
    /// Builds a new list on each call by scanning every region, so callers may change it freely;
    /// its order follows dictionary enumeration.
    /// </summary>
    public static List<RegionData> GetIslandsInEachMap(ENextGenerationMapType mapType)
    {
        List<RegionData> islands = new List<RegionData>();
        if (RegionDatabase != null)
        {
            foreach (RegionData region in RegionDatabase.Values)
            {
                if (IsIslandInMap(region.Id, mapType))
                    islands.Add(region);
            }
        }
        return islands;
    }

    private static List<RegionData> GetIslandsByRadarLevel(ENextGenerationMapType mapType, int radarLevel)
    {
        List<RegionData> islands = GetIslandsInEachMap(mapType);
        // Filters the fresh list from GetIslandsInEachMap in place, leaving RegionDatabase
        // untouched.
        islands.RemoveAll(region => region.RadarLevel != radarLevel);
        return islands;
    }

    public static List<RegionData> GetNGPVEIslandDataListByRadarLevel(int radarLevel)
    {
        return GetIslandsByRadarLevel(ENextGenerationMapType.PVE, radarLevel);
    }

    public static List<RegionData> GetPVPIslandDataListByRadarLevel(int radarLevel)
    {
        return GetIslandsByRadarLevel(ENextGenerationMapType.PVP, radarLevel);
    }

    #endregion

    #region Friends

    public static bool IsDefaultFriend(string openIdWithPrefix)
    {
        return GetDefaultFriendData(openIdWithPrefix) != null;
    }

    public static DefaultFriendData GetDefaultFriendData(string openIdWithPrefix)
    {
        return Find(defaultFriendDatabase, openIdWithPrefix);
    }

    /// <summary>
    /// The multiplier of a friend's help cost for the given purchase of the day; beyond the table
    /// the last one applies, and 1 when there is no table.
    /// </summary>
    public static int GetFriendsHelpCostCoefficient(int buyTimes)
    {
        // With coefficients {1: 1, 2: 2, 3: 4}, the fifth purchase gets 4. A buyTimes of 0 is
        // neither listed nor above the table, so it gets the fallback 1.
        return GetByCount(friendsHelpCostCoefficientDatabase, buyTimes, 1);
    }

    #endregion

    #region Prices

    /// <summary>
    /// The value for the given count, or for the highest count in the table when the given one is
    /// beyond it; fallback when the table is empty.
    /// </summary>
    private static int GetByCount(Dictionary<int, int> table, int count, int fallback)
    {
        // Resolves a count in three steps: the exact key, else the highest key's value when the
        // count is above it, else the fallback. With {1: 10, 2: 20, 4: 40}, count 2 gives 20,
        // count 7 gives 40, and counts 0 or 3 give the fallback, since they are neither listed nor
        // above 4.
        if (table == null || table.Count == 0)
            return fallback;
        int value;
        if (table.TryGetValue(count, out value))
            return value;
        // The highest key is found by a full scan because dictionary keys are not ordered.
        int maxCount = int.MinValue;
        foreach (int key in table.Keys)
        {
            if (key > maxCount)
                maxCount = key;
        }
        return count > maxCount ? table[maxCount] : fallback;
    }

    /// <summary>
    /// The diamonds worth the given amount of a resource (EResourceType, seconds for Time), rounded
    /// up; the table gives how much of each resource one diamond buys.
    /// </summary>
    public static int GetDiamondForResource(int amount, int resourceType)
    {
        int perDiamond;
        // Zero or negative amounts, a missing table or rate, and a non-positive rate all cost 0
        // diamonds, which also rules out division by zero.
        if (amount <= 0 || resourcePerDiamondDatabase == null || !resourcePerDiamondDatabase.TryGetValue(resourceType, out perDiamond) || perDiamond <= 0)
            return 0;
        // Ceiling division in integers: 250 units at 100 per diamond gives (250 + 99) / 100 = 3
        // diamonds, and exactly 200 units gives 2.
        return (amount + perDiamond - 1) / perDiamond;
    }

    /// <summary>
    /// The diamonds to reset an elite island after the given number of resets today.
    /// </summary>
    public static int GetDiamondPriceResetElite(int resetTimesToday)
    {
        // The table is keyed from 1, so the first reset of the day (0 done so far) looks up count
        // 1. Past the last listed count the highest price holds, and an unlisted lower count costs
        // 0.
        return GetByCount(diamondPriceResetEliteDatabase, resetTimesToday + 1, 0);
    }

    /// <summary>
    /// The diamonds for the given refresh of the mall today, or -1 when no further refresh is allowed.
    /// </summary>
    public static int GetRefreshDiamond(int refreshNum)
    {
        // Only exact matches count: a refresh number missing from the table, or a table not yet
        // loaded, yields -1.
        if (mallRefreshDatabase != null)
        {
            foreach (LogicalMallRefreshTimeData refresh in mallRefreshDatabase)
            {
                if (refresh.refreshNum == refreshNum)
                    return refresh.refreshDiamond;
            }
        }
        return -1;
    }

    /// <summary>
    /// The offer for the given purchase of currency today; beyond the table the last one applies.
    /// </summary>
    public static LogicalBuyCurrencyData GetBuyCurrencyData(int buyNums)
    {
        if (buyCurrencyDatabase == null || buyCurrencyDatabase.Count == 0)
            return null;
        foreach (LogicalBuyCurrencyData buyCurrency in buyCurrencyDatabase)
        {
            if (buyCurrency.buyNums == buyNums)
                return buyCurrency;
        }
        // Any count that is not listed, whether below the table or beyond it, gets the last entry
        // in file order. The result is null only when the table is empty or not loaded.
        return buyCurrencyDatabase[buyCurrencyDatabase.Count - 1];
    }

    public static int GetNeedCurrencyInHQLevel(int hqLevel)
    {
        // An HQ level missing from the table needs 0 currency.
        LogicalBuyCurrencyHQData hqData = Find(buyCurrencyHQDatabase, hqLevel);
        return hqData == null ? 0 : hqData.needCurrency;
    }

    public static TreasureBoxRemoveData GetTreasureBoxRemovePrizeDataByTownHallLevel(int townHallLevel)
    {
        return Find(treasureBoxRemoveDatabase, townHallLevel);
    }

    public static TreasureBoxBuyAllData GetTreasureBoxBuyAllPrizeDataByTownHallLevel(int townHallLevel)
    {
        return Find(treasureBoxBuyAllDatabase, townHallLevel);
    }

    #endregion

    #region Tasks and activities

    /// <summary>
    /// The index of the next task in TaskDatabase of the same type and sub type, or -1.
    /// </summary>
    public static int GetNextSameTypeTaskIndex(int taskIndex)
    {
        // Walks forward from the given index, so only later tasks are considered; an out-of-range
        // index or a missing table gives -1. If tasks 0, 1 and 2 have types A, B and A with equal
        // sub types, index 0 yields 2 and index 2 yields -1.
        if (TaskDatabase == null || taskIndex < 0 || taskIndex >= TaskDatabase.Count)
            return -1;
        LogicalTaskData task = TaskDatabase[taskIndex];
        for (int i = taskIndex + 1; i < TaskDatabase.Count; i++)
        {
            if (TaskDatabase[i].taskType == task.taskType && TaskDatabase[i].taskSubType == task.taskSubType)
                return i;
        }
        return -1;
    }

    public static LogicalAchievementData GetAchievementDataByID(int achievementID)
    {
        return Find(AchievementDatabase, achievementID);
    }

    public static List<RegistrationData> GetRegistrationList()
    {
        // Returns the stored list itself, so changes made by a caller alter the table for
        // everyone.
        return registrationDatabase;
    }

    /// <summary>
    /// The month of the sign-in table (its first row's DateInt, yyyyMMdd), as text.
    /// </summary>
    public static string GetRegistrationDateMonth()
    {
        if (registrationDatabase == null || registrationDatabase.Count == 0)
            return string.Empty;
        // Dividing by 100 drops the two day digits, and % 100 keeps the two month digits. The
        // result is printed as a plain number, so month 03 reads "3". An empty or unloaded table
        // gives an empty string.
        return (registrationDatabase[0].DateInt / 100 % 100).ToString();
    }

    public static List<Payment> GetPaymentList()
    {
        // Null before LoadAllData or after Shutdown; otherwise whatever list LogicalPaymentData
        // keeps.
        return paymentData == null ? null : paymentData.GetPayDataList();
    }

    public static void RecordFirstPayment(int paymentID, bool isFirstPay)
    {
        // Does nothing when the payment data is not loaded, so a call made after Shutdown has no
        // effect.
        if (paymentData != null)
        {
            paymentData.RecordFirstPay(paymentID, isFirstPay);
        }
    }

    public static LogicalSurveyInfo GetSurveyInfoByID(int surveyID)
    {
        if (surveyData != null)
        {
            // Scans the survey infos in the order AddSurveyInfo received them; the first matching
            // ID wins.
            foreach (LogicalSurveyInfo survey in surveyData.GetSurveyInfoList())
            {
                if (survey.surveyID == surveyID)
                    return survey;
            }
        }
        return null;
    }

    public static List<SurveyQuestion> GetSurveyQuestionListByLevel(int level)
    {
        // Null, not an empty list, when surveys are not loaded; otherwise LogicalSurveyData
        // decides what a level without questions returns.
        return surveyData == null ? null : surveyData.GetSurveyQuestionListByLevel(level);
    }

    #endregion
}
