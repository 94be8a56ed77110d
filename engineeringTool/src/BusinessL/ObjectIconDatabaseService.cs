/*
 * Builds and runs SQLite statements for the tbl_objectIcon table through DataLayer, and is handed
 * out as one lazily created shared instance. BindObjectIconQuery only returns INSERT text ending
 * in a semicolon, so callers can join several statements and pass the batch to ExecuteBulkQuery.
 * GetAllObjectIcons reads every row, and CheckObjectIconExistInDatabase builds on it. Each method
 * logs exceptions through EtLogs and returns a fallback value (partial text, null, false or -1)
 * instead of throwing.
 */
using System;
using System.Data;
using engineeringTool.Models;

namespace engineeringTool.BusinessL
{
    public class ObjectIconDatabaseService
    {
        private static ObjectIconDatabaseService instance = null;

        /// <summary>
        /// The instance is created on the first call, and every later call returns the same object.
        /// </summary>
        public static ObjectIconDatabaseService GetInstance()
        {
            if (instance == null)
            {
                instance = new ObjectIconDatabaseService();
            }
            return instance;
        }

        /// <summary>
        ///[BindObjectIconQuery] will bind sql query 
        /// </summary>
        /// <returns></returns>      
        public string BindObjectIconQuery(string userId,string objectId,string name)
        {
            // If an exception occurs, the text built so far is returned, so the result can be an
            // incomplete statement.
            string responseSql = string.Empty;
            try
            {
                responseSql = "INSERT INTO tbl_objectIcon ";
                responseSql += " (userId";
                responseSql += " ,objectIconId";
                responseSql += " ,name";
                responseSql += " ,createdDatetime";
                responseSql += " ,createdBy)";
                responseSql += " VALUES";
                // userId and objectId have their single quotes doubled, so a'b is written as
                // 'a''b'. A null value becomes '' because concatenating null in C# yields empty
                // text.
                responseSql += " ('" + EscapeQuotes(userId) + "'";
                responseSql += " ,'" + EscapeQuotes(objectId) + "'";
                // The name goes through Utilities.handleSingleQuotes rather than EscapeQuotes.
                responseSql += " ,'" + Utilities.handleSingleQuotes(name) + "'";
                responseSql += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                // createdBy repeats the same escaped userId.
                responseSql += " ,'" + EscapeQuotes(userId) + "');";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

            }

            return responseSql;

        }

        private static string EscapeQuotes(string value)
        {
            // Null passes through unchanged, so the callers above decide how null is written.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        ///[GetAllObjectIcons] will retrive all ObjectIcons
        /// </summary>
        /// <returns></returns>      
        public DataTable GetAllObjectIcons()
        {
            DataTable resDt = null;

            try
            {
                string sql = "SELECT * FROM tbl_objectIcon";
               // If the query throws, resDt stays null. Callers must handle null as well as an
               // empty table.
               resDt = DataLayer.SQLiteCallbQuary(sql);               
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return resDt;
        }
        /// <summary>
        ///[CheckObjectIconExistInDatabase] will Check Exist Object Icon In Database
        /// </summary>
        /// <returns></returns>      
        public bool CheckObjectIconExistInDatabase()
        {
            DataTable resDt = GetAllObjectIcons();
            // Returns true only when at least one row exists. A null table from a failed read
            // counts as no icons.
            if (resDt != null && resDt.Rows.Count>0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///[ExecuteBulkQuery] will Execute Bulk Query
        /// </summary>
        /// <returns></returns>      
        public Int32  ExecuteBulkQuery(string bulkQuery)
        {
            Int32 resInt = -1;

            try
            {
                // Empty text returns -1 without calling DataLayer. A null bulkQuery throws here
                // and is logged, and the method also returns -1.
                if (bulkQuery.Length > 0)
                {
                    resInt = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return resInt;
        }
    }
}
