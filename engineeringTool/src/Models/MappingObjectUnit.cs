/*
 * Unit reference by category id and unit id, without the unit text that ObjectUnit adds.
 */
namespace engineeringTool.Models
{
   public class MappingObjectUnit
    {
        public string unitCategoryId { get; set; }
        public string unitId { get; set; }
    }
}
