/*
 * Describes one entry in a friend list and is the element type of
 * GameFriendGetFriendsRes.friend_list. Only openid is required. friend_profile, friend_type,
 * add_time and add_source are optional, and each is dropped from the wire when it equals its
 * default of null or 0. A reader therefore cannot tell an unset value from a real zero.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSGameFriend")]
  public class CSGameFriend : IExtensible
  {
    public CSGameFriend() {}
    
    /// <summary>
    /// openid is kept as raw bytes and written length-prefixed; this class applies no text encoding
    /// to it.
    /// </summary>
    private byte[] _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private SimpleProfile _friend_profile = default(SimpleProfile);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"friend_profile", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(SimpleProfile))]
    public SimpleProfile friend_profile
    {
      get { return _friend_profile; }
      set { _friend_profile = value; }
    }
    private int _friend_type = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"friend_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int friend_type
    {
      get { return _friend_type; }
      set { _friend_type = value; }
    }
    private uint _add_time = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"add_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(uint))]
    public uint add_time
    {
      get { return _add_time; }
      set { _add_time = value; }
    }
    /// <summary>
    /// Like the other int fields, add_source is a plain varint: a value of 5 takes one byte, while
    /// a negative value would take ten.
    /// </summary>
    private int _add_source = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"add_source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int add_source
    {
      get { return _add_source; }
      set { _add_source = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
