/// <summary>
/// Each affected unit is only stunned, for lastFrame, without damage.
/// </summary>
public class LogicalStunProj : LogicalProjectile
{
	public LogicalStunProj()
	{
	}
	
	public override void AffectActor(LogicalUnit logicalUnit)
	{
		logicalUnit.Stun(lastFrame);
	}
}
