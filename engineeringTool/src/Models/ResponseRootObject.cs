/*
 * Generic reply holding a header and one id.
 */
namespace engineeringTool.Models
{
    public class ResponseRootObject
    {
        public ResponseHeader responseHeader { get; set; }
        public string id { get; set; }
    }
}
