/*
 * Request to open one lottery box dropped in battle. It has the same island, box and town hall
 * fields as the buy-all request, under the same numbers, plus a list of resource ids to remove.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Opens one lottery box dropped in battle.
  /// </summary>
  [Serializable, ProtoContract(Name=@"DropLotteryBoxUseReq")]
  public class DropLotteryBoxUseReq : IExtensible
  {
    public DropLotteryBoxUseReq() {}

    /// <summary>
    /// island_id and island_type use fields 1 and 2 here just as in DropLotteryBoxBuyAllReq. Either
    /// one reads as 0 when it is absent.
    /// </summary>
    private int _island_id;
    [ProtoMember(1, IsRequired = false, Name=@"island_id", DataFormat = DataFormat.TwosComplement)]
    public int island_id
    {
      get { return _island_id; }
      set { _island_id = value; }
    }
    private int _island_type;
    [ProtoMember(2, IsRequired = false, Name=@"island_type", DataFormat = DataFormat.TwosComplement)]
    public int island_type
    {
      get { return _island_type; }
      set { _island_type = value; }
    }
    private int _box_id;
    [ProtoMember(3, IsRequired = false, Name=@"box_id", DataFormat = DataFormat.TwosComplement)]
    public int box_id
    {
      get { return _box_id; }
      set { _box_id = value; }
    }
    private int _townhall_level;
    [ProtoMember(4, IsRequired = false, Name=@"townhall_level", DataFormat = DataFormat.TwosComplement)]
    public int townhall_level
    {
      get { return _townhall_level; }
      set { _townhall_level = value; }
    }
    /// <summary>
    /// Packing is not enabled, so each id becomes its own field 5 entry. An empty list writes
    /// nothing, and a receiver gets an empty list, not null, because the field is always
    /// initialized.
    /// </summary>
    private readonly List<int> _remove_res_ids = new List<int>();
    [ProtoMember(5, Name=@"remove_res_ids", DataFormat = DataFormat.Default)]
    public List<int> remove_res_ids
    {
      get { return _remove_res_ids; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
