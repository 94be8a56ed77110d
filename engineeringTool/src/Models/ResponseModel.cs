/*
 * Holds a message and status string plus an untyped dynamic payload.
 */
namespace engineeringTool.Models
{
    public class ResponseModel
    {
        public string message { get; set; }
        public string status { get; set; }


        public dynamic dynamicObject { get; set; }
    }
}
