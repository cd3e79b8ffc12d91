/*
 * Static helpers shared by the help window and its items. They check HQ levels for building and
 * upgrading, pick the unit in a group that builds fastest, and move the camera or the build window
 * to a help target. The public static fields hold camera settings and flags passed between
 * windows.
 */
using UnityEngine;

public static class PlayerHelpUtils
{
	//Camera
	public static Vector3 targetScreenPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
	/// <summary>
	/// transitionTime is the duration passed to FocusOnScreenPosition; targetScreenPos above is
	/// fixed when the class is initialised, from the screen size at that moment.
	/// </summary>
	public static float transitionTime = 0.3f;
	public static float indicatorDuration = 3f;
    public static bool isShouldShowPlayerPanelWhenBack = false;
    /// <summary>
    /// GUIWindow_PlayerHelpSystem.CheckDefenseMode reads and resets this to open on the home
    /// defence page.
    /// </summary>
    public static bool isShowPlayerHelpPanelFromDefenseMode = false;
	
	public static bool CanUpgradeBuilding(int typeID , int levelToUpgrade)
	{
		int playerHQLevel = PlayerBaseProxy.GetPlayerHQLevel();
		// Upgrading is allowed when the HQ level meets the requirement for the target level; for
		// example, HQ 5 against a requirement of 6 returns false, and against 5 returns true.
		int buildingHQRequirement = OperationUtil.GetBuildingHQLevelRequirement(typeID,levelToUpgrade);
		if(playerHQLevel < buildingHQRequirement)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public static bool CanCreateBuilding(int typeID)
	{
		int playerHQLevel = PlayerBaseProxy.GetPlayerHQLevel();
		int buildingHQRequirement = OperationUtil.GetBuildingHQLevelRequirement(typeID,1);
		if(playerHQLevel < buildingHQRequirement)
		{
			return false;
		}
		// Once the HQ gate for level 1 is passed, the count limit at the current HQ level decides;
		// for example, a maximum of 4 with 4 already built returns false.
		int maxCount = OperationUtil.GetPlayerBuildingMaxCount(typeID,playerHQLevel);
		int currentBuildingCount = PlayerBaseProxy.GetPlayerBuildingCount(typeID);
		if(currentBuildingCount >= maxCount)
		{
			return false;
		}
		return true;
	}
	
	public static EUnitTypeID GetUnitWithMinBuildTime(EUnitGroup group)
	{
		// 999999 is the starting bound. Strict less-than keeps the first unit on ties, so with
		// times 60, 30, 30 the second unit wins; the result is None if no unit can be created.
		int minTime = 999999;
		EUnitTypeID resultUnitTypeID = EUnitTypeID.None;
		int[] units = LogicalTypes.GetUnitGroupIDs(group);
		for(int i = 0 ; i < units.Length ; i ++)
		{
			if(CanCreateBuilding(units[i]))
			{
				int buildTime = OperationUtil.GetBuildTimeInSeconds(units[i],1);
				if(buildTime < minTime)
				{
					minTime = buildTime;
					resultUnitTypeID = (EUnitTypeID)units[i];
				}
			}
		}
		return resultUnitTypeID;
	}
	
	public static void GotoUnit(int unitIndex , bool focusUnit = true)
	{
		Unit unit = UnitManager.GetBuildingByIndex(unitIndex);
		if(unit != null && unit.transform != null)
		{
			//select the unit to display the menu
			UnitManager.Instance.SelectUnit(unit, true);

			// 显示一些特效指示该游戏单位
			PopupMenu menu = unit.transform.GetComponentInChildren<PopupMenu>();
			if (menu != null)
			{
				menu.IndicateForHelp(unit, EPopupMenuItemType.EPMIT_Upgrade, indicatorDuration);
			}

			if(focusUnit)
			{
				//Focus to the unit
				Transform cachedTransform = unit.transform;
				CameraController cameraController = GUIManager.Instance.GetCurrentCameraController();
				Vector3 unitScreenPos = Camera.main.WorldToScreenPoint(cachedTransform.position);
				// Moves the camera so the unit's current screen position lands on targetScreenPos
				// over transitionTime.
				cameraController.FocusOnScreenPosition(targetScreenPos, unitScreenPos, transitionTime, null);
			}
		}
	}
	
	public static void GotoBuild(EUnitTypeID unitTypeID)
	{
		GUIWindow_CreateBuilding createBuildingWindow = GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow;
		if(createBuildingWindow == null)
		{
			return;
		}
		// Returns without effect when the create-building window is missing; otherwise passes it
		// the unit type and the indicator duration.
		createBuildingWindow.Show_Help(unitTypeID,PlayerHelpUtils.indicatorDuration);
	}
}
