/*
 * Decoration unit that adds no state of its own. Its verification size and data come entirely from
 * LogicalUnit, and ToString prints the shared actor fields, position and level for logs.
 */
using System.IO;

public class LogicalDeco : LogicalUnit, ILogicalVerifiable
{
	public LogicalDeco (EUnitTypeID inTypeID) : base(inTypeID)
	{
	}
	
	public override int GetFullVerificationDataSize()
    {
        int size = 0;
        size += base.GetFullVerificationDataSize();
        return size;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }
    
    public override string ToString ()
    {
        return string.Format("[LogicalDeco: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}]", ActorId, GetActorStatus(), Location, data, x, y, lvl);
    }
}
