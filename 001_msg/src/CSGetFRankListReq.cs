/*
 * Sends a request that has no fields. Only unknown fields held in the extension object would ever
 * be written for it.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for the friends ranking.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetFRankListReq")]
  public class CSGetFRankListReq : IExtensible
  {
    public CSGetFRankListReq() {}

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
