/*
 * Sets up a basic ranged soldier that fires gravity-affected projectiles. It adds no state of its
 * own, so its verification size and data are just the base class's and stay matched.
 */
using System.IO;

public class LogicalRifleman : LogicalSoldier, ILogicalVerifiable
{
    public LogicalRifleman()
        : base(EUnitTypeID.Rifleman)
    {
        SoliderType = EUnitTypeID.Rifleman;
        ammoType = EAmmoTypeID.RifleAmmo;
        // Rifle projectiles use a gravity value of 2000.
        projectileGravity = 2000;

        // The rifleman waits 700 before an attack and then 100 to 1000 after it.
        intervalBeforeAttacking = 700;
        intervalMinAfterAttacking = 100;
        intervalMaxAfterAttacking = 1000;

        // Sets formationGridDensity to 3 for riflemen.
        formationGridDensity = 3;
    }

    //Verify begin
    public override int GetFullVerificationDataSize()
    {
        int totalBytes = 0;

        totalBytes += base.GetFullVerificationDataSize();

        return totalBytes;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }
    // Verify end

    public override string ToString()
    {
        return string.Format("[LogicalRifleman: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, HP={7}/{8}, Damage={9}/{10}]", ActorId, GetActorStatus(), Location, data, x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }

    protected override void RealFire()
    {
        // Every rifle shot goes through FireProjectile, never the bullet path.
        FireProjectile();
    }
}
