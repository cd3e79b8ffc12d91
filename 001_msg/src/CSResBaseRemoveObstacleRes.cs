/*
 * A reply that echoes data, x and y under tags 2 to 4 after a result code, and lists the
 * CSTxResUpdate changes under tag 5. It leaves out the request's resbase_key and buy_missing_res,
 * so the reply itself names the obstacle by data and the coordinates alone.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of an outpost obstacle removal with the resources it changed.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSResBaseRemoveObstacleRes")]
  public class CSResBaseRemoveObstacleRes : IExtensible
  {
    public CSResBaseRemoveObstacleRes() {}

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
    private int _x;
    [ProtoMember(3, IsRequired = false, Name=@"x", DataFormat = DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    private int _y;
    [ProtoMember(4, IsRequired = false, Name=@"y", DataFormat = DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    /// <summary>
    /// res_updates starts empty and gains one entry per element the sender wrote; reusing an
    /// instance for a second read appends to the entries from the first read.
    /// </summary>
    private readonly List<CSTxResUpdate> _res_updates = new List<CSTxResUpdate>();
    [ProtoMember(5, Name=@"res_updates", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_updates
    {
      get { return _res_updates; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
