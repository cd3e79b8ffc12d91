/*
 * Sets up a tank unit. The constructor fills in the base soldier's ammo, attack timing, formation
 * density and projectile gravity, then lets configuration override the interpolation step length
 * and count. Verification size and data come entirely from the base class, firing launches a
 * projectile, and both victory animation hooks do nothing.
 */
using System;
using System.IO;

/// <summary>
/// Logical Tank
/// </summary>
public class LogicalTank : LogicalSoldier, ILogicalVerifiable
{
    /// <summary>
    /// Construct
    /// </summary>
    public LogicalTank()
        : base(EUnitTypeID.Tank)
    {
        SoliderType = EUnitTypeID.Tank;
        ammoType = EAmmoTypeID.TankShell;
        intervalBeforeAttacking = 1500;
        intervalMinAfterAttacking = 500;
        intervalMaxAfterAttacking = 1000;
        formationGridDensity = 1;

        projectileGravity = 3000;

        // A missing key leaves InterpolationStepLength as the base class left it. A present key
        // first sets the fallback 6, so text such as "abc" makes Convert.ToInt32 throw, logs a
        // warning and keeps 6.
        string temp = WIConfig.GetConfig().GetProperty("logical_tank_interpolation_step_length");
        if (temp != null)
        {
            InterpolationStepLength = 6;
            try
            {
                InterpolationStepLength = Convert.ToInt32(temp); ;
            }
            catch (Exception ex)
            {
                WICore.GeneralWarning(ex.ToString());
            }
        }

        // Same pattern with fallback 8: a value like "12" gives 12, and an unparsable one keeps 8.
        temp = WIConfig.GetConfig().GetProperty("logical_tank_interpolation_step_count");
        if (temp != null)
        {
            InterpolationStepCount = 8;
            try
            {
                InterpolationStepCount = Convert.ToInt32(temp); ;
            }
            catch (Exception ex)
            {
                WICore.GeneralWarning(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Adds no fields of its own, so the size equals the base size.
    /// </summary>
    public override int GetFullVerificationDataSize()
    {
        int size = 0;
        size += base.GetFullVerificationDataSize();
        return size;
    }

    public override void GetFullVerificationData(ref System.IO.MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref  memoryStreamForVerificationData);
    }

    /// <summary>
    /// Override ToString
    /// </summary>
    /// <returns>string to print</returns>
    public override string ToString()
    {
        return string.Format(
                        "[LogicalTank: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, HP={7}/{8}, Damage={9}/{10}]",
                        ActorId, GetActorStatus(), Location, data, x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds
                      );
    }
    /// <summary>
    /// Only forwards the direction to OnUpdateTurretDir.
    /// </summary>
    public void UpdateTurretDirection(vector dir)
    {
        OnUpdateTurretDir(dir);
    }

    protected override void RealFire()
    {
        FireProjectile();
    }

    public override void PlayVictoryAnimation()
    {
    }

    public override void PlayLoopVictoryAnimation()
    {
    }
}
