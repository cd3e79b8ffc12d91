/*
 * Holds the player's base state as received from the server: research levels, hero status, troops
 * per transporter, building levels, placed buildings, the current building operation, mails and
 * announcements. The Init methods rebuild lists from message lists, and the Update methods change
 * single entries in place. While a PVE replay is loaded, the research, transporter and
 * research-upgrade properties return the replay's lists instead of the local ones. Every read and
 * write through those properties, including Clear in Shutdown, then goes to the replay data.
 * InitResearchInfoList must run before the upgrade info is built, because that step looks up
 * research entries.
 */
using System;
using System.Collections.Generic;
using msg;

/// <summary>
/// Pairs a transporter's index, taken from Troop.boat_index, with the troops it carries;
/// UpdateTroopData replaces TroopData when the same index arrives again.
/// </summary>
public class TransporterInfo
{
	public int TransporterIndex;
	public LogicalTroopData TroopData;

	public TransporterInfo(int inTransporterIndex, LogicalTroopData inTroopData)
	{
		TransporterIndex = inTransporterIndex;
		TroopData = inTroopData;
	}
}

/// <summary>
/// id and status are copied directly from a Hero message by InitHeroInfoList.
/// </summary>
public class HeroStatusInfo
{
	public int id;
	public int status;

	public HeroStatusInfo() { }
}

public class OperationDataStorage : IDataStore
{
	private List<ResearchInfo> _ResearchInfoList = new List<ResearchInfo>();

	private List<HeroStatusInfo> _HeroStatusInfoList = new List<HeroStatusInfo>();

	private List<TransporterInfo> _TransporterInfoList = new List<TransporterInfo>();

	private int _ApacheLevel = 0;

	private int _RadarLevel = 0;
	
	private int _TownHallLevel = 0;

	private List<ResearchUpgradeInfo> _ResearchUpgradeInfoList = new List<ResearchUpgradeInfo>();

	private int _NextBuildingIndex = 0;

	private BuildingOperationInfo _CurrentOperatingBuildingInfo = new BuildingOperationInfo();

	private ConcurrentOperatingInfo _ConcurrentOpInfo = new ConcurrentOperatingInfo();

	private List<SystemMailInfo> _SystemMailList = new List<SystemMailInfo>();
	
	private List<MailInfo> _SecurityMailList = new List<MailInfo>();

	private List<SystemAnnouncement> _SystemAnnouncementList = new List<SystemAnnouncement> ();

	private List<MapObjectDataBase> _PlayerCreatedBuildingList = new List<MapObjectDataBase>();

    public OperationDataStorage() { }
	
	/// <summary>
	/// All conditions must hold: a replay is pending or running, the current island is PVE, and the
	/// sync manager has loaded research data. The ?. makes a missing island map object count as
	/// false.
	/// </summary>
	public bool ShouldUseDataFromReplay
	{
		get {
			return (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay
				|| LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
			 	&& LogicalWorld.Instance.GetCurrentIslandWorldMapObject()?.IsWorldTypePVE() == true
				&& LogicalWorld.Instance.Game.SyncManager != null
				&& LogicalWorld.Instance.Game.SyncManager.LoadedResearchInfoList != null;
		}
	}
    /// <summary>
    /// Because the mutators below go through this property rather than the field, clearing and
    /// adding during a replay change the sync manager's list.
    /// </summary>
    public List<ResearchInfo> ResearchInfoList { 
		get { 
			if(ShouldUseDataFromReplay)
				return LogicalWorld.Instance.Game.SyncManager.LoadedResearchInfoList;
			else
				return _ResearchInfoList;
		} 
	}

	public List<HeroStatusInfo> HeroStatusInfoList { get { return _HeroStatusInfoList; } }

	public List<TransporterInfo> TransporterInfoList { 
		get { 
			if(ShouldUseDataFromReplay)
				return LogicalWorld.Instance.Game.SyncManager.LoadedTransporterInfoList;
			else
				return _TransporterInfoList;
		} 
	}
	public List<ResearchUpgradeInfo> ResearchUpgradeInfoList { 
		get { 
			if(ShouldUseDataFromReplay)
				return LogicalWorld.Instance.Game.SyncManager.LoadedResearchUpgradeInfoList;
			else
				return _ResearchUpgradeInfoList;
		} 
	}
	public int ApacheLevel { get { return _ApacheLevel; } }
	
	public int RadarLevel { get { return _RadarLevel; } }
	
	public int TownHallLevel { get { return _TownHallLevel; } }

	public ConcurrentOperatingInfo ConcurrentOpInfo { get{ return _ConcurrentOpInfo; } }

	public BuildingOperationInfo CurrentOperatingBuildingInfo { get{ return _CurrentOperatingBuildingInfo; }}

	public List<SystemAnnouncement> SystemAnnouncementList { get { return _SystemAnnouncementList; } }

	public List<MapObjectDataBase> PlayerCreatedBuildings { get { return _PlayerCreatedBuildingList; } }
	
	/// <summary>
	/// FindAll builds a new list on every read, so adding to the result does not change the stored
	/// buildings. The id ranges are inclusive.
	/// </summary>
	public List<MapObjectDataBase> PlayerCreatedDefenceBuildings 
	{ 
		get 
		{
			return _PlayerCreatedBuildingList.FindAll(delegate(MapObjectDataBase building) {
				return (building.data >= 1000020 && building.data <= 1000028) //1000029是电网
                        || (building.data == 12000000 || building.data == 12000001)
						|| building.data == 1000050;
			});
		} 
	}
	
	/// <summary>
	/// Returns the first matching building, or null when none is stored.
	/// </summary>
	public MapObjectDataBase PlayerMainBase 
	{ 
		get 
		{
			return _PlayerCreatedBuildingList.Find(delegate(MapObjectDataBase building) {
				return building.data == 1000000; //资源中心的data就是1000000 塔防地图为2000000
			});
		} 
	}

	/// <summary>
	/// Gets the transporter info by index. 
	/// NULL if not found by index.
	/// </summary>
	/// <returns>
	/// The transporter info by index.
	/// </returns>
	/// <param name='transporterIndex'>
	/// Transporter index.
	/// </param>
    public TransporterInfo GetTransporterInfoByIndex(int transporterIndex)
    {
        // Searches whichever list TransporterInfoList currently returns and gives the first entry
        // with that index.
        foreach (TransporterInfo iter in TransporterInfoList)
        {
            if (iter.TransporterIndex == transporterIndex)
                return iter;
		}
		
		return null;
	}
	
	public int GetNextBuildingIndex()
	{
		return _NextBuildingIndex;
	}

	/// <summary>
	/// A null or empty message still clears the list and rebuilds the upgrade info, which then
	/// comes out empty.
	/// </summary>
	public void InitResearchInfoList(List<Research> researches)
	{
		ResearchInfoList.Clear();
		if (researches != null && researches.Count > 0)
		{
			foreach (Research iter in researches)
			{
                //filter out data from old msg
                if (iter.data > 2000007 && iter.data < 2000021)
                { 
                                            
                }
                else
                {                    
                    // Ids 2000008 to 2000020 inclusive are dropped; every other research is stored
                    // with its level and upgrade times.
                    ResearchInfoList.Add(new ResearchInfo(iter.data, iter.lvl, iter.upgrade_start_time, iter.upgrade_end_time, iter.upgrade_time_len));
                }
			}
		}
		
		// This must come after the list is filled, because each upgrade entry is linked to the
		// research entry with the same id.
		InitializeResearchUpgradeInfo();
	}

	public void InitHeroInfoList(List<Hero> heroes)
	{
		HeroStatusInfoList.Clear();
		if (heroes != null)
		{
			for (int index = 0; index < heroes.Count; index++)
			{
				HeroStatusInfo newInfo = new HeroStatusInfo();
				newInfo.id = heroes[index].data;
				newInfo.status = heroes[index].status;

				HeroStatusInfoList.Add(newInfo);
			}
		}
	}

	/// <summary>
	/// The list is not cleared first: troops are merged by boat index, so a boat missing from the
	/// message keeps its old data.
	/// </summary>
	public void InitTransporterInfoList(List<Troop> troops)
    {
        UpdateTroopData(troops);
    }
    #region Mail Operation

    /// <summary>
    /// Orders mails newest first: a mail received at time 200 sorts before one received at 100, and
    /// equal times compare as 0.
    /// </summary>
    private static int SortMailList(MailInfo mail1, MailInfo mail2)
	{
		if(mail1.RecvTime < mail2.RecvTime)
			return 1;
		else if(mail1.RecvTime == mail2.RecvTime)
			return 0;
		else
			return -1;
	}
	
	public void InitSecurityMailList(List<CSMail> mails)
	{
		if(_SecurityMailList == null)
			_SecurityMailList = new List<MailInfo>();
		
		_SecurityMailList.Clear();
		// Type 3 is used for security mail and type 1 for system mail, in AddMails, DeleteMail and
		// DeleteAllMails alike.
		AddMails(mails, 3);
		_SecurityMailList.Sort(SortMailList);
	}
	
	public void InitSystemMailList(List<CSMail> mails)
	{
		if(_SystemMailList == null)
			_SystemMailList = new List<SystemMailInfo>();
		
		_SystemMailList.Clear();
		AddMails(mails, 1);
		_SystemMailList.Sort(SortMailList);
	}
	
	/// <summary>
	/// Unlike the Init methods, this keeps existing mails, then re-sorts the whole list so the new
	/// ones fall into place by time. Duplicate indexes are not checked.
	/// </summary>
	public void AppendSystemMailList(List<CSMail> mails)
	{
		if(_SystemMailList == null)
		{
			_SystemMailList = new List<SystemMailInfo>();
		}
		
		AddMails(mails, 1);
		_SystemMailList.Sort(SortMailList);
	}
	
	/// <summary>
	/// Any mailType other than 1 or 3 adds nothing, and a null mail list is ignored.
	/// </summary>
	protected void AddMails(List<CSMail> mails, int mailType)
	{
		if(mailType == 1)
		{
			if(mails != null && _SystemMailList != null)
			{
				foreach(CSMail eachMail in mails)
				{
					List<MailReward> mailReward = new List<MailReward>();
					if(eachMail.content.attachment_list != null)
					{
						foreach(msg.MailAttachment item in eachMail.content.attachment_list)
						{
							// Each attachment becomes one reward with its resource type and count;
							// a mail with no attachments gets an empty reward list.
							MailReward reward = new MailReward(item.award_resource_type, item.award_resource_count);
							mailReward.Add(reward);
						}
					}
					
					SystemMailInfo sysMail = new SystemMailInfo(eachMail.index, eachMail.content.title, 
					                                            eachMail.content.desc, eachMail.content.content, 
					                                            String.Empty, (uint)eachMail.recv_time,
					                                            mailReward);

					_SystemMailList.Add(sysMail);
				}
			}
		}
		else if(mailType == 3)
		{
			if(mails != null && _SecurityMailList != null)
			{
				foreach(CSMail eachMail in mails)
				{
					MailInfo sysMail = new MailInfo(eachMail.index, 3, eachMail.content.title, 
					                                eachMail.content.desc, eachMail.content.content,
					                                String.Empty, (uint)eachMail.recv_time);
					
					_SecurityMailList.Add(sysMail);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the first entry matching both type and id is removed, and the loop stops there. Unknown
	/// ids leave the list unchanged.
	/// </summary>
	public void DeleteMail(int mailID, int mailType)
	{
		if(mailType == 1)
		{
			if(_SystemMailList != null)
			{
				for(int i=0; i<_SystemMailList.Count; i++)
				{
					if(_SystemMailList[i].MailType == mailType && 
                        _SystemMailList[i].MailID == mailID)
					{
						_SystemMailList.Remove(_SystemMailList[i]);
						break;
					}
				}
			}
		}
		else if(mailType == 3)
		{
			if(_SecurityMailList != null)
			{
				for(int i=0; i<_SecurityMailList.Count; i++)
				{
					if(_SecurityMailList[i].MailType == mailType &&
                        _SecurityMailList[i].MailID == mailID)
					{
						_SecurityMailList.Remove(_SecurityMailList[i]);
						break;
					}
				}
			}
		}
	}
	
	public void DeleteAllMails(int mailType)
	{
		if(mailType == 1)
		{
			if(_SystemMailList != null)
			{
				_SystemMailList.Clear();
			}
		}
		else if(mailType == 3)
		{
			if(_SecurityMailList != null)
			{
				_SecurityMailList.Clear();	
			}
		}
	}
	
	#endregion
	
	#region update info operation

	/// <summary>
	/// Only the first research with that id is updated; an unknown id changes nothing.
	/// </summary>
	public void UpdateResearchInfo(int id, uint startTime, uint endTime, uint totalTime, int level)
	{
		foreach (ResearchInfo iter in ResearchInfoList)
		{
			if (iter.ResearchItemID == id)
			{
				iter.CurrentLevel = level;
				iter.UpgradeStartTime = startTime;
				iter.UpgradeEndTime = endTime;
				iter.UpgradeTotalTime = totalTime;
				// IsUpgrading is false only when both times are zero. For example, start 0 with
				// end 500 still counts as upgrading.
				iter.IsUpgrading = !(startTime == 0 && endTime == 0);
				break;
			}
		}
	}

	/// <summary>
	/// A null troop list makes the foreach throw.
	/// </summary>
	public void UpdateTroopData(List<Troop> troops)
	{
		bool isNeedToSort = false;
		
		foreach (Troop iter in troops)
		{
            // Entries whose data and num are both zero are skipped, so they neither create nor
            // overwrite a transporter.
            if (iter.data == 0 && iter.num == 0)          
                continue;

			if(iter.is_hero)
			{
				isNeedToSort = true;
			}
		
			// The third argument is the total after production finishes: 3 present plus 2 in
			// production gives 5.
			LogicalTroopData newTroopData = new LogicalTroopData((EUnitTypeID)iter.data, iter.num, iter.num + iter.prod_num, 
			                                                     iter.is_hero, iter.prod_start_time, 
			                                                     iter.prod_end_time, iter.prod_time_len);
			TransporterInfo foundInfo = GetTransporterInfoByIndex(iter.boat_index);
			
			if (foundInfo != null)
			{
				foundInfo.TroopData = newTroopData;
			}
			else
			{
                TransporterInfo addInfo = new TransporterInfo(iter.boat_index, newTroopData);
				TransporterInfoList.Add(addInfo);
				isNeedToSort = true;
			}
		}

		// The list is re-sorted only when a hero troop or a new transporter arrived; plain
		// replacements keep the current order.
		if(isNeedToSort == true)
			SortTransporterInfoList();
	}
	
	private void SortTransporterInfoList()
	{
		if (TransporterInfoList != null)
		{
			// Non-hero transporters come first, then heroes, and each group is ordered by
			// ascending index. For example, boats (2, hero), (3, troops) and (1, troops) sort as
			// 1, 3, 2. A pair where either side has null TroopData is ordered by index alone.
			TransporterInfoList.Sort(delegate(TransporterInfo tstInfo1, TransporterInfo tstInfo2) {
				if(tstInfo1.TroopData != null && tstInfo2.TroopData != null && tstInfo1.TroopData.IsHero != tstInfo2.TroopData.IsHero)
				{
					if(tstInfo1.TroopData.IsHero)
						return 1;
					else
						return -1;
				}
				
				if (tstInfo1.TransporterIndex > tstInfo2.TransporterIndex)
					return 1;
				else if (tstInfo1.TransporterIndex < tstInfo2.TransporterIndex)
					return -1;
				else
					return 0;
			});
		}
	}

	public void UpdateApacheLevel(int newLevel)
	{
		_ApacheLevel = newLevel;
	}
	
	public void UpdateRadarLevel(int newLevel)
	{
		_RadarLevel = newLevel;
	}
	
	public void UpdateTownHallLevel(int newLevel)
	{
		_TownHallLevel  = newLevel;
		// The town hall level is also saved to the local profile.
		PersistanceDataManager.Instance.ProfileTownHallLevelSave(newLevel);
	}
	
	public void ClearPlayerCreatedBuildings()
	{
		_PlayerCreatedBuildingList.Clear();
	}
	
	/// <summary>
	/// Appends without checking for an existing build_index, so a full rebuild should call
	/// ClearPlayerCreatedBuildings first.
	/// </summary>
	public void UpdatePlayerCreatedBuildings(int data, int lvl, int locationX, int locationY, int uniqueIndex)
	{
		MapObjectDataBase buildingInfo = new MapObjectDataBase();
		buildingInfo.data = data;
		buildingInfo.lvl = lvl;
		buildingInfo.x = locationX;
		buildingInfo.y = locationY;
		buildingInfo.build_index = uniqueIndex;
		_PlayerCreatedBuildingList.Add(buildingInfo);
	}
	
	public void InitializeNextBuildingIndex(int index)
	{
		_NextBuildingIndex = index;
	}
	
	/// <summary>
	/// There is a single operation record; each call overwrites every field, and the record is
	/// recreated only if it is null.
	/// </summary>
	public void SetCurrentOperatingBuildingInfo(int data, int index, BuildingOperateType operationType, uint startTime, uint endTime, uint totalTime)
	{
		if(_CurrentOperatingBuildingInfo == null)
		{
			_CurrentOperatingBuildingInfo = new BuildingOperationInfo();
		}
		
		_CurrentOperatingBuildingInfo.data = data;
		_CurrentOperatingBuildingInfo.index = index;
		_CurrentOperatingBuildingInfo.operationType = operationType;
		_CurrentOperatingBuildingInfo.start_Time = startTime;
		_CurrentOperatingBuildingInfo.end_Time = endTime;
		_CurrentOperatingBuildingInfo.total_Time = totalTime;
	}
	
	/// <summary>
	/// The index moves by one with no bounds check, so it can go below zero.
	/// </summary>
	public void IncreaseNextBuildingIndex()
	{
		_NextBuildingIndex = _NextBuildingIndex + 1;
	}
	
	public void DecreaseNextBuildingIndex()
	{
		_NextBuildingIndex = _NextBuildingIndex - 1;
	}

	public void AddSystemAnnouncement(int type, string title, string content, uint releaseTime, uint maintainTime)
	{
		SystemAnnouncement newAnnouncement = new SystemAnnouncement(type, title, content, releaseTime, maintainTime);
		
		_SystemAnnouncementList.Add(newAnnouncement);

	}
	
	/// <summary>
	/// Each of the three scans probes ids upward from a base (2000000, then 3000000, then 12000000)
	/// and stops at the first id with no table data. A gap in the ids therefore ends that scan.
	/// Only items that have a matching research entry get an upgrade entry, appended in the order
	/// soldiers, skills, traps.
	/// </summary>
	protected void InitializeResearchUpgradeInfo()
	{
		ResearchUpgradeInfoList.Clear();
		// Init infromation for soldiers
		int index = 0;
		LogicalSoldierData soldierData = LogicalData.GetSoldierData(2000000 + index);
		while(soldierData != null)
		{
			EUnitTypeID itemID = (EUnitTypeID)soldierData.TypeID;
			
			ResearchInfo relativeResearchInfo = null;
			for(int i = 0; i < ResearchInfoList.Count; ++ i)
			{
				if(ResearchInfoList[i].ResearchItemID == (int)itemID)
				{
					relativeResearchInfo = ResearchInfoList[i];
					break;
				}
			}

            if(relativeResearchInfo != null)
            {         
                SoldierUpgradeInfo upgradeInfo = new SoldierUpgradeInfo(itemID, soldierData, relativeResearchInfo);
                ResearchUpgradeInfoList.Add(upgradeInfo);
            }
			++ index;
			soldierData = LogicalData.GetSoldierData(2000000 + index);
		}
		
		// Init infromation for skills
		index = 0;
		LogicalSkillData skillData = LogicalData.GetSkillData(3000000 + index);
		while(skillData != null)
		{
			EUnitTypeID itemID = (EUnitTypeID)skillData.TypeID;
			
			ResearchInfo relativeResearchInfo = null;
			for(int i = 0; i < ResearchInfoList.Count; ++ i)
			{
				if(ResearchInfoList[i].ResearchItemID == (int)itemID)
				{
					relativeResearchInfo = ResearchInfoList[i];
					break;
				}
			}
			
			if (relativeResearchInfo != null)
			{
                SkillUpgradeInfo skillInfo = new SkillUpgradeInfo(itemID, skillData, relativeResearchInfo);
                ResearchUpgradeInfoList.Add(skillInfo);
			}
			++ index;
			skillData = LogicalData.GetSkillData(3000000 + index);
		}

		// Init infromation for traps 
		index = 0;
		LogicalTrapsData trapData = LogicalData.GetTrapData(12000000 + index);
		while(trapData != null)
		{
			EUnitTypeID itemID = (EUnitTypeID)trapData.TypeID;
			
			ResearchInfo relativeResearchInfo = null;
			for(int i = 0; i < ResearchInfoList.Count; ++ i)
			{
				if(ResearchInfoList[i].ResearchItemID == (int)itemID)
				{
					relativeResearchInfo = ResearchInfoList[i];
					break;
				}
			}
			
			if (relativeResearchInfo != null)
			{
            TrapUpgradeInfo trapInfo = new TrapUpgradeInfo(itemID, trapData, relativeResearchInfo);
				ResearchUpgradeInfoList.Add(trapInfo);
			}
			++ index;
			trapData = LogicalData.GetTrapData(12000000 + index);
		}
	}
	
	/// <summary>
	/// For every HeroResearchInfo, this points the first upgrade entry with the same id at that
	/// research object.
	/// </summary>
	protected void InitializeHeroUpgradeInfo()
	{
		// Init infromation for heroes
		foreach (ResearchInfo iter in ResearchInfoList)
		{
			if (iter is HeroResearchInfo)
			{
				foreach (ResearchUpgradeInfo info in ResearchUpgradeInfoList)
				{
					if ((int)info.id == iter.ResearchItemID)
					{
						info.researchInfo = iter;
						break;
					}
				}
			}
		}
	}
	
	#endregion
	
	#region Helper Operations

	/// <summary>
	/// A null list is answered with a fresh empty list that is not stored, so items added to it are
	/// lost. Otherwise the stored list itself is returned.
	/// </summary>
	public List<SystemMailInfo> GetSystemMailList()
	{
		if(_SystemMailList != null)
			return _SystemMailList;
		else
			return new List<SystemMailInfo>();
	}
	
	public List<MailInfo> GetSecurityMailList()
	{
		if(_SecurityMailList != null)
			return _SecurityMailList;
		else
			return new List<MailInfo>();
	}
	
	public SystemMailInfo GetSystemMailByID(int mailID)
	{
		if(_SystemMailList != null)
		{
			foreach(SystemMailInfo eachMail in _SystemMailList)
			{
                if (eachMail.MailID == mailID)
				{
					return eachMail;
				}
			}
		}
		return null;
	}

	#endregion

	#region IDataStore implementation
	public void Init()
	{
		
	}
	
	/// <summary>
	/// Reset clears only the operation state and announcements; research, troops, mails, levels and
	/// buildings are kept.
	/// </summary>
	public void Reset()
	{
		_ConcurrentOpInfo.Reset();
		_CurrentOperatingBuildingInfo.Reset();
		
		_SystemAnnouncementList.Clear();
	}
	
	/// <summary>
	/// Clears everything except the placed-building list. The research, transporter and upgrade
	/// lists are cleared through their properties, so during a replay the replay's lists are
	/// cleared.
	/// </summary>
	public void Shutdown()
	{
		_ConcurrentOpInfo.Reset();
		
		ResearchInfoList.Clear();
		HeroStatusInfoList.Clear();
		TransporterInfoList.Clear();
		ResearchUpgradeInfoList.Clear();
		
		_SystemAnnouncementList.Clear();
		
		_SystemMailList.Clear();
		_SecurityMailList.Clear();
		
		_ApacheLevel = 0;
		_RadarLevel = 0;
		_TownHallLevel = 0;
		_NextBuildingIndex = 0;
		
		_ConcurrentOpInfo.Reset();
		_CurrentOperatingBuildingInfo.Reset();
	}
	#endregion
}
