/*
 * Device-bound aggregation rule with the same fields as Aggregation except delayTime. devices
 * holds a single MappingAggregationDevice, not a list, and the operator starts as an empty string.
 */
namespace engineeringTool.Models
{
    public class MappingAggregation
    {
        public MappingAggregation()
        {
            aggregationOperator = string.Empty;
        }
        public MappingAggregationDevice devices { get; set; }
        public int aggregationType { get; set; }
        public double matchValueWith { get; set; }
        public double plusPercentage { get; set; }
        public double minusPercentage { get; set; }
        public int delayTimeSeconds { get; set; }
        public string aggregationOperator { get; set; }
        public int sequenceNumber { get; set; }
    }
}
