// Game server stand-in (not the real server): accepts the client's TCP connections and turns
// the byte stream into CSPKG frames and back, with the client's own cspkg (TDR framing), msg
// (CSProtoSerializer) and TConndUtil (TEA) classes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using tsf4g_tdr_csharp;

namespace GameServer
{
    using cspkg;
    using msg;

    public class GameServerHost
    {
        private readonly TcpListener listener;
        private readonly PlayerState player = new PlayerState();
        private volatile bool running;

        public GameServerHost(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
        }

        /// <summary>The port listened on (the one the system chose when 0 was asked for).</summary>
        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public PlayerState Player
        {
            get { return player; }
        }

        public void Start()
        {
            listener.Start();
            running = true;
        }

        /// <summary>Accepts connections until Stop, serving each on its own thread.</summary>
        public void Run()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                Thread thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public void RunInBackground()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            Connection connection = new Connection(client.GetStream(), player);
            try
            {
                connection.ReadFrames();
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            client.Close();
        }

        /// <summary>
        /// One client connection: its receive buffer and the session key (key B) that the login
        /// answer handed out; before it, frames travel under key A, made from their openid.
        /// </summary>
        private class Connection
        {
            private const int BUFFER_LEN = 65536;
            private const int BODY_MAX_SIZE = cspkgMacros.CSPKGBODY_DATA_MAX_SIZE;

            private readonly Stream stream;
            private readonly PlayerState player;
            private readonly CSProtoSerializer serializer = new CSProtoSerializer();
            private byte[] recvBuffer = new byte[BUFFER_LEN];
            private int received;
            private byte[] keyB;

            public Connection(Stream inStream, PlayerState inPlayer)
            {
                stream = inStream;
                player = inPlayer;
            }

            public void ReadFrames()
            {
                while (true)
                {
                    int count = stream.Read(recvBuffer, received, BUFFER_LEN - received);
                    if (count <= 0)
                    {
                        return;
                    }
                    received += count;
                    CSPKG pkg = new CSPKG();
                    uint frameLength = 0;
                    while (received >= 4 && pkg.getSizeInfo(recvBuffer, received, ref frameLength) == TdrError.ErrorType.TDR_NO_ERROR
                           && frameLength > 0 && received >= frameLength)
                    {
                        HandleFrame((int)frameLength);
                        received -= (int)frameLength;
                        Buffer.BlockCopy(recvBuffer, (int)frameLength, recvBuffer, 0, received);
                    }
                }
            }

            private void HandleFrame(int length)
            {
                CSPKG request = new CSPKG();
                request.construct();
                int used = 0;
                TdrError.ErrorType error = request.unpack(ref recvBuffer, length, ref used, 0);
                if (error != TdrError.ErrorType.TDR_NO_ERROR)
                {
                    Console.WriteLine("Dropped a frame that does not unpack: {0}", error);
                    return;
                }
                byte[] openid = new byte[TdrTypeUtil.cstrlen(request.stHead.szOpenid)];
                Buffer.BlockCopy(request.stHead.szOpenid, 0, openid, 0, openid.Length);
                // Key A is made from the openid of each frame, the way the client makes it.
                PlayerProfile profile = new PlayerProfile();
                profile.SetTeaEncryptionKeyA(openid);
                byte[] keyA = profile.TeaEncryptionKeyA;

                byte[] body = new byte[BODY_MAX_SIZE];
                int bodyLength = BODY_MAX_SIZE;
                // The answer goes back under the key that the request came under.
                byte[] key = keyB;
                bool decrypted = key != null && TConndUtil.oi_symmetry_decrypt2(request.stBody.szData, (int)request.stBody.dwDataLen, key, body, ref bodyLength);
                if (!decrypted)
                {
                    key = keyA;
                    bodyLength = BODY_MAX_SIZE;
                    decrypted = TConndUtil.oi_symmetry_decrypt2(request.stBody.szData, (int)request.stBody.dwDataLen, key, body, ref bodyLength);
                }
                if (!decrypted)
                {
                    Console.WriteLine("Dropped command {0}: its body does not decrypt", request.stHead.dwCmd);
                    return;
                }

                EMessageCmd command = (EMessageCmd)request.stHead.dwCmd;
                PlayerState.Answer answer;
                lock (player)
                {
                    player.Account = System.Text.Encoding.UTF8.GetString(openid);
                    answer = player.Handle(command, body, bodyLength, serializer);
                }
                if (answer == null)
                {
                    Console.WriteLine("No answer to command {0}", command);
                    return;
                }
                if (command == EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_REQ)
                {
                    // The login answer still travels under key A; the client takes key B from it.
                    keyB = System.Text.Encoding.ASCII.GetBytes(((CSAccountLoginRes)answer.message).crypt_key);
                }
                foreach (PlayerState.Answer notice in answer.notices)
                {
                    Send(notice, 0, openid, key);
                }
                Send(answer, request.stHead.dwSequenceId, openid, key);
            }

            private void Send(PlayerState.Answer answer, uint sequenceId, byte[] openid, byte[] key)
            {
                MemoryStream plain = new MemoryStream();
                serializer.Serialize(plain, answer.message);
                byte[] plainBytes = plain.ToArray();

                CSPKG response = new CSPKG();
                response.construct();
                response.stHead.dwCmd = (uint)answer.command;
                response.stHead.dwSequenceId = sequenceId;
                response.stHead.dwServerTime = PlayerState.Now();
                response.stHead.szOpenid = openid;
                int encryptedLength = 0;
                TConndUtil.oi_symmetry_encrypt2(plainBytes, plainBytes.Length, key, response.stBody.szData, ref encryptedLength);
                response.stBody.dwDataLen = (uint)encryptedLength;

                byte[] frame = new byte[BUFFER_LEN];
                int frameLength = 0;
                TdrError.ErrorType error = response.pack(ref frame, frame.Length, ref frameLength, 0);
                if (error != TdrError.ErrorType.TDR_NO_ERROR)
                {
                    Console.WriteLine("Answer to command {0} does not pack: {1}", answer.command, error);
                    return;
                }
                lock (stream)
                {
                    stream.Write(frame, 0, frameLength);
                }
            }
        }
    }
}
