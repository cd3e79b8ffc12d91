/// <summary>
/// String constants naming shaders (ShaderName) and material properties (ShaderParam). Several
/// shader names come in pairs, one of them an Android variant, and two name UI shaders.
/// </summary>
public class ShaderName
{
    public const string SpriteDefault = "Sprites/Default";
    public const string SpriteShaderAndroid = "RalteRia/Sprites/SeperateAlpha";
    public const string SpriteCustomAndroid = "Sprites/AndroidCustom";
    public const string SpriteCustom = "Sprites/Custom";
    public const string SpriteNoZTest = "Sprites/Default-NoZTest";
    public const string SpriteNoZTestAndroid = "Sprites/Default-NoZTest-Android";
    public const string SpriteEffectAdditive = "RalteRia/Particles/Additive";
    public const string SpriteEffectAdditiveAndroid = "RalteRia_Android/Particles-Additive";
    public const string SpriteEffectAlphaBlend = "RalteRia/Particles/AlphaBlend";
    public const string SpriteEffectAlphaBlendAndroid = "RalteRia_Android/Particles-Alpha";
    public const string UITransparentColored = "Unlit/Transparent Colored";
    public const string UITransparentColoredSeperateAlpha = "Unlit/Transparent SeperateAlpha";
}

/// <summary>
/// Material property names; each one must equal the property name declared in the shader it is used
/// with.
/// </summary>
public class ShaderParam
{
    public const string Color = "_Color";
    public const string ColorMode = "_ColorMode";

		//run time gray scale
    public const string GrayScale = "_GrayScale";
}
