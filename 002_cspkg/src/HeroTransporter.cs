/*
 * Runs a transporter building that holds a hero. When its troop data changes, it does one of three
 * things: shows a hurt hero model playing the dead animation, updates the resource-collection
 * state, or clears that state. UpdateBubbleTipsVisibility recomputes the bubble tip after
 * initialization, troop changes, selection changes and the officer and bag events hooked up in
 * RegisterDelegates. A transporter whose logical data id matches GeneralTransporterDataId is the
 * general variant: it skips resource handling and uses its own empty-slot tip. The hurt model is
 * created once and is then hidden or shown on each troop update.
 */
using UnityEngine;

public class HeroTransporter : Transporter
{
	/// <summary>
	/// Status value from GetHeroStatusInfoById that means hurt; it selects both the hurt model and
	/// the repair tip.
	/// </summary>
	private const int HeroStatusHurt = 2;
	
	private const int GeneralTransporterDataId = 1000048;
	
	//hero has been hurt, pls wait;
	private GameObject hurtedHero;
	
	/// <summary>
	/// Hash of the "dead" trigger, computed once in Awake so each SetTrigger call skips the string
	/// lookup.
	/// </summary>
	private int deadAnimationID;
	
	private void CheckHeroRecovery_CheckTutorial()
	{
        // Tells the tutorial, with this building's transform, that a hurt hero is now shown here.
        MonoBehaviourSingleton<TutorialManager>.Instance.EventRecoveryHero(this.gameObject.transform);
	}

	protected override void Awake()
	{
		base.Awake();
		deadAnimationID = Animator.StringToHash("dead");
	}
	
   	public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
		
		UpdateBubbleTipsVisibility();
    }
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		
        DataManager.Instance.EventOfficerInfoReady += OnOfficerDataChanged;
		DataManager.Instance.EventRecruitOfficerSuccess += OnOfficerDataChanged;
		DataManager.Instance.EventPlayerBagDataChanged += OnPlayerBagDataChanged;
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		
        DataManager.Instance.EventOfficerInfoReady -= OnOfficerDataChanged;
		DataManager.Instance.EventRecruitOfficerSuccess -= OnOfficerDataChanged;
		DataManager.Instance.EventPlayerBagDataChanged -= OnPlayerBagDataChanged;
	}
	
	protected override void OnTroopDataChanged()
    {
        base.OnTroopDataChanged();
		
		// Hidden at the start of every update and shown again below only while the hero is still
		// hurt, so a recovered hero's model disappears without being destroyed.
		if (hurtedHero != null)
		{
			hurtedHero.SetActive(false);
		}
		
        if (logicalTransporter != null)
        {
            LogicalTroopData newData = logicalTransporter.TroopData;
            if (newData != null && newData.SoldierType != EUnitTypeID.None)
            {
				// An empty slot shows the model only when the hero's status is hurt; any other
				// status leaves it hidden.
				if (newData.SoldierNum == 0)
				{
					bool needShowRepair = false;
                    HeroStatusInfo statusInfo = DataManager.Instance.GetHeroStatusInfoById((int)newData.SoldierType);
					if (statusInfo != null && statusInfo.status == HeroStatusHurt)
					{
						needShowRepair = true;
					}
					
					if (needShowRepair)
					{
						// Instantiated on first need and reused on later updates.
						if (hurtedHero == null)
						{
							GameObject heroPrefab = GetHeroPrefabByType(newData.SoldierType);
							if (heroPrefab != null)
                        	{
                            	hurtedHero = Instantiate(heroPrefab) as GameObject;
                            	hurtedHero.transform.parent = this.gameObject.transform;
                            	hurtedHero.transform.localPosition = new Vector3(0.0f, 0f, 0f);
                            	hurtedHero.transform.rotation = Quaternion.identity;
                            	hurtedHero.transform.Rotate(new Vector3(45f,225f,0f));
                        	}
						}
						
						if (hurtedHero != null)
                    	{
							TroopsAnimationController troopController = hurtedHero.GetComponent<TroopsAnimationController>();
                        	if (troopController != null)
                        	{
                            	troopController.CurrentPosition = new Vector3(0f, 0.3f, -0.5f);
                        	}
							
							Animator aniController = hurtedHero.GetComponent<Animator>();
                        	if (aniController != null)
                        	{
                  				// The model was deactivated at the start of this method, so the
                  				// trigger is set again once the object is active.
                  				aniController.SetTrigger(deadAnimationID);
                        	}
							
							hurtedHero.SetActive(true);
							if (aniController != null)
                            {
                                aniController.SetTrigger(deadAnimationID);
                            }
                    	}
						
						CheckHeroRecovery_CheckTutorial();
					}
				}
				else
				{
					if (!IsGeneralTransporter())
					{
                        //check if need to collect resource again
						uint deltaSeconds = GetDisplayCollectResourceDeltaSeconds();
                        // For example, with an interval of 3600 seconds, a delta of 4000 gives
                        // Full and a delta of 1200 gives Empty.
                        if (deltaSeconds >= resourceCollectIntervalSecs)
                        {
                            ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Full, resourceCollectIntervalSecs, deltaSeconds);
                        }
                        else
                        {
                            ChangeBuildingResourceStateTo(ECollectBuildingResourceState.Empty, resourceCollectIntervalSecs, deltaSeconds);
                        }
					}
				}
            }
			else
			{
				if (!IsGeneralTransporter())
				{
					// Cancels any pending ShowCollectIcon invoke and hides the icon, so no icon
					// appears after the troop is gone.
					this.CancelInvoke("ShowCollectIcon");
                	this.SetShowCollectIcon(false);

                    //clear resource state if there is no troop in the transporter unit
                    CancelReourceInvoke();
                    EnterEmptyResourceState();
				}
			}
        }
		
		UpdateBubbleTipsVisibility();
    }
	
	protected GameObject GetHeroPrefabByType(EUnitTypeID type)
	{
		if (GameClient.Instance.ClientMapLoader != null)
		{
			// Only these types get a prefab, fetched from AssetStore by the numeric type id. Any
			// other type, or a missing map loader, returns null, and then no hurt model is
			// created.
			if (type == EUnitTypeID.Heavy ||
				type == EUnitTypeID.GuanYu || 
				type == EUnitTypeID.ZhangFei || 
				type == EUnitTypeID.LiuBei || 
				type == EUnitTypeID.ZhangJiao || 
				type == EUnitTypeID.HuangGai || 
				type == EUnitTypeID.MengHuo || 
				type == EUnitTypeID.SunSX || 
				type == EUnitTypeID.SunCe)
			{
				return AssetStore.Instance.FindAsset((int)type);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Left empty, so no upgrade-tip logic runs for this building.
	/// </summary>
	public override void CheckShowUpgradeTips()
	{
	}
	
	protected override void EventSelectStateChanged(bool selected)
	{
		base.EventSelectStateChanged(selected);
		
		UpdateBubbleTipsVisibility();
	}
	
	/// <summary>
	/// Checks run in order: the scene must be the player base; the unit must not be selected,
	/// building or upgrading; and it must not be training. A non-hero troop then shows a tip only
	/// if an officer of this variant has been recruited, while a hero troop shows one whenever its
	/// type is set.
	/// </summary>
	private bool ShouldShowBubbleTips()
	{
		if (GUIManager.Instance.CurrentSceneType != ESceneType.PlayerBase)
		{
			return false;
		}
		
		if (logicalUnit != null)
		{
			if (logicalUnit.selected || logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess())
			{
				return false;
			}
		}
		
		if (IsTraining)
		{
			return false;
		}
		
		if (TroopData != null)
		{
			if (!TroopData.IsHero)
			{
				if (DataManager.Instance.officerData != null)
				{
					if (DataManager.Instance.officerData.HasBeenRecruited(IsGeneralTransporter()))
					{
						return true;
					}
				}
			}
			else
			{
				if (TroopData.SoldierType != EUnitTypeID.None)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void UpdateBubbleTipsVisibility()
	{
		bool needEnable = ShouldShowBubbleTips();
		string text = null;
		
		if (needEnable)
		{
			// With zero soldiers the tip asks to recruit, worded by variant. Otherwise a hurt hero
			// gets the repair tip, and a hero that can level up, star up or combine a book gets
			// the strengthen tip.
			if (TroopData.SoldierNum == 0)
			{
				if (IsGeneralTransporter())
				{
					text = L10NUtil.GetText("TID_BUILD_GENERAL_BUBBLE_TIP");
				}
				else
				{
					text = L10NUtil.GetText("TID_BUILD_OFFICER_BUBBLE_TIP");
				}
			}
			else
			{
                HeroStatusInfo statusInfo = DataManager.Instance.GetHeroStatusInfoById((int)TroopData.SoldierType);
				if (statusInfo != null)
				{
					HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID((int)TroopData.SoldierType);
					EHeroUpgradeLimit limitType = EHeroUpgradeLimit.None;
					int bookId = 0;
					int hasCount = 0;

                    if (statusInfo.status == HeroStatusHurt)
                    {
                        text = L10NUtil.GetText("TID_BUBBLE_REPAIR");
                    }
                    else if (OperationUtil.CanHeroUpgradeLevel(heroInfo, ref limitType) ||
                        OperationUtil.CanHeroUpgradeStar(heroInfo, ref limitType) || 
                        OperationUtil.CanHeroCombineBook(heroInfo, ref bookId, ref hasCount))
                    {
                        text = L10NUtil.GetText("TID_STRENGTHEN_TIP");
                    }
				}
			}
		}
		
		// If no text was chosen, the bubble stays off even though ShouldShowBubbleTips allowed it.
		if (string.IsNullOrEmpty(text))
		{
			needEnable = false;
		}
		
		ShowBubbleTips(needEnable, text);
	}
	
	/// <summary>
	/// Left empty, so the facade is not changed by this building.
	/// </summary>
	protected override void UpdateFacade()
	{
	}

    public bool IsGeneralTransporter()
    {
		if (logicalTransporter != null)
		{
	        return GeneralTransporterDataId == logicalTransporter.data;
		}
		
		return false;
    }
	
	private void OnOfficerDataChanged()
	{
		UpdateBubbleTipsVisibility();
	}
	
	/// <summary>
	/// The immediacy flag is ignored; any bag change recomputes the tip.
	/// </summary>
	private void OnPlayerBagDataChanged(bool changeImmediately)
	{
		UpdateBubbleTipsVisibility();
	}
	
	/// <summary>
	/// Returns the seconds left before collection for an active, non-training hero with soldiers,
	/// and one day (86400) otherwise. For example, an interval of 3600 and a delta of 1000 give
	/// 2600. A delta at or past the interval keeps 86400.
	/// </summary>
	public override int GetCollectResourceMinTime()
    {
        int retVal = 24 * 60 * 60;

        if (logicalTransporter != null)
        {
            LogicalTroopData troop = logicalTransporter.TroopData;
            if (troop != null)
            { 
                if (troop.IsHero && !troop.IsTraining && troop.SoldierNum > 0)
                {
                    uint deltaSeconds = GetDisplayCollectResourceDeltaSeconds();
                    if (resourceCollectIntervalSecs > deltaSeconds)
                    {
                        retVal = (int)(resourceCollectIntervalSecs - deltaSeconds);
                    }
                }
            }
        }

        return retVal;
    }
}
