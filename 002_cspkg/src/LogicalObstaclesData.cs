using System;
using System.Collections.Generic;

/// <summary>
/// Logical obstacles data.
/// </summary>
public class LogicalObstaclesData
{
	/// <summary>
	/// The width key.
	/// </summary>
	public const string WidthKey = "Width";
	
	/// <summary>
	/// The height key.
	/// </summary>
	public const string HeightKey = "Height";
	
	/// <summary>
	/// The required TownHall level key.
	/// </summary>
	public const string RequiredTownHallLevelKey = "RequiredTownHallLevel";
	
	/// <summary>
	/// The clear cost key.
	/// </summary>
	public const string ClearCostKey = "ClearCost";
	
	/// <summary>
	/// The loot resource key.
	/// </summary>
	public const string LootResourceKey = "LootResource";
	
	/// <summary>
	/// The loot count key.
	/// </summary>
	public const string LootCountKey = "LootCount";
	
	/// <summary>
	/// The localization key.
	/// </summary>
	public const string L10nKey = "TID";

	private int typeID;
	
	private Dictionary<string, int> intData = new Dictionary<string, int>();
	private Dictionary<string, string> stringData = new Dictionary<string, string>();

	/// <summary>
	/// Initializes a new instance of the <see cref="LogicalObstaclesData"/> class.
	/// </summary>
	/// <param name="typeID">Type identifier.</param>
	public LogicalObstaclesData(int typeID)
	{
		this.typeID = typeID;
	}
	
	/// <summary>
	/// Gets the type identifier.
	/// </summary>
	/// <value>The type identifier.</value>
	public int TypeID
	{
		get
		{
			return this.typeID;
		}
	}
	
	/// <summary>
	/// Gets the int value.
	/// </summary>
	/// <returns>true</returns>
	/// <c>false</c>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public bool GetIntValue(string key, ref int value)
	{
		// On a miss, value is left as the caller passed it in and false is returned.
		if (this.intData != null && this.intData.ContainsKey(key))
		{
			value = this.intData[key];
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Sets the int value.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void SetIntValue(string key, int value)
	{
		// The required TownHall level is stored one higher than given. For example, 4 is stored as
		// 5, and GetIntValue returns the stored 5.
		if(key == RequiredTownHallLevelKey)
			value++;
		// A repeated key overwrites the earlier value, and the +1 is applied again to the new
		// input.
		if (!this.intData.ContainsKey(key))
		{
			this.intData.Add(key, value);
		}
		else
		{
			this.intData[key] = value;
		}
	}
	
	/// <summary>
	/// Gets the string value.
	/// </summary>
	/// <returns>true</returns>
	/// <c>false</c>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public bool GetStringValue(string key, ref string value)
	{
		// On a miss, value is left unchanged and false is returned.
		if (this.stringData != null && this.stringData.ContainsKey(key))
		{
			value = this.stringData[key];
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Sets the string value.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void SetStringValue(string key, string value)
	{
		if (!this.stringData.ContainsKey(key))
		{
			this.stringData.Add(key, value);
		}
		else
		{
			this.stringData[key] = value;
		}
	}
}
