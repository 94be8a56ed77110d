/*
 * Process-wide holder for the logged-in user's session data, kept in one static UserLoginDetail
 * and exposed through getters and setters. InitUserDetail or RemoveUserDetail must run before any
 * setter, GetTokenChanged or GetPolicy. Those dereference the object without a null check and
 * throw NullReferenceException while it is null. The other getters do check: a missing object or
 * field gives an empty string, null for lists, false for access flags and true for
 * includeEnergyUnitRates. All callers share the same instance.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using System.Collections.Generic;

namespace engineeringTool.BusinessL
{
    public static class UserDetail
    {
        /// <summary>
        /// Single shared session object; it stays null until InitUserDetail or RemoveUserDetail
        /// assigns it.
        /// </summary>
        private static UserLoginDetail loginDetails;
        /// <summary>
        /// Replaces any existing session with a fresh UserLoginDetail and returns it, so callers
        /// can fill it directly.
        /// </summary>
        public static UserLoginDetail InitUserDetail()
        {
            loginDetails = new UserLoginDetail();
            return loginDetails;
        }

        public static UserLoginDetail GetUserDetail()
        {
            return loginDetails;
        }

        /// <summary>
        /// Behaves like InitUserDetail and discards the whole object, unlike RemoveDetails, which
        /// blanks selected fields in place.
        /// </summary>
        public static UserLoginDetail RemoveUserDetail()
        {
            loginDetails = new UserLoginDetail();
            return loginDetails;
        }

        /// <summary>
        /// Null-checking pattern shared by the string getters: both a missing session and a null
        /// field return string.Empty, so callers test Length rather than null.
        /// </summary>
        public static string GetUserId()
        {
            return loginDetails != null ? (loginDetails.id != null ? loginDetails.id : string.Empty) : string.Empty;
        }

        public static string GetCompanyId()
        {
            return loginDetails != null ? (loginDetails.companyId != null ? loginDetails.companyId : string.Empty) : string.Empty;
        }
        public static bool GetTokenChanged()
        {
            return loginDetails.tokenChanged;
        }
        public static void SetTokenChanged(bool tokenChanged)
        {
            loginDetails.tokenChanged = tokenChanged;
        }
        public static string GetSiteId()
        {
            return loginDetails != null ? (loginDetails.siteId != null ? loginDetails.siteId : string.Empty) : string.Empty;
        }

        public static void SetSiteId(string siteId)
        {
            loginDetails.siteId = siteId;
        }
        public static string GetSiteName()
        {
            return loginDetails != null ? (loginDetails.siteName != null ? loginDetails.siteName : string.Empty) : string.Empty;
        }

        public static void SetSiteName(string siteName)
        {
            loginDetails.siteName = siteName;
        }

        public static void SetModifiedSiteName(string modifiedSiteName)
        {
            loginDetails.modifiedSiteName = modifiedSiteName;
        }
        public static string GetUserName()
        {
            return loginDetails != null ? (loginDetails.name != null ? loginDetails.name : string.Empty) : string.Empty;
        }

        public static void SetUserName(string userName)
        {
            loginDetails.name = userName;
        }
        public static string GetUserEmailId()
        {
            return loginDetails != null ? (loginDetails.emailId != null ? loginDetails.emailId : string.Empty) : string.Empty;
        }
        public static string GetCompanyName()
        {
            return loginDetails != null ? (loginDetails.companyName != null ? loginDetails.companyName : string.Empty) : string.Empty;
        }
        public static void SetCompanyName(string name)
        {
            loginDetails.companyName = name;
        }
        public static string GetUserToken()
        {
            return loginDetails != null ? (loginDetails.token != null ? loginDetails.token : string.Empty) : string.Empty;
        }

        public static string GetUserPolicy()
        {
            return loginDetails != null ? (loginDetails.policyActionControl != null ? loginDetails.policyActionControl : string.Empty) : string.Empty;
        }

        public static void SetUserPolicy(string policyActionControl)
        {
            loginDetails.policyActionControl = policyActionControl;
        }

        public static void SetPolicy(List<Policy> policies)
        {
            if (loginDetails.policies == null)
            {
                loginDetails.policies = new List<Policy>();
            }
            loginDetails.policies = policies;
        }

        public static List<Policy> GetPolicy()
        {
            return loginDetails.policies;
        }

        public static bool GetIncludeEnergyUnitRates()
        {
            return loginDetails != null ? loginDetails.includeEnergyUnitRates : true;
        }
        public static void SetIncludeEnergyUnitRates(bool includeEnergyUnitRates)
        {
            loginDetails.includeEnergyUnitRates = includeEnergyUnitRates;
        }

        /// <summary>
        /// Returns the stored list or null. Callers must handle null both when there is no session
        /// and when no list was set.
        /// </summary>
        public static List<UnitType> GetBacnetUnitType()
        {
            return loginDetails != null ? loginDetails.bacnetUnitType != null ? loginDetails.bacnetUnitType : null : null;
        }

        public static void SetBacnetUnitType(List<UnitType> unitTypes)
        {
            loginDetails.bacnetUnitType = unitTypes;
        }

        public static List<ObjectIcon> GetObjectIcon()
        {
            return loginDetails != null ? loginDetails.objectIcons != null ? loginDetails.objectIcons : null : null;
        }

        public static void SetObjectIcon(List<ObjectIcon> objectIcons)
        {
            loginDetails.objectIcons = objectIcons;
        }

        public static List<BsmDevice> GetDevice()
        {
            return loginDetails != null ? loginDetails.devices != null ? loginDetails.devices : null : null;
        }

        public static void SetDevice(List<BsmDevice> devices)
        {
            loginDetails.devices = devices;
        }

        public static string GetUserLogo()
        {
            return loginDetails != null ? (loginDetails.logo != null ? loginDetails.logo : string.Empty) : string.Empty;
        }

        /// <summary>
        /// Turns the enum name into upper case with underscores replaced by hyphens and compares it
        /// with each entry's upper-cased serviceName. The URL of the first match is returned. For
        /// example, a member named A_B matches a serviceName of "a-b". No session, no list or no
        /// match returns an empty string.
        /// </summary>
        public static string GetConfigurationUrl(ConfigUrl configUrl)
        {
            if (loginDetails != null)
            {
                if (loginDetails.configurationUrl != null)
                {
                    foreach (var item in loginDetails.configurationUrl)
                    {
                        if (item.serviceName.ToUpper() == configUrl.ToString().ToUpper().Replace("_", "-"))
                        {
                            return item.URL;
                        }
                    }
                }
            }
            return string.Empty;
        }
        public static void SetConfigurationUrl(List<ConfigurationUrl> configurationUrl)
        {
            loginDetails.configurationUrl = configurationUrl;
        }

        public static void SetCompanyId(string companyId)
        {
            loginDetails.companyId = companyId;
        }

        public static void SetUserId(string userId)
        {
            loginDetails.id = userId;
        }

        public static void SetToken(string token)
        {
            loginDetails.token = token;
        }

        public static void SetEmail(string email)
        {
            loginDetails.emailId = email;
        }

        /// <summary>
        /// With no session or no stored type, this returns the name text of SiteType.BOTH, produced
        /// by ToString on the enum.
        /// </summary>
        public static string GetSiteType()
        {
            return loginDetails != null ? (loginDetails.siteType != null ? loginDetails.siteType : SiteType.BOTH.ToString()) : SiteType.BOTH.ToString();
        }

        public static void SetSiteType(string siteType)
        {
            loginDetails.siteType = siteType;
        }

        /// <summary>
        /// The four access getters return false when no session exists, so a missing session reads
        /// as no access.
        /// </summary>
        public static bool GetTrendAccess()
        {
            return loginDetails != null ? loginDetails.trendAccess : false;
        }

        public static bool GetBACnetAccess()
        {
            return loginDetails != null ? loginDetails.bacnetAccess : false;
        }

        public static bool GetMelvobexAccess()
        {
            return loginDetails != null ? loginDetails.melvobexAccess : false;
        }

        public static bool GetMivonoAccess()
        {
            return loginDetails != null ? loginDetails.mivonoAccess : false;
        }

        public static void SetTrendAccess(bool trendAccess)
        {
            loginDetails.trendAccess = trendAccess;
        }

        public static void SetBACnetAccess(bool bacnetAccess)
        {
            loginDetails.bacnetAccess = bacnetAccess;
        }

        public static void SetMelvobexAccess(bool melvobexAccess)
        {
            loginDetails.melvobexAccess = melvobexAccess;
        }

        public static void SetMivonoAccess(bool mivonoAccess)
        {
            loginDetails.mivonoAccess = mivonoAccess;
        }

        /// <summary>
        /// Updates the four site fields together when a session exists and does nothing otherwise.
        /// It returns the session, which is null if none was ever created.
        /// </summary>
        public static UserLoginDetail SetOnSiteSelection(string siteId, string siteName, string modifiedSiteName, bool includeEnergyUnitRates)
        {
            if (loginDetails != null)
            {
                loginDetails.siteId = siteId;
                loginDetails.siteName = siteName;
                loginDetails.modifiedSiteName = modifiedSiteName;
                loginDetails.includeEnergyUnitRates = includeEnergyUnitRates;
            }
            return loginDetails;
        }

        /// <summary>
        /// Blanks id, company id and name, logo, unit types and modified site name in place. Token,
        /// site id and name, policies, access flags and the other fields are kept, and the same
        /// object is returned.
        /// </summary>
        public static UserLoginDetail RemoveDetails()
        {
            if (loginDetails != null)
            {
                loginDetails.id = string.Empty;
                loginDetails.companyId = string.Empty;
                loginDetails.companyName = string.Empty;
                loginDetails.logo = string.Empty;
                loginDetails.bacnetUnitType = null;
                loginDetails.modifiedSiteName = string.Empty;
            }
            return loginDetails;
        }
    }
}
