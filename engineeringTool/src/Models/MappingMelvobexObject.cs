/*
 * An object as carried in a mapping. It is tied to a device by id and client id and to containers
 * through id and client-id pairs, and it carries a unit, an energy conversion and aggregations.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
   public class MappingMelvobexObject
    {
        public string id { get; set; }
        public string deviceId { get; set; }
        public string deviceClientId { get; set; }
        public List<MappingContainerIdClientId> containers { get; set; }
        public string objectClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
        /// <summary>
        /// objectControllerType is an int here, matching MappingTemplateObject.
        /// </summary>
        public int objectControllerType { get; set; }
        public List<MappingAggregation> aggregations { get; set; }
        public int status { get; set; }
        public MappingObjectUnit objectUnit { get; set; }
        public MappingEnergyUnitRateConversion energyUnitRateConversion { get; set; }
        /// <summary>
        /// isUsed has no counterpart in MappingTemplateObject.
        /// </summary>
        public bool isUsed { get; set; }
    }
}
