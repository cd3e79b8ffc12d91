/// <summary>
/// None is -1, so every real map type, from PVP = 0 to PVC = 3, is non-negative.
/// </summary>
public enum ENextGenerationMapType
{
	None = -1,
	PVP = 0,
	PVI = 1,
	PVE,
	PVC,
}
