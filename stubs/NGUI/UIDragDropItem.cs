// Stand-in of the NGUI widget kit: UIDragDropItem, an object picked up by a press-and-drag and dropped on release.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None, Horizontal, Vertical, PressAndHold }

    public Restriction restriction = Restriction.None;

    public bool cloneOnDrag = false;

    public float pressAndHoldDelay = 1f;

    protected Transform mTrans;
    protected bool mDragging = false;
    protected UICamera.MouseOrTouch mTouch;
    protected float mPressTime = 0f;

    protected virtual void Start() { mTrans = transform; }

    protected void OnPress(bool isPressed)
    {
        if (isPressed) mPressTime = RealTime.time;
    }

    /// <summary>True keeps the item from being dragged.</summary>
    protected virtual bool CheckRestriction() { return false; }

    protected void OnDragStart()
    {
        // Restriction, pressAndHoldDelay and cloneOnDrag are never read here, so unless
        // CheckRestriction is overridden any drag moves this object itself; NGUI's item honours
        // all three.
        if (!enabled || mTouch != null || CheckRestriction()) return;
        mTouch = UICamera.currentTouch;
        mDragging = true;
        OnDragDropStart();
    }

    protected void OnDrag(Vector2 delta)
    {
        if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
        OnDragDropMove(delta);
    }

    protected void OnDragEnd()
    {
        if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
        mDragging = false;
        GameObject surface = UICamera.currentTouch != null ? UICamera.currentTouch.current : null;
        mTouch = null;
        OnDragDropRelease(surface);
    }

    protected virtual void OnDragDropStart() { }

    protected virtual void OnDragDropMove(Vector3 delta)
    {
        if (mTrans == null) mTrans = transform;
        mTrans.localPosition += delta;
    }

    protected virtual void OnDragDropRelease(GameObject surface) { }
}
