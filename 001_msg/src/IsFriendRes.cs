/*
 * Returns a required result code and an optional is_friend flag.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"IsFriendRes")]
  public class IsFriendRes : IExtensible
  {
    public IsFriendRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// false is the default and is not written, so a reader gets false whether the peer sent false
    /// or left the field out. true is written as a one-byte varint.
    /// </summary>
    private bool _is_friend = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"is_friend", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_friend
    {
      get { return _is_friend; }
      set { _is_friend = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
