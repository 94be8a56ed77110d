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
    /// <summary>
    /// Stores service URLs keyed by a type name in tbl_configurationURL. Callers reach it through
    /// GetInstance.
    /// </summary>
    public class ConfigurationService
    {
        static ConfigurationService instance;
        public static ConfigurationService GetInstance()
        {
            if (instance == null)
            {
                instance = new ConfigurationService();
            }
            return instance;
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL string literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // A null value stays null and adds nothing when concatenated. A single quote is
            // doubled, so it's becomes it''s.
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }


        /// <summary>
        /// Prepare the configuration insert query
        /// </summary>
        /// <param name="url"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string SaveConfigurationURLQuery(string url, string type)
        {
            // Only builds the statement so that several can be joined and run with
            // ExecuteBulkQuery. It ends in ';' for that reason.
            string sqlQuery = "INSERT INTO tbl_configurationURL(url,type)";
            sqlQuery += " VALUES ('" + EscapeSql(url) + "','" + EscapeSql(type) + "');";
            return sqlQuery;
        }

        /// <summary>
        /// Save the configuration value
        /// </summary>
        /// <param name="url"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int SaveConfigurationURL(string url, string type)
        {
            int result = -1;
            try
            {
                string sqlQuery = "INSERT INTO tbl_configurationURL(url,type)";
                sqlQuery += " VALUES ('" + EscapeSql(url) + "','" + EscapeSql(type) + "');";
                // The appended SELECT runs in the same script. The value returned here is whatever
                // SQLiteCallbQuaryWithBoolStatus yields, not the row id read back.
                sqlQuery += " select last_insert_rowid() as 'rowId'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Update the configuration url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int UpdateConfigurationURL(string url, string type)
        {
            int result = -1;
            try
            {
                // Update when a row is already stored for this type, insert otherwise. A stored
                // URL that is an empty string still counts as present, so it is updated in place.
                DataTable dtType = ReadConfigurationType(type);
                if (dtType != null && dtType.Rows.Count > 0)
                {
                    string sqlQuery = "UPDATE tbl_configurationURL SET  url='" + EscapeSql(url) + "' WHERE type='" + EscapeSql(type) + "';";
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQuery);
                }
                else
                {
                    // The insert's result is returned directly, bypassing the result variable.
                    return SaveConfigurationURL(url, type);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Read the saved configuration
        /// </summary>
        /// <returns></returns>
        public DataTable ReadConfiguration()
        {
            DataTable dtResult = null;
            try
            {
                string sqlQuery = "select * from tbl_configurationURL";
                dtResult = DataLayer.SQLiteCallbQuary(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dtResult;
        }

        /// <summary>
        /// Read the saved configuration by Url type
        /// </summary>
        /// <returns></returns>
        public DataTable ReadConfigurationType(string type)
        {
            DataTable dtResult = null;
            try
            {
                string strQuery = "Select * FROM tbl_configurationURL WHERE type='" + EscapeSql(type) + "'";
                dtResult = DataLayer.SQLiteCallbQuary(strQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dtResult;
        }

        /// <summary>
        /// Is to get URL by urlType 
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public string GetUrlByUrlType(string url)
        {
            // The argument is matched against the type column. Only the first matching row's URL
            // is returned. Returns an empty string when nothing matches or the read failed.
            DataTable resultURL = ReadConfigurationType(url);
            if (resultURL != null && resultURL.Rows.Count > 0)
            {
                return resultURL.Rows[0][TableColumnService.ColumnConfigurationURL.URL.ToString()].ToString();
            }
            return string.Empty;
        }


        /// <summary>
        /// Delete the saved configuration
        /// </summary>
        /// <returns></returns>
        public int DeleteConfiguration()
        {
            int result = -1;
            try
            {
                // Removes every type at once, not one entry.
                string sqlQuery = "DELETE FROM tbl_configurationURL";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQuery);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Get the configuration url from database
        /// </summary>
        /// <returns></returns>
        public Task<List<ConfigurationUrl>> GetConfigurationUrl()
        {
            // Returns an empty list, never null, when nothing is stored or the read fails.
            return Task.Run(() =>
            {
                List<ConfigurationUrl> configurationUrlList = new List<ConfigurationUrl>();
                DataTable dtResult = ReadConfiguration(); //read the saved configuration
                if (dtResult != null)
                {
                    if (dtResult.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtResult.Rows)
                        {
                            configurationUrlList.Add(new ConfigurationUrl()
                            {
                                serviceName = dr["type"].ToString(),
                                URL = dr["url"].ToString()
                            });
                        }
                    }
                }
                return configurationUrlList;
            });
        }


        /// <summary>
        /// Execute the Bulk Query
        /// </summary>
        /// <param name="bulkQuery"></param>
        /// <returns></returns>
        public int ExecuteBulkQuery(string bulkQuery)
        {
            int result = -1;
            try
            {
                // An empty script is not sent, and the result stays -1.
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
