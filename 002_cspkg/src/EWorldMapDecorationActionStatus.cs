/// <summary>
/// Decoration states None, Idle, Wander and Glide, numbered 0 to 3.
/// </summary>
public enum EWorldMapDecorationActionStatus
{
    None,
    Idle,
    Wander,
    Glide,
}
