/*
 * Finds devices on the local network over UDP through a single shared client. init binds a
 * broadcast socket on port 65534 and starts a background thread running run, which reads replies,
 * parses each into a TrendDevice, adds it to a static list and passes it to an optional listener.
 * Discovery broadcasts a fixed request, and callers either wait up to two seconds and read the
 * list or register a listener for devices as they arrive. init must come before any discovery
 * call, because sending uses the socket that init creates, and terminate closes the socket so that
 * the receive thread ends.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using java.net;
using java.util;
using java.util.concurrent;
using System.Runtime.CompilerServices;
using utils;

[SourceFile("TestTrendUDPClient.java")]
[Implements(new string[]
{
    "AbstractClient",
    "java.lang.Runnable"
})]
public class TestTrendUDPClient : LogsHandler, AbstractClient, Runnable
{
    // Static and shared by all callers; a CopyOnWriteArrayList lets the receive thread add devices
    // while callers iterate the same list returned by getDevicesSynchronously.
    [Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
    [IKVM.Attributes.Signature("Ljava/util/List<LTrendDevice;>;")]
    private static List trendDevices;

    private DatagramSocket udpSocket;

    // Starts true, is set to false only by a successful init, and returns to true when terminate
    // runs or the receive loop exits.
    private bool terminated;

    // At most one listener is kept; each getDevicesAsynchronously call replaces the previous one.
    private NewTDeviceListener newTDeviceListener;

    private static TestTrendUDPClient testTrendUDPClient;

    // Private so that instances come only from getInstance; log output goes to UDP-Logs.log
    // through LogsHandler.
    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        163,
        237,
        59,
        103,
        231,
        69,
        107
    })]
    private TestTrendUDPClient()
        : base("UDP-Logs.log")
    {
        terminated = true;
        newTDeviceListener = null;
        log("TestTrendUDPClient.Constructor 21");
    }

    // Delegates to the default implementation provided by the AbstractClient interface.
    [HideFromJava(HideFromJavaFlags.StubsAndCode | HideFromJavaFlags.DynamicInvokers)]
    public virtual byte[] hexStringToByteArray(string s)
    {
        return AbstractClient.__hexStringToByteArray(this, s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        25,
        127,
        6,
        116,
        255,
        4,
        69,
        226,
        60,
        97,
        102,
        103,
        135
    })]
    [Throws(new string[] { "java.io.IOException" })]
    private void sendData(byte[] actualMessage, InetAddress from)
    {
        // Sends to port 65534 at the given address, the same port this client listens on; any
        // failure is logged and rethrown to the caller.
        try
        {
            log(new StringBuilder().append("TestTrendUDPClient.sendData 66 --- Data Sent").append(Arrays.toString(actualMessage)).toString());
            DatagramPacket datagramPacket = new DatagramPacket(actualMessage, actualMessage.Length, from, 65534);
            udpSocket.send(datagramPacket);
        }
        catch (System.Exception exception) when (ByteCodeHelper.MapException<Exception>(exception, ByteCodeHelper.MapFlags.None) != null)
        {
            Exception e = ByteCodeHelper.MapException<Exception>(exception, ByteCodeHelper.MapFlags.None);
            Throwable.instancehelper_printStackTrace(e);
            log(e);
            throw e;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        0,
        102,
        104,
        113,
        107
    })]
    [Throws(new string[] { "java.io.IOException" })]
    private void sendTCPWhoIS()
    {
        // A fixed request payload kept as a hex string and converted to bytes just before sending.
        string whoIs = "5452454e4420436f6e74726f6c7300ffffffffffff00000000000000";
        byte[] bytes = hexStringToByteArray(whoIs);
        // Sending to the limited broadcast address relies on setBroadcast(true) from init; without
        // a prior init, udpSocket is null and sendData fails.
        sendData(bytes, InetAddress.getByName("255.255.255.255"));
        log("TestTrendUDPClient.sendTCPWhoIS 45--- Who IS Request Sent");
    }

    [HideFromJava(HideFromJavaFlags.StubsAndCode | HideFromJavaFlags.DynamicInvokers)]
    public virtual string bytesToHex(byte[] bytes)
    {
        return AbstractClient.__bytesToHex(this, bytes);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        136,
        140,
        103,
        138
    })]
    [Modifiers(Modifiers.Synchronized | Modifiers.Static | Modifiers.Public)]
    public static TestTrendUDPClient getInstance()
    {
        // Locking on the class object keeps two threads from each creating an instance on first
        // use.
        lock (ikvm.@internal.ClassLiteral<TestTrendUDPClient>.Value)
        {
            if (testTrendUDPClient == null)
            {
                testTrendUDPClient = new TestTrendUDPClient();
            }
            return testTrendUDPClient;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        175,
        117,
        161,
        112,
        108,
        103,
        107,
        255,
        3,
        69,
        226,
        60,
        97,
        102,
        103,
        135
    })]
    [Throws(new string[] { "java.io.IOException" })]
    public virtual void init()
    {
        // A second init while the socket is still open does nothing, so no second socket or
        // receive thread is started.
        if (udpSocket != null && !udpSocket.isClosed())
        {
            return;
        }
        try
        {
            // Binding fails if port 65534 is already taken, for example by another process; the
            // exception is logged and rethrown, and terminated stays true.
            udpSocket = new DatagramSocket(65534);
            udpSocket.setBroadcast(true);
            terminated = false;
            // The receive loop runs on its own thread with this object as the Runnable, so from
            // here on trendDevices and the listener are used from two threads.
            new Thread(this).start();
            log("TestTrendUDPClient.init 36--- UDP client init");
        }
        catch (System.Exception exception) when (ByteCodeHelper.MapException<Exception>(exception, ByteCodeHelper.MapFlags.None) != null)
        {
            Exception e = ByteCodeHelper.MapException<Exception>(exception, ByteCodeHelper.MapFlags.None);
            Throwable.instancehelper_printStackTrace(e);
            log(e);
            throw e;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        128,
        98,
        99,
        106,
        102,
        104,
        108,
        143,
        107
    })]
    [Throws(new string[]
    {
        "java.io.IOException",
        "java.lang.InterruptedException"
    })]
    [IKVM.Attributes.Signature("(Z)Ljava/util/List<LTrendDevice;>;")]
    public virtual List getDevicesSynchronously(bool refresh)
    {
        // With refresh, the list is emptied and rediscovered: the request is sent and the caller
        // blocks on this object's monitor for up to 2000 ms, unless another thread calls notify on
        // it sooner.
        if (refresh)
        {
            trendDevices.clear();
            sendTCPWhoIS();
            lock (this)
            {
                Object.instancehelper_wait(this, 2000L);
            }
        }
        log("TestTrendUDPClient.getDevicesSynchronously 56 --- Devices Requested");
        // The live shared list is returned, not a copy, so replies arriving later still show up in
        // it; without refresh it holds whatever earlier rounds collected.
        return trendDevices;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        19,
        103,
        102
    })]
    [Throws(new string[]
    {
        "java.io.IOException",
        "java.lang.InterruptedException"
    })]
    public virtual void getDevicesAsynchronously(NewTDeviceListener newTDeviceListener)
    {
        // The listener stays registered after this round, so devices that reply later, including
        // those from a synchronous refresh, are also passed to it.
        this.newTDeviceListener = newTDeviceListener;
        sendTCPWhoIS();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        36,
        103,
        104,
        107,
        139
    })]
    public virtual void terminate()
    {
        // Closing the socket makes the blocked receive in run throw; the loop logs that exception
        // and then leaves on its isClosed check.
        terminated = true;
        if (udpSocket != null)
        {
            udpSocket.close();
            log("TestTrendUDPClient.terminate 76 --- Terminated");
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool isTerminated()
    {
        return terminated;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        50,
        112,
        107,
        140,
        140,
        112,
        108,
        121,
        127,
        7,
        63,
        6,
        133,
        103,
        102,
        103,
        114,
        109,
        109,
        109,
        109,
        109,
        104,
        141,
        127,
        2,
        98,
        255,
        32,
        69,
        226,
        61,
        98,
        103,
        136,
        101,
        103
    })]
    public virtual void run()
    {
        // Runs until the socket is closed; a failure in one packet is logged and the loop goes on
        // to the next.
        while (true)
        {
            if (udpSocket.isClosed())
            {
                break;
            }
            // A new 2048-byte buffer for each packet; as with any DatagramPacket, a longer
            // datagram is cut to the buffer size.
            byte[] buf = new byte[2048];
            DatagramPacket datagramPacket = new DatagramPacket(buf, buf.Length);
            try
            {
                udpSocket.receive(datagramPacket);
                // Only packets for which Utility.getByInetAddress returns null are parsed as
                // device replies; the rest are logged as the client's own packets and ignored.
                if (Utility.getByInetAddress(datagramPacket.getAddress()) == null)
                {
                    byte[] temp = new byte[datagramPacket.getLength()];
                    // Only the received length is copied, so the hex log shows the datagram
                    // without the unused part of the buffer.
                    java.lang.System.arraycopy(datagramPacket.getData(), datagramPacket.getOffset(), temp, 0, datagramPacket.getLength());
                    log(new StringBuilder().append("TestTrendUDPClient.run 92 --- IAM REQUEST--").append(datagramPacket.getAddress()).append(":").append(datagramPacket.getPort())
                        .append("--")
                        .append(bytesToHex(temp))
                        .toString());
                    // The parser is given the whole 2048-byte buffer rather than the trimmed copy.
                    ParseDevice parseDevice = new ParseDevice(buf);
                    parseDevice.removeTrendSignature();
                    TrendDevice trendDevice = new TrendDevice();
                    trendDevice.setIp(datagramPacket.getAddress().getHostAddress());
                    trendDevice.setLan(parseDevice.getLan());
                    trendDevice.setNode(parseDevice.getNode());
                    trendDevice.setPorts(parseDevice.getPorts());
                    trendDevice.setName(parseDevice.getDeviceName());
                    // Replies are appended without a check for duplicates, so a device that
                    // answers twice appears twice in the list.
                    trendDevices.add(trendDevice);
                    if (newTDeviceListener != null)
                    {
                        // The listener runs on the receive thread, and the next packet is not read
                        // until it returns.
                        newTDeviceListener.newDevice(trendDevice);
                    }
                    log(new StringBuilder().append("TestTrendUDPClient.run 106 --Trend Device--").append(trendDevice).toString());
                }
                else
                {
                    // The full buffer, unused bytes included, is written as hex.
                    log(new StringBuilder().append("TestTrendUDPClient.run 108 --- OWN Packet ignoring--").append(bytesToHex(buf)).toString());
                }
            }
            catch (System.Exception exception) when (ByteCodeHelper.MapException<Exception>(exception, ByteCodeHelper.MapFlags.None) != null)
            {
                Exception e = ByteCodeHelper.MapException<Exception>(exception, ByteCodeHelper.MapFlags.None);
                Throwable.instancehelper_printStackTrace(e);
                // The exception is swallowed here so the loop keeps running; after terminate, the
                // isClosed check ends the loop on its next pass.
                log(e);
            }
        }
        // Marks the client as stopped even when the loop ended because the socket was closed by
        // something other than terminate.
        terminated = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        139,
        141,
        202
    })]
    static TestTrendUDPClient()
    {
        // Runs once before first use of the class, so the shared list exists before any instance
        // is created.
        trendDevices = new CopyOnWriteArrayList();
        testTrendUDPClient = null;
    }

    [HideFromJava(HideFromJavaFlags.StubsAndCode | HideFromJavaFlags.DynamicInvokers)]
    public virtual string byteToHex(byte b)
    {
        return AbstractClient.__byteToHex(this, b);
    }
}
