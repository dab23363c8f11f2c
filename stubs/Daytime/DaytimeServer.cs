// Stand-in for the NIST daytime servers that GameTime asks (daytime protocol, RFC 867, TCP port 13):
// written for this project. Each connection gets one line with the current UTC time in NIST's
// format, "\nJJJJJ YR-MO-DA HH:MM:SS TT L H msADV UTC(NIST) * \n", then the connection closes.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Daytime
{
    public sealed class DaytimeServer : IDisposable
    {
        readonly TcpListener listener;

        // The time the server tells; a test may set another clock.
        public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

        public DaytimeServer(IPAddress address, int port = 13) { listener = new TcpListener(address, port); }

        public DaytimeServer Start()
        {
            listener.Start();
            Task.Run(Serve);
            return this;
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { return; }
                using (client)
                {
                    byte[] reply = Encoding.ASCII.GetBytes(Reply(Clock()));
                    try { await client.GetStream().WriteAsync(reply, 0, reply.Length); } catch (System.IO.IOException) { }
                }
            }
        }

        // Modified Julian date, two-digit year, date and time; TT 00 (standard time), leap second 0,
        // health 0, msADV 0.0, then "UTC(NIST)" at offset 38.
        public static string Reply(DateTime utc)
        {
            int mjd = (int)(utc.Date - new DateTime(1858, 11, 17)).TotalDays;
            return string.Format(CultureInfo.InvariantCulture, "\n{0:00000} {1:yy-MM-dd HH:mm:ss} 00 0 0 {2,5:0.0} UTC(NIST) * \n", mjd, utc, 0.0);
        }

        public void Dispose() { listener.Stop(); }
    }
}
