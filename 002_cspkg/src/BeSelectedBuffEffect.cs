/// <summary>
/// Selection buff that marks its owner while it is active. Enter pushes a zero-strength shake, tint
/// material mode, a colour change from white to 0.6 grey and a popup effect onto the owner. Leave
/// removes the shake, colour and material buffs before the base cleanup runs.
/// </summary>
public class BeSelectedBuffEffect : BuffEffect
{
    protected static readonly float selectedFlickerSpeed = 2.5f;
    protected static readonly UnityEngine.Color selectedColorFrom = new UnityEngine.Color(1f, 1f, 1f, 1f);
    protected static readonly UnityEngine.Color selectedColorTo = new UnityEngine.Color(0.6f, 0.6f, 0.6f, 1f);
    protected static readonly UnityEngine.Vector3 popupPosOffset = new UnityEngine.Vector3(0f, 0.3f);
    protected static readonly float popupPosDuration = 0.2f;
    protected static readonly float popupPosScale = 1.15f;

    public override void Enter()
    {
        // Speed and magnitude of zero give a shake entry with no visible movement.
        base.owner.EnterShakeBuff(0f, 0f, default(UnityEngine.Vector3));
        base.owner.EnterChangeMaterialBuff(ESpriteColorMode.ColorMode_Tint);
        base.owner.EnterChangeColorBuff(BeSelectedBuffEffect.selectedColorFrom, BeSelectedBuffEffect.selectedColorTo, false);
        base.owner.PlayPopupEffect();
    }

    public override void Leave()
    {
        base.owner.LeaveShakeBuff();
        base.owner.LeaveChangeColorBuff();
        base.owner.LeaveChangeMaterialBuff();
        base.Leave();
    }

    public override BuffName GetBuffName()
    {
        return BuffName.BN_Select;
    }
}
