/*
 * Plays a replay file bundled as a resource, or waits for a replay to end. For Replay_Start,
 * Execute loads the file bytes, hands a copy to LogicalSyncManager, extracts version and terrain
 * info, and enters the home map in replay mode. That step completes when the match status reaches
 * BeforeBattle. Replay_End does nothing at start and completes on BattleEnded. An empty or missing
 * file, or no battle controller, ends the step as failed.
 */
using UnityEngine;

public class Guideline_Replay : Guideline
{
    protected Vector3 focusScreenPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
    protected float focusTransitionTime = 0.5f;

    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        if (targetOp == ETutorialOp.Replay_Start)
        {
            byte[] dataBuffer = WICore.ReadBinaryFileDataFromResource(replayFile);
            if (dataBuffer != null && dataBuffer.Length > 0 && TutorialUtil.MatchBattleCtrl != null)
            {
                LogicalSyncManager.DownloadedReplayDataFrom = replayFile;
                LogicalSyncManager.DownloadedReplayData = new byte[dataBuffer.Length];
                // Copies into a new array of the same length, so the stored replay data does not
                // share the buffer read from the resource.
                System.Buffer.BlockCopy(dataBuffer, 0, LogicalSyncManager.DownloadedReplayData, 0, LogicalSyncManager.DownloadedReplayData.Length);
                LogicalSyncManager.ExtractVersionInfoFromReplayData();
                LogicalSyncManager.ExtractTerrainInfoFromReplayData();

                // We need to revert this before starting another replay
                // so that the correct terrain will be loaded.
                LogicalWorld.Instance.PendingMapID = -1;

                LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "Guideline";

                // The home map ID is passed with replay mode; the terrain to load comes from the
                // replay data, which is why PendingMapID is reset first.
                TutorialUtil.MatchBattleCtrl.GoToMatch(WorldMapStore.MAPID_HOME, EGameMode.Replay, EGameplayMode.Normal, TutorialUtil.LoadingCloud, false, false);
            }
            else
            {
                // Reports failure, so a missing file does not leave the tutorial waiting for a
                // replay that never starts.
                Accomplished(false);
            }
        }
    }

    public override bool CheckPrerequisites()
    {
        // Replay_Start also needs a file name to load; Replay_End needs nothing else.
        if (targetOp == ETutorialOp.Replay_End || (targetOp == ETutorialOp.Replay_Start && !string.IsNullOrEmpty(replayFile)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void EventReplayStatusChanged(EMatchStatus status)
    {
        if (targetOp == ETutorialOp.Replay_Start && status == EMatchStatus.BeforeBattle)
        {
            Accomplished();
        }
        else if (targetOp == ETutorialOp.Replay_End && status == EMatchStatus.BattleEnded)
        {
            Accomplished();
        }
    }
}
