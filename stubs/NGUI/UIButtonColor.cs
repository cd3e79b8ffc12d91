// Stand-in of the NGUI widget kit: UIButtonColor, the colours a button takes per state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);

    protected Color mDefaultColor = Color.white;
    protected State mState = State.Normal;
    protected bool mEnabledState = true;

    public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }

    public State state { get { return mState; } set { SetState(value, false); } }

    /// <summary>Whether the button reacts to touches; a disabled one is drawn in disabledColor.</summary>
    public virtual bool isEnabled
    {
        get { return enabled && mEnabledState; }
        set
        {
            mEnabledState = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    public virtual void SetState(State state, bool instant) { mState = state; }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }
}
