// Console start of the daytime stand-in: `dotnet run --project stubs/Daytime [address] [port]`
// (127.0.0.1 and 13 unless given); it serves until the process is stopped (Ctrl+C).
using System;
using System.Net;
using System.Threading;

namespace Daytime
{
    static class Program
    {
        static void Main(string[] args)
        {
            IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Loopback;
            int port = args.Length > 1 ? int.Parse(args[1]) : 13;
            using (new DaytimeServer(address, port).Start())
            {
                Console.WriteLine("Daytime server on " + address + ":" + port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
