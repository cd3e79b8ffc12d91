/// <summary>
/// Which occupation timer of the world map a value is about: the one of the NPC islands or the one
/// of the player islands.
/// </summary>
public enum WorldOccupiedTimerType
{
    None = 0,
    NPC = 1,
    PLAYER = 2,
}
