// Stand-in for the client and the UDP transports of the System.IO.BACnet library (not served
// here). No packets are sent: the client talks to the simulated network of SimulatedNetwork.cs,
// read from a data file, with the members the engineering tool calls.
using System.Collections.Generic;
using System.Threading;

namespace System.IO.BACnet
{
    public interface IBacnetTransport
    {
    }

    public class BacnetIpUdpProtocolTransport : IBacnetTransport
    {
        internal readonly int Port;

        public BacnetIpUdpProtocolTransport(int port, bool useExclusivePort, bool dontFragment, int maxPayload, string localEndpointIp)
        {
            Port = port;
        }
    }

    public class BacnetIpV6UdpProtocolTransport : IBacnetTransport
    {
        internal readonly int Port;

        public BacnetIpV6UdpProtocolTransport(int port, int vMac, bool useExclusivePort, bool dontFragment, int maxPayload, string localEndpointIp)
        {
            Port = port;
        }
    }

    public class BacnetClient : IDisposable
    {
        public delegate void IamHandler(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id);

        public event IamHandler OnIam;

        private readonly int port;
        private SimulatedNetwork network;
        private volatile bool disposed;

        /// <summary>timeout in ms per try; a request nobody answers returns false after Timeout * Retries ms.</summary>
        public BacnetClient(IBacnetTransport transport, int timeout, int retries)
        {
            BacnetIpUdpProtocolTransport ip = transport as BacnetIpUdpProtocolTransport;
            BacnetIpV6UdpProtocolTransport ip6 = transport as BacnetIpV6UdpProtocolTransport;
            port = ip != null ? ip.Port : ip6.Port;
            Timeout = timeout;
            Retries = retries;
        }

        public byte ProposedWindowSize { get; set; }
        public int Retries { get; set; }
        public int Timeout { get; set; }
        public BacnetMaxSegments MaxSegments { get; set; }

        /// <summary>Turns a number of segments into the value the client announces.</summary>
        public static BacnetMaxSegments GetSegmentsCount(byte maxSegments)
        {
            if (maxSegments == 0) return BacnetMaxSegments.MAX_SEG0;
            if (maxSegments <= 2) return BacnetMaxSegments.MAX_SEG2;
            if (maxSegments <= 4) return BacnetMaxSegments.MAX_SEG4;
            if (maxSegments <= 8) return BacnetMaxSegments.MAX_SEG8;
            if (maxSegments <= 16) return BacnetMaxSegments.MAX_SEG16;
            if (maxSegments <= 32) return BacnetMaxSegments.MAX_SEG32;
            if (maxSegments <= 64) return BacnetMaxSegments.MAX_SEG64;
            return BacnetMaxSegments.MAX_SEG65;
        }

        /// <summary>Joins the simulated network (loads its data file).</summary>
        public void Start()
        {
            network = SimulatedNetwork.Get();
        }

        /// <summary>
        /// receiver null: broadcast, answered by every device whose UDP port is the client's
        /// port (MS/TP devices through their router). Otherwise only the device at that address
        /// answers. low/high -1 mean every instance. The I-Ams come on a worker thread, in the
        /// order of the data file.
        /// </summary>
        public void WhoIs(int low = -1, int high = -1, BacnetAddress receiver = null)
        {
            SimulatedNetwork net = network;
            if (net == null || disposed) return;
            List<SimulatedNetwork.Device> devices = net.WhoIs(port, low, high, receiver);
            ThreadPool.QueueUserWorkItem(delegate
            {
                foreach (SimulatedNetwork.Device device in devices)
                {
                    IamHandler handler = OnIam;
                    if (disposed || handler == null) return;
                    try
                    {
                        handler(this, device.NewAddress(), device.Instance, device.MaxApdu, device.Segmentation, device.VendorId);
                    }
                    catch (Exception)
                    {
                        // As on a receive thread, a failing handler does not stop the others.
                    }
                }
            });
        }

        /// <summary>arrayIndex uint.MaxValue reads the whole value, 0 the element count of an
        /// array, n its n-th element. False when the device answers with an error or not at all.</summary>
        public bool ReadPropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, out IList<BacnetValue> valueList, byte invokeId, uint arrayIndex)
        {
            valueList = null;
            SimulatedNetwork.Device device = Find(adr);
            if (device == null) return false;
            valueList = device.ReadProperty(objectId, (uint)propertyId, arrayIndex);
            return valueList != null;
        }

        public bool ReadPropertyMultipleRequest(BacnetAddress adr, BacnetObjectId objectId, IList<BacnetPropertyReference> propertyIdAndArrayIndex, out IList<BacnetReadAccessResult> values)
        {
            values = null;
            SimulatedNetwork.Device device = Find(adr);
            if (device == null) return false;
            values = device.ReadPropertyMultiple(objectId, propertyIdAndArrayIndex);
            return values != null;
        }

        /// <summary>The device at adr; when there is none, waits as long as the retries would take and
        /// gives null.</summary>
        private SimulatedNetwork.Device Find(BacnetAddress adr)
        {
            SimulatedNetwork net = network;
            if (net == null || disposed) return null;
            SimulatedNetwork.Device device = net.Find(adr);
            if (device == null) Thread.Sleep(Math.Max(0, Timeout) * Math.Max(1, Retries));
            return device;
        }

        public void Dispose()
        {
            disposed = true;
            network = null;
        }
    }
}
