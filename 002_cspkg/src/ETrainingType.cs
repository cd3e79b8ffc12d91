/// <summary>
/// 训练关卡类别
/// </summary>
public enum ETrainingType
{
    /// <summary>
    /// NORMAL is 0 and ELITE is 1.
    /// </summary>
    NORMAL,
    ELITE,
}
