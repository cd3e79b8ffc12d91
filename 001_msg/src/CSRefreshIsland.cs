/*
 * Holds one integer id under tag 1 and nothing else; zero may be left off the wire and reads back
 * as zero.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The world island that a paid refresh brought.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSRefreshIsland")]
  public class CSRefreshIsland : IExtensible
  {
    public CSRefreshIsland() {}

    private int _id;
    /// <summary>
    /// id is a plain int, and nothing here checks it against known islands.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
