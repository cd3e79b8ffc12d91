/// <summary>
/// Life of the game's TCP connection (CSocket): none before the first connect, connecting while
/// the connect is under way, connected, shut down after Shutdown or when the server closed it,
/// and error when a connect, send or receive failed (CSocket.SocketErrorCode tells why).
/// </summary>
public enum SocketState
{
    StateNone,
    StateConnecting,
    StateConnected,
    StateShutDown,
    StateError,
}
