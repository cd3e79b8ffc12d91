/*
 * Replies to a revenge purchase with a result code, today's count, a per-day maximum and the
 * resource updates, under tags 1 to 4.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of buying revenge attacks.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSBuyRevengeTicketRes")]
  public class CSBuyRevengeTicketRes : IExtensible
  {
    public CSBuyRevengeTicketRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _revenge_count_today;
    [ProtoMember(2, IsRequired = false, Name=@"revenge_count_today", DataFormat = DataFormat.TwosComplement)]
    public int revenge_count_today
    {
      get { return _revenge_count_today; }
      set { _revenge_count_today = value; }
    }
    /// <summary>
    /// The count and the maximum are independent fields. Nothing here keeps revenge_count_today at
    /// or below revenge_max_count_per_day, so a reader must not assume that relation.
    /// </summary>
    private int _revenge_max_count_per_day;
    [ProtoMember(3, IsRequired = false, Name=@"revenge_max_count_per_day", DataFormat = DataFormat.TwosComplement)]
    public int revenge_max_count_per_day
    {
      get { return _revenge_max_count_per_day; }
      set { _revenge_max_count_per_day = value; }
    }
    /// <summary>
    /// The list is never null, and entries decoded from the stream are appended in wire order.
    /// </summary>
    private readonly List<CSTxResUpdate> _res_updates = new List<CSTxResUpdate>();
    [ProtoMember(4, Name=@"res_updates", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_updates
    {
      get { return _res_updates; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
