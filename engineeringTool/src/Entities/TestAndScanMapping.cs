/*
 * Groups the request shapes for a scan-time mapping as types nested inside TestAndScanMapping,
 * which itself holds nothing, so they are named as TestAndScanMapping.Device and so on.
 * ScanTimeRootMapping sends a request header, a site id, one Device and a list of MelvobexObject
 * entries, each carrying its ids, names, type, instance number, status and aggregation rules.
 */
using System.Collections.Generic;

namespace engineeringTool.Entities
{
    public  class TestAndScanMapping
    {
        public TestAndScanMapping()
        {

        }
        public class RequestHeader
        {
            public string requestId { get; set; }
        }

        public class Device
        {
            public string macId { get; set; }
            public string baid { get; set; }
            public string deviceClientId { get; set; }
            public string deviceName { get; set; }
            public string comment { get; set; }
            public string location { get; set; }
            public string description { get; set; }
            public string deviceIp { get; set; }
            public string devicePort { get; set; }
            public bool isActive { get; set; }
            public int status { get; set; }
            public string deviceType { get; set; }
        }

        public class MelvobexObject
        {
            public string id { get; set; }
            public string objectClientId { get; set; }
            public string bacnetObjectClientId { get; set; }
            public string objectType { get; set; }
            /// <summary>
            /// instanceNumber is an int, while the ids and objectType are strings.
            /// </summary>
            public int instanceNumber { get; set; }
            public string objectName { get; set; }
            public string objectModiFiedName { get; set; }
            /// <summary>
            /// This list uses the Aggregation type from the Models namespace, not the Aggregations
            /// class defined among these entities.
            /// </summary>
            public List<engineeringTool.Models.Aggregation> aggregations { get; set; }
            public int status { get; set; }
        }

        public class ScanTimeRootMapping
        {
            public RequestHeader requestheader { get; set; }
            public string siteid { get; set; }
            public Device device { get; set; }
            public List<MelvobexObject> melvobexObjects { get; set; }
        }
    }
}
