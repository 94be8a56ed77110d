namespace engineeringTool.Models
{
    /// <summary>
    /// Body of the logout call, built by DesignJsonClass.JsonLogoutClass.
    /// </summary>
    public class LogoutRootObject
    {
        public RequestHeader requestHeader { get; set; }
        public string userId { get; set; }
    }

    /// <summary>
    /// Answer of the logout call; the user is logged out only on a SUCCESS status.
    /// </summary>
    public class LogoutResponseModel
    {
        public ResponseHeader responseHeader { get; set; }
    }
}
