/*
 * Holds one aggregation rule as plain settable values: a type code, a value to match with plus and
 * minus percentages, two delay fields, an operator string and a sequence number. The constructor
 * starts the operator as an empty string rather than null.
 */
using engineeringTool.Models;
using System.ComponentModel;

namespace engineeringTool.Entities
{
    public class Aggregations
    {
        public Aggregations()
        {
            aggregationOperator = "";
        }
        public int aggregationType { get; set; }

        /// <summary>
        /// DefaultValue is metadata for serializers and designers and assigns nothing; the starting
        /// zero comes from the default value of a double.
        /// </summary>
        [DefaultValue(0)]
        public double matchValueWith { get; set; }


        [DefaultValue(0)]
        public double plusPercentage { get; set; }

        [DefaultValue(0)]
        public double minusPercentage { get; set; }

        [DefaultValue(0)]
        public int delayTime { get; set; }

        [DefaultValue(0)]
        public int delayTimeSeconds { get; set; }

        public string aggregationOperator { get; set; }

        public int sequenceNumber { get; set; }
    }
}
