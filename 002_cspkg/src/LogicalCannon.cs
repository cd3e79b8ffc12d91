/*
 * Cannon defense building. It picks its ammo type from the unit type, fires a bullet on each shot,
 * doubles damage against tanks, and forces a fresh nearest-target choice after every shot.
 */
using UnityEngine;
using System.IO.IsolatedStorage;
using msg;

class LogicalCannon : LogicalDefenseBuilding
{
    private bool forceChooseAnotherTarget = false;

    private bool isSuperCannon = false;

    public LogicalCannon(EUnitTypeID inTypeID) :
        base(inTypeID)
    {
        // Only Cannon and BigBertha set an ammo type here; any other type keeps the inherited one.
        if (inTypeID == EUnitTypeID.Cannon)
        {
            ammoType = EAmmoTypeID.Cannonball;
        }
        else if (inTypeID == EUnitTypeID.BigBertha)
        {
            ammoType = EAmmoTypeID.boomcannon_projectile;
        }
    }
    public bool IsSuperCannon
    {
        get { return isSuperCannon; }
        set { isSuperCannon = value; }
    }
    protected override void BuildingFire()
    {
        base.BuildingFire();
        if (targetUnit == null)
        {
            return;
        }
        FireBullet();
        // Makes the next state update choose a target again, even if the current one is still
        // valid.
        forceChooseAnotherTarget = true;
    }

    protected override int GetBulletDamage()
    {
        LogicalTank lt = targetUnit as LogicalTank;
        int res = realDamage;
        if (lt != null)
        {
            // Damage is doubled against LogicalTank targets: a realDamage of 40 becomes 80.
            res *= 2;
        }
        return res;
    }

    protected override bool NeedChooseAnotherTarget()
    {
        return forceChooseAnotherTarget;
    }

    protected override LogicalUnit ChooseTarget()
    {
        forceChooseAnotherTarget = false;
        return base.ChooseTarget();
    }
}
