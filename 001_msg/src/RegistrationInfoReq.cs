using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Signs in for the day's registration reward.
  /// </summary>
  [Serializable, ProtoContract(Name=@"RegistrationInfoReq")]
  public class RegistrationInfoReq : IExtensible
  {
    public RegistrationInfoReq() {}

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
