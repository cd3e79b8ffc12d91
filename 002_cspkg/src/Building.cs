/*
 * Drives the client-side view of one building: it turns the logical unit's operation state
 * (preview, wrecked, creating, upgrading, normal) into which child objects are visible, and it
 * runs timed resource production, collection, progress bars, tips, damage shaking and the
 * explosion or treasure effects. The logical unit raises events for state changes and collect
 * checks, and the map loader raises events for preview start and end; the handlers are registered
 * and removed in pairs. Resource timing works through Unity Invoke calls keyed by method name, so
 * every scheduled step must be cancelled by the same string. Update runs the effect, progress bar
 * and wreck steps once per frame, in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Building : Unit
{
	/// <summary>
	/// Child socket names that AttachToSocket and GetSocket use to place the collect icon, upgrade
	/// tips and bubble tips.
	/// </summary>
	private const string collectResourceSocketName = "Socket_CollectResrouce";
	private const string progressBarSocket = "Socket_Creating";
	private const string upgradeTipsSocketName = "Socket_UpgradeTips";
	private const string bubbleTipsSocketName = "Socket_BubbleTips";

	/// <summary>
	/// Seconds from an empty building to a full one; it sets the Middle, Full and icon timers in
	/// ChangeBuildingResourceStateTo and the retry delays elsewhere.
	/// </summary>
	protected int resourceCollectIntervalSecs;
	private CollectResource collectResourceTip;
	private Transform collectResourceSocket;
	private GameObject buildingUpgradeCompletedEffect;
	/// <summary>
	/// Time.time at which the completion effect was shown; zero means no completion effect is
	/// waiting to be hidden.
	/// </summary>
	private float buildingUpgradeCompletedEffectStartTime;
	private GameObject buildingUpgradingEffect;
	/// <summary>
	/// True while the upgrading effect is on, so the per-frame check creates or activates it only
	/// once.
	/// </summary>
	private bool isShowUpgradingEffect;
	/// <summary>
	/// Set between the map loader's preview start and end events; while true, the collect icon is
	/// never shown.
	/// </summary>
	private bool isInPreview;
	/// <summary>
	/// Guards the one-time hiding of the collect icon on entering the wreck state and its restoring
	/// when the wreck ends.
	/// </summary>
	private bool isInWreck;
	protected GameObject operationProgressBar;
	private float lastRefreshProgressTime;
	/// <summary>
	/// Backing field for ReourceState; setting the property rather than this field is what notifies
	/// the collect effect manager.
	/// </summary>
	protected ECollectBuildingResourceState reourceState;
	protected GameObject wreckGO;
	protected GameObject constructionGO;
	protected GameObject mainGO;
	protected GameObject shadowGO;
	/// <summary>
	/// Fraction in the range 0 to 1 showing how far the wreck has been rebuilt; the wreck state
	/// ends once it goes past 1.
	/// </summary>
	protected float reconstructionPercent;
	protected GameObject UpgradeTips;
	private MapLoader mapLoaderScript;
	/// <summary>
	/// True for the 0.1 seconds between BeginShaking and EndShaking; it blocks any new shake until
	/// the current one ends.
	/// </summary>
	public bool isUnderShakedAttacking;
	/// <summary>
	/// Storage sprites for five fill levels, found by child name in UpdateBuildingStorageSprite; at
	/// most one is kept active by UpdateResourcePercentage.
	/// </summary>
	private GameObject storage1;
	private GameObject storage2;
	private GameObject storage3;
	private GameObject storage4;
	private GameObject storage5;
	private GameObject bubbleTips;
	private bool isTownHallBuilding;
	/// <summary>
	/// Normalized hit direction that SetShakeDirection fills in; BeginShaking passes it to the
	/// shake buff.
	/// </summary>
	private Vector3 underAttackingDirection;

	// Initialize
    #region Initialize
	protected override void Initialize_Op(System.Byte teamNum) // also called when GameMode switch from FormationEdit mode to Operate mode
	{
		// Runs again when the game mode changes to Operate. Unless Operate is current or pending,
		// only the base setup runs. Otherwise it sets up resource data, caches the Main and shadow
		// children, and creates inactive wreck and construction objects parented to the building.
		// It then picks the operation state in priority order: preview first, then wrecked when
		// any destroyed percent is left over, then creating, upgrading and normal.
		base.Initialize_Op(teamNum);
		#region Initialize Building based on logicalUnit result
		if(LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Operate || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
		{
			// Must come before the state is chosen, because the timers that InitializeResourceInfo
			// schedules are cancelled below for buildings that are still creating or upgrading.
			InitializeResourceInfo();
			if(logicalUnit != null && logicalUnit.data == 1000000)
				DataManager.Instance.UpdateTownHallLevel(logicalUnit.lvl);
			
			if(transform.FindChild ("Main") != null)
				mainGO = transform.FindChild ("Main").gameObject;
			if(transform.FindChild ("shadow") != null)
				shadowGO = transform.FindChild ("shadow").gameObject;
			
			Health health = gameObject.GetComponent<Health>();
			if(health != null)
			{
				// The wreck object is kept inactive as a child so that ChangeBuildingFacade can
				// later switch between it and Main.
				GameObject prefab = health.wreckPreab;
				if (prefab != null)
				{
					wreckGO = UnityEngine.Object.Instantiate(prefab) as GameObject;
					wreckGO.SetActive(false);
					wreckGO.transform.position = transform.position;	// position
					wreckGO.transform.rotation = transform.rotation;	// orientation
					wreckGO.transform.parent = transform;		// parent transform
				}
			}
			
			if(GameClient.Instance.ClientMapLoader != null && logicalUnit != null)
			{
				// The construction scaffold prefab is chosen by footprint width, so buildings of
				// the same width share one scaffold.
				GameObject prefab = GameClient.Instance.ClientMapLoader.GetBuildingConstructionPrefab(logicalUnit.width);
				if (prefab != null)
				{
					constructionGO = UnityEngine.Object.Instantiate(prefab) as GameObject;
					constructionGO.SetActive(false);
					constructionGO.transform.position = transform.position;	// position
					constructionGO.transform.rotation = transform.rotation;	// orientation
					constructionGO.transform.parent = transform;		// parent transform
				}
			}
			
			if(logicalUnit != null)
			{
				if(logicalUnit.IsPreviewState)
				{
					logicalUnit.OperationState = EBuildingOperationState.EBS_Preview;
				} 
				else if(logicalUnit.LastDestroyedPercent > 0)
				{
					logicalUnit.OperationState = EBuildingOperationState.EBS_Wrecked;
				}
				else if (logicalUnit.InBuildingProcess()) 
				{
					logicalUnit.OperationState = EBuildingOperationState.EBS_Creating;
				}
				else if (logicalUnit.InUpgradingProcess()) 
				{
					logicalUnit.OperationState = EBuildingOperationState.EBS_Upgrading;
				}
				else
				{
					logicalUnit.OperationState = EBuildingOperationState.EBS_Normal;
				}
			}
			
			// Reads logicalUnit without a null check, unlike the block above, so this step needs a
			// logical unit to be present.
			if(logicalUnit.OperationState == EBuildingOperationState.EBS_Creating
				|| logicalUnit.OperationState == EBuildingOperationState.EBS_Upgrading)
			{
				// cancel the collect icon
				SetAttachmentsVisible(false);
			}
			
			// A building that is wrecked gets no progress bar here even if it is still creating or
			// upgrading; EndWreckState returns it to one of those states later.
			if(logicalUnit != null && !logicalUnit.InWreckState() && ( logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess()) )
				ShowProgressBar();
		}
		#endregion
	}
	
	public EBuildingOperationState OperationState
	{
		get 
		{
			// With no logical unit the building reports Normal, so callers that compare against
			// Wrecked or Creating see false.
			if(logicalUnit != null)
			{
				return logicalUnit.OperationState;
			}
			return EBuildingOperationState.EBS_Normal;
		}
	}

	public ECollectBuildingResourceState ReourceState
	{
		get
		{
			return reourceState;
		}
		set
		{
			// Only a real change notifies the collect effect manager; setting the same value again
			// does nothing.
			if(reourceState != value)
			{
				reourceState = value;
				OnBuildingResourceStateChange();
			}
		}
	}
	
	public void UpdateBuildingUpgradeSprite()
	{
		// Picks the sprite set from the building's data id and current level, so it must run after
		// lvl has been changed.
		if(changeSpriteController != null)
		{
			changeSpriteController.UpdateUpgradeSprite(logicalUnit.data, logicalUnit.lvl);
		}
	}

    protected virtual void ChangeBuildingFacade(EBuildingOperationState state)
	{
		// Every facade object is switched off first, so exactly the objects for the new state end
		// up active. Preview has no case below and therefore shows none of them.
		if(mainGO != null)
			mainGO.SetActive(false);
		if(wreckGO != null)
			wreckGO.SetActive(false);
		if(constructionGO != null)
			constructionGO.SetActive(false);
		if(shadowGO != null)
			shadowGO.SetActive(false);
		
		switch(state)
		{
			// Upgrading keeps the normal look; upgrade progress shows only through the effect and
			// progress bar.
			case EBuildingOperationState.EBS_Upgrading:
			case EBuildingOperationState.EBS_Normal:
			{
				if(mainGO != null)
					mainGO.SetActive(true);
				if(shadowGO != null)
					shadowGO.SetActive(true);
				break;
			}
			case EBuildingOperationState.EBS_Wrecked:
			{
				if(wreckGO != null)
				{
					wreckGO.SetActive(true);
                    // Rebuilding starts from the part that survived. For example, a
                    // LastDestroyedPercent of 0.8 gives 0.2, and UpdateWreckState then adds 0.003
                    // each frame.
                    reconstructionPercent = 1f - logicalUnit.LastDestroyedPercent;
                }
				break;
			}
			case EBuildingOperationState.EBS_Creating:
			{
				if(constructionGO != null)
				{
					constructionGO.SetActive(true);
				}
				break;
			}
		}
	}
	
	protected virtual void EventBuildingOperationStateChanged(EBuildingOperationState newState)
	{
		// Reacts to logical state changes. The facade is switched first, and then the resource
		// cycle is moved to match: back to Normal starts the fill timers from the last display
		// time, while building, upgrading, preview and wreck stop the cycle in a non-collect
		// state.
		ChangeBuildingFacade(newState);
		switch(newState)
		{
		case EBuildingOperationState.EBS_Normal:
			HideProgressBar();
			// Resets the animation to empty before the Full or Empty branch, so a building that is
			// already full still plays the full trigger from a known starting point.
			EnterEmptyResourceState();
			uint elapsedTime = GetDisplayCollectResourceDeltaSeconds();
			if(elapsedTime >= resourceCollectIntervalSecs)
				ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Full, resourceCollectIntervalSecs, elapsedTime);
			else
				ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Empty, resourceCollectIntervalSecs, elapsedTime);
			break;
		case EBuildingOperationState.EBS_Creating:
			ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Building);
			EventBuildingCreateStarted_CheckTutorial();
			break;
		case EBuildingOperationState.EBS_Upgrading:
			ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Upgrading);
			EventBuildingUpgradeStarted_CheckTutorial();
			break;
		case EBuildingOperationState.EBS_Preview:
		// Preview and wreck share the Wrecked resource state, and neither one schedules any fill
		// timers.
		case EBuildingOperationState.EBS_Wrecked:
			ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Wrecked);
			break;
		}
	}
	
	protected override void RegisterOpertaionEventHandlers()
	{
		base.RegisterOpertaionEventHandlers();
		// Must be matched by the removals in UnRegisterOpertaionEventHandlers; the map loader is a
		// singleton and would otherwise still call back into this building after it has gone.
		logicalUnit.EventCheckResourceCollectState += EventCheckResourceCollectState;
		logicalUnit.EventBuildingOperationStateChanged += EventBuildingOperationStateChanged;
		LogicalMapLoader.Instance.EventStartPreview += EventStartPreview;
		LogicalMapLoader.Instance.EventEndPreview += EventEndPreview;
	}
	
	protected override void UnRegisterOpertaionEventHandlers()
	{
	   base.UnRegisterOpertaionEventHandlers();
		logicalUnit.EventCheckResourceCollectState -= EventCheckResourceCollectState;
		logicalUnit.EventBuildingOperationStateChanged -= EventBuildingOperationStateChanged;
		LogicalMapLoader.Instance.EventStartPreview -= EventStartPreview;
		LogicalMapLoader.Instance.EventEndPreview -= EventEndPreview;
	   	// Only the icon timer is cancelled here; the Enter*ResourceState timers stay scheduled
	   	// unless CancelReourceInvoke runs.
	   	this.CancelInvoke("ShowCollectIcon");
	}
	#endregion
	
    // Resource
	#region Resource_Collection
	private void InitializeResourceInfo()
	{
		#region Initialize Resource Info
		// Fills the resource type, hourly rate and cap into the logical unit from its data id and
		// level; these values are then used to set up storage and to count collections.
		OperationUtil.GetBuildingResourceProductionInfo(logicalUnit.data, logicalUnit.lvl, ref logicalUnit.resourceType, ref logicalUnit.resourcePerHour, ref logicalUnit.resourceMax);
		logicalUnit.InitializeResourceStorage();
		if(logicalUnit != null && logicalUnit.CanProduceResource())
		{
			// A building that has no collect time yet starts producing from the current server
			// time, with the display time set to the same instant.
			if(logicalUnit.mineCollectTime <= 0)
			{
				logicalUnit.mineCollectTime = OnlineClient.Instance.GetServerTime();
				logicalUnit.mineDisplayTime = logicalUnit.mineCollectTime;
			}
			SetupCollectResourceTip();
			if(!logicalUnit.InBuildingProcess() && !logicalUnit.InUpgradingProcess())
			{
				// Old fill timers are cleared before new ones are scheduled, so a call after an
				// upgrade does not leave two sets of Middle and Full timers running.
				CancelReourceInvoke();
				EnterEmptyResourceState();
				resourceCollectIntervalSecs = OperationUtil.GetResourceCollectIntervalSecs();
				// check whether could collect
				if( logicalUnit.data != 1000051)
				{
					// Data id 1000051 takes the else branch and gets no timed cycle; its icon is
					// hidden, and SetShowCollectIcon keeps it hidden until enough resource builds
					// up.
					var elapsedTime = GetDisplayCollectResourceDeltaSeconds();
					if(elapsedTime >= resourceCollectIntervalSecs)
						ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Full ,resourceCollectIntervalSecs, elapsedTime);
					else
						ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Empty ,resourceCollectIntervalSecs, elapsedTime);
				}
				else	
				{	CancelInvoke("ShowCollectIcon");
					SetShowCollectIcon(false);
					}
			}
		}
		#endregion
	}
	
	public void ChangeBuildingResourceStateTo(ECollectBuildingResourceState toState, int collectIntervalSecs = 0, uint deltaSecs=0)
	{
		// Applies the visual side of a resource state, then records the state. Empty schedules the
		// rest of the cycle by name, shifted by the seconds already passed. For example, an
		// interval of 60 and a delta of 20 give Middle in 10 seconds, then Full and the collect
		// icon in 40 seconds.
		switch(toState)
		{
			case ECollectBuildingResourceState.Empty:
				{
					ChangeBuildingAnimation(EBUildingAnimationType.EBT_Empty);
					SetShowCollectIcon(false);
					// Integer division is used, so an odd interval such as 61 puts Middle at 30
					// seconds, minus the delta.
					Invoke("EnterMiddleResourceState", collectIntervalSecs/2- (int)deltaSecs);
					Invoke("EnterFullResourceState", collectIntervalSecs - (int)deltaSecs);
					Invoke("ShowCollectIcon", collectIntervalSecs- (int)deltaSecs); 
				}break;
			case ECollectBuildingResourceState.Middle:
				SetShowCollectIcon(false);
				break;
			case ECollectBuildingResourceState.Full:
				ChangeBuildingAnimation(EBUildingAnimationType.EBT_Full);
				SetShowCollectIcon(true);
				break;
			case ECollectBuildingResourceState.Collect:
				SetShowCollectIcon(true);
				break;
			case ECollectBuildingResourceState.Building:
			// Building and upgrading stop every fill timer and the pending icon timer, so an old
			// cycle cannot show the icon partway through construction.
			case ECollectBuildingResourceState.Upgrading:
				ChangeBuildingAnimation(EBUildingAnimationType.EBT_Empty);
				ShowProgressBar();
				SetShowCollectIcon(false);
				CancelReourceInvoke();
				CancelInvoke("ShowCollectIcon");
				break;
		}
		// Set last, so the collect effect manager sees the new state only after the animation and
		// icon have changed.
		ReourceState = toState;
	}
	
	public void UpdateResourceStorage()
	{
		// Re-reads the rate and cap for the current level and restarts the fill cycle, then has
		// the data manager adjust its totals.
		InitializeResourceInfo();
		DataManager.Instance.ClientAdjustResourceInfo();
	}
	
	public enum EBUildingAnimationType
	{
		EBT_Empty = 0,
		EBT_Middle = 1,
		EBT_Full = 2
	}
	
	private static readonly string NAME_SocketUpgradeEffect = "Socket_UpgradeEffect";
	public void ShowBuildingEffect()
	{
		// find the upgrade effect play position
		Vector3 effectPosition = Vector3.zero;
		// Uses the dedicated effect socket when the model has one, and the building origin
		// otherwise.
		Transform socketUpgradeEffect = GetSocket(NAME_SocketUpgradeEffect);
		if(socketUpgradeEffect != null)
		{
			effectPosition = socketUpgradeEffect.position;
		}
		else
		{
			effectPosition = this.transform.position;
		}
		// The completion effect is created once and reused; later calls move and re-enable it.
		// UpdateCreateAndUpgradeEffect hides it one second after the start time stored below.
		if(null == buildingUpgradeCompletedEffect)
		{
			buildingUpgradeCompletedEffect = UnityEngine.Object.Instantiate(AssetStore.Instance.FindAsset(100000067), effectPosition, CameraController.cameraRot) as GameObject;
		}
		else
		{
			buildingUpgradeCompletedEffect.transform.position = effectPosition;
			buildingUpgradeCompletedEffect.transform.rotation = CameraController.cameraRot;
			buildingUpgradeCompletedEffect.SetActive(true);
		}
		buildingUpgradeCompletedEffectStartTime = Time.time;
	}
	
	private void ShowBuildingEffectAndMessage(bool upgrade)
	{
		ShowBuildingEffect();
		
		if(logicalUnit != null)
		{
			// The upgrade flag is not used here; creation and upgrade completion both show the
			// same notification for the logical unit.
			GUIManager.Instance.GUIPlayerBaseController.ShowNotificationWindowByBuilding(logicalUnit);
		}
	}
	
	protected override void EventFinishedCreating(bool instantFinish)
	{
		// For data id 1000010 the radar level is recomputed, and whichever scene GUI is loaded is
		// told; the world map GUI takes priority over the player base GUI.
		if(logicalUnit != null && logicalUnit.data == 1000010)
		{
			DataManager.Instance.UpdateRadarLevel(UnitManager.GetRadarLevel());
			
			if(GUIManager.Instance.WorldMapSceneGUILoader != null)
				GUIManager.Instance.WorldMapSceneGUILoader.OnRadarUpgrade();
			else
			{
				if(GUIManager.Instance.PlayerBaseSceneGUILoader != null)
					GUIManager.Instance.PlayerBaseSceneGUILoader.OnRadarUpgrade();
			}
		}
		// The storage refresh comes before the XP gain and the effects, so the production rate and
		// the Empty timers reflect the finished building.
		UpdateResourceStorage();
		ClientAddXPGain();
		ShowBuildingEffectAndMessage(false);
		OperationUtil.PlayUnitCreatedSound();
		if(logicalUnit != null && logicalUnit.data == 1000000)
			DataManager.Instance.UpdateFreeSpeedUpTime();
		
		// Called with true from FinishCreating; the flag is passed on but does not change what the
		// tutorial check does.
		EventFinishedCreating_CheckTutorial(instantFinish);
	}
	
	protected override void EventFinishedUpgrading(bool instantFinish)
	{
		if(logicalUnit != null && logicalUnit.data == 1000010)
		{
            DataManager.Instance.UpdateRadarLevel(UnitManager.GetRadarLevel());

            if (GUIManager.Instance.WorldMapSceneGUILoader != null)
				GUIManager.Instance.WorldMapSceneGUILoader.OnRadarUpgrade();
			else
			{
				if(GUIManager.Instance.PlayerBaseSceneGUILoader != null)
					GUIManager.Instance.PlayerBaseSceneGUILoader.OnRadarUpgrade();
			}
		}
		// Runs after the level has been raised by FinishUpgrading, so the production info and XP
		// are looked up for the new level.
		UpdateResourceStorage();
		ClientAddXPGain();
		ShowBuildingEffectAndMessage(true);
		OperationUtil.PlayUnitUpgradedSound();
		if(logicalUnit != null && logicalUnit.data == 1000000)
		{
			DataManager.Instance.UpdateTownHallLevel(logicalUnit.lvl);
			DataManager.Instance.UpdateFreeSpeedUpTime();
		}
		EventFinishedUpgrading_CheckTutorial(instantFinish);
		// Sprite and prefab updates come last, after the level-dependent data and notifications
		// have been refreshed.
		UpdateBuildingUpgradeSprite();

        LogicalMapLoader.Instance.UpgradeBuildingPrefab(logicalUnit, false);

        GUIManager.Instance.NotifyBuildingUpgradeFinished(logicalUnit.data);
	}
	
	private void ClientAddXPGain()
	{
		// XP is looked up by data id and the level just reached, then shown by OperationUtil at
		// this building's transform.
		int xpGain = OperationUtil.GetXpGainForBuilding(logicalUnit.data, logicalUnit.lvl);
		
		OperationUtil.ClientAddXPGain(xpGain, transform);
	}
	
	public static void UpdateResourceCollectTime(int data, int buildIndex, uint lastCollectTime)
	{
		// Finds the logical building by data id and unique index. Only a producing match is
		// updated, and the search stops there. Both the real and the display collect time are set,
		// so the display timer restarts from the same moment.
		foreach(LogicalBuilding building in LogicalWorld.Instance.Game.BuildingList)
		{
			if(building.data == data && building.uniqueIndex == buildIndex)
			{
				if(building.CanProduceResource())
				{
					building.mineCollectTime = lastCollectTime;
					building.mineDisplayTime = lastCollectTime;
					break;
				}
			}
		}
	}
	
	public static void UpdateReourceCollectCount(int data, int buildIndex, uint unCollectCount)
	{
		// Same matching as UpdateResourceCollectTime, but it only stores the count that has not
		// been collected yet.
		foreach(LogicalBuilding building in LogicalWorld.Instance.Game.BuildingList)
		{
			if(building.data == data && building.uniqueIndex == buildIndex)
			{
				if(building.CanProduceResource())
				{
					building.unCollectNum = unCollectCount;
					break;
				}
			}
		}	
	}
	
	public static void UpdateResourceCollectInfo(int data, int buildIndex, uint unCollectCount, uint lastCollectTime, uint displayTime)
	{
		// Sets all three server-reported values at once; the display time may differ from the
		// collect time, and the icon timers follow the display time.
		foreach(LogicalBuilding building in LogicalWorld.Instance.Game.BuildingList)
		{
			if(building.data == data && building.uniqueIndex == buildIndex)
			{
				if(building.CanProduceResource())
				{
					building.mineCollectTime = lastCollectTime;
					building.unCollectNum = unCollectCount;
					building.mineDisplayTime = displayTime;
					break;
				}
			}
		}
	}

	#region basic info

	private uint GetCollectResourceDeltaSeconds(uint serverTime)
	{
		// Clamps to zero when the server time is earlier than the last collect time, because a
		// uint subtraction would otherwise wrap to a huge number of seconds.
		uint collectTime = logicalUnit.mineCollectTime;
		return (serverTime >= collectTime) ? (serverTime - collectTime) : 0;
	}
	
	protected uint GetDisplayCollectResourceDeltaSeconds()
	{
		// Same clamp as above, but measured from the display time, which decides the Empty, Middle
		// and Full timing rather than the amount collected.
		uint serverTime = OnlineClient.Instance.GetServerTime();
		uint collectTime = logicalUnit.mineDisplayTime;
		return (serverTime >= collectTime) ? (serverTime - collectTime) : 0;
	}
	#endregion
	#endregion
	
    // UI
	#region UI_setup
	void ReplaceShaderIfNecessary(GameObject go)
	{
		// Only when the platform helper says so is the Android sprite shader swapped in on the
		// given object.
		if( RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid() )
		{
			RalteRiaPlatform.ReplaceSpriteShaderForAndroid(go);
		}
	}

	private void SetupCollectResourceTip()
	{
		// The collect icon is created only once per building. It is parented, kept inactive and
		// attached to its socket, and the socket transform is kept as the end point of the collect
		// animation.
		if(collectResourceTip == null)
		{
			// setup collect resource tip
			GameObject prefab = AssetStore.Instance.FindAsset(100000076);
			if(prefab != null)
			{
				GameObject cpGO = UnityEngine.Object.Instantiate(prefab, this.transform.position, this.transform.rotation)as GameObject;
				ReplaceShaderIfNecessary(cpGO);
				cpGO.transform.parent = this.transform;
				cpGO.SetActive(false);
				collectResourceSocket = this.AttachToSocket(cpGO.transform, collectResourceSocketName);
				collectResourceTip = cpGO.GetComponent<CollectResource>();
				if(collectResourceTip != null)
				{
					collectResourceTip.SetResourceType(logicalUnit.resourceType);
				}
			}
		}
	}

	private void ShowCollectIcon()
	{
		// 如果是跳板站，则不显示
		if(LogicalWorld.Instance.CurrentIslandIsMyOutPost())
			return;

		SetShowCollectIcon(true);
	}
	
	private void OnBuildingResourceStateChange()
	{
        //use non-synchronizable actor managerer , i.e., collect effect manager at present
        NonSynchronizableActorManager.Instance.OnBuildingStateChanged(this, ReourceState);
	}
	
	protected void EnterEmptyResourceState()
	{
		ChangeBuildingAnimation(EBUildingAnimationType.EBT_Empty);
		ReourceState = ECollectBuildingResourceState.Empty;
	}
	
	protected void EnterMiddleResourceState()
	{
		ChangeBuildingAnimation(EBUildingAnimationType.EBT_Middle);
		ReourceState = ECollectBuildingResourceState.Middle;
	}
	
	protected void EnterFullResourceState()
	{
		ChangeBuildingAnimation(EBUildingAnimationType.EBT_Full);
		ReourceState = ECollectBuildingResourceState.Full;
	}
	
	protected void EnterCollectResourceState()
	{
		// Passes through Collect on the way to Empty, so the manager receives both changes, one
		// after the other.
		ReourceState = ECollectBuildingResourceState.Collect;
		ReourceState = ECollectBuildingResourceState.Empty;
	}
	
	protected void CancelReourceInvoke()
	{
		// Uses the same method-name strings that Invoke was given; a rename that misses either
		// place leaves timers that can no longer be cancelled.
		CancelInvoke("EnterEmptyResourceState");
		CancelInvoke("EnterMiddleResourceState");
		CancelInvoke("EnterFullResourceState");
		CancelInvoke("EnterCollectResourceState");
	}
	
	protected void SetShowCollectIcon(bool show)
	{
		// can't show collect icon during preview
		if(isInPreview && show)
			return;

		// For data id 1000051 a request to show the icon turns into a check every 5 seconds until
		// HasResourceToCollect is true.
		if(logicalUnit.data == 1000051 )
		{
			if(show && !HasResourceToCollect())
			{
				Invoke("ShowCollectIcon", 5f);
				return;
			}
		}

		if(collectResourceTip == null)
			return;
		if(logicalUnit != null)
		{
			// Keeps the logical unit's fixedInBuildingMode flag equal to whether the collect icon
			// is visible.
			logicalUnit.fixedInBuildingMode = show;
		}
		collectResourceTip.SetVisible(show);
		
		SetShowCollectIcon_CheckTutorial(show);
	}
	#endregion

    // Resource
	#region Resource_Collection
	public void EventCheckResourceCollectState()
	{
		// Forwarded from the logical unit; the collect icon decides its own state, and nothing
		// happens if no icon exists.
		if(collectResourceTip != null)
			collectResourceTip.CheckResourceCollectState();
	}

	public override bool HasResourceToCollect()
	{
		uint serverTime = OnlineClient.Instance.GetServerTime();
		// Needs more than 5 units: a count of exactly 5 still counts as nothing to collect.
		return GetCollectResourceCount(serverTime) > 5;
	}

	public override int GetCollectResourceMinTime()
	{
		return OperationUtil.GetCollectResourceMinTime(logicalUnit.resourcePerHour);
	}
	
	public override bool CanCollectResource()
	{
		// The visible icon is part of the test, so hiding it during preview or wreck also blocks
		// collection.
		return (collectResourceTip != null && collectResourceTip.IsVisible()
			&& logicalUnit.CanProduceResource())?true:false;
	}
	
	private int GetCollectResourceCount(uint serverTime)
	{
		uint deltaTime = GetCollectResourceDeltaSeconds(serverTime);
		int collectCount = 0;
		// Ordinary resources are counted from elapsed time, the uncollected carry-over, the hourly
		// rate and the cap. Currency is counted only for a transporter, from its troop data; any
		// other building that produces currency returns 0.
		if(logicalUnit.resourceType != (int)EResourceType.Currency)
		{
			collectCount = OperationUtil.CalcCollectResourceCountFromHome(deltaTime, (int)logicalUnit.unCollectNum,
				logicalUnit.resourcePerHour, logicalUnit.resourceMax, logicalUnit.resourceType);
		}
		else
		{
			LogicalTransporter transporter = logicalUnit as LogicalTransporter;
			if(transporter != null)
				collectCount = OperationUtil.CalcCollectCurrencyCount(deltaTime, logicalUnit.unCollectNum, transporter.TroopData, logicalUnit.resourceMax);
		}

		WICore.GeneralLog(string.Format("[Robin] GetCollectResourceCount, lastCollectTime:{0}, ServerTime:{1}, deltaTime:{2}, collectCount:{3}", logicalUnit.mineCollectTime, OnlineClient.Instance.GetServerTime(), deltaTime, collectCount));
		return collectCount;
	}
	
	public override bool CollectResource()
	{
		bool success = false;
		uint serverTime = OnlineClient.Instance.GetServerTime();
		// The server time is read once and used for both the count and the collect request, so the
		// amount and the timestamp sent match each other.
		int collectCount = GetCollectResourceCount(serverTime);
		
		if(collectCount > 0)
		{
			CollectResource_CheckTutorial();
			//update local resource data
			int clampAmount = 0;
			if(logicalUnit.resourceType != (int)EResourceType.Currency)
			{
				// The returned amount is what the local storage could actually take; zero means
				// storage is full or missing.
				clampAmount = DataManager.Instance.resourceData.ClampAddResourceCount(logicalUnit.resourceType, collectCount);
			}
			else
			{
				DataManager.Instance.AddCurrency(collectCount);
				clampAmount = collectCount;
			}
			if(clampAmount > 0)
			{
				// The server is told only the clamped amount, not the raw count, so local and
				// server totals stay in step.
				OnlineClient.Instance.OnlineRequest_Home_CollectMine(logicalUnit.data, logicalUnit.uniqueIndex,
				                                                 logicalUnit.resourceType, clampAmount, serverTime);
				OperationUtil.PlayResourceIncrementAnimation(transform.position, collectResourceSocket.position,
			                                                 logicalUnit.resourceType, clampAmount, true, false, false);
				success = true;
			}
			else
			{
				// When nothing fits, the message depends on whether a storage building for this
				// resource exists: a full-capacity message if it does, a build-storage hint if
				// not.
				if(DataManager.Instance.playerBaseBackup.IsResourceBuildingCreated(logicalUnit.resourceType))
					GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetResourceCapacityFull(logicalUnit.resourceType));
				else
					GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetNeedToCreateResourceStorageTips(logicalUnit.resourceType));
				SetShowCollectIcon(false);
				// On this path the icon is hidden and shown again after one full interval, and the
				// state stays as it was, so no new fill cycle starts.
				Invoke("ShowCollectIcon", resourceCollectIntervalSecs); 
				return success;
			}
		}

		// After a successful collect, or when there was nothing to collect, the cycle restarts
		// from empty with a delta of zero. The method returns true only when something was added.
		ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Empty, resourceCollectIntervalSecs);
		
		return success;
	}
	#endregion
	
	#region Operate_Update
	protected virtual void UpdateCreateAndUpgradeEffect()
	{
		// Transporters and gunboats are skipped for the upgrading effect, but all buildings still
		// get the completion-effect timeout below.
		if(logicalUnit != null &&
			!(logicalUnit is LogicalTransporter) &&
			!(logicalUnit is LogicalGunBoat))
		{
			if( logicalUnit.InUpgradingProcess() && !logicalUnit.InWreckState())
			{
				if(!isShowUpgradingEffect)
				{
					if(null == buildingUpgradingEffect)
					{
						GameObject asset = null;
						// Only widths 3, 4 and 5 have an upgrading effect; for any other width
						// nothing is created, yet the flag below is still set, so the lookup is
						// not tried again each frame.
						if(logicalUnit.width == 3)
							asset = AssetStore.Instance.FindAsset(100000055);
						else if(logicalUnit.width == 4)
							asset = AssetStore.Instance.FindAsset(100000056);
						else if(logicalUnit.width == 5)
							asset = AssetStore.Instance.FindAsset(100000057);
						if(asset != null)
						{
							buildingUpgradingEffect = UnityEngine.Object.Instantiate(asset, this.transform.position, CameraController.cameraRot) as GameObject;
							buildingUpgradingEffect.transform.parent = this.gameObject.transform;
						}
					}
					else
					{
						buildingUpgradingEffect.SetActive(true);
					}
					isShowUpgradingEffect = true;
				}
			}
			else
			{
				// turn off the upgrading effect
				if(isShowUpgradingEffect && buildingUpgradingEffect != null)
				{
					buildingUpgradingEffect.SetActive(false);
					isShowUpgradingEffect = false;
				}
			}
		}
		
		// effect after upgrade completed finished
		if(buildingUpgradeCompletedEffectStartTime > 0 
			&& (Time.time - buildingUpgradeCompletedEffectStartTime) > 1.0f)
		{
			if(buildingUpgradeCompletedEffect != null)
			{
				buildingUpgradeCompletedEffect.SetActive(false);
			}
			buildingUpgradeCompletedEffectStartTime = 0;
		}
	}
	
	protected void UpdateOperate()
	{
		// Run every frame from Update: effects first, then the progress bar, which may ask the
		// server about completion, then the wreck rebuild.
		UpdateCreateAndUpgradeEffect();
		UpdateProcessBar();
		UpdateWreckState();
	}
	
	protected virtual void UpdateWreckState()
	{
		// Each frame while wrecked, the rebuild fraction grows by 0.003. Starting from 0.2, it
		// passes 1 after 267 frames, so the time depends on the frame rate.
		if(OperationState == EBuildingOperationState.EBS_Wrecked)
		{
			if(!isInWreck)
			{
				isInWreck = true;
				HideCollectIcon(true);
			}
			
			reconstructionPercent += 0.003f;
			if(reconstructionPercent > 1.0f)
			{
				EndWreckState();
			}
			else
			{
				if(_health != null)
				{
					_health.SetHealthBarVisible(true);
					_health.UpdateHealthBar(reconstructionPercent * logicalUnit.maxHitpoints);
				}
				// Once more than half is rebuilt, the normal facade is applied again every frame
				// for the rest of the rebuild.
				if(reconstructionPercent > 0.5f)
				{
					// change to normal facade after reconstruction percent is more than 50 percent
					ChangeBuildingFacade(EBuildingOperationState.EBS_Normal);
				}
			}
		}
	}
	
	protected virtual void EndWreckState()
	{
		// Chooses the state to return to in the same order as Initialize_Op, without the preview
		// and wreck checks: creating, then upgrading, then normal.
		if(logicalUnit != null && OperationState == EBuildingOperationState.EBS_Wrecked)
		{
            if(isInWreck)
			{
				isInWreck = false;
				HideCollectIcon(false);
			}
			if(_health != null)
			{
				_health.SetHealthBarVisible(false);
			}
			
			if (logicalUnit.InBuildingProcess()) 
			{
				logicalUnit.OperationState = EBuildingOperationState.EBS_Creating;
			}
			else if (logicalUnit.InUpgradingProcess()) 
			{
				logicalUnit.OperationState = EBuildingOperationState.EBS_Upgrading;
			}
			else if(logicalUnit != null)
			{
				logicalUnit.OperationState = EBuildingOperationState.EBS_Normal;
			}
		}
	}
	
	private void EventStartPreview()
	{
		if(!isInPreview)
		{
			isInPreview = true;
			// Only the first start event acts, so repeated events do not hide and cancel more than
			// once.
			HideCollectIcon(true);
		}
	}
	
	private void EventEndPreview()
	{		
		if(isInPreview)
		{
			isInPreview = false;
			HideCollectIcon(false);
		}
	}
	
	private void HideCollectIcon(bool hide)
	{
        if (hide)
		{
			// A visible, collectable icon is hidden; otherwise only the pending icon timer is
			// cancelled, and the fill timers keep running.
			if(CanCollectResource())
			{
				SetShowCollectIcon(false);
			}
			else
			{
				CancelInvoke("ShowCollectIcon");
			}
		}
		else
		{
			// On unhide, the icon is shown at once if a full interval has passed since the display
			// time. For example, with an interval of 60 and 45 seconds elapsed, it is scheduled in
			// 15 seconds.
			uint elapsedTime = GetDisplayCollectResourceDeltaSeconds();
			if(elapsedTime >= resourceCollectIntervalSecs)
			{
				SetShowCollectIcon(true);
			}
			else
			{
				Invoke ("ShowCollectIcon", resourceCollectIntervalSecs - elapsedTime);
			}
		}
	}
    #endregion

	#region UI_utility
	public void ShowBubbleTips(bool show, string msg = null)
	{
		// The bubble is created lazily, and only when it is being shown and the asset exists; a
		// hide request before that does nothing except the tutorial check.
		if(null == bubbleTips && show && AssetStore.Instance.FindAsset(100000066) != null)
		{
			bubbleTips = UnityEngine.Object.Instantiate(AssetStore.Instance.FindAsset(100000066)) as GameObject;
			AttachToSocket(bubbleTips.transform, bubbleTipsSocketName);
		}
		if(bubbleTips != null)
		{
			if(show && msg != null)
			{
				// Inactive children are searched too, and the message goes into the first TextMesh
				// found.
				TextMesh[] tms = bubbleTips.GetComponentsInChildren<TextMesh>(true);
				if(tms != null && tms.Length > 0)
				{
					tms[0].text = msg;
				}
			}
			bubbleTips.SetActive(show);
		}
		
		// Runs after the bubble is activated, so the tutorial check can turn it off again during
		// the mainline tutorial.
		ShowBubbleTips_CheckTutorial(show, msg);
	}
	
	public virtual void CheckShowUpgradeTips()
	{
		if(null == UpgradeTips && AssetStore.Instance.FindAsset(100000068) != null)
		{

			UpgradeTips = UnityEngine.Object.Instantiate(AssetStore.Instance.FindAsset(100000068)) as GameObject;
			ReplaceShaderIfNecessary(UpgradeTips);
			// The scale recorded before attaching is put back afterwards, so whatever
			// AttachToSocket does to localScale is undone.
			Vector3 scale = UpgradeTips.transform.localScale; // record the original scale
			AttachToSocket(UpgradeTips.transform, upgradeTipsSocketName);
			UpgradeTips.transform.localScale = scale;
		}
		bool shouldShow = ShouldShowUpgradeTips();
		if(UpgradeTips != null)
		{
			UpgradeTips.SetActive(shouldShow);
		}
	}
	
	protected virtual bool ShouldShowUpgradeTips()
	{
		// Tips are shown only on the home map in Operate mode, current or pending, when no
		// building anywhere is creating or upgrading, for team 0, when the upgrade is allowed (the
		// main base has its own check), when the building is below its maximum level, and when the
		// next level's cost limit does not block it.
		if((LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate && LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Operate)
			|| LogicalWorld.Instance.CurrentMapID != WorldMapStore.MAPID_HOME)
			return false;

		LogicalBuilding logicalBuilding = OperationUtil.GetCurrentCreatingOrUpgradingBuilding();
		if(logicalBuilding != null)
			return false;

		if(logicalUnit == null || logicalUnit.GetTeamNum() != 0)
			return false;

		bool canUpgradeBuilding = false;
		if(LogicalWorld.Instance.Game != null && logicalUnit == LogicalWorld.Instance.Game.MainBase)
		{
			canUpgradeBuilding = OperationUtil.CanUpgradeHQ();
		}
		else
		{
			canUpgradeBuilding = OperationUtil.CanUpgradeBuilding(logicalUnit);
		}
		
		if(!canUpgradeBuilding)
		{
			return false;
		}
		
		LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(logicalUnit.data);
		if (logicalBuildingData != null && logicalBuildingData.GetMaxLevel() <= logicalUnit.lvl)
		{
			return false;
		}
		
		int costLimitIndex = 0;
		// A true result means the next level's build cost is over a limit, so the tip is hidden;
		// the limit index is not used here.
		if(OperationUtil.CheckBuildingBuildCostLimit(logicalUnit.data, logicalUnit.lvl + 1, out costLimitIndex))
		{
			return false;
		}

		return true;
	}
	
	#region Basic_Operations
	public virtual void CancelCreating()
	{
		if(logicalUnit == null || !logicalUnit.InBuildingProcess())
			return;

		// Operating info is reset and the unit deselected before the actor is destroyed;
		// uniqueIndex is then read from the destroyed logical unit to notify listeners.
		DataManager.Instance.ResetCurrentOperatingBuildingInfo(logicalUnit.data, logicalUnit.uniqueIndex, BuildingOperateType.BOT_Create, false);
		UnitManager.Instance.DeSelectUnit(this);
		if(GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null)
				GameClient.Instance.ClientMapLoader.InGameEditor.HideArrows();
		LogicalWorld.Instance.DestroyActor(logicalUnit);
		DataManager.Instance.NotifyBuildingCreateStateChanged(logicalUnit.uniqueIndex, true);
	}

	public virtual void FinishCreating()
	{
		if(logicalUnit == null || !logicalUnit.InBuildingProcess())
			return;
		// When construction really ended in the past, production is dated from the end time rather
		// than from now, so the time since completion already counts towards the next collect.
		if(OnlineClient.Instance.GetServerTime() >= logicalUnit.GetBuildingCreatingEndTime() && logicalUnit.CanProduceResource() )
		{
			UpdateResourceCollectTime(logicalUnit.data, logicalUnit.uniqueIndex, logicalUnit.GetBuildingCreatingEndTime());
		}
		DataManager.Instance.ResetCurrentOperatingBuildingInfo(logicalUnit.data, logicalUnit.uniqueIndex, BuildingOperateType.BOT_Create, false);
		// The state is set to Normal before the finish event, so EventFinishedCreating runs its
		// resource refresh on a building that is no longer in process.
		logicalUnit.OperationState = EBuildingOperationState.EBS_Normal;
		
		//for record and show tips purpose
		if(logicalUnit != null)
		{
			EventFinishedCreating(true);
		}
		
		DataManager.Instance.NotifyBuildingCreateStateChanged(logicalUnit.uniqueIndex, false);
	}
	
	public virtual void FinishUpgrading(bool bInstantFinish, BuildingOperationInfo upgradeInfo = null)
	{
		// An instant finish may run even when the building is not in the upgrading process; a
		// normal finish needs the process.
		if(logicalUnit == null || (!logicalUnit.InUpgradingProcess() && !bInstantFinish))
			return;
		
		//override local data structure
		if(logicalUnit.InUpgradingProcess() && OnlineClient.Instance.GetServerTime() >= logicalUnit.GetBuildingUpgradeEndTime()
			&& logicalUnit.CanProduceResource() )
		{
			UpdateResourceCollectTime(logicalUnit.data, logicalUnit.uniqueIndex, logicalUnit.GetBuildingUpgradeEndTime());
		}
		DataManager.Instance.ResetCurrentOperatingBuildingInfo(logicalUnit.data, logicalUnit.uniqueIndex, BuildingOperateType.BOT_Upgrade, false);
		logicalUnit.OperationState = EBuildingOperationState.EBS_Normal;
		if(bInstantFinish && upgradeInfo != null)
		{
			// For an instant finish with server info, a level other than current plus one stops
			// here. The state is already Normal and the operating info already reset, but the
			// level, finish events and notification are skipped.
			if(upgradeInfo.lvl != logicalUnit.lvl + 1)
				return;
			logicalUnit.lvl = upgradeInfo.lvl;
		}
		else
			logicalUnit.lvl++;
		
		//for record and show tips purpose
		if(logicalUnit != null)
		{
			EventFinishedUpgrading(bInstantFinish);
		}

		DataManager.Instance.NotifyBuildingUpgradeStateChanged(logicalUnit.uniqueIndex);
	}

	public virtual void CancelUpgrading()
	{
		if(logicalUnit == null || !logicalUnit.InUpgradingProcess())
			return;

		DataManager.Instance.ResetCurrentOperatingBuildingInfo(logicalUnit.data, logicalUnit.uniqueIndex, BuildingOperateType.BOT_Upgrade, false);
		logicalUnit.OperationState = EBuildingOperationState.EBS_Normal;
		DataManager.Instance.NotifyBuildingUpgradeStateChanged(logicalUnit.uniqueIndex);
	}
	#endregion

	#region ProcessBar
	protected void ShowProgressBar()
	{
		// An active bar is left as it is; an existing but inactive bar is reused and refreshed
		// below.
		if(operationProgressBar != null && operationProgressBar.activeInHierarchy)
			return;

		if(operationProgressBar == null)
		{
			// create new progrss bar
			var asset = AssetStore.Instance.FindAsset(100000058);
			operationProgressBar = UnityEngine.Object.Instantiate(asset)as GameObject;
			if(operationProgressBar)
				operationProgressBar.SetActive(false);
			// The bar faces the camera and floats 2.5 units above the building origin.
			operationProgressBar.transform.rotation = CameraController.cameraRot;
			operationProgressBar.transform.parent = transform;
			operationProgressBar.transform.localPosition = new Vector3(0, 2.5f, 0);
		}
		
		// set the progress bar display with server time
		uint serverTime = OnlineClient.Instance.GetServerTime();
		uint endTime = GetBuildingOperationEndTime();
		// Remaining seconds are clamped at zero. For example, a total of 600 with 450 seconds left
		// gives a progress of 150 / 600 = 0.25.
		int endTimeSeconds = (int)((endTime > serverTime)? (endTime - serverTime):0);
		float buildTotalTime = GetBuildingOperationTotalTime();
		float timePass = buildTotalTime - endTimeSeconds;
		float progress = timePass / buildTotalTime;
		
		CommonProgressBar progressBar = operationProgressBar.GetComponent<CommonProgressBar>();
		if(progressBar != null)
		{
			progressBar.SetProgressBarInfo(EProgressBarType.EPBT_Create, progress, endTimeSeconds, EUnitTypeID.Unused);
		}
		operationProgressBar.SetActive(true);
		
		
		// The storage-full bubble is hidden while the bar is shown.
		ShowBubbleTips(false);
	}
	
	protected void RefreshBuildingProgress()
	{
		if(operationProgressBar != null)
		{
			//refresh the status of progress bar when camera got rotated
			{
				// Turns the bar to face the camera again whenever the camera rotation has changed.
				if(operationProgressBar.transform.rotation != CameraController.cameraRot)
				{
					operationProgressBar.transform.rotation = CameraController.cameraRot;
				}
			}
			
			float progress = 0;
			uint serverTime = OnlineClient.Instance.GetServerTime();
			uint startTime = GetBuildingOperationStartTime();
			uint endTime = GetBuildingOperationEndTime();
			float buildTotalTime = GetBuildingOperationTotalTime();
			// The unchecked uint difference turns negative once the server time passes the end
			// time, which the -1 and -2 cases below rely on.
			int endTimeSeconds = (int)(endTime - serverTime);
			// The 3-second shift means progress reaches 1 only when the server time is at least 3
			// seconds past the end time. For a 600-second job with -3 remaining, (600 + 3 - 3) /
			// 600 = 1.
			float timePass = buildTotalTime - endTimeSeconds - 3.0f; //fix bug 7055  ps: do not use seconds instead of using milliseconds 2014-03-18
			progress = 1.0f;
			if(buildTotalTime > 0)
			{
				progress = timePass / buildTotalTime;
			}
			// Logs the timing values only when the server time equals the start time.
			if(serverTime - startTime < 1)
			{
				WICore.GeneralLog(string.Format("RefreshBuildingProgress data={0} startTime={1} endTime={2} serverTime={3} timeTotal={4}",
				                                logicalUnit.data, startTime, endTime, serverTime, buildTotalTime));
			}
			
			// Completion goes through the data manager plus a partial home reload from the server;
			// the local state is not changed here. While the unit stays in process,
			// UpdateProcessBar repeats this about once per second.
			if(progress >= 1.0f)
			{
				BuildingOperationInfo upgradeInfo = new BuildingOperationInfo();
				upgradeInfo.data = logicalUnit.data;
				upgradeInfo.index = logicalUnit.uniqueIndex;
				upgradeInfo.endType = EndOperateBuildingType.ECBT_InstantFinish;
				
				//CheckShowPopupMenu
				if(logicalUnit != null && logicalUnit.selected && OperationUtil.GetCurrentPreviewStateUnit() == null)
				{
					GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController.CheckShowPopupMenuForLastSelectedUnit(true);
				}

				if(logicalUnit != null && logicalUnit.InBuildingProcess ())
				{
					// A creation completes at level 1, and an upgrade at the current level plus
					// one.
					upgradeInfo.lvl = 1;
					DataManager.Instance.UpdateCreateBuildingInfo(upgradeInfo);
				}
				if(logicalUnit != null && logicalUnit.InUpgradingProcess ())
				{
					upgradeInfo.lvl = logicalUnit.lvl + 1;
					DataManager.Instance.UpdateUpgradeBuildingInfo(upgradeInfo);
				}
				//ask for building finish down time
				OnlineClient.Instance.OnlineRequest_Home_PartialUpdate((int)msg.CSLoadHomeFlags.kCSLoadHomeFlag_buildings);
			}
			else
			{
				// set the progress bar display with server time
				endTimeSeconds = 0;
				if(buildTotalTime > 0)
				{
					endTimeSeconds = (int)(endTime - serverTime);
					// display progress bar little ahead for server lag
					if(endTimeSeconds <= 2)
					{
						// Shows a slightly larger countdown near the end: 2 shows as 3, 1 and 0 as
						// 2, -1 and -2 as 1, and anything lower as 0. Progress is then worked out
						// from the shown value, so it stays below 1 until completion.
						switch(endTimeSeconds)
						{
						case 2:
							endTimeSeconds = 3;
							break;
						case 1:
						case 0:
							endTimeSeconds = 2;
							break;
						case -1:
						case -2:
							endTimeSeconds = 1;
							break;
						default:
							endTimeSeconds = 0;
							break;
						}
					}
					progress = (buildTotalTime - endTimeSeconds) / buildTotalTime;
				}
				
				CommonProgressBar progressBar = operationProgressBar.GetComponent<CommonProgressBar>();
				if(progressBar != null)
				{
					progressBar.SetProgressBarInfo(EProgressBarType.EPBT_Create, progress, endTimeSeconds, EUnitTypeID.Unused);
				}
			}
		}
	}
	
	protected void HideProgressBar()
	{
		if(operationProgressBar != null)
		{
			operationProgressBar.SetActive(false);
		}
		
		//fix bug 6088
		if (logicalUnit.data == 1000000 
			&& DataManager.Instance.officerData.GetRecruitBubbleState())
			UnitManager.Instance.UpdateRecruitBubbleTipsVisibility (true);
		
		// Refreshes the storage sprite and the full bubble, which the in-process checks kept
		// hidden until now.
		UpdateResourcePercentage();
	}
	
	protected void UpdateProcessBar()
	{
		// Outside Operate mode the bar is hidden, but the refresh below still runs while the
		// building is in process.
		if(LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
		{
			if(operationProgressBar != null && operationProgressBar.activeInHierarchy)
				operationProgressBar.SetActive(false);
		}
		
		if(logicalUnit != null)
		{
			if (logicalUnit.InBuildingProcess () || logicalUnit.InUpgradingProcess ()) 
			{
				// The refresh, and with it the completion request, happens at most once per second
				// of game time.
				if(Time.time - lastRefreshProgressTime >= 1f)
				{
					RefreshBuildingProgress();
					lastRefreshProgressTime = Time.time;
				}
			}
		}
	}
	
	public override bool SetProgressBarSelected(bool isSelected)
	{
		CommonProgressBar commonProgressBar = null;
		if(operationProgressBar != null)
			commonProgressBar = operationProgressBar.GetComponent<CommonProgressBar>();
		// Returns whether a progress bar component was there to select, so callers can tell
		// whether the call did anything.
		if(commonProgressBar != null) 
		{
			commonProgressBar.setSelected(isSelected);
			return true;
		}
		return false;
	}
	
	public uint GetBuildingOperationStartTime()
	{
		// Creation is checked before upgrading; with neither in progress, the start time is 0.
		if(logicalUnit != null && logicalUnit.InBuildingProcess())
		{
			return logicalUnit.GetBuildingCreatingStartTime();
		}
		else if(logicalUnit != null && logicalUnit.InUpgradingProcess()) 
		{
			return logicalUnit.GetBuildingUpgradingStartTime();
		}
		return 0;
	}
	
	public uint GetBuildingOperationEndTime()
	{
		if(logicalUnit != null && logicalUnit.InBuildingProcess())
		{
			return logicalUnit.GetBuildingCreatingEndTime();
		}
		else if(logicalUnit != null && logicalUnit.InUpgradingProcess()) 
		{
			return logicalUnit.GetBuildingUpgradeEndTime();
		}
		return 0;
	}
	
	public uint GetBuildingOperationTotalTime()
	{
		// The total duration is shared by creation and upgrading; 0 when neither is in progress.
		if(logicalUnit != null && (logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess()))
		{
			return logicalUnit.GetBuildingTotalTime();
		}
		return 0;
	}
	#endregion
	
	private void UpdateResourcePercentage()
	{
		if (logicalUnit != null) 
		{
			// Only data ids 1000005 to 1000008 have fill-level sprites. The first storage slot out
			// of four that returns info decides the sprite; the break below stops after it.
			if (logicalUnit.data == 1000005 || 
				logicalUnit.data == 1000006 ||
                logicalUnit.data == 1000007 ||
			    logicalUnit.data == 1000008 
			    ) 
			{
				for(int i=0;i<4;++i)
				{
					Pair<int, int> storageInfo = logicalUnit.GetStorageInfo(i);
					if (storageInfo != null)
					{
						// Finds which fill sprite is active now, checking the lowest level first,
						// so it can be turned off when another level takes over.
						GameObject activeStorageGameObject = null;
						if(storage1 != null && storage1.activeSelf)
						{
							activeStorageGameObject = storage1;
						}
						else if(storage2 != null && storage2.activeSelf)
						{
							activeStorageGameObject = storage2;
						}
						else if(storage3 != null && storage3.activeSelf)
						{
							activeStorageGameObject = storage3;
						}
						else if(storage4 != null && storage4.activeSelf)
						{
							activeStorageGameObject = storage4;
						}
						else if(storage5 != null && storage5.activeSelf)
						{
							activeStorageGameObject = storage5;
						}
						
						// Integer percent that chooses the sprite: for example 450 of 1000 is 45,
						// which falls in the 40 to 59 band and shows the third sprite. The bands
						// step by 20.
						int percent = storageInfo.first * 100 / storageInfo.second;
						if (percent < 20)
						{
							if(storage1 != null && !storage1.activeSelf)
                           {
                               if (activeStorageGameObject != null)
                               {
                                   activeStorageGameObject.SetActive(false);
                               }
                               storage1.SetActive(true);

                           }
						}
						else if (percent < 40) 
						{
							if(storage2 != null && !storage2.activeSelf)
                           {
                               if (activeStorageGameObject != null)
                               {
                                   activeStorageGameObject.SetActive(false);
                               }
                               storage2.SetActive(true);
                           }
							
						}
						else if (percent < 60) 
						{
							if(storage3 != null && !storage3.activeSelf)
                           {
                               if (activeStorageGameObject != null)
                               {
                                   activeStorageGameObject.SetActive(false);
                               }
                               storage3.SetActive(true);

                           }
						}
						else if (percent < 80) 
						{
							if(storage4 != null && !storage4.activeSelf)
                           {
                               if (activeStorageGameObject != null)
                               {
                                   activeStorageGameObject.SetActive(false);
                               }
                               storage4.SetActive(true);
                           }
						}
						else 
						{
							if(storage5 != null && !storage5.activeSelf)
                           {
                               if (activeStorageGameObject != null)
                               {
                                   activeStorageGameObject.SetActive(false);
                               }
                               storage5.SetActive(true);
                           }
						}

                        // The full bubble appears only when this slot's storage is full and the
                        // building is idle, not wrecked and not selected.
                        ShowBubbleTips(DataManager.Instance.resourceData.IsStorageFull(i) 
                            && !logicalUnit.InBuildingProcess() 
                            && !logicalUnit.InUpgradingProcess() 
                            && !logicalUnit.InWreckState() 
                            && !logicalUnit.selected,L10NUtil.GetText("TID_BUILDING_TEXT_FULL"));

						break;
					}
				}	
			}
		}
	}
	
	public virtual bool ChangeProgressBarSortingOrder(bool higher)
	{
		// Only an active bar is changed; the result says whether the sorting order was applied.
		if(operationProgressBar != null && operationProgressBar.activeInHierarchy)
		{
			CommonProgressBar progressBar = operationProgressBar.GetComponent<CommonProgressBar>();
			if(progressBar != null)
			{
				progressBar.ChangeSortingOrder(higher);
				return true;
			}
		}
		return false;
	}
	#endregion
	
    // Tutorial
    #region Tutorial_Events
    private void EventBuildingCreateStarted_CheckTutorial()
	{
		
		// A target id of zero or below means no tutorial target, so the start is reported only for
		// the matching building.
		int targetID = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID();
		if(targetID <= 0)
			return;
		
		if(logicalUnit.data == targetID)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.EventBuildingCreateStarted(logicalUnit.data);
		}
	}
	
	private void EventFinishedCreating_CheckTutorial(bool instantFinish)
	{
		int targetID = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID();
		if(targetID <= 0)
			return;
		
		if(logicalUnit.data == targetID)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.EventBuildingCreateFinished(logicalUnit.data);
		}
	}
	
	private void EventFinishedUpgrading_CheckTutorial(bool instantFinish)
	{
		// Every upgrade completion is reported with the new level, with no target-id filter.
		MonoBehaviourSingleton<TutorialManager>.Instance.EventBuildingUpgradeFinished(logicalUnit.data, logicalUnit.lvl);
	}
	
	private void EventBuildingUpgradeStarted_CheckTutorial()
	{
		int targetID = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID();
		// Unlike the create checks, a target id of 0 passes here, and data id 1000015 is reported
		// whatever the target is.
		if(targetID < 0)
			return;
		
		if(logicalUnit.data == targetID || logicalUnit.data == 1000015)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.EventBuildingUpgradeStarted(logicalUnit.data);
		}
	}
	
	private void SetShowCollectIcon_CheckTutorial(bool show)
	{
		// Only showing the icon is reported; hiding it does not reach the tutorial.
		if(!show)
			return;
		
		MonoBehaviourSingleton<TutorialManager>.Instance.EventCollectResource(this.transform);
	}
	
	private void CollectResource_CheckTutorial()
	{
		MonoBehaviourSingleton<TutorialManager>.Instance.EventResourceCollected(this.transform);
	}
	
	private void ShowBubbleTips_CheckTutorial(bool show, string msg = null)
	{
		// this means collect resource tips, can not be seen by player during tutorial
		if(MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial()
			&& bubbleTips != null && bubbleTips.activeInHierarchy)
		{
			bubbleTips.SetActive(false);
		}
	}
	
	#endregion
	
    //===monobehavior
	#region MonoBehaviour

    protected override void Awake()
	{
		// Animator trigger names are hashed once here and used by ChangeBuildingAnimation. The
		// animator and sprite switcher are taken from the root object, and the turret controller
		// from this object.
		base.Awake();
		emptyAnimatorID = Animator.StringToHash("empty");
		middleAnimatorID = Animator.StringToHash("middle");
		fullAnimatorID = Animator.StringToHash("full");
		animator = transform.root.GetComponent<Animator>();
		animController = gameObject.GetComponent<TurrentAnimationController>();
		changeSpriteController = transform.root.GetComponent<ChangeSprite>();
	}

	public override void Initialize(byte teamNum)
	{
		// In a mode that is neither Operate nor pending Operate, a building still in construction
		// hides Main and shadow and shows the active scaffold with its HP child turned off.
		// Initialize_Op is not run on this path.
		base.Initialize(teamNum);
		#region tutorial create
		if(LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Operate
			&& LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate
			&& logicalUnit != null && logicalUnit.InBuildingProcess () )
		{
			if(transform.FindChild ("Main") != null)
				transform.FindChild ("Main").gameObject.SetActive (false);
			if(transform.FindChild ("shadow") != null)
				transform.FindChild ("shadow").gameObject.SetActive (false);
			
			if(GameClient.Instance.ClientMapLoader != null)
			{
				GameObject prefab = GameClient.Instance.ClientMapLoader.GetBuildingConstructionPrefab(logicalUnit.width);
				if (prefab != null)
				{
					constructionGO = UnityEngine.Object.Instantiate(prefab) as GameObject;
					constructionGO.transform.position = transform.position;	// position
					constructionGO.transform.rotation = transform.rotation;	// orientation
					constructionGO.transform.parent = transform;		// parent transform
					Transform hpT = constructionGO.transform.FindChild ("HP");
					if(hpT != null)
						hpT.gameObject.SetActive(false);
				}
			}
		}
		#endregion
		
		// Registers with the shared building list; Destory removes it again.
		if(logicalUnit != null)
			UnitManager.buildingList.Add(this);

		LogicalBuilding logicalbuilding = logicalUnit as LogicalBuilding;
		if(logicalbuilding != null)
			logicalbuilding.EventExplode += this.EventExplode;

		mapLoaderScript = FindObjectOfType<MapLoader>();
		
		isUnderShakedAttacking = false;
		// The storage sprites must be cached before UpdateResourcePercentage runs, because the
		// percentage step only switches sprites that were found here.
		UpdateBuildingStorageSprite();
		UpdateResourcePercentage();
		UpdateBuildingCampStatus();
		UpdateBuildingUpgradeSprite();
		CheckTownHallBuilding();
		//Register Event
		DataManager.Instance.EventResourceChanged += this.EventResourceChanged;
	}
	
	private void UpdateBuildingCampStatus()
	{
		// When not heading into Operate and not playing Defence, all building attachments are
		// hidden and the enemy sprite set is used.
		if(LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Operate
		   && LogicalWorld.Instance.Game.CurrentGameType != EGameplayMode.Defence)
		{
			UnitManager.SetBuildingAttachmentsVisible(false);
			if(changeSpriteController != null)
			{
				changeSpriteController.ChangeToEnemySprite();
			}
		}
	}
	
	private void UpdateBuildingStorageSprite()
	{
		SpriteRenderer[] srList = this.GetComponentsInChildren<SpriteRenderer>(true);
		foreach(SpriteRenderer sr in srList)
		{
			// Only sprites on the unit sorting layer with the unit tag count; the five child names
			// map in order to storage1 to storage5.
			if(sr.sortingLayerName == SortingLayers.unit && sr.CompareTag(Tags.unit))
			{
				if(sr.name == "storage0")
				{
					storage1 = sr.gameObject;
				}
				else if(sr.name == "storage25")
				{
					storage2 = sr.gameObject;
				}
				else if(sr.name == "storage50")
				{
					storage3 = sr.gameObject;
				}
				else if(sr.name == "storage75")
				{
					storage4 = sr.gameObject;
				}
				else if(sr.name == "storage100")
				{
					storage5 = sr.gameObject;
				}
			}
		}
	}
	
	public void ChangeBuildingAnimation(EBUildingAnimationType animationType)
	{
		if(animator != null)
		{
            // Sends one trigger for the given fill level; without an Animator nothing happens.
            switch(animationType)
            {
                case EBUildingAnimationType.EBT_Empty:
                    animator.SetTrigger(emptyAnimatorID);
                    break;
                case EBUildingAnimationType.EBT_Middle:
                    animator.SetTrigger(middleAnimatorID);
                    break;
                case EBUildingAnimationType.EBT_Full:
                    animator.SetTrigger(fullAnimatorID);
                    break;
            }
		}
	}
	
	private int emptyAnimatorID;
	private int middleAnimatorID;
	private int fullAnimatorID;
	private Animator animator;
	
	private TurrentAnimationController animController;
	private ChangeSprite changeSpriteController;
	
	public bool IsMainBase()
	{
		// Reads logicalUnit without a null check and compares it to data id 1000000.
		return (logicalUnit.data == 1000000);

	}
	
	// every frame update
	protected override void Update()
	{
		base.Update();
		
		// Base update first, then the building's effect, progress bar and wreck steps.
		UpdateOperate();
	}
	
	public void BeginShaking()
	{
		if(!isUnderShakedAttacking)
		{
			// begin shake
			isUnderShakedAttacking = true;
			// The shake buff is added only if it is not already there, using the hit direction
			// saved by SetShakeDirection; EndShaking resets it 0.1 seconds later.
			if(!buffMgr.Containbuff(BuffName.BN_Shake))
			{
				EffectbuffCreateParameter shakePara = new EffectbuffCreateParameter();
				shakePara.shakeDir = underAttackingDirection;
				buffMgr.AddEffectbuff(EffectbuffManager.CreateOrGetCachedBuff(BuffName.BN_Shake, this, shakePara));
			}
			Invoke("EndShaking", 0.1f);
		}
	}
	
	protected void EndShaking()
	{
		isUnderShakedAttacking = false;
		buffMgr.ReSet(BuffName.BN_Shake);
	}
	
	private void SetShakeDirection(HundredfoldIntPosition dir)
	{
		// Takes S and R as x and y, normalizes them, and turns the result 45 degrees around the z
		// axis.
		underAttackingDirection.x = dir.S;
		underAttackingDirection.y = dir.R;
		underAttackingDirection.Normalize();
		underAttackingDirection = Quaternion.AngleAxis(45, Vector3.forward) * underAttackingDirection;		
	}
	
	protected bool IsUnderShakeAttacking(LogicalActor actor)
	{
		// Bullets update the shake direction but never trigger a shake by themselves. Projectiles
		// trigger one only when owned by a LogicalZooka or LogicalTank, and warriors always do.
		if(actor is LogicalBullet)
		{
			LogicalBullet bullet = actor as LogicalBullet;
			HundredfoldIntPosition dir = bullet.targetPos - bullet.spawnPos;
			SetShakeDirection(dir);
		}

		if(actor is LogicalProjectile)
		{
			LogicalProjectile projectile = actor as LogicalProjectile;
			HundredfoldIntPosition dir = projectile.TargetPosition - projectile.StartPosition;
			SetShakeDirection(dir);

			//strange behaviour, in LogicalProjectile, get type return -1
			if(projectile.Owner is LogicalZooka)
				return true;
			if(projectile.Owner is LogicalTank)
				return true;
		}

		
		if(actor is LogicalWarrior)
		{
			LogicalWarrior warrior = actor as LogicalWarrior;
			// The direction runs from the warrior to its target unit.
			HundredfoldIntPosition dir = warrior.targetUnit.Location - warrior.Location;
			SetShakeDirection(dir);
			return true;
		}
		return false;
	}
	
	protected override void EventTakeDamage(DamageInfo info)
	{
		base.EventTakeDamage(info);
		// for critical hit, show this effect
		if(info != null && info.isCriticalHit)
		{
			// A critical hit shows the damage number in red, 3 units above the building.
			Vector3 position = transform.position;
			position.y = position.y + 3f;
			MonoBehaviourSingleton<EffectManager>.Instance.PlayDriftingText(info.damage.ToString(), position, new Vector3(0,3,0), new Color(1,0,0), 1.5f);
		}
		// Shakes on a qualifying source or on any critical hit; BeginShaking ignores the call
		// while a shake is already running.
		if(IsUnderShakeAttacking(info.damageSource) || (info != null && info.isCriticalHit))
		{
			BeginShaking();
		}
	}		
    #endregion

    #region Death_and_Wreck
    public override void Destory()
	{
		base.Destory();

		// Removes the entry added in Initialize and refreshes the count of buildings that can
		// still be created.
		UnitManager.buildingList.Remove(this);
		if(GUIManager.Instance.PlayerBaseSceneGUILoader != null 
			&& GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController != null)
		{
		    GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController.UpdateCreateBuildingAvailableNumber();
		}
	}

	public override void EventDrawableDestroy()
	{
		base.EventDrawableDestroy();
        // The treasure effect plays before every pending Invoke on this component is cancelled,
        // fill and icon timers included.
        PlayTreasureBoxesBurstOutEffect();
        // Cancel all my 'Invokes'
        CancelInvoke();
        LogicalBuilding logicalbuilding = logicalUnit as LogicalBuilding;
        if (logicalbuilding != null)
            logicalbuilding.EventExplode -= this.EventExplode;

        if (isShowUpgradingEffect && buildingUpgradingEffect != null)
        {
            // The upgrading effect is destroyed only while it is showing; an inactive instance is
            // left alone.
            UnityEngine.Object.Destroy(buildingUpgradingEffect);
            buildingUpgradingEffect = null;
            isShowUpgradingEffect = false;
        }

        DataManager.Instance.EventResourceChanged -= this.EventResourceChanged;
	}

    private void CheckTownHallBuilding()
    {
        // The flag is set for data id 1000027 and decides the treasure burst below.
        if (logicalUnit != null && logicalUnit.data == 1000027)
        {
            isTownHallBuilding = true;
        }
    }

    protected override void PlayTreasureBoxesBurstOutEffect()
    {
        base.PlayTreasureBoxesBurstOutEffect();
        var currentGame = LogicalWorld.Instance.Game;
        // Only during a battle in Normal mode. A building with the flag releases all remaining
        // boxes at once. Any other non-trap building, while boxes are still left to drop, has a 1
        // in 20 chance (Random.Range returns 0 to 19) to drop one box and count it.
        if (currentGame.MatchStatus == EMatchStatus.InBattle && currentGame.CurrentGameType == EGameplayMode.Normal)
        {
            int remainingDropLotteryBoxesNum = GUIManager.Instance.guiCallBackController.GetRemainingDropLotteryBoxesNum();
            int dropLotteryBoxesNum = GUIManager.Instance.guiCallBackController.GetDropLotteryBoxesNum();
            int alreadyDropLotteryBoxesNum = GUIManager.Instance.guiCallBackController.GetAlreadyDropLotteryBoxesNum();
            if (isTownHallBuilding)
            {
                MonoBehaviourSingleton<EffectManager>.Instance.PlayBurstOutEffect(transform.position, (int)EResourceType.TreasureBox, remainingDropLotteryBoxesNum);
            }
            else
            {
                if (!IsTrap())
                {
                    if (dropLotteryBoxesNum > 0 && alreadyDropLotteryBoxesNum < dropLotteryBoxesNum)
                    {
                        int temp = UnityEngine.Random.Range(0, 20);
                        if (temp < 1)
                        {
                            GameClient.Instance.ClientMusicManager.PlayTreasureChestOpenSound();
                            GUIManager.Instance.guiCallBackController.IncreaseAlreadyDropLotteryBoxesNum();
                            MonoBehaviourSingleton<EffectManager>.Instance.PlayBurstOutEffect(transform.position, (int)EResourceType.TreasureBox, 1);
                        }
                    }
                }
            }
        }
    }

    protected void EventExplode()
	{
		// Nothing is shown unless a MapLoader was found in Initialize and the building has a
		// Health component.
		if(mapLoaderScript != null)
		{
			Health h = GetComponent<Health>();
			if(h!=null)
			{
				//show explode particle effect
				GameObject explodeObj = ClientObjectPool.Instance.Spawn(AssetStore.Instance.FindAsset(100000003), transform.position, CameraController.cameraRot);
				if(mapLoaderScript.buildingExplodeSoundEventInstance != null)
				{
					FMOD.Studio.UnityUtil.ERRCHECK(mapLoaderScript.buildingExplodeSoundEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume));
					FMOD.Studio.UnityUtil.ERRCHECK(mapLoaderScript.buildingExplodeSoundEventInstance.start());
				}
				
				if(h.isPlayCameraShake)
					LogicalWorld.Instance.PlayCameraShake(h.shakeParam);
				
				//delay destroy
				ClientObjectPool.Instance.DelayDestroy(explodeObj, Time.time + 2);
				
				GameObject wreck = h.wreckPreab;
				if (wreck != null)
				{
					// The wreck is spawned from the pool and registered with UnitManager,
					// separately from the wreck child created in Initialize_Op.
					GameObject wreckInstance = ClientObjectPool.Instance.Spawn(wreck, transform.position, transform.rotation);
					
					UnitManager.Instance.AddWreck(wreckInstance);
				}
			}
		}
	}
	#endregion

	
	#region UINotification
	private void EventResourceChanged(bool isInitialize)
	{
		// Any resource change refreshes the fill sprite and the full bubble.
		this.UpdateResourcePercentage();
	}
	
	protected override void EventSelectStateChanged(bool selected)
	{
		base.EventSelectStateChanged(selected);
		
		// Selecting hides the bubble. Deselecting restores the recruit bubble for data id 1000000
		// and recomputes the full bubble, which stays hidden while the building is selected.
		if(selected)
		{
			//hide notification tips when selected
			ShowBubbleTips(false, null);
		}
		else
		{
			//fix bug 6088
			if (logicalUnit.data == 1000000 
				&& DataManager.Instance.officerData.GetRecruitBubbleState())
				UnitManager.Instance.UpdateRecruitBubbleTipsVisibility (true);
			
			UpdateResourcePercentage();
		}
	}
    #endregion

	#region Fight_Animation
	protected override void EventStopFireEffect()
	{
		base.EventStopFireEffect();
		
		if(animController != null)
		{
			// Clearing the target stops the turret from tracking once firing ends.
			animController.targetTransform = null;
		}
	}
	
	protected override void EventStartFire(LogicalUnit attacker, HundredfoldIntPosition firePos)
	{
		PlayAttackingAnimation();
	}
	
	protected override void PlayAttackingAnimation()
	{
		if(animController != null)
		{
			animController.ChangeAnimation(attackAnimationID);
		}
	}
	
	protected override void EventTargetChanged(LogicalUnit sender, LogicalUnit target)
	{
		// A non-null target that is not valid leaves targetUnit as it was; only a null target
		// clears it.
		if(target != null)
		{
			if(target.IsValidTarget())
				targetUnit = UnitManager.FindUnit(target);
		}
		else
		{
			targetUnit = null;
		}
		if(animController != null)
		{
			animController.targetTransform = targetUnit != null ? targetUnit.gameObject.transform : null;
		}
	}
	
	protected override EBuildingAttackScopeType GetAttackScopType()
	{
		EBuildingAttackScopeType attackScopType = EBuildingAttackScopeType.BAT_NONE;
		
		// The ratio of attack range to minimum range selects the hollow-circle type by exact float
		// match. For example, 300 over 100 is 3. Ratios of 3.125 and 4.5 map to the same type, and
		// any other ratio with a minimum range stays BAT_NONE.
		if(logicalUnit.minAttackRange > 0)
		{
			float attackScale = (float)logicalUnit.attackRange / logicalUnit.minAttackRange;
			if(attackScale == 3f)
			{	
				attackScopType = EBuildingAttackScopeType.BAT_CIRCLEHOLLOW_MORTAR;
			}
			else if(attackScale == 3.125)
			{
				attackScopType = EBuildingAttackScopeType.BAT_CIRCLEHOLLOW_MISSILELAUNCHER;
			}
			else if(attackScale == 4.5)
			{
				attackScopType = EBuildingAttackScopeType.BAT_CIRCLEHOLLOW_MISSILELAUNCHER;
			}
		}
		else if(logicalUnit.attackRange > 0)
		{
			attackScopType = EBuildingAttackScopeType.BAT_CIRCLE;
		}
		
		return attackScopType;
	}
	#endregion
	
	#region trap related
	protected bool IsTrap()
	{
		// Used by the treasure effect to keep traps from dropping boxes.
		return (this is Trap);
	}
	#endregion
}
