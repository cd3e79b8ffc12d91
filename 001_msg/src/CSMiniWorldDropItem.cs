/*
 * A pair of integers, data and num, under tags 1 and 2, sent as the elements of the repeated
 * drop_items field of CSMiniWorldAttackRes.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One item dropped by a training island attack: item id and count.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMiniWorldDropItem")]
  public class CSMiniWorldDropItem : IExtensible
  {
    public CSMiniWorldDropItem() {}

    private int _data;
    [ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = DataFormat.TwosComplement)]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _num;
    /// <summary>
    /// num is a plain int; elements that repeat the same data value are not merged here, and each
    /// keeps its own count.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"num", DataFormat = DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
