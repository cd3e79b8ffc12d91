/// <summary>
/// 指令：投放士兵
/// </summary>
public class LogicalDeploymentCommand : LogicalCommand {
	/// <summary>
	/// Group identifier passed to LogicalDeploymentManager.DeploySoldier together with
	/// TargetPosition.
	/// </summary>
	public int GroupIdToBeDeployed {
		get;
		private set;
	}

	/// <summary>
	/// Kept for logging: ToString prints it, while Execute never reads it.
	/// </summary>
	public int TransporterIndex {
		get;
		private set;
	}

	/// <summary>
	/// 目标位置
	/// </summary>
	/// <value>目标位置</value>
	public HundredfoldIntPosition TargetPosition {
		get;
		private set;
	}

	/// <summary>
	/// FrameIndex is not set here; it is inherited from LogicalSyncEvent and stays 0 until assigned
	/// elsewhere.
	/// </summary>
	public LogicalDeploymentCommand(HundredfoldIntPosition inTargetPosition, int groupIdToBeDeployed, int transporterIndex) : base() {
		GroupIdToBeDeployed = groupIdToBeDeployed;
		TransporterIndex = transporterIndex;

		TargetPosition = inTargetPosition;
	}

	public override void Execute() {
		LogicalDeploymentManager.Instance.DeploySoldier(GroupIdToBeDeployed, TargetPosition);
	}
	
	public override string ToString() {
		return string.Format("[LogicalDeploymentCommand: FrameIndex={0}, TargetPosition={1}, GroupIdToBeDeployed={2}, TransporterIndex={3}]", FrameIndex, TargetPosition, GroupIdToBeDeployed, TransporterIndex);
	}
}
