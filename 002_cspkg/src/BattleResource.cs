/// <summary>
/// Resource type code and amount lost, filled by BattleLog.UpdateBattleData.
/// </summary>
public class BattleResource
{
 	public int type;
 	public int count;	
}
