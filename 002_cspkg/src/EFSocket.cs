using UnityEngine;

/// <summary>
/// 特效挂接点类。
/// </summary>
public class EFSocket {
	public float x;
	public float y;
	public float z;

	/// <summary>
	/// Initializes a new instance of the <see cref="EFSocket"/> class.
	/// </summary>
	public EFSocket()
	{
	}
	//--------------------------------------------------------------------------------------------------------------
	public override string ToString()
	{
		return string.Format("[EFSocket: x={0}, y={1}, z={2}]",  x, y, z);
	}
}


/// <summary>
/// 特效挂接点数据
/// </summary>
public class EffectSocketData
{
    /// <summary>
    /// Each entry is one socket; the array is null until assigned.
    /// </summary>
    public EFSocket[] efsocketTrans;

    public EffectSocketData()
    {

    }
}
