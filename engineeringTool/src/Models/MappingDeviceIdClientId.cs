/*
 * A device id and client id, plus a parentContainerId.
 */
namespace engineeringTool.Models
{
   public class MappingDeviceIdClientId
    {
        public string id { get; set; }
        public string clientId { get; set; }
        public string parentContainerId { get; set; }
    }
}
