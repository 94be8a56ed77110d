/*
 * Records API calls in the tbl_apiCall table and looks them up again. Each statement is built as
 * text and run with DataLayer.SQLiteCallbQuary, with single quotes doubled in the caller's values.
 * SaveAPICall inserts a row stamped with the current time. GetAPICall fetches the newest matching
 * row, and GetLastDateOfAPICall reads that row's createdDatetime.
 */
using engineeringTool.Models;
using System;
using System.Data;

namespace engineeringTool.BusinessL
{
    public class APIActionCalling
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static DataTable SaveAPICall(string apiType, string userId,string siteId)
        {

            DataTable dt = new DataTable();
            try
            {
                string sqlQuery = " INSERT INTO tbl_apiCall";
                sqlQuery += " (apiType ";
                sqlQuery += " ,userId ";
                sqlQuery += " ,siteId ";
                sqlQuery += " ,createdDatetime)";
                sqlQuery += " VALUES";
                sqlQuery += " ('" + EscapeSql(apiType) + "'";
                sqlQuery += " ,'" + EscapeSql(userId) + "'";
                sqlQuery += " ,'" + EscapeSql(siteId) + "'";
                // All four values, including the timestamp, are stored as quoted text literals.
                sqlQuery += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "');";

       
                dt = DataLayer.SQLiteCallbQuary(sqlQuery);

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets the empty DataTable
                // created above.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        public static DataTable GetAPICall(string apiType, string userId, string siteId)
        {
  
            DataTable dt = new DataTable();
            try
            {
                string sqlQuery = " Select  * from tbl_apiCall";
               
                 sqlQuery = sqlQuery + " where apiType='" + EscapeSql(apiType) + "'";
                // An empty userId or siteId drops that filter and widens the match to any user or
                // site for this apiType. A null value throws on Length, is caught, and the empty
                // table is returned.
                if (userId.Length > 0)
                {
                    sqlQuery = sqlQuery + " and userId='" + EscapeSql(userId) + "'";
                }
                if (siteId.Length > 0)
                {
                    sqlQuery = sqlQuery + " and siteId='" + EscapeSql(siteId) + "'";

                }
                // Newest first with LIMIT 1, so at most one row comes back: the latest call
                // matching the filters.
                sqlQuery += " ORDER by createdDatetime DESC LIMIT 1;";
                dt = DataLayer.SQLiteCallbQuary(sqlQuery);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        public static string GetLastDateOfAPICall(string apiType, string userId, string siteId)
        {
            DataTable dt = GetAPICall(apiType, userId, siteId);
            // No row, or a null table, yields string.Empty rather than null.
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt.Rows[0]["createdDatetime"].ToString();
            }
            else
                return string.Empty;
        }
    }
}
