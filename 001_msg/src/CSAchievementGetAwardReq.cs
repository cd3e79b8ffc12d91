/*
 * Names an achievement by id and carries an award_times count, as two optional varint ints.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Claims the reward of an achievement level.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSAchievementGetAwardReq")]
  public class CSAchievementGetAwardReq : IExtensible
  {
    public CSAchievementGetAwardReq() {}

    private int _achievement_id;
    [ProtoMember(1, IsRequired = false, Name=@"achievement_id", DataFormat = DataFormat.TwosComplement)]
    public int achievement_id
    {
      get { return _achievement_id; }
      set { _achievement_id = value; }
    }
    /// <summary>
    /// A value of zero is not written, so the receiver cannot tell award_times 0 from an absent
    /// field.
    /// </summary>
    private int _award_times;
    [ProtoMember(2, IsRequired = false, Name=@"award_times", DataFormat = DataFormat.TwosComplement)]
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
