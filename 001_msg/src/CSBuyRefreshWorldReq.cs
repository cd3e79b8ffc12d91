using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Pays for a new island of a kind on the world map.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSBuyRefreshWorldReq")]
  public class CSBuyRefreshWorldReq : IExtensible
  {
    public CSBuyRefreshWorldReq() {}

    private int _island_type;
    [ProtoMember(1, IsRequired = false, Name=@"island_type", DataFormat = DataFormat.TwosComplement)]
    public int island_type
    {
      get { return _island_type; }
      set { _island_type = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
