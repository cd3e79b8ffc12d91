/**
 * Logical Module is used to extend the actor with specific behaviors
 */
public class LogicalModule
{
	protected LogicalActor			Owner;

	public LogicalModule(LogicalActor inOwner)
	{
		Owner = inOwner;
	}

	public virtual void OnRemoved() {}
}

public class LogicalBehaviorModule : LogicalModule
{
	public LogicalBehaviorModule(LogicalActor inOwner) : base(inOwner)
	{}

	public virtual void OnBeginBattle() {}
}

public class LogicalUpdateModule : LogicalBehaviorModule
{
	/// <summary>
	/// Absolute frame at which the module is next due; subclasses move it forward to sleep between
	/// calls.
	/// </summary>
	protected int					nextCallFrameNum;	// The module should be called on nextCallFrameNum
	protected int					UpdateFrameNum;		// How long the Update module should run
	protected int					StartFrameNum;

	/// <summary>
	/// The first call is due on the frame after construction, so a module added mid-frame does not
	/// run in that same frame.
	/// </summary>
	public LogicalUpdateModule(LogicalActor inOwner, int inUpdateFrameNum) : base(inOwner)
	{
		UpdateFrameNum				= inUpdateFrameNum;

		SetAwakeFrame(LogicalWorld.Instance.FrameCount + 1);
	}

	public int NextCallFrameNum
	{
		get
		{
			return nextCallFrameNum;
		}
	}

	/// <summary>
	/// Resets the lifetime window too, so the update period counts from the awake frame, not from
	/// construction.
	/// </summary>
	public void SetAwakeFrame(int inAwakeFrameNum)
	{
		nextCallFrameNum			= inAwakeFrameNum;
		StartFrameNum				= inAwakeFrameNum;
	}

	public virtual ModuleSleepType Update()
	{
		return ModuleSleepType.SleepType_Forever;
	}

	/**
	 * Check if the module needs to be updated.
	 * For example, effect module may need a EndTime to check
	 */
	public virtual bool IsUpdateTimeEnd()
	{
		return LogicalWorld.Instance.FrameCount > StartFrameNum + UpdateFrameNum;
	}
}
