/*
 * Plain protobuf-net data holder with six optional fields. None of them is validated, so a count
 * or price can arrive as zero or negative and the reader must handle that.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One article of the mall: its slot, resource or item id, count, prices and whether it is sold.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Commodity")]
  public class Commodity : IExtensible
  {
    public Commodity() {}

    /// <summary>
    /// Slot 0 is the default and is never written, so an article in slot 0 carries no index field
    /// on the wire.
    /// </summary>
    private int _index;
    [ProtoMember(1, IsRequired = false, Name=@"index", DataFormat = DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    private int _id;
    [ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _num;
    [ProtoMember(3, IsRequired = false, Name=@"num", DataFormat = DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    /// <summary>
    /// Each of the two prices reads back as 0 when absent, which cannot be told apart from a price
    /// of 0.
    /// </summary>
    private int _diamond_price;
    [ProtoMember(4, IsRequired = false, Name=@"diamond_price", DataFormat = DataFormat.TwosComplement)]
    public int diamond_price
    {
      get { return _diamond_price; }
      set { _diamond_price = value; }
    }
    private int _bag_currency_price;
    [ProtoMember(5, IsRequired = false, Name=@"bag_currency_price", DataFormat = DataFormat.TwosComplement)]
    public int bag_currency_price
    {
      get { return _bag_currency_price; }
      set { _bag_currency_price = value; }
    }
    /// <summary>
    /// false is omitted on write, so an article missing this field reads as not sold out.
    /// </summary>
    private bool _has_sold_out;
    [ProtoMember(6, IsRequired = false, Name=@"has_sold_out", DataFormat = DataFormat.Default)]
    public bool has_sold_out
    {
      get { return _has_sold_out; }
      set { _has_sold_out = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
