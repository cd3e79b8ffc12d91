/*
 * Central client-side data hub: one shared instance owns a storage object per feature (profile,
 * resources, research and troops, mails, bag, mall, league, mini world, stamina, lottery and
 * more). It fills those storages from server messages and from local simulation, and announces
 * changes through C# events that UI code subscribes to. The lifecycle runs PreInit to hook asset
 * loading, Init to prepare the storages, Reset to clear them along with most event subscribers,
 * and Shutdown to clear them and detach. Resource changes converge on UpdateResource, which takes
 * absolute balances, so every reward or cost first reads the current count and then adds or
 * subtracts. Several update paths skip their work or their notifications while the game is in
 * attack or replay mode. The speed-up methods draw on the profile's daily free-time pools.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Most public methods either forward to one storage, usually doing nothing when it is null, or
/// combine several storages before raising one of the events declared below.
/// </summary>
public class DataManager : WISubsystem
{
    /// <summary>
    /// The storages are created with the instance and are never reassigned in this class, so the
    /// null checks used throughout act only as guards. Each storage keeps its own state across
    /// Init, Reset and Shutdown.
    /// </summary>
    private PlayerProfile _playerProfileData = new PlayerProfile();
    private PlayerResourceData _resourceData = new PlayerResourceData();
    private OperationDataStorage _operationData = new OperationDataStorage();
    private PlayerBaseBackup _playerBaseBackup = new PlayerBaseBackup();
    private TutorialData _tutorialData = new TutorialData();
    private LeagueData _leagueData = new LeagueData();
    private PlayerBagDataStorage _playerBagData = new PlayerBagDataStorage();
    private MiniWorldDataStorage _miniWorldData = new MiniWorldDataStorage();
    private OfficersDataStorage _officerData = new OfficersDataStorage();
    private LotteryDataStorage _lotteryData = new LotteryDataStorage();
    private StaminaDataStorage _staminaData = new StaminaDataStorage();
    /// <summary>
    /// Price source for stamina purchases. LocalRespose_UpdateStaminaData reads it through
    /// GetDiamondPriceByBuyStaminaTimes when it deducts diamonds.
    /// </summary>
    private CostDiamondBuyStaminaData _costDiamondBuyStaminaData = new CostDiamondBuyStaminaData();
    private MallDataStorage _mallData = new MallDataStorage();
    /// <summary>
    /// _sweepDropData is written only through ParsePVEDropData. None of the lifecycle methods call
    /// into it.
    /// </summary>
    private PVESweepDropDataStorage _sweepDropData = new PVESweepDropDataStorage();

    /// <summary>
    /// Holds the star quests that were not reached in the last match. UpdateMatchResultData writes
    /// it and GetMatchResultUnReachStarQuest reads it back.
    /// </summary>
    private MatchResultDataStorage _matchResultDataStorage = new MatchResultDataStorage();

    /// <summary>
    /// Holds the result of the last CheckAndSetReloadDataFlag call, which is its only writer. It
    /// starts false, so ShouldReloadData reports false until the first check has run.
    /// </summary>
    private bool _shouldReloadData = false;

    /// <summary>
    /// Set by VictoryOnServerNTF and cleared by Init, Reset and Shutdown, so a confirmation from
    /// one session does not carry over into the next.
    /// </summary>
    private bool confirmMatchVictoryOnServer = false;

    #region 数据变化通知
    /// <summary>科研升级通知</summary>
    public delegate void CommonEventDelegate();
    /// <summary>
    /// Used for troop and mail notifications. For troops the flag tells listeners whether the
    /// change came from the server (true) or from local simulation (false). For mails it carries
    /// the push flag from NotifyMailsReceived.
    /// </summary>
    public delegate void CommonEventDelegateBoolean(bool booleanValue);
    /// <summary>
    /// Raised after research data is initialised, updated, finished or sped up. The init path and
    /// the list-update path suppress it while an attack or replay is current or pending.
    /// </summary>
    public event CommonEventDelegate EventResearchItemStateChanged;
    /// <summary>进入家园通知</summary>
    public event CommonEventDelegate EventLoadHomeFinished;
    /// <summary>邮件接收到通知</summary>
    public event CommonEventDelegateBoolean EventMailsReceived;

    /// <summary>雇佣兵改变的通知</summary>
    public event CommonEventDelegateBoolean EventTroopDataChanged;

    /// <summary>新建建筑通知</summary>
    public delegate void BuildingOperationDelegate(BuildingOperationInfo info, bool isServer);
    /// <summary>
    /// Each building event receives the operation info and whether it came from the server. Start
    /// events are raised only for client-side calls; end events are raised for both client and
    /// server calls, and also by the free speed-up path.
    /// </summary>
    public event BuildingOperationDelegate EventCreateBuilding;
    public event BuildingOperationDelegate EventEndCreateBuilding;
    /// <summary>升级建筑通知</summary>
    public event BuildingOperationDelegate EventUpgradeBuilding;
    public event BuildingOperationDelegate EventEndUpgradeBuilding;

    /// <summary>英雄信息修改通知</summary>
    public enum CultivateUpdateType
    {
        heroLevel = 0,
        heroStar = 1,
    }

    public delegate void HeroInfoDelegate(CultivateUpdateType type);
    /// <summary>
    /// Raised only by UpdateHeroInfo, which relays the update type without touching any hero data.
    /// </summary>
    public event HeroInfoDelegate EventUpdateHeroInfo;

    /// <summary>修改通知</summary>
    public delegate void DataValueChangedDelegate(bool changeImmediately = false);
    /// <summary>
    /// The bool is chosen at each call. Profile notifications pass true in every case except the
    /// client-only XP gain. UpdateResource forwards its isInitialize argument, and
    /// ClientAdjustResourceInfo passes true.
    /// </summary>
    public event DataValueChangedDelegate EventPlayerProfileChanged;
    public event DataValueChangedDelegate EventResourceChanged;
    /// <summary>
    /// InitPropInfoList raises this event with true. The prop update, currency update and
    /// AddCurrency paths raise it with false.
    /// </summary>
    public event DataValueChangedDelegate EventPlayerBagDataChanged;
    /// <summary>
    /// Raised only by UpdateMallInfo, always with false.
    /// </summary>
    public event DataValueChangedDelegate EventMallDataChanged;

    /// <summary>招募英雄成功通知</summary>
    public delegate void RecruitOfficerSuccessDelegate();
    /// <summary>
    /// Raised after UpdateOneRecruitOfficer has stored the recruit response in the officer storage.
    /// </summary>
    public event RecruitOfficerSuccessDelegate EventRecruitOfficerSuccess;

    /// <summary>有可用海量英雄通知</summary>
    public delegate void EventOfficerInfoReadyDelegate();
    /// <summary>
    /// Raised once InitAllOfficersInfo has loaded every hero from the response into _officerData,
    /// so listeners can read HeroInfoList at that point.
    /// </summary>
    public event EventOfficerInfoReadyDelegate EventOfficerInfoReady;

    /// <summary>系统维护公告接收到通知</summary>
    public delegate void ServerMaintainAnnouncementReceivedHandler(string content);
    /// <summary>
    /// Receives the announcement content. It is raised for a single pushed maintenance notice, or
    /// once for the newest maintenance notice in a batch.
    /// </summary>
    public event ServerMaintainAnnouncementReceivedHandler EventServerMaintainAnnouncementReceived;

    /// <summary>一般公告接收到通知</summary>
    public delegate void NormalAnnouncementReceivedHandler();
    /// <summary>
    /// Raised without arguments, once per batch, when AddSystemAnnouncements finds at least one
    /// normal announcement.
    /// </summary>
    public event NormalAnnouncementReceivedHandler EventNormalAnnouncementReceived;

    public delegate void TryLotterySuccessDelegate();
    /// <summary>
    /// Raised after GetLotteryResult stores the result and before the diamond cost is deducted.
    /// </summary>
    public event TryLotterySuccessDelegate EventTryLotterySuccess;

    /// <summary>引导章节抽奖改变的通知</summary>
    public delegate void DispatchEventDelegate(GUISystemEventObject eventObject);
    /// <summary>
    /// Carries GUI event objects. SetCurSurveyID raises it for a non-zero survey ID, and
    /// OnDispatchEvent forwards any object it is given.
    /// </summary>
    public event DispatchEventDelegate EventDispatchEvent;

    // 未显示的已完成成就数据
    private List<LogicalAchievementData> _unshownAccomplishedAchievementDataList = null;

    #endregion

    /// <summary>Initialize singletone instance</summary>
    public static readonly DataManager Instance = new DataManager();

    /// <summary>
    /// The private constructor, together with the static readonly Instance field, makes Instance
    /// the only object of this type. The runtime's static initialisation creates it once, and the
    /// storages are built by their field initialisers at that moment.
    /// </summary>
    private DataManager() { }

    #region override
    /// <summary>
    /// Removing the handler before adding it keeps a single subscription from this class even if
    /// PreInit runs more than once. In C#, removing a handler that is not attached does nothing.
    /// </summary>
    public override void PreInit()
    {
        AssetStore.Instance.EventAssetLoaded -= EventAssetLoaded;
        AssetStore.Instance.EventAssetLoaded += EventAssetLoaded;
    }

    /// <summary>
    /// Calls Init on the listed storages in order; _resourceData, _officerData, _lotteryData and
    /// _sweepDropData get no Init call here. The achievement list is created only when it is
    /// missing, so a second Init keeps the existing list and its entries.
    /// </summary>
    public override void Init()
    {
        // 初始化
        if (_playerProfileData != null)
        {
            _playerProfileData.Init();
        }

        if (_tutorialData != null)
        {
            _tutorialData.Init();
        }

        if (_operationData != null)
        {
            _operationData.Init();
        }

        if (_playerBaseBackup != null)
        {
            _playerBaseBackup.Init();
        }

        if (_playerBagData != null)
        {
            _playerBagData.Init();
        }

        if (_leagueData != null)
        {
            _leagueData.Init();
        }

        if (_miniWorldData != null)
        {
            _miniWorldData.Init();
        }

        if (_mallData != null)
        {
            _mallData.Init();
        }

        if (_staminaData != null)
        {
            _staminaData.Init();
        }

        if (_costDiamondBuyStaminaData != null)
        {
            _costDiamondBuyStaminaData.Init();
        }

        if (_matchResultDataStorage != null)
        {
            _matchResultDataStorage.Init();
        }

        if (_unshownAccomplishedAchievementDataList == null)
        {
            _unshownAccomplishedAchievementDataList = new List<LogicalAchievementData>();
        }

        confirmMatchVictoryOnServer = false;
    }

    /// <summary>
    /// Resets the storages, including _resourceData, which Init skips, and then drops the
    /// subscribers of the listed events. The four building events, EventUpdateHeroInfo,
    /// EventMallDataChanged and EventDispatchEvent keep their subscribers. The achievement list and
    /// the asset-loaded subscription are also left as they are.
    /// </summary>
    public override void Reset()
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.Reset();
        }

        if (_resourceData != null)
        {
            _resourceData.Reset();
        }

        if (_tutorialData != null)
        {
            _tutorialData.Reset();
        }

        if (_operationData != null)
        {
            _operationData.Reset();
        }

        if (_playerBaseBackup != null)
        {
            _playerBaseBackup.Reset();
        }

        if (_playerBagData != null)
        {
            _playerBagData.Reset();
        }

        if (_leagueData != null)
        {
            _leagueData.Reset();
        }

        if (_miniWorldData != null)
        {
            _miniWorldData.Reset();
        }

        if (_mallData != null)
        {
            _mallData.Reset();
        }

        if (_staminaData != null)
        {
            _staminaData.Reset();
        }

        if (_costDiamondBuyStaminaData != null)
        {
            _costDiamondBuyStaminaData.Reset();
        }

        if (_matchResultDataStorage != null)
        {
            _matchResultDataStorage.Reset();
        }

        #region 重置数据变化通知
        // Assigning null inside the declaring class removes every subscriber of that event at
        // once, so listeners must subscribe again after Reset.
        EventTroopDataChanged = null;
        EventResearchItemStateChanged = null;
        EventPlayerBagDataChanged = null;

        EventResourceChanged = null;
        EventLoadHomeFinished = null;

        EventRecruitOfficerSuccess = null;
        EventOfficerInfoReady = null;

        EventServerMaintainAnnouncementReceived = null;
        EventNormalAnnouncementReceived = null;
        EventPlayerProfileChanged = null;


        EventTryLotterySuccess = null;

        EventMailsReceived = null;

        confirmMatchVictoryOnServer = false;
        #endregion
    }

    /// <summary>
    /// Shuts the storages down, empties the achievement list while keeping the list object, clears
    /// most event subscribers and detaches from AssetStore, so a later PreInit and Init can attach
    /// again. Unlike Reset, it leaves EventLoadHomeFinished subscribed along with the building,
    /// hero, mall and dispatch events.
    /// </summary>
    public override void Shutdown()
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.Shutdown();
        }

        if (_resourceData != null)
        {
            _resourceData.Shutdown();
        }

        if (_tutorialData != null)
        {
            _tutorialData.Shutdown();
        }

        if (_operationData != null)
        {
            _operationData.Shutdown();
        }

        if (_playerBaseBackup != null)
        {
            _playerBaseBackup.Shutdown();
        }

        if (_playerBagData != null)
        {
            _playerBagData.Shutdown();
        }

        if (_leagueData != null)
        {
            _leagueData.Shutdown();
        }

        if (_miniWorldData != null)
        {
            _miniWorldData.Shutdown();
        }

        if (_mallData != null)
        {
            _mallData.Shutdown();
        }

        if (_staminaData != null)
        {
            _staminaData.Shutdown();
        }

        if (_costDiamondBuyStaminaData != null)
        {
            _costDiamondBuyStaminaData.Shutdown();
        }

        if (_matchResultDataStorage != null)
        {
            _matchResultDataStorage.Shutdown();
        }

        if (_unshownAccomplishedAchievementDataList != null)
        {
            _unshownAccomplishedAchievementDataList.Clear();
        }
        
        #region 重置数据变化通知
        EventTroopDataChanged = null;
        EventResearchItemStateChanged = null;
        EventPlayerProfileChanged = null;

        EventResourceChanged = null;

        EventRecruitOfficerSuccess = null;
        EventOfficerInfoReady = null;

        EventServerMaintainAnnouncementReceived = null;
        EventNormalAnnouncementReceived = null;

        EventPlayerBagDataChanged = null;

        EventTryLotterySuccess = null;

        EventMailsReceived = null;

        // Undoes the subscription made in PreInit, so the asset store no longer calls into this
        // instance after Shutdown.
        AssetStore.Instance.EventAssetLoaded -= EventAssetLoaded;

        confirmMatchVictoryOnServer = false;
        #endregion Shutdown

        WICore.GeneralLog(string.Format("DataManager Shutdown..."));
    }
    #endregion

    #region AssetStore事件处理

    /// <summary>
    /// AssetStore载入通知
    /// </summary>
    private void EventAssetLoaded()
    {
        // Only the tutorial data reacts to asset loading. It is reached through the tutorialData
        // property, which returns _tutorialData.
        if (tutorialData != null)
        {
            tutorialData.NotifyAssetLoaded();
        }
    }
    #endregion

    #region 公共属性
    /// <summary>
    /// These read-only accessors hand out the storage objects themselves, so a caller that changes
    /// one changes the state that DataManager later reads.
    /// </summary>
    public PlayerProfile playerProfile
    {
        get { return _playerProfileData; }
    }

    public PlayerResourceData resourceData
    {
        get { return _resourceData; }
    }

    public PlayerBaseBackup playerBaseBackup
    {
        get { return _playerBaseBackup; }
    }

    public TutorialData tutorialData
    {
        get { return _tutorialData; }
    }

    public PlayerBagDataStorage PlayerBagData
    {
        get { return _playerBagData; }
    }

    public OfficersDataStorage officerData
    {
        get { return _officerData; }
    }

    public LotteryDataStorage lotteryData
    {
        get { return _lotteryData; }
    }

    public MallDataStorage mallData
    {
        get { return _mallData; }
    }

    public MatchResultDataStorage MatchResultData
    {
        get { return _matchResultDataStorage; }
    }

    /// <summary>返回未显示的成就信息列表</summary>
    public List<LogicalAchievementData> UnshownAccomplishedAchievementDataList
    {
        // Returns null until Init has run for the first time, because the list is created there.
        get { return _unshownAccomplishedAchievementDataList; }
    }
    #endregion

    #region HeroInfo相关
    /// <summary>
    /// 涉及到的数据：
    /// Troop数据 ，type属性和HeroResearch的ID和HeroInfo的ID三者是可以对应的
    /// HeroResearch数据
    /// HeroSkillInfo数据，这些数据主要是是针对当前技能等级和开放等级等等信息的
    /// </summary>
    /// <param name="allHeroes">All heroes or just generals</param>
    /// <param name="justGeneral">if true return generals, if false return soldiers, only effective when allHeroes == false</param>
    /// <returns></returns>
    public List<HeroInfo> GetHeroInfoListByTransporter(bool allHeroes, bool justGeneral = true)
    {
        // Builds a new list on each call by walking the transporters in order and matching each
        // deployed hero troop to its HeroInfo. A hero type carried by two transporters therefore
        // appears twice.
        List<HeroInfo> resultList = new List<HeroInfo>();

        if (_operationData != null && _officerData != null)
        {
            List<TransporterInfo> troopList = _operationData.TransporterInfoList;

            for (int i = 0; i < troopList.Count; i++)
            {
                // Only hero troops that are not in training and have at least one soldier count as
                // deployed. Empty or training transporters contribute nothing.
                if (troopList[i].TroopData.IsHero && !troopList[i].TroopData.IsTraining && troopList[i].TroopData.SoldierNum > 0)
                {
                    for (int j = 0; j < _officerData.HeroInfoList.Count; j++)
                    {
                        HeroInfo info = _officerData.HeroInfoList[j];
                        // The troop's soldier type is compared with HeroInfo.ID as an integer.
                        if (info.ID == (int)troopList[i].TroopData.SoldierType)
                        {
                            // Example: with allHeroes false and justGeneral false, only heroes
                            // whose IsGeneral is false are kept. With allHeroes true, justGeneral
                            // is ignored.
                            if (allHeroes || (justGeneral && info.IsGeneral()) || (!justGeneral && !info.IsGeneral()))
                            {
                                resultList.Add(info);
                            }
                            // The break stops at the first HeroInfo with a matching ID even when
                            // the filter rejected it, so later entries with the same ID are never
                            // considered.
                            break;
                        }
                    }
                }
            }
        }
        return resultList;
    }
    #endregion

    #region TransporterInfo相关
    /// <summary>
    /// Falls back to a fresh empty list rather than null, so callers can iterate without a check.
    /// </summary>
    public List<TransporterInfo> GetTransporterInfoList()
    {
        if (_operationData != null)
        {
            return _operationData.TransporterInfoList;
        }
        return new List<TransporterInfo>();
    }

    /// <summary>
    /// Returns null when there is no operation data; the lookup by transporter index itself happens
    /// inside the storage.
    /// </summary>
    public TransporterInfo GetTransporterInfoByIndex(int transporterIndex)
    {
        if (_operationData != null)
        {
            return _operationData.GetTransporterInfoByIndex(transporterIndex);
        }
        return null;
    }
    #endregion

    #region ResearchInfo相关
    public List<ResearchUpgradeInfo> GetResearchUpgradeInfoList()
    {
        if (_operationData != null)
        {
            return _operationData.ResearchUpgradeInfoList;
        }
        return new List<ResearchUpgradeInfo>();
    }

    /// <summary>
    /// Linear scan that returns the first upgrade entry whose id matches. It returns null when
    /// nothing matches or when the list is missing.
    /// </summary>
    public ResearchUpgradeInfo GetResearchUpgradeInfoByID(EUnitTypeID researchID)
    {
        if (_operationData != null && _operationData.ResearchUpgradeInfoList != null)
        {
            for (int i = 0; i < _operationData.ResearchUpgradeInfoList.Count; i++)
            {
                ResearchUpgradeInfo info = _operationData.ResearchUpgradeInfoList[i];
                if (info.id == researchID)
                {
                    return info;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps only the SoldierUpgradeInfo entries whose researchInfo is a HeroResearchInfo.
    /// GetSoldierUpgradeInfoList returns the remaining SoldierUpgradeInfo entries, so the two lists
    /// do not overlap.
    /// </summary>
    public List<SoldierUpgradeInfo> GetHeroUpgradeInfoList()
    {
        if (_operationData != null)
        {
            List<SoldierUpgradeInfo> soldierList = new List<SoldierUpgradeInfo>();
            for (int i = 0; i < _operationData.ResearchUpgradeInfoList.Count; i++)
            {
                SoldierUpgradeInfo info = _operationData.ResearchUpgradeInfoList[i] as SoldierUpgradeInfo;

                if (info != null && info.researchInfo is HeroResearchInfo)
                {
                    soldierList.Add(info);
                }
            }
            return soldierList;
        }
        return new List<SoldierUpgradeInfo>();
    }

    public List<ResearchInfo> GetResearchInfoList()
    {
        if (_operationData != null)
        {
            return _operationData.ResearchInfoList;
        }
        return new List<ResearchInfo>();
    }

    /// <summary>
    /// Filters ResearchInfoList down to its HeroResearchInfo entries using as-casts, so other
    /// research types are skipped without error.
    /// </summary>
    public List<HeroResearchInfo> GetHeroInfoList()
    {
        if (_operationData != null)
        {
            List<HeroResearchInfo> heroList = new List<HeroResearchInfo>();
            for (int i = 0; i < _operationData.ResearchInfoList.Count; i++)
            {
                HeroResearchInfo info = _operationData.ResearchInfoList[i] as HeroResearchInfo;
                if (info != null)
                {
                    heroList.Add(info);
                }
            }

            return heroList;
        }
        return new List<HeroResearchInfo>();
    }

    /// <summary>
    /// Collects every SkillUpgradeInfo entry in list order. An empty list results when there is no
    /// operation data.
    /// </summary>
    public List<SkillUpgradeInfo> GetSkillUpgradeInfoList()
    {
        List<SkillUpgradeInfo> skillList = new List<SkillUpgradeInfo>();
        if (_operationData != null)
        {
            for (int i = 0; i < _operationData.ResearchUpgradeInfoList.Count; i++)
            {
                ResearchUpgradeInfo info = _operationData.ResearchUpgradeInfoList[i];
                if (info is SkillUpgradeInfo)
                {
                    skillList.Add(info as SkillUpgradeInfo);
                }
            }
        }
        return skillList;
    }

    public List<SoldierUpgradeInfo> GetSoldierUpgradeInfoList()
    {
        List<SoldierUpgradeInfo> soldierList = new List<SoldierUpgradeInfo>();
        if (_operationData != null)
        {
            for (int i = 0; i < _operationData.ResearchUpgradeInfoList.Count; i++)
            {
                ResearchUpgradeInfo info = _operationData.ResearchUpgradeInfoList[i];
                // Soldier entries tied to hero research are excluded here because
                // GetHeroUpgradeInfoList is the one that returns them.
                if (info is SoldierUpgradeInfo && !(info.researchInfo is HeroResearchInfo))
                {
                    soldierList.Add(info as SoldierUpgradeInfo);
                }
            }
        }

        return soldierList;
    }
    #endregion

    #region OperationData相关

    /// <summary>
    /// Each level getter returns 0 when the operation data is absent, so 0 also serves as the
    /// no-data value.
    /// </summary>
    public int GetApacheLevel()
    {
        if (_operationData != null)
        {
            return _operationData.ApacheLevel;
        }
        return 0;
    }

    public int GetRadarLevel()
    {
        if (_operationData != null)
        {
            return _operationData.RadarLevel;
        }
        return 0;
    }

    public int GetTownHallLevel()
    {
        if (_operationData != null)
        {
            return _operationData.TownHallLevel;
        }
        return 0;
    }

    /// <summary>
    /// The next building index lives in the operation data. This method and the two below read,
    /// advance and step back that index, and return 0 or do nothing when the storage is missing.
    /// </summary>
    public int GetNextBuildingIndex()
    {
        if (_operationData != null)
        {
            return _operationData.GetNextBuildingIndex();
        }
        return 0;
    }

    public void IncreaseNextBuildingIndex()
    {
        if (_operationData != null)
        {
            _operationData.IncreaseNextBuildingIndex();
        }
    }

    public void DecreaseNextBuildingIndex()
    {
        if (_operationData != null)
        {
            _operationData.DecreaseNextBuildingIndex();
        }
    }

    /// <summary>
    /// Returns the shared concurrent-operation record. SetConcurrentOpInfo,
    /// ClearConcurrentOpInfoNewBuilding and SpeedUpCurrentOperatingBuilding all work on this same
    /// object.
    /// </summary>
    public ConcurrentOperatingInfo GetConcurrentOpInfo()
    {
        if (_operationData != null)
        {
            return _operationData.ConcurrentOpInfo;
        }
        return null;
    }

    public List<SystemMailInfo> GetSystemMailList()
    {
        if (_operationData != null)
        {
            return _operationData.GetSystemMailList();
        }
        else
        {
            return new List<SystemMailInfo>();
        }
    }

    public List<MailInfo> GetSecurityMailList()
    {
        if (_operationData != null)
        {
            return _operationData.GetSecurityMailList();
        }
        else
        {
            return new List<MailInfo>();
        }
    }

    /// <summary>
    /// Counts every entry of the system mail list returned by the storage; no read flag is checked
    /// here.
    /// </summary>
    public int GetUnreadSystemMailCount()
    {
        if(_operationData != null)
        {
            return _operationData.GetSystemMailList().Count;
        }
        return 0;
    }

    public BuildingOperationInfo GetCurrentOperatingBuildingInfo()
    {
        if (_operationData != null)
        {
            return _operationData.CurrentOperatingBuildingInfo;
        }
        return null;
    }

    /// <summary>
    /// Picks either the defence-building list or the general list. Unlike most getters in this
    /// class, it returns null when there is no operation data.
    /// </summary>
    public List<MapObjectDataBase> GetPlayerCreatedBuildings(bool isDefenceBuilding = false)
    {
        if (_operationData != null)
        {
            if(isDefenceBuilding)
            {
                return _operationData.PlayerCreatedDefenceBuildings;
            }
            else
            {
                return _operationData.PlayerCreatedBuildings;
            }
        }
        return null;
    }

    public MapObjectDataBase GetPlayerMainBase()
    {
        return _operationData.PlayerMainBase;
    }

    /// <summary>
    /// Returns null rather than an empty list when there is no operation data.
    /// </summary>
    public List<SystemAnnouncement> GetSystemAnnouncements()
    {
        return _operationData != null ? _operationData.SystemAnnouncementList : null;
    }

    /// <summary>
    /// 客户端科技的信息的体系有一个比较重要的问题是：要区分客户端有的信息和服务端传来的信息。
    /// 开始决定把服务器的传来的所有信息整合到一起，不用区分两者，现在发现这样不太合适，因为
    /// 客户端的信息一般是为了上次改到一半等等等等，在这种情况下服务器传来的信息就比客户端的
    /// 信息要“新”一些，在不同的阶段显示新的信息。
    /// 所以这里作出妥协，有几个类似ResearchInfo的类，服务器交来的是一种信息，与客户端的信息
    /// 合并成为一个子系统中唯一的一个的类信息。
    /// 举例：研究（ResearchInfo + 升级信息）
    /// 好在科技和建筑的信息获得机制完全不同造成了矛盾，而兵种之类的东西没有这么难处理。
    /// 在这里只有Research相关的信息需要额外的处理，其他的不需要额外处理。但是Research信息
    /// 的处理也因为分成了兵种（Research + 升级）和英雄（HeroInfo + Research + 升级）两部分
    /// 变得更加困难了而已。
    /// </summary>
    /// <param name="researches">responses from server</param>
    public void InitResearchInfoList(List<msg.Research> researches)
    {
        // The data is stored in every game mode; only the notification below depends on the mode.
        if (_operationData != null)
        {
            _operationData.InitResearchInfoList(researches);
        }

        // Both the pending mode and the current mode are checked, so the event is held back while
        // an attack or replay is running or about to start.
        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack ||  LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack ||
            LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (EventResearchItemStateChanged != null)
        {
            EventResearchItemStateChanged();
        }
    }

    /// <param name="researches">responses from server</param>
    public void UpdateResearchInfoList(List<msg.Research> researches)
    {
        // Each server entry is applied straight to the storage rather than through
        // UpdateResearchInfo. Listeners therefore get one notification for the whole list instead
        // of one per entry, and the replay-only guard of UpdateResearchInfo does not apply here.
        if (_operationData != null && researches != null)
        {
            for (int i = 0; i < researches.Count; i++)
            {
                msg.Research research = researches[i];
                _operationData.UpdateResearchInfo(research.data, research.upgrade_start_time, research.upgrade_end_time, research.upgrade_time_len, research.lvl);
            }
        }

        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack ||
            LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (EventResearchItemStateChanged != null)
        {
            EventResearchItemStateChanged();
        }
    }
    #endregion

    #region HeroInfoList相关
    public void InitHeroInfoList(List<msg.Hero> heroes)
    {
        if (_operationData != null)
        {
            _operationData.InitHeroInfoList(heroes);
        }

        // Nothing follows this mode check, so unlike the other Init methods no event is raised for
        // hero data in any mode.
        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack ||
            LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }
    }
    #endregion

    #region TransporterInfoList相关
    /// <summary>
    /// 初始化部队列表信息
    /// </summary>
    ///<param name="troops">部队信息列表</param>
    public void InitTransporterInfoList(List<msg.Troop> troops)
    {
        if (_operationData != null)
        {
            _operationData.InitTransporterInfoList(troops);
        }

        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Attack || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack ||
            LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (EventTroopDataChanged != null)
        {
            // 服务器更新数据
            EventTroopDataChanged(true);
        }
    }
    #endregion HeroInfoList相关

    #region UpdateResearchInfo
    /// <summary>
    /// 更新研究信息
    /// </summary>
    /// <param name="id">研究ID</param>
    /// <param name="startTime">研究开始时间</param>
    /// <param name="endTime">研究结束时间</param>
    /// <param name="totalTime">研究总时间</param>
    /// <param name="level">研究等级</param>
    public void UpdateResearchInfo(int id, uint startTime, uint endTime, uint totalTime, int level)
    {
        // In replay mode the update is dropped before it reaches storage, and no event fires.
        // Attack mode is not filtered here, unlike the Init paths.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.UpdateResearchInfo(id, startTime, endTime, totalTime, level);
        }

        if (EventResearchItemStateChanged != null)
        {
            EventResearchItemStateChanged();
        }
    }

    /// <summary>
    /// 更新部队信息
    /// </summary>
    /// <param name="troops">部队信息</param>
    public void UpdateTransporterInfoList(List<msg.Troop> troops, bool isServer = false)
    {
        // Uses the same replay guard as UpdateResearchInfo: the storage is left untouched and no
        // troop event fires.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (_operationData != null)
        {
            // The storage update is the same for server and local data; isServer is only forwarded
            // to listeners.
            _operationData.UpdateTroopData(troops);
        }

        if (EventTroopDataChanged != null)
        {
            EventTroopDataChanged(isServer);
        }
    }

    /// <summary>
    /// 更新阿帕奇等级
    /// </summary>
    /// <param name="newLevel">阿帕奇等级</param>
    public void UpdateApacheLevel(int newLevel)
    {
        // The level setters skip replay mode, like the other Update methods in this region, and
        // raise no event.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.UpdateApacheLevel(newLevel);
        }
    }

    /// <summary>
    /// 更新雷达等级
    /// </summary>
    /// <param name="newLevel">雷达等级</param>
    public void UpdateRadarLevel(int newLevel)
    {
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.UpdateRadarLevel(newLevel);
        }
    }

    /// <summary>
    /// Rebuilds the stored list from scratch. The list is cleared first, then only buildings that
    /// are not being built, not being upgraded and not shown as previews are recorded, each with
    /// its data ID, level, position and unique index.
    /// </summary>
    public void UpdatePlayerCreatedBuildings(List<LogicalBuilding> buildingList)
    {
        _operationData.ClearPlayerCreatedBuildings();

        for (int i = 0; i < buildingList.Count; i++)
        {
            LogicalBuilding building = buildingList[i];

            bool isNotCreatingOrUpgradingBuilding = !building.InUpgradingProcess() && !building.InBuildingProcess() && !building.IsPreviewState;
            if (isNotCreatingOrUpgradingBuilding)
            {
                _operationData.UpdatePlayerCreatedBuildings(building.data, building.lvl, building.x, building.y, building.uniqueIndex);
            }
        }
    }

    /// <summary>
    /// 更新大本营等级
    /// </summary>
    /// <param name="newLevel">大本营等级</param>
    public void UpdateTownHallLevel(int newLevel)
    {
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.UpdateTownHallLevel(newLevel);
        }
    }
    #endregion

    #region 邮件相关
    public void InitSystemMailList(List<msg.CSMail> mails)
    {
        // Null or empty input is ignored, so an empty server list leaves the previously stored
        // system mails in place.
        if (mails == null || mails.Count == 0)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.InitSystemMailList(mails);
        }
    }

    /// <summary>
    /// Appends to the stored system mails instead of replacing them; the same null-or-empty guard
    /// applies.
    /// </summary>
    public void AppendSystemMailList(List<msg.CSMail> mails)
    {
        if (mails == null || mails.Count == 0)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.AppendSystemMailList(mails);
        }
    }

    /// <summary>
    /// Security mails use the same guard, so an empty list does not clear the existing security
    /// mails.
    /// </summary>
    public void InitSecurityMailList(List<msg.CSMail> mails)
    {
        if (mails == null || mails.Count == 0)
        {
            return;
        }

        if (_operationData != null)
        {
            _operationData.InitSecurityMailList(mails);
        }
    }
    /// <summary>
    /// Stores nothing itself; the pushMail flag is passed to listeners unchanged.
    /// </summary>
    public void NotifyMailsReceived(bool pushMail = false)
    {
        if(EventMailsReceived != null)
        {
            EventMailsReceived(pushMail);
        }
    }

    /// <summary>
    /// mailType is a msg.MailType value cast to int, as the system and security mail paths in this
    /// class pass it.
    /// </summary>
    public void DeleteMail(int mailID, int mailType)
    {
        if (_operationData != null)
        {
            _operationData.DeleteMail(mailID, mailType);
        }
    }

    #endregion

    #region CreateBuilding & UpgradeBuilding相关
    /// <summary>
    /// 通知研发完成（该过程由客户端自动处理过，服务器端只是被动接收信息，并且在SoldierUpgradeInfo上升级，客户端的ResearchUpgradeInfo类并不会自动升级，所以需要通知一下升级完成）
    /// </summary>
    /// <param name="id">研发的ID</param>
    public void NotifyResearchItemUpdateFinished(EUnitTypeID id)
    {
        if (_operationData != null)
        {
            for (int i = 0; i < _operationData.ResearchUpgradeInfoList.Count; i++)
            {
                ResearchUpgradeInfo info = _operationData.ResearchUpgradeInfoList[i];
                // Only the first entry with a matching id is advanced. Its level is read from
                // researchInfo and raised by one, with all timing fields set to 0 to end the
                // upgrade; for example, level 3 is stored as level 4. Because the call goes
                // through UpdateResearchInfo, nothing happens in replay mode, and otherwise the
                // research event fires.
                if (id == info.id)
                {
                    // 更新本地研究信息
                    UpdateResearchInfo((int)id, 0, 0, 0, info.researchInfo.CurrentLevel + 1);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 通知产兵完成（该过程由客户端自动处理过，服务器端只是被动接收信息，）
    /// </summary>
    public void NotifyOneSoldierTrainingFinished(int transporterIndex)
    {
        if (_operationData != null)
        {
            for (int i = 0; i < _operationData.TransporterInfoList.Count; i++)
            {
                TransporterInfo info = _operationData.TransporterInfoList[i];
                // Only a transporter with this index that is still training is advanced, and the
                // loop stops after the first such match.
                if (info.TransporterIndex == transporterIndex && info.TroopData.IsTraining)
                {
                    int soldierNum = info.TroopData.SoldierNum;
                    uint trainStartTime = info.TroopData.TrainStartTime;
                    uint trainEndTime = info.TroopData.TrainEndTime;
                    // The count rises by one but never beyond the maximum. Example: 2 of 5 becomes
                    // 3, with 2 still to produce and the timer kept. 4 of 5 becomes 5, which also
                    // clears the start and end times.
                    if (info.TroopData.SoldierNum < info.TroopData.MaxSoldierNum)
                    {
                        ++soldierNum;
                    }

                    if (soldierNum == info.TroopData.MaxSoldierNum)
                    {
                        trainStartTime = 0;
                        trainEndTime = 0;
                    }

                    // 更新本地产兵进度
                    msg.Troop t = new msg.Troop();
                    // A server-style troop message is built so that local progress goes through
                    // the same UpdateTransporterInfoList path as server data, with isServer left
                    // false.
                    t.data = (int)info.TroopData.SoldierType;
                    t.is_hero = info.TroopData.IsHero;
                    t.boat_index = transporterIndex;
                    t.num = soldierNum;
                    t.prod_num = info.TroopData.MaxSoldierNum - soldierNum;
                    t.prod_start_time = trainStartTime;
                    t.prod_end_time = trainEndTime;

                    List<msg.Troop> l = new List<msg.Troop>();
                    l.Add(t);

                    // UpdateTransporterInfoList drops updates in replay mode, so no local training
                    // progress is recorded during a replay.
                    UpdateTransporterInfoList(l);
                    break;
                }
            }
        }
    }

    public void InitializeNextBuildingIndex(int index)
    {
        if (_operationData != null)
        {
            _operationData.InitializeNextBuildingIndex(index);
        }

    }


    /// <summary>
    /// 设置当前操作的建造/升级信息
    /// </summary>
    public void SetConcurrentOpInfo(LogicalUnit opBuilding, LogicalUnit newOpBuilding, BuildingOperateType OpType,
        bool buyRes = false, bool useTime = false)
    {
        // Requires both the operation data and its concurrent record; otherwise the call is
        // ignored. The flags are stored on the shared record that SpeedUpCurrentOperatingBuilding
        // later reads.
        if (_operationData != null && _operationData.ConcurrentOpInfo != null)
        {
            _operationData.ConcurrentOpInfo.SetConcurrentOpInfo(opBuilding, newOpBuilding, OpType, buyRes, useTime);
        }
    }

    public void ClearConcurrentOpInfoNewBuilding()
    {
        if (_operationData != null && _operationData.ConcurrentOpInfo != null)
        {
            _operationData.ConcurrentOpInfo.ClearNewBuilding();
        }
    }

    /// <summary>
    /// 进入家园通知 此时基地已经全部为常规建筑 没有中间状态建筑 可以进行基地备份
    /// </summary>

    public void NotifyLoadHomeFinished()
    {
        // 通知OperationMode显示UI
        if (EventLoadHomeFinished != null)
        {
            EventLoadHomeFinished();
        }

        if (_playerBaseBackup != null)
        {
            _playerBaseBackup.NotifyLoadHomeFinished();
        }
    }

    /// <summary>
    /// 建造状态发生改变，需要对基地备份进行操作
    /// </summary>
    /// <param name="uniqueIndex"></param>
    public void NotifyBuildingCreateStateChanged(int uniqueIndex, bool cancelCreating)
    {
        // Forwards to the base backup only; no event is raised for this change.
        if (_playerBaseBackup != null)
        {
            _playerBaseBackup.NotifyBuildingCreateStateChanged(uniqueIndex, cancelCreating);
        }
    }

    /// <summary>
    /// 升级状态发生改变，需要对基地备份进行操作
    /// </summary>
    /// <param name="uniqueIndex"></param>
    public void NotifyBuildingUpgradeStateChanged(int uniqueIndex)
    {
        if (_playerBaseBackup != null)
        {
            _playerBaseBackup.NotifyBuildingUpgradeStateChanged(uniqueIndex);
        }
    }


    /// <summary>
    /// 更新建造建筑信息
    /// </summary>
    /// <param name="info">建造建筑信息</param>
    /// <param name="isEndCreating">是否建造结束</param>
    /// <param name="isServer">是否服务器数据</param>
    public void UpdateCreateBuildingInfo(BuildingOperationInfo info, bool isEndCreating = false, bool isServer = false)
    {
        if (isEndCreating == false)
        {
            // A non-zero start or end time marks a running operation, which then becomes the
            // current operating building. An info with both times at 0 is not recorded.
            if (info.start_Time != 0 || info.end_Time != 0)
            {
                SetCurrentOperatingBuildingInfo(info.data, info.index, BuildingOperateType.BOT_Create, info.start_Time, info.end_Time, info.total_Time);
            }

            // Start notifications go out only for client-originated calls, so a server
            // confirmation updates the record without notifying listeners a second time.
            if (EventCreateBuilding != null && isServer == false)
            {
                EventCreateBuilding(info, isServer);
            }
        }
        else
        {
            // End notifications go out for both client and server calls, and they are sent before
            // the record is cleared.
            if (EventEndCreateBuilding != null)
            {
                EventEndCreateBuilding(info, isServer);
            }

            // The record is cleared only when it still names this building and the create
            // operation, so finishing one building does not wipe a different operation.
            ResetCurrentOperatingBuildingInfo(info.data, info.index, BuildingOperateType.BOT_Create);
        }
    }

    /// <summary>
    /// 更新升级建筑信息
    /// </summary>
    /// <param name="info">升级建筑信息</param>
    /// <param name="isEndUpgrading">是否升级结束</param>
    /// <param name="isServer">是否服务器数据</param>
    public void UpdateUpgradeBuildingInfo(BuildingOperationInfo info, bool isEndUpgrading = false, bool isServer = false)
    {
        if (isEndUpgrading == false)
        {
            if (info.start_Time != 0 || info.end_Time != 0)
            {
                // 表示升级开始
                SetCurrentOperatingBuildingInfo(info.data, info.index, BuildingOperateType.BOT_Upgrade, info.start_Time, info.end_Time, info.total_Time);
            }

            // As with creation, an upgrade start that comes from the server raises no event.
            if (EventUpgradeBuilding != null && isServer == false)
            {
                EventUpgradeBuilding(info, isServer);
            }
        }
        else
        {
            // 表示升级结束
            if (EventEndUpgradeBuilding != null)
            {
                EventEndUpgradeBuilding(info, isServer);
            }

            // The record is cleared only when it still matches this building's data ID, index and
            // the upgrade type.
            ResetCurrentOperatingBuildingInfo(info.data, info.index, BuildingOperateType.BOT_Upgrade);
        }
    }
    #endregion

    #region 系统邮件
    /// <summary>
    /// 查看系统邮件，读取里面的附件发放奖励……同一个邮件多次点击不会重复领取
    /// </summary>
    /// <param name="mailID">邮件ID</param>
    public void ReadAndDeleteSystemMail(int mailID)
    {
        if (_operationData != null)
        {
            // An unknown mail ID or a mail without gifts grants nothing, but the delete at the end
            // still runs.
            SystemMailInfo info = _operationData.GetSystemMailByID(mailID);
            if (info != null && info.Gifts != null)
            {
                List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
                for (int i = 0; i < info.Gifts.Count; i++)
                {
                    MailReward rewardGift = info.Gifts[i];
                    // Gifts are routed by type. Resource IDs go to the profile, the bag or the
                    // resource batch; prop IDs go to the bag; any other type is skipped.
                    if (LogicalTypes.IsResourceTypeID(rewardGift.Type))
                    {
                        if (rewardGift.Type == (int)EResourceType.VictoryPoint)
                        {
                            // Victory points are added to the profile directly and raise a profile
                            // event for each such gift.
                            playerProfile.UpdateVictoryPoint(playerProfile.VictoryPoint + rewardGift.Count);
                            if (EventPlayerProfileChanged != null)
                            {
                                EventPlayerProfileChanged(true);
                            }
                        }
                        else if (rewardGift.Type == (int)EResourceType.Currency)
                        {
                            // The currency gift goes to the bag through AddCurrency, which raises
                            // its own bag event.
                            AddCurrency(rewardGift.Count);
                        }
                        else
                        {
                            msg.CSTxResUpdate resDelta = new msg.CSTxResUpdate();
                            resDelta.res_type = rewardGift.Type;
                            // res_balance is an absolute balance: the current count plus whatever
                            // ClampAddResourceCount returns for this gift. Example: holding 900,
                            // if the call returns 100 the new balance sent is 1000.
                            resDelta.res_balance = _resourceData.GetResourceCount(rewardGift.Type) + _resourceData.ClampAddResourceCount(rewardGift.Type, rewardGift.Count);
                            updateResChange.Add(resDelta);
                        }
                    }
                    else if (LogicalTypes.IsPropID(rewardGift.Type))
                    {
                        // Prop gifts change bag counts through ModifyPropCount, which raises no
                        // bag event.
                        ModifyPropCount(rewardGift.Type, rewardGift.Count);
                    }
                }
                // All other resource gifts are applied in one UpdateResource call. That call runs
                // even when the batch is empty and then still raises EventResourceChanged.
                UpdateResource(updateResChange);
            }

            // The mail is removed locally whether or not it was found or had gifts.
            _operationData.DeleteMail(mailID, (int)msg.MailType.CS_MAIL_TYPE_SYSTEM);
        }
    }

    public void ReadAndDeleteAllSecurityMails()
    {
        if(_operationData != null)
        {
            List<MailInfo> secMails = _operationData.GetSecurityMailList();
            if(secMails != null && secMails.Count > 0)
            {
                // The IDs are copied out before DeleteAllMails runs, so the read request sent to
                // the server does not depend on the stored list after deletion.
                List<int> mailIDs = new List<int>(); 
                for (int i = 0; i < secMails.Count; i++)
                {
                    mailIDs.Add(secMails[i].MailID);
                }

                // Local deletion happens first, and the read request for the same IDs is sent
                // afterwards.
                _operationData.DeleteAllMails((int)msg.MailType.CS_MAIL_TYPE_SECURITY);

                OnlineClient.Instance.OnlineRequest_Home_ReadMail(mailIDs, (int)msg.MailType.CS_MAIL_TYPE_SECURITY);
            }

        }
    }

    #endregion

    #region 手动升级建筑相关
    /// <summary>
    /// Passes the times through unchanged. UpdateCreateBuildingInfo and UpdateUpgradeBuildingInfo
    /// call it when an operation starts.
    /// </summary>
    public void SetCurrentOperatingBuildingInfo(int data, int index, BuildingOperateType operationType, uint startTime, uint endTime, uint totalTime)
    {
        if (_operationData != null)
        {
            _operationData.SetCurrentOperatingBuildingInfo(data, index, operationType, startTime, endTime, totalTime);
        }
    }

    /// <summary>
    /// 重置当前操作建筑信息
    /// </summary>
    /// <param name="data">建筑ID</param>
    /// <param name="index">建筑索引</param>
    /// <param name="operationType">操作类型</param>
    public void ResetCurrentOperatingBuildingInfo(int data, int index, BuildingOperateType operationType, bool forceRest = false)
    {
        if (_operationData != null)
        {
            if (_operationData.CurrentOperatingBuildingInfo != null)
            {
                // forceRest skips the identity check. Otherwise the data ID, the index and the
                // operation type must all match the record before it is reset.
                if (forceRest || (_operationData.CurrentOperatingBuildingInfo.data == data &&
                    _operationData.CurrentOperatingBuildingInfo.index == index &&
                    _operationData.CurrentOperatingBuildingInfo.operationType == operationType))
                {
                    _operationData.CurrentOperatingBuildingInfo.Reset();
                }
            }
        }
    }

    /// <summary>
    /// Spends the player's free building speed-up time on the current operation, shows how much was
    /// used, and either finishes the operation at once or pulls its end time forward. Example: end
    /// time 1000, server time 900 and 60 free seconds: 60 are used, the end moves to 940 and the
    /// free pool drops to 0. With 150 free seconds the operation finishes and 50 remain.
    /// </summary>
    public void SpeedUpCurrentOperatingBuilding(int buildingId, int buildingIndex)
    {
        if (_operationData != null && _operationData.CurrentOperatingBuildingInfo != null && _playerProfileData != null)
        {
            BuildingOperationInfo info = _operationData.CurrentOperatingBuildingInfo;
            // Only the operation currently recorded for this building is sped up; any other
            // building ID or index does nothing.
            if (info.data == buildingId && info.index == buildingIndex)
            {
                // Remaining time is clamped at 0, so an overdue operation counts as finished and
                // spends no free time.
                int timeLeft = (int)(info.end_Time - OnlineClient.Instance.GetServerTime());
                if (timeLeft < 0)
                {
                    timeLeft = 0;
                }

                bool onCreating = BuildingOperateType.BOT_Create == info.operationType;
                // These two values are fixed before any state changes. They decide how much free
                // time the message reports and which server request is sent at the end.
                int buildingUsedFreeSpeedUpTime = timeLeft;
                bool isSpeedUpFinished = true;
                if (_playerProfileData.BuildingFreeSpeedUpTimeLeft < timeLeft)
                {
                    buildingUsedFreeSpeedUpTime = _playerProfileData.BuildingFreeSpeedUpTimeLeft;
                    isSpeedUpFinished = false;
                }

                GUIManager.Instance.GUICommonController.DisplayMessage(
                    L10NUtil.GetFreeSpeedUpTimeForBuildingMessage(buildingId, onCreating, buildingUsedFreeSpeedUpTime), false, 3.0f);

                if (_playerProfileData.BuildingFreeSpeedUpTimeLeft >= timeLeft)
                {
                    // 系统免费加速时间足够当前建筑倒计时 表示加速完成 立即结束当前操作
                    if (info.operationType == BuildingOperateType.BOT_Create && EventEndCreateBuilding != null)
                    {
                        // Listeners get a fresh info with the instant-finish end type instead of
                        // the stored record, which is reset right after this branch.
                        BuildingOperationInfo endCreateInfo = new BuildingOperationInfo();
                        endCreateInfo.data = info.data;
                        endCreateInfo.index = info.index;
                        endCreateInfo.endType = EndOperateBuildingType.ECBT_InstantFinish;
                        
                        EventEndCreateBuilding(endCreateInfo, false );
                    }
                    else if (info.operationType == BuildingOperateType.BOT_Upgrade && EventEndUpgradeBuilding != null)
                    {
                        BuildingOperationInfo endUpgradeInfo = new BuildingOperationInfo();
                        endUpgradeInfo.data = info.data;
                        endUpgradeInfo.index = info.index;
                        // The upgrade target level is the building's current level plus one, read
                        // through OperationUtil by unique index.
                        endUpgradeInfo.lvl = OperationUtil.GetBuildingLevel(info.index) + 1;
                        endUpgradeInfo.endType = EndOperateBuildingType.ECBT_InstantFinish;

                        EventEndUpgradeBuilding(endUpgradeInfo, false);
                    }

                    // 重置当前操作建筑信息
                    info.Reset();
                }
                else
                {
                    // In the partial case, timeLeft is replaced by the free time available, so the
                    // subtraction below empties the free pool.
                    timeLeft = _playerProfileData.BuildingFreeSpeedUpTimeLeft;
                    // 表示免费时间不足以做建筑操作加速 减少建筑结束时间
                    info.end_Time -= (uint)timeLeft;
                }

                // 设置新的免费加速时间的结束时间
                _playerProfileData.UpdateBuildingFreeSpeedUpTimeLeft(_playerProfileData.BuildingFreeSpeedUpTimeLeft - timeLeft);

                // 发送结束请求给服务器，该过程一定是免费加速所有免费时间，当前操作耗时归0
                ConcurrentOperatingInfo concurrentInfo = GetConcurrentOpInfo();
                // Server requests are sent only when the concurrent record says that free speed-up
                // time was used.
                if (concurrentInfo != null && concurrentInfo.UseBuildingFreeSpeedUpTime)
                {
                    if (isSpeedUpFinished)
                    {
                        //第一步建造新建筑或升级主建筑
                        if (concurrentInfo.NewOperateBuilding != null)
                        {
                            // When the speed-up finished, the queued new operation is sent to the
                            // server as a create or upgrade request, and the concurrent record is
                            // reset afterwards.
                            if (concurrentInfo.BuildingOpType == BuildingOperateType.BOT_Create)
                            {
                                OnlineClient.Instance.OnlineRequest_Home_CreateBuilding(concurrentInfo.NewOperateBuilding.data, concurrentInfo.NewOperateBuilding.x, concurrentInfo.NewOperateBuilding.y, false, concurrentInfo.BuyMissingResouce);
                            }
                            else if (concurrentInfo.BuildingOpType == BuildingOperateType.BOT_Upgrade )
                            {
                                OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(concurrentInfo.NewOperateBuilding.data, concurrentInfo.NewOperateBuilding.uniqueIndex, false, concurrentInfo.NewOperateBuilding.lvl, concurrentInfo.BuyMissingResouce);
                            }
                            concurrentInfo.Reset();
                        }
                    }
                    else if(concurrentInfo.InProcessBuilding != null && 
                        concurrentInfo.InProcessBuilding.data == info.data && concurrentInfo.InProcessBuilding.uniqueIndex ==info.index)
                    {
                        // When the speed-up did not finish and the in-process building is this
                        // one, an instant-finish end request is sent instead.
                        if(info.operationType == BuildingOperateType.BOT_Create)
                        {
                            List<msg.CSTxResDelta> addResChange = new List<msg.CSTxResDelta>();
                            msg.CSTxResDelta resDelta = new msg.CSTxResDelta();
                            resDelta.res_type = 0;
                            resDelta.res_delta = 0;
                            addResChange.Add(resDelta);
                            OnlineClient.Instance.OnlineRequest_Home_EndCreateBuilding(info.data, info.index, EndOperateBuildingType.ECBT_InstantFinish, addResChange);
                        }
                        else if(info.operationType == BuildingOperateType.BOT_Upgrade)
                        {
                            OnlineClient.Instance.OnlineRequest_Home_EndUpgradeBuilding(info.data, info.index, (int)EndOperateBuildingType.ECBT_InstantFinish);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加速研究
    /// </summary>
    public void SpeedUpResearch(ResearchInfo info)
    {
        if (info != null && _playerProfileData != null)
        {
            // Remaining research time is clamped at 0, so an overdue research finishes without
            // spending free time.
            int timeLeft = (int)(info.UpgradeEndTime - OnlineClient.Instance.GetServerTime());
            if (timeLeft < 0)
            {
                timeLeft = 0;
            }

            // Enough free time finishes the research locally: the level goes up by one, the timing
            // is cleared and the upgrading flag turns off. Example: with 50 seconds left and 120
            // free, the level rises and 70 free seconds remain.
            if (_playerProfileData.ResearchFreeSpeedUpTimeLeft >= timeLeft)
            {
                info.CurrentLevel++;
                info.UpgradeStartTime = 0;
                info.UpgradeEndTime = 0;
                info.UpgradeTotalTime = 0;
                info.IsUpgrading = false;
            }
            else
            {
                // Otherwise all of the available free time is spent and the end time moves earlier
                // by that amount. Example: with 200 seconds left and 120 free, the end moves 120
                // seconds earlier and the pool becomes 0.
                timeLeft = _playerProfileData.ResearchFreeSpeedUpTimeLeft;
                // 表示免费时间不足以做研究加速 减少研究结束时间
                info.UpgradeEndTime -= (uint)timeLeft;
            }

            // The message reports the seconds actually used, which is timeLeft after the branch
            // above.
            GUIManager.Instance.GUICommonController.DisplayMessage(
                L10NUtil.GetFreeSpeedUpTimeForResearchingMessage(info.ResearchItemID, timeLeft), false, 3.0f);

            if (EventResearchItemStateChanged != null)
            {
                EventResearchItemStateChanged();
            }

            // 设置新的免费加速时间的结束时间
            _playerProfileData.UpdateResearchFreeSpeedUpTimeLeft(_playerProfileData.ResearchFreeSpeedUpTimeLeft - timeLeft);
        }
    }

    /// <summary>
    /// Uses the same free-time scheme for troop training, drawing on the troop pool. Full coverage
    /// fills the troop to its maximum and stops training; otherwise the end time is pulled forward.
    /// For hero troops the transporter time is also moved, to the current server time or to the new
    /// end time.
    /// </summary>
    public void SpeedUpProduceTroop(LogicalTroopData data, int transportIndex)
    {
        if (data != null && _playerProfileData != null)
        {
            int timeLeft = (int)(data.TrainEndTime - OnlineClient.Instance.GetServerTime());
            if (timeLeft < 0)
            {
                timeLeft = 0;
            }

            if (_playerProfileData.TroopFreeSpeedUpTimeLeft >= timeLeft)
            {
                // Training finishes all at once: the count jumps straight to the maximum rather
                // than rising one soldier at a time.
                data.SoldierNum = data.MaxSoldierNum;
                data.TrainStartTime = 0;
                data.TrainEndTime = 0;
                data.TrainTotalTime = 0;
                data.IsTraining = false;

                // 如果是英雄，还需要把英雄立刻遣送到地图上
                if (data.IsHero)
                {
                    UnitManager.UpdateTransportMineTime(transportIndex, OnlineClient.Instance.GetServerTime());
                }
            }
            else
            {
                timeLeft = _playerProfileData.TroopFreeSpeedUpTimeLeft;
                // 表示免费时间不足以做训练加速 减少训练结束时间
                data.TrainEndTime -= (uint)timeLeft;

                // 如果是英雄，还需要把英雄立刻遣送到地图上
                if (data.IsHero)
                {
                    UnitManager.UpdateTransportMineTime(transportIndex, data.TrainEndTime);
                }
            }

            GUIManager.Instance.GUICommonController.DisplayMessage(
                L10NUtil.GetFreeSpeedUpTimeForSupplyingMessage((int)data.SoldierType, timeLeft), false, 3.0f);

            if (EventTroopDataChanged != null)
            {
                EventTroopDataChanged(false);    // 客户端主动数据更新
            }

            // 设置新的免费加速时间的结束时间
            _playerProfileData.UpdateTroopFreeSpeedUpTimeLeft(_playerProfileData.TroopFreeSpeedUpTimeLeft - timeLeft);
        }
    }
    #endregion

    #region 服务器系统公告
    /// <summary>
    /// Only stores the announcement; notifications are left to the two public callers below.
    /// </summary>
    private void AddSystemAnnouncement(int type, string title, string content, uint releaseTime, uint maintainTime)
    {
        if (_operationData != null)
        { 
            _operationData.AddSystemAnnouncement(type, title, content, releaseTime, maintainTime); 
        }
    }


    /// <summary>
    /// Stores a single pushed announcement and passes its content to listeners only when it is a
    /// maintenance notice. A normal announcement pushed this way raises no event and does not touch
    /// the tutorial.
    /// </summary>
    public void AddSystemAnnouncementNtf(int type, string title, string content, uint releaseTime, uint maintainTime)
    {
        AddSystemAnnouncement(type, title, content, releaseTime, maintainTime);

        if (EventServerMaintainAnnouncementReceived != null && type == (int)msg.CSAnnouncementType.CS_ANNOUNCEMENT_SERVER_MAINTAIN)
        {
            EventServerMaintainAnnouncementReceived(content);
        }
    }

    /// <summary>
    /// Stores every announcement in the batch, then raises at most one maintenance event and at
    /// most one normal event. Example: maintenance notices released at 100 and 200 plus one normal
    /// notice are all stored, the 200 notice's content is sent, and the normal event fires once.
    /// </summary>
    public void AddSystemAnnouncements(List<msg.Announcement> announcements)
    {
        msg.Announcement latestMaintenanceMail = null;   // 到达维护时间的系统公告，只有最新到达的那个系统公告是我们需要的
        bool hasNormalAnnouncements = false;   // 接收到非维护系统公告（一般公告等等)

        if (announcements != null && announcements.Count > 0)
        {
            for (int i = 0; i < announcements.Count; i++)
            {
                msg.Announcement newAnnouncement = announcements[i];
                AddSystemAnnouncement(newAnnouncement.type, newAnnouncement.title, newAnnouncement.content,
                    newAnnouncement.release_time, newAnnouncement.maintain_time);

                if (newAnnouncement.type == (int)msg.CSAnnouncementType.CS_ANNOUNCEMENT_SERVER_MAINTAIN)
                {
                    // Only a strictly later release time replaces the chosen notice, so among
                    // equal release times the first one in the batch wins.
                    if (latestMaintenanceMail == null || newAnnouncement.release_time > latestMaintenanceMail.release_time)
                    {
                        latestMaintenanceMail = newAnnouncement;
                    }
                }
                else if (newAnnouncement.type == (int)msg.CSAnnouncementType.CS_ANNOUNCEMENT_NORMAL)
                {
                    hasNormalAnnouncements = true;
                }
            }


            if (EventServerMaintainAnnouncementReceived != null && latestMaintenanceMail != null)
            {
                EventServerMaintainAnnouncementReceived(latestMaintenanceMail.content);
            }

            if (hasNormalAnnouncements && EventNormalAnnouncementReceived != null)
            {
                EventNormalAnnouncementReceived();
            }
        }

        // When the batch has no normal announcement, including a null or empty batch, the tutorial
        // is told at once that announcements are finished. When it has one, this call is skipped.
        if (!hasNormalAnnouncements)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventAnnouncementFinished();
        }
    }
    #endregion

    #region 玩家信息相关
    /// <summary>
    /// 初始化玩家信息
    /// </summary>
    /// <param name="nickName">玩家昵称</param>
    /// <param name="exp">经验</param>
    /// <param name="url">头像URL</param>
    public void InitializePlayerProfile(string nickName, string url, int exp, int victoryPoint, int matchMakingNPC, int matchMakingResourceBase)
    {
        // All profile fields are set before the single notification, so listeners see the whole
        // profile updated together.
        if (_playerProfileData != null)
        {
            _playerProfileData.SetNickName(nickName);
            _playerProfileData.SetPortraitURL(url);
            _playerProfileData.IntializeExperience(exp);
            _playerProfileData.UpdateVictoryPoint(victoryPoint);
            _playerProfileData.UpdateMatchMarkingScoreNPCBase(matchMakingNPC);
            _playerProfileData.UpdateMatchMarkingScoreResourceBase(matchMakingResourceBase);
        }

        if (EventPlayerProfileChanged != null)
        {
            // 服务器数据更新
            EventPlayerProfileChanged(true);
        }
    }

    /// <summary>
    /// Sets experience only and raises no profile event, unlike InitializePlayerProfile.
    /// </summary>
    public void IntializePlayerExperience(int exp)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.IntializeExperience(exp);
        }
    }

    /// <summary>
    /// 初始化玩家游戏时间
    /// </summary>
    /// <param name="todayOnlineTime">玩家在线时间</param>
    /// <param name="attackRemainTime">玩家今日剩余攻击时间</param>
    public void IntializePlayerTime(int todayOnlineTime, int attackRemainTime = -1)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.UpdateTodayOnlineTime(todayOnlineTime);
            // A negative attackRemainTime, such as the default -1, leaves the stored attack time
            // unchanged; a value of 0 is written.
            if (attackRemainTime >= 0)
            {
                _playerProfileData.UpdateAttackRemainTime(attackRemainTime);
            }
        }
    }

    /// <summary>
    /// 初始化玩家设置信息
    /// </summary>
    /// <param name="victoryPoint">玩家服务器奖杯数</param>
    /// <param name="matchMakingNPC">NPC模式匹配数</param>
    /// <param name="matchMakingResourceBase">资源模式匹配数</param>
    public void InitializePlayerVictoryPoint(int victoryPoint, int matchMakingNPC, int matchMakingResourceBase)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.UpdateVictoryPoint(victoryPoint);
            _playerProfileData.UpdateMatchMarkingScoreNPCBase(matchMakingNPC);
            _playerProfileData.UpdateMatchMarkingScoreResourceBase(matchMakingResourceBase);
        }

        if (EventPlayerProfileChanged != null)
        {
            // 服务器数据更新
            EventPlayerProfileChanged(true);
        }
    }

    /// <summary>
    /// [Client Only]客户端模拟，增加经验值
    /// </summary>
    /// <param name="xpGain"></param>
    public void ClientAddXPGain(int xpGain)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.AddXPGain(xpGain);
        }
        if (EventPlayerProfileChanged != null)
        {
            // 客户端数据更新
            EventPlayerProfileChanged(false);
        }
    }
    #endregion

    #region 玩家资源相关
    /// <summary>
    /// 初始化玩家资源
    /// </summary>
    /// <param name="ress">玩家资源</param>
    public void IntializePlayerResource(List<msg.Resource> ress)
    {
        // Null input is ignored. Counts are written per resource type without raising an event;
        // the single notification comes from ClientAdjustResourceInfo at the end, after adjustment
        // and allocation.
        if (_resourceData != null && ress != null)
        {
            for (int i = 0; i < ress.Count; i++)
            {
                msg.Resource res = ress[i];
                Resource resource = _resourceData.GetResource(res.res_type, true);
                // res_num is cast to int before it is stored.
                resource.UpdateResourceCount((int)res.res_num);
            }

            ClientAdjustResourceInfo();
        }
    }

    /// <summary>
    /// 更新玩家资源
    /// </summary>
    /// <param name="res_updates">资源更新列表</param>
    /// <param name="isInitialize">是否初始化</param>
    public void UpdateResource(List<msg.CSTxResUpdate> res_updates, bool isInitialize = false)
    {
        // The resource state is logged before and after applying the batch, so each change appears
        // as a pair of log lines.
        WICore.GeneralLog("[Cat] Before UpdateResource:");
        LogResourceInfo();

        // Each entry carries an absolute res_balance, not a delta. Callers that add or deduct
        // compute the new balance from GetResourceCount first; for example, 500 diamonds with a
        // cost of 20 is sent as a balance of 480.
        for (int i = 0; i < res_updates.Count; i++)
        {
            msg.CSTxResUpdate res = res_updates[i];
            _resourceData.UpdateResourceCount((EResourceType)res.res_type, res.res_balance);
        }

        WICore.GeneralLog("[Cat] After UpdateResource:");
        LogResourceInfo();

        // isInitialize is passed on as the listener flag. The event fires once per batch, even for
        // an empty one.
        if (EventResourceChanged != null)
        {
            EventResourceChanged(isInitialize);
        }
    }

    /// <summary>
    /// Formats every stored resource as a {type:count} entry after a fixed prefix. With no resource
    /// data, only the prefix is logged.
    /// </summary>
    private void LogResourceInfo()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder("Resource: ");
        if (_resourceData != null && _resourceData.resources != null)
        {
            for (int i = 0; i < _resourceData.resources.Count; i++)
            {
                sb.Append("{");
                sb.Append(_resourceData.resources[i].Type);
                sb.Append(":");
                sb.Append(_resourceData.resources[i].Count);
                sb.Append("}, ");
            }
        }
        WICore.GeneralLog(sb.ToString());
    }

    /// <summary>
    /// 客户端资源相关信息的矫正，服务器结算的时候会忽略部分客户端溢出的资源，客户端将自己的资源状态矫正为和服务器相同
    /// </summary>
    public void ClientAdjustResourceInfo()
    {
        _resourceData.ClientAdjustResourceInfo();
        _resourceData.AllocateResource();   // 矫正资源之后客户端也要按照各个储存建筑的储量将资源分配进去

        // Listeners are told with true only after both the adjustment and the allocation, so they
        // see the allocated amounts.
        if (EventResourceChanged != null)
        {
            EventResourceChanged(true);
        }
    }
    #endregion

    #region 序列化/反序列化所需要的Getter和Setter
    /// <summary>
    /// Each setter writes one field on the profile and does nothing if the profile is absent. The
    /// getters further down return string.Empty or null in that same case.
    /// </summary>
    public void SetPayToken(string token)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.PayToken = token;
        }
    }

    public void SetPayPf(string token)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.PayPf = token;
        }
    }

    public void SetSessionID(string token)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.SessionID = token;
        }
    }

    public void SetSessionType(string token)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.SessionType = token;
        }
    }

    public void SetAccessToken(string token)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.AccessToken = token;
        }
    }

    /// <summary>
    /// The platform value and the open ID go to the profile together with a fixed true argument.
    /// </summary>
    public void SetOpenID(WGPlatform.ePlat platform, string openId)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.SetOpenId(platform, openId, true);
        }
    }

    public void SetWxRefreshToken(string refreshToken)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.WxRefreshToken = refreshToken;
        }
    }

    /// <summary>
    /// Both key setters pass the arrays straight to the profile without checking them.
    /// </summary>
    public void SetTeaEncryptionKeyA(byte[] openIdInByteArray)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.SetTeaEncryptionKeyA(openIdInByteArray);
        }
    }

    public void SetTeaEncryptionKeyB(byte[] newKeyFromServer)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.SetTeaEncryptionKeyB(newKeyFromServer);
        }
    }

    /// <summary>
    /// Returns true as soon as the profile holds a non-null key B array; its length and content are
    /// not checked.
    /// </summary>
    public bool IsTeaEncryptionKeyBValid()
    {
        if (_playerProfileData != null && _playerProfileData.TeaEncryptionKeyB != null)
        {
            return true;
        }
        return false;
    }

    public bool IsPlayerProfileOpenIdValid()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.IsOpenIdValid;
        }
        return false;
    }
    #endregion

    #region 免费加速相关
    /// <summary>
    /// 更新可用免费加速时间
    /// </summary>
    public void UpdateFreeSpeedUpTime(msg.FreeSpeedUp building = null, msg.FreeSpeedUp research = null, msg.FreeSpeedUp troop = null)
    {
        // With no message at all, the call is treated as a level-up sync and reads the limits for
        // the main base level from the free speed-up table. Otherwise each message supplied sets
        // its own category, and the missing categories are left alone.
        if (building == null && research == null && troop == null)
        {
            // 表示玩家等级提升同步数据
            if (LogicalWorld.Instance.Game.MainBase != null)
            {
                // A level that is missing from the table changes nothing, and nothing happens
                // while there is no main base.
                if (LogicalData.FreeSpeedUpTimeDatabase.ContainsKey(LogicalWorld.Instance.Game.MainBase.lvl))
                {
                    FreeSpeedUpTime lvlData = LogicalData.FreeSpeedUpTimeDatabase[LogicalWorld.Instance.Game.MainBase.lvl];
                    if (lvlData != null && _playerProfileData != null)
                    {
                        // On this path the maxima are only ever raised, and the remaining time is
                        // not touched. Example: a current building maximum of 300 and a table
                        // value of 600 becomes 600, while a table value of 200 leaves 300.
                        if (_playerProfileData.BuildingFreeSpeedUpTimeMax < lvlData.buildingFreeSpeedUpTime)
                        {
                            _playerProfileData.UpdateBuildingFreeSpeedUpTimeMaxByLevelUp(lvlData.buildingFreeSpeedUpTime);
                        }

                        if (_playerProfileData.ResearchFreeSpeedUpTimeMax < lvlData.researchFreeSpeedUpTime)
                        {
                            _playerProfileData.UpdateResearchFreeSpeedUpTimeMaxByLevelUp(lvlData.researchFreeSpeedUpTime);
                        }

                        if (_playerProfileData.TroopFreeSpeedUpTimeMax < lvlData.troopFreeSpeedUpTime)
                        {
                            _playerProfileData.UpdateTroopFreeSpeedUpTimeMaxByLevelUp(lvlData.troopFreeSpeedUpTime);
                        }
                    }
                }
            }
        }
        else
        {
            if (_playerProfileData != null)
            {
                if (building != null)
                {
                    // Remaining free time is the daily maximum minus what was used today. Example:
                    // a maximum of 600 with 250 used leaves 350.
                    _playerProfileData.UpdateBuildingFreeSpeedUpTimeMax(building.max_speedup_seconds_today);
                    _playerProfileData.UpdateBuildingFreeSpeedUpTimeLeft((building.max_speedup_seconds_today - building.used_speedup_seconds_today));
                }

                if (research != null)
                {
                    _playerProfileData.UpdateResearchFreeSpeedUpTimeMax(research.max_speedup_seconds_today);
                    _playerProfileData.UpdateResearchFreeSpeedUpTimeLeft((research.max_speedup_seconds_today - research.used_speedup_seconds_today));
                }

                if (troop != null)
                {
                    _playerProfileData.UpdateTroopFreeSpeedUpTimeMax(troop.max_speedup_seconds_today);
                    _playerProfileData.UpdateTroopFreeSpeedUpTimeLeft((troop.max_speedup_seconds_today - troop.used_speedup_seconds_today));
                }
            }
        }
    }
    #endregion

    #region 任务成就等
    /// <summary>
    /// 得到任务之后领取钻石的功能
    /// </summary>
    /// <param name="type">任务类型</param>
    /// <param name="index">任务ID</param>
    /// <returns>奖励量（返回值非0时则提示用户领取了多少钻石）</returns>
    public int GetTaskDiamondReward(ETaskType type, int index)
    {
        // The task is looked up by index in the task table. A task of another type, or one with no
        // diamond reward, returns 0 and changes nothing.
        LogicalTaskData taskData = LogicalData.TaskDatabase[index];
        if (taskData != null && taskData.taskType == type && taskData.diamondReward > 0)
        {
            List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
            msg.CSTxResUpdate diamondRes = new msg.CSTxResUpdate();
            diamondRes.res_type = (int)EResourceType.Diamond;
            // The reward is added to the current diamond count, and the sum is sent as the new
            // balance.
            diamondRes.res_balance = _resourceData.GetResourceCount((int)EResourceType.Diamond) + taskData.diamondReward;
            updateResChange.Add(diamondRes);
            UpdateResource(updateResChange);
            return taskData.diamondReward;
        }

        return 0;
    }

    /// <summary>
    /// 玩家领取成就的钻石奖励
    /// </summary>
    /// <param name="data">成就数据</param>
    /// <returns>成功领取钻石数额，0为领取失败</returns>
    public int ReclaimAchievementReward(LogicalAchievementData data)
    {
        if (data != null && data.rewardType == AchievementRewardType.DIAMOND)
        {
            // The amount is looked up for the next level to reclaim; for example, with 2 rewards
            // already reclaimed, the level-3 amount is used. reclaimedRewardTimes is not advanced
            // here.
            int diamondRewardAmount = data.GetDiamondRewardAmountOfLevel(data.reclaimedRewardTimes + 1);
            List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
            msg.CSTxResUpdate diamondRes = new msg.CSTxResUpdate();
            diamondRes.res_type = (int)EResourceType.Diamond;
            diamondRes.res_balance = _resourceData.GetResourceCount((int)EResourceType.Diamond) + diamondRewardAmount;
            updateResChange.Add(diamondRes);
            UpdateResource(updateResChange);
            return diamondRewardAmount;
        }

        return 0;
    }
    /// <summary>
    /// This overload writes diamondRewardAmount as the new absolute diamond balance instead of
    /// adding it, and returns the same number.
    /// </summary>
    public int ReclaimAchievementReward(int diamondRewardAmount)
    {
        List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
        msg.CSTxResUpdate diamondRes = new msg.CSTxResUpdate();
        diamondRes.res_type = (int)EResourceType.Diamond;
        diamondRes.res_balance = diamondRewardAmount;
        updateResChange.Add(diamondRes);
        UpdateResource(updateResChange);
        return diamondRewardAmount;
    }
    #endregion

    #region Gets相关
    /// <summary>
    /// The profile-backed getters return null for byte arrays and string.Empty for strings when no
    /// profile exists.
    /// </summary>
    public byte[] GetOpenIdInByteArray()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.GetOpenIdInByteArray();
        }
        return null;
    }

    public byte[] GetOpenIdWithPrefixInByteArray()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.GetOpenIdWithPrefixInByteArray();
        }
        return null;
    }

    public string GetAccessToken()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.AccessToken;
        }
        return string.Empty;
    }

    public string GetWxRefreshToken()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.WxRefreshToken;
        }
        return string.Empty;
    }

    public string GetPayToken()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.PayToken;
        }
        return string.Empty;
    }

    public string GetPayPf()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.PayPf;
        }
        return string.Empty;
    }

    public string GetSessionID()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.SessionID;
        }
        return string.Empty;
    }

    public string GetSessionType()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.SessionType;
        }
        return string.Empty;
    }

    public byte[] GetTeaEncryptionKeyA()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.TeaEncryptionKeyA;
        }
        return null;
    }

    public byte[] GetTeaEncryptionKeyB()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.TeaEncryptionKeyB;
        }
        return null;
    }

    /// <summary>
    /// A level of 0 is returned when there is no profile.
    /// </summary>
    public int GetPlayerLevel()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.Level;
        }
        return 0;
    }
    #endregion

    #region 引导章节
    /// <summary>
    /// 初始化引导章节
    /// </summary>
    /// <param name="inMainlineStep">主线</param>
    /// <param name="inBranchStep">支线</param>
    public void InitTutorialData(ulong inMainlineStep, ulong inBranchStep)
    {
        if (tutorialData != null)
        {
            tutorialData.InitializeData(inMainlineStep, inBranchStep);
        }        
    }
    #endregion

    #region 排行榜

    /// <summary>
    /// League and ranking data live in _leagueData. Each forwarder here does nothing when that
    /// storage is missing.
    /// </summary>
    public void SaveWorldTopRank(List<msg.rank_info> topPlayers, List<msg.rank_info> neighbourPlayers, int pageCount,
        int pageIndex, int playerRank)
    {
        if (_leagueData != null)
        {
            _leagueData.SaveWorldTopRank(topPlayers, neighbourPlayers, pageCount, pageIndex, playerRank);
        }
    }

    public void SaveWorldRankAwards(List<msg.reward_info> awardInfos)
    {
        if (_leagueData != null)
        {
            _leagueData.SaveWorldRankAwards(awardInfos);
        }
    }

    /// <summary>
    /// 保存联赛上半月战报
    /// </summary>
    public void SaveLeagueAwardInfo(List<msg.LeagueAwardInfo> awards, int awardDayTimeStamp, int rank,
         int leagueEndTime, bool isDemote)
    {
        if (_leagueData != null)
        {
            _leagueData.SaveLeagueAward(awards, awardDayTimeStamp, rank, leagueEndTime, isDemote);
        }
    }

    /// <summary>
    /// 保存联赛小组信息
    /// </summary>
    public void SaveLeagueGroupInfo(List<msg.CSGroupMember> members, int rank, int cup)
    {
        if (_leagueData != null)
        {
            _leagueData.SaveLeagueGroupInfo(members, rank, cup);
        }
    }

    /// <summary>
    /// 联赛模式下，如果更换联赛小组，或者受人挑战，需要重新加载
    /// </summary>
    public void NotifyLeagueChanged(bool isDemote, int rank)
    {
        if (_leagueData != null)
        {
            _leagueData.NotifyLeagueChanged(isDemote, rank);
        }
    }

    /// <summary>
    /// The getter falls back to false, and the setter is ignored, when there is no league storage.
    /// </summary>
    public bool IsLeagueGroupDemote
    {
        get
        {
            if (_leagueData != null)
            {
                return _leagueData.IsLeagueGroupDemote;
            }
            return false;
        }

        set
        {
            if (_leagueData != null)
            {
                _leagueData.IsLeagueGroupDemote = value;
            }
        }
    }

    public bool IsLeagueGroupRemote
    {
        get 
        {
            if (_leagueData != null)
            {
                return _leagueData.IsLeagueGroupRemote;
            }
            return false;
        }

        set 
        {
            if (_leagueData != null)
            {
                _leagueData.IsLeagueGroupRemote = value;
            }
        }
    }

    /// <summary>
    /// Returns null when there is no league storage.
    /// </summary>
    public LeagueUserGroupInfo LeagueUserGroupInfo
    {
        get
        {
            if (_leagueData != null)
            {
                return _leagueData.LeagueUserGroupInfo;
            }
            return null;
        }
    }

    /// <summary>
    /// 服务器通知玩家进入回放，玩家会收到联赛推送，弹出更新框
    /// 回放后台将该玩家调入联赛（强制你给我打）时，通知玩家刷新
    /// </summary>
    public void CheckLeagueRemote()
    {
        if (_leagueData != null)
        {
            _leagueData.CheckLeagueRemote();
        }
    }

    #endregion

    /// <summary>
    /// 是否需要重新再加载服务器数据
    /// </summary>
    /// <returns>need reloading or not</returns>
    public bool ShouldReloadData()
    {
        return _shouldReloadData;
    }

    /// <summary>
    /// Check if two informations satisfy the condition to reload data from server
    /// If so, set control flag to true.
    /// </summary>
    public void CheckAndSetReloadDataFlag()
    {
        // The flag is reset first, so it reflects only the current state. It stays false outside
        // operate mode or when there is no game.
        _shouldReloadData = false;

        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
        {
            if (_operationData != null)
            {
                // 研究升级时间到达，需要重新获取研究信息
                if (_operationData.ResearchUpgradeInfoList != null)
                {
                    for (int i = 0; i < _operationData.ResearchUpgradeInfoList.Count; i++)
                    {
                        ResearchUpgradeInfo upgradeInfo = _operationData.ResearchUpgradeInfoList[i];
                        // Any single research upgrade in progress is enough. The loop does not
                        // stop early, but further matches only set the same flag again.
                        if (upgradeInfo.researchInfo != null && upgradeInfo.researchInfo.IsUpgrading)
                        {
                            _shouldReloadData = true;
                        }
                    }
                }

                // 部队训练时间到达，需要重新获取部队信息
                if (_operationData.TransporterInfoList != null)
                {
                    for (int i = 0; i < _operationData.TransporterInfoList.Count; i++)
                    {
                        TransporterInfo transporterInfo = _operationData.TransporterInfoList[i];
                        // A transporter still in training also requires a reload; transporters
                        // without troop data are skipped.
                        if (transporterInfo.TroopData != null && transporterInfo.TroopData.IsTraining)
                        {
                            _shouldReloadData = true;
                        }
                    }
                }

                // 建造中或者升级中建筑的时间到达，需要重新获取建筑信息
                if (UnitDataAccessProxy.IsAnyBuildingCreatingOrUpgrading())
                {
                    // Building operations are checked through UnitDataAccessProxy rather than
                    // _operationData, but this check still runs only when the operation data
                    // exists.
                    _shouldReloadData = true;
                }
            }
        }
    }

    #region 道具相关

    //Get
    public List<PropInfo> GetBagPropInfoList(EPropType pType = EPropType.EP_None)
    {
        // EP_None returns the full prop list, and the four listed types return their own lists.
        // Any other type, or missing bag data, returns null.
        if (_playerBagData != null)
        {
            if (pType == EPropType.EP_None)
                return _playerBagData.PropList;
            else if (pType == EPropType.EP_Soul)
                return _playerBagData.SoulPropList;
            else if (pType == EPropType.EP_Book)
                return _playerBagData.BookPropList;
            else if (pType == EPropType.EP_Star)
                return _playerBagData.StarPropList;
            else if (pType == EPropType.EP_DisposableProp)
                return _playerBagData.DisposablePropList;
        }
        return null;
    }

    public void InitPropInfoList(msg.CSBagInfoRes bagInfo)
    {
        // Initial bag data notifies with true, while the later updates below notify with false.
        _playerBagData.InitializePropInfo(bagInfo);
        if (EventPlayerBagDataChanged != null)
        {
            EventPlayerBagDataChanged(true);
        }
    }

    public void UpdatePropInfoList(msg.CSBagUpdate bagInfo, bool isFromServer = true)
    {
        _playerBagData.UpdatePropInfo(bagInfo);
        // Callers can pass isFromServer false to update the bag without notifying listeners.
        if (EventPlayerBagDataChanged != null && isFromServer)
        {
            EventPlayerBagDataChanged(false);
        }
    }
    public void UpdateBagCurrency(int currency)
    {
        _playerBagData.UpdateBagCurrency(currency);
        if (EventPlayerBagDataChanged != null)
        {
            EventPlayerBagDataChanged(false);
        }
    }

    public void ModifyPropCount(int propID, int deltaCount)
    {
        // No bag event is raised for prop count changes made here.
        _playerBagData.ModifyPropCount(propID, deltaCount);
    }

    public int AddCurrency(int deltaCurrency)
    {
        // Returns the bag's currency value after the change.
        int currValue = _playerBagData.AddCurrency(deltaCurrency);
        if (EventPlayerBagDataChanged != null)
        {
            EventPlayerBagDataChanged(false);
        }
        return currValue;
    }
    #endregion 道具相关

    #region 商店

    public void UpdateMallInfo(List<msg.Commodity> commodityList, int refreshTime, int refreshNumCurDay)
    {
        _mallData.UpdateMallInfo(commodityList, refreshTime, refreshNumCurDay);
        if(EventMallDataChanged != null)
        {
            EventMallDataChanged(false);
        }
    }

    public msg.Commodity GetMallCommodity(int commodityIndex)
    {
        if(_mallData != null)
        {
            return _mallData.GetCommodity(commodityIndex);
        }
        return null;
    }

    /// <summary>
    /// -1 marks missing mall data, both for the refresh time and for the refresh count.
    /// </summary>
    public int GetMallNextRefreshTime()
    {
        if(_mallData != null)
        {
            return mallData.NextRefreshTime;
        }
        return -1;
    }

    public int GetMallRefreshTimes()
    {
        if (_mallData != null)
        {
            return mallData.RefreshNumCurDay;
        }
        return -1;
    }

    #endregion

    #region 战斗结果界面相关数据
    public void UpdateMatchResultData(List<int> starQuest)
    {
        _matchResultDataStorage.UnReachStarList = starQuest;
    }
    public List<int> GetMatchResultUnReachStarQuest()
    {
        return _matchResultDataStorage.UnReachStarList;
    }
    #endregion

    #region 小世界/镇魂曲

    public void UpdateMiniWorldLoadInfo(List<msg.MiniIsland> miniIslandData)
    {
        _miniWorldData.UpdateMiniWorldLoadInfo(miniIslandData);
    }

    /// <summary>
    /// Get NormalTraining Chapter Data
    /// </summary>
    /// <returns></returns>
    public List<NormalTrainingLevelInfo> GetNormalTrainingChapter()
    {
        if (_miniWorldData != null)
        {
            return _miniWorldData.NormalTrainingChapter;
        }

        return null;
    }

    /// <summary>
    /// Get EliteTraining Chapter Data
    /// </summary>
    /// <returns></returns>
    public List<EliteTrainingLevelInfo> GetEliteTrainingChapter()
    {
        if (_miniWorldData != null)
        {
            return _miniWorldData.EliteTrainingChapter;
        }

        return null;
    }

    /// <summary>
    /// 根据章节ID返回假勇士训练数据
    /// </summary>
    /// <param name="chapterID"></param>
    /// <returns></returns>
    public List<NormalTrainingLevelInfo> GetNormalLevelsByChapterID(int chapterID)
    {
        // Builds a new list of the normal levels whose chapter equals chapterID, in stored order.
        List<NormalTrainingLevelInfo> list = new List<NormalTrainingLevelInfo>();
        list.Clear();
        List<NormalTrainingLevelInfo> arry = GetNormalTrainingChapter();
        foreach (var p in arry)
        {
            if (p.normalChapter == chapterID)
            {
                list.Add(p);
            }
        }
        return list;
    }

    /// <summary>
    /// 根据章节ID返回真勇士训练数据
    /// </summary>
    /// <param name="chapterID"></param>
    /// <returns></returns>
    public List<EliteTrainingLevelInfo> GetEliteLevelsByChapterID(int chapterID)
    {
        // Builds a new list of the elite levels whose chapter equals chapterID, in stored order.
        List<EliteTrainingLevelInfo> list = new List<EliteTrainingLevelInfo>();
        list.Clear();
        List<EliteTrainingLevelInfo> arry = GetEliteTrainingChapter();
        foreach (var p in arry)
        {
            if (p.eliteChapter == chapterID)
            {
                list.Add(p);
            }
        }
        return list;
    }

    /// <summary>
    /// 根据关卡ID返回假勇士关卡掉落信息
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public List<DropItemsData> GetNormalLevelItemsByLevelID(int levelID)
    {
        // Returns the drop list of the first normal level with this island ID, or null if none
        // matches.
        List<NormalTrainingLevelInfo> arry = GetNormalTrainingChapter();
        for (int i = 0; i < arry.Count; i++)
        {
            NormalTrainingLevelInfo tempInfo = (NormalTrainingLevelInfo)arry[i];
            if (levelID == (tempInfo).islandID)
            {
                return tempInfo.dropNormalItemsDataList;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据关卡ID返回真勇士关卡掉落信息
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public List<DropItemsData> GetEliteLevelItemsByLevelID(int levelID)
    {
        List<EliteTrainingLevelInfo> arry = GetEliteTrainingChapter();
        for (int i = 0; i < arry.Count; i++)
        {
            EliteTrainingLevelInfo tempInfo = (EliteTrainingLevelInfo)arry[i];
            if (levelID == (tempInfo).islandID)
            {
                return tempInfo.dropEliteItemsDataList;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据关卡ID获取关卡体能消耗
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public int GetPhysicalCostByLevelID(int levelID)
    {
        //假勇士
        List<NormalTrainingLevelInfo> arry = GetNormalTrainingChapter();
        // Normal levels are searched first, so an island ID present in both lists gets the normal
        // cost. -1 means that no level matched.
        for (int i = 0; i < arry.Count; i++)
        {
            NormalTrainingLevelInfo tempInfo = (NormalTrainingLevelInfo)arry[i];
            if (levelID == (tempInfo).islandID)
            {
                return tempInfo.physicalCost;
            }
        }
        //真勇士
        List<EliteTrainingLevelInfo> ariy = GetEliteTrainingChapter();
        for (int i = 0; i < ariy.Count; i++)
        {
            EliteTrainingLevelInfo tempInfo = (EliteTrainingLevelInfo)ariy[i];
            if (levelID == (tempInfo).islandID)
            {
                return tempInfo.physicalCost;
            }
        }
        return -1;
    }

    /// <summary>
    /// 返回小世界是否可以启用
    /// </summary>
    /// <returns></returns>
    public bool EnableTraining()
    {
        // Always returns false; no state is consulted.
        return false;
    }

    /// <summary>
    /// Init Miniworld attack drop item list
    /// </summary>
    /// <param name="data"></param>
    public void InitAttackDropItemList(msg.CSMiniWorldAttackRes data)
    {
        if (_miniWorldData != null)
        {
            _miniWorldData.InitMiniWorldAttackDropItemList(data);
        }
    }

    /// <summary>
    /// Get the drop items showing in common prize list
    /// </summary>
    /// <returns></returns>
    public ItemListGetByAttackIsland GetDropItemsList()
    {
        if (_miniWorldData != null)
        {
            return _miniWorldData.GetItemDropList();
        }
        return null;
    }

    #endregion

    #region 体能

    /// <summary>
    /// Four overloads accept the different stamina messages and hand each one to the matching
    /// overload on _staminaData.
    /// </summary>
    public void UpdateStaminaData(msg.GetStaminaRes data)
    {
        if (_staminaData != null)
        {
            _staminaData.UpdateStaminaData(data);
        }
    }

    public void UpdateStaminaData(msg.BuyStaminaRes data)
    {
        if (_staminaData != null)
        {
            _staminaData.UpdateStaminaData(data);
        }
    }

    public void UpdateStaminaData(msg.StaminaLevelUpNotifyReq data)
    {
        if (_staminaData != null)
        {
            _staminaData.UpdateStaminaData(data);
        }
    }

    public void UpdateStaminaData(msg.CSStaminaUpdate data)
    {
        if (_staminaData != null)
        {
            _staminaData.UpdateStaminaData(data);
        }
    }

    /// <summary>
    /// Charges diamonds for a stamina purchase locally, then lets the stamina storage apply its own
    /// local update. The price is read for the buy count as it stands before that storage call.
    /// Example: 100 diamonds and a price of 20 for today's count give a new balance of 80.
    /// </summary>
    public void LocalRespose_UpdateStaminaData()
    {
        

            List<msg.CSTxResUpdate> update = new List<msg.CSTxResUpdate>();
            msg.CSTxResUpdate diamond = new msg.CSTxResUpdate();
            diamond.res_type = (int)EResourceType.Diamond;
            diamond.res_balance = _resourceData.GetResourceCount((int)EResourceType.Diamond) - GetDiamondPriceByBuyStaminaTimes(GetStaminaBuyTimesCurDay());
            update.Add(diamond);
            
            UpdateResource(update);
        
        _staminaData.LocalRespose_UpdateStaminaData();
    }

    /// <summary>
    /// 计算体能
    /// </summary>
    public void CalculateStamina()
    {
        _staminaData.CalculateStamina();
    }

    /// <summary>
    /// 获取体能
    /// </summary>
    /// <returns></returns>
    public int GetPlayerStamina()
    {
        return _staminaData.GetStamina();
    }

    public uint GetStaminaFullValue()
    {
        return _staminaData.GetStaminaFullValue();
    }

    public uint GetStaminaCanBuyMaxValue()
    {
        return _staminaData.GetStaminaCanBuyMaxValue();
    }

    public void CostStamina(int costNum)
    {
        _staminaData.CostStamina((int)costNum);
    }

    public uint GetStaminaLastCountTime()
    {
        return _staminaData.GetStaminaLastCountTime();
    }

    public int GetStaminaBuyTimesCurDay()
    {
        return _staminaData.GetStaminaBuyTimesCurDay();
    }

    public uint GetCountDownTime()
    {
        return _staminaData.GetCountDownTime();
    }

    public string GetCountDownTimeString()
    {
        return _staminaData.GetCountDownTimeString();
    }

    #endregion

    #region 体能购买
    public int GetDiamondPriceByBuyStaminaTimes(int times)
    {
        //时间已经到了凌晨，不用管体能剩余，直接算购买次数
        return _costDiamondBuyStaminaData.GetDiamondPriceByBuyStaminaTimes(times);
    }
    #endregion

    #region HeroInfo (UPDATE)
    /// <summary>
    /// HeroInfo的更新是由以下过程完成的，由服务器传来的信息对应地与客户端、配置表里的信息构建出为对应的HeroInfo
    /// 类也因此被分成了一个类。
    /// </summary>
    /// <param name="data">服务器传来的信息</param>
    public void InitAllOfficersInfo(msg.CSHeroInfoRes data)
    {
        if (_officerData != null)
        {
            // Only the heros field of the response is used. The ready event follows the load, so
            // listeners see complete data.
            _officerData.InitAllHeroData(data.heros);

            if (EventOfficerInfoReady != null)
            {
                EventOfficerInfoReady();
            }
        }
    }

    public void UpdateOneRecruitOfficer(msg.CSRecruitHeroRes data)
    {
        if (_officerData != null)
        {
            _officerData.UpdateOneRecruitOfficerData(data);
            if (EventRecruitOfficerSuccess != null)
            {
                EventRecruitOfficerSuccess();
            }
        }
    }

    /// <summary>
    /// Returns a fresh empty list when there is no officer storage.
    /// </summary>
    public List<HeroInfo> GetNewHeroInfoList()
    {
        if (_officerData != null)
        {
            return _officerData.HeroInfoList;
        }
        return new List<HeroInfo>();
    }

    public HeroInfo GetHeroInfoByID(int id)
    {
        if (_officerData != null)
        {
            return _officerData.GetHeroInfoByID(id);
        }
        return null;
    }
    /// <summary>
    /// An unknown hero ID is ignored.
    /// </summary>
    public void UpdateHeroTalentInfo(int heroID, int talentPos, int talentType, int newTalentLevel)
    {
        HeroInfo info = this.GetHeroInfoByID(heroID);
        if (info != null)
        {
            info.UpdateTalentInfo(talentPos, talentType, newTalentLevel);
        }
    }
    #endregion

    #region 抽奖

    /// <summary>
    /// 获得抽奖数据
    /// </summary>
    /// <param name="data"></param>
    public void GetLotteryHistoryInfo(msg.CSLotteryInfoRes data)
    {
        if (_lotteryData != null)
        {
            // The history is stored before the panel is opened, so the panel can read it.
            _lotteryData.GetLotteryHistoryInfo(data);
            //服务器请求完成，打开抽奖面板
            if (GUIManager.Instance.GUIModulesController != null)
            {
                GUIManager.Instance.GUIModulesController.OnShowLotteryPanel();
            }
        }
    }

    /// <summary>
    /// 获得抽奖结果
    /// </summary>
    /// <param name="data"></param>
    public void GetLotteryResult(msg.CSLotteryRes data)
    {
        if (_lotteryData != null)
        {
            // The order is: store the result, notify listeners, then deduct diamonds.
            _lotteryData.GetLotteryResult(data);
            //回调获得抽奖结果
            if (EventTryLotterySuccess != null)
            {
                EventTryLotterySuccess();
            }
            //扣钻石
            PayLotteryDiamondCost();
        }
    }

    /// <summary>
    /// 如果是钻石抽奖，扣除钻石
    /// </summary>
    public void PayLotteryDiamondCost()
    {
        // Only paid diamond draws cost anything; free draws and currency draws are skipped.
        if (lotteryData.isFree != LotteryDataStorage.IS_FREE && lotteryData.currencyOrDiamond != LotteryDataStorage.CURRENCY_LOTTERY)
        {
            // Single or ten draws select one of two fixed costs from LotteryDataStorage, and the
            // cost is subtracted from the current count to form the new balance.
            int cost = lotteryData.oneOrTen == LotteryDataStorage.TRY_ONCE ? LotteryDataStorage.DIAMOND_TRY_ONCE_COST : LotteryDataStorage.DIAMOND_TRY_TEN_TIMES_COST;
            List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
            msg.CSTxResUpdate diamondRes = new msg.CSTxResUpdate();
            diamondRes.res_type = (int)EResourceType.Diamond;
            diamondRes.res_balance = _resourceData.GetResourceCount((int)EResourceType.Diamond) - cost;
            updateResChange.Add(diamondRes);

            UpdateResource(updateResChange);
        }
    }

    #endregion

    #region 玩家帮助

    public List<PlayerHelpData> GetPlayerHelpDataListByType(EPlayerHelpType eHelpType)
    {
        // Filters the global help table by type into a new list. With no table the list is empty,
        // never null.
        List<PlayerHelpData> helpDataList = new List<PlayerHelpData>();
        if(LogicalData.GlobalPlayerHelpDatabase != null)
        {
            for(int i=0; i<LogicalData.GlobalPlayerHelpDatabase.Count; i++)
            {
                if (LogicalData.GlobalPlayerHelpDatabase[i].HelpType == (int)eHelpType)
                {
                    helpDataList.Add(LogicalData.GlobalPlayerHelpDatabase[i]);
                }
            }
        }
        return helpDataList;
    }

    public List<PlayerHelpData> GetPlayerHelpTipsDataList()
    {
        return GetPlayerHelpDataListByType(EPlayerHelpType.Tips);
    }

    public PlayerHelpData GetPlayerHelpStrongerTipsData()
    {
        // The list is never null because GetPlayerHelpDataListByType always builds one. The first
        // tip of type Stronger wins, and a miss is logged and returns null.
        List<PlayerHelpData> tipsList = GetPlayerHelpTipsDataList();
        if(tipsList != null)
        {
            for(int i=0; i<tipsList.Count; i++)
            {
                if (tipsList[i].TipsType == (int)ETipsType.Stronger)
                {
                    return tipsList[i];
                }
            }
        }

        WICore.InternalLog("GetPlayerHelpStrongerTipsData Failed , Check the Data File!");
        return null;
    }

    public PlayerHelpData GetPlayerHelpRicherTipsData()
    {
        // Same lookup as the Stronger tip, for the first Richer tip.
        List<PlayerHelpData> tipsList = GetPlayerHelpTipsDataList();
        if (tipsList != null)
        {
            for (int i = 0; i < tipsList.Count; i++)
            {
                if (tipsList[i].TipsType == (int)ETipsType.Richer)
                {
                    return tipsList[i];
                }
            }
        }

        WICore.InternalLog("GetPlayerHelpRicherTipsData Failed , Check the Data File!");
        return null;
    }

    public PlayerHelpData GetPlayerHelpHomeDefenceTipsData()
    {
        // Same lookup, for the first HomeDefence tip.
        List<PlayerHelpData> tipsList = GetPlayerHelpTipsDataList();
        if (tipsList != null)
        {
            for (int i = 0; i < tipsList.Count; i++)
            {
                if (tipsList[i].TipsType == (int)ETipsType.HomeDefence)
                {
                    return tipsList[i];
                }
            }
        }

        WICore.InternalLog("GetPlayerHelpHomeDefenceTipsData Failed , Check the Data File!");
        return null;
    }

    public PlayerHelpData GetPlayerHelpDiamondTipsData()
    {
        // Same lookup, for the first Diamond tip.
        List<PlayerHelpData> tipsList = GetPlayerHelpTipsDataList();
        if (tipsList != null)
        {
            for (int i = 0; i < tipsList.Count; i++)
            {
                if (tipsList[i].TipsType == (int)ETipsType.Diamond)
                {
                    return tipsList[i];
                }
            }
        }

        WICore.InternalLog("GetPlayerHelpDiamondTipsData Failed , Check the Data File!");
        return null;
    }

    public List<PlayerHelpData> GetPlayerHelpStrongerDataList()
    {
        return GetPlayerHelpDataListByType(EPlayerHelpType.Stronger);
    }

    public List<PlayerHelpData> GetPlayerHelpRicherDataList()
    {
        return GetPlayerHelpDataListByType(EPlayerHelpType.Richer);
    }

    public List<PlayerHelpData> GetPlayerHelpHomeDefenceDataList()
    {
        return GetPlayerHelpDataListByType(EPlayerHelpType.HomeDefence);
    }

    public List<PlayerHelpData> GetPlayerHelpDiamondDataList()
    {
        return GetPlayerHelpDataListByType(EPlayerHelpType.Diamond);
    }
    #endregion

    #region 战役录像

    /// <summary>
    /// 战役录像中获得钻石数量
    /// </summary>
    /// <param name="diamondCount">钻石数量</param>
    public void GetBattleLogDiamondReward(int diamondCount)
    {
        List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
        msg.CSTxResUpdate diamondRes = new msg.CSTxResUpdate();
        diamondRes.res_type = (int)EResourceType.Diamond;
        // Adds diamondCount to the current count and sends the sum as the new balance.
        diamondRes.res_balance = _resourceData.GetResourceCount((int)EResourceType.Diamond) + diamondCount;
        updateResChange.Add(diamondRes);
        UpdateResource(updateResChange);	
    }
    #endregion

    #region 给UI提供服务器和客户端更新数据信息
    /// <summary>
    /// Only relays the update type; no hero data is changed here.
    /// </summary>
    public void UpdateHeroInfo(CultivateUpdateType type)
    {
        if (EventUpdateHeroInfo != null)
        {
            EventUpdateHeroInfo(type);
        }
    }
    #endregion

    #region 扫荡
    //扫荡券单价
    public int GetSweepTicketPrice() {
        // Returns a fixed value; no config or server data is read.
        return 5;
    }

    /// <summary>
    /// 塞入扫荡掉落数据
    /// </summary>
    /// <param name="data">扫荡掉落数据</param>
    /// <param name="sweepIslandID">扫荡关卡ID</param>
    public void ParsePVEDropData(msg.PVEDrop data, int sweepIslandID)
    {
        if(_sweepDropData != null)
        {
            _sweepDropData.ParsePVEDropData(data, sweepIslandID);
        }
    }

    //更新钻石数量
    public void UpdateDiamondOnPVE(int diamondBalance)
    {
        List<msg.CSTxResUpdate> updateResChange = new List<msg.CSTxResUpdate>();
        msg.CSTxResUpdate diamondRes = new msg.CSTxResUpdate();
        diamondRes.res_type = (int)EResourceType.Diamond;
        // diamondBalance is taken as the final balance, not as an amount to add.
        diamondRes.res_balance = diamondBalance;
        updateResChange.Add(diamondRes);
        UpdateResource(updateResChange);
    }
    #endregion

    #region 共用功能
    /// <summary>
    /// 获取VsRecord英雄显示信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public HeroStatusInfo GetHeroStatusInfoById(int id)
    {
        if(_operationData != null)
        {
            // Linear scan that returns the first entry with this id, or null.
            for(int i= 0; i<_operationData.HeroStatusInfoList.Count; i++)
            {
                HeroStatusInfo info = _operationData.HeroStatusInfoList[i];
                if( info.id == id)
                {
                    return info;
                }
            }
        }
        return null;
    }
    #endregion

    #region 引导章节 抽奖流程改变
    /// <summary>
    /// 引导章节 抽奖流程改变 对引导章节需要的数据做存储 派发事件
    /// </summary>
    /// <param name="id">改变后的问卷id</param>
    public void SetCurSurveyID(int id)
    {
        if (_playerProfileData != null)
        {
            _playerProfileData.SetCurSurveyID(id);
        }

        // The ID is stored even when it is 0, but only a non-zero ID shows the survey button
        // through EventDispatchEvent.
        if (id != 0 && EventDispatchEvent != null)
        {
            GUISystemEventObject eObject = new GUISystemEventObject(GUISystemEventType.ShowSurveyButton);
            eObject.SetAdditionalData(id);
            EventDispatchEvent(eObject);
        }
    }

    public int GetCurSurveyID()
    {
        if (_playerProfileData != null)
        {
            return _playerProfileData.CurSurveyID;
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// 服务器确认战斗胜利
    /// </summary>
    public void VictoryOnServerNTF()
    {
        confirmMatchVictoryOnServer = true;
    }

    /// <summary>
    /// 返回是否已经触发服务器确认战斗胜利
    /// </summary>
    /// <returns></returns>
    public bool GetConfirmMatchVictoryOnServerResult()
    {
        return confirmMatchVictoryOnServer;
    }

    #region 新手引导派发事件
    public void OnDispatchEvent(GUISystemEventObject eventObject)
    {
        if(EventDispatchEvent != null)
        {
            EventDispatchEvent(eventObject);
        }
    }
    #endregion

    public int GetPlayerOwnDiamond()
    {
        // The diamond info type is first mapped to its resource type, and GetResource is then
        // called with true, as in IntializePlayerResource.
        return resourceData.GetResource(PlayerInfoItem.GetResourceTypeByInfoType(EPlayerInfoType.Diamond), true).Count;
    }
}
