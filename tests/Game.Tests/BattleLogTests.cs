using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle log from the world map: its window lists the server's logs, a log's tip takes its
/// award and downloads its replay from the server stand-in on this machine, which plays to the
/// end the log tells; and the rules of the log list and of the download's refusals.
/// </summary>
[Collection("Network")]
public class BattleLogTests : IDisposable
{
    private const string Log = "UI Root CommonGUI/Center/UIWinBattleLog/FlyInOut/Bg/LogScrollView/LogGrid/";
    private const string Tip = "UI Root/PopupTooltip/BattleLogTip_Player(Clone)/Content/";
    private const string Messages = "UI Root CommonGUI/Top/MessageList/TextList";

    private readonly GameServer.GameServerHost server;

    public BattleLogTests()
    {
        Program.RealTime = false;
        // The server's world is made of the region data.
        LogicalData.LoadAllData();
        server = StartTests.StartSplash();
        StartTests.SignInHome();
        // On the world map, once the server's logs are in, its BattleLog button opens their window.
        Assert.True(UICamera.Tap(GUIManager.Instance.GUINavigationController.GetButton(ENavButtonType.WorldMap).ThisButton.gameObject));
        Assert.True(StartTests.FramesUntil(() => BattleLog.logList.Count == 5 && GUIManager.Instance.GUINavigationController.GetButton(ENavButtonType.BattleLog) != null, 600));
        Assert.True(UICamera.Tap(GUIManager.Instance.GUINavigationController.GetButton(ENavButtonType.BattleLog).ThisButton.gameObject));
        Assert.True(StartTests.FramesUntil(() => Program.Find(Log + "listitem(1)/BattleLogItem(Clone)") != null, 300));
    }

    public void Dispose()
    {
        StartTests.Unload();
        server.Stop();
        BattleLog.logList.Clear();
        BattleLog.newLogCount = BattleLog.newHomeAttackedLogCount = 0;
        LogicalSyncManager.ClearExtraInfoForReplayMode();
        WorldMapGUIController.openBattleLogAfterReplay = false;
    }

    private static void Tap(string path)
    {
        Assert.True(UICamera.Tap(Program.Find(path)), path);
        StartTests.FramesUntil(() => false, 30);
    }

    private static string Message()
    {
        return Program.Find(Messages).GetComponent<UITextList>().textLabel.text;
    }

    private long Diamonds()
    {
        return server.Player.Resources[(int)EResourceType.Diamond];
    }

    [Fact]
    public void ALogsAwardIsTakenAndItsReplayPlaysToTheEndTheLogTells()
    {
        // Newest first: the attack of an hour ago, beaten off, with its award of 10 diamonds.
        Assert.Equal(4, BattleLog.logList[0].LogIndex);
        Assert.Equal(EBattleResult.BattleResult_Win, BattleLog.logList[0].battleResult);
        Tap(Log + "{1h}");
        Assert.Equal("Raider 102", Program.Find(Tip + "labelPlayerName").GetComponent<UILabel>().text);
        long diamonds = Diamonds();
        Tap(Tip + "btnClaimReward");
        Assert.True(StartTests.FramesUntil(() => Diamonds() == diamonds + 10, 300));
        Assert.True(BattleLog.logList[0].hasGotRewards);
        Assert.Null(Program.Find(Tip + "btnClaimReward"));
        // The diamonds fly to the HUD's count before the replay leaves the scene.
        Assert.True(StartTests.FramesUntil(() => Program.Find("UI Root CommonGUI/TopRight/UIProfileDiamond/infoItem/text").GetComponent<UILabel>().text.Replace(",", "") == (diamonds + 10).ToString(), 300));

        Tap(Tip + "btnReplay");
        Assert.True(StartTests.FramesUntil(() => LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay
            && LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BattleEnded, 1500));
        // The raider landed, was beaten and retreated: the attacker's defeat, as the log tells.
        Assert.True(LogicalWorld.Instance.Game.HasEnterBeginBattle);
        Assert.Equal(EMatchResult.MR_Defeat, LogicalWorld.Instance.Game.MatchResult);
        Assert.NotNull(Program.Find("UI Root GUI/Center/ReplayRestartButton"));
    }

    [Fact]
    public void AReplayOfAnotherVersionOrMissingIsRefusedWithTheGamesMessageAndAnAwardIsGivenOnce()
    {
        // The older log's replay was recorded by another version of the game.
        Tap(Log + "{1d}");
        Tap(Tip + "btnReplay");
        Assert.EndsWith("This replay is not available.", Message());
        Assert.Null(LogicalSyncManager.DownloadedReplayData);

        // The newer one's replay is no longer kept: the download fails (404) with the same message.
        server.Player.Replays.Remove(4);
        Program.Find(Messages).GetComponent<UITextList>().Clear();
        Tap(Log + "{1h}");
        Tap(Tip + "btnReplay");
        Assert.EndsWith("This replay is not available.", Message());
        Assert.Null(LogicalSyncManager.DownloadedReplayData);

        // The award is given once: asked again, the server refuses it.
        long diamonds = Diamonds();
        Tap(Tip + "btnClaimReward");
        Assert.True(StartTests.FramesUntil(() => Diamonds() == diamonds + 10, 300));
        NetworkManager network = OnlineClient.Instance.TheNetworkManager;
        OnlineClient.Instance.OnlineRequest_BattleLog_GetReward(4);
        Assert.True(StartTests.FramesUntil(() => network.LastReceivedPkgSequenceID == network.LastSendPkgSequenceID, 300));
        Assert.Equal(diamonds + 10, Diamonds());
    }

}

/// <summary>
/// The list's rules (BattleLog.UpdateBattleData): newest first, the unread logs and the unread
/// attacks on the home counted, a lost defence's resources kept, and an empty answer keeping the
/// list it has.
/// </summary>
[Collection("Network")]
public class BattleLogListTests : IDisposable
{
    public void Dispose()
    {
        BattleLog.logList.Clear();
        BattleLog.newLogCount = BattleLog.newHomeAttackedLogCount = 0;
    }

    [Fact]
    public void TheLogListIsNewestFirstWithItsUnreadCountsAndAnEmptyAnswerKeepsIt()
    {
        List<msg.CSBattleLog> logs = new List<msg.CSBattleLog>();
        logs.Add(Entry(1, 100, WorldMapObject.TYPE_HOME, EBattleResult.BattleResult_Lost, 1));
        logs.Add(Entry(2, 300, WorldMapObject.TYPE_PLAYER_BASE, EBattleResult.BattleResult_Win, 0));
        logs.Add(Entry(3, 200, WorldMapObject.TYPE_HOME, EBattleResult.BattleResult_Lost, 0));
        BattleLog.UpdateBattleData(logs);

        Assert.Equal(new[] { 2, 3, 1 }, BattleLog.logList.ConvertAll(l => l.LogIndex).ToArray());
        Assert.Equal(2, BattleLog.newLogCount);
        Assert.Equal(1, BattleLog.newHomeAttackedLogCount);
        Assert.Equal(EBattleLogType.BattleLog_PlayerBase, BattleLog.logList[0].logType);
        Assert.Single(BattleLog.logList[1].resourceLost);
        Assert.Empty(BattleLog.logList[0].resourceLost);

        BattleLog.UpdateBattleData(new List<msg.CSBattleLog>());
        Assert.Equal(3, BattleLog.logList.Count);
        Assert.Equal(2, BattleLog.newLogCount);
    }

    private static msg.CSBattleLog Entry(int index, uint time, int islandType, EBattleResult result, int read)
    {
        msg.BattleLog content = new msg.BattleLog { battle_target = new msg.BattleTarget { island_id = index, island_type = islandType }, start_time = time, defend_result = (int)result };
        content.defender_lost_resources.Add(new msg.Resource { res_type = (int)EResourceType.Gold, res_num = 50 });
        return new msg.CSBattleLog { index = index, read_flag = read, log_content = content };
    }
}
