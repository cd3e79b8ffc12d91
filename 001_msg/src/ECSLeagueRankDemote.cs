using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Rank change of a league season, numbered as CSLeagueRankChangeFlag.
  /// </summary>
  [ProtoContract(Name=@"ECSLeagueRankDemote")]
  public enum ECSLeagueRankDemote
  {
    [ProtoEnum(Name=@"CS_LEAGUE_RANK_DEMOTE_DEMOTE", Value=2)]
    CS_LEAGUE_RANK_DEMOTE_DEMOTE = 2
  }
}
