/// <summary>
/// 船运兵状态显示
/// </summary>
public enum ETransporterFlagState
{
	/// <summary>
	/// Full is 0, the default.
	/// </summary>
	Full,
	NotFull,
	Training
}
