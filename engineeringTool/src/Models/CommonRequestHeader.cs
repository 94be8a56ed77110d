/*
 * Payload whose only field is a RequestHeader.
 */
namespace engineeringTool.Models
{
   public class CommonRequestHeader
    {
        public RequestHeader requestHeader { get; set; }
    }
}
