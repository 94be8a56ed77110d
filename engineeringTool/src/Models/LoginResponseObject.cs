/*
 * Login reply: a ResponseHeader plus the token string it returns.
 */
namespace engineeringTool.Models
{
    public class LoginResponseObject
    {
        public ResponseHeader responseHeader { get; set; }
        public string token { get; set; }
    }
}
