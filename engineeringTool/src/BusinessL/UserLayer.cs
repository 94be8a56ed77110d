/*
 * Stores and reads user records and per-user configuration URLs in the local SQLite database
 * through DataLayer, building SQL by string concatenation with single quotes doubled by SqlText.
 * Every method catches its own exceptions, logs them through EtLogs and returns a default: an
 * empty DataTable, 0, or null for the async config lookup. UpdateUserDetails uses
 * GetUserLoginDetailByUserId and SaveUserDetails to update or insert by email.
 * GetConfigUrlFromServer reads the cached row through GetConfigUrls before calling the
 * configuration API and stores the reply with SaveConfigUrls.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace engineeringTool.BusinessL
{
    public static class UserLayer
    {
        /// <summary>
        /// The userId argument is compared with the email column, and the password with the stored
        /// password column text as given. No match gives a table with no rows rather than null.
        /// </summary>
        public static DataTable GetUserLoginDetailByUserIdAndPassword(string userId, string password)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = "select * from tbl_User where email = '" + SqlText(userId) + "' and password = '" + SqlText(password) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());
            }
            return dataTable;
        }

        /// <summary>
        /// Lookup by email only; UpdateUserDetails calls it with an email to choose between UPDATE
        /// and INSERT.
        /// </summary>
        public static DataTable GetUserLoginDetailByUserId(string userId)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = "select * from tbl_User where email = '" + SqlText(userId) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());
            }
            return dataTable;
        }

        public static DataTable GetAllUsers()
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = "select * from tbl_User";
                dataTable = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());

            }
            return dataTable;
        }

        /// <summary>
        /// Inserts an active user (isActive 1) with created and updated timestamps from the current
        /// time and both author columns set to userId, then reads last_insert_rowid in the same
        /// batch. It returns that id, or 0 when no row comes back or anything throws, including
        /// int.Parse on a non-numeric value. rememberUserId defaults to "0" and is stored in
        /// isRemember.
        /// </summary>
        public static int SaveUserDetails(string userId, string email, string userName, string password, string loginToken = "", string rememberUserId = "0")
        {
            int rowId = 0;
            try
            {
                string query = "INSERT  INTO tbl_User  (userId ,  userName ,  email , loginToken,  password ,  isActive ,  createdDatetime ,  createdBy ,  updatedDatetime ,  updatedBy ,isRemember)"
                    + " VALUES "
                    + "('" + SqlText(userId) + "', '" + SqlText(userName) + "', '" + SqlText(email) + "',  '" + SqlText(loginToken) + "','" + SqlText(password) + "', 1, '" + Utilities.GetCurrentDataTimeMilisecond() + "', '" + SqlText(userId) + "'"
                    + ", '" + Utilities.GetCurrentDataTimeMilisecond() + "', '" + SqlText(userId) + "','" + SqlText(rememberUserId) + "');"
                    + " select last_insert_rowid() as 'rowId'";
                DataTable dt = DataLayer.SQLiteCallbQuary(query);
                if (dt != null && dt.Rows.Count > 0)
                {
                    rowId = int.Parse(dt.Rows[0]["rowId"].ToString());

                }
                else
                {
                    rowId = 0;
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());

            }
            return rowId;
        }

        /// <summary>
        /// Update-or-insert keyed by email. If a row with that email exists, its userId, token,
        /// name, password, remember flag and update stamp are overwritten, and the integer from
        /// DataLayer.SQLiteboolCallQuary is returned. Otherwise SaveUserDetails inserts a new row
        /// and its rowId is returned. The email itself is never changed here.
        /// </summary>
        public static int UpdateUserDetails(string name, string userId, string password, string email, string loginToken = "", string rememberUserId = "0")
        {
            int rowId = 0;
            try
            {
                DataTable dataTable = GetUserLoginDetailByUserId(email);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    string query = "Update tbl_User set userId='" + SqlText(userId) + "' , loginToken='" + SqlText(loginToken) + "', userName= '" + SqlText(name) + "', password='" + SqlText(password) + "' ,updatedDatetime='" + Utilities.GetCurrentDataTimeMilisecond() + "' ,updatedBy='" + SqlText(userId.ToString()) + "', isRemember='" + SqlText(rememberUserId) + "'  where email='" + SqlText(email) + "'";
                    rowId = DataLayer.SQLiteboolCallQuary(query);
                }
                else
                {
                    rowId = SaveUserDetails(userId, email, name, password, loginToken, rememberUserId);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());

            }
            return rowId;
        }

        /// <summary>
        /// Updates only the image and update stamp for the given email. Unlike the other overload,
        /// it does not insert a row when none matches.
        /// </summary>
        public static int UpdateUserDetails(string userImage, string userId, string email)
        {
            int rowId = 0;
            try
            {
                {
                    string query = "Update tbl_User set userImage='" + SqlText(userImage) + "' , updatedDatetime='" + Utilities.GetCurrentDataTimeMilisecond() + "' ,updatedBy='" + SqlText(userId.ToString()) + "' where email='" + SqlText(email) + "'";
                    rowId = DataLayer.SQLiteboolCallQuary(query);
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());

            }
            return rowId;
        }

        /// <summary>
        /// Deletes the user's existing config rows before inserting, so after a successful batch
        /// the user has one stored JSON row. The returned table holds the new "rowId".
        /// </summary>
        public static DataTable SaveConfigUrls(string userId, string configUrlJson)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = "DELETE FROM tbl_configUrl WHERE userId='" + SqlText(userId) + "'; INSERT INTO tbl_configUrl (userId , "
                    + " configUrlJson , createdDatetime , "
                    + "  createdBy) VALUES "
                    + "('" + SqlText(userId) + "', '" + SqlText(configUrlJson) + "', '" + Utilities.GetCurrentDataTimeMilisecond() + "', '" + SqlText(userId) + "');"
                    + " select last_insert_rowid() as 'rowId'";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());

            }
            return dataTable;

        }

        /// <summary>
        /// Returns all config rows for the user; GetConfigUrlFromServer reads only the first.
        /// </summary>
        public static DataTable GetConfigUrls(string userId)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = "SELECT * FROM  tbl_configUrl WHERE userId='" + SqlText(userId) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());

            }
            return dataTable;

        }

        /// <summary>
        /// Runs on the thread pool. A locally cached JSON row is returned first, without any
        /// network call. If that row cannot be deserialized, the error is logged and the server is
        /// tried instead.
        /// </summary>
        public static Task<List<ConfigUrlConfJson>> GetConfigUrlFromServer(string userId, string token)
        {
            return Task.Run(() =>
            {
                try
                {
                    DataTable confTable = GetConfigUrls(userId);
                    if (confTable != null && confTable.Rows.Count > 0)
                    {
                        try
                        {
                            return JsonConvert.DeserializeObject<List<ConfigUrlConfJson>>(confTable.Rows[0]["configUrlJson"].ToString());
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());
                        }
                    }

                    // The API is called only when Utilities.CheckInternetConnectivity reports a
                    // connection. The reply is cached and returned only when responseHeader.status
                    // equals NormalStatus.SUCCESS as text; otherwise the task yields null.
                    if (Utilities.CheckInternetConnectivity())
                    {
                        string responseConfigUrl = APICallingMethod.GetAPI(APIurl.GetConfigurationUrlAPI(), token);
                        ConfigUrlRoot configUrlRoot = JsonConvert.DeserializeObject<ConfigUrlRoot>(responseConfigUrl);
                        if (configUrlRoot != null && configUrlRoot.responseHeader != null)
                        {
                            if (configUrlRoot.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                // Because the reply is saved before returning, the next call is
                                // answered from the cache by the branch above.
                                SaveConfigUrls(userId, Utilities.JsonObjectToString(configUrlRoot.confJson));
                                return configUrlRoot.confJson;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_USER_DETAIL_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());
                }
                return null;
            });
        }

        /// <summary>
        /// Same quoting helper as in UnitTypesLayer: null becomes empty text and each ' becomes ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

    }

}
