/*
 * Carries a single int, newest_time, under tag 1.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for the announcements newer than a time.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetAnnouncementReq")]
  public class CSGetAnnouncementReq : IExtensible
  {
    public CSGetAnnouncementReq() {}

    /// <summary>
    /// This time is a signed 32-bit int, unlike the ulong times in ActivityInfo. Zero is not
    /// written, so an omitted field reads as zero.
    /// </summary>
    private int _newest_time;
    [ProtoMember(1, IsRequired = false, Name=@"newest_time", DataFormat = DataFormat.TwosComplement)]
    public int newest_time
    {
      get { return _newest_time; }
      set { _newest_time = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
