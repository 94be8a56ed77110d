/*
 * Synchronises the signed-in user's sites between the server and the local SQLite store, and reads
 * them back. GetSitesFromServer deletes the user's mapped sites, contacts and mappings, then
 * inserts each site with its contacts and a mapping in one batch. It also copies the current
 * site's fields into UserDetail. CheckAndGetSiteFromServer calls the server only when the user has
 * no mapping rows yet. GetSites reads the joined rows back and keeps those whose status is 1.
 * Every value is embedded in a quoted literal after EscapeSql doubles its single quotes.
 */
using engineeringTool.BusinessL;
using engineeringTool.Database;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace engineeringTool.Services
{
    public class SiteService
    {
        static SiteService instance;
        /// <summary>
        /// Creates the shared instance on the first call and returns that same instance on every
        /// later call.
        /// </summary>
        public static SiteService GetInstance()
        {
            if (instance == null)
            {
                instance = new SiteService();
            }
            return instance;
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL string literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // Null passes through as null. Concatenated between quotes it becomes an empty string,
            // so '' is stored rather than SQL NULL.
            if (value == null)
            {
                return null;
            }
            // Doubling single quotes keeps the value inside its literal: it's becomes it''s.
            // Non-string values are converted with ToString first.
            return value.ToString().Replace("'", "''");
        }


        /// <summary>
        /// Get the site from server
        /// </summary>
        /// <returns></returns>
        public Task<SiteResponseRootObject> GetSitesFromServer()
        {
            return Task.Run(() =>
            {
                try
                {
                    // Without connectivity the task yields null and the database is left
                    // untouched.
                    if (Utilities.CheckInternetConnectivity())
                    {
                        string json = APICallingMethod.GetAPI(APIurl.SitesDetailByUserId(UserDetail.GetUserId()), UserDetail.GetUserToken());
                        SiteResponseRootObject siteResponse = JsonConvert.DeserializeObject<SiteResponseRootObject>(json);
                        // Status is compared as a string against the name of NormalStatus.SUCCESS.
                        if (siteResponse != null && siteResponse.responseHeader != null && siteResponse.responseHeader.status == NormalStatus.SUCCESS.ToString())
                        {
                            // Deletion happens only when the server returned at least one site, so
                            // an empty list keeps the stored sites as they are.
                            if (siteResponse.sites.Count > 0)
                            {
                                // Order matters here. Sites and contacts are deleted by subquery
                                // on tbl_sitesUserMapping, so they must be removed before
                                // DeleteSiteUserMapping clears that table. Otherwise the
                                // subqueries would find no site ids and leave the old rows in
                                // place.
                                DeleteSiteAndComtactsByUserMapping(UserDetail.GetUserId());//delete the User site and contacts mapping
                                DeleteSiteUserMapping(UserDetail.GetUserId());
                                string bulkQuery = string.Empty;

                                foreach (Sites item in siteResponse.sites)
                                {
                                    // Each site contributes its own site, contacts and mapping
                                    // INSERTs, and a newline separates the per-site groups.
                                    bulkQuery += InsertSiteQuery(UserDetail.GetCompanyId(), item) + Environment.NewLine;
                                    // When the server still lists the currently selected site,
                                    // UserDetail's cached name, site type and energy-rate flag are
                                    // refreshed from it.
                                    if (item.id == UserDetail.GetSiteId())
                                    {
                                        //set the same site from server
                                        UserDetail.SetIncludeEnergyUnitRates(item.includeEnergyUnitRates);
                                        UserDetail.SetSiteName(item.name);
                                        UserDetail.SetModifiedSiteName(item.name);
                                        UserDetail.SetSiteType(item.bsmSiteType);
                                    }
                                }

                                // The whole accumulated batch is sent to DataLayer in a single
                                // call.
                                int bulkStatus = ExecuteBulkQuery(bulkQuery); //execute the bulk query for instertion
                            }
                        }
                        // Returned for any response that deserialised, including one whose status
                        // is not SUCCESS and one with no sites, so callers must inspect
                        // responseHeader themselves.
                        return siteResponse;
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Call the server if the site not exist in the database
        /// </summary>
        /// <returns></returns>
        public Task<SiteResponseRootObject> CheckAndGetSiteFromServer()
        {
            // An async lambda, so the inner GetSitesFromServer task can be awaited. The outer task
            // yields its result, or null.
            return Task.Run(async () =>
            {
                try
                {
                    DataTable dtResult = GetUserSites(UserDetail.GetUserId());
                    // Any existing mapping row for the user counts as already loaded; in that case
                    // only an information message is logged and null is returned.
                    if (dtResult.Rows.Count == 0)
                    {
                        return await GetSitesFromServer();
                    }
                    else
                    {
                        LoggingService.Information(Properties.Resources.DETAIL_ALREADY_EXIST_IN_THE_DATABASE, true);
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Get the sites from the database
        /// </summary>
        /// <returns></returns>
        public Task<List<Sites>> GetSites()
        {
            return Task.Run(() =>
            {
                // Stays null when the query returns no rows, so callers get null rather than an
                // empty list in that case.
                List<Sites> siteList = null;
                DataTable dtResult = GetUserMappedSites(UserDetail.GetUserId());
                if (dtResult != null)
                {
                    if (dtResult.Rows.Count > 0)
                    {
                        siteList = new List<Sites>();
                        foreach (DataRow row in dtResult.Rows)
                        {
                            try
                            {
                                // Only rows whose status column converts to 1 are returned. A row
                                // that fails conversion is logged and skipped, and the remaining
                                // rows are still read.
                                if (Convert.ToInt32(row["status"].ToString()) == 1)
                                {
                                    siteList.Add(new Sites
                                    {
                                        id = row["siteId"].ToString(),
                                        name = row["name"].ToString(),
                                        includeEnergyUnitRates = Utilities.ConvertIntToBoolen(row["includeEnergyUnitRates"].ToString()),
                                        bsmSiteType = row["bsmSiteType"].ToString()
                                    });
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggingService.Error(ex);
                            }
                        }
                    }
                }
                return siteList;
            });
        }

        /// <summary>
        /// Prepare site insert query
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="site"></param>
        /// <returns></returns>
        public string InsertSiteQuery(string companyId, Sites site)
        {
            // Builds one string holding the tbl_sites INSERT, followed by the INSERTs for the
            // site's contacts and a mapping row. The column list and the VALUES list both have 30
            // entries and must stay in the same order.
            string sqlQuery = "INSERT INTO tbl_sites";
            sqlQuery += " (siteId";
            sqlQuery += " ,sId";
            sqlQuery += " ,portfolioId";
            sqlQuery += " ,portfolioName";
            sqlQuery += " ,name";
            sqlQuery += " ,address1";
            sqlQuery += " ,address2";
            sqlQuery += " ,city";
            sqlQuery += " ,country";
            sqlQuery += " ,postbox";
            sqlQuery += " ,countryCode";
            sqlQuery += " ,phone";
            sqlQuery += " ,latitude";
            sqlQuery += " ,longitude";
            sqlQuery += " ,clientName";
            sqlQuery += " ,approvedLicensePackageId";
            sqlQuery += " ,approvedLicensePackageName";
            sqlQuery += " ,approvedLicensePackageCount";
            sqlQuery += " ,approvedLicensePackageStatus";
            sqlQuery += " ,approvedBacnetPackageId";
            sqlQuery += " ,approvedBacnetPackageName";
            sqlQuery += " ,approvedBacnetPackageCount";
            sqlQuery += " ,approvedBacnetPackageStatus";
            sqlQuery += " ,approvedAccessControl";
            sqlQuery += " ,status";
            sqlQuery += " ,haveEtMapping";
            sqlQuery += " ,bsmSiteType";
            sqlQuery += " ,includeEnergyUnitRates";
            sqlQuery += " ,isSiteTrendEnabled";
            sqlQuery += " ,companyId)";
            sqlQuery += " VALUES";
            sqlQuery += " ('" + EscapeSql(site.id) + "'";
            sqlQuery += " ,'" + EscapeSql(site.sId) + "'";
            // Reads portfolio, address and both package objects directly, so each must be non-null
            // or the method throws.
            sqlQuery += " ,'" + EscapeSql(site.portfolio.id) + "'";
            sqlQuery += " ,'" + EscapeSql(site.portfolio.name) + "'";
            sqlQuery += " ,'" + EscapeSql(site.name) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.address1) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.address2) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.city) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.country) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.postbox) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.countryCode) + "'";
            sqlQuery += " ,'" + EscapeSql(site.address.phone) + "'";
            // Latitude and longitude are stored as '0', whatever the site object holds.
            sqlQuery += " ,'0'"; //latitude
            sqlQuery += " ,'0'"; //longitude
            sqlQuery += " ,'" + EscapeSql(site.clientName) + "'";
            sqlQuery += " ,'" + EscapeSql(site.approvedLicensePackage.packageId) + "'";
            sqlQuery += " ,'" + EscapeSql(site.approvedLicensePackage.packageName) + "'";
            // Numeric counts are written with ToString and not passed through EscapeSql.
            sqlQuery += " ,'" + site.approvedLicensePackage.count.ToString() + "'";
            // Booleans are converted by ConvertBoolenToInt and stored as quoted integers.
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.approvedLicensePackage.status).ToString() + "'";
            sqlQuery += " ,'" + EscapeSql(site.approvedBacnetPackage.packageId) + "'";
            sqlQuery += " ,'" + EscapeSql(site.approvedBacnetPackage.packageName) + "'";
            sqlQuery += " ,'" + site.approvedBacnetPackage.count.ToString() + "'";
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.approvedBacnetPackage.status).ToString() + "'";
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.approvedAccessControl).ToString() + "'";
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.status).ToString() + "'";
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.haveEtMapping).ToString() + "'";
            sqlQuery += " ,'" + EscapeSql(site.bsmSiteType) + "'";
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.includeEnergyUnitRates).ToString() + "'";
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(site.isSiteTrendEnabled).ToString() + "'";
            sqlQuery += " ,'" + EscapeSql(companyId) + "');";
            sqlQuery += InsertSiteContactsQuery(site.id, site.siteContacts); //insert the contacts details
            // The mapping row takes the signed-in user's id from UserDetail, not from a parameter.
            sqlQuery += InsertSiteUserMappingQuery(UserDetail.GetUserId(), site.id);
            return sqlQuery;
        }

        /// <summary>
        /// Prepare site contacts insert query
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="siteContacts"></param>
        /// <returns></returns>
        public string InsertSiteContactsQuery(string siteId, List<SiteContact> siteContacts)
        {
            string sqlQuery = string.Empty;
            // A null or empty contact list contributes no statements.
            if (siteContacts != null)
            {
                if (siteContacts.Count > 0)
                {
                    foreach (SiteContact contact in siteContacts)
                    {
                        sqlQuery += "INSERT INTO tbl_siteContacts ";
                        sqlQuery += " (siteId";
                        sqlQuery += " ,designation";
                        sqlQuery += " ,name";
                        sqlQuery += " ,country";
                        sqlQuery += " ,countryCode";
                        sqlQuery += " ,phone";
                        sqlQuery += " ,email";
                        sqlQuery += " ,defaultContact)";
                        sqlQuery += " VALUES";
                        sqlQuery += " ('" + EscapeSql(siteId) + "'";
                        sqlQuery += " ,'" + EscapeSql(contact.designation) + "'";
                        sqlQuery += " ,'" + EscapeSql(contact.name) + "'";
                        sqlQuery += " ,'" + EscapeSql(contact.country) + "'";
                        sqlQuery += " ,'" + EscapeSql(contact.countryCode) + "'";
                        sqlQuery += " ,'" + EscapeSql(contact.phone) + "'";
                        sqlQuery += " ,'" + EscapeSql(contact.email) + "'";
                        // The @ prefix is needed because default is a C# keyword.
                        sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(contact.@default).ToString() + "');";
                    }
                }
            }
            return sqlQuery;
        }


        /// <summary>
        /// Prepare site user mapping query
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public string InsertSiteUserMappingQuery(string userId, string siteId)
        {
            string sqlQuery = string.Empty;
            sqlQuery += "INSERT INTO tbl_sitesUserMapping ";
            sqlQuery += " (siteId";
            sqlQuery += " ,userId";
            sqlQuery += " ,status)";
            sqlQuery += " VALUES";
            sqlQuery += " ('" + EscapeSql(siteId) + "'";
            sqlQuery += " ,'" + EscapeSql(userId) + "'";
            // Every new mapping gets the status value ConvertBoolenToInt produces for true.
            sqlQuery += " ,'" + Utilities.ConvertBoolenToInt(true).ToString() + "');";
            return sqlQuery;
        }

        /// <summary>
        /// Delete the site contacts
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public int DeleteSiteContacts(string siteId)
        {
            int result = -1;
            try
            {
                // Removes every contact row of one site.
                string sqlQuery = "DELETE FROM tbl_siteContacts WHERE siteId='" + EscapeSql(siteId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Delete the site and contact By User Mapping
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int DeleteSiteAndComtactsByUserMapping(string userId)
        {
            int result = -1;
            try
            {
                // Both DELETEs find their site ids through tbl_sitesUserMapping, so they only
                // remove rows while this user's mapping rows still exist. The two statements are
                // sent together in one call.
                string sqlQuery = " DELETE FROM tbl_sites WHERE siteId IN(SELECT siteId FROM tbl_sitesUserMapping WHERE userId='" + EscapeSql(userId) + "');";
                sqlQuery += " DELETE FROM tbl_siteContacts WHERE siteId IN(SELECT siteId FROM tbl_sitesUserMapping WHERE userId='" + EscapeSql(userId) + "');";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }


        /// <summary>
        /// Delete the SiteUser mapping
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int DeleteSiteUserMapping(string userId)
        {
            int result = -1;
            try
            {
                // Must run after DeleteSiteAndComtactsByUserMapping, whose subqueries depend on
                // these mapping rows.
                string sqlQuery = "DELETE FROM tbl_sitesUserMapping WHERE userId='" + EscapeSql(userId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Returns the raw mapping rows for the user, or null after a logged failure.
        /// CheckAndGetSiteFromServer decides from the row count.
        /// </summary>
        public DataTable GetUserSites(string userId)
        {
            DataTable dtResult = null;
            try
            {
                string sqlQuery = "SELECT * FROM tbl_sitesUserMapping WHERE userId='" + EscapeSql(userId) + "'";
                dtResult = DataLayer.SQLiteCallbQuary(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dtResult;
        }

        public DataTable GetUserMappedSites(string userId)
        {
            DataTable dtResult = null;
            try
            {
                // DISTINCT merges identical joined rows, such as duplicate mappings of one site to
                // the same user, into a single result row.
                string sqlQuery = "SELECT DISTINCT tbl_sites.siteId,tbl_sites.name,tbl_sites.includeEnergyUnitRates,tbl_sites.status,tbl_sites.bsmSiteType FROM tbl_sitesUserMapping ";
                sqlQuery += "INNER JOIN tbl_sites ON tbl_sites.siteId=tbl_sitesUserMapping.siteId WHERE tbl_sitesUserMapping.userId='" + EscapeSql(userId) + "'";
                dtResult = DataLayer.SQLiteCallbQuary(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dtResult;
        }

        /// <summary>
        /// An empty batch makes no database call and returns -1, the same value the method returns
        /// after a failure.
        /// </summary>
        public int ExecuteBulkQuery(string bulkQuery)
        {
            int result = -1;
            try
            {
                if (bulkQuery.Length > 0)
                {
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery); //execute the bulkquery
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }



    }
}
