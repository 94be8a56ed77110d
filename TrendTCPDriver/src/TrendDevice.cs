/*
 * Holds what is known about one discovered device: name, IP, ids, LAN, node, a list of Port
 * entries and optional specifications. Besides plain accessors, it pads the node number for
 * display, picks the first unused port for a connection and offers a field-by-field copy
 * constructor. The port list can be set from outside or built up one port at a time with addPort.
 */
using IKVM.Attributes;
using java.lang;
using java.util;
using System.Runtime.CompilerServices;

[SourceFile("TrendDevice.java")]
public class TrendDevice : Object
{
    private string name;

    private string ip;

    private int deviceId;

    private int lan;

    private int node;

    [IKVM.Attributes.Signature("Ljava/util/List<LPort;>;")]
    private List ports;

    private DeviceSpecifications deviceSpecifications;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        155,
        102
    })]
    public TrendDevice()
    {
    }

    /// <summary>
    /// Copies field values, but ports refers to the same list object as the source, so a port
    /// marked used through one copy is seen by the other; deviceSpecifications is not copied and
    /// stays null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        158,
        104,
        108,
        108,
        108,
        108,
        108,
        108
    })]
    public TrendDevice(TrendDevice trendDevice)
    {
        name = trendDevice.name;
        ip = trendDevice.ip;
        deviceId = trendDevice.deviceId;
        lan = trendDevice.lan;
        node = trendDevice.node;
        ports = trendDevice.ports;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string getName()
    {
        return name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setName(string name)
    {
        this.name = name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string getIp()
    {
        return ip;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setIp(string ip)
    {
        this.ip = ip;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual int getDeviceId()
    {
        return deviceId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setDeviceId(int deviceId)
    {
        this.deviceId = deviceId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual int getLan()
    {
        return lan;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setLan(int lan)
    {
        this.lan = lan;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual int getNode()
    {
        return node;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        12,
        115,
        127,
        1,
        115,
        159,
        1
    })]
    public virtual string getNodeWithLeadingZero()
    {
        // Pads the decimal node to three characters: 7 gives "007", 42 gives "042", and 123 or
        // more digits is returned unchanged.
        if (String.instancehelper_length(String.valueOf(node)) == 1)
        {
            return new StringBuilder().append("00").append(node).toString();
        }
        if (String.instancehelper_length(String.valueOf(node)) == 2)
        {
            return new StringBuilder().append("0").append(node).toString();
        }
        return String.valueOf(node);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setNode(int node)
    {
        this.node = node;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        25,
        127,
        1,
        104,
        130,
        98
    })]
    [Throws(new string[]
    {
        "NoCNCAvailable"
    })]
    public virtual Port getAvailablePort()
    {
        // Scans the ports in list order and returns the first one not marked used, e.g. with ports
        // [used, free, free] it returns the second.
        Iterator iterator = ports.iterator();
        while (true)
        {
            if (!iterator.hasNext())
            {
                break;
            }
            Port port = (Port)iterator.next();
            if (!port.isUsed())
            {
                return port;
            }
        }
        // Reached when the list is empty or every port is used; the message includes the list's
        // toString so the port states appear in the log.
        string msg = new StringBuilder().append("No any CNC available: ").append(Object.instancehelper_toString(ports)).toString();
        throw new NoCNCAvailable(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [IKVM.Attributes.Signature("()Ljava/util/List<LPort;>;")]
    public virtual List getPorts()
    {
        return ports;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        120,
        66,
        104,
        139,
        116
    })]
    public virtual void addPort(int port, bool isUsed, int cncAddress)
    {
        if (ports == null)
        {
            // The list is created on the first addPort call, so a device built with the default
            // constructor can be filled port by port.
            ports = new ArrayList();
        }
        ports.add(new Port(port, isUsed, cncAddress));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(95)]
    public virtual bool isPortUsed(int index)
    {
        // index is a position in the ports list, not a port number; an index outside the list
        // makes get throw.
        return ((Port)ports.get(index)).isUsed();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [IKVM.Attributes.Signature("(Ljava/util/List<LPort;>;)V")]
    public virtual void setPorts(List ports)
    {
        // Stores the caller's list by reference, so later changes the caller makes to it are seen
        // by this device.
        this.ports = ports;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual DeviceSpecifications getDeviceSpecifications()
    {
        return deviceSpecifications;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setDeviceSpecifications(DeviceSpecifications deviceSpecifications)
    {
        this.deviceSpecifications = deviceSpecifications;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(112)]
    public override string toString()
    {
        // Includes every field, so ports print through their own toString and a missing list or
        // specifications show as "null".
        return new StringBuilder().append("TrendDevice{name='").append(name).append("'").append(", ip='").append(ip)
            .append("'")
            .append(", deviceId=")
            .append(deviceId)
            .append(", lan=")
            .append(lan)
            .append(", node=")
            .append(node)
            .append(", ports=")
            .append(ports)
            .append(", deviceSpecifications=")
            .append(deviceSpecifications)
            .append("}")
            .toString();
    }
}
