/*
 * Shows one hero's portrait, name, stars, level, stats, talent books and skill, and lets the
 * player ask the server for level and star upgrades. JustShowInfo opens a read-only view and
 * ShowStrengthenManager opens an editable one. Both first load heroInfo from DataManager by heroID
 * and then call ShowHeroBaseInfo, which fills every section; most setters dereference heroInfo
 * without checks, so it must be loaded first. Level-up sends a request right away, while star-up
 * first opens heroStarSuccess, whose confirm calls back here to send it; UpdateHeroLevelInfo and
 * UpdateHeroStarInfo are the public refresh hooks. Talent rows swap rightAttributePanel for
 * heroBookPanel, and return, close or NotifyBookPanelClosed swap them back; tutorial hooks run at
 * each step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_HeroInfoLvUp : GUIWindow
{
    public GameObject heroLvUpNeedMoneyManager;
    public GameObject starUpNeedMoneyManager;
    public UILabel heroLvUpNeedMoneyNum_Label;
    public UILabel playerMoney_Label;
    public UILabel starUpNeedMoneyNum_Label;
    public UIButton heroDescribe_Btn;
    public UISprite heroIcon_Sprite;
    public UILabel heroName_Label;
    public UIGrid starGrid;
    public GameObject solidStar_Prefab;
    public GameObject hollowStar_Prefab;
    public UILabel heroLv_Label;
    public UIGrid numericalInfo_Grid;
    public UIButton lvUp_Btn;
    public UISprite lvUpMax_Sprite;
    public GameObject needUpgradeMainBasePanel;
    public UILabel needUpgradeMainBaseLabel;
    public GameObject rightAttributePanel;
    public UIGrid talentItems_Grid;
    public GameObject talentItem_Prefab;
    public HeroBookPanel heroBookPanel;

    /// <summary>
    /// Filled by SetTalent from heroInfo.TalentList; the click handlers bound-check the clicked row
    /// index against it, so it has to match the rows currently shown.
    /// </summary>
    protected List<HeroTalentInfo> talentList;

    public UIGrid starUpItem_Grid;
    public GameObject starUpItem_Prefab;
    public UIButton starUp_Btn;
    public UILabel starUp_Title;

    public GameObject starUpMax_Panel;
    public UIGrid starUpMaxStar_Grid;

    public GameObject starUp_Panel;

    public UpgradeHeroStarConfrim heroStarConfrim;
    public UpgradeHeroStarSuccessful heroStarSuccess;

    public UISprite skillIcon_Sprite;
    public UIProgressBar skillStatus_ProgressBar;
    public UILabel skillDescribe_Label;
    public UIButton skillUp_Btn;

    /// <summary>
    /// Set by the two public entry points before UpdateHeroInfoFromDataManager reads it;
    /// GetBookCanCombined declares a local of the same name that hides it.
    /// </summary>
    private int heroID;
    /// <summary>
    /// Fetched from DataManager by UpdateHeroInfoFromDataManager; the Set methods read it, most
    /// without a null check.
    /// </summary>
    private HeroInfo heroInfo;
    public GameObject AttributeChangedEffect;

    public UIButton panelBGBtn;
    /// <summary>
    /// True only in the view opened by JustShowInfo: it blanks the second stat value, forces talent
    /// backgrounds on and blocks the learn handler. ResetPanelStatus clears it on mask click,
    /// close, and return out of the book panel.
    /// </summary>
    private bool isJustShowInfo;
    /// <summary>
    /// Stat rows from the previous SetTheNumericalInfo pass, compared row by row to flag changed
    /// values; null means there is no baseline, so nothing is flagged.
    /// </summary>
    private List<HeroNumericalInfo> curHeroNumericalInfoList;
    /// <summary>
    /// Set when a level-up request goes out; while true, further level-up clicks send nothing. This
    /// class only sets it.
    /// </summary>
    public bool isWaitingLevelUpResponse;

    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);
    }

    /// <summary>
    /// Closes the same way the close button does: hides the tooltip, the recruit window and the
    /// book panel, and leaves read-only mode.
    /// </summary>
    protected override void OnBtnMaskClick()
    {
        base.OnBtnMaskClick();
        HideDescribePanel();
        // The recruit window may sit behind this one; the call is skipped when the reference is
        // null.
        GameObject tempGO = GUIManager.Instance.GUIPlayerBaseController.RecruitWindowGameObject;
        if (tempGO != null)
        {
            tempGO.SetActive(false);
        }
        if (heroBookPanel != null)
        {
            heroBookPanel.gameObject.SetActive(false);
        }
        
        ResetPanelStatus();
    }

    private void ResetPanelStatus()
    {
        isJustShowInfo = false;
    }

    /// <summary>
    /// Two-step return: with the book panel open, it swaps back to the attribute panel and stays
    /// here. Otherwise it leaves and reopens the recruit window, passing whether this hero's ID is
    /// an officer. If either panel reference is null the button does nothing.
    /// </summary>
    protected override void OnReturnButtonClick()
    {
        if (heroBookPanel != null && rightAttributePanel != null)
        {
            if (heroBookPanel.gameObject.activeInHierarchy)
            {
                HideDescribePanel();
                heroBookPanel.gameObject.SetActive(false);
                rightAttributePanel.SetActive(true);
                
                ResetPanelStatus();
            }
            else 
            {
                base.OnReturnButtonClick();
                GUIManager.Instance.GUIPlayerBaseController.ShowRecruitWindow(LogicalTypes.IsOfficer(heroInfo.ID));
            }
        }
    }

    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        HideDescribePanel();

        GameObject tempGO = GUIManager.Instance.GUIPlayerBaseController.RecruitWindowGameObject;
        if (tempGO != null)
        {
            tempGO.SetActive(false);
        }
        if (heroBookPanel != null)
        {
            heroBookPanel.gameObject.SetActive(false);
        }
        
        ResetPanelStatus();
    }

    /// <summary>
    /// inLevel and inStar are not read; level and stars come from DataManager by ID. isJustShowInfo
    /// is set after the load but before ShowHeroBaseInfo, which reads it. HideAllUpBtn runs last so
    /// that any lvUp_Btn turned on by SetUpgradeConditionInfo is hidden again.
    /// </summary>
    public void JustShowInfo(int inHeroID, int inLevel, int inStar)
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

        heroID = inHeroID;
        UpdateHeroInfoFromDataManager();
        isJustShowInfo = true;

        if (rightAttributePanel != null)
        {
            rightAttributePanel.SetActive(true);
        }

        ShowHeroBaseInfo();
        HideAllUpBtn();
    }

    /// <summary>
    /// ShowAllUpBtn runs before ShowHeroBaseInfo, so SetUpgradeConditionInfo can hide lvUp_Btn
    /// again when the level-up conditions fail. skillUp_Btn is switched back off afterwards, and
    /// the tutorial check runs last so it targets buttons already in their final state.
    /// </summary>
    public void ShowStrengthenManager(int inHeroID)
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

        heroID = inHeroID;
        UpdateHeroInfoFromDataManager();

        if (rightAttributePanel != null)
        {
            rightAttributePanel.SetActive(true);
        }

        if (heroBookPanel != null)
        {
            heroBookPanel.gameObject.SetActive(false);
        }
        
        ShowAllUpBtn();
        ShowHeroBaseInfo();

        if (skillUp_Btn != null)
        {
            skillUp_Btn.gameObject.SetActive(false);
        }
        
        ShowStrengthenManager_CheckTutorial();
    }

    /// <summary>
    /// ShowHeroInfoManagerPanel clears the stat baseline first, so a full pass like this flags no
    /// stat as changed.
    /// </summary>
    private void ShowHeroBaseInfo()
    {
        ShowHeroInfoManagerPanel();
        ShowStarUpManagerPanel();
        ShowTalentManagerPanel();
        ShowSkillUpManagerPanel();
    }

    /// <summary>
    /// The star button only opens the confirmation panel; the star request waits for
    /// UpgradeHeroStarSuccessfulConfirm. Null buttons are skipped here and in UnRegisterDelegates
    /// alike.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();
        if (heroDescribe_Btn != null)
        {
            EventDelegate.Add(heroDescribe_Btn.onClick, HeroDescribeContentController);
        }

        if (lvUp_Btn != null)
        {
            EventDelegate.Add(lvUp_Btn.onClick, UpgradeCurrentHeroLevel);
        }
        
        if (starUp_Btn != null)
        {
            EventDelegate.Add(starUp_Btn.onClick, ShowUpgradeSuccessfulPanel);
        }
        
        if (panelBGBtn != null)
        {
            EventDelegate.Add(panelBGBtn.onClick, HideDescribePanel);
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();
        if (heroDescribe_Btn != null)
        {
            EventDelegate.Remove(heroDescribe_Btn.onClick, HeroDescribeContentController);
        }

        if (lvUp_Btn != null)
        {
            EventDelegate.Remove(lvUp_Btn.onClick, UpgradeCurrentHeroLevel);
        }
        
        if (starUp_Btn != null)
        {
            EventDelegate.Remove(starUp_Btn.onClick, ShowUpgradeSuccessfulPanel);
        }
        
        if (panelBGBtn != null)
        {
            EventDelegate.Remove(panelBGBtn.onClick, HideDescribePanel);
        }
    }

    /// <summary>
    /// A passed check and no pending request sends the request and tells the tutorial. Otherwise
    /// the limit is shown.
    /// </summary>
    private void UpgradeCurrentHeroLevel()
    {
        EHeroUpgradeLimit limitType = EHeroUpgradeLimit.None;
        // CanHeroUpgradeLevel runs first and fills limitType. If it passes but a request is
        // pending, the else branch gets whatever limit it left, and a None limit shows no message.
        if (OperationUtil.CanHeroUpgradeLevel(heroInfo, ref limitType) && !isWaitingLevelUpResponse)
        {
            isWaitingLevelUpResponse = true;
            GameClient.Instance.ClientMusicManager.PlayUpgradeHeroLevelSound();
            OnlineClient.Instance.OnlineRequest_Home_UpgradeHeroLevel(heroInfo);
            UpgradeCurrentHeroLevel_CheckTutorial();
        }
        else
        {
            ShowUpgradeLimitMessage(limitType);
        }
    }

    /// <summary>
    /// The refresh methods read heroInfo, so call this first when the stored hero may have changed.
    /// </summary>
    public void UpdateHeroInfoFromDataManager()
    {
        heroInfo = DataManager.Instance.GetHeroInfoByID(heroID);
    }

    /// <summary>
    /// Level refresh: level label, currency, stats (flagged against the previous pass), upgrade
    /// button state and skill text, then the book panel's required-level info.
    /// </summary>
    public void UpdateHeroLevelInfo()
    {
        SetTheLv();
        SetPlayerOwnCurrency();
        SetTheNumericalInfo();
        SetUpgradeConditionInfo();
        SetHeroSkillInfo();

        if (heroBookPanel != null)
        {
            heroBookPanel.UpdateLearnBookNeedLevelInfo();
        }
    }

    /// <summary>
    /// Maps each limit to a localization key. None, or any value without a case, leaves messageStr
    /// null and shows nothing.
    /// </summary>
    private void ShowUpgradeLimitMessage(EHeroUpgradeLimit upgradeLimit)
    {
        string messageStr = null;

        switch (upgradeLimit)
        {
            case EHeroUpgradeLimit.MaxLevelLimit:
                messageStr = "TID_HERO_ALREADY_AT_MAX_LEVEL";
                break;
            case EHeroUpgradeLimit.TownHallLevelLimit:
                messageStr = "TID_HERO_TOWNHALL_LEVEL_LIMIT";
                break;
            case EHeroUpgradeLimit.MoneyLimit:
                messageStr = "TID_NOMONEY";
                break;
            case EHeroUpgradeLimit.SoulLimit:
                messageStr = "TID_HERO_SOUL_LIMIT";
                break;
            case EHeroUpgradeLimit.StarLimit:
                messageStr = "TID_HERO_STAR_LIMIT";
                break;
            case EHeroUpgradeLimit.SoulStarLimit:
                messageStr = "TID_HERO_STAR_SOUL_LIMIT";
                break;
        }

        if (!string.IsNullOrEmpty(messageStr))
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText(messageStr), true, 3f);
        }
    }

    /// <summary>
    /// Opens heroStarSuccess for the next star, with this window as the callback target; no request
    /// is sent until the player confirms. Example: a hero at star 2 opens the panel for star 3.
    /// </summary>
    public void ShowUpgradeSuccessfulPanel()
    {
        EHeroUpgradeLimit limitType = EHeroUpgradeLimit.None;

        if (OperationUtil.CanHeroUpgradeStar(heroInfo, ref limitType))
        {
            if (GameClient.Instance.ClientMusicManager != null)
            {
                GameClient.Instance.ClientMusicManager.PlayUpgradeHeroStarSound();
            }

            HideDescribePanel();
            heroStarSuccess.ShowSuccessfulPanel(heroInfo.StarLevel + 1, heroInfo.ID, this);
            ShowUpgradeSuccessfulPanel_CheckTutorial();
        }
        else
        {
            ShowUpgradeLimitMessage(limitType);
        }
    }

    /// <summary>
    /// Confirm callback: sends the star request, hides the panel, then notifies the tutorial.
    /// Nothing on screen is refreshed here; UpdateHeroStarInfo does that.
    /// </summary>
    public void UpgradeHeroStarSuccessfulConfirm()
    {
        UpgradeHeroStar();

        if (heroStarSuccess != null)
        {
            heroStarSuccess.gameObject.SetActive(false);
        }

        UpgradeHeroStarSuccessfulConfirm_CheckTutorial();
    }

    private void UpgradeHeroStar()
    {
        // Sends nothing once the last star is reached: with GetStarCount 5, a hero at star 5 makes
        // no request.
        if (heroInfo.StarLevel < heroInfo.HeroStarData.GetStarCount())
        {
            OnlineClient.Instance.OnlineRequest_Home_UpgradeHeroStar(heroInfo);
        }
    }

    /// <summary>
    /// Star refresh: stats, the two star-up items, the next-star title or max panel, the star row
    /// and skill text. Level and currency labels are left as they are.
    /// </summary>
    public void UpdateHeroStarInfo()
    {
        SetTheNumericalInfo();
        SetStarUpItemProperty();
        SetStarUpTitle();
        SetTheStarGrid();
        SetHeroSkillInfo();
    }

    protected void SetHeroUpNeedMoneyNum()
    {
    }

    protected void SetStarUpNeedMoneyNum()
    {
    }

    /// <summary>
    /// Shared by many paths to dismiss the description tooltip before panels change.
    /// </summary>
    public void HideDescribePanel()
    {
        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
    }

    /// <summary>
    /// Anchors the tooltip at the button's screen position through UICamera's main camera. It
    /// passes the button object so that HeroDescribeContentController can later ask whether this
    /// tooltip is the one showing.
    /// </summary>
    protected void ShowDescribePanel()
    {
        Vector3 labelScreenPosition = UICamera.mainCamera.WorldToScreenPoint(heroDescribe_Btn.transform.position);
        string headerString = L10NUtil.GetText(heroInfo.HeroData.GetInfoTID());
        GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(headerString, labelScreenPosition, UIWidget.Pivot.Center, 200, heroDescribe_Btn.gameObject);
    }

    /// <summary>
    /// Works as a toggle: a second tap on the describe button hides the tooltip.
    /// </summary>
    protected void HeroDescribeContentController()
    {
        if (!GUIManager.Instance.GUICommonController.IsPopupTipsVisiable(heroDescribe_Btn.gameObject))
        {
            ShowDescribePanel();
        }
        else
        {
            HideDescribePanel();
        }
    }

    /// <summary>
    /// Clearing the baseline first stops a newly shown hero from being compared against the
    /// previous hero's stat rows.
    /// </summary>
    public void ShowHeroInfoManagerPanel()
    {
        ClearNumericalInfo();
        SetTheIcon();
        SetTheName();
        SetTheStarGrid();
        UpdateHeroLevelInfo();
    }

    private void ClearNumericalInfo()
    {
        if (curHeroNumericalInfoList != null)
        {
            curHeroNumericalInfoList.Clear();
            curHeroNumericalInfoList = null;
        }
    }

    private void SetTheIcon()
    {
        heroIcon_Sprite.spriteNameWidth = GUISpriteUtil.GetSoldierHeadSpriteName((EUnitTypeID)heroInfo.HeroData.TypeID);
    }

    private void SetTheName()
    {
        heroName_Label.text = L10NUtil.GetText(heroInfo.HeroData.GetNameL10nKey());
    }

    /// <summary>
    /// Rebuilds the star row with one icon per possible star, solid for each star earned. Example:
    /// GetStarCount 5 and StarLevel 3 give three solid stars, then two hollow. If either prefab is
    /// missing, the old row is left as it was.
    /// </summary>
    private void SetTheStarGrid()
    {
        if (solidStar_Prefab != null && hollowStar_Prefab != null)
        {
            GameObjectUtil.DestroyChildren(starGrid.gameObject);

            for (int i = 1; i <= heroInfo.HeroStarData.GetStarCount(); i++)
            {
                if (i <= heroInfo.StarLevel)
                {
                    NGUITools.AddChild(starGrid.gameObject, solidStar_Prefab);
                }
                else
                {
                    NGUITools.AddChild(starGrid.gameObject, hollowStar_Prefab);
                }
            }

            starGrid.Reposition();
        }
    }

    private void SetTheLv()
    {
        if (heroLv_Label != null && heroInfo != null)
        {
            heroLv_Label.text = "LV " + heroInfo.Level;
        }
    }

    /// <summary>
    /// Destroys and recreates every stat row, then stores the new list as the baseline for the next
    /// pass. Read-only mode passes an empty second value, so only current values show.
    /// </summary>
    private void SetTheNumericalInfo()
    {
        if (numericalInfo_Grid != null && numericalInfoPrefab != null)
        {
            if (numericalInfo_Grid != null)
            {
                GameObjectUtil.DestroyChildren(numericalInfo_Grid.gameObject);
            }

            List<HeroNumericalInfo> heroNumericalInfoList = HeroNumericalUtils.GetHeroResearchInfoList(heroInfo);

            for (int i = 0; i < heroNumericalInfoList.Count; i++)
            {
                HeroNumericalInfo curInfo = heroNumericalInfoList[i];
                // Rows are compared by position, so the new list is taken to line up row for row
                // with the stored one.
                bool isInfoChanged = CheckIfNumericalInfoChanged(curInfo, i);
                
                GameObject NumericalGO = NGUITools.AddChild(numericalInfo_Grid.gameObject, numericalInfoPrefab);
                NumericalInfo numericalInfo = NumericalGO.GetComponent<NumericalInfo>();

                if (isJustShowInfo)
                {
                    numericalInfo.Show(curInfo.attributeName, curInfo.firstValueString, string.Empty, false, isInfoChanged);
                }
                else
                {
                    NumericalGO.GetComponent<NumericalInfo>().Show(curInfo.attributeName, curInfo.firstValueString, curInfo.secondValueString, false, isInfoChanged);
                }

                numericalInfo.SetIcon(curInfo.iconName);
            }

            curHeroNumericalInfoList = heroNumericalInfoList;
            numericalInfo_Grid.Reposition();
        }
    }

    /// <summary>
    /// A row counts as changed when either formatted value string differs. With no baseline,
    /// nothing counts as changed.
    /// </summary>
    private bool CheckIfNumericalInfoChanged(HeroNumericalInfo newInfo, int infoIndex)
    {
        if (curHeroNumericalInfoList == null)
        {
            return false;
        }

        HeroNumericalInfo curInfo = curHeroNumericalInfoList[infoIndex];

        if (newInfo.firstValueString == curInfo.firstValueString 
            && newInfo.secondValueString == curInfo.secondValueString)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ends in one of three states: level-up button with its cost, required town hall panel, or
    /// max-level sprite. All three are hidden first so that at most one shows.
    /// </summary>
    private void SetUpgradeConditionInfo()
    {
        //info
        int maxUpdateLevelNum = heroInfo.HeroBoostData.GetLevelCount();
        int townHallNeedNum = heroInfo.HeroBoostData.GetTownHallLevelLimit(heroInfo.Level);

        //gui status
        lvUp_Btn.gameObject.SetActive(false);
        lvUpMax_Sprite.gameObject.SetActive(false);
        needUpgradeMainBasePanel.gameObject.SetActive(false);

        // A cost above the player's currency tints the cost label.
        if (heroInfo.HeroBoostData.GetUpgradeCurrencyCost(heroInfo.Level) > DataManager.Instance.PlayerBagData.Currency)
        {
            heroLvUpNeedMoneyNum_Label.color = new Color(1, 0.435f, 0);
        }

        // Example: max level 30, need 5. At hero level 10 with town hall 6, the condition matches
        // and the button shows. With town hall 4, isSoulLack shows the required level. At level 30
        // the town hall panel still wins over the max sprite while the town hall is below that
        // level's need.
        bool currentLevelAtMaxLimit = (heroInfo.Level >= maxUpdateLevelNum);
        bool isCondictionMatch = ((!currentLevelAtMaxLimit) && (DataManager.Instance.GetTownHallLevel() >= townHallNeedNum));
        bool isSoulLack = ((!isCondictionMatch) && (DataManager.Instance.GetTownHallLevel() < townHallNeedNum));

        if (isCondictionMatch)
        {
            lvUp_Btn.gameObject.SetActive(true);
            heroLvUpNeedMoneyNum_Label.text = StringUtil.FormatNumber(heroInfo.HeroBoostData.GetUpgradeCurrencyCost(heroInfo.Level));
        }
        else if (isSoulLack)
        {
            needUpgradeMainBasePanel.gameObject.SetActive(true);
            needUpgradeMainBaseLabel.text = L10NUtil.GetRequiredTownMallLevel(townHallNeedNum);
        }
        else if (currentLevelAtMaxLimit)
        {
            lvUpMax_Sprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the player's current currency from the bag data.
    /// </summary>
    public void SetPlayerOwnCurrency()
    {
        playerMoney_Label.text = StringUtil.FormatNumber(DataManager.Instance.PlayerBagData.Currency);
    }

    public void ShowTalentManagerPanel()
    {
        SetTalent();
    }

    /// <summary>
    /// Reuses talent rows. Child 0 is a template cloned until there are as many rows as talents;
    /// every row is hidden, then one row per talent is filled and shown, so extras stay hidden. The
    /// grid needs at least one child to clone.
    /// </summary>
    protected void SetTalent()
    {
        if (heroInfo != null)
        {
            talentList = heroInfo.TalentList;
            if (talentList != null && talentItems_Grid != null)
            {
                while (talentItems_Grid.transform.childCount < talentList.Count)
                {
                    NGUITools.AddChild(talentItems_Grid.transform.gameObject, talentItems_Grid.transform.GetChild(0).gameObject);
                }
                NGUITools.SetActiveChildren(talentItems_Grid.transform.gameObject, false);

                for (int index = 0; index < talentList.Count; index++)
                {
                    bool showBackground = !isJustShowInfo;

                    bool isMaxLevel = false;
                    string bookPicStr = string.Empty;
                    string nameKey = string.Empty;
                    int bookCount = 0;

                    // Each row shows the talent's next book level. Example: BookLevel 2 looks up
                    // level 3, uses nameKey "bookLabel_3", and counts owned props with that book's
                    // ID. No next level means the talent is maxed.
                    LogicalBookData nextLevelBookData = LogicalData.GetBookDataByTypeAndLevel(talentList[index].BookType, talentList[index].BookLevel + 1);
                    if (nextLevelBookData != null)
                    {
                        bookPicStr = nextLevelBookData.PicStr;
                        nameKey = "bookLabel_" + nextLevelBookData.Level;
                        bookCount = DataManager.Instance.PlayerBagData.GetPropCount(nextLevelBookData.ID);
                    }
                    else
                    {
                        // A maxed talent shows its current book with the background forced on.
                        bookPicStr = LogicalData.GetBookDataByTypeAndLevel(talentList[index].BookType, talentList[index].BookLevel).PicStr;
                        showBackground = true;
                        isMaxLevel = true;
                    }

                    GameObject talentItemGO = talentItems_Grid.transform.GetChild(index).gameObject;
                    HeroTalentItem heroTalentItem = talentItemGO.GetComponent<HeroTalentItem>();

                    if (heroTalentItem != null)
                    {
                        EBookCombineLimt limitType = EBookCombineLimt.None;
                        int bookID = 0;
                        bool canBeCombined = OperationUtil.CanBookCombined(heroInfo, talentList[index], ref bookID, ref limitType);
                        bool canLearn = OperationUtil.CanBookLearned(heroInfo, talentList[index]);
                        heroTalentItem.SetTalentInfo(bookID, bookPicStr, bookCount, showBackground, isMaxLevel, nameKey, canBeCombined, canLearn);

                        UIButton heroTalentLearnBtn = talentItemGO.GetComponent<UIButton>();
                        
                        if (heroTalentLearnBtn != null)
                        {
                            // Rows are reused, so old listeners are cleared first. Owning the next
                            // book binds learn, a non-max talent without it binds composite, and a
                            // maxed talent without a book gets no handler.
                            heroTalentLearnBtn.onClick.Clear();

                            if (bookCount > 0)
                            {
                                EventDelegate.Add(heroTalentLearnBtn.onClick, OnTalentItemLearnButtonClick);
                            }
                            else if (!isMaxLevel)
                            {
                                EventDelegate.Add(heroTalentLearnBtn.onClick, OnTalentItemCompositeButtonClick);
                            }
                        }
                    }

                    talentItemGO.SetActive(true);
                }

                talentItems_Grid.Reposition();
            }
        }
    }

    /// <summary>
    /// Maps a clicked collider back to its row by checking ancestry against each grid child;
    /// returns -1 when none matches. Row index equals talent index because SetTalent fills children
    /// in talent order.
    /// </summary>
    private int GetTalentItemIndex(GameObject buttonGO)
    {
        int clickItemIndex = -1;

        if (buttonGO != null && talentItems_Grid != null)
        {
            for (int i = 0; i < talentItems_Grid.transform.childCount; i++)
            {
                GameObject talentItemGO = talentItems_Grid.transform.GetChild(i).gameObject;
                if (buttonGO.transform.IsChildOf(talentItemGO.transform))
                {
                    clickItemIndex = i;
                    break;
                }
            }
        }

        return clickItemIndex;
    }

    /// <summary>
    /// The handlers are bound without arguments, so the clicked row is recovered from
    /// UICamera.lastHit.
    /// </summary>
    private void OnTalentItemCompositeButtonClick()
    {
        int clickItemIndex = -1;

        if (UICamera.lastHit.collider != null)
        {
            clickItemIndex = GetTalentItemIndex(UICamera.lastHit.collider.gameObject);
        }

        if (clickItemIndex != -1 && talentList != null && clickItemIndex < talentList.Count)
        {
            if (rightAttributePanel != null)
            {
                rightAttributePanel.SetActive(false);
            }

            if (heroBookPanel != null)
            {
                heroBookPanel.ShowHeroBookCompositionPanel(heroInfo.ID, clickItemIndex);
            }
        }
    }

    /// <summary>
    /// Opens the learn panel for a given book index without a click, with the same panel swap as
    /// the click handlers.
    /// </summary>
    public void ShowTalentItemLearnPanel(int bookIndex)
    {
        if (rightAttributePanel != null)
        {
            rightAttributePanel.SetActive(false);
        }

        if (heroBookPanel != null)
        {
            heroBookPanel.ShowHeroBookInfoPanel(heroInfo.ID, bookIndex);
        }
    }

    /// <summary>
    /// Read-only mode, a missing hero or an unrecruited hero blocks learning.
    /// </summary>
    private void OnTalentItemLearnButtonClick()
    {
        if (isJustShowInfo || heroInfo == null || !heroInfo.HasBeenRecruited)
        {
            return;
        }

        int clickItemIndex = -1;

        if (UICamera.lastHit.collider != null)
        {
            clickItemIndex = GetTalentItemIndex(UICamera.lastHit.collider.gameObject);
        }

        if (clickItemIndex != -1 && talentList != null && clickItemIndex < talentList.Count)
        {
            if (rightAttributePanel != null)
            {
                rightAttributePanel.SetActive(false);
            }

            if (heroBookPanel != null)
            {
                heroBookPanel.ShowHeroBookInfoPanel(heroInfo.ID, clickItemIndex);
                OnTalentItemLearnButtonClick_CheckTutorial();
            }
        }
    }

    public void ShowStarUpManagerPanel()
    {
        SetStarUpGrid();
        SetStarUpTitle();
    }

    /// <summary>
    /// Compares against GetMaxStarLevel. Below the max it shows the next star number, e.g. star 3
    /// shows "4"; at the max it shows the max panel instead.
    /// </summary>
    protected void SetStarUpTitle()
    {
        int maxStarLevel = heroInfo.HeroStarData.GetMaxStarLevel();

        if (heroInfo.StarLevel < maxStarLevel)
        {
            ShowStarUpPanel(true);

            starUp_Title.text = (heroInfo.StarLevel + 1).ToString();
        }
        else
        {
            ShowStarUpPanel(false);
        }
    }

    /// <summary>
    /// The two panels are exclusive, and the max star grid is filled only when its panel is shown.
    /// </summary>
    private void ShowStarUpPanel(bool isVisable)
    {
        starUp_Panel.gameObject.SetActive(isVisable);
        starUpMax_Panel.gameObject.SetActive(!isVisable);

        if (isVisable == false)
        {
            starUpMaxStar_Grid.GetComponent<CommonStarGrid>().ShowStars(heroInfo.HeroStarData.GetMaxStarLevel());
        }
    }

    /// <summary>
    /// Always builds two items: the soul item at child 0 and the star item at child 1.
    /// SetStarUpItemProperty reads them by position.
    /// </summary>
    protected void SetStarUpGrid(int starUpItemNum = 2)
    {
        if (starUpItem_Grid != null && starUpItem_Prefab != null)
        {
            GameObjectUtil.DestroyChildren(starUpItem_Grid.gameObject);

            NGUITools.AddChild(starUpItem_Grid.gameObject, starUpItem_Prefab);
            NGUITools.AddChild(starUpItem_Grid.gameObject, starUpItem_Prefab);
            
            SetStarUpItemProperty();

            starUpItem_Grid.Reposition();
        }
    }

    /// <summary>
    /// Needs both children from SetStarUpGrid; UpdateHeroStarInfo calls this without rebuilding the
    /// grid.
    /// </summary>
    protected void SetStarUpItemProperty()
    {
        HeroStarUpItem heroSoulItem = starUpItem_Grid.transform.GetChild(0).GetComponent<HeroStarUpItem>();
        heroSoulItem.SetItemProperty(HeroStarUpItem.StarItemType.Soul, heroInfo);
        
        heroSoulItem = starUpItem_Grid.transform.GetChild(1).GetComponent<HeroStarUpItem>();
        heroSoulItem.SetItemProperty(HeroStarUpItem.StarItemType.Star, heroInfo);
    }

    public void ShowSkillUpManagerPanel()
    {
        SetSkillUp();
    }

    /// <summary>
    /// Generals get a skill icon; other heroes hide the icon and centre the text. The text set here
    /// is replaced by SetHeroSkillInfo at the end, which fills in the numbers.
    /// </summary>
    protected void SetSkillUp()
    {
        if (heroInfo.IsGeneral())
        {
            skillIcon_Sprite.spriteNameWidth = GUISpriteUtil.GetHeroSkillIconName((EUnitTypeID)heroInfo.HeroData.TypeID);
        }
        else
        {
            skillIcon_Sprite.gameObject.SetActive(false);
            skillDescribe_Label.pivot = UIWidget.Pivot.Center;
        }

        if (heroInfo.IsGeneral())
        {
            skillDescribe_Label.text = L10NUtil.GetText(heroInfo.HeroData.GetSkillInfoTID());
        }
        else
        {
            skillDescribe_Label.text = L10NUtil.GetText("TID_OFFICER_SKILL_LOCK");
        }

        SetHeroSkillInfo();
    }

    private void SetHeroSkillInfo()
    {
        if (heroInfo.IsGeneral())
        {
            skillDescribe_Label.text = GetHeroSkillStr();
        }
        else
        {
            skillDescribe_Label.text = L10NUtil.GetText("TID_OFFICER_SKILL_LOCK");
        }
    }

    /// <summary>
    /// Picks up to two numbers for the skill text by hero type, with -1 marking an unused value.
    /// Damage-based values scale current damage and truncate: damage 101 times 2.5 gives 252.
    /// </summary>
    private string GetHeroSkillStr()
    {
        //build related info
        EUnitTypeID unitTypeID = (EUnitTypeID)heroInfo.ID;
        string skillInfoTID = heroInfo.HeroData.GetSkillInfoTID();
        int valueA = -1;
        int valueB = -1;

        switch (unitTypeID)
        {
            case EUnitTypeID.GuanYu:
                valueA = (int)(HeroNumericalUtils.GetHeroDamage(heroInfo) * 2.5f);
                break;
            case EUnitTypeID.SunSX:
                valueA = (int)(HeroNumericalUtils.GetHeroDamage(heroInfo) * 1.5f);
                break;
            case EUnitTypeID.LiuBei:
                valueA = 20;
                valueB = 50;
                break;
            case EUnitTypeID.SunCe:
                valueA = 150;
                break;
            case EUnitTypeID.ZhangJiao:
                valueA = (int)(HeroNumericalUtils.GetHeroDamage(heroInfo) * 2f);
                break;
            default:
                break;
        }

        return L10NUtil.GetHeroSkillDescriptionStr(skillInfoTID, valueA, valueB);
    }

    /// <summary>
    /// Also hides both cost managers; ShowAllUpBtn turns back on only the level cost manager.
    /// </summary>
    protected void HideAllUpBtn()
    {
        if (heroLvUpNeedMoneyManager != null)
        {
            heroLvUpNeedMoneyManager.SetActive(false);
        }

        if (starUpNeedMoneyManager != null)
        {
            starUpNeedMoneyManager.SetActive(false);
        }

        if (lvUp_Btn != null)
        {
            lvUp_Btn.gameObject.SetActive(false);
        }

        if (starUp_Btn != null)
        {
            starUp_Btn.gameObject.SetActive(false);
        }

        if (skillUp_Btn != null)
        {
            skillUp_Btn.gameObject.SetActive(false);
        }
    }

    protected void ShowAllUpBtn()
    {
        if (heroLvUpNeedMoneyManager != null)
        {
            heroLvUpNeedMoneyManager.SetActive(true);
        }

        if (lvUp_Btn != null)
        {
            lvUp_Btn.gameObject.SetActive(true);
        }

        if (starUp_Btn != null)
        {
            starUp_Btn.gameObject.SetActive(true);
        }
        
        if (skillUp_Btn != null)
        {
            skillUp_Btn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Book panel callback: swaps back and rebuilds talents and stats to match any change made
    /// there. The stat rebuild compares against the previous rows, so changed values can be marked.
    /// </summary>
    public void NotifyBookPanelClosed()
    {
        if (heroBookPanel != null)
        {
            heroBookPanel.gameObject.SetActive(false);
        }

        if (rightAttributePanel != null)
        {
            rightAttributePanel.gameObject.SetActive(true);
            SetTalent();
            SetTheNumericalInfo();
        }
    }

    /// <summary>
    /// Points the tutorial at the control its current step needs: level button, star button, or a
    /// talent row whose book can be combined.
    /// </summary>
    private void ShowStrengthenManager_CheckTutorial()
    {
        ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

        if (targetOp == ETutorialOp.HeroUpgradeLevel)
        {
            if (lvUp_Btn != null && lvUp_Btn.transform != null)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(lvUp_Btn.transform);
            }
        }
        else if (targetOp == ETutorialOp.HeroUpgradeStar)
        {
            if (starUp_Btn != null && starUp_Btn.transform != null)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(starUp_Btn.transform);
            }
        }
        else if (targetOp == ETutorialOp.BookCombine)
        {
            Transform bookCanCombinedTransform = GetBookCanCombined();
            if (bookCanCombinedTransform != null)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(bookCanCombinedTransform);
            }
        }
    }

    private void UpgradeCurrentHeroLevel_CheckTutorial()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventUpgradeHeroLevelClicked();
    }

    private void ShowUpgradeSuccessfulPanel_CheckTutorial()
    {
        ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

        if (targetOp == ETutorialOp.HeroUpgradeStar)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventForceIndicatorFinish();
        }
    }

    private void UpgradeHeroStarSuccessfulConfirm_CheckTutorial()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventHeroUpgradedStar();
    }

    private void OnTalentItemLearnButtonClick_CheckTutorial()
    {
        ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

        if (targetOp == ETutorialOp.BookCombine)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.ForceBranchTutorialAccomplished(ETutorialOp.BookCombine);
        }
    }

    /// <summary>
    /// Asks OperationUtil whether any combinable book exists, then returns the talent row whose
    /// HeroTalentItem carries that BookID, as set in SetTalent from CanBookCombined. Returns null
    /// when no row matches.
    /// </summary>
    private Transform GetBookCanCombined()
    {
        int bookID = 0;
        int heroID = 0;

        if (talentItems_Grid != null && OperationUtil.BookCanCombinedExists(ref bookID, ref heroID))
        {
            foreach (Transform talentItemTransform in talentItems_Grid.transform)
            {
                HeroTalentItem heroTalentItem = talentItemTransform.gameObject.GetComponent<HeroTalentItem>();

                if (heroTalentItem.BookID == bookID)
                {
                    return talentItemTransform;
                }
            }
        }

        return null;
    }
}
