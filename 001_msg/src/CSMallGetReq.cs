/*
 * A request carrying a single integer, townhall_level, under tag 1, with no other state.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for the mall's articles.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMallGetReq")]
  public class CSMallGetReq : IExtensible
  {
    public CSMallGetReq() {}

    private int _townhall_level;
    /// <summary>
    /// Zero may be omitted on the wire and reads back as zero, so a zero level and a missing one
    /// cannot be told apart.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"townhall_level", DataFormat = DataFormat.TwosComplement)]
    public int townhall_level
    {
      get { return _townhall_level; }
      set { _townhall_level = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
