/*
 * Builds and maintains the Melvobex mapping tree. It reads devices, containers, sub-containers and
 * mapped objects from the database layers into MappedMelvobexDevice and ScanTimeRootMapping
 * objects, and into TreeViewData nodes for the WPF tree. It also writes new containers, template
 * objects and object mappings back. The two read entry points, DesignMelvobexMapping and
 * DesignScanTimeMelvobexMapping, load the site's aggregation table once and pass it down through
 * the container and object builders. Writes are mostly gathered as bulk statement strings and sent
 * in one save call per batch, and bound nodes changed from Task.Run bodies are mostly updated
 * through Application.Current.Dispatcher.Invoke. All methods share the one static mapping-layer
 * instance and take the site, company and user ids from UserDetail.
 */
using engineeringTool.Entities;
using static engineeringTool.Entities.TestAndScanMapping;
using RequestHeader = engineeringTool.Entities.TestAndScanMapping.RequestHeader;
using engineeringTool.Models;
using engineeringTool.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Layout;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// MelvobexTreeViewProcess class is implementing all process or mostly treeview related methods 
    /// </summary>
    public static class MelvobexTreeViewProcess
    {
        /// <summary>
        /// MelvobexLayer class  
        /// </summary>
        private static MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();

        /// <summary>
        ///  This method is also designing the melvobex mapping in the design the complete mapping
        /// </summary>
        /// <returns>listOfMappingData</returns>
        public static List<MappedMelvobexDevice> DesignMelvobexMapping() {
            // Devices are added in table row order. A row that throws is logged and left out, for
            // example one whose isActive text cannot be parsed by int.Parse. The returned list can
            // therefore be shorter than the device table, but it is never null.
            List<MappedMelvobexDevice> listOfMappingData = new List<MappedMelvobexDevice>();
            // GET melvobex Device from database
            DataTable dtMelvobexDevice = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingBySiteIdAndStatus(UserDetail.GetSiteId().ToString(), 1);
            // GET item aggregations for the site
            DataTable dtAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
            // A null device table gives the same empty list as a table with no rows. Callers
            // cannot tell a failed query from a site that has no active devices.
            if (dtMelvobexDevice != null)
            {
                foreach (DataRow dtDevice in dtMelvobexDevice.Rows)
                {
                    // The try wraps one row, so a malformed device row drops only that device and
                    // its whole container subtree. DesignMappedContainers runs inside the object
                    // initializer, so anything it throws outside its own per-row catches also
                    // lands in the catch below and drops the device.
                    try
                    {
                        List<Aggregations> lastAggregation;
                        // Device-level aggregations are matched by the device's sentinellClientId
                        // with item type DEVICE. This list is passed down as the fallback for
                        // containers that have no aggregations of their own.
                        lastAggregation = Utilities.BindDeviceListOfAggregationDataClassByDeviceId(dtAggregation, dtDevice["sentinellClientId"].ToString(), ItemAggregation.DEVICE.ToString());
                        // status defaults to 1 only when the isActive text is empty. For example
                        // "" gives 1, "0" gives 0, and "x" throws, which drops the row. The stored
                        // password goes through ConvertPlainTextToBase64 before it is placed in
                        // the model.
                        listOfMappingData.Add(new MappedMelvobexDevice
                        {
                            id = dtDevice["mappedId"].ToString(),
                            melvobexDeviceClientId = dtDevice["sentinellClientId"].ToString(),
                            melvobexDeviceName = dtDevice["deviceName"].ToString(),
                            password = Utilities.ConvertPlainTextToBase64(dtDevice["password"].ToString()),
                            serverUrl = dtDevice["serverUrl"].ToString(),
                            macId = dtDevice["macAddress"].ToString(),
                            sdId = dtDevice["sId"].ToString(),
                            location = dtDevice["locations"].ToString(),
                            devicePort = dtDevice["port"].ToString(),
                            deviceIp = dtDevice["ipAddress"].ToString(),
                            description = dtDevice["description"].ToString(),
                            comment = dtDevice["comments"].ToString(),
                            aggregations = lastAggregation,
                            deviceScanTime = Utilities.ConvertValueInLong(dtDevice["deviceScanTime"].ToString()),
                            status = dtDevice["isActive"].ToString().Length > 0 ? int.Parse(dtDevice["isActive"].ToString()) : 1,
                            containers = DesignMappedContainers(dtDevice["sentinellClientId"].ToString(), lastAggregation, dtAggregation)
                        });
                    }
                    catch (Exception ex)
                    {
                        // The fixed failure text goes to the print log and the exception message
                        // goes to the plain log, so the cause is recorded even though the row is
                        // silently skipped in the result.
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MELVOBEX_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // Devices keep the database row order; nothing is sorted here.
            return listOfMappingData;
        }

        /// <summary>
        /// This method is mapping the containers in the mapped device
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="lastAggregation"></param> 
        /// <param name="dtAggregation"></param> 
        /// <returns></returns>
        public static List<MappedContainer> DesignMappedContainers(string deviceId, List<Aggregations> lastAggregation, DataTable dtAggregation)
        {
            // Top-level containers and sub-containers of the device end up in one flat list: all
            // container rows first, then all sub-container rows. The nesting is recorded only
            // through each entry's parentContainerId.
            List<MappedContainer> mappedContainers = new List<MappedContainer>();
            // Both queries run before any row is processed and both use status 1 with the session
            // site. A failure while building a container row therefore has no effect on which
            // sub-container rows are read.
            DataTable containers = melvobexDeviceMappingLayer.GetMelvobexDeviceContainerMappingByDeviceIdAndSiteIdAndStatus(deviceId, UserDetail.GetSiteId().ToString(), 1);
            DataTable subContainers = melvobexDeviceMappingLayer.GetMelvobexDeviceSubContainerMappingByDeviceIdAndSiteIdAndStatus(deviceId, UserDetail.GetSiteId(), 1);
            if (containers != null)
            {
                foreach (DataRow dtdeviceContainer in containers.Rows)
                {
                    // Each container row has its own try, so one bad row, for example a
                    // non-numeric isActive, drops that container and its objects but not its
                    // siblings.
                    try
                    { 
                        List<Aggregations> lastAggregations;
                        // Container aggregations are matched by device id, container id and item
                        // type CONTAINER. When this returns null, the objects below fall back to
                        // the device's list, while the container's own aggregations field is left
                        // null.
                        lastAggregations = Utilities.BindDeviceListOfAggregationDataClassByContainerId(dtAggregation, deviceId, dtdeviceContainer["containerId"].ToString(), ItemAggregation.CONTAINER.ToString());
                        // Top-level containers get an empty parentContainerId. Sub-container rows
                        // below fill it from the table, which lets a consumer rebuild the
                        // hierarchy from the flat list.
                        mappedContainers.Add(new MappedContainer
                        {
                            id = dtdeviceContainer["serverMappedId"].ToString(),
                            containerClientId = dtdeviceContainer["containerId"].ToString(),
                            name = dtdeviceContainer["containerName"].ToString(),
                            containerType = dtdeviceContainer["containerType"].ToString(),
                            templateClientId = dtdeviceContainer["templateClientId"].ToString(),
                            parentContainerId = string.Empty,
                            templateId = dtdeviceContainer["templateId"].ToString(),
                            companyId = dtdeviceContainer["companyId"].ToString(),
                            aggregations = lastAggregations,
                            status = dtdeviceContainer["isActive"].ToString().Length > 0 ? int.Parse(dtdeviceContainer["isActive"].ToString()) : 1,
                            isMakeAggregationDefault = Utilities.IsCheckDefaultAggregation(dtdeviceContainer["isDefaultAggregation"].ToString()),
                            mappedObjects = DesignMappedMelvobexObjects(dtdeviceContainer["containerId"].ToString(), deviceId, lastAggregations != null ? lastAggregations : lastAggregation, dtAggregation)
                        });
                    }
                    catch (Exception ex)
                    {
                        // The same two-log pattern as the device builder: a fixed message in the
                        // print log and the exception text in the plain log.
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_CONTAINER_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // Sub-container rows follow the same steps as container rows, except that the id comes
            // from subContainerId and parentContainerId is filled from the row.
            if (subContainers != null)
            {
                foreach (DataRow dtdeviceContainer in subContainers.Rows)
                {
                    try
                    {
                        List<Aggregations> lastAggregations;
                        // The sub-container id is passed in the container position of the lookup,
                        // so aggregations saved for a sub-container are found the same way as
                        // those of a top-level container.
                        lastAggregations = Utilities.BindDeviceListOfAggregationDataClassByContainerId(dtAggregation, deviceId, dtdeviceContainer["subContainerId"].ToString(), ItemAggregation.CONTAINER.ToString());
                        mappedContainers.Add(new MappedContainer
                        {
                            id = dtdeviceContainer["serverMappedId"].ToString(),
                            containerClientId = dtdeviceContainer["subContainerId"].ToString(),
                            name = dtdeviceContainer["containerName"].ToString(),
                            containerType = dtdeviceContainer["containerType"].ToString(),
                            parentContainerId = dtdeviceContainer["parentContainerId"].ToString(),
                            templateClientId = dtdeviceContainer["templateClientId"].ToString(),
                            templateId = dtdeviceContainer["templateId"].ToString(),
                            companyId = dtdeviceContainer["companyId"].ToString(),
                            aggregations = lastAggregations,
                            status = dtdeviceContainer["isActive"].ToString().Length > 0 ? int.Parse(dtdeviceContainer["isActive"].ToString()) : 1,
                            isMakeAggregationDefault = Utilities.IsCheckDefaultAggregation(dtdeviceContainer["isDefaultAggregation"].ToString()),
                            mappedObjects = DesignMappedMelvobexObjects(dtdeviceContainer["subContainerId"].ToString(), deviceId, lastAggregations != null ? lastAggregations : lastAggregation, dtAggregation)
                        });
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_CONTAINER_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // Returns an empty list when both tables are null or every row failed.
            return mappedContainers;
        }

        /// <summary>
        /// This method is mapping the melvobex objects in the mapped containers
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="deviceId"></param> 
        /// <param name="lastAggregation"></param> 
        /// <param name="dtAggregation"></param> 
        /// <returns></returns>
        public static List<MappedMelvobexObjects> DesignMappedMelvobexObjects(string containerId, string deviceId, List<Aggregations> lastAggregation, DataTable dtAggregation)
        {
            // The device and container queries pass status 1, but this object query passes -1.
            // Each row's own isActive value is then copied into status, defaulting to 1 when it is
            // empty.
            List<MappedMelvobexObjects> listOfMappedMelvobexObjects = new List<MappedMelvobexObjects>();
            DataTable objects = melvobexDeviceMappingLayer.GetMelvobexDeviceContainersObjectByDeviceIdAndContainerIdAndSiteIdAndStatus(deviceId, containerId, UserDetail.GetSiteId().ToString(), -1);
            if (objects != null)
            {
                foreach (DataRow objection in objects.Rows)
                {
                    // One try per object row, so an object with a non-numeric instanceId or
                    // isActive is logged and left out while the rest of the container's objects
                    // are still returned.
                    try
                    {
                        List<Aggregations> o_aggregation = new List<Aggregations>();
                        // Object aggregations are matched by device, container, object client id,
                        // stored object type and item type OBJECT, using the table read once by
                        // the top-level builder.
                        o_aggregation = Utilities.BindListOfAggregationAndCheckObjectDataClassByObjectClientId(dtAggregation, deviceId, containerId, objection["objectClientId"].ToString(), objection["objectType"].ToString(), ItemAggregation.OBJECT.ToString());
                        // instanceNumber falls back to 0 only when instanceId is empty, because ""
                        // is replaced by "0" before parsing. bacnetDeviceClientId is always empty
                        // here. objectType is converted from the stored text to a numeric BACnet
                        // type id and then back to a string. isUsed comes from ConvertIntToBoolen
                        // on the isUsed column.
                        listOfMappedMelvobexObjects.Add(new MappedMelvobexObjects
                        {
                            id = objection["serverMappedId"].ToString(),
                            bacnetDeviceClientId = string.Empty,
                            melvobexObjectClientId = objection["melvobexObjectMappedClientId"].ToString(),
                            bacnetObjectClientId = objection["objectClientId"].ToString(),
                            instanceNumber = int.Parse(objection["instanceId"].ToString().Length > 0 ? objection["instanceId"].ToString() : "0"),
                            objectName = objection["objectName"].ToString(),
                            objectModifiedName = objection["modifiedObjectName"].ToString(),
                            aggregations = o_aggregation,
                            objectType = Utilities.GetBacnetObjectTypeId(objection["objectType"].ToString()).ToString(),
                            status = objection["isActive"].ToString().Length > 0 ? int.Parse(objection["isActive"].ToString()) : 1,
                            templateClientId = objection["templateClientId"].ToString(),
                            objectUnit = Utilities.SetObjectUnit(objection["unitCategoryId"].ToString(), objection["unitId"].ToString()),
                            energyUnitRateConversion = Utilities.SetObjectEnergyTypeAndConversion(objection["energyType"].ToString(), objection["conversionValue"].ToString()),
                            isUsed = Utilities.ConvertIntToBoolen(objection["isUsed"].ToString())
                        });
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MELVOBEX_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // Empty list when the object query returns null or no row could be built.
            return listOfMappedMelvobexObjects;
        }

        /// <summary>
        /// DesignScanTimeMappedMelvobexObjects method design the scan time objects 
        /// </summary> 
        /// <param name="deviceId"></param> 
        /// <param name="dtAggregation"></param> 
        /// <returns></returns>
        public static List<MelvobexObject> DesignScanTimeMappedMelvobexObjects(string deviceId, DataTable dtAggregation)
        {
            // The scan-time variant reads objects for the whole device, not per container. It
            // builds MelvobexObject entries with the Aggregation type rather than Aggregations.
            List<MelvobexObject> listOfMappedMelvobexObjects = new List<MelvobexObject>();
            // As in the mapping-tree builder, status -1 is passed, and each row's isActive value
            // is copied into status with 1 as the default for empty text.
            DataTable objects = melvobexDeviceMappingLayer.GetMelvobexDeviceObjectByDeviceIdAndSiteIdAndStatus(deviceId, UserDetail.GetSiteId().ToString(), -1);
            if (objects != null)
            {
                foreach (DataRow objection in objects.Rows)
                {
                    try
                    {
                        List<Aggregation> o_aggregation = new List<Aggregation>();
                        // The scan-time binder matches aggregations by device id, object client id
                        // and item type OBJECT only, without a container id or object type.
                        o_aggregation = Utilities.BindScanTimeListOfAggregationAndCheckObjectDataClassByObjectClientId(dtAggregation, deviceId, objection["objectClientId"].ToString(), ItemAggregation.OBJECT.ToString());
                        // The stored melvobexObjectMappedClientId becomes objectClientId, and the
                        // BACnet object id goes into bacnetObjectClientId. An empty instanceId
                        // becomes 0 and a non-numeric one drops the object.
                        listOfMappedMelvobexObjects.Add(new MelvobexObject
                        {
                            id = objection["serverMappedId"].ToString(),
                            objectClientId = objection["melvobexObjectMappedClientId"].ToString(),
                            bacnetObjectClientId = objection["objectClientId"].ToString(),
                            instanceNumber = int.Parse(objection["instanceId"].ToString().Length > 0 ? objection["instanceId"].ToString() : "0"),
                            objectName = objection["objectName"].ToString(),
                            objectModiFiedName = objection["modifiedObjectName"].ToString(),
                            aggregations = o_aggregation,
                            objectType = Utilities.GetBacnetObjectTypeId(objection["objectType"].ToString()).ToString(),
                            status = objection["isActive"].ToString().Length > 0 ? int.Parse(objection["isActive"].ToString()) : 1
                        });
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MELVOBEX_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // Empty list when the query returns null or every row failed.
            return listOfMappedMelvobexObjects;
        }

        /// <summary>
        /// This method is design the scane time mapping for melvobex
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public static ScanTimeRootMapping DesignScanTimeMelvobexMapping(string deviceId)
        {
            // Starts from a default ScanTimeRootMapping. If the device query returns null or no
            // rows, or every row throws before its assignments, this default object is returned
            // without a device, site id, request header or object list set by this method.
            ScanTimeRootMapping scanTimeRootMapping = new ScanTimeRootMapping();

            // GET melvobex Device from database
            DataTable dtMelvobexDevice = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingByDeviceId(deviceId, 1);

            // GET item aggregations for the site
            DataTable dtAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
            if (dtMelvobexDevice != null)
            {
                // Each row overwrites device, siteid, requestheader and melvobexObjects. When more
                // than one row comes back, the returned mapping reflects the last row that reached
                // those assignments.
                foreach (DataRow dtDevice in dtMelvobexDevice.Rows)
                {
                    try
                    {
                        // Device aggregations use the scan-time binder overload without a
                        // container id, keyed by the row's sentinellClientId and item type DEVICE.
                        // This list is not placed into the Device object built below.
                        List<Aggregation> lastAggregation = Utilities.BindScanTimeListOfAggregationAndCheckObjectDataClassByObjectClientId(dtAggregation, dtDevice["sentinellClientId"].ToString(), ItemAggregation.DEVICE.ToString());
                        // deviceType is always the MELVOBEX enum name. The row's sId column is
                        // sent as baid, and sentinellClientId as deviceClientId.
                        Device device = new Device
                        {
                            devicePort = dtDevice["port"].ToString(),
                            deviceIp = dtDevice["ipAddress"].ToString(),
                            description = dtDevice["description"].ToString(),
                            comment = dtDevice["comments"].ToString(),
                            location = dtDevice["locations"].ToString(),
                            baid = dtDevice["sId"].ToString(),
                            macId = dtDevice["macAddress"].ToString(),
                            deviceName = dtDevice["deviceName"].ToString(),
                            deviceClientId = dtDevice["sentinellClientId"].ToString(),
                            deviceType = DeviceType.MELVOBEX.ToString()
                        };
                        scanTimeRootMapping.device = device;
                        scanTimeRootMapping.siteid = UserDetail.GetSiteId();
                        // A new GUID is created for each row, so every call produces a fresh
                        // request id, even for the same device.
                        scanTimeRootMapping.requestheader = new RequestHeader
                        {
                            requestId = Guid.NewGuid().ToString()
                        };
                        // Objects are loaded with the method's deviceId argument and the
                        // aggregation table read above, so the object list does not depend on
                        // which device row is processed last.
                        scanTimeRootMapping.melvobexObjects = DesignScanTimeMappedMelvobexObjects(deviceId, dtAggregation);
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MELVOBEX_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            return scanTimeRootMapping;
        }

        /// <summary>
        ///  This method is creating mapped tamplate container object
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param> 
        /// <param name="isActive"></param> 
        /// <param name="pN"></param> 
        /// <returns></returns>
        public static ObservableCollection<TreeViewData> GetMappedObjectTemplateContainers(string deviceId, string containerId, int isActive, TreeViewData pN)
        {
            // Builds the object nodes of a template container and, as a side effect, saves a
            // device mapping for every template object that has none yet. Displaying a template
            // container can therefore write to the database.
            ObservableCollection<TreeViewData> containerObjects = new ObservableCollection<TreeViewData>();
            // Template objects are read by container and site with the given isActive value. Their
            // aggregations are read at template-object level for the session company, not from the
            // site-wide table used by the mapping-tree builders.
            DataTable objects = melvobexDeviceMappingLayer.GetTemplateObjectsByContainerId(containerId, UserDetail.GetSiteId(), isActive);
            // get aggregation using item ItemVSAggregation level
            DataTable dtAggregation = AggregationLayer.GetTemplateAggregationByContainerIdItemTypeCompanyId(containerId, ItemAggregation.TEMPLATEOBJECT.ToString(), UserDetail.GetCompanyId());
            if (objects != null)
            {
                foreach (DataRow dataObject in objects.Rows)
                {
                    // One try per template object, so an object whose save or parse fails is
                    // logged and the loop continues with the next object.
                    try
                    {
                        // Declared inside the loop, so each object's aggregation and mapping
                        // statements are sent in their own bulk call rather than being combined.
                        string tampletAggregations = string.Empty;
                        // The ip and device id written into the node's common property are derived
                        // from the object client id by GetObjectInfoFromObjectId, not read from
                        // the table.
                        BacnetObjectInfo bacnetObjectInfo = Utilities.GetObjectInfoFromObjectId(dataObject["objectClientId"].ToString());
                        // int.Parse on objectType throws for empty or non-numeric text. Because
                        // this happens before the node is added, such an object is skipped
                        // entirely by the catch below.
                        TreeViewData objectData = new TreeViewData
                        {
                            id = dataObject["objectClientId"].ToString(),
                            headerName = dataObject["objectName"].ToString(),
                            modifiedHeaderName = dataObject["modifiedObjectName"].ToString(),
                            types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                            property = Utilities.SetCommanProperty(dataObject["objectClientId"].ToString(), deviceId.ToString(), containerId.ToString(), dataObject["instanceId"].ToString(), bacnetObjectInfo.ip, bacnetObjectInfo.deviceId, string.Empty, false, true, true, true, (int)CustomContainerTypes.Objects, string.Empty, string.Empty, true, dataObject["objectServerId"].ToString(), dataObject["melvobexObjectClientId"].ToString(), containerId, "", ""),
                            objectProperty = Utilities.SetObjectProperty(dataObject["instanceId"].ToString(), dataObject["objectName"].ToString(), dataObject["modifiedObjectName"].ToString(), dataObject["presentValue"].ToString(), dataObject["maxValue"].ToString(), dataObject["minValue"].ToString(), dataObject["units"].ToString(), Utilities.GetBacnetObjectTypeByTypeId(int.Parse(dataObject["objectType"].ToString())), string.Empty, Utilities.GetServerId(), "", "", false, 0, 0, 0),
                            aggregations = Utilities.BindListOfAggregationDataClassByObjectClientId(dtAggregation, dataObject["objectClientId"].ToString()),
                            parentNode = pN,
                            energyUnitRateConversion = Utilities.SetObjectEnergyTypeAndConversion(dataObject["energyType"].ToString(), dataObject["conversionValue"].ToString()),
                            objectUnit = Utilities.SetObjectUnit(dataObject["unitCategoryId"].ToString(), dataObject["unitId"].ToString())
                        };
                        
                        // The node is added before the mapping check. If the save below throws,
                        // the object still appears in the tree but without a stored mapping.
                        containerObjects.Add(objectData);
                        // Checks whether this object already has a mapping in the container and
                        // device with the same isActive value.
                        DataTable dtObject = melvobexDeviceMappingLayer.GetMelvobexContainerMappedObject(containerId, deviceId, dataObject["objectClientId"].ToString(), isActive);
                        if (dtObject != null)
                        {
                            // Only an object with zero mapping rows is saved. A null table writes
                            // nothing, so the object shows in the tree unsaved.
                            if (dtObject.Rows.Count == 0)
                            {
                                foreach (Aggregations agg in objectData.aggregations)
                                {
                                    // Aggregations with a type of 0 or below are skipped. Each
                                    // remaining one becomes a TEMPLATEOBJECT statement carrying
                                    // its match value, plus and minus percentages, delay, operator
                                    // and sequence number.
                                    if (agg.aggregationType > 0)
                                    {
                                        tampletAggregations += AggregationLayer.DesignBulkItemAggregation(objectData.id, containerId, deviceId, ItemAggregation.TEMPLATEOBJECT.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator.ToString(), agg.sequenceNumber.ToString(),1, 0, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId());
                                    }
                                }
                                // The mapping statement is appended after the aggregation
                                // statements and reuses the node's property and objectProperty
                                // values. objectName is passed for both the name and the
                                // modified-name arguments, and unit and energy data come from the
                                // node's objectUnit and energyUnitRateConversion.
                                tampletAggregations += melvobexDeviceMappingLayer.DesignSaveBulkDeviceContainerObjectMapping(dataObject["objectServerId"].ToString(), objectData.id, dataObject["melvobexObjectClientId"].ToString(), objectData.property.melvobexId, objectData.property.containerId, objectData.property.ipAddress, objectData.property.deviceId, objectData.property.port, objectData.property.instanceId, objectData.objectProperty.objectName, objectData.objectProperty.objectName, objectData.objectProperty.type, objectData.objectProperty.min, objectData.objectProperty.max, objectData.objectProperty.value, objectData.objectProperty.unit, UserDetail.GetSiteId(), UserDetail.GetCompanyId(), isActive, UserDetail.GetUserId(), string.Empty, string.Empty, containerId, 0, objectData.objectUnit.unitCategoryId, objectData.objectUnit.unitId, objectData.energyUnitRateConversion.conversionValue.ToString(), objectData.energyUnitRateConversion.energyType.ToString(), 0,"","","","","","");
                                // One bulk call carries this object's aggregations and mapping
                                // together.
                                int tamplateAggregatedResultObjectMapping = AggregationLayer.SaveBulkAggregationsQuery(tampletAggregations);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_TEMPLATE_CONTAINER_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // SortTreeviewData returns the collection that is handed back, so callers should use
            // the returned value rather than any reference to the collection built above.
            containerObjects = Utilities.SortTreeviewData(containerObjects);
            return containerObjects;
        }

        /// <summary>
        /// This method is creating SubContainer object mapping
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="isActive"></param> 
        /// <param name="pN"></param> 
        /// <param name="dtAggregation"></param> 
        /// <returns></returns>
        public static ObservableCollection<TreeViewData> GetMappedSubContainers(string deviceId, string containerId, int isActive, TreeViewData pN, DataTable dtAggregation)
        {
            // Builds the sub-container subtree under containerId recursively. Each level queries
            // its own sub-containers, recurses into each one, and then appends that
            // sub-container's mapped objects.
            ObservableCollection<TreeViewData> subContainers = new ObservableCollection<TreeViewData>();
            DataTable containers = melvobexDeviceMappingLayer.GetMelvobexDeviceSubContainersInMappingByDeviceIdAndContainerIdAndSiteIdAndStatus(deviceId, containerId, UserDetail.GetSiteId().ToString(), isActive);
            if (containers != null)
            {
                foreach (DataRow dtContainer in containers.Rows)
                {
                    // One try per sub-container row, so a failure in one branch, including its
                    // recursive children, drops only that branch.
                    try
                    {
                        // The node is created and filled field by field so that it already exists
                        // when it is passed as the parent to the recursive call below.
                        TreeViewData subContainer = new TreeViewData();
                        subContainer.id = dtContainer["subContainerId"].ToString();
                        subContainer.headerName = dtContainer["containerName"].ToString();
                        // modifiedHeaderName is a plain copy of the container name; no template
                        // suffix is applied here, unlike containers created from a template.
                        subContainer.modifiedHeaderName = dtContainer["containerName"].ToString();
                        subContainer.types = dtContainer["containerType"].ToString();
                        // Recursion follows the stored nesting: a sub-container's own
                        // sub-containers are found by calling again with its subContainerId as the
                        // container id. A leaf returns an empty sorted collection.
                        subContainer.childNodes = GetMappedSubContainers(deviceId, dtContainer["subContainerId"].ToString(), isActive, subContainer, dtAggregation);
                        // The node type comes from ContainerTypeId applied to the containerType
                        // text, while object nodes are always typed as
                        // CustomContainerTypes.Objects.
                        subContainer.property = Utilities.SetCommanProperty(string.Empty, deviceId.ToString(), dtContainer["subContainerId"].ToString(), string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(dtContainer["containerType"].ToString()), "", "", true, "", "","","","");
                        // Aggregations are matched only by the sub-container client id in the
                        // table supplied by the caller.
                        subContainer.aggregations = Utilities.BindListOfAggregationDataClassByClientId(dtAggregation, dtContainer["subContainerId"].ToString());
                        subContainer.parentNode = pN;
                        subContainers.Add(subContainer);
                        // Runs after childNodes already holds the nested sub-containers. The
                        // object nodes are appended to the same collection and then sorted
                        // together with them inside GetMappedObjects. The return value is ignored
                        // because the node is modified in place.
                        GetMappedObjects(subContainer, deviceId, dtContainer["subContainerId"].ToString(), isActive, subContainer);
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SUBCONTAINER_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // The sorted collection is returned as a new value; the caller assigns it as the
            // parent's children.
            subContainers = Utilities.SortTreeviewData(subContainers);
            return subContainers;
        }

        /// <summary>
        ///  This method is mapping the BACnet objects into the melvobex
        /// </summary> 
        /// <param name="obcContainerMapped"></param> 
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param> 
        /// <param name="isActive"></param> 
        /// <param name="pN"></param> 
        /// <returns></returns>
        public static TreeViewData GetMappedObjects(TreeViewData obcContainerMapped, string deviceId, string containerId, int isActive, TreeViewData pN)
        {
            // Reads the objects mapped in this device and container for the session site with the
            // given isActive value.
            DataTable objects = melvobexDeviceMappingLayer.GetMelvobexDeviceContainersObjectByDeviceIdAndContainerIdAndSiteIdAndStatus(deviceId, containerId, UserDetail.GetSiteId().ToString(), isActive);
            if (objects != null)
            {
                foreach (DataRow dataObject in objects.Rows)
                {
                    // One try per object row, so a bad row is logged and skipped while the other
                    // objects are still added.
                    try
                    {
                        // headerName shows the modified object name, while the template builder
                        // shows the original objectName. objectType is passed as stored, without
                        // converting it to a type name.
                        TreeViewData objectData = new TreeViewData
                        {
                            id = dataObject["objectClientId"].ToString(),
                            headerName = dataObject["modifiedObjectName"].ToString(),
                            modifiedHeaderName = dataObject["modifiedObjectName"].ToString(),
                            types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                            property = Utilities.SetCommanProperty(dataObject["objectClientId"].ToString(), dataObject["melvobexId"].ToString(), dataObject["containerId"].ToString(), dataObject["instanceId"].ToString(), dataObject["ip"].ToString(), dataObject["deviceId"].ToString(), dataObject["portNo"].ToString(), false, true, true, true, (int)CustomContainerTypes.Objects, "", "", true,"", "","","",""),
                            objectProperty = Utilities.SetObjectProperty(dataObject["instanceId"].ToString(), dataObject["objectName"].ToString(), dataObject["modifiedObjectName"].ToString(), dataObject["presentValue"].ToString(), dataObject["maxValue"].ToString(), dataObject["minValue"].ToString(), dataObject["units"].ToString(), dataObject["objectType"].ToString(), string.Empty, Utilities.GetServerId(), "", "", false, 0, 0, 0),
                            parentNode = pN
                        };
                        // Appends to the node's existing childNodes, which must already be
                        // non-null. Any sub-container nodes already in the collection are kept.
                        obcContainerMapped.childNodes.Add(objectData);
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_CONTAINER_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            // The sorted result replaces childNodes on the node, and the same node instance is
            // returned, so callers may ignore the return value.
            obcContainerMapped.childNodes = Utilities.SortTreeviewData(obcContainerMapped.childNodes);
            return obcContainerMapped;
        }

        /// <summary>
        ///  this method is updating rename after updated 
        /// </summary> 
        /// <param name="root"></param> 
        /// <param name="node"></param>
        public static void UpdateRenameToOtherDevice(ObservableCollection<TreeViewData> root, TreeViewData node)
        { 
            // Walks the tree level by level, looking for children whose containerId equals that of
            // the renamed node, and renames them. A level is searched deeper only when it had no
            // match, so once matches are found under an item, their own children are not visited.
            List<TreeViewData> matchingNodes = null;
            foreach (TreeViewData item in root)
            {
                // Object nodes are never searched; only nodes of other types that have children
                // are examined.
                if (item.property.type != (int)CustomContainerTypes.Objects)
                {
                    if (item.childNodes.Count > 0)
                    {
                        // The match is on property.containerId, so every child sharing that
                        // container id under this item is renamed. This can include the renamed
                        // node itself when it sits at this level.
                        matchingNodes = item.childNodes.Where(person => person.property.containerId == node.property.containerId).ToList();
                        if (matchingNodes.Count > 0)
                        {
                            foreach (TreeViewData matchItems in matchingNodes)
                            {
                                // Each rename runs on the UI thread through Dispatcher.Invoke,
                                // because the header properties are bound to the tree view.
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                                {
                                    matchItems.headerName = node.headerName;
                                    // modifiedHeaderName is rebuilt from the matched node's types
                                    // and the new name through SetTampletSubInContainerHeader,
                                    // while headerName takes the new name as is.
                                    matchItems.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(matchItems.types, node.headerName.ToString());
                                }));
                            }
                            // The children are resorted and reassigned after renaming, because the
                            // new names can change their order.
                            item.childNodes = Utilities.SortTreeviewData(item.childNodes);

                        }
                        else
                        {
                            // Only reached for an item with children but no match at this level;
                            // the same search continues one level down.
                            MelvobexTreeViewProcess.UpdateRenameToOtherDevice(item.childNodes, node);
                        }
                    } 
                }
            }

        }

        /// <summary>
        /// this method updating the index count of the melvobex device
        /// </summary>
        /// <param name="melvobexDevice"></param>
        public static void UpdateMelvobexObjectIndexCount(ObservableCollection<TreeViewData> melvobexDevice)
        {
            // Assigns 1-based positions within each sibling list and restarts at 1 in every child
            // list. For example, a device with three containers numbers them 1, 2 and 3, and each
            // container's objects start again at 1.
            int count = 0;
            foreach (TreeViewData item in melvobexDevice)
            {
                item.index = count + 1;
                count++;
                if (item.childNodes.Count > 0)
                {
                    // Children are numbered before the parent's missing fields are filled. Both
                    // branches replace a null objectUnit, energyUnitRateConversion or aggregations
                    // with an empty instance, so later reads of these fields find an object rather
                    // than null.
                    MelvobexTreeViewProcess.UpdateMelvobexObjectIndexCount(item.childNodes);

                    if (item.objectUnit == null)
                    { item.objectUnit = new ObjectUnit(); }
                    if (item.energyUnitRateConversion == null)
                    { item.energyUnitRateConversion = new EnergyUnitRateConversion(); }
                    if (item.aggregations == null)
                    { item.aggregations = new List<Aggregations>(); }
                }
                else
                { 
                    if (item.property.type == (int)CustomContainerTypes.Objects)
                    {
                    }
                    // Leaf nodes get the same null replacement as parents, so after one call every
                    // node in the tree has these three fields set.
                    if (item.objectUnit == null)
                    { item.objectUnit = new ObjectUnit(); }
                    if (item.energyUnitRateConversion == null)
                    { item.energyUnitRateConversion = new EnergyUnitRateConversion(); }
                    if (item.aggregations == null)
                    { item.aggregations = new List<Aggregations>(); }
                }

            }
        }

        /// <summary>
        /// THis method expand the treeview when it requrid 
        /// </summary>
        /// <param name="root"></param>
        /// <param name="node"></param>
        public static void TreeViewItemCollapseExpand(ObservableCollection<TreeViewData> root, TreeViewData node)
        {
            // The whole walk, including the recursive calls for child lists, runs inside one
            // dispatcher delegate, because isExpanded is bound to the tree view.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                foreach (TreeViewData item in root)
                {
                    if (item.childNodes.Count > 0)
                    {
                        // Only container, object and sub-container nodes are compared. When one of
                        // them has the same id as the target, the target node itself is marked
                        // expanded.
                        if (item.property.type == (int)CustomContainerTypes.Containers || item.property.type == (int)CustomContainerTypes.Objects || item.property.type == (int)CustomContainerTypes.SContainers)
                        {
                            if (node.id == item.id)
                            {
                                node.isExpanded = true;
                            }
                            else
                            {
                                if (item.property.type == (int)CustomContainerTypes.Device)
                                {
                                    if (item.id == node.property.melvobexId)
                                    {
                                        item.isExpanded = true;
                                    }
                                    else
                                    {
                                        item.isExpanded = false;
                                    }
                                }
                            }
                        }
                        // The walk descends into every item that has children, whatever its type,
                        // so a match is found at any depth.
                        MelvobexTreeViewProcess.TreeViewItemCollapseExpand(item.childNodes, node);
                    }
                    else
                    {
                        // Leaf nodes get the same id comparison as parents but are not descended
                        // into.
                        if (item.property.type == (int)CustomContainerTypes.Containers || item.property.type == (int)CustomContainerTypes.Objects || item.property.type == (int)CustomContainerTypes.SContainers)
                        {
                            if (node.id == item.id)
                            {
                                node.isExpanded = true;
                            }
                            else
                            {
                                if (item.property.type == (int)CustomContainerTypes.Device)
                                {
                                    if (item.id == node.property.melvobexId)
                                    {
                                        item.isExpanded = true;
                                    }
                                    else
                                    {
                                        item.isExpanded = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// This method is updating the name of the template container
        /// </summary>
        /// <param name="treeData"></param>
        /// <returns></returns>
        public static Task<bool> UpdateTemplateContainer(TreeViewData treeData)
        {
            // Runs the database update on a worker thread. The task result is true only when at
            // least one row changed; zero rows or an exception give false.
            return Task.Run(() =>
            {
                bool isUpdated = false;
                try
                {
                    // Updates the container's status and name by its client id, using the node's
                    // current headerName as the new name.
                    int updatedContainer = ContainerLayer.UpdateContainerStatusAndNameByContainerClientId(treeData.id, treeData.headerName);
                    if (updatedContainer > 0)
                    {
                        isUpdated = true;
                        // isSave is set on the UI thread. Invoke waits for the delegate to finish,
                        // so isSave is already true by the time the task completes with true.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                        {
                            treeData.property.isSave = true;
                        }));
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }

                return isUpdated;
            });
        }

        /// <summary>
        /// This method is saving the objects of the template container with their aggregations
        /// </summary>
        /// <param name="treeData"></param>
        /// <returns></returns>
        public static Task<bool> SaveTemplateMappingObject(TreeViewData treeData)
        {
            // Builds insert statements for every child object not yet stored as a template object,
            // plus the container's aggregations for each of those objects, and sends them all in
            // one bulk save.
            return Task.Run(() =>
            {
                bool isSaved = false;
                try
                {
                    string templateObjectAggregations = string.Empty;
                    foreach (TreeViewData obj in treeData.childNodes)
                    {
                        // Existing template objects are looked up by container id and object id.
                        // Only objects with no row are inserted, so saving the same container
                        // twice does not store its objects twice.
                        DataTable currentTemplateObjects = TemplateObjectLayer.GetTemplateObjects(treeData.id, string.Empty, obj.id);
                        if (currentTemplateObjects != null)
                        {
                            if (currentTemplateObjects.Rows.Count <= 0)
                            {
                                ObjectUnit objectUnit = new ObjectUnit();
                                // Missing unit or energy data fall back to empty strings and a
                                // conversion value of 0. For example, a child whose objectUnit is
                                // null is saved with an empty unit category and unit id.
                                objectUnit.unitCategoryId = obj.objectUnit != null ? (obj.objectUnit.unitCategoryId != null) ? obj.objectUnit.unitCategoryId : string.Empty : string.Empty;
                                objectUnit.unitId = obj.objectUnit != null ? (obj.objectUnit.unitId != null) ? obj.objectUnit.unitId : string.Empty : string.Empty;
                                EnergyUnitRateConversion energyUnitRateConversion = new EnergyUnitRateConversion();
                                energyUnitRateConversion.conversionValue = obj.energyUnitRateConversion != null ? (obj.energyUnitRateConversion.conversionValue != null) ? obj.energyUnitRateConversion.conversionValue : 0 : 0;
                                energyUnitRateConversion.energyType = obj.energyUnitRateConversion != null ? (obj.energyUnitRateConversion.energyType != null) ? obj.energyUnitRateConversion.energyType : string.Empty : string.Empty;
                                // The object type text is converted to its numeric BACnet id. The
                                // row is written with status 1, the current time in milliseconds
                                // and the session user as creator and modifier.
                                templateObjectAggregations += TemplateObjectLayer.DesignSaveBulkTemplateObjects(UserDetail.GetUserId(), UserDetail.GetCompanyId(), UserDetail.GetSiteId(), obj.property.serverId, obj.property.clientId, treeData.id, obj.id, obj.objectProperty.objectId.ToString(), obj.objectProperty.objectName, obj.objectProperty.modifiedOName, Utilities.GetBacnetObjectTypeId(obj.objectProperty.type).ToString(), string.Empty, string.Empty, string.Empty, obj.objectProperty.unit.ToString(), objectUnit.unitCategoryId, objectUnit.unitId, energyUnitRateConversion.conversionValue.ToString(), energyUnitRateConversion.energyType, 1, Utilities.GetCurrentDataTimeMilisecond(), UserDetail.GetUserId());
                                if (treeData.aggregations != null)
                                {
                                    // Aggregations come from the container node, not from the
                                    // child object, so every newly inserted object receives the
                                    // container's set.
                                    foreach (Aggregations agg in treeData.aggregations)
                                    {
                                        if (agg.aggregationType > 0)
                                        {
                                            // Binary input, value and output objects receive only
                                            // DEFAULT or ONSTATECHANGE aggregations that also pass
                                            // the type-above-0 test. Other object types receive
                                            // every aggregation whose type is above 0. For
                                            // example, a container holding DEFAULT and one other
                                            // function gives a binary value object at most DEFAULT
                                            // and gives an analog object both.
                                            if (obj.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() || obj.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() || obj.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString())
                                            {
                                                if (agg.aggregationType == (int)BACnetAggregationFunction.DEFAULT || agg.aggregationType == (int)BACnetAggregationFunction.ONSTATECHANGE)
                                                    templateObjectAggregations += AggregationLayer.DesignBulkTemplateAggregation(obj.id, treeData.id, ItemAggregation.TEMPLATEOBJECT.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator.ToString(), agg.sequenceNumber.ToString(), 1, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId());
                                            }
                                            else
                                            {
                                                templateObjectAggregations += AggregationLayer.DesignBulkTemplateAggregation(obj.id, treeData.id, ItemAggregation.TEMPLATEOBJECT.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator.ToString(), agg.sequenceNumber.ToString(), 1, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Exactly one bulk call is made for all objects, even when nothing was new and
                    // the statement string is empty.
                    int tamplateAggregatedResultObject = TemplateObjectLayer.SaveBulkTemplateObjects(templateObjectAggregations);
                    // Any non-negative count counts as saved, so zero affected rows still returns
                    // true. An exception anywhere in the loop or the save leaves the result false.
                    isSaved = tamplateAggregatedResultObject >= 0;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }

                return isSaved;
            });
        }

        /// <summary>
        ///  this method is checking the object present in the container
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static Task<List<string>> ObjectCheckingInContainer(TreeViewData target)
        {
            return Task.Run(() =>
            {
                // The list holds at most one entry: the objectClientId of the first row returned
                // for the target container in the target's device with status 1. An empty list
                // means no row was found or the query threw.
                List<string> isObjectIsPresent = new List<string>();
                DataTable dtContainerObject = new DataTable();
                try
                {
                    // The container id is the target node's id, and the device id is taken from
                    // the node's property.melvobexId.
                    dtContainerObject = melvobexDeviceMappingLayer.GetMelvobexDeviceContainersObjectByDeviceIdAndContainerIdAndSiteIdAndStatus(target.property.melvobexId, target.id, UserDetail.GetSiteId().ToString(), 1);
                    if (dtContainerObject != null)
                    {
                        if (dtContainerObject.Rows.Count > 0)
                        {
                            isObjectIsPresent.Add(dtContainerObject.Rows[0]["objectClientId"].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.OBJECT_CHECK_CONTAINER, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return isObjectIsPresent;
            });
        }

        /// <summary>
        ///  This method is checking the object in the container for dragging purpose
        /// </summary>
        /// <param name="items"></param>
        /// <param name="target"></param>
        /// <param name="includeStatus"></param>
        /// <returns></returns>
        public static Task<List<TreeViewData>> ObjectChecking(List<TreeViewData> items, TreeViewData target, bool includeStatus = false)
        {
            return Task.Run(() =>
            {
                // Returns the subset of items that already have a mapping row in the target's
                // device, in the order the items were given.
                List<TreeViewData> isObjectIsPresent = new List<TreeViewData>();
                // A single try wraps the whole loop, so an exception stops the checking and
                // returns only the items found before it.
                try
                {
                    foreach (TreeViewData current in items)
                    {
                        // Starts as an empty table, so items skipped by the status filter have
                        // zero rows and are never reported as present.
                        DataTable dtContainerObject = new DataTable();
                        if (includeStatus)
                        {
                            // With includeStatus set, only items whose status is 1 are queried,
                            // and all others count as not present. Without it, every item is
                            // queried.
                            if (current.status == 1)
                            {
                                dtContainerObject = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingContainersObject(target.property.melvobexId, UserDetail.GetSiteId(), current.id, 1, 1);
                            }
                        }
                        else
                        {
                            dtContainerObject = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingContainersObject(target.property.melvobexId, UserDetail.GetSiteId(), current.id, 1, 1);
                        }

                        if (dtContainerObject != null)
                        {
                            // A null table and an empty table both mean the item is not mapped in
                            // that device.
                            if (dtContainerObject.Rows.Count > 0)
                            {
                                isObjectIsPresent.Add(current);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.OBJECT_CHECK, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return isObjectIsPresent;
            });
        }
         
        /// <summary>
        ///  this method is saving container in the database
        /// </summary>
        /// <param name="containerClientId"></param>
        /// <param name="companyId"></param>
        /// <param name="siteId"></param>
        /// <param name="parentId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="comment"></param>
        /// <param name="templateId"></param>
        /// <param name="templateClientId"></param>
        /// <param name="containerType"></param>
        /// <param name="userId"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public static int SaveLocalDatabase( string containerClientId, string companyId, string siteId, string parentId, string name, string description, string comment, string templateId, string templateClientId, string containerType, string userId, int isActive)
        {
            // Returns the number of rows in the table that SaveContainer returns; this is 0 when
            // it returns null or throws.
            int result = 0;
            try
            {
                // An empty string is passed as the first argument, and the creator is the fixed
                // container string. An empty parentId marks a top-level container.
                DataTable dtContainerResult = ContainerLayer.SaveContainer(string.Empty, containerClientId.ToString(), name, parentId, templateClientId, templateId, description.ToString(), comment.ToString(), containerType.ToString(), FixStrings.ContainerCreatedByString, companyId.ToString(), siteId.ToString(), isActive, userId.ToString());
                if (dtContainerResult != null)
                {
                    result = dtContainerResult.Rows.Count;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        ///  this method is create container through template
        /// </summary>
        /// <param name="selectedScannedBacnetDeviceItemsForMove"></param>
        /// <param name="treeviewData"></param>
        /// <param name="engineeringToolView"></param>
        /// <returns></returns>
        public static Task<int> CreateContainerThroughTemplate(Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove, TreeViewData treeviewData, EngineeringToolView engineeringToolView)
        {
            return Task.Run(async () =>
            {
                // Holds only the row count from the last container saved, not a total across the
                // selection.
                int resultOfContainerName = 0;
                // One try wraps the whole loop, so an exception ends it. Containers created before
                // the exception remain saved and shown.
                try
                {
                    // Only the dictionary keys are used. Each selected item becomes one new
                    // container named after its headerName.
                    foreach (TreeViewData item in selectedScannedBacnetDeviceItemsForMove.Keys)
                    {
                        string actualContainerType = "1";
                        int customContainerType = (int)CustomContainerTypes.Containers;

                        // When either panel view has the value shown, the container is stored as a
                        // route ("9", MelvoBexRoutes) rather than as a plain container ("1",
                        // Containers).
                        if (engineeringToolView.DeviceMivonoPanelView == 6 || engineeringToolView.DeviceMelvobexPanelView == 4)
                        {
                            actualContainerType = "9";
                            customContainerType = (int)CustomContainerTypes.MelvoBexRoutes;
                        }
                         
                        // A fresh client id with the container prefix is generated for each
                        // selected item; the same id is used for the saved row, the mapping and
                        // the tree node.
                        string clientContainerId = Utilities.GetClientId(FixStrings.ContainerPrefixString, 0);
                        // A template that sits directly under a device produces a top-level
                        // container mapped to that device. Otherwise the new container is saved
                        // under the template's parent node and mapped as a sub-container of that
                        // parent.
                        if (treeviewData.parentNode.property.type == (int)CustomContainerTypes.Device)
                        {
                            // The container row is saved with isActive 0, while its device mapping
                            // is saved with status 1. Both templateId and templateClientId receive
                            // the template node's id.
                            resultOfContainerName = SaveLocalDatabase(clientContainerId, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), string.Empty, item.headerName.ToString(), string.Empty, string.Empty, treeviewData.id, treeviewData.id, actualContainerType, UserDetail.GetUserId(), 0);
                            DataTable dtMappedSentinellContainers = melvobexDeviceMappingLayer.SaveDeviceAndContainerMapping(treeviewData.property.melvobexId, clientContainerId, UserDetail.GetSiteId().ToString(), UserDetail.GetCompanyId().ToString(), 1, UserDetail.GetSiteId().ToString());

                            TreeViewData container = new TreeViewData();
                            container.id = clientContainerId;
                            container.headerName = item.headerName.ToString();
                            // The header suffix is built with type "1" whatever container type was
                            // chosen above, while types and the property type do follow that
                            // choice.
                            container.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader("1", item.headerName.ToString());
                            container.types = actualContainerType;
                            container.property = Utilities.SetCommanProperty(string.Empty, treeviewData.property.melvobexId.ToString(), clientContainerId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, customContainerType, string.Empty, string.Empty, true, string.Empty, string.Empty, treeviewData.id, treeviewData.id,"");
                            // Awaited before the node is published, so matching objects are found
                            // and their mappings saved before the container appears in the tree.
                            container.childNodes = await GetObjectForCategory(treeviewData.childNodes, item, clientContainerId, treeviewData.property.melvobexId.ToString(), treeviewData, container, engineeringToolView);
                            container.parentNode = treeviewData.parentNode;
                            container.isUsed = false;
                            // Adding and resorting run on the UI thread. The new container becomes
                            // a sibling of the template node, because both use the template's
                            // parentNode.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                            { 
                                treeviewData.parentNode.childNodes.Add(container);
                                treeviewData.parentNode.childNodes =  Utilities.SortTreeviewData(treeviewData.parentNode.childNodes);
                            }));
                        }
                        else
                        {
                            // Same steps as the device branch, except that the parent node's id is
                            // saved as parentId and the mapping call also records that parent
                            // container.
                            resultOfContainerName = SaveLocalDatabase(clientContainerId, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), treeviewData.parentNode.id, item.headerName.ToString(), string.Empty, string.Empty, treeviewData.id, treeviewData.id, actualContainerType, UserDetail.GetUserId(), 0);
                            DataTable dtMappedSentinellSubCategories = melvobexDeviceMappingLayer.SaveDeviceAndContainerAndSubContainerMapping(treeviewData.property.melvobexId.ToString(), treeviewData.parentNode.id.ToString(), clientContainerId.ToString(), UserDetail.GetSiteId().ToString(), UserDetail.GetCompanyId().ToString(), 1, UserDetail.GetUserId().ToString());

                            TreeViewData container = new TreeViewData();
                            container.id = clientContainerId;
                            container.headerName = item.headerName.ToString();
                            container.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader("1", item.headerName.ToString());
                            container.types = actualContainerType;
                            container.property = Utilities.SetCommanProperty(string.Empty, treeviewData.property.melvobexId.ToString(), clientContainerId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, customContainerType, string.Empty, string.Empty, true, string.Empty, string.Empty, treeviewData.id, treeviewData.id,"");
                            container.childNodes = await GetObjectForCategory(treeviewData.childNodes, item, clientContainerId, treeviewData.property.melvobexId.ToString(), treeviewData, container, engineeringToolView);
                            container.parentNode = treeviewData.parentNode;
                            container.isUsed = false;
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                            { 
                                treeviewData.parentNode.childNodes.Add(container);
                                treeviewData.parentNode.childNodes = Utilities.SortTreeviewData(treeviewData.parentNode.childNodes);
                            }));

                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
                return resultOfContainerName;
            });
        }
        
        /// <summary>
        ///  this method is fetching object for given category and convert them into the object and update into the resource
        /// </summary>
        /// <param name="childNodes"></param>
        /// <param name="bacnetDevice"></param>
        /// <param name="containerId"></param>
        /// <param name="melvobexId"></param>
        /// <param name="templateContainer"></param>
        /// <param name="pN"></param>
        /// <param name="engineeringToolView"></param>
        /// <returns></returns>
        public static Task<ObservableCollection<TreeViewData>> GetObjectForCategory(ObservableCollection<TreeViewData> childNodes, TreeViewData bacnetDevice, string containerId, string melvobexId, TreeViewData templateContainer, TreeViewData pN, EngineeringToolView engineeringToolView)
        {
            return Task.Run(() =>
            {
                // For each template object, finds scanned objects with the same trimmed name and
                // the same type in every container of the given BACnet device. Objects already
                // actively mapped in the Melvobex device are skipped, and for the rest a node plus
                // bulk mapping and aggregation statements are built.
                ObservableCollection<TreeViewData> categoriesObjects = new ObservableCollection<TreeViewData>();
                string resultsOfObjects = string.Empty;
                string resultsOfAggregation = string.Empty;
                foreach (TreeViewData item in childNodes)
                {
                    // Statements are reset for each template object, and the bulk save after the
                    // inner loop runs once per template object.
                    resultsOfObjects = string.Empty;
                    foreach (TreeViewData container in bacnetDevice.childNodes)
                    {
                        // One try per pair of template object and BACnet container, so a failing
                        // container is logged and the other containers are still searched.
                        try
                        {
                            List<TreeViewData> objects = new List<TreeViewData>();
                            // Template-linked objects match on their objectName, and other objects
                            // on their modifiedOName. Trim(' ') strips only spaces, so "Temp "
                            // matches "Temp" but a name ending in a tab does not.
                            if (item.property.templateClientId != null ? item.property.templateClientId.Length > 0 : false)
                            {
                                objects = container.childNodes.Where(i => i.objectProperty.objectName.Trim(' ') == item.objectProperty.objectName.Trim(' ')).Where(i => i.objectProperty.type == item.objectProperty.type).ToList();
                            }
                            else
                            {
                                objects = container.childNodes.Where(i => i.objectProperty.objectName.Trim(' ') == item.objectProperty.modifiedOName.Trim(' ')).Where(i => i.objectProperty.type == item.objectProperty.type).ToList();
                            }

                            foreach (TreeViewData addingObject in objects)
                            {
                                bool isAlreadyPresent = false;
                                // Looks up this BACnet object across the whole Melvobex device,
                                // not only the new container. Any row whose isActive equals
                                // State.ACTIVE marks it as already present, so it is not added a
                                // second time.
                                DataTable outputContainerObject = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingContainersObject(melvobexId, UserDetail.GetSiteId().ToString(), addingObject.id, (int)State.ACTIVE, (int)CustomActiveStatus.All);
                                if (outputContainerObject != null && outputContainerObject.Rows.Count > 0)
                                {
                                    foreach (DataRow dtObject in outputContainerObject.Rows)
                                    {
                                        if (dtObject["isActive"].ToString() == ((int)State.ACTIVE).ToString())
                                        {
                                            isAlreadyPresent = true;
                                        }
                                    }
                                }
                                if (!isAlreadyPresent)
                                {
                                    // The busy indicator text is refreshed for each object that is
                                    // actually added.
                                    engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.AddingObjectsInCreatedContainerString, false, false);
                                    // The node's aggregations come from the template object if it
                                    // has any, otherwise from the template container, otherwise
                                    // null. Unit and energy data are copied from the template
                                    // object.
                                    TreeViewData categoriesObject = new TreeViewData
                                    {
                                        id = addingObject.id,
                                        headerName = addingObject.objectProperty.objectName,
                                        aggregations = item.aggregations != null ? item.aggregations : templateContainer.aggregations != null ? templateContainer.aggregations : null,
                                        modifiedHeaderName = addingObject.objectProperty.objectName,
                                        types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                                        property = Utilities.SetCommanProperty(addingObject.id, melvobexId, containerId, addingObject.objectProperty.objectId, addingObject.property.ipAddress, addingObject.property.deviceId, addingObject.property.port, true, false, true, true, (int)CustomContainerTypes.Objects, string.Empty, string.Empty, true, string.Empty, string.Empty, templateContainer.property.type == (int)CustomContainerTypes.SContainers ? templateContainer.id : string.Empty,"",""),
                                        objectProperty = Utilities.SetObjectProperty(addingObject.objectProperty.objectId != null ? addingObject.objectProperty.objectId : string.Empty, addingObject.objectProperty.objectName != null ? addingObject.objectProperty.objectName : string.Empty, addingObject.objectProperty.modifiedOName != null ? addingObject.objectProperty.modifiedOName : string.Empty, addingObject.objectProperty.value != null ? addingObject.objectProperty.value : string.Empty, addingObject.objectProperty.max != null ? addingObject.objectProperty.max : string.Empty, addingObject.objectProperty.min != null ? addingObject.objectProperty.min : string.Empty, addingObject.objectProperty.unit != null ? addingObject.objectProperty.unit : string.Empty, addingObject.objectProperty.type != null ? addingObject.objectProperty.type : string.Empty, addingObject.objectProperty.allObjectProperties != null ? addingObject.objectProperty.allObjectProperties : string.Empty, Utilities.GetServerId(), "", "", false, 0, 0, 0),
                                        parentNode = pN,
                                        objectUnit = Utilities.SetObjectUnit(item.objectUnit),
                                        energyUnitRateConversion = Utilities.SetObjectEnergyTypeAndConversion(item.energyUnitRateConversion),
                                        isUsed= false
                                    };
                                    categoriesObjects.Add(categoriesObject);
                                    // A new client id with the object prefix is generated for the
                                    // stored mapping, while the tree node keeps the BACnet
                                    // object's id.
                                    string clientId = Utilities.GetClientId(FixStrings.ObjectPrefixString, 0);
                                    // The sub-container column is filled with the template
                                    // container's id only when that template is a sub-container.
                                    // The controller type is derived from the BACnet object's
                                    // property type.
                                    resultsOfObjects += melvobexDeviceMappingLayer.SaveBulkDeviceContainerObjectMapping(Utilities.GetServerId(), addingObject.id, clientId, melvobexId, containerId, addingObject.property.ipAddress.ToString(), addingObject.property.deviceId, addingObject.property.port.ToString(), addingObject.objectProperty.objectId.ToString(), addingObject.objectProperty.objectName, addingObject.objectProperty.modifiedOName, addingObject.objectProperty.type, addingObject.objectProperty.min, addingObject.objectProperty.max, addingObject.objectProperty.value, addingObject.objectProperty.unit, UserDetail.GetSiteId(), UserDetail.GetCompanyId(), (int)State.ACTIVE, UserDetail.GetUserId(), string.Empty, string.Empty, templateContainer.property.type == (int)CustomContainerTypes.SContainers ? templateContainer.id : string.Empty, 0, item.objectUnit != null ? item.objectUnit.unitCategoryId: string.Empty, item.objectUnit != null ? item.objectUnit.unitId : string.Empty, item.energyUnitRateConversion != null ? item.energyUnitRateConversion.conversionValue.ToString(): string.Empty, item.energyUnitRateConversion != null ? item.energyUnitRateConversion.energyType : string.Empty,Utilities.GetObejctControllerType(addingObject.property.type.ToString()).ToString());
                                    // Aggregation statements follow the same fallback as the node:
                                    // the template object's list, or the template container's list
                                    // when that is null. Only types above 0 are written, with item
                                    // type OBJECT, and a null operator is written as an empty
                                    // string.
                                    if (item.aggregations != null)
                                    {
                                       foreach (Aggregations agg in item.aggregations)
                                        {
                                            if (agg.aggregationType > 0)
                                            {
                                                resultsOfObjects += AggregationLayer.DesignBulkItemAggregation(addingObject.id, containerId, melvobexId, ItemAggregation.OBJECT.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator != null ? agg.aggregationOperator : string.Empty, agg.sequenceNumber.ToString(),0, 1, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (templateContainer.aggregations != null)
                                        {
                                            foreach (Aggregations agg in templateContainer.aggregations)
                                            {
                                                if (agg.aggregationType > 0)
                                                {
                                                    resultsOfObjects += AggregationLayer.DesignBulkItemAggregation(addingObject.id, containerId, melvobexId, ItemAggregation.OBJECT.ToString(), agg.aggregationType.ToString(), agg.matchValueWith.ToString(), agg.plusPercentage.ToString(), agg.minusPercentage.ToString(), agg.delayTime.ToString(), agg.aggregationOperator != null ? agg.aggregationOperator : string.Empty, agg.sequenceNumber.ToString(),0, 1, UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                        }
                    }
                    // One bulk save per template object. Its statement string is empty when no new
                    // object matched.
                    int containerMapping = melvobexDeviceMappingLayer.SaveBulkContainerObjects(resultsOfObjects);
                }
                // Sorted once after all template objects are processed; the sorted collection
                // becomes the new container's children.
                categoriesObjects = Utilities.SortTreeviewData(categoriesObjects);
                return categoriesObjects;
            });
        }

        /// <summary>
        /// this method is get all BACnet object properties
        /// </summary>
        /// <param name="newItemSource"></param>
        /// <param name="bACnetClientProcess"></param>
        /// <param name="engineeringToolView"></param>
        public static async void GetBacnetObjectProperties(TreeViewData newItemSource, BACnetClientProcess bACnetClientProcess, EngineeringToolView engineeringToolView)
        {
            DynamicClassCreater dynamicClassCreater = new DynamicClassCreater();
            if (newItemSource != null)
            {
                // This message is used only in the cached branch, where it is logged when the
                // node's cached property list is empty.
                string message = UserMessages.BACnetDeviceScanningStoppedPleaseStartScanningFirstString;
                TreeViewData eventValue = newItemSource;
                // With a loaded BACnet tree and a live client, the properties are read from the
                // network. Otherwise the properties cached on the node are used.
                if ((engineeringToolView.observableCollectionBACnetTree != null) && (engineeringToolView.bacnet_client != null))
                {
                    engineeringToolView.busyIndicators.IsBusy = true;
                    engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingBACnetPropertiesString, false, false);
                    // The method is async void, so callers cannot await it or observe its
                    // exceptions. The busy indicator stays on while the device is being read.
                    List<MappingBacnetItemProperty> itemProperties = await bACnetClientProcess.GetBacnetDeviceOrObjectProperties(eventValue, false);
                    if (itemProperties != null)
                    {
                        if (itemProperties.Count > 0)
                        {
                            // A non-empty result is turned into an object built at runtime and
                            // shown in the property grid, and the grid title takes its type name.
                            object customProperty = dynamicClassCreater.AddValues(itemProperties, eventValue);
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = customProperty;
                            engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                        }
                        else
                        {
                            // An empty or null network result falls back to the binder's view of
                            // the node.
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(eventValue);
                            engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                        }
                    } else
                    {
                        engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(eventValue);
                        engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                    }
                    engineeringToolView.busyIndicators.IsBusy = false;
                }
                else
                {
                    // Cached path: a null list uses the binder, an empty list clears the grid and
                    // logs the message, and a non-empty list goes through the dynamic class with
                    // the watermark refreshed.
                    if (eventValue.objectProperty.itemProperties != null)
                    {
                        if (eventValue.objectProperty.itemProperties.Count > 0)
                        {
                            try
                            {
                                object customProperty = dynamicClassCreater.AddValues(eventValue.objectProperty.itemProperties, eventValue);
                                engineeringToolView.ItemsPropertiesGrid.SelectedObject = customProperty;
                                engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                                engineeringToolView.ObjectDeviceWaterMark();
                            }
                            catch (Exception)
                            {
                                // If building the dynamic object from cached properties throws,
                                // the binder's view is shown instead and no watermark refresh
                                // takes place.
                                engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(eventValue);
                                engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                            }

                        }
                        else
                        {
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
                            engineeringToolView.propertiesGrid.Title = string.Empty;
                            EtLogs.WriteLine(FixStrings.TraceInformationString + message);
                        }
                    }
                    else
                    {
                        engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(eventValue);
                        engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                    }
                }
            }
        }

        /// <summary>
        /// this method is copy the object from bacnet
        /// </summary>
        /// <param name="item"></param>
        /// <param name="targetItemOfTreeView"></param>
        /// <param name="target"></param>
        /// <param name="engineeringToolView"></param>
        /// <returns></returns>
        public static Task<ObservableCollection<TreeViewData>> ObjectCopyInMelvobexFromBacnets(List<TreeViewData> item, TreeViewData targetItemOfTreeView, TreeViewData target, EngineeringToolView engineeringToolView)
        {
            return Task.Run(async () =>
            {
                // Starts as a copy of the target's current children. New nodes go into this copy,
                // which the caller receives, while the target's own collection is changed only for
                // reactivated children.
                ObservableCollection<TreeViewData> addedItems = new ObservableCollection<TreeViewData>(target.childNodes);
                // Mapping statements for all items are gathered here and saved in one call after
                // the loop.
                string bulkObjects = string.Empty;
                foreach (TreeViewData items in item)
                {
                    // One try per dragged item, so a failure is logged and the remaining items are
                    // still copied.
                    try
                    {
                        // The item is processed unless the target is a sub-container whose name
                        // check fails.
                        bool isTemplateWithName = true;
                        bool isObjectUpdated = false;
                        DataTable dtObjects = new DataTable();
                        // Sub-container targets check the name through IsObjectNameMatch and do
                        // not query existing mappings, so dtObjects stays an empty table and the
                        // item is always added.
                        if (target.property.type == (int)CustomContainerTypes.SContainers)
                        {
                           if (!Utilities.IsObjectNameMatch(targetItemOfTreeView, items.objectProperty.objectName, items))
                            {
                                isTemplateWithName = false;
                            }
                        }
                        else
                        {
                           // Other targets load every mapping row of this BACnet object in the
                           // target device with status -1, whatever its container.
                           dtObjects = melvobexDeviceMappingLayer.GetMappingWithoutTemplateContainersObject(target.property.melvobexId, UserDetail.GetSiteId(), items.id, -1);
                        }
                        if (isTemplateWithName)
                        {
                            engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.AddingObjectInMappingString, false, false);
                            if (dtObjects != null)
                            {
                                if (dtObjects.Rows.Count > 0)
                                {
                                    // Any active row anywhere in the device marks the item as
                                    // already mapped, so it is neither reactivated nor added.
                                    foreach (DataRow objectItem in dtObjects.Rows)
                                    {
                                        if (objectItem["isActive"].ToString() == ((int)State.ACTIVE).ToString())
                                        {
                                            isObjectUpdated = true;
                                        }
                                    }
                                    // With only inactive rows, a row in this same container is
                                    // reactivated in the database and the matching child node is
                                    // refreshed.
                                    if (!isObjectUpdated)
                                    {
                                        foreach (DataRow objectItem in dtObjects.Rows)
                                        {
                                            if (target.id.ToString() == objectItem["containerId"].ToString() && objectItem["isActive"].ToString() == ((int)State.INACTIVE).ToString())
                                            {
                                                int updateStatus = melvobexDeviceMappingLayer.UpdateStatusMelvobexDeviceMappingObject((int)State.ACTIVE, target.property.melvobexId, target.id.ToString(), items.id, (int)State.INACTIVE);
                                                foreach (TreeViewData childItem in target.childNodes)
                                                {
                                                    if (childItem.id == items.id)
                                                    {
                                                        // Invoke is synchronous, so isObjectUpdated is
                                                        // already true when the check below runs, and no
                                                        // duplicate node is created for a reactivated
                                                        // object. The name update in the database also runs
                                                        // inside this UI-thread delegate, followed by
                                                        // marking the mapping unsaved.
                                                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                                                        {
                                                            childItem.status = (int)State.ACTIVE;
                                                            isObjectUpdated = true;
                                                            childItem.headerName = items.objectProperty.objectName;
                                                            childItem.modifiedHeaderName = items.objectProperty.objectName;
                                                            engineeringToolView.IsSave = false;
                                                             melvobexDeviceMappingLayer.UpdateObjectName(items.objectProperty.objectName, items.objectProperty.objectName, objectItem["objectClientId"].ToString(), objectItem["melvobexId"].ToString(), objectItem["containerId"].ToString());
                                                            engineeringToolView.BindMappingStatusImage(MappingSave.UNSAVED);
                                                        }));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached for objects with no rows and for objects whose inactive
                                // rows all lie in other containers.
                                if (dtObjects.Rows.Count >= 0 && !isObjectUpdated)
                                {
                                    // serverId and clientId are created once and used in both the
                                    // node and the stored statement, so the two agree.
                                    string serverId = Utilities.GetServerId();
                                    string clientId = Utilities.GetClientId(FixStrings.ObjectPrefixString, 0);
                                    // With type, object id and name all non-empty, the node is
                                    // built from objectProperty. Otherwise the type and instance
                                    // are parsed from headerName by GetIdAndTypeFromBacnetValue,
                                    // element 0 as the type text and element 1 as the instance.
                                    if (items.objectProperty.type.Length > 0 && items.objectProperty.objectId.Length > 0 && items.objectProperty.objectName.Length > 0)
                                    {
                                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                                        {
                                            TreeViewData container = new TreeViewData
                                            {
                                                id = items.id,
                                                headerName = items.objectProperty.objectName,
                                                modifiedHeaderName = items.objectProperty.objectName,
                                                types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                                                property = Utilities.SetCommanProperty(items.id, target.property.melvobexId, target.property.containerId, items.property.instanceId, items.property.ipAddress, items.property.deviceId, items.property.port, false, false, false, false, (int)CustomContainerTypes.Objects, string.Empty, string.Empty, true, serverId, clientId, target.property.type == (int)CustomContainerTypes.SContainers ? target.id : string.Empty,"",""),
                                                objectProperty = Utilities.SetObjectProperty(items.objectProperty.objectId != null ? items.objectProperty.objectId : string.Empty, items.objectProperty.objectName != null ? items.objectProperty.objectName : string.Empty, items.objectProperty.modifiedOName != null ? items.objectProperty.modifiedOName : string.Empty, items.objectProperty.value != null ? items.objectProperty.value : string.Empty, items.objectProperty.max != null ? items.objectProperty.max : string.Empty, items.objectProperty.min != null ? items.objectProperty.min : string.Empty, items.objectProperty.unit != null ? items.objectProperty.unit : string.Empty, items.objectProperty.type != null ? items.objectProperty.type : string.Empty, items.objectProperty.allObjectProperties != null ? items.objectProperty.allObjectProperties : string.Empty, Utilities.GetServerId(),"","",false, 0, 0, 0),
                                                parentNode = target,
                                                isFocused = true,
                                                isUsed = false
                                            };
                                            addedItems.Add(container);
                                        }));
                                        // The view is flagged as unsaved after each added object.
                                        engineeringToolView.IsSave = false;
                                        engineeringToolView.BindMappingStatusImage(MappingSave.UNSAVED);
                                    }
                                    else
                                    {
                                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                                        {
                                            // The parsed type text is converted to its numeric
                                            // BACnet id for the node, and headerName serves as
                                            // both name and modified name.
                                            string[] objectTypeConvertToStringName = Utilities.GetIdAndTypeFromBacnetValue(items.headerName);
                                            TreeViewData container = new TreeViewData
                                            {
                                                id = items.id,
                                                headerName = items.headerName,
                                                modifiedHeaderName = items.objectProperty.objectName,
                                                types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                                                property = Utilities.SetCommanProperty(items.id, target.property.melvobexId, target.property.containerId, objectTypeConvertToStringName[1], items.property.ipAddress, items.property.deviceId, items.property.port, false, false, false, false, (int)CustomContainerTypes.Objects, string.Empty, string.Empty, true, serverId, clientId, target.property.type == (int)CustomContainerTypes.SContainers ? target.id : string.Empty,"",""),
                                                objectProperty = Utilities.SetObjectProperty(objectTypeConvertToStringName[1], items.headerName, items.headerName, string.Empty, string.Empty, string.Empty, string.Empty, Utilities.GetBacnetObjectTypeId(objectTypeConvertToStringName[0]).ToString(), string.Empty, Utilities.GetServerId(),"","",false, 0, 0, 0),
                                                parentNode = target,
                                                isFocused = true,
                                                isUsed = false
                                            };
                                            addedItems.Add(container);
                                        }));
                                        engineeringToolView.IsSave = false;
                                        engineeringToolView.BindMappingStatusImage(MappingSave.UNSAVED);
                                    }
                                    // Awaited per item, so statements are appended in item order
                                    // and use the same ids as the node.
                                    bulkObjects += await UpdateInDatabasefromBacnetToMelvobex(items, target, serverId, clientId);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.OBJECT_COPY_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceInformationString + ex.Message.ToString());
                    }
                }
                // One bulk save for all statements gathered in the loop.
                int insertedBulkObject = melvobexDeviceMappingLayer.SaveBulkContainerObjects(bulkObjects);
                // addedItems includes the target's previous children, so the target is expanded
                // whenever it already had children or something was added.
                if (addedItems.Count > 0)
                {
                    target.isExpanded = true;
                }
                return addedItems;
            });
        }

        /// <summary>
        /// this method is used to update or insert data in the database
        /// </summary>
        /// <param name="items"></param>
        /// <param name="target"></param>
        /// <param name="serverId"></param>
        /// <param name="clientId"></param>
        /// <returns></returns>
        public static Task<string> UpdateInDatabasefromBacnetToMelvobex(TreeViewData items, TreeViewData target, string serverId, string clientId)
        {
            return Task.Run(() =>
            {
                try
                {
                    // state is set only for BinaryValue (Binary) and AnalogInput (Analog). Every
                    // other property type passes an empty string.
                    string state = string.Empty;
                    if (items.property.type == (int)CustomBacnetObjectTypes.BinaryValue)
                    {
                        state = ((int)CustomObjectTypes.Binary).ToString();
                    }
                    if (items.property.type == (int)CustomBacnetObjectTypes.AnalogInput)
                    {
                        state = ((int)CustomObjectTypes.Analog).ToString();
                    }
                    // This is the same test the caller used to build the node, so the stored
                    // statement takes its data from the same source as the node.
                    if (items.objectProperty.type.Length > 0 && items.objectProperty.objectId.Length > 0 && items.objectProperty.objectName.Length > 0)
                    {
                        // strBacnetAddress is passed twice in a row, and the sub-container column
                        // is set only when the target is a sub-container.
                        return melvobexDeviceMappingLayer.SaveBulkDeviceContainerObjectMapping(serverId, items.id, clientId, target.property.melvobexId, target.property.containerId, items.property.ipAddress, items.property.deviceId, items.property.port, items.property.instanceId, items.objectProperty.objectName, items.objectProperty.type, items.objectProperty.min, items.objectProperty.max, items.objectProperty.value, items.objectProperty.unit, UserDetail.GetSiteId(), UserDetail.GetCompanyId(), (int)State.ACTIVE, UserDetail.GetUserId(), items.strBacnetAddress, items.strBacnetAddress, target.property.type == (int)CustomContainerTypes.SContainers ? target.id : string.Empty, state, 0);
                    }
                    else
                    {
                        // When full object data is missing, the instance and type are parsed from
                        // headerName, and the type text is converted to its numeric BACnet id.
                        string[] objectTypeConvertToStringName = Utilities.GetIdAndTypeFromBacnetValue(items.headerName);
                        return melvobexDeviceMappingLayer.SaveBulkDeviceContainerObjectMapping(serverId, items.id, clientId, target.property.melvobexId, target.property.containerId, items.property.ipAddress, items.property.deviceId, items.property.port, objectTypeConvertToStringName[1].ToString(), items.headerName, Utilities.GetBacnetObjectTypeId(objectTypeConvertToStringName[0]).ToString(), items.objectProperty.max, items.objectProperty.min, items.objectProperty.value, items.objectProperty.unit, UserDetail.GetSiteId(), UserDetail.GetCompanyId(), (int)State.ACTIVE, UserDetail.GetUserId(), items.strBacnetAddress.ToString(), items.strBacnetAddress.ToString(), target.property.type == (int)CustomContainerTypes.SContainers ? target.id : string.Empty, state, 0);
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_CONTAINER_DETAIL, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                    // On an exception an empty string is returned, so the caller's concatenation
                    // simply leaves this object out of the bulk save.
                    return string.Empty;
                }
            });
        }

        /// <summary>
        ///  This method is check if template object with the name is present in the device container
        /// </summary>
        /// <param name="targetContainer"></param>
        /// <param name="observableCollection"></param>
        /// <param name="selectedScannedBacnetDeviceItemsForMove"></param>
        /// <param name="message"></param>
        /// <returns></returns> 
        public static bool CheckTemplateObjectInDeviceContainer(TreeViewData targetContainer, ObservableCollection<TreeViewData> observableCollection, Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove, ref string message)
        {
            // Returns true when any child of the target container conflicts with any selected
            // item, and appends one line per conflict to message.
            bool isError = false;
            try
            {
                TreeViewData targetDevice = targetContainer.parentNode;
                // message is reset to the fixed prefix on every call, so it holds content beyond
                // the prefix only when a conflict is found.
                message = UserMessages.SorrySystemCanNotCreateObjectBecauseOfString + Environment.NewLine;
                foreach (TreeViewData childObject in targetContainer.childNodes)
                {
                    TreeViewData o = new TreeViewData();
                    foreach (TreeViewData item in selectedScannedBacnetDeviceItemsForMove.Keys)
                    {
                        // Every pair of child object and selected item is tested. A non-null
                        // result is the conflicting node, whose modifiedHeaderName is named in the
                        // message line.
                        o = Utilities.GetTemplateObjectInMelvobexDeviceWithStatusActive(observableCollection, childObject, item, null);
                     
                        if (o != null)
                        {
                            isError = true;
                            message += childObject.modifiedHeaderName + DynamicMessage.ContainerExistIn(o.modifiedHeaderName)+ Environment.NewLine;
                        }
                    }

                }
            }
            catch (Exception)
            {
                // An exception is reported as a conflict, with message holding only the lines
                // added before it.
                isError = true;
            }
            return isError;
        }

        /// <summary>
        ///  this method is update the information of the selected object into the other physical object
        /// </summary>
        /// <param name="engineeringToolView"></param>
        /// <param name="sourceItem"></param>
        /// <param name="targetItem"></param>
        /// <returns></returns>
        public static Task<bool> CopyObjectDetailOnOtherObject(EngineeringToolView engineeringToolView, TreeViewData sourceItem, TreeViewData targetItem)
        {
            return Task.Run(() =>
            {
                try
                {
                    // The busy text is set from the worker thread before the lookup.
                    engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.CopyObjectDetailString, false, false);
                    // Reads every mapping row of the source object in the target's device with
                    // status -1.
                    DataTable dtObjects = melvobexDeviceMappingLayer.GetMappingWithoutTemplateContainersObject(targetItem.property.melvobexId, UserDetail.GetSiteId(), sourceItem.id, -1);
                    // Any row, active or not, makes the method return false before anything is
                    // updated. The copy proceeds only when the source object has no mapping
                    // anywhere in that device.
                    if (dtObjects != null && dtObjects.Rows.Count > 0)
                    {
                        foreach (DataRow objectItem in dtObjects.Rows)
                        {
                            if (objectItem["isActive"].ToString() == ((int)State.ACTIVE).ToString())
                            {
                                return false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    // Rewrites the target's mapping row with the source object's id, modified name
                    // and object id, scoped by the target's device and container and written with
                    // status ACTIVE.
                    int result = melvobexDeviceMappingLayer.UpdateObjectName(sourceItem.objectProperty.modifiedOName, sourceItem.objectProperty.objectId, sourceItem.id, targetItem.id, targetItem.property.melvobexId, targetItem.property.containerId, (int)State.ACTIVE);
                    if (result > 0)
                    {
                        // On success the target node takes the source id, names and object id.
                        // These assignments run on the worker thread, not through the dispatcher.
                        targetItem.id = sourceItem.id;
                        targetItem.modifiedHeaderName = sourceItem.objectProperty.objectName;
                        targetItem.headerName = sourceItem.objectProperty.objectName;
                        targetItem.objectProperty.objectId = sourceItem.objectProperty.objectId;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.OBJECT_COPY_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    // Any exception is logged and reported as false, the same as a skipped or
                    // failed update.
                    return false;
                }
            });
        }

        /// <summary>
        /// this method is change content view category 
        /// </summary>
        /// <param name="trees"></param>
        public static void ChangeMelvobexDeviceCategoryView(ObservableCollection<TreeViewData> trees)
        {
            // Sets panelType 1 on every node except route nodes, which get 0, throughout the whole
            // subtree.
            foreach (TreeViewData treeView in trees)
            {
                if (treeView.property.type != (int)CustomContainerTypes.MelvoBexRoutes)
                {
                    treeView.panelType = 1;
                }
                else
                {
                    treeView.panelType = 0;
                }
                if (treeView.childNodes.Count > 0)
                {
                    MelvobexTreeViewProcess.ChangeMelvobexDeviceCategoryView(treeView.childNodes);
                }
            }
        }

        /// <summary>
        /// This method is changing view to group
        /// </summary>
        /// <param name="trees"></param>
        public static void ChangeMelvobexDeviceGroupView(ObservableCollection<TreeViewData> trees)
        {
            // Device, sub-container, route, network category and object nodes get panelType 2, and
            // all other node types get 0, applied recursively.
            foreach (TreeViewData treeView in trees)
            {
                if (treeView.property.type == (int)CustomContainerTypes.Device || treeView.property.type == (int)CustomContainerTypes.SContainers || treeView.property.type == (int)CustomContainerTypes.MelvoBexRoutes || treeView.property.type == (int)CustomContainerTypes.BACnetNetworkCategory
                     || treeView.property.type == (int)CustomContainerTypes.Objects)
                {
                    treeView.panelType = 2;
                }
                else
                {
                    treeView.panelType = 0;
                }
                if (treeView.childNodes.Count > 0)
                {
                    MelvobexTreeViewProcess.ChangeMelvobexDeviceGroupView(treeView.childNodes);
                }
            }
        }

        /// <summary>
        /// This method is change the view of the bubl device to content
        /// </summary>
        /// <param name="trees"></param>
        public static void ChangeMivonoDeviceCategoryView(ObservableCollection<TreeViewData> trees)
        {
            // Applies the same panelType rule as ChangeMelvobexDeviceCategoryView, walked over the
            // given tree.
            foreach (TreeViewData treeView in trees)
            {
                if (treeView.property.type != (int)CustomContainerTypes.MelvoBexRoutes)
                {
                    treeView.panelType = 1;
                }
                else
                {
                    treeView.panelType = 0;
                }
                if (treeView.childNodes.Count > 0)
                {
                    MelvobexTreeViewProcess.ChangeMivonoDeviceCategoryView(treeView.childNodes);
                }
            }
        }

        /// <summary>
        ///  This method is changing view to group
        /// </summary>
        /// <param name="trees"></param>
        public static void ChangeMivonoDeviceGroupView(ObservableCollection<TreeViewData> trees)
        {
            // Applies the same panelType rule as ChangeMelvobexDeviceGroupView, walked over the
            // given tree.
            foreach (TreeViewData treeView in trees)
            {
                if (treeView.property.type == (int)CustomContainerTypes.Device || treeView.property.type == (int)CustomContainerTypes.SContainers || treeView.property.type == (int)CustomContainerTypes.MelvoBexRoutes || treeView.property.type == (int)CustomContainerTypes.BACnetNetworkCategory
                     || treeView.property.type == (int)CustomContainerTypes.Objects)
                {
                    treeView.panelType = 2;
                }
                else
                {
                    treeView.panelType = 0;
                }
                if (treeView.childNodes.Count > 0)
                {
                    MelvobexTreeViewProcess.ChangeMivonoDeviceGroupView(treeView.childNodes);
                }
            }
        }
    }
}
