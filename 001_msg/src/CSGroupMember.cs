/*
 * Describes one member of a league group and is the element type of
 * CSLeagueGetGroupInfoRes.members. Unlike the friend messages, openid here is a string rather than
 * bytes. openid, yesterday_rank, rank and cup are required, so the three ints are written even
 * when 0. portait_url, nickname and exp are optional and skipped when they hold their defaults.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSGroupMember")]
  public class CSGroupMember : IExtensible
  {
    public CSGroupMember() {}
    
    /// <summary>
    /// The string is written as UTF-8 bytes with a length prefix.
    /// </summary>
    private string _openid;
    [ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
    public string openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private int _yesterday_rank;
    [ProtoMember(2, IsRequired = true, Name=@"yesterday_rank", DataFormat = DataFormat.TwosComplement)]
    public int yesterday_rank
    {
      get { return _yesterday_rank; }
      set { _yesterday_rank = value; }
    }
    private int _rank;
    [ProtoMember(3, IsRequired = true, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private int _cup;
    [ProtoMember(4, IsRequired = true, Name=@"cup", DataFormat = DataFormat.TwosComplement)]
    public int cup
    {
      get { return _cup; }
      set { _cup = value; }
    }
    /// <summary>
    /// The empty-string initializer matches DefaultValue, so an unset or empty portait_url is not
    /// written, and a reader gets "" rather than null.
    /// </summary>
    private string _portait_url = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"portait_url", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string portait_url
    {
      get { return _portait_url; }
      set { _portait_url = value; }
    }
    private string _nickname = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }
    /// <summary>
    /// An exp of 0 is omitted and reads back as 0; any other value, negatives included, is written.
    /// </summary>
    private int _exp = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
