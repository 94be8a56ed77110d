// Stand-in for the data types of the System.IO.BACnet library (not served here): addresses,
// object ids, values and the read results, with only the members the engineering tool uses.
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace System.IO.BACnet
{
    /// <summary>
    /// A BACnet/IP address: adr holds the 4 IPv4 bytes and the UDP port (high byte first). A device
    /// behind a router has the router's address in adr and its own MS/TP MAC in RoutedSource.adr.
    /// Public fields and a parameterless constructor let it round-trip through JSON.
    /// </summary>
    public class BacnetAddress
    {
        public byte[] adr;
        public BacnetAddress RoutedSource;

        public BacnetAddress()
        {
        }

        /// <summary>address is "a.b.c.d:port"; without a port the BACnet/IP port 47808 is used.</summary>
        public BacnetAddress(BacnetAddressTypes addressType, string address)
        {
            int port = 0xBAC0;
            int colon = address.LastIndexOf(':');
            if (colon >= 0)
            {
                port = int.Parse(address.Substring(colon + 1), CultureInfo.InvariantCulture);
                address = address.Substring(0, colon);
            }
            byte[] ip = IPAddress.Parse(address).GetAddressBytes();
            adr = new byte[] { ip[0], ip[1], ip[2], ip[3], (byte)(port >> 8), (byte)port };
        }

        /// <summary>"a.b.c.d:port" for an IP address (a routed device gives its router's).</summary>
        public override string ToString()
        {
            if (adr == null) return string.Empty;
            if (adr.Length == 6) return adr[0] + "." + adr[1] + "." + adr[2] + "." + adr[3] + ":" + ((adr[4] << 8) | adr[5]);
            return string.Join(".", adr);
        }
    }

    public struct BacnetObjectId
    {
        public BacnetObjectTypes type;
        private uint instance;

        public BacnetObjectId(BacnetObjectTypes type, uint instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public BacnetObjectTypes Type { get { return type; } }
        public uint Instance { get { return instance; } }

        /// <summary>"OBJECT_ANALOG_INPUT:1"; a type with no name shows as its number.</summary>
        public override string ToString()
        {
            return type.ToString() + ":" + instance.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Reverse of ToString: "OBJECT_X:n" or "number:n".</summary>
        public static BacnetObjectId Parse(string value)
        {
            int colon = value.LastIndexOf(':');
            return new BacnetObjectId(
                (BacnetObjectTypes)Enum.Parse(typeof(BacnetObjectTypes), value.Substring(0, colon).Trim()),
                uint.Parse(value.Substring(colon + 1).Trim(), CultureInfo.InvariantCulture));
        }
    }

    public struct BacnetValue
    {
        public object Value;

        public BacnetValue(object value)
        {
            Value = value;
        }

        public BacnetValue(BacnetApplicationTags tag, object value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    public struct BacnetPropertyReference
    {
        public uint propertyIdentifier;
        internal uint propertyArrayIndex;

        public BacnetPropertyReference(uint id, uint arrayIndex)
        {
            propertyIdentifier = id;
            propertyArrayIndex = arrayIndex;
        }
    }

    public struct BacnetPropertyValue
    {
        public BacnetPropertyReference property;
        public IList<BacnetValue> value;
    }

    public struct BacnetReadAccessResult
    {
        public IList<BacnetPropertyValue> values;

        public BacnetReadAccessResult(BacnetObjectId objectIdentifier, IList<BacnetPropertyValue> values)
        {
            this.values = values;
        }
    }

    /// <summary>Per object type, the properties to read one by one when a device has no
    /// PROPERTY_LIST; read by the tool with XmlSerializer.</summary>
    public struct BacnetObjectDescription
    {
        public BacnetObjectTypes typeId;
        public List<BacnetPropertyIds> propsId;
    }
}
