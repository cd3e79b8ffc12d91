/*
 * Runs a replay inside the current operate scene as a movie the player cannot control. Execute
 * starts the replay from replayFile, turns input off, shows the movie HUD and sets every soldier
 * to one hitpoint. If the start fails, it logs a warning and completes at once. The step completes
 * when the replay reaches BattleEnded. OnAccomplished then turns input back on, hides the HUD,
 * cleans up the replay and starts building recovery.
 */
using UnityEngine;

public class Guideline_ReplayInOperate : Guideline
{
    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        if (LogicalWorld.Instance.Game.StartReplayInOperate(replayFile))
        {
            TutorialUtil.SetInputEnabled(false);
            MonoBehaviourSingleton<TutorialManager>.Instance.ShowMovieHUD(true);

            if (LogicalWorld.Instance.Game.LogicalSoldierGroups != null)
            {
                // Visits every soldier of every group and sets both current and maximum hitpoints
                // to 1.
                for (int j = 0; j < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count; j++)
                {
                    SoldierGroup group = LogicalWorld.Instance.Game.LogicalSoldierGroups[j];
                    for (int k = 0; k < group.LogicalSoldierGroup.Count; k++)
                    {
                        LogicalSoldier ls = (LogicalSoldier)group.LogicalSoldierGroup[k];
                        ls.hitpoints = 1;
                        ls.maxHitpoints = 1;
                    }
                }
            }
        }
        else
        {
            WICore.InternalWarning("StartReplayInOperate failed: " + replayFile);
            // Completing here still runs OnAccomplished, so input and the HUD are restored even
            // though the replay never started.
            Accomplished();
        }
    }

    public override bool CheckPrerequisites()
    {
        if (targetOp != ETutorialOp.Replay_Operate || string.IsNullOrEmpty(replayFile))
        {
            return false;
        } 

        return true;
    }

    protected override void OnAccomplished(bool success)
    {
        base.OnAccomplished(success);

        TutorialUtil.SetInputEnabled(true);
        MonoBehaviourSingleton<TutorialManager>.Instance.ShowMovieHUD(false);

        // The cleanup runs only for Replay_Operate, the one op that CheckPrerequisites accepts.
        if (targetOp == ETutorialOp.Replay_Operate)
        {
            LogicalWorld.Instance.Game.CleanupAfterRelayInOperate();
            OperationUtil.StartBuildingRecovery();
        }
    }

    public override void EventReplayStatusChanged(EMatchStatus status)
    {
        if (targetOp == ETutorialOp.Replay_Operate && status == EMatchStatus.BattleEnded)
        {
            Accomplished();
        }
    }
}
