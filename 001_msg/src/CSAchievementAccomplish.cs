/*
 * Pushes a batch of CSAchievementInfo entries in a single repeated field under tag 1, with no
 * result code.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Pushed when achievements reach a new level.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSAchievementAccomplish")]
  public class CSAchievementAccomplish : IExtensible
  {
    public CSAchievementAccomplish() {}

    /// <summary>
    /// The list is readonly and created up front, so callers add entries instead of assigning a
    /// list. Zero entries produce an empty message.
    /// </summary>
    private readonly List<CSAchievementInfo> _achievement = new List<CSAchievementInfo>();
    [ProtoMember(1, Name=@"achievement", DataFormat = DataFormat.Default)]
    public List<CSAchievementInfo> achievement
    {
      get { return _achievement; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
