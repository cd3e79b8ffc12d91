/*
 * Guard tower building that passes fire and target events to a child GuardTowerAnimation and
 * removes that guard object when the tower is destroyed.
 */
using UnityEngine;

public class GuardTower : Building
{
    private GuardTowerAnimation guardAnimation;

    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        // The animation component is looked up once, after base initialisation; it may be null,
        // and each handler checks for that.
        guardAnimation = GetComponentInChildren<GuardTowerAnimation>();
    }

    protected override void EventStartFire(LogicalUnit attacker, HundredfoldIntPosition firePos)
    {
        // The base handler gets a fixed (0, 0) position; firePos is not passed on.
        HundredfoldIntPosition targetPos = new HundredfoldIntPosition(0, 0);
        base.EventStartFire(attacker, targetPos);

        if (guardAnimation != null)
        {
            guardAnimation.OnStartFire(attacker);
        }

    }

    protected override void EventTargetChanged(LogicalUnit sender, LogicalUnit target)
    {
        base.EventTargetChanged(sender, target);
        // Passes the inherited targetUnit to the animation after the base handler has run.
        if (guardAnimation != null)
            guardAnimation.OnFireTargetChanged(targetUnit);
    }

    public override void Destory()
    {
        if (guardAnimation != null)
        {
            // The guard object is destroyed before the base teardown runs.
            Destroy(guardAnimation.guard.gameObject);
        }
        base.Destory();
    }
}
