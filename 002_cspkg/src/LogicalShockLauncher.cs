/*
 * Shock launcher defense building. It fires projectiles with an animation delay of 14, retargets
 * after every shot, and builds each projectile as a LogicalShockProj carrying a stun time.
 */
using UnityEngine;
using System.IO.IsolatedStorage;
using msg;

class LogicalShockLauncher : LogicalDefenseBuilding
{
    private bool forceChooseAnotherTarget = false;
    public LogicalShockLauncher(EUnitTypeID inTypeID) :
        base(inTypeID)
    {
        ammoType = EAmmoTypeID.MissileAmmo;
    }

    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        animPlayDelayFrameCount = 14;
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
    protected override LogicalProjectile CreateLogicalProjectile()
    {
        // The stun time is read from one fixed building-data entry at this launcher's lvl, not
        // from its own data id.
        LogicalBuildingData lbd = LogicalData.GetBuildingData(1000050);
        return new LogicalShockProj(lbd.GetStunTime(lvl));
    }
}
