/*
 * Holds identifiers and connection details for one node: server, client, container, instance and
 * device ids, IP address and port as strings, plus template references, a LAN number and integer
 * type codes.
 */
namespace engineeringTool.Entities
{
    public class Property
    {
        public Property()
        {
            // isAvailableInBacnet starts true, while isSave keeps the bool default false; every
            // string is set to empty so none starts null, and type, lanNumber and deviceType start
            // at zero.
            isAvailableInBacnet = true;
            ipAddress = string.Empty;
            melvobexId = string.Empty;
            templateClientId = string.Empty;
            templateId = string.Empty;
            id = string.Empty;
            serverId = string.Empty;
            clientId = string.Empty;
            melvobexId = string.Empty;
            containerId = string.Empty;
            instanceId = string.Empty;
            ipAddress = string.Empty;
            deviceId = string.Empty;
            port = string.Empty;
            description = string.Empty;
            comment = string.Empty;
        }

        public string id { get; set; }
        public string serverId { get; set; }
        public string clientId { get; set; }
        public string melvobexId { get; set; }
        public string containerId { get; set; }
        public string instanceId { get; set; }
        public string ipAddress { get; set; }
        public string deviceId { get; set; }
        public string port { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public bool isSave { get; set; }
        public int type { get; set; }
        public string templateId { get; set; }
        public string templateClientId { get; set; }
        public bool isAvailableInBacnet { get; set; }
        public int lanNumber { get; set; }
        public int deviceType { get; set; }
    }
}
