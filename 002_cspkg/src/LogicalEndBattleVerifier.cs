/*
 * Snapshots end-of-battle state for verification: the result, the transporters involved, and the
 * research and hero lists from DataManager.
 */
using System.Collections.Generic;

/// <summary>
/// 校验器：比赛结束
/// </summary>
public class LogicalEndBattleVerifier : LogicalVerifier {
	public EMatchResult BattleResult;

	public List<LogicalTransporter> Transporters;

	public List<ResearchInfo> Researches;

	public List<HeroResearchInfo> Heroes;

	public LogicalEndBattleVerifier(int frameIndex, EMatchResult battleResult) : base(frameIndex) {
		BattleResult = battleResult;

		// Starts from the already-deployed groups, then appends more transporters depending on the
		// gameplay mode.
		Transporters = new List<LogicalTransporter>(LogicalDeploymentManager.Instance.SoldierGroupsDeployed);
        if(LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            foreach (var item in LogicalWorld.Instance.Game.LogicalTransporters)
            {
                Transporters.Add(item);
            }
        }
        else
        {
            // Appends transporters in deployment order: for each order value i, the first
            // transporter whose group has order i. Example: with three groups, B at order 0 and A
            // at order 1, B is appended and then A; order 2 matches nothing and adds none.
            for (int i = 0; i < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count; i++)
            {
                foreach (var transporter in LogicalWorld.Instance.Game.LogicalTransporters)
                {
                    if (LogicalWorld.Instance.Game.GetGroupSoldierDeployedOrder(transporter.SoldierGroupIndex) == i)
                    {
                        Transporters.Add(transporter);
                        break;
                    }
                }
            }        
        }

		Researches = DataManager.Instance.GetResearchInfoList();

		Heroes = DataManager.Instance.GetHeroInfoList();
	}
	
	public override string ToString() {
		return string.Format("[LogicalEndBattleVerifier: FrameIndex={0}, BattleResult={1}]", FrameIndex, BattleResult);
	}
}
