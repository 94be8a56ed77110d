/*
 * Builds and runs SQL for the item and template aggregation tables in the local SQLite store. Most
 * methods only return SQL text and run nothing. The Design methods produce an INSERT, and in the
 * item case an UPDATE first stamps createdDatetime on the matching mapping row. The Detele methods
 * pair such stamps with a DELETE. These strings can be concatenated into one batch and passed to
 * SaveBulkAggregationsQuery, which runs it in a single call. The ...ForLocal methods read every
 * stored row and feed each back through a Design method to regenerate its statements. Exceptions
 * are logged and swallowed, and each method then returns whatever it had built or its default.
 */
using engineeringTool.Models;
using System;
using System.Globalization;
using System.Linq;

namespace engineeringTool.BusinessL
{
    public static class AggregationLayer
    {
        /// <summary>
        /// Doubles single quotes so O'Neil becomes O''Neil inside a quoted literal, and passes null
        /// through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the trimmed value unquoted when it parses as an invariant-culture decimal.
        /// NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
        /// whitespace, so " 12.5 " becomes 12.5. Any other text is quoted and escaped: abc becomes
        /// 'abc', and both null and empty become ''.
        /// </summary>
        private static string SqlNumberLiteral(string value)
        {
            decimal number;
            if (value != null && decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return value.Trim();
            }
            return "'" + EscapeSql(value) + "'";
        }

        /// <summary>
        /// Returns SQL text but executes nothing. The text first refreshes createdDatetime on the
        /// most specific mapping the ids identify, then inserts one tbl_itemAggregation row built
        /// from the arguments.
        /// </summary>
        public static string DesignBulkItemAggregation(string objectId, string containerId, string deviceId, string itemType, string typeId, string matchValue, string plusPercentage, string minusPercentage, string delayTime, string operators, string priority, int isActive, int defaultAggregation, string companyId, string siteId, string userId)
        {
            string finalQuery = string.Empty;
            try
            {

                // The branches run from most to least specific, and only one UPDATE form is
                // chosen. Trim(' ') strips only spaces, so an id made only of spaces counts as
                // absent, but a tab counts as present. A null id that reaches its check throws;
                // the exception is caught and an empty string is returned.
                if (objectId.Trim(' ').Length > 0 && containerId.Trim(' ').Length > 0 && deviceId.Trim(' ').Length > 0)
                {

                    // The timestamp is spliced in unquoted here, while the INSERT below stores its
                    // timestamp inside quotes.
                    finalQuery += " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime = " + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainerObjectMapping.objectClientId='" + EscapeSql(objectId) + "' AND tbl_melvobexContainerObjectMapping.melvobexId='" + EscapeSql(deviceId) + "' AND tbl_melvobexContainerObjectMapping.containerId='" + EscapeSql(containerId) + "' ;";

                }
                else if (containerId.Trim(' ').Length > 0 && deviceId.Trim(' ').Length > 0)
                {

                    // With container and device ids but no object id, two tables are stamped.
                    // containerId is matched against containerId in the container mapping and
                    // against subContainerId in the sub-container mapping. A table with no
                    // matching row is simply left unchanged.
                    finalQuery += " UPDATE tbl_melvobexContainersMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + "  WHERE  melvobexId='" + EscapeSql(deviceId) + "' AND containerId='" + EscapeSql(containerId) + "'; UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE  melvobexId='" + EscapeSql(deviceId) + "' AND subContainerId='" + EscapeSql(containerId) + "';";

                }
                else if (deviceId.Trim(' ').Length > 0)
                {

                    // With only a deviceId, the device mapping row is stamped. With no deviceId,
                    // no UPDATE is emitted and the text begins at the INSERT.
                    finalQuery += " UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + "  WHERE  melvobexId='" + EscapeSql(deviceId) + "';";
                }
                finalQuery += " INSERT INTO tbl_itemAggregation";
                finalQuery += " (objectId";
                finalQuery += " ,containerId";
                finalQuery += " ,deviceId";
                finalQuery += " ,itemType";
                finalQuery += " ,typeId";
                finalQuery += " ,matchValue";
                finalQuery += " ,plusPercentage";
                finalQuery += " ,minusPercentage";
                finalQuery += " ,delayTime";
                finalQuery += " ,operators";
                finalQuery += " ,priority";
                finalQuery += " ,defaultAggregation";
                finalQuery += " ,companyId";
                finalQuery += " ,siteId";
                finalQuery += " ,isActive";
                finalQuery += " ,createdDatetime";
                finalQuery += " ,createdBy )";
                finalQuery += " VALUES";
                // Each placeholder is wrapped in quotes except @typeId and @isActive. Those two
                // are filled with a SqlNumberLiteral result and an int respectively, so they stay
                // bare.
                finalQuery += " ( '@objectId'";
                finalQuery += "  ,'@containerId'";
                finalQuery += "  ,'@deviceId'";
                finalQuery += "  ,'@itemType'";
                finalQuery += "  , @typeId";
                finalQuery += "  ,'@matchValue'";
                finalQuery += "  ,'@plusPercentage'";
                finalQuery += "  ,'@minusPercentage'";
                finalQuery += "  ,'@delayTime'";
                finalQuery += "  ,'@operators'";
                finalQuery += "  ,'@priority'";
                finalQuery += "  ,'@defaultAggregation'";
                finalQuery += "  ,'@companyId'";
                finalQuery += "  ,'@siteId'";
                finalQuery += "  , @isActive";
                finalQuery += "  ,'@createdDatetime'";
                finalQuery += "  ,'@createdBy');";


                // Placeholders are matched as plain substrings by String.Replace, one after
                // another. No placeholder name is a prefix of another, so each call hits only its
                // own slot. Text inserted by an earlier Replace is still scanned by the later
                // calls.
                finalQuery = finalQuery.Replace("@typeId", SqlNumberLiteral(typeId));
                finalQuery = finalQuery.Replace("@objectId", EscapeSql(objectId));
                finalQuery = finalQuery.Replace("@containerId", EscapeSql(containerId));
                finalQuery = finalQuery.Replace("@deviceId", EscapeSql(deviceId));
                finalQuery = finalQuery.Replace("@itemType", EscapeSql(itemType));
                finalQuery = finalQuery.Replace("@matchValue", EscapeSql(matchValue));
                finalQuery = finalQuery.Replace("@plusPercentage", EscapeSql(plusPercentage));
                finalQuery = finalQuery.Replace("@minusPercentage", EscapeSql(minusPercentage));
                finalQuery = finalQuery.Replace("@delayTime", EscapeSql(delayTime));
                finalQuery = finalQuery.Replace("@operators", EscapeSql(operators));
                finalQuery = finalQuery.Replace("@priority", EscapeSql(priority));
                // defaultAggregation ends up inside quotes, for example '1', whereas isActive is
                // written bare, for example 1.
                finalQuery = finalQuery.Replace("@defaultAggregation", defaultAggregation.ToString());
                finalQuery = finalQuery.Replace("@companyId", EscapeSql(companyId));
                finalQuery = finalQuery.Replace("@siteId", EscapeSql(siteId));
                finalQuery = finalQuery.Replace("@isActive", isActive.ToString());
                finalQuery = finalQuery.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                // The userId parameter fills the createdBy column.
                finalQuery = finalQuery.Replace("@createdBy", EscapeSql(userId));
            }
            catch (Exception ex)
            {
                // On failure two log lines are written: a fixed message through WriteLinePrintLog
                // with PrintLogs.YES, then the exception text. Whatever text was built before the
                // exception is still returned.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return finalQuery;
        }
        /// <summary>
        /// Returns true when tbl_templateAggregation holds a row for this container whose objectId
        /// is the empty string. Returns false when there is no such row, the table is null, or the
        /// query throws.
        /// </summary>
        public static bool IsDefaultTemplateAggregationExistByContainerId(string containerId)
        {
            try
            {
                string finalQuery = "select * from tbl_templateAggregation where containerId='" + EscapeSql(containerId) + "' and objectId='';";
                System.Data.DataTable dt = DataLayer.SQLiteCallbQuary(finalQuery);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return true;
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
        /// Same lookup narrowed to one objectId. Passing an empty objectId gives the same answer as
        /// the container-only check above.
        /// </summary>
        public static bool IsDefaultTemplateAggregationExistByContainerIdAndObjectId(string containerId, string objectId)
        {
            try
            {
                string finalQuery = "select *  from tbl_templateAggregation where containerId='" + EscapeSql(containerId) + "' and objectId='" + EscapeSql(objectId) + "';";
                System.Data.DataTable dt = DataLayer.SQLiteCallbQuary(finalQuery);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return true;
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
        /// Regenerates statement text for every row in tbl_itemAggregation by passing each row
        /// through DesignBulkItemAggregation. The pieces are concatenated in the order the rows
        /// come back, and each row yields a mapping-stamp UPDATE where its ids allow one, plus its
        /// INSERT.
        /// </summary>
        public static string GetItemAggregationForLocal()
        {
            string bulkQuery = string.Empty;
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                string finalQuery = "SELECT * FROM tbl_itemAggregation;";
                dt = DataLayer.SQLiteCallbQuary(finalQuery);
                if (dt != null)
                {
                    foreach (System.Data.DataRow item in dt.Rows)
                    {
                        // isActive and defaultAggregation must hold integer text. If int.Parse
                        // fails, the catch ends the loop and the text built for earlier rows is
                        // still returned. The row's createdBy is passed as userId. createdDatetime
                        // is not carried over, so each regenerated row gets a fresh timestamp.
                        bulkQuery += DesignBulkItemAggregation(item["objectId"].ToString(), item["containerId"].ToString(), item["deviceId"].ToString(), item["itemType"].ToString(), item["typeId"].ToString(), item["matchValue"].ToString(), item["plusPercentage"].ToString(), item["minusPercentage"].ToString(), item["delayTime"].ToString(), item["operators"].ToString(), item["priority"].ToString(), int.Parse(item["isActive"].ToString()), int.Parse(item["defaultAggregation"].ToString()), item["companyId"].ToString(), item["siteId"].ToString(), item["createdBy"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.ITEM_AGGREGATION_GET_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return bulkQuery;
        }
        /// <summary>
        /// Same regeneration for tbl_templateAggregation, using DesignBulkTemplateAggregation.
        /// There is no deviceId or defaultAggregation to carry over, and no mapping UPDATE is
        /// produced.
        /// </summary>
        public static string GetTemplateItemAggregationForLocal()
        {
            string bulkQuery = string.Empty;
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                string finalQuery = " SELECT * FROM tbl_templateAggregation;";
                dt = DataLayer.SQLiteCallbQuary(finalQuery);
                if (dt != null)
                {
                    foreach (System.Data.DataRow item in dt.Rows)
                    {
                        // Rows are concatenated one INSERT after another. A non-integer isActive
                        // stops the loop, and the text for earlier rows is kept.
                        bulkQuery += DesignBulkTemplateAggregation(item["objectId"].ToString(), item["containerId"].ToString(), item["itemType"].ToString(), item["typeId"].ToString(), item["matchValue"].ToString(), item["plusPercentage"].ToString(), item["minusPercentage"].ToString(), item["delayTime"].ToString(), item["operators"].ToString(), item["priority"].ToString(), int.Parse(item["isActive"].ToString()), item["companyId"].ToString(), item["siteId"].ToString(), item["createdBy"].ToString());

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.TEMPLATE_ITEM_AGGREGATION_GET_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return bulkQuery;
        }
        /// <summary>
        /// Returns every template aggregation row as a DataTable. If the query throws, the empty
        /// DataTable created above is returned instead.
        /// </summary>
        public static System.Data.DataTable GetTemplateItemAggregation()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                string finalQuery = " SELECT * FROM tbl_templateAggregation;";
                dt = DataLayer.SQLiteCallbQuary(finalQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.TEMPLATE_ITEM_AGGREGATION_GET_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }


        /// <summary>
        /// Builds, without running it, one INSERT for tbl_templateAggregation using the same
        /// placeholder scheme as DesignBulkItemAggregation. It has no deviceId or
        /// defaultAggregation column and no mapping UPDATE in front. Substitution happens in
        /// sequence, and text placed by an earlier Replace is scanned by later ones.
        /// </summary>
        public static string DesignBulkTemplateAggregation(string objectId, string containerId, string itemType, string typeId, string matchValue, string plusPercentage, string minusPercentage, string delayTime, string operators, string priority, int isActive, string companyId, string siteId, string userId)
        {
            string finalQuery = string.Empty;
            try
            {
                finalQuery += " INSERT INTO tbl_templateAggregation";
                finalQuery += " (objectId";
                finalQuery += " ,containerId";
                finalQuery += " ,itemType";
                finalQuery += " ,typeId";
                finalQuery += " ,matchValue";
                finalQuery += " ,plusPercentage";
                finalQuery += " ,minusPercentage";
                finalQuery += " ,delayTime";
                finalQuery += " ,operators";
                finalQuery += " ,priority";
                finalQuery += " ,companyId";
                finalQuery += " ,siteId";
                finalQuery += " ,isActive";
                finalQuery += " ,createdDatetime";
                finalQuery += " ,createdBy )";
                finalQuery += " VALUES";
                finalQuery += " ( '@objectId'";
                finalQuery += "  ,'@containerId'";
                finalQuery += "  ,'@itemType'";
                // Left unquoted because SqlNumberLiteral already returns either a bare number or a
                // quoted string.
                finalQuery += "  , @typeId";
                finalQuery += "  ,'@matchValue'";
                finalQuery += "  ,'@plusPercentage'";
                finalQuery += "  ,'@minusPercentage'";
                finalQuery += "  ,'@delayTime'";
                finalQuery += "  ,'@operators'";
                finalQuery += "  ,'@priority'";
                finalQuery += "  ,'@companyId'";
                finalQuery += "  ,'@siteId'";
                finalQuery += "  , @isActive";
                finalQuery += "  ,'@createdDatetime'";
                finalQuery += "  ,'@createdBy');";

                finalQuery = finalQuery.Replace("@typeId", SqlNumberLiteral(typeId));
                finalQuery = finalQuery.Replace("@objectId", EscapeSql(objectId));
                finalQuery = finalQuery.Replace("@containerId", EscapeSql(containerId));
                finalQuery = finalQuery.Replace("@itemType", EscapeSql(itemType));
                finalQuery = finalQuery.Replace("@matchValue", EscapeSql(matchValue));
                finalQuery = finalQuery.Replace("@plusPercentage", EscapeSql(plusPercentage));
                finalQuery = finalQuery.Replace("@minusPercentage", EscapeSql(minusPercentage));
                finalQuery = finalQuery.Replace("@delayTime", EscapeSql(delayTime));
                finalQuery = finalQuery.Replace("@operators", EscapeSql(operators));
                finalQuery = finalQuery.Replace("@priority", EscapeSql(priority));
                finalQuery = finalQuery.Replace("@companyId", EscapeSql(companyId));
                finalQuery = finalQuery.Replace("@siteId", EscapeSql(siteId));
                // isActive is written as a bare integer, while every other value except typeId
                // goes inside quotes.
                finalQuery = finalQuery.Replace("@isActive", isActive.ToString());
                finalQuery = finalQuery.Replace("@createdDatetime", Utilities.GetCurrentDataTimeMilisecond());
                finalQuery = finalQuery.Replace("@createdBy", EscapeSql(userId));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BULK_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return finalQuery;
        }
        /// <summary>
        /// Returns item aggregation rows matching all three values exactly. An empty argument
        /// matches only rows whose column is empty, not every row.
        /// </summary>
        public static System.Data.DataTable GetItemAggregationByDeviceIdAndContainerIdAndItemType(string deviceId, string containerId, string itemType)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            string query = string.Empty;
            try
            {
                query += "Select * from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "' and containerId='" + EscapeSql(containerId) + "' and itemType='" + EscapeSql(itemType) + "'";
                dt = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Returns template rows for one container, item type and company, matched exactly. On a
        /// failure the empty table created above is returned.
        /// </summary>
        public static System.Data.DataTable GetTemplateAggregationByContainerIdItemTypeCompanyId(string containerId, string itemType, string companyId)
        {
            string query = string.Empty;
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                query += " Select * from tbl_templateAggregation where containerId='" + EscapeSql(containerId) + "' and itemType='" + EscapeSql(itemType) + "' and companyId='" + EscapeSql(companyId) + "'";
                dt = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.TEMPLATE_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Returns every item aggregation row for the site, or the empty table created above if the
        /// query throws.
        /// </summary>
        public static System.Data.DataTable GetItemAggregationBySiteId(string siteId)
        {
            string query = string.Empty;
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                query += " Select * from tbl_itemAggregation where siteId='" + EscapeSql(siteId) + "'";
                dt = DataLayer.SQLiteCallbQuary(query);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Filters an already-loaded template table in memory rather than querying the database.
        /// The result is inverted relative to IsDefaultTemplateAggregationExistByContainerId and
        /// does not restrict objectId. It returns false when any row has this containerId, and true
        /// when none does, when the table is null or empty, or when Select throws. Example: a table
        /// holding a row with containerId C1 gives false for C1 and true for C2.
        /// </summary>
        public static bool CheckDefaultTemplateAggregation(System.Data.DataTable dtTemplateAggregation, string containerClientId)
        {
            try
            {
                if (dtTemplateAggregation != null && dtTemplateAggregation.Rows.Count > 0)
                {
                    // DataTable.Select filter expressions also use single-quoted string literals
                    // with doubled quotes, so the same escaping applies here.
                    System.Data.DataRow[] drTemplateAggregation = dtTemplateAggregation.Select("containerId='" + EscapeSql(containerClientId) + "'");
                    if (drTemplateAggregation != null && drTemplateAggregation.Length > 0)
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DEFAULT_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return true;
        }
        /// <summary>
        /// Same in-memory check but requires both containerId and objectId to match. Returns false
        /// when a row matches and true otherwise, including for a null or empty table or a failed
        /// Select.
        /// </summary>
        public static bool CheckDefaultTemplateAggregation(System.Data.DataTable dtTemplateAggregation, string containerClientId, string objectId)
        {
            try
            {
                if (dtTemplateAggregation != null && dtTemplateAggregation.Rows.Count > 0)
                {
                    System.Data.DataRow[] drTemplateAggregation = dtTemplateAggregation.Select("containerId='" + EscapeSql(containerClientId) + "' AND objectId = '" + EscapeSql(objectId) + "' ");
                    if (drTemplateAggregation != null && drTemplateAggregation.Length > 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DEFAULT_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return true;
        }
        /// <summary>
        /// Returns text that stamps the device mapping's createdDatetime and then deletes every
        /// item aggregation row for the device, across all its containers and objects.
        /// </summary>
        public static string DeteleDeviceAggregations(string deviceId)
        {
            string queryDeleteDeviceAggregation = string.Empty;
            try
            {
                queryDeleteDeviceAggregation += " UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexDeviceMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteDeviceAggregation += " Delete from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return queryDeleteDeviceAggregation;
        }
        /// <summary>
        /// As above, but only rows of the given itemType are deleted. The device mapping is still
        /// stamped.
        /// </summary>
        public static string DeteleDeviceAggregations(string deviceId, string type)
        {
            string queryDeleteDeviceAggregation = string.Empty;
            try
            {
                queryDeleteDeviceAggregation += " UPDATE tbl_melvobexDeviceMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexDeviceMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteDeviceAggregation += " Delete from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "' and itemType='" + EscapeSql(type) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return queryDeleteDeviceAggregation;
        }
        /// <summary>
        /// Returns text that stamps both the container and the sub-container mapping for this
        /// containerId under the device. It then deletes that container's item aggregation rows for
        /// the device, whatever their objectId.
        /// </summary>
        public static string DeteleContainerAggregations(string deviceId, string containerId)
        {
            string queryDeleteContainerAggregation = string.Empty;
            try
            {
                queryDeleteContainerAggregation += " UPDATE tbl_melvobexContainersMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainersMapping.containerId='" + EscapeSql(containerId) + "' AND tbl_melvobexContainersMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteContainerAggregation += " UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexSubContainerMapping.subContainerId='" + EscapeSql(containerId) + "' AND tbl_melvobexSubContainerMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteContainerAggregation += " Delete from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "' and containerId='" + EscapeSql(containerId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return queryDeleteContainerAggregation;
        }
        /// <summary>
        /// As above, restricted to one itemType for the DELETE. Both mapping stamps are emitted
        /// regardless of the type.
        /// </summary>
        public static string DeteleContainerAggregations(string deviceId, string containerId, string type)
        {
            string queryDeleteContainerAggregation = string.Empty;
            try
            {
                queryDeleteContainerAggregation += " UPDATE tbl_melvobexContainersMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainersMapping.containerId='" + EscapeSql(containerId) + "' AND tbl_melvobexContainersMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteContainerAggregation += " UPDATE tbl_melvobexSubContainerMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexSubContainerMapping.subContainerId='" + EscapeSql(containerId) + "' AND tbl_melvobexSubContainerMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteContainerAggregation += " Delete from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "' and containerId='" + EscapeSql(containerId) + "' and itemType='" + EscapeSql(type) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return queryDeleteContainerAggregation;
        }
        /// <summary>
        /// Returns text that stamps the one object mapping row identified by container, object and
        /// device, then deletes that object's item aggregation rows.
        /// </summary>
        public static string DeteleObjectAggregations(string deviceId, string containerId, string objectId)
        {
            string queryDeleteObjectAggregation = string.Empty;
            try
            {
                queryDeleteObjectAggregation += " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainerObjectMapping.containerId='" + EscapeSql(containerId) + "' AND tbl_melvobexContainerObjectMapping.objectClientId='" + EscapeSql(objectId) + "' AND tbl_melvobexContainerObjectMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteObjectAggregation += " Delete from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "' and containerId='" + EscapeSql(containerId) + "' and objectId='" + EscapeSql(objectId) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return queryDeleteObjectAggregation;
        }
        /// <summary>
        /// As above, with the DELETE further limited to one itemType.
        /// </summary>
        public static string DeteleObjectAggregations(string deviceId, string containerId, string objectId, string type)
        {
            string queryDeleteObjectAggregation = string.Empty;
            try
            {
                queryDeleteObjectAggregation += " UPDATE tbl_melvobexContainerObjectMapping SET createdDatetime=" + Utilities.GetCurrentDataTimeMilisecond() + " WHERE tbl_melvobexContainerObjectMapping.containerId='" + EscapeSql(containerId) + "' AND tbl_melvobexContainerObjectMapping.objectClientId='" + EscapeSql(objectId) + "' AND tbl_melvobexContainerObjectMapping.melvobexId='" + EscapeSql(deviceId) + "';";
                queryDeleteObjectAggregation += " Delete from tbl_itemAggregation where deviceId='" + EscapeSql(deviceId) + "' and containerId='" + EscapeSql(containerId) + "' and objectId='" + EscapeSql(objectId) + "' and itemType='" + EscapeSql(type) + "';";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_ITEM_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return queryDeleteObjectAggregation;
        }
        /// <summary>
        /// Runs a batch of SQL text in one DataLayer.SQLiteCallbQuaryWithBoolStatus call and
        /// returns its integer status. An empty batch is never sent and returns 0. A null batch
        /// throws on Length, is logged, and also returns 0, as does any other exception.
        /// </summary>
        public static int SaveBulkAggregationsQuery(string bulkQuery)
        {
            int isQueryExecuteSucessfully = 0;
            try
            {
                if (bulkQuery.Length > 0)
                {
                    isQueryExecuteSucessfully = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_BULK_AGGREGATION_QUERY_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return isQueryExecuteSucessfully;
        }
    }

}
