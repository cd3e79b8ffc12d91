/// <summary>
/// Five modes, from None = 0 through Replay = 4, in declaration order.
/// </summary>
public enum EGameMode
{
    None,
    Attack,
    Scout,
    Operate,	// 操作
    Replay,
}
