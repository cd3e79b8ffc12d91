/*
 * Stun buff that tints its owner, shakes it at speed 25 and magnitude 0.15, and shows a stun
 * effect prefab. stunTargetType decides the effect's form: buildings get it at full scale and
 * attached, soldiers at quarter scale, unattached, moved by a per-unit offset from data. Leave
 * removes the material, effect and shake buffs.
 */
using UnityEngine;

public class StunBuffEffect : BuffEffect
{
    public StunBuffEffect.StunEffectType stunTargetType;
    public GameObject effectPrefab;
    protected static readonly float stunShakeSpeed = 25f;
    protected static readonly float stunShakeMagnitude = 0.15f;
    protected static readonly Color stunColorFrom = new Color(0.8f, 0.8f, 0.8f, 1f);
    protected static readonly Color stunColorTo = new Color(0.3f, 0.3f, 0.3f, 1f);

    public override void SetParameter(EffectbuffCreateParameter para)
    {
        this.effectPrefab = para.effectPrefab;
        // Both values must be set here before Enter, which reads them.
        this.stunTargetType = para.stunTargetType;
        base.SetParameter(para);
    }

    public override void Enter()
    {
        base.owner.EnterChangeMaterialBuff(ESpriteColorMode.ColorMode_Tint);
        base.owner.EnterShakeBuff(StunBuffEffect.stunShakeSpeed, StunBuffEffect.stunShakeMagnitude, default(UnityEngine.Vector3));
        // Example: a building gets scale (1, 1, 1), a soldier (0.25, 0.25, 0.25).
        Vector3 vector = (this.stunTargetType == StunBuffEffect.StunEffectType.SET_Building) ? UnityEngine.Vector3.one : (0.25f * UnityEngine.Vector3.one);
        Vector3 offset = default(Vector3);
        // Only owners with a Soldier component look up an offset by unit ID; when there is no
        // record, the offset stays at zero.
        if(base.owner.gameObject.GetComponent<Soldier>() != null)
        {
            int unitId = base.owner.gameObject.GetComponent<Soldier>().logicalUnit.data;
            StunEffectOffsetData offsetData = LogicalData.GetStunEffectOffsetDataByID(unitId);
            if (offsetData != null)
                offset = new Vector3(offsetData.offsetX, offsetData.offsetY, offsetData.offsetZ);
            
        }
        // Only building stuns attach the effect to the owner.
        bool attachToOwner = (this.stunTargetType == StunBuffEffect.StunEffectType.SET_Building);
        base.owner.EnterVisualEffectBuff(this.effectPrefab, vector, offset, attachToOwner);
    }

    public override void Leave()
    {
        base.owner.LeaveChangeMaterialBuff();
        base.owner.LeaveVisualEffectBuff();
        base.owner.LeaveShakeBuff();
        base.Leave();
    }

    public override BuffName GetBuffName()
    {
        return BuffName.BN_Stun;
    }

    /// <summary>
    /// Chooses the building or soldier form of the effect.
    /// </summary>
    public enum StunEffectType
    {
        SET_Building,
        SET_Soldier
    }
}
