// Stands in for a Trend IP controller and the outstations on its LANs, for the Trend driver
// (TrendTCPDriver): it answers the UDP who-is broadcast on port 65534 with an I-Am naming its TCP port,
// and the driver's TCP frames (gl, rl, os, om, ol, ap) from its own small set of outstations and
// objects below. Frame layouts: shared notes, trend.md §3. Give it a loopback address that is not
// assigned to an interface (e.g. 127.0.0.2), so the driver does not take its replies for its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Devices
{
    public sealed class TrendController : IDisposable
    {
        public const int UdpPort = 65534;
        public const int DefaultTcpPort = 10001;

        private const int Lan = 4;
        private const int Node = 1;
        private const int CncAddress = 11;
        private const string Name = "Trend stand-in";

        /// <summary>One object of an outstation: letter + number (e.g. S1), Y code for drivers and schedules, properties by key.</summary>
        private sealed class Point
        {
            public string Id;
            public string Y;
            public Dictionary<string, string> Properties = new Dictionary<string, string>();

            public Point(string id, string label, string y, params string[] properties)
            {
                Id = id;
                Y = y;
                Properties["$"] = "\"" + label + "\"";
                foreach (var p in properties)
                {
                    int eq = p.IndexOf('=');
                    Properties[p.Substring(0, eq)] = p.Substring(eq + 1);
                }
            }
        }

        private sealed class Outstation
        {
            public int Lan;
            public int Node;
            public string Name;
            public string Identification;
            public List<Point> Points = new List<Point>();
        }

        private readonly List<Outstation> outstations = new List<Outstation>
        {
            new Outstation { Lan = Lan, Node = Node, Name = "Stand-in controller", Identification = "C 4  312 " },
            new Outstation
            {
                Lan = Lan, Node = 8, Name = "AHU Controller", Identification = "Q 2  205 ",
                Points =
                {
                    new Point("K1", "Setpoint", null, "%=\"degC\"", "V=21.00", "T=30.00", "B=10.00"),
                    new Point("S1", "Room Temp", null, "%=\"degC\"", "V=21.50", "T=50.00", "B=-10.00"),
                    new Point("W1", "Plant Enable", null, "S=O"),
                    new Point("I1", "Filter Alarm", null, "S=I"),
                    new Point("D1", "Supply Fan", "1", "Sv=I"),
                    new Point("D2", "Heating Valve", "2", "%=\"%\"", "Sv=45.0"),
                    new Point("Z1", "Occupancy", "0", "V=0"),
                },
            },
        };

        private readonly UdpClient udp;
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private volatile bool stopped;

        public string Ip { get; }
        public int TcpPort { get; }

        private TrendController(string ip, int tcpPort)
        {
            Ip = ip;
            var address = IPAddress.Parse(ip);
            listener = new TcpListener(address, tcpPort);
            listener.Start();
            TcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            udp = new UdpClient { ExclusiveAddressUse = false };
            // The driver holds port 65534 on every address of this host, so the port is shared.
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(address, UdpPort));
        }

        /// <summary>Starts the controller on ip (UDP 65534, TCP tcpPort; 0 picks a free port).</summary>
        public static TrendController Start(string ip, int tcpPort = DefaultTcpPort)
        {
            var controller = new TrendController(ip, tcpPort);
            new Thread(controller.AnswerWhoIs) { IsBackground = true }.Start();
            new Thread(controller.Accept) { IsBackground = true }.Start();
            return controller;
        }

        public void Dispose()
        {
            stopped = true;
            udp.Close();
            listener.Stop();
            lock (clients)
                clients.ForEach(c => c.Close());
        }

        /// <summary>Closes the TCP connections the driver has open to it, as a controller that restarts does.</summary>
        public void DropConnections()
        {
            lock (clients)
            {
                clients.ForEach(c => c.Close());
                clients.Clear();
            }
        }

        private void AnswerWhoIs()
        {
            while (!stopped)
            {
                try
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = udp.Receive(ref from);
                    // Who-is: "TREND Controls", a zero byte, then six 0xFF bytes.
                    if (request.Length >= 21 && Encoding.ASCII.GetString(request, 0, 14) == "TREND Controls" && request[15] == 0xFF)
                    {
                        byte[] iAm = IAm();
                        udp.Send(iAm, iAm.Length, from);
                    }
                }
                catch (Exception) when (stopped)
                {
                }
                catch (SocketException)
                {
                }
            }
        }

        /// <summary>Signature, LAN at 38, node at 39, one port record at 44..52 (free, CNC, TCP port), then the name.</summary>
        private byte[] IAm()
        {
            byte[] name = Encoding.ASCII.GetBytes(Name);
            var reply = new byte[54 + name.Length];
            Encoding.ASCII.GetBytes("TREND Controls").CopyTo(reply, 0);
            reply[38] = Lan;
            reply[39] = Node;
            reply[44] = 1;
            reply[45] = 1;
            reply[46] = CncAddress;
            reply[47] = (byte)(TcpPort >> 8);
            reply[48] = (byte)TcpPort;
            reply[53] = (byte)(name.Length + 1);
            name.CopyTo(reply, 54);
            return reply;
        }

        private void Accept()
        {
            while (!stopped)
            {
                try
                {
                    var client = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
                catch (Exception) when (stopped)
                {
                }
            }
        }

        /// <summary>Reads frames 0x82 .. 0x83 and answers each, one write per reply.</summary>
        private void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var frame = new List<byte>();
                int b;
                while ((b = stream.ReadByte()) != -1)
                {
                    if (frame.Count == 0 && b != 0x82)
                        continue;
                    frame.Add((byte)b);
                    if (b != 0x83 || frame.Count < 10)
                        continue;
                    byte[] reply = Answer(frame.ToArray());
                    frame.Clear();
                    if (reply == null)
                        continue;
                    // The driver starts waiting for the reply only after sending and logging.
                    Thread.Sleep(150);
                    stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// The reply to one request frame: [1] target node (0x7e: node and LAN in [7..8]), [3] request
        /// type, [4..5] command, [9..] ASCII payload. Null when there is nothing to answer.
        /// </summary>
        private byte[] Answer(byte[] request)
        {
            string command = Encoding.ASCII.GetString(request, 4, 2);
            string payload = Encoding.ASCII.GetString(request, 9, request.Length - 10);
            bool viaNodeLan = request[1] == 0x7e;
            int node = viaNodeLan ? request[7] : request[1];
            int lan = viaNodeLan ? request[8] : Lan;
            var target = outstations.FirstOrDefault(o => o.Lan == lan && o.Node == node);
            string text;
            switch (command)
            {
                case "gl":
                    text = "NS=" + Bitmap(outstations.Select(o => o.Lan)) + ",";
                    break;
                case "rl":
                    text = "NS=" + Bitmap(outstations.Where(o => o.Lan == lan).Select(o => o.Node)) + ",";
                    break;
                case "os":
                    text = target?.Identification;
                    break;
                case "om":
                    text = target == null ? null : "R(D=\"" + target.Name + "\")";
                    break;
                case "ol":
                    return target == null ? null : Frame(request, command, ObjectList(target, payload[0]), new byte[] { 0x0d, 0x04, 0x30, 0x83 });
                case "ap":
                    text = target == null ? null : Properties(target, payload);
                    break;
                default:
                    return null;
            }
            return text == null ? null : Frame(request, command, text, new byte[] { 0x83 });
        }

        /// <summary>Hex bitmap of 16 bytes: bit (a % 8) of byte a / 8 for each address a.</summary>
        private static string Bitmap(IEnumerable<int> addresses)
        {
            var bytes = new byte[16];
            foreach (int a in addresses)
                bytes[a / 8] |= (byte)(1 << (a % 8));
            return string.Concat(bytes.Select(x => x.ToString("X2")));
        }

        /// <summary>Entries "K1($="Setpoint")," of the letter asked for; drivers and schedules add their Y code.</summary>
        private static string ObjectList(Outstation target, char letter)
        {
            var list = new StringBuilder();
            foreach (var p in target.Points.Where(p => p.Id[0] == letter))
                list.Append(p.Id).Append("($=").Append(p.Properties["$"]).Append(p.Y == null ? "" : ",Y=" + p.Y).Append("),");
            return list.ToString();
        }

        /// <summary>"S1($,%,V,...,@,,)": the point with the keys it has, in the order asked, up to "@".</summary>
        private static string Properties(Outstation target, string payload)
        {
            int open = payload.IndexOf('(');
            var point = target.Points.FirstOrDefault(p => p.Id == payload.Substring(0, open));
            if (point == null)
                return null;
            var fields = payload.Substring(open + 1).Split(',')
                .TakeWhile(k => k != "@")
                .Where(point.Properties.ContainsKey)
                .Select(k => k + "=" + point.Properties[k]);
            return point.Id + "(" + string.Join(",", fields) + ",@=0,,)";
        }

        /// <summary>Header 82 node 7e type c1 c2 0c cnc 63 as in the captured replies (TestCode.cs), the text, the trailer.</summary>
        private static byte[] Frame(byte[] request, string command, string text, byte[] trailer)
        {
            var frame = new List<byte> { 0x82, request[1] == 0x7e ? request[7] : request[1], 0x7e, (byte)(request[3] - 1) };
            frame.AddRange(Encoding.ASCII.GetBytes(command));
            frame.AddRange(new byte[] { 0x0c, request[2], 0x63 });
            frame.AddRange(Encoding.ASCII.GetBytes(text));
            frame.AddRange(trailer);
            return frame.ToArray();
        }
    }
}
