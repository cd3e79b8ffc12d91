using System;
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as the engine runs it: the host builds the Splash scene and runs frames, so that
/// WorldInfo, SplashSceneGUILoader and LoginGUIController go through their own Awake, Start and
/// Update; the player signs in on the login panel and the PlayerBaseMainScene follows.
/// </summary>
[Collection("Network")]
public class StartTests : IDisposable
{
    private const string LoginPanel = "UI Root GUI/Center/LoginInputPanel";

    public StartTests()
    {
        Program.RealTime = false;
    }

    // The game resets and shuts its client down as it does on its own (LogicalWorld.Reset, which
    // resets GameClient through WorldInfo's EventGameReset, then GameClient.Shutdown), then the
    // scene is unloaded. The DontDestroyOnLoad singletons stay: once destroyed,
    // MonoBehaviourSingleton hands out null for the rest of the process.
    public void Dispose()
    {
        Unload();
    }

    internal static void Unload()
    {
        // The server stand-in answers on the game's data in this process, which the shutdown
        // releases: the answers to what the player sent come in first.
        FramesUntil(OnlineSession.Answered, 60);
        LogicalWorld.Instance.Reset();
        GameClient.Instance.Shutdown();
        EngineLoop.LoadScene("");
    }

    // Runs frames until the condition holds, giving the socket a moment between frames.
    internal static bool FramesUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Program.Frames(1);
            System.Threading.Thread.Sleep(2);
        }
        return done();
    }

    // Starts the server stand-in and the Splash scene pointed at it, and runs its first frame.
    internal static GameServer.GameServerHost StartSplash()
    {
        // The server stand-in's player is made from the game's data, as its Main loads it first.
        LogicalData.LoadAllData();
        GameServer.GameServerHost server = new GameServer.GameServerHost(IPAddress.Loopback, 0);
        server.Start();
        server.RunInBackground();
        // Start from a closed session, as after a log out: no connection, queued packages or
        // error left by an earlier test.
        OnlineClient.Instance.Shutdown();
        WIConfig.GetConfig().SetProperty("server_host", "127.0.0.1");
        WIConfig.GetConfig().SetProperty("server_port", server.Port.ToString());
        Program.Start("Splash");
        Program.Frames(1);
        return server;
    }

    // The player types an account (the played one unless another is given) on the login panel and signs in.
    internal static void SignIn(string account = "10001")
    {
        Program.Run("type " + LoginPanel + "/Username/1 " + account, Console.Out);
        Program.Run("type " + LoginPanel + "/Password/1 secret", Console.Out);
        Program.Run("tap " + LoginPanel + "/common_button_SignIn", Console.Out);
    }

    // The player waits for the login screen, signs in and waits for home.
    internal static void SignInHome(string account = "10001")
    {
        Assert.True(FramesUntil(() => Program.Find("UI Root GUI/Center/LoginInputPanel") != null, 300));
        SignIn(account);
        Assert.True(FramesUntil(() => Application.loadedLevelName == "PlayerBaseMainScene" && LogicalWorld.Instance.PendingMapID == -1, 360));
    }

    // The player waits for the camera to come to rest after arriving. A house whose gold is ready
    // (the collect tip over it) gives it up at the first touch; the next one selects it.
    private static Unit HouseReadyToSelect()
    {
        Unit house = UnitManager.buildingList.Find(u => u.logicalUnit.data == (int)EUnitTypeID.Housing);
        Vector3 seen = Vector3.zero;
        Assert.True(FramesUntil(() => { Vector3 at = Camera.main.WorldToScreenPoint(house.transform.position); bool still = (at - seen).sqrMagnitude < 1f; seen = at; return still; }, 300));
        if (house.CanCollectResource())
        {
            Program.Run("touch " + house.name, Console.Out);
            Assert.True(FramesUntil(() => !house.CanCollectResource(), 60));
        }
        return house;
    }

    // A tap on the GameObject at a path, then the frames the window takes to answer.
    internal static void Tap(string path)
    {
        Assert.True(UICamera.Tap(Program.Find(path)), path);
        FramesUntil(() => false, 10);
    }

    // A tap on a module of the slide menu.
    internal static void TapModule(ModuleIconButton.ModuleType module)
    {
        Assert.True(UICamera.Tap(GUIManager.Instance.GUIModulesController.GetButton(module).gameObject));
        FramesUntil(() => false, 10);
    }

    internal static string Label(string path)
    {
        return Program.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void SplashSceneShowsTheLoginScreenAndSigningInLoadsHome()
    {
        GameServer.GameServerHost server = StartSplash();
        try
        {

            // WorldInfo.Awake: a desktop player is EP_PC, at 30 frames and 30 physics steps a second.
            Assert.Equal(LogicalWorld.EPlatformType.EP_PC, LogicalWorld.Instance.CurPlatformType);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(1f / 30f, Time.fixedDeltaTime);
            // WorldInfo.Start on the Splash scene: the start map, nothing pending.
            Assert.Equal(5002, LogicalWorld.Instance.CurrentMapID);
            Assert.Equal(-1, LogicalWorld.Instance.PendingMapID);

            // The splash assets come in and the login panel is up with its two fields.
            Assert.True(FramesUntil(() => Program.Find(LoginPanel) != null, 60));
            Assert.True(AssetStore.Instance.SplashAssetsReady());
            Assert.NotNull(Program.Find(LoginPanel + "/Username/1").GetComponent<UIInput>());
            Assert.NotNull(Program.Find(LoginPanel + "/Password/1").GetComponent<UIInput>());

            SignIn();

            Assert.True(FramesUntil(() => Application.loadedLevelName == "PlayerBaseMainScene", 300));
            Assert.True(OnlineClient.accountLoggedIn);
            // The typed account is the open id the client signed in with.
            Assert.Equal("010001", DataManager.Instance.playerProfile.OpenIdWithPrefix);
            // SplashSceneGUILoader.StartLoadLevel loaded the game's data and assets before the level.
            Assert.NotNull(LogicalData.GetBuildingData(1000000));
            Assert.True(AssetStore.Instance.AssetsLoaded);
            // WorldInfo.Start on the PlayerBaseMainScene asks for home; its answer builds the
            // server's base and hands over its resources.
            Assert.True(FramesUntil(() => LogicalWorld.Instance.PendingMapID == -1, 300));
            Assert.Equal(WorldMapStore.MAPID_HOME, LogicalWorld.Instance.CurrentMapID);
            Assert.Equal(server.Player.Home.buildings.Count, LogicalWorld.Instance.Game.BuildingList.Count);
            Assert.Equal(5000, DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Gold));
        }
        finally
        {
            server.Stop();
        }
    }

    // Base building as a player does it: the home's buildings stand in the scene with their
    // scripts; a touch on the house selects it and pops its menu up, a touch on the menu's upgrade
    // button opens the upgrade window, and confirming there puts the house in upgrade on the
    // server, with the timer over it.
    [Fact]
    public void TouchingAHouseAndConfirmingItsUpgradeStartsTheUpgradeOnTheServer()
    {
        GameServer.GameServerHost server = StartSplash();
        try
        {
            Assert.True(FramesUntil(() => Program.Find(LoginPanel) != null, 300));
            SignIn();
            Assert.True(FramesUntil(() => Application.loadedLevelName == "PlayerBaseMainScene" && LogicalWorld.Instance.PendingMapID == -1, 360));
            Assert.All(LogicalWorld.Instance.Game.BuildingList, b => Assert.IsAssignableFrom<Building>(UnitManager.FindUnit(b)));
            Unit house = HouseReadyToSelect();
            Program.Run("touch " + house.name, Console.Out);
            Assert.Same(house, UnitManager.Instance.SelectedUnit);
            // The camera brings the menu into view.
            Program.Frames(10);
            PopupMenuItem upgrade = Array.Find(house.GetComponentsInChildren<PopupMenuItem>(), i => i.MenuItemType == EPopupMenuItemType.EPMIT_Upgrade);
            Vector3 point = Camera.main.WorldToScreenPoint(upgrade.transform.position);
            Program.Run("touch " + point.x + " " + point.y, Console.Out);
            Program.Run("tap UI Root CommonGUI/Center/UIWinBuildingUpgrade/ButtonWidget/UpgradeButton", Console.Out);

            msg.Building onServer = server.Player.Home.buildings.Find(b => b.build_index == house.logicalUnit.uniqueIndex);
            Assert.True(FramesUntil(() => house.logicalUnit.GetBuildingUpgradeEndTime() == onServer.upgrade_end_time && onServer.upgrade_end_time != 0, 300));
            Assert.Equal(600u, onServer.upgrade_time_len);
            // The client's clock runs on its frames and the server's on the wall, so they may be seconds apart.
            Assert.Matches("^(10m( [0-9]s)?|9m 5[0-9]s)$", house.transform.Find("ProgressBar(Clone)/TimeText").GetComponent<TextMesh>().text);
        }
        finally
        {
            server.Stop();
        }
    }

    // With the ground's input layer disabled, a touch on the house reaches no ground handler: the
    // house is not selected. Enabled again, the same touch selects it.
    [Fact]
    public void ATouchOnADisabledLayerIsOfferedToNoneOfItsHandlers()
    {
        GameServer.GameServerHost server = StartSplash();
        try
        {
            SignInHome();
            Unit house = HouseReadyToSelect();
            InputManager.Instance.DisableLayer(EInputLayer.Ground);
            Program.Run("touch " + house.name, Console.Out);
            Assert.NotSame(house, UnitManager.Instance.SelectedUnit);

            InputManager.Instance.EnableLayer(EInputLayer.Ground);
            Program.Run("touch " + house.name, Console.Out);
            Assert.Same(house, UnitManager.Instance.SelectedUnit);
        }
        finally
        {
            InputManager.Instance.EnableLayer(EInputLayer.Ground);
            server.Stop();
        }
    }
}
