/*
 * Same single requestId as RequestHeader, kept as a separate type.
 */
namespace engineeringTool.Models
{
    public class MappingRequestHeader
    {
        public string requestId { get; set; }
    }
}
