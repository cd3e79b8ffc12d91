/// <summary>
/// Status values None, Active and Destroyed, numbered 0 to 2.
/// </summary>
public enum ENonSynchronizableActorStatus
{
    None,
    Active,
    Destroyed,
}
