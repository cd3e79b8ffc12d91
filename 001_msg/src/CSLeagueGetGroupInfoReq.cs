/*
 * Asks for league group info. With no declared fields, it serializes to an empty payload apart
 * from any retained unknown fields.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSLeagueGetGroupInfoReq")]
  public class CSLeagueGetGroupInfoReq : IExtensible
  {
    public CSLeagueGetGroupInfoReq() {}
    

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
