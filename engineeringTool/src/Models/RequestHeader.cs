/*
 * Header sent with requests; its only field is requestId.
 */
namespace engineeringTool.Models
{
   public class RequestHeader
    {
        public string requestId { get; set; }
    }
}
