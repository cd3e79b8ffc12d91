/// <summary>
/// Runs a charged skill attack as one soldier action: on entry it stops the soldier, faces the
/// skill target, plays the skill animation and sets a deadline frame; each tick then executes the
/// skill and switches to PostAttack once that frame is reached.
/// </summary>
public class LogicalChargeAttackingState : LogicalSoldierActionState
{
    protected int chargeEndFrame;

    public LogicalChargeAttackingState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get { return ESoldierActionStatus.ChargeAttack; }
    }

    public override void Entering()
    {
        base.Entering();

        // The charge time is added straight to FrameCount, so it is counted in frames.
        chargeEndFrame = LogicalWorld.Instance.FrameCount + soldier.Skill.GetChargeTime();
        soldier.StopMovement();
        soldier.UpdateSoldierDirection(soldier.Location, soldier.Skill.TargetPosition);

        soldier.OnPlayAnimation("skill01", 0, string.Empty);
    }

    public override void Tick()
    {
        base.Tick();

        if (chargeEndFrame <= LogicalWorld.Instance.FrameCount)
        {
            soldier.Skill.OnDelayExecute();
            soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack, ESoldierActionStatus.None, ESoldierActionStatus.None);
        }
    }

    public override void Leaving()
    {
    }
}
