/*
 * Sends a request that has no fields. On the wire it could hold only unknown fields kept in the
 * extension object.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for the player's achievements.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSAchievemnetInfoReq")]
  public class CSAchievemnetInfoReq : IExtensible
  {
    public CSAchievemnetInfoReq() {}

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
