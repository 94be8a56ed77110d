/*
 * Template-based container in a mapping, holding devices, template objects and aggregations along
 * with its ids, name, type and status.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace engineeringTool.Models
{
   public class MappingTemplateContainer
    {
        /// <summary>
        /// DefaultValue does not assign a value, so id starts null until it is set.
        /// </summary>
        [DefaultValue("")]
        public string id { get; set; }
        public List<MappingDeviceIdClientId> devices { get; set; }
        public List<MappingTemplateObject> templateObjects { get; set; }
        public string containerClientId { get; set; }
        public string name { get; set; }
        public string containerType { get; set; }
        public List<MappingAggregation> aggregations { get; set; }
        public int status { get; set; }
    }
}
