/*
 * A BACnet device as mapped: network location (ip, port, LAN number, BACnet address), identity and
 * controller fields, then name-value properties and its objects. portNumber and lanNumber are
 * ints, while outstationNumber is a string.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
   public class MappingBacnetDevice
    {
        public string bacnetDeviceClientId { get; set; }
        public bool isActive { get; set; }
        public string ip { get; set; }
        public int portNumber { get; set; }
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string manufacturer { get; set; }
        public string controllerType { get; set; }
        public string outstationNumber { get; set; }
        public int lanNumber { get; set; }
        public string bacnetAddress { get; set; }
        public List<MappingBacnetItemProperty> deviceProperties { get; set; }
        public List<MappingObject> objects { get; set; }
    }
}
