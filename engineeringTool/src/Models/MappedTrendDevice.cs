using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    /// A Trend outstation in a full mapping, with its objects. Same fields as ModifiedTrendDevice
    /// plus trendObjects and lastUpdatedDatetime.
    /// </summary>
    public class MappedTrendDevice
    {
        public string trendDeviceClientId { get; set; }
        public bool isActive { get; set; }
        public string ip { get; set; }
        public int portNumber { get; set; }
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string manufacturer { get; set; }
        public string controllerType { get; set; }
        public string outstationNumber { get; set; }
        public int lanNumber { get; set; }
        public string trendAddress { get; set; }
        public string trendDeviceProperties { get; set; }
        public TrendDriverDetails trendDriverDetails { get; set; }
        public List<MappedTrendObject> trendObjects { get; set; }
        public string lastUpdatedDatetime { get; set; }
    }

    /// <summary>
    /// A Trend object of a MappedTrendDevice. objectType is the BACnet object type id as text.
    /// </summary>
    public class MappedTrendObject
    {
        public string trendObjectClientId { get; set; }
        public string objectName { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string presentValue { get; set; }
        public string roomName { get; set; }
        public string highLimit { get; set; }
        public string lowLimit { get; set; }
        public string units { get; set; }
        public string objectProperties { get; set; }
        public string lastUpdatedDatetime { get; set; }
    }
}
