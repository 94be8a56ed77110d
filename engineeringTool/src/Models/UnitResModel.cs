/*
 * Response for unit types: a header plus bacnetUnitTypes, a list in which each entry pairs a unit
 * symbol and name with its category id and category name.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    public class UnitType
    {
        public string id { get; set; }
        public string unit { get; set; }
        public string name { get; set; }
        public string categoryId { get; set; }
        public string categoryName { get; set; }
    }

    public class UnitTypeResponseObject
    {
        public ResponseHeader responseHeader { get; set; }
        public List<UnitType> bacnetUnitTypes { get; set; }
    }
}
