/*
 * One name and value pair, both strings, used for both device and object properties.
 */
namespace engineeringTool.Models
{
   public class MappingBacnetItemProperty
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
