/// <summary>
/// Phase of a UnifiedTouch: New on the sample it starts, Ongoing while held, Finished on release,
/// NoAction for a slot with no touch.
/// </summary>
public enum UnifiedTouchPhase
{
    NoAction,
    New,
    Ongoing,
    Finished,
}
