/*
 * Pairs a container id with its client id; a list of these forms MappingMelvobexObject.containers.
 */
namespace engineeringTool.Models
{
   public class MappingContainerIdClientId
    {
        public string id { get; set; }
        public string clientId { get; set; }
    }
}
