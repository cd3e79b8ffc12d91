/// <summary>
/// None (0) is a separate value from NoMovement (1); Moving is 2.
/// </summary>
public enum ESoldierMovementStatus
{
    None,
    NoMovement,
    Moving
}
