// Stand-in of the NGUI widget kit: UIScrollView, a clipped panel whose content moves by drags and by the calls of the game.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;

    public float scrollWheelFactor = 0.25f;

    public OnDragNotification onDragStarted;

    public OnDragNotification onDragFinished;

    protected UIPanel mPanel;
    protected Vector3 mMomentum = Vector3.zero;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

    /// <summary>Moves the content by the relative amount, keeping the clip region over it.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            p.clipOffset = co;
        }
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Transform parent = transform.parent;
        Vector3 a = parent != null ? parent.InverseTransformPoint(absolute) : absolute;
        Vector3 b = parent != null ? parent.InverseTransformPoint(Vector3.zero) : Vector3.zero;
        MoveRelative(a - b);
    }

    /// <summary>Back to the start of the content.</summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        Vector2 offset = p != null ? p.clipOffset : Vector2.zero;
        MoveRelative(new Vector3(offset.x, offset.y, 0f));
        mMomentum = Vector3.zero;
    }

    /// <summary>Drag notifications, sent by the drag helpers of the content.</summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mMomentum = Vector3.zero;
            SpringPanel sp = NGUITools.GetExisting<SpringPanel>(gameObject);
            if (sp != null) sp.enabled = false;
            if (onDragStarted != null) onDragStarted();
        }
        else if (onDragFinished != null)
        {
            onDragFinished();
        }
    }

    public void Drag(Vector2 delta)
    {
        Vector3 offset = new Vector3(delta.x, delta.y, 0f);
        if (movement == Movement.Horizontal) offset.y = 0f;
        else if (movement == Movement.Vertical) offset.x = 0f;
        mMomentum = dragEffect != DragEffect.None ? offset : Vector3.zero;
        MoveRelative(offset);
    }
}
