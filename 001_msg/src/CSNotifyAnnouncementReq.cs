/*
 * Wraps one nested Announcement message under tag 1, which protobuf-net writes as a
 * length-prefixed block.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Pushed when the server publishes an announcement.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSNotifyAnnouncementReq")]
  public class CSNotifyAnnouncementReq : IExtensible
  {
    public CSNotifyAnnouncementReq() {}

    /// <summary>
    /// This is null when the sender omitted tag 1, so handlers must check it before reading the
    /// announcement.
    /// </summary>
    private Announcement _announcement;
    [ProtoMember(1, IsRequired = false, Name=@"announcement", DataFormat = DataFormat.Default)]
    public Announcement announcement
    {
      get { return _announcement; }
      set { _announcement = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
