/*
 * Static lookups that tutorial code uses to reach GUI controllers, buttons, units and world-map
 * state in one place. Most properties read a controller from GUIManager.Instance or
 * GameClient.Instance and chain to a child controller, returning null when the parent is null.
 * Most methods repeat those checks, so callers get null, false or 0 instead of an exception when a
 * screen is not loaded. A few methods act rather than query: they toggle input or the in-game
 * editor, set button visibility, close windows, and send announcement or mail requests through
 * OnlineClient.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TutorialUtil
{
	public static GUIModulesController GUIModulesCtrl
	{
        get 
        {
            return GUIManager.Instance.GUIModulesController;
        }
	}
	
	public static GUINavigationController GUINavigationCtrl
	{
        get 
        {
            return GUIManager.Instance.GUINavigationController;
        }
	}

	public static GUIPlayerBaseController GUIPlayerBaseCtrl
	{
		get
		{
			return GUIManager.Instance.GUIPlayerBaseController;
		}
	}

	public static GUICommonController GUICommonCtrl
	{
		get
		{
			return GUIManager.Instance.GUICommonController;
		}
	}

	public static GUIBattleController GUIBattleCtrl
	{
        get 
        {
            return GUIManager.Instance.GUIBattleController;
        }
	}
    
    /// <summary>
    /// Null whenever the current battle controller is not the attack variant. Every attack-side
    /// lookup below (select buttons, skill points) then returns null as well.
    /// </summary>
    public static GUIBattleAttackController GUIBattleAttackCtrl
    {
        get 
        {
            return GUIBattleCtrl as GUIBattleAttackController;
        }
    }

    /// <summary>
    /// Null unless the current battle controller is the defence variant, which makes the placement
    /// and defence-button lookups return null or false.
    /// </summary>
    public static GUIBattleDefenceController GUIBattleDefenceCtrl
    {
        get
        {
            return GUIBattleCtrl as GUIBattleDefenceController;
        }
    }

    public static RewardController RewardCtrl
    {
        get 
        {
            // Read through GUIBattleCtrl directly, so it works in either battle variant.
            return GUIBattleCtrl != null ? GUIBattleCtrl.rewardPanel : null;
        }
    }

    public static DefencePlacingController DefencePlacingCtrl
    {
        get
        {
            return GUIBattleDefenceCtrl != null ? GUIBattleDefenceCtrl.defencePlacingController : null;
        }
    }

    public static SelectButtonController SelectButtonCtrl
    {
        get
        {
            return GUIBattleAttackCtrl != null ? GUIBattleAttackCtrl.selectBtnController : null;
        }
    }

    public static SkillPointController SkillPointCtrl
    {
        get
        {
            return GUIBattleAttackCtrl != null ? GUIBattleAttackCtrl.skillPointController : null;
        }
    }

	public static PlayerBaseSceneGUILoader PlayerBaseSceneGUILoader
	{
		get
		{
			return GUIManager.Instance.PlayerBaseSceneGUILoader;
		}
	}
	
	public static PlayerBaseGUIController PlayerBaseGUICtr
	{
		get
		{
			// Both controllers hang off the player-base scene loader and are null while that
			// loader is missing.
			return PlayerBaseSceneGUILoader != null ? PlayerBaseSceneGUILoader.playerBaseGUIController : null;
		}
	}
	
	public static PlayerBaseInGameGUIController PlayerBaseInGameGUICtrl
	{
		get
		{
			return PlayerBaseSceneGUILoader != null ? PlayerBaseSceneGUILoader.playerBaseInGameGUIController : null;
		}
	}

    public static MatchBattleController MatchBattleCtrl
    {
        get 
        {
            return GUIManager.Instance.MatchBattleController;
        }
    }

    public static NewLoadingCloud LoadingCloud
    {
        get 
        {
            // Null when either the common controller or its loading cloud is missing.
            return GUICommonCtrl != null ? GUICommonCtrl.LoadingCloud : null; 
        }
    }
	
	public static SlideMenu SlideMenu
	{
        get 
        {
            return GUIModulesCtrl != null ? GUIModulesCtrl.slideMenu : null; 
        }
	}

	public static WorldMapSceneGUILoader WorldMapSceneGUILoader
	{
		get
		{
			return GUIManager.Instance.WorldMapSceneGUILoader;
		}
	}
	
	public static WorldMapBuildingButtonController WorldMapBuildingButtonCtrl
	{
		get
		{
			// The as cast yields null if the loader holds a button controller of another type.
			return WorldMapSceneGUILoader != null ? WorldMapSceneGUILoader.worldMapBuildingButtonController as WorldMapBuildingButtonController : null;
		}
	}	

    public static MapLoader ClientMapLoader
    {
        get 
        {
            return GameClient.Instance.ClientMapLoader;
        }
    }

    public static InGameEditor InGameEditor
    {
        get 
        {
            return ClientMapLoader != null ? ClientMapLoader.InGameEditor : null;
        }
    }

    /// <summary>
    /// Returns 0 when the bag data is not loaded. Otherwise it asks the bag for the count of one
    /// fixed prop type ID.
    /// </summary>
    public static int SweepingTicketCount
    {
        get
        {
            if (DataManager.Instance.PlayerBagData == null)
                return 0;

            return DataManager.Instance.PlayerBagData.GetPropCount(24000002);
        }
    }

    public static bool IsAnyWindowOpened()
    {
        return GUIManager.Instance.IsAnyWindowOpened();
    }

    /// <summary>
    /// Closes only a window of that asset type that is currently open, and does nothing when none
    /// is.
    /// </summary>
    public static void CloseOpenedWindow(EAssetTypeID targetWndAssetTypeID)
    {
        GUIWindow window = GUIManager.Instance.GetOpenedWindow(targetWndAssetTypeID);
        if (window != null)
            window.CloseWindow(EWindowCloseType.Close);
    }

    public static void ShowAnnouncementWindow()
    {
        if (GUIPlayerBaseCtrl != null)
            GUIPlayerBaseCtrl.ShowAnnouncementWindow();
    }

    public static void ShowFriendsWindowLeagueToggle()
    {
        if (GUIModulesCtrl != null && GUIModulesCtrl.windowFriends != null)
            GUIModulesCtrl.windowFriends.ShowLeagueToggle();
    }

    public static void SetNaviButtonVisible(ENavButtonType buttonType, bool visible)
    {
        if (GUINavigationCtrl != null)
            GUINavigationCtrl.SetButtonVisible(buttonType, visible);
    }

    public static Transform GetNaviButton(ENavButtonType buttonType)
    {
        return GUINavigationCtrl != null ? GUINavigationCtrl.GetButtonTransform(buttonType) : null;
    }

    /// <summary>
    /// Returns null if the modules controller is missing or has no button of that type.
    /// </summary>
    public static Transform GetModuleButton(ModuleIconButton.ModuleType btnType)
    {
        if (GUIModulesCtrl != null)
        {
            ModuleIconButton frdBtn = GUIModulesCtrl.GetButton(btnType);

            return frdBtn != null ? frdBtn.transform : null;
        }

        return null;
    }

    public static void SetModuleButtonVisible(bool visible)
    {
		if (GUIModulesCtrl != null)
			GUIModulesCtrl.SetModuleButtonVisible(visible);
    }

    /// <summary>
    /// The attack-battle button lookups share one shape: they return null outside an attack battle
    /// and otherwise defer to the select-button controller.
    /// </summary>
    public static Transform GetBattleButtonByProperty(System.Type type)
    {
        return SelectButtonCtrl != null ? SelectButtonCtrl.GetButtonByProperty(type) : null;
    }

    public static Transform GetSkillButton(int unitTypeID)
    {
        return SelectButtonCtrl != null ? SelectButtonCtrl.GetSkillButton(unitTypeID) : null;
    }

    public static Transform GetSoldierButton(int unitTypeID)
    {
        return SelectButtonCtrl != null ? SelectButtonCtrl.GetSoldierButton(unitTypeID) : null;
    }

    public static Transform GetDefensePlacementTarget()
    {
        return DefencePlacingCtrl != null ? DefencePlacingCtrl.GetTargetBuildingButton() : null;
    }

    /// <summary>
    /// Returns true and writes the selected defence button's nameData into typeID only when a
    /// button is selected. Otherwise it returns false and typeID keeps the caller's value.
    /// </summary>
    public static bool GetDefensePlacementTargetTypeID(ref int typeID)
    {
        if (DefencePlacingCtrl != null && DefencePlacingCtrl.CurSelectedDefenceButton != null)
        {
            typeID = DefencePlacingCtrl.CurSelectedDefenceButton.ButtonData.nameData;
            return true;
        }

        return false;
    }

    /// <summary>
    /// False when no placement controller exists, so this cannot report completion outside a
    /// defence battle.
    /// </summary>
    public static bool DefenseFinishedPlacementAll()
    {
        return DefencePlacingCtrl != null ? DefencePlacingCtrl.FinishedPlacementAll() : false;
    }

    public static Transform GetDefenseStartButton()
    {
        return GUIBattleDefenceCtrl != null ? GUIBattleDefenceCtrl.GetBeginDefenseButton() : null;
    }

    public static Transform GetDefenseAccelButton()
    {
        return GUIBattleDefenceCtrl != null ? GUIBattleDefenceCtrl.GetAccelButton() : null;
    }

    /// <summary>
    /// False when no loading cloud is present.
    /// </summary>
    public static bool IsCloudStartClosing()
    {
        if (LoadingCloud != null)
            return LoadingCloud.CloudStartClosing;

        return false;
    }

    public static Transform GetTroopTrainingInstantFinishButton()
    {
        if (GUIModulesCtrl != null && GUIModulesCtrl.InstantFinishSupplyAllButton != null)
            return GUIModulesCtrl.InstantFinishSupplyAllButton.transform;

        return null;
    }

    public static void DisplayHint(string text)
    {
        if (GUICommonCtrl != null)
            GUICommonCtrl.DisplayHint(text);
    }

    public static bool HasVault()
    {
        // True only if UnitManager finds a building of the Vault type.
        Unit vaultUnit = UnitManager.GetBuilding(EUnitTypeID.Vault);

        return (vaultUnit != null);
    }

    public static Transform GetHQ()
    {
        Unit hq = UnitManager.GetBuilding(EUnitTypeID.HQ);

        return hq != null ? hq.transform : null; 
    }

    /// <summary>
    /// A unit counts as ready only when it is not a preview and is not being built, being upgraded
    /// or wrecked. A null unit or null logical unit is never ready.
    /// </summary>
    public static bool IsUnitReady(Unit unit)
    {
        if (unit != null && unit.logicalUnit != null)
            return (!unit.logicalUnit.IsPreviewState &&
                    !unit.logicalUnit.InBuildingProcess() &&
                    !unit.logicalUnit.InUpgradingProcess() &&
                    !unit.logicalUnit.InWreckState());

        return false;
    }

    public static bool IsUnitType(Unit unit, EUnitTypeID typeID)
    {
        return unit != null && IsUnitType(unit.logicalUnit, typeID);
    }

    /// <summary>
    /// Compares the logical unit's data field with the enum's integer value. The Unit overload
    /// above delegates here after its own null check.
    /// </summary>
    public static bool IsUnitType(LogicalUnit logicalUnit, EUnitTypeID typeID)
    {
        return (logicalUnit != null && logicalUnit.data == (int)typeID);
    }

    public static void SetBuildingAttachmentsVisible(bool visible)
    {
        UnitManager.SetBuildingAttachmentsVisible(visible);
    }

	public static HeroTransporter GetHeroTransporterWithDeadHero()
	{
		// Asks UnitManager with one fixed type ID and returns null when the unit found is not a
		// HeroTransporter.
		Unit unit = UnitManager.GetHeroTransporterWithDeadHero(1000048);

		return unit as HeroTransporter;
	}

	public static bool HasDeadHero()
	{
		return GetHeroTransporterWithDeadHero() != null;
	}
	
	/// <summary>
	/// Returns the first transporter, in building-list order, of the given type that is neither
	/// training nor holding soldiers, and writes its localized name. transporterName is left
	/// unchanged when no transporter matches.
	/// </summary>
	public static Transform GetEmptyTransporter(int unitTypeID, ref string transporterName)
	{
        for (int i = 0; i < UnitManager.buildingList.Count; i++)
        {
            Transporter unit = UnitManager.buildingList[i] as Transporter;
            LogicalTransporter logicalTransporter = unit != null ? unit.logicalUnit as LogicalTransporter : null;

            if (logicalTransporter == null || logicalTransporter.data != unitTypeID || logicalTransporter.TroopData == null)
                continue;

            if (!logicalTransporter.TroopData.IsTraining && logicalTransporter.TroopData.SoldierNum == 0)
            {
                transporterName = L10NUtil.GetText(logicalTransporter.nameL10nKey);

                return unit.transform;
            }
        }
		
		return null;
	}
	
	/// <summary>
	/// Unlike GetEmptyTransporter, the loop keeps scanning after a match, so the last training
	/// transporter in the list wins. Each match overwrites transporterName along the way.
	/// </summary>
	public static Transform GetTrainingTransporter(int unitTypeID, ref string transporterName)
	{
		Transporter foundUnit = null;

        for (int i = 0; i < UnitManager.buildingList.Count; i++)
        {
            Transporter unit = UnitManager.buildingList[i] as Transporter;
            LogicalTransporter logicalTransporter = unit != null ? unit.logicalUnit as LogicalTransporter : null;

            if (logicalTransporter == null || logicalTransporter.data != unitTypeID || logicalTransporter.TroopData == null)
                continue;

            if (logicalTransporter.TroopData.IsTraining)
            {
                foundUnit = unit;
                transporterName = L10NUtil.GetText(logicalTransporter.nameL10nKey);
            }
        }

		return foundUnit != null ? foundUnit.transform : null;
	}
	
	public static bool IsTransporterFull(LogicalUnit logicalUnit)
	{
		LogicalTransporter transporter = logicalUnit as LogicalTransporter;
		if (transporter == null || transporter.TroopData == null)
			return false;
		
		int capacity = OperationUtil.GetSoldierCapacityForTransporter(transporter.lvl, transporter.TroopData.SoldierType);
		
		// Full means the soldier count equals the capacity for the transporter's level and soldier
		// type. A capacity of 0 or less never counts as full.
		return (capacity > 0 && transporter.TroopData.SoldierNum == capacity);
	}

    public static bool PlayerHasDefenseBuilding()
    {
		List<MapObjectDataBase> buildingList = DataManager.Instance.GetPlayerCreatedBuildings(true);

		// Null and empty results both count as having no defence building.
		return buildingList != null && buildingList.Count > 0;
    }

    public static bool IsHomeLoaded()
    {
        // Any entry in the building list counts as a loaded home.
        return UnitManager.buildingList.Count > 0;
    }

    public static bool IsWorldMapLoaded()
    {
        // Needs a non-null, non-empty world-map object dictionary.
        return LogicalWorld.Instance.TheWorldMap.AllWorldMapObjectDictionary != null && LogicalWorld.Instance.TheWorldMap.AllWorldMapObjectDictionary.Count > 0;
    }

    public static bool IsIslandFree(int islandID)
    {
        // An unknown island ID yields false.
        WorldMapObject wObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(islandID);

        return wObject != null && wObject.IsIslandFree();
    }

    public static bool IsHeroLoaded()
    {
		return OperationUtil.IsHeroLoaded();
    }

    public static bool IsFriendBattle()
    {
        return GUIManager.Instance.IsFriendBattle();
    }

    public static Transform GetFreeOutpost()
    {
        return WorldMapBuildingButtonCtrl != null ? WorldMapBuildingButtonCtrl.GetFreeOutpost() : null;
    }

    public static void SetInGameEditorEnabled(bool enable)
    {
        // Does nothing when the editor or its logical editor is missing. Enabling also clears
        // managedTouch.
        if (InGameEditor != null && InGameEditor.logicalEditor != null)
        {
            InGameEditor.logicalEditor.IsEnable = enable;
            if (enable)
                InGameEditor.managedTouch = null;
        }
    }

    public static void SetInputEnabled(bool enabled)
    {
        InputManager.Instance.Enabled = enabled;
    }

    /// <summary>
    /// Hides the popup menu and clears the editor selection when those exist. The UnitManager
    /// deselect always runs, even when the first two steps are skipped.
    /// </summary>
    public static void ClearUnitSelection()
    {
        if (PlayerBaseGUICtr != null)
            PlayerBaseGUICtr.HidePopupMenu();

        if (InGameEditor != null && InGameEditor.logicalEditor != null)
            InGameEditor.logicalEditor.ClearSelection();

        UnitManager.Instance.DeSelectUnit(UnitManager.Instance.SelectedUnit);
    }

    /// <summary>
    /// Reads the editor's selected building, which is separate from GetSelectedUnit's UnitManager
    /// selection below.
    /// </summary>
    public static LogicalUnit GetInGameEditorSelectedUnit()
    {
        if (InGameEditor != null && InGameEditor.logicalEditor != null)
            return InGameEditor.logicalEditor.selectedBuildingUnit;

        return null;
    }

    public static LogicalUnit GetSelectedUnit()
    {
        return UnitManager.Instance.SelectedUnit != null ? UnitManager.Instance.SelectedUnit.logicalUnit : null;
    }

    /// <summary>
    /// Both request methods only fire the OnlineClient call and return nothing.
    /// </summary>
    public static void RequestAnnouncement()
    {
        OnlineClient.Instance.OnlineRequest_Home_GetAnnouncement();
    }

    public static void RequestMail()
    {
        OnlineClient.Instance.OnlineRequest_Home_GetMailList();
    }
}
