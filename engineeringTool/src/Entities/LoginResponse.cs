/*
 * Shapes the login reply: LoginResponseRootObject holds a token next to a header whose status
 * string and optional loginError report the outcome. loginUserAddress is a separate address holder
 * that the other types here do not reference.
 */
namespace engineeringTool.Entities
{
    public class loginError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }
    public class loginResponseHeader
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public loginError error { get; set; }
    }
    public class LoginResponseRootObject
    {
        public loginResponseHeader responseHeader { get; set; }
        /// <summary>
        /// token is null unless the reply supplies one.
        /// </summary>
        public string token { get; set; }
    }



    public class loginUserAddress
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string country { get; set; }
        public string postbox { get; set; }
        public string countryCode { get; set; }
        public string phone { get; set; }
        public string city { get; set; }
    }
}
