/*
 * Base for sync events that act on the game through Execute.
 */
using UnityEngine;

public abstract class LogicalCommand : LogicalSyncEvent {
	public abstract void Execute();
}
