/*
 * Reads and writes the local SQLite tables that link devices in tbl_Sentinell to containers,
 * sub-containers and objects. Each statement is built as text and run through DataLayer, either by
 * filling '@name' tokens with string.Replace or by concatenating values in place. The Design*
 * methods and the object-insert builders only return statements ending in ';', which callers can
 * join and run in one call through SaveBulkContainerObjects or SaveBulkQuery. Several readers
 * treat isActive -1 as any status. Most methods log exceptions through EtLogs and return an empty
 * table, 0 or -1.
 */
using System;
using engineeringTool.BusinessL;
using System.Data;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Holds no fields, so calls share no state. Each method builds one complete statement or batch
    /// and either runs it or hands it back. Rows in different tables are related only by matching
    /// key columns: melvobexId = sentinellClientId for devices, and containerId or subContainerId =
    /// containerClientId for containers.
    /// </summary>
    public class MelvobexDeviceMappingLayer
    {
        /// <summary>
        /// Upload melvobex device mapping to local database
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="siteId"></param>
        /// <param name="deviceScanTime"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable SaveDeviceMappingMelvobex(string melvobexId, string siteId, double deviceScanTime, string companyId, int isActive, string userId)
        {
            // Starts as an empty table rather than null. When the catch path runs, the caller
            // still gets a DataTable with no rows and no columns and can test Rows.Count without a
            // null check.
            DataTable dt = new DataTable();
            // The text is built up piece by piece. Text placeholders sit inside single quotes,
            // while isActive and deviceScanTime are left bare, so after substitution those two
            // become numeric literals and the rest become SQL string literals.
            string SQLiteQuary = string.Empty;
            try
            {
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexDeviceMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,deviceScanTime";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                // These tokens are literal text, not bound parameters. The Replace calls below
                // swap each one for its value, so the quotes written here are the only quoting the
                // value receives.
                SQLiteQuary = SQLiteQuary + " ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + "  ,@isActive";
                SQLiteQuary = SQLiteQuary + "  ,@deviceScanTime";
                SQLiteQuary = SQLiteQuary + " ,'@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " ,'@createdBy'";
                SQLiteQuary = SQLiteQuary + " ,'@companyId'";
                SQLiteQuary = SQLiteQuary + " ,'@siteId');";
                // This second statement in the same command text makes the returned table carry
                // the rowid of the row just inserted, in a column named rowId. For a table whose
                // highest rowid is 4, this is typically a single row with rowId 5.
                SQLiteQuary = SQLiteQuary + " select last_insert_rowid() as 'rowId';";
                // string.Replace swaps every occurrence of the token, and a null replacement
                // counts as empty. A null melvobexId therefore ends up as '' in the statement
                // instead of raising an exception.
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                // The double is written unquoted through ToString(), so a scan time of 30000
                // reaches the column as the number 30000.
                SQLiteQuary = SQLiteQuary.Replace("@deviceScanTime", deviceScanTime.ToString());
                // The creation stamp comes from Utilities at the moment the text is built. It is
                // placed inside quotes, so it is written as a string literal.
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
                // Execution and reading of the result set are left to DataLayer. If it throws, dt
                // keeps the empty table created above.
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }

            catch (Exception ex)
            {
                // The exception is logged with the method name and message and then swallowed.
                // Failure reaches the caller only as an empty table, never as an exception.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Design melvobex device mapping query
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="siteId"></param>
        /// <param name="deviceScanTime"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string DesignDeviceMappingMelvobex(string melvobexId, string siteId, double deviceScanTime, string companyId, int isActive, string userId)
        {
            // Builds the same insert as SaveDeviceMappingMelvobex with the same token scheme, but
            // without the rowid SELECT, and executes nothing. The trailing ';' lets the caller
            // concatenate several of these into one batch.
            string SQLiteQuary = string.Empty;
            try
            {
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexDeviceMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,deviceScanTime";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                SQLiteQuary = SQLiteQuary + " ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + "  ,@isActive";
                SQLiteQuary = SQLiteQuary + "  ,@deviceScanTime";
                SQLiteQuary = SQLiteQuary + " ,'@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " ,'@createdBy'";
                SQLiteQuary = SQLiteQuary + " ,'@companyId'";
                SQLiteQuary = SQLiteQuary + " ,'@siteId');";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                // isActive is substituted as its integer text, e.g. 1 becomes 1. It is unquoted in
                // the template, so it stays numeric.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@deviceScanTime", deviceScanTime.ToString());
                // The timestamp is fixed when the text is built. A batch assembled now and
                // executed later therefore stores the build time, not the execution time.
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
            }

            catch (Exception ex)
            {
                // On failure, the text assembled up to that point is still returned below, and it
                // may be empty or only partly substituted.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return SQLiteQuary;
        }

        /// <summary>
        /// Upload melvobex sub container mapping to local database
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="parentContainerId"></param>
        /// <param name="subContainerId"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable SaveMappedMelvobexSubContainer(string melvobexId, string parentContainerId, string subContainerId, string siteId, string companyId, int isActive, string userId)
        {
            // The empty-table default is returned unchanged if building or running the statement
            // throws.
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Inserts one parent/child link for a device; parentContainerId and subContainerId
                // are both quoted text. The statement is character-for-character the same as the
                // one SaveDeviceAndContainerAndSubContainerMapping builds from the same arguments.
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexSubContainerMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,parentContainerId";
                SQLiteQuary = SQLiteQuary + " ,subContainerId";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                SQLiteQuary = SQLiteQuary + "  ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + " , '@parentContainerId'";
                SQLiteQuary = SQLiteQuary + " , '@subContainerId'";
                // isActive is the only unquoted value in this row, so it is written as a number,
                // e.g. 1.
                SQLiteQuary = SQLiteQuary + " ,  @isActive";
                SQLiteQuary = SQLiteQuary + " , '@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " , '@createdBy'";
                SQLiteQuary = SQLiteQuary + " , '@companyId'";
                SQLiteQuary = SQLiteQuary + " , '@siteId');";
                // Returns the new link's rowid in column rowId, so the caller can refer to the row
                // it just created.
                SQLiteQuary = SQLiteQuary + "  select last_insert_rowid() as 'rowId';";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                // parentContainerId and subContainerId go into separate quoted slots. Neither
                // token is a prefix of the other, so the order of these Replace calls does not
                // change the result.
                SQLiteQuary = SQLiteQuary.Replace("@parentContainerId", parentContainerId);
                SQLiteQuary = SQLiteQuary.Replace("@subContainerId", subContainerId);
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
                // The insert and the rowid query run together in one call; an exception leaves dt
                // empty.
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Upload melvobex container mapping to local database
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable SaveDeviceAndContainerMapping(string melvobexId, string containerId, string siteId, string companyId, int isActive, string userId)
        {
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Writes a device-to-container link. isDefaultAggregation is not in the column
                // list, so its value comes from the table definition, whereas
                // DesignSaveBulkDeviceAndContainerMapping sets it explicitly.
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexContainersMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,containerId";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                SQLiteQuary = SQLiteQuary + "  ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + " , '@containerId'";
                SQLiteQuary = SQLiteQuary + " ,  @isActive";
                SQLiteQuary = SQLiteQuary + " , '@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " , '@createdBy'";
                SQLiteQuary = SQLiteQuary + " , '@companyId'";
                SQLiteQuary = SQLiteQuary + " , '@siteId');";
                // This SELECT has no trailing ';'. It is the last statement in the text, so that
                // does not change what runs.
                SQLiteQuary = SQLiteQuary + "  select last_insert_rowid() as 'rowId' ";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                SQLiteQuary = SQLiteQuary.Replace("@containerId", containerId);
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
                // Executes both statements in one call. The returned table holds the rowId row, or
                // nothing if an exception was logged.
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Design melvobex container mapping query
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="isDefaultAggregation"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string DesignSaveBulkDeviceAndContainerMapping(string melvobexId, string containerId, int isDefaultAggregation, string siteId, string companyId, int isActive, string userId)
        {
            // Starts empty; if an exception occurs partway, the text appended so far is what gets
            // returned.
            string SQLiteQuary = string.Empty;
            try
            {
                // The same container-link insert as SaveDeviceAndContainerMapping plus
                // isDefaultAggregation. It is returned as text for batching instead of being
                // executed, and has no rowid SELECT.
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexContainersMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,containerId";
                SQLiteQuary = SQLiteQuary + " ,isDefaultAggregation";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                SQLiteQuary = SQLiteQuary + "  ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + " , '@containerId'";
                // isDefaultAggregation is written bare, so an argument of 1 becomes the number 1
                // in the row.
                SQLiteQuary = SQLiteQuary + " ,  @isDefaultAggregation";
                SQLiteQuary = SQLiteQuary + " ,  @isActive";
                SQLiteQuary = SQLiteQuary + " , '@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " , '@createdBy'";
                SQLiteQuary = SQLiteQuary + " , '@companyId'";
                SQLiteQuary = SQLiteQuary + " , '@siteId');";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                SQLiteQuary = SQLiteQuary.Replace("@containerId", containerId);
                // Neither '@isDefaultAggregation' nor '@isActive' is a prefix of the other, so the
                // order of these two Replace calls does not change the result.
                SQLiteQuary = SQLiteQuary.Replace("@isDefaultAggregation", isDefaultAggregation.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                // The creation stamp is taken when the text is built, not when a batch containing
                // it later runs.
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return SQLiteQuary;
        }

        /// <summary>
        ///  Upload melvobex sub container mapping to local database
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="parentContainerId"></param>
        /// <param name="subContainerId"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable SaveDeviceAndContainerAndSubContainerMapping(string melvobexId, string parentContainerId, string subContainerId, string siteId, string companyId, int isActive, string userId)
        {
            // This empty table is what the caller receives if the insert fails and the catch runs.
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Produces exactly the same text as SaveMappedMelvobexSubContainer from the same
                // arguments: a sub-container link insert followed by the rowid query.
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexSubContainerMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,parentContainerId";
                SQLiteQuary = SQLiteQuary + " ,subContainerId";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                SQLiteQuary = SQLiteQuary + "  ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + " , '@parentContainerId'";
                SQLiteQuary = SQLiteQuary + " , '@subContainerId'";
                SQLiteQuary = SQLiteQuary + " ,  @isActive";
                SQLiteQuary = SQLiteQuary + " , '@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " , '@createdBy'";
                SQLiteQuary = SQLiteQuary + " , '@companyId'";
                SQLiteQuary = SQLiteQuary + " , '@siteId');";
                // The rowid of the new sub-container link comes back in column rowId.
                SQLiteQuary = SQLiteQuary + "  select last_insert_rowid() as 'rowId';";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                SQLiteQuary = SQLiteQuary.Replace("@parentContainerId", parentContainerId);
                SQLiteQuary = SQLiteQuary.Replace("@subContainerId", subContainerId);
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
                // Both statements are handed to DataLayer together; its result table, or the empty
                // default after an exception, is returned.
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Design melvobex sub container mapping query
        /// </summary>
        /// <param name="melvobexId"></param>
        /// <param name="parentContainerId"></param>
        /// <param name="subContainerId"></param>
        /// <param name="isDefaultAggregation"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string DesignSaveBulkDeviceAndContainerAndSubContainerMapping(string melvobexId, string parentContainerId, string subContainerId, int isDefaultAggregation, string siteId, string companyId, int isActive, string userId)
        {
            string SQLiteQuary = string.Empty;
            try
            {
                // The sub-container counterpart of DesignSaveBulkDeviceAndContainerMapping. It
                // adds isDefaultAggregation to the columns, omits the rowid SELECT and returns the
                // statement for the caller to batch.
                SQLiteQuary = SQLiteQuary + " INSERT INTO tbl_melvobexSubContainerMapping";
                SQLiteQuary = SQLiteQuary + " (melvobexId";
                SQLiteQuary = SQLiteQuary + " ,parentContainerId";
                SQLiteQuary = SQLiteQuary + " ,subContainerId";
                SQLiteQuary = SQLiteQuary + " ,isDefaultAggregation";
                SQLiteQuary = SQLiteQuary + " ,isActive";
                SQLiteQuary = SQLiteQuary + " ,createdDatetime";
                SQLiteQuary = SQLiteQuary + " ,createdBy";
                SQLiteQuary = SQLiteQuary + " ,companyId";
                SQLiteQuary = SQLiteQuary + " ,siteId)";
                SQLiteQuary = SQLiteQuary + " VALUES";
                // parentContainerId and subContainerId are quoted text, while isDefaultAggregation
                // and isActive below are bare numbers, e.g. 0 and 1.
                SQLiteQuary = SQLiteQuary + "  ('@melvobexId'";
                SQLiteQuary = SQLiteQuary + " , '@parentContainerId'";
                SQLiteQuary = SQLiteQuary + " , '@subContainerId'";
                SQLiteQuary = SQLiteQuary + " ,  @isDefaultAggregation";
                SQLiteQuary = SQLiteQuary + " ,  @isActive";
                SQLiteQuary = SQLiteQuary + " , '@createdDatetime'";
                SQLiteQuary = SQLiteQuary + " , '@createdBy'";
                SQLiteQuary = SQLiteQuary + " , '@companyId'";
                SQLiteQuary = SQLiteQuary + " , '@siteId');";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", melvobexId);
                SQLiteQuary = SQLiteQuary.Replace("@parentContainerId", parentContainerId);
                SQLiteQuary = SQLiteQuary.Replace("@subContainerId", subContainerId);
                // Substituted as integer text; the token is unquoted, so the value stays numeric
                // in the row.
                SQLiteQuary = SQLiteQuary.Replace("@isDefaultAggregation", isDefaultAggregation.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                SQLiteQuary = SQLiteQuary.Replace("@createdBy", userId);
                SQLiteQuary = SQLiteQuary.Replace("@companyId", companyId);
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            // Nothing has run yet; the caller decides when the text is executed and with what
            // else.
            return SQLiteQuary;
        }

        /// <summary>
        /// Design bulk device container object mapping query
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bacnetObjectClientId"></param>
        /// <param name="melvobexObjectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="CategoryId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="deviceId"></param>
        /// <param name="portNo"></param>
        /// <param name="instanceId"></param>
        /// <param name="objectName"></param>
        /// <param name="objectType"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="presentValue"></param>
        /// <param name="units"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <param name="jsonClassOfObjectProperties"></param>
        /// <param name="jsonAllObjectProperties"></param>
        /// <param name="isUsed"></param>
        /// <param name="templateClientId"></param>
        /// <returns></returns>
        public string SaveBulkDeviceContainerObjectMapping(string id, string bacnetObjectClientId, string melvobexObjectClientId, string melvobexId, string CategoryId, string ipAddress, string deviceId, string portNo, string instanceId, string objectName, string objectType, string minValue, string maxValue, string presentValue, string units, string siteId, string companyId, int isActive, string userId, string jsonClassOfObjectProperties, string jsonAllObjectProperties, string templateClientId, string objectControllerType, int isUsed = 0)
        {
            // There is no try/catch here, so any exception reaches the caller. Each argument
            // dereferenced with ToString() throws a NullReferenceException when null (a null
            // siteId, for example), so callers have to pass empty strings rather than nulls.
            string SQLiteQuary = " INSERT INTO [tbl_melvobexContainerObjectMapping]";
            SQLiteQuary += " ([melvobexId]";
            // Columns and values are paired purely by position. The VALUES list below has to keep
            // this exact order, with melvobexId first and siteId last.
            SQLiteQuary += " ,[serverMappedId]";
            SQLiteQuary += " ,[objectClientId]";
            SQLiteQuary += " ,[melvobexObjectMappedClientId]";
            SQLiteQuary += " ,[ip]";
            SQLiteQuary += " ,[portNo]";
            SQLiteQuary += " ,[deviceId]";
            SQLiteQuary += " ,[containerId]";
            SQLiteQuary += " ,[instanceId]";
            SQLiteQuary += " ,[objectName]";
            SQLiteQuary += " ,[modifiedObjectName]";
            SQLiteQuary += " ,[objectType]";
            SQLiteQuary += " ,[maxValue]";
            SQLiteQuary += " ,[minValue]";
            SQLiteQuary += " ,[presentValue]";
            SQLiteQuary += " ,[units]";
            SQLiteQuary += " ,[isActive]";
            SQLiteQuary += " ,[isUsed]";
            SQLiteQuary += " ,[createdDatetime]";
            SQLiteQuary += " ,[createdBy]";
            SQLiteQuary += " ,[companyId]";
            SQLiteQuary += " ,[jsonClassOfObjectProperties]";
            SQLiteQuary += " ,[jsonAllObjectProperties]";
            SQLiteQuary += " ,[templateClientId]";
            SQLiteQuary += " ,[objectControllerType]";
            SQLiteQuary += " ,[siteId])";
            SQLiteQuary += " VALUES";
            // Argument names differ from column names. id fills serverMappedId,
            // bacnetObjectClientId fills objectClientId, melvobexObjectClientId fills
            // melvobexObjectMappedClientId, ipAddress fills ip, and CategoryId fills containerId.
            SQLiteQuary += " ('" + melvobexId.ToString() + "'";
            SQLiteQuary += " , '" + id.ToString() + "'";
            SQLiteQuary += " , '" + bacnetObjectClientId.ToString() + "'";
            SQLiteQuary += " , '" + melvobexObjectClientId.ToString() + "'";
            SQLiteQuary += " , '" + ipAddress.ToString() + "'";
            SQLiteQuary += " ,'" + portNo.ToString() + "'";
            SQLiteQuary += " ,'" + deviceId.ToString() + "'";
            SQLiteQuary += " ,'" + CategoryId.ToString() + "'";
            SQLiteQuary += " ,'" + instanceId.ToString() + "'";
            // objectName is used for both objectName and modifiedObjectName, so a newly inserted
            // object starts with its edited name equal to its original one. Both copies pass
            // through handleSingleQuotes because they sit inside quoted literals.
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(objectName.ToString()) + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(objectName.ToString()) + "'";
            SQLiteQuary += " ,'" + objectType.ToString() + "'";
            // maxValue, minValue, presentValue and units pass through
            // Utilities.CheckStringNullOrEmpty before quoting. maxValue comes before minValue
            // here, matching the column list above.
            SQLiteQuary += " ,'" + Utilities.CheckStringNullOrEmpty(maxValue) + "'";
            SQLiteQuary += " ,'" + Utilities.CheckStringNullOrEmpty(minValue) + "'";
            SQLiteQuary += " ,'" + Utilities.CheckStringNullOrEmpty(presentValue) + "'";
            SQLiteQuary += " ,'" + Utilities.CheckStringNullOrEmpty(units) + "'";
            // isActive and isUsed are the only bare numeric values in this row. isUsed is 0 unless
            // the caller supplies it.
            SQLiteQuary += " ," + isActive.ToString() + "";
            SQLiteQuary += " ," + isUsed.ToString() + "";
            // The creation stamp is taken now, when the text is built, and is quoted.
            SQLiteQuary += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
            SQLiteQuary += " ,'" + userId.ToString() + "'";
            SQLiteQuary += " ,'" + companyId.ToString() + "'";
            // The JSON payloads are quoted literals too, so they go through handleSingleQuotes
            // like the names.
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(jsonClassOfObjectProperties.ToString()) + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(jsonAllObjectProperties.ToString()) + "'";
            SQLiteQuary += " ,'" + templateClientId.ToString() + "'";
            // objectControllerType is concatenated without ToString(), so a null here becomes ''
            // instead of throwing.
            SQLiteQuary += " ,'" + objectControllerType + "'";
            SQLiteQuary += " ,'" + siteId.ToString() + "');";
            // Only the text is returned. It ends in ');', so results from repeated calls can be
            // joined into one bulk batch.
            return SQLiteQuary;
        }

        /// <summary>
        /// Design save bulk device container object mapping query
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bacnetObjectClientId"></param>
        /// <param name="melvobexObjectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="CategoryId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="deviceId"></param>
        /// <param name="portNo"></param>
        /// <param name="instanceId"></param>
        /// <param name="objectName"></param>
        /// <param name="modifiedObjectName"></param>
        /// <param name="objectType"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="presentValue"></param>
        /// <param name="units"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <param name="jsonClassOfObjectProperties"></param>
        /// <param name="jsonAllObjectProperties"></param>
        /// <param name="templateClientId"></param>
        /// <param name="isUsed"></param>
        /// <param name="unitCategoryId"></param>
        /// <param name="unitId"></param>
        /// <param name="conversionValue"></param>
        /// <param name="energyType"></param>
        /// <param name="objectControllerType"></param>
        /// <param name="oMinValue"></param>
        /// <param name="oMaxValue"></param>
        /// <param name="oIncrementValue"></param>
        /// <param name="oDecimalPlace"></param>
        /// <param name="oIsReadOnly"></param>
        /// <returns></returns>
        public string DesignSaveBulkDeviceContainerObjectMapping(string id, string bacnetObjectClientId, string melvobexObjectClientId, string melvobexId, string CategoryId, string ipAddress, string deviceId, string portNo, string instanceId, string objectName, string modifiedObjectName, string objectType, string minValue, string maxValue, string presentValue, string units, string siteId, string companyId, int isActive, string userId, string jsonClassOfObjectProperties, string jsonAllObjectProperties, string templateClientId, int isUsed, string unitCategoryId, string unitId, string conversionValue, string energyType, int objectControllerType, string oMinValue = "", string oMaxValue = "", string oIncrementValue = "", string oDecimalPlace = "", string oIsReadOnly = "", string objectIconId = "")
        {
            // Builds the widest insert into tbl_melvobexContainerObjectMapping, adding unit,
            // energy, the o* display settings and objectIconId to the columns of the 24-argument
            // builder. The six trailing parameters default to empty strings, so callers that omit
            // them store ''. There is no try/catch, so exceptions reach the caller.
            string SQLiteQuary = " INSERT INTO [tbl_melvobexContainerObjectMapping]";
            SQLiteQuary += " ([melvobexId]";
            SQLiteQuary += " ,[serverMappedId]";
            SQLiteQuary += " ,[objectClientId]";
            SQLiteQuary += " ,[melvobexObjectMappedClientId]";
            SQLiteQuary += " ,[ip]";
            SQLiteQuary += " ,[portNo]";
            SQLiteQuary += " ,[deviceId]";
            SQLiteQuary += " ,[containerId]";
            SQLiteQuary += " ,[instanceId]";
            SQLiteQuary += " ,[objectName]";
            SQLiteQuary += " ,[modifiedObjectName]";
            SQLiteQuary += " ,[objectType]";
            SQLiteQuary += " ,[maxValue]";
            SQLiteQuary += " ,[minValue]";
            SQLiteQuary += " ,[presentValue]";
            SQLiteQuary += " ,[units]";
            SQLiteQuary += " ,[isActive]";
            SQLiteQuary += " ,[isUsed]";
            SQLiteQuary += " ,[unitCategoryId]";
            SQLiteQuary += " ,[unitId]";
            SQLiteQuary += " ,[conversionValue]";
            SQLiteQuary += " ,[energyType]";
            SQLiteQuary += " ,[createdDatetime]";
            SQLiteQuary += " ,[createdBy]";
            SQLiteQuary += " ,[companyId]";
            SQLiteQuary += " ,[jsonClassOfObjectProperties]";
            SQLiteQuary += " ,[jsonAllObjectProperties]";
            SQLiteQuary += " ,[templateClientId]";
            SQLiteQuary += " ,[oMinValue]";
            SQLiteQuary += " ,[oMaxValue]";
            SQLiteQuary += " ,[oIncrementValue]";
            SQLiteQuary += " ,[oDecimalPlace]";
            SQLiteQuary += " ,[oIsReadOnly]";
            SQLiteQuary += " ,[objectControllerType]";
            SQLiteQuary += " ,[objectIconId]";
            // siteId closes the column list and is also the last value below. Any column added in
            // the middle needs its value at the same position.
            SQLiteQuary += " ,[siteId])";
            SQLiteQuary += " VALUES";
            // Most values are concatenated directly, so a null argument becomes ''. Among the
            // direct ones, only id and companyId call ToString() and would throw when null.
            SQLiteQuary += " ('" + melvobexId + "'";
            SQLiteQuary += " , '" + id.ToString() + "'";
            SQLiteQuary += " , '" + bacnetObjectClientId + "'";
            SQLiteQuary += " , '" + melvobexObjectClientId + "'";
            SQLiteQuary += " , '" + ipAddress + "'";
            SQLiteQuary += " ,'" + portNo + "'";
            SQLiteQuary += " ,'" + deviceId + "'";
            SQLiteQuary += " ,'" + CategoryId + "'";
            SQLiteQuary += " ,'" + instanceId + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(objectName) + "'";
            // Unlike the 24-argument overload, the edited name has its own argument, so callers
            // can store a modifiedObjectName that differs from objectName.
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(modifiedObjectName) + "'";
            SQLiteQuary += " ,'" + objectType + "'";
            // These four values are quoted as given, without the CheckStringNullOrEmpty step the
            // 24-argument overload applies.
            SQLiteQuary += " ,'" + maxValue + "'";
            SQLiteQuary += " ,'" + minValue + "'";
            SQLiteQuary += " ,'" + presentValue + "'";
            SQLiteQuary += " ,'" + units + "'";
            // isActive and isUsed are bare integers. The unit and energy values after them are
            // quoted, so a conversion value of 1.5 is written as the literal '1.5'.
            SQLiteQuary += " ," + isActive.ToString() + "";
            SQLiteQuary += " ," + isUsed.ToString() + "";
            SQLiteQuary += " ,'" + unitCategoryId + "'";
            SQLiteQuary += " ,'" + unitId + "'";
            SQLiteQuary += " ,'" + conversionValue + "'";
            SQLiteQuary += " ,'" + energyType + "'";
            // createdDatetime is stamped at build time and quoted, as in the other insert
            // builders.
            SQLiteQuary += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
            SQLiteQuary += " ,'" + userId + "'";
            SQLiteQuary += " ,'" + companyId.ToString() + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(jsonClassOfObjectProperties) + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(jsonAllObjectProperties) + "'";
            SQLiteQuary += " ,'" + templateClientId + "'";
            // The o* values default to empty strings, so an omitted setting is written as ''.
            SQLiteQuary += " ,'" + oMinValue + "'";
            SQLiteQuary += " ,'" + oMaxValue + "'";
            SQLiteQuary += " ,'" + oIncrementValue + "'";
            SQLiteQuary += " ,'" + oDecimalPlace + "'";
            SQLiteQuary += " ,'" + oIsReadOnly + "'";
            // objectControllerType is an int here but is still wrapped in quotes, so 2 is written
            // as '2'. The other object builders take it as a string.
            SQLiteQuary += " ,'" + objectControllerType.ToString() + "'";
            SQLiteQuary += " ,'" + objectIconId + "'";
            SQLiteQuary += " ,'" + siteId + "');";
            // Returned unexecuted; the trailing ';' keeps it joinable with other statements in a
            // bulk batch.
            return SQLiteQuary;
        }

        /// <summary>
        ///  Design bulk device container object mapping query
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bacnetObjectClientId"></param>
        /// <param name="melvobexObjectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="CategoryId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="deviceId"></param>
        /// <param name="portNo"></param>
        /// <param name="instanceId"></param>
        /// <param name="objectName"></param>
        /// <param name="modifiedObjectName"></param>
        /// <param name="objectType"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="presentValue"></param>
        /// <param name="units"></param>
        /// <param name="siteId"></param>
        /// <param name="companyId"></param>
        /// <param name="isActive"></param>
        /// <param name="userId"></param>
        /// <param name="jsonClassOfObjectProperties"></param>
        /// <param name="jsonAllObjectProperties"></param>
        /// <param name="templateClientId"></param>
        /// <param name="isUsed"></param>
        /// <param name="unitCategoryId"></param>
        /// <param name="unitId"></param>
        /// <param name="conversionValue"></param>
        /// <param name="energyType"></param>
        /// <param name="objectControllerType"></param>
        /// <returns></returns>
        public string SaveBulkDeviceContainerObjectMapping(string id, string bacnetObjectClientId, string melvobexObjectClientId, string melvobexId, string CategoryId, string ipAddress, string deviceId, string portNo, string instanceId, string objectName, string modifiedObjectName, string objectType, string minValue, string maxValue, string presentValue, string units, string siteId, string companyId, int isActive, string userId, string jsonClassOfObjectProperties, string jsonAllObjectProperties, string templateClientId, int isUsed, string unitCategoryId, string unitId, string conversionValue, string energyType, string objectControllerType)
        {
            // Uses the same columns as the widest builder, minus the o* settings and objectIconId,
            // and has no try/catch. Almost every string argument is dereferenced with ToString(),
            // so nulls throw here. Only unitCategoryId, unitId, conversionValue, energyType and
            // objectControllerType are concatenated directly and turn a null into ''.
            string SQLiteQuary = " INSERT INTO [tbl_melvobexContainerObjectMapping]";
            SQLiteQuary += " ([melvobexId]";
            SQLiteQuary += " ,[serverMappedId]";
            SQLiteQuary += " ,[objectClientId]";
            SQLiteQuary += " ,[melvobexObjectMappedClientId]";
            SQLiteQuary += " ,[ip]";
            SQLiteQuary += " ,[portNo]";
            SQLiteQuary += " ,[deviceId]";
            SQLiteQuary += " ,[containerId]";
            SQLiteQuary += " ,[instanceId]";
            SQLiteQuary += " ,[objectName]";
            SQLiteQuary += " ,[modifiedObjectName]";
            SQLiteQuary += " ,[objectType]";
            SQLiteQuary += " ,[maxValue]";
            SQLiteQuary += " ,[minValue]";
            SQLiteQuary += " ,[presentValue]";
            SQLiteQuary += " ,[units]";
            SQLiteQuary += " ,[isActive]";
            SQLiteQuary += " ,[isUsed]";
            SQLiteQuary += " ,[unitCategoryId]";
            SQLiteQuary += " ,[unitId]";
            SQLiteQuary += " ,[conversionValue]";
            SQLiteQuary += " ,[energyType]";
            SQLiteQuary += " ,[createdDatetime]";
            SQLiteQuary += " ,[createdBy]";
            SQLiteQuary += " ,[companyId]";
            SQLiteQuary += " ,[jsonClassOfObjectProperties]";
            SQLiteQuary += " ,[jsonAllObjectProperties]";
            SQLiteQuary += " ,[templateClientId]";
            SQLiteQuary += " ,[objectControllerType]";
            SQLiteQuary += " ,[siteId])";
            SQLiteQuary += " VALUES";
            // Values follow the column list position by position: id fills serverMappedId,
            // bacnetObjectClientId fills objectClientId and CategoryId fills containerId, as in
            // the other overloads.
            SQLiteQuary += " ('" + melvobexId.ToString() + "'";
            SQLiteQuary += " , '" + id.ToString() + "'";
            SQLiteQuary += " , '" + bacnetObjectClientId.ToString() + "'";
            SQLiteQuary += " , '" + melvobexObjectClientId.ToString() + "'";
            SQLiteQuary += " , '" + ipAddress.ToString() + "'";
            SQLiteQuary += " ,'" + portNo.ToString() + "'";
            SQLiteQuary += " ,'" + deviceId.ToString() + "'";
            SQLiteQuary += " ,'" + CategoryId.ToString() + "'";
            SQLiteQuary += " ,'" + instanceId.ToString() + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(objectName.ToString()) + "'";
            // modifiedObjectName has its own argument here and is quoted safely through
            // handleSingleQuotes, like objectName.
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(modifiedObjectName.ToString()) + "'";
            SQLiteQuary += " ,'" + objectType.ToString() + "'";
            // These values are quoted as given, with no CheckStringNullOrEmpty step.
            SQLiteQuary += " ,'" + maxValue.ToString() + "'";
            SQLiteQuary += " ,'" + minValue.ToString() + "'";
            SQLiteQuary += " ,'" + presentValue.ToString() + "'";
            SQLiteQuary += " ,'" + units.ToString() + "'";
            SQLiteQuary += " ," + isActive.ToString() + "";
            SQLiteQuary += " ," + isUsed.ToString() + "";
            // The unit and energy fields are concatenated without ToString(), unlike the fields
            // around them, so null values become ''.
            SQLiteQuary += " ,'" + unitCategoryId + "'";
            SQLiteQuary += " ,'" + unitId + "'";
            SQLiteQuary += " ,'" + conversionValue + "'";
            SQLiteQuary += " ,'" + energyType + "'";
            SQLiteQuary += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
            SQLiteQuary += " ,'" + userId.ToString() + "'";
            SQLiteQuary += " ,'" + companyId.ToString() + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(jsonClassOfObjectProperties.ToString()) + "'";
            SQLiteQuary += " ,'" + Utilities.handleSingleQuotes(jsonAllObjectProperties.ToString()) + "'";
            SQLiteQuary += " ,'" + templateClientId.ToString() + "'";
            SQLiteQuary += " ,'" + objectControllerType + "'";
            SQLiteQuary += " ,'" + siteId.ToString() + "');";
            // The statement is returned for the caller to run alone or inside a batch.
            return SQLiteQuary;
        }

        /// <summary>
        /// Update container mapped object from one to other container
        /// </summary>
        /// <param name="sourceContainerId"></param>
        /// <param name="targetContainerId"></param>
        /// <param name="sourceDeviceId"></param>
        /// <param name="targetDeviceId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="serverId"></param>
        /// <param name="melvobexObjectClientId"></param>
        /// <param name="controllerId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int UpdateContainerMappedObjectFromOneToOtherContainer(string sourceContainerId, string targetContainerId, string sourceDeviceId, string targetDeviceId, string objectClientId, string serverId, string melvobexObjectClientId, string controllerId, string ipAddress, string port, int isActive)
        {
            // Stays 0 when an exception is logged; otherwise it holds whatever DataLayer reports
            // for the batch.
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Aggregation rows for this object in the source container and device are removed
                // first. This way no tbl_itemAggregation row keeps referring to the old location
                // once the mapping row is moved.
                SQLiteQuary = SQLiteQuary + " Delete from tbl_itemAggregation where  objectId='" + objectClientId + "' and containerId='" + sourceContainerId + "' and deviceId='" + sourceDeviceId + "';";
                // Moving the object resets its unit and energy settings: unitCategoryId, unitId
                // and energyType become '', and conversionValue becomes 0. createdDatetime is
                // stamped and written unquoted here. targetDeviceId fills melvobexId, controllerId
                // fills deviceId and serverId fills serverMappedId. Only targetContainerId passes
                // through Utilities.RemoveSamicolumns.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping set  createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", unitCategoryId='',unitId='',conversionValue=0,energyType='', containerId='" + Utilities.RemoveSamicolumns(targetContainerId) + "',  melvobexId='" + targetDeviceId + "' ,  serverMappedId='" + serverId + "' ,  melvobexObjectMappedClientId='" + melvobexObjectClientId + "',  deviceId='" + controllerId + "',  ip='" + ipAddress + "',  portNo='" + port + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + sourceDeviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + sourceContainerId + "'";
                // The WHERE matches object, source device, source container and status, so a row
                // stored with a different isActive stays where it is. With isActive=1, for
                // example, a row whose status is 0 is not moved.
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                // The delete and the update go to DataLayer as one text, in that order.
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Get device mapping by site id and status
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceMappingBySiteIdAndStatus(string siteId, int isActive)
        {
            // Returned empty if the query throws.
            DataTable dt = new DataTable();
            try
            {
                // Joins each device mapping at the site to its tbl_Sentinell row through
                // melvobexId = sentinellClientId and returns device details, renaming sentinellId
                // to mappedId, name to deviceName and type to deviceType. The INNER JOIN drops any
                // mapping whose device row is missing.
                string SQLiteQuary = @" SELECT  
                tbl_melvobexDeviceMapping.melvobexId ,
                tbl_Sentinell.sentinellClientId ,
                tbl_melvobexDeviceMapping. isActive ,
                tbl_melvobexDeviceMapping. createdDatetime,
                tbl_melvobexDeviceMapping. createdBy,
                tbl_melvobexDeviceMapping. updatedDatetime,
                tbl_melvobexDeviceMapping.updatedBy,
                tbl_melvobexDeviceMapping.companyId,
                tbl_melvobexDeviceMapping.siteId,
                tbl_melvobexDeviceMapping.deviceScanTime,
                tbl_Sentinell.password,
                tbl_Sentinell.description,
                tbl_Sentinell.comments ,
                tbl_Sentinell.locations,
                tbl_Sentinell.ipAddress,
                tbl_Sentinell.port,
                tbl_Sentinell.serverUrl,
                tbl_Sentinell.sId,
                tbl_Sentinell.macAddress,
                tbl_Sentinell.sentinellId AS mappedId ,
                tbl_Sentinell.name AS 'deviceName',
                tbl_Sentinell.type as 'deviceType'
                FROM  tbl_melvobexDeviceMapping
                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexDeviceMapping.melvobexId AND tbl_Sentinell.isActive=@isActive 
                WHERE   tbl_melvobexDeviceMapping.siteId = '@siteId' and tbl_melvobexDeviceMapping.isActive=@isActive";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
                // Replace fills both '@isActive' tokens, so the device row and the mapping row
                // must share the status. With isActive=1, only active mappings of active devices
                // at the site come back.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device mapping by device id
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceMappingByDeviceId(string deviceId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // The tbl_Sentinell status test sits inside an SQL comment. The join therefore
                // matches the device whatever its status, and only the mapping row is filtered by
                // isActive. Compared with the site query, this one leaves out password, serverUrl,
                // type and deviceScanTime.
                string SQLiteQuary = @" SELECT  
                tbl_melvobexDeviceMapping.melvobexId ,
                tbl_Sentinell.sentinellClientId ,
                tbl_melvobexDeviceMapping. isActive ,
                tbl_melvobexDeviceMapping. createdDatetime,
                tbl_melvobexDeviceMapping. createdBy,
                tbl_melvobexDeviceMapping. updatedDatetime,
                tbl_melvobexDeviceMapping.updatedBy,
                tbl_melvobexDeviceMapping.companyId,
                tbl_melvobexDeviceMapping.siteId,
                tbl_Sentinell.description,
                tbl_Sentinell.comments ,
                tbl_Sentinell.locations,
                tbl_Sentinell.ipAddress,
                tbl_Sentinell.port,
                tbl_Sentinell.sId,
                tbl_Sentinell.macAddress,
                tbl_Sentinell.sentinellId as mappedId ,
                tbl_Sentinell.name AS 'deviceName'
                FROM tbl_melvobexDeviceMapping
                INNER JOIN tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexDeviceMapping.melvobexId /*AND tbl_Sentinell.isActive=@isActive */
                WHERE tbl_melvobexDeviceMapping.melvobexId = '@melvobexId' and tbl_melvobexDeviceMapping.isActive=@isActive";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexId", deviceId);
                // The '@isActive' token inside the SQL comment is replaced too, but it has no
                // effect because SQLite ignores comments.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        ///  Get melvobex device container mapping by device id and site id and status
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceContainerMappingByDeviceIdAndSiteIdAndStatus(string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Lists container links for the whole site, not for one device. The device and the
                // container must both carry that siteId, containers with status 0 or 1 qualify (so
                // -1 is excluded), and both the device and the mapping row must match isActive.
                // The container's server id comes back as serverMappedId and the device's
                // sentinellId as melvobexServerId.
                string SQLiteQuary = @" SELECT  
                                            tbl_melvobexContainersMapping.melvobexId ,
                                            tbl_melvobexContainersMapping.containerId ,
                                            tbl_melvobexContainersMapping.isActive ,
                                            tbl_melvobexContainersMapping.createdDatetime,
                                            tbl_melvobexContainersMapping.createdBy,
                                            tbl_melvobexContainersMapping.updatedDatetime,
                                            tbl_melvobexContainersMapping.updatedBy,
                                            tbl_melvobexContainersMapping.companyId,
                                            tbl_melvobexContainersMapping.siteId,
                                            tbl_melvobexContainersMapping.isDefaultAggregation,
                                            tbl_Sentinell.name AS deviceName,
                                            tbl_Sentinell.sentinellId AS melvobexServerId,
                                            tbl_containers.containerName AS containerName,
                                            tbl_containers.templateClientId ,
                                            tbl_containers.templateId ,
                                            tbl_containers.containerId  AS serverMappedId,
                                            tbl_containers.containerType,
                                            tbl_containers.descriptions,
                                            tbl_containers.comment
                                            FROM  tbl_melvobexContainersMapping
                                            INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainersMapping.melvobexId AND tbl_Sentinell.isActive=@isActive and tbl_Sentinell.siteId='@siteId'
                                            INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainersMapping.containerId AND tbl_containers.isActive IN (0,1)  and tbl_containers.siteId='@siteId'
                                            WHERE tbl_melvobexContainersMapping.siteId ='@siteId' and tbl_melvobexContainersMapping.isActive = @isActive";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                // Replace fills every '@isActive' token, covering both the device join and the
                // mapping filter.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device container mapping by groupby site id
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceContainerMappingGroupBySiteId(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Grouping collapses repeated links to the same container at a site into one row
                // per containerId, siteId and containerType. If two devices are both linked to
                // container C1, a single C1 row comes back. There is no status filter on either
                // table.
                string SQLiteQuary = @"  SELECT tbl_melvobexContainersMapping.containerId,tbl_melvobexContainersMapping.siteId,tbl_containers.containerType FROM tbl_melvobexContainersMapping 
                                    INNER JOIN tbl_containers on containerClientId=tbl_melvobexContainersMapping.containerId and tbl_containers.siteId='@siteId'
                                    WHERE tbl_melvobexContainersMapping.siteId='@siteId' GROUP By tbl_melvobexContainersMapping.containerId,tbl_melvobexContainersMapping.siteId,tbl_containers.containerType;";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device sub container mapping by groupby site id
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceSubContainerMappingGroupBySiteId(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Applies the same one-row-per-container grouping to sub-container links, keyed by
                // subContainerId and joined to tbl_containers by that id.
                string SQLiteQuary = @"  SELECT tbl_melvobexSubContainerMapping.subContainerId,tbl_melvobexSubContainerMapping.siteId,tbl_containers.containerType FROM tbl_melvobexSubContainerMapping 
                                    INNER JOIN tbl_containers on containerClientId=subContainerId and tbl_containers.siteId='@siteId'
                                    WHERE tbl_melvobexSubContainerMapping.siteId='@siteId' GROUP BY tbl_melvobexSubContainerMapping.subContainerId,tbl_melvobexSubContainerMapping.siteId,tbl_containers.containerType;";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device sub container mapping by device id and site id and status
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceSubContainerMappingByDeviceIdAndSiteIdAndStatus(string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Besides subContainerId, the same value is returned again as containerId, so
                // these rows expose the column name the container-mapping query uses.
                // parentContainerId tells where each sub-container hangs.
                string SQLiteQuary = @" SELECT  
                                                tbl_melvobexSubContainerMapping.melvobexId ,
                                                tbl_melvobexSubContainerMapping.subContainerId ,
                                                tbl_melvobexSubContainerMapping.subContainerId as containerId,
                                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                                tbl_melvobexSubContainerMapping.isActive ,
                                                tbl_melvobexSubContainerMapping.createdDatetime,
                                                tbl_melvobexSubContainerMapping.createdBy,
                                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                                tbl_melvobexSubContainerMapping.updatedBy,
                                                tbl_melvobexSubContainerMapping.companyId,
                                                tbl_melvobexSubContainerMapping.siteId,
                                                tbl_melvobexSubContainerMapping.isDefaultAggregation,
                                                tbl_Sentinell.name AS 'deviceName',
                                                tbl_Sentinell.sentinellId AS 'melvobexServerId',
                                                tbl_containers.containerName AS 'containerName',
                                                tbl_containers.templateClientId ,
                                                tbl_containers.templateId ,
                                                tbl_containers.containerId  as serverMappedId,
                                                tbl_containers.containerType,
                                                tbl_containers.descriptions,
                                                tbl_containers.comment
                                                FROM  tbl_melvobexSubContainerMapping
                                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.isActive=@isActive and tbl_Sentinell.siteId='@siteId'
                                                INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.isActive IN (0,1) and tbl_containers.siteId='@siteId'
                                                WHERE tbl_melvobexSubContainerMapping.siteId ='@siteId' and tbl_melvobexSubContainerMapping.isActive=@isActive";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                // Both the device join and the mapping filter receive the same status value.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        ///  Get melvobex device container mapping by device id and site id and status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceContainerMappingByDeviceIdAndSiteIdAndStatus(string deviceId, string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Device-specific version: the mapping rows are filtered by device, site and
                // status. The tbl_Sentinell and tbl_containers joins are not limited to the site,
                // unlike the site-wide overload. Containers with status 0 or 1 qualify regardless
                // of isActive.
                string SQLiteQuary = @" SELECT  
                                            tbl_melvobexContainersMapping.melvobexId ,
                                            tbl_melvobexContainersMapping.containerId ,
                                            tbl_melvobexContainersMapping. isActive ,
                                            tbl_melvobexContainersMapping. createdDatetime,
                                            tbl_melvobexContainersMapping. createdBy,
                                            tbl_melvobexContainersMapping. updatedDatetime,
                                            tbl_melvobexContainersMapping.updatedBy,
                                            tbl_melvobexContainersMapping.companyId,
                                            tbl_melvobexContainersMapping.siteId,
                                            tbl_melvobexContainersMapping.isDefaultAggregation,
                                            tbl_Sentinell.name AS 'deviceName',
                                            tbl_containers.containerName AS 'containerName',
                                            tbl_containers.templateClientId ,
                                            tbl_containers.templateId ,
                                            tbl_containers.templateId ,
                                            tbl_containers.containerId  AS serverMappedId,
                                            tbl_containers.containerType
                                            FROM  tbl_melvobexContainersMapping
                                            INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainersMapping.melvobexId AND tbl_Sentinell.isActive=@isActive 
                                            INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainersMapping.containerId AND tbl_containers.isActive IN (0,1)
                                            WHERE tbl_melvobexContainersMapping.melvobexId = '@melvobexDeviceId' and tbl_melvobexContainersMapping.siteId ='@siteId' and tbl_melvobexContainersMapping.isActive = @isActive";
                // The device id fills the '@melvobexDeviceId' token in the WHERE clause; column
                // names in the text carry no '@', so only that token changes.
                SQLiteQuary = SQLiteQuary.Replace("@melvobexDeviceId", deviceId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        ///  Get melvobex device sub container mapping by device id and site id and status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceSubContainerMappingByDeviceIdAndSiteIdAndStatus(string deviceId, string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // The sub-container counterpart of the device-specific container query. It uses
                // the same filters and returns parentContainerId alongside each subContainerId,
                // with the container's server id as serverMappedId.
                string SQLiteQuary = @" SELECT  
                                                tbl_melvobexSubContainerMapping.melvobexId ,
                                                tbl_melvobexSubContainerMapping.subContainerId ,
                                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                                tbl_melvobexSubContainerMapping.isActive ,
                                                tbl_melvobexSubContainerMapping.createdDatetime,
                                                tbl_melvobexSubContainerMapping.createdBy,
                                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                                tbl_melvobexSubContainerMapping.updatedBy,
                                                tbl_melvobexSubContainerMapping.companyId,
                                                tbl_melvobexSubContainerMapping.siteId,
                                                tbl_melvobexSubContainerMapping.isDefaultAggregation,
                                                tbl_Sentinell.name AS 'deviceName',
                                                tbl_containers.containerName AS 'containerName',
                                                tbl_containers.templateClientId ,
                                                tbl_containers.templateId ,
                                                tbl_containers.containerId  as serverMappedId,
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexSubContainerMapping
                                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.isActive=@isActive 
                                                INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.isActive IN (0,1)
                                                WHERE   tbl_melvobexSubContainerMapping.melvobexId ='@melvobexDeviceId' and tbl_melvobexSubContainerMapping.siteId ='@siteId' and tbl_melvobexSubContainerMapping.isActive=@isActive";
                SQLiteQuary = SQLiteQuary.Replace("@melvobexDeviceId", deviceId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device container object by device id and container id and site id and status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceContainersObjectByDeviceIdAndContainerIdAndSiteIdAndStatus(string deviceId, string containerId, string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Selects every object linked to one device and container. The join and WHERE text
                // below depend on isActive.
                string SQLiteQuary = @" SELECT  
                                                tbl_melvobexContainerObjectMapping.melvobexId ,
                                                tbl_melvobexContainerObjectMapping.serverMappedId ,
                                                tbl_melvobexContainerObjectMapping.objectClientId ,
                                                tbl_melvobexContainerObjectMapping.containerId ,
                                                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                                                tbl_melvobexContainerObjectMapping.templateClientId,
                                                tbl_melvobexContainerObjectMapping.ip ,
                                                tbl_melvobexContainerObjectMapping.portNo ,
                                                tbl_melvobexContainerObjectMapping.deviceId ,
                                                tbl_melvobexContainerObjectMapping.instanceId ,
                                                tbl_melvobexContainerObjectMapping.objectName ,
                                                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                                                tbl_melvobexContainerObjectMapping.maxValue ,
                                                tbl_melvobexContainerObjectMapping.minValue ,
                                                tbl_melvobexContainerObjectMapping.presentValue ,
                                                tbl_melvobexContainerObjectMapping.units ,
                                                tbl_melvobexContainerObjectMapping.objectType ,
                                                tbl_melvobexContainerObjectMapping.unitCategoryId ,
                                                tbl_melvobexContainerObjectMapping.unitId ,
                                                tbl_melvobexContainerObjectMapping.conversionValue ,
                                                tbl_melvobexContainerObjectMapping.energyType ,
                                                tbl_melvobexContainerObjectMapping.isUsed ,
                                                tbl_melvobexContainerObjectMapping.isActive ,
                                                tbl_melvobexContainerObjectMapping.createdDatetime,
                                                tbl_melvobexContainerObjectMapping.createdBy,
                                                tbl_melvobexContainerObjectMapping.updatedDatetime,
                                                tbl_melvobexContainerObjectMapping.updatedBy,
                                                tbl_melvobexContainerObjectMapping.companyId,
                                                tbl_melvobexContainerObjectMapping.siteId,
                                                tbl_Sentinell.name AS 'deviceName',
                                                tbl_containers.containerName AS 'containerName',
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping";
                // isActive -1 means any object status: the device join is fixed to active devices
                // and the object status test is dropped. Any other value, e.g. 0, requires both
                // the device row and the object row to have that status.
                if (isActive == -1)
                {
                    SQLiteQuary += @" INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1";
                }
                else
                {
                    SQLiteQuary += @" INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=@isActive";
                }
                // Containers with status 0 or 1 qualify in both branches, so containers at -1
                // never contribute objects here.
                SQLiteQuary += @" INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1)";
                if (isActive == -1)
                {
                    SQLiteQuary += @" WHERE   tbl_melvobexContainerObjectMapping.melvobexId ='@melvobexDeviceId'   and tbl_melvobexContainerObjectMapping.containerId ='@containerId'  and tbl_melvobexContainerObjectMapping.siteId ='@siteId'";
                }
                else
                {
                    SQLiteQuary += @" WHERE   tbl_melvobexContainerObjectMapping.melvobexId ='@melvobexDeviceId'   and tbl_melvobexContainerObjectMapping.containerId ='@containerId'  and tbl_melvobexContainerObjectMapping.siteId ='@siteId' and tbl_melvobexContainerObjectMapping.isActive=@isActive ";
                }
                SQLiteQuary = SQLiteQuary.Replace("@melvobexDeviceId", deviceId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@containerId", containerId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                // Substitution runs after both branches. In the -1 branch no '@isActive' token
                // remains, so this Replace changes nothing there.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device container object by device id and site id and status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceObjectByDeviceIdAndSiteIdAndStatus(string deviceId, string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same as the device-and-container query above, but across all containers of the
                // device at the site.
                string SQLiteQuary = @" SELECT  
                                                tbl_melvobexContainerObjectMapping.melvobexId ,
                                                tbl_melvobexContainerObjectMapping.serverMappedId ,
                                                tbl_melvobexContainerObjectMapping.objectClientId ,
                                                tbl_melvobexContainerObjectMapping.containerId ,
                                                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                                                tbl_melvobexContainerObjectMapping.templateClientId,
                                                tbl_melvobexContainerObjectMapping.ip ,
                                                tbl_melvobexContainerObjectMapping.portNo ,
                                                tbl_melvobexContainerObjectMapping.deviceId ,
                                                tbl_melvobexContainerObjectMapping.instanceId ,
                                                tbl_melvobexContainerObjectMapping.objectName ,
                                                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                                                tbl_melvobexContainerObjectMapping.maxValue ,
                                                tbl_melvobexContainerObjectMapping.minValue ,
                                                tbl_melvobexContainerObjectMapping.presentValue ,
                                                tbl_melvobexContainerObjectMapping.units ,
                                                tbl_melvobexContainerObjectMapping.objectType ,
                                                tbl_melvobexContainerObjectMapping.unitCategoryId ,
                                                tbl_melvobexContainerObjectMapping.unitId ,
                                                tbl_melvobexContainerObjectMapping.conversionValue ,
                                                tbl_melvobexContainerObjectMapping.energyType ,
                                                tbl_melvobexContainerObjectMapping.isUsed ,
                                                tbl_melvobexContainerObjectMapping.isActive ,
                                                tbl_melvobexContainerObjectMapping.createdDatetime,
                                                tbl_melvobexContainerObjectMapping.createdBy,
                                                tbl_melvobexContainerObjectMapping.updatedDatetime,
                                                tbl_melvobexContainerObjectMapping.updatedBy,
                                                tbl_melvobexContainerObjectMapping.companyId,
                                                tbl_melvobexContainerObjectMapping.siteId,
                                                tbl_Sentinell.name AS 'deviceName',
                                                tbl_containers.containerName AS 'containerName',
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping";
                // -1 again means active devices and objects of every status; any other value
                // filters the device row and the object row alike.
                if (isActive == -1)
                {
                    SQLiteQuary += @" INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1";
                }
                else
                {
                    SQLiteQuary += @" INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=@isActive";
                }
                SQLiteQuary += @" INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1)";
                if (isActive == -1)
                {
                    SQLiteQuary += @" WHERE   tbl_melvobexContainerObjectMapping.melvobexId ='@melvobexDeviceId' and tbl_melvobexContainerObjectMapping.siteId ='@siteId'";
                }
                else
                {
                    SQLiteQuary += @" WHERE   tbl_melvobexContainerObjectMapping.melvobexId ='@melvobexDeviceId' and tbl_melvobexContainerObjectMapping.siteId ='@siteId' and tbl_melvobexContainerObjectMapping.isActive=@isActive ";
                }
                SQLiteQuary = SQLiteQuary.Replace("@melvobexDeviceId", deviceId.ToString());
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                // In the -1 case the text holds no '@isActive' token, so this call leaves it
                // unchanged.
                SQLiteQuary = SQLiteQuary.Replace("@isActive", isActive.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Lists distinct objects at a site for active devices, skipping containers of type 2 and
        /// objects whose isActive is 0. Because DISTINCT covers the container columns, an object
        /// linked in two containers yields two rows.
        /// </summary>
        public DataTable GetAllObjectsBySiteId(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                string SQLiteQuary = @" SELECT DISTINCT tbl_melvobexContainerObjectMapping.objectClientId,
                                                  tbl_melvobexContainerObjectMapping.objectName,
                                                  tbl_melvobexContainerObjectMapping.modifiedObjectName,
                                                  tbl_Sentinell.name AS deviceName,
                                                  tbl_Sentinell.type as deviceType,
                                                  tbl_Sentinell.sentinellId as serverDeviceId,
                                                  tbl_containers.containerName AS containerName,
                                                  tbl_containers.containerId AS containerServerId,
                                                  tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping";
                SQLiteQuary += @" INNER  JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1";
                SQLiteQuary += @" INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1)";
                SQLiteQuary += @" WHERE  tbl_melvobexContainerObjectMapping.siteId ='@siteId'";
                // containerType 2 is excluded in WHERE, after the joins; other types pass.
                SQLiteQuary += @" AND  tbl_containers.containerType NOT IN(2)";
                // NOT IN(0) keeps objects of every status except 0, so rows at both 1 and -1 are
                // listed.
                SQLiteQuary += @" AND  tbl_melvobexContainerObjectMapping.isActive NOT IN(0)";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device container object by status and site id
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceContainersObjectBySiteIdAndStatus(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Despite the name, there is no object status filter. Objects of every isActive
                // value are returned, provided the device is active and the container has status 0
                // or 1. DISTINCT removes identical rows produced by the joins, and the o* display
                // settings are included.
                string SQLiteQuary = @" SELECT DISTINCT tbl_melvobexContainerObjectMapping.melvobexId ,
                                                tbl_melvobexContainerObjectMapping.serverMappedId ,
                                                tbl_melvobexContainerObjectMapping.objectClientId ,
                                                tbl_melvobexContainerObjectMapping.containerId ,
                                                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                                                tbl_melvobexContainerObjectMapping.templateClientId,
                                                tbl_melvobexContainerObjectMapping.ip ,
                                                tbl_melvobexContainerObjectMapping.portNo ,
                                                tbl_melvobexContainerObjectMapping.deviceId ,
                                                tbl_melvobexContainerObjectMapping.instanceId ,
                                                tbl_melvobexContainerObjectMapping.objectName ,
                                                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                                                tbl_melvobexContainerObjectMapping.maxValue ,
                                                tbl_melvobexContainerObjectMapping.minValue ,
                                                tbl_melvobexContainerObjectMapping.presentValue ,
                                                tbl_melvobexContainerObjectMapping.units ,
                                                tbl_melvobexContainerObjectMapping.objectType ,
                                                tbl_melvobexContainerObjectMapping.unitCategoryId ,
                                                tbl_melvobexContainerObjectMapping.unitId ,
                                                tbl_melvobexContainerObjectMapping.conversionValue ,
                                                tbl_melvobexContainerObjectMapping.energyType ,
                                                tbl_melvobexContainerObjectMapping.isUsed ,
                                                tbl_melvobexContainerObjectMapping.isActive ,
                                                tbl_melvobexContainerObjectMapping.oMinValue ,
                                                tbl_melvobexContainerObjectMapping.oMaxValue ,
                                                tbl_melvobexContainerObjectMapping.oIncrementValue ,
                                                tbl_melvobexContainerObjectMapping.oDecimalPlace ,
                                                tbl_melvobexContainerObjectMapping.oIsReadOnly ,
                                                tbl_melvobexContainerObjectMapping.companyId,
                                                tbl_melvobexContainerObjectMapping.siteId,
                                                tbl_Sentinell.name AS deviceName,
                                                tbl_Sentinell.type as deviceType,
                                                tbl_Sentinell.sentinellId as serverDeviceId,
                                                tbl_containers.containerName AS containerName,
                                                tbl_containers.containerId AS containerServerId,
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping";
                SQLiteQuary += @" INNER  JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1";
                SQLiteQuary += @" INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1)";
                SQLiteQuary += @" WHERE  tbl_melvobexContainerObjectMapping.siteId ='@siteId'";
                // Containers of type 2 are left out, as in GetAllObjectsBySiteId.
                SQLiteQuary += @" AND  tbl_containers.containerType NOT IN(2)";
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId.ToString());
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device mapping container object
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="siteId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="containerType"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceMappingContainersObject(string deviceId, string siteId, string objectClientId, int containerType, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Looks up one object by device, object client id and site, limited to containers
                // of the given type. The device must be active, and the container must have status
                // 0 or 1.
                string SQLiteQuary = @" SELECT  
                tbl_melvobexContainerObjectMapping.melvobexId ,
                tbl_melvobexContainerObjectMapping.serverMappedId ,
                tbl_melvobexContainerObjectMapping.objectClientId ,
                tbl_melvobexContainerObjectMapping.containerId ,
                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                tbl_melvobexContainerObjectMapping.ip ,
                tbl_melvobexContainerObjectMapping.portNo ,
                tbl_melvobexContainerObjectMapping.deviceId ,
                tbl_melvobexContainerObjectMapping.instanceId ,
                tbl_melvobexContainerObjectMapping.objectName ,
                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                tbl_melvobexContainerObjectMapping.maxValue ,
                tbl_melvobexContainerObjectMapping.minValue ,
                tbl_melvobexContainerObjectMapping.presentValue ,
                tbl_melvobexContainerObjectMapping.units ,
                tbl_melvobexContainerObjectMapping.objectType ,
                tbl_melvobexContainerObjectMapping.isActive ,
                tbl_melvobexContainerObjectMapping.createdDatetime,
                tbl_melvobexContainerObjectMapping.createdBy,
                tbl_melvobexContainerObjectMapping.updatedDatetime,
                tbl_melvobexContainerObjectMapping.updatedBy,
                tbl_melvobexContainerObjectMapping.companyId,
                tbl_melvobexContainerObjectMapping.siteId,
                tbl_Sentinell.name AS 'deviceName',
                tbl_containers.containerName AS 'containerName',
                tbl_containers.containerType
                FROM  tbl_melvobexContainerObjectMapping";
                SQLiteQuary += @" INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 ";
                SQLiteQuary += @" INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1) ";
                // -1 drops the object status test. containerType is quoted in both branches, so 3
                // is compared as '3'.
                if (isActive == -1)
                {
                    SQLiteQuary = SQLiteQuary + " WHERE   tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'   and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "' AND tbl_containers.containerType='" + containerType + "'";
                }
                else
                {
                    // isActive is concatenated as an int, so 0 becomes isActive=0.
                    SQLiteQuary = SQLiteQuary + " WHERE   tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'   and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "' and tbl_melvobexContainerObjectMapping.isActive=" + isActive + " AND tbl_containers.containerType='" + containerType.ToString() + "'";
                }
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex container mapped object
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="deviceId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexContainerMappedObject(string containerId, string deviceId, string objectClientId, int isActive)
        {
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Reads the row id and name fields straight from the mapping table with no joins,
                // so device and container status do not affect the result.
                SQLiteQuary += " SELECT tbl_melvobexContainerObjectMapping.id";
                SQLiteQuary += " ,tbl_melvobexContainerObjectMapping.objectClientId";
                SQLiteQuary += " ,tbl_melvobexContainerObjectMapping.objectName";
                SQLiteQuary += " ,tbl_melvobexContainerObjectMapping.modifiedObjectName";
                SQLiteQuary += " ,tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId";
                SQLiteQuary += " ,tbl_melvobexContainerObjectMapping.deviceId";
                SQLiteQuary += " ,tbl_melvobexContainerObjectMapping.objectType";
                SQLiteQuary += " FROM tbl_melvobexContainerObjectMapping";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                // Only 0 and 1 add a status filter. -1, or any other value, returns matching rows
                // of every status.
                if (isActive == 1 || isActive == 0)
                {
                    SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                }
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex mapping without template container object
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="siteId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMappingWithoutTemplateContainersObject(string deviceId, string siteId, string objectClientId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Unlike most readers, this join also accepts containers with status -1. Type-2
                // containers are excluded inside the join condition rather than in WHERE, which
                // for an inner join has the same effect.
                string SQLiteQuary = @" SELECT  
                tbl_melvobexContainerObjectMapping.melvobexId ,
                tbl_melvobexContainerObjectMapping.serverMappedId ,
                tbl_melvobexContainerObjectMapping.objectClientId ,
                tbl_melvobexContainerObjectMapping.containerId ,
                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                tbl_melvobexContainerObjectMapping.ip ,
                tbl_melvobexContainerObjectMapping.portNo ,
                tbl_melvobexContainerObjectMapping.deviceId ,
                tbl_melvobexContainerObjectMapping.instanceId ,
                tbl_melvobexContainerObjectMapping.objectName ,
                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                tbl_melvobexContainerObjectMapping.maxValue ,
                tbl_melvobexContainerObjectMapping.minValue ,
                tbl_melvobexContainerObjectMapping.presentValue ,
                tbl_melvobexContainerObjectMapping.units ,
                tbl_melvobexContainerObjectMapping.objectType ,
                tbl_melvobexContainerObjectMapping.isActive ,
                tbl_melvobexContainerObjectMapping.createdDatetime,
                tbl_melvobexContainerObjectMapping.createdBy,
                tbl_melvobexContainerObjectMapping.updatedDatetime,
                tbl_melvobexContainerObjectMapping.updatedBy,
                tbl_melvobexContainerObjectMapping.companyId,
                tbl_melvobexContainerObjectMapping.siteId,
                tbl_Sentinell.name AS 'deviceName',
                tbl_containers.containerName AS 'containerName',
                tbl_containers.containerType
                FROM  tbl_melvobexContainerObjectMapping
                INNER  JOIN   tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 
                INNER  JOIN   tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1,-1) AND tbl_containers.containerType not in (2)";
                // -1 returns the object at any status; any other value must match the object row
                // exactly.
                if (isActive == -1)
                {
                    SQLiteQuary = SQLiteQuary + " WHERE   tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'   and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "'";
                }
                else
                {
                    SQLiteQuary = SQLiteQuary + " WHERE   tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'   and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "' and tbl_melvobexContainerObjectMapping.isActive=" + isActive.ToString();
                }
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex container mapped object
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="siteId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexContainerMappedObject(string deviceId, string containerId, string siteId, string objectClientId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Five-argument overload: the same object lookup as the four-argument one, also
                // filtered by site. It joins to the device and container rows, which adds their
                // names, requires an active device and requires container status 0 or 1.
                string SQLiteQuary = @" SELECT  
                                tbl_melvobexContainerObjectMapping.melvobexId ,
                                tbl_melvobexContainerObjectMapping.serverMappedId ,
                                tbl_melvobexContainerObjectMapping.objectClientId ,
                                tbl_melvobexContainerObjectMapping.containerId ,
                                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                                tbl_melvobexContainerObjectMapping.ip ,
                                tbl_melvobexContainerObjectMapping.portNo ,
                                tbl_melvobexContainerObjectMapping.deviceId ,
                                tbl_melvobexContainerObjectMapping.instanceId ,
                                tbl_melvobexContainerObjectMapping.objectName ,
                                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                                tbl_melvobexContainerObjectMapping.maxValue ,
                                tbl_melvobexContainerObjectMapping.minValue ,
                                tbl_melvobexContainerObjectMapping.presentValue ,
                                tbl_melvobexContainerObjectMapping.units ,
                                tbl_melvobexContainerObjectMapping.objectType ,
                                tbl_melvobexContainerObjectMapping.isActive ,
                                tbl_melvobexContainerObjectMapping.createdDatetime,
                                tbl_melvobexContainerObjectMapping.createdBy,
                                tbl_melvobexContainerObjectMapping.updatedDatetime,
                                tbl_melvobexContainerObjectMapping.updatedBy,
                                tbl_melvobexContainerObjectMapping.companyId,
                                tbl_melvobexContainerObjectMapping.siteId,
                                tbl_Sentinell.name AS 'deviceName',
                                tbl_containers.containerName AS 'containerName',
                                tbl_containers.containerType
                                FROM  tbl_melvobexContainerObjectMapping
                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 
                                INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1)";
                // -1 again removes only the object status test; device and container conditions
                // stay in the joins.
                if (isActive == -1)
                {
                    SQLiteQuary = SQLiteQuary + " WHERE  tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'  and tbl_melvobexContainerObjectMapping.containerId = '" + containerId + "'  and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "'";
                }
                else
                {
                    SQLiteQuary = SQLiteQuary + " WHERE  tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'  and tbl_melvobexContainerObjectMapping.containerId = '" + containerId + "'  and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "' and tbl_melvobexContainerObjectMapping.isActive=" + isActive.ToString();
                }

                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get device mapped object
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="siteId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetDeviceMappedObject(string deviceId, string siteId, string objectClientId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns an object's rows across every container of a device at a site, including
                // objectControllerType. Type-2 containers are excluded in the join, and the device
                // must be active.
                string SQLiteQuary = @" SELECT  
                                tbl_melvobexContainerObjectMapping.melvobexId ,
                                tbl_melvobexContainerObjectMapping.serverMappedId ,
                                tbl_melvobexContainerObjectMapping.objectClientId ,
                                tbl_melvobexContainerObjectMapping.containerId ,
                                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                                tbl_melvobexContainerObjectMapping.ip ,
                                tbl_melvobexContainerObjectMapping.portNo ,
                                tbl_melvobexContainerObjectMapping.deviceId ,
                                tbl_melvobexContainerObjectMapping.instanceId ,
                                tbl_melvobexContainerObjectMapping.objectName ,
                                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                                tbl_melvobexContainerObjectMapping.maxValue ,
                                tbl_melvobexContainerObjectMapping.minValue ,
                                tbl_melvobexContainerObjectMapping.presentValue ,
                                tbl_melvobexContainerObjectMapping.units ,
                                tbl_melvobexContainerObjectMapping.objectType ,
                                tbl_melvobexContainerObjectMapping.isActive ,
                                tbl_melvobexContainerObjectMapping.createdDatetime,
                                tbl_melvobexContainerObjectMapping.createdBy,
                                tbl_melvobexContainerObjectMapping.updatedDatetime,
                                tbl_melvobexContainerObjectMapping.updatedBy,
                                tbl_melvobexContainerObjectMapping.companyId,
                                tbl_melvobexContainerObjectMapping.siteId,
                                tbl_melvobexContainerObjectMapping.objectControllerType,
                                tbl_Sentinell.name AS 'deviceName',
                                tbl_containers.containerName AS 'containerName',
                                tbl_containers.containerType
                                FROM  tbl_melvobexContainerObjectMapping
                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 
                                INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1) AND tbl_containers.containerType not in (2) ";
                // -1 lists the object at any status; otherwise only rows with exactly that
                // isActive are returned.
                if (isActive == -1)
                {
                    SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'    and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "'";
                }
                else
                {
                    SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.melvobexId = '" + deviceId + "'  and tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'    and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "' and tbl_melvobexContainerObjectMapping.isActive=" + isActive.ToString();
                }
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get container by parent container id and user id and site id
        /// </summary>
        /// <param name="parentContainerId"></param>
        /// <param name="userId"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public DataTable GetContainerByParentContainerIdUserIdSiteId(string parentContainerId, string userId, string siteId)
        {
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Lists the child containers of a parent. The self-join alias Pc is the parent row
                // and supplies its name as parentCategory.
                SQLiteQuary += " SELECT tbl_containers.id";
                SQLiteQuary += " ,tbl_containers.containerClientId";
                SQLiteQuary += " ,tbl_containers.containerName";
                SQLiteQuary += " ,tbl_containers.parentContainerId";
                SQLiteQuary += " ,tbl_containers.containerId";
                SQLiteQuary += " ,tbl_containers.templateClientId";
                SQLiteQuary += " ,tbl_containers.templateId";
                SQLiteQuary += " ,Pc.containerName as 'parentCategory'";
                SQLiteQuary += " ,tbl_containers.isActive";
                SQLiteQuary += " ,tbl_containers.createdDatetime";
                SQLiteQuary += " ,tbl_containers.createdBy";
                SQLiteQuary += " ,tbl_containers.updatedDatetime";
                SQLiteQuary += " ,tbl_containers.updatedBy";
                SQLiteQuary += " ,tbl_containers.descriptions";
                SQLiteQuary += " ,tbl_containers.comment";
                SQLiteQuary += " ,tbl_containers.types";
                SQLiteQuary += " ,tbl_containers.containerType";
                SQLiteQuary += " FROM tbl_containers";
                // A left join keeps children whose parent row is not found, with parentCategory
                // NULL, as long as no site filter is added below.
                SQLiteQuary += " LEFT OUTER JOIN tbl_containers Pc ON Pc.containerClientId = tbl_containers.parentContainerId";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_containers.parentContainerId ='" + parentContainerId + "'";
                // Container statuses -1, 0 and 1 are all included.
                SQLiteQuary += " AND tbl_containers.isActive in (0,1,-1)";
                // An empty siteId skips both site filters. A null siteId throws on Length, and the
                // catch returns the empty table.
                if (siteId.Length > 0)
                {
                    SQLiteQuary = SQLiteQuary + " AND tbl_containers.siteId ='" + siteId + "'";
                    // This Pc test sits in WHERE, so a child whose parent row is missing has a
                    // NULL Pc.siteId and is dropped once siteId is given. In that case the left
                    // join behaves like an inner join.
                    SQLiteQuary = SQLiteQuary + " AND Pc.siteId ='" + siteId + "'";
                }
                // An empty userId returns children created by anyone; otherwise only those whose
                // createdBy matches.
                if (userId.Length > 0)
                {
                    SQLiteQuary = SQLiteQuary + " AND tbl_containers.createdBy ='" + userId + "'";
                }
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get sub containers from mapping by device id container id site id status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetSubContainersFromMappingByDeviceIdContainerIdSiteIdStatus(string deviceId, string containerId, string siteId, string isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns the mapping row whose subContainerId equals containerId for the device,
                // site and status. isActive is a string and is placed bare. The LEFT OUTER JOIN
                // keeps the mapping row when no container row matches, with container columns
                // NULL, while the device must be active and at the site.
                string SQLiteQuary = @" SELECT  
                                tbl_melvobexSubContainerMapping.melvobexId ,
                                tbl_melvobexSubContainerMapping.subContainerId ,
                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                tbl_melvobexSubContainerMapping.isActive ,
                                tbl_melvobexSubContainerMapping.createdDatetime,
                                tbl_melvobexSubContainerMapping.createdBy,
                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                tbl_melvobexSubContainerMapping.updatedBy,
                                tbl_melvobexSubContainerMapping.companyId,
                                tbl_melvobexSubContainerMapping.siteId,
                                tbl_Sentinell.name AS 'deviceName',
                                tbl_containers.containerName AS 'containerName',
                                tbl_containers.templateClientId ,
                                tbl_containers.templateId ,
                                tbl_containers.containerType
                                FROM  tbl_melvobexSubContainerMapping
                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.isActive=1 and tbl_Sentinell.siteId='@siteId'
                                LEFT OUTER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.isActive IN (0,1) and tbl_containers.siteId='@siteId'
                                WHERE   tbl_melvobexSubContainerMapping.melvobexId = '" + deviceId + "'   and tbl_melvobexSubContainerMapping.subContainerId = '" + containerId + "'  and tbl_melvobexSubContainerMapping.siteId = '" + siteId + "' and tbl_melvobexSubContainerMapping.isActive=" + isActive + "";
                // Replace scans the whole text, including values already concatenated into WHERE,
                // and fills the two '@siteId' tokens in the join conditions.
                SQLiteQuary = SQLiteQuary.Replace("@siteId", siteId);
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get container by container clientId
        /// </summary>
        /// <param name="containerClientId"></param>
        /// <returns></returns>
        public DataTable GetContainerByContainerClientId(string containerClientId, string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns the container row plus serverParentId, found by a correlated subquery
                // that matches the parent by client id or by server id within the same site. For
                // example, parentContainerId 'C7' and a row with containerClientId 'C7' and
                // containerId 42 give serverParentId 42. When nothing matches, serverParentId is
                // NULL.
                string SQLiteQuary = @" Select id,
                containerId,
                containerClientId,
                containerName,
                parentContainerId,
                templateClientId,
                templateId ,
                descriptions,
                comment,
                containerType,
                types,
                isActive,
                createdDatetime,
                createdBy,
                updatedDatetime,
                (Select A.containerId from tbl_containers  A where (A.siteId=tbl_containers.siteId AND (A.containerClientId=tbl_containers.parentContainerId OR A.containerId=tbl_containers.parentContainerId))) as serverParentId,
                updatedBy,
                companyId from tbl_containers where containerClientId='" + containerClientId + "' AND tbl_containers.siteId='" + siteId + "'";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        ///  Delete melvobex device container mapping
        /// </summary>
        /// <returns></returns>
        public int DeleteMelvobexDeviceMapping()
        {
            // Stays 0 if the batch throws.
            int result = 0;
            try
            {
                // Empties thirteen tables in one batch, with no site or device filter:
                // aggregation, template, device, mapping, log and container tables alike.
                // tbl_containers is cleared last.
                string SQLiteQuary = "delete from tbl_aggregation;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_itemAggregation;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_templateAggregation;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_Sentinell;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexSubContainerMapping;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_defaultContainerAggregation;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexDeviceMapping;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexContainerObjectMapping;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexContainersMapping;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_actionLogs;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_logs;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_templateObjects;";
                SQLiteQuary = SQLiteQuary + "delete from tbl_containers;";
                // All thirteen deletes go to DataLayer as one text, and its status is returned.
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Get template objects by container id
        /// </summary>
        /// <param name="containerClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetTemplateObjectsByContainerId(string containerClientId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // SELECT * returns whatever columns tbl_templateObjects defines, filtered by exact
                // status and container client id.
                string SQLiteQuary = " select * from tbl_templateObjects";
                SQLiteQuary = SQLiteQuary + " where tbl_templateObjects.isActive=" + isActive.ToString();
                SQLiteQuary = SQLiteQuary + " and tbl_templateObjects.containerClientId='" + containerClientId + "'";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get template objects by container id
        /// </summary>
        /// <param name="containerClientId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetTemplateObjectsByContainerId(string containerClientId, string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same query as the two-argument overload with an added site filter, so identical
                // container client ids at other sites are excluded.
                string SQLiteQuary = " select * from tbl_templateObjects";
                SQLiteQuary = SQLiteQuary + " where tbl_templateObjects.isActive=" + isActive.ToString();
                SQLiteQuary = SQLiteQuary + " and tbl_templateObjects.containerClientId='" + containerClientId + "'";
                SQLiteQuary = SQLiteQuary + " and tbl_templateObjects.siteId='" + siteId + "'";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Get melvobex device sub containers in mapping by device id and container id and site id and status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="parentContainerId"></param>
        /// <param name="siteId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable GetMelvobexDeviceSubContainersInMappingByDeviceIdAndContainerIdAndSiteIdAndStatus(string deviceId, string parentContainerId, string siteId, int isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Lists the sub-containers directly under one parent for a device. Unlike
                // GetContainerByParentContainerIdAndDeviceId, it filters by site and status.
                string SQLiteQuary = @" SELECT        tbl_melvobexSubContainerMapping.melvobexId ,
                                                tbl_melvobexSubContainerMapping.subContainerId ,
                                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                                tbl_melvobexSubContainerMapping.isActive ,
                                                tbl_melvobexSubContainerMapping.createdDatetime,
                                                tbl_melvobexSubContainerMapping.createdBy,
                                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                                tbl_melvobexSubContainerMapping.updatedBy,
                                                tbl_melvobexSubContainerMapping.companyId,
                                                tbl_melvobexSubContainerMapping.siteId,
                                                tbl_Sentinell.name AS 'deviceName',
                                                tbl_containers.containerName AS 'containerName',
                                                tbl_containers.templateClientId ,
                                                tbl_containers.templateId ,
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexSubContainerMapping";
                // The device row must have the same status as the mapping rows and belong to the
                // site.
                SQLiteQuary = SQLiteQuary + @" INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.isActive=" + isActive.ToString() + " AND tbl_Sentinell.siteId='" + siteId + "'";
                SQLiteQuary = SQLiteQuary + @" INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.isActive IN (0,1) AND tbl_containers.siteId='" + siteId + "'";
                // Matching is on parentContainerId, so only one level of children is returned;
                // grandchildren need a further call with each subContainerId.
                SQLiteQuary = SQLiteQuary + @" WHERE tbl_melvobexSubContainerMapping.melvobexId = '" + deviceId + "'   and tbl_melvobexSubContainerMapping.parentContainerId = '" + parentContainerId + "'  and tbl_melvobexSubContainerMapping.siteId = '" + siteId + "' and tbl_melvobexSubContainerMapping.isActive=" + isActive + "";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Delete melvobex device mapping
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int DeleteMelvobexDeviceMappingObject(string deviceId, string containerId, string objectClientId, int isActive)
        {
            int result = 0;
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Aggregation rows for the device, container and object are deleted first,
                // regardless of status. The mapping row is deleted only when its isActive matches,
                // so a status mismatch removes the aggregation rows but leaves the mapping.
                SQLiteQuary = SQLiteQuary + " delete from  tbl_itemAggregation where  deviceId='" + deviceId + "' AND containerId='" + containerId + "' AND objectId='" + objectClientId + "';";
                SQLiteQuary += " delete from  tbl_melvobexContainerObjectMapping ";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                // Both deletes run in one call, and the DataLayer status becomes the return value.
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update status melvobex device mapping object
        /// </summary>
        /// <param name="status"></param>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int UpdateStatusMelvobexDeviceMappingObject(int status, string deviceId, string containerId, string objectClientId, int isActive)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // The first statement copies the new status onto matching tbl_aggregation rows,
                // keyed there by melvobexDeviceId, clientId and objectId, and stamps
                // createdDatetime. For example, status 0 with isActive 1 deactivates active rows,
                // and rows already at 0 are untouched.
                SQLiteQuary = SQLiteQuary + " update tbl_aggregation set  createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", isActive=" + status.ToString() + " where  tbl_aggregation.melvobexDeviceId='" + deviceId + "' AND tbl_aggregation.clientId='" + containerId + "' AND tbl_aggregation.objectId='" + objectClientId + "' AND tbl_aggregation.isActive=" + isActive.ToString() + ";";
                // The mapping row changes status only if its current isActive equals the argument,
                // the same condition applied to tbl_aggregation.
                SQLiteQuary = SQLiteQuary + " update tbl_melvobexContainerObjectMapping set isActive=" + status.ToString();
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update container mapped object
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="containerId"></param>
        /// <param name="deviceId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int UpdateContainerMappedObject(string objectName, string containerId, string deviceId, string objectClientId, int isActive)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Only modifiedObjectName changes, so the original objectName is kept.
                // createdDatetime is reset to now, written unquoted.
                SQLiteQuary = SQLiteQuary + " update tbl_melvobexContainerObjectMapping set createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", modifiedObjectName='" + Utilities.handleSingleQuotes(objectName) + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                // As in GetMelvobexContainerMappedObject, only 0 or 1 add a status filter. Any
                // other value renames rows of every status.
                if (isActive == 1 || isActive == 0)
                {
                    SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                }
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Ge local mapping
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public DataTable GetLocalMapping(string siteId)
        {
            DataTable dt = new DataTable();
            string SQLiteQuary = string.Empty;
            try
            {
                // Returns every column of tbl_melvobexMapping for the site. After SaveMappingLocal
                // runs, the site has a single row here.
                SQLiteQuary += " SELECT * FROM tbl_melvobexMapping ";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexMapping.siteId = '" + siteId + "'";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Save mapping local
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="siteId"></param>
        /// <param name="description"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public DataTable SaveMappingLocal(string userId, string siteId, string description, string name)
        {
            DataTable dt = new DataTable();
            try
            {
                // The insert, the cleanup and the rowid query are sent together in one text.
                string SQLiteQuary = string.Empty;
                SQLiteQuary += " INSERT INTO tbl_melvobexMapping ";
                SQLiteQuary += " (createdDatetime ";
                SQLiteQuary += " ,createdBy ";
                SQLiteQuary += " ,description ";
                SQLiteQuary += " ,name ";
                SQLiteQuary += " ,siteId )";
                SQLiteQuary += " VALUES";
                SQLiteQuary = SQLiteQuary + " ('" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                // userId, description and name are quoted and pass through handleSingleQuotes;
                // siteId below is quoted as given.
                SQLiteQuary = SQLiteQuary + " ,'" + Utilities.handleSingleQuotes(userId) + "'";
                SQLiteQuary = SQLiteQuary + " ,'" + Utilities.handleSingleQuotes(description) + "'";
                SQLiteQuary = SQLiteQuary + " ,'" + Utilities.handleSingleQuotes(name) + "'";
                SQLiteQuary = SQLiteQuary + " ,'" + siteId + "');";
                // Deletes every other row for the site, keeping only the one just inserted. A
                // DELETE does not change last_insert_rowid(), so the SELECT after it still returns
                // the new row. For example, if rows 3 and 5 exist, the insert adds 6, rows 3 and 5
                // are removed, and rowId 6 is returned.
                SQLiteQuary = SQLiteQuary + " DELETE FROM tbl_melvobexMapping WHERE siteId=@siteId AND rowid <> last_insert_rowid();";
                SQLiteQuary += " select last_insert_rowid() as 'rowId' ";
                // Only the '@siteId' in the DELETE is a bound SQLiteParameter; the siteId inside
                // the INSERT is literal text.
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary, new System.Data.SQLite.SQLiteParameter("@siteId", siteId));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// Update mapping local
        /// </summary>
        /// <param name="mappingData"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public int UpdateMappingLocal(string mappingData, string siteId)
        {
            int result;
            try
            {
                // Writes mappingData, passed through handleSingleQuotes, onto every row for the
                // site.
                string SQLiteQuary = " UPDATE tbl_melvobexMapping SET mappingData='" + Utilities.handleSingleQuotes(mappingData) + "' WHERE  siteId='" + siteId + "';";
                // Uses SQLiteboolCallQuary, not the call most other writers here use, and returns
                // its value as is.
                result = DataLayer.SQLiteboolCallQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                // -1 marks an exception, so callers can tell it apart from the DataLayer result.
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Delete mapping local
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public int DeleteMappingLocal(string siteId)
        {
            int result;
            try
            {
                string SQLiteQuary = " DELETE FROM  tbl_melvobexMapping  WHERE  siteId='" + siteId + "';";
                // Removes every tbl_melvobexMapping row for the site through the same DataLayer
                // call as UpdateMappingLocal.
                result = DataLayer.SQLiteboolCallQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                // As in UpdateMappingLocal, -1 signals that the delete threw.
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Delete melvobex device by device id
        /// </summary>
        /// <param name="sentinellClientId"></param>
        /// <returns></returns>
        public int DeleteMelvobexDeviceByDeviceId(string sentinellClientId)
        {
            int result = 0;
            try
            {
                // Removes the device row and, in the same batch, its container, device,
                // sub-container and object mapping rows, plus tbl_itemAggregation rows whose
                // deviceId is the device's client id.
                string SQLiteQuary = " delete from tbl_Sentinell  where  sentinellClientId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexContainersMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexDeviceMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexSubContainerMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexContainerObjectMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_itemAggregation where  deviceId='" + sentinellClientId + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Unasigning device from user by device id
        /// </summary>
        /// <param name="sentinellClientId"></param>
        /// <returns></returns>
        public int UnAssignDeviceByDeviceId(string sentinellClientId)
        {
            int result = 0;
            try
            {
                // Unlike DeleteMelvobexDeviceByDeviceId, the device row is kept and only its
                // siteId is set to ''. The mapping and aggregation rows are deleted the same way.
                string SQLiteQuary = " update tbl_Sentinell set siteId=''  where  sentinellClientId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexContainersMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexDeviceMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexSubContainerMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_melvobexContainerObjectMapping where  melvobexId='" + sentinellClientId + "';";
                SQLiteQuary = SQLiteQuary + "delete from tbl_itemAggregation where  deviceId='" + sentinellClientId + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Delete melvobex device container by device id and container id and status
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int DeleteMelvobexDeviceContainerByDeviceIdAndContainerIdAndStatus(string deviceId, string containerId, string isActive)
        {
            int result = 0;
            try
            {
                // Order matters here. The tbl_itemAggregation delete keyed by this container's
                // objects reads tbl_melvobexContainerObjectMapping in a subquery, so it must run
                // before the object mapping rows are deleted at the end.
                string SQLiteQuary = " Delete from  tbl_melvobexContainersMapping  WHERE tbl_melvobexContainersMapping.melvobexId ='" + deviceId + "'  AND tbl_melvobexContainersMapping.containerId ='" + containerId + "'; ";
                SQLiteQuary = SQLiteQuary + " Delete from tbl_itemAggregation where  containerId='" + containerId + "' and deviceId='" + deviceId + "';";
                SQLiteQuary = SQLiteQuary + " Delete from tbl_itemAggregation where  objectId in (select tbl_melvobexContainerObjectMapping.objectClientId  from  tbl_melvobexContainerObjectMapping  WHERE  tbl_melvobexContainerObjectMapping .containerId='" + containerId + "' AND  tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "') and deviceId='" + deviceId + "';";
                // Also removes the link where this container is itself a sub-container of the
                // device.
                SQLiteQuary = SQLiteQuary + " Delete from  tbl_melvobexSubContainerMapping  WHERE  tbl_melvobexSubContainerMapping.subContainerId='" + containerId + "' AND  tbl_melvobexSubContainerMapping.melvobexId ='" + deviceId + "' ;  ";
                SQLiteQuary = SQLiteQuary + " Delete from  tbl_melvobexContainerObjectMapping  WHERE  tbl_melvobexContainerObjectMapping.containerId='" + containerId + "' AND  tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "' ;  ";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
                // After the direct rows are gone, the recursive walk removes descendants. result
                // is replaced by the walk's value: the status of the last batch run, or the
                // incoming value when there are no children.
                result = DeleteMelvobexDeviceContainerRecursiveCall(deviceId.ToString(), containerId, isActive, result);
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        ///  Delete melvobex device container recursive call
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="isActive"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public int DeleteMelvobexDeviceContainerRecursiveCall(string deviceId, string containerId, string isActive, int result)
        {
            try
            {
                // Finds the device's links whose parent is containerId. The lookup requires an
                // active device, so for an inactive device no children are found and nothing
                // further is deleted.
                DataTable dt = GetContainerByParentContainerIdAndDeviceId(containerId, deviceId);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each child gets the same deletes as the top level, again with the
                            // object-based aggregation delete placed ahead of the object mapping
                            // delete.
                            string SQLiteQuary = " Delete from  tbl_melvobexSubContainerMapping  where tbl_melvobexSubContainerMapping.melvobexId = '" + deviceId + "' AND tbl_melvobexSubContainerMapping.subContainerId ='" + dt.Rows[i]["subContainerId"].ToString() + "';";
                            SQLiteQuary = SQLiteQuary + " Delete from tbl_itemAggregation where  objectId in (select tbl_melvobexContainerObjectMapping.objectClientId  from  tbl_melvobexContainerObjectMapping  WHERE  tbl_melvobexContainerObjectMapping .containerId='" + dt.Rows[i]["subContainerId"].ToString() + "' AND  tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "') and deviceId='" + deviceId + "';";
                            SQLiteQuary = SQLiteQuary + " Delete from tbl_itemAggregation where  containerId='" + dt.Rows[i]["subContainerId"].ToString() + "' and deviceId='" + deviceId + "';";
                            SQLiteQuary = SQLiteQuary + " Delete from  tbl_melvobexContainerObjectMapping  WHERE  tbl_melvobexContainerObjectMapping.containerId='" + dt.Rows[i]["subContainerId"].ToString() + "' AND  tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "';";
                            // result is overwritten by each batch, so only the status of the most
                            // recent one survives.
                            result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
                            // Recursing on each child id walks the whole subtree depth first. For
                            // A with child B, which has child C, the top level deletes A's rows,
                            // then B's, then C's, and the walk stops when C has no children.
                            result = DeleteMelvobexDeviceContainerRecursiveCall(deviceId, dt.Rows[i]["subContainerId"].ToString(), isActive, result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Delete melvobex device template container and object
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int DeleteMelvobexDeviceTemplateContainerAndObject(string deviceId, string containerId, string isActive)
        {
            int result = 0;
            try
            {
                // Non-recursive: removes only this container's own links, object rows and
                // aggregation rows keyed by containerId. Descendant containers are left alone.
                string SQLiteQuary = "Delete from  tbl_melvobexContainersMapping  WHERE tbl_melvobexContainersMapping.melvobexId ='" + deviceId + "'  AND tbl_melvobexContainersMapping.containerId ='" + containerId + "'; ";
                SQLiteQuary = SQLiteQuary + " Delete from  tbl_melvobexSubContainerMapping  WHERE  tbl_melvobexSubContainerMapping.subContainerId='" + containerId + "' AND  tbl_melvobexSubContainerMapping.melvobexId ='" + deviceId + "' ;  ";
                SQLiteQuary = SQLiteQuary + " Delete from  tbl_melvobexContainerObjectMapping  WHERE  tbl_melvobexContainerObjectMapping .containerId='" + containerId + "' AND  tbl_melvobexContainerObjectMapping.melvobexId ='" + deviceId + "' ;  ";
                SQLiteQuary = SQLiteQuary + " Delete from tbl_itemAggregation where  containerId='" + containerId.ToString() + "' and deviceId='" + deviceId + "';";
                // All four deletes go in one call, and its status is returned.
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Get container by parent containerid and deviceid
        /// </summary>
        /// <param name="parentContainerId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public DataTable GetContainerByParentContainerIdAndDeviceId(string parentContainerId, string deviceId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns a device's sub-container links under one parent, at any status and any
                // site, provided the device row is active. The recursive delete above uses it to
                // find children.
                string SQLiteQuary = @" SELECT  
                                tbl_melvobexSubContainerMapping.melvobexId ,
                                tbl_melvobexSubContainerMapping.subContainerId ,
                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                tbl_melvobexSubContainerMapping.isActive ,
                                tbl_melvobexSubContainerMapping.createdDatetime,
                                tbl_melvobexSubContainerMapping.createdBy,
                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                tbl_melvobexSubContainerMapping.updatedBy,
                                tbl_melvobexSubContainerMapping.companyId,
                                tbl_melvobexSubContainerMapping.siteId
                                FROM  tbl_melvobexSubContainerMapping
                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.isActive=1 
                                WHERE   tbl_melvobexSubContainerMapping.melvobexId = '" + deviceId + "'   and tbl_melvobexSubContainerMapping.parentContainerId = '" + parentContainerId + "' ";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Design save bulk is default container agreegtion
        /// </summary>
        /// <param name="containerClientId"></param>
        /// <param name="melvobexDeviceId"></param>
        /// <param name="isDefaultAggregation"></param>
        /// <returns></returns>
        public string DesignBulkIsDefaultContainerAggregation(string containerClientId, string melvobexDeviceId, int isDefaultAggregation)
        {
            string q = string.Empty;
            try
            {
                // Sets the flag on both the top-level link and the sub-container link for the id,
                // because the same client id may appear in either table; a table without it simply
                // matches no rows. createdDatetime is fixed at build time, and the text is
                // returned for batching.
                q = " UPDATE tbl_melvobexContainersMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", isDefaultAggregation=" + isDefaultAggregation + " WHERE  melvobexId='" + melvobexDeviceId + "' AND containerId='" + containerClientId + "'; UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", isDefaultAggregation=" + isDefaultAggregation + " WHERE  melvobexId='" + melvobexDeviceId + "' AND subContainerId='" + containerClientId + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return q;
        }

        /// <summary>
        /// Update is default container agreegtion
        /// </summary>
        /// <param name="containerClientId"></param>
        /// <param name="melvobexDeviceId"></param>
        /// <param name="isDefaultAggregation"></param>
        /// <returns></returns>
        public int UpdateIsDefaultContainerAggregation(string containerClientId, string melvobexDeviceId, int isDefaultAggregation)
        {
            int result = 0;
            try
            {
                // Runs the same two updates directly. A container absent from one table changes no
                // rows there.
                string SQLiteQuary = " UPDATE tbl_melvobexContainersMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", isDefaultAggregation=" + isDefaultAggregation + " WHERE  melvobexId='" + melvobexDeviceId + "' AND containerId='" + containerClientId + "'; UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", isDefaultAggregation=" + isDefaultAggregation + " WHERE  melvobexId='" + melvobexDeviceId + "' AND subContainerId='" + containerClientId + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update energy unit type and conversion rate
        /// </summary>
        /// <param name="objectClientId"></param>
        /// <param name="containerClientId"></param>
        /// <param name="melvobexDeviceId"></param>
        /// <param name="energyType"></param>
        /// <param name="conversionRate"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int UpdateEnergyUnitTypeAndConversionRate(string objectClientId, string containerClientId, string melvobexDeviceId, string energyType, string conversionRate, int isActive)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // energyType and conversionValue are quoted as given; createdDatetime is reset to
                // now.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", energyType='" + energyType + "' , conversionValue='" + conversionRate + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexDeviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerClientId + "'";
                // Only a row whose isActive equals the argument is updated.
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update unit type on object
        /// </summary>
        /// <param name="objectClientId"></param>
        /// <param name="containerClientId"></param>
        /// <param name="melvobexDeviceId"></param>
        /// <param name="unitCategoryId"></param>
        /// <param name="unitId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public int UpdateUnitTypeOnObject(string objectClientId, string containerClientId, string melvobexDeviceId, string unitCategoryId, string unitId, int isActive)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // unitCategoryId and unitId are quoted; createdDatetime is reset to now.
                SQLiteQuary = SQLiteQuary + " update tbl_melvobexContainerObjectMapping set createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", unitCategoryId='" + unitCategoryId + "' , unitId='" + unitId + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexDeviceId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerClientId + "'";
                // Rows at any other status are left unchanged.
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + isActive.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Save BulkContainer Objects
        /// </summary>
        /// <param name="bulkQuery"></param>
        /// <returns></returns>
        public int SaveBulkContainerObjects(string bulkQuery)
        {
            int result = 0;
            try
            {
                // An empty batch is skipped and 0 is returned without touching the database. A
                // null batch throws on Length, and the catch also leaves 0.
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
        /// Update device scan time
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="scanTime"></param>
        /// <returns></returns>
        public async Task<int> UpdateDeviceScanTime(string deviceId, string scanTime)
        {
            // Runs the update on a thread-pool task, so the caller can await it without blocking.
            return await Task.Run(() =>
            {
                int result = 0;
                try
                {
                    // The scan time string is converted to milliseconds by Utilities and written
                    // unquoted. The device can be named either by sId or by sentinellClientId, and
                    // every device mapping of the matched devices is updated.
                    string SQLiteQuary = "UPDATE tbl_melvobexDeviceMapping SET deviceScanTime=" + Utilities.ConvertTimeIntoTotalMilliseconds(scanTime) + " WHERE melvobexId IN ( SELECT sentinellClientId FROM tbl_Sentinell WHERE (sId='" + deviceId + "' OR sentinellClientId='" + deviceId + "'));";
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return result;
            });
        }

        /// <summary>
        /// Update object name for melvobex
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="modifiedObjectName"></param>
        /// <param name="objectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <returns></returns>
        public int UpdateObjectName(string objectName, string modifiedObjectName, string objectClientId, string melvobexId, string containerId)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Sets both objectName and modifiedObjectName at any status, without touching
                // createdDatetime.
                SQLiteQuary = SQLiteQuary + " update tbl_melvobexContainerObjectMapping set modifiedObjectName='" + Utilities.handleSingleQuotes(modifiedObjectName) + "',objectName='" + Utilities.handleSingleQuotes(objectName) + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Read mapping device object
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public DataTable ReadMappingDeviceObject(string siteId, string objectClientId, string isActive)
        {
            DataTable dt = new DataTable();
            try
            {
                // Finds an object's rows across devices and containers at a site with an exact
                // status. isActive is a string placed bare, devices must be active, and type-2
                // containers are excluded.
                string SQLiteQuary = @" SELECT        tbl_melvobexContainerObjectMapping.melvobexId ,
                                                tbl_melvobexContainerObjectMapping.serverMappedId ,
                                                tbl_melvobexContainerObjectMapping.objectClientId ,
                                                tbl_melvobexContainerObjectMapping.containerId ,
                                                tbl_melvobexContainerObjectMapping.melvobexObjectMappedClientId ,
                                                tbl_melvobexContainerObjectMapping.ip ,
                                                tbl_melvobexContainerObjectMapping.portNo ,
                                                tbl_melvobexContainerObjectMapping.deviceId ,
                                                tbl_melvobexContainerObjectMapping.instanceId ,
                                                tbl_melvobexContainerObjectMapping.objectName ,
                                                tbl_melvobexContainerObjectMapping.modifiedObjectName ,
                                                tbl_melvobexContainerObjectMapping.maxValue ,
                                                tbl_melvobexContainerObjectMapping.minValue ,
                                                tbl_melvobexContainerObjectMapping.presentValue ,
                                                tbl_melvobexContainerObjectMapping.units ,
                                                tbl_melvobexContainerObjectMapping.objectType ,
                                                tbl_melvobexContainerObjectMapping.isActive ,
                                                tbl_melvobexContainerObjectMapping.createdDatetime,
                                                tbl_melvobexContainerObjectMapping.createdBy,
                                                tbl_melvobexContainerObjectMapping.updatedDatetime,
                                                tbl_melvobexContainerObjectMapping.updatedBy,
                                                tbl_melvobexContainerObjectMapping.companyId,
                                                tbl_melvobexContainerObjectMapping.siteId,
                                                tbl_Sentinell.name AS 'deviceName',
                                                tbl_containers.containerName AS 'containerName',
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping
                                                INNER  JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 
                                                INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1) AND tbl_containers.containerType not in (2)
                                                WHERE  tbl_melvobexContainerObjectMapping.objectClientId = '" + objectClientId + "'    and tbl_melvobexContainerObjectMapping.siteId = '" + siteId + "' and tbl_melvobexContainerObjectMapping.isActive=" + isActive + "";
                dt = DataLayer.SQLiteCallbQuary(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Update object name
        /// </summary>
        /// <param name="tObjectName"></param>
        /// <param name="tObjectId"></param>
        /// <param name="tClientId"></param>
        /// <param name="objectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateObjectName(string tObjectName, string tObjectId, string tClientId, string objectClientId, string melvobexId, string containerId, int status)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Re-keys the row: objectClientId becomes tClientId and instanceId becomes
                // tObjectId, so later lookups must use tClientId. modifiedObjectName is replaced,
                // and objectName is kept.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", modifiedObjectName='" + Utilities.handleSingleQuotes(tObjectName) + "',instanceId='" + tObjectId + "',objectClientId='" + tClientId + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                // The row is matched by its old objectClientId and its current status.
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + status.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update min max value
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="objectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateMinMaxValue(string minValue, string maxValue, string objectClientId, string melvobexId, string containerId, int status)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Stores display limits in oMinValue and oMaxValue, not in minValue and maxValue.
                // Both are quoted as given.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", oMinValue='" + minValue + "',oMaxValue='" + maxValue + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + status.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update incremnet value
        /// </summary>
        /// <param name="incrementValue"></param>
        /// <param name="objectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateIncrementValue(string incrementValue, string objectClientId, string melvobexId, string containerId, int status)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Writes oIncrementValue quoted and resets createdDatetime; the row is matched by
                // object, device, container and exact status.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", oIncrementValue='" + incrementValue + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + status.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update decimal place value
        /// </summary>
        /// <param name="decimalPlace"></param>
        /// <param name="objectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateDecimalPlaceValue(string decimalPlace, string objectClientId, string melvobexId, string containerId, int status)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Writes oDecimalPlace as a quoted value, e.g. 2 becomes '2', on the row with the
                // exact status.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + ", oDecimalPlace='" + decimalPlace + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + status.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Update isready only value
        /// </summary>
        /// <param name="isReadOnly"></param>
        /// <param name="objectClientId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateIsReadOnlyValue(string isReadOnly, string objectClientId, string melvobexId, string containerId, int status)
        {
            int result = 0;
            string SQLiteQuary = string.Empty;
            try
            {
                // Writes oIsReadOnly as given, quoted, on the row matched by object, device,
                // container and status.
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " , oIsReadOnly='" + isReadOnly + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + status.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Sets objectIconId on one object row at a given status and resets createdDatetime.
        /// </summary>
        public int UpdateObjectIconValue(string objectIconId, string objectClientId, string melvobexId, string containerId, int status)
        {
            // Starts at -1, so an exception returns -1 here while the sibling updates return 0.
            int result = -1;
            string SQLiteQuary = string.Empty;
            try
            {
                SQLiteQuary = SQLiteQuary + " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " , objectIconId='" + objectIconId + "'";
                SQLiteQuary = SQLiteQuary + " WHERE tbl_melvobexContainerObjectMapping.objectClientId ='" + objectClientId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.melvobexId ='" + melvobexId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.containerId ='" + containerId + "'";
                SQLiteQuary = SQLiteQuary + " AND tbl_melvobexContainerObjectMapping.isActive =" + status.ToString();
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(SQLiteQuary);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Save bulk query
        /// </summary>
        /// <param name="bulkQuery"></param>
        /// <returns></returns>
        public async Task<int> SaveBulkQuery(string bulkQuery)
        {
            // The asynchronous twin of SaveBulkContainerObjects: the same empty check and single
            // DataLayer call run inside Task.Run.
            return await Task.Run(() =>
            {
                int flag = 0;
                try
                {
                    // An empty batch returns 0 without a database call; a null one throws inside
                    // the task, and the catch keeps 0.
                    if (bulkQuery.Length > 0)
                    {
                        flag = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
                return flag;
            });
        }

        /// <summary>
        /// Reads objectControllerType for one object link and parses it as an int. It returns -1
        /// when no row matches or parsing fails.
        /// </summary>
        public int GetObejctControllerObjectIdFromMapping(string id, string melvobexId, string containerId)
        {
            int objectControllerId = -1;
            try
            {
                // There is no status filter; if several rows match, the first one returned is
                // used.
                string query = "SELECT objectControllerType FROM tbl_melvobexContainerObjectMapping WHERE tbl_melvobexContainerObjectMapping.objectClientId='" + id + "' AND tbl_melvobexContainerObjectMapping.melvobexId='" + melvobexId + "' AND tbl_melvobexContainerObjectMapping.containerId='" + containerId + "'";
                DataTable dt = DataLayer.SQLiteCallbQuary(query);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // A NULL or empty value becomes an empty string through ToString(), which
                    // Int32.Parse rejects. The catch then logs it, and -1 is returned.
                    return Int32.Parse(dt.Rows[0]["objectControllerType"].ToString());
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectControllerId;
        }
    }
}
