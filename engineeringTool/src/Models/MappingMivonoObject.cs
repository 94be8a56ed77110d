using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    /// Mivono counterpart of MappingMelvobexObject: the same identity, containers and
    /// aggregations, plus the display settings (decimal places, increment, readability, limits,
    /// icon) and no energy conversion.
    /// </summary>
    public class MappingMivonoObject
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
        public int objectControllerType { get; set; }
        public List<MappingAggregation> aggregations { get; set; }
        public int status { get; set; }
        public MappingObjectUnit objectUnit { get; set; }
        public bool isUsed { get; set; }
        public string decimalplace { get; set; }
        public string increment { get; set; }
        public bool isReadable { get; set; }
        public double minValue { get; set; }
        public double maxValue { get; set; }
        public ObjectIcon objectIcon { get; set; }
    }
}
