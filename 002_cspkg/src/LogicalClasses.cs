using System;
using System.Collections.Generic;
using UnityEngine;
using msg;
#if FOR_8_1_SIMULATOR
#else
#endif

public class LogicalPropBaseData
{
    protected int	id;
    protected string name;
    protected int salePrice;
    protected string picStr;
    protected string description;

    // For TID
    protected string nameTID;
    protected List<int> gainApproachList;
    protected string gainApproachTID;
	
	public LogicalPropBaseData() {}

    public int ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
            id = (int)LogicalTypes.PropNameToPropID(name);
        }
    }

    public int SalePrice
    {
        get
        {
            return salePrice;
        }
        set
        {
            salePrice = value;
        }
    }

    public string PicStr
    {
        get
        {
            return picStr;
        }
        set
        {
            picStr = value;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    public string NameTID
    {
        get
        {
            return nameTID;
        }
        set
        {
            nameTID = value;
        }
    }

    public List<int> GainApproachList
    {
        get
        {
            return gainApproachList;
        }
        set
        {
            gainApproachList = value;
        }
    }

    public string GainApproachTID
    {
        get
        {
            return gainApproachTID;
        }
        set
        {
            gainApproachTID = value;
        }
    }
};

// This class is for both star and book.
public class LogicalCompositeData : LogicalPropBaseData
{
    protected List<CombineSource> combineSourceList;

	public LogicalCompositeData() {}

    public List<CombineSource> CombineSourceList
    {
        get
        {
            return combineSourceList;
        }
        set
        {
            combineSourceList = value;
        }
    }
}

public class LogicalStarData : LogicalCompositeData
{
	public LogicalStarData() {}
}

public class LogicalSoulData : LogicalPropBaseData
{
    private string heroName;

	public LogicalSoulData() {}

    public string HeroName
    {
        get
        {
            return heroName;
        }
        set
        {
            heroName = value;
        }
    }
}

public class LogicalBookData: LogicalCompositeData
{
    private int bookTypeID;	// For fast referring.
    private string bookType;
    private int level;
    private int combineCost;
    private int troopDamageBoost;
    private int troopHPBoost;
    private int buildingHPBoost;
    private int buildingDamageBoost;
    private int goldBoost;
    private int woodBoost;
    private int stoneBoost;
    private int metalBoost;
    private int gunboatEnergyBoost;
    private int lootBoost;

    public LogicalBookData() {}

    public int BookTypeID
    {
        get
        {
            return bookTypeID;
        }
    }

    public string BookType
    {
        get
        {
            return bookType;
        }
        set
        {
            bookType = value;
            bookTypeID = LogicalTypes.BookTypeNameToBookTypeID(bookType);
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    public int CombineCost
    {
        get
        {
            return combineCost;
        }
        set
        {
            combineCost = value;
        }
    }

    public int TroopDamageBoost
    {
        get
        {
            return troopDamageBoost;
        }
        set
        {
            troopDamageBoost = value;
        }
    }

    public int TroopHPBoost
    {
        get
        {
            return troopHPBoost;
        }
        set
        {
            troopHPBoost = value;
        }
    }

    public int BuildingHPBoost
    {
        get
        {
            return buildingHPBoost;
        }
        set
        {
            buildingHPBoost = value;
        }
    }

    public int BuildingDamageBoost
    {
        get
        {
            return buildingDamageBoost;
        }
        set
        {
            buildingDamageBoost = value;
        }
    }

    public int GoldBoost
    {
        get
        {
            return goldBoost;
        }
        set
        {
            goldBoost = value;
        }
    }

    public int WoodBoost
    {
        get
        {
            return woodBoost;
        }
        set
        {
            woodBoost = value;
        }
    }

    public int StoneBoost
    {
        get
        {
            return stoneBoost;
        }
        set
        {
            stoneBoost = value;
        }
    }

    public int MetalBoost
    {
        get
        {
            return metalBoost;
        }
        set
        {
            metalBoost = value;
        }
    }

    public int GunboatEnergyBoost
    {
        get
        {
            return gunboatEnergyBoost;
        }
        set
        {
            gunboatEnergyBoost = value;
        }
    }

    public int LootBoost
    {
        get
        {
            return lootBoost;
        }
        set
        {
            lootBoost = value;
        }
    }
};

public class LogicalDisposablePropData : LogicalPropBaseData
{
	public LogicalDisposablePropData() {}
};

public class LogicalRankPlayerInfoObjectData
{
    public string openID;
    public int cups;
    public int rankIndex;
    public string nickname;
    public string portrait;

    public LogicalRankPlayerInfoObjectData(string openid, string name, int rankindex, int cups, string portrait)
    {
        this.openID = openid;
        this.nickname = name;
        this.rankIndex = rankindex;
        this.cups = cups;
        this.portrait = portrait;
    }
}

public sealed class LogicalRankData
{
    public delegate void LogicalRankPlayerInfoListReadyHandler(ELogicalRankPlayerInfoType type);
    public static event LogicalRankPlayerInfoListReadyHandler OnLogicalRankPlayerInfoListReady;

    public LogicalRankData()
    {

    }

    static Dictionary<int, List<LogicalRankPlayerInfoObjectData>> playerInfoList = new Dictionary<int, List<LogicalRankPlayerInfoObjectData>>();

    public static List<LogicalRankPlayerInfoObjectData> GetRankPlayerInfoList(ELogicalRankPlayerInfoType type)
    {
        int tempType = (int)type;
        List<LogicalRankPlayerInfoObjectData> playerInfo = null;
        if (playerInfoList.ContainsKey(tempType))
        {
            playerInfo = playerInfoList[tempType];
        }
        return playerInfo;
    }

    public static void LoadRankPlayerInfoList(ELogicalRankPlayerInfoType type, bool useCache = true)
    {
        int tempType = (int)type;
        if (useCache && playerInfoList.ContainsKey(tempType))
        {
            NotifyLogicalRankPlayerInfoListReady(type);
            return;
        }

        switch (type){
            case ELogicalRankPlayerInfoType.FriendsRank:
                OnlineClient.Instance.OnlineRequest_Rank_FRankList();
                break;
        }
    }

    static void AddTestData(ELogicalRankPlayerInfoType type)
    {
        int tempType = (int)type;
        
        List<LogicalRankPlayerInfoObjectData> playerInfo = new List<LogicalRankPlayerInfoObjectData>();
        
        LogicalRankPlayerInfoObjectData objectData = new LogicalRankPlayerInfoObjectData("openid", "name1"+tempType, 0, 354, "p");
        playerInfo.Add(objectData);
        objectData = new LogicalRankPlayerInfoObjectData("openid2", "name2"+tempType, 0, 35, "p");
        playerInfo.Add(objectData);
        objectData = new LogicalRankPlayerInfoObjectData("openid3", "name3"+tempType, 0, 54, "p");
        playerInfo.Add(objectData);
        objectData = new LogicalRankPlayerInfoObjectData("openid4", "name4"+tempType, 0, 34, "p");
        playerInfo.Add(objectData);
        
        if (playerInfoList.ContainsKey(tempType))
        {
            playerInfoList.Remove(tempType);
        }
        
        playerInfoList.Add(tempType, playerInfo);
    }

    public static void SaveRankPlayerInfos(List<frank_player_info> players, ELogicalRankPlayerInfoType type)
    {
        int tempType = (int)type;

        List<LogicalRankPlayerInfoObjectData> playerInfo = new List<LogicalRankPlayerInfoObjectData>();

        foreach (frank_player_info player in players)
        {
            byte[] openid = player.openid, nickname = player.nickname;
            LogicalRankPlayerInfoObjectData objectData = new LogicalRankPlayerInfoObjectData(WIStringUtility.Utf8BytesToString(ref openid), WIStringUtility.Utf8BytesToString(ref nickname), player.the_rank, player.cups, player.portrait);
            playerInfo.Add(objectData);
        }

        if (playerInfoList.ContainsKey(tempType))
        {
            playerInfoList.Remove(tempType);
        }

        playerInfoList.Add(tempType, playerInfo);

        NotifyLogicalRankPlayerInfoListReady(type);
    }

    private static void NotifyLogicalRankPlayerInfoListReady(ELogicalRankPlayerInfoType type)
    {
        if (OnLogicalRankPlayerInfoListReady != null)
        {
            OnLogicalRankPlayerInfoListReady(type);
        }
    }
}

public class LogicalSkillData
{
    public class LogicalSkillDataPerLevel
    {
        public int UpgradeHouseLevel;
        public int UpgradeTimeH;
        public string UpgradeCost;
        public int BoostTimeMS;
        public int Damage;
        public int Radius;
        public int RadiusAgainstTroops;
        public string BuildingCost;

        public int NumberOfHits;
        public int RandomRadius;
        public int TimeBetweenHitsMS;
        public int XPGain;
        public string ExportName;
    }

    private int typeID;
    private int UnlockTownHallLevel;
    private int DeployTimeMS;
    private int ChargingTimeMS;
    private int HitTimeMS;
    private bool RandomRadiusAffectsOnlyGfx;
    private bool IsStun;
    private bool IsFocusFire;
    private bool IsSelect;
    private bool ProjectileForAllHits;
    private int Energy;
    private int EnergyIncrease;
    private string IconSWF;

    // L10N
    private string nameL10nKey;
    private string infoL10nKey;
    private string subtitleL10nKey;
    private List<LogicalSkillDataPerLevel> dataPerLevel;

    public LogicalSkillData(int typeID)
    {
        dataPerLevel = new List<LogicalSkillDataPerLevel>();

        this.typeID = typeID;
    }

    public int TypeID
    {
        get
        {
            return typeID;
        }
    }

    public int GetLevelCount()
    {
        return dataPerLevel.Count;
    }

    private LogicalSkillDataPerLevel GetDataPerLevelWhenGetting(int level, string functionName)
    {
        if (level < 1 || level > dataPerLevel.Count)
        {
            WICore.GeneralLog(string.Format("gamedev: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        return dataPerLevel[level - 1];
    }

    private LogicalSkillDataPerLevel GetDataPerLevelWhenSetting(int level, string functionName)
    {
        if (level < 1)
        {
            WICore.GeneralLog(string.Format("gamedev: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        if (level > dataPerLevel.Count)
        {
            while (level > dataPerLevel.Count)
            {
                dataPerLevel.Add(new LogicalSkillDataPerLevel());
            }
        }
        return dataPerLevel[level - 1];
    }

    public string GetNameL10nKey()
    {
        return nameL10nKey;
    }

    public void SetNameL10nKey(string value)
    {
        nameL10nKey = value;
    }

    public string GetExportName(int level)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetExportName()");
        if (data == null)
        {
            return string.Empty;
        }
        return data.ExportName;
    }

    public void SetExportName(int level, string value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetExportName()");
        if (data == null)
        {
            return;
        }
        data.ExportName = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetRadius(int level = 0)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetRadius()");
        if (data == null)
        {
            return 0;
        }
        return data.Radius;
    }

    public void SetRadius(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetRadius()");
        if (data == null)
        {
            return;
        }
        data.Radius = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetRadiusAgainstTroops(int level = 0)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetRadiusAgainstTroops()");
        if (data == null)
        {
            return 0;
        }
        return data.RadiusAgainstTroops;
    }

    public void SetRadiusAgainstTroops(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetRadiusAgainstTroops()");
        if (data == null)
        {
            return;
        }
        data.RadiusAgainstTroops = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetRandomRadius(int level = 0)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetRandomRadius()");
        if (data == null)
        {
            return 0;
        }
        return data.RandomRadius;
    }

    public void SetRandomRadius(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetRandomRadius()");
        if (data == null)
        {
            return;
        }
        data.RandomRadius = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTimeBetweenHitsMS(int level = 0)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetTimeBetweenHitsMS()");
        if (data == null)
        {
            return 0;
        }
        return data.TimeBetweenHitsMS;
    }

    public void SetTimeBetweenHitsMS(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetTimeBetweenHitsMS()");
        if (data == null)
        {
            return;
        }
        data.TimeBetweenHitsMS = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetNumberOfHits(int level = 0)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetNumberOfHits()");
        if (data == null)
        {
            return 0;
        }
        return data.NumberOfHits;
    }

    public void SetNumberOfHits(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetNumberOfHits()");
        if (data == null)
        {
            return;
        }
        data.NumberOfHits = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetBoostTimeMS(int level = 0)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetBoostTimeMS()");
        if (data == null)
        {
            return 0;
        }
        return data.BoostTimeMS;
    }

    public void SetBoostTimeMS(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetBoostTimeMS()");
        if (data == null)
        {
            return;
        }
        data.BoostTimeMS = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetDamage(int level)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetDamage()");
        if (data == null)
        {
            return 0;
        }
        return data.Damage;
    }

    public void SetDamage(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetDamage()");
        if (data == null)
        {
            return;
        }
        data.Damage = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetUnlockTownHallLevel()
    {
        return UnlockTownHallLevel;
    }

    public void SetUnlockTownHallLevel(int value)
    {
        UnlockTownHallLevel = value;
    }

    public int GetResearchCenterLevel(int level)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel.GetResearchCenterLevel()");
        if (data == null)
        {
            return 0;
        }
        return data.UpgradeHouseLevel;
    }

    public void SetResearchCenterLevel(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel.SetResearchCenterLevel()");
        if (data == null)
        {
            return;
        }
        data.UpgradeHouseLevel = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetUpgradeTimeH(int level)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel.GetUpgradeTimeH()");
        if (data == null)
        {
            return 0;
        }
        return data.UpgradeTimeH;
    }

    public void SetUpgradeTimeH(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel.SetUpgradeTimeH()");
        if (data == null)
        {
            return;
        }
        data.UpgradeTimeH = value;
        dataPerLevel[level - 1] = data;
    }

    public string GetUpgradeCost(int level)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel.GetUpgradeCost()");
        if (data == null)
        {
            return string.Empty;
        }
        return data.UpgradeCost;
    }

    public void SetUpgradeCost(int level, string value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel.SetUpgradeCost()");
        if (data == null)
        {
            return;
        }
        data.UpgradeCost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetXPGain(int level)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSkillDataPerLevel::GetXPGain()");
        if (data == null)
        {
            return 0;
        }
        return data.XPGain;
    }

    public void SetXPGain(int level, int value)
    {
        LogicalSkillDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSkillDataPerLevel::SetXPGain()");
        if (data == null)
        {
            return;
        }
        data.XPGain = value;
        dataPerLevel[level - 1] = data;
    }

    public void SetInfoTID(string value)
    {
        infoL10nKey = value;
    }

    public string GetInfoTID()
    {
        return infoL10nKey;
    }

    public void SetSubtitleTID(string value)
    {
        subtitleL10nKey = value;
    }

    public string GetSubtitleTID()
    {
        return subtitleL10nKey;
    }

    public void SetEnergy(int value)
    {
        Energy = value;
    }

    public int GetEnergy()
    {
        return Energy;
    }

    public void SetEnergyIncrease(int value)
    {
        EnergyIncrease = value;
    }

    public int GetEnergyIncrease()
    {
        return EnergyIncrease;
    }
};

public class LogicalSocketData
{
    public int id;
    public int maxLevel;
    public List<List<vector>> socketInfo = new List<List<vector>>();

    public List<vector> GetSocketInfo(int prefabIndex)
    {
        if (prefabIndex > maxLevel || prefabIndex < 0)
        {
            WICore.GeneralError("level is out range of unit's level . <GetSocketInfo>");
        }

        if (prefabIndex >= socketInfo.Count)
        {
            prefabIndex = 0;
            WICore.GeneralWarning("level is out of  socketInfo's range. <GetSocketInfo>");
        }
        return socketInfo[prefabIndex];
    }
}

public class LogicalSoldierData
{
    public class LogicalSoldierDataPerLevel
    {
        public int CombatSchoolLevel;
        public int HitPoints;
        public string TrainingCost;
        public int UpgradeTimeH;
        public string UpgradeCost;

        // Attack properties
        public int Damage;
        public int LifeLeach;
        public int XPGain;

        public int TrainingTime;
    }

    private int typeID;
    private int unitSpace;
    private int headquartersLevel;
    private int speed;
    private int attackRange;
    private int maxAttackRange;
    private int attackSpeed;
    private int damageSpread;
    private int preferedTargetDamageMod;
    private int damageRadius;
    private bool isFlying;
    private bool airTargets;
    private bool groundTargets;
    private bool isNpc;
    private bool canAttackWhileWalking;
    private bool armored;
    private int delayAttackFrame;

    // For LiveClient
    private string nameL10nKey;
    private string infoL10nKey;
    private string skillInfoL10nKey;
    private string subtitleL10nKey;
    private string flavorL10nKey;
    private string speedL10nKey;
    private string attackRangeL10nKey;

    // For RTS
    private string iconExportName;
    private string bigPicture;
    private string projectile;
    private string deployEffect;
    private string attackEffect;
    private string attackEffect2;
    private string attackEffect3;
    private string hitEffect;
    private string disembarkEffect;
    private string dieEffect;
    private string animationAlly;
    private string animationEnemy;
    private string missEffect;

    // Cost and so on
    private List<LogicalSoldierDataPerLevel> dataPerLevel;

    public LogicalSoldierData(int typeID)
    {
        dataPerLevel = new List<LogicalSoldierDataPerLevel>();

        this.typeID = typeID;
    }

    public int TypeID
    {
        get
        {
            return typeID;
        }
    }

    public int GetLevelCount()
    {
        return dataPerLevel.Count;
    }

    private LogicalSoldierDataPerLevel GetDataPerLevelWhenGetting(int level, string functionName)
    {
        if (level < 1 || level > dataPerLevel.Count)
        {
            WICore.GeneralLog(string.Format("gamedev: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        return dataPerLevel[level - 1];
    }

    private LogicalSoldierDataPerLevel GetDataPerLevelWhenSetting(int level, string functionName)
    {
        if (level < 1)
        {
            WICore.GeneralLog(string.Format("gamedev: In {0}, level = {1} is invalid.", functionName, level));
            return null;
        }
        if (level > dataPerLevel.Count)
        {
            while (level > dataPerLevel.Count)
            {
                dataPerLevel.Add(new LogicalSoldierDataPerLevel());
            }
        }
        return dataPerLevel[level - 1];
    }

    public int GetDelayAttackFrame()
    {
        return delayAttackFrame;
    }

    public void SetDelayAttackFrame(int level, int value)
    {
        delayAttackFrame = value;
    }

    public int GetUnitSpace(int level)
    {
        return unitSpace;
    }

    public void SetUnitSpace(int level, int value)
    {
        unitSpace = value;
    }

    public int GetHeroHouseLevel(int level)
    {
        return 0;
    }

    public void SetHeroHouseLevel(int level, int value)
    {
        
    }

    public int GetUnlockTownHallLevel()
    {
        return headquartersLevel;
    }

    public void SetUnlockTownHallLevel(int value)
    {
        headquartersLevel = value;
    }

    public int GetResearchCenterLevel(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierDataPerLevel.GetResearchCenterLevel()");
        if (data == null)
        {
            return 0;
        }
        return data.CombatSchoolLevel;
    }

    public void SetResearchCenterLevel(int level, int value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierDataPerLevel.SetResearchCenterLevel()");
        if (data == null)
        {
            return;
        }
        data.CombatSchoolLevel = value;
        dataPerLevel[level-1] = data;
    }

    public int GetSpeed(int level)
    {
        return speed;
    }

    public void SetSpeed(int level, int value)
    {
        speed = value;
    }

    public int GetHitPoints(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData.GetHitPoints()");
        if (data == null)
        {
            return 0;
        }
        return data.HitPoints;
    }

    public void SetHitPoints(int level, int value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData.SetHitPoints()");
        if (data == null)
        {
            return;
        }
        data.HitPoints = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTrainingTime(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData.GetTrainingTime()");
        if (data == null)
        {
            return 0;
        }
        return data.TrainingTime;
    }

    public void SetTrainingTime(int level, int value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData.SetTrainingTime()");
        if (data == null)
        {
            return;
        }
        data.TrainingTime = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetTrainingCost(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData.GetTrainingCost()");
        if (data == null)
        {
            return 0;
        }
        return StringUtil.ConvertStringToInt(data.TrainingCost, 0);
    }

    public void SetTrainingCost(int level, string value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData.SetTrainingCost()");
        if (data == null)
        {
            return;
        }
        data.TrainingCost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetUpgradeTimeH(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData.GetUpgradeTimeH()");
        if (data == null)
        {
            return 0;
        }
        return data.UpgradeTimeH;
    }

    public void SetUpgradeTimeH(int level, int value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData.SetUpgradeTimeH()");
        if (data == null)
        {
            return;
        }
        data.UpgradeTimeH = value;
        dataPerLevel[level - 1] = data;
    }

    public string GetUpgradeCost(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData.GetUpgradeCost()");
        if (data == null)
        {
            return string.Empty;
        }
        return data.UpgradeCost;
    }

    public void SetUpgradeCost(int level, string value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData.SetUpgradeCost()");
        if (data == null)
        {
            return;
        }
        data.UpgradeCost = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetMaxAttackRange(int level)
    {
        return maxAttackRange;
    }

    public void SetMaxAttackRange(int level, int value)
    {
        maxAttackRange = value;
    }

    public int GetAttackRange(int level)
    {
        return attackRange;
    }

    public void SetAttackRange(int level, int value)
    {
        attackRange = value;
    }

    public int GetAttackSpeed(int level)
    {
        return attackSpeed;
    }

    public void SetAttackSpeed(int level, int value)
    {
        attackSpeed = value;
    }

    public int GetDamage(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData.GetDamage()");
        if (data == null)
        {
            return 0;
        }
        return data.Damage;
    }

    public void SetDamage(int level, int value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData.SetDamage()");
        if (data == null)
        {
            return;
        }
        data.Damage = value;
        dataPerLevel[level - 1] = data;
    }

    public int GetDamageSpread(int level)
    {
        // Because all data is in SoldierData class, you don't need index
        return damageSpread;
    }

    public void SetDamageSpread(int level, int value)
    {
        // Because all data is in SoldierData class, you don't need index
        damageSpread = value;
    }

    public int GetDamageRadius(int level)
    {
        // Because all data is in SoldierData class, you don't need index
        return damageRadius;
    }

    public void SetDamageRadius(int level, int value)
    {
        // Because all data is in SoldierData class, you don't need index
        damageRadius = value;
    }

    // For live client

    public string GetNameL10nKey()
    {
        return nameL10nKey;
    }

    public void SetNameL10nKey(string value)
    {
        nameL10nKey = value;
    }

    public int GetXPGain(int level)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenGetting(level, "LogicalSoldierData::GetXPGain()");
        if (data == null)
        {
            return 0;
        }
        return data.XPGain;
    }

    public void SetXPGain(int level, int value)
    {
        LogicalSoldierDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalSoldierData::SetXPGain()");
        if (data == null)
        {
            return;
        }
        data.XPGain = value;
        dataPerLevel[level - 1] = data;
    }

    public void SetInfoTID(string value)
    {
        infoL10nKey = value;
    }

    public string GetInfoTID()
    {
        return infoL10nKey;
    }

    public void SetSkillInfoTID(string value)
    {
        skillInfoL10nKey = value;
    }

    public string GetSkillInfoTID()
    {
        return skillInfoL10nKey;
    }

    public void SetFlavorTID(string value)
    {
        flavorL10nKey = value;
    }

    public string GetFlavorTID()
    {
        return flavorL10nKey;
    }

    public void SetSubtitleTID(string value)
    {
        subtitleL10nKey = value;
    }

    public string GetSubtitleTID()
    {
        return subtitleL10nKey;
    }

    public void SetSpeedTID(string value)
    {
        speedL10nKey = value;
    }

    public string GetSpeedTID()
    {
        return speedL10nKey;
    }

    public void SetAttackRangeTID(string value)
    {
        attackRangeL10nKey = value;
    }

    public string GetAttackRangeTID()
    {
        return attackRangeL10nKey;
    }

    public void SetIconExportName(string value)
    {
        iconExportName = value;
    }

    public string GetIconExportName()
    {
        return iconExportName;
    }

    public void SetBigPicture(string value)
    {
        bigPicture = value;
    }

    public string GetBigPicture()
    {
        return bigPicture;
    }
};

public class LogicalStarConditionData
{
	private int starQuestID;
	private string starTID;
    private string starDescription;

    public LogicalStarConditionData() {}

    public int StarQuestID
    {
        get;
        set;
    }
    public string StarTID
    {
        get;
        set;
    }
    public string StarDescription
    {
        get;
        set;
    }
};

//	"ID":"1"
//	,"Category":"1"
//	,"Title":"Questionnaire1"
//	,"Description":"Have you enjoyed your time with Rival Kingdoms"
//	,"RightIcon":"00001_01"
//	,"DownIcon":"00001_02"
//	,"LeftIcon":"00001_03"
//	,"BehindIcon":"00001_04"
public class SurveyQuestion
{
    // Properties
    public int id;			// ID
    public int type;		// Category
    public string question;	// Title
    public List<string> choices;  // RightIcon, DownIcon, LeftIcon, BehindIcon

    public SurveyQuestion(int inID, int inType, string inQues, List<string> inChoices)
    {
        this.id = inID;
        this.type = inType;
        this.question = inQues;
        this.choices = new List<string>();
        if (inChoices != null)
        {
            // Add options
            this.choices.AddRange(inChoices);
        }
    }
}

public class LogicalSurveyInfo
{
    // Printed Information
    public int surveyID;
    public int level;
    public int rewardNum;

    public LogicalSurveyInfo(int inSurveyID, int inLevel, int inRewardNum)
    {
        this.surveyID = inSurveyID;
        this.level = inLevel;
        this.rewardNum = inRewardNum;
    }
}
