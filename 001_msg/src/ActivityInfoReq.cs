using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for the list of running activities.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ActivityInfoReq")]
  public class ActivityInfoReq : IExtensible
  {
    public ActivityInfoReq() {}

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
