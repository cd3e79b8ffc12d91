/*
 * A reply that mirrors CSHeroUpgradeLvlReq behind a leading result code: data, lvl and bag_update
 * come back under tags one higher than in the request, so the bytes of one class cannot be read as
 * the other.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a hero level upgrade.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSHeroUpgradeLvlRes")]
  public class CSHeroUpgradeLvlRes : IExtensible
  {
    public CSHeroUpgradeLvlRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _data;
    [ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = DataFormat.TwosComplement)]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _lvl;
    [ProtoMember(3, IsRequired = false, Name=@"lvl", DataFormat = DataFormat.TwosComplement)]
    public int lvl
    {
      get { return _lvl; }
      set { _lvl = value; }
    }
    /// <summary>
    /// bag_update is a reference that stays null after deserialization when the sender left tag 4
    /// out, so readers must check it before use.
    /// </summary>
    private CSBagUpdate _bag_update;
    [ProtoMember(4, IsRequired = false, Name=@"bag_update", DataFormat = DataFormat.Default)]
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
