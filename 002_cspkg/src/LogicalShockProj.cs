/// <summary>
/// For team-1 units within range, stuns them for stunDuration and then deals damage; others are
/// untouched. Soldiers are checked against damageRadius.
/// </summary>
public class LogicalShockProj : LogicalProjectile
{
    public int stunDuration;
    
    public LogicalShockProj(int _stunDuration)
    {
        stunDuration = _stunDuration;
    }
    
    public override void AffectActor(LogicalUnit logicalUnit)
    {
        if (logicalUnit.GetTeamNum() == 1)
        {
            logicalUnit.Stun(stunDuration);
            DamageInfo info = new DamageInfo();
            info.damage = damage;
            info.damageSource = this;
            logicalUnit.TakeDamage(info);
        }
    }
}
