namespace engineeringTool.Entities
{
    /// <summary>
    /// Parts of an object id as Utilities.GetObjectInfoFromObjectId splits it: IP address,
    /// LAN number (Trend only), device id, instance id and type id, all as text.
    /// </summary>
    public class BacnetObjectInfo
    {
        public string ip { get; set; }
        public string lanNo { get; set; }
        public string deviceId { get; set; }
        public string instanceId { get; set; }
        public string typeId { get; set; }
    }
}
