/*
 * Obstacle logical unit that adds no verification data of its own. It registers itself in the grid
 * cell map when initialized, blocks one cell less than its floor space on each axis, and never
 * reports a projectile as in range.
 */
using System.IO;


public class LogicalObstacle : LogicalUnit, ILogicalVerifiable
{
	public LogicalObstacle(EUnitTypeID inTypeID)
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
		return string.Format("[LogicalObstacle: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TeamNum={7}]", 
			ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum());
	}

	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		LogicalGridCell.Instance.UpdateCellInfo(this, false);
	}
	public override int GetBlockingWidth()
	{
		// Example: a floor width of 3 blocks 2 cells, while a width of 1 or less still blocks 1
		// cell because of the clamp.
		int w = this.GetFloorSpaceWidth() - 1;
		if (w <= 0) 
		{
			w = 1;
		}
		return w;
	}
	public override int GetBlockingHeight()
	{
		int h = this.GetFloorSpaceHeight() - 1;
		if (h <= 0) 
		{
			h = 1;
		}
		return h;
	}
	public override bool CheckInProjectileRange(int attackRange, HundredfoldIntPosition projectilePos)
	{
		return false;
	}
}
