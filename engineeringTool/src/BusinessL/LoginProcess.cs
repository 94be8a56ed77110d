/*
 * Loads the data a signed-in user needs from the server or a local cache: user details, BACnet
 * unit types, company details and the site list. Each public method runs its work through
 * Task.Run, so callers await the result off the calling thread. Unit types, company and sites read
 * the local database first and call the server only when nothing is stored. A server answer is
 * saved locally, and company and sites are then read back from the database, so the stored copy is
 * returned when one exists. Every method except GetUnitTypes catches and logs failures and returns
 * the object it holds at that point.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using UnitTypesRoot = engineeringTool.Models.UnitTypeResponseObject;
using BacnetUnitType = engineeringTool.Models.UnitType;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// This class contains the login process
    /// </summary>
    public class LoginProcess
    {

        /// <summary>
        /// This method is used for getting the user details
        /// </summary>
        /// <param name="token"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static Task<LoginUserRootObject> GetUserDetails(string token, string userId)
        {
            string apiResponse = string.Empty;
            // The lambda captures token, userId and apiResponse. A failure in the call or the JSON
            // parse is caught, so the task ends with the empty LoginUserRootObject made below
            // instead of faulting.
            return Task.Run(() =>
            {
                LoginUserRootObject loginUserRootObject = new LoginUserRootObject();
                try
                {
                    apiResponse = APICallingMethod.GetAPI(APIurl.UserDetailByUserId(userId), token);
                    loginUserRootObject = JsonConvert.DeserializeObject<LoginUserRootObject>(apiResponse);
                }
                catch (Exception err)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_USER_DETAIL_SERVER, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message);
                }
                return loginUserRootObject;
            });
        }

        /// <summary>
        /// This Method used to fetch the Bacnet Unit types along with user profile 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static Task<List<BacnetUnitType>> GetUnitTypes(string token, string userId)
        {
            // There is no try/catch here: a failing server call or parse faults the returned task,
            // and the exception surfaces where the task is awaited.
            return Task.Run(() =>
            {
                UnitTypesRoot unitTypes = new UnitTypesRoot();
                string apiResponse = string.Empty;
                List<BacnetUnitType> UnitTypes = GetUnitTypesFromDatabase(userId);
                // The server is contacted only when the cached list is empty.
                if (!(UnitTypes.Count > 0))
                {
                    apiResponse = APICallingMethod.GetAPI(APIurl.UnitDetail(), token);
                    unitTypes = JsonConvert.DeserializeObject<UnitTypesRoot>(apiResponse);
                    if (unitTypes != null)
                    {
                        if (unitTypes.bacnetUnitTypes != null)
                        {
                            UnitTypes = unitTypes.bacnetUnitTypes;
                            // The fetched list is stored as JSON for this user, so the next call
                            // is served by GetUnitTypesFromDatabase; the returned table is not
                            // used.
                            DataTable saveunit = UnitTypesLayer.SaveUnitType(Utilities.JsonObjectToString(unitTypes.bacnetUnitTypes), userId);
                        }
                    }
                }
                // When the response is null or has no bacnetUnitTypes, the empty cached list is
                // returned.
                return UnitTypes;
            });
        }


        /// <summary>
        /// Parses the unitJson column of the first row only, because the loop breaks after one
        /// pass. A null table or no rows give an empty list, and a read or parse error is logged
        /// and returns the list as it stood.
        /// </summary>
        public static List<BacnetUnitType> GetUnitTypesFromDatabase(string userId)
        {
            List<BacnetUnitType> unitTypes = new List<BacnetUnitType>();
            try
            {
                DataTable dataTable = UnitTypesLayer.GetUnitTypes(userId);
                if (dataTable != null)
                    foreach (DataRow row in dataTable.Rows)
                    {
                        unitTypes = JsonConvert.DeserializeObject<List<BacnetUnitType>>(row["unitJson"].ToString());
                        break;
                    }

            }
            catch (Exception err)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_UNIT_TYPE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message);
            }
            return unitTypes;
        }

        /// <summary>
        /// This Method used to get a company details
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static Task<CompanyRootObject> GetCompanyDetails(string userId, string accessToken)
        {
            return Task.Run(() =>
            {
                CompanyRootObject company = new CompanyRootObject();
                try
                {
                    DataTable  companyData = CompanyLayer.ReadCompanyDetail(userId);
                    // A stored row wins and the server is not called, so a cached company is
                    // returned without any network access.
                    if (companyData.Rows.Count > 0)
                    {
                        company = JsonConvert.DeserializeObject<CompanyRootObject>(companyData.Rows[0]["companyDetails"].ToString());
                    }
                    else
                    {
                        // When offline, the fetch is skipped but the read-back below still runs,
                        // so the result stays the empty CompanyRootObject.
                        if(Utilities.CheckInternetConnectivity())
                        {
                            string apiResponse = APICallingMethod.GetAPI(APIurl.CompanyDetailByUserId(userId.ToString()), accessToken);
                            company = JsonConvert.DeserializeObject<CompanyRootObject>(apiResponse);

                            var setting = new JsonSerializerSettings
                            {
                                StringEscapeHandling = StringEscapeHandling.EscapeHtml
                            };
                            string companyInJsonString = JsonConvert.SerializeObject(company, setting);
                            // Only a SUCCESS status is cached. A response without responseHeader
                            // throws here, and the catch then returns the object already parsed
                            // from the server.
                            if (company.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                int companyStatus = CompanyLayer.SaveCompanyDetail(userId, companyInJsonString, Utilities.GetCurrentDataTimeMilisecond());
                            }
                        }
                        // Check Company Data
                        companyData.Clear();
                        // Reading back makes the returned company the stored copy when the save
                        // produced a row. When nothing was saved, the server object parsed above
                        // is kept.
                        companyData = CompanyLayer.ReadCompanyDetail(userId);
                        if (companyData.Rows.Count > 0)
                        {
                            company = JsonConvert.DeserializeObject<CompanyRootObject>(companyData.Rows[0]["companyDetails"].ToString());
                        }
                    }
                }
                catch (Exception err)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_COMPANY_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message);
                }
                return company;
            });
        }

        /// <summary>
        /// This Method used to fetch the site List
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static Task<SiteRootObject> GetSiteDetails(string userId, string accessToken)
        {
            return Task.Run(() =>
            {
                SiteRootObject siteList = new SiteRootObject();
                try
                {
                    DataTable siteData =  SiteLayer.ReadSiteDetails(userId);
                    if (siteData.Rows.Count > 0)
                    {
                        // Follows the same cache-first pattern as GetCompanyDetails, parsing the
                        // siteList column of the first stored row.
                        siteList = JsonConvert.DeserializeObject<SiteRootObject>(siteData.Rows[0]["siteList"].ToString());
                    }
                    else //read from server
                    {
                        siteData.Clear();
                        if (Utilities.CheckInternetConnectivity())
                        {
                            string apiResponse = APICallingMethod.GetAPI(APIurl.SitesDetailByUserId(userId.ToString()), accessToken);
                            siteList = JsonConvert.DeserializeObject<SiteRootObject>(apiResponse);
                            string siteInJsonString = string.Empty;
                            var setting = new JsonSerializerSettings
                            {
                                StringEscapeHandling = StringEscapeHandling.EscapeHtml
                            };
                            siteInJsonString = JsonConvert.SerializeObject(siteList, setting);
                            // Only a SUCCESS response is saved. A missing responseHeader throws,
                            // and the catch returns the site list already parsed.
                            if (siteList.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                int siteStatus = SiteLayer.SaveSiteDetails(userId, siteInJsonString, Utilities.GetCurrentDataTimeMilisecond());
                            }
                        }
                        // Check Site Data
                        siteData = SiteLayer.ReadSiteDetails(userId);
                        // The stored copy replaces the server object when the save produced a row.
                        // When offline, the result stays the empty SiteRootObject.
                        if (siteData.Rows.Count > 0)
                        {
                            siteList = JsonConvert.DeserializeObject<SiteRootObject>(siteData.Rows[0]["siteList"].ToString());
                        }

                    }
                }
                catch (Exception err)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_SITE_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message);
                }
                return siteList;
            });
        }
    }
}
