/*
 * One mail reward given as a resource type and a count, both marked required.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One reward attached to a mail: a resource type and its count.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailAttachment")]
  public class MailAttachment : IExtensible
  {
    public MailAttachment() {}

    private int _award_resource_type;
    /// <summary>
    /// IsRequired makes protobuf-net write the value even when it is 0, so a zero type or count
    /// still appears in the stream, unlike the optional fields in the other messages.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"award_resource_type", DataFormat = DataFormat.TwosComplement)]
    public int award_resource_type
    {
      get { return _award_resource_type; }
      set { _award_resource_type = value; }
    }
    private int _award_resource_count;
    [ProtoMember(2, IsRequired = true, Name=@"award_resource_count", DataFormat = DataFormat.TwosComplement)]
    public int award_resource_count
    {
      get { return _award_resource_count; }
      set { _award_resource_count = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
