using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// A building or trap that an outpost upgrade added or raised: its unit id and index.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSChangeBuilding")]
  public class CSChangeBuilding : IExtensible
  {
    public CSChangeBuilding() {}

    private int _data;
    [ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = DataFormat.TwosComplement)]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _build_index;
    [ProtoMember(2, IsRequired = false, Name=@"build_index", DataFormat = DataFormat.TwosComplement)]
    public int build_index
    {
      get { return _build_index; }
      set { _build_index = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
