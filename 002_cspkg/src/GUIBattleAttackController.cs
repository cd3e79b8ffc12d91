/*
 * Controls the attack battle screen, creating and showing different HUD widgets in scout mode and
 * in attack mode. The Create methods attach each widget at most once, guarded by null checks; the
 * Show methods then fill the widgets with current battle data; DispatchEvent forwards skill and
 * soldier update events to the grids; and MatchStateChangedOnUIs hides widgets as the match moves
 * on. Reset drops the references, so the next Create call builds new widgets. Tutorial checks
 * decide whether a soldier is selected by default and whether the retreat button is hidden.
 */
using UnityEngine;

public class GUIBattleAttackController : GUIBattleController {

    public UIGrid scoutSoldierStatusGrid;
	public AvalidSoldierGridController avalidSoldierGridController;
    public UISprite  scoutSoldierStatusTitle;
    public UILabel   AvailableTroopTipsLabel;
    public TextButton attackButton;
    public TextButton competeButton;
	
    public UIGrid attackSoldierStatusGrid;
	public UIGrid skillStatusGrid;
	public AttackSoldierGridController attackSoldierGridController;
	public SkillGridController skillGridController;
	public SkillPointController skillPointController;
	public MatchTimeController matchTimeController;
    public TextButton    retreatButton;
	public GUIWindow_FriendsRank friendRankPanel;

    public SelectButtonController selectBtnController;
	
	public SkillScreenEffect skillScreenEffect;

    public override void Init(){
	}

    /// <summary>
    /// Clears the widget references after the base reset so that the next Create call attaches new
    /// ones; the select button controller is reset before its reference is dropped.
    /// </summary>
    public override void Reset() {
		base.Reset();
		
		scoutSoldierStatusGrid = null;
		scoutSoldierStatusTitle = null;
		AvailableTroopTipsLabel = null;
		avalidSoldierGridController = null;
		attackSoldierStatusGrid = null;
		attackSoldierGridController = null;
		skillStatusGrid = null;
		skillPointController = null;
		matchTimeController = null;
		matchReultController = null;
		friendRankPanel = null;
		retreatButton = null;
		attackButton = null;
		competeButton = null;

        if (selectBtnController != null) {
            selectBtnController.Reset();
            selectBtnController = null;
        }
    }

	public override void Shutdown() {}
	
    /// <summary>
    /// Skill point changes refresh the skill buttons, the point label and the soldier grid, because
    /// a skill can change soldier counts; soldier group changes refresh only the soldier grid.
    /// </summary>
    public override void DispatchEvent(GUISystemEventObject e) {
        switch (e.EventType) {
        case GUISystemEventType.UpdateSkillPointInfo:
            if(skillGridController != null){
                skillGridController.UpdateSkillInfo();
                skillPointController.UpdateSkillPoint();
            }
            if(attackSoldierGridController != null){
                //the skill may change the soldier's number,so we also need update the soldier info
                attackSoldierGridController.UpdateSoldierInfo();
            }
            break;
        case GUISystemEventType.UpdateSoldierGroup:
            if(attackSoldierGridController != null){
                attackSoldierGridController.UpdateSoldierInfo();
            }
            break;
        }
    }

	/// <summary>
	/// Scouting view: the common UIs, then the soldier grid and compete or attack button only when
	/// the battle is attackable, plus the troop tips label.
	/// </summary>
	public override void CreateUIsInScout() {
		CreateCommonUIs();

        //create soldierStatusGrid
        if (scoutSoldierStatusGrid == null) {
			// The grid holds up to 10 soldiers per row in 82 by 100 cells, anchored bottom left.
			if (IsAttackable()) {
	            Vector3 localPosition = new Vector3(50.0f, 50.0f, 0);
	            scoutSoldierStatusGrid = AttachComponentObject<UIGrid>(localPosition, EGUIAnchor.BottomLeft, EGUILayer.GUI, true);
	            scoutSoldierStatusGrid.maxPerLine = 10;
	            scoutSoldierStatusGrid.cellWidth = 82.0f;
	            scoutSoldierStatusGrid.cellHeight = 100.0f;
				
				avalidSoldierGridController = scoutSoldierStatusGrid.gameObject.AddComponent<AvalidSoldierGridController>();
				avalidSoldierGridController.grid = scoutSoldierStatusGrid;
			}
        }

        if (AvailableTroopTipsLabel == null) {
            Vector3 localPosition = new Vector3(100.0f, 120f, 0);
            AvailableTroopTipsLabel = AttachAsset<UILabel>(EAssetTypeID.ValidSodlierLabel, localPosition, EGUIAnchor.BottomLeft, EGUILayer.GUI, true);

        }
		
		// Friend battles show a compete button in place of the attack button, at the same bottom
		// right spot.
		if(GUIManager.Instance.IsFriendBattle()){
			if (IsAttackable()) {
				if (competeButton == null) {
					 Vector3 attackButtonLocalPosition = new Vector3(-220.0f, 60.0f, 0.0f);
				     competeButton = AttachAsset<TextButton>(EAssetTypeID.UIBtnTextButtonWithIconNumber, attackButtonLocalPosition, EGUIAnchor.BottomRight, EGUILayer.GUI, true);
				     competeButton.gameObject.SetActive(true);

               		 // The button's number shows the remaining compete count out of 10.
               		 FriendBattleInfo fbi = BattleData.GetFriendBattleMyFbi();

					 competeButton.SetTextType(TextButton.ETextButtonTextType.Compete);
					 competeButton.SetResourceType(EResourceType.None);
					 competeButton.SetIconNumber(string.Format("{0}/10", fbi.RemainTimes));

                     competeButton.OnClickCallback = GUIManager.Instance.guiCallBackController.OnBackToCompeteButtonClick;
				}
			}
		}
		else{
	        // The attack button's cost depends on the map: PVE islands cost their stamina value,
	        // others a gold cost looked up by map id.
	        if (IsAttackable() && attackButton == null ) {
		        Vector3 attackButtonLocalPosition = new Vector3(-220.0f, 60.0f, 0.0f);
		        attackButton = AttachAsset<TextButton>(EAssetTypeID.UIBtnTextButtonWithIconNumber, attackButtonLocalPosition, EGUIAnchor.BottomRight, EGUILayer.GUI, true);
		        attackButton.gameObject.SetActive(true);

		        int mapID = LogicalWorld.Instance.CurrentMapID;
		        WorldMapObject mapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapID);
		        if (mapObj.IsWorldTypePVE()) {
			        int staminaCost = mapObj.physicalCost;

			        attackButton.SetResourceType(EResourceType.Stamina);
			        attackButton.SetIconNumber(staminaCost.ToString());
		        } else {
                    int goldCost = OperationUtil.GetAttakLevelCost(LogicalWorld.Instance.CurrentMapID);

			        attackButton.SetResourceType(EResourceType.Gold);
			        attackButton.SetIconNumber(goldCost.ToString());
		        }

		        attackButton.SetTextType(TextButton.ETextButtonTextType.Attack);
		        attackButton.OnClickCallback = GUIManager.Instance.guiCallBackController.OnBackToAttackButtonClick;
	        }
		}

        if (selectBtnController == null) {
            selectBtnController = new SelectButtonController();
		}
    }

    /// <summary>
    /// Attack view: creates the soldier and skill grids, skill point panel, match clock, retreat
    /// button, friend rank panel and match result panel, each only if missing.
    /// </summary>
    public override void CreateUIsInAttack() {
        CreateCommonUIs();

        if (attackSoldierStatusGrid == null) {
            Vector3 localPosition = new Vector3(50, 160, 0);
            attackSoldierStatusGrid = AttachComponentObject<UIGrid>(localPosition, EGUIAnchor.BottomLeft, EGUILayer.GUI, true);
            attackSoldierStatusGrid.ManualInit();
            // The skill grid uses the same 4 per row; SkillGridController raises the skill point
            // panel when there are more than 4 skills.
            attackSoldierStatusGrid.maxPerLine = 4;
            attackSoldierStatusGrid.cellWidth = 105.0f;
            attackSoldierStatusGrid.cellHeight = 105.0f;

			attackSoldierGridController = attackSoldierStatusGrid.gameObject.AddComponent<AttackSoldierGridController>();
			attackSoldierGridController.grid = attackSoldierStatusGrid;
        }

        if(skillStatusGrid == null){
            Vector3 localPosition = new Vector3( -370, 160, 0);
            skillStatusGrid = AttachComponentObject<UIGrid>(localPosition, EGUIAnchor.BottomRight, EGUILayer.GUI, true);
            skillStatusGrid.ManualInit();
            skillStatusGrid.maxPerLine = 4;
            skillStatusGrid.cellWidth = 105.0f;
            skillStatusGrid.cellHeight = 105.0f;

			skillGridController = skillStatusGrid.gameObject.AddComponent<SkillGridController>();
			skillGridController.grid = skillStatusGrid;
        }

        if(skillPointController == null){
            Vector3 localPosition = new Vector3(-50, 180, 0);
            skillPointController = AttachAsset<SkillPointController>(EAssetTypeID.SkillPointPanel, localPosition, EGUIAnchor.BottomRight, EGUILayer.GUI, true);
        }
		
        if (matchTimeController == null) {
            Vector3 localPosition = new Vector3(0, -40, 0);
            matchTimeController = AttachAsset<MatchTimeController>(EAssetTypeID.MatchTimePanel, localPosition, EGUIAnchor.Top, EGUILayer.GUI, true);
        }

        if (retreatButton == null) {
            Vector3 retreatButtonLocalPosition = new Vector3(-80.0f, -50.0f, 0.0f);
            retreatButton = AttachAsset<TextButton>(EAssetTypeID.UIBtnTextButtonWarn, retreatButtonLocalPosition, EGUIAnchor.TopRight, EGUILayer.GUI, true);
            retreatButton.gameObject.SetActive(true);
            retreatButton.SetTextType (TextButton.ETextButtonTextType.Retreat);
            retreatButton.OnClickCallback = OnRetreatButtonClick;
        }

        if(friendRankPanel == null){
            Vector3 localPosition = new Vector3(0, 0, 0);
            friendRankPanel = AttachAsset<GUIWindow_FriendsRank>(EAssetTypeID.FriendRankPanel, localPosition, EGUIAnchor.Center, EGUILayer.GUI, true);
        }
		
		// friendRankPanel is created just above, so the result panel can be linked to it here.
		if(matchReultController == null){
            Vector3 localPosition = new Vector3(0, 0, 0);
            matchReultController = AttachAsset<MatchResultController>(EAssetTypeID.MatchResultPanel, localPosition, EGUIAnchor.Center, EGUILayer.GUI, true);
            matchReultController.WndFriendsRank = friendRankPanel;
        }

        if (selectBtnController == null) {
            selectBtnController = new SelectButtonController();
        }
    }

    /// <summary>
    /// Fills the scouting widgets: the available soldiers with the tips label, then the island
    /// panel in non-scout layout, then the selection controller.
    /// </summary>
    public override void ShowInScout() {
		ShowCommonUIs();

        if (avalidSoldierGridController != null) {
			avalidSoldierGridController.ShowAvalidSoldier (AvailableTroopTipsLabel);
        }

        islandInfoPanel.ShowIslandInfo(false);
        this.selectBtnController.Init();
    }

    /// <summary>
    /// Hides the world map and home navigation buttons, then fills the grids, reward panel, island
    /// info, skill points and clock. Init on the clock re-arms its pre-battle countdown.
    /// </summary>
    public override void ShowInAttack() {
        base.ShowInAttack();
		ShowCommonUIs();
		
        // Handle our 'back to map' button.
        if (GUIManager.Instance.GUINavigationController != null) {
		    GUIManager.Instance.GUINavigationController.SetButtonVisible (ENavButtonType.WorldMap, false);
            GUIManager.Instance.GUINavigationController.SetButtonVisible(ENavButtonType.Home, false);
        }

        attackSoldierGridController.DrawSoldierButtons();
        // DrawSkillButtons moves the skill point panel found through GUIManager's battle
        // controller, so skillPointController must already exist when this controller is the one
        // registered there.
        skillGridController.DrawSkillButtons();
		
        rewardPanel.ShowRewardPanel();

        islandInfoPanel.ShowIslandInfo(false);
        this.skillPointController.ShowSkillPointInfo();

        matchTimeController.Init();

        this.selectBtnController.Init();

        // The first soldier is preselected unless the tutorial target step is attacking the NPC.
        if (SelectDefaultButton_CheckTutorial()) {
            this.attackSoldierGridController.SelectSoldierButton(0);
        }

        ShowInAttack_CheckTutorial();
    }
	
    /// <summary>
    /// Forwards the status to the result panel, hides the reward list once the battle starts, and
    /// hides the retreat button, both grids and the skill point panel when it ends.
    /// </summary>
    public override void MatchStateChangedOnUIs(EMatchStatus status) {

        base.MatchStateChangedOnUIs(status);

        if (matchReultController != null) {
            matchReultController.ShowPanelByMatchStatus(status);
        }

        if (status == EMatchStatus.InBattle) {
            rewardPanel.gameObject.SetActive(false);		
        } else if (status == EMatchStatus.BattleEnded) {
            retreatButton.gameObject.SetActive(false);
            attackSoldierStatusGrid.gameObject.SetActive(false);
            skillStatusGrid.gameObject.SetActive(false);
            skillPointController.gameObject.SetActive(false);
        } 

    }
	

    /// <summary>
    /// Returns true when there is no battle info; only an existing battle marked not attackable
    /// gives false.
    /// </summary>
    public bool IsAttackable() {
        LogicalBattleInfo battle = BattleData.GetCurrentBattleInfo();

        bool result = true;
        if (battle != null && !battle.IsAttackable) {
            result = false;
        }
        return result;
    }

    // CHECK TUTORIAL

    private bool SelectDefaultButton_CheckTutorial() {
        // Returns false only when the tutorial target step is the NPC attack.
        ETutorialOp lastOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (lastOp == ETutorialOp.Attack_NPC) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// During the NPC attack tutorial the retreat button is hidden before and during battle. In any
    /// mode, before or during battle, the tutorial manager is told which island is being attacked.
    /// </summary>
    private void ShowInAttack_CheckTutorial() {
        ETutorialOp lastOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (lastOp == ETutorialOp.Attack_NPC) {
            if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle ||
                LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle      ) 
            {
                // hide retreat button.
                if (retreatButton != null) {
                    retreatButton.gameObject.SetActive(false);
                }
            }
        }
		
		if(LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle ||
           LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle){
           
            MonoBehaviourSingleton<TutorialManager>.Instance.EventAttackedIsland(LogicalWorld.Instance.CurrentMapID);
           
		}
    }
	
}
