// Stand-in of the NGUI widget kit: UIPanel, the group that draws widgets, with its depth, alpha and clipping rectangle.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    public static List<UIPanel> list = new List<UIPanel>();

    /// <summary>Asks every panel to rebuild in the next frame.</summary>
    public static bool sForceUpdate = false;

    public Clipping clipping = Clipping.None;

    protected float mAlpha = 1f;
    protected int mDepth = 0;
    protected int mSortingOrder = 0;
    protected Vector2 mClipOffset = Vector2.zero;
    protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>The renderer sorting order of the panel's draw calls.</summary>
    public int SortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    /// <summary>Clip centre (x, y) and size (z, w) before the offset.</summary>
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    /// <summary>Clip centre with the offset applied, and size; the screen size when the panel does not clip.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (clipping == Clipping.None)
            {
                return new Vector4(0f, 0f, Screen.width, Screen.height);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    public float width { get { return finalClipRegion.z; } }

    public float height { get { return finalClipRegion.w; } }

    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }

    protected virtual void OnDisable() { list.Remove(this); }

    public void Refresh() { }

    /// <summary>Moves the target so that its centre lies inside the clip region.</summary>
    public void ConstrainTargetToBounds(Transform target, bool immediate)
    {
        if (target == null) return;
        Vector4 cr = finalClipRegion;
        Vector3 pos = target.localPosition;
        float halfW = cr.z * 0.5f;
        float halfH = cr.w * 0.5f;
        pos.x = Mathf.Clamp(pos.x, cr.x - halfW, cr.x + halfW);
        pos.y = Mathf.Clamp(pos.y, cr.y - halfH, cr.y + halfH);
        target.localPosition = pos;
    }

    public static int CompareFunc(UIPanel a, UIPanel b)
    {
        if (a == b) return 0;
        if (a == null) return -1;
        if (b == null) return 1;
        if (a.mDepth < b.mDepth) return -1;
        if (a.mDepth > b.mDepth) return 1;
        return a.GetInstanceID() < b.GetInstanceID() ? -1 : 1;
    }
}
