/*
 * Holds one aggregation rule: a type code, a value to match with plus and minus percentage bands,
 * two delay fields and an operator, ordered by sequenceNumber.
 */
using System.ComponentModel;

namespace engineeringTool.Models
{
    public class Aggregation
    {
        public Aggregation()
        {
            // The operator starts as an empty string, so reading it before it is set gives ""
            // rather than null.
            aggregationOperator = "";
        }
        public int aggregationType { get; set; }

        /// <summary>
        /// DefaultValue only records metadata; the double already starts at 0, so the attribute
        /// changes nothing here.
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
