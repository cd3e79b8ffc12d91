/// <summary>
/// 加载主城的原因
/// </summary>
public enum ELoadHomeReason
{
    /// <summary>
    /// Initialization is 0, the default reason.
    /// </summary>
    Initialization,
    PartialUpdate,
    SyncResourceCollectInfo,
}
