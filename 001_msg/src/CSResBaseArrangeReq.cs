/*
 * A request with a repeated list of CSHomeUnit moves under tag 1, the byte array resbase_key under
 * tag 2 and island_id under tag 3. The key is sent as raw bytes; a null key is not written, and on
 * reading it stays null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Moves units on an outpost island.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSResBaseArrangeReq")]
  public class CSResBaseArrangeReq : IExtensible
  {
    public CSResBaseArrangeReq() {}

    /// <summary>
    /// move_units starts empty and is filled by Add or by appending during deserialization.
    /// </summary>
    private readonly List<CSHomeUnit> _move_units = new List<CSHomeUnit>();
    [ProtoMember(1, Name=@"move_units", DataFormat = DataFormat.Default)]
    public List<CSHomeUnit> move_units
    {
      get { return _move_units; }
    }
    private byte[] _resbase_key;
    [ProtoMember(2, IsRequired = false, Name=@"resbase_key", DataFormat = DataFormat.Default)]
    public byte[] resbase_key
    {
      get { return _resbase_key; }
      set { _resbase_key = value; }
    }
    private int _island_id;
    [ProtoMember(3, IsRequired = false, Name=@"island_id", DataFormat = DataFormat.TwosComplement)]
    public int island_id
    {
      get { return _island_id; }
      set { _island_id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
