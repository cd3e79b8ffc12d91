/*
 * Holds an outpost's target map data, update flag and level, with separate lists of new units,
 * upgraded units and upgraded traps, each entry given by data id and index.
 */
using System.Collections.Generic;

public class OutpostUpgradeInfo
{
	public LogicalMap targetMapData;
	public bool updated;
	public int islandLvl;
	public List<UnitInfo> newUnitData     = new List<UnitInfo>();
	public List<UnitInfo> upgradedUnitData   = new List<UnitInfo>();
	public List<UnitInfo> upgradedTrapData   = new List<UnitInfo>();
	
	/// <summary>
	/// Pairs a unit's data id with its index; the only constructor sets both.
	/// </summary>
	public class UnitInfo
	{
		public int data =0;
		public int index=0;

		public UnitInfo(int newData,int newIndex)
		{
			data = newData;
			index = newIndex;
		}
	}
}
