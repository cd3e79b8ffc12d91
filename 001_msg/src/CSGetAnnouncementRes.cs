/*
 * Replies with a result code and a repeated list of Announcement entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The server announcements.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetAnnouncementRes")]
  public class CSGetAnnouncementRes : IExtensible
  {
    public CSGetAnnouncementRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The list is never null. protobuf-net appends decoded entries in wire order, and an empty
    /// list means the reply carried none.
    /// </summary>
    private readonly List<Announcement> _announcements = new List<Announcement>();
    [ProtoMember(2, Name=@"announcements", DataFormat = DataFormat.Default)]
    public List<Announcement> announcements
    {
      get { return _announcements; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
