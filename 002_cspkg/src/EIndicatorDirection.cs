/// <summary>
/// 向上，右倾，左倾
/// </summary>
public enum EIndicatorDirection
{
    /// <summary>
    /// Upright is 0, the default direction.
    /// </summary>
    Upright,
    RightInclining,
    LeftInclining
}
