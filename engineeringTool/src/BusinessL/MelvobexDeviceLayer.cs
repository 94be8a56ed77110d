/*
 * Reads and writes device rows in the local SQLite table tbl_Sentinell, and sends device data to a
 * remote API. Each database method builds its SQL by joining quote-doubled values into the text.
 * It then passes that text to DataLayer.SQLiteCallbQuary, which returns a DataTable, or to
 * SQLiteCallbQuaryWithBoolStatus, which returns an int status. Most of the Design* methods only
 * return SQL text, so callers can join several statements and run them in one call through
 * ExecuteMelvobexDeviceQuery. Several updates also refresh createdDatetime in
 * tbl_melvobexDeviceMapping within the same batch. The server methods run on Task.Run and report
 * the outcome as a ResponseModel whose status is SUCCESS, FAILED or ERROR.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace engineeringTool.BusinessL
{
    public static class MelvobexDeviceLayer
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller because the class
        /// is static.
        /// </summary>
        static readonly MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, for example
        /// it's becomes it''s. A null stays null, and concatenating null into a C# string adds
        /// nothing, so a null argument reaches the SQL as ''.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one device row and, in the same batch, selects last_insert_rowid() under the
        /// alias rowId, so the returned table can hold the SQLite rowid of the new row. The column
        /// list and the VALUES list are built in the same order, so adding a column means adding
        /// its value at the matching place.
        /// </summary>
        public static DataTable SaveMelvobexDevice(string melvobexId, string sId, string melvobexClientId, string deviceName, string password, string ipAddress, string port, string serverUrl, string location, string description, string comment, string type, string companyId, string siteId, int isActive, string userId)
        {
            // Created up front so that a failure still returns an empty, non-null table rather
            // than null.
            DataTable dtMelvobex = new DataTable();
            try
            {
                string query = " INSERT INTO tbl_Sentinell ";
                query += " (sentinellId ";
                query += " ,sId ";
                query += " ,sentinellClientId ";
                query += " ,name ";
                query += " ,password ";
                query += " ,ipAddress ";
                query += " ,port ";
                query += " ,serverUrl ";
                query += " ,locations ";
                query += " ,description ";
                query += " ,comments ";
                query += " ,isActive ";
                query += " ,createdDatetime ";
                query += " ,createdBy ";
                query += " ,type ";
                query += " ,siteId ";
                query += " ,companyId )";
                query += " VALUES";
                // Identifier-like values go through the local EscapeQuotes, while free-text values
                // (name, password, location, description, comment) go through
                // Utilities.handleSingleQuotes.
                query = query + " ('" + EscapeQuotes(melvobexId) + "'";
                query = query + " ,'" + EscapeQuotes(sId) + "'";
                query = query + " ,'" + EscapeQuotes(melvobexClientId) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(deviceName) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(password) + "'";
                query = query + " ,'" + EscapeQuotes(ipAddress) + "'";
                query = query + " ,'" + EscapeQuotes(port) + "'";
                query = query + " ,'" + EscapeQuotes(serverUrl) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(location) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(description) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(comment) + "'";
                // Written without quotes, so the column receives a number, for example 1, not the
                // text '1'.
                query = query + " ," + isActive.ToString();
                // The creation time comes from Utilities.GetCurrentDataTimeMilisecond and is
                // written as a quoted literal.
                query = query + " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,'" + EscapeQuotes(userId) + "'";

                query = query + " ,'" + EscapeQuotes(type) + "'";

                // siteId is appended before companyId to match the column list, even though the
                // parameters are declared with companyId first.
                query = query + " ,'" + EscapeQuotes(siteId) + "'";
                query = query + " ,'" + EscapeQuotes(companyId) + "');";
                // The leading ';' on the previous value ends the INSERT, so this SELECT runs as a
                // second statement on the same connection.
                query += " select last_insert_rowid() as 'rowId' ";
                dtMelvobex = DataLayer.SQLiteCallbQuary(query);
            }

            catch (Exception ex)
            {
                // Two log lines are written: a print log carrying the fixed save-failure text, and
                // a trace line carrying the exception message.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtMelvobex;
        }

        /// <summary>
        /// Builds the same INSERT as SaveMelvobexDevice without running it or asking for
        /// last_insert_rowid. It ends with ';' so several can be joined and passed to
        /// ExecuteMelvobexDeviceQuery.
        /// </summary>
        public static string DesignSaveMelvobexDevice(string melvobexId, string sId, string melvobexClientId, string deviceName, string password, string ipAddress, string port, string serverUrl, string location, string description, string comment, string type, string companyId, string siteId, int status, string userId)
        {
            // Starts as string.Empty, so callers that join several results add nothing when
            // building fails before the first assignment.
            string query = string.Empty;
            try
            {
                query = " INSERT INTO tbl_Sentinell ";
                query += " (sentinellId ";
                query += " ,sId ";
                query += " ,sentinellClientId ";
                query += " ,name ";
                query += " ,password ";
                query += " ,ipAddress ";
                query += " ,port ";
                query += " ,serverUrl ";
                query += " ,locations ";
                query += " ,description ";
                query += " ,comments ";
                query += " ,isActive ";
                query += " ,createdDatetime ";
                query += " ,createdBy ";
                query += " ,type ";
                query += " ,siteId ";
                query += " ,companyId )";
                query += " VALUES";
                query = query + " ('" + EscapeQuotes(melvobexId) + "'";
                query = query + " ,'" + EscapeQuotes(sId) + "'";
                query = query + " ,'" + EscapeQuotes(melvobexClientId) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(deviceName) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(password) + "'";
                query = query + " ,'" + EscapeQuotes(ipAddress) + "'";
                query = query + " ,'" + EscapeQuotes(port) + "'";
                query = query + " ,'" + EscapeQuotes(serverUrl) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(location) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(description) + "'";
                query = query + " ,'" + Utilities.handleSingleQuotes(comment) + "'";
                // status fills the isActive column, unquoted, exactly as isActive does in
                // SaveMelvobexDevice.
                query = query + " ," + status.ToString();
                query = query + " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,'" + EscapeQuotes(userId) + "'";

                query = query + " ,'" + EscapeQuotes(type) + "'";
                                                                                                
                query = query + " ,'" + EscapeQuotes(siteId) + "'";
                // The closing ');' ends the statement, so the next joined INSERT can follow
                // directly in one bulk string.
                query = query + " ,'" + EscapeQuotes(companyId) + "');";
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return query;
        }
    
        /// <summary>
        /// Updates the editable fields of the row whose sentinellClientId matches, then refreshes
        /// createdDatetime on mapping rows whose melvobexId equals the same id. Both statements go
        /// in one call. The result is DataLayer's int status, or 0 when an exception is caught
        /// here.
        /// </summary>
        public static int UpdateMelvobexDevice(string melvobexClientId, string deviceName, string ipAddress, string port, string serverUrl, string location, string description, string comment, int isActive, string userId)
        {
            int result = 0;
            try
            {
                string query = " UPDATE tbl_Sentinell ";
                query = query + "set name ='" + Utilities.handleSingleQuotes(deviceName) + "'";
                query = query + " ,ipAddress ='" + EscapeQuotes(ipAddress) + "'";
                query = query + " ,port ='" + EscapeQuotes(port) + "'";
                query = query + " ,serverUrl ='" + EscapeQuotes(serverUrl) + "'";
                query = query + " ,locations ='" + Utilities.handleSingleQuotes(location) + "'";
                query = query + " ,description='" + Utilities.handleSingleQuotes(description) + "'";
                query = query + " ,comments ='" + Utilities.handleSingleQuotes(comment) + "'";
                query = query + " ,isActive =" + isActive.ToString();
                // updatedDatetime and updatedBy are set on every call, even when no other field
                // value changes.
                query = query + " ,updatedDatetime= '" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,updatedBy ='" + EscapeQuotes(userId) + "'";

                query = query + " where  sentinellClientId='" + EscapeQuotes(melvobexClientId) + "';";
                // The first statement ends with ';' on the line above, so this mapping UPDATE runs
                // as a second statement in the same batch.
                query = query + " UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond();
                query = query + " WHERE  tbl_melvobexDeviceMapping.melvobexId='" + EscapeQuotes(melvobexClientId) + "';";

                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Builds the UPDATE text without running it. Unlike UpdateMelvobexDevice, it also rewrites
        /// sentinellId and sId, and it leaves the mapping table alone.
        /// </summary>
        public static string DesignUpdateMelvobexDevice(string melvobexClientId, string melvobexId, string sid, string deviceName, string ipAddress, string port, string serverUrl, string location, string description, string comment, int status, string userId)
        {
            string query = string.Empty;
            try
            {
                query = " UPDATE tbl_Sentinell ";
                query = query + "  set name ='" + Utilities.handleSingleQuotes(deviceName) + "'";
                query = query + " ,sentinellId ='" + EscapeQuotes(melvobexId) + "'";
                query = query + " ,sId ='" + EscapeQuotes(sid) + "'";

                query = query + " ,ipAddress ='" + EscapeQuotes(ipAddress) + "'";
                query = query + " ,port ='" + EscapeQuotes(port) + "'";
                query = query + " ,serverUrl ='" + EscapeQuotes(serverUrl) + "'";
                query = query + " ,locations ='" + Utilities.handleSingleQuotes(location) + "'";
                query = query + " ,description='" + Utilities.handleSingleQuotes(description) + "'";
                query = query + " ,comments ='" + Utilities.handleSingleQuotes(comment) + "'";
                query = query + " ,isActive =" + status.ToString();
                query = query + " ,updatedDatetime= '" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,updatedBy ='" + EscapeQuotes(userId) + "'";
                // Ends with ';' so several built updates can be joined and passed to
                // ExecuteMelvobexDeviceQuery.
                query = query + " where  sentinellClientId='" + EscapeQuotes(melvobexClientId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());

            }
            return query;
        }
    
        /// <summary>
        /// Builds the same UPDATE as the overload above and also writes siteId. Overload resolution
        /// picks this one only when the extra siteId string is passed before userId.
        /// </summary>
        public static string DesignUpdateMelvobexDevice(string melvobexClientId, string melvobexId, string sid, string deviceName, string ipAddress, string port, string serverUrl, string location, string description, string comment, int status, string siteId, string userId)
        {
            string query = string.Empty;
            try
            {
                query = " UPDATE tbl_Sentinell ";
                query = query + " set name ='" + Utilities.handleSingleQuotes(deviceName) + "'";
                query = query + " ,sentinellId ='" + EscapeQuotes(melvobexId) + "'";
                query = query + " ,sId ='" + EscapeQuotes(sid) + "'";

                query = query + " ,ipAddress ='" + EscapeQuotes(ipAddress) + "'";
                query = query + " ,port ='" + EscapeQuotes(port) + "'";
                query = query + " ,serverUrl ='" + EscapeQuotes(serverUrl) + "'";
                query = query + " ,locations ='" + Utilities.handleSingleQuotes(location) + "'";
                query = query + " ,description='" + Utilities.handleSingleQuotes(description) + "'";
                query = query + " ,comments ='" + Utilities.handleSingleQuotes(comment) + "'";
                query = query + " ,isActive =" + status.ToString();
                // siteId is set alongside the other fields, so a single statement can move the row
                // to another site.
                query = query + " ,siteId ='" + EscapeQuotes(siteId) + "'";
                query = query + " ,updatedDatetime= '" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,updatedBy ='" + EscapeQuotes(userId) + "'";
                query = query + " where  sentinellClientId='" + EscapeQuotes(melvobexClientId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());

            }
            return query;
        }
    
        /// <summary>
        /// Sets password and isActive for the matching device, stamps updatedDatetime and
        /// updatedBy, and refreshes the mapping row's createdDatetime in the same batch. Returns
        /// DataLayer's int status, or 0 when an exception is caught here.
        /// </summary>
        public static int UpdateMelvobexDevice(string melvobexClientId, string password, int isActive, string userId)
        {
            int result = 0;
            try
            {
                string query = " UPDATE tbl_Sentinell ";
                query = query + " set password ='" + EscapeQuotes(password) + "'";
                query = query + " ,isActive =" + isActive.ToString();
                query = query + " ,updatedDatetime= '" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,updatedBy ='" + EscapeQuotes(userId) + "'";

                // The id passed in goes through Utilities.GetBAIDFromUserId, and the result is
                // compared with both sentinellClientId and sId, so the caller may supply either
                // form.
                query = query + " WHERE  sentinellClientId='" + EscapeQuotes(Utilities.GetBAIDFromUserId(melvobexClientId)) + "'  OR sId='" + EscapeQuotes(Utilities.GetBAIDFromUserId(melvobexClientId)) + "';";
                query = query + " UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond();
                // In SQLite a scalar subquery used with = yields only its first row. If several
                // tbl_Sentinell rows match, only one sentinellClientId is compared; if none match,
                // the subquery is NULL and no mapping row is updated.
                query = query + " WHERE  tbl_melvobexDeviceMapping.melvobexId"
                    +"=(SELECT tbl_Sentinell.sentinellClientId"
                    +" FROM tbl_Sentinell WHERE tbl_Sentinell."
                    +"sentinellClientId='" + EscapeQuotes(melvobexClientId) + "' "
                    +" OR tbl_Sentinell.sId='"
                    + EscapeQuotes(melvobexClientId) + "');";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }


        /// <summary>
        /// Searches an already loaded table in memory, with no database call. DataTable.Select also
        /// treats a doubled quote as one quote inside a literal, so EscapeQuotes is valid here too.
        /// Returns false for a null or empty table, for no match, and when Select throws, for
        /// example when the table has no sentinellClientId column.
        /// </summary>
        public static bool CheckDeviceInDataTable(DataTable dtDevices, string melvobexClientId)
        {
            try
            {
                if (dtDevices != null && dtDevices.Rows.Count > 0)
                {
                    DataRow[] dtCheck = dtDevices.Select("sentinellClientId='" + EscapeQuotes(melvobexClientId) + "'");
                    if (dtCheck != null && dtCheck.Length > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return false;
        }
    
        /// <summary>
        /// Returns every column of every device row for one company, or an empty table if the query
        /// throws.
        /// </summary>
        public static DataTable GetMelvobexDevice(string companyId)
        {
            DataTable dtDevices = new DataTable();
            try
            {
                string query = " Select * from tbl_Sentinell";
                query = query + " where companyId='" + EscapeQuotes(companyId) + "'";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }
    
        /// <summary>
        /// Narrows to one client id within one site. The result can still hold more than one row,
        /// because this method does not check for uniqueness.
        /// </summary>
        public static DataTable GetMelvobexDeviceBySiteIdAndClientId(string siteId, string deviceClientId)
        {
            DataTable dtDevices = new DataTable();
            try
            {
                string query = " Select * from tbl_Sentinell where sentinellClientId='";
                query = query + EscapeQuotes(deviceClientId) + "' and "
                    + "siteId = '" + EscapeQuotes(siteId) + "'";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }
        /// <summary>
        /// Takes a single id. Only space characters are trimmed, the value is passed through
        /// Utilities.GetBAIDFromUserId, and it is matched against either sId or sentinellClientId.
        /// A null argument makes Trim throw; that is caught here, logged, and the empty table is
        /// returned.
        /// </summary>
        public static DataTable GetMelvobexDeviceBySiteIdAndDeviceId(string sentinellClientId)
        {
            DataTable dtDevices = new DataTable();
            try
            {
                string query = " Select * from tbl_Sentinell where (sId='" + EscapeQuotes(Utilities.GetBAIDFromUserId(sentinellClientId.Trim(' '))) + "'";
                query = query + " OR  sentinellClientId='" + EscapeQuotes(Utilities.GetBAIDFromUserId(sentinellClientId.Trim(' '))) + "');";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }
        /// <summary>
        /// All three of companyId, siteId and sentinellClientId must match for a row to be
        /// returned.
        /// </summary>
        public static DataTable GetMelvobexDeviceBySiteIdAndDeviceIdAndCompanyId(string siteId, string companyId, string sentinellClientId)
        {
            DataTable dtDevices = new DataTable();
            try
            {
                string query = " Select * from tbl_Sentinell";
                query = query + " where companyId='" + EscapeQuotes(companyId) + "' and "
                    + "siteId = '" + EscapeQuotes(siteId) + "' and sentinellClientId='"+EscapeQuotes(sentinellClientId)+"'";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }
    
        /// <summary>
        /// isActive arrives as a string and is inserted unquoted, so it must already be numeric
        /// text such as "1"; an empty string leaves nothing after '=' and the statement will not
        /// parse. Both the device update and the mapping refresh are limited to the given siteId.
        /// </summary>
        public static int UpdateMelvobexDevicePassword(string melvobexClientId, string password, string isActive, string userId,string siteId)
        {
            int result = 0;
            try
            {
                string query = " UPDATE tbl_Sentinell ";
                query = query + "  SET password ='" + EscapeQuotes(password) + "'";
                query = query + " ,isActive =" + isActive + "";
                query = query + " ,updatedDatetime= '" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,updatedBy ='" + EscapeQuotes(userId) + "'";
                query = query + "  WHERE  (sentinellClientId='" + EscapeQuotes(melvobexClientId) + "'  OR sId='" + EscapeQuotes(melvobexClientId) + "') AND siteId='" + EscapeQuotes(siteId) + "';";
                query = query + "  UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() ;
                // The subquery picks the device by either id within the site, and the outer AND
                // also limits the mapping rows to that site. The same first-row rule for a scalar
                // subquery applies.
                query = query + "  WHERE  tbl_melvobexDeviceMapping.melvobexId=(SELECT tbl_Sentinell.sentinellClientId FROM tbl_Sentinell";
                query = query + "  WHERE (tbl_Sentinell.sentinellClientId='" + EscapeQuotes(melvobexClientId) + "'  OR tbl_Sentinell.sId='" + EscapeQuotes(melvobexClientId) + "') AND tbl_Sentinell.siteId='" + EscapeQuotes(siteId) + "')";
                query = query + "  AND tbl_melvobexDeviceMapping.siteId = '" + EscapeQuotes(siteId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }
    
        /// <summary>
        /// Runs two UPDATEs in order. The first blanks port, ipAddress, serverUrl and macAddress on
        /// every row that holds this macAddress. The second writes the new values into the row with
        /// the given sentinellClientId. Afterwards only that row carries the MAC, unless another
        /// write intervenes. Reversing the order would let the first statement wipe the values just
        /// written; a row that already held the MAC is blanked and then rewritten.
        /// </summary>
        public static int UpdateMelvobexDevice(string melvobexClientId, string ipAddress, string port, string macAddress, string serverUrl, string password, int isActive, string userId)
        {
            int result = 0;
            try
            {
                string query = " UPDATE tbl_Sentinell ";
                query = query + "  set port =''";
                query = query + "  ,ipAddress =''";
                query = query + "  ,serverUrl =''";
                query = query + "  ,macAddress =''";
                // Matches on macAddress alone, across all sites and companies in the table.
                query = query + "  WHERE macAddress ='" + EscapeQuotes(macAddress) + "';";
                query = query + "  UPDATE tbl_Sentinell ";
                query = query + "  set ipAddress ='" + EscapeQuotes(ipAddress) + "'";
                query = query + " ,port ='" + EscapeQuotes(port) + "'";
                query = query + " ,password ='" + EscapeQuotes(password) + "'";
                query = query + " ,serverUrl ='" + EscapeQuotes(serverUrl) + "'";
                query = query + " ,macAddress ='" + EscapeQuotes(macAddress) + "'";
                query = query + " ,isActive =" + isActive.ToString();
                query = query + " ,updatedDatetime= '" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,updatedBy ='" + EscapeQuotes(userId) + "'";
                query = query + "  WHERE  sentinellClientId='" + EscapeQuotes(melvobexClientId) + "';";
                // The mapping refresh resolves the device through the same either-id subquery used
                // elsewhere and runs in the same batch.
                query = query + "  UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE  tbl_melvobexDeviceMapping.melvobexId=(SELECT tbl_Sentinell.sentinellClientId FROM tbl_Sentinell WHERE tbl_Sentinell.sentinellClientId='" + EscapeQuotes(melvobexClientId) + "'  OR tbl_Sentinell.sId='" + EscapeQuotes(melvobexClientId) + "');";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }
    
        /// <summary>
        /// Only the first step of the overload above: releases the given macAddress from whichever
        /// rows hold it, without assigning it to another row.
        /// </summary>
        public static int UpdateMelvobexDevice(string macAddress)
        {
            int result = 0;
            // This local is created but never read.
            DataTable dtMelvobex = new DataTable();
            try
            {
                string query = " UPDATE tbl_Sentinell ";
                query = query + "  set port =''";
                query = query + " ,ipAddress =''";
                query = query + " ,serverUrl =''";
                query = query + " ,macAddress =''";
                query = query + "  where macAddress ='" + EscapeQuotes(macAddress) + "' ;";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Returns only name, sentinellid, sentinellClientId and sId for rows with type 2 in the
        /// site. On an exception it returns null, not an empty table, so callers must check for
        /// null.
        /// </summary>
        public static DataTable GetMivonoDevices(string siteId)
        {
            DataTable dtDevices = null;
            try
            {
                string query = "select name,sentinellid ,sentinellClientId ,sId from tbl_sentinell where type = 2"
                    + " and siteId='" + EscapeQuotes(siteId) + "'";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_MIVONO_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }

    
        /// <summary>
        /// Same shape as GetMivonoDevices but filters type 1, and it also returns null when an
        /// exception is caught.
        /// </summary>
        public static DataTable GetMelvobexDevices(string siteId)
        {
            DataTable dtDevices = null;
            try
            {
                string query = "select name,sentinellid,sentinellClientId ,sId from tbl_sentinell where type = 1"
                    + " and siteId='" + EscapeQuotes(siteId) + "'";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }

        /// <summary>
        /// Moves the row with the given sentinellClientId to another siteId. Returns DataLayer's
        /// int status, or 0 on an exception.
        /// </summary>
        public static int UpdateDeviceSiteID(string siteId, string deviceClientId)
        {
            int result = 0;
            DataTable dtMelvobex = new DataTable();
            try
            {
                string query = " UPDATE tbl_Sentinell ";
                query = query + "  set siteId ='" + EscapeQuotes(siteId) + "'";
                query = query + "  where sentinellClientId='" + EscapeQuotes(deviceClientId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }
    
        /// <summary>
        /// Has no WHERE clause, so every row in tbl_Sentinell is removed, for all sites and
        /// companies. tbl_melvobexDeviceMapping is not touched.
        /// </summary>
        public static int DeleteDevice()
        {
            int result = 0;
            DataTable dtMelvobex = new DataTable();
            try
            {
                string query = "delete from tbl_Sentinell;";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_MELVOBEX_DEVICE_DETAIL_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Runs the POST on a thread-pool thread and returns the task at once. A 200-style body is
        /// read as follows: a header status of SUCCESS gives SUCCESS with the server's message; a
        /// header carrying an error gives FAILED with that error's message; any other parsed body
        /// gives FAILED with the unknown-response text; a body that fails to deserialize gives
        /// ERROR; a null or empty body gives ERROR with the no-response text.
        /// </summary>
        public static Task<ResponseModel> DeviceSaveOnServer(string clientDeviceId , string name,string companyId,
         string deviceType, string description,string comment, string api)
        {
            return Task.Run(()=> {
                ResponseModel response = new ResponseModel();
                DeviceRequestModel devicesRequestModel = new DeviceRequestModel();
                // Each call builds a fresh GUID as the requestId, so repeated calls never share
                // one.
                devicesRequestModel.requestHeader = new RequestHeader() { requestId = System.Guid.NewGuid().ToString() };
                devicesRequestModel.deviceClientId = clientDeviceId;
                devicesRequestModel.name = name;
                devicesRequestModel.companyId = companyId;
                devicesRequestModel.deviceType = deviceType;
                devicesRequestModel.comment = comment;
                devicesRequestModel.description = description;
                // This call sits outside the try block, so an exception from PostAPI or from JSON
                // conversion is not turned into a ResponseModel; it surfaces through the returned
                // task instead.
                string apiResult = APICallingMethod.PostAPI(Utilities.JsonObjectToString(devicesRequestModel),
                api, UserDetail.GetUserToken());
                if (apiResult != null && apiResult.Length > 0)
                {
                    try
                    {
                        DeviceResponseModel getMapJsonClass =
                            Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceResponseModel>(apiResult);
                        if (getMapJsonClass != null && getMapJsonClass.responseHeader != null
                            && getMapJsonClass.responseHeader.status == NormalStatus.SUCCESS.ToString())
                        {
                            response.status = NormalStatus.SUCCESS.ToString();
                            response.message = getMapJsonClass.responseHeader.message;
                        }
                        else if (getMapJsonClass != null && getMapJsonClass.responseHeader != null
                        && getMapJsonClass.responseHeader.error != null)
                        {
                            response.status = NormalStatus.FAILED.ToString();
                            response.message = getMapJsonClass.responseHeader.error.message;
                        }
                        else
                        {
                            response.status = NormalStatus.FAILED.ToString();
                            response.message = UserMessages.UnknowResponseFromServer;
                        }
                    }
                    catch (Exception ex)
                    {
                        response.status = NormalStatus.ERROR.ToString();
                        response.message = UserMessages.InvaildResponseFromServerString;
                    }
                }
                else
                {
                    response.status = NormalStatus.ERROR.ToString();
                    response.message = UserMessages.NoResponseFromServerString;
                }
                return response;
            });
        }
    
        /// <summary>
        /// Same request body and same reply mapping as DeviceSaveOnServer, but it sends the body
        /// with PutAPI.
        /// </summary>
        public static Task<ResponseModel> DeviceUpdateOnServer(string clientDeviceId, string name, string companyId,
         string deviceType, string description, string comment, string api)
        {
            return Task.Run(() => {
                ResponseModel response = new ResponseModel();
                DeviceRequestModel devicesRequestModel = new DeviceRequestModel();
                devicesRequestModel.requestHeader = new RequestHeader() { requestId = System.Guid.NewGuid().ToString() };
                devicesRequestModel.deviceClientId = clientDeviceId;
                devicesRequestModel.name = name;
                devicesRequestModel.companyId = companyId;
                devicesRequestModel.deviceType = deviceType;
                devicesRequestModel.comment = comment;
                devicesRequestModel.description = description;
                // As in DeviceSaveOnServer, an exception thrown here is not caught inside the
                // task.
                string apiResult = APICallingMethod.PutAPI(Utilities.JsonObjectToString(devicesRequestModel),
                api, UserDetail.GetUserToken());
                if (apiResult != null && apiResult.Length > 0)
                {
                    try
                    {
                        DeviceResponseModel getMapJsonClass =
                            Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceResponseModel>(apiResult);
                        if (getMapJsonClass != null && getMapJsonClass.responseHeader != null
                            && getMapJsonClass.responseHeader.status == NormalStatus.SUCCESS.ToString())
                        {
                            response.status = NormalStatus.SUCCESS.ToString();
                            response.message = getMapJsonClass.responseHeader.message;
                        }
                        else if (getMapJsonClass != null && getMapJsonClass.responseHeader != null
                        && getMapJsonClass.responseHeader.error != null)
                        {
                            response.status = NormalStatus.FAILED.ToString();
                            response.message = getMapJsonClass.responseHeader.error.message;
                        }
                        else
                        {
                            response.status = NormalStatus.FAILED.ToString();
                            response.message = UserMessages.UnknowResponseFromServer;
                        }
                    }
                    catch (Exception ex)
                    {
                        response.status = NormalStatus.ERROR.ToString();
                        response.message = UserMessages.InvaildResponseFromServerString;
                    }
                }
                else
                {
                    response.status = NormalStatus.ERROR.ToString();
                    response.message = UserMessages.NoResponseFromServerString;
                }
                return response;
            });
        }
    
        /// <summary>
        /// Issues a GET for the site's device list with the caller's token on a thread-pool thread.
        /// </summary>
        public static Task<ResponseModel> GetDeviceFromServer(string siteId, string token)
        {
            return Task.Run(()=> {
                ResponseModel response = new ResponseModel();
                // Despite its name, api holds the response text returned by the GET, not a URL.
                string api = APICallingMethod.GetAPI(APIurl.DeviceListAPI(siteId),token);
                string responseString = string.Empty;
                if (api != null && api.Length > 0)
                {
                    try
                    {
                        response.status = NormalStatus.FAILED.ToString();
                        response.message = UserMessages.UnknowResponseFromServer;
                    }
                    catch (Exception ex)
                    {
                        response.status = NormalStatus.ERROR.ToString();
                        response.message = UserMessages.InvaildResponseFromServerString;
                    }
                }
                else
                {
                    // A null or empty reply is reported as ERROR with the no-response text.
                    response.status = NormalStatus.ERROR.ToString();
                    response.message = UserMessages.NoResponseFromServerString;
                }
                return response;
            });
        }
    
        /// <summary>
        /// Checks connectivity first and, when it is unavailable, returns ERROR with the
        /// no-internet text without contacting the server. This method uses the token passed in,
        /// not UserDetail.GetUserToken.
        /// </summary>
        public static Task<ResponseModel> UpdateDevicePassword(string siteId, string deviceClientId, string password, string token)
        {
            return Task.Run(()=> {
                ResponseModel responseModel = new ResponseModel();
                if (Utilities.CheckInternetConnectivity())
                {
                    DeviceUpdatePasswordModel devicePasswordRequestModel = new DeviceUpdatePasswordModel();
                    devicePasswordRequestModel.requestHeader = new RequestHeader() { requestId = System.Guid.NewGuid().ToString() };
                    devicePasswordRequestModel.deviceClientId = deviceClientId;
                    devicePasswordRequestModel.password = password;
                    devicePasswordRequestModel.siteId = siteId;
                    string apiResult = APICallingMethod.PutAPI(Utilities.JsonObjectToString(devicePasswordRequestModel),
                    APIurl.DevicePasswordUpdateAPI(), token);
                    if (apiResult != null && apiResult.Length > 0)
                    {
                        try
                        {
                            DeviceResponseModel removeDeviceResponseModel =
                                Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceResponseModel>(apiResult);
                            if (removeDeviceResponseModel != null && removeDeviceResponseModel.responseHeader != null && removeDeviceResponseModel.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                responseModel.status = NormalStatus.SUCCESS.ToString();
                                responseModel.message = removeDeviceResponseModel.responseHeader.message;
                            }
                            else
                            {
                                // Unlike DeviceSaveOnServer, an error carried in the response
                                // header is not surfaced; every parsed non-success reply gives the
                                // generic unknown-response text.
                                responseModel.status = NormalStatus.FAILED.ToString();
                                responseModel.message = UserMessages.UnknowResponseFromServer;
                            }
                        }
                        catch (Exception ex)
                        {
                            responseModel.status = NormalStatus.ERROR.ToString();
                            responseModel.message = UserMessages.InvaildResponseFromServerString;
                        }
                    }
                    else
                    {
                        responseModel.status = NormalStatus.ERROR.ToString();
                        responseModel.message = UserMessages.NoResponseFromServerString;
                    }
                }
                else
                {
                    responseModel.status = NormalStatus.ERROR.ToString();
                    responseModel.message = UserMessages.InternetConnectionNotAvailableString;
                }
                return responseModel;
            });
        }

        /// <summary>
        /// Overload that filters by both companyId and siteId. On failure it writes only the trace
        /// log line, not the print log, and returns an empty table.
        /// </summary>
        public static DataTable GetMelvobexDevice(string siteId, string companyId)
        {
            DataTable dtDevices = new DataTable();
            try
            {
                string query = " Select * from tbl_Sentinell";
                query = query + " where companyId='" + EscapeQuotes(companyId) + "' and "
                    + "siteId = '" + EscapeQuotes(siteId) + "'";
                dtDevices = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dtDevices;
        }

        /// <summary>
        /// Writes the server-side sentinellId and sId onto the local row found by its client id.
        /// Returns -1 if an exception is caught, unlike the UpdateMelvobexDevice overloads, which
        /// start from 0.
        /// </summary>
        public static int UpdateDeviceBaIdAndId(string deviceId, string deviceBAID, string deviceClientId)
        {
            int result = -1;
            try
            {
                string query = " UPDATE tbl_Sentinell";
                query += " SET sentinellId='" + EscapeQuotes(deviceId) + "',";
                query += " sId ='" + EscapeQuotes(deviceBAID) + "'";
                query += " WHERE sentinellClientId='" + EscapeQuotes(deviceClientId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return result;
        }
    
        /// <summary>
        /// Changes only the password. Unlike UpdateMelvobexDevicePassword, it leaves isActive,
        /// updatedDatetime, updatedBy and the mapping row as they were.
        /// </summary>
        public static int UpdateDevicePassword(string deviceClientId, string password, string siteId)
        {
            // -1 is returned unchanged when an exception is caught before DataLayer answers.
            int result = -1;
            try
            {
                string query = " UPDATE tbl_Sentinell";
                query += " SET password='" + EscapeQuotes(password) + "'";
                query += " WHERE (sentinellClientId='" + EscapeQuotes(deviceClientId) + "'";
                query += " OR  sId ='" + EscapeQuotes(deviceClientId) + "') AND siteId='" + EscapeQuotes(siteId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return result;
        }
    
    
        /// <summary>
        /// The id may be either the sentinellClientId or the sId, and the search is limited to one
        /// site. Returns null, not an empty table, when the query throws.
        /// </summary>
        public static DataTable GetDeviceDetailByDeviceClientId(string deviceClientId, string siteId)
        {
            DataTable dtDevice = null;
            try
            {
                string query = "SELECT * FROM  tbl_Sentinell";
                query += " WHERE (sentinellClientId='" + EscapeQuotes(deviceClientId) + "'";
                query += " OR sId='" + EscapeQuotes(deviceClientId) + "') AND siteId='"+EscapeQuotes(siteId)+"';";
                dtDevice = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dtDevice;
        }
    
        /// <summary>
        /// Resolves either form of id to the row's sentinellClientId. For example, an sId of X
        /// whose row has a sentinellClientId of Y returns Y. When several rows match, the first row
        /// is used; when none match or the query failed, string.Empty is returned.
        /// </summary>
        public static string GetMelvobexDeviceId(string deviceClientId, string siteId)
        {
            DataTable dtDevice = GetDeviceDetailByDeviceClientId(deviceClientId, siteId);
            if (dtDevice != null && dtDevice.Rows.Count > 0)
            {
                return dtDevice.Rows[0]["sentinellClientId"].ToString();
            }
            return string.Empty;
        }
    
        /// <summary>
        /// Deletes the site's rows whose sentinellId is non-empty and keeps rows where it is ''. In
        /// SQL, NULL != '' evaluates to NULL, so rows with a NULL sentinellId are also kept.
        /// </summary>
        public static int DeleteMelvobexDevice(string siteId)
        {
            int result = -1;
            try
            {
                string query = " DELETE FROM tbl_Sentinell";
                query += " WHERE siteId='" + EscapeQuotes(siteId) + "' AND sentinellId !='' ";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return result;
        }
    
        /// <summary>
        /// Returns DELETE text for one client id without running it. No trailing ';' is added, so a
        /// caller joining several of these must insert separators.
        /// </summary>
        public static string DesignDeleteMelvobexDeviceByClientId(string melvobexDeviceClientId)
        {
            string query = string.Empty;
            try
            {
                query += " DELETE FROM tbl_Sentinell";
                query += " WHERE sentinellClientId='" + EscapeQuotes(melvobexDeviceClientId) + "'";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());

            }
            return query;
        }
    
        /// <summary>
        /// Unlike the other Design methods, this one runs the DELETE at once, matching on
        /// sentinellId, and returns DataLayer's int status, or -1 on an exception.
        /// </summary>
        public static int DesignDeleteMelvobexDeviceByMongoId(string melvobexDeviceId)
        {
            int result = -1;
            try
            {
                string query = " DELETE FROM tbl_Sentinell";
                query += " WHERE sentinellId='" + EscapeQuotes(melvobexDeviceId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());

            }
            return result;
        }
    
        /// <summary>
        /// An empty string returns -1 without touching the database. A null string throws on
        /// Length; that is caught and logged, and -1 is returned.
        /// </summary>
        public static int ExecuteMelvobexDeviceQuery(string bulkQuery)
        {
            int result = -1;
            try
            {
                if (bulkQuery.Length > 0)
                {
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());

            }
            return result;
        }
    
        /// <summary>
        /// Returns false at once when offline. Reads the stored time of the last DEVICE call for
        /// this user and site. When no time is stored, it awaits GetDeviceFromServer and returns
        /// true. Otherwise it asks the server for devices changed between that time and now, then
        /// records the new call time and applies each non-empty change list. The task's value is
        /// whether the summed statuses end above zero.
        /// </summary>
        public static Task<bool> GetModifiedDevicesFromServer(string userId, string siteId, string companyId, string token)
        {
            return Task.Run(async () =>
            {
                string insertUpdateQuery = string.Empty;
                string deleteQuery = string.Empty;
                // result starts at -1, and each batch run below adds its status to it.
                int result = -1;
                if (Utilities.CheckInternetConnectivity())
                {
                    string ApilastTimeStamp = APIActionCalling.GetLastDateOfAPICall(APIType.DEVICE.ToString(), userId, UserDetail.GetSiteId());
                    if (ApilastTimeStamp.Length > 0)
                    {
                        string apiResponse = APICallingMethod.GetAPI(APIurl.GetDeviceBySiteIdAndFromDateAndToDate
                        (siteId.ToString(), ApilastTimeStamp, Utilities.GetCurrentDataTimeMilisecond()), token);
                        ModifiedDeviceRoot modifiedDeviceRoot = null;
                        try
                        {
                            // A response that fails to deserialize is logged, and
                            // modifiedDeviceRoot stays null, which leads to the final return of
                            // false.
                            modifiedDeviceRoot = Newtonsoft.Json.JsonConvert.DeserializeObject<ModifiedDeviceRoot>(apiResponse);
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }
                        DataTable dtAllDevices = GetMelvobexDevice(companyId);
                        if (modifiedDeviceRoot != null)
                        {
                            if ((modifiedDeviceRoot.deletedDevices != null && modifiedDeviceRoot.deletedDevices.Count > 0)
                            || (modifiedDeviceRoot.newDevices != null && modifiedDeviceRoot.newDevices.Count > 0)
                            || (modifiedDeviceRoot.modifiedDevices != null && modifiedDeviceRoot.modifiedDevices.Count > 0))
                            {
                                // The call time is saved before any local change is applied, and
                                // only when at least one of the three lists has entries. An empty
                                // reply leaves the stored time unchanged.
                                APIActionCalling.SaveAPICall(APIType.DEVICE.ToString(), userId, UserDetail.GetSiteId());
                            }
                            if (modifiedDeviceRoot.newDevices != null && modifiedDeviceRoot.newDevices.Count > 0)
                            {
                                foreach (BsmDevice newDevicesItem in modifiedDeviceRoot.newDevices)
                                {
                                }
                                result += ExecuteMelvobexDeviceQuery(insertUpdateQuery);
                            }
                            if (modifiedDeviceRoot.modifiedDevices != null && modifiedDeviceRoot.modifiedDevices.Count > 0)
                            {
                                foreach (BsmDevice modifiedDevicesItem in modifiedDeviceRoot.modifiedDevices)
                                {
                                }
                                result += ExecuteMelvobexDeviceQuery(insertUpdateQuery);
                            }
                            if (modifiedDeviceRoot.deletedDevices != null && modifiedDeviceRoot.deletedDevices.Count > 0)
                            {
                                foreach (DeletedDevice deletedDevicesItem in modifiedDeviceRoot.deletedDevices)
                                {
                                    // Each DesignDeleteMelvobexDeviceByMongoId call runs its
                                    // DELETE immediately, so deleted devices are removed one by
                                    // one as the loop proceeds.
                                    deleteQuery = deleteQuery + DesignDeleteMelvobexDeviceByMongoId(deletedDevicesItem.id);
                                }
                                result += ExecuteMelvobexDeviceQuery(insertUpdateQuery);
                            }
                            return result > 0;
                        }
                    }
                    else
                    {
                        // With no stored timestamp, the full device list is requested, and true is
                        // returned whatever that call reports.
                        await GetDeviceFromServer(siteId,token);
                        return true;
                    }
                }
                // Reached when there is no connectivity or when the change response could not be
                // parsed.
                return false;
            });
        }

    }
}
