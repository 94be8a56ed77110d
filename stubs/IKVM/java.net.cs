// Stands in for java.net of the IKVM runtime the Trend driver (TrendTCPDriver) was translated against:
// only the members the driver calls, over .NET sockets, failing with Java's exceptions and messages.
//
// Setting: TREND_BROADCAST_OVERRIDE=<ip>[:<port>] sends what the driver broadcasts to
// 255.255.255.255 to that address instead (e.g. a stand-in on 127.0.0.2), for runs and tests.
using System;
using System.Linq;
using System.Net;
using Sockets = System.Net.Sockets;

namespace java.net
{
    public class SocketException : java.io.IOException
    {
        public SocketException(string message) : base(message) { }
        public SocketException(string message, Exception cause) : base(message, cause) { }

        /// <summary>The Java exception for a .NET socket failure.</summary>
        internal static java.io.IOException map(Exception e, bool closed)
        {
            if (closed || e is ObjectDisposedException)
                return new SocketException("Socket closed", e);
            var se = e as Sockets.SocketException ?? e.InnerException as Sockets.SocketException;
            switch (se?.SocketErrorCode)
            {
                case Sockets.SocketError.ConnectionRefused:
                    return new ConnectException("Connection refused: connect");
                case Sockets.SocketError.TimedOut:
                    return new ConnectException("Connection timed out: connect");
                case Sockets.SocketError.ConnectionReset:
                    return new SocketException("Connection reset", e);
                case Sockets.SocketError.HostNotFound:
                case Sockets.SocketError.NoData:
                    return new UnknownHostException(e.Message);
                default:
                    return new SocketException(e.Message, e);
            }
        }
    }

    public class ConnectException : SocketException
    {
        public ConnectException(string message) : base(message) { }
    }

    public class UnknownHostException : java.io.IOException
    {
        public UnknownHostException(string message) : base(message) { }
    }

    public class InetAddress : java.lang.Object
    {
        internal readonly IPAddress address;

        internal InetAddress(IPAddress address) { this.address = address; }

        public static InetAddress getByName(string host)
        {
            if (IPAddress.TryParse(host, out var ip))
                return new InetAddress(ip);
            try
            {
                // Only an IPv4 address is returned, while Java may return an IPv6 one. A host with
                // no IPv4 address ends in UnknownHostException.
                return new InetAddress(Dns.GetHostAddresses(host).First(a => a.AddressFamily == Sockets.AddressFamily.InterNetwork));
            }
            catch (Exception e)
            {
                throw new UnknownHostException(host + ": " + e.Message);
            }
        }

        public string getHostAddress() => address.ToString();

        public override string toString() => "/" + getHostAddress();
    }

    public sealed class NetworkInterface : java.lang.Object
    {
        private readonly System.Net.NetworkInformation.NetworkInterface nic;

        private NetworkInterface(System.Net.NetworkInformation.NetworkInterface nic) { this.nic = nic; }

        /// <summary>The interface this address is assigned to, or null when no interface of this host has it.</summary>
        public static NetworkInterface getByInetAddress(InetAddress addr)
        {
            foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(addr.address)))
                    return new NetworkInterface(nic);
            }
            return null;
        }

        public override string toString() => "name:" + nic.Name;
    }

    public sealed class DatagramPacket : java.lang.Object
    {
        private readonly byte[] buf;
        private int length;
        private InetAddress address;
        private int port;

        public DatagramPacket(byte[] buf, int length)
        {
            this.buf = buf;
            this.length = length;
        }

        public DatagramPacket(byte[] buf, int length, InetAddress address, int port) : this(buf, length)
        {
            this.address = address;
            this.port = port;
        }

        public byte[] getData() => buf;
        public int getOffset() => 0;
        public int getLength() => length;
        public InetAddress getAddress() => address;
        public int getPort() => port;

        internal void received(int count, IPEndPoint from)
        {
            length = count;
            address = new InetAddress(from.Address);
            port = from.Port;
        }
    }

    public class DatagramSocket : java.lang.Object
    {
        private readonly Sockets.Socket socket;
        private volatile bool closed;

        /// <summary>Bound to the port on every local address; the address may be shared with other sockets.</summary>
        public DatagramSocket(int port)
        {
            socket = new Sockets.Socket(Sockets.AddressFamily.InterNetwork, Sockets.SocketType.Dgram, Sockets.ProtocolType.Udp);
            try
            {
                // Java's DatagramSocket(port) leaves SO_REUSEADDR off. Here it is always on, so
                // two sockets can bind the same port without the bind failing.
                socket.SetSocketOption(Sockets.SocketOptionLevel.Socket, Sockets.SocketOptionName.ReuseAddress, true);
                socket.Bind(new IPEndPoint(IPAddress.Any, port));
            }
            catch (Sockets.SocketException e)
            {
                socket.Close();
                throw new SocketException(e.Message, e);
            }
        }

        public void setBroadcast(bool on) => socket.EnableBroadcast = on;

        public void send(DatagramPacket p)
        {
            var to = new IPEndPoint(p.getAddress().address, p.getPort());
            string setting = Environment.GetEnvironmentVariable("TREND_BROADCAST_OVERRIDE");
            if (to.Address.Equals(IPAddress.Broadcast) && !string.IsNullOrEmpty(setting))
            {
                string[] parts = setting.Split(':');
                to = new IPEndPoint(IPAddress.Parse(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : to.Port);
            }
            try
            {
                socket.SendTo(p.getData(), p.getOffset(), p.getLength(), Sockets.SocketFlags.None, to);
            }
            catch (Exception e) when (e is Sockets.SocketException || e is ObjectDisposedException)
            {
                throw SocketException.map(e, closed);
            }
        }

        /// <summary>Blocks until a datagram arrives; a close() meanwhile ends it with "Socket closed".</summary>
        public void receive(DatagramPacket p)
        {
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                // The whole buffer is offered to the datagram. Java caps it at the packet's
                // current length, so a packet's shortened length from an earlier receive does not
                // limit the next one here.
                int count = socket.ReceiveFrom(p.getData(), p.getOffset(), p.getData().Length, Sockets.SocketFlags.None, ref from);
                p.received(count, (IPEndPoint)from);
            }
            catch (Exception e) when (e is Sockets.SocketException || e is ObjectDisposedException)
            {
                throw SocketException.map(e, closed);
            }
        }

        public bool isClosed() => closed;

        public void close()
        {
            closed = true;
            socket.Close();
        }
    }

    public class Socket : java.lang.Object
    {
        private readonly Sockets.Socket socket;
        private readonly Sockets.NetworkStream stream;
        private readonly SocketInputStream input;
        private readonly SocketOutputStream output;
        private volatile bool closed;

        /// <summary>Connects at once, as Java's Socket(host, port) does.</summary>
        public Socket(string host, int port)
        {
            var address = InetAddress.getByName(host).address;
            socket = new Sockets.Socket(address.AddressFamily, Sockets.SocketType.Stream, Sockets.ProtocolType.Tcp);
            try
            {
                socket.Connect(new IPEndPoint(address, port));
            }
            catch (Sockets.SocketException e)
            {
                socket.Close();
                throw SocketException.map(e, false);
            }
            stream = new Sockets.NetworkStream(socket, true);
            input = new SocketInputStream(this);
            output = new SocketOutputStream(this);
        }

        public java.io.InputStream getInputStream() => input;

        public java.io.OutputStream getOutputStream() => output;

        public bool isClosed() => closed;

        public bool isConnected() => true;

        public void setReceiveBufferSize(int size) => socket.ReceiveBufferSize = size;

        public void close()
        {
            closed = true;
            stream.Close();
        }

        private T io<T>(Func<T> op)
        {
            try
            {
                if (closed)
                    throw new ObjectDisposedException("socket");
                return op();
            }
            catch (Exception e) when (e is System.IO.IOException || e is Sockets.SocketException || e is ObjectDisposedException)
            {
                throw SocketException.map(e, closed);
            }
        }

        private sealed class SocketInputStream : java.io.InputStream
        {
            private readonly Socket owner;

            internal SocketInputStream(Socket owner) { this.owner = owner; }

            public override int read() => owner.io(() => owner.stream.ReadByte());

            public override int read(byte[] b) => owner.io(() =>
            {
                int n = owner.stream.Read(b, 0, b.Length);
                return n == 0 && b.Length > 0 ? -1 : n;
            });
        }

        private sealed class SocketOutputStream : java.io.OutputStream
        {
            private readonly Socket owner;

            internal SocketOutputStream(Socket owner) { this.owner = owner; }

            public override void write(int b) => write(new[] { (byte)b }, 0, 1);

            public override void write(byte[] b, int off, int len) => owner.io(() =>
            {
                owner.stream.Write(b, off, len);
                return 0;
            });
        }
    }
}
