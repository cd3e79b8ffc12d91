/*
 * One entry of CSProduceTroopReq.prods, holding boat_index, an integer data, prod_num, and the
 * flags is_hero and change under tags 1 to 5. Several entries can name the same boat_index, and
 * nothing in the class merges or rejects such duplicates.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Troops ordered for one transporter.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSProduceTroopReqItem")]
  public class CSProduceTroopReqItem : IExtensible
  {
    public CSProduceTroopReqItem() {}

    private int _boat_index;
    /// <summary>
    /// A boat_index of zero may be left off the wire, so it reads back the same as an unset index.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"boat_index", DataFormat = DataFormat.TwosComplement)]
    public int boat_index
    {
      get { return _boat_index; }
      set { _boat_index = value; }
    }
    private int _data;
    [ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = DataFormat.TwosComplement)]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _prod_num;
    /// <summary>
    /// prod_num is a signed int with no range check here; a negative count is encoded as a ten-byte
    /// varint.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name=@"prod_num", DataFormat = DataFormat.TwosComplement)]
    public int prod_num
    {
      get { return _prod_num; }
      set { _prod_num = value; }
    }
    private bool _is_hero;
    [ProtoMember(4, IsRequired = false, Name=@"is_hero", DataFormat = DataFormat.Default)]
    public bool is_hero
    {
      get { return _is_hero; }
      set { _is_hero = value; }
    }
    private bool _change;
    [ProtoMember(5, IsRequired = false, Name=@"change", DataFormat = DataFormat.Default)]
    public bool change
    {
      get { return _change; }
      set { _change = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
