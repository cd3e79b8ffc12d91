using UnityEngine;
using System;
using System.Collections.Generic;

#if UNUSED_DUPLICATE
public interface IMatchGUIEvents {
	void Init();
	void Reset();
	void RequireRetreat();
}
#endif

public class GUIManager : WISubsystem
{	
	public static readonly GUIManager Instance = new GUIManager();
	private GUIManager(){
		touchDelegateGroup = new TouchDelegateGroup(OnTouchStarted, OnTouchOngoing, OnTouchFinished);
	}

	public IMatchGUIEvents matchGUIEvents;
	public MatchBattleController MatchBattleController;
	public bool bShouldReloadWorldInfo = false;

	private bool isDuringWindowSwitching = false;
	private List<GUIWindowInfo> openWindowList = new List<GUIWindowInfo>();
	private List<GUIWindowInfo> pendingShowWindowList = new List<GUIWindowInfo>();
	public const int SortingOrder_MAX = 13;
	private int _currentMatchMapID = -1;
	private bool _currentMatchResultVictory = false;
	public bool currentMatchShowPopMenu = false;
	public int gotoMapId;

	protected TouchDelegateGroup touchDelegateGroup;
	public GUICallBackController guiCallBackController;

	/// <summary>
	/// The order matters. The window manager comes up before any controller, and subscriptions go
	/// last, so no event reaches a controller that has not been created.
	/// </summary>
	public override void Init() {
		isWorldMap = false;

		GUIWindowManager.Instance.Init();
		
		// Controllers assigned from outside are kept and only re-initialised, so Init after Reset
		// reuses the same objects.
		if(matchGUIEvents == null)
		{
			matchGUIEvents = new MatchGUIEvents();
		}
		matchGUIEvents.Init();
		
		InputManager.Instance.AddTouchHandler(EInputLayer.UIDebug, 0, touchDelegateGroup);
		
		if(SplashSceneGUILoader != null)
		{
			SplashSceneGUILoader.Init();
		}
		if(PlayerBaseSceneGUILoader != null)
		{
			PlayerBaseSceneGUILoader.Init();
		}
		if(WorldMapSceneGUILoader != null)
		{
			WorldMapSceneGUILoader.Init();
		}
		if(MatchBattleController == null)
		{
			MatchBattleController = new MatchBattleController();
		}
		MatchBattleController.Init();
		InitGUIFactory();

		OnlineClient.Instance.EventServerOperationFail += OnServerOperationFailed;
		DataManager.Instance.EventServerMaintainAnnouncementReceived += OnServerMaintainAnnouncementReceived;
		DataManager.Instance.EventNormalAnnouncementReceived += OnNormalAnnouncementReceived;

		LogicalGame.EventMatchStatusChanged += EventMatchStatusChanged;
        LogicalGame.EventSoldierGroupChangedHandler += NotifySoldierGroupChanged;

        DataManager.Instance.EventUpdateHeroInfo += NotifyHeroInfoChanged;
        DataManager.Instance.EventPlayerBagDataChanged += NotifyPlayerBagChanged;
        DataManager.Instance.EventMallDataChanged += NofifyMallInfoChanged;
        DataManager.Instance.EventDispatchEvent += DispatchEvent;
	}
	public override void Update() {
		
	}
	/// <summary>
	/// Reset mirrors Init but keeps the controller objects for the next Init. The soldier-group
	/// handler added in Init is not removed here.
	/// </summary>
	public override void Reset() {
		isWorldMap = false;

		matchGUIEvents.Reset();
		MatchBattleController.Reset();
		openWindowList.Clear();
		pendingShowWindowList.Clear();
		InputManager.Instance.RemoveTouchHandler(EInputLayer.UIDebug, touchDelegateGroup);
		
		if(SplashSceneGUILoader != null)
		{
			SplashSceneGUILoader.Reset();
		}
		if(PlayerBaseSceneGUILoader != null)
		{
			PlayerBaseSceneGUILoader.Reset();
		}
		if(WorldMapSceneGUILoader != null)
		{
			WorldMapSceneGUILoader.Reset();
		}
		if(GUIFactory != null)
		{
			GUIFactory.Reset();
		}
		if(GUICommonController != null)
		{
			GUICommonController.Reset();
		}
		if(guiCallBackController != null)
		{
			guiCallBackController.Reset();
		}
		if(GUIModulesController != null)
		{
			GUIModulesController.Reset();
		}
        if (GUINavigationController != null)
        {
            GUINavigationController.Reset();
        }
		if(GUIProfileController != null)
		{
			GUIProfileController.Reset();
		}
		if(GUIBattleController != null)
		{
			GUIBattleController.Reset();
		}
		if(GUIWorldController != null)
		{
			GUIWorldController.Reset();
		}
		if(GUIPlayerBaseController != null)
		{
			GUIPlayerBaseController.Reset();
		}

		if(GUILoginController != null)
		{
			GUILoginController.Reset();
		}
		if(GUIActivityController != null)
		{
			GUIActivityController.Reset();
		}
		
		GUIWindowManager.Instance.Reset();	

		OnlineClient.Instance.EventServerOperationFail -= OnServerOperationFailed;
		DataManager.Instance.EventServerMaintainAnnouncementReceived -= OnServerMaintainAnnouncementReceived;
		DataManager.Instance.EventNormalAnnouncementReceived -= OnNormalAnnouncementReceived;

		LogicalGame.EventMatchStatusChanged -= EventMatchStatusChanged;

        DataManager.Instance.EventUpdateHeroInfo -= NotifyHeroInfoChanged;
        DataManager.Instance.EventPlayerBagDataChanged -= NotifyPlayerBagChanged;
        DataManager.Instance.EventMallDataChanged -= NofifyMallInfoChanged;

        DataManager.Instance.EventDispatchEvent -= DispatchEvent;
	}
	/// <summary>
	/// Windows are closed after the controllers shut down, and match state is cleared so a later
	/// start begins fresh.
	/// </summary>
	public override void Shutdown() {
		if(SplashSceneGUILoader != null)
		{
			SplashSceneGUILoader.Shutdown();
		}
		if(PlayerBaseSceneGUILoader != null)
		{
			PlayerBaseSceneGUILoader.Shutdown();
		}
		if(WorldMapSceneGUILoader != null)
		{
			WorldMapSceneGUILoader.Shutdown();
		}
		if(MatchBattleController != null)
		{
			MatchBattleController.Shutdown();
		}
		
		if(GUIFactory != null)
		{
			GUIFactory.Shutdown();
		}
		if(GUICommonController != null)
		{
			GUICommonController.Shutdown();
		}
		if(guiCallBackController != null)
		{
			guiCallBackController.Shutdown();
		}
		if(GUIModulesController != null)
		{
			GUIModulesController.Shutdown();
		}
        if (GUINavigationController != null)
        {
            GUINavigationController.Shutdown();
        }
		if(GUIProfileController != null)
		{
			GUIProfileController.Shutdown();
		}
		if(GUIBattleController != null)
		{
			GUIBattleController.Shutdown();
		}
		if(GUIWorldController != null)
		{
			GUIWorldController.Shutdown();
		}
		if(GUIPlayerBaseController != null)
		{
			GUIPlayerBaseController.Shutdown();
		}
		if(GUILoginController != null)
		{
			GUILoginController.Shutdown();
		}
		if(GUIActivityController != null)
		{
			GUIActivityController.Shutdown();
		}

        CloseAllWindows();
        openWindowList.Clear();
        pendingShowWindowList.Clear();
        currentMatchMapID = -1;
        currentMatchResultVictory = false;
		currentMatchShowPopMenu = false;
		endlessLevelScale = false;
		LevelsPanelContent.cacheWorldMapObjects.Clear();

		GUIWindowManager.Instance.Shutdown();
        // Resetting the kind makes the next match create a new battle controller.
        curBattleType = BattleControllerType.BCT_NONE;

		OnlineClient.Instance.EventServerOperationFail -= OnServerOperationFailed;
		DataManager.Instance.EventServerMaintainAnnouncementReceived -= OnServerMaintainAnnouncementReceived;
		DataManager.Instance.EventNormalAnnouncementReceived -= OnNormalAnnouncementReceived;

		LogicalGame.EventMatchStatusChanged -= EventMatchStatusChanged;
	}
	
	public void DispatchEvent(GUISystemEventObject e) {
		if(SplashSceneGUILoader != null)
		{
			SplashSceneGUILoader.DispatchEvent(e);
		}
		if(PlayerBaseSceneGUILoader != null)
		{
			PlayerBaseSceneGUILoader.DispatchEvent(e);
		}
		if(WorldMapSceneGUILoader != null)
		{
			WorldMapSceneGUILoader.DispatchEvent(e);
		}
		
		if (GUIBattleController != null)
		{
			// Battle UI gets no events while operating the player base, the same case
			// EventMatchStatusChanged ignores.
			if(LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate || CurrentSceneType != ESceneType.PlayerBase)
			{
				GUIBattleController.DispatchEvent(e);	
			}
		}
		if(GUIFactory != null)
		{
			GUIFactory.DispatchEvent(e);
		}
		if(GUICommonController != null)
		{
			GUICommonController.DispatchEvent(e);
		}
		if(guiCallBackController != null)
		{
			guiCallBackController.DispatchEvent(e);
		}
		if(GUIModulesController != null)
		{
			GUIModulesController.DispatchEvent(e);
		}
        if (GUINavigationController != null)
        {
            GUINavigationController.DispatchEvent(e);
        }
		if(GUIProfileController != null)
		{
			GUIProfileController.DispatchEvent(e);
		}

		if(GUIWorldController != null)
		{
			GUIWorldController.DispatchEvent(e);
		}

		if(GUIPlayerBaseController != null)
		{
			GUIPlayerBaseController.DispatchEvent(e);
		}
		if(GUILoginController != null)
		{
			GUILoginController.DispatchEvent(e);
		}
		if(GUIActivityController != null)
		{
			GUIActivityController.DispatchEvent(e);
		}
	}
	
	
	protected void InitGUIFactory()
	{
		if(GUIFactory == null)
		{
			GUIFactory = new GUIFactory();
		}
		GUIFactory.Init();

		if(GUICommonController == null)
		{
			GUICommonController = new GUICommonController();
		}
        GUICommonController.Init();

		if(guiCallBackController == null)
		{
			guiCallBackController = new GUICallBackController();
		}
		guiCallBackController.Init();
		
		if(GUIModulesController == null)
		{
			GUIModulesController = new GUIModulesController();
		}
		GUIModulesController.Init();

        if (GUINavigationController == null)
        {
            GUINavigationController = new GUINavigationController();
        }
        GUINavigationController.Init();
		
		if(GUIProfileController == null)
		{
			GUIProfileController = new GUIProfileController();
		}
		GUIProfileController.Init();
		
		if(GUIWorldController == null)
		{
			GUIWorldController = new GUIWorldController();
		}
		GUIWorldController.Init();
		
		if(GUIPlayerBaseController == null)
		{
			GUIPlayerBaseController = new GUIPlayerBaseController();
		}
		GUIPlayerBaseController.Init();
		
		if(GUILoginController == null)
		{
			GUILoginController = new GUILoginController();
		}
		GUILoginController.Init();
		
		if(GUIActivityController == null)
		{
			GUIActivityController = new GUIActivityController();
		}
		GUIActivityController.Init();
	}
	public GUICommonController GUICommonController;
	public GUIModulesController GUIModulesController;
    public GUINavigationController GUINavigationController;
	public GUIProfileController GUIProfileController;

    /// <summary>
    /// OnWorldMapStart's flag overrides the loaded level index. Indices 1 and 4 both map to
    /// PlayerBase, and any unlisted index yields None.
    /// </summary>
    public ESceneType CurrentSceneType
    {
        get
        {
            ESceneType result = ESceneType.None;
            if (isWorldMap)
            {
                result = ESceneType.WorldMap;  
            }
            else
            {
                int current_level_index = Application.loadedLevel;
                switch (current_level_index)
                {
                    case 1:
                    case 4:
                        result = ESceneType.PlayerBase;
                        break;
                    case 0:
                        result = ESceneType.Splash;
                        break;
                    case 2:
                        result = ESceneType.WorldMap;
                        break;
                    case 3:
                        result = ESceneType.Match;
                        break;
                }
            }
            return result;
        }
    }

    public enum BattleControllerType
    {
        BCT_NONE = 0,
        BCT_ATTACK,
        BCT_DEFENCE,
        BCT_REPLAY,
        BCT_OUTPOST,
    }
    private BattleControllerType curBattleType = BattleControllerType.BCT_NONE;
    /// <summary>
    /// Order decides precedence. Replay wins over Defence, and Defence wins over Operate in a match
    /// scene. Everything else is treated as an attack.
    /// </summary>
    private BattleControllerType GetBattleControllerType()
    {
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay) {
            return BattleControllerType.BCT_REPLAY;
        }
        else if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            return BattleControllerType.BCT_DEFENCE;
        }
        else if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate && CurrentSceneType == ESceneType.Match)
        {
            return BattleControllerType.BCT_OUTPOST;
        }
        return BattleControllerType.BCT_ATTACK;
    }

    private void CreateBattleController()
    {
        BattleControllerType newBattleType = GetBattleControllerType();
        // The controller is reused while the battle kind stays the same and a new one is made only
        // when it changes. The old instance is dropped without Reset or Shutdown here.
        if (curBattleType == newBattleType && GUIBattleController != null)
        {
            return;
        }
        curBattleType = newBattleType;
        switch (curBattleType)
        {
            case BattleControllerType.BCT_ATTACK:
                GUIBattleController = new GUIBattleAttackController();
                break;
            case BattleControllerType.BCT_DEFENCE:
                GUIBattleController = new GUIBattleDefenceController();
                break;
            case BattleControllerType.BCT_REPLAY:
                GUIBattleController = new GUIBattleReplayController();
                break;
            case BattleControllerType.BCT_OUTPOST:
                GUIBattleController = new GUIOutpostController();
                break;
        }
    }

    /// <summary>
    /// The cast is valid only while the current kind is attack. Otherwise it logs a warning and
    /// returns null, which callers must handle.
    /// </summary>
    public GUIBattleAttackController GetGUIBattleAttackController()
    {
        if (curBattleType == BattleControllerType.BCT_ATTACK)
        {
            return (GUIBattleAttackController)GUIBattleController;
        }
        WICore.InternalWarning("GUIManager: GetCurBattleController Failed");
        return null;
    }

	public GUIBattleController GUIBattleController;
	public GUIWorldController GUIWorldController;
	public GUIPlayerBaseController GUIPlayerBaseController;
    public GUILoginController GUILoginController;
    public GUIActivityController GUIActivityController;

    private void EventMatchStatusChanged(EMatchStatus status)
    {
        // Skipped with no game mode, and in Operate mode on the player base, where the base GUI
        // owns the screen instead of a battle controller.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.None || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate && CurrentSceneType == ESceneType.PlayerBase)
        {
            return;
        }

        // Scout and pre-battle both call Init and create their UIs again on the controller, which
        // may be reused. The retreat and end states only retag the existing controller, so they
        // assume a scout or pre-battle state came first.
        if (status == EMatchStatus.NotBattle)   //侦查状态
        {
            CreateBattleController();
            GUIBattleController.Init();
            GUIBattleController.guiBattleType = global::GUIBattleController.GUIBattle_Type.GT_SCOUT;
            GUIBattleController.CreateUIsInScout();
            GUIBattleController.ShowInScout();
        }
        else if (status == EMatchStatus.BeforeBattle)   //战斗前的调兵状态
        {
            CreateBattleController();
            GUIBattleController.Init();
            GUIBattleController.guiBattleType = global::GUIBattleController.GUIBattle_Type.GT_ATTACK;
            GUIBattleController.CreateUIsInAttack();
            GUIBattleController.ShowInAttack();
        }
        else if (status == EMatchStatus.Retreating)
        {
            GUIBattleController.guiBattleType = global::GUIBattleController.GUIBattle_Type.GT_END;
            //撤退状态引起GroupTroop数据发生改变的同步通知
            Instance.NotifyInfoChanged(GUISystemEventType.UpdateSoldierGroup);
        }
        else if (status == EMatchStatus.BattleEnded)
        {
            GUIBattleController.guiBattleType = global::GUIBattleController.GUIBattle_Type.GT_END;
        }
        // Every status change reaches the controller's UIs, including states with no branch above.
        if (GUIBattleController != null)
        {
            GUIBattleController.MatchStateChangedOnUIs(status);
        }
    }

    private void NotifySoldierGroupChanged()
    {
        Instance.NotifyInfoChanged(GUISystemEventType.UpdateSoldierGroup);
    }

    #region SceneGUILoader

	public SplashSceneGUILoader SplashSceneGUILoader { get; set; }
	public PlayerBaseSceneGUILoader PlayerBaseSceneGUILoader { get; set; }
	public WorldMapSceneGUILoader WorldMapSceneGUILoader { get; set; }
    #endregion

    #region GUIFactory
	public GUIFactory GUIFactory { get; set; }
    #endregion

    #region MatchBattleLogic
    public void RequireRetreat()
    {
        matchGUIEvents.RequireRetreat();
    }
	public int currentMatchMapID{
		get{ return _currentMatchMapID;}
		set{_currentMatchMapID = value;}
		}

	public bool currentMatchResultVictory{
		get{return _currentMatchResultVictory;}
		set{_currentMatchResultVictory = value;}
	}

    #endregion

    #region ASGConvention

	CameraController cameraController;
	private bool _endlessLevelScale = false;
	public CameraController GetCurrentCameraController()
    {
		// The camera controller is cached after the first lookup and returns null until a main
		// camera exists. A cached controller is not looked up again after scene changes.
		if(cameraController == null)
		{
			if(Camera.main == null)
			{
				return null;
			}

			GameObject go = NGUITools.GetRoot(Camera.main.gameObject);
			if(go != null){
				cameraController = go.GetComponentInChildren<CameraController>();
			}
		}
        return cameraController;
    }

    public GameObject GetNGUIRoot()
    {
        GameObject result = null;
        if (UICamera.mainCamera != null)
            result = NGUITools.GetRoot(UICamera.mainCamera.gameObject);
        return result;
    }

    #endregion

    private bool OnTouchStarted(UnifiedTouch touch)
    {
        return false;
    }

    private void OnTouchOngoing()
    {

    }

    private void OnTouchFinished(UnifiedTouch touch)
    {

    }

	public GameObject AddResourcePrefab(GameObject parentObject, string prefabName)
	{
		// parentObject is not used, so the instance is created at the origin with no parent,
		// unlike AddResourcePrefabToNGUI.
		GameObject gameObj = UnityEngine.Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;

        if (gameObj != null)
        {
        }
        else
        {
            WICore.GeneralError(string.Format("jdoe: no gameobject at path {0} found!", prefabName));
        }
		return gameObj;
	}

    public GameObject AddResourcePrefabToNGUI(GameObject parentObject, string prefabName)
    {
        GameObject gameObj = NGUITools.AddChild(parentObject, Resources.Load(prefabName, typeof(GameObject)) as GameObject);

        if (gameObj != null)
        {
        }
        else
        {
            WICore.GeneralError(string.Format("jdoe: no gameobject at path {0} found!", prefabName));
        }
        return gameObj;
    }

    //===========================================================================
    //        Window management functions for window event control
    //===========================================================================
    #region Window management

    public bool IsWindowOpened(GUIWindow window)
    {
        if (window != null && window.gameObject.activeInHierarchy)
        {
            for (int i = 0; i < openWindowList.Count; ++i)
            {
                if (openWindowList[i].window == window)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CheckDelayShowWindow(GUIWindow window, GameObject parameter, EGUIWindowPriority priority, EGUIWindowShowMode mode)
    {
        bool delayShowWindow = false;
        // Entries for destroyed or deactivated windows are purged first, so a window that closed
        // without calling RemoveOpenWindow cannot block new ones by its priority.
        ClearInactiveWindowInOpenWindowList();
        if (window != null && mode == EGUIWindowShowMode.Exclusive)
        {
            EGUIWindowPriority curhighestPriority = GetCurrentOpenWindowPriority();
            // Equal priority also waits. A new Normal window shows at once only when it is
            // strictly above every active Normal window. Float windows never reach this branch and
            // are never delayed.
            if (curhighestPriority >= priority)  //新打开的东西不高于所有已经打开的东西，稍后再打开
            {
                // A window that is already open is not queued again. It returns false and is shown
                // again with its new parameters.
                if (!IsWindowOpened(window))
                {
                    GUIWindowInfo info = pendingShowWindowList.Find((GUIWindowInfo winInfo) =>
                    {
                        return winInfo.window == window;
                    });

                    // A window already pending keeps its place in the queue and only takes the
                    // newest parameter, priority and mode, so it has a single entry.
                    if (info != null)
                    {
                        info.relatedGameObject = parameter;
                        info.priority = priority;
                        info.mode = mode;
                    }
                    else
                    {
                        WICore.GeneralLog(string.Format("[Cat] Window {0} is added into the pending show list", window.name));
                        GUIWindowInfo itemInfo = CommonObjectPool.SpawnObject<GUIWindowInfo>();
                        itemInfo.SetInfo(window, parameter, priority, mode);
                        pendingShowWindowList.Add(itemInfo);                      
                    }
                    delayShowWindow = true;
                }
            }
            else  //绝对比任何一个已经打开的窗口高，那么关闭所有已打开的窗口，先打开此窗口
            {
                // Marks a bulk close so RemoveOpenWindow, reached through Hide, neither shows
                // pending windows nor destroys the window mid-loop. Clearing it afterwards lets
                // the next close resume both.
                isDuringWindowSwitching = true;
                // Each active head entry is queued at the front of the pending list and hidden.
                // The loop relies on Hide ending in RemoveOpenWindow to drop that entry, otherwise
                // it never advances. Inactive or null entries are recycled and removed here
                // directly.
                while (openWindowList.Count > 0)
                {
                    if (openWindowList[0].window != null && openWindowList[0].window.gameObject.activeInHierarchy)
                    {
                        GUIWindowInfo infoRemoved = openWindowList[0];
                        WICore.GeneralLog(string.Format("[Cat] Window {0} is added into the pending show list", infoRemoved.window.name));
                        GUIWindowInfo info = CommonObjectPool.SpawnObject<GUIWindowInfo>();
                        info.SetInfo(infoRemoved.window, infoRemoved.relatedGameObject, infoRemoved.priority, infoRemoved.mode);
                        // Inserting at index 0 puts displaced windows ahead of anything already
                        // pending, so they are restored first once the higher window closes. With
                        // open windows A then B, the pending list becomes B, A, older entries.
                        pendingShowWindowList.Insert(0, info);

                        infoRemoved.window.Hide(EWindowCloseType.Close);
                    }
                    else
                    {
                        CommonObjectPool.RecycleObject(openWindowList[0]);
                        openWindowList.RemoveAt(0);
                    }
                }
                isDuringWindowSwitching = false;
            }
        }
        // A delayed window is activated once when not yet initialized, then deactivated, so it is
        // set up but stays hidden until CheckShowPendingWindow shows it.
        if(delayShowWindow)
        {
			if(!window.HasInitialized)
			{
				window.gameObject.SetActive(true);
			}
            window.gameObject.SetActive(false);
        }
        return delayShowWindow;
    }

    private void ShowWindow(GUIWindowInfo info)
    {
        if (info != null && info.window != null)
        {
            info.window.Show(info.relatedGameObject, info.priority, info.mode);
            UIGrid[] grids = info.window.GetComponentsInChildren<UIGrid>();
            if (grids != null && grids.Length > 0)
            {
                for (int i = 0; i < grids.Length; ++i)
                {
                    grids[i].Reposition();
                }
            }
        }
    }

    /// <summary>
    /// Runs only when no open window is active. Float windows at the head all show, but at most one
    /// Normal window shows per call, and the first Normal after it stops the loop. Later Normal
    /// windows wait until that one closes and RemoveOpenWindow calls this again.
    /// </summary>
    public void CheckShowPendingWindow()
    {
        if (IsAnyWindowOpened())
        {
            return;
        }
        bool hasNormalWindow = false;
        if (pendingShowWindowList.Count > 0)
        {
            while (pendingShowWindowList.Count > 0)
            {
                // The head is removed before ShowWindow, because showing can reach AddOpenWindow
                // and other window calls that read this list.
                GUIWindowInfo info = pendingShowWindowList[0];
                if (info.mode == EGUIWindowShowMode.Float)
                {
                    WICore.GeneralLog(string.Format("[Cat] CheckShowPendingWindow. Window {0} will be shown", info.window.name));
                    pendingShowWindowList.RemoveAt(0);
                    ShowWindow(info);
                    // The info is recycled after ShowWindow has used its fields. Recycling first
                    // would hand a pooled object back while it is still being read.
                    CommonObjectPool.RecycleObject(info);
                }
                else
                {
                    if (!hasNormalWindow)
                    {
                        WICore.GeneralLog(string.Format("[Cat] CheckShowPendingWindow. Window {0} will be shown", info.window.name));
                        hasNormalWindow = true;
                        pendingShowWindowList.RemoveAt(0);
                        ShowWindow(info);
                        CommonObjectPool.RecycleObject(info);

                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    public void AddOpenWindow(GUIWindow window, GameObject parameter, EGUIWindowPriority priority, EGUIWindowShowMode mode)
    {
        GUIWindowInfo winInfo = openWindowList.Find((GUIWindowInfo info) =>
        {
            return info.window == window;
        });

        if (winInfo == null)
        {
            GUIWindowInfo info = CommonObjectPool.SpawnObject<GUIWindowInfo>();
            info.SetInfo(window, parameter, priority, mode);
            //float show window always put on the top of the open window list, so check -> high next normal -> the order of new opened widow. 

            if (mode == EGUIWindowShowMode.Float)
            {
                // Float windows go to the front and Normal windows to the back, so the list holds
                // Floats first and then Normal windows in opening order. CheckDelayShowWindow's
                // bulk close queues them in that order.
                openWindowList.Insert(0, info);
            }
            else
            {
                openWindowList.Add(info);
            }
            // The tutorial is told only on the first open. A repeat open only refreshes the stored
            // parameters.
            MonoBehaviourSingleton<TutorialManager>.Instance.EventWindowOpened(window);
        }
        else
        {
            winInfo.relatedGameObject = parameter;
            winInfo.priority = priority;
            winInfo.mode = mode;
        }
    }

    public void RemoveOpenWindow(GUIWindow window)
    {
        GUIWindowInfo winInfo = openWindowList.Find((GUIWindowInfo info) =>
        {
            return info.window == window;
        });

        if (winInfo != null)
        {
            openWindowList.Remove(winInfo);
            CommonObjectPool.RecycleObject(winInfo);
        }
        // Removal can leave stale entries from windows deactivated without notice. Purging them
        // before CheckShowPendingWindow keeps IsAnyWindowOpened from blocking the queue.
        ClearInactiveWindowInOpenWindowList();
        if (!isDuringWindowSwitching)
        {
            CheckShowPendingWindow();
        }

        MonoBehaviourSingleton<TutorialManager>.Instance.EventWindowClosed(window);

        // Destroying is skipped during a bulk switch, because the hidden windows were just queued
        // in the pending list and must survive to be shown again.
        if (!isDuringWindowSwitching)
        {
            GUIWindowManager.Instance.CheckDestroyWindow(window);
        }
    }

    /// <summary>
    /// Only active Normal windows count, so Float overlays never make a new window wait. With
    /// nothing open the result is None.
    /// </summary>
    private EGUIWindowPriority GetCurrentOpenWindowPriority()
    {
        EGUIWindowPriority result = EGUIWindowPriority.None;
        for (int i = 0; i < openWindowList.Count; ++i) 
        {
            if (openWindowList[i].window != null && openWindowList[i].window.gameObject.activeInHierarchy)
            {
                if (openWindowList[i].mode == EGUIWindowShowMode.Exclusive && openWindowList[i].priority > result)
                {
                    result = openWindowList[i].priority;
                }
            }
        }
        return result;
    }

    public bool IsAnyWindowOpened()
    {
        if (openWindowList != null)
        {
            for (int i = 0; i < openWindowList.Count; ++i)
            {
                if (openWindowList[i].window != null && openWindowList[i].window.gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public GUIWindow GetOpenedWindow(EAssetTypeID wndAssetTypeID)
    {
        for (int i = 0; openWindowList != null && i < openWindowList.Count; ++i)
        {
            if (openWindowList[i].window != null && 
                openWindowList[i].window.AssetTypeID == wndAssetTypeID)
            {
                return openWindowList[i].window;
            }
        }

        return null;
    }

    private void ClearInactiveWindowInOpenWindowList()
    {
        // A new list is built instead of removing in place, so the indices do not shift. Dropped
        // entries go back to the pool.
        List<GUIWindowInfo> infoList = new List<GUIWindowInfo>();
        for (int i = 0; i < openWindowList.Count; ++i)
        {
            if (openWindowList[i].window != null && openWindowList[i].window.gameObject.activeInHierarchy)
            {
                infoList.Add(openWindowList[i]);
            }
            else
            {
                CommonObjectPool.RecycleObject(openWindowList[i]);
            }
        }
        openWindowList = infoList;
    }

    public void CloseAllWindows()
    {
        for (int i = 0; i < pendingShowWindowList.Count; ++i)
        {
            CommonObjectPool.RecycleObject(pendingShowWindowList[i]);
        }
        pendingShowWindowList.Clear();

        // Hide normally removes the entry through RemoveOpenWindow. The explicit Remove handles
        // inactive or null entries, which would otherwise loop forever. Those entries are removed
        // but not returned to the pool.
        while (openWindowList.Count > 0)
        {
            GUIWindowInfo info = openWindowList[0];
            if (info != null && info.window != null && info.window.gameObject.activeInHierarchy)
            {
                info.window.Hide(EWindowCloseType.Close);
            }
            if (openWindowList.Contains(info))
            {
                openWindowList.Remove(info);
            }
        }
    }
    #endregion

	//===========================================================================
	//	LevelsPanelContent
	//===========================================================================
	#region LevelsPanelContent
	public bool endlessLevelScale{
		get{ return _endlessLevelScale; }
		set{ _endlessLevelScale = value; }
	}
	#endregion
	
	private void OnServerOperationFailed(string failedTips)
	{		
		GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.ShowErrorTips);
		e.SetAdditionalData(failedTips);
		this.DispatchEvent(e);		
	}

	private void OnServerMaintainAnnouncementReceived(string content)
	{		
		GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.ShowServerMaintainAnnouncement);
		e.SetAdditionalData(content);
		this.DispatchEvent(e);		
	}

	private void OnNormalAnnouncementReceived()
	{		
		GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.NormalAnnouncementRecived);		
		this.DispatchEvent(e);		
	}

	#region External notification for information changed
	public void NotifyTransporterInfoChanged(bool isTroopDataChanged = false)
	{
		GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.TransporterInfoChanged);
		e.SetAdditionalData(isTroopDataChanged);
		this.DispatchEvent(e);
	}

    public void NotifySelectedUnitChanged()
    {
        GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.SelectedUnitChanged);
        this.DispatchEvent(e);
    }
	
    public void NotifyBuildingUpgradeFinished(int buildingType)
    {
        GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.BuildingUpgradeFinished);
        e.SetAdditionalData(buildingType);
        this.DispatchEvent(e);
    }

    public void NotifyPlayerBagChanged(bool isInitialize = false)
    {
        GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.UpdatePlayerBag);
        e.SetAdditionalData(isInitialize);
        this.DispatchEvent(e);
    }

    private void NofifyMallInfoChanged(bool isInitialize = false)
    {
        GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.UpdateMallInfo);
        e.SetAdditionalData(isInitialize);
        this.DispatchEvent(e);
    }

    public void NotifyHeroInfoChanged(DataManager.CultivateUpdateType type)
    {
        if (type == DataManager.CultivateUpdateType.heroLevel)
        {
            NotifyHeroLevelInfoChanged();
        }
        else if(type == DataManager.CultivateUpdateType.heroStar)
        {
            NotifyHeroStarInfoChanged();
        }
    }

    public void NotifyHeroLevelInfoChanged()
    {
        GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.UpdateHeroLevelInfo);
        this.DispatchEvent(e);
    }

    public void NotifyHeroStarInfoChanged()
    {
        GUISystemEventObject e = new GUISystemEventObject(GUISystemEventType.UpdateHeroStarInfo);
        this.DispatchEvent(e);
    }

	public void NotifyInfoChanged(GUISystemEventType changedType)
	{
		GUISystemEventObject e = new GUISystemEventObject(changedType);
		this.DispatchEvent(e);
	}

    #endregion

    private bool isWorldMap = false;


    public void OnWorldMapStart()
    {
        isWorldMap = true;
        // Entering the world map creates or re-initialises every controller and flags the scene so
        // CurrentSceneType reports WorldMap.
        InitGUIFactory();
    }

    #region Friend battle
    public bool IsFriendBattle()
    {
        // A friend battle is the friend-battle map when it is not a revenge match.
        return LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE && !GUIManager.Instance.MatchBattleController.IsRevengable;
    }
    #endregion

	#region Record Battle video player
	private bool watchedBattleVideoFromHome = false;
	public bool WatchedBattleVideoFromHome{
		get{ return watchedBattleVideoFromHome; }
		set{ watchedBattleVideoFromHome = value; }
	}

	private bool watchedBattleVideoFromFriendsChannel = false;
	public bool WatchedBattleVideoFromFriendsChannel{
		get{ return watchedBattleVideoFromFriendsChannel; }
		set{ watchedBattleVideoFromFriendsChannel = value; }
	}
	#endregion
}
