/*
 * Replies with a result code and a repeated list of CSAchievementInfo entries, the same element
 * type the accomplish push uses.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The player's achievements.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSAchievementInfoRes")]
  public class CSAchievementInfoRes : IExtensible
  {
    public CSAchievementInfoRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The getter-only list is filled in place on read, and entries keep the order they had on the
    /// wire.
    /// </summary>
    private readonly List<CSAchievementInfo> _achievement = new List<CSAchievementInfo>();
    [ProtoMember(2, Name=@"achievement", DataFormat = DataFormat.Default)]
    public List<CSAchievementInfo> achievement
    {
      get { return _achievement; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
