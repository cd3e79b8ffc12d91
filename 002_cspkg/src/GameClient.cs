/*
 * Runs the client-side game subsystems through their lifecycle from one shared instance. PreInit
 * prepares settings and data, Init subscribes two event handlers and then starts the managers in a
 * fixed order, Update ticks input, actors, GUI, network and the object pool every frame, and Reset
 * or Shutdown unsubscribe the handlers and tear the managers down again. The two handlers turn
 * logical-world messages into localized on-screen text and ask the user, through a message box,
 * before running a pending log upload.
 */
using UnityEngine;
using JsonFx.Json;
using ICSharpCode.SharpZipLib.GZip;

/// <summary>
/// GameClient class
/// 主要实现游戏相关的功能，自己的buildings，units
/// </summary>
public class GameClient : WISubsystem 
{
	/// <summary>
	/// Named values for DelayTimeForExit, which starts at the common-case value of 60.
	/// </summary>
	public static readonly int DelayTimeForExit_NotExit = -1;
	public static readonly int DelayTimeForExit_CommonCase = 60;
	public static readonly int DelayTimeForExit_LoginCase = 300;
	
	/// <summary>
	/// With the constructor protected, code outside subclasses can only reach the object through
	/// Instance.
	/// </summary>
	protected GameClient() {}
    public static GameClient Instance = new GameClient();

    /// <summary>
    /// Reset sets this to null. Health reads it through ClientMapLoader in its Start.
    /// </summary>
    protected MapLoader clientMapLoader;
    public MapLoader ClientMapLoader
    {
        get
        { return this.clientMapLoader; }
        set
        { this.clientMapLoader = value; }
    }

    /// <summary>
    /// Reset clears playerBaseGUIScene. playerBaseManager is shut down and cleared only in
    /// Shutdown.
    /// </summary>
    public PlayerBaseInGameGUIController playerBaseGUIScene;
    public PlayerBaseManager playerBaseManager;
    public GUIOutpostController matchGUIOutpostScene;

    protected MusicManager musicManager;
    public MusicManager ClientMusicManager
    {
        get
        { return this.musicManager; }
        set
        { this.musicManager = value; }
    }

    public float LogicalTickTime;
    public float ClientTickTime;

    public string AppVersion;
    public string AppBuildId;
    
	public static bool hasPlayedZalvoLioVideo = false;

    public float CurrentTime;
	public int DelayTimeForExit = DelayTimeForExit_CommonCase;
	
    /// <summary>
    /// Only SystemSettings and DataManager get a PreInit step, and both get their full Init later
    /// in Init.
    /// </summary>
    public override void PreInit()
    {
        // Initialize game sub systems
        SystemSettings.Instance.PreInit();
        DataManager.Instance.PreInit();
    }

    /// <summary>
    /// Handlers are subscribed first, then SystemSettings, assets and the pool are started, and
    /// then input, network, GUI, data and units. Each profiled step needs a matching BeginSample
    /// and EndSample pair.
    /// </summary>
    public override void Init()
    {
        // These two subscriptions are removed in both Reset and Shutdown, so Init has to follow
        // one of them before it runs again or each handler would fire twice.
        LogicalWorld.Instance.EventDisplayMessage += EventDisplayMessage;

        FileUploader.EventConfirmUploadLogContentsToQqGame += EventConfirmUploadLogContentsToQqGame;
        
        AppVersion = WIConfig.GetAppVersion();
        AppBuildId = WIConfig.GetAppBuildID();

        SystemSettings.Instance.Init();

        AssetStore.Instance.Init();
        ClientObjectPool.Instance.Init();

        WIProfiler.BeginSample("InputManager Init");
        InputManager.Instance.Init();
        WIProfiler.EndSample();

        WIProfiler.BeginSample("OnlineClient Init");
        OnlineClient.Instance.Init();
        WIProfiler.EndSample();

        WIProfiler.BeginSample("GUIManager Init");
        GUIManager.Instance.Init();
        WIProfiler.EndSample();

        WIProfiler.BeginSample("DataManager Init");
        DataManager.Instance.Init();
        WIProfiler.EndSample();

        WIProfiler.BeginSample("UnitManager Init");
        UnitManager.Instance.Init();
        WIProfiler.EndSample();

        NonSynchronizableActorManager.Instance.Init();
    }

    /// <summary>
    /// Tears down in a different order from Init. Network, data, asset store and pool are reset
    /// after the GUI and unit managers.
    /// </summary>
    public override void Reset()
    {
        LogicalWorld.Instance.EventDisplayMessage -= EventDisplayMessage;
        FileUploader.EventConfirmUploadLogContentsToQqGame -= EventConfirmUploadLogContentsToQqGame;

        // Both references are checked because a loader may be absent or have no in-game editor.
        // The editor is disabled before the loader reference is dropped.
        if (this.clientMapLoader != null && this.clientMapLoader.InGameEditor != null)
        {
            this.clientMapLoader.InGameEditor.logicalEditor.IsEnable = false;
        }

        this.clientMapLoader = null;
        this.playerBaseGUIScene = null;

        NonSynchronizableActorManager.Instance.Reset();

        UnitManager.Instance.Reset();
        GUIManager.Instance.Reset();

        InputManager.Instance.Reset();
        OnlineClient.Instance.Reset();
        DataManager.Instance.Reset();
        
        AssetStore.Instance.Reset();
        ClientObjectPool.Instance.Reset();

    }

    /// <summary>
    /// Unlike Reset, this leaves clientMapLoader in place and also shuts down effects, logical data
    /// and the loading cloud.
    /// </summary>
    public override void Shutdown()
    {
        LogicalWorld.Instance.EventDisplayMessage -= EventDisplayMessage;
        FileUploader.EventConfirmUploadLogContentsToQqGame -= EventConfirmUploadLogContentsToQqGame;

        DataManager.Instance.Shutdown();
        OnlineClient.Instance.Shutdown();
        AssetStore.Instance.Shutdown();
        ClientObjectPool.Instance.Shutdown();

        LogicalData.Shutdown();

        GUIManager.Instance.Shutdown();
        EffectManager.Instance.Shutdown();

        if (this.playerBaseManager != null)
        {
            this.playerBaseManager.Shutdown();
            this.playerBaseManager = null;
        }

        NewLoadingCloud.Shutdown();
        // Runs after the references above are released, so assets that only they held can be
        // unloaded.
        Resources.UnloadUnusedAssets();
        

        WICore.GeneralLog(string.Format("GameClient Shutdown..."));
    }

    /// <summary>
    /// Each frame, input is updated before the GUI and the network client.
    /// </summary>
    public override void Update()
    {
        WIProfiler.BeginSample("InputManager Update");
        InputManager.Instance.Update();
        WIProfiler.EndSample();

        NonSynchronizableActorManager.Instance.Update();

        WIProfiler.BeginSample("GUIManager Update");
		GUIManager.Instance.Update(); 		//CameraController is the part of GUIManager so we need to call to update camera.
        WIProfiler.EndSample();

        WIProfiler.BeginSample("OnlineClient Update");
        OnlineClient.Instance.Update();
        WIProfiler.EndSample();

        WIProfiler.BeginSample("clientObjPool Update");
        ClientObjectPool.Instance.Update();
        WIProfiler.EndSample();
    }

    /// <summary>
    /// The message is dropped while GUIManager has no matchGUIEvents. Otherwise the content ID is
    /// localized and shown with a delay argument of 3 seconds.
    /// </summary>
    private void EventDisplayMessage(string strContentID)
    {
        if (GUIManager.Instance.matchGUIEvents == null)
        {
            return;
        }

        const float kMessageDelayTime = 3.0f;
        
        GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText(strContentID), true, kMessageDelayTime);
    }

    /// <summary>
    /// When a GUI is available, the user is asked first. OK runs action with false as its last
    /// argument, and any other result runs cancel if one was given. With no GUI, action runs at
    /// once without asking, and a null action means nothing happens.
    /// </summary>
    public void EventConfirmUploadLogContentsToQqGame(FileUploader.UploadContentsAction action, FileUploader.UploadContentsCancel cancel, string whatToUpload, byte[] contents, string contentsName, string nickname)
    {
        if (GUIManager.Instance != null && GUIManager.Instance.GUICommonController != null && null != action)
        {
            // The closure captures contents, contentsName and nickname, so the upload uses the
            // values given now even though it runs when the box closes.
            MessageBox.MessageBoxCallbackHandler handler = delegate(MessageBoxResult result)
            {
                if (result == MessageBoxResult.OK)
                {
                    action(contents, contentsName, nickname, false);
                }
                else if (null != cancel)
                {
                    cancel(contents, contentsName, nickname);
                }
            };

            GUIManager.Instance.GUICommonController.ShowMessageBox(whatToUpload,
                handler,
                "Upload",
                MessageBoxButtonsType.OKCancel);
        }
        else if (null != action)
        {
            action(contents, contentsName, nickname, false);
        }
    }
}
