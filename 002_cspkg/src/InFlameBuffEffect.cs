/*
 * Flame buff that gives its owner tint material mode plus an attached flame effect from the prefab
 * passed in its creation parameters, and removes both on Leave.
 */
using UnityEngine;

public class InFlameBuffEffect : BuffEffect
{
    private static readonly Vector4 flameColorFrom = new Vector4(1f, 1f, 1f, 1f);
    private static readonly Vector4 flameColorTo = new Vector4(0.8f, 0f, 0f, 1f);
    public GameObject effectPrefab;

    public override void SetParameter(EffectbuffCreateParameter para)
    {
        // The prefab is stored before the base handles the parameters, so Enter can use it.
        this.effectPrefab = para.effectPrefab;
        base.SetParameter(para);
    }

    public override void Enter()
    {
        base.owner.EnterChangeMaterialBuff(ESpriteColorMode.ColorMode_Tint);
        // The effect is spawned at unit scale with no offset and attached to the owner.
        base.owner.EnterVisualEffectBuff(this.effectPrefab, Vector3.one, Vector3.zero, true);
    }

    public override void Leave()
    {
        base.owner.LeaveChangeMaterialBuff();
        base.owner.LeaveVisualEffectBuff();
        base.Leave();
    }

    public override BuffName GetBuffName()
    {
        return BuffName.BN_Flame;
    }
}
