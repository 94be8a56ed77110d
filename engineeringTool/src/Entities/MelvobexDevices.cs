/*
 * Holds one device record as plain properties: identifiers, name, network details such as IP
 * address, port, server URL and MAC id, descriptive text, flags and timestamps. The class derives
 * from nothing and has no notifying setters, so a view bound to isChecked or isVisible is not told
 * of later changes.
 */
using engineeringTool.Models;

namespace engineeringTool.Entities
{
    public class MelvobexDevices
    {
        public string id { get; set; }
        public string melvobexId { get; set; }
        public string sid { get; set; }
        public string deviceName { get; set; }
        public string deviceClientId { get; set; }
        public string password { get; set; }
        public string ipAddress { get; set; }
        public string port { get; set; }
        public string serverUrl { get; set; }
        public string macId { get; set; }
        public string location { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public bool isActive { get; set; }
        /// <summary>
        /// createdAt and updatedAt are typed object and hold whatever value the filling code
        /// assigns.
        /// </summary>
        public object createdAt { get; set; }
        public object updatedAt { get; set; }
        public bool isVisible { get; set; }
        public string deviceType { get; set; }
        public string siteName { get; set; }
        public bool isChecked { get; set; }
    }
}
