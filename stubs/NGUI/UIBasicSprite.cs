// Stand-in of the NGUI widget kit: UIBasicSprite, the common part of the sprite widgets (fill, flip, aspect keeping).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    public enum Flip { Nothing, Horizontally, Vertically, Both }

    protected Type mType = Type.Simple;
    protected FillDirection mFillDirection = FillDirection.Radial360;
    protected float mFillAmount = 1f;
    protected bool mInvert = false;
    protected Flip mFlip = Flip.Nothing;
    protected bool mGrayScale = false;

    public virtual Type type { get { return mType; } set { mType = value; } }

    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public bool invert { get { return mInvert; } set { mInvert = value; } }

    public Flip flip { get { return mFlip; } set { mFlip = value; } }

    /// <summary>Whether the sprite is drawn in gray (a disabled look).</summary>
    public bool isGrayScale { get { return mGrayScale; } }

    public void SetGrayScale(bool gray) { mGrayScale = gray; }

    /// <summary>The size of the source image in pixels; the widget's own size when there is no image.</summary>
    protected virtual Vector2 GetSourceSize() { return new Vector2(mWidth, mHeight); }

    /// <summary>
    /// Sets the width (when targetWidth is above 0) and makes the height follow the source image's
    /// aspect; returns the width divided by the source width.
    /// </summary>
    public float KeepAspectRatioBasedOnWidth(int targetWidth = 0, bool forceRefresh = false)
    {
        if (targetWidth > 0) width = targetWidth;
        Vector2 size = GetSourceSize();
        if (size.x <= 0f || size.y <= 0f) return 1f;
        height = Mathf.RoundToInt(width * size.y / size.x);
        return width / size.x;
    }

    public override void MakePixelPerfect()
    {
        Vector2 size = GetSourceSize();
        if (size.x > 0f && size.y > 0f && (mType == Type.Simple || mType == Type.Filled))
        {
            SetDimensions(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
        }
    }
}
