/// <summary>
/// Building type that only passes its unit type on to LogicalBuilding.
/// </summary>
public class LogicalCrate : LogicalBuilding
{
	public LogicalCrate (EUnitTypeID inTypeID) : base(inTypeID)
    {
    }
}
