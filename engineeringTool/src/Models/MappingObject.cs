/*
 * A BACnet object as listed under MappingBacnetDevice.objects: name, type, instance number,
 * present value, room and limit texts, units and extra properties. Every value here is a string
 * except instanceNumber and the property list.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    public class MappingObject
    {
        public string bacnetObjectClientId { get; set; }
        public string objectName { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string presentValue { get; set; }

        public string roomName { get; set; }
        public string highLimit { get; set; }
        public string lowLimit { get; set; }
        public string units { get; set; }

        public List<MappingBacnetItemProperty> objectProperties { get; set; }
    }
}
