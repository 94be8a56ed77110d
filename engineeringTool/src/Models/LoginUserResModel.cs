/*
 * Holds a user's profile as read from a login reply: identity, company, role, additional-features
 * role, policies, group ids, address and timestamps, with a ResponseHeader on the same object.
 * Role and AdditionalFeaturesRole have the same id and name shape but stay separate types. Policy
 * holds only a name. Any nested object or list that is not set stays null.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    ///only used in login response
    /// </summary>
    public class LoginUserRootObject
    {
        /// <summary>
        /// exp and iat are int while createdAt and updatedAt are long, so only the long pair can
        /// hold values past int range.
        /// </summary>
        public int exp { get; set; }
        public int iat { get; set; }
        public string id { get; set; }
        public string companyId { get; set; }
        public Role role { get; set; }
        public AdditionalFeaturesRole additionalFeaturesRole { get; set; }
        public string name { get; set; }
        public bool status { get; set; }
        public string email { get; set; }
        public List<Policy> policies { get; set; }
        public long createdAt { get; set; }
        public ResponseHeader responseHeader { get; set; }
        public string uId { get; set; }
        public Company company { get; set; }
        /// <summary>
        /// Groups are referenced only by id strings, not by nested objects.
        /// </summary>
        public List<string> userGroupIds { get; set; }
        public string lastName { get; set; }
        public string authType { get; set; }
        public Address address { get; set; }
        public string logo { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public long updatedAt { get; set; }
        public string systemUserType { get; set; }
    }


    /// <summary>
    /// list of policy stored in login response
    /// </summary>
    public class Policy
    {
        public string name { get; set; }
    }

    /// <summary>
    /// role stored in login response
    /// </summary>
    public class AdditionalFeaturesRole
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// role sotred in login response
    /// </summary>
    public class Role
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
