/*
 * Treatment buff that puts its owner's sprites into tint material mode while it is active and
 * takes that mode away on Leave before the base cleanup.
 */
using UnityEngine;

public class TreatmentBuffEffect : BuffEffect
{
    protected const float treatmentFlickerSpeed = 8f;
    protected static readonly Vector4 treatmentColorFrom = new Vector4(1.7f, 1.7f, 1.7f, 1f);
    protected static readonly Vector4 treatmentColorTo = new Vector4(1.2f, 1.2f, 1.2f, 1f);

    public override void Enter()
    {
        base.owner.EnterChangeMaterialBuff(ESpriteColorMode.ColorMode_Tint);
    }

    public override void Leave()
    {
        base.owner.LeaveChangeMaterialBuff();
        base.Leave();
    }

    public override BuffName GetBuffName()
    {
        return BuffName.BN_Treatment;
    }
}
