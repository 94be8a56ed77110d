// Starts field-device stand-ins on loopback addresses given on the command line:
//   Devices.exe trend <ip> [<tcp port>]   a Trend controller (see TrendController.cs), e.g. 127.0.0.2
//   Devices.exe edge <ip> [<port>]        an edge device for the IP tool (see EdgeDevice.cs), e.g. 127.0.0.3
using System;
using System.Threading;

namespace Devices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 2 && args[0] == "trend")
            {
                var controller = TrendController.Start(args[1], args.Length > 2 ? int.Parse(args[2]) : TrendController.DefaultTcpPort);
                Console.WriteLine("Trend controller stand-in on " + controller.Ip + ": UDP " + TrendController.UdpPort + ", TCP " + controller.TcpPort);
                Thread.Sleep(Timeout.Infinite);
                return 0;
            }
            if (args.Length >= 2 && args[0] == "edge")
            {
                var device = EdgeDevice.Start(args[1], args.Length > 2 ? int.Parse(args[2]) : EdgeDevice.DefaultPort);
                Console.WriteLine("Edge device stand-in on " + device.Ip + ": TCP " + device.Port + (device.HttpStarted ? ", HTTP " + EdgeDevice.DefaultHttpPort : ""));
                Thread.Sleep(Timeout.Infinite);
                return 0;
            }
            Console.Error.WriteLine("usage: Devices trend <ip> [<tcp port>] | Devices edge <ip> [<port>]");
            return 2;
        }
    }
}
