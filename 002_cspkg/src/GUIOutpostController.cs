/*
 * Drives the GUI on an outpost island. Init builds a hidden popup menu, takes the current camera
 * controller and subscribes ProcessClick to its player-base click event; Reset removes that
 * subscription and clears the shared upgrade record. In Operate mode a click is first tested
 * against popup menu items, then resolved to a unit to select or deselect. The resulting
 * SelectedUnitChanged event shows a one-item popup for a building or obstacle, and picking the
 * item opens building info or starts obstacle removal. The static NotifyUpgradedOutpostInfo stores
 * server-reported outpost changes, which ShowInScout and LoadUpgradedOutpost later read.
 */
using msg;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIOutpostController : GUIBattleController
{
    /// <summary>
    /// Static, so it is shared by every instance and outlives any one controller.
    /// NotifyUpgradedOutpostInfo fills it, ShowInScout and LoadUpgradedOutpost read it, and Reset
    /// sets it back to null.
    /// </summary>
    public static OutpostUpgradeInfo outpostUpgradeInfo = null;

    /// <summary>
    /// Stays null when the popup menu asset is missing, so every popup method checks it before use.
    /// </summary>
    GameObject popupMenu;
    protected CameraController camCon;
  
    #region GUIController Implementation
    public override void Init() 
	{
        GameObject popupMenuAsset =  AssetStore.Instance.FindAsset((int)EAssetTypeID.PopupMenu);
        if(popupMenuAsset != null)
        {
            // The menu starts inactive and is only shown once a unit is selected and ShowPopupMenu
            // finds a menu item for it.
            popupMenu = GameObject.Instantiate(popupMenuAsset, new Vector3(0, 0, 0), CameraController.cameraRot) as GameObject;
            popupMenu.SetActive(false);
        }

        // Has to be assigned before RegisterDelegates, which dereferences camCon to subscribe.
        camCon = GUIManager.Instance.GetCurrentCameraController();

        RegisterDelegates();

        GUIManager.Instance.GUIProfileController.ShowProfileResources(true);
        GUIManager.Instance.GUINavigationController.SetButtonVisible(ENavButtonType.WorldMap, true);
    }


    public override void Reset() 
	{  
        base.Reset();
        outpostUpgradeInfo = null;
        // Unsubscribes from the same camCon captured in Init, so a second Init without a Reset in
        // between would subscribe ProcessClick twice.
        UnRegisterDelegates(); 
    }
    public override void Shutdown()     {   }
    
    // Recieve logical sys event
    public override void DispatchEvent(GUISystemEventObject e) 
	{
        GUISystemEventType eventType = e.EventType;
        switch (eventType)
        {
            // SelectedUnitChanged is the only event handled; every other event type is ignored.
            case GUISystemEventType.SelectedUnitChanged: OnSelectedUnitChanged(); break;
        }
    }
    #endregion

	#region GUIController Logic

    private void RegisterDelegates()
    {        
        camCon.OnClickForPlayerBase += ProcessClick;
       
    }
    
    private void UnRegisterDelegates()
    {
        camCon.OnClickForPlayerBase -= ProcessClick;
    }
    #endregion

    #region GUIBattleController Implementation
    public override void CreateUIsInScout() 
	{
        if (islandInfoPanel == null)
        {
            // The null check keeps the panel from being attached again on repeated scout setups.
            islandInfoPanel = this.AttachAsset<IslandInfoController>(EAssetTypeID.IslandInfoPanel, new Vector3(30f, -40f, 0), EGUIAnchor.TopLeft, EGUILayer.GUI, true);
        }
    }

    public override void CreateUIsInAttack()
    {
    }
    #endregion

    #region GUIBattleController GUI APIs
    public override void ShowInScout() 
	{
        if (islandInfoPanel != null)
        {
            islandInfoPanel.gameObject.SetActive(true);
            islandInfoPanel.ShowIslandInfo(true);
            // The island name and level are only rewritten when upgrade info exists; otherwise the
            // panel keeps whatever it already shows.
            if (outpostUpgradeInfo != null)
            {
                int mapId = LogicalWorld.Instance.CurrentMapID;
                WorldMapObject worldMapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapId);
                string islandnameStr = String.Empty;
                // outpostType 1, 2 and 3 map to the wood, stone and metal outpost names; any other
                // value leaves the name empty.
                if (worldMapObj.outpostType == 1)
                    islandnameStr = L10NUtil.YourWoodOutpost;
                else if (worldMapObj.outpostType == 2)
                    islandnameStr = L10NUtil.YourStoneOutpost;
                else if (worldMapObj.outpostType == 3)
                    islandnameStr = L10NUtil.YourMetalOutpost;

                islandInfoPanel.UpdateIslandInfo(islandnameStr, outpostUpgradeInfo.islandLvl);
            }
        }
    }

    public override void ShowInAttack()
    {
    }
    #endregion


    #region Delegate handlers
    //Handles click event for phone platform
    private bool ProcessClick(UnifiedTouch touch)
    {
        // Clicks in any other game mode fall straight through to return false with no selection
        // change.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
        {
            GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);

            Ray ray = Camera.main.ScreenPointToRay(touch.Position);
            RaycastHit hit;

            int popupMenuLayer = LayerMask.NameToLayer(Layers.inGameHud);
            // The HUD layer is tested before any unit lookup, so a click on a popup menu item is
            // consumed and does not select the unit behind it.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << popupMenuLayer))
            {
                Transform hitObject = hit.transform;
                if (hitObject != null)
                {
                    if (CheckPopupMenuItemClicked(hitObject.gameObject) == true)
                        return true;
                }
            }

            Vector3 selectPosition = GameObjectUtil.ConvertScreenPointToGroundPoint(touch.Position);
            Unit selectedUnit = null;
            // Finds the unit from the ground point under the touch; the layer raycast below is
            // only a fallback when no unit is recorded at that point.
            selectedUnit = UnitManager.GetUnitAtEx(selectPosition, false, true, false);


            // find unit on screen point.
            // if there is no unit record on our xz point, we try to find unit on screen point.
            if (selectedUnit == null)
            {
                Transform hitObject = null;

                int unitLayer = LayerMask.NameToLayer(Layers.unit);
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << unitLayer))
                {
                    hitObject = hit.transform;
                }

                if (hitObject != null)
                {
                    selectedUnit = GameObjectUtil.GetUnitScriptInHierarchy(hitObject.gameObject);
                }
            }

            // toggle selection
            if (selectedUnit != null && selectedUnit == UnitManager.Instance.SelectedUnit && !selectedUnit.logicalUnit.positionChanged)
            {
                //outpost don't need to move.
                UnitManager.Instance.DeSelectUnit(selectedUnit);
            }
            else
            {
                // Reached when the clicked unit is not the current selection, has changed
                // position, or nothing was found, in which case null is passed as the unit to
                // select.
                UnitManager.Instance.SelectUnit(selectedUnit, true);
            }
        }
        // Returns false even after a selection change; only a consumed popup menu click returns
        // true.
        return false;
	}

    #region popup menu
    /// <summary>
    /// Passes the hit object to the PopupMenu component and returns its answer, or false when the
    /// menu or component is absent.
    /// </summary>
    public bool CheckPopupMenuItemClicked(GameObject hitObject)
    {
        if (popupMenu != null)
        {
            PopupMenu popupMenuObj = popupMenu.GetComponent<PopupMenu>();

            if (popupMenuObj != null)
                return popupMenuObj.CheckPopupMenuItemClicked(hitObject);
        }

        return false;
    }

    private void ShowPopupMenu(Unit unitScript)
    {
        if (unitScript == null || unitScript.gameObject == null)
            return;

        List<PopupMenuItemProperty> popupMenuItems = new List<PopupMenuItemProperty>();

        // Buildings get an Info item and obstacles a Spade item; any other unit leaves the list
        // empty, which sends the call into HidePopupMenu.
        if (unitScript is Building)
            popupMenuItems.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
        else if (unitScript is Obstacle)
            popupMenuItems.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Spade));

        if (popupMenu != null && popupMenuItems.Count > 0)
        {
            PopupMenu popupMenuObj = popupMenu.GetComponent<PopupMenu>();
            if (popupMenuObj != null)
            {
                // OnPopupMenuItemClick is registered as the callback, together with the unit's
                // game object so the handler can find the unit again.
                popupMenuObj.SetPopupMenuInfo(popupMenuItems, OnPopupMenuItemClick, unitScript.gameObject);
                popupMenuObj.Show();
            }
        }
        else
        {
            HidePopupMenu();
        }
    }

    public void HidePopupMenu()
    {
        if (popupMenu != null)
        {
            PopupMenu popupMenuObj = popupMenu.GetComponent<PopupMenu>();
            if (popupMenuObj != null)
                popupMenuObj.HidePopupMenu();
        }

        // The building info display is closed here as well, so hiding the menu also clears that
        // view.
        BuildingInfo.ShowBuildingInfo(false, Vector3.zero, null, null);
    }
   
    private void OnPopupMenuItemClick(PopupMenuItem item, GameObject relatedGameObject)
    {
        if (item == null || relatedGameObject == null)
            return;

        EPopupMenuItemType itemType = item.MenuItemType;
        // The unit is read back from the object given to SetPopupMenuInfo; the unit type and item
        // type must match for anything to happen.
        Unit unitScript = relatedGameObject.GetComponent<Unit>();

        if (unitScript != null)
        {
            if (unitScript is Building && itemType == EPopupMenuItemType.EPMIT_Info)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowBuildingInfo(relatedGameObject);
            }
            else if (unitScript is Obstacle && itemType == EPopupMenuItemType.EPMIT_Spade)
            {
                LogicalUnit targetLogicalUnit = unitScript != null ? unitScript.logicalUnit : null;
                if (targetLogicalUnit != null)
                {
                    //마을회관이 낮아 제거못함. 
                    if (targetLogicalUnit.requiredTownHallLevel > DataManager.Instance.GetTownHallLevel())
                    {
                        GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetCanNotClearObstacle(targetLogicalUnit.requiredTownHallLevel), true, 3f);
                    }
                    else
                    {
                        LogicalObstacle obstacle = targetLogicalUnit as LogicalObstacle;
                        if (obstacle != null)
                        {
                            Resource missingResources = DataManager.Instance.resourceData.GetResource(obstacle.lootResource, false);
                            // Removal needs free storage for the obstacle's loot. With capacity
                            // 1000 and count 900 there are 100 free, so a loot count of 150 fails
                            // and a message is shown instead of the confirm window.
                            if (missingResources != null && missingResources.StorageCapacity - missingResources.Count >= obstacle.lootCount)
                            {
                                // The two confirm callbacks send the same removal request and
                                // differ only in the final flag passed to
                                // OnlineRequest_RemoveObstacle.
                                GUIManager.Instance.GUIPlayerBaseController.ShowSpadeConfirmWindow(relatedGameObject, OnObstacleRemovalConfirm, OnObstacleRemovalConfirmBuyMissingResource);
                            }
                            else
                            {
                                // Failing the storage check, the message depends on whether a
                                // building for that resource exists: if it does, storage is
                                // reported full; if not, the player is told to build storage.
                                if (DataManager.Instance.playerBaseBackup.IsResourceBuildingCreated(obstacle.lootResource))
                                {
                                    GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetResourceCapacityFull(obstacle.lootResource), true, 3f);
                                }
                                else//자원저장소 미생성. 
                                {
                                    GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetNeedToCreateResourceStorageTips(obstacle.lootResource), true, 3f);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnObstacleRemovalConfirm(LogicalUnit target)
    {
        if (target != null)
        {
            // Sends the obstacle's data and grid position; the final false separates this path
            // from the buy-missing-resource path.
            OnlineClient.Instance.OnlineRequest_RemoveObstacle(target.data, target.x, target.y, false);
        }
    }

    private void OnObstacleRemovalConfirmBuyMissingResource(LogicalUnit target)
    {
        if (target != null)
        {
            OnlineClient.Instance.OnlineRequest_RemoveObstacle(target.data, target.x, target.y, true);
        }
    }
  
    #endregion

    /// <summary>
    /// Static entry point for the server's upgrade report. It reuses one OutpostUpgradeInfo, clears
    /// its three lists and refills them, so each call replaces the previous report.
    /// </summary>
    public static void NotifyUpgradedOutpostInfo(LogicalMap targetMapData, List<CSChangeBuilding> new_buildings, List<CSChangeBuilding> upgrade_buildings, List<CSChangeBuilding> upgrade_traps, int island_Lvl)
    {
        if (targetMapData == null)
        {
            WICore.GeneralLog("OutPostIsland: In NotifyUpgradedOutpostInfo ,targetMapData is Null");
        }

        if (outpostUpgradeInfo == null)
            outpostUpgradeInfo = new OutpostUpgradeInfo();

        // Stored even when null, which was only logged above; IsUpgradedOutpostInfoReady then
        // reports false and LoadUpgradedOutpost does nothing.
        outpostUpgradeInfo.targetMapData = targetMapData;
        outpostUpgradeInfo.newUnitData.Clear();
        outpostUpgradeInfo.upgradedUnitData.Clear();
        outpostUpgradeInfo.upgradedTrapData.Clear();
        // Marks the record as not yet applied; LoadUpgradedOutpost clears the flag after use.
        outpostUpgradeInfo.updated = true;
        outpostUpgradeInfo.islandLvl = island_Lvl;

        if (new_buildings != null)
        {
            WICore.GeneralLog(string.Format("OutPostIsland: new_buildings count is {0}", new_buildings.Count));
            // Each changed building becomes a UnitInfo pair of its data id and build index, used
            // later to find the building on the loaded map.
            foreach (CSChangeBuilding changeBuilding in new_buildings)
                outpostUpgradeInfo.newUnitData.Add(new OutpostUpgradeInfo.UnitInfo((int)changeBuilding.data, (int)changeBuilding.build_index));
        }
        else
        {
            WICore.GeneralLog("OutPostIsland: In NotifyUpgradedOutpostInfo new_buildings is Null");
        }

        if (upgrade_buildings != null)
        {
            WICore.GeneralLog(string.Format("OutPostIsland: upgrade_buildings count is {0}", upgrade_buildings.Count));
            foreach (CSChangeBuilding changeBuilding in upgrade_buildings)
                outpostUpgradeInfo.upgradedUnitData.Add(new OutpostUpgradeInfo.UnitInfo((int)changeBuilding.data, (int)changeBuilding.build_index));
        }
        else
        {
            WICore.GeneralLog("OutPostIsland: In NotifyUpgradedOutpostInfo upgrade_buildings is Null");
        }

        if (upgrade_traps != null)
        {
            WICore.GeneralLog(string.Format("OutPostIsland: upgrade_traps count is {0}", upgrade_traps.Count));
            foreach (CSChangeBuilding changeTrap in upgrade_traps)
                outpostUpgradeInfo.upgradedTrapData.Add(new OutpostUpgradeInfo.UnitInfo((int)changeTrap.data, (int)changeTrap.build_index));
        }
        else
        {
            WICore.GeneralLog("OutPostIsland: In NotifyUpgradedOutpostInfo upgrade_traps is Null");
        }

    }

    private bool IsUpgradedOutpostInfoReady()
    {
        // All three must hold: a record exists, it has not been applied yet, and it carries map
        // data to load.
        return outpostUpgradeInfo != null && outpostUpgradeInfo.updated == true && outpostUpgradeInfo.targetMapData != null;
    }


    public void OnGotoOutpostCallback()
    {
        // Does the same work as LoadUpgradedOutpost.
        LoadUpgradedOutpost();
    }

    public void LoadUpgradedOutpost()
    {
        if (IsUpgradedOutpostInfoReady() == true)
        {
            // We have to destory wreck unit becase old unit and new unit can be located in same or different location.
            // And then, its layering is only relative in x, z values sometimes it can be cause one to be in front of another
            UnitManager.Instance.DestroyAllWreck();
            // Set before the map load and StartMatch so the pending mode is already Operate when
            // they run.
            LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.Operate;
            // Rebuilds the island from the stored map data and the terrain file of the current
            // map, then starts an Operate match and sets up the in-game editor.
            LogicalMapLoader.Instance.LoadMapFromJson("JasonStringMark", LogicalWorld.Instance.GetTerrainFile(LogicalWorld.Instance.CurrentMapID), outpostUpgradeInfo.targetMapData);
            LogicalWorld.Instance.Game.StartMatch(EGameMode.Operate, null);
            LogicalMapLoader.Instance.SetupInGameEditor(string.Empty);

            string msg = string.Empty;
            // One 10-second message per new building found on the loaded map; entries with no
            // matching building are skipped.
            for (int i = 0; outpostUpgradeInfo.newUnitData != null && i < outpostUpgradeInfo.newUnitData.Count; ++i)
            {
                OutpostUpgradeInfo.UnitInfo newUnitInfo = outpostUpgradeInfo.newUnitData[i];
                LogicalBuilding building = OperationUtil.GetPlayerBuilding(newUnitInfo.data, newUnitInfo.index);
                if (building != null)
                {
                    msg = L10NUtil.GetNewBuildingOnOutpost(L10NUtil.GetText(building.nameL10nKey));
                    GUIManager.Instance.GUICommonController.DisplayMessage(msg, false, 10f);
                }
            }

            for (int i = 0; outpostUpgradeInfo.upgradedUnitData != null && i < outpostUpgradeInfo.upgradedUnitData.Count; ++i)
            {
                OutpostUpgradeInfo.UnitInfo upgradedUnitInfo = outpostUpgradeInfo.upgradedUnitData[i];
                LogicalBuilding building = OperationUtil.GetPlayerBuilding(upgradedUnitInfo.data, upgradedUnitInfo.index);
                if (building != null)
                {
                    // The level comes from the building on the freshly loaded map, so the message
                    // shows the upgraded level.
                    msg = L10NUtil.GetBuildingUpgradedOnOutpost(L10NUtil.GetText(building.nameL10nKey), building.lvl);
                    GUIManager.Instance.GUICommonController.DisplayMessage(msg, false, 10f);
                }
            }

            for (int i = 0; outpostUpgradeInfo.upgradedTrapData != null && i < outpostUpgradeInfo.upgradedTrapData.Count; ++i)
            {
                OutpostUpgradeInfo.UnitInfo upgradedTrapInfo = outpostUpgradeInfo.upgradedTrapData[i];
                // Traps are found by data id alone; the stored index is not used in this lookup.
                LogicalBuilding trap = OperationUtil.GetPlayerTrap(upgradedTrapInfo.data);
                if (trap != null)
                {
                    msg = L10NUtil.GetBuildingUpgradedOnOutpost(L10NUtil.GetText(trap.nameL10nKey), trap.lvl);
                    GUIManager.Instance.GUICommonController.DisplayMessage(msg, false, 10f);
                }
            }

            // Clearing the flag stops repeated calls from reloading the map or repeating the
            // messages until the next NotifyUpgradedOutpostInfo.
            outpostUpgradeInfo.updated = false;
        }
    }

    private void OnSelectedUnitChanged()
    {
        // Reads the new selection after the change; a null selection hides the popup instead of
        // showing one.
        Unit newUnit = UnitManager.Instance.SelectedUnit;

        if (newUnit == null)
        {
            HidePopupMenu();
            return;
        }

        ShowPopupMenu(newUnit);

    }

	#endregion  	
}
