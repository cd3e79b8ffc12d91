/// <summary>
/// Building that reports it cannot explode when the game finishes.
/// </summary>
public class LogicalArtilleryLauncher : LogicalBuilding
{
    public LogicalArtilleryLauncher(EUnitTypeID typID) : base(typID)
    {
    }
    public override bool CanExplodeWhenGameFinished()
    {
        return false;
    }
}
