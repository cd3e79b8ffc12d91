/*
 * Keeps a copy of the home buildings as MapObjectData records, taken from
 * LogicalWorld.Instance.Game.BuildingList and matched by build_index against each building's
 * uniqueIndex. NotifyLoadHomeFinished copies every building. Later create and upgrade notices
 * refresh one record or drop it. UpdateBackup inserts or overwrites a record. The storage lookups
 * search the copy, not the live game.
 */
using System.Collections.Generic;
using System.Linq;

public class PlayerBaseBackup : IDataStore
{
	private List<MapObjectData> _buildingList = new List<MapObjectData>();

	public PlayerBaseBackup()
	{
	}

	public List<MapObjectData> BuildingList
	{
		get
		{
			return this._buildingList;
		}
	}

	public void Init()
	{
	}

	public void Reset()
	{
	}

	public void Shutdown()
	{
		this._buildingList.Clear();
	}

	public void NotifyLoadHomeFinished()
	{
		this.BackupAllBuildings();
	}

	/// <summary>
	/// A cancelled creation drops the record. Any other create state change re-reads the live
	/// building and refreshes its record, but only if the building is still found in the game list.
	/// </summary>
	public void NotifyBuildingCreateStateChanged(int uniqueIndex, bool cancelCreating)
	{
		if (cancelCreating)
		{
			this.RemoveBackup(uniqueIndex);
		}
		else
		{
			LogicalBuilding logicalBuilding = this.GetLogicalBuilding(uniqueIndex);
			if (logicalBuilding != null)
			{
				this.UpdateBackup(logicalBuilding);
			}
		}
	}

	public void NotifyBuildingUpgradeStateChanged(int uniqueIndex)
	{
		LogicalBuilding logicalBuilding = this.GetLogicalBuilding(uniqueIndex);
		if (logicalBuilding != null)
		{
			this.UpdateBackup(logicalBuilding);
		}
	}

	private void BackupAllBuildings()
	{
		for (int i = 0; i < LogicalWorld.Instance.Game.BuildingList.Count; i++)
		{
			LogicalBuilding logicalBuilding = LogicalWorld.Instance.Game.BuildingList[i];
			if (logicalBuilding != null)
			{
				this.UpdateBackup(logicalBuilding);
			}
		}
	}

	private void RemoveBackup(int uniqueIndex)
	{
		MapObjectData mapObjectData = this._buildingList.FirstOrDefault((MapObjectData e) => e.build_index == uniqueIndex);
		if (mapObjectData != null)
		{
			this._buildingList.Remove(mapObjectData);
		}
	}

	/// <summary>
	/// Buildings whose data fails LogicalTypes.IsValidTypeID only log a warning and leave the copy
	/// unchanged. Otherwise the record with the same index is reused, or a new one is added, so
	/// each building has at most one record. Type, level, position, index and the four create and
	/// upgrade times are all overwritten.
	/// </summary>
	private void UpdateBackup(LogicalBuilding building)
	{
		if (building == null || !LogicalTypes.IsValidTypeID(building.data))
		{
			WICore.GeneralWarning("PlayerBaseBackup::BackupBuilding invalid building");
		}
		else
		{
			MapObjectData mapObjectData = this._buildingList.FirstOrDefault((MapObjectData e) => e.build_index == building.uniqueIndex);
			if (mapObjectData == null)
			{
				mapObjectData = new MapObjectData();
				this._buildingList.Add(mapObjectData);
			}
			mapObjectData.data = building.data;
			mapObjectData.lvl = building.lvl;
			mapObjectData.x = building.x;
			mapObjectData.y = building.y;
			mapObjectData.build_index = building.uniqueIndex;
			mapObjectData.build_start_time = building.GetBuildingCreatingStartTime();
			mapObjectData.build_end_time = building.GetBuildingCreatingEndTime();
			mapObjectData.upgrade_start_time = building.GetBuildingUpgradingStartTime();
			mapObjectData.upgrade_end_time = building.GetBuildingUpgradeEndTime();
		}
	}

	private LogicalBuilding GetLogicalBuilding(int uniqueIndex)
	{
		return LogicalWorld.Instance.Game.BuildingList.FirstOrDefault((LogicalBuilding e) => e.uniqueIndex == uniqueIndex);
	}

	public MapObjectData GetResourceStorageBuilding(EUnitTypeID unitTypeID)
	{
		return this.GetResourceStorageBuilding((int)unitTypeID);
	}

	/// <summary>
	/// Returns the first record whose type matches, or null when none does.
	/// </summary>
	public MapObjectData GetResourceStorageBuilding(int typeID)
	{
		for (int i = 0; i < this._buildingList.Count; i++)
		{
			MapObjectData mapObjectData = this._buildingList[i];
			if (mapObjectData != null && mapObjectData.data == typeID)
			{
				return mapObjectData;
			}
		}
		return null;
	}

	/// <summary>
	/// Resource types 0 to 3 map to the gold, wood, stone and metal storages. Any other value maps
	/// to EUnitTypeID.None, which is looked up the same way.
	/// </summary>
	public bool IsResourceBuildingCreated(int resourceType)
	{
		EUnitTypeID typeID;
		switch (resourceType)
		{
		case 0:
			typeID = EUnitTypeID.GoldStorage;
			break;
		case 1:
			typeID = EUnitTypeID.WoodStorage;
			break;
		case 2:
			typeID = EUnitTypeID.StoneStorage;
			break;
		case 3:
			typeID = EUnitTypeID.MetalStorage;
			break;
		default:
			typeID = EUnitTypeID.None;
			break;
		}
		return this.GetResourceStorageBuilding(typeID) != null;
	}
}
