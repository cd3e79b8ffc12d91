/*
 * Mortar defense building that launches MortarAmmo_A projectiles and, by setting its re-choose
 * flag on every shot and clearing it in ChooseTarget, picks a target again after each firing.
 */
using UnityEngine;
using System.IO.IsolatedStorage;
using msg;

class LogicalMortar : LogicalDefenseBuilding
{
    private bool forceChooseAnotherTarget = false;
    public LogicalMortar(EUnitTypeID inTypeID) : base(inTypeID)
    {
        ammoType = EAmmoTypeID.MortarAmmo_A;
    }
    
    protected override void BuildingFire()
    {
        base.BuildingFire();
        if (targetUnit == null)
        {
            return;
        }
        FireProjectile();
        forceChooseAnotherTarget = true;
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
