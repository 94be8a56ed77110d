/*
 * Parent id and name; the constructor makes both empty rather than null.
 */
namespace engineeringTool.Models
{
    public class ParentIdName
    {
        public ParentIdName()
        {
            id = string.Empty;
            name = string.Empty;
        }
        public string id { get; set; }
        public string name { get; set; }
    }
}
