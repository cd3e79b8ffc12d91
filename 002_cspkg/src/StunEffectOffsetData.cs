/// <summary>
/// Where the stun effect sits above a unit of the given type (Data/StunEffectOffsets).
/// </summary>
public class StunEffectOffsetData
{
    public int id;
    public float offsetX;
    public float offsetY;
    public float offsetZ;
}
