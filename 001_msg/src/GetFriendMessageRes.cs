/*
 * Returns a required result code and a repeated message_list of CSFriendMessage entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GetFriendMessageRes")]
  public class GetFriendMessageRes : IExtensible
  {
    public GetFriendMessageRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The read-only list is filled in place when reading, with one CSFriendMessage per field 2
    /// entry. An empty list writes nothing and reads back as an empty list, never null.
    /// </summary>
    private readonly List<CSFriendMessage> _message_list = new List<CSFriendMessage>();
    [ProtoMember(2, Name=@"message_list", DataFormat = DataFormat.Default)]
    public List<CSFriendMessage> message_list
    {
      get { return _message_list; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
