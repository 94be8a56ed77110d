namespace engineeringTool.Models
{
    /// <summary>
    /// A Melvobex or Mivono device of the company as the server lists it (devices of
    /// DeviceRootObject and ModifiedDeviceRoot) and as tbl_bsmDevices stores it. deviceType is
    /// "1" for Melvobex and "2" for Mivono. site, isVisible and isChecked are set locally only.
    /// </summary>
    public class BsmDevice
    {
        public string id { get; set; }
        public string bsmId { get; set; }
        public string baId { get; set; }
        public string deviceClientId { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string location { get; set; }
        public string macId { get; set; }
        public string deviceIp { get; set; }
        public string devicePort { get; set; }
        public string deviceType { get; set; }
        public string siteId { get; set; }
        public string companyId { get; set; }
        public Sites site { get; set; }
        public bool isVisible { get; set; }
        public bool isChecked { get; set; }
    }
}
