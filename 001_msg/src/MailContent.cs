/*
 * Mail body message holding three optional strings and a list of MailAttachment entries, read and
 * written by protobuf-net.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The body of a mail: title, description, text and reward attachments.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailContent")]
  public class MailContent : IExtensible
  {
    public MailContent() {}

    /// <summary>
    /// Each string stays null when its field is absent, and a null string is not written.
    /// </summary>
    private string _title;
    [ProtoMember(1, IsRequired = false, Name=@"title", DataFormat = DataFormat.Default)]
    public string title
    {
      get { return _title; }
      set { _title = value; }
    }
    private string _desc;
    [ProtoMember(2, IsRequired = false, Name=@"desc", DataFormat = DataFormat.Default)]
    public string desc
    {
      get { return _desc; }
      set { _desc = value; }
    }
    private string _content;
    [ProtoMember(3, IsRequired = false, Name=@"content", DataFormat = DataFormat.Default)]
    public string content
    {
      get { return _content; }
      set { _content = value; }
    }
    /// <summary>
    /// Never null. Each attachment is a nested message under field 4, and because the property has
    /// no setter, reading appends to whatever the list already holds.
    /// </summary>
    private readonly List<MailAttachment> _attachment_list = new List<MailAttachment>();
    [ProtoMember(4, Name=@"attachment_list", DataFormat = DataFormat.Default)]
    public List<MailAttachment> attachment_list
    {
      get { return _attachment_list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
