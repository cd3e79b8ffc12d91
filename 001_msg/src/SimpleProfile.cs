/*
 * Packs a player's nickname bytes, portrait string and exp into tags 1 to 3; a reader leaves any
 * absent field null or zero.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Profile of a player shown beside a friend message or request.
  /// </summary>
  [Serializable, ProtoContract(Name=@"SimpleProfile")]
  public class SimpleProfile : IExtensible
  {
    public SimpleProfile() {}

    /// <summary>
    /// Bytes, not a string; decoding is left to the caller.
    /// </summary>
    private byte[] _nickname;
    [ProtoMember(1, IsRequired = false, Name=@"nickname", DataFormat = DataFormat.Default)]
    public byte[] nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }
    /// <summary>
    /// The tag number 2, not this spelling, identifies the field in the binary encoding.
    /// </summary>
    private string _portait_url;
    [ProtoMember(2, IsRequired = false, Name=@"portait_url", DataFormat = DataFormat.Default)]
    public string portait_url
    {
      get { return _portait_url; }
      set { _portait_url = value; }
    }
    private int _exp;
    [ProtoMember(3, IsRequired = false, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    /// <summary>
    /// Holds unknown wire fields so they survive being written again.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
