// Stand-in of the NGUI widget kit: UIWidget, a drawn rectangle holding its size, pivot, depth and colour.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public delegate void OnDimensionsChanged();

    public OnDimensionsChanged onChange;

    public bool autoResizeBoxCollider = false;

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;
    protected UIPanel mPanel;
    protected Material mMat;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>
    /// Width and height store any value given, zero or negative too; NGUI's widget clamps them to
    /// its minimum size.
    /// </summary>
    public int width
    {
        get { return mWidth; }
        set { if (mWidth != value) { mWidth = value; Changed(); } }
    }

    public int height
    {
        get { return mHeight; }
        set { if (mHeight != value) { mHeight = value; Changed(); } }
    }

    public bool isVisible { get { return enabled && cachedGameObject.activeInHierarchy && mColor.a > 0.001f; } }

    public virtual Material material { get { return mMat; } set { mMat = value; } }

    public virtual Texture mainTexture { get { return mMat != null ? mMat.mainTexture : null; } set { } }

    public virtual Shader shader { get { return mMat != null ? mMat.shader : null; } set { } }

    /// <summary>The pivot as a 0..1 offset from the bottom-left corner.</summary>
    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    /// <summary>Corners relative to the widget's own transform: bottom-left, top-left, top-right, bottom-right.</summary>
    public virtual Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedGameObject);
            return mPanel;
        }
        set { mPanel = value; }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        Changed();
    }

    /// <summary>
    /// This is empty here; NGUI's widget snaps its position and size to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    protected void Changed()
    {
        if (autoResizeBoxCollider) ResizeCollider();
        if (onChange != null) onChange();
    }

    public override void ParentHasChanged()
    {
        base.ParentHasChanged();
        mPanel = null;
    }

    /// <summary>Orders widgets by depth, the way NGUI draws them.</summary>
    public static int FullCompareFunc(UIWidget left, UIWidget right)
    {
        if (left == null) return right == null ? 0 : -1;
        if (right == null) return 1;
        int panelDepth = UIPanel.CompareFunc(left.panel, right.panel);
        return panelDepth == 0 ? PanelCompareFunc(left, right) : panelDepth;
    }

    public static int PanelCompareFunc(UIWidget left, UIWidget right)
    {
        if (left.mDepth < right.mDepth) return -1;
        if (left.mDepth > right.mDepth) return 1;
        // Equal depths compare as equal here; NGUI's widget then orders them by material.
        return 0;
    }
}
