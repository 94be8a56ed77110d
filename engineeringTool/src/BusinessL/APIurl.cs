/*
 * Builds the absolute endpoint URLs for the HTTP helpers by appending fixed paths, and any ids
 * given, to a configured base address. Auth endpoints take their base from the AUTH entry of
 * ConfigurationService. Platform and mapping endpoints read the PLATFORM or MAPPING entry through
 * UserDetail.GetConfigurationUrl. Each method returns an empty string when its base is empty and
 * sends no request itself. Arguments go into the URL exactly as given, with no encoding.
 */
using engineeringTool.Models;
using engineeringTool.Services;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Each method reads its base address again on every call instead of caching it, so the result
    /// always reflects the current configuration lookup.
    /// </summary>
    public class APIurl
    {
        /// <summary>
        /// Used as a scratch slot by the four AUTH methods. Each of them overwrites it before
        /// reading it, so a value left by an earlier call never affects a result.
        /// </summary>
        static string loginUrl = string.Empty;
         /// <summary>
         /// With AUTH base 'B' this returns 'B/auth/v2/web/login'. With an empty base it returns an
         /// empty string; a request made with that string fails in WebRequest.Create inside
         /// APICallingMethod and returns the no-response text.
         /// </summary>
         public static string LoginApiUrl()
         {
             string apiUrl = string.Empty;
             loginUrl = ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString());
             // GetUrlByUrlType has to return a string rather than null, because its Length is read
             // here. An empty string is treated as the not-configured case.
             if (loginUrl.Length > 0)
             {
                 apiUrl = loginUrl + "/auth/v2/web/login";
             }
             return apiUrl;
         }

         /// <summary>
         /// Uses the same AUTH base as login: 'B' gives 'B/auth/v2/user/logout'.
         /// </summary>
         public static string LogoutApiUrl()
         {
             string apiUrl = string.Empty;
             loginUrl = ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString());
             if (loginUrl.Length > 0)
             {
                 apiUrl = loginUrl + "/auth/v2/user/logout";
             }

             return apiUrl;
         }

        /// <summary>
        /// Takes the AUTH base from ConfigurationService directly, not from UserDetail. For
        /// example, 'B' gives 'B/auth/v2/getURLConfigs'.
        /// </summary>
        public static string GetConfigurationUrlAPI()
        {
            string apiUrl = string.Empty;
            loginUrl = ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString());
            if (loginUrl.Length > 0)
            {
                apiUrl = loginUrl + "/auth/v2/getURLConfigs";
            }
            return apiUrl;
        }

        /// <summary>
        /// The user id sits in the middle of the path. Base 'P' and id '42' give
        /// 'P/platform/v2/site/42/getSitesByUserId'.
        /// </summary>
        public static string SitesDetailByUserId(string userId)
        {
            string apiUrl = string.Empty;
            // GetConfigurationUrl is read twice, once for the check and once for the value, so
            // both reads are expected to return the same base.
            if (UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM) + "/platform/v2/site/" + userId + "/getSitesByUserId";
            }
            return apiUrl;
        }

        /// <summary>
        /// Follows the same pattern but keyed by company id:
        /// 'P/platform/v2/site/{companyId}/getSitesByCompanyId'.
        /// </summary>
        public static string SitesByCompanyId(string companyId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM) + "/platform/v2/site/" + companyId + "/getSitesByCompanyId";
            }
            return apiUrl;
        }

        /// <summary>
        /// The user id fills the segment after 'company', giving for example
        /// 'P/platform/v2/company/42/getCompanyByUserId'.
        /// </summary>
        public static string CompanyDetailByUserId(string userId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM) + "/platform/v2/company/" + userId + "/getCompanyByUserId";
            }
            return apiUrl;
        }

        /// <summary>
        /// The id is the last segment, as in 'P/platform/v2/user/42'. An empty id leaves
        /// 'P/platform/v2/user/' with a trailing slash.
        /// </summary>
        public static string UserDetailByUserId(string userId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM) + "/platform/v2/user/" + userId;
            }
            return apiUrl;
        }
        
        /// <summary>
        /// Mapping endpoints from here on use the MAPPING entry of UserDetail and return an empty
        /// string when it is empty. Base 'M' gives 'M/mapping/v2/container/create', with no id in
        /// the URL.
        /// </summary>
        public static string CreateContainer()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/container/create";
            }
            return apiUrl;
        }
        public static string UpdateContainer()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/container/update";
            }
            return apiUrl;
        }
        /// <summary>
        /// Differs from UpdateContainer only in its last segment, 'updateName' instead of 'update'.
        /// </summary>
        public static string NewUpdateContainer()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/container/updateName";
            }
            return apiUrl;
        }
        /// <summary>
        /// containerId ends the path, and the trailing empty string adds nothing. 'M' and 'C7' give
        /// 'M/mapping/v2/deviceContainer/getAggregationsByContainerId/C7'.
        /// </summary>
        public static string GetAggrgationOfContainer(string containerId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/deviceContainer/getAggregationsByContainerId/"+ containerId + "";
            }
            return apiUrl;
        }
        /// <summary>
        /// The company id goes between 'container' and the action:
        /// 'M/mapping/v2/container/{companyId}/getContainersByCompanyId'.
        /// </summary>
        public static string ContainerByCompanyId(string companyId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/container/" + companyId + "/getContainersByCompanyId";
            }
            return apiUrl;
        }

        /// <summary>
        /// The site id goes into the siteContainerMapping path, for example
        /// 'M/mapping/v2/siteContainerMapping/S1/getSiteContainerBySiteId'.
        /// </summary>
        public static string ContainerBySiteId(string siteId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/siteContainerMapping/" + siteId + "/getSiteContainerBySiteId";
            }
            return apiUrl;
        }
        /// <summary>
        /// Uses the same siteContainerMapping path as ContainerBySiteId, but with a container id in
        /// the id segment.
        /// </summary>
        public static string ContainerByContainerId(string containerId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/siteContainerMapping/" + containerId + "/getSiteContainerMappingByContainerId";
            }
            return apiUrl;
        }

        /// <summary>
        /// The site id follows '/mapping/v2/' directly, for example
        /// 'M/mapping/v2/S1/saveCompleteMelvobexMapping'.
        /// </summary>
        public static string SaveMelvobexMapping(string siteId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/" + siteId + "/saveCompleteMelvobexMapping";
            }
            return apiUrl;
        }

        /// <summary>
        /// Places the site id the same way as SaveMelvobexMapping but ends in
        /// 'updateETMappingBySiteId'.
        /// </summary>
        public static string ModifyMelvobexMapping(string siteId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/" + siteId + "/updateETMappingBySiteId";
            }
            return apiUrl;
        }

        /// <summary>
        /// bool.ToString gives "True"/"False", which is lowered so the query carries
        /// "true"/"false". Example: siteId "S1" with isTrend true and the rest false gives
        /// "B/mapping/v2/S1/getCompleteMelvobexMappingBySiteId?trend=true&amp;bacnet=false&amp;melvobex=false&amp;mivono=false".
        /// </summary>
        public static string MelvobexMappingBySiteId(string siteId, bool isTrend, bool isBacnet, bool isMelvobex, bool isMivono)
        {
            string apiUrl = string.Empty;
            // All four flags are always sent, so the query carries explicit false values rather
            // than leaving parameters out.
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/" + siteId + "/getCompleteMelvobexMappingBySiteId?trend=" + isTrend.ToString().ToLower() + "&bacnet=" + isBacnet.ToString().ToLower() + "&melvobex=" + isMelvobex.ToString().ToLower() + "&mivono=" + isMivono.ToString().ToLower() + "";
            }
            return apiUrl;
        }

        /// <summary>
        /// The URL carries no id: 'M/mapping/v2/container/delete'.
        /// </summary>
        public static string ContainerDelete()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/container/delete";
            }
            return apiUrl;
        }

        /// <summary>
        /// The container id sits inside the melvobexObject path, for example
        /// 'M/mapping/v2/melvobexObject/C7/getMelvobexObjectsByContainerId'.
        /// </summary>
        public static string MelvobexObjectContainerId(string containerId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/melvobexObject/" + containerId + "/getMelvobexObjectsByContainerId";
            }
            return apiUrl;
        }
        /// <summary>
        /// A fixed path with no argument; whatever template id is used has to reach the server some
        /// other way than this URL.
        /// </summary>
        public static string MelvobexObjectsAndTemplatesByTemplateId()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/melvobexObject/getMelvobexObjectsAndTemplatesByTemplateId";
            }
            return apiUrl;
        }

        /// <summary>
        /// A fixed path with no arguments under bacnetObject, ending 'objetUnit/getAllUnits'
        /// exactly as written.
        /// </summary>
        public static string UnitDetail()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/bacnetObject/objetUnit/getAllUnits";
            }
            return apiUrl;
        }

        /// <summary>
        /// The dates are inserted as given, so their format is whatever the caller supplies and
        /// nothing is encoded. 'S1', 'a' and 'b' give
        /// '.../S1/getSiteContainerBySiteIdAndDate?fromDate=a&amp;toDate=b'.
        /// </summary>
        public static string ContainerBySiteIdAndFromDateAndToDate(string siteId, string fromDate, string toDate)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/siteContainerMapping/" + siteId + "/getSiteContainerBySiteIdAndDate?fromDate=" + fromDate + "&toDate="+ toDate +"";
            }
            return apiUrl;
        }

        /// <summary>
        /// Create and update of devices use fixed paths with no id: 'M/mapping/v2/device/create'.
        /// </summary>
        public static string DeviceSaveAPI()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/create";
            }
            return apiUrl;
        }

        public static string DeviceUpdateAPI()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/update";
            }
            return apiUrl;
        }

        /// <summary>
        /// For the same siteId this builds the same URL as GetDeviceBySiteId:
        /// 'M/mapping/v2/device/S1/getDevicesBySiteId'.
        /// </summary>
        public static string DeviceListAPI(string siteId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/" + siteId + "/getDevicesBySiteId";
            }
            return apiUrl;
        }

        /// <summary>
        /// The company id fills the device id segment, for example
        /// 'M/mapping/v2/device/{companyId}/getDevicesByCompanyId'.
        /// </summary>
        public static string DeviceListAPIByCompanyId(string companyId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/" + companyId + "/getDevicesByCompanyId";
            }
            return apiUrl;
        }

        /// <summary>
        /// Concerns devices but uses the AUTH base rather than MAPPING. 'B' gives
        /// 'B/auth/v2/device/updateDeviceUserPassword'.
        /// </summary>
        public static string DevicePasswordUpdateAPI()
        {
            string apiUrl = string.Empty;
            loginUrl = ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString());
            if (loginUrl.Length > 0)
            {
                apiUrl = loginUrl + "/auth/v2/device/updateDeviceUserPassword";
            }

            return apiUrl;
        }

        /// <summary>
        /// Returns the AUTH base unchanged, since appending an empty string has no effect, or an
        /// empty string. It uses a local variable instead of loginUrl.
        /// </summary>
        public static string ConfigurationUrl()
        {
            string apiUrl = string.Empty;
            string configUrl = ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString());
            if (configUrl.Length > 0)
            {
                apiUrl = configUrl + "";
            }
            return apiUrl;
        }

        public static string GetDeviceBySiteId(string siteId)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/"+siteId+"/getDevicesBySiteId";
            }
            return apiUrl;
        }

        /// <summary>
        /// Takes no arguments: the query 'type=1' is fixed, and no company id appears in the URL.
        /// </summary>
        public static string GetDeviceByCompanyId()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/getDevicesByCompany?type=1";
            }
            return apiUrl;
        }

        /// <summary>
        /// Same shape as ContainerBySiteIdAndFromDateAndToDate under the device path, with the
        /// dates passed through unencoded.
        /// </summary>
        public static string GetDeviceBySiteIdAndFromDateAndToDate(string siteId, string fromDate, string toDate)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING) + "/mapping/v2/device/" + siteId + "/getDevicesBySiteIdAndDate?fromDate=" + fromDate + "&toDate="+ toDate +"";
            }
            return apiUrl;
        }

        /// <summary>
        /// Back to the PLATFORM base: 'P/platform/v2/object/getAllIcons'.
        /// </summary>
        public static string GetObjectIconAPI()
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM) + "/platform/v2/object/getAllIcons";
            }
            return apiUrl;
        }
        /// <summary>
        /// fileName becomes the last segment as given. For example, 'icon.png' gives
        /// 'P/platform/v2/object/getIcon/icon.png'.
        /// </summary>
        public static string ObjectIconPathAPI(string fileName)
        {
            string apiUrl = string.Empty;
            if (UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM).Length > 0)
            {
                apiUrl = UserDetail.GetConfigurationUrl(ConfigUrl.PLATFORM) + "/platform/v2/object/getIcon/"+fileName+"";
            }
            return apiUrl;
        }
    }
}
