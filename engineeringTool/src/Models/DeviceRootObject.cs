using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    /// Response of the company device list: every device of the company.
    /// </summary>
    public class DeviceRootObject
    {
        public ResponseHeader responseHeader { get; set; }
        public List<BsmDevice> devices { get; set; }
    }

    /// <summary>
    /// Response of the device changes of one site between two times. New and modified devices
    /// are stored under site.id; deleted devices carry only their server id.
    /// </summary>
    public class ModifiedDeviceRoot
    {
        public Sites site { get; set; }
        public List<BsmDevice> newDevices { get; set; }
        public List<BsmDevice> modifiedDevices { get; set; }
        public List<DeletedDevice> deletedDevices { get; set; }
    }

    public class DeletedDevice
    {
        public string id { get; set; }
    }
}
