/*
 * A request naming one article by commodity_index under tag 1; an index of zero may be left off
 * the wire and still reads back as zero.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Buys one article of the mall.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMallBuyReq")]
  public class CSMallBuyReq : IExtensible
  {
    public CSMallBuyReq() {}

    private int _commodity_index;
    /// <summary>
    /// The index is a plain int with no range check here.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"commodity_index", DataFormat = DataFormat.TwosComplement)]
    public int commodity_index
    {
      get { return _commodity_index; }
      set { _commodity_index = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
