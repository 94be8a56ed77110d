/*
 * Shapes a login request: a header carrying a request id, followed by email, password and
 * systemUserType, all held as strings.
 */
namespace engineeringTool.Entities
{
    public class LoginRequestHeader
    {
        public string requestId { get; set; }
    }

    public class LoginEngineeringToolRootObject
    {
        public LoginRequestHeader requestHeader { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string systemUserType { get; set; }
    }
}
