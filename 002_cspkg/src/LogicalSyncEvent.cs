/// <summary>
/// Base for events tied to a simulation frame through FrameIndex.
/// </summary>
public abstract class LogicalSyncEvent {
	public int FrameIndex;
}
