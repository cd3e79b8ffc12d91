/*
 * Sets up a bazooka unit with its own ammo type and attack timing, and leaves formationGridDensity
 * at whatever the base class set. Verification data comes unchanged from the base class, and each
 * RealFire launches a projectile.
 */
using System.IO;

/// <summary>
/// Logical Zooka
/// </summary>
public class LogicalZooka : LogicalSoldier, ILogicalVerifiable
{
    /// <summary>
    /// Construct
    /// </summary>
    public LogicalZooka()
        : base(EUnitTypeID.Zooka)
    {
        SoliderType = EUnitTypeID.Zooka;
        ammoType = EAmmoTypeID.BazookaAmmo;
        // Waits 1300 before attacking and between 400 and 1100 after each attack, in whatever unit
        // the base class uses for these intervals.
        intervalBeforeAttacking = 1300;
        intervalMinAfterAttacking = 400;
        intervalMaxAfterAttacking = 1100;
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
                        "[LogicalZooka: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, HP={7}/{8}, Damage={9}/{10}]",
                        ActorId, GetActorStatus(), Location, data, x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds
                      );
    }

    protected override void RealFire()
    {
        FireProjectile();
    }
}
