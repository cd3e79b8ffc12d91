/*
 * Carries a required result code, an optional rank and cup that are left off the wire when 0, and
 * a repeated members list of CSGroupMember entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSLeagueGetGroupInfoRes")]
  public class CSLeagueGetGroupInfoRes : IExtensible
  {
    public CSLeagueGetGroupInfoRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _rank = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private int _cup = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int cup
    {
      get { return _cup; }
      set { _cup = value; }
    }
    /// <summary>
    /// The list is created once and exposed without a setter, and protobuf-net fills it in place
    /// while reading, appending one member per field 4 entry. An empty list writes nothing.
    /// Deserializing into a reused instance adds to the existing members rather than replacing
    /// them.
    /// </summary>
    private readonly List<CSGroupMember> _members = new List<CSGroupMember>();
    [ProtoMember(4, Name=@"members", DataFormat = DataFormat.Default)]
    public List<CSGroupMember> members
    {
      get { return _members; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
