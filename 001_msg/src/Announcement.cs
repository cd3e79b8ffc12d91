/*
 * Protobuf-net contract for a single announcement: an int type at tag 1, title and content strings
 * at tags 2 and 3, and two uint times at tags 4 and 5. All five fields are optional, none declares
 * a DefaultValue, and fields the reader does not know are kept in extensionObject.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One server announcement: its type, text and times.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Announcement")]
  public class Announcement : IExtensible
  {
    public Announcement() {}

    private int _type;
    /// <summary>
    /// A plain int, so any value can be sent; CSAnnouncementType defines 1 and 2, but nothing here
    /// ties this field to that enum.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _title;
    [ProtoMember(2, IsRequired = false, Name=@"title", DataFormat = DataFormat.Default)]
    public string title
    {
      get { return _title; }
      set { _title = value; }
    }
    private string _content;
    [ProtoMember(3, IsRequired = false, Name=@"content", DataFormat = DataFormat.Default)]
    public string content
    {
      get { return _content; }
      set { _content = value; }
    }
    private uint _release_time;
    /// <summary>
    /// Encoded as an unsigned varint, so values up to 127 take one byte and the full uint range
    /// takes up to five.
    /// </summary>
    [ProtoMember(4, IsRequired = false, Name=@"release_time", DataFormat = DataFormat.TwosComplement)]
    public uint release_time
    {
      get { return _release_time; }
      set { _release_time = value; }
    }
    private uint _maintain_time;
    [ProtoMember(5, IsRequired = false, Name=@"maintain_time", DataFormat = DataFormat.TwosComplement)]
    public uint maintain_time
    {
      get { return _maintain_time; }
      set { _maintain_time = value; }
    }
    private IExtension extensionObject;
    /// <summary>
    /// Lazily holds undeclared fields read from the wire so they survive a decode and re-encode;
    /// Extensible.GetExtensionObject creates the store only when createIfMissing is true.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
