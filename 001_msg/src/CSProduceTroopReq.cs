/*
 * An order request: a repeated list of CSProduceTroopReqItem entries under tag 1, plus two flags,
 * instant_finish and buy_missing_res, that apply to the whole message rather than to each item.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Orders troops for one or more transporters.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSProduceTroopReq")]
  public class CSProduceTroopReq : IExtensible
  {
    public CSProduceTroopReq() {}

    /// <summary>
    /// The list is built empty and filled by Add or by deserialization appending to it; there is no
    /// setter to swap the list.
    /// </summary>
    private readonly List<CSProduceTroopReqItem> _prods = new List<CSProduceTroopReqItem>();
    [ProtoMember(1, Name=@"prods", DataFormat = DataFormat.Default)]
    public List<CSProduceTroopReqItem> prods
    {
      get { return _prods; }
    }
    private bool _instant_finish;
    /// <summary>
    /// bool fields go out as a varint 0 or 1, and false may be omitted.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"instant_finish", DataFormat = DataFormat.Default)]
    public bool instant_finish
    {
      get { return _instant_finish; }
      set { _instant_finish = value; }
    }
    private bool _buy_missing_res;
    [ProtoMember(3, IsRequired = false, Name=@"buy_missing_res", DataFormat = DataFormat.Default)]
    public bool buy_missing_res
    {
      get { return _buy_missing_res; }
      set { _buy_missing_res = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
