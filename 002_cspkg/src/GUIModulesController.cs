/*
 * Creates, caches and feeds the windows reached from the slide menu in the player base and the
 * world map. Init runs CreateUIs, which attaches the menu, asks for the module windows up front
 * and sets the badge counts. After that, each open request goes through the window's
 * CheckCreateWindow wrapper and then shows it. Server replies come in through the Update, Append
 * and Event methods: they write task and achievement state into LogicalData, or hand it to static
 * GUIWindow_MyFriends methods, and pass data to a window only if it already exists. Reset drops
 * every cached reference, and the lottery window waits on isLotteryWindowAsked until its history
 * reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The module windows opened from the slide menu and the navigation buttons: friends, my friends,
/// tasks, mail, setup, bag, mall, troop training, player help, lottery, battle log, the level
/// panels and the small windows beside them. Each window field starts null and is filled by its
/// CheckCreateWindow method, the first time something asks for it (or at Init when the window is
/// marked PreLoad). Server answers for these modules are handed on to their window here.
/// </summary>
public class GUIModulesController : IGUISubsystem
{
    /// <summary>
    /// Task database entries are the server's mission ids shifted by this offset (TaskItem asks
    /// for the reward of entry i with id i - 5).
    /// </summary>
    public const int TASK_ID_INDEX_OFFSET = 5;

    /// <summary>
    /// The modules of the slide menu, left to right.
    /// </summary>
    private static readonly ModuleIconButton.ModuleType[] SLIDE_MENU_MODULES = new ModuleIconButton.ModuleType[]
    {
        ModuleIconButton.ModuleType.MyFriends,
        ModuleIconButton.ModuleType.Friends,
        ModuleIconButton.ModuleType.Task,
        ModuleIconButton.ModuleType.Mail,
        ModuleIconButton.ModuleType.Bag,
        ModuleIconButton.ModuleType.Mall,
        ModuleIconButton.ModuleType.TroopTraining,
        ModuleIconButton.ModuleType.PlayerHelp,
        ModuleIconButton.ModuleType.Setup,
        ModuleIconButton.ModuleType.Lottery,
        ModuleIconButton.ModuleType.Announcement,
        ModuleIconButton.ModuleType.Feedback,
        ModuleIconButton.ModuleType.Registration,
    };

    /// <summary>
    /// Navigation buttons that sit under the opened slide menu; they are hidden while it is open.
    /// </summary>
    private static readonly ENavButtonType[] SLIDE_MENU_RELATIVE_BUTTONS = new ENavButtonType[]
    {
        ENavButtonType.Registration,
        ENavButtonType.Activity,
        ENavButtonType.Lottery,
    };

    /// <summary>
    /// Public so other code can reach these windows; each stays null until it is created and again
    /// after Reset, and every use in this class checks for null first.
    /// </summary>
    public GUIWindow_Friends windowFriends = null;
    public GUIWindow_MyFriends windowMyFriends = null;
    public GUIWindow_TaskPanel windowTask = null;
    public GUIWindow_BattleLog windowBattleLog = null;
    public GUIWindow_Lottery windowLottery = null;
    public GUIWindow_PVELevelsPanel pveLevelsPanel = null;
    public GUIWindow_PVILevelsPanel pviLevelsPanel = null;
    public SlideMenu slideMenu = null;
    public UIButton InstantFinishSupplyAllButton = null;

    /// <summary>
    /// These are reached only through the methods of this class; the ones CreateUIs does not ask
    /// for (debug, league upgrade, feedback, once sweep, achievement feedback, play introduction)
    /// stay null until first requested.
    /// </summary>
    private GUIWindow_MailPanel windowMail = null;
    private GUIWindow_Setup windowSetup = null;
    private GUIWindow_TroopTraining windowTroopTraining = null;
    private GUIWindow_PlayerHelpSystem windowPlayerHelp = null;
    private GUIWindow_TrainingLevelInfo windowTrainingLevelInfo = null;
    private GUIWindow_Bag windowBag = null;
    private GUIWindow_Debug windowDebug = null;
    private GUIWindow_LeagueGroupUpgraded windowLeagueGroupUpgraded = null;
    private FeedbackPanel windowFeedback = null;
    private GUIWindow_Mall windowMall = null;
    private GUIWindow_OnceSweepRewardPanel windowOnceSweep = null;
    private AchievementFeedback windowAchievementFeedback = null;
    private GUIWindow_PlayIntroduction windowPlayIntroduction = null;

    /// <summary>
    /// Created only by the survey flow: the button by SetSurveyButtonVisible and the window by the
    /// first click on it.
    /// </summary>
    private GUIWindow_Survey windowSurvey = null;
    private UIButton surveyButton = null;

    /// <summary>
    /// Buttons returned by SetButtonTypeList; GetButton searches them, so every badge update is a
    /// no-op until the slide menu has been attached.
    /// </summary>
    private ModuleIconButton[] moduleButtons = null;

    #region IGUISubsystem Members
    public void Init()
    {
        CreateUIs();
    }

    /// <summary>
    /// Clears the cached references so that the next request creates each window again.
    /// </summary>
    public void Reset()
    {
        // Only the references are dropped: nothing is closed or destroyed here, and
        // isLotteryWindowAsked keeps its value, so a pending lottery request still opens the
        // window after a reset.
        windowFriends = null;
        windowMyFriends = null;
        windowTask = null;
        windowBattleLog = null;
        windowLottery = null;
        pveLevelsPanel = null;
        pviLevelsPanel = null;
        slideMenu = null;
        InstantFinishSupplyAllButton = null;
        windowMail = null;
        windowSetup = null;
        windowTroopTraining = null;
        windowPlayerHelp = null;
        windowTrainingLevelInfo = null;
        windowBag = null;
        windowDebug = null;
        windowLeagueGroupUpgraded = null;
        windowFeedback = null;
        windowMall = null;
        windowOnceSweep = null;
        windowAchievementFeedback = null;
        windowPlayIntroduction = null;
        windowSurvey = null;
        surveyButton = null;
        moduleButtons = null;
    }

    public void Shutdown()
    {
    }

    public void DispatchEvent(GUISystemEventObject e)
    {
        // ShowSurveyButton shows the button as unfinished; UpdateMallInfo reaches the mall only if
        // it was already created; any other event type is ignored here.
        switch (e.EventType)
        {
            case GUISystemEventType.ShowSurveyButton:
                SetSurveyButtonVisible(true, false);
                break;
            case GUISystemEventType.UpdateMallInfo:
                if (windowMall != null)
                {
                    windowMall.UpdateMallInfo();
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// The player base and the world map get the slide menu and the PreLoad windows; the match
    /// scene gets nothing up front.
    /// </summary>
    protected void CreateUIs()
    {
        // With the factory disabled nothing is attached, and the badge refreshes at the end are
        // skipped as well.
        if (!GUIFactory.Enable)
        {
            return;
        }

        ESceneType sceneType = GUIManager.Instance.CurrentSceneType;
        // Other scenes leave slideMenu and moduleButtons null, so the later badge and button calls
        // in this class do nothing there.
        if (sceneType != ESceneType.PlayerBase && sceneType != ESceneType.WorldMap)
        {
            return;
        }

        // The null check keeps a second CreateUIs call from attaching another menu.
        if (slideMenu == null)
        {
            // On the world map the menu goes on its own WorldMapGUI layer; the player base uses
            // the plain GUI layer.
            EGUILayer layer = sceneType == ESceneType.WorldMap ? EGUILayer.WorldMapGUI : EGUILayer.GUI;
            slideMenu = GUIManager.Instance.GUIFactory.AttachAsset<SlideMenu>(EAssetTypeID.UICtlSlideMenu, Vector3.zero, EGUIAnchor.BottomLeft, layer);
            // If the asset fails to attach, moduleButtons stays null and no click handler is set.
            if (slideMenu != null)
            {
                moduleButtons = slideMenu.SetButtonTypeList(SLIDE_MENU_MODULES, OnModuleButtonClick);
                slideMenu.OnSlideMenuStatusChanged = OnSlideMenuStatusChanged;
            }
        }

        // This is the only place where any wrapper is called with isAwake true; every open request
        // below passes false.
        CheckCreateWindowFriends(true);
        CheckCreateWindowMyFriends(true);
        CheckCreateWindowTask(true);
        CheckCreateWindowMail(true);
        CheckCreateWindowSetup(true);
        CheckCreateWindowTroopTraining(true);
        CheckCreateWindowPlayerHelp(true);
        CheckCreateWindowTrainingLevelInfo(true);
        CheckCreateWindowBag(true);
        CheckCreateWindowBattleLog(true);
        CheckCreateWindowLottery(true);
        CheckCreateWindowPVELevels(true);
        CheckCreateWindowPVILevels(true);
        CheckCreateWindowMall(true);

        // These run after the menu is attached because they write to its buttons; RefreshMailCount
        // hands off to GUIWindow_MailPanel, and the lottery dot goes to the navigation controller
        // instead.
        RefreshTaskCount();
        RefreshMailCount();
        UpdateFreeLotteryTipsVisibility();
    }

    #region Window creation
    /// <summary>
    /// Asks GUIWindowManager only when the cached window is null, placing the window centred on the
    /// CommonGUI layer; the result can still be null, and the caller must store it back in its
    /// field, as each wrapper below does.
    /// </summary>
    private T CheckCreateWindow<T>(T window, EGUIWindowTypeID windowTypeID, EAssetTypeID assetTypeID, bool isAwake) where T : GUIWindow
    {
        if (window == null)
        {
            window = GUIWindowManager.Instance.CheckCreateWindow<T>(
                windowTypeID,
                assetTypeID,
                isAwake,
                Vector3.zero,
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
        }
        return window;
    }

    /// <summary>
    /// Each wrapper stores the result back into its own field, and that is the only way the cache
    /// gets filled.
    /// </summary>
    protected void CheckCreateWindowFriends(bool isAwake)
    {
        windowFriends = CheckCreateWindow(windowFriends, EGUIWindowTypeID.WindowFriends, EAssetTypeID.UIWinFrindPanel, isAwake);
    }

    protected void CheckCreateWindowMyFriends(bool isAwake)
    {
        windowMyFriends = CheckCreateWindow(windowMyFriends, EGUIWindowTypeID.WindowMyFriends, EAssetTypeID.UIWinMyFriends, isAwake);
    }

    protected void CheckCreateWindowTask(bool isAwake)
    {
        windowTask = CheckCreateWindow(windowTask, EGUIWindowTypeID.WindowTask, EAssetTypeID.UIWinTaskPanel, isAwake);
    }

    protected void CheckCreateWindowMail(bool isAwake)
    {
        windowMail = CheckCreateWindow(windowMail, EGUIWindowTypeID.WindowMail, EAssetTypeID.UIWinMailPanel, isAwake);
    }

    protected void CheckCreateWindowSetup(bool isAwake)
    {
        windowSetup = CheckCreateWindow(windowSetup, EGUIWindowTypeID.WindowSetup, EAssetTypeID.UIWinSetupPanel, isAwake);
    }

    protected void CheckCreateWindowTroopTraining(bool isAwake)
    {
        windowTroopTraining = CheckCreateWindow(windowTroopTraining, EGUIWindowTypeID.WindowTroopTraining, EAssetTypeID.UIWinTroopTraining, isAwake);
    }

    protected void CheckCreateWindowPlayerHelp(bool isAwake)
    {
        windowPlayerHelp = CheckCreateWindow(windowPlayerHelp, EGUIWindowTypeID.WindowPlayerHelp, EAssetTypeID.UIWinPlayerHelp, isAwake);
    }

    protected void CheckCreateWindowTrainingLevelInfo(bool isAwake)
    {
        windowTrainingLevelInfo = CheckCreateWindow(windowTrainingLevelInfo, EGUIWindowTypeID.WindowTrainingLevelInfo, EAssetTypeID.UIWinTrainingLevelInfo, isAwake);
    }

    protected void CheckCreateWindowBag(bool isAwake)
    {
        windowBag = CheckCreateWindow(windowBag, EGUIWindowTypeID.WindowBag, EAssetTypeID.UIWinBag, isAwake);
    }

    protected void CheckCreateWindowLottery(bool isAwake)
    {
        windowLottery = CheckCreateWindow(windowLottery, EGUIWindowTypeID.WindowLottery, EAssetTypeID.UIWinLottery, isAwake);
    }

    protected void CheckCreateWindowDebug(bool isAwake)
    {
        windowDebug = CheckCreateWindow(windowDebug, EGUIWindowTypeID.WindowDebug, EAssetTypeID.UIWinDebug, isAwake);
    }

    protected void CheckCreateWindowBattleLog(bool isAwake)
    {
        windowBattleLog = CheckCreateWindow(windowBattleLog, EGUIWindowTypeID.WindowBattleLog, EAssetTypeID.UIWinBattleLog, isAwake);
    }

    protected void CheckCreateWindowLeagueGroupUpgraded(bool isAwake)
    {
        windowLeagueGroupUpgraded = CheckCreateWindow(windowLeagueGroupUpgraded, EGUIWindowTypeID.WindowLeagueGroupUpgraded, EAssetTypeID.UIWinLeagueUpgrade, isAwake);
    }

    protected void CheckCreateWindowFeedback(bool isAwake)
    {
        windowFeedback = CheckCreateWindow(windowFeedback, EGUIWindowTypeID.WindowFeedback, EAssetTypeID.UIWinFeedBack, isAwake);
    }

    protected void CheckCreateWindowPVELevels(bool isAwake)
    {
        pveLevelsPanel = CheckCreateWindow(pveLevelsPanel, EGUIWindowTypeID.WindowPVELevels, EAssetTypeID.UIWinPVELevelsPanel, isAwake);
    }

    protected void CheckCreateWindowPVILevels(bool isAwake)
    {
        pviLevelsPanel = CheckCreateWindow(pviLevelsPanel, EGUIWindowTypeID.WindowPVILevels, EAssetTypeID.UIWinPVILevelsPanel, isAwake);
    }

    protected void CheckCreateWindowMall(bool isAwake)
    {
        windowMall = CheckCreateWindow(windowMall, EGUIWindowTypeID.WindowMall, EAssetTypeID.UIWinMall, isAwake);
    }

    protected void CheckCreateWindowOnceSweep(bool isAwake)
    {
        windowOnceSweep = CheckCreateWindow(windowOnceSweep, EGUIWindowTypeID.WindowOnceSweep, EAssetTypeID.UIWinOnceSweep, isAwake);
    }

    protected void CheckCreateWindowAchievementFeedback(bool isAwake)
    {
        windowAchievementFeedback = CheckCreateWindow(windowAchievementFeedback, EGUIWindowTypeID.WindowAchievementFeedback, EAssetTypeID.UIWinAchievementFeedback, isAwake);
    }

    protected void CheckCreateWindowPlayIntroduction(bool isAwake)
    {
        windowPlayIntroduction = CheckCreateWindow(windowPlayIntroduction, EGUIWindowTypeID.WindowPlayIntroduction, EAssetTypeID.UIWinPlayIntroduction, isAwake);
    }
    #endregion

    #region Slide menu
    private void OnModuleButtonClick(ModuleIconButton button)
    {
        // The click sound plays before the switch, so it plays even for a module type that has no
        // case below.
        OperationUtil.PlayCommonButtonClickedSound();
        switch (button.moduleType)
        {
            case ModuleIconButton.ModuleType.Friends:
                OpenPlayerFriendsWindow();
                break;
            case ModuleIconButton.ModuleType.MyFriends:
                OpenPlayerMyFriendsWindow();
                break;
            case ModuleIconButton.ModuleType.Setup:
                CheckCreateWindowSetup(false);
                if (windowSetup != null)
                {
                    windowSetup.Show(null);
                }
                break;
            case ModuleIconButton.ModuleType.Mail:
                CheckCreateWindowMail(false);
                if (windowMail != null)
                {
                    windowMail.Show(null);
                }
                break;
            case ModuleIconButton.ModuleType.Task:
                OpenTaskWindow();
                break;
            case ModuleIconButton.ModuleType.TroopTraining:
                OpenTroopTrainingWindow();
                break;
            case ModuleIconButton.ModuleType.Bag:
                CheckCreateWindowBag(false);
                if (windowBag != null)
                {
                    windowBag.Show(null);
                    // Show receives null, so the bag content is filled by this separate call after
                    // it; the mall below follows the same order with ShowMall.
                    windowBag.ShowBagContent();
                }
                break;
            case ModuleIconButton.ModuleType.Lottery:
                OpenPlayerLotteryWindow();
                break;
            case ModuleIconButton.ModuleType.PlayerHelp:
                OpenPlayerHelpWindow();
                break;
            case ModuleIconButton.ModuleType.Mall:
                CheckCreateWindowMall(false);
                if (windowMall != null)
                {
                    windowMall.Show(null);
                    windowMall.ShowMall();
                }
                break;
            case ModuleIconButton.ModuleType.Announcement:
                // Announcement is not a window of this class; the player base controller opens it.
                GUIManager.Instance.GUIPlayerBaseController.ShowAnnouncementWindow();
                break;
            case ModuleIconButton.ModuleType.Feedback:
                CheckCreateWindowFeedback(false);
                if (windowFeedback != null)
                {
                    windowFeedback.Show(null);
                }
                break;
            case ModuleIconButton.ModuleType.Registration:
                LogicalActivityData.CheckOpenRegistrationWindow();
                break;
        }
    }

    /// <summary>
    /// The navigation buttons under the menu are hidden while it is open and come back when it
    /// closes.
    /// </summary>
    private void OnSlideMenuStatusChanged(SlideMenu menu, bool isOpen)
    {
        // Without a navigation controller there are no buttons to hide or restore.
        if (GUIManager.Instance.GUINavigationController == null)
        {
            return;
        }
        for (int i = 0; i < SLIDE_MENU_RELATIVE_BUTTONS.Length; i++)
        {
            // Opening the menu hides Registration, Activity and Lottery; closing it shows all
            // three again.
            GUIManager.Instance.GUINavigationController.SetButtonVisible(SLIDE_MENU_RELATIVE_BUTTONS[i], !isOpen);
        }
    }

    /// <summary>
    /// False only for a button that lies under the slide menu while the menu is open.
    /// </summary>
    public bool ShouldDisplaySlideMenuRelativeButton(ENavButtonType btnType)
    {
        // No menu, or a closed one, hides nothing. With the menu open, only the types in
        // SLIDE_MENU_RELATIVE_BUTTONS are hidden: Lottery gives index 2 and so false, and a type
        // not in the list gives -1 and so true.
        if (slideMenu == null || !slideMenu.IsOpened())
        {
            return true;
        }
        return System.Array.IndexOf(SLIDE_MENU_RELATIVE_BUTTONS, btnType) < 0;
    }

    /// <summary>
    /// Null when there is no menu or it holds no button of that module.
    /// </summary>
    public ModuleIconButton GetButton(ModuleIconButton.ModuleType btnType)
    {
        if (moduleButtons == null)
        {
            return null;
        }
        // Linear search that skips null entries and returns the first button of that module.
        for (int i = 0; i < moduleButtons.Length; i++)
        {
            if (moduleButtons[i] != null && moduleButtons[i].moduleType == btnType)
            {
                return moduleButtons[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Hides or shows the whole menu object, not single buttons; without a menu it does nothing.
    /// </summary>
    public void SetModuleButtonVisible(bool visible)
    {
        if (slideMenu != null)
        {
            slideMenu.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Does nothing when the menu or the button is missing, so a count sent that early is lost
    /// rather than kept.
    /// </summary>
    private void SetModuleTipsNumber(ModuleIconButton.ModuleType btnType, int count)
    {
        ModuleIconButton button = GetButton(btnType);
        if (button != null)
        {
            button.SetTipsNumber(count);
        }
    }

    /// <summary>
    /// The survey is reached from its own button at the right side of the screen, shown when the
    /// server names a survey and hidden once the survey is sent.
    /// </summary>
    public void SetSurveyButtonVisible(bool visible, bool isFinished)
    {
        // The button shows only when visible is true and isFinished is false: (true, false) shows
        // it, while (true, true) or (false, anything) hides it.
        bool show = visible && !isFinished;
        // The button is created only on a request to show it, so hiding never creates it, and the
        // click handler is added just once, when the button is created.
        if (show && surveyButton == null && GUIFactory.Enable)
        {
            surveyButton = GUIManager.Instance.GUIFactory.AttachAsset<UIButton>(EAssetTypeID.UISurveyButton, Vector3.zero, EGUIAnchor.Right, EGUILayer.GUI);
            if (surveyButton != null)
            {
                EventDelegate.Add(surveyButton.onClick, OnSurveyButtonClick);
            }
        }
        if (surveyButton != null)
        {
            surveyButton.gameObject.SetActive(show);
        }
    }

    private void OnSurveyButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();
        // The survey window is created on the first click, not in CreateUIs.
        windowSurvey = CheckCreateWindow(windowSurvey, EGUIWindowTypeID.WindowSurveyPanel, EAssetTypeID.UISurveyPanel, false);
        if (windowSurvey != null)
        {
            windowSurvey.Show(null);
        }
    }
    #endregion

    #region Friends
    public void OpenPlayerFriendsWindow()
    {
        // Shared by the Friends menu button and both rank toggles below.
        CheckCreateWindowFriends(false);
        if (windowFriends != null)
        {
            windowFriends.Show(null);
        }
    }

    public void OpenPlayerMyFriendsWindow()
    {
        CheckCreateWindowMyFriends(false);
        if (windowMyFriends != null)
        {
            windowMyFriends.Show(null);
        }
        // The red dot is cleared once the player looks at the friends channel.
        UpdateFriendsNotification(false);
    }

    public void ShowRankWindowToggleTopPlayer()
    {
        OpenPlayerFriendsWindow();
        if (windowFriends != null)
        {
            // The toggle is applied after Show, so the window opens on the world tab;
            // ShowRankWindowToggleLeague does the same for the league tab.
            windowFriends.ShowWorldToggle();
        }
    }

    public void ShowRankWindowToggleLeague()
    {
        OpenPlayerFriendsWindow();
        if (windowFriends != null)
        {
            windowFriends.ShowLeagueToggle();
        }
    }

    public void UpdateFriendsNotification(bool hasNew)
    {
        // The MyFriends button takes an on/off dot, while the Friends button below takes a number.
        ModuleIconButton button = GetButton(ModuleIconButton.ModuleType.MyFriends);
        if (button != null)
        {
            button.SetTipsVisiable(hasNew);
        }
    }

    public void UpdateFriendRankingNotificationCount(int count)
    {
        SetModuleTipsNumber(ModuleIconButton.ModuleType.Friends, count);
    }

    /// <summary>
    /// The rankings arrive after the friends window asked for them in its Show; they go to the
    /// window when it exists.
    /// </summary>
    public void UpdateWorldBattles(List<FriendBattleInfo> topList, List<FriendBattleInfo> neighbourList)
    {
        // Rankings that arrive before the friends window exists are dropped; none of the Update
        // methods in this region keep a copy.
        if (windowFriends != null)
        {
            windowFriends.UpdateWorldBattles(topList, neighbourList);
        }
    }

    public void UpdateWorldBattlesReward(List<RankingAwardInfo> awardInfos)
    {
        if (windowFriends != null)
        {
            windowFriends.UpdateWorldBattlesReward(awardInfos);
        }
    }

    public void UpdateLeagueBattles(List<FriendBattleInfo> topList)
    {
        if (windowFriends != null)
        {
            windowFriends.UpdateLeagueBattles(topList);
        }
    }

    public void UpdateLeagueBattlesLeagueReward(LeagueUserGroupInfo userGroupInfo)
    {
        if (windowFriends != null)
        {
            windowFriends.UpdateLeagueBattlesLeagueReward(userGroupInfo);
        }
    }

    /// <summary>
    /// Shows the league upgrade window where the base GUI is up; false when it cannot be shown now
    /// (another scene), so the caller keeps the upgrade for later.
    /// </summary>
    public bool OnLeagueGroupUpgraded(int rank)
    {
        // Only PlayerBase and WorldMap are accepted, the same scenes CreateUIs builds for.
        if (GUIManager.Instance.CurrentSceneType != ESceneType.PlayerBase && GUIManager.Instance.CurrentSceneType != ESceneType.WorldMap)
        {
            return false;
        }
        // Also false when the window cannot be created, so the caller can try again later.
        CheckCreateWindowLeagueGroupUpgraded(false);
        if (windowLeagueGroupUpgraded == null)
        {
            return false;
        }
        windowLeagueGroupUpgraded.OnLeagueGroupUpgraded(rank);
        return true;
    }

    public void AppendFriends(msg.CSGetFriendRankRes data, bool isLastPage)
    {
        // The static store is filled on every page even when there is no window; the window
        // rebuilds its list only once, on the last page.
        GUIWindow_MyFriends.AppendFriends(data, isLastPage);
        if (windowMyFriends != null && isLastPage)
        {
            windowMyFriends.RefreshFriendList();
        }
    }

    public void AppendFriendsAddInfo(msg.GameFriendGetMessageRes data)
    {
        // Unlike the paged lists, each message batch refreshes the friends channel at once.
        GUIWindow_MyFriends.AppendFriendsAddInfo(data);
        if (windowMyFriends != null)
        {
            windowMyFriends.RefreshFriendsChannel();
        }
    }

    public void AppendFriendMessages(msg.GetFriendMessageRes data)
    {
        GUIWindow_MyFriends.AppendFriendMessages(data);
        if (windowMyFriends != null)
        {
            windowMyFriends.RefreshFriendsChannel();
        }
    }

    public void AppendFriendsPKLogs(List<msg.CSBattleLog> battleLogList)
    {
        GUIWindow_MyFriends.AppendFriendsPKLogs(battleLogList);
        if (windowMyFriends != null)
        {
            windowMyFriends.RefreshFriendsChannel();
        }
    }

    public void AppendFriendsLeagueRankingData(msg.CSGetLeagueRankRes data, bool isLastPage)
    {
        // League ranking pages follow the same rule as AppendFriends: every page is stored, and
        // the refresh happens once, on the last page.
        GUIWindow_MyFriends.AppendFriendsLeagueRankingData(data, isLastPage);
        if (windowMyFriends != null && isLastPage)
        {
            windowMyFriends.RefreshLeagueRanking();
        }
    }
    #endregion

    #region Tasks and achievements
    public void OpenTaskWindow()
    {
        CheckCreateWindowTask(false);
        if (windowTask != null)
        {
            // The window is shown first and only then starts loading task information.
            windowTask.Show(null);
            windowTask.BeginLoadTaskInformation();
        }
    }

    /// <summary>
    /// The task button shows the tasks done but not yet rewarded, plus the achievements whose
    /// reward can be taken.
    /// </summary>
    public void RefreshTaskCount()
    {
        // Example: two tasks completed but not rewarded and one achievement at level 3 with 1
        // reward taken make 3; each achievement adds at most one, however many of its levels are
        // unclaimed.
        int count = 0;
        if (LogicalData.TaskDatabase != null)
        {
            for (int i = 0; i < LogicalData.TaskDatabase.Count; i++)
            {
                LogicalTaskData task = LogicalData.TaskDatabase[i];
                if (task != null && task.completed && !task.gotReward)
                {
                    count++;
                }
            }
        }
        if (LogicalData.AchievementDatabase != null)
        {
            foreach (LogicalAchievementData data in LogicalData.AchievementDatabase.Values)
            {
                if (data != null && data.currentLevel > data.reclaimedRewardTimes)
                {
                    count++;
                }
            }
        }
        // Without slide menu buttons the count is computed and then dropped.
        SetModuleTipsNumber(ModuleIconButton.ModuleType.Task, count);
    }

    private static LogicalTaskData GetTaskByMissionId(int missionId)
    {
        // Mission 3 maps to index 8 and mission -5 to index 0; an index outside the database, or a
        // database that is not loaded, gives null.
        int index = missionId + TASK_ID_INDEX_OFFSET;
        if (LogicalData.TaskDatabase == null || index < 0 || index >= LogicalData.TaskDatabase.Count)
        {
            return null;
        }
        return LogicalData.TaskDatabase[index];
    }

    /// <summary>
    /// Takes the missions' progress, completion and reward state into the task database.
    /// </summary>
    public void EventLoadedTaskInformation(msg.CSMissionFinishMissionRes data)
    {
        // A null reply still reaches the window and refreshes the count.
        if (data != null && data.mission != null)
        {
            for (int i = 0; i < data.mission.Count; i++)
            {
                msg.MissionAttrib mission = data.mission[i];
                LogicalTaskData task = GetTaskByMissionId(mission.MissionId);
                if (task == null)
                {
                    // Mission ids with no database entry are skipped without a warning.
                    continue;
                }
                task.progress = mission.Progress;
                // Finish and IsAward are numbers; any non-zero value counts as true.
                task.completed = mission.Finish != 0;
                task.gotReward = mission.IsAward != 0;
                task.completedTime = mission.CompletionTime;
            }
        }
        // The window gets the reply only after the database has been updated.
        if (windowTask != null)
        {
            windowTask.EventLoadedTaskInformation(data);
        }
        RefreshTaskCount();
    }

    public void EventGetTaskReward(msg.CSMissionReceiveAwardRes data)
    {
        // A null reply or an unknown id leaves the database alone and only recomputes the count.
        LogicalTaskData task = data != null ? GetTaskByMissionId(data.Id) : null;
        if (task != null)
        {
            task.gotReward = true;
        }
        RefreshTaskCount();
    }

    public void EventCompletedTask(List<int> missionIds)
    {
        if (missionIds != null)
        {
            for (int i = 0; i < missionIds.Count; i++)
            {
                LogicalTaskData task = GetTaskByMissionId(missionIds[i]);
                if (task != null)
                {
                    task.completed = true;
                    // A completion notice marks the task as full: its progress becomes
                    // totalProgress, and its completion time becomes the server time cast to
                    // ulong.
                    task.progress = task.totalProgress;
                    task.completedTime = (ulong)OnlineClient.Instance.GetServerTime();
                }
            }
        }
        // Tasks are re-ranked only while the window is active in the hierarchy; a hidden window is
        // not touched.
        if (windowTask != null && windowTask.gameObject.activeInHierarchy)
        {
            windowTask.RankTask();
        }
        RefreshTaskCount();
    }

    public void EventGetAchievementInfo(msg.CSAchievementInfoRes data)
    {
        // The data check sits in the loop condition, so a null reply skips the loop. Each entry
        // sets the level and reward count that RefreshTaskCount compares, and unknown achievement
        // ids are skipped.
        for (int i = 0; data != null && i < data.achievement.Count; i++)
        {
            LogicalAchievementData achievement = LogicalData.GetAchievementDataByID(data.achievement[i].achievement_id);
            if (achievement != null)
            {
                achievement.currentLevel = data.achievement[i].level;
                achievement.reclaimedRewardTimes = data.achievement[i].award_times;
            }
        }
        if (windowTask != null)
        {
            windowTask.EventGetAchievementInfo(data);
        }
        RefreshTaskCount();
    }

    public void EventGetAchievementReward(msg.CSAchievementGetAwardRes data)
    {
        // Reward and accomplish replies are not written to the achievement database here; only the
        // window sees them, and the count is recomputed from what the database already holds.
        if (windowTask != null)
        {
            windowTask.EventGetAchievementReward(data);
        }
        RefreshTaskCount();
    }

    public void EventAchievementAccomplish(msg.CSAchievementAccomplish data)
    {
        if (windowTask != null)
        {
            windowTask.EventAchievementAccomplish(data);
        }
        RefreshTaskCount();
    }

    /// <summary>
    /// Shows the first achievement not shown yet; AchievementFeedback calls again when it is
    /// confirmed, until the list is empty.
    /// </summary>
    public void ShowAccomplishedAchievement()
    {
        List<LogicalAchievementData> list = DataManager.Instance.UnshownAccomplishedAchievementDataList;
        if (list == null || list.Count == 0)
        {
            return;
        }
        CheckCreateWindowAchievementFeedback(false);
        // If the feedback window is already open, nothing happens, and the entry waits for the
        // next call.
        if (windowAchievementFeedback != null && !GUIManager.Instance.IsWindowOpened(windowAchievementFeedback))
        {
            windowAchievementFeedback.Show(list[0]);
        }
    }
    #endregion

    #region Mail
    public void RefreshMailCount()
    {
        // The mail count is worked out by GUIWindow_MailPanel, not here; UpdateMailcount below
        // sets the badge from a number it is given.
        GUIWindow_MailPanel.RefreshMailCount();
    }

    public void UpdateMailcount(int systemMailCount)
    {
        SetModuleTipsNumber(ModuleIconButton.ModuleType.Mail, systemMailCount);
    }

    public void OpenMailWindowDetail(int mailIndex, int mailType)
    {
        // Goes straight to the detail panel without calling Show on the mail window first.
        CheckCreateWindowMail(false);
        if (windowMail != null)
        {
            windowMail.ShowMailDetailPanel(mailIndex, mailType);
        }
    }
    #endregion

    #region Lottery
    /// <summary>
    /// The lottery window opens once the server has sent the lottery history (OnShowLotteryPanel);
    /// the history the home asks for when it loads only updates the free-draw dot.
    /// </summary>
    public void OpenPlayerLotteryWindow()
    {
        // The flag is set before the request, so the reply to this request is the one that opens
        // the window.
        isLotteryWindowAsked = true;
        OnlineClient.Instance.OnlineRequest_Home_HistroyLotteryInfo();
    }

    /// <summary>
    /// Set only by OpenPlayerLotteryWindow and cleared by the next OnShowLotteryPanel; two clicks
    /// before the reply still open only one window.
    /// </summary>
    private bool isLotteryWindowAsked;

    public void OnShowLotteryPanel()
    {
        // The free-draw dot is refreshed on every history reply, whether the window was asked for
        // or not.
        UpdateFreeLotteryTipsVisibility();
        if (!isLotteryWindowAsked)
        {
            return;
        }
        isLotteryWindowAsked = false;
        CheckCreateWindowLottery(false);
        // A lottery window that is already active is not shown a second time.
        if (windowLottery != null && !windowLottery.gameObject.activeInHierarchy)
        {
            windowLottery.Show(null);
        }
    }

    /// <summary>
    /// The lottery button shows a dot while a free draw is ready: the diamond draw's wait is over,
    /// or the currency draw's wait is over with free draws left.
    /// </summary>
    public void UpdateFreeLotteryTipsVisibility()
    {
        LotteryDataStorage lotteryData = DataManager.Instance.lotteryData;
        // Without lottery data or a navigation controller, the dot keeps its old state.
        if (lotteryData == null || GUIManager.Instance.GUINavigationController == null)
        {
            return;
        }
        // Example: at server time 1000 with diamondLotteryEndTime 900, the diamond draw is free.
        // With currencyLotteryTimes at MAX_CURRENCY_FREE_LOTTERY_TIMES, the currency draw never
        // counts, whatever its end time.
        long currentTime = OnlineClient.Instance.GetServerTime();
        bool freeDiamond = currentTime >= (long)lotteryData.diamondLotteryEndTime;
        bool freeCurrency = lotteryData.currencyLotteryTimes < LotteryDataStorage.MAX_CURRENCY_FREE_LOTTERY_TIMES
            && currentTime >= (long)lotteryData.currencyLotteryEndTime;
        // The navigation button gets 1 or 0, not the number of free draws, and the slide menu's
        // Lottery button is not touched.
        GUIManager.Instance.GUINavigationController.SetButtonTipsNumber(ENavButtonType.Lottery, (freeDiamond || freeCurrency) ? 1 : 0);
    }
    #endregion

    #region Battle log
    public void OpenBattleLogWindow(bool show)
    {
        // Only a request to show creates the window; a hide request reaches an existing window
        // only.
        if (show)
        {
            CheckCreateWindowBattleLog(false);
        }
        if (windowBattleLog != null)
        {
            windowBattleLog.DisplayBattleLog(show);
        }
    }

    public void RefreshBattleLogWindow()
    {
        if (windowBattleLog != null)
        {
            windowBattleLog.Refresh();
        }
    }

    public int GetCurrentClickedBattleLogItemIndex()
    {
        // Returns -1 when the battle log window has never been created.
        return windowBattleLog != null ? windowBattleLog.GetCurrentClickedItemIndex() : -1;
    }
    #endregion

    #region Level panels
    /// <summary>
    /// One page per radar level the player has reached; -1 opens the last page reached.
    /// </summary>
    public void OpenPVELevelPanel(int radarLevel)
    {
        CheckCreateWindowPVELevels(false);
        if (pveLevelsPanel == null)
        {
            return;
        }
        // The pages are set before Show, so the panel opens with them; radarLevel picks which
        // page.
        pveLevelsPanel.SetWorldMapObjectTypes(GetPVEPageTypes(), radarLevel);
        pveLevelsPanel.Show(null);
    }

    private static int[] GetPVEPageTypes()
    {
        // There is at least one page even at radar level 0: level 3 gives pages 0, 1 and 2, and
        // level 0 or below gives page 0.
        int count = Mathf.Max(1, UnitManager.GetRadarLevel());
        int[] types = new int[count];
        for (int i = 0; i < count; i++)
        {
            types[i] = i;
        }
        return types;
    }

    public void OpenPVILevelPanel(WorldMapObject.WorldTypePVIMode mode)
    {
        CheckCreateWindowPVILevels(false);
        if (pviLevelsPanel == null)
        {
            return;
        }
        // The mode is set before Show, as the PVE pages are.
        pviLevelsPanel.SetPVIMode(mode);
        pviLevelsPanel.Show(null);
    }

    /// <summary>
    /// Opens the panel that holds the level: the chapter page of a campaign level, or the PVI panel
    /// on the level's mode.
    /// </summary>
    public void OpenLevelPanelWithMapId(int mapId, EGUIWindowPriority priority)
    {
        // Without a world map, or without an object for mapId, the method only logs a warning.
        WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap != null ? LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapId) : null;
        if (worldMapObject == null)
        {
            WICore.GeneralWarning(string.Format("OpenLevelPanelWithMapId: no world map object {0}", mapId));
            return;
        }
        if (worldMapObject.IsWorldTypePVI())
        {
            // Endless bases open in Endless mode; every other PVI level opens in NpcOccupied mode.
            OpenPVILevelPanel(worldMapObject.IsEndlessLevelBase() ? WorldMapObject.WorldTypePVIMode.Endless : WorldMapObject.WorldTypePVIMode.NpcOccupied);
            return;
        }
        CheckCreateWindowPVELevels(false);
        if (pveLevelsPanel != null)
        {
            // Here the pages, the target object and the priority go through one Show overload
            // instead of SetWorldMapObjectTypes.
            pveLevelsPanel.Show(GetPVEPageTypes(), worldMapObject, priority);
        }
    }

    public void OnLevelsPanelBuildingClicked(int mapId, Vector3 screenPosition)
    {
        // Building clicks reach the panels only if they were created; this method never creates
        // them.
        if (pveLevelsPanel != null)
        {
            pveLevelsPanel.OnLevelsPanelBuildingClicked(mapId, screenPosition);
        }
    }

    public void OnPVILevelsPanelBuildingClicked(int mapId, Vector3 screenPosition)
    {
        if (pviLevelsPanel != null)
        {
            pviLevelsPanel.OnLevelsPanelBuildingClicked(mapId, screenPosition);
        }
    }

    public void OpenOnceSweepWindow()
    {
        // This window is created only here, so the Set and Init calls below do nothing until it
        // has been opened.
        CheckCreateWindowOnceSweep(false);
        if (windowOnceSweep != null)
        {
            windowOnceSweep.Show(null);
        }
    }

    public void ShowOnceSweepNoDropItemLabel()
    {
        if (windowOnceSweep != null)
        {
            windowOnceSweep.ShowNoDropItemLabel();
        }
    }

    public void InitOnceSweepDropItemsGrid(List<DropItemInfo> dropItemList)
    {
        if (windowOnceSweep != null)
        {
            windowOnceSweep.InitDropItemsGrid(dropItemList);
        }
    }

    public void SetOnceSweepDropCurrency(int currencyCount)
    {
        if (windowOnceSweep != null)
        {
            windowOnceSweep.SetDropCurrency(currencyCount);
        }
    }

    public void SetSweepIslandID(int islandID)
    {
        if (windowOnceSweep != null)
        {
            windowOnceSweep.SetSweepIslandID(islandID);
        }
    }
    #endregion

    #region Troop training, help, introduction, debug
    public void OpenTroopTrainingWindow()
    {
        CheckCreateWindowTroopTraining(false);
        if (windowTroopTraining != null)
        {
            windowTroopTraining.Show(null);
        }
    }

    public GUIWindow_TroopTraining GetGUIWindow_TroopTraining()
    {
        // These getters create the window on demand and can still return null.
        CheckCreateWindowTroopTraining(false);
        return windowTroopTraining;
    }

    public GUIWindow_TrainingLevelInfo GetGUIWindow_TrainingLevelInfo()
    {
        CheckCreateWindowTrainingLevelInfo(false);
        return windowTrainingLevelInfo;
    }

    public void OpenPlayerHelpWindow()
    {
        CheckCreateWindowPlayerHelp(false);
        if (windowPlayerHelp != null)
        {
            windowPlayerHelp.Show(null);
        }
    }

    public void ClosePlayerHelpWindow()
    {
        // Closes only when the window exists and is active in the hierarchy; otherwise nothing
        // happens.
        if (windowPlayerHelp != null && windowPlayerHelp.gameObject.activeInHierarchy)
        {
            windowPlayerHelp.CloseWindow(EWindowCloseType.Close);
        }
    }

    public void OpenPlayIntroductionWindow(string info)
    {
        CheckCreateWindowPlayIntroduction(false);
        if (windowPlayIntroduction != null)
        {
            windowPlayIntroduction.Show(info);
        }
    }

    public void ClosePlayIntroductionWindow()
    {
        // Same rule as ClosePlayerHelpWindow: a window that was never created or is already
        // inactive is left alone.
        if (windowPlayIntroduction != null && windowPlayIntroduction.gameObject.activeInHierarchy)
        {
            windowPlayIntroduction.CloseWindow(EWindowCloseType.Close);
        }
    }

    public void OpenDebugWindow()
    {
        // The debug window is never created up front; this is the only place that creates it.
        CheckCreateWindowDebug(false);
        if (windowDebug != null)
        {
            windowDebug.Show(null);
        }
    }
    #endregion
}
