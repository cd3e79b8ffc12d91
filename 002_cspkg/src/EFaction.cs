/// <summary>
/// 作战阵营
/// </summary>
public enum EFaction
{
    /// <summary>
    /// Defender is 0 and Attacker is 1; reordering changes any stored or compared numeric value.
    /// </summary>
    Defender,
    Attacker
}
