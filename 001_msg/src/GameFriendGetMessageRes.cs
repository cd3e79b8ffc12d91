/*
 * Returns a required result code and a repeated message_list of CSAddFriendMessage entries, the
 * same type that GameFriendAddMessageNotify carries singly.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendGetMessageRes")]
  public class GameFriendGetMessageRes : IExtensible
  {
    public GameFriendGetMessageRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Each entry is written as its own length-prefixed field 2. The list has no setter and reading
    /// appends to it, so deserialize only into a fresh instance to avoid mixing in old entries.
    /// </summary>
    private readonly List<CSAddFriendMessage> _message_list = new List<CSAddFriendMessage>();
    [ProtoMember(2, Name=@"message_list", DataFormat = DataFormat.Default)]
    public List<CSAddFriendMessage> message_list
    {
      get { return _message_list; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
