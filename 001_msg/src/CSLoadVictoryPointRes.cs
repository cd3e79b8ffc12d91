/*
 * A reply carrying four integers under tags 1 to 4: a result code, victory_point, and two separate
 * matchmaking scores, one for npc and one for resbase. Each is a TwosComplement varint with
 * IsRequired false, so to a reader an unset score and a score of zero look the same.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The player's victory points and matchmaking scores.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSLoadVictoryPointRes")]
  public class CSLoadVictoryPointRes : IExtensible
  {
    public CSLoadVictoryPointRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _victory_point;
    [ProtoMember(2, IsRequired = false, Name=@"victory_point", DataFormat = DataFormat.TwosComplement)]
    public int victory_point
    {
      get { return _victory_point; }
      set { _victory_point = value; }
    }
    /// <summary>
    /// The two scores are independent fields; setting one leaves the other at its prior value,
    /// which is zero on a new instance.
    /// </summary>
    private int _npc_matchmaking_score;
    [ProtoMember(3, IsRequired = false, Name=@"npc_matchmaking_score", DataFormat = DataFormat.TwosComplement)]
    public int npc_matchmaking_score
    {
      get { return _npc_matchmaking_score; }
      set { _npc_matchmaking_score = value; }
    }
    private int _resbase_matchmaking_score;
    [ProtoMember(4, IsRequired = false, Name=@"resbase_matchmaking_score", DataFormat = DataFormat.TwosComplement)]
    public int resbase_matchmaking_score
    {
      get { return _resbase_matchmaking_score; }
      set { _resbase_matchmaking_score = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
