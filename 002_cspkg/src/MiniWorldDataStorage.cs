/*
 * Builds the mini-world training menus by joining the static region table with island data sent by
 * the server. UpdateMiniWorldLoadInfo clears both chapter lists and rebuilds them. Normal and
 * elite levels go to separate lists, and each level carries an unlock flag, its shown drops and
 * the server's attack counters for that island. InitMiniWorldAttackDropItemList fills one shared
 * drop holder from an attack response and then tells the training window to show its finish panel.
 */
using System.Collections.Generic;
using UnityEngine;
using msg;

public class MiniWorldDataStorage : IDataStore
{
	/// <summary>
	/// Island type codes read from RegionData.IslandType: types 2, 5 and 9 all become normal
	/// training levels and type 3 becomes an elite level. A region of any other type is left out of
	/// both chapters.
	/// </summary>
	private const int TYPE_NPC_BASE = 2;
	private const int TYPE_NPC_EMPTY_BASE = 5;
	private const int TYPE_ELITE_BASE = 3;
	private const int TYPE_NPC_DEFENSE_BASE = 9;

	/// <summary>
	/// All three holders are created here, so the first update and the first attack response can
	/// add to them straight away.
	/// </summary>
	public MiniWorldDataStorage()
	{
		normalTrainingChapter = new List<NormalTrainingLevelInfo>();
		eliteTrainingChapter = new List<EliteTrainingLevelInfo>();
		itemListGetByAttackLevel = new ItemListGetByAttackIsland();
	}

	private List<NormalTrainingLevelInfo> normalTrainingChapter;
	public List<NormalTrainingLevelInfo> NormalTrainingChapter
	{
		get
		{
			return normalTrainingChapter;
		}
		set
		{
			normalTrainingChapter = value;
		}
	}
	
	private List<EliteTrainingLevelInfo> eliteTrainingChapter;
	public List<EliteTrainingLevelInfo> EliteTrainingChapter
	{
		get
		{
			return eliteTrainingChapter;
		}
		set
		{
			eliteTrainingChapter = value;
		}
	}

	private ItemListGetByAttackIsland itemListGetByAttackLevel;
	public ItemListGetByAttackIsland ItemListGetByAttackLevel
	{
		get { return itemListGetByAttackLevel; }
		set { itemListGetByAttackLevel = value; }
	}

	/// <summary>
	/// Entries are appended in ascending region-key order, and the lists are reused rather than
	/// replaced, so callers holding a reference see the rebuilt contents.
	/// </summary>
	public void UpdateMiniWorldLoadInfo(List<msg.MiniIsland> miniIslandData)
	{
		//1. we must clear out old data
		if(normalTrainingChapter != null)
			normalTrainingChapter.Clear();
		if(eliteTrainingChapter != null)
			eliteTrainingChapter.Clear();
		
		//we get a list of freeIDs from LoadMiniWord submsg, which we can use them for checking a normal training can be practiced or not
		List<int> freeIDsFromNet = new List<int>();
		
		// The server ids are gathered once so that EnableToTraining can test each region against
		// them.
		for (int index = 0; index < miniIslandData.Count; index++)
		{
			freeIDsFromNet.Add(miniIslandData[index].island_id);
		}
		
		//2. update datas and  create new training derived classes
		for(int islandHash = 0; islandHash != LogicalData.RegionDatabase.Count + 1; islandHash++)
		{
			// The loop probes keys 0 through RegionDatabase.Count inclusive. With 4 regions it
			// tries keys 0 to 4, and a key with no entry yields null and is skipped.
			RegionData regionData = null;
			LogicalData.RegionDatabase.TryGetValue(islandHash,out regionData);
			
			if(regionData != null)
			{
				if(regionData.IslandType == TYPE_NPC_BASE || regionData.IslandType == TYPE_NPC_EMPTY_BASE || regionData.IslandType == TYPE_NPC_DEFENSE_BASE)
				{
					NormalTrainingLevelInfo newNormalTraining = new NormalTrainingLevelInfo();
					//here island_id is position, and when we want to enter a island, we should call network with island_id
					newNormalTraining.islandID = regionData.Id;
					newNormalTraining.islandType = regionData.IslandType;
					newNormalTraining.normalChapter = regionData.RadarLevel;//irregular according to design document
					newNormalTraining.normalLevel = regionData.RadarSubLevel;
					newNormalTraining.name = L10NUtil.GetText(regionData.TID);
					// The displayed chapter is one higher than RadarLevel: RadarLevel 0 with
					// RadarSubLevel 3 gives "1-3".
					newNormalTraining.nameCode = (regionData.RadarLevel + 1).ToString() + "-" +
						regionData.RadarSubLevel;
					newNormalTraining.physicalCost = regionData.physicalCost;
					
					// The dictionary key is tested here, not regionData.Id. The flag is only ever
					// set to true in this method and is never cleared.
					if(EnableToTraining(islandHash,freeIDsFromNet) == true)
					{
						newNormalTraining.enableTraining = true;
					}

					//get item drop info for each level
					foreach(DropItemsData eachData in regionData.dropItemsDataList)
					{
						// Only drops flagged isItemShow are listed for the level; the rest stay in
						// the region data.
						if(eachData.isItemShow == true)
							newNormalTraining.dropNormalItemsDataList.Add(eachData);
					}
					
					// Attack counters are copied from the server entry whose island_id equals the
					// region Id. If no entry matches, miniIslandInfo keeps what the constructor
					// gave it; if several match, the last one wins.
					for(int index = 0; index < miniIslandData.Count; index++)
					{
						if (newNormalTraining.islandID == miniIslandData[index].island_id)
						{
							newNormalTraining.miniIslandInfo.island_id = miniIslandData[index].island_id;
							newNormalTraining.miniIslandInfo.attack_count_today = miniIslandData[index].attack_count_today;
							newNormalTraining.miniIslandInfo.last_attack_time = miniIslandData[index].last_attack_time;
						}
					}
					
					normalTrainingChapter.Add(newNormalTraining);
				}
				else if(regionData.IslandType == TYPE_ELITE_BASE)
				{
					// Elite levels are built the same way as normal ones, but they get no nameCode
					// string.
					EliteTrainingLevelInfo newEliteTraining = new EliteTrainingLevelInfo();
					newEliteTraining.islandID = regionData.Id;
					newEliteTraining.islandType = regionData.IslandType;
					newEliteTraining.eliteChapter = regionData.RadarLevel;
					newEliteTraining.eliteLevel = regionData.RadarSubLevel;
					newEliteTraining.name = L10NUtil.GetText(regionData.TID);
					newEliteTraining.physicalCost = regionData.physicalCost;
					
					if(EnableToTraining(islandHash,freeIDsFromNet) == true)
					{
						newEliteTraining.enableTraining = true;
					}

					//get item drop info for each level
					foreach(DropItemsData eachData in regionData.dropItemsDataList)
					{
						if(eachData.isItemShow == true)
							newEliteTraining.dropEliteItemsDataList.Add(eachData);
					}
					
					for(int index = 0; index < miniIslandData.Count; index++)
					{
						if (newEliteTraining.islandID == miniIslandData[index].island_id)
						{
							newEliteTraining.miniIslandInfo.island_id = miniIslandData[index].island_id;
							newEliteTraining.miniIslandInfo.attack_count_today = miniIslandData[index].attack_count_today;
							newEliteTraining.miniIslandInfo.last_attack_time = miniIslandData[index].last_attack_time;
						}
					}
					
					eliteTrainingChapter.Add(newEliteTraining);
				}
			}
		}
	}
	
	/// <summary>
	/// A linear scan that returns on the first match; an empty list gives false.
	/// </summary>
	public bool EnableToTraining(int islandID,List<int> freeIDsFromNet)
	{
		for (int index = 0; index < freeIDsFromNet.Count; index++)
		{
			if (freeIDsFromNet[index] == islandID)//find out
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The drop list is cleared in place rather than replaced, so a holder obtained earlier through
	/// GetItemDropList sees the new items. The island counters are overwritten field by field.
	/// </summary>
	public void InitMiniWorldAttackDropItemList(CSMiniWorldAttackRes data)
	{
		if(itemListGetByAttackLevel.DropItemInfoList != null)
			itemListGetByAttackLevel.DropItemInfoList.Clear();
		
		itemListGetByAttackLevel.dropCurrency = data.drop_currency;
		itemListGetByAttackLevel.miniIsland.attack_count_today = data.island.attack_count_today;
		itemListGetByAttackLevel.miniIsland.island_id = data.island.island_id;
		itemListGetByAttackLevel.miniIsland.last_attack_time = data.island.last_attack_time;

		foreach (CSMiniWorldDropItem eachItem in data.drop_items)
		{	
			DropItemInfo newItem = new DropItemInfo();
			newItem.ItemID = eachItem.data;
			newItem.ItemNum = eachItem.num;
				
			itemListGetByAttackLevel.DropItemInfoList.Add(newItem);	
		}
		
		// The window is notified only after the holder is filled, so it reads this attack's
		// results. If the window does not exist, the data is still stored.
		if (GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo() != null)
			GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo().ShowTrainingFinishPanelOnce(false);
	}

	/// <summary>
	/// Returns the same instance as the ItemListGetByAttackLevel property.
	/// </summary>
	public ItemListGetByAttackIsland GetItemDropList()
	{
		return itemListGetByAttackLevel;
	}

	#region IDataStore implementation
	/// <summary>
	/// The IDataStore hooks do nothing here, so chapter and drop data remain until the next update
	/// replaces them.
	/// </summary>
	public void Init ()
	{
	}
	
	public void Reset ()
	{
	}
	
	public void Shutdown ()
	{
	}
	#endregion
}
