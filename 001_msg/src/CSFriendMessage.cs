/*
 * Carries one chat message between friends: openid, content and time are required, while
 * friend_profile is optional and omitted when null. It is the element type of
 * GetFriendMessageRes.message_list and the payload of FriendMessageNotify.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSFriendMessage")]
  public class CSFriendMessage : IExtensible
  {
    public CSFriendMessage() {}
    
    private byte[] _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private byte[] _content;
    [ProtoMember(2, IsRequired = true, Name=@"content", DataFormat = DataFormat.Default)]
    public byte[] content
    {
      get { return _content; }
      set { _content = value; }
    }
    /// <summary>
    /// time is required, so it is written even when 0; as an unsigned varint it ranges from 0 to
    /// 4294967295.
    /// </summary>
    private uint _time;
    [ProtoMember(3, IsRequired = true, Name=@"time", DataFormat = DataFormat.TwosComplement)]
    public uint time
    {
      get { return _time; }
      set { _time = value; }
    }
    private SimpleProfile _friend_profile = default(SimpleProfile);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"friend_profile", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(SimpleProfile))]
    public SimpleProfile friend_profile
    {
      get { return _friend_profile; }
      set { _friend_profile = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
