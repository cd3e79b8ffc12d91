/*
 * Runs a research-upgrade window that switches between a grid of research items and a detail panel
 * for one chosen item. Awake resolves the child objects by name, and RegisterDelegates wires the
 * return and upgrade buttons. ShowGridPanel rebuilds the grid from DataManager's research upgrade
 * info list and attaches OnResearchItemClick to every item. That handler maps the clicked object
 * to an index, then opens the detail panel, opens the info window or shows a message.
 * SelectedResearchItemIndex is the state shared between these steps: the show methods set it, and
 * the upgrade handlers read it. Each handler re-checks the index against the list and re-checks
 * CanUpgrade before it sends OnlineRequest_Home_Research.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchUpgradeGUIHud : GUIWindow 
{
    /// <summary>
    /// Child objects resolved once in Awake by the names below. Any of them stays null if the
    /// prefab lacks that child or its parent panel, so the code checks them for null before use.
    /// </summary>
    private GameObject ResearchUpgradeGridPanel;
    private GameObject ResearchUpgradeDetailPanel;
    private GameObject ResearchUpgradeItemGrid;
    private GameObject UpgradeButton;
    private GameObject UpgradeInstantButton;

    private GameObject PanelBackGround;
    private UILabel PanelTitle;
    private GameObject ReturnButton;

    /// <summary>
    /// -1 means no item is selected, and the upgrade handlers act only when it is &gt;= 0. It
    /// indexes both DataManager's research upgrade info list and the item grid's children, which
    /// are filled in the same order.
    /// </summary>
    private int SelectedResearchItemIndex = -1;

    /// <summary>
    /// Child object names passed to GameObjectUtil.GetChildGameObject and NGUIUtils.FindChild*.
    /// Renaming a prefab child without changing its string here leaves the matching field or label
    /// null.
    /// </summary>
    private static string NAME_ResearchUpgradeGridPanel = "ResearchUpgradeGridPanel";
    private static string NAME_ResearchUpgradeDetailPanel = "ResearchUpgradeDetailPanel";
    private static string NAME_ResearchUpgradeItemGrid = "ResearchUpgradeItemGrid";
    private static string NAME_UpgradeButton = "UpgradeButton";
    private static string NAME_UpgradeInstantButton = "UpgradeInstantButton";
    private static string NAME_PanelTitle = "PanelTitle";

    private static string NAME_DiamondCostLabel = "DiamondCostLabel";
    private static string NAME_GoldCostLabel = "GoldCostLabel";
    private static string NAME_UpgradeItemSprite = "UpgradeItemSprite";
    private static string NAME_UpgradeItemSpriteForSoldier = "UpgradeItemSpriteForSoldier";
    private static string NAME_PanelBackGround = "PanelBackGround";
    private static string NAME_ReturnButton = "ReturnButton";
    private static string NAME_CloseButton = "CloseButton";

    private static string NAME_TimeCostLabel = "TimeCostLabel";

    /// <summary>
    /// Lookups are nested. The title is searched only under PanelBackGround, the item grid only
    /// under the grid panel, and both upgrade buttons only under the detail panel. A missing parent
    /// therefore leaves its children null too.
    /// </summary>
    protected override void Awake()
    {
        if (gameObject != null)
        {
            ReturnButton = GameObjectUtil.GetChildGameObject(gameObject, NAME_ReturnButton);

            ResearchUpgradeGridPanel = GameObjectUtil.GetChildGameObject(gameObject, NAME_ResearchUpgradeGridPanel);

            PanelBackGround = GameObjectUtil.GetChildGameObject(gameObject, NAME_PanelBackGround);
            GameObject closeButtonGo = GameObjectUtil.GetChildGameObject(gameObject, NAME_CloseButton);
            if (closeButtonGo != null)
            {
                // btnClose is not declared in this class, so it is a field inherited from
                // GUIWindow. Here it is only assigned.
                btnClose = closeButtonGo.GetComponent<UIButton>();
            }
            if (PanelBackGround != null)
            {
                GameObject panelTitle = GameObjectUtil.GetChildGameObject(PanelBackGround, NAME_PanelTitle);
                if (panelTitle != null)
                {
                    PanelTitle = panelTitle.GetComponent<UILabel>();
                }
            }
            if (ResearchUpgradeGridPanel != null)
            {
                ResearchUpgradeItemGrid = GameObjectUtil.GetChildGameObject(ResearchUpgradeGridPanel, NAME_ResearchUpgradeItemGrid);
            }

            ResearchUpgradeDetailPanel = GameObjectUtil.GetChildGameObject(gameObject, NAME_ResearchUpgradeDetailPanel);
            // Unity's implicit bool conversion on a UnityEngine.Object, which is false both for
            // null and for a destroyed object.
            if (ResearchUpgradeDetailPanel)
            {
                UpgradeButton = GameObjectUtil.GetChildGameObject(ResearchUpgradeDetailPanel, NAME_UpgradeButton);
                UpgradeInstantButton = GameObjectUtil.GetChildGameObject(ResearchUpgradeDetailPanel, NAME_UpgradeInstantButton);
            }
        }
    }

    /// <summary>
    /// Calls the base version first, then adds click handlers for the return, upgrade and
    /// instant-upgrade buttons. Each one is added only when both its GameObject and its UIButton
    /// exist.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();
        if (ReturnButton != null)
        {
            UIButton returnButton = ReturnButton.GetComponent<UIButton>();
            if (returnButton != null)
            {
                EventDelegate.Add(returnButton.onClick, OnPanelReturnButtonClick);
            }
        }
        if (UpgradeButton != null)
        {
            UIButton upgradeButton = UpgradeButton.GetComponent<UIButton>();
            if (upgradeButton != null)
            {
                EventDelegate.Add(upgradeButton.onClick, OnUpgradeButtonClick);
            }
        }
        if (UpgradeInstantButton != null)
        {
            UIButton upgradeInstantButton = UpgradeInstantButton.GetComponent<UIButton>();
            if (upgradeInstantButton != null)
            {
                EventDelegate.Add(upgradeInstantButton.onClick, OnUpgradeInstantButtonClick);
            }
        }
        
    }

    /// <summary>
    /// Removes the upgrade and instant-upgrade handlers that RegisterDelegates added, after calling
    /// the base version.
    /// </summary>
    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();
        if (UpgradeButton != null)
        {
            UIButton upgradeButton = UpgradeButton.GetComponent<UIButton>();
            if (upgradeButton != null)
            {
                EventDelegate.Remove(upgradeButton.onClick, OnUpgradeButtonClick);
            }
        }
        if (UpgradeInstantButton != null)
        {
            UIButton upgradeInstantButton = UpgradeInstantButton.GetComponent<UIButton>();
            if (upgradeInstantButton != null)
            {
                EventDelegate.Remove(upgradeInstantButton.onClick, OnUpgradeInstantButtonClick);
            }
        }
    }

    /// <summary>
    /// Fills the item grid from the research upgrade info list. It clones the grid's first child
    /// until there are enough entries, hides every entry, and then configures and re-shows the
    /// first N entries, one per info. Example: with 8 infos and a single template child, 7 clones
    /// are added and entries 0 to 7 are shown. With 10 children and 8 infos, entries 8 and 9 stay
    /// hidden.
    /// </summary>
    private void ResetResearchUpgradeItemGrid()
    {
        ResearchCenter researchCenter = UnitManager.Instance.GetResearchCenter();
        if (researchCenter == null || researchCenter.logicalUnit == null)
        {
            WICore.GeneralWarning("[Dev] Can Not Find ResearchCenter while openning the Research Upgrade HUD");
            return;
        }
        // True while the research center building is itself upgrading. In that state even
        // upgradable items are drawn grayed.
        bool inUpgradingProcess = researchCenter.logicalUnit.InUpgradingProcess();
        if (PanelTitle != null)
        {
            // The title reads "already ongoing" when any research item is currently upgrading.
            // Otherwise it shows the normal troop-upgrade title.
            if (OperationUtil.IsResearchItemUpgrading())
            {
                PanelTitle.text = L10NUtil.GetText("TID_TROOP_UPGRADE_ALREADY_ONGOING");
            }
            else
            {
                PanelTitle.text = L10NUtil.GetText("TID_POPUP_UPGRADE_TROOP_TITLE");
            }
        }
        if (ResearchUpgradeItemGrid != null && OnlineClient.Instance != null)
        {
            List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
            int itemNum = researchItemInfoList.Count;
            while (ResearchUpgradeItemGrid.transform.childCount < itemNum)
            {
                // Clones child 0, so the grid must hold at least one template child whenever it
                // has fewer children than infos.
                NGUITools.AddChild(ResearchUpgradeItemGrid, ResearchUpgradeItemGrid.transform.GetChild(0).gameObject);
            }
            UIGrid grid = ResearchUpgradeItemGrid.GetComponent<UIGrid>();
            if (grid != null)
            {
                // Reposition runs right after the clones are added so that the new entries are
                // laid out in the grid.
                grid.Reposition();
            }

            for (int i = 0; i < ResearchUpgradeItemGrid.transform.childCount; i++)
            {
                GameObject itemGo = ResearchUpgradeItemGrid.transform.GetChild(i).gameObject;
                if (itemGo != null)
                {
                    // Every entry starts hidden. Only entries that have a matching info are turned
                    // back on at the end of the second loop.
                    itemGo.SetActive(false);
                    UIButton itemButton = itemGo.GetComponent<UIButton>();
                    if (itemButton != null)
                    {
                        EventDelegate.Add(itemButton.onClick, OnResearchItemClick);
                    }
                    // The "tipsbutton" child gets the same handler as the item.
                    // CheckResearchUpgradeItemClicked tells the two apart by whether the hit
                    // object is a direct grid child.
                    GameObject upgradeTipsSprite = GameObjectUtil.GetChildGameObject(itemGo, "tipsbutton");
                    if (upgradeTipsSprite != null)
                    {
                        itemButton = upgradeTipsSprite.GetComponent<UIButton>();
                        if (itemButton != null)
                        {
                            EventDelegate.Add(itemButton.onClick, OnResearchItemClick);
                        }
                    }
                }
            }

            for (int i = 0; i < researchItemInfoList.Count; i++)
            {
                GameObject itemGo = ResearchUpgradeItemGrid.transform.GetChild(i).gameObject;
                if (itemGo != null)
                {
                    GameObject spriteGo = GameObjectUtil.GetChildGameObject(itemGo, NAME_UpgradeItemSprite);
                    UISprite itemSprite = spriteGo.GetComponent<UISprite>();
                    UILabel conditionTags = NGUIUtils.FindChildUILabel(itemGo, "ConditionLabel");

                    //init sprite
                    if (itemSprite != null)
                    {
                        itemSprite.spriteName = GUISpriteUtil.GetIconSpriteNameFromResearchItemID(researchItemInfoList[i].id);
                        itemSprite.KeepAspectRatioBasedOnWidth();
                        // The icon starts grayed. The branches below decide whether it returns to
                        // color.
                        NGUIUtils.SetGrayScale(itemSprite.gameObject, true);
                    }

                    UILabel goldCostLabel = NGUIUtils.FindChildUILabel(itemGo, "GoldCostLabel");
                    // The cost shown is for upgrading from CurrentLevel, using the same call as
                    // the detail panel and the upgrade button.
                    int goldCost = researchItemInfoList[i].GetUpgradeGoldCost(researchItemInfoList[i].researchInfo.CurrentLevel);
                    if (goldCostLabel != null)
                    {
                        goldCostLabel.gameObject.SetActive(true);
                        goldCostLabel.text = goldCost.ToString();
                        // The cost turns orange when it exceeds the player's gold and white
                        // otherwise. Example: cost 5000 with 3000 gold gives orange, and cost 5000
                        // with 5000 gold gives white.
                        if (goldCost > DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold))
                            goldCostLabel.color = new Color(1f, 0.435f, 0f);
                        else
                            goldCostLabel.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                        NGUIUtils.SetGrayScale(goldCostLabel.gameObject, false);
                    }

                    // The item is in color only when it can upgrade, no research is running and
                    // the research center itself is not upgrading. In every other case the item
                    // and its icon are grayed.
                    if (researchItemInfoList[i].CanUpgrade() && !OperationUtil.IsResearchItemUpgrading())
                    {
                        if (conditionTags != null)
                        {
                            conditionTags.gameObject.SetActive(false);
                        }
                        if (inUpgradingProcess)
                        {
                            if (itemSprite != null)
                            {
                                NGUIUtils.SetGrayScale(itemSprite.gameObject, true, false);
                            }
                            // The research center is upgrading, so an item that could otherwise
                            // upgrade is still drawn grayed, and its condition label stays hidden.
                            NGUIUtils.SetGrayScale(itemGo, true, false);
                        }
                        else
                        {
                            if (itemSprite != null)
                            {
                                NGUIUtils.SetGrayScale(itemSprite.gameObject, false, false);
                            }
                            NGUIUtils.SetGrayScale(itemGo, false, false);
                        }
                    }
                    else
                    {
                        // The condition label explains why the item cannot start now. The cases
                        // are checked in this order: another research is running, the item is at
                        // max level, the item is unlocked but the research center level is too
                        // low, or the item is still locked behind the town hall.
                        if (conditionTags != null)
                        {
                            conditionTags.gameObject.SetActive(true);
                            string conditionStr = string.Empty;
                            if (OperationUtil.IsResearchItemUpgrading() && researchItemInfoList[i].CanUpgrade())
                            {
                                // The item itself could upgrade, so no condition text is shown.
                                // The gold cost stays visible but is grayed to show that it cannot
                                // be spent yet.
                                conditionStr = string.Empty;

                                if (goldCostLabel != null)
                                {
                                    goldCostLabel.gameObject.SetActive(true);
                                    NGUIUtils.SetGrayScale(goldCostLabel.gameObject, true);
                                }
                            }
                            else if (researchItemInfoList[i].HasReachedMaxLevel())
                            {
                                conditionStr = L10NUtil.GetText(OperationUtil.GetResearchItemMaxLevelTipsTID(researchItemInfoList[i]));
                                if (goldCostLabel != null)
                                {
                                    goldCostLabel.gameObject.SetActive(false);
                                }

                            }
                            else if (researchItemInfoList[i].IsUnlocked())
                            {
                                // Asks for the research center level needed for the next level,
                                // CurrentLevel + 1. Example: an item at level 2 shows the
                                // requirement for level 3.
                                conditionStr = L10NUtil.GetRequiredResearchCenterLevel(researchItemInfoList[i].GetRequiredResearchCenterLevel(researchItemInfoList[i].researchInfo.CurrentLevel + 1));
                                if (goldCostLabel != null)
                                {
                                    goldCostLabel.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                // A locked item shows the town hall level at which it unlocks, and
                                // its gold cost is hidden.
                                conditionStr = L10NUtil.GetRequiredTownMallLevel(researchItemInfoList[i].GetUnlockTownHallLevel());
                                if (goldCostLabel != null)
                                {
                                    goldCostLabel.gameObject.SetActive(false);
                                }
                            }
                            conditionTags.text = conditionStr;
                        }
                        if (itemSprite != null)
                        {
                            NGUIUtils.SetGrayScale(itemSprite.gameObject, true, false);
                        }
                        NGUIUtils.SetGrayScale(itemGo, true, false);
                    }
                    // The entry is re-shown only after all its sprites and labels are set.
                    itemGo.SetActive(true);
                }
                
            }
        }
    }

    /// <summary>
    /// Opens the window exclusively, rebuilds the grid before showing it, and hides the detail
    /// panel and the return button. The return button is only needed in the detail view.
    /// </summary>
    public void ShowGridPanel()
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        
        if (ResearchUpgradeGridPanel != null)
        {
            ResetResearchUpgradeItemGrid();
            ResearchUpgradeGridPanel.SetActive(true);
        }
        if (ResearchUpgradeDetailPanel != null)
        {
            ResearchUpgradeDetailPanel.SetActive(false);
        }
        if (ReturnButton != null)
        {
            ReturnButton.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the window exclusively on the detail view for the item at index and stores that index
    /// for the upgrade buttons. The panel is filled only when the index is within the list and the
    /// item can upgrade. Otherwise the panel is shown without being updated.
    /// </summary>
    private void ShowDetailPanel(int index)
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        
        if (ReturnButton != null)
        {
            ReturnButton.SetActive(true);
        }
        if (PanelBackGround != null)
        {
            PanelBackGround.SetActive(true);
        }

        SelectedResearchItemIndex = index;
        if (ResearchUpgradeGridPanel != null)
        {
            ResearchUpgradeGridPanel.SetActive(false);
        }
        if (ResearchUpgradeDetailPanel != null)
        {
            ResearchUpgradeDetailPanel.SetActive(true);
            List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
            if (SelectedResearchItemIndex < researchItemInfoList.Count
                && researchItemInfoList[SelectedResearchItemIndex].CanUpgrade())
            {
                ResearchUpgradeInfo info = researchItemInfoList[SelectedResearchItemIndex];
                if (PanelTitle != null)
                {
                    // The title names the level being upgraded to. Example: an item at
                    // CurrentLevel 3 gets a title for level 4.
                    PanelTitle.text = L10NUtil.GetItemUpgradeTitle(L10NUtil.GetText(info.GetItemNameTIDKey()), info.researchInfo.CurrentLevel + 1);
                }

                UISprite iconSprite = NGUIUtils.FindChildUISprite(ResearchUpgradeDetailPanel, NAME_UpgradeItemSprite);
                UISprite soldierSprite = NGUIUtils.FindChildUISprite(ResearchUpgradeDetailPanel, NAME_UpgradeItemSpriteForSoldier);
                // Both sprites must exist. A SoldierUpgradeInfo shows its body sprite, any other
                // info shows its research icon, and the other sprite is hidden.
                if (iconSprite != null && soldierSprite != null)
                {
                    if (info is SoldierUpgradeInfo)
                    {
                        soldierSprite.gameObject.SetActive(true);
                        iconSprite.gameObject.SetActive(false);

                        soldierSprite.spriteName = GUISpriteUtil.GetSoldierBodySpriteName(info.id);
                        soldierSprite.KeepAspectRatioBasedOnWidth(200, true);
                    }
                    else
                    {
                        soldierSprite.gameObject.SetActive(false);
                        iconSprite.gameObject.SetActive(true);

                        iconSprite.spriteName = GUISpriteUtil.GetIconSpriteNameFromResearchItemID(info.id);
                        iconSprite.KeepAspectRatioBasedOnWidth(200, true);
                    }
                }

                UILabel goldCostLabel = NGUIUtils.FindChildUILabel(ResearchUpgradeDetailPanel, NAME_GoldCostLabel);
                GameObject diamondLabelGo = GameObjectUtil.GetChildGameObject(ResearchUpgradeDetailPanel, NAME_DiamondCostLabel); 
                UILabel diamondLabel = null;
                if (diamondLabelGo != null)
                {
                    diamondLabel = diamondLabelGo.GetComponent<UILabel>();
                }

                GameObject timeLabelGo = GameObjectUtil.GetChildGameObject(ResearchUpgradeDetailPanel, NAME_TimeCostLabel);
                UILabel timeLabel = null;
                if (timeLabelGo != null)
                {
                    timeLabel = timeLabelGo.GetComponent<UILabel>();
                }

                if (diamondLabel != null)
                {
                    // The instant-upgrade diamond price comes from OperationUtil for this info.
                    // The label's sprite is then re-aligned to the new text width.
                    diamondLabel.text = StringUtil.FormatNumber(OperationUtil.GetDiamondForInstantUpgrade(researchItemInfoList[SelectedResearchItemIndex]));
                    NGUIUtils.AutoAdjustSpritePositionToLabel(diamondLabel);
                }

                if (timeLabel != null)
                {
                    // The time is for upgrading from CurrentLevel and is formatted by L10NUtil.
                    timeLabel.text = L10NUtil.GetTimeString(researchItemInfoList[SelectedResearchItemIndex].GetUpgradeTimeCost(researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel));
                    NGUIUtils.AutoAdjustSpritePositionToLabel(timeLabel);
                }

                if (goldCostLabel != null)
                {
                    int goldCost = info.GetUpgradeGoldCost(info.researchInfo.CurrentLevel);
                    goldCostLabel.text = StringUtil.FormatNumber(goldCost);
                    // Applies the same color rule as the grid, written as <=, so exactly enough
                    // gold shows white and any shortfall shows orange.
                    if (goldCost <= DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold))
                        goldCostLabel.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                    else
                       goldCostLabel.color = new Color(1f, 0.435f, 0f); 
                }

                // numericalInfoGrid is inherited. Its old rows are destroyed first so that rows
                // from a previously shown item do not pile up.
                if (numericalInfoGrid != null)
                {
                    GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
                }

                // Adds one row per attribute, using the inherited CreateNumericalInfo helper, and
                // shows each row's two value strings.
                List<ItemAttributeInfo> infoList = OperationUtil.GetAttributeListForResearchItemUpgrade(info);
                foreach (ItemAttributeInfo attriInfo in infoList)
                {
                    NumericalInfo ni = CreateNumericalInfo(attriInfo.IconName);
                    ni.Show(attriInfo.AttributeName, attriInfo.FirstValueString, attriInfo.SecondValueString, true);
                }
            }
        }
    }

    /// <summary>
    /// Closes this window if it is visible, stores the index, and hands the selected info to the
    /// player-base controller's research item info view. ShowResearchUpgradeWindow is passed as the
    /// second argument. If the index is out of range, nothing is shown after the window closes.
    /// </summary>
    private void ShowInfoPanel(int index)
    {
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            Hide(EWindowCloseType.Close);
        }

        if (ReturnButton != null)
        {
            ReturnButton.SetActive(true);
        }
        if (PanelBackGround != null)
        {
            PanelBackGround.SetActive(true);
        }

        SelectedResearchItemIndex = index;

        List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
        if (SelectedResearchItemIndex < researchItemInfoList.Count)
        {
            ResearchUpgradeInfo info = researchItemInfoList[SelectedResearchItemIndex];
            GUIManager.Instance.GUIPlayerBaseController.ShowResearchItemInfo(info, GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow);
        }
    }

    /// <summary>
    /// Returns false when there is no research center or when hitGO is not inside the item grid.
    /// Otherwise it returns true, even when no entry matched or the index had no info, so the
    /// caller treats the click as consumed.
    /// </summary>
    public bool CheckResearchUpgradeItemClicked(GameObject hitGO)
    {
        ResearchCenter researchCenter = UnitManager.Instance.GetResearchCenter();
        if (researchCenter == null || researchCenter.logicalUnit == null)
        {
            return false;
        }
        bool inUpgradingProcess = researchCenter.logicalUnit.InUpgradingProcess();
        
        if (ResearchUpgradeItemGrid != null && hitGO != null && hitGO.transform.IsChildOf(ResearchUpgradeItemGrid.transform))
        {
            bool isInfoButton = false;
            // A direct grid child is the item itself. Anything deeper is treated as its tipsbutton
            // and replaced by its parent, which climbs exactly one level. A hit two levels down
            // matches no child and leaves selectedIndex at -1.
            if (hitGO.transform.parent != ResearchUpgradeItemGrid.transform)
            {
                isInfoButton = true;
                hitGO = hitGO.transform.parent.gameObject;
            }

            int selectedIndex = -1;
            for (int i = 0; i < ResearchUpgradeItemGrid.transform.childCount; i++)
            {
                if (hitGO.transform == ResearchUpgradeItemGrid.transform.GetChild(i))
                {
                    selectedIndex = i;
                    break;
                }
            }
            // Checks run in this order. The info button works even during upgrades. A research
            // center upgrade blocks everything else, then a running research does, then an
            // upgradable item opens the detail panel, and the remaining cases show the same
            // reasons used for the grid's condition labels.
            if (selectedIndex >= 0)
            {
                List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
                if (selectedIndex < researchItemInfoList.Count)
                {
                    if (isInfoButton)
                    {
                        ShowInfoPanel(selectedIndex);
                    }
                    else if (inUpgradingProcess)
                    {
                        //all upgrading items are disabled
                        DisplayMessage(L10NUtil.GetResearchCenterUpgradingText(), true);                        
                    }
                    else if (OperationUtil.IsResearchItemUpgrading())
                    {
                        DisplayMessage(L10NUtil.GetText("TID_TROOP_UPGRADE_ALREADY_ONGOING"), true);
                    }
                    else if (researchItemInfoList[selectedIndex].CanUpgrade())
                    {
                        ShowDetailPanel(selectedIndex);
                    }
                    else if (researchItemInfoList[selectedIndex].HasReachedMaxLevel())
                    {
                        DisplayMessage(L10NUtil.GetText(OperationUtil.GetResearchItemMaxLevelTipsTID(researchItemInfoList[selectedIndex])), true);
                    }
                    else if (researchItemInfoList[selectedIndex].IsUnlocked())
                    {
                        string tips = L10NUtil.GetRequiredResearchCenterLevel(researchItemInfoList[selectedIndex].GetRequiredResearchCenterLevel(researchItemInfoList[selectedIndex].researchInfo.CurrentLevel + 1));
                        DisplayMessage(tips, true);
                    }
                    else
                    {
                        string tips = L10NUtil.GetRequiredTownMallLevel(researchItemInfoList[selectedIndex].GetUnlockTownHallLevel());
                        DisplayMessage(tips, true);
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Goes back to the list by asking the player-base controller to reopen the research upgrade
    /// window.
    /// </summary>
    private void OnPanelReturnButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();
        GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow();
    }

    /// <summary>
    /// Hides the window first, then re-validates the selection against the current list. With
    /// enough gold it sends a normal research request. Otherwise it offers to buy the missing gold
    /// with diamonds through the confirm window, and does nothing if that window is null.
    /// </summary>
    private void OnUpgradeButtonClick()
    {
        Hide(EWindowCloseType.Close);
        OperationUtil.PlayCommonButtonClickedSound();
        if (SelectedResearchItemIndex >= 0)
        {
            List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
            if (SelectedResearchItemIndex < researchItemInfoList.Count
                && researchItemInfoList[SelectedResearchItemIndex].CanUpgrade())
            {
                // Despite its name, this value is gold minus cost, so zero or more means the
                // player can afford it. Example: 3000 gold against a cost of 5000 gives -2000.
                int missingGoldCount = DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold) - researchItemInfoList[SelectedResearchItemIndex].GetUpgradeGoldCost(researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel);
                if (missingGoldCount >= 0)
                {
                    // Sends the item's id and its current level with the third argument false, the
                    // same call the instant path makes with true.
                    OnlineClient.Instance.OnlineRequest_Home_Research((int)researchItemInfoList[SelectedResearchItemIndex].id, researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel, false);
                }
                else if (GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null)
                {
                    string headerText = L10NUtil.BuyMissingResourcesHeader;
                    string displayText = L10NUtil.BuyMissingResourcesText;
                    List<ShortageOfResource> shortageList = new List<ShortageOfResource>();
                    // The shortage records the full cost and the negated difference as the amount
                    // missing. Example: cost 5000 and difference -2000 record 5000 and 2000.
                    ShortageOfResource s = new ShortageOfResource(EResourceType.Gold, researchItemInfoList[SelectedResearchItemIndex].GetUpgradeGoldCost(researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel), (-missingGoldCount));
                    shortageList.Add(s);
                    GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(headerText, displayText, OnDiamondForResourceInUpgradingItemConfirmButtonClick, shortageList, 0, true, EGUIWindowShowMode.Exclusive);
                }
            }
        }
    }

    /// <summary>
    /// Runs after the diamond-for-gold confirmation. It re-checks the selection because the data
    /// may have changed while the confirm window was open. It then sends the research request with
    /// an extra fourth argument true, and hides the window whenever an index was selected.
    /// </summary>
    private void OnDiamondForResourceInUpgradingItemConfirmButtonClick()
    {
        if (SelectedResearchItemIndex >= 0)
        {
            List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
            if (researchItemInfoList != null && SelectedResearchItemIndex < researchItemInfoList.Count
                && researchItemInfoList[SelectedResearchItemIndex].CanUpgrade())
            {
                OnlineClient.Instance.OnlineRequest_Home_Research((int)researchItemInfoList[SelectedResearchItemIndex].id, researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel, false, true);
            }
            Hide(EWindowCloseType.Close);
        }
    }

    /// <summary>
    /// Builds the instant-upgrade offer. The whole gold cost is entered as a shortage, with the
    /// cost as both amounts. The diamond total is the time price plus the price of that shortage.
    /// The time part is also passed separately to ShowDiamondPanel.
    /// </summary>
    private void OnUpgradeInstantButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();

        Hide(EWindowCloseType.Close);
        if (SelectedResearchItemIndex >= 0)
        {
            List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
            if (researchItemInfoList != null && SelectedResearchItemIndex < researchItemInfoList.Count
                && researchItemInfoList[SelectedResearchItemIndex].CanUpgrade()
                && GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null)
            {
                int goldCost = researchItemInfoList[SelectedResearchItemIndex].GetUpgradeGoldCost(researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel);
                int timeCost = researchItemInfoList[SelectedResearchItemIndex].GetUpgradeTimeCost(researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel);
                List<ShortageOfResource> shortageList = new List<ShortageOfResource>();
                ShortageOfResource shortage = new ShortageOfResource(EResourceType.Gold, goldCost, goldCost);
                shortageList.Add(shortage);
                // Both arguments are the full upgrade time for the current level.
                int diamondForTime = OperationUtil.GetDiamondNumForTime(timeCost, timeCost);
                int diamondNum = diamondForTime + OperationUtil.GetDiamondNumForShortageOfResource(shortageList);
                string headText = L10NUtil.GetText("TID_POPUP_HEADER_ABOUT_TO_INSTANT_UPGRADE");
                string infoText = L10NUtil.GetDiamondCostForInstantUpgrade(L10NUtil.GetText(researchItemInfoList[SelectedResearchItemIndex].GetItemNameTIDKey()), diamondNum);
                GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(headText, infoText, OnUpgradeInstantConfirmButtonClick, shortageList, diamondForTime, false, EGUIWindowShowMode.Exclusive);
            }
        }
    }

    /// <summary>
    /// Runs after the instant upgrade is confirmed. If the item still can upgrade, it shows the
    /// research notification, plays the finished clip when a music manager exists, and shows the XP
    /// gain and the building effect on the research center before sending the request with the
    /// third argument true. In every case where an index was selected, it then reopens the research
    /// upgrade window.
    /// </summary>
    private void OnUpgradeInstantConfirmButtonClick()
    {
        if (SelectedResearchItemIndex >= 0)
        {
            List<ResearchUpgradeInfo> researchItemInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
            if (researchItemInfoList != null && SelectedResearchItemIndex < researchItemInfoList.Count
                && researchItemInfoList[SelectedResearchItemIndex].CanUpgrade())
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowNotificationWindowByResearch(researchItemInfoList[SelectedResearchItemIndex]);
                
                if (GameClient.Instance.ClientMusicManager!=null)
                {
                    GameClient.Instance.ClientMusicManager.PlayUpgradeFinishedClip();
                }
            
                //AddXP effect and Animation
                Building researchCenter = UnitManager.GetBuildingFromLogicalBuilding(LogicalWorld.Instance.Game.ResearchCenter) as Building;
                // The XP amount comes from the selected info and is shown at the research center
                // building's transform.
                int xpGain = researchItemInfoList[SelectedResearchItemIndex].GetUpgradeXP();
                OperationUtil.ClientAddXPGain(xpGain, researchCenter.transform);
                researchCenter.ShowBuildingEffect();

                OnlineClient.Instance.OnlineRequest_Home_Research((int)researchItemInfoList[SelectedResearchItemIndex].id, researchItemInfoList[SelectedResearchItemIndex].researchInfo.CurrentLevel, true);
            }
            GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow();
        }
    }

    /// <summary>
    /// Every message from this window goes through the common controller with a fixed 3f argument.
    /// isFailed is passed through unchanged.
    /// </summary>
    private void DisplayMessage(string text, bool isFailed)
    {
        GUIManager.Instance.GUICommonController.DisplayMessage(text, isFailed, 3f);
    }

    /// <summary>
    /// NGUI's onClick gives no sender here, so the clicked object is read from UICamera.lastHit.
    /// The click sound plays only when CheckResearchUpgradeItemClicked reports that the hit was
    /// inside the item grid.
    /// </summary>
    private void OnResearchItemClick()
    {
        if (UICamera.lastHit.collider != null
            && CheckResearchUpgradeItemClicked(UICamera.lastHit.collider.gameObject))
        {
            OperationUtil.PlayCommonButtonClickedSound();
        }
    }
}
