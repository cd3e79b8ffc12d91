/*
 * Checks that protobuf-net keeps the field values of the login request and reply, by writing each
 * message to memory and reading it back.
 */
using System.IO;
using msg;
using ProtoBuf;
using Xunit;

public class MessageTests
{
    static T RoundTrip<T>(T value)
    {
        var stream = new MemoryStream();
        Serializer.Serialize(stream, value);
        // Rewinds so Deserialize starts at the first written byte; left at the end, there would be
        // nothing to read.
        stream.Position = 0;
        return Serializer.Deserialize<T>(stream);
    }

    [Fact]
    public void LoginRequestAndReplyComeBackWithTheirFields()
    {
        var req = RoundTrip(new CSAccountLoginReq { access_token = "token-1", is_reconnect_resume = 1 });
        Assert.Equal("token-1", req.access_token);
        Assert.Equal(1, req.is_reconnect_resume);
        var res = RoundTrip(new CSAccountLoginRes { result = 0, exp = 1200, online_time_cur_day = 35 });
        Assert.Equal(1200, res.exp);
        Assert.Equal(35, res.online_time_cur_day);
    }
}
