/*
 * Battle-screen UI controller that creates, shows and tears down the panels shared by scout,
 * attack and defence battles. It reacts to match status changes by updating panels, building the
 * list of reward effects and switching the screen sleep timeout. Subclasses override the virtual
 * show and create hooks. The expected order is CreateCommonUIs, which builds any missing panel
 * hidden, then ShowCommonUIs. Panel references live in fields, so Reset clears some of them and a
 * later CreateCommonUIs builds those again. Asset creation is forwarded to the shared GUI factory
 * and window manager.
 */
using UnityEngine;
using System;

public class GUIBattleController : IGUISubsystem {

    /// <summary>
    /// Vertical offset of the star quest panel in every game type except Defence, which uses 160
    /// instead.
    /// </summary>
    private const int DEPTH_MASK = 50;

    /// <summary>
    /// Coarse match progress kept between status callbacks; the sleep timeout logic reads it, not
    /// the incoming status.
    /// </summary>
    private enum MatchPhases {
        NotStarted,
        Started,
        Ended
    }

    // Window Objects
    public RewardController rewardPanel;
    public IslandInfoController islandInfoPanel;
    private TreasureBoxPanelController treasureBoxPanel;
    private FriendsHelpEffectPanelController friendsHelpEffectPanel;
    public FriendsHelpHintInfo friendsHelpHintInfo;
    public StarQuestController starQuestController;
    public MatchResultController matchReultController;

    public enum GUIBattle_Type {
        GT_NONE,
        GT_SCOUT,
        GT_ATTACK,
        GT_END,
        GT_DEFENCE_PLACE,
        GT_DEFENCE_ATTACK
    }

    /// <summary>
    /// One reward effect to spawn: a building's world position plus an effect type number that
    /// InitializeMatchRewardInfoList passes in.
    /// </summary>
    public class RewardEffectInfo
    {
    	public Vector3 postion;
    	public int effectType;
    	
    	public RewardEffectInfo(Vector3 inPos, int inEffectType)
    	{
    		postion = inPos;
    		effectType = inEffectType;
    	}
    }		
    
    /// <summary>
    /// The IsMatch* queries compare against this; while it stays GT_NONE, each of them returns
    /// false.
    /// </summary>
    public GUIBattle_Type guiBattleType = GUIBattle_Type.GT_NONE;
    private MatchPhases _matchPhase = MatchPhases.NotStarted;

    public virtual void Init(){
        RegisterDelegate();	
	}
	
	/// <summary>
	/// Only the reward, island info and star quest references are cleared, so CreateCommonUIs makes
	/// those three again; the treasure box, friends help panel and hint keep their current
	/// references.
	/// </summary>
	public virtual void Reset()
	{
		UnRegisterDelegate();
		if (rewardPanel != null)
			rewardPanel = null;
		if (islandInfoPanel != null)
			islandInfoPanel = null;
        if (starQuestController != null)
            starQuestController = null;
    }

    public virtual void Shutdown() {}
	
    public virtual void DispatchEvent(GUISystemEventObject e){
	}

    protected void RegisterDelegate() {
    }

    protected void UnRegisterDelegate() {
    }

    public bool IsMatchEnd() {
        return (guiBattleType == GUIBattle_Type.GT_END);
    }

    public bool IsMatchInAttacking () {
		return guiBattleType == GUIBattle_Type.GT_ATTACK;
	}

    public bool IsMatchInScout () {
        return guiBattleType == GUIBattle_Type.GT_SCOUT;
	}

    public bool IsMatchInDefencePlacing() {
        return guiBattleType == GUIBattle_Type.GT_DEFENCE_PLACE;
    }

    /// <returns>true when currently is outpost attack and local player has won the battle</returns>
    public bool ConqueredOutpost()
    {
        return OnlineClient.Instance.CurrentMapIsOutpost() && LogicalWorld.Instance.Game.MatchResult == EMatchResult.MR_Victory;
    }

    public virtual void ShowInScout () {

    }
	
    public virtual void ShowInAttack () {
        //We hide profile resources here because attack controller also accepts reward resource infos, so we need ensure
        //that before we refresh them, the profile resources have been unloaded first.
        GUIManager.Instance.GUIProfileController.ShowProfileResources(false);
    }

	public virtual void CreateUIsInScout(){

    }

    public virtual void CreateUIsInAttack(){

    }

    /// <summary>
    /// Operate mode returns before any panel or sleep handling runs, so the phase is not updated
    /// there either.
    /// </summary>
    public virtual void MatchStateChangedOnUIs(EMatchStatus status) {

        // we don't care Battle object behavior in operation
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate) {
            return;
        }

        if (status == EMatchStatus.BeforeBattle) {
            if (friendsHelpEffectPanel != null) {
               friendsHelpEffectPanel.Show(BattleData.currentFriendsHelpData);
            }
        } else if (status == EMatchStatus.InBattle) {
            // Reward effects are collected once fighting starts, when building positions are
            // known; only an attack controller collects them.
            InitializeMatchRewardInfoList();

            if (starQuestController != null) {
                starQuestController.gameObject.SetActive(false);
            }

            this._matchPhase = MatchPhases.Started;
        } else if (status == EMatchStatus.Retreating) {
            this._matchPhase = MatchPhases.Ended;
        } else if (status == EMatchStatus.BattleEnded) {
            // Retreating and BattleEnded both count as Ended, and that phase turns the no-sleep
            // setting off below.
            this._matchPhase = MatchPhases.Ended;

            // If the battle never began, this return also skips the sleep timeout restore below,
            // so a NeverSleep setting stays in place.
            if (!LogicalWorld.Instance.Game.HasEnterBeginBattle) {
                return;
            }

			EMatchResult matchResult = LogicalWorld.Instance.Game.MatchResult;

			bool matchResultVictory = matchResult == EMatchResult.MR_Victory;

            // Flags on the GUI manager record the result and request a world info reload.
            GUIManager.Instance.bShouldReloadWorldInfo = true;
            GUIManager.Instance.currentMatchResultVictory = matchResultVictory;
        }

        // Only Attack mode touches the sleep timeout. Started sets NeverSleep. NotStarted or Ended
        // restores SystemSetting, but only when the current value is NeverSleep, so any other user
        // value is left as is. Each change is logged with its old and new values.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack) {
            int oldSleepSetting = Screen.sleepTimeout;

            if (this._matchPhase == MatchPhases.Started) {
                //Prevent iPad from entering sleep while playing an attack match
                if (oldSleepSetting != SleepTimeout.NeverSleep) {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    WICore.GeneralLog(string.Format("Robin: In MatchSceneGUILoader.EventMatchStatusChanged(), Screen.sleepTimeout changed from {0} to {1}.", oldSleepSetting, Screen.sleepTimeout));
                }
            } else {
                if (oldSleepSetting == SleepTimeout.NeverSleep) {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    WICore.GeneralLog(string.Format("Robin: In MatchSceneGUILoader.EventMatchStatusChanged(), Screen.sleepTimeout changed from {0} to {1}.", oldSleepSetting, Screen.sleepTimeout));
                }
            }
        }
    }

    /// <summary>
    /// Thin wrapper over the GUI factory with the same defaults: centre anchor, CommonGUI layer,
    /// visible.
    /// </summary>
    public T AttachAsset<T>(EAssetTypeID assetTypeID,
                            Vector3 localPosition = default(Vector3),
                            EGUIAnchor attachAnchor = EGUIAnchor.Center,
                            EGUILayer attachLayer = EGUILayer.CommonGUI,
                            bool hide = false) where T : Component {
        return GUIManager.Instance.GUIFactory.AttachAsset<T>(assetTypeID, localPosition, attachAnchor, attachLayer, hide);
    }

    public T AttachComponentObject<T>(Vector3 localPosition = default(Vector3),
                                      EGUIAnchor attachAnchor = EGUIAnchor.Center,
                                      EGUILayer attachLayer = EGUILayer.CommonGUI,
                                      bool hide = false) where T : Component {
        return GUIManager.Instance.GUIFactory.AttachComponentObject<T>(localPosition, attachAnchor, attachLayer, hide);
    }

    /// <summary>
    /// Each panel is built only while its field is null, so repeated calls do not duplicate panels.
    /// All of them are created hidden on the GUI layer, and ShowCommonUIs reveals them later.
    /// </summary>
    protected void CreateCommonUIs() {
        if (rewardPanel == null) {
            Vector3 localPosition = new Vector3(0, 0, 0);
            rewardPanel = AttachAsset<RewardController>(EAssetTypeID.RewardInfoPanel, localPosition, EGUIAnchor.TopLeft, EGUILayer.GUI, true);
        }

        if (islandInfoPanel == null) {
            Vector3 localPosition = new Vector3(30.0f, -40.0f, 0.0f);
            islandInfoPanel = AttachAsset<IslandInfoController>(EAssetTypeID.IslandInfoPanel, localPosition, EGUIAnchor.TopLeft, EGUILayer.GUI, true);
        }

        if (friendsHelpEffectPanel == null) {
            Vector3 localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            friendsHelpEffectPanel = AttachAsset<FriendsHelpEffectPanelController>(EAssetTypeID.FriendsHelpEffectPanel, localPosition, EGUIAnchor.Center, EGUILayer.GUI, true);
        }

        if (friendsHelpHintInfo == null) {
            friendsHelpHintInfo = AttachAsset<FriendsHelpHintInfo>(EAssetTypeID.FriendsHelpHintInfo, new Vector3(0.0f, -125.0f, 0.0f), EGUIAnchor.Top, EGUILayer.GUI, true);
        }

        if (starQuestController == null) {
            //right align with reward list
            float depthMask = LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence ? 160 : DEPTH_MASK;
            Vector3 localPosition = new Vector3(0f, depthMask, 0f);
            starQuestController = AttachAsset<StarQuestController>(EAssetTypeID.StarQuestPanel, localPosition, EGUIAnchor.Right, EGUILayer.GUI, true);
        }
        
        // The treasure box window is made too, through the window manager and not awake.
        CheckCreateWindowTreasureBox(false);
    }

    protected void ShowCommonUIs() {
        if (rewardPanel != null) {
            rewardPanel.ShowRewardPanel();
        }

        if (islandInfoPanel != null) {
            islandInfoPanel.ShowIslandInfo(false);
        }

        int mapID = LogicalWorld.Instance.CurrentMapID;
        WorldMapObject mapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapID);

        // Star quest content needs a map object for the current map ID with a valid island ID, and
        // a PVE world type. Otherwise the panel stays as created.
        if (starQuestController != null && mapObj != null && mapObj.IsIslandIdCorrect())
        {
            if (BattleData.GetCurrentBattleInfo().IslandInfo.IsWorldTypePVE())
            {
                starQuestController.ShowStarQuestContent();
            }
        }
    }

    public void OnRetreatButtonClick(TextButton button) {

		// The retreat is requested only while not already retreating. A second click shows a
		// localized message for 3 seconds instead.
		if (LogicalWorld.Instance.Game.MatchStatus != EMatchStatus.Retreating) {
			GUIManager.Instance.RequireRetreat();
			GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();
        }
		else {
			// already in retreating;
			GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_RETREARTING"), true, 3.0f);
		}
    }

    /// <summary>
    /// Creates the treasure box window once through the window manager and caches it. isAwake is
    /// passed through unchanged.
    /// </summary>
    protected void CheckCreateWindowTreasureBox(bool isAwake) {
        if (null == treasureBoxPanel)
        {
            //create window
            Vector3 LocalPosition = new Vector3(0, 0, 0);
            treasureBoxPanel = GUIWindowManager.Instance.CheckCreateWindow<TreasureBoxPanelController>(
                EGUIWindowTypeID.WindowTreasureBox, EAssetTypeID.TreasureBoxPanel, isAwake, LocalPosition, EGUIAnchor.Center, EGUILayer.GUI, true);
        }
    }
    
    /// <summary>
    /// Maps frame rates 1, 2 and 4 to the matching icon. Any other rate leaves the icon unchanged.
    /// </summary>
    public void ChangeAccelerateButtonSprite(TextButton accelerateBtn) {
        int frameRate = LogicalWorld.Instance.FrameRate;

        switch (frameRate) {
        case 1:
	        accelerateBtn.SetIconType(TextButton.ETextButtonIconType.IconX1);
            break;
        case 2:
	        accelerateBtn.SetIconType(TextButton.ETextButtonIconType.IconX2);
            break;
        case 4:
	        accelerateBtn.SetIconType(TextButton.ETextButtonIconType.IconX4);
            break;
        }
    }

    /// <summary>
    /// Returns true only when the current battle has a victory reward whose amount for this type is
    /// above zero and the type is unlocked. Metal reads the iron field. For example, a reward of
    /// gold 0 gives false even when gold is unlocked. Other types, a missing battle or a missing
    /// reward give false.
    /// </summary>
    public bool IsResourceContainedInRewardList(EResourceType type)
    {
        LogicalBattleInfo battle= BattleData.GetCurrentBattleInfo();

        if (battle != null && battle.VictoryReward != null)
        {
            switch (type)
            {
                case EResourceType.Gold:
                    if (battle.VictoryReward.gold > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Gold))
                        return true;
                    break;
    
                case EResourceType.Wood:
                    if (battle.VictoryReward.wood > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Wood))
                        return true;
                    break;
    
                case EResourceType.Stone:
                    if (battle.VictoryReward.stone > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Stone))
                        return	true;
                    break;
    
                case EResourceType.Metal:
                    if(battle.VictoryReward.iron > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Metal))
                        return	true;
                    break;
            }
            return false;
        }
        return false;
    }
    
	/// <summary>
	/// Adds one RewardEffectInfo to UnitManager.RewardEffectsList for each reward resource that a
	/// building can yield. The list is appended to, not cleared here.
	/// </summary>
	public void InitializeMatchRewardInfoList()
	{
        GUIBattleAttackController gUIBattleAttackController = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
        
        if (gUIBattleAttackController == null)
        {
            return;
        }
        
		// A resource building counts as a storage type if it is a dedicated storage, and otherwise
		// as the type it produces.
		foreach(Building building in UnitManager.buildingList)
		{	
			if (building.logicalUnit is LogicalResourceBuilding)
			{
                int resourceType = -1;
                
                if (!LogicalTypes.IsDedicatedResourceStorage(building.logicalUnit.data, ref resourceType))
                {
                    OperationUtil.GetProduceResourceType(building.logicalUnit.data, ref resourceType);
                }

				// A building whose type can't be resolved logs a warning and ends the whole scan,
				// so later buildings add no effects.
				if (resourceType == -1)
				{
					WICore.InternalWarning("Casey:Parse Resource Type Error");
					return;
				}
				else
				{
                    // The resolved type number is both cast to EResourceType for the check and
                    // stored as the effect type.
                    if (IsResourceContainedInRewardList((EResourceType)resourceType))
					{
						RewardEffectInfo rewardEffectInfoUnit = new RewardEffectInfo(building.transform.position, resourceType);
						
						UnitManager.RewardEffectsList.Add(rewardEffectInfoUnit);
					}
				}	
			}
			else if (building.logicalUnit.data == 1000000 || building.logicalUnit.data == 1000027)
			{
				if (IsResourceContainedInRewardList(EResourceType.Gold))
				{
					RewardEffectInfo rewardEffectInfoUnit = new RewardEffectInfo(building.transform.position, 0);
					
					UnitManager.RewardEffectsList.Add(rewardEffectInfoUnit);
				}
				
				if (IsResourceContainedInRewardList(EResourceType.Wood))
				{
					RewardEffectInfo rewardEffectInfoUnit = new RewardEffectInfo(building.transform.position, 1);
					
					UnitManager.RewardEffectsList.Add(rewardEffectInfoUnit);
				}
				
				if (IsResourceContainedInRewardList(EResourceType.Stone))
				{
					RewardEffectInfo rewardEffectInfoUnit = new RewardEffectInfo(building.transform.position, 2);
					
					UnitManager.RewardEffectsList.Add(rewardEffectInfoUnit);
				}
				
				if (IsResourceContainedInRewardList(EResourceType.Metal))
				{
					RewardEffectInfo rewardEffectInfoUnit = new RewardEffectInfo(building.transform.position, 3);
					
					UnitManager.RewardEffectsList.Add(rewardEffectInfoUnit);
				}
			}
						
		}
	}

    /// <summary>
    /// Makes sure the window exists and then shows it in Exclusive mode at Normal priority.
    /// </summary>
    public void OpenTreasureBoxPanel()
    {
        CheckCreateWindowTreasureBox(false);

        if (treasureBoxPanel != null)
        {
            treasureBoxPanel.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        }
    }
    
    /// <summary>
    /// Creates the window if needed and passes the lottery check on to it.
    /// </summary>
    public void CheckLotteryOpportunity()
    {
        CheckCreateWindowTreasureBox(false);

        if (treasureBoxPanel != null)
        {
            treasureBoxPanel.CheckLotteryOpportunity();
        }
    }
    
}
