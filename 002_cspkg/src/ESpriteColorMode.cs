/// <summary>
/// Four color modes numbered 0 to 3, with ColorMode_None as 0.
/// </summary>
public enum ESpriteColorMode
{
    ColorMode_None,
    ColorMode_Override,
    ColorMode_Tint,
    ColorMode_GrayScale,
}
