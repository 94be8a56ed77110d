// Stand-in for a BACnet network (IP controllers, a router, MS/TP controllers behind it), used by
// the BacnetClient stand-in in place of UDP traffic. The devices, their objects and property
// values come from a data file (format: see BACnetNetwork.txt). The file is, first found:
//   the command line argument  --bacnet-data <path>  (or --bacnet-data=<path>),
//   the environment variable   BACNET_SIM_DATA,
//   the appSettings key        BACnetSimData,
//   BACnetNetwork.txt beside this assembly (the default file shipped with it).
// A relative path is looked up in the current directory, then beside the assembly.
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System.IO.BACnet
{
    internal sealed class SimulatedNetwork
    {
        internal const string ArgumentName = "--bacnet-data";
        internal const string EnvironmentName = "BACNET_SIM_DATA";
        internal const string AppSettingName = "BACnetSimData";
        internal const string DefaultFile = "BACnetNetwork.txt";

        private static readonly object cacheLock = new object();
        private static string cachedPath;
        private static DateTime cachedStamp;
        private static SimulatedNetwork cached;

        private readonly List<Device> devices = new List<Device>();

        /// <summary>The network of the configured data file; read again when the path or the file changes.</summary>
        internal static SimulatedNetwork Get()
        {
            string path = ResolvePath();
            DateTime stamp = File.GetLastWriteTimeUtc(path);
            lock (cacheLock)
            {
                if (cached == null || cachedPath != path || cachedStamp != stamp)
                {
                    cached = Load(path);
                    cachedPath = path;
                    cachedStamp = stamp;
                }
                return cached;
            }
        }

        private static string ResolvePath()
        {
            string path = null;
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 0; i < args.Length && path == null; i++)
            {
                if (args[i] == ArgumentName && i + 1 < args.Length) path = args[i + 1];
                else if (args[i].StartsWith(ArgumentName + "=", StringComparison.Ordinal)) path = args[i].Substring(ArgumentName.Length + 1);
            }
            if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable(EnvironmentName);
            if (string.IsNullOrEmpty(path)) path = ConfigurationManager.AppSettings[AppSettingName];
            if (string.IsNullOrEmpty(path)) path = DefaultFile;

            if (File.Exists(path)) return Path.GetFullPath(path);
            if (!Path.IsPathRooted(path))
            {
                // CodeBase names the original folder also when the assembly runs from a shadow copy.
                string[] folders =
                {
                    AppDomain.CurrentDomain.BaseDirectory,
                    Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath),
                };
                foreach (string folder in folders)
                {
                    string candidate = Path.Combine(folder, path);
                    if (File.Exists(candidate)) return candidate;
                }
            }
            throw new FileNotFoundException("BACnet simulation data file not found (set " + ArgumentName + ", " + EnvironmentName + " or appSettings " + AppSettingName + "): " + path, path);
        }

        /// <summary>Devices that answer a Who-Is sent from a client on clientPort, in file order.</summary>
        internal List<Device> WhoIs(int clientPort, int low, int high, BacnetAddress receiver)
        {
            List<Device> answering = new List<Device>();
            foreach (Device device in devices)
            {
                if (low != -1 && high != -1 && (device.Instance < low || device.Instance > high)) continue;
                if (receiver == null ? device.Port == clientPort : device.Matches(receiver)) answering.Add(device);
            }
            return answering;
        }

        internal Device Find(BacnetAddress adr)
        {
            return adr == null ? null : devices.FirstOrDefault(d => d.Matches(adr));
        }

        internal sealed class Device
        {
            internal uint Instance;
            internal byte[] Ip;          // 4 address bytes + 2 port bytes, as BacnetAddress.adr
            internal int Port;
            internal int Mac = -1;       // MS/TP MAC behind the router at Ip, or -1 for an IP device
            internal uint MaxApdu;
            internal BacnetSegmentations Segmentation;
            internal ushort VendorId;
            internal bool RefuseRpm, RefuseWholeList, NoPropertyList;
            internal readonly List<SimObject> Objects = new List<SimObject>();

            internal bool Matches(BacnetAddress adr)
            {
                if (adr.adr == null || !adr.adr.SequenceEqual(Ip)) return false;
                byte[] routed = adr.RoutedSource == null ? null : adr.RoutedSource.adr;
                if (Mac < 0) return routed == null;
                return routed != null && routed.Length == 1 && routed[0] == Mac;
            }

            internal BacnetAddress NewAddress()
            {
                BacnetAddress adr = new BacnetAddress { adr = (byte[])Ip.Clone() };
                if (Mac >= 0) adr.RoutedSource = new BacnetAddress { adr = new byte[] { (byte)Mac } };
                return adr;
            }

            private SimObject FindObject(BacnetObjectId id)
            {
                return Objects.FirstOrDefault(o => o.Id.type == id.type && o.Id.Instance == id.Instance);
            }

            /// <summary>null stands for an error answer (unknown object or property, bad index, refused).</summary>
            internal IList<BacnetValue> ReadProperty(BacnetObjectId objectId, uint propertyId, uint arrayIndex)
            {
                SimObject obj = FindObject(objectId);
                return obj == null ? null : Read(obj, propertyId, arrayIndex);
            }

            private IList<BacnetValue> Read(SimObject obj, uint propertyId, uint arrayIndex)
            {
                SimValue value;
                if (!obj.Properties.TryGetValue(propertyId, out value)) return null;
                // Too long for one unsegmented answer: the device aborts, index 0 and 1..n still work.
                if (arrayIndex == uint.MaxValue && RefuseWholeList && propertyId == (uint)BacnetPropertyIds.PROP_OBJECT_LIST) return null;
                if (arrayIndex == uint.MaxValue) return value.Elements.Select(ToBacnetValue).ToList();
                if (!value.IsArray || arrayIndex > value.Elements.Length) return null;
                if (arrayIndex == 0) return new List<BacnetValue> { new BacnetValue((uint)value.Elements.Length) };
                return new List<BacnetValue> { ToBacnetValue(value.Elements[arrayIndex - 1]) };
            }

            /// <summary>PROP_ALL gives every property but PROPERTY_LIST; null when the device
            /// rejects the service or the object is unknown.</summary>
            internal IList<BacnetReadAccessResult> ReadPropertyMultiple(BacnetObjectId objectId, IList<BacnetPropertyReference> references)
            {
                if (RefuseRpm) return null;
                SimObject obj = FindObject(objectId);
                if (obj == null) return null;
                List<BacnetPropertyValue> values = new List<BacnetPropertyValue>();
                foreach (BacnetPropertyReference reference in references)
                {
                    bool all = reference.propertyIdentifier == (uint)BacnetPropertyIds.PROP_ALL;
                    IEnumerable<uint> ids = all
                        ? obj.Order.Where(id => id != (uint)BacnetPropertyIds.PROP_PROPERTY_LIST)
                        : new[] { reference.propertyIdentifier };
                    uint arrayIndex = all ? uint.MaxValue : reference.propertyArrayIndex;
                    foreach (uint id in ids)
                    {
                        IList<BacnetValue> read = Read(obj, id, arrayIndex);
                        if (read == null && id == (uint)BacnetPropertyIds.PROP_OBJECT_LIST && RefuseWholeList) return null;
                        // A property the object lacks, or an index it cannot serve, is silently
                        // left out of the answer; a real device's ReadPropertyMultiple reply
                        // instead carries an access error for that property, so a caller here
                        // never sees per-property errors.
                        if (read == null) continue;
                        values.Add(new BacnetPropertyValue { property = new BacnetPropertyReference(id, arrayIndex), value = read });
                    }
                }
                return new List<BacnetReadAccessResult> { new BacnetReadAccessResult(obj.Id, values) };
            }
        }

        internal sealed class SimObject
        {
            internal BacnetObjectId Id;
            internal readonly Dictionary<uint, SimValue> Properties = new Dictionary<uint, SimValue>();
            internal readonly List<uint> Order = new List<uint>();

            internal void Set(BacnetPropertyIds id, SimValue value)
            {
                Set((uint)id, value);
            }

            internal void Set(uint id, SimValue value)
            {
                if (!Properties.ContainsKey(id)) Order.Add(id);
                Properties[id] = value;
            }
        }

        internal sealed class SimValue
        {
            internal object[] Elements;
            internal bool IsArray;

            internal static SimValue One(object value)
            {
                return new SimValue { Elements = new[] { value } };
            }
        }

        /// <summary>Marks a LOCAL_DATE / LOCAL_TIME style value that reads as the current time.</summary>
        private sealed class Now
        {
            internal static readonly Now Instance = new Now();
        }

        private static BacnetValue ToBacnetValue(object element)
        {
            return new BacnetValue(element is Now ? (object)DateTime.Now : element);
        }

        // ---- data file ----

        private static SimulatedNetwork Load(string path)
        {
            SimulatedNetwork network = new SimulatedNetwork();
            Device device = null;
            SimObject obj = null;
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                try
                {
                    List<string> words = Split(line, ' ');
                    if (words[0] == "device")
                    {
                        device = ParseDevice(words);
                        network.devices.Add(device);
                        obj = device.Objects[0];
                    }
                    else if (words[0] == "object")
                    {
                        if (device == null) throw new FormatException("object before any device");
                        BacnetObjectId id = ParseObjectId(words[1]);
                        Dictionary<string, string> options = Options(words, 2);
                        obj = NewObject(id, Option(options, "name", id.ToString()));
                        if (options.Count > 0) throw new FormatException("unknown option: " + options.Keys.First());
                        device.Objects.Add(obj);
                    }
                    else
                    {
                        int eq = line.IndexOf('=');
                        if (eq < 0 || obj == null) throw new FormatException("expected: device, object or PROPERTY = value");
                        obj.Set(ParsePropertyId(line.Substring(0, eq).Trim()), ParseValue(line.Substring(eq + 1).Trim()));
                    }
                }
                catch (Exception ex)
                {
                    throw new FormatException(path + ":" + (i + 1) + ": " + ex.Message, ex);
                }
            }

            foreach (Device d in network.devices)
            {
                d.Objects[0].Set(BacnetPropertyIds.PROP_OBJECT_LIST,
                    new SimValue { IsArray = true, Elements = d.Objects.Select(o => (object)o.Id).ToArray() });
                if (d.NoPropertyList) continue;
                uint[] notListed =
                {
                    (uint)BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, (uint)BacnetPropertyIds.PROP_OBJECT_NAME,
                    (uint)BacnetPropertyIds.PROP_OBJECT_TYPE, (uint)BacnetPropertyIds.PROP_PROPERTY_LIST,
                };
                foreach (SimObject o in d.Objects)
                {
                    o.Set(BacnetPropertyIds.PROP_PROPERTY_LIST,
                        new SimValue { IsArray = true, Elements = o.Order.Where(id => !notListed.Contains(id)).Select(id => (object)id).ToArray() });
                }
            }
            return network;
        }

        private static Device ParseDevice(List<string> words)
        {
            Device device = new Device { Instance = uint.Parse(words[1], CultureInfo.InvariantCulture) };
            device.Ip = new BacnetAddress(BacnetAddressTypes.IP, words[2]).adr;
            device.Port = (device.Ip[4] << 8) | device.Ip[5];
            Dictionary<string, string> options = Options(words, 3);
            device.Mac = int.Parse(Option(options, "mac", "-1"), CultureInfo.InvariantCulture);
            bool mstp = device.Mac >= 0;
            device.MaxApdu = uint.Parse(Option(options, "apdu", mstp ? "480" : "1476"), CultureInfo.InvariantCulture);
            device.Segmentation = (BacnetSegmentations)Enum.Parse(typeof(BacnetSegmentations), "SEGMENTATION_" + Option(options, "segmentation", mstp ? "NONE" : "BOTH"));
            device.VendorId = ushort.Parse(Option(options, "vendor", "0"), CultureInfo.InvariantCulture);
            string name = Option(options, "name", "Device " + device.Instance);
            foreach (string refused in Option(options, "refuse", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                switch (refused.Trim())
                {
                    case "rpm": device.RefuseRpm = true; break;
                    case "list": device.RefuseWholeList = true; break;
                    case "proplist": device.NoPropertyList = true; break;
                    default: throw new FormatException("refuse takes rpm, list, proplist: " + refused);
                }
            }
            if (options.Count > 0) throw new FormatException("unknown option: " + options.Keys.First());

            SimObject deviceObject = NewObject(new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, device.Instance), name);
            deviceObject.Set(BacnetPropertyIds.PROP_VENDOR_IDENTIFIER, SimValue.One((uint)device.VendorId));
            deviceObject.Set(BacnetPropertyIds.PROP_MAX_APDU_LENGTH_ACCEPTED, SimValue.One(device.MaxApdu));
            deviceObject.Set(BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED, SimValue.One((uint)device.Segmentation));
            device.Objects.Add(deviceObject);
            return device;
        }

        private static SimObject NewObject(BacnetObjectId id, string name)
        {
            SimObject obj = new SimObject { Id = id };
            obj.Set(BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, SimValue.One(id));
            obj.Set(BacnetPropertyIds.PROP_OBJECT_NAME, SimValue.One(name));
            obj.Set(BacnetPropertyIds.PROP_OBJECT_TYPE, SimValue.One((uint)id.type));
            return obj;
        }

        private static Dictionary<string, string> Options(List<string> words, int start)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = start; i < words.Count; i++)
            {
                int eq = words[i].IndexOf('=');
                if (eq < 0) throw new FormatException("expected key=value: " + words[i]);
                options[words[i].Substring(0, eq)] = Unquote(words[i].Substring(eq + 1));
            }
            return options;
        }

        /// <summary>Takes the option out of the set, so leftovers can be reported as unknown.</summary>
        private static string Option(Dictionary<string, string> options, string key, string fallback)
        {
            string value;
            if (!options.TryGetValue(key, out value)) return fallback;
            options.Remove(key);
            return value;
        }

        /// <summary>Splits on separator outside double quotes; empty parts are dropped.</summary>
        private static List<string> Split(string text, char separator)
        {
            List<string> parts = new List<string>();
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i < text.Length && text[i] == '"') quoted = !quoted;
                if (i == text.Length || (!quoted && text[i] == separator))
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0) parts.Add(part);
                    start = i + 1;
                }
            }
            return parts;
        }

        private static string Unquote(string text)
        {
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
        }

        private static uint ParsePropertyId(string name)
        {
            uint number;
            if (uint.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out number)) return number;
            if (!name.StartsWith("PROP_", StringComparison.Ordinal)) name = "PROP_" + name;
            if (!Enum.IsDefined(typeof(BacnetPropertyIds), name)) throw new FormatException("unknown property: " + name);
            return (uint)(BacnetPropertyIds)Enum.Parse(typeof(BacnetPropertyIds), name);
        }

        private static BacnetObjectId ParseObjectId(string text)
        {
            int colon = text.LastIndexOf(':');
            if (colon < 0) throw new FormatException("expected TYPE:instance: " + text);
            string type = text.Substring(0, colon);
            int number;
            if (!int.TryParse(type, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                if (!type.StartsWith("OBJECT_", StringComparison.Ordinal)) type = "OBJECT_" + type;
                if (!Enum.IsDefined(typeof(BacnetObjectTypes), type)) throw new FormatException("unknown object type: " + type);
                number = (int)(BacnetObjectTypes)Enum.Parse(typeof(BacnetObjectTypes), type);
            }
            return new BacnetObjectId((BacnetObjectTypes)number, uint.Parse(text.Substring(colon + 1), CultureInfo.InvariantCulture));
        }

        private static SimValue ParseValue(string text)
        {
            if (text.StartsWith("[", StringComparison.Ordinal) && text.EndsWith("]", StringComparison.Ordinal))
                return new SimValue { IsArray = true, Elements = Split(text.Substring(1, text.Length - 2), ',').Select(ParseScalar).ToArray() };
            return SimValue.One(ParseScalar(text));
        }

        private static readonly string[] dateFormats = { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "HH:mm:ss" };

        private static object ParseScalar(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return text.Substring(1, text.Length - 2);
            if (text == "true") return true;
            if (text == "false") return false;
            if (text == "now") return Now.Instance;
            uint unsigned;
            if (uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out unsigned)) return unsigned;
            int signed;
            if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out signed)) return signed;
            float real;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real)) return real;
            DateTime date;
            if (DateTime.TryParseExact(text, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            if (text.Contains(":")) return ParseObjectId(text);
            throw new FormatException("cannot read value: " + text);
        }
    }
}
