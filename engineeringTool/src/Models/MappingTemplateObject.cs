/*
 * Template object in a mapping, identified by id, client ids, type and instance number, with a
 * modified name, aggregations, status, unit and energy conversion. Unlike MappingMelvobexObject it
 * has no device or container links and no isUsed flag.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
   /// <summary>
   /// objectControllerType is an int here but a string on ContainerModel.TemplateMelvobexObject,
   /// and it starts at 0.
   /// </summary>
   public class MappingTemplateObject
    {
        public MappingTemplateObject()
        {
            objectControllerType = 0;
        }
        public string id { get; set; }
        public string objectClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }

        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
        public int objectControllerType { get; set; }
        public List<MappingAggregation> aggregations { get; set; }
        public int status { get; set; }
        public MappingObjectUnit objectUnit { get; set; }
        public MappingEnergyUnitRateConversion energyUnitRateConversion { get; set; }
    }
}
