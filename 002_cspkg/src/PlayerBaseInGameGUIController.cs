/*
 * Handles taps in the player's base and drives one shared popup menu of building actions.
 * OnTouchClick raycasts the in-game HUD layer and picks the hit whose sprite has the highest
 * sorting order. That hit goes to the popup menu, then to resource-collect icons and resource
 * vehicles, and only then does the tap fall back to selecting units and villagers at the ground
 * point. Selection changes arrive through DispatchEvent, which shows or hides the menu;
 * FillMenuItemAccordingToTargetBuilding picks the items from the unit's type and its preview,
 * build, upgrade or training state. A successful resource collection also spawns a transporter
 * villager aimed at the largest storage building for that resource, with the main base as
 * fallback. The cancel and instant-finish handlers send a server request only while more than
 * three seconds of the timer remain.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;

public class PlayerBaseInGameGUIController : MonoBehaviour, IGUISubsystem {
	
	/// <summary>
	/// One bubble-tip object is created on the first villager tap and reused, moved above each
	/// villager tapped later. tipController is its AutoScaleBubbleTips component and stays null
	/// until then, so both villager-reset paths check it before hiding the bubble.
	/// </summary>
	GameObject commonTipForFarmer = null;
	AutoScaleBubbleTips tipController = null;
	
	/// <summary>
	/// Single popup menu instance, created hidden in Awake or later in ShowPopupMenu if the prefab
	/// asset is found. It stays null when the asset is missing, so every method that uses it checks
	/// for null first.
	/// </summary>
	GameObject popupMenu = null;
	
	/// <summary>
	/// Click handler that OnShowPopupMenu hands to the menu for every item; it is null unless
	/// assigned from outside this class.
	/// </summary>
	public PopupMenu.PopupMenuItemClickHandler OnPopupMenuItemClick = null;
	public GameObject Apache = null;
	Transform robot;
	Transform hero;
	
	/// <summary>
	/// Units whose progress bar ShowPopupMenu highlighted. UnSelectAllProgressBar turns each of
	/// their highlights off. Entries are only removed by OnDestroy, so the loop skips entries that
	/// read as null.
	/// </summary>
	protected List<Unit> progressUnits = new List<Unit>();
	
    #region IGUISubsystem Members
    public void Init()
    {
    }
	
    public void Reset()
    {
    }
	
	public void Shutdown()
	{
	}
	
	/// <summary>
	/// Only SelectedUnitChanged is acted on; every other event type falls through the default case
	/// with no effect.
	/// </summary>
	public void DispatchEvent(GUISystemEventObject e)
    {
        GUISystemEventType type = e.EventType;
        switch (type)
        {
            case GUISystemEventType.SelectedUnitChanged:
                OnSelectedUnitChanged();
                break;
            default:			
            break;
        }
    }
    #endregion

    // Use this for mono initialization
    protected void Awake() {
        // Registers this controller on GameClient. The popup is built at the origin with the
        // camera rotation and kept inactive until ShowPopupMenu calls Show.
        GameClient.Instance.playerBaseGUIScene = this;
		
        if(AssetStore.Instance.FindAsset(KResourcesNormalAssets.Prefab.popupMenu) != null) {
            popupMenu = GameObject.Instantiate(AssetStore.Instance.FindAsset(KResourcesNormalAssets.Prefab.popupMenu), new Vector3(0, 0, 0), CameraController.cameraRot) as GameObject;
            popupMenu.SetActive(false);
        }
	}
	
	protected void OnDestroy()
	{
        progressUnits.Clear();
	}
	
	public bool OnTouchClick(UnifiedTouch touch) {
        
        // The ground point is taken from the screen position before any state changes; it is used
        // later for the unit lookup under the touch.
        Vector3 touchPosition = GameObjectUtil.ConvertScreenPointToGroundPoint(touch.Position);
        
        // Any non-reaper villager left Standing by an earlier tap is put back to Idle and the
        // bubble is hidden, so each tap starts from a cleared state.
        ResetFarmerSelectState();
		
		Ray ray = Camera.main.ScreenPointToRay(touch.Position);
        RaycastHit hitInfo;
		int inGameHudLayer = LayerMask.NameToLayer(Layers.inGameHud);
        // The mask keeps only colliders on the in-game HUD layer. RaycastAll does not sort hits by
        // distance, so the loop below chooses among them by sprite sorting order instead.
        RaycastHit[] hitResultList = Physics.RaycastAll(ray, float.PositiveInfinity, 1 << inGameHudLayer);
		
        if(hitResultList != null && hitResultList.Length > 0) {
            hitInfo = hitResultList[0];
            int layerOrder = -1;
            // For each hit, the first child SpriteRenderer in the HUD sorting layer whose order
            // beats the best so far makes that hit the winner. For example, hits A (order 3) and B
            // (order 5) pick B. If no renderer qualifies, the first hit in the array is kept.
            foreach(RaycastHit info in hitResultList) {
                if(info.transform != null) {
                    SpriteRenderer[] spriteRendererList = info.transform.gameObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach(SpriteRenderer spriteRenderer in spriteRendererList) {
                        if(spriteRenderer.sortingLayerName == SortingLayers.inGameHud && spriteRenderer.sortingOrder > layerOrder) {
                            hitInfo = info;
                            layerOrder = spriteRenderer.sortingOrder;
                            break;
                        }
                    }
                }
            }
            
			Transform tr = hitInfo.transform;
			if (tr != null)
			{
				// A hit on a popup menu item has first claim and consumes the touch before any
				// collect check runs.
				if(CheckPopupMenuItemClicked(tr.gameObject)) {
					return true;
				}
				// While the selected unit's position has been changed (it is being moved), taps on
				// collect icons and resource vehicles are ignored. This stops a drag from also
				// triggering a collection.
				bool isTouchValid = true;
				if(UnitManager.Instance.SelectedUnit != null && UnitManager.Instance.SelectedUnit.logicalUnit != null && UnitManager.Instance.SelectedUnit.logicalUnit.positionChanged)
					isTouchValid = false;
				if(isTouchValid && (CheckClickedOnResourceCollectIcon(tr) || CheckClickedOnResourceVehicle(tr)))
					return true;
			}
        }
        
        // While a unit is in preview, the tap only reselects it, passing false as the second
        // argument, and returns false without any further selection or villager checks.
        LogicalUnit unitBeingPreviewed = OperationUtil.GetCurrentPreviewStateUnit();        // preview状态下不选中已有建筑
        if(unitBeingPreviewed != null) {
            UnitManager.Instance.SelectUnit(UnitManager.FindUnit(unitBeingPreviewed), false);
            return false;
        }

        Unit targetUnit = UnitManager.GetUnitAtEx(touchPosition, false);      // click后选中，点击在MainBase上则不选中，因为有特殊设计（大本营的升级等入口）

        // A tapped unit with resources ready is collected from instead of being selected.
        if (CheckClickForCollectingResource(targetUnit)) {
            return true;
        }
		// Tapping the already-selected unit toggles it off unless it has been moved, in which case
		// it stays selected. Every other case passes targetUnit to SelectUnit, including a null
		// target from an empty spot.
		if(targetUnit!= null && targetUnit == UnitManager.Instance.SelectedUnit && !targetUnit.logicalUnit.positionChanged) {
			UnitManager.Instance.DeSelectUnit(targetUnit);
		}
		else
		{
			UnitManager.Instance.SelectUnit(targetUnit);
        }
		
		// Villagers are tested only when no unit lies under the touch, so buildings take
		// precedence over villagers standing on them.
		if(targetUnit == null && CheckIfClickFarmer(touch.Position))
			return true;
        
		return false;
	}
	
	/// <summary>
	/// Returns true whenever the unit can collect, even if CollectResource then reports failure.
	/// The menu is hidden first. A villager is dispatched only on a successful collection.
	/// </summary>
	public bool CheckClickForCollectingResource(Unit targetUnit) {
		if(targetUnit != null && targetUnit.CanCollectResource()) {
			HidePopupMenu();
			bool collectResult = targetUnit.CollectResource();
			// 只有收取资源的行为有效时才派遣村民
			if(collectResult)
			{
							
							EResourceType eType = EResourceType.None;
							// Maps the producer's label to a resource type. A label that matches
							// none of the four leaves None, so no storage branch below matches and
							// the main base stays the target.
							switch(targetUnit.logicalUnit.data)
							{
								case LogicalUnit.labelGold.data:
									eType = EResourceType.Gold;
									break;
								case LogicalUnit.labelWood.data:
									eType = EResourceType.Wood;
									break;
								case LogicalUnit.labelStone.data:
									eType = EResourceType.Stone;
									break;
								case LogicalUnit.labelMetal.data:
									eType = EResourceType.Metal;
                                    break;
							}

							// The destination starts as the main base with a best capacity of 0. A
							// matching storage building replaces it only when its capacity is
							// strictly greater, so on ties the first building in the list wins.
							// For example, Treasuries of 5000 and 8000 gold give the 8000 one; if
							// every capacity is 0, the main base is kept.
							LogicalBuilding targetBuilding = LogicalWorld.Instance.Game.MainBase;
							int targetBuildingMaxStorage = 0;
							
							foreach(LogicalBuilding building in LogicalWorld.Instance.Game.BuildingList)
							{
								if(eType == EResourceType.Gold)
								{
									if(building.data == LogicalBuilding.labelTreasury.data)
									{
										if(building.GetRealStorageCapacity(EResourceType.Gold) > targetBuildingMaxStorage)
										{
											targetBuilding = building;
											targetBuildingMaxStorage = building.GetRealStorageCapacity(EResourceType.Gold);
										}
									}
								}
								else if(eType == EResourceType.Wood)
								{
									if(building.data == LogicalBuilding.labelTailor.data)
									{
										if(building.GetRealStorageCapacity(EResourceType.Wood) > targetBuildingMaxStorage)
										{
											targetBuilding = building;
											targetBuildingMaxStorage = building.GetRealStorageCapacity(EResourceType.Wood);
										}
									}
								}
								if(eType == EResourceType.Stone)
								{
									if(building.data == LogicalBuilding.labelSmith.data)
									{
										if(building.GetRealStorageCapacity(EResourceType.Stone) > targetBuildingMaxStorage)
										{
											targetBuilding = building;
											targetBuildingMaxStorage = building.GetRealStorageCapacity(EResourceType.Stone);
										}
									}
								}
								else if(eType == EResourceType.Metal)
								{
									if(building.data == LogicalBuilding.labelMess.data)
									{
										if(building.GetRealStorageCapacity(EResourceType.Metal) > targetBuildingMaxStorage)
										{
											targetBuilding = building;
											targetBuildingMaxStorage = building.GetRealStorageCapacity(EResourceType.Metal);
										}
									}
								}
							}						
							
							
                            // CreateTransporterVillager receives the tapped producer's logical
                            // unit cast to LogicalBuilding, the chosen destination and the
                            // resource type.
                            LogicalMapLoader.Instance.CreateTransporterVillager((LogicalBuilding)targetUnit.logicalUnit, targetBuilding, eType);
                
            }

			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reaper villagers are left alone. Every other villager that is Standing goes back to Idle,
	/// and the shared bubble is hidden.
	/// </summary>
	void ResetFarmerSelectState()
	{
		foreach (Villager farmer in NonSynchronizableActorManager.Instance.VillagerList)
		{
			// 有路径时仍然会保持Standing状态，需要抢先消除掉
			if(farmer.CurrentActionState.Status == EVillagerActionStatus.Standing && (farmer as ReaperVillager) == null)
			{
				farmer.SwitchActionStatus(EVillagerActionStatus.Idle);
				if(tipController != null)
				tipController.ShowBubbleText(false);
			}
		}
	}
	
	/// <summary>
	/// A single pass over the villagers. Standing non-reapers are reset exactly as in
	/// ResetFarmerSelectState. The first Idle or Wandering villager near the touch becomes
	/// Standing, gets a random short hint bubble, and ends the pass with true. Villagers later in
	/// the list are then not examined at all.
	/// </summary>
	public bool CheckIfClickFarmer(Vector3 touchPos)
	{
		foreach (Villager farmer in NonSynchronizableActorManager.Instance.VillagerList)
		{
			// 有路径时仍然会保持Standing状态，需要抢先消除掉
			if(farmer.CurrentActionState.Status == EVillagerActionStatus.Standing && (farmer as ReaperVillager) == null)
			{
				farmer.SwitchActionStatus(EVillagerActionStatus.Idle);
				if(tipController != null)
					tipController.ShowBubbleText(false);
			}
			// 因为采集状态、伤口状态不允许切换
			else if(farmer.CurrentActionState.Status == EVillagerActionStatus.Idle || farmer.CurrentActionState.Status == EVillagerActionStatus.Wander)
			{
				// The hit test is a square, not a circle: both x and z must differ by strictly
				// less than 1. For example, a touch at (10, 0, 5) hits a villager at (10.6, 0,
				// 4.3), since 0.6 and 0.7 are both under 1, but misses one at (11.2, 0, 5).
				Vector3 touchPoint = GameObjectUtil.ConvertScreenPointToGroundPoint(touchPos);
				
					// 模糊判定距离
					if(Mathf.Abs(touchPoint.x - farmer.transform.position.x) < 1 &&
					   Mathf.Abs(touchPoint.z - farmer.transform.position.z) < 1)
				{
					farmer.SwitchActionStatus(EVillagerActionStatus.Standing);
					// The bubble sits 4 units above the villager's position and is turned to face
					// the camera via cameraRot.
					Vector3 tipPosition = new Vector3(farmer.transform.position.x, farmer.transform.position.y + 4, farmer.transform.position.z);
					if(commonTipForFarmer == null) {
						commonTipForFarmer = GameObject.Instantiate(AssetStore.Instance.FindAsset(KResourcesNormalAssets.Prefab.tipForCommonNPC), tipPosition, CameraController.cameraRot) as GameObject;
						tipController = commonTipForFarmer.GetComponent<AutoScaleBubbleTips>();
					}
					commonTipForFarmer.transform.position = tipPosition;
					tipController.SetBubbleText(WILocalizationResources.Wording.GetRandomShortHintText(), 2.5f);
					tipController.ShowBubbleText(true);
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Units that are not Transporters, GunBoats or Obstacles, are not in preview, and have an
	/// editor available get an extra check. If such a unit is wrecked or fails BuildingPlacingTest,
	/// the method returns without showing or hiding the menu. Everything else goes on to fill the
	/// menu.
	/// </summary>
	public void OnShowPopupMenu(GameObject target) {
		if(target != null) {
			Unit unit = target.GetComponent<Unit>();
			if(unit != null && !(unit is Transporter) && !(unit is GunBoat) &&
               !(unit is Obstacle) && GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null && 
               GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor != null && 
               unit.logicalUnit != null && !unit.logicalUnit.IsPreviewState) {
                if(unit.logicalUnit.InWreckState() ||
                   !GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.BuildingPlacingTest(unit.logicalUnit))
                    return;
            }
            
				List<PopupMenuItemProperty> menuItemPropertyList = null;
				FillMenuItemAccordingToTargetBuilding(target, out menuItemPropertyList);
				if(menuItemPropertyList != null && menuItemPropertyList.Count > 0)
				{
					ShowPopupMenu(menuItemPropertyList, OnPopupMenuItemClick, target);
				} 
				else
				{
					// An empty item list hides the menu but passes false, so the building info
					// panel stays as it is.
					HidePopupMenu(false);
				}				
		}
	}
	
	/// <summary>
	/// Types are tested in the order GunBoat, ResearchCenter, Transporter, Trap, Obstacle,
	/// Building, and the first match wins. Units matching none, or targets without a Unit, get an
	/// empty list, which the caller treats as hide. While a timer runs, Cancel is followed by
	/// FreeSpeedUpTime (carrying the remaining free time) if the profile has free time left, and by
	/// Instant (carrying the diamond cost) otherwise.
	/// </summary>
	void FillMenuItemAccordingToTargetBuilding(GameObject target, out List<PopupMenuItemProperty> menuItemPropertyList) {
		if(target == null) {
			menuItemPropertyList = null;
			return;
		}
		menuItemPropertyList = new List<PopupMenuItemProperty>();
		
		Unit unit = target.GetComponent<Unit>();
		if(unit != null) {
            if(unit is GunBoat) {
                if(unit.logicalUnit.InUpgradingProcess()) {
                    if(DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0) {
                        menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
                        menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft));
                    } else {
                        int neededDiamond = OperationUtil.GetDiamondNumForTime(unit.logicalUnit, false);
                        menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
                        menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
                    }
                } else {
                    menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
                    if(!OperationUtil.IsBuildingReachMaxLevel(unit.logicalUnit))
                        menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Upgrade));
                }
            } else if(unit is ResearchCenter) {
				ResearchCenter researchCenter = unit as ResearchCenter;
				LogicalResearchCenter logicalResearchCenter = researchCenter.logicalUnit as LogicalResearchCenter;
				// A research item's diamond cost comes from its remaining time (end time minus
				// server time) against its total time. For example, end 1000, now 400 and total
				// 1200 pass 600 and 1200. Check is added while research runs so its progress can
				// be opened.
				if(researchCenter.IsResearchItemUpgrading ) 
				{
					if(DataManager.Instance.playerProfile.ResearchFreeSpeedUpTimeLeft > 0) {
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Check));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.ResearchFreeSpeedUpTimeLeft));
					} else {
						int neededDiamond = OperationUtil.GetDiamondNumForTime((float)(researchCenter.CurrentResearchItemUpgradeEndTime - OnlineClient.Instance.GetServerTime()), (float)researchCenter.CurrentResearchItemUpgradeTotalTime);
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Check));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
					}
				} else {
					// With no research running, the center follows the usual building pattern:
					// preview gives Cancel and Confirm, a timed build or upgrade gives the
					// speed-up items, and idle gives Info, Check and Upgrade unless max level.
					if(logicalResearchCenter.IsPreviewState) {
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Confirm));
					} else {
						if(logicalResearchCenter.InBuildingProcess()) {
							if(DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0) {
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft));
							} else {
								int neededDiamond = OperationUtil.GetDiamondNumForTime(unit.logicalUnit, false);
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
							}
						} else if(logicalResearchCenter.InUpgradingProcess()) {
							if(DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0) {
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Check));
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft));
							} else {
								int neededDiamond = OperationUtil.GetDiamondNumForTime(unit.logicalUnit, false);
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Check));
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
							}
						} else {
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Check));
							if(!OperationUtil.IsBuildingReachMaxLevel(unit.logicalUnit))
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Upgrade));
						}
					}
				}
			} else if(unit is Transporter) {
				Transporter transporter = unit as Transporter;
				LogicalTransporter logicalTransporter = transporter.logicalUnit as LogicalTransporter;
				// Training uses the troop free-time pool and the troop's own train end and total
				// times, not the building's timers.
				if(transporter.IsTraining)
				{
                    if(DataManager.Instance.playerProfile.TroopFreeSpeedUpTimeLeft > 0) {
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.TroopFreeSpeedUpTimeLeft));
                    } else {
						int neededDiamond = OperationUtil.GetDiamondNumForTime((float)(transporter.TroopData.TrainEndTime - OnlineClient.Instance.GetServerTime()), (float)transporter.TroopData.TrainTotalTime);
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
                    }
				} else if(logicalTransporter.IsPreviewState) {
					menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
					menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Confirm));
				} else {
					if(logicalTransporter.InUpgradingProcess() || logicalTransporter.InBuildingProcess()) {
						if(DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0) {
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft));
						} else {
							int neededDiamond = OperationUtil.GetDiamondNumForTime(unit.logicalUnit, false);
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
						}
					} else {
						// Hero transporters get Info and Troop, then Strengthen only when the
						// troop data is a hero, and Currency only for the treasure label; they
						// never get Upgrade. Other transporters get Info, Upgrade unless max
						// level, and Troop.
						HeroTransporter heroTransporter = transporter as HeroTransporter;
						if(heroTransporter != null) 
						{
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Troop));
							if(heroTransporter.TroopData!=null && heroTransporter.TroopData.IsHero)
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Strengthen));
							
							if(logicalTransporter.data == LogicalTransporter.labelTreasure.data)
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Currency));
						} else {
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
							if(!OperationUtil.IsBuildingReachMaxLevel(unit.logicalUnit))
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Upgrade));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Troop));
						}
					}
				}
			} else if(unit is Trap) {
                if(unit.logicalUnit.IsPreviewState) {
                    menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
                    menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Confirm));
                } else {
                    menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
                }
			} else if(unit is Obstacle) {
				// Obstacles only ever get the Spade item.
				menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Spade));
            } else if(unit is Building) {
                // If the logical unit is not a LogicalBuilding, no items are added and the list
                // stays empty.
                LogicalBuilding logicalBuilding = unit.logicalUnit as LogicalBuilding;
                if(logicalBuilding != null) {
                    if(logicalBuilding.IsPreviewState) {
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
						// For a training ground, Recruit is placed between Cancel and the final
						// Confirm or speed-up item in each state, which keeps the items in a fixed
						// order.
						if(logicalBuilding.data == LogicalBuilding.labelTrainingGround.data)
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Recruit));
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Confirm));
                    } else if(logicalBuilding.InBuildingProcess() || logicalBuilding.InUpgradingProcess()) {
						if(DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0) {
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
							if(logicalBuilding.data == LogicalBuilding.labelTrainingGround.data)
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Recruit));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_FreeSpeedUpTime, DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft));
						} else {
							int neededDiamond = OperationUtil.GetDiamondNumForTime(unit.logicalUnit, false);
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));
							if(logicalBuilding.data == LogicalBuilding.labelTrainingGround.data)
								menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Recruit));
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Instant, neededDiamond));
						}
					} else {
						menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
						if(logicalBuilding.data == LogicalBuilding.labelTrainingGround.data)
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Recruit));
						if(!OperationUtil.IsBuildingReachMaxLevel(unit.logicalUnit))
							menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Upgrade));
						// Producing buildings get one collect item for their resource type, valued
						// 1 when that resource's storage is full and 0 otherwise. An unlisted
						// resource type adds nothing.
						if(logicalBuilding.resourcePerHour > 0) {
                            switch((EResourceType)logicalBuilding.resourceType) {
                                case EResourceType.Gold:
						            menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Gold, DataManager.Instance.resourceData.IsStorageFull((int)EResourceType.Gold) ? 1 : 0));
                                    break;
                                case EResourceType.Wood:
						            menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Wood, DataManager.Instance.resourceData.IsStorageFull((int)EResourceType.Wood) ? 1 : 0));
                                    break;
                                case EResourceType.Stone:
						            menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Stone, DataManager.Instance.resourceData.IsStorageFull((int)EResourceType.Stone) ? 1 : 0));
                                    break;
                                case EResourceType.Metal:
						            menuItemPropertyList.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Metal, DataManager.Instance.resourceData.IsStorageFull((int)EResourceType.Metal) ? 1 : 0));
                                    break;
                                default:
                                    break;
                            }
						}
					}
				}
			}
        }
	}
	
	/// <summary>
	/// The menu is created here if Awake could not make it. The items are set before ShouldShowMenu
	/// is read, since that flag is read only after SetPopupMenuInfo. Show is called whether or not
	/// the flag is set.
	/// </summary>
	public void ShowPopupMenu(List<PopupMenuItemProperty> menuItemPropertyList, PopupMenu.PopupMenuItemClickHandler menuItemClickHandler, GameObject relatedGameObject) {
		if(popupMenu == null && AssetStore.Instance.FindAsset(KResourcesNormalAssets.Prefab.popupMenu) != null) {
            popupMenu = GameObject.Instantiate(AssetStore.Instance.FindAsset(KResourcesNormalAssets.Prefab.popupMenu), new Vector3(0, 0, 0), CameraController.cameraRot) as GameObject;
            popupMenu.SetActive(false);
		}
		
		if(popupMenu != null) {
			PopupMenu menu = popupMenu.GetComponent<PopupMenu>();
			if(menu != null) {
				menu.SetPopupMenuInfo(menuItemPropertyList, menuItemClickHandler, relatedGameObject);
				// 对于改变状态的进度条处理，由于是新加的功能，目前只是进行了最简单的处理，因为只是建筑在改建筑状态，所以只需要判断一次
				if(relatedGameObject != null) {
					Unit unit = relatedGameObject.GetComponent<Unit>();
					if(unit != null && unit.logicalUnit != null) {
						if(menu.ShouldShowMenu) {
								// Clears every remembered highlight, then selects this unit's bar.
								// The unit is remembered only when selection succeeded and it is
								// not already listed, which avoids duplicates.
								bool suc = SelectProgressBar(true, unit);
								if(suc && !progressUnits.Contains(unit))
                                    progressUnits.Add(unit);
						} else {
							UnSelectAllProgressBar();
                        }
					}
				}
				menu.Show();
			}
		}
	}
	
	/// <summary>
	/// Lets the menu decide whether the clicked object is one of its items; returns false when
	/// there is no menu or component.
	/// </summary>
	bool CheckPopupMenuItemClicked(GameObject ObjectClicked) {
		if(popupMenu != null) {
			PopupMenu menu = popupMenu.GetComponent<PopupMenu>();
			if(menu != null) {
				return menu.CheckPopupMenuItemClicked(ObjectClicked);
			}
		}
		return false;
	}

	bool CheckClickedOnResourceCollectIcon(Transform tr)
	{
        
		// Using the root means a hit on any child of a building's hierarchy resolves to the
		// Building on the root. A root without that component yields false. The rest matches
		// CheckClickForCollectingResource, including returning true even when the collection
		// fails.
		Transform parentTr = tr == null ? null : tr.root;
        Building building = parentTr == null ? null : parentTr.gameObject.GetComponent<Building>();
		if(building != null && building.CanCollectResource())
		{
			HidePopupMenu();
			bool collectResult = building.CollectResource();
			// 只有收取资源的行为有效时才派遣村民
			if(collectResult)
			{
							
							EResourceType eType = EResourceType.None;
							switch(building.logicalUnit.data)
							{
								case LogicalUnit.labelGold.data:
									eType = EResourceType.Gold;
									break;
								case LogicalUnit.labelWood.data:
									eType = EResourceType.Wood;
									break;
								case LogicalUnit.labelStone.data:
									eType = EResourceType.Stone;
									break;
								case LogicalUnit.labelMetal.data:
									eType = EResourceType.Metal;
									break;
							}

							LogicalBuilding targetBuilding = LogicalWorld.Instance.Game.MainBase;
							int targetBuildingMaxStorage = 0;
							
							foreach(LogicalBuilding buildingNow in LogicalWorld.Instance.Game.BuildingList)
							{
								if(eType == EResourceType.Gold)
								{
									if(buildingNow.data == LogicalBuilding.labelTreasury.data)
									{
										if(buildingNow.GetRealStorageCapacity(EResourceType.Gold) > targetBuildingMaxStorage)
										{
											targetBuilding = buildingNow;
											targetBuildingMaxStorage = buildingNow.GetRealStorageCapacity(EResourceType.Gold);
										}
									}
								}
								else if(eType == EResourceType.Wood)
								{
									if(buildingNow.data == LogicalBuilding.labelTailor.data)
									{
										if(buildingNow.GetRealStorageCapacity(EResourceType.Wood) > targetBuildingMaxStorage)
										{
											targetBuilding = buildingNow;
											targetBuildingMaxStorage = buildingNow.GetRealStorageCapacity(EResourceType.Wood);
											
										}
									}
								}
								if(eType == EResourceType.Stone)
								{
									if(buildingNow.data == LogicalBuilding.labelSmith.data)
									{
										if(buildingNow.GetRealStorageCapacity(EResourceType.Stone) > targetBuildingMaxStorage)
										{
											targetBuilding = buildingNow;
											targetBuildingMaxStorage = buildingNow.GetRealStorageCapacity(EResourceType.Stone);
											
										}
									}
								}
								else if(eType == EResourceType.Metal)
								{
									if(buildingNow.data == LogicalBuilding.labelMess.data)
									{
										if(buildingNow.GetRealStorageCapacity(EResourceType.Metal) > targetBuildingMaxStorage)
										{
											targetBuilding = buildingNow;
											targetBuildingMaxStorage = buildingNow.GetRealStorageCapacity(EResourceType.Metal);
											
										}
									}
								}
							}						
							
							
                            LogicalMapLoader.Instance.CreateTransporterVillager((LogicalBuilding)building.logicalUnit, targetBuilding, eType);
                

	
			}
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Vehicle taps are delegated to the base manager; the result is false whenever that manager is
	/// absent.
	/// </summary>
	bool CheckClickedOnResourceVehicle(Transform tr)
	{
		if (GameClient.Instance.playerBaseManager != null)
		{
			return GameClient.Instance.playerBaseManager.CheckClickedOnResourceVehicle(tr);
		}	
		return false;
	}
	
	/// <summary>
	/// Acts only while upgrading and when server time plus 3 is still below the end time. For
	/// example, now 100 and end 104 sends the request (103 &lt; 104), while end 103 sends nothing.
	/// The request passes 2, where the instant-finish handler passes 1.
	/// </summary>
	public void OnCancelUpgradingCurrentBuilding(GameObject targetBuilding) {
		Unit unit = targetBuilding.GetComponent<Unit>();
		
		// 如果取消成功OnOperateForbid会自动处理后续逻辑
		if(unit != null) {
			LogicalUnit logicalUnit = unit.logicalUnit;
			if(logicalUnit != null) {
				uint currentServerTime = OnlineClient.Instance.GetServerTime();
				uint upgradeEndTime = logicalUnit.GetBuildingUpgradeEndTime();
				if(logicalUnit.InUpgradingProcess() && currentServerTime + 3 < upgradeEndTime) {
					List<CSTxResDelta> extraResChange = new List<CSTxResDelta>();
					CSTxResDelta resChange = new CSTxResDelta();
					resChange.res_type = 0;
					resChange.res_delta = 0; // 对于暂停需要服务端处理相关的逻辑，暂时修改为0
					extraResChange.Add(resChange);
					
					OnlineClient.Instance.OnlineRequest_Home_EndUpgradeBuilding(logicalUnit.data, logicalUnit.uniqueIndex, 2);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the same three-second window against the creation end time and sends ECBT_Stop with a
	/// single zero resource-delta entry.
	/// </summary>
	public void OnCancelCreatingCurrentBuilding(GameObject targetBuilding) {
		Unit unit = targetBuilding.GetComponent<Unit>();
		
		// 如果取消成功OnOperateForbid会自动处理后续逻辑
		if(unit != null) {
			LogicalUnit logicalUnit = unit.logicalUnit;
			if(logicalUnit != null) {
				uint currentServerTime = OnlineClient.Instance.GetServerTime();
				uint buildingCreatingEndTime = logicalUnit.GetBuildingCreatingEndTime();
				if(logicalUnit.InBuildingProcess() && currentServerTime + 3 < buildingCreatingEndTime) {
					List<CSTxResDelta> extraResChange = new List<CSTxResDelta>();
					CSTxResDelta resChange = new CSTxResDelta();
					resChange.res_type = 0;
					resChange.res_delta = 0; // 对于暂停需要服务端处理相关的逻辑，暂时修改为0
					extraResChange.Add(resChange);
					
					OnlineClient.Instance.OnlineRequest_Home_EndCreateBuilding(logicalUnit.data, logicalUnit.uniqueIndex, EndOperateBuildingType.ECBT_Stop, extraResChange);
                }
			}
		}
	}
	
	/// <summary>
	/// Local only, with no server request. The order is: deselect, clear bar highlights, delete the
	/// editor's current object, destroy the logical actor, then end the preview.
	/// </summary>
	public void OnCancelPreviewBuilding(GameObject targetBuilding) {
		Unit unit = targetBuilding.GetComponent<Unit>();
		if(unit != null) {
			LogicalUnit logicalUnit = unit.logicalUnit;
            
            UnitManager.Instance.DeSelectUnit(unit);
            UnSelectAllProgressBar();
            // 关闭编辑功能
            GameClient.Instance.ClientMapLoader.InGameEditor.DeleteCurrentObject();
			
			LogicalWorld.Instance.DestroyActor(logicalUnit);
			LogicalMapLoader.Instance.EndPreview();
		}
	}
	
	// 立即完成建筑的建造
	public void OnInstantFinishCreatingCurrentBuilding(GameObject targetBuilding) {
			// Uses the same three-second window as cancelling and sends ECBT_InstantFinish; the
			// diamond cost shown in the menu is not part of this request.
			Unit unit = targetBuilding.GetComponent<Unit>();
			
			// 如果取消成功OnOperateForbid会自动处理后续逻辑
			if(unit != null) {
				LogicalUnit logicalUnit = unit.logicalUnit;
				if(logicalUnit != null) {
					uint currentServerTime = OnlineClient.Instance.GetServerTime();
					uint buildingCreatingEndTime = logicalUnit.GetBuildingCreatingEndTime();
					if(logicalUnit.InBuildingProcess() && currentServerTime + 3 < buildingCreatingEndTime) {
						List<CSTxResDelta> extraResChange = new List<CSTxResDelta>();
						CSTxResDelta resChange = new CSTxResDelta();
						resChange.res_type = 0;
						resChange.res_delta = 0;     // 即时完成不需要额外资源
    					extraResChange.Add(resChange);
						
						OnlineClient.Instance.OnlineRequest_Home_EndCreateBuilding(logicalUnit.data, logicalUnit.uniqueIndex, EndOperateBuildingType.ECBT_InstantFinish, extraResChange);
					}
				}
			}
	}
	
	// 立即完成建筑的升级
	public void OnInstantFinishUpgradingCurrentBuilding(GameObject targetBuilding) 
	{
			// Uses the same three-second window against the upgrade end time and passes 1 to
			// EndUpgradeBuilding.
			Unit unit = targetBuilding.GetComponent<Unit>();
			
			// 如果取消成功OnOperateForbid会自动处理后续逻辑
			if(unit != null) {
				LogicalUnit logicalUnit = unit.logicalUnit;
				if(logicalUnit != null) {
					uint currentServerTime = OnlineClient.Instance.GetServerTime();
					uint upgradeEndTime = logicalUnit.GetBuildingUpgradeEndTime();
					if(logicalUnit.InUpgradingProcess() && currentServerTime + 3 < upgradeEndTime) {
						OnlineClient.Instance.OnlineRequest_Home_EndUpgradeBuilding(logicalUnit.data, logicalUnit.uniqueIndex, 1);
					}
				}
			}
	}
	
	/// <summary>
	/// Hides the menu and, unless hideInfo is false, the building info panel. Progress-bar
	/// highlights are cleared in every case.
	/// </summary>
	public void HidePopupMenu(bool hideInfo = true) {
		if(popupMenu != null) {
			PopupMenu menu = popupMenu.GetComponent<PopupMenu>();
			if(menu != null) {
				menu.HidePopupMenu();
			}
		}
        if(hideInfo) BuildingInfo.ShowBuildingInfo(false, Vector3.zero);
        
        UnSelectAllProgressBar();
	}
	protected void UnSelectAllProgressBar()
	{
		foreach(Unit unit in progressUnits)
        {
			if(unit != null) unit.SetProgressBarSelected(false);
        }
	}
    /// <summary>
    /// Returns SetProgressBarSelected's result so the caller can decide whether to remember the
    /// unit; the isSelect argument does not change what is selected.
    /// </summary>
    protected bool SelectProgressBar(bool isSelect, Unit unit)
    {
        UnSelectAllProgressBar();
        return unit.SetProgressBarSelected(true);
    }
	
	public delegate void TransporterClickHandler(GameObject relatedTransporter);
	
	/// <summary>
	/// Does nothing while any window is open. CancelInvoke followed by Invoke folds repeated calls
	/// within 0.1 seconds into one delayed check. ForceRefreshMenu hides the menu first, so the
	/// delayed reselect can rebuild it.
	/// </summary>
	public void CheckShowPopupMenuForLastSelectedUnit(bool ForceRefreshMenu = false)
	{
		// 没有窗口显示的时候再执行操作
		if(OperationUtil.IsAllWindowClosed())
		{
			if(ForceRefreshMenu)
				HidePopupMenu();
			CancelInvoke("DelayCheckShowPopupMenuForLastSelectedUnit");
			Invoke("DelayCheckShowPopupMenuForLastSelectedUnit", 0.1f);
		}
	}
	
	/// <summary>
	/// Window state is checked again because a window may have opened during the delay. The
	/// selected unit is reselected only when the menu is missing or inactive, so a menu already on
	/// screen is left as it is.
	/// </summary>
	protected void DelayCheckShowPopupMenuForLastSelectedUnit() {
		if(OperationUtil.IsAllWindowClosed()) // 没有窗口显示的时候再执行操作
		{
            Unit unit = UnitManager.Instance.SelectedUnit;
            if(unit != null)
            {
                if(popupMenu == null || !popupMenu.activeInHierarchy)
                {
                    if(unit != null)
                        UnitManager.Instance.SelectUnit(unit);
                }
			}
		}
	}
	
	/// <summary>
	/// A cleared selection hides the menu and the building info. Any other selection rebuilds the
	/// menu for the newly selected unit.
	/// </summary>
	void OnSelectedUnitChanged()
	{
		Unit unit = UnitManager.Instance.SelectedUnit;
		if(unit == null)
		{
			HidePopupMenu();
		}
		else
		{
            OnShowPopupMenu(unit.gameObject);
		}
	}

    #region feature guide
    /// <summary>
    /// Passes the disable flag on to the popup menu's preview Confirm button; nothing happens when
    /// the menu was never created.
    /// </summary>
    public void changePreviewConfirmButton(bool disable)
    {
        if (popupMenu != null)
        {
            PopupMenu menu = popupMenu.GetComponent<PopupMenu>();
            menu.changePreviewConfirmButton(disable);
        }
    }

    #endregion feature guide
}
