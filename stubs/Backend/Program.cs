// Stands in for the cloud platform as a process: `Backend.exe [port] [data file]` (Mono: `mono Backend.exe 5080`)
// serves the AUTH, PLATFORM and MAPPING bases on 127.0.0.1 until Ctrl+C.
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: Backend.exe [port] [data file]");
                return 2;
            }
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            BackendServer.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
            string baseUrl = BackendServer.Start(port, args.Length > 1 ? args[1] : null);
            Console.WriteLine("Backend stand-in listening on " + baseUrl + " (set it as the AUTH URL; Ctrl+C stops it)");
            stop.WaitOne();
            BackendServer.Stop();
            return 0;
        }
    }
}
