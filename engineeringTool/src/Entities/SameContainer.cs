/*
 * Records a container's current and modified names together with its client id, a tab index and an
 * enabled flag.
 */
namespace engineeringTool.Entities
{
    public class SameContainer
    {
        public int tabIndex { get; set; }
        public string containerClientId { get; set; }
        public string currentName { get; set; }
        public string modifiedName { get; set; }
        public bool isEnable { get; set; }
    }
}
