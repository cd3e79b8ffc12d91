/*
 * Replies to a scout with a result code and an optional nested ScoutInfo message.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// What the scout of a friend's base found.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSFriendBattleScoutRes")]
  public class CSFriendBattleScoutRes : IExtensible
  {
    public CSFriendBattleScoutRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// scout_info is written only when it is not null. When the tag is absent it stays null after
    /// the read, so a reader has to test it before use.
    /// </summary>
    private ScoutInfo _scout_info;
    [ProtoMember(2, IsRequired = false, Name=@"scout_info", DataFormat = DataFormat.Default)]
    public ScoutInfo scout_info
    {
      get { return _scout_info; }
      set { _scout_info = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
