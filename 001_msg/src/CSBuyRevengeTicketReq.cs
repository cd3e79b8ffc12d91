/*
 * Sends two optional ints: a buy count and the sender's value for today's revenge count.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Buys revenge attacks for today.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSBuyRevengeTicketReq")]
  public class CSBuyRevengeTicketReq : IExtensible
  {
    public CSBuyRevengeTicketReq() {}

    private int _buy_revenge_count;
    [ProtoMember(1, IsRequired = false, Name=@"buy_revenge_count", DataFormat = DataFormat.TwosComplement)]
    public int buy_revenge_count
    {
      get { return _buy_revenge_count; }
      set { _buy_revenge_count = value; }
    }
    /// <summary>
    /// revenge_count_today travels in both the request and the reply, under tag 2 in each. A zero
    /// value is omitted, and the receiver reads the missing tag as zero.
    /// </summary>
    private int _revenge_count_today;
    [ProtoMember(2, IsRequired = false, Name=@"revenge_count_today", DataFormat = DataFormat.TwosComplement)]
    public int revenge_count_today
    {
      get { return _revenge_count_today; }
      set { _revenge_count_today = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
