/*
 * Sets up a melee warrior whose attack timing and formation density are fixed in the constructor
 * and whose verification data is just the base class's. Unlike the projectile units, its RealFire
 * applies damage directly to the current target.
 */
using System.IO;

/// <summary>
/// Logical Warrior
/// </summary>
public class LogicalWarrior : LogicalSoldier, ILogicalVerifiable
{

    /// <summary>
    /// Construct
    /// </summary>
    public LogicalWarrior()
        : base(EUnitTypeID.Warrior)
    {
        SoliderType = EUnitTypeID.Warrior;
        intervalBeforeAttacking = 1500;
        intervalMinAfterAttacking = 670;
        intervalMaxAfterAttacking = 1000;
        formationGridDensity = 1;
    }

    public override int GetFullVerificationDataSize()
    {
        int size = 0;
        size += base.GetFullVerificationDataSize();
        return size;
    }

    public override void GetFullVerificationData(ref System.IO.MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);

    }

    /// <summary>
    /// Override ToString
    /// </summary>
    /// <returns>string to print</returns>
    public override string ToString()
    {
        return string.Format(
                        "[LogicalWarrior: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, HP={7}/{8}, Damage={9}/{10}]",
                        ActorId, GetActorStatus(), Location, data, x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds
                      );
    }

    /// <summary>
    /// Really Fire
    /// </summary>
    protected override void RealFire()
    {
        WIProfiler.BeginSample("LogicalWarrior RealFire");

        // With no target nothing is applied, though the profiler sample still opens and closes.
        // Otherwise one DamageInfo is reused: first with realDamage against the target, then with
        // its damage set to -30 and applied to the warrior itself, again naming itself as source.
        if (targetUnit != null)
        {
            var info = new DamageInfo();

            info.damageSource = this;
            info.damage = realDamage;

            targetUnit.TakeDamage(info);

            info.damage = -30;
            TakeDamage(info);
        }
        WIProfiler.EndSample();
    }
}
