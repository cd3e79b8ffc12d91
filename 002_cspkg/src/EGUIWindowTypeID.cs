/// <summary>
/// Window identifiers grouped into numeric bands: common windows sit below 1000, module windows lie
/// between the MODULES_BEGIN (1000) and MODULES_END (1999) markers, and player-base windows lie
/// between PLAYERBASE_BEGION (2000) and PLAYERBASE_END (2999). A window's band follows from
/// comparing its value with these markers. For example, WindowMail = 1003 falls between 1000 and
/// 1999. The markers are enum values themselves, so loops or switches over the enum meet them too.
/// </summary>
public enum EGUIWindowTypeID
{
    Default = 0,

    WindowCommonMessageBox = 1,
    WindowTipsPanel = 2,
    WindowTreasureBox = 3,

    MODULES_BEGIN = 1000,
    WindowFriends = 1001,
    WindowTask = 1002,
    WindowMail = 1003,
    WindowSetup = 1004,
    WindowTroopTraining = 1005,
    WindowPlayerHelp = 1006,
    WindowTrainingLevelInfo = 1007,
    WindowBag = 1008,
    WindowLottery = 1009,
    WindowDebug = 1010,
    WindowBattleLog = 1011,
    WindowLeagueGroupUpgraded = 1012,
    WindowFeedback = 1013,
    WindowPVELevels = 1014,
    WindowPVILevels = 1015,
    WindowMyFriends = 1016,
    WindowMall = 1017,
    WindowRegistration = 1018,
    WindowActivity = 1019,
    WindowOnceSweep = 1020,
    WindowBuyCurrency = 1021,
    MODULES_END = 1999,

    PLAYERBASE_BEGION = 2000,
    WindowBuildingInfo = 2001,
    WindowBuildingUpgrade = 2002,
    WindowRecruit = 2003,
    WindowResearchItemInfo = 2004,
    /// <summary>
    /// Values in this band are explicit, and 2005 is not assigned, so no window has that ID.
    /// </summary>
    WindowTroopSupplyment = 2006,
    WindowCostDiamond = 2007,
    WindowSpadeConfirm = 2008,
    WindowCreateBuilding = 2009,
    WindowCancelBuilding = 2010,
    WindowResearchUpgrade = 2011,
    WindowConfirm = 2012,
    WindowFriendsSeasonRank = 2013,
    WindowHeroInfo = 2014,
    WindowUnlockPanel = 2015,
    WindowFriendRequest = 2016,
    WindowSendFriendMessage = 2017,
    WindowFriendsHelp = 2018,
    WindowCallFriends = 2019,
    WindowPropGainApproach = 2020,
    WindowAchievementFeedback = 2021,
    WIndowAnnouncement = 2022,
    WindowSurveyPanel = 2023,
    WindowPayPanel = 2024,
    WindowRecommendFriends = 2025,
    WindowNotification = 2026,
    WindowPlayIntroduction = 2027,
    PLAYERBASE_END = 2999,
}
