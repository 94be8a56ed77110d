/*
 * Reads, and in two methods deletes, the stored rows that link devices in tbl_Sentinell to
 * containers, sub-containers and container objects for a site. Each query method fills
 * placeholders such as @siteId, @status and @lastDateTime in a SQL template by plain text
 * replacement. Text values pass through EscapeSql or QuoteSql first, and the finished string goes
 * to DataLayer.SQLiteCallbQuary, whose DataTable is returned. The delete methods send several
 * semicolon-separated statements in one call to SQLiteCallbQuaryWithBoolStatus. No state is kept
 * between calls, and every public method catches exceptions, logs them through EtLogs and returns
 * a default value instead of throwing.
 */
using engineeringTool.BusinessL;
using System;
using System.Data;
using System.Linq;

namespace engineeringTool.Mapping
{
    /// <summary>
    /// The class holds no fields, so its methods can be called in any order. An instance is needed
    /// only for DeleteAllMappingData and DeleteOnlyDeviceMappingData; every other method is static.
    /// </summary>
    public class DeviceMappingLayer
    {
        /// <summary>
        /// Get Device Mapping based on created time and device status (0 for inactive, 1 for active)
        /// Join with melvobex for getting all parameter
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetDeviceMapping(string siteId,int status,string lastDateTime)
        {
            // Starts as an empty table with no columns. When building or running the query throws,
            // the caller gets zero rows and no schema rather than null.
            DataTable dt = new DataTable();
            try
            {
                // Returns one row per mapping whose device row in tbl_Sentinell has
                // sentinellClientId equal to melvobexId. The status value filters both the mapping
                // row and the device row, so with status 1 an active mapping to an inactive device
                // is dropped. Both tables are also limited to the site. Only mappings whose
                // createdDatetime is at or after lastDateTime are kept, and lastDateTime is
                // compared as a quoted literal.
                string sqlQ = @" SELECT  
                tbl_melvobexDeviceMapping.melvobexId ,
                tbl_Sentinell.sentinellClientId ,
                tbl_melvobexDeviceMapping.isActive ,
                tbl_melvobexDeviceMapping.createdDatetime,
                tbl_melvobexDeviceMapping.createdBy,
                tbl_melvobexDeviceMapping.updatedDatetime,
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
                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexDeviceMapping.melvobexId AND tbl_Sentinell.isActive=@status and tbl_Sentinell.siteId='@siteId'
                WHERE tbl_melvobexDeviceMapping.siteId = '@siteId' and tbl_melvobexDeviceMapping.isActive=@status AND tbl_melvobexDeviceMapping.createdDatetime>=@lastDateTime";
                // The @siteId placeholders already sit inside single quotes in the template, so
                // only embedded quotes need doubling: siteId a'b becomes 'a''b'. Replace changes
                // every occurrence, including those in the JOIN. A null siteId makes EscapeSql
                // return null, and Replace with a null replacement removes the placeholder,
                // leaving siteId=''.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                // status is an int, so its decimal text goes in bare with no quoting. A value of 1
                // turns both isActive=@status tests into isActive=1.
                sqlQ = sqlQ.Replace("@status", status.ToString());
                // @lastDateTime has no quotes around it in the template, so QuoteSql adds them. It
                // accepts the value either plain or already wrapped in single quotes and produces
                // the same literal in both cases.
                sqlQ = sqlQ.Replace("@lastDateTime", QuoteSql(lastDateTime));
                // The finished SQL text is sent in one call. If that call throws, dt keeps the
                // empty table created above.
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging the error prefix, method name and
                // message. A failed query and a query with no matches therefore both reach the
                // caller as a table with no rows.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// Melvobex Device Conatiner Maping
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="status"></param>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetDeviceContainerMapping(string siteId,int status, string lastDateTime)
        {
            DataTable dt = new DataTable();
            try
            {
                // Joins each container mapping to its device in tbl_Sentinell and to its container
                // in tbl_containers. The status filter applies to the mapping and the device only.
                // The container condition isActive IN (0,1) keeps containers with either flag and
                // drops only rows whose flag holds another value or NULL. The mapping's
                // containerId is a client id matched against containerClientId, while the
                // container's own containerId is returned as serverMappedId and the device's
                // sentinellId as melvobexServerId.
                string sqlQ = @" SELECT  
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
                                            INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainersMapping.melvobexId AND tbl_Sentinell.isActive=@status and tbl_Sentinell.siteId='@siteId'
                                            INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainersMapping.containerId AND tbl_containers.isActive IN (0,1) and tbl_containers.siteId='@siteId'
                                            WHERE tbl_melvobexContainersMapping.siteId ='@siteId' and tbl_melvobexContainersMapping.isActive = @status AND tbl_melvobexContainersMapping.createdDatetime>=@lastDateTime";
                // Same substitution as in GetDeviceMapping: the site is quoted in the template and
                // escaped here, status goes in as a bare number, and lastDateTime is quoted by
                // QuoteSql.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                sqlQ = sqlQ.Replace("@status", status.ToString());
                sqlQ = sqlQ.Replace("@lastDateTime", QuoteSql(lastDateTime));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Get Sentinell Device Sub Container Mapping Parameter
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="status"></param>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetDeviceSubContainerMapping(string siteId,int status, string lastDateTime)
        {
            DataTable dt = new DataTable();
            try
            {
                // Mirrors GetDeviceContainerMapping for sub-containers. subContainerId is selected
                // twice, once under its own name and once as containerId, so code that reads
                // containerId works on rows from either method. parentContainerId is returned as
                // stored. The join to tbl_containers uses subContainerId, so the container fields
                // describe the sub-container, not its parent.
                string sqlQ = @" SELECT  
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
                                                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.isActive=@status AND tbl_Sentinell.siteId='@siteId'
                                                INNER JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.isActive IN (0,1) AND tbl_containers.siteId='@siteId'
                                                WHERE tbl_melvobexSubContainerMapping.siteId ='@siteId' and tbl_melvobexSubContainerMapping.isActive=@status AND tbl_melvobexSubContainerMapping.createdDatetime>=@lastDateTime";
                // The substitutions match the container method. Status again filters the mapping
                // and the device but not the container.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                sqlQ = sqlQ.Replace("@status", status.ToString());
                sqlQ = sqlQ.Replace("@lastDateTime", QuoteSql(lastDateTime));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Get Device container object mapping
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetDeviceContainersObject(string siteId, string lastDateTime)
        {
            DataTable dt = new DataTable();
            try
            {
                // DISTINCT collapses result rows that agree on every selected column, which can
                // happen when a join matches more than one row for the same object mapping. Unlike
                // the methods above, neither the mapping's isActive nor a status argument filters
                // these rows. The device must be active and the container's flag must be 0 or 1.
                string sqlQ = @" SELECT DISTINCT tbl_melvobexContainerObjectMapping.melvobexId ,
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
                                                tbl_melvobexContainerObjectMapping.objectControllerType,
                                                tbl_objectIcon.name as objectIconName,
                                                tbl_Sentinell.name AS deviceName,
                                                tbl_Sentinell.type as deviceType,
                                                tbl_Sentinell.sentinellId as serverDeviceId,
                                                tbl_containers.containerName AS containerName,
                                                tbl_containers.containerId AS containerServerId,
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping";
                // The LEFT OUTER JOIN keeps object mappings that have no matching icon, and their
                // objectIconName is then NULL. Each appended fragment starts with a space so it
                // does not run into the previous text.
                sqlQ += " LEFT   OUTER JOIN  tbl_objectIcon ON tbl_objectIcon.objectIconId=tbl_melvobexContainerObjectMapping.objectIconId";
                // The device must have isActive=1 whatever the caller wants; this method takes no
                // status parameter.
                sqlQ += " INNER  JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 AND tbl_Sentinell.siteId='@siteId'";
                sqlQ += " INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1) AND tbl_containers.siteId='@siteId'";
                sqlQ += " WHERE  tbl_melvobexContainerObjectMapping.siteId ='@siteId'";
                // @lastDateTime is bare here and gets its quotes from QuoteSql below.
                sqlQ += " AND    tbl_melvobexContainerObjectMapping.createdDatetime>=@lastDateTime";
                // Drops every row whose container has containerType 2. A NULL containerType also
                // fails a NOT IN test, so those rows drop as well.
                sqlQ += " AND    tbl_containers.containerType NOT IN(2)";
                // The replacements run only after all fragments are appended, so the placeholders
                // in the JOIN and WHERE fragments are filled too.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                sqlQ = sqlQ.Replace("@lastDateTime", QuoteSql(lastDateTime));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return dt;
        }
        /// <summary>
        /// Get Sentinell Device Container Mapping Group, which is created since lastDateTime
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetMelvobexDeviceContainerMappingGroup(string siteId, string lastDateTime)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns one row per distinct combination of containerId, siteId and
                // containerType among container mappings created at or after lastDateTime. Several
                // mappings of one container to different devices collapse into a single row. No
                // isActive filter applies to the mapping or the container, and there is no device
                // join, so mappings to inactive devices still count.
                string sqlQ = @"   SELECT tbl_melvobexContainersMapping.containerId,tbl_melvobexContainersMapping.siteId,tbl_containers.containerType FROM tbl_melvobexContainersMapping 
                                    INNER JOIN tbl_containers on containerClientId=tbl_melvobexContainersMapping.containerId AND tbl_containers.siteId='@siteId'
                                    WHERE tbl_melvobexContainersMapping.siteId='@siteId' AND tbl_melvobexContainersMapping.createdDatetime>='@lastDateTime' GROUP By tbl_melvobexContainersMapping.containerId,tbl_melvobexContainersMapping.siteId,tbl_containers.containerType;";
                // siteId.ToString() throws on a null siteId. The catch logs it and the empty table
                // is returned, unlike the other methods, where a null site becomes ''.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId.ToString()));
                // Here the template already wraps @lastDateTime in quotes, so only EscapeSql is
                // applied. A value that arrives already quoted keeps its quotes inside the
                // literal: 'x' becomes '''x''', which is the text 'x' including its quotes.
                // Methods that use QuoteSql do not keep them.
                sqlQ = sqlQ.Replace("@lastDateTime", EscapeSql(lastDateTime));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// Get Melvobex Device Sub Container Mapping Group,
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetMelvobexDeviceSubContainerMappingGroup(string siteId, string lastDateTime)
        {
            DataTable dt = new DataTable();
            try
            {
                // Sub-container counterpart of GetMelvobexDeviceContainerMappingGroup: one row per
                // sub-container, site and type, with no isActive filter. Its column stays
                // subContainerId and is not aliased to containerId.
                string sqlQ = @"   SELECT tbl_melvobexSubContainerMapping.subContainerId,tbl_melvobexSubContainerMapping.siteId,tbl_containers.containerType FROM tbl_melvobexSubContainerMapping 
                                    INNER JOIN tbl_containers on tbl_containers.containerClientId=subContainerId AND tbl_containers.siteId='@siteId'
                                    WHERE tbl_melvobexSubContainerMapping.siteId='@siteId' AND tbl_melvobexSubContainerMapping.createdDatetime>='@lastDateTime' GROUP BY tbl_melvobexSubContainerMapping.subContainerId,tbl_melvobexSubContainerMapping.siteId,tbl_containers.containerType;";
                // A null siteId reaches Replace as null and removes the placeholders, giving
                // siteId=''. The container group method throws on its ToString call instead.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                // As in the container group method, @lastDateTime is quoted in the template, so
                // the value is expected unquoted.
                sqlQ = sqlQ.Replace("@lastDateTime", EscapeSql(lastDateTime));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// Get Device container mapping based on SiteId
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static DataTable GetDeviceMappingContainer(string siteId, string lastDateTime)
        {
            DataTable dt = new DataTable();
            try
            {
                // Combines sub-container mappings and top-level container mappings into one list.
                // Top-level rows carry an empty string as parentContainerId, and sub-container
                // rows expose subContainerId as containerId. UNION pairs columns by position, so
                // both SELECT lists must keep the same order and count, and it also removes
                // duplicate rows. No isActive or createdDatetime filter applies, so inactive
                // mappings and devices appear too.
                string sqlQ = @"SELECT      
                                tbl_melvobexSubContainerMapping.id  ,
                                tbl_melvobexSubContainerMapping.melvobexId ,
                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                tbl_melvobexSubContainerMapping.subContainerId as containerId,
                                tbl_melvobexSubContainerMapping.isDefaultAggregation ,
                                tbl_melvobexSubContainerMapping.isActive ,
                                tbl_melvobexSubContainerMapping.createdDatetime  ,
                                tbl_melvobexSubContainerMapping.createdBy  ,
                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                tbl_melvobexSubContainerMapping.updatedBy ,
                                tbl_melvobexSubContainerMapping.companyId,
                                tbl_melvobexSubContainerMapping.siteId,
                                tbl_containers.containerType,
                                tbl_Sentinell.sentinellId AS melvobexSeverId,
			                    tbl_Sentinell.sId as baId
                                FROM tbl_melvobexSubContainerMapping
                                INNER JOIN tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.siteId='@siteId'
                                INNER JOIN tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.siteId='@siteId'
                                WHERE tbl_melvobexSubContainerMapping.siteId='@siteId'
                                UNION
                                SELECT 
                                tbl_melvobexContainersMapping.id ,
                                tbl_melvobexContainersMapping.melvobexId ,
                                '' as parentContainerId,
                                tbl_melvobexContainersMapping.containerId ,
                                tbl_melvobexContainersMapping.isDefaultAggregation ,
                                tbl_melvobexContainersMapping.isActive ,
                                tbl_melvobexContainersMapping.createdDatetime ,
                                tbl_melvobexContainersMapping.createdBy,
                                tbl_melvobexContainersMapping.updatedDatetime ,
                                tbl_melvobexContainersMapping.updatedBy  ,
                                tbl_melvobexContainersMapping.companyId  ,
                                tbl_melvobexContainersMapping.siteId ,
                                tbl_containers.containerType,
                                tbl_Sentinell.sentinellId AS melvobexSeverId,
			                    tbl_Sentinell.sId as baId
                                FROM tbl_melvobexContainersMapping
                                INNER JOIN tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainersMapping.containerId AND tbl_containers.siteId='@siteId'
                                INNER JOIN tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainersMapping.melvobexId AND tbl_Sentinell.siteId='@siteId'
                                WHERE tbl_melvobexContainersMapping.siteId='@siteId'";
                // Only @siteId appears in this template, so it is the only replacement.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// Delete all table (Necessary need careful)
        /// </summary>
        /// <returns></returns>
        public int DeleteAllMappingData()
        {
            // -1 is returned when building or running the statements throws. Otherwise the value
            // from SQLiteCallbQuaryWithBoolStatus is passed back unchanged.
            int returnValue = -1;
            try
            {
                // Empties these tables for every site, since no statement has a WHERE clause. They
                // are the aggregation tables, devices in tbl_Sentinell, all mapping tables, action
                // and general logs, template objects and containers. The statements are joined
                // with semicolons into one string and sent in a single call. tbl_networkDevice and
                // tbl_networkDeviceObject are not in this list.
                string sqlQu = "delete from tbl_aggregation;";
                sqlQu += "delete from tbl_itemAggregation;";
                sqlQu += "delete from tbl_templateAggregation;";
                sqlQu += "delete from tbl_Sentinell;";
                sqlQu += "delete from tbl_melvobexSubContainerMapping;";
                sqlQu += "delete from tbl_defaultContainerAggregation;";
                sqlQu += "delete from tbl_melvobexDeviceMapping;";
                sqlQu += "delete from tbl_melvobexContainerObjectMapping;";
                sqlQu += "delete from tbl_melvobexContainersMapping;";
                sqlQu += "delete from tbl_actionLogs;";
                sqlQu += "delete from tbl_logs;";
                sqlQu += "delete from tbl_templateObjects;";
                sqlQu += "delete from tbl_containers;";
                returnValue = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQu);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return returnValue;
        }
        /// <summary>
        /// Deletes one site's rows from the item aggregation, network device, network device object
        /// and all mapping tables. Devices in tbl_Sentinell, containers and the other aggregation
        /// tables stay. Returns -1 when an exception is caught, otherwise the status from
        /// SQLiteCallbQuaryWithBoolStatus.
        /// </summary>
        public int DeleteOnlyDeviceMappingData(string siteId)
        {
            int returnValue = -1;
            try
            {
                // Each statement puts the escaped siteId inside its own quotes. A null siteId
                // concatenates as an empty string, so the statements then target rows whose siteId
                // is ''.
                string sqlQu = "delete from tbl_itemAggregation where siteId='" + EscapeSql(siteId) + "';";
                sqlQu += "delete from tbl_networkDevice where siteId='" + EscapeSql(siteId) + "';";
                sqlQu += "delete from tbl_networkDeviceObject  where siteId='" + EscapeSql(siteId) + "';";
                sqlQu += "delete from tbl_melvobexSubContainerMapping where siteId='" + EscapeSql(siteId) + "';";
                sqlQu += "delete from tbl_melvobexDeviceMapping where siteId='" + EscapeSql(siteId) + "';";
                sqlQu += "delete from tbl_melvobexContainerObjectMapping where siteId='" + EscapeSql(siteId) + "';";
                sqlQu += "delete from tbl_melvobexContainersMapping where siteId='" + EscapeSql(siteId) + "';";

                // All seven statements go in one string to a single call.
                returnValue = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlQu);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return returnValue;
        }
        /// <summary>
        /// Device container
        /// </summary>
        /// <param name="dtMappingContainer"></param>
        /// <param name="melvobexClientId"></param>
        /// <returns></returns>
        public static bool CheckDeviceInDataTable(DataTable dtMappingContainer, string melvobexClientId)
        {
            try
            {
                // A null or empty table returns false without building a filter expression.
                if (dtMappingContainer != null && dtMappingContainer.Rows.Count > 0)
                {
                    // The second argument is compared against the melvobexId column. The result is
                    // true when any row's melvobexId equals it. A value containing a single quote
                    // breaks the filter expression, so Select throws, which is logged and gives false.
                    DataRow[] drc = dtMappingContainer.Select("melvobexId='" + melvobexClientId + "'");
                    if (drc != null && drc.Length > 0)
                        return true;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            // Reached when the table is null or empty, when no row matches, or when Select throws.
            return false;
        }


        /// <summary>
        /// Data for network tab 
        /// API 1.7
        /// GET/api/getMappedDevice/:siteId
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMappedDevice(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same columns and join as GetDeviceMapping, but with no created-time filter and a
                // fixed active state: both the mapping and the device must have isActive=1. The
                // device's active test sits in WHERE rather than in the JOIN, which gives the same
                // rows for an inner join.
                string sqlQ = @" SELECT  
                tbl_melvobexDeviceMapping.melvobexId ,
                tbl_Sentinell.sentinellClientId ,
                tbl_melvobexDeviceMapping.isActive ,
                tbl_melvobexDeviceMapping.createdDatetime,
                tbl_melvobexDeviceMapping.createdBy,
                tbl_melvobexDeviceMapping.updatedDatetime,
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
                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexDeviceMapping.melvobexId AND tbl_Sentinell.siteId='@siteId'
                WHERE tbl_melvobexDeviceMapping.siteId ='@siteId' AND tbl_melvobexDeviceMapping.isActive =1 AND tbl_Sentinell.isActive=1";
                // Only @siteId is replaced, and its placeholders are already quoted in the
                // template.
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// Data for network tab 
        /// API 1.8
        /// GET/api/getMappedContainer/:siteId
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static DataTable GetMappedContainer(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same UNION as GetDeviceMappingContainer, plus the container's name and template
                // ids. They are added at the same position in both halves so the columns still
                // line up. No isActive filter applies to mappings, containers or devices.
                string sqlQ = @"SELECT      
                                tbl_melvobexSubContainerMapping.id  ,
                                tbl_melvobexSubContainerMapping.melvobexId ,
                                tbl_melvobexSubContainerMapping.parentContainerId ,
                                tbl_melvobexSubContainerMapping.subContainerId as containerId,
                                tbl_melvobexSubContainerMapping.isDefaultAggregation ,
                                tbl_melvobexSubContainerMapping.isActive ,
                                tbl_melvobexSubContainerMapping.createdDatetime  ,
                                tbl_melvobexSubContainerMapping.createdBy  ,
                                tbl_melvobexSubContainerMapping.updatedDatetime,
                                tbl_melvobexSubContainerMapping.updatedBy ,
                                tbl_melvobexSubContainerMapping.companyId,
                                tbl_melvobexSubContainerMapping.siteId,
                                tbl_containers.containerType,
                                tbl_containers.containerName,
                                tbl_containers.templateClientId,
                                tbl_containers.templateId,
                                tbl_Sentinell.sentinellId AS melvobexSeverId,
			                    tbl_Sentinell.sId as baId
                                FROM tbl_melvobexSubContainerMapping
                                INNER JOIN tbl_containers ON tbl_containers.containerClientId=tbl_melvobexSubContainerMapping.subContainerId AND tbl_containers.siteId='@siteId'
                                INNER JOIN tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexSubContainerMapping.melvobexId AND tbl_Sentinell.siteId='@siteId'
                                WHERE tbl_melvobexSubContainerMapping.siteId='@siteId'
                                UNION
                                SELECT 
                                tbl_melvobexContainersMapping.id ,
                                tbl_melvobexContainersMapping.melvobexId ,
                                '' as parentContainerId,
                                tbl_melvobexContainersMapping.containerId ,
                                tbl_melvobexContainersMapping.isDefaultAggregation ,
                                tbl_melvobexContainersMapping.isActive ,
                                tbl_melvobexContainersMapping.createdDatetime ,
                                tbl_melvobexContainersMapping.createdBy,
                                tbl_melvobexContainersMapping.updatedDatetime ,
                                tbl_melvobexContainersMapping.updatedBy  ,
                                tbl_melvobexContainersMapping.companyId  ,
                                tbl_melvobexContainersMapping.siteId ,
                                tbl_containers.containerType,
                                tbl_containers.containerName,
                                tbl_containers.templateClientId,
                                tbl_containers.templateId,
                                tbl_Sentinell.sentinellId AS melvobexSeverId,
			                    tbl_Sentinell.sId as baId
                                FROM tbl_melvobexContainersMapping
                                INNER JOIN tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainersMapping.containerId AND tbl_containers.siteId='@siteId'
                                INNER JOIN tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainersMapping.melvobexId AND tbl_Sentinell.siteId='@siteId'
                                WHERE tbl_melvobexContainersMapping.siteId='@siteId'";
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// /api/getMappedContainersObject/:siteId
        /// 1.12
        /// Get Mapped Container Object
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static DataTable GetMappedContainersObject(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same select, joins and site filter as GetDeviceContainersObject, plus
                // objectIconId. There is no createdDatetime cutoff and no exclusion of
                // containerType 2. Every object mapping for the site is returned as long as its
                // device is active and its container flag is 0 or 1.
                string sqlQ = @" SELECT DISTINCT tbl_melvobexContainerObjectMapping.melvobexId ,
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
                                                tbl_melvobexContainerObjectMapping.objectControllerType,
                                                tbl_melvobexContainerObjectMapping.objectIconId,
                                                tbl_objectIcon.name as objectIconName,
                                                tbl_Sentinell.name AS deviceName,
                                                tbl_Sentinell.type as deviceType,
                                                tbl_Sentinell.sentinellId as serverDeviceId,
                                                tbl_containers.containerName AS containerName,
                                                tbl_containers.containerId AS containerServerId,
                                                tbl_containers.containerType
                                                FROM  tbl_melvobexContainerObjectMapping";
                sqlQ += " LEFT   OUTER JOIN  tbl_objectIcon ON tbl_objectIcon.objectIconId=tbl_melvobexContainerObjectMapping.objectIconId";
                sqlQ += " INNER  JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexContainerObjectMapping.melvobexId AND tbl_Sentinell.isActive=1 AND tbl_Sentinell.siteId='@siteId'";
                sqlQ += " INNER  JOIN  tbl_containers ON tbl_containers.containerClientId=tbl_melvobexContainerObjectMapping.containerId AND tbl_containers.isActive IN (0,1) AND tbl_containers.siteId='@siteId'";
                // This WHERE fragment is appended before the Replace below, so its @siteId is
                // filled as well.
                sqlQ += " WHERE  tbl_melvobexContainerObjectMapping.siteId ='@siteId'";
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// get local Mapped Count.
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static DataTable CheckLocalMappedCount(string siteId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Counts the rows that GetMappedDevice would return for the same site, because the
                // join and WHERE clause are identical. The result is a one-row, one-column table
                // holding that count.
                string sqlQ = @"SELECT COUNT(*)
                FROM  tbl_melvobexDeviceMapping
                INNER JOIN  tbl_Sentinell ON tbl_Sentinell.sentinellClientId=tbl_melvobexDeviceMapping.melvobexId AND tbl_Sentinell.siteId='@siteId'
                WHERE tbl_melvobexDeviceMapping.siteId ='@siteId' AND tbl_melvobexDeviceMapping.isActive =1 AND tbl_Sentinell.isActive=1";
                sqlQ = sqlQ.Replace("@siteId", EscapeSql(siteId));
                // On failure the table has no rows, so reading the count at row 0 needs a row
                // check first.
                dt = engineeringTool.BusinessL.DataLayer.SQLiteCallbQuary(sqlQ);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// Escape single quotes of a value placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: a'b
            // becomes a''b. Null stays null, and an empty string stays empty.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Build a quoted SQL literal from a value that may or may not already be wrapped in single quotes
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteSql(string value)
        {
            // Null passes through, and the caller's Replace then removes the placeholder.
            if (value == null)
                return null;
            // A value of at least two characters wrapped in quotes is unwrapped and its doubled
            // quotes undone, so 'a''b' becomes a'b. A lone ' has length 1 and is not treated as
            // wrapped.
            if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            // The plain value is escaped and wrapped once. Both a'b and 'a''b' end as 'a''b', and
            // abc ends as 'abc'.
            return "'" + EscapeSql(value) + "'";
        }
    }
}
