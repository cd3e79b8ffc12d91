/// <summary>
/// Four play variants, numbered 0 to 3 by declaration order.
/// </summary>
public enum EGameplayMode
{
	Normal,
	Defence,
	Sweep,
	EliteReset
}
