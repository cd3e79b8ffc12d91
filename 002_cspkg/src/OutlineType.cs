/// <summary>
/// How BaseTextOutline draws a label's outline.
/// </summary>
public enum OutlineType
{
    OutlineOnly,
    OutlineWithLightShadow,
    OutlineWithStrongShadow,
}
