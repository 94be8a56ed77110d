/*
 * Header on responses: ids, a status string that ValidationService checks against ERROR and
 * FAILED, a message and an error.
 */
namespace engineeringTool.Models
{
    public class ResponseHeader
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public Error error { get; set; }
    }
}
