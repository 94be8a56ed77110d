/*
 * Shapes a mapping response: a header with request and response ids, a status, a message and an
 * optional MappingError, plus the id of the site the response refers to.
 */
namespace engineeringTool.Entities
{
    public class MappingError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }

    public class MappingResponseHeader
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public MappingError error { get; set; }
    }

    public class MappingRootObject
    {
        public MappingResponseHeader responseHeader { get; set; }
        public string siteId { get; set; }
    }

}
