/// <summary>
/// 作战结果
/// </summary>
public enum EMatchResult
{
	/// <summary>
	/// MR_None is 0, so a result that was never set reads as no result rather than a victory or
	/// defeat.
	/// </summary>
	MR_None,
	MR_Victory,
	MR_Defeat,
	MR_Reserved,
}
