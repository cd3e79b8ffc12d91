/*
 * Verification data comes out as a size, written into a MemoryStream, or filled into a
 * LogicalActorDetail. Both objects are passed by ref, so an implementation may replace the
 * caller's instance.
 */
using System.IO;
using msg;

public interface ILogicalVerifiable
{
    int GetFullVerificationDataSize();

    void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData);

    void GetProtoBufVerificationData(ref LogicalActorDetail actorDetail);
}
