/*
 * Carries one integer, log_type, as protobuf field 1 of a request; protobuf-net builds it through
 * the empty constructor and fills the property by tag.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks how many battle logs of a kind are new.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetNewLogNumReq")]
  public class CSGetNewLogNumReq : IExtensible
  {
    public CSGetNewLogNumReq() {}

    private int _log_type;
    /// <summary>
    /// Tag 1 is the field's identity on the wire, so renumbering it breaks any peer still using the
    /// old number.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"log_type", DataFormat = DataFormat.TwosComplement)]
    public int log_type
    {
      get { return _log_type; }
      set { _log_type = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
