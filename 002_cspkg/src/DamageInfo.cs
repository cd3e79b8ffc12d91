/// <summary>
/// Carries one hit's damage amount, source actor and critical flag from the code that deals damage
/// to the code that takes it.
/// </summary>
public class DamageInfo
{
    public LogicalActor damageSource;
    public int damage;
    public bool isCriticalHit;

    public DamageInfo()
    {
    }
}
