/// <summary>
/// Opponent profile filled by LogicalBattleInfo.SetOpponentInfo, with level derived from
/// experience.
/// </summary>
public class LogicalBattlePlayerInfo
{
	public string PlayerOpenId;
	public string Nickname;
    public string PortraitUrl;
	public int Exp;
	public int Level;
	public int VictoryPoint;
}
