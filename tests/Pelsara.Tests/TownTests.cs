/*
 * Tests that the Christmas tree's time comes from an NTP reply over UDP. AskTimeServer binds a
 * loopback socket, points ObtainInternetDateTime's port at it, starts a serve task, calls
 * GetNetworkTime and then puts the old port back. Serve answers one request with a 48-byte reply
 * whose mode and transmit time the tests choose.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Pelsara.MTF.Gameplay.Tamatown.Christmas2018;
using Xunit;

public class TownTests
{
    /// A one-shot NTP server on this machine answering with the given time and mode.
    static Task Serve(UdpClient server, DateTime time, byte mode = 4)
    {
        return Task.Run(async () =>
        {
            UdpReceiveResult request = await server.ReceiveAsync();
            byte[] reply = new byte[48];
            // 0x18 sets leap indicator 0 and version 3; mode 4 is a server reply.
            reply[0] = (byte)(0x18 | mode);
            TimeSpan since = time - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            ulong seconds = (ulong)since.Ticks / TimeSpan.TicksPerSecond;
            // The fraction counts units of 2^-32 seconds: 250 ms is 2,500,000 ticks, and
            // (2,500,000 << 32) / 10,000,000 gives 1,073,741,824.
            ulong fraction = ((ulong)since.Ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond;
            for (int i = 0; i < 4; i++)
            {
                // The transmit timestamp fills bytes 40 to 47, most significant byte first.
                reply[40 + i] = (byte)(seconds >> (24 - 8 * i));
                reply[44 + i] = (byte)(fraction >> (24 - 8 * i));
            }
            await server.SendAsync(reply, reply.Length, request.RemoteEndPoint);
        });
    }

    static DateTime? AskTimeServer(Func<UdpClient, Task> serve)
    {
        int port = ObtainInternetDateTime.TimeServerPort;
        try
        {
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Port 0 lets the system choose a free port.
                ObtainInternetDateTime.TimeServerPort = ((IPEndPoint)server.Client.LocalEndPoint).Port;
                Task served = serve(server);
                DateTime? time = ObtainInternetDateTime.GetNetworkTime();
                // The wait is bounded so a reply that is never asked for cannot hang the test.
                served.Wait(5000);
                return time;
            }
        }
        finally
        {
            ObtainInternetDateTime.TimeServerPort = port;
        }
    }

    [Fact]
    public void ChristmasTreeTime_ComesFromTheTimeServerOnThisMachine()
    {
        Assert.Equal("127.0.0.1", ObtainInternetDateTime.TimeServer);
        DateTime sent = new DateTime(2018, 12, 24, 18, 30, 15, 250, DateTimeKind.Utc);

        DateTime? received = AskTimeServer(server => Serve(server, sent));

        // The received time is cut to whole milliseconds before comparing with the sent time.
        Assert.Equal(sent, received.Value.AddTicks(-(received.Value.Ticks % TimeSpan.TicksPerMillisecond)));
    }

    [Fact]
    public void ChristmasTreeTime_IsNullWithoutAServerAnswer()
    {
        // Nobody listens on the port once the server is closed; a reply in client mode is no answer.
        Assert.Null(AskTimeServer(server => { server.Close(); return Task.CompletedTask; }));
        Assert.Null(AskTimeServer(server => Serve(server, DateTime.UtcNow, mode: 3)));
    }
}
