/*
 * A request holding two integers, data and lvl, plus a nested CSBagUpdate message under tag 3.
 * protobuf-net writes the integers as varints and the nested message as a length-prefixed block,
 * emitting fields in tag order.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Raises a hero's level, spending the bag items listed.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSHeroUpgradeLvlReq")]
  public class CSHeroUpgradeLvlReq : IExtensible
  {
    public CSHeroUpgradeLvlReq() {}

    private int _data;
    [ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = DataFormat.TwosComplement)]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _lvl;
    [ProtoMember(2, IsRequired = false, Name=@"lvl", DataFormat = DataFormat.TwosComplement)]
    public int lvl
    {
      get { return _lvl; }
      set { _lvl = value; }
    }
    /// <summary>
    /// If bag_update is left null it is not written at all, and a reader gets null back.
    /// </summary>
    private CSBagUpdate _bag_update;
    [ProtoMember(3, IsRequired = false, Name=@"bag_update", DataFormat = DataFormat.Default)]
    public CSBagUpdate bag_update
    {
      get { return _bag_update; }
      set { _bag_update = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
