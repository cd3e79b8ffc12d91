/*
 * Builds a reward table for the current activity group. The table has a header row, then one row
 * for each entry of the first activity ID in the group's info list. Each row holds a target value
 * column followed by one column per reward. Cells come from a pool: RecycleCells parks existing
 * cells under a hidden sibling node, AllocCell reuses them or creates new ones from the prefab,
 * and HideCachedCells destroys any cells left unused. The table height is the tallest cell's
 * height times the row count, and it is applied again shortly after layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动内容显示奖励格式的列表
/// </summary>
public class ActivityContentTables : ActivityContentBase
{
	public UITable RewardTable;
	public GameObject TableCellPrefab;
	
	protected UIWidget RewardWidget;
	protected int rewardWidgetHeight;
	
	protected override void Awake()
	{
		base.Awake();
		RewardWidget = this.RewardTable.GetComponent<UIWidget>();
	}
	
	protected override void PrepareView(bool isDataChanged = true)
	{
		base.PrepareView(isDataChanged);
		
		this.PrepareRewards();
	}
	
	protected void PrepareRewards()
	{
		if(this.ActivityGroup == null)
		{
			return;
		}
		
		int activityType = this.ActivityGroup.GroupType;
		if(!LogicalActivityData.ActivityList_ActivityInfos.ContainsKey(activityType))
		{
			return;
		}
		
		List<ActivityInfoData> activityInfos = LogicalActivityData.ActivityList_ActivityInfos[activityType];
		int activityInfosCount = activityInfos.Count;
		// rowColumnCounts is sized for every entry even if the loop below stops early. The unused
		// slots stay zero and are never read.
		int rowCount = activityInfosCount + 1;//加入标题项
		int[] rowColumnCounts = new int[rowCount];
		
		int columnCount = 0;
		// The header row always has two cells: the target name and the reward name.
		rowColumnCounts[0] = 2;
		
		int activityID = 0;
		for(int rowIndex = 0; rowIndex < activityInfosCount; ++rowIndex)
		{
			ActivityInfoData activityInfo = activityInfos[rowIndex];
			// Rows stop at the first entry with a different ActivityID, so only the first
			// activity's entries are shown. That activity's first entry becomes
			// currentRewardActivityInfo.
			if(activityInfo.ActivityID != activityID)
			{
				if(activityID == 0)
				{
					activityID = activityInfo.ActivityID;
					this.currentRewardActivityInfo = activityInfo;
				}
				else
				{
					activityInfosCount = rowIndex;
					rowCount = rowIndex + 1;//加入标题项
					break;
				}
			}
			
			// For example, entries with 2 and 3 rewards give rows of 3 and 4 columns, so
			// columnCount is 4 and rowCount is 3.
			rowColumnCounts[rowIndex + 1] = activityInfo.GetRewardTypeCount() + 1;//加入描述列
			
			if(rowColumnCounts[rowIndex + 1] > columnCount)
			{
				columnCount = rowColumnCounts[rowIndex + 1];
			}
		}
		
		this.RewardTable.columns = columnCount;
		// Must run before any AllocCell call, so existing cells are reused instead of new cells
		// being added alongside them.
		RecycleCells();
		ActivityContentTableCell cell = null;
		int maxCellHeight = 0;
		// With no entries, columnCount stays 0, no cells are made, every pooled cell is destroyed
		// and the height becomes 0.
		if(columnCount >= 2)
		{
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				bool isTitleRow = (rowIndex == 0);
				int currentRowColumnCount = rowColumnCounts[rowIndex];
				ActivityInfoData activityInfo = isTitleRow ? null : activityInfos[rowIndex - 1];
				
				bool adjustIconByWidth = true;
				string contentSpriteName = string.Empty;
				string contentText = string.Empty;
				bool contentIsSoul = false;

				for(int columnIndex = 0; columnIndex < currentRowColumnCount; ++columnIndex)
				{
					cell = AllocCell();
					
					adjustIconByWidth = true;
					contentSpriteName = string.Empty;
					contentText = string.Empty;
					contentIsSoul = false;
					bool isFirstColumn = (columnIndex == 0);
					if(isTitleRow)
					{
						contentText = (isFirstColumn) ? ActivityGroup.GetTargetName() : L10NUtil.GetText("TID_ACTIVITY_REWARDNAME_COMMON");
					}
					else
					{
						if(isFirstColumn)
						{
							contentText = ActivityGroup.GetFormattedTargetValue(activityInfo.TargetValue);
						}
						else
						{
							EResourceType resourceType = EResourceType.None;
							int resourceNum = 0;
							int resourcePropId = 0;
							string rewardDescription = null;
							
							// Reward columns start at 1, so the reward index is columnIndex - 1.
							// The target column therefore passes -1 to SetData.
							activityInfo.GetReward(columnIndex - 1, ref resourceType, ref resourceNum, ref resourcePropId, ref rewardDescription);

							if (resourcePropId > 0)
							{
								LogicalPropBaseData prop = LogicalData.GetPropBaseDataByID(resourcePropId);
								if (prop != null)
								{
									contentSpriteName = prop.PicStr;
								}
								
								// Prop icons are sized by height, while resource icons are sized
								// by width.
								adjustIconByWidth = false;
								contentText = String.Format("x{0}", resourceNum);
								
								EPropType type = LogicalTypes.GetPropTypeByID(resourcePropId);
								contentIsSoul = (type == EPropType.EP_Soul);
							}
							else if (resourceType != EResourceType.None)
							{
								contentSpriteName = GUISpriteUtil.GetResourceIconByType((int)resourceType);
								adjustIconByWidth = true;
								contentText = String.Format("x{0}", resourceNum);
							}
							else if(!String.IsNullOrEmpty(rewardDescription))
							{
								contentText = rewardDescription;
							}
						}
					}
					cell.SetData(contentSpriteName, contentText, adjustIconByWidth, contentIsSoul, activityInfo, columnIndex - 1);
					cell.name = string.Format("cell_g{0}_r{1}_c{2}", activityType, rowIndex, columnIndex);
					
					if(maxCellHeight < cell.GetHeight())
					{
						maxCellHeight = cell.GetHeight();
					}
				}
				
				// Shorter rows are padded with blank cells, so every row fills the table's fixed
				// column count and the rows stay aligned.
				for(int columnIndex = currentRowColumnCount; columnIndex < columnCount; ++columnIndex)
				{
					cell = AllocCell();
					cell.SetData(string.Empty, string.Empty, true, false, null);
					cell.name = string.Format("cell_g{0}_r{1}_c{2}", activityType, rowIndex, columnIndex);
				}
			}//end outer loop of rowIndex...
		}//end if(columnCount >= 2)...
		
		// Runs after all allocations, and destroys every pooled cell that was not reused.
		HideCachedCells();
		// Every row is given the tallest cell's height. For example, 3 rows with a tallest cell of
		// 60 give 180.
		int widgetHeight = maxCellHeight * rowCount;
		RewardWidget.height = widgetHeight;
		RewardWidget.transform.hasChanged = true;
		NGUITools.MarkParentAsChanged(RewardWidget.gameObject);
		
		RewardTable.repositionNow = true;
		RewardTable.Reposition();
		NGUITools.MarkParentAsChanged(RewardTable.gameObject);
		
		//在Gird排版以后.widget的宽高会变回原状
		//所以要延迟处理
		rewardWidgetHeight = widgetHeight;
		// Invoke finds the method by its name, so renaming ResetRewardWidgetHeight would break
		// this delayed reset without any compile error.
		base.Invoke("ResetRewardWidgetHeight", 0.1f);
	}
	
	protected void ResetRewardWidgetHeight()
	{
		RewardWidget.height = rewardWidgetHeight;
	}

	#region Cell的缓冲池
	private LinkedList<ActivityContentTableCell> cachedCells = new LinkedList<ActivityContentTableCell>();
	protected GameObject cachedCellNode;
	
	protected void RecycleCells()
	{
		GameObject tableNode = RewardTable.gameObject;
		if(cachedCellNode == null)
		{
			// Created once, inactive, next to the table, so parked cells are hidden and kept out
			// of the table's layout.
			cachedCellNode = NGUITools.AddChild(tableNode.transform.parent.gameObject);
			cachedCellNode.SetActive(false);
			cachedCellNode.name = tableNode.name + "_cached";
		}
		ActivityContentTableCell[] cells = tableNode.GetComponentsInChildren<ActivityContentTableCell>(true);
		// The pool is refilled from the cells currently under the table, including inactive ones.
		cachedCells.Clear();
		for(int i = 0, dataLength = cells.Length; i < dataLength; i++)
		{
			ActivityContentTableCell cell = cells[i];
			cell.gameObject.transform.parent = cachedCellNode.transform;
			cell.transform.hasChanged = true;
			cachedCells.AddLast(cell);
		}
	}
	
	protected ActivityContentTableCell AllocCell()
	{
		ActivityContentTableCell cell = null;
		// Takes a cell from the end of the list, reactivates it and moves it back under the table.
		if(cachedCells.Last != null)
		{
			cell = cachedCells.Last.Value;
			cachedCells.RemoveLast();
			if(!cell.gameObject.activeSelf)
			{
				cell.gameObject.SetActive(true);
			}
			cell.transform.parent = this.RewardTable.transform;
			cell.transform.hasChanged = true;
		}
		
		if(cell == null)
		{
			GameObject cellNode = NGUITools.AddChild(this.RewardTable.gameObject, TableCellPrefab);
			cell = cellNode.GetComponent<ActivityContentTableCell>();
		}
		
		return cell;
	}
	
	protected void HideCachedCells()
	{
		while(cachedCells.Last != null)
		{
			ActivityContentTableCell cell = cachedCells.Last.Value;
			if(cell.gameObject.activeSelf)
			{
				cell.gameObject.SetActive(false);
			}
			// Unused cells are destroyed rather than kept, so the pool lasts for only one rebuild.
			GameObject.Destroy(cell.gameObject);
			cachedCells.RemoveLast();
		}
	}
	#endregion
}
