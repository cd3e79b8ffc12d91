
/// <summary>
/// Holds a league group's rank, cup bounds and daily awards; GetName builds a text key from Rank,
/// for example TID_LEAGUE_GROUP_3 for rank 3.
/// </summary>
public class LogicalLeagueGroup
{
	public int Rank = 0;
	public int CupLowerBound = 0;
	public int CupUpperBound = 0;
	
	public int DailyAwardHonor = 0;
	public int DailyAwardDiamond = 0;
	
	public LogicalLeagueGroup()
	{
	}
	
	public LogicalLeagueGroup(int rank, int cupLowerBound, int cupUpperBound)
	{
		Rank = rank;
		CupLowerBound = cupLowerBound;
		CupUpperBound = cupUpperBound;
	}
	
	public string GetName()
	{
		return L10NUtil.GetText(string.Format("TID_LEAGUE_GROUP_{0}", Rank));
	}
}
