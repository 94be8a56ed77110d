/*
 * Unit of an object; both ids start as empty strings, while the unit text stays null until set.
 */
namespace engineeringTool.Models
{
   public class ObjectUnit
    {
        public ObjectUnit()
        {
            unitCategoryId = string.Empty;
            unitId = string.Empty;
        }
        public string unitCategoryId { get; set; }
        public string unitId { get; set; }
        public string unit { get; set; }
    }
}
