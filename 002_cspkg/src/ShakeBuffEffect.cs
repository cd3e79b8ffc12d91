/*
 * Hit-shake buff: Enter shakes the owner at speed 100 and magnitude 0.15 along shakeDir, which
 * comes from the creation parameters, and Leave stops the shake.
 */
using UnityEngine;

public class ShakeBuffEffect : BuffEffect
{
    public Vector3 shakeDir;
    protected static readonly float underAttackingShakeSpeed = 100f;
    protected static readonly float shakeMagnitude = 0.15f;

    public override void Enter()
    {
        base.owner.EnterShakeBuff(ShakeBuffEffect.underAttackingShakeSpeed, ShakeBuffEffect.shakeMagnitude, this.shakeDir);
    }

    public override void Leave()
    {
        base.owner.LeaveShakeBuff();
        base.Leave();
    }

    public override void SetParameter(EffectbuffCreateParameter para)
    {
        // Stored before the base handles the parameters, so Enter uses the new direction.
        this.shakeDir = para.shakeDir;
        base.SetParameter(para);
    }

    public override BuffName GetBuffName()
    {
        return BuffName.BN_Shake;
    }
}
