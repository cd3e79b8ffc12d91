/*
 * A request holding townhall_level under tag 1; it has the same wire layout as CSMallGetReq, and
 * nothing in the bytes tells the two apart.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Pays for new mall articles.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMallRefreshReq")]
  public class CSMallRefreshReq : IExtensible
  {
    public CSMallRefreshReq() {}

    private int _townhall_level;
    /// <summary>
    /// A level of zero may be omitted.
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
