/*
 * Describes one achievement as three optional ints: its id, a level and an award_times count. It
 * is the element type of both the achievement list reply and the accomplish push.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One achievement, the level the player reached in it and the awards of its levels taken so far.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSAchievementInfo")]
  public class CSAchievementInfo : IExtensible
  {
    public CSAchievementInfo() {}

    private int _achievement_id;
    [ProtoMember(1, IsRequired = false, Name=@"achievement_id", DataFormat = DataFormat.TwosComplement)]
    public int achievement_id
    {
      get { return _achievement_id; }
      set { _achievement_id = value; }
    }
    private int _level;
    [ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    /// <summary>
    /// Here award_times sits under tag 3, while the claim request carries its own award_times under
    /// tag 2. Tags are scoped to each message, so the two never clash.
    /// </summary>
    private int _award_times;
    [ProtoMember(3, IsRequired = false, Name=@"award_times", DataFormat = DataFormat.TwosComplement)]
    public int award_times
    {
      get { return _award_times; }
      set { _award_times = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
