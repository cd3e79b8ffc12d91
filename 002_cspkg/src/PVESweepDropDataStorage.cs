/*
 * Stores the currency and items dropped by one PVE sweep, as sent by the server, and pushes them
 * to the sweep result window. Each parse replaces the item list, after which the window is opened
 * and filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVESweepDropDataStorage : IDataStore {
	public PVESweepDropDataStorage(){}

	private int dropCurrency;
	public int DropCurrency{ get{ return dropCurrency; }}

	private List<DropItemInfo> dropItemList = new List<DropItemInfo>();
	public List<DropItemInfo> DropItemList 
	{
		get 
		{ 
			return dropItemList; 
		}
	}
	
	//called for OnceSweepWindow_Module parsing PVESweepResp.drop
	public void ParsePVEDropData(msg.PVEDrop data, int sweepIslandID)
	{
		if(data!=null && data.drop_items != null)
		{
			// A nonpositive currency is only logged; the previous sweep's value is kept and is
			// what the window shows.
			if(data.drop_currency <= 0)
			{
				WICore.GeneralWarning("In ParsePVEDropData,dropCurrency data from server is incorrect");
			}
			else
			{
				dropCurrency = data.drop_currency;
			}

			// An empty drop list still opens the window, which then shows the no-drop label
			// instead of the grid.
			if(data.drop_items.Count == 0)
			{
				WICore.GeneralLog("In ParsePVEDropData,dropItems count from server is ZERO");
				dropItemList.Clear();//empty
				NotifyPVEDropDataReady(true, sweepIslandID);
			}
			else
			{
				dropItemList.Clear();

				for(int index = 0; index < data.drop_items.Count; index++)
				{
					msg.BagItem item = data.drop_items[index];
					// Picture, name, sale price and description for each item are looked up in the
					// prop table by item id.
					LogicalPropBaseData basedata = LogicalData.GetPropBaseDataByID(item.data);
					DropItemInfo newDropInfo = new DropItemInfo(item.data, item.num, basedata.PicStr, basedata.NameTID, basedata.SalePrice, basedata.Description);

					dropItemList.Add(newDropInfo);
				}

				NotifyPVEDropDataReady(false, sweepIslandID);
			}
		}
	}

	private void NotifyPVEDropDataReady(bool isDropItemCountZero, int sweepIslandID)
	{
		// The window is opened before its contents are set, then filled with items or the empty
		// label, then given the currency and island id.
		GUIManager.Instance.GUIModulesController.OpenOnceSweepWindow();

		if(isDropItemCountZero)
			GUIManager.Instance.GUIModulesController.ShowOnceSweepNoDropItemLabel();
		else
			GUIManager.Instance.GUIModulesController.InitOnceSweepDropItemsGrid(dropItemList);
		
		GUIManager.Instance.GUIModulesController.SetOnceSweepDropCurrency(dropCurrency);
		GUIManager.Instance.GUIModulesController.SetSweepIslandID(sweepIslandID);
	}

	#region IDataStore implementation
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
