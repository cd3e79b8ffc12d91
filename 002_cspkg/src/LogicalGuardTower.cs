/*
 * Guard tower defense building that fires TowerAmmo bullets, shoots 13 ticks after it starts
 * firing because of its animation delay of 14, and chooses a new target after every shot.
 */
using UnityEngine;
using System.IO.IsolatedStorage;
using msg;

class LogicalGuardTower : LogicalDefenseBuilding
{
    private bool forceChooseAnotherTarget = false;
    public LogicalGuardTower(EUnitTypeID inTypeID) :
        base(inTypeID)
    {
        ammoType = EAmmoTypeID.TowerAmmo;
    }

    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        // Assigned after base.Initialize, so this is the value in effect.
        animPlayDelayFrameCount = 14;
    }

    protected override void BuildingFire()
    {
        base.BuildingFire();
        if (targetUnit == null)
        {
            return;
        }
        FireBullet();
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
