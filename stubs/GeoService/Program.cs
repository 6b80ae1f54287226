// Stands in for the geodetic-data web service: the command line that starts GeoServer.
using System;
using System.Threading;

namespace GeoService
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the folder to serve, the port, and optionally the token lifetime in seconds.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: GeoService <folder> <port> [token-seconds]");
                return 2;
            }
            using (var server = new GeoServer(args[0], int.Parse(args[1]), args.Length > 2 ? int.Parse(args[2]) : 3600))
            {
                Console.WriteLine("GeoService serving {0} at {1}", args[0], server.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
