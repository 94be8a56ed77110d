/*
 * Response for configuration lookup: a ResponseHeader plus confJson, a list of entries that each
 * pair a serviceName with its URL and an id.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    public class ConfigurationUrl
    {
        public string id { get; set; }
        public string serviceName { get; set; }
        public string URL { get; set; }
    }

    public class ConfigurationResponseObject
    {
        public ResponseHeader responseHeader { get; set; }
        public List<ConfigurationUrl> confJson { get; set; }

    }
}
