// Stand-in of the NGUI widget kit: UITexture, a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    protected Texture mTexture;
    protected Shader mShader;

    public override Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { mTexture = value; }
    }

    public override Material material { get { return mMat; } set { mMat = value; } }

    public override Shader shader
    {
        get { return mMat != null ? mMat.shader : mShader; }
        set { mShader = value; }
    }

    protected override Vector2 GetSourceSize()
    {
        Texture tex = mainTexture;
        return tex != null ? new Vector2(tex.width, tex.height) : base.GetSourceSize();
    }
}
