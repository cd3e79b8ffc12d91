/// <summary>
/// Healing projectile. On explosion it scans every actor and keeps only valid soldiers on the
/// owner's team, excluding the owner itself. Each of those within damageRadius of the landing point
/// gets TakeTreatment, with damage used as the amount healed. It creates no explode effect.
/// </summary>
public class LogicalAddBloodProj : LogicalProjectile
{

    public LogicalAddBloodProj()
    {
    }

    protected override bool CanTrigger(LogicalUnit target)
    {
        if (target == null || !target.IsValidTarget())
            return false;

        // only affects allies, never the owner itself
        if (target.GetTeamNum() != Owner.GetTeamNum() || target == Owner)
            return false;

        return true;
    }

    protected override void CheckActorAffect(int targetPosR,int targetPosS)
    {
        var actorList = LogicalWorld.Instance.GetActorList();

        for (int i = 0; i < actorList.Count; i++)
        {
            // Actors that are not soldiers become null here, so CanTrigger's null check drops them
            // before any range test.
            var target = actorList[i] as LogicalSoldier;
            if (!CanTrigger(target))
                continue;

            bool isInRange = target.CheckInProjectileRange((int)damageRadius,new HundredfoldIntPosition(targetPosR, targetPosS));
            if (isInRange)
            {
                AffectActor(target);
            }
        }
    }

    public override void AffectActor(LogicalUnit logicalUnit)
    {
        DamageInfo _addBloodInfo = new DamageInfo ();
        _addBloodInfo.damageSource = this;
        _addBloodInfo.damage = damage;

        LogicalSoldier _logicalSoldier = logicalUnit as LogicalSoldier;
        if (_logicalSoldier != null)
        {
            _logicalSoldier.TakeTreatment(_addBloodInfo);

        }
    }

    /// <summary>
    /// Left empty, so Explode spawns no lingering effect actor for a healing shot.
    /// </summary>
    public override void CreateExplodeEffect()
    {
    }
}
