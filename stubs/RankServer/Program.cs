// Runs the ranking server stand-in (see Server.cs) until killed.
// Usage: dotnet run --project stubs/RankServer [-- --port 8090] [--season-seconds 604800]
using System;
using System.Threading;

namespace RankServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            double seasonSeconds = 7 * 24 * 3600;
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 == args.Length)
                {
                    Console.Error.WriteLine("missing value for " + args[i]);
                    Environment.Exit(2);
                }
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--season-seconds")
                {
                    seasonSeconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    Console.Error.WriteLine("unknown option " + args[i]);
                    Environment.Exit(2);
                }
            }
            Server server = new Server(port, seasonSeconds);
            server.Start();
            Console.WriteLine("RankServer listening on " + server.Url + ", season " + seasonSeconds + " s");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
        }
    }
}
