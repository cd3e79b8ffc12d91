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
        LogicalWorld.Instance.Reset();
        GameClient.Instance.Shutdown();
        EngineLoop.LoadScene("");
    }

    // Runs frames until the condition holds, giving the socket a moment between frames.
    private static bool FramesUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Program.Frames(1);
            System.Threading.Thread.Sleep(2);
        }
        return done();
    }

    [Fact]
    public void SplashSceneShowsTheLoginScreenAndSigningInLoadsHome()
    {
        GameServer.GameServerHost server = new GameServer.GameServerHost(IPAddress.Loopback, 0);
        server.Start();
        server.RunInBackground();
        try
        {
            WIConfig.GetConfig().SetProperty("server_host", "127.0.0.1");
            WIConfig.GetConfig().SetProperty("server_port", server.Port.ToString());
            Program.Start("Splash");
            Program.Frames(1);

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

            Program.Run("type " + LoginPanel + "/Username/1 10001", Console.Out);
            Program.Run("type " + LoginPanel + "/Password/1 secret", Console.Out);
            Program.Run("tap " + LoginPanel + "/common_button_SignIn", Console.Out);

            Assert.True(FramesUntil(() => Application.loadedLevelName == "PlayerBaseMainScene", 300));
            Assert.True(OnlineClient.accountLoggedIn);
            // The typed account is the open id the client signed in with.
            Assert.Equal("010001", DataManager.Instance.playerProfile.OpenIdWithPrefix);
            // SplashSceneGUILoader.StartLoadLevel loaded the game's data and assets before the level.
            Assert.NotNull(LogicalData.GetBuildingData(1000000));
            Assert.True(AssetStore.Instance.AssetsLoaded);
            // WorldInfo.Start on the PlayerBaseMainScene asks for home; its answer builds the
            // server's base and hands over its resources.
            Assert.True(FramesUntil(() => LogicalWorld.Instance.PendingMapID == -1, 60));
            Assert.Equal(WorldMapStore.MAPID_HOME, LogicalWorld.Instance.CurrentMapID);
            Assert.Equal(server.Player.Home.buildings.Count, LogicalWorld.Instance.Game.BuildingList.Count);
            Assert.Equal(5000, DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Gold));
        }
        finally
        {
            server.Stop();
        }
    }
}
