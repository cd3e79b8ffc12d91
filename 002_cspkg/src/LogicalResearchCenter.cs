

/// <summary>
/// Research center building that mirrors which research item is being upgraded.
/// NotifyResearchItemStateChanged resets the upgrade fields and scans the research upgrade list
/// from DataManager. It copies the item ID and the start, end and total times of the first item
/// flagged as upgrading, then raises EventResearchItemStateChanged for subscribers. With a null
/// list or no upgrading item, the fields stay cleared and the ID is set to Unused.
/// </summary>
public class LogicalResearchCenter : LogicalSupportBuilding
{
	public delegate void EventResearchItemStateChangedHandler();

	public bool IsResearchUpgrading;
	public EUnitTypeID UpgradingResearchItemID;
	public uint ResearchItemUpgradeStartTime;
	public uint ResearchItemUpgradeEndTime;
	public uint ResearchItemUpgradeTotalTime;

	public LogicalResearchCenter(EUnitTypeID inTypeID)
	:base(inTypeID)
	{
	}

	public event EventResearchItemStateChangedHandler EventResearchItemStateChanged;

	public void NotifyResearchItemStateChanged()
	{
		var researchList = DataManager.Instance.GetResearchUpgradeInfoList();
		IsResearchUpgrading = false;
		UpgradingResearchItemID = EUnitTypeID.Unused;
		ResearchItemUpgradeStartTime = 0;
		ResearchItemUpgradeEndTime = 0;
		ResearchItemUpgradeTotalTime = 0;
		if (researchList != null)
		{
			for (int i=0;i<researchList.Count;i++)
			{
				var researchItem = researchList[i];
				var id = (EUnitTypeID)researchItem.researchInfo.ResearchItemID;
				if (researchItem.researchInfo.IsUpgrading)
				{
					IsResearchUpgrading = true;
					UpgradingResearchItemID = id;
					ResearchItemUpgradeStartTime = researchItem.researchInfo.UpgradeStartTime;
					ResearchItemUpgradeEndTime = researchItem.researchInfo.UpgradeEndTime;
					ResearchItemUpgradeTotalTime = researchItem.researchInfo.UpgradeTotalTime;
					break;
				}
			}
		}
		if (EventResearchItemStateChanged != null)
		{
			EventResearchItemStateChanged();
		}
	}
}
