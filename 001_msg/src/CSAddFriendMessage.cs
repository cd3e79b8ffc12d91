/*
 * Holds one friend-add entry as a protobuf-net message. GameFriendAddMessageNotify carries it
 * singly, and GameFriendGetMessageRes carries it in a list. type and openid are required, so type
 * is written even when it is 0. source, add_time, accept_flag, friend_profile and read_flag are
 * optional: each is dropped from the wire when it equals its zero or null default, and an absent
 * field reads back as that default.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSAddFriendMessage")]
  public class CSAddFriendMessage : IExtensible
  {
    public CSAddFriendMessage() {}
    
    private int _type;
    /// <summary>
    /// type is a plain varint, so a value of 1 takes one byte but any negative value takes ten.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private byte[] _openid;
    [ProtoMember(2, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private int _source = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int source
    {
      get { return _source; }
      set { _source = value; }
    }
    private uint _add_time = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"add_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(uint))]
    public uint add_time
    {
      get { return _add_time; }
      set { _add_time = value; }
    }
    private int _accept_flag = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"accept_flag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int accept_flag
    {
      get { return _accept_flag; }
      set { _accept_flag = value; }
    }
    /// <summary>
    /// When set, friend_profile is written as a length-prefixed nested SimpleProfile message; when
    /// null it is left out.
    /// </summary>
    private SimpleProfile _friend_profile = default(SimpleProfile);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"friend_profile", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(SimpleProfile))]
    public SimpleProfile friend_profile
    {
      get { return _friend_profile; }
      set { _friend_profile = value; }
    }
    private int _read_flag = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"read_flag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int read_flag
    {
      get { return _read_flag; }
      set { _read_flag = value; }
    }

    /// <summary>
    /// Holds fields read from the wire whose numbers this class does not declare, so writing the
    /// object back keeps them; protobuf-net creates it only when asked with createIfMissing true.
    /// </summary>
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
