using System;
using System.Diagnostics;
using System.Net;
using Xunit;

/// <summary>
/// A session with the game server stand-in as the game opens one: the server runs in-process on
/// a free port, the settings server_host/server_port point the client at it and OnlineClient.Init
/// connects and logs in.
/// </summary>
internal static class OnlineSession
{
    /// <summary>Starts the server stand-in and logs the shared OnlineClient in; returns the login's result code.</summary>
    public static GameServer.GameServerHost Login(out int loginResult)
    {
        // The server stand-in's rules come from the client's own data, as its program loads them.
        LogicalData.LoadAllData();
        GameServer.GameServerHost server = new GameServer.GameServerHost(IPAddress.Loopback, 0);
        server.Start();
        server.RunInBackground();

        // Start from a closed session, as after a log out.
        OnlineClient.Instance.Shutdown();
        WIConfig.GetConfig().SetProperty("server_host", "127.0.0.1");
        WIConfig.GetConfig().SetProperty("server_port", server.Port.ToString());
        DataManager.Instance.SetAccessToken("token");
        DataManager.Instance.SetOpenID(WGPlatform.ePlat.QQPLATID, "tester");
        DataManager.Instance.SetTeaEncryptionKeyA(DataManager.Instance.GetOpenIdWithPrefixInByteArray());

        int result = -1;
        OnlineClient.Instance.loginSuccessHandler = (retCode, info) => result = retCode;
        OnlineClient.Instance.loginFailHandler = (retCode, info) => result = retCode;

        // Init connects (or reconnects); once connected the client logs in by itself.
        OnlineClient.Instance.Init();
        Pump(() => OnlineClient.accountLoggedIn);
        loginResult = result;
        return server;
    }

    /// <summary>Runs the client's updates until the condition holds or 5 seconds pass; returns the condition.</summary>
    public static bool Pump(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            OnlineClient.Instance.Update();
            System.Threading.Thread.Sleep(10);
        }
        return done();
    }

    /// <summary>Every request sent so far is answered (or the network is shut down).</summary>
    public static bool Answered()
    {
        NetworkManager network = OnlineClient.Instance.TheNetworkManager;
        return network == null || network.LastReceivedPkgSequenceID == network.LastSendPkgSequenceID;
    }

    /// <summary>Runs the client's updates until every request sent so far is answered.</summary>
    public static void PumpUntilAnswered()
    {
        Assert.True(Pump(Answered));
    }

    public static void Close(GameServer.GameServerHost server)
    {
        // The server stand-in answers on the game's data in this process, which the next test
        // loads anew or releases: the answers to what was sent come in first.
        Pump(Answered);
        // The session's account and the tutorial its login started end with it, as the game's
        // shutdown ends them (DataManager.Shutdown). Left, a package sent before the next sign-in
        // keeps this account's openid for the network, and the next sign-in takes up the tutorial
        // again, which hides the slide menu.
        DataManager.Instance.playerProfile.Shutdown();
        DataManager.Instance.tutorialData.Shutdown();
        OnlineClient.Instance.Shutdown();
        server.Stop();
    }
}
