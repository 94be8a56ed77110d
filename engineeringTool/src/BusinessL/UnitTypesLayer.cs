/*
 * Reads and inserts unit type rows in the local SQLite table tbl_unitTypes, keyed by the creating
 * user. SQL text is built by concatenation, with single quotes doubled by SqlText. Both methods
 * log failures and return an empty DataTable instead of throwing.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Data;

namespace engineeringTool.BusinessL
{
    public static class UnitTypesLayer
    {
        public static DataTable GetUnitTypes(string userId)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = " select * from tbl_unitTypes where createdBy='" + SqlText(userId) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_UNIT_TYPE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());
            }
            return dataTable;
        }

        /// <summary>
        /// Sends an INSERT followed by a select of last_insert_rowid in one batch, so the returned
        /// table carries the new row's id in a "rowId" column. The timestamp is inserted unquoted.
        /// </summary>
        public static DataTable SaveUnitType(string unitJson, string userId)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string query = "";
                query += " INSERT INTO tbl_unitTypes ";
                query += " (unitJson ";
                query += " ,createdDatetime ";
                query += " ,createdBy )";
                query += " VALUES";
                query += " ('" + SqlText(unitJson) + "'";
                query += " ," + Utilities.GetCurrentDataTimeMilisecond() + "";
                query += " ,'" + SqlText(userId) + "');";
                query += " select last_insert_rowid() as 'rowId' ";
                dataTable = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_UNIT_TYPE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.StackTrace.ToString());
            }
            return dataTable;
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal; for example, O'Neil
        /// becomes O''Neil, and null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
