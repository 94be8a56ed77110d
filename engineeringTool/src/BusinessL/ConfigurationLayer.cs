/*
 * Stores and reads the single server URL setting in the local table tbl_configurations.
 * SaveConfiguration empties the table and inserts one row in the same batch, so the table keeps at
 * most one row, and UpdateConfiguration rewrites that row's URL by id inside a transaction.
 * GetConfigurationURL and LoadServerUrl both take serverUrl from the first row and return an empty
 * string when there is no row or the read fails. They differ only in that LoadServerUrl writes its
 * errors to the plain log without the print log. ReadConfiguration returns the whole rows,
 * including their other columns.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Data;
using System.Data.SQLite;

namespace engineeringTool.BusinessL
{
    public static class ConfigurationLayer
    {
        /// <summary>
        /// This Function save configuration setting 
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static DataTable SaveConfiguration(string serverUrl, string userId)
        {
            // Returned as-is: on success it holds one row with a rowId column from
            // last_insert_rowid, and it stays empty if DataLayer fails.
            DataTable res = new DataTable();
            try
            {
                // Deleting every row before inserting keeps the table to one configuration, which
                // is why the getters below can read only the first row.
                string designquary = "delete from tbl_configurations;" +
                "  INSERT " +
                        "INTO tbl_configurations " +
                        "(serverUrl " +
                        ", createdDatetime, createdBy)";
                designquary += " VALUES " +
                            "(@serverUrl, @createdDatetime, @createdBy);";

                designquary += " select last_insert_rowid() as 'rowId'";
                res = DataLayer.SQLiteCallbQuary(designquary,
                    new SQLiteParameter("@serverUrl", serverUrl),
                    new SQLiteParameter("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond()),
                    new SQLiteParameter("@createdBy", userId));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONFIGURATION_SAVE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return res;
        }
        /// <summary>
        /// This Function update configuration setting 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="serverUrl"></param>
        /// <returns></returns>
        public static int UpdateConfiguration(string id, string serverUrl)
        {
            // 0 only when this method's own catch fires; the DataLayer call returns the
            // changed-row count, or -1 when it fails, so callers can tell a failure from an id
            // that matched no row.
            int res = 0;
            try
            {
                string designquary = "UPDATE " +
                        "tbl_configurations SET " +
                        "serverUrl = @serverUrl" +
                        " where id = @id";
                // Runs inside a DataLayer transaction, so the update is committed only if
                // ExecuteNonQuery succeeds.
                res = DataLayer.SQLiteCallbQuaryWithBoolStatus(designquary,
                    new SQLiteParameter("@serverUrl", serverUrl),
                    new SQLiteParameter("@id", id));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONFIGURATION_UPDATE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return res;
        }
        public static DataTable ReadConfiguration()
        {
            // Empty rather than null on failure; because SaveConfiguration keeps a single row,
            // this normally holds zero or one row.
            DataTable dr = new DataTable();
            try
            {
                //write a quary for select
                string designquary = "select * from " +
                "tbl_configurations";
                //Send Query to DB and Fetch result to List
                dr = DataLayer.SQLiteCallbQuary(designquary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONFIGURATION_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dr;
        }
        /// <summary>
        /// This function is calling for getting the configured server url
        /// </summary>
        /// <returns></returns>
        public static string GetConfigurationURL()
        {
            // An empty string stands both for no URL configured and for any read error.
            string url = string.Empty;
            try
            {
                //write a quary for select
                string designquary = "select * from " +
                "tbl_configurations";
                //Send Query to DB and Fetch result to List
                DataTable dr = DataLayer.SQLiteCallbQuary(designquary);
                if (dr != null)
                {
                    // Only the first row is used; SaveConfiguration's delete-then-insert keeps it
                    // the only one.
                    if (dr.Rows.Count > 0)
                    {
                        url = dr.Rows[0]["serverUrl"].ToString();
                    }
                    else
                    {
                        // An empty table means no URL has been saved yet, which is logged as
                        // information rather than as an error.
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.ConfigurationUrlUpdateString);
                    }
                }
                else
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.ConfigurationUrlLoadFailedString);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONFIGURATION_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return url;
        }
        /// <summary>
        /// This Function is calling for getting the configured server url
        /// </summary>
        /// <returns></returns>
        public static string LoadServerUrl()
        {
            // Same lookup as GetConfigurationURL, returning an empty string when no row exists or
            // the read fails.
            string url = string.Empty;
            try
            {
                //write a quary for select
                string designquary = "select * from " +
                "tbl_configurations";
                //Send Query to DB and Fetch result to List
                DataTable dr = DataLayer.SQLiteCallbQuary(designquary);
                if (dr != null)
                {
                    if (dr.Rows.Count > 0)
                    {
                        url = dr.Rows[0]["serverUrl"].ToString();
                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.ConfigurationUrlUpdateString);
                    }
                }
                else
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.ConfigurationUrlLoadFailedString);
                }
            }
            catch (Exception ex)
            {
                // Unlike GetConfigurationURL, errors here go only to the plain log line and not to
                // the print log.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return url;
        }
    }
}
