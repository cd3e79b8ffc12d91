/// <summary>
/// On explosion, spawns a LogicalMediKit at the landing point that carries this projectile's damage
/// and radius and acts every 300 ms worth of frames, then hands it to listeners.
/// </summary>
public class LogicalMedkitProj : LogicalProjectile
{
    public LogicalMedkitProj()
    {
    }

    public override void CreateExplodeEffect()
    {
        LogicalMediKit effect = LogicalWorld.Instance.CreateLifetimeActor(typeof (LogicalMediKit), TargetPosition, lastFrame) as LogicalMediKit;
        if (effect != null)
        {
            effect.Damage = damage;
            effect.DamageRadius = (int)damageRadius;
            effect.DamageIntervalFrame = LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(300);
            OnCreateProjectileEffect(effect);
        }
    }
    /// <summary>
    /// Rejects null or invalid targets. When an owner is set, team-0 units are also rejected; with
    /// no owner, every valid unit passes.
    /// </summary>
    protected override bool CanTrigger(LogicalUnit target)
    {
        if (target == null || !target.IsValidTarget())
            return false;

        // if a medkit is thrown by enemy, do not hit the enemy's soldier.
        if (Owner != null && target.GetTeamNum() == 0)
            return false;

        return true;
    }
}
