using System;
using System.IO;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Logical island info.
/// </summary>
public class LogicalIslandInfo
{
	/// <summary>
	/// The game type.
	/// </summary>
	public int gameType;
	
	/// <summary>
	/// The skill point init.
	/// </summary>
	public int skill_point_init;
	
	/// <summary>
	/// The gunboat x position.
	/// </summary>
	public int gunboat_x;
	
	/// <summary>
	/// The gunboat y position.
	/// </summary>
	public int gunboat_y;
	
	/// <summary>
	/// The gunboat z position.
	/// </summary>
	public int gunboat_z;
	
	/// <summary>
	/// The gunboat Y rotate angle.
	/// </summary>
	public int gunboat_rotation_y;
	
	/// <summary>
	/// The width of the island grid.
	/// </summary>
	public int base_grid_width;
	
	/// <summary>
	/// The height of the island grid.
	/// </summary>
	public int base_grid_height;

	/// <summary>
	/// The bool switch flag, is it use special attack mode.
	/// </summary>
	public bool useSpecialAttackingMode;

	/// <summary>
	/// The hero(commander) x position.
	/// </summary>
	public int commander_x;

	/// <summary>
	/// The hero(commander) y position.
	/// </summary>
	public int commander_y;

	/// <summary>
	/// The hero(commander) z position.
	/// </summary>
	public int commander_z;

	/// <summary>
	/// The artillery launcher x position.
	/// </summary>
	public int artilleryLauncher_x;

	/// <summary>
	/// The artillery launcher y position.
	/// </summary>
	public int artilleryLauncher_y;

	/// <summary>
	/// The artillery launcher z position.
	/// </summary>
	public int artilleryLauncher_z;

	/// <summary>
	/// The artillery skill launch position on widget monster x position.
	/// </summary>
	public int artillerySkillLaunchPos_x;

	/// <summary>
	/// The artillery skill launch position on widget monster y position.
	/// </summary>
	public int artillerySkillLaunchPos_y;

	/// <summary>
	/// The artillery skill launch position on widget monster z position.
	/// </summary>
	public int artillerySkillLaunchPos_z;
}

/// <summary>
/// Way point.
/// </summary>
public class WayPoint
{
	/// <summary>
	/// The x position.
	/// </summary>
	public int x;

	/// <summary>
	/// The y position.
	/// </summary>
	public int y;
}

/// <summary>
/// Logical way point info.
/// </summary>
public class LogicalWayPointInfo
{
	/// <summary>
	/// The way point list.
	/// </summary>
	public WayPoint[] wayPointList;
}

/// <summary>
/// Logical Island Data.
/// </summary>
public class LogicalIslandData
{
	/// <summary>
	/// Way points of the island.
	/// </summary>
	public LogicalWayPointInfo[] WayPointInfo;

	/// <summary>
	/// The island soldiers.
	/// </summary>
	public LogicalIslandSoldierGroup[] SoldierGroupList;
	
	/// <summary>
	/// Filled by JsonReader from the island JSON. Like the other arrays, it is null if the key is
	/// missing from the file.
	/// </summary>
	public LogicalIslandSkill[] SkillList;
	/// <summary>
	/// The base info, such as island gunboat, Game Type and so on.
	/// </summary>
	public LogicalIslandInfo BaseInfo;
	
}
/// <summary>
/// Logical Island Data Reader.
/// </summary>
public class LogicalIslandDataReader
{
/// <summary>
/// The reader.
/// </summary>
public static ILogicalIslandDataReader Reader = new LogicalIslandDataReaderTest();
}

/// <summary>
/// Caches parsed islands by key in two separate dictionaries. The isOrginal flag chooses which one
/// is used, so the same key can be loaded once in each.
/// </summary>
internal class LogicalIslandDataReaderTest : ILogicalIslandDataReader
{
	private Dictionary<string, LogicalIslandData> dictionary;
	private Dictionary<string, LogicalIslandData> dictionaryOrginal;
	public LogicalIslandDataReaderTest()
	{
		dictionary = new Dictionary<string, LogicalIslandData>();
		dictionaryOrginal = new Dictionary<string, LogicalIslandData>();
	}
	
	/// <summary>
	/// Reads the island data.
	/// </summary>
	/// <returns><c>true</c>, if island data was read, <c>false</c> otherwise.</returns>
	/// <param name="islandKey">Island key.</param>
	public bool ReadIslandData(string islandKey, bool isOrginal = false)
	{
		// The island key is used directly as the app-data file path and as the cache key.
		string islandTableName = islandKey;
		return LoadData(islandTableName, isOrginal);
	}
	
	/// <summary>
	/// Gets the island data.
	/// </summary>
	/// <returns>The island data.</returns>
	/// <param name="islandKey">Island key.</param>
	public LogicalIslandData GetIsLandData(string islandKey, bool isOrginal = false)
	{
		Dictionary<string, LogicalIslandData> dic = isOrginal ? dictionaryOrginal : dictionary;
		if (dic.ContainsKey(islandKey))
		{
			return dic[islandKey];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Loads the island data.
	/// </summary>
	/// <returns><c>true</c>, if data loaded successfully, <c>false</c> otherwise.</returns>
	/// <param name="dataFilePath">Data file path.</param>
	private bool LoadData(string dataFilePath, bool isOrginal)
	{
		if (dataFilePath == null)
		{
			return false;
		}

		Dictionary<string, LogicalIslandData> dic = isOrginal ? dictionaryOrginal : dictionary;
		// A key that is already cached returns true without reading the file again and without
		// raising NotifyMapLoaded a second time.
		if (dic.ContainsKey(dataFilePath))
		{
			return true;
		}
		
		TextReader reader = null;

		WICore.GetTextReaderFromAppData(out reader, null, dataFilePath);

		if (reader == null)
		{
			return false;
		}

		// The whole file is read and the reader closed before parsing, so a parse failure leaves
		// no reader open.
		string json = reader.ReadToEnd();
		reader.Close();

		try
		{
			// If deserializing throws, nothing is added to the cache and false is returned, so a
			// later call tries the file again.
			LogicalIslandData data = JsonReader.Deserialize<LogicalIslandData>(json);
			// A JSON value of null does not throw here and is cached as null. GetIsLandData then
			// returns null for that key.
			dic.Add(dataFilePath, data);
			
		}
		catch (Exception e)
		{
			WICore.GeneralLog(e.ToString());
			return false;
		}
		// Raised only after a first successful load has been stored in the cache.
		LogicalMapLoader.Instance.NotifyMapLoaded(dataFilePath);
		return true;
	}
}
