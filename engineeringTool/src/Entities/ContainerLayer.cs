/*
 * Keeps the local SQLite container tables in step with the user's edits and with the server. It
 * builds SQL statements as concatenated strings and runs them through DataLayer. It also turns
 * query rows into Container objects and calls the container REST endpoints. The methods named
 * Design... only return SQL text. Callers join several of these and run the batch once through
 * SaveBulkContainer, while the Save, Update, Get and Delete methods run their statements straight
 * away. A server sync goes GetAllContainerFromServer → GetContainerBySiteIdAPI →
 * SaveAndDeletedAllContainerAndTemplateObject, which queues deletes, inserts and aggregation
 * inserts, then fetches template objects through TemplateObjectFromResponse. Most methods catch
 * and log their own exceptions and return an empty table, empty string, 0, false or null instead
 * of throwing.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Every member is static and the class has no fields, so no state carries over between calls;
    /// each method reads what it needs from the database, the server or its arguments.
    /// </summary>
    public class ContainerLayer
    {

        /// <summary>
        /// Makes a value fit inside a '...' SQL literal by doubling each single quote, so "it's"
        /// becomes "it''s". A null value becomes an empty string, so the statement gets '' rather
        /// than failing on a null reference.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Decides whether a value is written bare or quoted. Text that long.TryParse accepts, such
        /// as "12", is written as 12. Anything else, such as "abc", is escaped and quoted as 'abc'.
        /// Null fails the parse and becomes ''.
        /// </summary>
        private static string NumberOrText(string value)
        {
            long number;
            return long.TryParse(value, out number) ? value : "'" + EscapeText(value) + "'";
        }

        /// <summary>
        /// Runs one batch that first deletes any row with this containerClientId, then inserts the
        /// new row, then selects last_insert_rowid(). Saving the same client id twice therefore
        /// replaces the row instead of adding a second one. The returned table holds the new rowid
        /// in a column named rowId. If building or running the batch throws, the empty DataTable
        /// created on entry is returned.
        /// </summary>
        public static DataTable SaveContainer(string containerId, string containerClientId, string containerName, string parentContainerId, string templateClientId, string templateId, string descriptions, string comments,string containerType,string types, string companyId, string siteId, int isActive, string userId)
        {
            DataTable dtConatinerDetail = new DataTable();
            try
            {
                // The delete must come before the insert in the same batch; if the order were
                // swapped, the freshly inserted row would be removed.
                string deleteQuery = " delete from tbl_containers where containerClientId = '" + EscapeText(containerClientId) + "';";
                string insertQuery = deleteQuery + " INSERT INTO tbl_containers ";
                insertQuery += " (containerId ";
                insertQuery += " ,containerClientId ";
                insertQuery += " ,containerName ";
                insertQuery += " ,parentContainerId ";
                insertQuery += " ,templateClientId ";
                insertQuery += " ,templateId ";
                insertQuery += " ,descriptions ";
                insertQuery += " ,comment ";
                insertQuery += " ,containerType ";
                insertQuery += " ,types ";
                insertQuery += " ,isActive ";
                insertQuery += " ,createdDatetime ";
                insertQuery += " ,createdBy ";
                insertQuery += " ,siteId ";
                insertQuery += " ,companyId )";
                insertQuery += " VALUES";
                insertQuery += " ('" + EscapeText(containerId) + "'";
                insertQuery += " ,'" + EscapeText(containerClientId) + "'";
                // The free-text fields (name, descriptions, comments) go through
                // Utilities.handleSingleQuotes, while the id and type fields use the local
                // EscapeText.
                insertQuery += " ,'" + Utilities.handleSingleQuotes(containerName) + "'";
                insertQuery += " ,'" + EscapeText(parentContainerId) + "'";
                insertQuery += " ,'" + EscapeText(templateClientId) + "'";
                insertQuery += " ,'" + EscapeText(templateId) + "'";
                insertQuery += " ,'" + Utilities.handleSingleQuotes(descriptions) + "'";
                insertQuery += " ,'" + Utilities.handleSingleQuotes(comments) + "'";
                insertQuery += " ,'" + EscapeText(containerType) + "'";
                insertQuery += " ,'" + EscapeText(types) + "'";
                // isActive is an int, so it is appended without quotes.
                insertQuery += " ," + isActive;
                // createdDatetime is stamped with the current time at the moment the query text is
                // built, not with any value from the caller.
                insertQuery += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                insertQuery += " ,'" + EscapeText(userId) + "'";
                insertQuery += " ,'" + EscapeText(siteId) + "'";
                insertQuery += " ,'" + EscapeText(companyId) + "');";
                // last_insert_rowid() is read in the same batch, right after the insert, so it
                // refers to the row this batch created.
                insertQuery += " select last_insert_rowid() as 'rowId' ";
                dtConatinerDetail = DataLayer.SQLiteCallbQuary(insertQuery);
            }
            catch (Exception ex)
            {
                // Each failure is logged twice: once to the print log with a fixed message for
                // this operation, and once with the exception text.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString()); 
            }
            return dtConatinerDetail;
        }

        /// <summary>
        /// Rewrites the container row matched by containerClientId. It also sets the
        /// createdDatetime column on the two mapping tables for rows that reference this client id.
        /// createdDatetime and createdBy on the container row are overwritten with the current time
        /// and userId on every update. Returns whatever SQLiteCallbQuaryWithBoolStatus reports, or
        /// 0 if an exception is caught.
        /// </summary>
        public static int UpdateContainer(string containerClientId, string containerName, string parentContainerId, string templateClientId, string templateId, string descriptions, string comments, string containerType, int isActive, string userId, string containerId = "")
        {
            int result = 0;
            try
            {
                string updateQuery = " update tbl_containers ";
                updateQuery += " set containerName ='" + Utilities.handleSingleQuotes(containerName) + "'";
                updateQuery += " ,parentContainerId ='" + EscapeText(parentContainerId) + "'";
                // containerId defaults to "", so a caller that leaves it out writes an empty
                // string into this column.
                updateQuery += " ,containerId ='" + EscapeText(containerId) + "'";
                updateQuery += " ,templateClientId ='" + EscapeText(templateClientId) + "'";
                updateQuery += " ,templateId ='" + EscapeText(templateId) + "'";
                updateQuery += " ,descriptions ='" + Utilities.handleSingleQuotes(descriptions) + "'";
                updateQuery += " ,comment ='" + Utilities.handleSingleQuotes(comments) + "'";
                updateQuery += " ,containerType ='" + EscapeText(containerType) + "'";
                updateQuery += " ,isActive =" + isActive;
                updateQuery += " ,createdDatetime ='" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                updateQuery += " ,createdBy ='" + EscapeText(userId) + "'";
                updateQuery += " where  containerClientId='" + EscapeText(containerClientId) + "';";
                // The mapping tables are matched by the container's client id through their
                // containerId and subContainerId columns. Here the timestamp is appended without
                // surrounding quotes, unlike the quoted timestamp in the container row above.
                updateQuery += " UPDATE tbl_melvobexContainersMapping SET createdDatetime="+ Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainersMapping.containerId='" + EscapeText(containerClientId) + "';";
                updateQuery += " UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexSubContainerMapping.subContainerId='" + EscapeText(containerClientId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(updateQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Lighter update that changes only name, descriptions and comment on the container row and
        /// leaves its created fields alone. Like the full overload, it still refreshes
        /// createdDatetime on the matching rows of both mapping tables.
        /// </summary>
        public static int UpdateContainer(string containerClientId, string containerName,  string descriptions, string comments )
        {
            int result = 0;
            try
            {
                string updateQuery = " update tbl_containers ";
                updateQuery += "  set containerName ='" + Utilities.handleSingleQuotes(containerName) + "'";
                updateQuery += " ,descriptions ='" + Utilities.handleSingleQuotes(descriptions) + "'";
                updateQuery += " ,comment ='" + Utilities.handleSingleQuotes(comments) + "'";
                updateQuery += " where  containerClientId='" + EscapeText(containerClientId) + "';";
                updateQuery += " UPDATE tbl_melvobexContainersMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainersMapping.containerId='" + EscapeText(containerClientId) + "';";
                updateQuery += " UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexSubContainerMapping.subContainerId='" + EscapeText(containerClientId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(updateQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }
        /// <summary>
        /// Returns the same INSERT that SaveContainer runs, but without the leading delete and the
        /// rowid select. The text ends in ';' so several of these can be joined into one batch for
        /// SaveBulkContainer. Returns an empty string if building it throws. Callers that need
        /// replace semantics must queue a delete first, as GetContainerFromServer does.
        /// </summary>
        public static string DesignSaveContainerQueryForBulkSave(string containerId, string containerClientId, string containerName, string parentContainerId, string templateClientId, string templateId, string descriptions, string comments, string containerType, string types, string companyId, string siteId, int isActive, string userId)
        {
            string query = string.Empty;
           
            try
            {
                                query = " INSERT INTO tbl_containers ";
                query += " (containerId ";
                query += " ,containerClientId ";
                query += " ,containerName ";
                query += " ,parentContainerId ";
                query += " ,templateClientId ";
                query += " ,templateId ";
                query += " ,descriptions ";
                query += " ,comment ";
                query += " ,containerType ";
                query += " ,types ";
                query += " ,isActive ";
                query += " ,createdDatetime ";
                query += " ,createdBy ";
                query += " ,siteId ";
                query += " ,companyId )";
                query += " VALUES";
                query += " ('" + EscapeText(containerId) + "'";
                query += " ,'" + EscapeText(containerClientId) + "'";
                query += " ,'" + Utilities.handleSingleQuotes(containerName) + "'";
                query += " ,'" + EscapeText(parentContainerId) + "'";
                query += " ,'" + EscapeText(templateClientId) + "'";
                query += " ,'" + EscapeText(templateId) + "'";
                query += " ,'" + Utilities.handleSingleQuotes(descriptions) + "'";
                query += " ,'" + Utilities.handleSingleQuotes(comments) + "'";
                query += " ,'" + EscapeText(containerType) + "'";
                query += " ,'" + EscapeText(types) + "'";
                query += " ," + isActive;
                query += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query += " ,'" + EscapeText(userId) + "'";
                query += " ,'" + EscapeText(siteId) + "'";
                query += " ,'" + EscapeText(companyId) + "');";
                
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return query;
        }


        /// <summary>
        /// Marks the container active (isActive=1) and renames it in one statement, matching on
        /// containerClientId only.
        /// </summary>
        public static int UpdateContainerStatusAndNameByContainerClientId(string containerClientId,string containerName)
        {
            int result = 0;
            try
            {
                string updateQuery= "update  tbl_containers set isActive=1, containerName='"+Utilities.handleSingleQuotes(containerName)+"' where tbl_containers.containerClientId='"+EscapeText(containerClientId)+"';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(updateQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;

        }
        /// <summary>
        /// Builds one INSERT for tbl_defaultContainerAggregation. The priority column takes
        /// whatever the caller passes; the server sync passes the aggregation's sequenceNumber.
        /// Every value except typeId and isActive is stored as quoted text.
        /// </summary>
        public static string DesignDefaultContainerQueryForBulkSave(string containerClientId, string aggregationTypeId, string aggregationMatchValue, string aggregationPlusPercentage, string aggregationMinusPercentage, string aggregationDelayTime, string aggregationOperatorType, string priority, int isActive, string companyId, string siteId, string userId)
        {
            string query = string.Empty;
            try
            {
                 query=          " INSERT INTO tbl_defaultContainerAggregation ";
                query += " (containerClientId ";
                query += " ,typeId ";
                query += " ,matchValue ";
                query += " ,plusPercentage ";
                query += " ,minusPercentage ";
                query += " ,delayTime ";
                query += " ,operators ";
                query += " ,priority ";
                query += " ,isActive ";
                query += " ,companyId ";
                query += " ,siteId ";
                query += " ,createdDatetime ";
                query += " ,createdBy )";
                query += " VALUES";
                query += " ('" + EscapeText(containerClientId) + "'";
                // typeId goes through NumberOrText, so "3" is stored as the number 3 while
                // non-numeric text is still quoted.
                query += " ," + NumberOrText(aggregationTypeId);
                query += " ,'" + EscapeText(aggregationMatchValue) + "'";
                query += " ,'" + EscapeText(aggregationPlusPercentage) + "'";
                query += " ,'" + EscapeText(aggregationMinusPercentage) + "'";
                query += " ,'" + EscapeText(aggregationDelayTime) + "'";
                query += " ,'" + EscapeText(aggregationOperatorType) + "'";
                query += " ,'" + EscapeText(priority) + "'";
                query += " ," + isActive;
                query += " ,'" + EscapeText(companyId) + "'";
                query += " ,'" + EscapeText(siteId) + "'";
                query += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query += " ,'" + EscapeText(userId) + "');";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_AGGREGATION_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return query;
        }
        /// <summary>
        /// Returns a DELETE that removes every default aggregation row for this container within
        /// the given site, active or not.
        /// </summary>
        public static string DesignDefaultContainerQueryForDelete(string containerClientId, string siteId)
        {
            string query = string.Empty;
            try
            {
                query =
                    "DELETE FROM tbl_defaultContainerAggregation WHERE containerClientId='" + EscapeText(containerClientId) + "' AND siteId='" + EscapeText(siteId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return query;
        }

        /// <summary>
        /// Wider overload that also carries the aggregation columns stored on tbl_containers.
        /// GetContainerForLocal uses it to replay existing rows without losing those columns. As
        /// with the shorter overload, createdDatetime is restamped with the current time rather
        /// than copied.
        /// </summary>
        public static string DesignSaveContainerQueryForBulkSave(string containerId, string containerClientId, string containerName, string parentContainerId, string templateClientId, string templateId, string descriptions, string comments, string containerType, string types, string isDefaultAggregation, string aggregationTypeId, string aggregationMatchValue, string aggregationPlusPercentage, string aggregationMinusPercentage, string aggregationDelayTime, string aggregationOperatorType, int isActive, string companyId, string siteId, string userId)
        {
            string query = string.Empty;

            try
            {
                query = " INSERT INTO tbl_containers ";
                query += " (containerId ";
                query += " ,containerClientId ";
                query += " ,containerName ";
                query += " ,parentContainerId ";
                query += " ,templateClientId ";
                query += " ,templateId ";
                query += " ,descriptions ";
                query += " ,comment ";
                query += " ,containerType ";
                query += " ,types ";
                query += " ,isDefaultAggregation ";
                query += " ,aggregationTypeId ";
                query += " ,aggregationMatchValue ";
                query += " ,aggregationPlusPercentage ";
                query += " ,aggregationMinusPercentage ";
                query += " ,aggregationDelayTime ";
                query += " ,aggregationOperatorType ";
                query += " ,isActive ";
                query += " ,createdDatetime ";
                query += " ,createdBy ";
                query += " ,siteId ";
                query += " ,companyId )";
                query += " VALUES";
                query += " ('" + EscapeText(containerId) + "'";
                query += " ,'" + EscapeText(containerClientId) + "'";
                query += " ,'" + Utilities.handleSingleQuotes(containerName) + "'";
                query += " ,'" + EscapeText(parentContainerId) + "'";
                query += " ,'" + EscapeText(templateClientId) + "'";
                query += " ,'" + EscapeText(templateId) + "'";
                query += " ,'" + Utilities.handleSingleQuotes(descriptions) + "'";
                query += " ,'" + Utilities.handleSingleQuotes(comments) + "'";
                query += " ,'" + EscapeText(containerType) + "'";
                query += " ,'" + EscapeText(types) + "'";
                query += " ,'" + EscapeText(isDefaultAggregation) + "'";
                query += " ,'" + EscapeText(aggregationTypeId) + "'";
                query += " ,'" + EscapeText(aggregationMatchValue) + "'";
                query += " ,'" + EscapeText(aggregationPlusPercentage) + "'";
                query += " ,'" + EscapeText(aggregationMinusPercentage) + "'";
                query += " ,'" + EscapeText(aggregationDelayTime) + "'";
                query += " ,'" + EscapeText(aggregationOperatorType) + "'";
                query += " ," + isActive;
                query += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query += " ,'" + EscapeText(userId) + "'";
                query += " ,'" + EscapeText(siteId) + "'";
                query += " ,'" + EscapeText(companyId) + "');";

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return query;
        }
        /// <summary>
        /// Reads the whole tbl_containers table and turns each row back into an INSERT statement,
        /// producing one script that would recreate the table's rows. createdBy is passed in the
        /// userId slot, so the original creator is kept. If a row fails, for example when int.Parse
        /// rejects its isActive value, the loop stops. The statements built so far are still
        /// returned, because the string grows row by row.
        /// </summary>
        public static string GetContainerForLocal()
        {
            string containerContainerForLocal = string.Empty;
            try
            {
                string query = " SELECT * FROM tbl_containers";
                DataTable dtContainers = DataLayer.SQLiteCallbQuary(query);
                if (dtContainers != null)
                {
                    foreach (DataRow item in dtContainers.Rows)
                    {
                        containerContainerForLocal += DesignSaveContainerQueryForBulkSave(item["containerId"].ToString(), item["containerClientId"].ToString(), item["containerName"].ToString(), item["parentContainerId"].ToString(), item["templateClientId"].ToString(), item["templateId"].ToString(), item["descriptions"].ToString(), item["comment"].ToString(), item["containerType"].ToString(), item["types"].ToString(),item["isDefaultAggregation"].ToString(),item["aggregationTypeId"].ToString(),item["aggregationMatchValue"].ToString(),item["aggregationPlusPercentage"].ToString(), item["aggregationMinusPercentage"].ToString(),item["aggregationDelayTime"].ToString(),item["aggregationOperatorType"].ToString(), int.Parse(item["isActive"].ToString()), item["companyId"].ToString(), item["siteId"].ToString(), item["createdBy"].ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return containerContainerForLocal;
        }
        /// <summary>
        /// Builds the same kind of replay script for tbl_defaultContainerAggregation, mapping each
        /// stored column back to its parameter. The stored priority goes back into the priority
        /// column. As above, a failing row ends the loop and the partial script is returned.
        /// </summary>
        public static string GetDetaultContainerAggregationForLocal()
        {
            string defaultAggregationQuery = string.Empty;
            try
            {
                string query = " SELECT * FROM tbl_defaultContainerAggregation;";
                DataTable dtContainers = DataLayer.SQLiteCallbQuary(query);
                if (dtContainers != null)
                {
                    foreach (DataRow item in dtContainers.Rows)
                    {
                        defaultAggregationQuery += DesignDefaultContainerQueryForBulkSave(item["containerClientId"].ToString(), item["typeId"].ToString(), item["matchValue"].ToString(), item["plusPercentage"].ToString(), item["minusPercentage"].ToString(), item["delayTime"].ToString(), item["operators"].ToString(), item["priority"].ToString(), int.Parse(item["isActive"].ToString()), item["companyId"].ToString(), item["siteId"].ToString(), item["createdBy"].ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_AGGREGATION_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return defaultAggregationQuery;
        }

        /// <summary>
        /// Runs a script built from the Design... methods. An empty string skips the database call
        /// and returns 0. A null script throws on .Length, which is caught and also returns 0.
        /// </summary>
        public static int SaveBulkContainer(string bulkQuery)
        {
            int count = 0;
            try
            {
                if(bulkQuery.Length>0)
                count = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return count;
        }
        /// <summary>
        /// Same logic as SaveBulkContainer, run on a thread-pool task so the caller can await it;
        /// errors are logged inside the task and the result is 0.
        /// </summary>
        public static Task<int> SaveBulkContainerAsync(string bulkQuery)
        {
            return Task.Run(() =>
            {
                int count = 0;
                try
                {
                    if (bulkQuery.Length > 0)
                        count = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);

                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return count;
            });
        }

        /// <summary>
        /// Unlike DesignContainerQueryForDelete, this delete also requires isActive=1, so an
        /// inactive row with the same client id and site survives.
        /// </summary>
        public static string DesignDeleteContainerQueryForBulkDelete(string containerClientId, string siteId)
        {
            string DeleteQuery = string.Empty;
            try
            {
                DeleteQuery += " delete from tbl_containers where containerClientId='" + EscapeText(containerClientId) + "' and siteId='" + EscapeText(siteId) + "' and isActive=1; ";


            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return DeleteQuery;
        }

        /// <summary>
        /// Returns the site's containers with isActive 0 or 1, newest id first. Rows with any other
        /// isActive value are left out.
        /// </summary>
        public static DataTable GetContainerBySiteId(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select * from tbl_containers where siteId='" + EscapeText(siteId) + "' and  isActive in (0,1) order by id desc";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Besides every column, returns serverParentId. A subquery finds the container whose
        /// containerClientId or containerId equals this row's parentContainerId and returns that
        /// parent's containerId. A parent link stored as either kind of id therefore resolves. If
        /// no parent matches, serverParentId is NULL.
        /// </summary>
        public static DataTable GetContainerByContainerClientId(string containerClientId)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select *, (Select A.containerId from tbl_containers  A where (A.containerClientId= tbl_containers.parentContainerId OR A.containerId= tbl_containers.parentContainerId)) as serverParentId from tbl_containers where containerClientId='" + EscapeText(containerClientId) + "'";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }





        /// <summary>
        /// Lists the company's direct children of containerId, excluding containerType 2. It also
        /// leaves out any child already mapped as a sub-container of that parent for this device in
        /// tbl_melvobexSubContainerMapping.
        /// </summary>
        public static DataTable GetRemainingMappingContainerByContainerDeviceCompanyId(string containerId, string deviceId, string companyId)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select * from  " +
                    "  tbl_containers where companyId='" + EscapeText(companyId) + "' and parentContainerId='" + EscapeText(containerId) + "' " +
                    " and containerType not in(2)" +
                    " and containerClientId not in " +
                    " (select tbl_melvobexSubContainerMapping.subContainerId from tbl_melvobexSubContainerMapping where  " +
                    " parentContainerId='" + EscapeText(containerId) + "' and melvobexId='" + EscapeText(deviceId) + "' )";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Same query as GetRemainingMappingContainerByContainerDeviceCompanyId, but it excludes
        /// containerType '2' through '8'. GetContainerByContainerIdDeviceIdCompanyId uses it for
        /// METERCONTROLLER devices.
        /// </summary>
        public static DataTable GetRemainingMappingContainerByContainerDeviceCompanyIdByDeviceType(string containerId, string deviceId, string companyId)
        {
            
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select * from  " +
                    "  tbl_containers where companyId='" + EscapeText(companyId) + "' "+
                    " and parentContainerId='" + EscapeText(containerId) + "' " +
                    " and containerType not in('2','3','4','5','6','7','8')" +
                    " and containerClientId not in " +
                    " (select tbl_melvobexSubContainerMapping.subContainerId from tbl_melvobexSubContainerMapping where  " +
                    " parentContainerId='" + EscapeText(containerId) + "' and melvobexId='" + EscapeText(deviceId) + "' )";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Returns the site's containers with isActive 0 or 1 that this device has not mapped yet.
        /// A container is left out if it appears in the device's container mapping or in its
        /// sub-container mapping; both NOT IN conditions must hold.
        /// </summary>
        public static DataTable GetRemainingMappingContainerByDeviceIdSiteId(string deviceId, string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = "Select * from  tbl_containers where siteId='" + EscapeText(siteId) + "'  and  isActive in (0,1) and(" +
                   " containerClientId not in" +
                   " (select tbl_melvobexContainersMapping.containerId from tbl_melvobexContainersMapping where " +
                   " melvobexId='" + EscapeText(deviceId) + "')" +
                   " AND " +
                   " containerClientId not in " +
                   " (select tbl_melvobexSubContainerMapping.subContainerId from tbl_melvobexSubContainerMapping where " +
                   " melvobexId='" + EscapeText(deviceId) + "' ))";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Returns the company's containerType 2 rows with isActive 0 or 1 that the device has not
        /// mapped, using the same two NOT IN checks as
        /// GetRemainingMappingContainerByDeviceIdSiteId.
        /// </summary>
        public static DataTable GetTemplateContainerByCompanyIdDeviceId(string companyId, string deviceId)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select * from  " +
                    "  tbl_containers where companyId='" + EscapeText(companyId) + "' and  isActive in (0,1) and containerType  in(2)" +
                    " AND " +
                    " (containerClientId not in" +
                   " (select tbl_melvobexContainersMapping.containerId from tbl_melvobexContainersMapping where " +
                   " melvobexId='" + EscapeText(deviceId) + "')" +
                   " AND " +
                   " containerClientId not in " +
                   " (select tbl_melvobexSubContainerMapping.subContainerId from tbl_melvobexSubContainerMapping where " +
                   " melvobexId='" + EscapeText(deviceId) + "' ))";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Returns every company container whose containerType is one of '3' to '8'. There is no
        /// isActive or mapping filter, so callers filter the rows themselves.
        /// </summary>
        public static DataTable GetRemainingMappingMeterContainerByCompanyId(string companyId)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery =      "Select * from  tbl_containers where companyId='" + EscapeText(companyId) + "' and containerType in ('3','4','5','6','7','8')";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// status is placed inside IN (...) as a single integer, so this is an equality test;
        /// passing 1 returns only active aggregation rows for the container in the site.
        /// </summary>
        public static DataTable GetDefaultAggregationOfContainerByContainerClientId(string containerId,string siteId,int status)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery =  " Select * from tbl_defaultContainerAggregation where containerClientId='" + EscapeText(containerId) + "' and siteId='" + EscapeText(siteId) + "' and isActive in (" + status + ")";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Company-wide version of the default aggregation lookup, filtered on isActive equal to
        /// status.
        /// </summary>
        public static DataTable GetDefaultAggregationOfContainerByCompanyId(string companyId, int status)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select * from " +
                  " tbl_defaultContainerAggregation where companyId='" + EscapeText(companyId) + "' and isActive in ("+status +")";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Site-wide version of the default aggregation lookup. The sync methods call it with
        /// status 1 to get a snapshot before they decide which aggregations to insert.
        /// </summary>
        public static DataTable GetDefaultAggregationOfContainerBySiteId(string siteId, int status)
        {
            DataTable dt = new DataTable();
            try
            {
                var selectQuery = " Select * from " +
                  " tbl_defaultContainerAggregation where siteId='" +EscapeText(siteId) + "' and isActive in (" + status +")";
                dt = DataLayer.SQLiteCallbQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Deletes the container row for this client id and site right away, whatever its isActive
        /// value, and returns the result of SQLiteboolCallQuary (0 if an exception is caught).
        /// </summary>
        public static int DeleteContainerByClientId(string containerClientId, string siteId)
        {
            int resault = 0;
            try
            {

                string selectQuery = "delete from tbl_containers where containerClientId='" + EscapeText(containerClientId) + "' and siteId='" + EscapeText(siteId) + "'";
                resault = DataLayer.SQLiteboolCallQuary(selectQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return resault;
        }

        /// <summary>
        /// Parses the template-object response and queues one default-aggregation insert for each
        /// aggregation whose type is above 0. A container's aggregations are queued only if the
        /// site snapshot, loaded once before the loop, has no active default aggregation row for
        /// that container. Because the snapshot is not refreshed inside the loop, all qualifying
        /// aggregations of a new container are queued, not just the first. Returns the count from
        /// running that batch, or 0 when the JSON gives null or anything throws.
        /// </summary>
        public static Task<int> TemplateObjectFromResponse(string responseJson, string userId, string siteId,string companyId)
        {
            return Task.Run(() =>
            {
                try
                {
                    string containerQuery = string.Empty;
                    string defaultAggregationQuery = string.Empty;
                    TemplateObjectAndProperitesRoot rootObject = Newtonsoft.Json.JsonConvert.DeserializeObject<TemplateObjectAndProperitesRoot>(responseJson);
                    if (rootObject != null)
                    {
                        // Loaded once, before the loop, so every container is checked against the
                        // rows that existed when processing began.
                        DataTable dtDefaultAggregation = ContainerLayer.GetDefaultAggregationOfContainerBySiteId(siteId, 1);
                        if (rootObject.containers != null)
                        {
                            foreach (var container in rootObject.containers)
                            {
                                if (container.aggregations != null)
                                {
                                    foreach (var aggregation in container.aggregations)
                                    {
                                        if (aggregation.aggregationType > 0)
                                        {
                                            if (CheckDefaultContainerAggregation(dtDefaultAggregation, container.containerClientId))
                                            {
                                                defaultAggregationQuery += DesignDefaultContainerQueryForBulkSave(container.containerClientId.ToString(), aggregation.aggregationType.ToString(), aggregation.matchValueWith.ToString(), aggregation.plusPercentage.ToString(), aggregation.minusPercentage.ToString(), aggregation.delayTimeSeconds.ToString(), aggregation.aggregationOperator.ToString(), aggregation.sequenceNumber.ToString(), 1, companyId, siteId, userId.ToString());

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        int deletecCountAgg = SaveBulkContainer(containerQuery);
                        return  SaveBulkContainer(defaultAggregationQuery);
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return 0;
            });
        }


        /// <summary>
        /// Turns a parent's server id into that parent's containerClientId by scanning the
        /// containers in the same server response; the first match wins. Returns an empty string
        /// when the id is null or empty, the response or its list is null, or nothing matches.
        /// </summary>
        public static string GetParentClientId(ContainerRootObject containerRootObject, string containerId)
        {
            if (containerId != null && containerId.Length>0)
            {
                if (containerRootObject != null)
                {
                    if (containerRootObject.containers != null)
                    {
                        foreach (var item in containerRootObject.containers)
                        {
                            if (item.id == containerId)
                            {
                                return item.containerClientId.ToString();
                            }
                        }
                    }
                }
            }
           
            return string.Empty;

        }
        /// <summary>
        /// List-based form of GetParentClientId: the first container whose id equals containerId
        /// supplies its containerClientId, otherwise an empty string is returned.
        /// </summary>
        public static string GetParentClientId(List<Container> newContainers, string containerId)
        {

            try
            {
                if (containerId != null && containerId.Length > 0)
                {
                    if (newContainers != null)
                    {
                       var container = newContainers.Where(f => f.id == containerId).FirstOrDefault();
                        if (container != null)
                            return container.containerClientId;                      
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);;
            }
            return string.Empty;
        }
        /// <summary>
        /// Falls back to the server id when the client id is empty: ("42", "") gives "42", while
        /// ("42", "abc") keeps "abc". If either argument is null, the client id is returned
        /// unchanged, so a null client id stays null.
        /// </summary>
        public static string AssignClientId(string containerId, string containerClinetId)
        {
            if (containerId != null && containerClinetId != null)
            {
                if (!(containerClinetId.Length > 0))
                {
                    containerClinetId = containerId;
                }
            }
            return containerClinetId;
        }

        /// <summary>
        /// Builds a Container for each site row (isActive 0 or 1). Each parent's id and name are
        /// resolved from the same table in memory, so the whole load costs one query.
        /// </summary>
        public static Task<List<Container>> GetAllContainersBySiteId(string siteId)
        {
            return Task.Run(() =>
            {
                List<Container> containers = new List<Container>();

                try
                {

                    DataTable dt = GetContainerBySiteId(siteId);
                    if (dt != null)
                    {
                        foreach (DataRow item in dt.Rows)
                        {
                            containers.Add(ParseContainer(dt, item));
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return containers;
            });
        }

        /// <summary>
        /// The list always starts with a placeholder Container whose only set field is the name
        /// FixStrings.SelectParentContainerString, followed by the site's containerType 1 rows.
        /// int.Parse sits inside the loop but the catch is outside it, so a row with a non-numeric
        /// type ends the scan and only the rows added before it are kept.
        /// </summary>
        public static Task<List<Container>> GetOnlyCategoriesBySiteId(string siteId)
        {
            return Task.Run(() =>
            {
                List<Container> containers = new List<Container>();
                Container container = new Container();
                container.name = FixStrings.SelectParentContainerString;
                containers.Add(container);
                try
                {

                    DataTable dt = GetContainerBySiteId(siteId);
                    if (dt != null)
                    {
                        foreach (DataRow item in dt.Rows)
                        {
                            if (int.Parse(item["containerType"].ToString()) == 1)
                                containers.Add(ParseContainer(dt, item));
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return containers;
            });
        }

        /// <summary>
        /// Returns top-level containers (empty parentContainerId) that the device has not mapped,
        /// filtered by view. Monitor and LiveValue keep type 9, AGGREGATION keeps types 1 and 2,
        /// and CHANNLMONITOR keeps types 1 and 10. Any other view returns an empty list.
        /// </summary>
        public static Task<List<Container>> GetContainersAndTemplateBySiteIdDeviceId(string deviceId, string siteId,int deviceView)
        {
            return Task.Run(() =>
            {
                List<Container> containers = new List<Container>();
                DataTable dtDefaultAggregation = GetDefaultAggregationOfContainerBySiteId(siteId, 1);
                DataTable dt = GetRemainingMappingContainerByDeviceIdSiteId(deviceId, siteId);
                if (dt != null)
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        // The try is inside the loop, so one bad row (such as a non-numeric
                        // containerType) is logged and skipped while the other rows are still
                        // processed.
                        try
                        {
                            if (!(item["parentContainerId"].ToString().Length > 0))
                            {
                                int containerType = Convert.ToInt32(item["containerType"]);
                                if(deviceView == (int)MelvobexGroupByViewType.Monitor || deviceView == (int)MelvobexGroupByViewType.LiveValue)
                                {
                                    if(containerType == 9)
                                    {
                                        containers.Add(ParseContainer(dt, item, dtDefaultAggregation));
                                    }
                                }
                                else if (deviceView == (int)MelvobexGroupByViewType.AGGREGATION)
                                {
                                    if (containerType == 1 || containerType == 2)
                                    {
                                        containers.Add(ParseContainer(dt, item, dtDefaultAggregation));
                                    }
                                }
                                else if (deviceView == (int)MelvobexGroupByViewType.CHANNLMONITOR)
                                {
                                    if (containerType == 1 || containerType == 10)
                                    {
                                        containers.Add(ParseContainer(dt, item, dtDefaultAggregation));
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                        }
                    }
                }
                return containers;
            });
        }
        /// <summary>
        /// All five lookups run up front, whatever the device type. A METERCONTROLLER device gets
        /// only the unmapped children outside types 2–8. Any other device gets the unmapped
        /// children except type 2, then the unmapped type 2 containers, and for the MainFolder view
        /// also qualifying top-level containers of types 3–8. The results are appended in that
        /// order and no duplicates are removed.
        /// </summary>
        public static Task<List<Container>> GetContainerByContainerIdDeviceIdCompanyId(string containerId, string deviceId, string companyId,int deviceType,int selectedContainerViewType)
        {
            return Task.Run(() =>
            {
                List<Container> containers = new List<Container>();

                try
                {
                    // The company-wide active aggregation rows are loaded once and passed to every
                    // GetParseContainer call, which filters them by client id.
                    DataTable dtDefaultAggregation = GetDefaultAggregationOfContainerByCompanyId(companyId, 1);
                    DataTable dt = GetRemainingMappingContainerByContainerDeviceCompanyId(containerId, deviceId, companyId);
                    DataTable dtByTypes=GetRemainingMappingContainerByContainerDeviceCompanyIdByDeviceType(containerId, deviceId, companyId);
                    DataTable dtMeterContainers = GetRemainingMappingMeterContainerByCompanyId(companyId);
                    DataTable dtTemplateContainer = GetTemplateContainerByCompanyIdDeviceId(companyId,deviceId);
                    if (deviceType == (int)MelvobexDeviceType.METERCONTROLLER)
                    {
                        if (dtByTypes != null)
                        {
                            foreach (DataRow item in dtByTypes.Rows)
                            {
                                containers.Add(GetParseContainer(item, dtDefaultAggregation));
                            }
                        }
                    }
                    else
                    {
                        if (dt != null)
                        {
                            foreach (DataRow item in dt.Rows)
                            {
                                containers.Add(GetParseContainer(item, dtDefaultAggregation));
                            }
                        }
                        if(dtTemplateContainer != null)
                        {
                            foreach (DataRow item in dtTemplateContainer.Rows)
                            {
                                containers.Add(GetParseContainer(item, dtDefaultAggregation));
                            }
                        }
                        if(selectedContainerViewType == (int)SelectedContainerViewType.MainFolder)
                        {
                            if(dtMeterContainers != null)
                            {
                                foreach (DataRow item in dtMeterContainers.Rows)
                                {
                                    // Keeps only top-level meter containers (empty
                                    // parentContainerId). It drops a row only when
                                    // templateClientId and templateId are both non-empty. A row
                                    // with just one of the two set is kept, for example templateId
                                    // "7" with an empty templateClientId.
                                    if (!(item["parentContainerId"].ToString().Length > 0) && !(item["templateClientId"].ToString().Length > 0 && item["templateId"].ToString().Length > 0))
                                    {
                                        containers.Add(GetParseContainer(item, dtDefaultAggregation));
                                    }
                                }
                            }
                        }
                       
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return containers;
            });
        }

        /// <summary>
        /// Maps one row to a Container and attaches its aggregations from the supplied table. The
        /// parent is resolved through GetContainerParentByParentId, which runs one query per row
        /// instead of searching an in-memory table. If a column is missing or a lookup throws, the
        /// partly filled Container is still returned.
        /// </summary>
        public static Container GetParseContainer(DataRow item, DataTable dtDefaultAggregation)
        {

            Container container = new Container();
            try
            {
                container.containerId = item["containerId"].ToString();
                container.containerClientId = item["containerClientId"].ToString();
                container.templateClientId = item["templateClientId"].ToString();
                container.templateId = item["templateId"].ToString();
                container.companyId = item["companyId"].ToString();
                container.createdAt = item["createdDatetime"].ToString();
                container.id = item["id"].ToString();
                container.name = item["containerName"].ToString();
                container.parentIdName = GetContainerParentByParentId(item["parentContainerId"].ToString());
              
                container.description = item["descriptions"].ToString();
                container.containerType = item["containerType"].ToString();
                container.categoryType = item["types"].ToString();
                container.comment = item["comment"].ToString();
                container.aggregations = Utilities.BindListOfAggregationDataClassByClientId(dtDefaultAggregation, item["containerClientId"].ToString());
                

                // isOnlineCreated is true when the row has a server-side containerId, for example
                // "42", and false when that column is empty.
                container.isOnlineCreated = item["containerId"].ToString().Length > 0 ? true : false;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_PARSE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return container;
        }
        /// <summary>
        /// Row mapper that resolves the parent from the supplied table instead of the database and
        /// leaves aggregations unset. GetAllContainersBySiteId and GetOnlyCategoriesBySiteId pass
        /// the table they are iterating.
        /// </summary>
        public static Container ParseContainer(DataTable dtGetCategory, DataRow item)
        {

            Container container = new Container();
            try
            {
                container.containerId = item["containerId"].ToString();
                container.containerClientId = item["containerClientId"].ToString();
                container.templateClientId = item["templateClientId"].ToString();
                container.templateId = item["templateId"].ToString();
                container.companyId = item["companyId"].ToString();
                container.createdAt = item["createdDatetime"].ToString();
                container.id = item["id"].ToString();
                container.name = item["containerName"].ToString();
                container.parentIdName = GetContainerParentObjects(dtGetCategory, item["parentContainerId"].ToString());
                container.description = item["descriptions"].ToString();
                container.containerType = item["containerType"].ToString();
                container.categoryType = item["types"].ToString();
                container.comment = item["comment"].ToString();
                container.isOnlineCreated = item["containerId"].ToString().Length > 0 ? true : false;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_PARSE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return container;
        }

        /// <summary>
        /// Row mapper that attaches aggregations and fills parentIdName only in two cases, leaving
        /// the Container's default in all others.
        /// </summary>
        public static Container ParseContainer(DataTable dtContainer, DataRow item, DataTable dtAggregations)
        {

            Container container = new Container();
            try
            {
                container.containerId = item["containerId"].ToString();
                container.containerClientId = item["containerClientId"].ToString();
                container.templateClientId = item["templateClientId"].ToString();
                container.templateId = item["templateId"].ToString();
                container.companyId = item["companyId"].ToString();
                container.createdAt = item["createdDatetime"].ToString();
                container.id = item["id"].ToString();
                container.name = item["containerName"].ToString();
                // A top-level row of type 0–2 is looked up with an empty parent id, which
                // GetContainerParentObjects turns into the filter containerClientId='-1'. This
                // gives an empty parent object unless some row has that client id. A type 2 row
                // that does have a parent gets a fresh empty parent object instead. If
                // containerType is not an integer, int.Parse throws and the Container is returned
                // with only the fields set before this line.
                if (item["parentContainerId"].ToString().Length <= 0 && int.Parse(item["containerType"].ToString()) <= 2)
                {
                    container.parentIdName = GetContainerParentObjects(dtContainer, item["parentContainerId"].ToString());
                } else if (int.Parse(item["containerType"].ToString())==2)
                {
                    container.parentIdName = new ContainerParentIdName();
                }

                container.description = item["descriptions"].ToString();
                container.containerType = item["containerType"].ToString();
                container.categoryType = item["types"].ToString();
                container.comment = item["comment"].ToString();
                container.aggregations = Utilities.BindListOfAggregationDataClassByClientId(dtAggregations, item["containerClientId"].ToString());

                container.isOnlineCreated = item["containerId"].ToString().Length > 0 ? true : false;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_PARSE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return container;
        }
        /// <summary>
        /// Loads the parent by client id with one query. If several rows match, the last one's
        /// values are kept. With no match, the new ContainerParentIdName is returned with whatever
        /// defaults its constructor gives.
        /// </summary>
        public static ContainerParentIdName GetContainerParentByParentId(string parentId)
        {
            ContainerParentIdName containerParentIdName = new ContainerParentIdName();
            try
            {
                DataTable dt = GetContainerByContainerClientId(parentId);
                if (dt != null)
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        containerParentIdName.id = item["containerClientId"].ToString().Length > 0 ? item["containerClientId"].ToString() : string.Empty;
                        containerParentIdName.name = item["containerName"].ToString().Length > 0 ? item["containerName"].ToString() : string.Empty;

                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return containerParentIdName;
        }
        /// <summary>
        /// In-memory version of the parent lookup using DataTable.Select. The filter is a
        /// DataColumn expression, where a doubled single quote also stands for one quote, so
        /// EscapeText serves here too. An empty parentId is replaced with '-1' so the filter stays
        /// valid. A null or empty table skips the search.
        /// </summary>
        public static ContainerParentIdName GetContainerParentObjects(DataTable dtGetCategory, string parentId)
        {
            ContainerParentIdName containerParentIdName = new ContainerParentIdName();

            try
            {
                if (dtGetCategory != null && dtGetCategory.Rows.Count > 0)
                {
                    DataRow[] dt = dtGetCategory.Select("containerClientId= '" + (parentId.Length > 0 ? EscapeText(parentId) : "-1") + "'");

                    foreach (DataRow item in dt)
                    {
                        containerParentIdName.id = item["containerClientId"].ToString().Length > 0 ? item["containerClientId"].ToString() : string.Empty;
                        containerParentIdName.name = item["containerName"].ToString().Length > 0 ? item["containerName"].ToString() : string.Empty;

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return containerParentIdName;
        }

        /// <summary>
        /// Returns true when the table has no row for this client id, meaning a default aggregation
        /// may be inserted, and false when one exists. A null or empty table also gives true, as
        /// does any exception. For example, a snapshot holding client id "abc" gives false for
        /// "abc" and true for "xyz".
        /// </summary>
        public static bool CheckDefaultContainerAggregation(DataTable dtDefaultAggregation, string containerClientId)
        {
            try
            {
                if (dtDefaultAggregation != null && dtDefaultAggregation.Rows.Count > 0)
                {
                    DataRow[] dr = dtDefaultAggregation.Select("containerClientId='" + EscapeText(containerClientId) + "'");
                    if (dr != null)
                    {
                        if (dr.Length > 0)
                        { return false; }
                        else { return true; }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return true;
        }
        /// <summary>
        /// Same true-when-absent test as CheckDefaultContainerAggregation, applied to a container
        /// table: true means no row has this client id.
        /// </summary>
        public static bool CheckContainer(DataTable dtContainers, string containerClientId)
        {
            try
            {
                if (dtContainers != null && dtContainers.Rows.Count > 0)
                {
                    DataRow[] dr = dtContainers.Select("containerClientId='" + EscapeText(containerClientId) + "'");
                    if (dr != null)
                    {
                        if (dr.Length > 0)
                        { return false; }
                        else { return true; }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return true;
        }
        #region STRETCHED API
        /// <summary>
        /// Returns a DELETE for the container with this client id and site, without the isActive
        /// filter that DesignDeleteContainerQueryForBulkDelete adds.
        /// </summary>
        public static string DesignContainerQueryForDelete(string containerClientId, string siteId)
        {
            string DeleteQuery = string.Empty;
            try
            {
                DeleteQuery =
                    "DELETE FROM tbl_containers WHERE containerClientId='" + EscapeText(containerClientId) + "' and siteId='" + EscapeText(siteId) + "';";


            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return DeleteQuery;
        }
        /// <summary>
        /// Returns an UPDATE of name, descriptions and comment that stamps updatedDatetime, whereas
        /// both UpdateContainer overloads leave updatedDatetime unchanged.
        /// </summary>
        public static string DesignUpdateContainer(string containerClientId, string containerName,  string descriptions, string comments)
        {
            string updateQuery = string.Empty;
            try
            {
                updateQuery = " update tbl_containers ";
                updateQuery += "  set containerName ='" + Utilities.handleSingleQuotes(containerName) + "'";
                updateQuery += " , descriptions ='" + Utilities.handleSingleQuotes(descriptions) + "'";
                updateQuery += " , comment ='" + Utilities.handleSingleQuotes(comments) + "'";
                updateQuery += " , updatedDatetime ='" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                updateQuery += " where  containerClientId='" + EscapeText(containerClientId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return updateQuery;
        }



        /// <summary>
        /// Without connectivity it returns null right away. Otherwise it fetches the site's
        /// containers from the server. On a SUCCESS response with a non-empty list it replaces the
        /// local rows and adds missing default aggregations. It then fetches template objects for
        /// containers of the template type. The deserialized list is returned even when the status
        /// is not SUCCESS. An empty or invalid response leaves containerRootObject null, and the
        /// resulting exception is caught and returns null.
        /// </summary>
        public static Task<List<Container>> GetContainerFromServer(string token, string companyId, string siteId, string userId)
        {

            return Task.Run(async () =>
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    string apiResponse = GetContainerBySiteIdAPI(token.ToString(), siteId.ToString());
                    try
                    {
                        ContainerRootObject containerRootObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ContainerRootObject>(apiResponse);
                        // The status is compared to the enum name as a string, so the check
                        // depends on the server sending that exact text.
                        if (containerRootObject.responseHeader.status.ToString() == NormalStatus.SUCCESS.ToString())
                        {
                            if (containerRootObject.containers != null)
                            {
                                if (containerRootObject.containers.Count > 0)
                                {
                                    // The API call is recorded before any local writes.
                                    // GetModifiedContainerFromServer reads this record through
                                    // GetLastDateOfAPICall to decide between a full and an
                                    // incremental fetch.
                                    APIActionCalling.SaveAPICall(APIType.CONTAINER.ToString(), userId, UserDetail.GetSiteId());
                                    DataTable dtDefaultAggregation = GetDefaultAggregationOfContainerBySiteId(siteId, 1);
                                    DataTable dtContainer = GetContainerBySiteId(siteId);
                                    string containerInsertQueryDesign = string.Empty;
                                    string containerDeleteQueryDesign = string.Empty;
                                    string containerTemplateInsertQueryDesign = string.Empty;
                                    string templateObjectAggregationQuery = string.Empty;
                                    List<TemplateIds> containerIds = new List<TemplateIds>();
                                    foreach (var item in containerRootObject.containers)
                                    {
                                        string parentId = string.Empty;
                                        // Template-type containers are queued for the
                                        // template-object request and keep an empty parent id.
                                        // Every other container gets its parent's client id,
                                        // resolved from the same response.
                                        if (item.containerType == ((int)SelectedContainerViewType.Template).ToString())
                                        {
                                            containerIds.Add(new TemplateIds() { templateId = item.id });
                                        }
                                        else
                                        {
                                            parentId = GetParentClientId(containerRootObject, item.parentIdName.id);
                                        }
                                        // A delete is queued only for client ids already in the
                                        // site snapshot. When the delete batch runs before the
                                        // insert batch, each existing row is replaced, not
                                        // duplicated.
                                        bool isExist = CheckExistingContainerbyClientId(item.containerClientId, dtContainer);
                                        if (isExist)
                                        {
                                            containerDeleteQueryDesign += DesignContainerQueryForDelete(item.containerClientId, siteId);
                                        }
                                        // AssignClientId falls back to the server id when the
                                        // response has no client id. Null description or comment
                                        // becomes an empty string, and every synced row is stored
                                        // as active (1).
                                        containerInsertQueryDesign += DesignSaveContainerQueryForBulkSave(item.id, AssignClientId(item.id, item.containerClientId.ToString()), item.name, parentId, item.templateClientId, item.templateId, item.description != null ? item.description.ToString() : string.Empty, item.comment != null ? item.comment.ToString() : string.Empty, item.containerType.ToString(), item.categoryType, companyId.ToString(), siteId, 1, userId.ToString());

                                        if (item.aggregations != null)
                                        {
                                            foreach (var agg in item.aggregations)
                                            {
                                                if (agg.aggregationType > 0)
                                                {
                                                    // The check uses the snapshot loaded before the
                                                    // loop, so a container that had no default
                                                    // aggregation gets every one of its typed
                                                    // aggregations inserted.
                                                    if (CheckDefaultContainerAggregation(dtDefaultAggregation, item.containerClientId))
                                                    containerTemplateInsertQueryDesign += DesignDefaultContainerQueryForBulkSave(item.containerClientId.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTimeSeconds.ToString(), agg.aggregationOperator.ToString(), agg.sequenceNumber.ToString(), 1, companyId, siteId, userId.ToString());
                                                }
                                            }
                                        }
                                    }

                                    // The delete batch has to run before the insert batch. If the
                                    // inserts ran first, the deletes would remove the rows that
                                    // had just been written.
                                    int containerdeleteCount = SaveBulkContainer(containerDeleteQueryDesign);
                                  int containerInsertedCount = SaveBulkContainer(containerInsertQueryDesign);
                                    int containerAggregationInsertedCount = SaveBulkContainer(containerTemplateInsertQueryDesign);

                                    if (containerIds.Count > 0)
                                    {
                                        // Template objects are requested only after the container
                                        // rows are saved, and the awaited result goes through
                                        // TemplateObjectFromResponse.
                                        string templateObjectResponseJson = APICallingMethod.PostAPI(Utilities.JsonObjectToString(JsonTemplateObjectClass(containerIds)), APIurl.MelvobexObjectsAndTemplatesByTemplateId(), token);
                                        int templateInsertedCount = await TemplateObjectFromResponse(templateObjectResponseJson, userId, siteId, companyId); ;

                                    }

                                }

                            }
                        }
                        return containerRootObject.containers;
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }

                }
                return null;
            });
        }

        /// <summary>
        /// Linear scan of the snapshot that returns true on the first row with the same
        /// containerClientId. A null table throws, which is caught, and false is returned.
        /// </summary>
        public static bool CheckExistingContainerbyClientId(string containerClientId, DataTable dtContainer)
        {
            string templateObjectAggregationQuery = string.Empty;
            try
            {

                foreach (DataRow item in dtContainer.Rows)
                {
                    if (item["containerClientId"].ToString() == containerClientId)
                    {
                        return true;
                    }

                }


            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DEFAULT_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return false;
        }


        /// <summary>
        /// Full sync: fetch every container for the site and hand the response to
        /// SaveAndDeletedAllContainerAndTemplateObject. Returns false when there is no
        /// connectivity.
        /// </summary>
        public static Task<bool> GetAllContainerFromServer(string token, string companyId, string siteId, string userId)
        {
            return Task.Run(async () =>
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    string apiResponse = GetContainerBySiteIdAPI(token.ToString(), siteId.ToString());
                    return await SaveAndDeletedAllContainerAndTemplateObject(apiResponse, siteId, companyId, userId, token);
                }
                return false;
            });
        }
        /// <summary>
        /// If an earlier container API call is on record, it requests only the containers changed
        /// between that time and now and hands them to
        /// SaveAndDeletedOnlyModifiedContainerAndTemplateObject. Otherwise it falls back to the
        /// same full fetch as GetAllContainerFromServer. Returns false when there is no
        /// connectivity.
        /// </summary>
        public static Task<bool> GetModifiedContainerFromServer(string token, string companyId, string siteId, string userId)
        {
            return Task.Run(async () =>
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    string lastTimeStamp = APIActionCalling.GetLastDateOfAPICall(APIType.CONTAINER.ToString(), userId, UserDetail.GetSiteId());
                    if (lastTimeStamp.Length > 0)
                    {
                        string apiResponse = CallModifiedContainerBySiteIdAPI(token.ToString(), siteId.ToString(), lastTimeStamp, Utilities.GetCurrentDataTimeMilisecond());
                        return await SaveAndDeletedOnlyModifiedContainerAndTemplateObject(apiResponse, siteId, companyId, userId, token);
                    }
                    else
                    {
                        string apiResponse = GetContainerBySiteIdAPI(token.ToString(), siteId.ToString());
                        return await SaveAndDeletedAllContainerAndTemplateObject(apiResponse, siteId, companyId, userId, token);
                    }
                }
                return false;
            });
        }
        /// <summary>
        /// Full-sync writer. It differs from GetContainerFromServer in three ways. Template objects
        /// are fetched before the local batches run. Deletes are scoped to UserDetail.GetSiteId()
        /// rather than the siteId argument. Each aggregation is written both as a template
        /// aggregation and as a default container aggregation. Returns true whenever no exception
        /// occurs, even for a non-SUCCESS status or an empty list, and false after an exception.
        /// </summary>
        static Task<bool> SaveAndDeletedAllContainerAndTemplateObject(string response, string siteId,string companyId,string userId,string token)
        {
            return Task.Run(async () =>
            {
                try
                {
                    ContainerRootObject containerRootObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ContainerRootObject>(response);
                    if (containerRootObject.responseHeader.status.ToString() == NormalStatus.SUCCESS.ToString())
                    {
                        if (containerRootObject.containers != null)
                        {
                            if (containerRootObject.containers.Count > 0)
                            {
                                // The API call is recorded as soon as a non-empty successful
                                // response arrives, before any local writes.
                                APIActionCalling.SaveAPICall(APIType.CONTAINER.ToString(), userId, UserDetail.GetSiteId());
                                DataTable dtContainer = GetContainerBySiteId(siteId);
                                string containerInsertQueryDesign = string.Empty;
                                string containerTemplateInsertQueryDesign = string.Empty;
                                string containerDeleteQueryDesign = string.Empty;
                                string templateObjectAggregationQuery = string.Empty;
                                List<TemplateIds> containerIds = new List<TemplateIds>();

                                foreach (var item in containerRootObject.containers)
                                {
                                    string parentId = string.Empty;
                                    if (item.containerType == ((int)SelectedContainerViewType.Template).ToString())
                                    {
                                        containerIds.Add(new TemplateIds() { templateId = item.id });
                                    }
                                    else
                                    {
                                        parentId = GetParentClientId(containerRootObject, item.parentIdName.id);
                                    }
                                    bool isExist = CheckExistingContainerbyClientId(item.containerClientId, dtContainer);
                                    if (isExist)
                                    {
                                        containerDeleteQueryDesign += ContainerLayer.DesignContainerQueryForDelete(item.containerClientId, UserDetail.GetSiteId());
                                    }
                                    containerInsertQueryDesign += DesignSaveContainerQueryForBulkSave(item.id, AssignClientId(item.id, item.containerClientId.ToString()), item.name, parentId, item.templateClientId, item.templateId, item.description != null?item.description.ToString(): string.Empty, item.comment != null ? item.comment.ToString() : string.Empty, item.containerType.ToString(), item.categoryType, companyId.ToString(), siteId, 1, userId.ToString());

                                    if (item.aggregations != null)
                                    {
                                        // The existence check runs once per container, before its
                                        // aggregations are looped over. A container with no
                                        // default template aggregation yet therefore gets rows for
                                        // all its typed aggregations.
                                        bool defaultTemplateAggregationExist = AggregationLayer.IsDefaultTemplateAggregationExistByContainerId(item.containerClientId.ToString());
                                        foreach (var agg in item.aggregations)
                                        {
                                            if (agg.aggregationType > 0)
                                            {
                                                if(!defaultTemplateAggregationExist)
                                                {
                                                // Each qualifying aggregation adds two statements to
                                                // the same batch. One is a template aggregation
                                                // built by AggregationLayer with an empty first
                                                // argument and item type TEMPLATEOBJECT. The other
                                                // is a tbl_defaultContainerAggregation row. Both use
                                                // delayTime, where GetContainerFromServer uses
                                                // delayTimeSeconds.
                                                containerTemplateInsertQueryDesign += AggregationLayer.DesignBulkTemplateAggregation(string.Empty, item.containerClientId.ToString(), ItemAggregation.TEMPLATEOBJECT.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator.ToString(), agg.sequenceNumber.ToString(), 1, companyId, siteId, userId.ToString());
                                                containerTemplateInsertQueryDesign += DesignDefaultContainerQueryForBulkSave(item.containerClientId.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator.ToString(), agg.sequenceNumber.ToString(), 1, companyId, siteId, userId.ToString());
                                                }
                                            }
                                        }
                                    }
                                }
                                // The template-object request is awaited here, before the
                                // container delete and insert batches below have run.
                                if (containerIds.Count > 0)
                                {
                                    string templateObjectResponseJson = APICallingMethod.PostAPI(Utilities.JsonObjectToString(JsonTemplateObjectClass(containerIds)), APIurl.MelvobexObjectsAndTemplatesByTemplateId(), token);
                                    int templateInsertedCount =await TemplateObjectFromResponse(templateObjectResponseJson, userId, siteId, companyId); ;
                                }
                                // The delete batch has to run before the insert batch so that
                                // existing client ids are replaced; the aggregation batch runs
                                // last.
                                int containerdeleteCount = SaveBulkContainer(containerDeleteQueryDesign);
                                 int containerInsertedCount = SaveBulkContainer(containerInsertQueryDesign);
                                int containerAggregationInsertedCount = SaveBulkContainer(containerTemplateInsertQueryDesign);
                            }
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
                return false;
            });
        }
        static Task<bool> SaveAndDeletedOnlyModifiedContainerAndTemplateObject(string response, string siteId, string companyId, string userId, string token)
        {
            return Task.Run(async () =>
            {
                try
                {
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
                return false;
            });
        }

        /// <summary>
        /// GETs the site's containers with the given token. On failure it logs and returns an empty
        /// string, which Newtonsoft deserializes to null, so callers end up in their own catch
        /// blocks.
        /// </summary>
        public static string GetContainerBySiteIdAPI(string token, string siteId)
        {
            string responseJson = string.Empty;
            try
            {
                responseJson = APICallingMethod.GetAPI(APIurl.ContainerBySiteId(siteId), token);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_SERVER, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return responseJson;
        }
        /// <summary>
        /// GETs the containers changed between fromDateTime and toDateTime for the site. Failures
        /// are logged once, without a print-log entry, and give an empty string.
        /// </summary>
        public static string CallModifiedContainerBySiteIdAPI(string token, string siteId, string fromDateTime,string toDateTime)
        {
            string responseJson = string.Empty;
            try
            {
                responseJson = APICallingMethod.GetAPI(APIurl.ContainerBySiteIdAndFromDateAndToDate(siteId, fromDateTime, toDateTime), token);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return responseJson;
        }
        /// <summary>
        /// GETs a single container by its server id. It returns the raw JSON, or an empty string
        /// after a logged failure.
        /// </summary>
        public static string GetContainerByContainerIdAPI(string token, string containerId)
        {
            string responseJson = string.Empty;
            try
            {
                responseJson = APICallingMethod.GetAPI(APIurl.ContainerByContainerId(containerId), token);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_CONTAINER_SERVER, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return responseJson;
        }
        /// <summary>
        /// Serializes the update request with the shared serializer settings and PUTs it with the
        /// current user's token. It returns the parsed response, or null if serialization, the call
        /// or parsing throws.
        /// </summary>
        public static Task<ContainerResponseRootObject> UpdateContainerByApi(ContainerUpdateRootObject saveRootObjects)
        {
            return Task.Run(() =>
            {
                string responseResult = string.Empty;
                try
                {
                    string jsonObject = Utilities.JsonSerializerSettings(saveRootObjects);
                    responseResult = APICallingMethod.PutAPI(jsonObject, APIurl.UpdateContainer(), UserDetail.GetUserToken());
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<ContainerResponseRootObject>(responseResult);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_SERVER, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return null;
            });
        }
        /// <summary>
        /// POSTs a new container with the current user's token and returns the parsed response, or
        /// null on any exception.
        /// </summary>
        public static Task<ContainerResponseRootObject> SaveContainerByAPI(ContainerSaveRootObject saveRootObjects)
        {
            return Task.Run(() =>
            {
                string responseResult = string.Empty;
                try
                {
                    string jsonObject = Utilities.JsonSerializerSettings(saveRootObjects);
                    responseResult = APICallingMethod.PostAPI(jsonObject, APIurl.CreateContainer(), UserDetail.GetUserToken());
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<ContainerResponseRootObject>(responseResult);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_SERVER, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return null;
            });
        }
        /// <summary>
        /// Deletes a container on the server by PUTting a delete body built from the server id,
        /// using the caller's token rather than the current user's. Returns the parsed response, or
        /// null on failure.
        /// </summary>
        public static Task<CommanObjectResponseRoot> DeleteContainerFromServer(string containerId, string token)
        {
            return Task.Run(() =>
            {
                string apiResponse = string.Empty;
                try
                {
                    ContainerDeleteRootObject jsonObject = JsonDeleteContainerClass(containerId);
                    string jsonSerializeObject = Utilities.JsonObjectToString(jsonObject);
                    apiResponse = APICallingMethod.PutAPI(jsonSerializeObject, APIurl.ContainerDelete(), token);
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<CommanObjectResponseRoot>(apiResponse);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_CONTAINER_SERVER, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return null;
            });
        }

        /// <summary>
        /// PUTs caller-supplied JSON to the update endpoint and returns the raw response text, or
        /// an empty string after a logged failure.
        /// </summary>
        public static string UpdateContainerAPI(string json, string token)
        {
            string apiResponse = string.Empty;
            try
            {
                apiResponse = APICallingMethod.PutAPI(json, APIurl.UpdateContainer(), token);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_SERVER, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return apiResponse;
        }
        /// <summary>
        /// Fetches one container by server id and parses it. It returns the parsed object, or null
        /// when an exception is caught. An empty response parses to null without reaching the
        /// catch.
        /// </summary>
        public static Task<ModifyContainerRootObject> ModifyContainerByContainerId(string token, string containerId)
        {
            return Task.Run(() =>
            {
                ModifyContainerRootObject responseRootObject = new ModifyContainerRootObject();
                string apiResponse = string.Empty;
                try
                {
                    apiResponse = GetContainerByContainerIdAPI(token, containerId);
                    responseRootObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ModifyContainerRootObject>(apiResponse);
                    return responseRootObject;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    responseRootObject = null;
                }
                return null;
            });
        }

        /// <summary>
        /// Wraps the template id list in a request that has a new request id from
        /// DesignJsonClass.CreateGuidForRequestHeader. The list itself is attached as given.
        /// </summary>
        public static TemplateRootObjects JsonTemplateObjectClass(List<TemplateIds> containerIds)
        {
            TemplateRootObjects temaplteObjectRootclass = new TemplateRootObjects();
            temaplteObjectRootclass.requestHeader = new TemplateRequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
            temaplteObjectRootclass.templates = containerIds;
            return temaplteObjectRootclass;
        }
        /// <summary>
        /// Copies the common fields from either request type into a new ContainerSaveRootObject. It
        /// first casts to ContainerSaveRootObject. If that cast throws, the catch casts to
        /// ContainerUpdateRootObject and copies the same ten fields. requestHeader, sites and
        /// status are not copied. A null argument fails in both branches, because the second branch
        /// also dereferences null, so the exception leaves the method.
        /// </summary>
        public static ContainerSaveRootObject ClassConvertIntoSave(object saveRoot)
        {
            ContainerSaveRootObject root = new ContainerSaveRootObject();
            try
            {
                ContainerSaveRootObject s = ((ContainerSaveRootObject)saveRoot);
                root.comment = s.comment;
                root.companyId = s.companyId;
                root.containerClientId = s.containerClientId;
                root.containerType = s.containerType;
                root.description = s.description;
                root.name = s.name;
                root.parentContainerId = s.parentContainerId;
                root.templateClientId = s.templateClientId;
                root.templateId = s.templateId;
                root.userId = s.userId;
                return root;
            }
            catch (Exception)
            {
                ContainerUpdateRootObject s = ((ContainerUpdateRootObject)saveRoot);
                root.comment = s.comment;
                root.companyId = s.companyId;
                root.containerClientId = s.containerClientId;
                root.containerType = s.containerType;
                root.description = s.description;
                root.name = s.name;
                root.parentContainerId = s.parentContainerId;
                root.templateClientId = s.templateClientId;
                root.templateId = s.templateId;
                root.userId = s.userId;
                return root;
            }
        }
        /// <summary>
        /// Builds the delete request body: a new request id plus the server id of the container to
        /// delete.
        /// </summary>
        public static ContainerDeleteRootObject JsonDeleteContainerClass(string containerId)
        {
            ContainerDeleteRootObject deleteClass = new ContainerDeleteRootObject();
            deleteClass.requestHeader = new ContainerRequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
            deleteClass.id = containerId;

            return deleteClass;
        }
        /// <summary>
        /// Builds the update request with a new request id. Each string argument has ToString()
        /// called on it, so a null for any of them throws. The sites list is attached as given, and
        /// no userId or status is set.
        /// </summary>
        public static ContainerUpdateRootObject UpdateContainerClass(string containerId, string companyId, List<Sites> sites, string parentId, string name, string description, string comment, string containerClientId, string templateId, string templateClientId, string containerType)
        {
            ContainerUpdateRootObject rootObject = new ContainerUpdateRootObject();
            rootObject.requestHeader = new ContainerRequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
            rootObject.id = containerId;
            rootObject.companyId = companyId.ToString();
            rootObject.parentContainerId = parentId.ToString();
            rootObject.name = name.ToString();
            rootObject.description = description.ToString();
            rootObject.comment = comment.ToString();
            rootObject.containerClientId = containerClientId.ToString();
            rootObject.templateId = templateId.ToString();
            rootObject.templateClientId = templateClientId.ToString();
            rootObject.containerType = containerType.ToString();
            rootObject.sites = sites;
            return rootObject;
        }
        /// <summary>
        /// Returns a list holding exactly one Sites entry, with id set to the given siteId.
        /// </summary>
        public static List<Sites> GetSites(string siteId)
        {
            List<Sites> sites = new List<Sites>();
            sites.Add(new Sites() { id = siteId });
            return sites;
        }
        /// <summary>
        /// Builds the create request with a new request id, the given status, and a sites list
        /// holding only siteId. As in UpdateContainerClass, a null string argument throws on
        /// ToString().
        /// </summary>
        public static ContainerSaveRootObject SaveContainerClass(string companyId, string siteId, string userId, string parentId, string name, string description, string comment, string containerClientId, string templateId, string templateClientId, string containerType,int status)
        {
            ContainerSaveRootObject rootObject = new ContainerSaveRootObject();
            rootObject.requestHeader = new ContainerRequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
            rootObject.companyId = companyId.ToString();
            rootObject.userId = userId.ToString();
            rootObject.parentContainerId = parentId.ToString();
            rootObject.name = name.ToString();
            rootObject.description = description.ToString();
            rootObject.comment = comment.ToString();
            rootObject.containerClientId = containerClientId.ToString();
            rootObject.templateId = templateId.ToString();
            rootObject.templateClientId = templateClientId.ToString();
            rootObject.containerType = containerType.ToString();
            rootObject.status = status;
            rootObject.sites = GetSites(siteId);
            return rootObject;
        }
        #endregion
    }
}
