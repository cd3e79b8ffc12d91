/*
 * Runs the defence-mode battle GUI, which has two phases. In scouting, CreateUIsInScout builds the
 * defence placing panel plus retreat and defence buttons, and ShowInScout activates the panel.
 * Pressing defence checks the editor position and the placed-building count before handing off to
 * the shared callback controller, which goes to the match in attack mode. In attack,
 * CreateUIsInAttack adds retreat, accelerate, result and timer widgets, and MatchStateChangedOnUIs
 * forwards each status change to the placing panel and the result panel.
 * SavePlacedDefenceBuildingList snapshots selected buildings from the logical game so that
 * CreateDenfecingBuildings can rebuild them later, so the save must run before the rebuild.
 */
using UnityEngine;
using System.Collections.Generic;


public class GUIBattleDefenceController : GUIBattleController
{
    /// <summary>
    /// Snapshot written by SavePlacedDefenceBuildingList and read by CreateDenfecingBuildings. It
    /// stays null until the first save, and the rebuild loop reads Count without a null check, so
    /// the save has to come first.
    /// </summary>
    public List<MapObjectDataBase> placedDefencingBuildingList;
   
    /// <summary>
    /// Created lazily in CreateUIsInScout. ShowInScout and OnClickDefenceButton use it without a
    /// null check, so scout creation must run before either of them.
    /// </summary>
    public DefencePlacingController defencePlacingController;

    public TextButton defenceButton;

    public TextButton accelerateButton;

    public TextButton retreatButton;

    /// <summary>
    /// Created in CreateUIsInAttack. ShowInAttack calls Init on it without a null check, so attack
    /// creation has to come first.
    /// </summary>
    public MatchTimeController matchTimeController;

    #region base abstract functions

    public override void Init()
    {
    }

    /// <summary>
    /// Clears the widget references so that the next Create call builds them again, because every
    /// creation step only runs while its field is null.
    /// </summary>
    public override void Reset()
    {
        defencePlacingController = null;

        defenceButton = null;

        accelerateButton = null;

        retreatButton = null;

        matchReultController = null;
    }

    public override void Shutdown()
    {
    }

    /// <summary>
    /// Only the placing panel receives GUI events. Before scout creation the panel is null, so
    /// events are dropped.
    /// </summary>
    public override void DispatchEvent(GUISystemEventObject e)
    {
        if (defencePlacingController != null)
            defencePlacingController.DispatchEvent(e);
    }

    #endregion

    #region UIs life management interface
    public override void ShowInScout()
    {
        ShowCommonUIs();

        defencePlacingController.gameObject.SetActive(true);
    }

    public override void ShowInAttack()
    {
        ShowCommonUIs();

        matchTimeController.Init();

        // Hides the profile resources for the attack. OnBackToWorldMapButtonClickLoadingCallback
        // shows them again when the player leaves.
        GUIManager.Instance.GUIProfileController.ShowProfileResources(false);

    }

    public override void CreateUIsInScout()
    {
        // 创建公共UI
        CreateCommonUIs();

        // Hides the Home navigation button during the battle. The navigation controller can be
        // absent, hence the null check.
        if (GUIManager.Instance.GUINavigationController != null)
        {
            GUIManager.Instance.GUINavigationController.SetButtonVisible(ENavButtonType.Home, false);
        }

        // Each widget is attached at most once. Repeated calls keep the existing instance because
        // of the null test.
        if (defencePlacingController == null)
        {
            defencePlacingController = AttachAsset<DefencePlacingController>(
                                                     EAssetTypeID.DefencePlacingPanel,
                                                     new Vector3(0, 79, 0),
                                                     EGUIAnchor.Bottom,
                                                     EGUILayer.GUI, true);
        }

        // In scouting, retreat goes straight to the shared world-map return. In attack, the
        // inherited OnRetreatButtonClick is used instead.
        if (retreatButton == null)
        {
            retreatButton = AttachAsset<TextButton>(
                                                    EAssetTypeID.UIBtnTextButtonWarn,
                                                    new Vector3(-80, 40, 0),
                                                    EGUIAnchor.Right,
                                                    EGUILayer.GUI, true);
            retreatButton.SetClickOneShot();
            retreatButton.gameObject.SetActive(true);
            retreatButton.SetTextType(TextButton.ETextButtonTextType.Retreat);
            retreatButton.OnClickCallback = GUIManager.Instance.guiCallBackController.OnBackToWorldMapButtonClick;
        }

        if (defenceButton == null)
        {
            defenceButton = AttachAsset<TextButton>(
                                                    EAssetTypeID.UIBtnTextButtonWithIconNumber,
                                                    new Vector3(-80, -70, 0),
                                                    EGUIAnchor.Right,
                                                    EGUILayer.GUI, true);
            defenceButton.gameObject.SetActive(true);

            // The stamina cost shown on the defence button is the physicalCost of the world-map
            // entry for the current map id. For example, a cost of 5 is shown as "5". The entry is
            // used unchecked, so the current map must have one.
            int currIslandId = LogicalWorld.Instance.CurrentMapID;
            WorldMapObject worldMapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(currIslandId);
            int physicalCost = worldMapObj.physicalCost;
            defenceButton.SetResourceType(EResourceType.Stamina);
            defenceButton.SetIconNumber(physicalCost.ToString());

            defenceButton.SetTextType(TextButton.ETextButtonTextType.Defence);
            defenceButton.OnClickCallback = OnClickDefenceButton;
        }     

 
    }

    public override void CreateUIsInAttack()
    {
        CreateCommonUIs();

        if (GUIManager.Instance.GUINavigationController != null)
        {
            GUIManager.Instance.GUINavigationController.SetButtonVisible(ENavButtonType.Home, false);
        }

        if (retreatButton == null)
        {
            Vector3 anchorOffset = new Vector3(-80, -50, 0);
            retreatButton = AttachAsset<TextButton>(
                                                    EAssetTypeID.UIBtnTextButtonWarn,
                                                    anchorOffset,
                                                    EGUIAnchor.TopRight,
                                                    EGUILayer.GUI, true);
            retreatButton.SetClickOneShot();
            retreatButton.gameObject.SetActive(true);
            retreatButton.SetTextType(TextButton.ETextButtonTextType.Retreat);
            // OnRetreatButtonClick is not defined here, so it comes from the GUIBattleController
            // base class.
            retreatButton.OnClickCallback = OnRetreatButtonClick;
        }

        if (accelerateButton == null)
        {
            accelerateButton = AttachAsset<TextButton>(
                                                        EAssetTypeID.UIBtnTextButtonWithIcon,
                                                        new Vector3(-80, 50, 0),
                                                        EGUIAnchor.BottomRight,
                                                        EGUILayer.GUI, true);

            accelerateButton.gameObject.SetActive(true);
            accelerateButton.SetTextType(TextButton.ETextButtonTextType.Accelerate);
            // Starts with the x1 icon. ChangeAccelerateButtonSprite updates the sprite after every
            // frame-rate toggle.
            accelerateButton.SetIconType(TextButton.ETextButtonIconType.IconX1);
            accelerateButton.OnClickCallback = OnAccelerateButtonClick;
        }

        if (matchReultController == null)
        {
            matchReultController = AttachAsset<MatchResultController>(
                                                    EAssetTypeID.MatchResultPanel,
                                                    new Vector3(0, 0, 0),
                                                    EGUIAnchor.Center,
                                                    EGUILayer.GUI, true);
        }

        if (matchTimeController == null)
        {
            matchTimeController = AttachAsset<MatchTimeController>(
                                                EAssetTypeID.MatchTimePanel,
                                                new Vector3(0, 250, 0f),
                                                EGUIAnchor.Center,
                                                EGUILayer.GUI, true);
        }
    }
    #endregion

    /// <summary>
    /// Runs the base handling first, then lets the placing panel and the result panel react. Each
    /// one is skipped if it was not created for the current phase.
    /// </summary>
    public override void MatchStateChangedOnUIs(EMatchStatus status)
    {
        base.MatchStateChangedOnUIs(status);

        if (defencePlacingController != null)
            defencePlacingController.MatchStatusChanged(status);

        if (matchReultController != null)
        {
            matchReultController.ShowPanelByMatchStatus(status);
        }
    }

    #region UIs management
    /// <summary>
    /// Toggles the logical frame rate, refreshes the button sprite to match, and then notifies the
    /// tutorial.
    /// </summary>
    protected void OnAccelerateButtonClick(TextButton button)
    {
        //加速
        LogicalWorld.Instance.ToggleFrameRate();
        ChangeAccelerateButtonSprite(accelerateButton);

        OnClickAccelerateButton_CheckTutorial();
    }

    /// <summary>
    /// Rebuilds the snapshot from scratch. The list is created on first use and cleared on every
    /// call, so repeated saves never duplicate entries. A building is kept when its data id lies in
    /// 1000020 to 1000028 inclusive, or equals 12000000, 12000001, 1000050 or 1000000. For example,
    /// 1000024 is kept and 1000029 is not. Each kept entry copies the id, position, uniqueIndex as
    /// build_index, and level.
    /// </summary>
    public void SavePlacedDefenceBuildingList()
    {
        if(null == placedDefencingBuildingList)
        {
            placedDefencingBuildingList = new List<MapObjectDataBase>();
        }

        placedDefencingBuildingList.Clear();

        List<LogicalBuilding> buildingList = LogicalWorld.Instance.Game.BuildingList;
        for (int i = 0; i < buildingList.Count; i++)
        {
            if((buildingList[i].data >= 1000020
                && buildingList[i].data <= 1000028)
                || (buildingList[i].data == 12000000
                || buildingList[i].data == 12000001
                || buildingList[i].data == 1000050
                || buildingList[i].data == 1000000))
            {
                MapObjectDataBase obj = new MapObjectDataBase();
                obj.data = buildingList[i].data;
                obj.x = buildingList[i].x;
                obj.y = buildingList[i].y;
                obj.build_index = buildingList[i].uniqueIndex;
                obj.lvl = buildingList[i].lvl;

                placedDefencingBuildingList.Add(obj);
            }
        }
    }

    /// <summary>
    /// Recreates buildings from the snapshot. Ids 12000000 and 12000001 go through NewTrap and
    /// every other id goes through NewBuilding.
    /// </summary>
    public void CreateDenfecingBuildings()
    {
        for(int i = 0; i < placedDefencingBuildingList.Count; i++)
        {
            // Entries with id 1000000 are saved but never recreated here.
            if (placedDefencingBuildingList[i].data == 1000000)
            {
                continue;
            }

            MapObjectData data = new MapObjectData();
            data.data = placedDefencingBuildingList[i].data;
            data.x = placedDefencingBuildingList[i].x;
            data.y = placedDefencingBuildingList[i].y;
            data.build_index = placedDefencingBuildingList[i].build_index;
            // The stored level is passed one lower. For example, a saved lvl 3 becomes lvl 2 in
            // the MapObjectData.
            data.lvl = placedDefencingBuildingList[i].lvl - 1;
            if(placedDefencingBuildingList[i].data == 12000000
                   || placedDefencingBuildingList[i].data == 12000001)
            {
                LogicalMapLoader.Instance.NewTrap(data, false);
            }
            else
            {
                LogicalMapLoader.Instance.NewBuilding(data);
            }
        }
    }
    #endregion

    #region button callback
    /// <summary>
    /// The checks run in order. An invalid editor position shows an OK-only message and stops. If
    /// no buildings are placed (count 0 or less), an OK/Cancel box appears, and OK still continues
    /// to attack through OnMessageBoxCallback. With at least one building placed, the player goes
    /// to attack immediately.
    /// </summary>
    private void OnClickDefenceButton(TextButton button)
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        if (!GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.CanPlaceAtCurrentPosition)
        {
            GUIManager.Instance.GUICommonController.ShowMessageBox(L10NUtil.GetText("TID_DEFENCE_TIP_UNVALID_BUILDING"), null, string.Empty, MessageBoxButtonsType.OK, true, false, EGUIWindowShowMode.Exclusive, false, false);
            return;
        }

        if (defencePlacingController.CurPlaceBuildingNums <= 0) 
        {
            string noBuildingTips = L10NUtil.GetText("TID_NOPLACEBUILDING");
            GUIManager.Instance.GUICommonController.ShowMessageBox(noBuildingTips, GUIManager.Instance.guiCallBackController.OnMessageBoxCallback, string.Empty, MessageBoxButtonsType.OKCancel, true, false, EGUIWindowShowMode.Exclusive, false, false);
        }
        else
        {
            GUIManager.Instance.guiCallBackController.OnBackToAttackButtonClick();
        }
    }

    /// <summary>
    /// Gives tutorial code the button transform, or null before the button exists.
    /// </summary>
    public Transform GetBeginDefenseButton()
    {
        return defenceButton != null ? defenceButton.transform : null;
    }

    public Transform GetAccelButton()
    {
        return accelerateButton != null ? accelerateButton.transform : null;
    }

    private void OnClickAccelerateButton_CheckTutorial()
    {
        // Passes the accelerate button transform to the tutorial manager. The transform can be
        // null if the button was never created.
        MonoBehaviourSingleton<TutorialManager>.Instance.EventDefenseModeAccelClicked(GetAccelButton());
    }
    #endregion
    

    
}
