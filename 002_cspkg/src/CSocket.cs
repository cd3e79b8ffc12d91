using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The game's TCP connection to its server. It is driven from the frame loop: ConnectSocket
/// starts a non-blocking connect, Update finishes it and pushes queued bytes out, Send queues
/// bytes in a fixed send buffer, and Recv hands over whatever has arrived. The connected and
/// closed events are raised from Update, on the caller's thread.
/// </summary>
public class CSocket
{
    public delegate void SocketEventHandler();

    public static readonly CSocket Instance = new CSocket();

    /// <summary>Size of the send buffer, in bytes.</summary>
    public const int SEND_BUFFER_LEN = 256 * 1024;

    public event SocketEventHandler OnSocketConnected;
    public event SocketEventHandler OnSocketClosed;

    private Socket socket;
    private SocketState state = SocketState.StateNone;
    private SocketError socketErrorCode = SocketError.Success;
    private readonly byte[] sendBuffer = new byte[SEND_BUFFER_LEN];
    private int sendStart;
    private int sendEnd;
    private bool closedPending;

    public SocketError SocketErrorCode
    {
        get { return socketErrorCode; }
    }

    public SocketState GetState()
    {
        return state;
    }

    public bool IsErrorState()
    {
        return socketErrorCode != SocketError.Success;
    }

    public bool IsSocketAvailable()
    {
        return state == SocketState.StateConnected && socket != null && socket.Connected;
    }

    /// <summary>Free room in the send buffer, in bytes.</summary>
    public int GetAvailableBufferSize()
    {
        return SEND_BUFFER_LEN - (sendEnd - sendStart);
    }

    /// <summary>Clears the error and any queued bytes, so that a new connect can be made.</summary>
    public void ResetState()
    {
        socketErrorCode = SocketError.Success;
        sendStart = 0;
        sendEnd = 0;
        closedPending = false;
        if (state != SocketState.StateConnected && state != SocketState.StateConnecting)
        {
            state = SocketState.StateNone;
        }
    }

    public void ConnectSocket(string host, int port)
    {
        try
        {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                address = Dns.GetHostAddresses(host)[0];
            }
            socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            socket.Blocking = false;
            state = SocketState.StateConnecting;
            try
            {
                socket.Connect(new IPEndPoint(address, port));
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode != SocketError.WouldBlock && e.SocketErrorCode != SocketError.InProgress)
                {
                    throw;
                }
            }
        }
        catch (SocketException e)
        {
            Fail(e.SocketErrorCode);
        }
        catch (Exception)
        {
            Fail(SocketError.HostNotFound);
        }
    }

    /// <summary>Finishes a connect under way, sends queued bytes and raises the events.</summary>
    public void Update()
    {
        if (state == SocketState.StateConnecting && socket != null)
        {
            if (socket.Poll(0, SelectMode.SelectError))
            {
                Fail((SocketError)(int)socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error));
            }
            else if (socket.Poll(0, SelectMode.SelectWrite))
            {
                int error = (int)socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error);
                if (error != 0)
                {
                    Fail((SocketError)error);
                    return;
                }
                state = SocketState.StateConnected;
                if (OnSocketConnected != null)
                {
                    OnSocketConnected();
                }
            }
        }
        Flush();
        if (closedPending)
        {
            closedPending = false;
            if (OnSocketClosed != null)
            {
                OnSocketClosed();
            }
        }
    }

    /// <summary>
    /// Queues size bytes of buf from offset and sends what the socket takes at once. Throws
    /// BufferFullExcpetion when the send buffer has no room for them.
    /// </summary>
    public void Send(byte[] buf, int offset, int size)
    {
        if (size > GetAvailableBufferSize())
        {
            throw new BufferFullExcpetion(sendStart, sendEnd, SEND_BUFFER_LEN);
        }
        if (sendEnd + size > SEND_BUFFER_LEN)
        {
            Buffer.BlockCopy(sendBuffer, sendStart, sendBuffer, 0, sendEnd - sendStart);
            sendEnd -= sendStart;
            sendStart = 0;
        }
        Buffer.BlockCopy(buf, offset, sendBuffer, sendEnd, size);
        sendEnd += size;
        Flush();
    }

    /// <summary>
    /// Copies up to size received bytes into buf at offset and returns how many; 0 when nothing
    /// has arrived.
    /// </summary>
    public int Recv(byte[] buf, int offset, int size)
    {
        if (state != SocketState.StateConnected || socket == null || size <= 0)
        {
            return 0;
        }
        SocketError error;
        int received = socket.Receive(buf, offset, size, SocketFlags.None, out error);
        if (error == SocketError.WouldBlock)
        {
            return 0;
        }
        if (error != SocketError.Success)
        {
            Fail(error);
            return 0;
        }
        if (received == 0)
        {
            // The server closed the connection.
            CloseSocket();
            state = SocketState.StateShutDown;
            closedPending = true;
        }
        return received;
    }

    public void Shutdown()
    {
        CloseSocket();
        state = SocketState.StateShutDown;
        sendStart = 0;
        sendEnd = 0;
    }

    private void Flush()
    {
        if (state != SocketState.StateConnected || socket == null || sendEnd == sendStart)
        {
            return;
        }
        SocketError error;
        int sent = socket.Send(sendBuffer, sendStart, sendEnd - sendStart, SocketFlags.None, out error);
        if (error != SocketError.Success && error != SocketError.WouldBlock)
        {
            Fail(error);
            return;
        }
        sendStart += sent;
        if (sendStart == sendEnd)
        {
            sendStart = 0;
            sendEnd = 0;
        }
    }

    private void Fail(SocketError error)
    {
        bool wasConnected = state == SocketState.StateConnected;
        socketErrorCode = error;
        state = SocketState.StateError;
        CloseSocket();
        closedPending = wasConnected;
    }

    private void CloseSocket()
    {
        if (socket == null)
        {
            return;
        }
        try
        {
            if (socket.Connected)
            {
                socket.Shutdown(SocketShutdown.Both);
            }
        }
        catch (SocketException)
        {
        }
        socket.Close();
        socket = null;
    }
}
