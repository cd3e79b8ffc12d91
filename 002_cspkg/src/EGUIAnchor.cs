/// <summary>
/// Nine anchor positions; TotalCount equals 9, the number of anchors declared before it.
/// </summary>
public enum EGUIAnchor
{
    BottomLeft,
    Left,
    TopLeft,
    Top,
    TopRight,
    Right,
    BottomRight,
    Bottom,
    Center,
    TotalCount
}
