/*
 * Reply to opening one box. It carries the result code, the box id, a single prize resource id and
 * the resource updates, read and written by protobuf-net.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of opening a lottery box: the prize and the resources it changed.
  /// </summary>
  [Serializable, ProtoContract(Name=@"DropLotteryBoxUseRes")]
  public class DropLotteryBoxUseRes : IExtensible
  {
    public DropLotteryBoxUseRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _box_id;
    [ProtoMember(2, IsRequired = false, Name=@"box_id", DataFormat = DataFormat.TwosComplement)]
    public int box_id
    {
      get { return _box_id; }
      set { _box_id = value; }
    }
    /// <summary>
    /// A single id, unlike the request's list of removed ids. 0 is not sent, so a reader cannot
    /// tell an absent prize from id 0.
    /// </summary>
    private int _res_id;
    [ProtoMember(3, IsRequired = false, Name=@"res_id", DataFormat = DataFormat.TwosComplement)]
    public int res_id
    {
      get { return _res_id; }
      set { _res_id = value; }
    }
    /// <summary>
    /// Filled in place on read, with entries kept in stream order; it is never null.
    /// </summary>
    private readonly List<CSTxResUpdate> _res_update_list = new List<CSTxResUpdate>();
    [ProtoMember(4, Name=@"res_update_list", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_update_list
    {
      get { return _res_update_list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
