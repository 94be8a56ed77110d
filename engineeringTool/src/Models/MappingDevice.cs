/*
 * Device entry for a mapping, with network, descriptive and scan-time fields and its aggregations.
 */
namespace engineeringTool.Models
{
    public class MappingDevice
    {
        /// <summary>
        /// Seven string fields start empty here. macId and deviceIp are not set and stay null, as
        /// do id and BAID despite their DefaultValue attributes.
        /// </summary>
        public MappingDevice()
        {
            devicePort = string.Empty;
            deviceClientId = string.Empty;
            deviceName=string.Empty;
            comment=string.Empty;
            location = string.Empty;
            description = string.Empty;
            deviceType = string.Empty;
        }

        public string macId { get; set; }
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
        /// <summary>
        /// This list is not created in the constructor, so it stays null until assigned.
        /// </summary>
        public System.Collections.Generic.List<MappingAggregation> aggregations { get; set; }

        [System.ComponentModel.DefaultValue("")]
        public string id { get; set; }

        [System.ComponentModel.DefaultValue("")]
        public string BAID { get; set; }

        public int deviceScanTime { get; set; }
    }
}
