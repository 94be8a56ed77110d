/*
 * Container as sent in a mapping: its id, parent, client and template ids, devices given by id and
 * client id, aggregations, and the flag isMakeAggregationDefault.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace engineeringTool.Models
{
  public class MappingContainer
  {
        /// <summary>
        /// DefaultValue records an empty-string default but does not assign it, so id still starts
        /// null.
        /// </summary>
        [DefaultValue("")]
        public string id { get; set; }
        public List<MappingDeviceIdClientId> devices { get; set; }
        public string parentContainerId { get; set; }
        public string containerClientId { get; set; }
        public string templateClientId { get; set; }
        public string templateId { get; set; }
        public string name { get; set; }
        public string containerType { get; set; }
        public List<MappingAggregation> aggregations { get; set; }
        public int status { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string companyId { get; set; }
        public bool isMakeAggregationDefault { get; set; }
  }
}
