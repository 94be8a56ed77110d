/*
 * Stores, replaces and reads each user's cached site list JSON in the local SQLite table
 * tbl_siteList, building SQL text with single quotes doubled and running it through DataLayer.
 * SaveSiteDetails calls DeleteSiteDetails first, so a save replaces whatever rows the user had
 * with one new active row. Each method catches its own exceptions, logs them, and returns 0 or an
 * empty table in place of throwing.
 */
using engineeringTool.Models;
using System;
using System.Data;
using System.Data.SQLite;

namespace engineeringTool.BusinessL
{
    public static class SiteLayer
    {
        /// <summary>
        /// Save Site Detail
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="responseJson"></param>
        /// <param name="dataTimeMiliSecond"></param>
        public static int SaveSiteDetails(string userId, string responseJson,string dataTimeMiliSecond)
        {
            int success = 0;
            try
            {
                // Clearing the user's earlier rows first keeps ReadSiteDetails from returning
                // older lists next to the new one.
                int deleted = DeleteSiteDetails(userId);
                string safeUserId = (userId ?? string.Empty).Replace("'", "''");
                // The row is inserted with isActive 1, createdBy equal to the user id and both
                // update fields NULL. The same batch then selects last_insert_rowid(), so the new
                // row's id comes back as column rowId.
                string insertSQL = "INSERT  INTO tbl_siteList  (userId ,  siteList ,  isActive ,  createdDatetime ,  createdBy ,  updatedDatetime ,  updatedBy ) VALUES ('" + safeUserId + "', '" + Utilities.handleSingleQuotes(responseJson) + "', 1, '" + (dataTimeMiliSecond ?? string.Empty).Replace("'", "''") + "', '" + safeUserId + "', NULL, NULL);  select last_insert_rowid() as 'rowId'";
                var result = DataLayer.SQLiteCallbQuary(insertSQL);
                if (result != null && result.Rows.Count > 0)
                {
                    // The rowId text is parsed to int, so a new row with id 42 makes the method
                    // return 42; 0 means no row came back or an exception was caught.
                    success = int.Parse(result.Rows[0]["rowId"].ToString());
                }
                else
                {
                    success = 0;
                }
            }
            catch (Exception error)
            {
                //On Exception this log enter into the Local-Db, So here parameter is YES
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_SITE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
            }
            return success;
        }

        /// <summary>
        /// Delete Site Details
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static int DeleteSiteDetails(string userId)
        {
            int success = 0;
            try
            {
                string deleteSQL = "delete from tbl_siteList where userId='" + (userId ?? string.Empty).Replace("'", "''") + "'";
                // The method returns whatever SQLiteboolCallQuary reports for the delete, or 0
                // when building or running it throws.
                success = DataLayer.SQLiteboolCallQuary(deleteSQL);
            }
            catch (Exception error)
            {
                //On Exception this log enter into the Local-Db, So here parameter is YES
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_SITE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
            }
            return success;
        }

        /// <summary>
        /// Get Site Details
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static DataTable ReadSiteDetails(string userId)
        {
            DataTable siteDetails = new DataTable();
            try
            {
                string selectSQL = "select *  from tbl_siteList where userId = '" + (userId ?? string.Empty).Replace("'", "''") + "'";
                // The table from SQLiteCallbQuary replaces the empty default. If the query throws,
                // the empty table created above is returned, so callers get no rows in place of an
                // exception.
                siteDetails = DataLayer.SQLiteCallbQuary(selectSQL);
            }
            catch (Exception error)
            {
                //On Exception this log enter into the Local-Db, So here parameter is YES
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_SITE_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
            }
            return siteDetails;
        }
    }
}
