/*
 * Device reference for a mapping aggregation: the device's id and client id.
 */
namespace engineeringTool.Models
{
    public class MappingAggregationDevice
    {
        public string deviceId { get; set; }
        public string deviceClientId { get; set; }
    }
}
