/*
 * Error detail inside ResponseHeader; statusCode is a string, which ValidationService compares as
 * text.
 */
namespace engineeringTool.Models
{
    public class Error
    {
        public string statusCode { get; set;}
        public string message { get; set; }
    }
}
