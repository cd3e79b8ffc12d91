/*
 * Landing ship logical unit that adds no verification data of its own: the size and data methods
 * defer to the base unit, and ToString prints identity, status, location, grid coordinates and
 * level.
 */
using System.IO;


public class LogicalLandingShip : LogicalUnit, ILogicalVerifiable
{
	public LogicalLandingShip(EUnitTypeID inTypeID)
	:base(inTypeID)
	{
	}

	public override int GetFullVerificationDataSize()
	{
		int ret = 0;
		ret += base.GetFullVerificationDataSize();
		return ret;
	}

	public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
	{
		base.GetFullVerificationData(ref memoryStreamForVerificationData);
	}

	public override string ToString()
	{
		return string.Format("[LogicalLandingShip: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}]", 
			ActorId, GetActorStatus(), Location, data, x, y, lvl);
	}

}
