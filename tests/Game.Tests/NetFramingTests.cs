/*
 * Tests CNetPacker's framing over a real loopback TCP pair. Every frame is a two-byte big-endian
 * length followed by that many body bytes. A receive must report nothing until a whole frame is
 * there, and must leave the bytes of the next frame for the next call.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class NetFramingTests
{
    static void Pair(out Socket client, out Socket server)
    {
        // Port 0 lets the operating system choose a free port. The listener is stopped after its
        // single accept, while the accepted socket stays open.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        client.Connect((IPEndPoint)listener.LocalEndpoint);
        server = listener.AcceptSocket();
        listener.Stop();
    }

    static bool Recv(CNetPacker p, out int len)
    {
        // Polls up to 200 times with 5 ms sleeps, about one second, because the bytes arrive
        // asynchronously.
        for (int i = 0; i < 200; i++)
        {
            if (p.TryRecvPack(out len)) return true;
            Thread.Sleep(5);
        }
        len = 0;
        return false;
    }

    [Fact]
    public void SendPrefixesBigEndianLength()
    {
        Socket a, b;
        Pair(out a, out b);
        var body = new byte[300];
        body[0] = 7;
        Assert.True(new CNetPacker(a).Send(body));
        var got = new byte[302];
        int n = 0;
        while (n < got.Length) n += b.Receive(got, n, got.Length - n, SocketFlags.None);
        // 300 is 0x012C, so the high byte 0x01 comes first, then 0x2C, then the body's first byte
        // 7.
        Assert.Equal(new byte[] { 0x01, 0x2C, 7 }, new[] { got[0], got[1], got[2] });
        a.Close(); b.Close();
    }

    [Fact]
    public void ReceiveSplitsFramesWithoutTakingTheNext()
    {
        Socket a, b;
        Pair(out a, out b);
        var packer = new CNetPacker(b);
        // The header 0,3 announces three bytes, but only 1 and 2 follow, so both tries must fail,
        // even the one after waiting.
        a.Send(new byte[] { 0, 3, 1, 2 });
        int len;
        Assert.False(packer.TryRecvPack(out len));
        Thread.Sleep(20);
        Assert.False(packer.TryRecvPack(out len));
        // The 3 completes the first frame, and 0,1,9 is a second frame of length 1. Each body is
        // read from RecvBuf starting at index 0.
        a.Send(new byte[] { 3, 0, 1, 9 });
        Assert.True(Recv(packer, out len));
        Assert.Equal(3, len);
        Assert.Equal(new byte[] { 1, 2, 3 }, new[] { packer.RecvBuf[0], packer.RecvBuf[1], packer.RecvBuf[2] });
        Assert.True(Recv(packer, out len));
        Assert.Equal(1, len);
        Assert.Equal(9, packer.RecvBuf[0]);
        a.Close(); b.Close();
    }
}
