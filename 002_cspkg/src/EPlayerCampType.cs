/// <summary>
/// The two camps of a battle by team number: Blue is team 0, the defending side with its
/// buildings and defender heroes; Red is team 1, the attacking troops.
/// </summary>
public enum EPlayerCampType
{
    Blue = 0,
    Red = 1,
}
