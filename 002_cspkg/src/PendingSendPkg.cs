using cspkg;

/// <summary>
/// A package that NetworkManager holds back until the account has logged in and the socket's send
/// buffer has room, with whether its reply must be acknowledged.
/// </summary>
public class PendingSendPkg
{
    public CSPKG pkg;
    public bool bNeedAck;

    public PendingSendPkg(CSPKG inPkg, bool inNeedAck)
    {
        pkg = inPkg;
        bNeedAck = inNeedAck;
    }
}
