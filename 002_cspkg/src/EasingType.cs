/// <summary>
/// 缓动曲线类型
/// </summary>
public enum EasingType
{
	/// <summary>
	/// Step is 0, the default curve.
	/// </summary>
	Step,
	Linear,
	Sine,
	Quadratic,
	Cubic,
	Quartic,
	Quintic,
}
