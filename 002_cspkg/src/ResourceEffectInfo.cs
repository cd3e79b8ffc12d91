/*
 * Groups a resource type number, a count and a Vector3 start position into one struct, copied
 * whenever it is assigned or passed.
 */
using UnityEngine;

public struct ResourceEffectInfo
{
    public int resType;
    public int count;
    public Vector3 startPosition;
    public ResourceEffectInfo(int inResType, int inCount, Vector3 inStartPosition)
    {
        resType = inResType;
        count = inCount;
        startPosition = inStartPosition;
    }
}
