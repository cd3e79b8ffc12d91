// Stand-in of the NGUI widget kit: UI2DSprite, a widget showing a Unity Sprite (with this game's fill/alpha setters).
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
    protected Sprite mSprite;
    protected Shader mShader;
    protected float mFilledPercent = 1f;
    protected float mSpecialAlpha = 1f;
    protected Vector2 mManualPivot = Vector2.zero;
    protected bool mHasManualPivot = false;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

    public override Material material { get { return mMat; } set { mMat = value; } }

    public override Shader shader
    {
        get { return mMat != null ? mMat.shader : mShader; }
        set { mShader = value; }
    }

    public override Texture mainTexture
    {
        get { return mSprite != null ? mSprite.texture : (mMat != null ? mMat.mainTexture : null); }
        set { }
    }

    /// <summary>The filled part of a progress-like sprite, 0..1.</summary>
    public float FilledPercent { get { return mFilledPercent; } set { mFilledPercent = Mathf.Clamp01(value); } }

    /// <summary>An alpha applied on top of the widget colour.</summary>
    public float SpecialAlpha { get { return mSpecialAlpha; } set { mSpecialAlpha = value; } }

    /// <summary>A pivot (0..1 inside the sprite) used instead of the widget's pivot once set.</summary>
    public Vector2 manualPivot
    {
        get { return mHasManualPivot ? mManualPivot : pivotOffset; }
        set { mManualPivot = value; mHasManualPivot = true; }
    }

    public void ClearManualPivot() { mHasManualPivot = false; mManualPivot = Vector2.zero; }

    /// <summary>Sizes the widget to the sprite's own size times ratio.</summary>
    public void SetScaleBasedOnOriginalSize(float ratio)
    {
        Vector2 size = GetSourceSize();
        SetDimensions(Mathf.RoundToInt(size.x * ratio), Mathf.RoundToInt(size.y * ratio));
    }

    protected override Vector2 GetSourceSize()
    {
        if (mSprite == null) return base.GetSourceSize();
        Rect r = mSprite.rect;
        return new Vector2(r.width, r.height);
    }
}
