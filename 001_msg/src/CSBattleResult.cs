using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Outcome of a battle in its statistics, the same numbers as EBattleResult.
  /// </summary>
  [ProtoContract(Name=@"CSBattleResult")]
  public enum CSBattleResult
  {
    [ProtoEnum(Name=@"SuccessResult", Value=1)]
    SuccessResult = 1
  }
}
