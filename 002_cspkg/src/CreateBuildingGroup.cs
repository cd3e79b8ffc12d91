/*
 * Builds and refreshes one tab of building buttons for a unit group. Initialize must run first: it
 * creates one property object per group type ID, adds the same number of button children under the
 * grid, sets the tab name and starts the toggle. UpdateSelectState then reads the toggle and
 * either shows the tab and pushes refreshed properties to the buttons, or hides the tab and stops
 * animations. The property and button arrays must have equal lengths, which UpdateButtonInfo
 * checks before touching either.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateBuildingGroup : MonoBehaviour
{
	/// <summary>
	/// This is the highest HQ level scanned when searching for a level that raises a building's
	/// limit, and the level used to read the overall maximum count.
	/// </summary>
	private const int MaxHQLevel = 20;

	public GameObject prefabBuildingItem;
	public EUnitGroup groupType;
	public UIPanel panel;
	public UIScrollView scrollView;
	public UIGrid grid;
	public UIToggle toggleTab;
	public UISprite spriteTab;
	public UILabel lableTabName;
	public UILabel lableTabBuildCount;
	public GameObject tabBuildCount;

	private BuildingItemButtonProperty[] groupItemProperties;
	private BuildingItemButton[] groupItems;
	/// <summary>
	/// Records whether the last UpdateButtonInfo call asked for animation, so that hiding the tab
	/// only stops animations that were started.
	/// </summary>
	private bool animationGroup;

	public void Initialize()
	{
		GetBuildingGroupItemProperties(out groupItemProperties);

		if (groupItemProperties != null)
		{
			AddBuildingItemsToGrid(groupItemProperties.Length, grid, out groupItems);
		}

		SetTabName();

		if (toggleTab != null)
		{
			toggleTab.ManuallyStart();
		}
	}

	public void UpdateSelectState(bool reloadData)
	{
		SetSelected(IsToggleTabChecked(), reloadData);
	}

	public void SetToggleTabChecked(bool check)
	{
		if (toggleTab != null)
		{
			toggleTab.value = check;
		}
	}

	public bool IsToggleTabChecked()
	{
		return toggleTab != null ? toggleTab.value : false;
	}

	private void SetSelected(bool selected, bool reloadData)
	{
		if (spriteTab != null)
		{
			spriteTab.spriteName = selected ? "bt_3_common_selected" : "bt_3_common_normal";
			spriteTab.depth = selected ? 7 : 6;
		}

		if (reloadData)
		{
			// The badge count is refreshed only on reload. SetTabCount hides the badge when the
			// count is zero or negative.
			SetTabCount(OperationUtil.GetAvailableUnitCountToBuild(groupType));
		}

		if (selected)
		{
			UpdateButtonInfo(reloadData);
			gameObject.SetActive(selected);

			if (grid != null)
			{
				grid.Reposition();
			}

			if (panel != null)
			{
				panel.UpdateAnchors();
			}

			if (scrollView != null)
			{
				scrollView.ResetPosition();
				// The up-then-down nudge of one unit each nets to zero offset from the reset
				// position.
				scrollView.MoveRelative(new Vector3(0f, 1f));
				scrollView.MoveRelative(new Vector3(0f, -1f));
			}

			if (groupItems != null)
			{
				foreach (BuildingItemButton item in groupItems)
				{
					if (item != null)
					{
						item.RepositionCostGrid();
					}
				}
			}
		}
		else
		{
			if (animationGroup && groupItems != null)
			{
				foreach (BuildingItemButton item in groupItems)
				{
					if (item != null)
					{
						item.StopAnimation();
					}
				}
			}

			gameObject.SetActive(selected);
		}
	}

	private void SetTabName()
	{
		string tabName = string.Empty;

		switch (groupType)
		{
		case EUnitGroup.Economy:
			tabName = L10NUtil.TabButtonTextEcconomy;
			break;
		case EUnitGroup.Defense:
			tabName = L10NUtil.TabButtonTextDefense;
			break;
		case EUnitGroup.Support:
			tabName = L10NUtil.TabButtonTextSupport;
			break;
		default:
			break;
		}

		if (lableTabName != null)
		{
			lableTabName.text = tabName;
		}
	}

	private void SetTabCount(int count)
	{
		if (tabBuildCount == null || lableTabBuildCount == null)
		{
			return;
		}

		tabBuildCount.SetActive(count > 0);

		if (count > 0)
		{
			lableTabBuildCount.text = count.ToString();
		}
	}

	private void AddBuildingItemsToGrid(int count, UIGrid grid, out BuildingItemButton[] buildingItems)
	{
		buildingItems = null;

		// With a missing prefab or grid, or a non-positive count, buildingItems stays null, and
		// UpdateButtonInfo then returns early.
		if (prefabBuildingItem == null || grid == null || count <= 0)
		{
			return;
		}

		buildingItems = new BuildingItemButton[count];

		for (int i = 0; i < count; i++)
		{
			GameObject button = NGUITools.AddChild(grid.gameObject, prefabBuildingItem);
			if (button != null)
			{
				buildingItems[i] = button.GetComponent<BuildingItemButton>();
			}
			else
			{
				WICore.GeneralError("AddBuildingItemsToGrid button is null");
				// Breaking here leaves the remaining slots null. The array still has count
				// entries, so its length keeps matching the property array.
				break;
			}
		}
	}

	public void ForceUpdateButtonInfo()
	{
		UpdateButtonInfo(false);
	}

	private void UpdateButtonInfo(bool withAnimation)
	{
		if (groupItemProperties == null || groupItems == null || groupItemProperties.Length != groupItems.Length)
		{
			return;
		}

		animationGroup = withAnimation;

		// Enabled properties fill buttons from index 0 in their original order, and locked ones
		// fill the remaining buttons, so buildable entries come first. Example: properties A
		// (locked), B and C (locked) end up on the buttons in the order B, A, C.
		List<BuildingItemButtonProperty> lockedProperties = new List<BuildingItemButtonProperty>();
		int itemIndex = 0;

		foreach (BuildingItemButtonProperty property in groupItemProperties)
		{
			// A null property is skipped without consuming a button, so trailing buttons keep
			// whatever they last showed.
			if (property == null)
			{
				continue;
			}
			property.buildGroupType = groupType;
			property.bEnabled = OperationUtil.CanCreateBuilding(property.typeID);
			// The count text is the player's current count over the limit at the current HQ level,
			// for example 2/3.
			property.textBuildingCountInfo = string.Format("{0}/{1}", OperationUtil.GetPlayerBuildingCount(property.typeID), OperationUtil.GetPlayerBuildingMaxCount(property.typeID, OperationUtil.GetPlayerHQLevel()));
			property.bAnimation = withAnimation;

			if (property.bEnabled)
			{
				BuildingItemButton item = groupItems[itemIndex++];
				if (item != null)
				{
					item.SetButtonProperty(property);
				}
			}
			else
			{
				string unlockDesc;
				GetUnlockDescription(property.typeID, out unlockDesc);
				property.textBuildUnlockDesc = unlockDesc;
				lockedProperties.Add(property);
			}
		}

		foreach (BuildingItemButtonProperty property in lockedProperties)
		{
			BuildingItemButton item = groupItems[itemIndex++];
			if (item != null)
			{
				item.SetButtonProperty(property);
			}
		}

		lockedProperties.Clear();
	}

	/// <summary>
	/// Picks one of three texts, or leaves an empty string. With none built, it names the first
	/// level from the current HQ level up to MaxHQLevel where the limit is at least 1. At the
	/// overall cap it gives the cap prompt. At the current level's limit but under the overall cap,
	/// it names the first level whose limit exceeds the built count. Example: 2 built, HQ level 5,
	/// limits of 2 at levels 5 and 6 and 3 from level 7 on gives the level 7 upgrade text.
	/// </summary>
	private void GetUnlockDescription(int typeID, out string unlockDesc)
	{
		unlockDesc = string.Empty;

		int hqLevel = OperationUtil.GetPlayerHQLevel();
		int buildingCount = OperationUtil.GetPlayerBuildingCount(typeID);
		int currentMaxCount = OperationUtil.GetPlayerBuildingMaxCount(typeID, hqLevel);
		int totalMaxCount = OperationUtil.GetPlayerBuildingMaxCount(typeID, MaxHQLevel);

		if (buildingCount == 0)
		{
			for (int level = hqLevel; level <= MaxHQLevel; level++)
			{
				int maxCount = OperationUtil.GetPlayerBuildingMaxCount(typeID, level);
				if (maxCount >= 1)
				{
					unlockDesc = L10NUtil.GetUpgradeHQToUnlock(level);
					return;
				}
			}
		}
		else if (totalMaxCount == buildingCount)
		{
			unlockDesc = L10NUtil.GetBuildingCapReachedPrompt();
		}
		else if (buildingCount > 0 && buildingCount == currentMaxCount && buildingCount < totalMaxCount)
		{
			for (int level = hqLevel; level <= MaxHQLevel; level++)
			{
				int maxCount = OperationUtil.GetPlayerBuildingMaxCount(typeID, level);
				if (maxCount > buildingCount)
				{
					unlockDesc = L10NUtil.GetUpgradeHQToBuildMore(level);
					return;
				}
			}
		}
	}

	private void GetBuildingGroupItemProperties(out BuildingItemButtonProperty[] groups)
	{
		// An empty ID list yields a null array, which makes Initialize skip creating buttons.
		int[] unitIDs = LogicalTypes.GetUnitGroupIDs(groupType);
		if (unitIDs.Length == 0)
		{
			groups = null;
			return;
		}

		groups = new BuildingItemButtonProperty[unitIDs.Length];

		for (int i = 0; i < unitIDs.Length; i++)
		{
			int typeID = unitIDs[i];
			LogicalBuildingData buildingData = LogicalData.GetBuildingData(typeID);
			LogicalTrapsData trapData = null;

			// Each ID is looked up as a building first and then as a trap. An ID matching neither
			// leaves a null slot in the array.
			if (buildingData == null)
			{
				trapData = LogicalData.GetTrapData(typeID);
				if (trapData == null)
				{
					continue;
				}
			}

			groups[i] = new BuildingItemButtonProperty();
			groups[i].typeID = typeID;
			groups[i].textBuildingCostTime = L10NUtil.GetBuildTimePrompt();
			groups[i].textBuildingCount = L10NUtil.GetShopAvailablePrompt();

			string buildTime = string.Empty;
			string countInfo = string.Empty;
			string buildCost = string.Empty;

			if (buildingData != null)
			{
				groups[i].textBuildingDesc = L10NUtil.GetText(buildingData.GetSubtitleL10nKey(0));
				buildTime = OperationUtil.GetBuildTimeString(buildingData, 1);
				// This count text is provisional, because UpdateButtonInfo replaces
				// textBuildingCountInfo for every non-null property.
				countInfo = string.Format("{0}/{1}", OperationUtil.GetPlayerBuildingCount(typeID).ToString(), buildingData.GetTownHallLevel(1).ToString());
				buildCost = buildingData.GetBuildCost(1);
			}
			else
			{
				groups[i].textBuildingDesc = L10NUtil.GetText(trapData.GetSubtitleL10nKey(0));
				buildTime = "0s";
				countInfo = string.Format("{0}/{1}", OperationUtil.GetPlayerBuildingCount(typeID).ToString(), OperationUtil.GetPlayerBuildingMaxCount(typeID, OperationUtil.GetPlayerHQLevel()));
				buildCost = trapData.GetBuildCost(1);
			}

			groups[i].textBuildingCostTimeCount = buildTime;
			groups[i].textBuildingCountInfo = countInfo;

			int[] costs = null;
			StringUtil.CommaSeparatedStringToIntArray(buildCost, out costs);

			// The first three comma-separated values map to the three resource texts. Zero or
			// negative amounts leave that text unset.
			if (costs.Length > 0)
			{
				if (costs[0] > 0)
				{
					groups[i].textBuildingCostResCount1 = costs[0].ToString();
				}

				if (costs[1] > 0)
				{
					groups[i].textBuildingCostResCount2 = costs[1].ToString();
				}

				if (costs[2] > 0)
				{
					groups[i].textBuildingCostResCount3 = costs[2].ToString();
				}
			}

			groups[i].textBuildUnlockDesc = "locked";
		}
	}

	/// <summary>
	/// Returns the icon transform of the first button showing the given type ID and copies that
	/// button's name label text into nameL10N. With no match, nameL10N is unchanged and the method
	/// returns null.
	/// </summary>
	public Transform GetBuildingIconTransform(int typeID, ref string nameL10N)
	{
		if (groupItems != null)
		{
			foreach (BuildingItemButton item in groupItems)
			{
				if (item.buildingTypeID == typeID)
				{
					nameL10N = item._labelBuildingName.text;
					return item.GetBuildingIconTransform();
				}
			}
		}

		return null;
	}
}
