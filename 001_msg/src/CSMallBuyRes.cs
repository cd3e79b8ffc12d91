/*
 * A purchase reply with a result code, the mall's commodity_list, the next auto-refresh time, the
 * refresh count for the current day and a list of CSTxResUpdate entries. The two lists are
 * repeated fields held in readonly List instances created with the object, so protobuf-net fills
 * them by adding items rather than replacing the list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a mall purchase with the articles and resources after it.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMallBuyRes")]
  public class CSMallBuyRes : IExtensible
  {
    public CSMallBuyRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// There is no setter: deserialization appends to this list, so merging into an existing
    /// instance adds to the old items instead of replacing them.
    /// </summary>
    private readonly List<Commodity> _commodity_list = new List<Commodity>();
    [ProtoMember(2, Name=@"commodity_list", DataFormat = DataFormat.Default)]
    public List<Commodity> commodity_list
    {
      get { return _commodity_list; }
    }
    private int _next_auto_refresh_time;
    /// <summary>
    /// next_auto_refresh_time is a plain int carried as-is, with no time conversion in this class.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name=@"next_auto_refresh_time", DataFormat = DataFormat.TwosComplement)]
    public int next_auto_refresh_time
    {
      get { return _next_auto_refresh_time; }
      set { _next_auto_refresh_time = value; }
    }
    private int _refresh_times_cur_day;
    [ProtoMember(4, IsRequired = false, Name=@"refresh_times_cur_day", DataFormat = DataFormat.TwosComplement)]
    public int refresh_times_cur_day
    {
      get { return _refresh_times_cur_day; }
      set { _refresh_times_cur_day = value; }
    }
    private readonly List<CSTxResUpdate> _res_update_list = new List<CSTxResUpdate>();
    [ProtoMember(5, Name=@"res_update_list", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_update_list
    {
      get { return _res_update_list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
