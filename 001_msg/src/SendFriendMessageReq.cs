/*
 * Sends a chat message: openid and content are required byte arrays, and profile is an optional
 * nested SimpleProfile. Its fields match those of CSFriendMessage except that it has no time
 * field. profile here sits at field 3, whereas friend_profile there sits at field 4.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"SendFriendMessageReq")]
  public class SendFriendMessageReq : IExtensible
  {
    public SendFriendMessageReq() {}
    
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
    /// A null profile is not written and reads back as null.
    /// </summary>
    private SimpleProfile _profile = default(SimpleProfile);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"profile", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(SimpleProfile))]
    public SimpleProfile profile
    {
      get { return _profile; }
      set { _profile = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
