/// <summary>
/// Troop entry in a battle log: data id, level from the hero or research lookup, and count.
/// </summary>
public class BattleTroop
{
    public int data;
    public int level;
    public int count;
}
