/*
 * Holds the configuration of one building type, split into type-wide values kept in plain fields
 * and per-level values kept in a list of LogicalBuildingDataPerLevel entries. Levels are 1-based,
 * so level n lives at list index n-1. Each per-level getter goes through
 * GetDataPerLevelWhenGetting, which logs and yields null for a level outside 1..count, and the
 * getter then returns 0 or string.Empty. Each per-level setter goes through
 * GetDataPerLevelWhenSetting, which appends blank entries until the level exists. Accessors for
 * type-wide values accept a level argument but ignore it, so callers can use one calling style for
 * both kinds.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;

public class LogicalBuildingData
{
    /// <summary>
    /// Values for a single level; a freshly added entry has 0 in every int field and null in every
    /// string field until setters fill it.
    /// </summary>
    public class LogicalBuildingDataPerLevel 
    {
        public int DefenseValue; // 繁荣值
        public int SpriteIndex;
        public int BuildTimeD;
        public int BuildTimeH;
        public int BuildTimeM;
        public int BuildTimeS;
        public string BuildCost;
        public int TownHallLevel;
        public string MaxStoredResource;
        public int UnitSpace;
        public int ResourcePerHour;
        public int ResourceMax;
        public int HitPoints;
        public int RegenTime;
        public int Damage;
        public int ArtifactCapacity;
        public int StartingEnergy;
        public int MaxEnergy;
        public int EnergyGain;
        public int ExplorableRegions;
        public int ResourceProtectionPercent;
        public int DamageOverFiveSeconds;
        public int DefenderCount;
        public int XPGain;
        public int StunTime;
        public string ExportName;
        public string ExportNameNpc;
        public string ExportNameConstruction;
        public string TextureName;
        public string MeshName;
    }

    /// <summary>
    /// Type-wide settings, one value for the whole building type; the accessors below that read or
    /// write them take a level argument and ignore it.
    /// </summary>
    private int typeID;
    private string buildingClass;
    private bool UpgradesUnits;
    private int attackRange;
    private int minAttackRange;
    private int attackSpeed;
    private bool airTargets;
    private bool groundTargets;
    private int damageRadius;
    private int damageSpread;
    private bool cannotSellLast;
    private bool createsArtifacts;
    private bool isArtifact;
    private bool isMapRadar;
    private bool isVault;
    private bool cannotMove;
    private int reloadTime;
    private int shotsBeforeReload;
    private bool antiArmor;
    private int width;
    private int height;
    private int buildingW;
    private int buildingH;
    private string defenderSoldier;
    private int defenderZ;
    private int villagerProbability;
    private string buildingReadyEffect;
    private string nameL10nKey;
    private string infoL10nKey;
    private string subtitleL10nKey;
    private string modelName;
    private string exportNameBuildAnim;
    private string destroyEffect;
    private string attackEffect;
    private string attackEffect2;
    private string attackEffect3;
    private string hitEffect;
    private string projectile;
    private string exportNameDamaged;
    private string exportNameBase;
    private string pickUpEffect;
    private string placingEffect;
    private string MissEffect;
    private string exportNameBoss;
    /// <summary>
    /// Per-level entries: entry i holds level i+1, and Count is the highest level any setter has
    /// reached so far.
    /// </summary>
    private List<LogicalBuildingDataPerLevel> dataPerLevel;
    /// <summary>
    /// Starts at -1, so GetProducesResource returns -1 until SetProducesResource is called.
    /// </summary>
    private int producesResource = -1;

    public LogicalBuildingData(int typeID)
    {
        // Starts empty, so until a setter creates levels every per-level getter logs and returns
        // its default, and GetMaxLevel returns 0.
        dataPerLevel = new List<LogicalBuildingDataPerLevel>();
        this.typeID = typeID;
    }

    public int TypeID
    {
        get { return typeID; }
    }

	/// <summary>
	/// Same result as GetMaxLevel: the list length, which equals the highest level any setter has
	/// touched.
	/// </summary>
	public int GetLevelCount()
	{
		return dataPerLevel.Count;
	}

	/// <summary>
	/// Read-side lookup: returns the entry for a 1-based level, or for level &lt; 1 or above the
	/// count logs and returns null without changing the list. With 3 levels stored, level 0 and
	/// level 4 both log and give null.
	/// </summary>
	private LogicalBuildingData.LogicalBuildingDataPerLevel GetDataPerLevelWhenGetting( int level, string functionName )
	{
		if ( level < 1 || level > dataPerLevel.Count )
		{
			// The message names the calling accessor, the level and the current count, so a bad
			// level can be traced to the field being read.
			WICore.InternalLog( string.Format( "devlog: In {0}, level = {1} is invalid, max level = {2}.", functionName, level, dataPerLevel.Count ) );
			return null;
		}
		
		// Level 1 maps to index 0.
		return dataPerLevel[level-1];
	}

	/// <summary>
	/// Write-side lookup: rejects level &lt; 1 with a log and null, but for a level above the count
	/// grows the list so the level exists, then returns that entry.
	/// </summary>
	private LogicalBuildingData.LogicalBuildingDataPerLevel GetDataPerLevelWhenSetting( int level, string functionName )
	{
		if ( level < 1 )
		{
			// Levels below 1 are never created, and the list is left untouched.
			WICore.InternalLog( string.Format( "devlog: In {0}, level = {1} is invalid, max level = {2}.", functionName, level, dataPerLevel.Count ) );
			return null;
		}
		
		if ( level > dataPerLevel.Count )
		{
			// Appends blank entries until Count reaches level: with 1 level stored, setting level
			// 4 adds three entries, so levels 2 and 3 exist but keep default values until set.
			while ( level > dataPerLevel.Count )
			{
				dataPerLevel.Add( new LogicalBuildingData.LogicalBuildingDataPerLevel() );
			}
		}
		
		// After growing, Count is at least level, so this index is always valid.
		return dataPerLevel[level-1];
	}

    // DefenseValue

    public int GetDefenseValue(int level)
    {
        // Shared shape of every per-level getter: look up through the read-side helper and fall
        // back to 0 when the level is out of range.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetDefenseValue()" );
		if ( null == ld )
			return 0;
        return ld.DefenseValue;
    }

    public void SetDefenseValue(int level, int value)
    {
        // Shared shape of every per-level setter: the write-side helper creates the level if
        // needed, so setting a higher level also raises GetMaxLevel; level < 1 is logged and
        // ignored.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetDefenseValue()" );
		if ( null == ld )
			return;
        ld.DefenseValue = value;
		dataPerLevel[level-1] = ld;
    }

    // BuildingClass
    public string GetBuildingClass(int level)
    {
        // level is ignored; one class name serves every level.
        return buildingClass;
    }

    public void SetBuildingClass(int level, string value)
    {
        buildingClass = value;
    }

    // BuildTime
    public int GetBuildTimeD(int level)
    {
        // Build time is stored as four separate fields (D, H, M, S) per level; this class never
        // combines them into one duration.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetBuildTimeD()" );
		if ( null == ld )
			return 0;
       // An existing but unset level also returns 0 here, so the result alone cannot tell it from
       // an out-of-range level.
       return ld.BuildTimeD;
    }

    public void SetBuildTimeD(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetBuildTimeD()" );
		if ( null == ld )
			return;
        ld.BuildTimeD = value;
		dataPerLevel[level-1] = ld;
    }

    //SpriteIndex
    public int GetBuildSprite(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetBuildSprite()" );
		if ( null == ld )
			return 0;
        return ld.SpriteIndex;
    }

    /// <summary>
    /// Writes SpriteIndex, the same field GetBuildSprite reads despite the differing names.
    /// </summary>
    public void SetBuildingSprite(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetBuildingSprite()" );
		if ( null == ld )
			return;
        ld.SpriteIndex = value;
		dataPerLevel[level-1] = ld;
    }

    public int GetBuildingSpriteCount()
    {
        // Counts sprites as the top level's SpriteIndex plus one, which assumes indices start at 0
        // and the top level uses the highest. Top level 5 with index 3 gives 4; with no levels,
        // level 0 is invalid, GetBuildSprite logs and returns 0, and the result is 1.
        int maxLevel = GetMaxLevel();
        return GetBuildSprite(maxLevel) + 1;
    }

    public int GetBuildTimeH(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetBuildTimeH()" );
		if ( null == ld )
			return 0;
        return ld.BuildTimeH;
    }

    public void SetBuildTimeH(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetBuildTimeH()" );
		if ( null == ld )
			return;
        ld.BuildTimeH = value;
		dataPerLevel[level-1] = ld;
    }

    public int GetBuildTimeM(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetBuildTimeM()" );
		if ( null == ld )
			return 0;
        return ld.BuildTimeM;
    }

    public void SetBuildTimeM(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetBuildTimeM()" );
		if ( null == ld )
			return;
        ld.BuildTimeM = value;
		dataPerLevel[level-1] = ld;
    }

    public int GetBuildTimeS(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetBuildTimeS()" );
		if ( null == ld )
			return 0;
        return ld.BuildTimeS;
    }

    public void SetBuildTimeS(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetBuildTimeS()" );
		if ( null == ld )
			return;
        ld.BuildTimeS = value;
		dataPerLevel[level-1] = ld;
    }

    // BuildCost

    public string GetBuildCost(int level)
    {
        // Out of range gives string.Empty, but a level created by another setter and never given a
        // cost still holds null, so callers can see either.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetBuildCost()" );
		if ( null == ld )
			return string.Empty;
        return ld.BuildCost;
    }

    public void SetBuildCost(int level, string value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetBuildCost()" );
		if ( null == ld )
			return;
        ld.BuildCost = value;
		dataPerLevel[level-1] = ld;
    }

    // TownHallLevel

    public int GetTownHallLevel( int level )
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetTownHallLevel()" );
		if ( null == ld )
			return 0;
        // Each level keeps its own requirement; a level created in passing by a higher-level
        // setter does not copy values from lower levels.
        return ld.TownHallLevel;
    }

    public void SetTownHallLevel(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetTownHallLevel()" );
		if ( null == ld )
			return;
        ld.TownHallLevel = value;
		dataPerLevel[level-1] = ld;
    }

    public int GetStunTime(int level = 0)
    {
        // The default level of 0 is always outside 1..count, so calling without an argument logs
        // and returns 0.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetStunTime()" );
		if ( null == ld )
			return 0;
        return ld.StunTime;
    }

    public void SetStunTime(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetStunTime()" );
		if ( null == ld )
			return;
        ld.StunTime = value;
		dataPerLevel[level-1] = ld;
    }

    // XP Gain
    public int GetXPGain(int level)
    {
        // XP gain is per level; 0 comes back when the level is outside 1..count.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetXPGain()" );
		if ( null == ld )
			return 0;
        return ld.XPGain;
    }

    public void SetXPGain(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetXPGain()" );
		if ( null == ld )
			return;
        ld.XPGain = value;
		dataPerLevel[level-1] = ld;
    }

    // MaxStoredResource
    public string GetMaxStoredResource(int level)
    {
        // Same string rules as GetBuildCost: string.Empty when out of range, null when the level
        // exists but was never set.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetMaxStoredResource()" );
		if ( null == ld )
			return string.Empty;
        return ld.MaxStoredResource;
    }

    public void SetMaxStoredResource(int level, string value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetMaxStoredResource()" );
		if ( null == ld )
			return;
        ld.MaxStoredResource = value;
		dataPerLevel[level-1] = ld;
    }

    // Bunker
    public bool GetBunker(int level)
    {
		return false;
    }

    public void SetBunker(int level, bool value)
    {
    }

    // Width
    public int GetWidth(int level = 0)
    {
        // Footprint values are type-wide; the default level of 0 is accepted because it is never
        // used.
        return width;
    }

    public void SetWidth(int level, int value)
    {
        width = value;
    }

    // Height
    public int GetHeight(int level = 0)
    {
        return height;
    }

    public void SetHeight(int level, int value)
    {
        height = value;
    }

    // BuildingW
    public int GetBuildingW(int level = 0)
    {
        // BuildingW and BuildingH are stored apart from Width and Height; this class keeps the two
        // pairs independent.
        return buildingW;
    }

    public void SetBuildingW(int level, int value)
    {
        buildingW = value;
    }

    // BuildingH
    public int GetBuildingH(int level = 0)
    {
        return buildingH;
    }

    public void SetBuildingH(int level, int value)
    {
        buildingH = value;
    }

    // DamageOverFiveSeconds
    public int GetDamageOverFiveSeconds(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetDamageOverFiveSeconds()" );
		if ( null == ld )
			return 0;
        return ld.DamageOverFiveSeconds;
    }

    public void SetDamageOverFiveSeconds(int level, int value)
    {
        // Stored per level as given; this class does no timing or scaling with it.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetDamageOverFiveSeconds()" );
		if ( null == ld )
			return;
        ld.DamageOverFiveSeconds = value;
		dataPerLevel[level-1] = ld;
    }

    ////////////////////////////////////////////////////////////////////////// fighting

    // AttackRange
    public int GetAttackRange(int level = 0)
    {
        // Most combat settings below are type-wide; Damage, DefenderCount and the later HitPoints
        // and resource values are per level and go through the helpers.
        return attackRange;
    }

    public void SetAttackRange(int level, int value)
    {
        attackRange = value;
    }

    // MinAttackRange
    public int GetMinAttackRange(int level = 0)
    {
        return minAttackRange;
    }

    public void SetMinAttackRange(int level, int value)
    {
        minAttackRange = value;
    }

    // ReloadTime
    public int GetReloadTime(int level = 0)
    {
        // ReloadTime and ShotsBeforeReload are plain stored numbers; no firing logic uses them in
        // this class.
        return reloadTime;
    }

    public void SetReloadTime(int level, int value)
    {
        reloadTime = value;
    }

    // ShotsBeforeReload
    public int GetShotsBeforeReload(int level = 0)
    {
        return shotsBeforeReload;
    }

    public void SetShotsBeforeReload(int level, int value)
    {
        shotsBeforeReload = value;
    }

    // AttackSpeed
    public int GetAttackSpeed(int level = 0)
    {
        return attackSpeed;
    }

    public void SetAttackSpeed(int level, int value)
    {
        attackSpeed = value;
    }

    // Damage
    public int GetDamage(int level)
    {
        // A level beyond the count returns 0 damage rather than the top level's value.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetDamage()" );
		if ( null == ld )
			return 0;
        return ld.Damage;
    }

    public void SetDamage( int level, int value )
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetDamage()" );
		if ( null == ld )
			return;
        ld.Damage = value;
		dataPerLevel[level-1] = ld;
    }

    // DamageRadius

    public int GetDamageRadius( int level = 0 )
    {
        return damageRadius;
    }

    public void SetDamageRadius(int level, int value)
    {
        damageRadius = value;
    }

    // DamageSpread
    public int GetDamageSpread(int level = 0)
    {
        return damageSpread;
    }

    public void SetDamageSpread(int level, int value)
    {
        damageSpread = value;
    }

    // AirTargets
    public bool GetAirTargets(int level = 0)
    {
        // AirTargets and GroundTargets are independent flags; both can be true or both false.
        return airTargets;
    }

    public void SetAirTargets(int level, bool value)
    {
        airTargets = value;
    }

    // GroundTargets
    public bool GetGroundTargets(int level = 0)
    {
        return groundTargets;
    }

    public void SetGroundTargets(int level, bool value)
    {
        groundTargets = value;
    }

    // DefenderZ
    public int GetDefenderZ(int level = 0)
    {
        return defenderZ;
    }

    public void SetDefenderZ(int level, int value)
    {
        defenderZ = value;
    }

    // DefenderSoldier

    public string GetDefenderSoldier(int level = 0)
    {
        // Returns null until SetDefenderCharacter is called.
        return defenderSoldier;
    }

    /// <summary>
    /// Writes defenderSoldier, which GetDefenderSoldier returns; the setter and getter names
    /// differ.
    /// </summary>
    public void SetDefenderCharacter(int level, string value)
    {
        defenderSoldier = value;
    }

    // DefenderCount

    public int GetDefenderCount(int level)
    {
        // DefenderCount varies per level, while the soldier type from GetDefenderSoldier is shared
        // by all levels.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetDefenderCount()" );
		if ( null == ld )
			return 0;
        return ld.DefenderCount;
    }

    public void SetDefenderCount(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetDefenderCount()" );
		if ( null == ld )
			return;
        ld.DefenderCount = value;
		dataPerLevel[level-1] = ld;
    }

    // HitPoints
    public int GetHitPoints(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetHitPoints()" );
		if ( null == ld )
			return 0;
        // 0 for an out-of-range level, so a caller cannot tell it from a level configured with 0
        // hit points.
        return ld.HitPoints;
    }

    public void SetHitPoints(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetHitPoints()" );
		if ( null == ld )
			return;
        ld.HitPoints = value;
		dataPerLevel[level-1] = ld;
    }

    // ResourcePerHour

    public int GetResourcePerHour(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetResourcePerHour()" );
		if ( null == ld )
			return 0;
        return ld.ResourcePerHour;
    }

    public void SetResourcePerHour(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetResourcePerHour()" );
		if ( null == ld )
			return;
        ld.ResourcePerHour = value;
		dataPerLevel[level-1] = ld;
    }

    // ResourceMax
    public int GetResourceMax(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetResourceMax()" );
		if ( null == ld )
			return 0;
        return ld.ResourceMax;
    }

    public void SetResourceMax(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetResourceMax()" );
		if ( null == ld )
			return;
        ld.ResourceMax = value;
		dataPerLevel[level-1] = ld;
    }

    // ResourceProtectionPercent

    public int GetResourceProtectionPercent(int level)
    {
        // The value is stored as given; this class applies no bounds to it.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetResourceProtectionPercent()" );
		if ( null == ld )
			return 0;
        return ld.ResourceProtectionPercent;
    }

    public void SetResourceProtectionPercent(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetResourceProtectionPercent()" );
		if ( null == ld )
			return;
        ld.ResourceProtectionPercent = value;
		dataPerLevel[level-1] = ld;
    }

    // StartingEnergy
    public int GetStartingEnergy(int level)
    {
        // StartingEnergy is per level; no other energy field has an accessor in this class.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetStartingEnergy()" );
		if ( null == ld )
			return 0;
        return ld.StartingEnergy;
    }

    public void SetStartingEnergy(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetStartingEnergy()" );
		if ( null == ld )
			return;
        ld.StartingEnergy = value;
		dataPerLevel[level-1] = ld;
    }

    // ExplorableRegions
    public int GetExplorableRegions(int level)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetExplorableRegions()" );
		if ( null == ld )
			return 0;
        return ld.ExplorableRegions;
    }

    public void SetExplorableRegions(int level, int value)
    {
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetExplorableRegions()" );
		if ( null == ld )
			return;
        ld.ExplorableRegions = value;
		dataPerLevel[level-1] = ld;
    }

    // ProducesResource

    public int GetProducesResource(int level = 0)
    {
        return producesResource;
    }

    public void SetProducesResource(int level, int value)
    {
        producesResource = value;
    }

    // Name
    public string GetNameL10nKey(int level)
    {
        // Localization keys are type-wide; level is ignored by these getters and their setters.
        return nameL10nKey;
    }

    public void SetNameL10nKey(int level, string value)
    {
        nameL10nKey = value;
    }

    // Info
    public string GetInfoL10nKey(int level)
    {
        return infoL10nKey;
    }

    public void SetInfoL10nKey(int level, string value)
    {
        infoL10nKey = value;
    }

    public string GetSubtitleL10nKey(int level)
    {
        // Returns null until SetSubtitleL10nKey runs.
        return subtitleL10nKey;
    }

    public void SetSubtitleL10nKey(int level, string value)
    {
        subtitleL10nKey = value;
    }

    // MaxLevel
    public int GetMaxLevel()
    {
        // Levels run 1..this count; 0 means no per-level setter has run yet.
        return dataPerLevel.Count;
    }

    // ExportName
    public string GetExportName(int level)
    {
        // Out of range gives string.Empty; an existing level with no export name gives null.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenGetting( level, "LogicalBuildingData::GetExportName()" );
		if ( null == ld )
			return string.Empty;
        return ld.ExportName;
    }

    public void SetExportName(int level, string value)
    {
        // Setting an export name for a new top level extends the level count like any other
        // per-level setter.
        LogicalBuildingData.LogicalBuildingDataPerLevel ld = GetDataPerLevelWhenSetting( level, "LogicalBuildingData::SetExportName()" );
		if ( null == ld )
			return;
        ld.ExportName = value;
		dataPerLevel[level-1] = ld;
    }
}
