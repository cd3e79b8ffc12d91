using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for the player's victory points and matchmaking scores.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSLoadVictoryPointReq")]
  public class CSLoadVictoryPointReq : IExtensible
  {
    public CSLoadVictoryPointReq() {}

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
