/// <summary>
/// Names the kind of destruction, building or soldier, with fixed values 0 and 1.
/// </summary>
public enum EEssentialVerifierType
{
    BuildingDestroyed = 0,
    SoldierDestroyed = 1,
}
