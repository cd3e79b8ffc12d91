/*
 * A request naming an obstacle by data and the grid coordinates x and y, with a buy_missing_res
 * flag and the outpost's resbase_key. Tags 1 to 5 fix the layout; the key sits under tag 5 here
 * but under tag 2 in CSResBaseArrangeReq, so the two requests place it differently on the wire.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Removes an obstacle on an outpost island.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSResBaseRemoveObstacleReq")]
  public class CSResBaseRemoveObstacleReq : IExtensible
  {
    public CSResBaseRemoveObstacleReq() {}

    private int _data;
    [ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = DataFormat.TwosComplement)]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _x;
    /// <summary>
    /// x and y are plain signed ints with no bounds check; zero may be omitted and reads back as
    /// zero.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"x", DataFormat = DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    private int _y;
    [ProtoMember(3, IsRequired = false, Name=@"y", DataFormat = DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    private bool _buy_missing_res;
    [ProtoMember(4, IsRequired = false, Name=@"buy_missing_res", DataFormat = DataFormat.Default)]
    public bool buy_missing_res
    {
      get { return _buy_missing_res; }
      set { _buy_missing_res = value; }
    }
    /// <summary>
    /// The setter stores the array it is given by reference, without copying it.
    /// </summary>
    private byte[] _resbase_key;
    [ProtoMember(5, IsRequired = false, Name=@"resbase_key", DataFormat = DataFormat.Default)]
    public byte[] resbase_key
    {
      get { return _resbase_key; }
      set { _resbase_key = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
