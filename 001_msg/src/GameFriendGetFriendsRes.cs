/*
 * Returns a required result code and a repeated friend_list of CSGameFriend entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendGetFriendsRes")]
  public class GameFriendGetFriendsRes : IExtensible
  {
    public GameFriendGetFriendsRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The getter-only list is populated in place during deserialization, so reusing one instance
    /// for a second read appends to the entries already present. An empty list writes no bytes.
    /// </summary>
    private readonly List<CSGameFriend> _friend_list = new List<CSGameFriend>();
    [ProtoMember(2, Name=@"friend_list", DataFormat = DataFormat.Default)]
    public List<CSGameFriend> friend_list
    {
      get { return _friend_list; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
