/*
 * A MonoBehaviour on the splash scene's UIRoot sizes the splash background to the screen, loads
 * asset bundle packages in coroutines, and from its Update drives the login UI, the app-update
 * flow and the start of the home level. Awake chooses and scales the splash sprite; Start loads
 * the splash packages when bundles are enabled. Once AssetStore reports the splash assets ready,
 * Update sets up the GUI and then polls WIAppUpdateManager each frame. StartLoadLevel begins
 * loading gameplay packages and data, and Update requests the home level once all assets are
 * loaded. Bundles with base tags stay in baseBundles until UnloadBaseAssetBundles runs; other
 * bundles are unloaded as soon as AssetStore has taken them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// For loading assetbundle before GUI is ready

public class SplashSceneGUILoader : MonoBehaviour, IGUISubsystem
{	
	// it's ok to remove this magin number if we fully access the aspect ratio of the device
    private const float ADAPTE_ASPECTRATIO_4TO3 = 1.334f; // used for iPad 4:3 (resolution:1024 X 768)
    private const float ADAPTE_ASPECTRATIO_3TO2 = 1.5f; // used for iPhone 3:2 (resolution:960 X 640), Nexus ED20 5:3(resolution:1024 X 640)
    /// <summary>
    /// The three values are inclusive upper bounds in GetSplashTextureName; the last one also
    /// decides in Awake whether the sprite is stretched to the full screen width.
    /// </summary>
    private const float ADAPTE_ASPECTRATIO_16TO9 = 1.77f; // used for iPhone5 and above resolution:(1136 X 640), Sumsung Tab 12:7(resolution:1280 X 800)

    /// <summary>
    /// Awake logs an error when this is null but goes on; the four IGUISubsystem members call it
    /// without a null check.
    /// </summary>
    public LoginGUIController loginGUIController;
    /// <summary>
    /// Set once by StartLoadLevel and never cleared, so repeat calls do nothing; while it is set,
    /// Update shows the game-resource tips.
    /// </summary>
    private bool isBeginLoadLevel = false;

    /// <summary>
    /// Ensures the home level is requested at most once.
    /// </summary>
    private bool loadDefaultLevelRequestSent = false;

    /// <summary>
    /// Set when a package fails before the common message box can be shown; Update then replaces
    /// the progress tips with the failure text.
    /// </summary>
    private bool isLoadAssetFailed = false;
    /// <summary>
    /// Bundles kept alive after loading because their tags are base tags; they are released only by
    /// UnloadBaseAssetBundles.
    /// </summary>
    private List<WWW> baseBundles = new List<WWW>();

    /// <summary>
    /// Number of trailing dots on the tips; Update advances it every half second through 0 to 3.
    /// </summary>
    private int pointCount = 0;
    private float lastUpdateTime = 0f;

    public UILabel loadingTips;
    public UILabel debugVersionTips;
    public UI2DSprite splashSprite;

    protected UIRoot root;

    /// <summary>
    /// The package counter and its total for the "(phase/total)" text; already-loaded packages are
    /// counted too, so the counter always climbs to the total unless a load fails.
    /// </summary>
    private int loadAssetPhase = 0;
    private int totalLoadAssetPhase = 0;

    /// <summary>
    /// Becomes true once, on the first frame after the splash assets are ready and the GUI has been
    /// set up.
    /// </summary>
    private bool isUILoaded = false;

    public void Init()
    {
        loginGUIController.Init();
    }

    public void Reset()
    {
        loginGUIController.Reset();
    }

    public void Shutdown()
    {
        loginGUIController.Shutdown();
    }

    public void DispatchEvent(GUISystemEventObject e)
    {
        loginGUIController.DispatchEvent(e);
    }

    /// <summary>
    /// The order of steps: clear notifications, register with GUIManager, then size the splash
    /// sprite from the screen.
    /// </summary>
    private void Awake()
    {
        WICore.InternalLog(string.Format("[AppLoad] SplashSceneGUILoader Awake at {0}", Time.realtimeSinceStartup));

        // Notification is cleared at start scene for simplicity, otherwise we need to handle when application is launched from a notification
        WGPlatform.Instance.CancelAllNotifications();
        WGPlatform.Instance.ClearNotificationNumber();

        if (loginGUIController == null)
        {
            WICore.GeneralError("loginGUIController is required!");
        }

        GUIManager.Instance.SplashSceneGUILoader = this;

        // Resize Splash background

        this.root = this.GetComponent<UIRoot>();

        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        // Swaps the dimensions so that width is the longer side and the ratio is always at least
        // 1. Example: a portrait 640×1136 screen becomes 1136×640.
        if (screenWidth < screenHeight)
        {
            int temp = screenWidth;
            screenWidth = screenHeight;
            screenHeight = temp;
        }

        // Examples: 1024×768 gives 1.333, at most 1.334, so the 4to3 texture is used; 960×640
        // gives 1.5 and the 3to2 texture; 1136×640 gives 1.775, above 1.77, so extraWide applies,
        // and it names the same 16to9 texture.
        float aspectRatio = (float)screenWidth / (float)screenHeight;

        string resourcePath = GetSplashTextureName(aspectRatio,
                "Textures/splash_4to3@ldpi",
                "Textures/splash_3to2@xhdpi",
                "Textures/splash_16to9@xhdpi",
                "Textures/splash_16to9@xhdpi"
                );

        Sprite cachedSprite = (Sprite)Resources.Load(resourcePath, typeof(Sprite));
        if (cachedSprite != null)
        {
            int spriteWidth = (int)cachedSprite.textureRect.width;
            int spriteHeight = (int)cachedSprite.textureRect.height;
            splashSprite.sprite2D = cachedSprite;

            // Scales a sprite that is taller than the screen down to the screen height and keeps
            // its shape. Integer math multiplies before dividing: a 2048×1536 sprite on a 768-high
            // screen becomes 1024×768.
            if (screenHeight < spriteHeight)
            {
                spriteWidth = spriteWidth * screenHeight / spriteHeight;
                spriteHeight = screenHeight;
            }

            // This overrides the step above. Example: 2400×1080 gives width 2400 and height 2400 ×
            // 640 / 1136 = 1352.
            if (aspectRatio > SplashSceneGUILoader.ADAPTE_ASPECTRATIO_16TO9) // fix splash background for 15:9
            {
                spriteWidth = screenWidth;
                spriteHeight = spriteWidth * 640 / 1136; // 640 : 1136 is the resolution ratio of iPhone5
            }

            root.manualHeight = spriteHeight;

            splashSprite.width = spriteWidth;
            splashSprite.height = spriteHeight;

        }
        else
        {
            WICore.GeneralWarning(string.Format("No Sprite At Resource Path {0} Found!", resourcePath));
        }

        if (debugVersionTips != null)
        {
            debugVersionTips.text = string.Empty;
        }

        WICore.InternalLog(string.Format("[AppLoad] SplashSceneGUILoader End Awake at {0}", Time.realtimeSinceStartup));
    }

    // Use this for initialization
    void Start()
    {
        // With bundles enabled, either all assets are already loaded and AssetStore is notified,
        // or the splash packages are loaded unless they are already ready; localization is
        // initialised in every case.
        if (AssetStore.Instance.EnableAssetBundle)
        {
            if (AssetStore.Instance.AssetsLoaded)
            {
                AssetStore.Instance.NotifyAssetLoaded();
            }
            else
            {
                if (!AssetStore.Instance.SplashAssetsReady())
                {
                    StartCoroutine(LoadAssetsForSplash());
                }
            }
        }
        WILocalizationResources.Init();
    }

    /// <summary>
    /// Thresholds are inclusive and checked from the narrowest up. The log prints the raw Screen
    /// size, which may be portrait, and not a swapped size.
    /// </summary>
    public static string GetSplashTextureName(float aspectRatio, string narrow, string middle, string wide, string extraWide)
    {
        string resourcePath = null;

        if (aspectRatio <= ADAPTE_ASPECTRATIO_4TO3)
        {
            resourcePath = narrow;
        }
        else if (aspectRatio <= ADAPTE_ASPECTRATIO_3TO2)
        {
            resourcePath = middle;
        }
        else if (aspectRatio <= ADAPTE_ASPECTRATIO_16TO9)
        {
            resourcePath = wide;
        }
        else
        {
            resourcePath = extraWide;
        }

        WICore.GeneralLog(string.Format("Load Splash Background Texture, Width: {0}, Height: {1}, AspectRatio: {2}, TextureName: {3}", Screen.width, Screen.height, aspectRatio, resourcePath));

        return resourcePath;
    }

    /// <summary>
    /// For each package: skip it if already loaded; otherwise fetch it with WWW and hand it to
    /// AssetStore. The first failure stops the coroutine, so later packages stay unloaded. When the
    /// common GUI is usable, the failure is shown in a dialog whose confirm quits; otherwise Update
    /// shows the failure text.
    /// </summary>
    private IEnumerator LoadAssetPackages(List<AssetPackage> pkgs, bool checkLast = false)
    {
        totalLoadAssetPhase = pkgs.Count;
        loadAssetPhase = 0;
        for (int i = 0; i < pkgs.Count; i++)
        {
            // The counter rises before the skip. Example: with 5 packages of which 2 are already
            // loaded, the tips still reach 5/5.
            ++loadAssetPhase;
            if (AssetStore.Instance.IsPackageLoaded(pkgs[i].TAG))
            {
                continue;
            }

            WWW bundle = null;
            // In the editor no WWW is created, so bundle stays null, LoadPackage receives null and
            // the unload step below is skipped.
            if (LogicalWorld.Instance.CurPlatformType != LogicalWorld.EPlatformType.EP_Editor)
            {
                WICore.GeneralLog(string.Format("[Splash Load] GetAssetbundlePath is {0}", pkgs[i].PATH));
                bundle = new WWW(pkgs[i].PATH);
                yield return bundle;
            }

            // WWW.isDone is not available, catch load error instead
            if (bundle != null && !string.IsNullOrEmpty(bundle.error))
            {
                if (GUIManager.Instance.GUICommonController != null && AssetStore.Instance.SplashAssetsReady())
                {
                    string title = L10NUtil.GetText("TID_LOAD_ASSETBUNDLE_FAIL_TITLE");
                    string message = L10NUtil.GetText("TID_LOAD_ASSETBUNDLE_FAIL_MESSAGE");
                    GUIManager.Instance.GUICommonController.ShowMessageBox(message, OnLoadAssetFailedConfirm, title);
                }
                else
                {
                    isLoadAssetFailed = true;
                }
                yield break;
            }

            bool isLastPkg = false;
            // Only the final package of a call with checkLast marks the last one; the gameplay
            // load passes true and the splash load passes false.
            if (checkLast && (i == pkgs.Count - 1))
            {
                isLastPkg = true;
            }

            if (!AssetStore.Instance.LoadPackage(bundle, pkgs[i].TAG, isLastPkg))
            {
                if (GUIManager.Instance.GUICommonController != null && AssetStore.Instance.SplashAssetsReady())
                {
                    string title = L10NUtil.GetText("TID_LOAD_ASSETBUNDLE_FAIL_TITLE");
                    string message = L10NUtil.GetText("TID_LOAD_ASSETBUNDLE_FAIL_MESSAGE");
                    GUIManager.Instance.GUICommonController.ShowMessageBox(message, OnLoadAssetFailedConfirm, title);
                }
                else
                {
                    isLoadAssetFailed = true;
                }
                yield break;
            }

            if (bundle != null && AssetStore.IsBaseTag(pkgs[i].TAG))
            {
                baseBundles.Add(bundle);
            }
            else
            {
                if (bundle != null)
                {
                    // Unload(false) frees the bundle but keeps the objects already loaded from it;
                    // unused assets and managed memory are then collected.
                    bundle.assetBundle.Unload(false);
                    bundle.Dispose();

                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
            }
        }
    }

    /// <summary>
    /// This is not an iterator, so the log and the package query run at call time; it returns the
    /// loader's enumerator, or null when there is no package.
    /// </summary>
    private IEnumerator LoadAssetsForSplash()
    {
        WICore.GeneralLog(string.Format("[Splash Load] LoadSplashAsset"));
        List<AssetPackage> pkgs = AssetStore.Instance.GetSplashAssetPackages();
        if ((pkgs != null) && (pkgs.Count > 0))
        {
            return LoadAssetPackages(pkgs);
        }
        return null;
    }

    private IEnumerator LoadGamePlayPackages()
    {        
        WICore.GeneralLog(string.Format("[Splash Load] LoadAllGamePrefab"));
        List<AssetPackage> pkgs = AssetStore.Instance.GetUnloadAssetPackageInfoList();
        if ((pkgs != null) && (pkgs.Count > 0))
        {
            return LoadAssetPackages(pkgs, true);
        }
        return null;
    }

    /// <summary>
    /// Base bundles are released before the home level is requested in Operate mode.
    /// </summary>
    private void LoadDefaultLevel()
    {
        if (!loadDefaultLevelRequestSent)
        {
            UnloadBaseAssetBundles();

            loadDefaultLevelRequestSent = true;
            int mapID = WorldMapStore.MAPID_HOME;
            LogicalWorld.Instance.RequestLoadLevel(mapID, EGameMode.Operate, true);
        }
    }

    /// <summary>
    /// The gameplay packages load only when bundles are enabled and not all assets are loaded.
    /// StartCoroutine runs the loader up to its first yield (in the editor that is all of it)
    /// before LoadAllData runs here synchronously.
    /// </summary>
    public void StartLoadLevel()
    {
        if (!isBeginLoadLevel)
        {
            isBeginLoadLevel = true;

            if (AssetStore.Instance.EnableAssetBundle && !AssetStore.Instance.AssetsLoaded)
            {
                StartCoroutine(LoadGamePlayPackages());
            }

            WIProfiler.BeginSample("LogicalData.LoadAllData");
            LogicalData.LoadAllData();
            WIProfiler.EndSample();
        }
    }

    /// <summary>
    /// The sprite is detached from the widget before it is unloaded; then unused assets and any
    /// remaining base bundles are released.
    /// </summary>
    private void OnDestroy()
    {
        Sprite spriteTemp = splashSprite.sprite2D;
        splashSprite.sprite2D = null;
        Resources.UnloadAsset(spriteTemp);
        spriteTemp = null;
        Resources.UnloadUnusedAssets();

        UnloadBaseAssetBundles();
    }

    private void Update()
    {
        // deal with loadding tips string

        if (Time.time - lastUpdateTime > 0.5f)
        {
            // Every 0.5 seconds of game time, pointCount steps 0, 1, 2, 3, 0.
            pointCount = (pointCount + 1) % 4;
            lastUpdateTime = Time.time;
        }

        // While the splash assets are not ready, the tips show localized text, "(phase/total)" and
        // the dots; a failed load replaces this with the failure message.
        if (!AssetStore.Instance.SplashAssetsReady() && loadingTips != null)
        {
            string tipsString = L10NUtil.GetText("TID_GAME_INITIALIZE") + string.Format("({0}/{1})", loadAssetPhase, totalLoadAssetPhase);
            for (int i = 0; i < pointCount; i++)
            {
                tipsString = tipsString + ".";
            }
            loadingTips.text = tipsString;

            if (isLoadAssetFailed)
            {
                loadingTips.text = L10NUtil.GetText("TID_LOAD_ASSETBUNDLE_FAIL_MESSAGE");
            }
        }

        // ui related
        if (!isUILoaded && AssetStore.Instance.SplashAssetsReady())
        {
            // Runs once, when the splash assets first report ready: it sets up the GUI factory and
            // the login controllers, then hides the tips.
            GUIManager.Instance.GUIFactory.Init();
            GUIManager.Instance.GUILoginController.Init();
            loginGUIController.PrepareUIs();

            isUILoaded = true;

            // temporary logic, hide tips when loading finish
            if (loadingTips != null)
            {
                loadingTips.gameObject.SetActive(false);
            }

            long storageSize = WGPlatform.Instance.GetDeviceStorageSize();
            // A storage size below 10 opens a dialog; choosing OK quits.
            if (storageSize < 10L)
            {
                NotifyDeviceStorageInsufficient();
            }
        }

        // WIAppUpdateManager Update
        if (isUILoaded)
        {
            // After UI load: if the check has finished, the tips are hidden; if no check has
            // started, one starts; otherwise the manager is advanced and its state is shown.
            if (WIAppUpdateManager.Instance.CheckUpdateFinished)
            {
                if (loadingTips != null)
                {
                    loadingTips.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!WIAppUpdateManager.Instance.IsUpdating)
                {
                    WIAppUpdateManager.Instance.CheckAppUpdate();
                }
                else
                {
                    WIAppUpdateManager.Instance.Update(Time.deltaTime);

                    string displayText = string.Empty;
                    // The +1 prevents division by zero. Example: 500000 of 1000000 gives 50000000
                    // / 1000001 = 49; a total of 0 gives 0.
                    int progess = (int)(WIAppUpdateManager.Instance.ReceivedDataLen * 100.0f / (WIAppUpdateManager.Instance.TotalDataLen + 1.0f));

                    switch (WIAppUpdateManager.Instance.State)
                    {
                        // The login button is hidden, and the OK or Cancel answer chooses the
                        // update path in WIAppUpdateConfirmCallback.
                        case WIAppUpdateState.WaitingForDecision:
                            loginGUIController.SetLoginButtonVisible(false);
                            GUIManager.Instance.GUICommonController.ShowMessageBox(L10NUtil.GetText("TID_UPDATE_MESSAGE"), WIAppUpdateConfirmCallback,
                                L10NUtil.GetText("TID_UPDATE_TITLE"), MessageBoxButtonsType.OKCancel);
                            break;
                        case WIAppUpdateState.WaitingForDownloading:
                            displayText = L10NUtil.GetText("TID_UPDATE_CONNECTING");
                            break;
                        case WIAppUpdateState.DownloadingApp:
                            // Sizes are shown in KB by integer division by 1000, so 1536000 shows
                            // as 1536KB.
                            displayText = string.Format("{0}({1}%): {2}KB / {3}KB", L10NUtil.GetText("TID_UPDATE_DOWNLOADING_APP"),
                                progess, WIAppUpdateManager.Instance.ReceivedDataLen / 1000, WIAppUpdateManager.Instance.TotalDataLen / 1000);
                            break;
                        case WIAppUpdateState.DownloadingYYB:
                            displayText = string.Format("{0}({1}%): {2}KB / {3}KB", L10NUtil.GetText("TID_UPDATE_DOWNLOADING_YYB"),
                                progess, WIAppUpdateManager.Instance.ReceivedDataLen / 1000, WIAppUpdateManager.Instance.TotalDataLen / 1000);
                            break;
                        case WIAppUpdateState.Finished_Succeed:
                            // Do nothing, handled by native code
                            break;
                        case WIAppUpdateState.Finished_Failed:
                            GUIManager.Instance.GUICommonController.ShowMessageBox(L10NUtil.GetText("TID_UPDATE_FAILED_MESSAGE"), WIAppUpdateFailedConfirmCallback, 
                                L10NUtil.GetText("TID_UPDATE_FAILED_TITLE"), MessageBoxButtonsType.OKCancel);
                            break;
                    }

                    // display
                    if (loadingTips != null)
                    {
                        // States without their own text, WaitingForDecision and the Finished ones,
                        // leave displayText empty, so the tips still show but stay blank.
                        loadingTips.gameObject.SetActive(true);
                        loadingTips.text = displayText;
                    }
                }
            }
        }

        // Load Assets and start game
        if (isBeginLoadLevel)
        {
            if (loadingTips != null)
            {
                // Once level loading has begun, this text is set after the update-flow text above
                // and takes its place in the same frame.
                string tipsString = L10NUtil.GetText("TID_LOADING_GAME_RESOURCE") + string.Format("({0}/{1})", loadAssetPhase, totalLoadAssetPhase);
                for (int i = 0; i < pointCount; i++)
                {
                    tipsString = tipsString + ".";
                }
                loadingTips.text = tipsString;
                loadingTips.gameObject.SetActive(true);
            }

            // The home level is requested only after AssetStore reports all assets loaded;
            // LoadDefaultLevel also guards itself.
            if (AssetStore.Instance.AssetsLoaded && !loadDefaultLevelRequestSent)
            {
                LoadDefaultLevel();
            }
        }
    }

    /// <summary>
    /// Called by LoadDefaultLevel and OnDestroy; the list is cleared each time, so a second call
    /// finds nothing. Bundles with an error or without an asset bundle are dropped without being
    /// unloaded.
    /// </summary>
    private void UnloadBaseAssetBundles()
    {
        if (baseBundles != null)
        {
            for (int i = 0; i < baseBundles.Count; i++)
            {
                if ((baseBundles[i] != null) && string.IsNullOrEmpty(baseBundles[i].error) && (baseBundles[i].assetBundle != null))
                {
                    baseBundles[i].assetBundle.Unload(false);
                    baseBundles[i].Dispose();
                    // can not unload assets immediately. unity issue
                }
            }
            baseBundles.Clear();
        }
    }

    /// <summary>
    /// Quits whatever button was chosen.
    /// </summary>
    private void OnLoadAssetFailedConfirm(MessageBoxResult res)
    {
        Application.Quit();
    }

    /// <summary>
    /// OK starts the save update and Cancel starts the common update; any other result does
    /// nothing.
    /// </summary>
    private void WIAppUpdateConfirmCallback(MessageBoxResult result)
    {
        if (result == MessageBoxResult.OK)
        {
            WIAppUpdateManager.Instance.StartSaveUpdate();
        }
        else if (result == MessageBoxResult.Cancel)
        {
            WIAppUpdateManager.Instance.StartCommonUpdate();
        }
    }

    /// <summary>
    /// Quits whatever button was chosen.
    /// </summary>
    private void WIAppUpdateFailedConfirmCallback(MessageBoxResult result)
    {
        Application.Quit();
    }

    /// <summary>
    /// Closing the dialog calls QuitApplicationForInsufficentStorage.
    /// </summary>
    private void NotifyDeviceStorageInsufficient()
    {
        string title = L10NUtil.GetText("TID_INSUFFICENT_STORAGE_TITLE");
        string message = L10NUtil.GetText("TID_INSUFFICENT_STORAGE_MESSAGE");

        GUIManager.Instance.GUICommonController.ShowMessageBox(message, QuitApplicationForInsufficentStorage, title);
    }

    private void QuitApplicationForInsufficentStorage(MessageBoxResult res)
    {
        // Only OK quits; any other answer lets the app carry on.
        if (res == MessageBoxResult.OK)
        {
            Application.Quit();
        }
    }
}
