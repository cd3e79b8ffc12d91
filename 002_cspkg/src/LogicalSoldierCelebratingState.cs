/*
 * Celebrating action state that only reports its status and adds no entry or tick behaviour beyond
 * the base class.
 */
using UnityEngine;

public class LogicalSoldierCelebratingState : LogicalSoldierActionState
{
    public LogicalSoldierCelebratingState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.Celebrating;
        }
    }

    public override void Tick()
    {
    }
}
