/*
 * One signed-in user: id, name, email, token, label and status, the last login time as text, and
 * the full login response.
 */
namespace engineeringTool.Models
{
    public class SignedUsers
    {
        public string userId { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string token { get; set; }
        public string label { get; set; }
        public string status { get; set; }
        public string lastLoginTime { get; set; }
        public LoginResponseObject loginDetail { get; set; }
    }
}
