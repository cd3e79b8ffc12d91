/// <summary>
/// 指令：撤退/弃守
/// </summary>
public class LogicalRetreatCommand : LogicalCommand {
	public LogicalRetreatCommand() : base() {
	}

	/// <summary>
	/// Carries no data of its own; only FrameIndex says when it runs.
	/// </summary>
	public override void Execute() {

        // The same command surrenders in Defence mode and retreats in every other gameplay mode.
        if(LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            LogicalWorld.Instance.Game.RequireSurrender();
        }else
	        LogicalWorld.Instance.Game.RequireRetreat();		
	}
	
	public override string ToString() {
		return string.Format("[LogicalRetreatCommand: FrameIndex={0}]", FrameIndex);
	}
}
