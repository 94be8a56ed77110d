/*
 * Builds SQL text by string concatenation and runs it through DataLayer. There are two inserts
 * that return the new row id, a read of all rows for a site, a read of the newest row for a site,
 * and a delete by site. The four-argument save first deletes the site's rows, so afterwards the
 * site holds just the row it inserts; the five-argument save only appends a row that includes
 * mappingData. On failure each method logs and returns what it held before the failing call: an
 * empty DataTable or a status of 0.
 */
using engineeringTool.Services;
using System;
using System.Data;
using engineeringTool.Models;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Reads and writes rows of tbl_melvobexMapping in the local SQLite database. Values are placed
    /// inside quoted SQL literals, so every text value must go through an escape step first.
    /// </summary>
    public static class LocalMappingLayer
    {
        /// <summary>
        ///  Save Mapping Data to Locally
        /// </summary>
        /// <returns></returns>
        public static DataTable SaveMappingLocalDatabase(string mappingData,string userId,string siteId,string description,string name)
        {
            // Returned unchanged when building or running the query throws, so a failed save gives
            // an empty table with no rowId column rather than null.
            DataTable dataTable = new DataTable();
            try
            {

                string queryStatement = "";
                queryStatement += " INSERT INTO tbl_melvobexMapping ";
                queryStatement += " (mappingData ";
                queryStatement += " ,createdDatetime ";
                queryStatement += " ,createdBy ";
                queryStatement += " ,description ";
                queryStatement += " ,name ";
                queryStatement += " ,siteId )";
                queryStatement += " VALUES";
                // mappingData is escaped by Utilities.handleSingleQuotes, while the other text
                // columns go through EscapeSqlValue.
                queryStatement += " ('" + Utilities.handleSingleQuotes(mappingData) + "'";
                queryStatement += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                queryStatement += " ,'" + EscapeSqlValue(userId) + "'";
                queryStatement += " ,'" + EscapeSqlValue(description) + "'";
                queryStatement += " ,'" + EscapeSqlValue(name) + "'";
                queryStatement += " ,'" + EscapeSqlValue(siteId) + "');";
                // Both statements are sent in one DataLayer call, so last_insert_rowid() reads the
                // id of the row just inserted on that connection. The id comes back as the single
                // column rowId of the returned table.
                queryStatement += " select last_insert_rowid() as 'rowId' ";
                dataTable = DataLayer.SQLiteCallbQuary(queryStatement);
                return dataTable;
            }
            catch(Exception err)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_MELVOBEX_MAPPING, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.StackTrace.ToString());
            }
            return dataTable;
        }


        /// <summary>
        /// read Mapping Data Locally 
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static DataTable ReadMappingData(string siteId)
        {
            DataTable dataTable = new DataTable();
            string queryStatement = string.Empty;
            try
            {
                queryStatement += " SELECT tbl_melvobexMapping.id ,tbl_melvobexMapping.mappingData ,tbl_melvobexMapping.containerAndTemplateObjectQuery";
                queryStatement += " ,tbl_melvobexMapping.siteId ,tbl_melvobexMapping.createdDatetime,tbl_melvobexMapping.createdBy, tbl_melvobexMapping.description, tbl_melvobexMapping.name";
                queryStatement += " FROM tbl_melvobexMapping ";
                // A null siteId escapes to null and concatenates as an empty string, so the filter
                // becomes siteId = '' rather than failing.
                queryStatement += " WHERE tbl_melvobexMapping.siteId = '" + EscapeSqlValue(siteId) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(queryStatement);
                return dataTable;
            }
            catch (Exception err)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.StackTrace.ToString());
            }
            return dataTable;
        }

        /// <summary>
        /// Delete Existing mapping from local database
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static int DeleteMappingData(string siteId)
        {
            // Stays 0 if the delete throws; otherwise it holds the status returned by
            // DataLayer.SQLiteCallbQuaryWithBoolStatus.
            int statementStatus = 0;
            string queryStatement = string.Empty;
            try
            {
                queryStatement += "delete from tbl_melvobexMapping where siteId = '" + EscapeSqlValue(siteId) + "'";
                statementStatus = DataLayer.SQLiteCallbQuaryWithBoolStatus(queryStatement);
            }
            catch (Exception err)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_MELVOBEX_MAPPING, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.StackTrace.ToString());
            }
            return statementStatus;
        }

        /// <summary>
        /// read last Mapping Data Locally 
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static DataTable ReadLastMappingData(string siteId)
        {
            DataTable dataTable = new DataTable();
            string queryStatement = string.Empty;
            try
            {
                queryStatement += " SELECT * FROM tbl_melvobexMapping ";
                // Sorting newest first by createdDatetime and cutting to one row gives a one-row
                // table for a site with saved mappings and an empty table otherwise.
                queryStatement += " WHERE tbl_melvobexMapping.siteId = '" + EscapeSqlValue(siteId) + "' ORDER BY createdDatetime DESC LIMIT 1";
                dataTable = DataLayer.SQLiteCallbQuary(queryStatement);
                return dataTable;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.StackTrace.ToString());
            }
            return dataTable;
        }

        /// <summary>
        /// Replaces the site's mapping rows with one new row whose insert has no mappingData
        /// column. The delete and the insert are separate calls, so if the insert throws, the
        /// earlier rows are already gone.
        /// </summary>
        public static DataTable SaveMappingLocalDatabase(string userId,string siteId,string description,string name)
        {
            DataTable dataTable = new DataTable();
            try
            {
                // The delete's status is ignored. A delete that throws is logged inside
                // DeleteMappingData, and the insert still runs.
                DeleteMappingData(siteId);
                string queryStatement = "";
                queryStatement += " INSERT INTO tbl_melvobexMapping ";
                queryStatement += " (createdDatetime ";
                queryStatement += " ,createdBy ";
                queryStatement += " ,description ";
                queryStatement += " ,name ";
                queryStatement += " ,siteId )";
                queryStatement += " VALUES";
                queryStatement += " ('" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                queryStatement += " ,'" + EscapeSqlValue(userId) + "'";
                queryStatement += " ,'" + EscapeSqlValue(description) + "'";
                queryStatement += " ,'" + EscapeSqlValue(name) + "'";
                queryStatement += " ,'" + EscapeSqlValue(siteId) + "');";
                queryStatement += " select last_insert_rowid() as 'rowId' ";
                dataTable = DataLayer.SQLiteCallbQuary(queryStatement);
                return dataTable;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message);
            }
            return dataTable;
        }

        /// <summary>
        /// Escape single quotes of a value placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value stays inside its literal: it's becomes it''s,
            // which SQLite reads back as it's. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
