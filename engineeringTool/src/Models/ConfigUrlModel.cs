/*
 * Shapes for a configuration response. ConfigUrlRoot carries a header and a list of entries, each
 * pairing an id and serviceName with a URL. ConfigUrlModel itself has no members.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    class ConfigUrlModel
    {
    }

    public class ConfigUrlError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Mirrors ResponseHeader field for field but uses ConfigUrlError, so the two are separate,
    /// non-interchangeable types.
    /// </summary>
    public class ConfigUrlResponseHeader
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public ConfigUrlError error { get; set; }
    }

    public class ConfigUrlConfJson
    {
        public string id { get; set; }
        public string serviceName { get; set; }
        public string URL { get; set; }
    }

    public class ConfigUrlRoot
    {
        public ConfigUrlResponseHeader responseHeader { get; set; }
        public List<ConfigUrlConfJson> confJson { get; set; }
    }
}
