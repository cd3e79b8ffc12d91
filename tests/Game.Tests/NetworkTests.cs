/*
 * Exercises the client's network layer in four ways: a full login through OnlineSession against a
 * local GameServer host, the CSPKG frame layout produced by pack and unpack, refusal of short
 * buffers and oversize bodies, and the symmetric cipher in TConndUtil. NewFrame builds a package
 * with fixed head values, and Pack serializes it into a 1024-byte buffer, failing the test if pack
 * reports an error. The layout tests therefore start from a known frame whose size can be traced
 * byte by byte. The login test touches process-wide singletons, so the class sits in the
 * non-parallel Network collection.
 */
using System;
using cspkg;
using msg;
using tsf4g_tdr_csharp;
using Xunit;

// The login test drives the shared OnlineClient, NetworkManager and CSocket singletons, so it
// runs alone, after the tests that run in parallel.
[CollectionDefinition("Network", DisableParallelization = true)]
public class NetworkCollection
{
}

[Collection("Network")]
public class NetworkTests
{
    /// <summary>
    /// construct is called before any field is set. Buffer.BlockCopy throws if body is longer than
    /// szData. dwDataLen is set to the copied count, so pack writes exactly those bytes and the
    /// expected frame size follows from body.Length.
    /// </summary>
    static CSPKG NewFrame(uint cmd, uint sequenceId, string openid, byte[] body)
    {
        CSPKG pkg = new CSPKG();
        pkg.construct();
        pkg.stHead.dwCmd = cmd;
        pkg.stHead.dwSequenceId = sequenceId;
        pkg.stHead.dwServerTime = 1234567;
        pkg.stHead.szOpenid = System.Text.Encoding.ASCII.GetBytes(openid);
        Buffer.BlockCopy(body, 0, pkg.stBody.szData, 0, body.Length);
        pkg.stBody.dwDataLen = (uint)body.Length;
        return pkg;
    }

    /// <summary>
    /// used receives the number of bytes written, which the callers then pass to unpack as the
    /// frame length. A pack error fails the test here rather than surfacing later as a confusing
    /// unpack result.
    /// </summary>
    static byte[] Pack(CSPKG pkg, ref int used)
    {
        byte[] buffer = new byte[1024];
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, pkg.pack(ref buffer, buffer.Length, ref used, 0));
        return buffer;
    }

    [Fact]
    public void LoginSentThroughNetworkManagerIsAnsweredByTheServerStandIn()
    {
        int loginResult;
        // Login hands back the running server host and reports the result code through out. Close
        // sits in finally, so the host is shut down even when an assertion fails.
        GameServer.GameServerHost server = OnlineSession.Login(out loginResult);
        try
        {
            Assert.True(OnlineClient.accountLoggedIn);
            Assert.Equal(OnlineClient.RESULT_OK, loginResult);
            // The answer carried the session key and echoed the sequence id of the login (ids
            // start at 1).
            Assert.True(DataManager.Instance.IsTeaEncryptionKeyBValid());
            Assert.Equal(16, DataManager.Instance.GetTeaEncryptionKeyB().Length);
            NetworkManager network = OnlineClient.Instance.TheNetworkManager;
            // Equal last-sent and last-received ids show that the reply answered the login package
            // itself.
            Assert.True(network.LastReceivedPkgSequenceID >= 1);
            Assert.Equal(network.LastSendPkgSequenceID, network.LastReceivedPkgSequenceID);
        }
        finally
        {
            OnlineSession.Close(server);
        }
    }

    [Fact]
    public void FrameStartsWithItsWholeLengthBigEndianThenTheMagic()
    {
        int used = 0;
        byte[] frame = Pack(NewFrame(1, 7, "0abc", new byte[] { 1, 2, 3, 4, 5 }), ref used);

        // Head: 4 length + 2 magic + 4 cmd + (4 + 5) openid with terminator + 4 sequence + 4 time
        // = 27; body: 4 length + 5 bytes = 9.
        Assert.Equal(36, used);
        Assert.Equal(new byte[] { 0, 0, 0, 36 }, new[] { frame[0], frame[1], frame[2], frame[3] });
        // Bytes 4 and 5 are read as a big-endian 16-bit value, the same byte order as the length
        // prefix before them.
        Assert.Equal(888, (frame[4] << 8) | frame[5]);

        // Unpacking the same bytes must consume all 36 and restore each head and body field that
        // NewFrame set.
        CSPKG back = new CSPKG();
        int read = 0;
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, back.unpack(ref frame, used, ref read, 0));
        Assert.Equal(36, read);
        Assert.Equal((ushort)cspkgMacros.CS_PROTOCOL_MAGIC, back.stHead.wMagic);
        Assert.Equal(7u, back.stHead.dwSequenceId);
        Assert.Equal(1234567u, back.stHead.dwServerTime);
        Assert.Equal(5u, back.stBody.dwDataLen);
        Assert.Equal(5, back.stBody.szData[4]);
        // cstrlen counts up to the terminator, so the four-character openid reads back as 4 even
        // though its field holds a trailing zero byte.
        Assert.Equal(4, TdrTypeUtil.cstrlen(back.stHead.szOpenid));
    }

    [Fact]
    public void TruncatedFrameIsRefusedAsShortBuffer()
    {
        int used = 0;
        byte[] frame = Pack(NewFrame(2, 1, "0abc", new byte[] { 9, 9, 9 }), ref used);
        CSPKG back = new CSPKG();
        int read = 0;
        // A buffer one byte short of the frame, and one too short even for the 4-byte length
        // prefix, must both report SHORT_BUF_FOR_READ.
        Assert.Equal(TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ, back.unpack(ref frame, used - 1, ref read, 0));
        Assert.Equal(TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ, back.unpack(ref frame, 3, ref read, 0));

        // A body longer than the largest one is refused when packing.
        CSPKG tooLong = NewFrame(2, 1, "0abc", new byte[0]);
        // Only the declared length is pushed one past CSPKGBODY_DATA_MAX_SIZE; the body itself
        // stays empty, so pack must refuse the frame on the length alone.
        tooLong.stBody.dwDataLen = cspkgMacros.CSPKGBODY_DATA_MAX_SIZE + 1;
        byte[] buffer = new byte[1024];
        int packed = 0;
        Assert.Equal(TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT, tooLong.pack(ref buffer, buffer.Length, ref packed, 0));
    }

    [Fact]
    public void TeaEncryptionRoundTripsAndFailsUnderAnotherKey()
    {
        byte[] key = System.Text.Encoding.ASCII.GetBytes("0123456789abcdef");
        byte[] plain = new byte[100];
        for (int i = 0; i < plain.Length; i++)
        {
            plain[i] = (byte)(i * 7);
        }
        byte[] cipher = new byte[256];
        int cipherLength = 0;
        // cipherLength receives the size written. The 256-byte output has room for the 112 bytes
        // this input needs.
        TConndUtil.oi_symmetry_encrypt2(plain, plain.Length, key, cipher, ref cipherLength);
        // 1 pad-length byte, 2 salt and 7 zero bytes are added, rounded up to 8: 100 -> 112.
        Assert.Equal(112, cipherLength);
        Assert.Equal(TConndUtil.oi_symmetry_encrypt2_len(plain.Length), cipherLength);

        byte[] back = new byte[256];
        // backLength goes in as the room available in back and comes out as the plaintext length.
        int backLength = back.Length;
        Assert.True(TConndUtil.oi_symmetry_decrypt2(cipher, cipherLength, key, back, ref backLength));
        Assert.Equal(plain.Length, backLength);
        Assert.Equal(plain, back[..backLength]);

        int otherLength = back.Length;
        // Decrypting with a different 16-byte key must return false.
        Assert.False(TConndUtil.oi_symmetry_decrypt2(cipher, cipherLength, System.Text.Encoding.ASCII.GetBytes("fedcba9876543210"), back, ref otherLength));
        // A length that is not a whole number of 8-byte blocks is refused.
        otherLength = back.Length;
        Assert.False(TConndUtil.oi_symmetry_decrypt2(cipher, cipherLength - 1, key, back, ref otherLength));
    }
}
