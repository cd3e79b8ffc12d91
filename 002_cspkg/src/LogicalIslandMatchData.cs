using System;
using System.Collections.Generic;
using StringBuilder = System.Text.StringBuilder;

/// <summary>
/// Logical Island Match Data.
/// </summary>
public class LogicalIslandMatchData
{
	/// <summary>
	/// The name of the island NPC base.
	/// </summary>
	public static readonly string NAME_NPC_BASE = "npc_base";
	
	/// <summary>
	/// The name of the island  player base.
	/// </summary>
	public static readonly string NAME_PLAYER_BASE = "player_base";
	
	public string IslandTypeName
	{
		get
		{
			return this.islandTypeName;
		}
	}
	
	public void SetIslandTypeName(string value)
	{
		this.islandTypeName = value;
	}
	
	/// <summary>
	/// Gets the data per level when getting.
	/// null if no such the level.
	/// </summary>
	/// <returns>The data per level when getting.</returns>
	/// <param name="level">Level.</param>
	/// <param name="functionName">Function name. Only for put error message.</param>
	private LogicalRadarMatchDataPerLevel GetDataPerLevelWhenGetting(int level, string functionName)
	{
		if (level < 1 || level > this.dataPerLevel.Count)
		{
			return null;
		}
		return this.dataPerLevel[level - 1];
	}
	
	
	/// <summary>
	/// Gets the data per level when setting. If "level" in this Island has not exist,
	/// auto added the data.
	/// </summary>
	/// <returns>The data per level when setting.</returns>
	/// <param name="level">Level.</param>
	/// <param name="functionName">Function name. Only for put error message.</param>
	private LogicalRadarMatchDataPerLevel GetDataPerLevelWhenSetting(int level, string functionName)
	{
		if (level < 1)
		{
			return null;
		}
		
		// Pads the list with zeroed entries. For example, calling SetRefreshTime(3, 60) on an
		// empty list creates levels 1 and 2 with 0 islands and 0 refresh time.
		if (level > this.dataPerLevel.Count)
		{
			while (level > this.dataPerLevel.Count)
			{
				this.dataPerLevel.Add(new LogicalRadarMatchDataPerLevel());
			}
		}
		return this.dataPerLevel[level - 1];
	}
	
	/// <summary>
	/// Gets the number of the match island.
	/// </summary>
	/// <returns>The match island number.</returns>
	/// <param name="level">Level.</param>
	public int GetMatchIslandNum(int level)
	{
		// Levels below 1 or past the end of the list give 0.
		LogicalRadarMatchDataPerLevel data = this.GetDataPerLevelWhenGetting(level, "LogicalIslandMatchData::GetMatchIslandNum()");
		if (data == null)
		{
			return 0;
		}
		return data.MatchIslandNum;
	}
	
	/// <summary>
	/// Sets the number of the match island.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="value">Value.</param>
	public void SetMatchIslandNum(int level, int value)
	{
		LogicalRadarMatchDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalIslandMatchData::SetMatchIslandNum()");
		if (data == null)
		{
			return ;
		}
		data.MatchIslandNum = value;
		// The entry is a class, so this stores the same reference again.
		this.dataPerLevel[level - 1] = data;
	}

	/// <summary>
	/// Gets the refresh time.
	/// </summary>
	/// <returns>The refresh time.</returns>
	/// <param name="level">Level.</param>
	public int GetRefreshTime(int level)
	{
		LogicalRadarMatchDataPerLevel data = this.GetDataPerLevelWhenGetting(level, "LogicalIslandMatchData::GetRefreshTime()");
		if (data == null)
		{
			return 0;
		}
		return data.RefreshTime;
	}
	
	/// <summary>
	/// Sets the refresh time.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="value">Value.</param>
	public void SetRefreshTime(int level, int value)
	{
		LogicalRadarMatchDataPerLevel data = GetDataPerLevelWhenSetting(level, "LogicalIslandMatchData::SetRefreshTime()");
		if (data == null)
		{
			return ;
		}
		data.RefreshTime = value;
		this.dataPerLevel[level - 1] = data;
	}
	
	/// <summary>
	/// The radar match data per level.
	/// </summary>
	private class LogicalRadarMatchDataPerLevel
	{
		public int MatchIslandNum;
		public int RefreshTime;
	}
	
	private string islandTypeName;

	private List<LogicalRadarMatchDataPerLevel>  dataPerLevel;

	public LogicalIslandMatchData(string typeName)
	{
		this.islandTypeName = typeName;
		this.dataPerLevel = new List<LogicalRadarMatchDataPerLevel>();
	}
}
