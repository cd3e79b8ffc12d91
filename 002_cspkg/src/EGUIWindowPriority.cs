/// <summary>
/// Levels in ascending order, from None = 0 up to High = 5.
/// </summary>
public enum EGUIWindowPriority
{
    None,
    Low,
    MediumLow,
    Normal,
    MediumHigh,
    High
}
