/*
 * Pairs an integer id with a name for one container type.
 */
namespace engineeringTool.Entities
{
    public class ContainerTypes
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
