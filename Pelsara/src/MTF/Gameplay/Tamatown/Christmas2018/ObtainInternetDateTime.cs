using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
    /// <summary>
    /// Asks a time server over NTP for the current UTC time, so the tree event does not trust the
    /// device clock. The server is set here and points at this machine.
    /// </summary>
    public static class ObtainInternetDateTime
    {
        public static string TimeServer = "127.0.0.1";
        public static int TimeServerPort = 123;
        public static int TimeoutMilliseconds = 3000;

        static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Null when no server replies in time or the reply is not a usable server answer.
        /// </summary>
        public static DateTime? GetNetworkTime()
        {
            // Version 3, client mode; the rest of the 48 byte request stays zero.
            byte[] message = new byte[48];
            message[0] = 0x1B;

            try
            {
                IPAddress address = Dns.GetHostAddresses(TimeServer).First(a => a.AddressFamily == AddressFamily.InterNetwork);
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.ReceiveTimeout = TimeoutMilliseconds;
                    socket.Connect(new IPEndPoint(address, TimeServerPort));
                    socket.Send(message);
                    if (socket.Receive(message) < 48)
                        return null;
                }
            }
            catch (Exception exception) when (exception is SocketException || exception is InvalidOperationException)
            {
                Debug.Log("No time server replied: " + exception.Message);
                return null;
            }

            // Mode 4 is a server answer; a zero transmit time means the server has no time.
            ulong seconds = ReadBigEndian(message, 40);
            ulong fraction = ReadBigEndian(message, 44);
            if ((message[0] & 7) != 4 || seconds == 0)
                return null;

            return NtpEpoch.AddTicks((long)(seconds * TimeSpan.TicksPerSecond + fraction * TimeSpan.TicksPerSecond / 0x100000000UL));
        }

        static ulong ReadBigEndian(byte[] bytes, int offset)
        {
            return (ulong)bytes[offset] << 24 | (ulong)bytes[offset + 1] << 16 | (ulong)bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }
}
