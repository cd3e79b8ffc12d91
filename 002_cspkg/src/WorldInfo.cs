/*
 * Runs the game's per-scene startup and main loop from a Unity component. Awake sets up crash
 * monitoring, the TSS SDK, the platform type, the frame rate and logging, and hooks seven handlers
 * onto LogicalWorld events; OnDestroy removes the same seven. Start initialises GameClient and
 * LogicalWorld, then picks how to load map data from the loaded scene name. Update feeds time to
 * GameClient, reports TSS data, runs the client tick and watches for a lost connection or input
 * mute, while FixedUpdate gates the LogicalWorld tick by real time. LogicalWorld calls back into
 * this component for resets, shutdown and level loads, and the pause and quit callbacks handle
 * background state, logs and notifications.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

public class WorldInfo : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives each scene's WorldInfo instance; Awake runs TssSdkInit only on the
    /// first instance in the process.
    /// </summary>
    public static bool IsTssInitialized = false;
    /// <summary>
    /// Game time of the last successful TSS report. Update compares it with Time.time and moves it
    /// forward only when a report is actually sent.
    /// </summary>
    public static TssSdtFloat lastTimeOfReportingTssData;
    /// <summary>
    /// Filled once per Awake from SystemInfo and kept static, so it can be read without a WorldInfo
    /// instance.
    /// </summary>
    public static String deviceUniqueIdentifier = null;
    
    /// <summary>
    /// Real time (Time.realtimeSinceStartup) of the last LogicalWorld tick. FixedUpdate uses it to
    /// space ticks and resets it on every tick.
    /// </summary>
    protected float lastTickTime = 0.0f;
    /// <summary>
    /// Set only by EventShutdown, so that OnApplicationQuit does not shut down OnlineClient a
    /// second time.
    /// </summary>
    protected bool executedLogicalShutdown = false; 
    /// <summary>
    /// Per instance, so each scene's WorldInfo shows at most one connection-lost or auto-disconnect
    /// dialog.
    /// </summary>
    protected bool hasRestartDialogPrompted = false;
    /// <summary>
    /// Holds the most recent async scene load started by the coroutines below. It keeps pointing at
    /// that operation after it is done, until the next load replaces it.
    /// </summary>
    public static AsyncOperation LoadingAsyncOp;
    /// <summary>
    /// Copied into ClientObjectPool in Start, before GameClient.Init runs.
    /// </summary>
    public bool enableObjectPool = false;

    void Awake()
    {
        WICrashMonitor.Instance.Init();
        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo Awake at {0} at {1}", Application.loadedLevelName, Time.realtimeSinceStartup));
        if (!IsTssInitialized)
        {
            // The init argument is passed through as given.
            TssSdk.TssSdkInit(2034);
            // Seeding with the current time makes the first report wait the full interval in
            // Update instead of firing on the first frame.
            lastTimeOfReportingTssData = Time.time;
            IsTssInitialized = true;
        }

        // Seeds the FixedUpdate gate, so the first logical tick waits one spacing interval from
        // scene start.
        lastTickTime = Time.realtimeSinceStartup;
        GameClient.Instance.CurrentTime = Time.time;

        GUIWindow_Setup.IsUploadLogEnabled = true;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LogicalWorld.Instance.CurPlatformType = LogicalWorld.EPlatformType.EP_iOS;
            // iOS only support landscape mode
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            LogicalWorld.Instance.CurPlatformType = LogicalWorld.EPlatformType.EP_Android;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor ||
                 Application.platform == RuntimePlatform.WindowsEditor)
        {
            LogicalWorld.Instance.CurPlatformType = LogicalWorld.EPlatformType.EP_Editor;
        }
        else
        {
            LogicalWorld.Instance.CurPlatformType = LogicalWorld.EPlatformType.EP_PC;
        }

        WILogger.Instance.Init();

        // clear last session offline data
        LogicalSyncManager.ClearOldSerializedData();

        deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        // Update runs at most 30 times a second, and FixedUpdate is set to the same 30 Hz step.
        Application.targetFrameRate = 30;
        Time.fixedDeltaTime = 1.0f / 30.0f;

        // Every handler added here must also be removed in OnDestroy. LogicalWorld is a singleton
        // that outlives this component, and a leftover handler would keep calling into a destroyed
        // instance.
        LogicalWorld.Instance.EventAppReset += EventAppReset;
        LogicalWorld.Instance.EventGameResetHandler += EventGameReset;
        LogicalWorld.Instance.EventShutdown += EventShutdown;

        LogicalWorld.Instance.EventStartLevel += EventStartLevel;
        LogicalWorld.Instance.EventGetSceneID += EventGetSceneID;
        
        LogicalWorld.Instance.TheWorldMap.EventLoadWorldMapData += EventLoadWorldMapData;

        LogicalWorld.Instance.EventPreAppReset += EventAppPreReset;
        // Creates the platform singleton only if no earlier scene has done so; OnApplicationPause
        // relies on it existing.
        if( WGPlatform.Instance == null )
        {
            WGPlatform.CreateInstance();
        }

        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo End awake at {0} at {1}", Application.loadedLevelName, Time.realtimeSinceStartup));
    }

    void Start()
    {
        string levelName = Application.loadedLevelName;
        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo start level {0} at {1}", levelName, Time.realtimeSinceStartup));
        // The order matters: PreInit, then LogicalWorld.Init, then the pool flag, then
        // GameClient.Init. The pool setting must be in place before GameClient initialises.
        GameClient.Instance.PreInit();
        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo start level {0} before LogicalWorld.Instance.Init at {1}", levelName, Time.realtimeSinceStartup));
        LogicalWorld.Instance.Init();
        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo start level {0} after LogicalWorld.Instance.Init at {1}", levelName, Time.realtimeSinceStartup));
        ClientObjectPool.Instance.EnableObjPool = enableObjectPool;
        GameClient.Instance.Init();
        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo start level {0} after LogicalWorld.Instance.Init  at {1}", levelName, Time.realtimeSinceStartup));

        LogicalWorld.Instance.RealTimeSinceStartupForDebug = Time.realtimeSinceStartup;

        // In a standalone game, data is always read from file. Otherwise the map loader's setting
        // is used if a loader exists, and the flag is left unchanged if it does not.
        if (SystemSettings.Instance.StandaloneGame)
        {
            LogicalWorld.Instance.Game.IsTestReadDataFromFile = true;
        }
        else
        {
            if (GameClient.Instance.ClientMapLoader != null)
            {
                LogicalWorld.Instance.Game.IsTestReadDataFromFile = GameClient.Instance.ClientMapLoader.loadDataFromLocalFile;
            }
        }

        // On the splash scene no map is loaded. The current map ID is forced and the pending map
        // and mode are cleared, so nothing carries over into the next load.
        if ("Splash".Equals(levelName))
        {
            LogicalWorld.Instance.CurrentMapID = 5002;
            LogicalWorld.Instance.PendingMapID = -1;
            LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.None;

            SystemSettings.Instance.IsLoadingSceneForAttacking = false;
        }
        else if ("PlayerBaseMainScene".Equals(levelName) && 
            LogicalWorld.Instance.PendingMapID == WorldMapStore.MAPID_HOME && 
            LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Operate)
        {
            OnlineClient.Instance.OnlineRequest_Home_LoadHome();
            LogicalWorld.Instance.CurrentMapID = WorldMapStore.MAPID_HOME;
        }
        else if ("WorldMap".Equals(levelName))
        {
            // The reload flag is one-shot: when it is set, LoadWorldMapData gets false and the
            // flag is cleared; otherwise it gets true. EventLoadWorldMapData uses the same rule.
            if (GUIManager.Instance.bShouldReloadWorldInfo == true)
            {
                LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
                GUIManager.Instance.bShouldReloadWorldInfo = false;
            }
            else
            {
                LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(true);
            }
            LogicalWorld.Instance.LoadMap(LogicalWorld.Instance.PendingMapID);
        }
        else
        {
            LogicalWorld.Instance.LoadMap(LogicalWorld.Instance.PendingMapID);
        }

        // Clearing frame-time data after the check starts the next performance sample from this
        // scene instead of the load frames.
        SystemSettingClient.Instance.CheckPerformanceIssues();
        SystemSettingClient.Instance.ClearFrameTimeData();

        WICore.InternalLog(string.Format("[MatchLoad] WorldInfo End start level {0} at {1}", levelName, Time.realtimeSinceStartup));
    }

    void OnDestroy()
    {
        LogicalWorld.Instance.EventAppReset -= EventAppReset;
        LogicalWorld.Instance.EventGameResetHandler -= EventGameReset;
        LogicalWorld.Instance.EventShutdown -= EventShutdown;

        LogicalWorld.Instance.EventStartLevel -= EventStartLevel;
        LogicalWorld.Instance.EventGetSceneID -= EventGetSceneID;
        
        LogicalWorld.Instance.TheWorldMap.EventLoadWorldMapData -= EventLoadWorldMapData;

        LogicalWorld.Instance.EventPreAppReset -= EventAppPreReset;
    }

    /// <summary>
    /// Runs before EventAppReset. It closes every window and covers the screen with a mask showing
    /// a splash image, then cuts the network so no traffic arrives while the reset is under way.
    /// </summary>
    protected void EventAppPreReset()
    {
        WICore.GeneralLog("Entering EventAppPreReset()...");

        GUIManager.Instance.CloseAllWindows();

        if (GUIManager.Instance.GUICommonController != null)
        {
            if (GUIManager.Instance.GUICommonController.MaskApplicationReset != null)
            {
                // The aspect ratio picks one of the splash textures, for example 1920/1080 ≈ 1.78
                // for a 16:9 screen.
                float screenWidthToHeight = ((float)Screen.width) / ((float)Screen.height);
                string texName = SplashSceneGUILoader.GetSplashTextureName(screenWidthToHeight,
                    "Textures/splash_4to3@ldpi",
                    "Textures/splash_3to2@xhdpi",
                    "Textures/splash_16to9@xhdpi",
                    "Textures/splash_16to9@xhdpi");
                Sprite sprite = Resources.Load(texName, typeof(Sprite)) as Sprite;
                if (sprite != null)
                {
                    GUIManager.Instance.GUICommonController.MaskApplicationReset.sprite2D = sprite;
                    // Keeps the mask's height and scales its width to the texture's aspect; a
                    // height of 640 with a 2048×1152 texture gives a width of about 1138.
                    GUIManager.Instance.GUICommonController.MaskApplicationReset.width =
                        GUIManager.Instance.GUICommonController.MaskApplicationReset.height * sprite.texture.width / sprite.texture.height;
                }
                // Depth and activation are applied even when the sprite failed to load, so the
                // mask is still shown with whatever sprite it already had.
                GUIManager.Instance.GUICommonController.MaskApplicationReset.depth = 300;
                GUIManager.Instance.GUICommonController.MaskApplicationReset.gameObject.SetActive(true);
            }
        }

        OnlineClient.Instance.ShutdownNetwork();

        WICore.GeneralLog("End EventAppPreReset()...");
    }

    /// <summary>
    /// Full app reset: it shuts GameClient down and resets logging, but unlike EventShutdown it
    /// does not quit the application.
    /// </summary>
    protected void EventAppReset()
    {
        WICore.GeneralLog("Entering EventAppReset()...");

        GameClient.Instance.Shutdown();

        WILogger.Instance.Reset();

        RalteRiaPlatform.OnApplicationShutdown();

        WICore.GeneralLog("End EventAppReset()...");
    }

    /// <summary>
    /// A lighter reset that keeps GameClient alive and only resets it and the logger.
    /// </summary>
    protected void EventGameReset()
    {
        GameClient.Instance.Reset();

        WILogger.Instance.Reset();
    }

    protected void EventShutdown()
    {
        // Set first, so OnApplicationQuit, triggered by Application.Quit below, sees that the
        // online shutdown has already been done.
        executedLogicalShutdown = true;

        GameClient.Instance.Shutdown();

        WILogger.Instance.Reset();

        RalteRiaPlatform.OnApplicationShutdown();

        Application.Quit();
    }

    protected int EventGetSceneID()
    {
        // Reports the build index of the scene currently loaded.
        return Application.loadedLevel;
    }

    protected IEnumerator WILoadLevelAsync(int sceneID)
    {
        AsyncOperation loadingOp = Application.LoadLevelAsync(sceneID);
        WorldInfo.LoadingAsyncOp = loadingOp;
        // Polls once at the end of each frame until Unity finishes the load. Other code can watch
        // progress through LoadingAsyncOp in the meantime.
        while (!loadingOp.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    protected IEnumerator WILoadLevelAdditiveAsync(int sceneID)
    {
        AsyncOperation loadingOp = Application.LoadLevelAdditiveAsync(sceneID);
        WorldInfo.LoadingAsyncOp = loadingOp;
        while (!loadingOp.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Additive loading takes precedence over isAsync and is always synchronous. With isAsync only
    /// the coroutine is started, so the "end load" log and the true result mean the load has begun,
    /// not finished. A negative sceneID loads nothing and returns false.
    /// </summary>
    protected bool EventStartLevel(int sceneID, bool isAsync = true, bool isLoadAdditive = false)
    {
        // The tutorial hook runs before the sceneID check, so it is called even when the load is
        // rejected.
        MonoBehaviourSingleton<TutorialManager>.Instance.EventPreStartLevel();

        if (sceneID >= 0)
        {
            WICore.GeneralLog("[MatchLoad] EventStartLevel " + sceneID + ", begin load at " + Time.realtimeSinceStartup);
            if (isLoadAdditive)
            {
                Application.LoadLevelAdditive(sceneID);
            }
            else if (isAsync)
            {
                StartCoroutine(WILoadLevelAsync(sceneID));
            }
            else
            {
                Application.LoadLevel(sceneID);
            }
            WICore.GeneralLog("[MatchLoad] EventStartLevel " + sceneID + ", end load at " + Time.realtimeSinceStartup);
            return true;
        }
        else
        {
            WICore.InternalError("EventStartLevel, can't load new scene " + sceneID);
            return false;
        }
    }

    protected void EventLoadWorldMapData()
    {
        // The world map GUI loader is initialised before the data is loaded, then the same
        // one-shot reload-flag rule as in Start applies.
        GUIManager.Instance.WorldMapSceneGUILoader.Init();

        if (GUIManager.Instance.bShouldReloadWorldInfo == true)
        {
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
            GUIManager.Instance.bShouldReloadWorldInfo = false;
        }
        else
        {
            LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(true);
        }
        LogicalWorld.Instance.LoadMap(LogicalWorld.Instance.PendingMapID);
    }    

    void Update()
    {
        // Update keeps GameClient's time current every frame.
        GameClient.Instance.CurrentTime = Time.time;

        WIProfiler.BeginSample("Report TSS Anti-Hack Data");
        TssSdtFloat currentTime = Time.time;
        // Reports when more than 5 seconds of game time have passed, or at once if the clock reads
        // earlier than the stored time. The timestamp moves only after a send, so while logged out
        // the check repeats every frame until login.
        if (currentTime < lastTimeOfReportingTssData ||
            currentTime - lastTimeOfReportingTssData > 5.0f)
        {
            if (OnlineClient.accountLoggedIn)
            {
                OnlineClient.Instance.OnlineRequest_TSS_ReportAnti();
                lastTimeOfReportingTssData = currentTime;
            }
        }
        WIProfiler.EndSample();

        WIProfiler.BeginSample("GameClient Update");
        // The elapsed time of GameClient.Update is measured in whole milliseconds and stored on
        // GameClient.
        System.Diagnostics.Stopwatch clientTickWatch = new System.Diagnostics.Stopwatch();
        clientTickWatch.Start();

        GameClient.Instance.Update();

        clientTickWatch.Stop();
        GameClient.Instance.ClientTickTime = clientTickWatch.ElapsedMilliseconds;

        WIProfiler.EndSample();

        // Skipped on the splash scene and once a dialog has been shown. Outside the editor, a
        // failed network check or an input mute each lead to a dialog whose OK restarts the app.
        // In the editor only CheckNetwork(false) is used, and its dialog has no callback.
        if (!"Splash".Equals(Application.loadedLevelName) && hasRestartDialogPrompted == false)
        {
            if (LogicalWorld.Instance.CurPlatformType != LogicalWorld.EPlatformType.EP_Editor)
            {
                if (OnlineClient.Instance.CheckNetwork(true))
                {
                    hasRestartDialogPrompted = true;
                    WICore.InternalLog(string.Format(
                        "CheckNetwork, network heartbeat timeout, Socket state is {0}, CurrentTime is {1}", 
                        CSocket.Instance.GetState().ToString(), Time.realtimeSinceStartup));
                    GUIManager.Instance.GUICommonController.ShowMessageBox(
                        L10NUtil.GetText("TID_ERROR_POP_UP_CONNECTION_LOST"), RestartAppCallback,
                        L10NUtil.GetText("TID_ERROR_POP_UP_CONNECTION_LOST_TITLE"), MessageBoxButtonsType.OK, true, true,
                        EGUIWindowShowMode.Exclusive);
                }
                // display input mute tips
                else if(OnlineClient.Instance.CheckInputMute())
                {
                    hasRestartDialogPrompted = true;
                    WICore.InternalLog(string.Format(
                        "CheckInputMute, player muted more than 5 miniutes, CurrentTime is {0}",
                        Time.realtimeSinceStartup));
                    // On input mute the online client is shut down before the dialog appears, so
                    // the player stays disconnected until the restart.
                    OnlineClient.Instance.Shutdown();
                    GUIManager.Instance.GUICommonController.ShowMessageBox(
                        L10NUtil.GetText("TID_ERROR_POP_UP_AUTO_DISCONNECTED"), RestartAppCallback,
                        L10NUtil.GetText("TID_ERROR_POP_UP_AUTO_DISCONNECTED_TITLE"), MessageBoxButtonsType.OK, true, true,
                        EGUIWindowShowMode.Float);
                }
            }
            else
            {
                if (OnlineClient.Instance.CheckNetwork(false))
                {
                    hasRestartDialogPrompted = true;
                    GUIManager.Instance.GUICommonController.ShowMessageBox(
                        L10NUtil.GetText("TID_ERROR_POP_UP_CONNECTION_LOST"), null,
                        L10NUtil.GetText("TID_ERROR_POP_UP_AUTO_DISCONNECTED_TITLE"), MessageBoxButtonsType.OK, true, true,
                        EGUIWindowShowMode.Exclusive);
                }
            }
        }

        // Escape opens the exit confirmation only on map IDs 0, 1 and 5002, and only once the
        // common GUI controller exists. Choosing OK leads to LogicalWorld.Shutdown through
        // ShutdownAppCallBack.
        if (LogicalWorld.Instance.CurrentMapID == 0 ||
            LogicalWorld.Instance.CurrentMapID == 1 ||
            LogicalWorld.Instance.CurrentMapID == 5002)
        {
            if(Input.GetKeyDown(KeyCode.Escape) && GUIManager.Instance.GUICommonController != null)
            {
                GUIManager.Instance.GUICommonController.ShowMessageBox(L10NUtil.GetText("TID_POPUP_ANDROID_EXIT"),
                    ShutdownAppCallBack, L10NUtil.GetText("TID_POPUP_ANDROID_EXIT_TITLE"),
                    MessageBoxButtonsType.OKCancel, true, true, EGUIWindowShowMode.Exclusive);
            }
        }

        WIProfiler.BeginSample("networkTexture Update");
        // A new NetworkTextureManager.Update coroutine is started on every frame that has pending
        // tasks.
        if(NetworkTextureManager.Instance.HasPenddingTask())
        {
            StartCoroutine(NetworkTextureManager.Instance.Update());
        }
        WIProfiler.EndSample();

        WILogger.Instance.Update();
        SystemSettingClient.Instance.Update();
    }

    void FixedUpdate()
    {
        LogicalWorld.Instance.RealTimeSinceStartupForDebug = Time.realtimeSinceStartup;

        // Lets a logical tick run once (16.6 − last tick cost in ms) / 1000 seconds have passed
        // since the previous one. With a 6 ms tick the wait is 0.0106 s; a tick costing 16.6 ms or
        // more makes the wait zero or negative, so every FixedUpdate ticks. A stored time ahead of
        // the clock also forces a tick.
        if (Time.realtimeSinceStartup >= lastTickTime + (16.6 - GameClient.Instance.LogicalTickTime) / 1000.0 ||
            lastTickTime > Time.realtimeSinceStartup)
        {
            lastTickTime = Time.realtimeSinceStartup;

            WIProfiler.BeginSample("LogicalWorld.Update");
            System.Diagnostics.Stopwatch logicalTickWatch = new System.Diagnostics.Stopwatch();
            logicalTickWatch.Start();

            LogicalWorld.Instance.Update();

            logicalTickWatch.Stop();
            // The measured cost feeds back into the gate above on the next FixedUpdate.
            GameClient.Instance.LogicalTickTime = logicalTickWatch.ElapsedMilliseconds;
            WIProfiler.EndSample();
        }
    }

    /// <summary>
    /// Ignores the button result; any close of the dialog requests a restart.
    /// </summary>
    protected void RestartAppCallback(MessageBoxResult result)
    {
        LogicalWorld.Instance.RequestRestartApp();
    }

    private void ShutdownAppCallBack(MessageBoxResult result)
    {
        // Only OK shuts down; Cancel leaves the game running.
        if(result == MessageBoxResult.OK)
        {
            LogicalWorld.Instance.Shutdown();
        }
    }

    private void FixedUpdateNonSynchronizableActors()
    {

    }

    private void OnApplicationPause(bool bPause)
    {
        WICrashMonitor.Instance.NotifyGamePauseStateChanged(bPause);
        // Going to the background tells TSS and, if GameClient has a positive exit delay, asks the
        // platform to schedule a delayed exit. Returning resets the delay to its common value,
        // cancels the pending exit task and tells TSS the game is in front again.
        if(bPause)
        {
            TssSdk.TssSdkSetGameStatus(TssSdk.EGAMESTATUS.GAME_STATUS_BACKEND);

            if (GameClient.Instance.DelayTimeForExit > 0)
            {
                WGPlatform.Instance.WGSetDelayExitTask(GameClient.Instance.DelayTimeForExit);
            }
        }
        else
        {
            GameClient.Instance.DelayTimeForExit = GameClient.DelayTimeForExit_CommonCase;
            WGPlatform.Instance.WGCancelDelayExitTask();
            TssSdk.TssSdkSetGameStatus(TssSdk.EGAMESTATUS.GAME_STATUS_FRONTEND);
        }

        if (LogicalWorld.Instance.CurPlatformType != LogicalWorld.EPlatformType.EP_Editor)
        {
            WICore.InternalLog(string.Format(
                "OnApplicationPause, bPause is {0}, lastTickTime is {1}, CurrentTime is {2}",
                bPause, lastTickTime, Time.realtimeSinceStartup));
            // On resume outside the editor, a failed network check requests an app restart;
            // otherwise a liveness check is sent to the server.
            if (bPause == false)
            {
                if (OnlineClient.Instance.CheckNetwork(false))
                {
                    WICore.InternalLog(string.Format(
                        "OnApplicationPause, request reload game, lastTickTime is {0}, CurrentTime is {1}",
                        lastTickTime, Time.realtimeSinceStartup));
                    LogicalWorld.Instance.RequestRestartApp();
                }
                else
                {
                    OnlineClient.Instance.CheckAlive();
                    WICore.InternalLog(string.Format(
                        "OnApplicationPause, test network connected, lastTickTime is {0}, CurrentTime is {1}",
                        lastTickTime, Time.realtimeSinceStartup));
                }
            }

            if (bPause == true)
            {
                // Logs are flushed when going to the background, and the data reload flag is
                // checked at that point.
                WILogger.Instance.Flush();

                DataManager.Instance.CheckAndSetReloadDataFlag();
            }

            if (bPause == false)
            {
                // On each resume, three reminders are queued from one localized template with
                // "<hours>" replaced by 24, 48 and 72. Their second arguments grow in the same
                // 1:2:3 ratio.
                const string CONST_STRING_SINCE_LAST_LOGIN_TITLE = "TID_HOURS_SINCE_LAST_LOGIN";
                string backNotificationTitle = L10NUtil.GetText(CONST_STRING_SINCE_LAST_LOGIN_TITLE);
                string backNotificationText = backNotificationTitle.Replace("<hours>", "24");
                WGPlatform.Instance.SendNotification(backNotificationText, 86400);

                backNotificationText = backNotificationTitle.Replace("<hours>", "48");
                WGPlatform.Instance.SendNotification(backNotificationText, 172800);

                backNotificationText = backNotificationTitle.Replace("<hours>", "72");
                WGPlatform.Instance.SendNotification(backNotificationText, 259200);
            }
        }
    }

    void OnApplicationQuit()
    {
        // Skips the online shutdown when EventShutdown has already run it. The logger and crash
        // monitor are notified on every quit.
        if (executedLogicalShutdown == false)
        {
            OnlineClient.Instance.Shutdown();
        }

        WILogger.Instance.Shutdown();
        WICrashMonitor.Instance.NotifyGameQuit();
    }

}
