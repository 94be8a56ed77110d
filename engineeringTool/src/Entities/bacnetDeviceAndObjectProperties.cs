/*
 * Holds one property as a name and value pair, both strings.
 */
namespace engineeringTool.Entities
{
    public class bacnetDeviceAndObjectProperties
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
