/// <summary>
/// One straight segment of a unit's route and the number of logical frames it takes to walk it.
/// </summary>
public struct PendingMovementAndTotalFrame
{
    public HundredfoldIntPosition StartPosition;
    public HundredfoldIntPosition EndPosition;
    public int TotalFrame;
}
