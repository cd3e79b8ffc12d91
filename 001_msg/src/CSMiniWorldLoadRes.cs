/*
 * A reply with a result code and a repeated list of MiniIsland messages, the same nested type that
 * CSMiniWorldAttackRes returns singly for one island.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The training islands of the player.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSMiniWorldLoadRes")]
  public class CSMiniWorldLoadRes : IExtensible
  {
    public CSMiniWorldLoadRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// A readonly list filled by appending during deserialization; an empty reply gives an empty
    /// list, not null.
    /// </summary>
    private readonly List<MiniIsland> _islands = new List<MiniIsland>();
    [ProtoMember(2, Name=@"islands", DataFormat = DataFormat.Default)]
    public List<MiniIsland> islands
    {
      get { return _islands; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
