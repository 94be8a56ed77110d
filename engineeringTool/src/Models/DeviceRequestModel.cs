namespace engineeringTool.Models
{
    /// <summary>
    /// Body of the device create and update calls. id stays null for a new device.
    /// </summary>
    public class DeviceRequestModel
    {
        public RequestHeader requestHeader { get; set; }
        public string id { get; set; }
        public string deviceClientId { get; set; }
        public string name { get; set; }
        public string companyId { get; set; }
        public string deviceType { get; set; }
        public string comment { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Answer of the device calls. On create, id and bsmId are the server id and BAID that are
    /// stored locally.
    /// </summary>
    public class DeviceResponseModel
    {
        public ResponseHeader responseHeader { get; set; }
        public string id { get; set; }
        public string bsmId { get; set; }
    }

    /// <summary>
    /// Body of the device password update; password is already Base64 encoded by the caller.
    /// </summary>
    public class DeviceUpdatePasswordModel
    {
        public RequestHeader requestHeader { get; set; }
        public string siteId { get; set; }
        public string deviceClientId { get; set; }
        public string password { get; set; }
    }
}
