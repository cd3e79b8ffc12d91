/*
 * Replies with a result code and a repeated list of frank_player_info entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The friends ranking.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetFRankListRes")]
  public class CSGetFRankListRes : IExtensible
  {
    public CSGetFRankListRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Entries stay in the order they were sent, because protobuf-net appends each decoded item.
    /// The list is never null.
    /// </summary>
    private readonly List<frank_player_info> _players = new List<frank_player_info>();
    [ProtoMember(2, Name=@"players", DataFormat = DataFormat.Default)]
    public List<frank_player_info> players
    {
      get { return _players; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
