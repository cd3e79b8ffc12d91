// Stand-in of the NGUI widget kit: UISprite, a sprite of an atlas shown by name (with this game's gray-scale and sizing setters).
using UnityEngine;

public class UISprite : UIBasicSprite
{
    protected UIAtlas mAtlas;
    protected string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>Sets the sprite and keeps the current width, the height following the sprite's aspect.</summary>
    public string spriteNameWidth
    {
        get { return mSpriteName; }
        set { mSpriteName = value; KeepAspectRatioBasedOnWidth(); }
    }

    /// <summary>Sets the sprite and keeps the current height, the width following the sprite's aspect.</summary>
    public string spriteNameHeight
    {
        get { return mSpriteName; }
        set
        {
            mSpriteName = value;
            Vector2 size = GetSourceSize();
            if (size.x > 0f && size.y > 0f) width = Mathf.RoundToInt(height * size.x / size.y);
        }
    }

    /// <summary>Sets the sprite and gives the widget the sprite's own size.</summary>
    public string spriteNameOriginalSize
    {
        get { return mSpriteName; }
        set { mSpriteName = value; MakePixelPerfect(); }
    }

    public Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
    }

    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

    protected override Vector2 GetSourceSize()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return base.GetSourceSize();
        return new Vector2(sp.width + sp.paddingLeft + sp.paddingRight, sp.height + sp.paddingTop + sp.paddingBottom);
    }
}
