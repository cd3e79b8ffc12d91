/*
 * An attack reply bundling a result code, the updated MiniIsland under tag 2, the amount
 * drop_currency under tag 3 and a repeated list of CSMiniWorldDropItem under tag 4. The island is
 * a nested message that stays null when absent, while the drop list starts empty and gains just
 * the items the sender wrote.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a training island attack: the island's new state and what it dropped.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMiniWorldAttackRes")]
  public class CSMiniWorldAttackRes : IExtensible
  {
    public CSMiniWorldAttackRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private MiniIsland _island;
    [ProtoMember(2, IsRequired = false, Name=@"island", DataFormat = DataFormat.Default)]
    public MiniIsland island
    {
      get { return _island; }
      set { _island = value; }
    }
    private int _drop_currency;
    /// <summary>
    /// drop_currency is a single int kept apart from drop_items; zero may be omitted.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name=@"drop_currency", DataFormat = DataFormat.TwosComplement)]
    public int drop_currency
    {
      get { return _drop_currency; }
      set { _drop_currency = value; }
    }
    private readonly List<CSMiniWorldDropItem> _drop_items = new List<CSMiniWorldDropItem>();
    [ProtoMember(4, Name=@"drop_items", DataFormat = DataFormat.Default)]
    public List<CSMiniWorldDropItem> drop_items
    {
      get { return _drop_items; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
