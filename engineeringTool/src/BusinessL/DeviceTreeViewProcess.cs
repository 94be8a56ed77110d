/*
 * Moves device mapping data between the local database and a MappingRoot object, in three
 * directions. The Store methods take mapping lists of devices, containers, template containers and
 * objects. Most of them append bulk statements from the layer classes to one string and send it in
 * a single SaveBulkQuery call. The Get methods turn a MappingRoot into nested TreeViewData nodes
 * for the view: device, then containers, subcontainers and templates, then objects. The Design and
 * Bind methods read DataTables for the current site and rebuild a MappingRoot from them. Every
 * method uses the shared static melvobexDeviceMappingLayer and reads site, company and user ids
 * from UserDetail at call time; most failures are logged through EtLogs and the item is skipped.
 */
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Trend;
using engineeringTool.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Holds no instance state: every member is static, and the only shared state is the two layer
    /// instances below. Methods wrapped in Task.Run use those instances from thread-pool threads,
    /// while the tree builders and SetEngineeringToolTitleDescription run on the caller's thread.
    /// </summary>
    public class DeviceTreeViewProcess
    {
        /// <summary>
        /// SetEngineeringToolTitleDescription
        /// </summary>
        public static void SetEngineeringToolTitleDescription(MappingRoot mappedRootObject, EngineeringToolView mainWindow)
        {
            // Unpacks the root's title and description and hands them to the string overload, so a
            // null mappedRootObject throws a NullReferenceException here, before anything is
            // dispatched.
            SetEngineeringToolTitleDescription(mappedRootObject.title, mappedRootObject.description, mainWindow);
        }


        /// <summary>
        /// SetEngineeringToolTitleDescription
        /// </summary>
        public static void SetEngineeringToolTitleDescription(string title, string description, EngineeringToolView mainWindow)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread and blocks the
            // caller until it finishes. The window's Title is a WPF dependency property, so it can
            // only be set from that thread, and callers here may be on a background thread.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
            {
                // Resets to defaults before applying the arguments: the site name goes into both
                // the window caption and the title field, and the description is cleared. A null
                // or empty title therefore shows the site name. For example, title "" leaves the
                // caption as the site name, while title "Boiler room" replaces it.
                mainWindow.title = mainWindow.Title = UserDetail.GetSiteName();
                mainWindow.description = string.Empty;
                // Only a non-empty value overrides the default. Length > 0 is the only test, so a
                // title made only of spaces still replaces the site name.
                if (title != null && title.Length > 0)
                {
                    mainWindow.Title = title;
                    mainWindow.title = title;
                }
                // The description is replaced only by a non-empty value; otherwise it stays as the
                // empty string set above, not the previous description.
                if (description != null && description.Length > 0)
                {
                    mainWindow.description = description;
                }


            }));
        }


        /// <summary>
        /// Created once when the type is first used, and shared by every Store, Get and Design
        /// method in this class. It builds the bulk statement strings and runs SaveBulkQuery and
        /// the mapping reads.
        /// </summary>
        private static MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        private static DeviceMappingLayer deviceMappingLayer = new DeviceMappingLayer();


        /// <summary>
        /// StoreLocalDeviceMapping
        /// </summary>
        public static Task<int> StoreLocalDeviceMapping(List<MappingDevice> mappedMelvobexDevices)
        {
            // Runs on a thread-pool thread. The result counts only devices that were newly
            // inserted and whose insert returned at least one row. Devices already present are
            // updated, but not counted. Example: three devices where one is new and saved, and two
            // already exist, returns 1.
            return Task.Run(() =>
            {
                int mappingAfterItemSync = 0;

                // A null or empty list returns 0 without reading or writing the database.
                if (mappedMelvobexDevices != null && mappedMelvobexDevices.Count > 0)
                {
                    // The company's device table is loaded once, before the loop. Each device is
                    // then checked against this same table instead of re-querying for every item.
                    DataTable dataTableSentiinllDevice = MelvobexDeviceLayer.GetMelvobexDevice(UserDetail.GetCompanyId());
                    foreach (MappingDevice itemMappedMelvobexDevices in mappedMelvobexDevices)
                    {
                        // The try wraps a single device, so a failing device is logged and the
                        // loop goes on with the next one; the count includes only the earlier
                        // successes.
                        try
                        {

                            // isSave is true when the device's client id is already in the company
                            // table, which sends it down the update branch instead of the insert.
                            bool isSave = MelvobexDeviceLayer.CheckDeviceInDataTable(dataTableSentiinllDevice, itemMappedMelvobexDevices.deviceClientId);
                            if (isSave == false)
                            {
                                // Inserts the device with two fixed empty-string fields, taking
                                // company, site and user ids from UserDetail at this moment rather
                                // than from the mapping item.
                                DataTable dataTableMelvobexDeviceResult = MelvobexDeviceLayer.SaveMelvobexDevice(
                                   itemMappedMelvobexDevices.id,
                                   itemMappedMelvobexDevices.BAID,
                                   itemMappedMelvobexDevices.deviceClientId,
                                   itemMappedMelvobexDevices.deviceName,
                                   string.Empty,
                                   itemMappedMelvobexDevices.deviceIp,
                                   itemMappedMelvobexDevices.devicePort,
                                   string.Empty,
                                   itemMappedMelvobexDevices.location,
                                   itemMappedMelvobexDevices.description,
                                   itemMappedMelvobexDevices.comment,
                                   itemMappedMelvobexDevices.deviceType,
                                   UserDetail.GetCompanyId(),
                                   UserDetail.GetSiteId(),
                                   itemMappedMelvobexDevices.status,
                                   UserDetail.GetUserId());
                                // A non-null result with at least one row is treated as a
                                // successful insert. Only then is the counter raised and the
                                // mapping row written, so a failed insert leaves no orphan mapping
                                // row.
                                if (dataTableMelvobexDeviceResult != null && dataTableMelvobexDeviceResult.Rows.Count > 0)
                                {
                                    mappingAfterItemSync++;
                                    // Writes the device-to-site mapping row with the scan time and
                                    // status carried by the mapping item.
                                    melvobexDeviceMappingLayer.SaveDeviceMappingMelvobex(
                                    itemMappedMelvobexDevices.deviceClientId,
                                    UserDetail.GetSiteId(),
                                    itemMappedMelvobexDevices.deviceScanTime,
                                    UserDetail.GetCompanyId(),
                                    itemMappedMelvobexDevices.status, UserDetail.GetUserId());

                                }

                            }
                            else
                            {
                                // An existing device is first moved to the current site, then gets
                                // the same mapping row as a new one. This branch does not change
                                // the returned count.
                                MelvobexDeviceLayer.UpdateDeviceSiteID(UserDetail.GetSiteId(), itemMappedMelvobexDevices.deviceClientId);
                                melvobexDeviceMappingLayer.SaveDeviceMappingMelvobex(
                                itemMappedMelvobexDevices.deviceClientId,
                                UserDetail.GetSiteId(),
                                itemMappedMelvobexDevices.deviceScanTime,
                                UserDetail.GetCompanyId(),
                                itemMappedMelvobexDevices.status, UserDetail.GetUserId());
                            }
                        }
                        catch (Exception ex)
                        {
                            // Every failure writes two log entries: a fixed printable message, and
                            // a detail line with the method name and exception text.
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DEVICE_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }

                    }
                }
                return mappingAfterItemSync;
            });
        }



        /// <summary>
        /// StoreLocalContainerMapping
        /// </summary>
        public static Task<int> StoreLocalContainerMapping(List<MappingContainer> mappingContainers)
        {
            // Builds one statement string across all containers and sends it in a single
            // SaveBulkQuery call. The result is whatever SaveBulkQuery returns. A null or empty
            // list still makes that call, with an empty string.
            return Task.Run(async () =>
            {
                // The accumulator is passed into BindInsertQueryOfContainerAndAggregations and
                // replaced by its return value, so statements are appended in list order.
                string insertContainerAndAggregations = string.Empty;
                if (mappingContainers != null && mappingContainers.Count > 0)
                {
                    foreach (MappingContainer itemMappingContainers in mappingContainers)
                    {
                        // The assignment happens only when the call returns. If
                        // BindInsertQueryOfContainerAndAggregations throws, everything it appended
                        // for this container is dropped, and the accumulator keeps the earlier
                        // containers' statements.
                        try
                        {
                            // A container with no parent id is written as a top-level container
                            // mapping; any other container is written as a subcontainer under its
                            // parent.
                            if (string.IsNullOrEmpty(itemMappingContainers.parentContainerId))
                            {
                                insertContainerAndAggregations = BindInsertQueryOfContainerAndAggregations(itemMappingContainers, insertContainerAndAggregations, true);
                            }
                            else
                            {
                                // The parent reference is resolved to the parent's client id by
                                // Utilities, searching the same input list, so the parent must be
                                // part of this batch.
                                var parentContainerClientId = Utilities.GetContainerClientIdByParentContainerId(mappingContainers, itemMappingContainers.parentContainerId);
                                insertContainerAndAggregations = BindInsertQueryOfContainerAndAggregations(itemMappingContainers, insertContainerAndAggregations, false, parentContainerClientId);
                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_MAPPING_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }
                    }
                }
                // Awaited inside the lambda, so the outer Task<int> completes only after the bulk
                // statement has run, and it carries SaveBulkQuery's result.
                return await melvobexDeviceMappingLayer.SaveBulkQuery(insertContainerAndAggregations);
            });
        }


        /// <summary>
        /// BindInsertQueryOfContainerAndAggregations
        /// </summary>
        private static string BindInsertQueryOfContainerAndAggregations(MappingContainer mappedContainer, string insertContainerAndAggregations, bool parentContainer, string parentContainerClientId = "")
        {
            // Returns the accumulator unchanged when the container or its device list is null. In
            // that case the container's aggregations are not written either, because they are
            // appended inside this block.
            if (mappedContainer != null && mappedContainer.devices != null)
            {
                // Each device linked to the container gets its own mapping statement, so a
                // container with three devices appends three statements.
                foreach (MappingDeviceIdClientId itemDevice in mappedContainer.devices)
                {
                    if (parentContainer)
                    {
                        // The default-aggregation flag is written as 1 when
                        // isMakeAggregationDefault is true and as 0 otherwise.
                        insertContainerAndAggregations += melvobexDeviceMappingLayer.DesignSaveBulkDeviceAndContainerMapping(
                                       itemDevice.clientId,
                                       mappedContainer.containerClientId,
                                       mappedContainer.isMakeAggregationDefault == true ? 1 : 0,
                                       UserDetail.GetSiteId(),
                                       UserDetail.GetCompanyId(),
                                       mappedContainer.status,
                                       UserDetail.GetUserId());
                    }
                    else
                    {
                        // The subcontainer statement also carries the parent's client id, and it
                        // takes the company id as a string, unlike the top-level variant.
                        insertContainerAndAggregations += melvobexDeviceMappingLayer.DesignSaveBulkDeviceAndContainerAndSubContainerMapping(
                                        itemDevice.clientId,
                                        parentContainerClientId,
                                        mappedContainer.containerClientId,
                                        mappedContainer.isMakeAggregationDefault == true ? 1 : 0,
                                        UserDetail.GetSiteId(),
                                        UserDetail.GetCompanyId().ToString(),
                                        mappedContainer.status,
                                        UserDetail.GetUserId());
                    }
                }

                // Aggregation statements are appended after all of the container's device
                // statements, so in the bulk string a container's mapping rows come before its
                // aggregation rows.
                if (mappedContainer.aggregations != null)
                {
                    foreach (MappingAggregation itemAggregation in mappedContainer.aggregations)
                    {

                        // An aggregation with no device reference is skipped. The device for the
                        // row comes from the aggregation's own devices.deviceClientId, not from
                        // the container's device list.
                        if (itemAggregation.devices != null)
                        {
                            // Container-level item rows pass an empty first argument, where object
                            // rows pass the BACnet object client id, and they are tagged
                            // CONTAINER. Numeric rule fields are turned into text with ToString.
                            insertContainerAndAggregations += AggregationLayer.DesignBulkItemAggregation(string.Empty,
                            mappedContainer.containerClientId,
                            itemAggregation.devices.deviceClientId,
                            ItemAggregation.CONTAINER.ToString(),
                            itemAggregation.aggregationType.ToString(),
                            itemAggregation.matchValueWith.ToString(),
                            itemAggregation.plusPercentage.ToString(),
                            itemAggregation.minusPercentage.ToString(),
                            itemAggregation.delayTimeSeconds.ToString(),
                            itemAggregation.aggregationOperator.ToString(),
                            itemAggregation.sequenceNumber.ToString(),
                            mappedContainer.status,
                            mappedContainer.isMakeAggregationDefault == true ? 1 : 0,
                            UserDetail.GetCompanyId(),
                            UserDetail.GetSiteId(),
                            UserDetail.GetUserId());
                        }
                    }
                }
                return insertContainerAndAggregations;
            }
            return insertContainerAndAggregations;
        }

        /// <summary>
        ///  StoreLocalContainerTemplateMapping
        /// </summary>
        public static Task<int> StoreLocalContainerTemplateMapping(List<MappingTemplateContainer> mappingTemplateContainers, List<MappingContainer> mappedContainer)
        {
            // Writes template containers per device. Each device entry of each template container
            // produces a container mapping, a copy of the template objects and the aggregation
            // rows, all collected into one string for a single SaveBulkQuery call. The
            // mappedContainer list is used only to resolve parent client ids.
            return Task.Run(async () =>
            {
                string insertContainerAndAggregations = string.Empty;
                // Only null is tested, so an empty list still loads the template aggregation table
                // and then makes a bulk call with an empty string.
                if (mappingTemplateContainers != null)
                {
                    // Loaded once and passed down the whole chain, so every
                    // CheckDefaultTemplateAggregation call in this batch reads the same table.
                    DataTable dtTamplateAggregation = AggregationLayer.GetTemplateItemAggregation();
                    foreach (MappingTemplateContainer itemMappingTemplateContainers in mappingTemplateContainers)
                    {

                        try
                        {
                            // A template container with a null device list writes nothing: its
                            // template objects and aggregations are only emitted per device.
                            if (itemMappingTemplateContainers.devices != null)
                            {
                                foreach (MappingDeviceIdClientId itemDevice in itemMappingTemplateContainers.devices)
                                {
                                    // For template containers the parent is decided per device
                                    // entry, because the parent id is stored on each device entry,
                                    // while regular containers carry it on the container. An empty
                                    // parent means a top-level mapping for that device.
                                    if (string.IsNullOrEmpty(itemDevice.parentContainerId))
                                    {
                                        // The calls are awaited one at a time, so statements are
                                        // appended in device order and each call receives the
                                        // string built so far.
                                        insertContainerAndAggregations = await BindInsertQueryOfTemplateContainerAndAggregations(itemMappingTemplateContainers,
                                                         itemDevice,
                                                         insertContainerAndAggregations,
                                                         true,
                                                         dtTamplateAggregation);
                                    }
                                    else
                                    {
                                        // The parent is resolved against the regular containers
                                        // passed in by the caller, not against the template
                                        // container list.
                                        var parentContainerClientId = Utilities.GetContainerClientIdByParentContainerId(mappedContainer, itemDevice.parentContainerId);
                                        insertContainerAndAggregations = await BindInsertQueryOfTemplateContainerAndAggregations(itemMappingTemplateContainers,
                                                        itemDevice,
                                                        insertContainerAndAggregations,
                                                        false,
                                                        dtTamplateAggregation,
                                                        parentContainerClientId);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_TEMPLATE_MAPPING_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }
                    }
                }
                // One bulk call for the whole batch. Any template container that failed has
                // already been logged and left out.
                return await melvobexDeviceMappingLayer.SaveBulkQuery(insertContainerAndAggregations);

            });
        }


        /// <summary>
        /// BindInsertQueryOfTemplateContainerAndAggregations
        /// </summary>
        private static async Task<string> BindInsertQueryOfTemplateContainerAndAggregations(MappingTemplateContainer mappingTemplateContainer,
            MappingDeviceIdClientId mappingDeviceIdClientId, string insertContainerAndAggregations, bool parentContainer, DataTable dtTamplateAggregation, string parentContainerClientId = "")
        {
            // The try covers the whole method, and the catch falls through to the same return.
            // Statements appended before a failure are kept: for example, if the template objects
            // step throws, the container mapping statement is still returned.
            try
            {
                // Template container mappings always write 0 as the container default flag,
                // whatever the template defines.
                if (parentContainer)
                {
                    insertContainerAndAggregations += melvobexDeviceMappingLayer.DesignSaveBulkDeviceAndContainerMapping(
                                    mappingDeviceIdClientId.clientId,
                                      mappingTemplateContainer.containerClientId,
                                    0,
                                    UserDetail.GetSiteId(),
                                    UserDetail.GetCompanyId(),
                                     mappingTemplateContainer.status,
                                      UserDetail.GetUserId());
                }
                else
                {
                    insertContainerAndAggregations += melvobexDeviceMappingLayer.DesignSaveBulkDeviceAndContainerAndSubContainerMapping(
                                    mappingDeviceIdClientId.clientId,
                                    parentContainerClientId,
                                     mappingTemplateContainer.containerClientId,
                                    0,
                                    UserDetail.GetSiteId(),
                                    UserDetail.GetCompanyId().ToString(),
                                    mappingTemplateContainer.status,
                                    UserDetail.GetUserId());
                }


                // Appends this device's copy of every template object row. The container client id
                // fills both the category argument and the template id argument.
                insertContainerAndAggregations += await StoreLocalContainerTemplateObjectMapping(mappingTemplateContainer.templateObjects,
                                    mappingDeviceIdClientId.clientId,
                                    mappingTemplateContainer.containerClientId,
                                    mappingTemplateContainer.containerClientId,
                                    dtTamplateAggregation);

                if (mappingTemplateContainer.aggregations != null)
                {
                    foreach (MappingAggregation itemAggregation in mappingTemplateContainer.aggregations)
                    {
                        // Only aggregations with a type above 0 produce rows. A rule whose type
                        // column was blank reaches this point as 0 and is skipped.
                        if (itemAggregation.aggregationType > 0)
                        {
                            // The template-level aggregation row is added only when
                            // CheckDefaultTemplateAggregation approves this container against the
                            // table loaded by the caller.
                            if (AggregationLayer.CheckDefaultTemplateAggregation(dtTamplateAggregation, mappingTemplateContainer.containerClientId))
                                insertContainerAndAggregations += AggregationLayer.DesignBulkTemplateAggregation(string.Empty,
                                    mappingTemplateContainer.containerClientId.ToString(),
                                     ItemAggregation.TEMPLATEOBJECT.ToString(),
                                     itemAggregation.aggregationType.ToString(),
                                     itemAggregation.matchValueWith.ToString(),
                                     itemAggregation.plusPercentage.ToString(),
                                     itemAggregation.minusPercentage.ToString(),
                                     itemAggregation.delayTimeSeconds.ToString(),
                                     itemAggregation.aggregationOperator.ToString(),
                                     itemAggregation.sequenceNumber.ToString(),
                                     mappingTemplateContainer.status,
                                     UserDetail.GetCompanyId(),
                                     UserDetail.GetSiteId(),
                                     UserDetail.GetUserId());

                            // An item-level row is appended for the device passed in, as the
                            // caller runs once per device, with the default flag fixed at 1. Template containers
                            // always pass 0 as the container default flag, but their item rows
                            // always pass 1.
                            if (mappingTemplateContainer.devices != null)
                            {
                                // Picks the entries of the container's own device list that
                                // compare equal to the device passed in, and uses their clientId
                                // for the item row.
                                foreach (MappingDeviceIdClientId itemAggDevice in mappingTemplateContainer.devices.Where(x => x == mappingDeviceIdClientId))

                                    insertContainerAndAggregations += AggregationLayer.DesignBulkItemAggregation(string.Empty,
                                    mappingTemplateContainer.containerClientId,
                                    itemAggDevice.clientId,
                                    ItemAggregation.CONTAINER.ToString(),
                                    itemAggregation.aggregationType.ToString(),
                                    itemAggregation.matchValueWith.ToString(),
                                    itemAggregation.plusPercentage.ToString(),
                                    itemAggregation.minusPercentage.ToString(),
                                    itemAggregation.delayTimeSeconds.ToString(),
                                    itemAggregation.aggregationOperator.ToString(),
                                    itemAggregation.sequenceNumber.ToString(),
                                    mappingTemplateContainer.status,
                                    1,
                                    UserDetail.GetCompanyId(),
                                    UserDetail.GetSiteId(),
                                    UserDetail.GetUserId());

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_TEMPLATE_MAPPING_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            // Returns the input plus whatever was appended before any failure. The caller assigns
            // this back to its accumulator.
            return insertContainerAndAggregations;
        }

        /// <summary>
        /// StoreLocalContainerTemplateObjectMapping
        /// </summary>
        public static Task<string> StoreLocalContainerTemplateObjectMapping(List<MappingTemplateObject> mappingTemplateObject, string deviceId, string categoryClinetId, string templateClientId, DataTable defaultTemplateAggregation)
        {
            // Only builds statement text and does not write anything. The caller appends the
            // returned string to its own accumulator, and that is sent later in one bulk call. The
            // work runs on a thread-pool thread and is awaited by the caller.
            return Task.Run(() =>
            {
                string insertBulkObjects = string.Empty;
                if (mappingTemplateObject != null)
                {
                    // Each object has its own try. An object whose objectType is not numeric fails
                    // at int.Parse and is logged, and the text of earlier objects is kept.
                    foreach (MappingTemplateObject itemObject in mappingTemplateObject)
                    {
                        try
                        {

                            // These four values stay empty strings when the object has no usable
                            // unit or energy conversion, and are passed on as empty text.
                            string unitId = string.Empty;
                            string unitCategoryId = string.Empty;
                            string energyType = string.Empty;
                            string conversionValue = string.Empty;
                            // The unit pair is copied only when the unit object and both ids are
                            // present and the category id is non-blank after trimming.
                            if (itemObject.objectUnit != null && itemObject.objectUnit.unitCategoryId != null && itemObject.objectUnit.unitId != null && itemObject.objectUnit.unitCategoryId.Trim().Length > 0 && itemObject.objectUnit.unitCategoryId.Trim().Length > 0)
                            {
                                unitId = itemObject.objectUnit.unitId;
                                unitCategoryId = itemObject.objectUnit.unitCategoryId;
                            }
                            // Energy values are copied only when the type is non-blank and
                            // conversionValue is above 0. For example, type set with
                            // conversionValue 0 writes both as empty strings.
                            if (itemObject.energyUnitRateConversion != null
                                && itemObject.energyUnitRateConversion.energyType != null
                                && itemObject.energyUnitRateConversion.energyType.Trim().Length > 0
                                && itemObject.energyUnitRateConversion.conversionValue > 0)
                            {
                                energyType = itemObject.energyUnitRateConversion.energyType;
                                // double.ToString uses the current culture, so the same conversion
                                // value can be written with a different decimal separator on
                                // another machine.
                                conversionValue = itemObject.energyUnitRateConversion.conversionValue.ToString();
                            }

                            // The numeric objectType is converted back to the BACnet type name
                            // before writing. The used flag is written from false, and the
                            // trailing six empty strings fill the slots that Mivono rows use for
                            // min, max, increment, decimal place, readable and icon.
                            insertBulkObjects += melvobexDeviceMappingLayer.DesignSaveBulkDeviceContainerObjectMapping(
                                                    itemObject.id,
                                                    itemObject.bacnetObjectClientId,
                                                    itemObject.objectClientId,
                                                    deviceId,
                                                    categoryClinetId,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    itemObject.instanceNumber.ToString(),
                                                    itemObject.objectName,
                                                    itemObject.objectModifiedName,
                                                    Utilities.GetBacnetObjectTypeByTypeId(int.Parse(itemObject.objectType)),
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    UserDetail.GetSiteId(),
                                                    UserDetail.GetCompanyId(),
                                                    itemObject.status,
                                                    UserDetail.GetUserId(),
                                                    string.Empty,
                                                    string.Empty,
                                                    templateClientId,
                                                    Utilities.ConvertBoolenToInt(false),
                                                    unitCategoryId,
                                                    unitId,
                                                    conversionValue, energyType, itemObject.objectControllerType, "", "", "", "", "", "");
                            // A template object's aggregations can write two kinds of row: an
                            // optional template-level row and an item row tied to the device.
                            if (itemObject.aggregations != null)
                            {
                                foreach (MappingAggregation itemAggregation in itemObject.aggregations)
                                {
                                    if (itemAggregation.aggregationType > 0)
                                    {
                                        // The template-level row is written only when the check
                                        // approves this category and BACnet object pair in the
                                        // preloaded table.
                                        if (AggregationLayer.CheckDefaultTemplateAggregation(defaultTemplateAggregation, categoryClinetId, itemObject.bacnetObjectClientId))
                                        {
                                            insertBulkObjects += AggregationLayer.DesignBulkTemplateAggregation(string.Empty,
                                                categoryClinetId,
                                                               ItemAggregation.TEMPLATEOBJECT.ToString(),
                                                               itemAggregation.aggregationType.ToString(),
                                                               itemAggregation.matchValueWith.ToString(),
                                                               itemAggregation.plusPercentage.ToString(),
                                                               itemAggregation.minusPercentage.ToString(),
                                                               itemAggregation.delayTimeSeconds.ToString(),
                                                               itemAggregation.aggregationOperator.ToString(),
                                                               itemAggregation.sequenceNumber.ToString(),
                                                               itemObject.status,
                                                               UserDetail.GetCompanyId(),
                                                               UserDetail.GetSiteId(),
                                                               UserDetail.GetUserId());
                                        }
                                        // The item row is written for every aggregation with a
                                        // positive type, whether or not the template row was
                                        // added. It carries the BACnet object id, the device and
                                        // default flag 1, and is tagged TEMPLATEOBJECT.
                                        insertBulkObjects += AggregationLayer.DesignBulkItemAggregation(itemObject.bacnetObjectClientId,
                                            categoryClinetId,
                                            deviceId,
                                            ItemAggregation.TEMPLATEOBJECT.ToString(),
                                            itemAggregation.aggregationType.ToString(),
                                            itemAggregation.matchValueWith.ToString(),
                                            itemAggregation.plusPercentage.ToString(),
                                            itemAggregation.minusPercentage.ToString(),
                                            itemAggregation.delayTimeSeconds.ToString(),
                                            itemAggregation.aggregationOperator.ToString(),
                                            itemAggregation.sequenceNumber.ToString(),
                                            itemObject.status,
                                            1,
                                            UserDetail.GetCompanyId(),
                                            UserDetail.GetSiteId(),
                                            UserDetail.GetUserId());
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged per object. If the failure comes from an aggregation, the
                            // object's own row and earlier aggregation rows are already in the
                            // string and stay there.
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_TEMPLATE_OBJECT_MAPPING_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }
                    }
                }
                // Returns statement text only. An empty string means no objects, a null list, or
                // every object failed.
                return insertBulkObjects;
            });
        }


        /// <summary>
        /// StoreLocalContainerMelvobexObjectMapping
        /// </summary>
        public static Task<int> StoreLocalContainerMelvobexObjectMapping(List<MappingMelvobexObject> mappingMelvobexObject)
        {
            // Writes one object mapping row for each distinct container of each object, plus item
            // aggregation rows, all sent in a single bulk call. The result is SaveBulkQuery's
            // result.
            return Task.Run(async () =>
            {
                string insertBulkObjects = string.Empty;
                if (mappingMelvobexObject != null)
                {
                    foreach (MappingMelvobexObject itemObject in mappingMelvobexObject)
                    {
                        try
                        {
                            // Containers are reduced to distinct (clientId, id) pairs, keeping the
                            // first of each group. Example: containers (A,1), (A,1), (B,2) produce
                            // rows for A and B only. A null containers list throws here and the
                            // whole object is logged and skipped.
                            foreach (MappingContainerIdClientId itemContainers in itemObject.containers.GroupBy(o => new { o.clientId, o.id }).Select(o => o.FirstOrDefault()))
                            {
                                string unitId = string.Empty;
                                string unitCategoryId = string.Empty;
                                string energyType = string.Empty;
                                string conversionValue = string.Empty;
                                // The unit and energy values depend only on the object, so every
                                // container row of the same object gets identical values.
                                if (itemObject.objectUnit != null
                                    && itemObject.objectUnit.unitCategoryId != null
                                    && itemObject.objectUnit.unitId != null
                                    && itemObject.objectUnit.unitCategoryId.Trim().Length > 0
                                    && itemObject.objectUnit.unitCategoryId.Trim().Length > 0)
                                {
                                    unitId = itemObject.objectUnit.unitId.ToString();
                                    unitCategoryId = itemObject.objectUnit.unitCategoryId.ToString();
                                }
                                if (itemObject.energyUnitRateConversion != null && itemObject.energyUnitRateConversion.energyType != null && itemObject.energyUnitRateConversion.energyType.Trim().Length > 0
                                    && itemObject.energyUnitRateConversion.conversionValue > 0)
                                {
                                    energyType = itemObject.energyUnitRateConversion.energyType.ToString();
                                    conversionValue = itemObject.energyUnitRateConversion.conversionValue.ToString();
                                }

                                // Melvobex objects pass an empty template id and their own isUsed
                                // flag, converted to an int.
                                insertBulkObjects += melvobexDeviceMappingLayer.DesignSaveBulkDeviceContainerObjectMapping(
                                                        itemObject.id,
                                                        itemObject.bacnetObjectClientId,
                                                        itemObject.objectClientId,
                                                        itemObject.deviceClientId,
                                                        itemContainers.clientId,
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        itemObject.instanceNumber.ToString(),
                                                        itemObject.objectName,
                                                        itemObject.objectModifiedName,
                                                        Utilities.GetBacnetObjectTypeByTypeId(int.Parse(itemObject.objectType)),
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        UserDetail.GetSiteId(),
                                                        UserDetail.GetCompanyId(),
                                                        itemObject.status,
                                                        UserDetail.GetUserId(),
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        Utilities.ConvertBoolenToInt(itemObject.isUsed),
                                                        unitCategoryId,
                                                        unitId,
                                                        conversionValue, energyType,
                                                        Utilities.GetObejctControllerType(itemObject.objectControllerType.ToString()),
                                                        "", "", "", "", "", "");

                                if (itemObject.aggregations != null)
                                {
                                    foreach (MappingAggregation itemAggregation in itemObject.aggregations)
                                    {
                                        // Only aggregations with a type above 0 are written,
                                        // tagged OBJECT. The row uses the current container's
                                        // client id and the object's device client id.
                                        if (itemAggregation.aggregationType > 0)
                                            insertBulkObjects += AggregationLayer.DesignBulkItemAggregation(itemObject.bacnetObjectClientId,
                                            itemContainers.clientId,
                                            itemObject.deviceClientId,
                                            ItemAggregation.OBJECT.ToString(),
                                            itemAggregation.aggregationType.ToString(),
                                            itemAggregation.matchValueWith.ToString(),
                                            itemAggregation.plusPercentage.ToString(),
                                            itemAggregation.minusPercentage.ToString(),
                                            itemAggregation.delayTimeSeconds.ToString(),
                                            itemAggregation.aggregationOperator.ToString(),
                                            itemAggregation.sequenceNumber.ToString(),
                                            itemObject.status,
                                            1,
                                            UserDetail.GetCompanyId(),
                                            UserDetail.GetSiteId(),
                                            UserDetail.GetUserId());
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_OBJECT_MAPPING_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }
                    }
                }
                // One bulk call for all objects. An empty string is still sent when the list is
                // null.
                return await melvobexDeviceMappingLayer.SaveBulkQuery(insertBulkObjects);
            });
        }

        /// <summary>
        /// StoreLocalContainerMivonoObjectMapping
        /// </summary>
        public static Task<int> StoreLocalContainerMivonoObjectMapping(List<MappingMivonoObject> mappingMivonoObject)
        {
            // Same flow as the Melvobex variant, but Mivono rows also carry min and max values,
            // increment, decimal place, a readable flag and an icon id, and no energy conversion.
            return Task.Run(async () =>
            {
                string insertBulkObjects = string.Empty;
                if (mappingMivonoObject != null)
                {
                    foreach (MappingMivonoObject itemObject in mappingMivonoObject)
                    {
                        try
                        {
                            // Containers are de-duplicated on the (clientId, id) pair, as for
                            // melvobex objects. A null containers list skips the whole object
                            // through the catch below.
                            foreach (MappingContainerIdClientId itemContainers in itemObject.containers.GroupBy(o => new { o.clientId, o.id }).Select(o => o.FirstOrDefault()))
                            {
                                string unitId = string.Empty;
                                string unitCategoryId = string.Empty;
                                string energyType = string.Empty;
                                string conversionValue = string.Empty;
                                // The icon id stays an empty string unless the object has an icon
                                // with a non-null id.
                                string objectIconId = string.Empty;
                                if (itemObject.objectIcon != null
                                    && itemObject.objectIcon.id != null)
                                {
                                    objectIconId = itemObject.objectIcon.id;
                                }
                                // Same unit rule as the other object writers. The values are
                                // recomputed for each container but do not depend on it.
                                if (itemObject.objectUnit != null
                                    && itemObject.objectUnit.unitCategoryId != null
                                    && itemObject.objectUnit.unitId != null
                                    && itemObject.objectUnit.unitCategoryId.Trim().Length > 0
                                    && itemObject.objectUnit.unitCategoryId.Trim().Length > 0)
                                {
                                    unitId = itemObject.objectUnit.unitId.ToString();
                                    unitCategoryId = itemObject.objectUnit.unitCategoryId.ToString();
                                }

                                // Mivono objects never set energy fields, so both are written as
                                // empty strings. A true isReadable is written as the
                                // IsReadOnly.YES name.
                                insertBulkObjects += melvobexDeviceMappingLayer.DesignSaveBulkDeviceContainerObjectMapping(
                                                        itemObject.id,
                                                        itemObject.bacnetObjectClientId,
                                                        itemObject.objectClientId,
                                                        itemObject.deviceClientId,
                                                        itemContainers.clientId,
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        itemObject.instanceNumber.ToString(),
                                                        itemObject.objectName,
                                                        itemObject.objectModifiedName,
                                                        Utilities.GetBacnetObjectTypeByTypeId(int.Parse(itemObject.objectType)),
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        UserDetail.GetSiteId(),
                                                        UserDetail.GetCompanyId(),
                                                        itemObject.status,
                                                        UserDetail.GetUserId(),
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        Utilities.ConvertBoolenToInt(itemObject.isUsed),
                                                        unitCategoryId,
                                                        unitId,
                                                        conversionValue,
                                                        energyType,
                                                        Utilities.GetObejctControllerType(itemObject.objectControllerType.ToString()),
                                                        itemObject.minValue.ToString(),
                                                        itemObject.maxValue.ToString(),
                                                        itemObject.increment,
                                                        itemObject.decimalplace,
                                                        (itemObject.isReadable ? IsReadOnly.YES.ToString() : IsReadOnly.NO.ToString()).ToString(), objectIconId);

                                if (itemObject.aggregations != null)
                                {
                                    foreach (MappingAggregation itemAggregation in itemObject.aggregations)
                                    {
                                        // Mivono object aggregation rows pass 0 as the default
                                        // flag, where melvobex objects pass 1.
                                        if (itemAggregation.aggregationType > 0)
                                            insertBulkObjects += AggregationLayer.DesignBulkItemAggregation(itemObject.bacnetObjectClientId,
                                            itemContainers.clientId,
                                            itemObject.deviceClientId,
                                            ItemAggregation.OBJECT.ToString(),
                                            itemAggregation.aggregationType.ToString(),
                                            itemAggregation.matchValueWith.ToString(),
                                            itemAggregation.plusPercentage.ToString(),
                                            itemAggregation.minusPercentage.ToString(),
                                            itemAggregation.delayTimeSeconds.ToString(),
                                            itemAggregation.aggregationOperator.ToString(),
                                            itemAggregation.sequenceNumber.ToString(),
                                            itemObject.status,
                                            0,
                                            UserDetail.GetCompanyId(),
                                            UserDetail.GetSiteId(),
                                            UserDetail.GetUserId());
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MIVONO_OBJECT_MAPPING_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                        }
                    }
                }
                // Sent even when every object failed or the list was null, in which case the
                // statement string is empty.
                return await melvobexDeviceMappingLayer.SaveBulkQuery(insertBulkObjects);

            });
        }

        /// <summary>
        /// UpdateContainerAndTemplateObjectAndContainerAggregation
        /// </summary>
        public static Task<bool> UpdateContainerAndTemplateObjectAndContainerAggregation(string containerAndContainerTemplateObjectQuery)
        {
            // Expects a JSON string holding four statement strings and runs them in a fixed order:
            // containers, default container aggregations, template aggregations, then template
            // objects. Returns true only when all four calls finish without throwing. The row
            // counts are not checked, and statements that already ran stay applied if a later one
            // throws.
            return Task.Run(() =>
            {
                bool isload = false;
                try
                {
                    // A null argument makes DeserializeObject throw, and malformed JSON throws a
                    // reader exception; both end in false. The literal JSON "null" deserializes to
                    // null, so the next line throws and the result is also false.
                    var containerAndContaionerTemplateobjectQuery = JsonConvert.DeserializeObject<ContainerAndContianerTemplateObjectQuery>(containerAndContainerTemplateObjectQuery);
                    int containersQueryResult = ContainerLayer.SaveBulkContainer(containerAndContaionerTemplateobjectQuery.containersQuery);
                    int containersDefaultAggregationQueryResult = ContainerLayer.SaveBulkContainer(containerAndContaionerTemplateobjectQuery.containersDefaultAggregationQuery);
                    int templateAggregationQuery = ContainerLayer.SaveBulkContainer(containerAndContaionerTemplateobjectQuery.templateAggregationQuery);
                    int containerTemplateObjectQuery = TemplateObjectLayer.SaveBulkTemplateObjects(containerAndContaionerTemplateobjectQuery.containerTemplateObjectQuery);
                    isload = true;
                }
                catch (Exception ex)
                {
                    // Any failure in deserializing or in the four calls lands here and yields
                    // false, even when some statements have already run.
                    isload = false;
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_TEMPLATE_OBJECT_FAILED_SAVE_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
                return isload;
            });
        }


        /// <summary>
        /// GetStoreMelvobexMapping
        /// </summary>
        public static Task<System.Collections.ObjectModel.ObservableCollection<engineeringTool.Entities.TreeViewData>> GetStoreMelvobexMapping(MappingRoot mappingRoot, string deviceType, EngineeringToolView toolView)
        {
            // Builds the device tree for one device type on a thread-pool thread. It returns the
            // sorted top-level nodes, or null when the root or its device list is null or any step
            // throws. The save status on the view is reset only when a device list is present.
            return Task.Run(() =>
            {
                try
                {
                    System.Collections.ObjectModel.ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewDatas = new System.Collections.ObjectModel.ObservableCollection<engineeringTool.Entities.TreeViewData>();
                    if (mappingRoot != null)
                    {
                        if (mappingRoot.devices != null)
                        {
                            foreach (MappingDevice itemDevice in mappingRoot.devices)
                            {
                                // deviceType is compared as text. The container builders compare
                                // the same argument with the numeric enum value as text, so
                                // callers pass that form.
                                if (itemDevice.deviceType == deviceType)
                                {
                                    engineeringTool.Entities.TreeViewData parentNode = new engineeringTool.Entities.TreeViewData();
                                    parentNode.id = itemDevice.deviceClientId;
                                    parentNode.headerName = itemDevice.deviceName;
                                    // The displayed header combines the device name and IP address
                                    // through Utilities, while headerName keeps the plain device
                                    // name.
                                    parentNode.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader((int)CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE, itemDevice.deviceName, itemDevice.deviceIp);
                                    parentNode.types = CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString();
                                    parentNode.status = itemDevice.status;
                                    parentNode.isUsed = false;
                                    parentNode.parentNode = null;
                                    // Null device ids are passed as empty strings.
                                    // deviceIp.ToString() throws for a device with no IP, which
                                    // sends the whole call to the catch and makes it return null.
                                    parentNode.property = Utilities.SetCommanProperty(string.Empty, itemDevice.deviceClientId, string.Empty, string.Empty, itemDevice.deviceIp.ToString(), string.Empty, string.Empty, false, true, true, true, (int)CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE, string.Empty, string.Empty, true, itemDevice.id != null ? itemDevice.id : string.Empty, itemDevice.deviceClientId != null ? itemDevice.deviceClientId : string.Empty, string.Empty, string.Empty, itemDevice.id != null ? itemDevice.id : string.Empty);
                                    // Identical device rules are collapsed into one; the node gets
                                    // null when the device has no aggregations.
                                    parentNode.aggregations = FindDeviceAggregation(itemDevice.aggregations);
                                    // Containers are built before the device node is added, and
                                    // they get this node as their parent so their own lookups can
                                    // use its id.
                                    parentNode.childNodes = GetMappingContainers(itemDevice, mappingRoot, parentNode, deviceType);
                                    treeViewDatas.Add(parentNode);
                                    // Top-level templates are added straight into this node's
                                    // childNodes, after the already sorted containers. The
                                    // collection this call returns is the same one passed in and
                                    // is not used.
                                    GetMappingDeviceTemplates(treeViewDatas, itemDevice, mappingRoot, parentNode);
                                }
                            }
                            // Marks the mapping as saved on the view before the result is
                            // returned. The error path skips this, so the status stays as it was.
                            toolView.IsSave = false;
                            toolView.BindMappingStatusImage(MappingSave.SAVED);
                            return Utilities.SortTreeviewData(treeViewDatas);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
                // Reached on any exception, or when mappingRoot or its devices list is null.
                return null;
            });
        }


        /// <summary>
        /// GetMappingContainers
        /// </summary>
        public static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappingContainers(MappingDevice mappingDevice, MappingRoot mappingRoot, engineeringTool.Entities.TreeViewData parentNode, string deviceType)
        {
            // Returns the top-level containers linked to the device, each with its subcontainers,
            // templates and objects below it. On failure it returns what was built so far,
            // unsorted, because the sort comes after the loop.
            ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewDataCollection = new ObservableCollection<engineeringTool.Entities.TreeViewData>();
            try
            {
                // Containers are split once, by whether they have a parent id: top-level ones are
                // walked here, and the sub list is handed to the recursive builder. A null
                // containers list throws here, and the result is empty.
                List<MappingContainer> mappingContainers = mappingRoot.containers.Where(x => x.parentContainerId == null || x.parentContainerId.Trim(' ').Length == 0).ToList();
                List<MappingContainer> subContainers = mappingRoot.containers.Where(x => x.parentContainerId != null && x.parentContainerId.Trim().Length > 0).ToList();
                foreach (MappingContainer itemMappedContainers in mappingContainers)
                {
                    // A container is shown under a device only if one of its device entries has
                    // the device node's id as clientId. A container with a null device list throws
                    // and ends the loop early.
                    if (itemMappedContainers.devices.Where(x => x.clientId == parentNode.id).Any())
                    {
                        engineeringTool.Entities.TreeViewData childNode = new engineeringTool.Entities.TreeViewData();
                        childNode.id = itemMappedContainers.containerClientId;
                        childNode.headerName = itemMappedContainers.name;
                        childNode.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(itemMappedContainers.containerType, itemMappedContainers.name);
                        childNode.types = itemMappedContainers.containerType;
                        childNode.status = itemMappedContainers.status;
                        childNode.isUsed = false;
                        childNode.parentNode = parentNode;
                        // Fallbacks: a missing server id becomes the container client id, a
                        // missing template client id becomes empty, and a missing template id
                        // becomes the template client id.
                        childNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, itemMappedContainers.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(itemMappedContainers.containerType), string.Empty, string.Empty, true, itemMappedContainers.id != null ? itemMappedContainers.id : itemMappedContainers.containerClientId, itemMappedContainers.containerClientId != null ? itemMappedContainers.containerClientId : itemMappedContainers.containerClientId, itemMappedContainers.templateClientId != null ? itemMappedContainers.templateClientId : string.Empty, itemMappedContainers.templateId != null ? itemMappedContainers.templateId : itemMappedContainers.templateClientId);
                        // Top-level containers filter their aggregations to this device.
                        childNode.aggregations = FindAggregation(itemMappedContainers.aggregations, mappingDevice);
                        // Subcontainers are resolved from the prebuilt sub list, with this node as
                        // the parent; the recursion continues through GetMappedSubContainers.
                        childNode.childNodes = GetMappedSubContainers(mappingDevice, mappingRoot, subContainers, childNode, deviceType);
                        treeViewDataCollection.Add(childNode);
                        // Templates nested under this container are added to the container node's
                        // own childNodes, not to the collection passed in.
                        GetMappingContainerTemplates(treeViewDataCollection, itemMappedContainers, mappingDevice, mappingRoot, childNode);
                        // The device type selects which object list is shown, mivono or melvobex.
                        // Any other type gets no object nodes.
                        if (deviceType == ((int)CustomEnumOFTreeView.MIVONO).ToString())
                        {
                            GetMappingContainerObjects(treeViewDataCollection, mappingDevice, itemMappedContainers, mappingRoot.mivonoObjects, childNode);
                        }
                        if (deviceType == ((int)CustomEnumOFTreeView.MELVOBEX).ToString())
                        {
                            GetMappingContainerObjects(treeViewDataCollection, mappingDevice, itemMappedContainers, mappingRoot.melvobexObjects, childNode);
                        }
                    }
                }
                // Sorting happens once, after every container has been added, and replaces the
                // local collection with the sorted result.
                treeViewDataCollection = Utilities.SortTreeviewData(treeViewDataCollection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return treeViewDataCollection;

        }

        /// <summary>
        /// GetMappedSubContainers
        /// </summary>
        private static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappedSubContainers(MappingDevice mappingDevice, MappingRoot mappingRoot, List<MappingContainer> mappingContainers, engineeringTool.Entities.TreeViewData parentNode, string deviceType)
        {
            // Recursive step: finds the subcontainers of parentNode that hold this device, builds
            // each one with its own children, and returns them sorted. Recursion stops at a node
            // with no matching subcontainers.
            ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewDataCollection = new ObservableCollection<engineeringTool.Entities.TreeViewData>();
            try
            {
                // A subcontainer matches when its parent id equals either the parent node's server
                // id or its client id, so children stored with either form of reference are found.
                // A parent node without a property object throws, and this level returns empty.
                List<MappingContainer> subcontainers = mappingContainers.Where(x => x.parentContainerId != null && x.parentContainerId.Trim().Length > 0 && (x.parentContainerId == parentNode.property.serverId || x.parentContainerId == parentNode.id)).ToList();

                foreach (MappingContainer itemContainer in subcontainers)
                {
                    // Subcontainers not linked to this device are skipped, even when they sit
                    // under a matching parent.
                    if (itemContainer.devices.Where(x => x.clientId == mappingDevice.deviceClientId).Any())
                    {
                        engineeringTool.Entities.TreeViewData childNode = new engineeringTool.Entities.TreeViewData();
                        childNode.id = itemContainer.containerClientId;
                        childNode.headerName = itemContainer.name;
                        childNode.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(itemContainer.containerType, itemContainer.name);
                        childNode.types = itemContainer.containerType;
                        childNode.status = itemContainer.status;
                        childNode.isUsed = false;
                        childNode.parentNode = parentNode;
                        childNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, itemContainer.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(itemContainer.containerType), string.Empty, string.Empty, true, itemContainer.id != null ? itemContainer.id : itemContainer.containerClientId, itemContainer.containerClientId != null ? itemContainer.containerClientId : itemContainer.containerClientId, itemContainer.templateClientId != null ? itemContainer.templateClientId : string.Empty, itemContainer.templateId != null ? itemContainer.templateId : itemContainer.templateClientId);
                        childNode.aggregations = FindAggregation(itemContainer.aggregations, mappingDevice);
                        // The full sub list is passed down on every call, and each level filters
                        // it by its own parent.
                        childNode.childNodes = GetMappedSubContainers(mappingDevice, mappingRoot, mappingContainers, childNode, deviceType);
                        treeViewDataCollection.Add(childNode);
                        GetMappingContainerTemplates(treeViewDataCollection, itemContainer, mappingDevice, mappingRoot, childNode);
                        if (deviceType == ((int)CustomEnumOFTreeView.MIVONO).ToString())
                        {
                            GetMappingContainerObjects(treeViewDataCollection, mappingDevice, itemContainer, mappingRoot.mivonoObjects, childNode);
                        }
                        if (deviceType == ((int)CustomEnumOFTreeView.MELVOBEX).ToString())
                        {
                            GetMappingContainerObjects(treeViewDataCollection, mappingDevice, itemContainer, mappingRoot.melvobexObjects, childNode);
                        }
                    }
                }
                treeViewDataCollection = Utilities.SortTreeviewData(treeViewDataCollection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SUBCONTAINER_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return treeViewDataCollection;
        }

        /// <summary>
        /// GetMappingDeviceTemplates
        /// </summary>
        public static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappingDeviceTemplates(ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewDatas, MappingDevice mappingDevice, MappingRoot mappingRoot, engineeringTool.Entities.TreeViewData parentNode)
        {
            // Attaches the device's top-level template containers directly to the device node's
            // childNodes. Only device entries with an empty parent id qualify. The collection
            // passed in is returned unchanged, and a null templateContainers list is logged and
            // adds nothing.
            try
            {
                foreach (MappingTemplateContainer itemTemplateContainer in mappingRoot.templateContainers)
                {
                    // A template container can be top-level for one device and nested for another,
                    // so both the device and an empty parent id on that device's own entry are
                    // checked.
                    if (itemTemplateContainer.devices.Where(x => x.clientId == mappingDevice.deviceClientId && string.IsNullOrEmpty(x.parentContainerId)).Any())
                    {
                        engineeringTool.Entities.TreeViewData childNode = new engineeringTool.Entities.TreeViewData();
                        childNode.id = itemTemplateContainer.containerClientId;
                        childNode.headerName = itemTemplateContainer.name;
                        childNode.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(itemTemplateContainer.containerType, itemTemplateContainer.name);
                        childNode.types = itemTemplateContainer.containerType;
                        childNode.status = itemTemplateContainer.status;
                        childNode.isUsed = false;
                        childNode.parentNode = parentNode;
                        // Every id slot after the server id is filled from the container client
                        // id, so the template ids on a template node point to the node itself.
                        childNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, itemTemplateContainer.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(itemTemplateContainer.containerType), string.Empty, string.Empty, true, itemTemplateContainer.id != null ? itemTemplateContainer.id : itemTemplateContainer.containerClientId, itemTemplateContainer.containerClientId != null ? itemTemplateContainer.containerClientId : itemTemplateContainer.containerClientId, itemTemplateContainer.containerClientId != null ? itemTemplateContainer.containerClientId : itemTemplateContainer.containerClientId, itemTemplateContainer.containerClientId != null ? itemTemplateContainer.containerClientId : itemTemplateContainer.containerClientId);
                        // Template aggregations are not filtered by device, unlike FindAggregation
                        // for regular containers: every device sees the same rules.
                        childNode.aggregations = FindTemplateAggregation(itemTemplateContainer.aggregations);
                        childNode.childNodes = GetMappingTemplateObjects(mappingDevice, itemTemplateContainer, itemTemplateContainer.templateObjects, childNode);
                        parentNode.childNodes.Add(childNode);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DEVICE_TEMPLATE_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return treeViewDatas;
        }

        /// <summary>
        /// GetMappingContainerTemplates
        /// </summary>
        public static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappingContainerTemplates(ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewDatas, MappingContainer mappingContainer, MappingDevice mappingDevice, MappingRoot mappingRoot, engineeringTool.Entities.TreeViewData parentNode)
        {
            // Adds the template containers that are nested under a specific container node for
            // this device, again straight into that node's childNodes.
            try
            {
                // Takes the parent's server id only when the property exists and the id is
                // non-blank; otherwise it is empty. Example: a server id of "  " becomes "". An
                // empty value never matches, because entries with an empty parent id are excluded
                // in the test below.
                string parentMongoId = (parentNode.property != null ? parentNode.property.serverId != null ? parentNode.property.serverId : string.Empty : string.Empty).Trim(' ').Length > 0 ? parentNode.property.serverId : string.Empty;
                string parentClientId = parentNode.id;
                foreach (MappingTemplateContainer itemTemplateContainer in mappingRoot.templateContainers)
                {
                    // A template container qualifies when this device's entry names the parent by
                    // either its server id or its client id.
                    if (itemTemplateContainer.devices.Where(x => x.clientId == mappingDevice.deviceClientId && x.parentContainerId != null && x.parentContainerId.Length > 0 && (x.parentContainerId == parentMongoId || x.parentContainerId == parentClientId)).Any())
                    {
                        engineeringTool.Entities.TreeViewData childNode = new engineeringTool.Entities.TreeViewData();
                        childNode.id = itemTemplateContainer.containerClientId;
                        childNode.headerName = itemTemplateContainer.name;
                        childNode.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(itemTemplateContainer.containerType, itemTemplateContainer.name);
                        childNode.types = itemTemplateContainer.containerType;
                        childNode.status = itemTemplateContainer.status;
                        childNode.isUsed = false;
                        childNode.parentNode = parentNode;
                        childNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, itemTemplateContainer.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(itemTemplateContainer.containerType), string.Empty, string.Empty, true, itemTemplateContainer.id != null ? itemTemplateContainer.id : itemTemplateContainer.containerClientId, itemTemplateContainer.containerClientId != null ? itemTemplateContainer.containerClientId : itemTemplateContainer.containerClientId, itemTemplateContainer.containerClientId != null ? itemTemplateContainer.containerClientId : string.Empty, itemTemplateContainer.id != null ? itemTemplateContainer.id : itemTemplateContainer.containerClientId);
                        childNode.aggregations = FindTemplateAggregation(itemTemplateContainer.aggregations);
                        childNode.childNodes = GetMappingTemplateObjects(mappingDevice, itemTemplateContainer, itemTemplateContainer.templateObjects, childNode);
                        parentNode.childNodes.Add(childNode);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_TEMPLATE_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return treeViewDatas;
        }


        /// <summary>
        /// GetMappingTemplateObjects
        /// </summary>
        private static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappingTemplateObjects(MappingDevice mappingDevice, MappingTemplateContainer mappingTemplate, List<MappingTemplateObject> templateObjects, engineeringTool.Entities.TreeViewData parentNode)
        {
            // Builds one object node per template object, with the device's address and the
            // template container's ids, and returns them sorted. On an exception it returns the
            // nodes built so far, unsorted.
            ObservableCollection<engineeringTool.Entities.TreeViewData> templateObjectTreeViewDataCollection = new ObservableCollection<engineeringTool.Entities.TreeViewData>();
            try
            {
                if (templateObjects != null)
                {
                    foreach (MappingTemplateObject itemTemplateObject in templateObjects)
                    {
                        // Template objects get fixed display settings: empty decimal place and
                        // increment, not readable, min and max 0, and the DEFAULT controller type.
                        // A null objectName or objectModifiedName throws on ToString.
                        ObjectProperty objectProperty = Utilities.SetObjectProperty(itemTemplateObject.instanceNumber.ToString(),
                                                  itemTemplateObject.objectName.ToString(),
                                                  itemTemplateObject.objectModifiedName.ToString(),
                                                  string.Empty,
                                                  string.Empty,
                                                  string.Empty,
                                                  string.Empty,
                                                  Utilities.GetBacnetObjectTypeByTypeId(int.Parse(itemTemplateObject.objectType)),
                                                  string.Empty, Utilities.GetServerId(), "", "", false, 0, 0, (int)ObjectControllerType.DEFAULT);
                        // The device port is passed twice, once as is and once as text, and the
                        // template container client id fills both template slots.
                        Property property = Utilities.SetCommanProperty(
                                                   itemTemplateObject.bacnetObjectClientId,
                                                   mappingDevice.deviceClientId,
                                                   mappingTemplate.containerClientId,
                                                   itemTemplateObject.instanceNumber.ToString(),
                                                   mappingDevice.deviceIp, mappingDevice.devicePort,
                                                   mappingDevice.devicePort.ToString(),
                                                   false,
                                                   true,
                                                   true,
                                                   true,
                                                   (int)CustomEnumOfMelvobexMapping.OBJECTS,
                                                   string.Empty,
                                                   string.Empty,
                                                   true,
                                                   itemTemplateObject.id != null ? itemTemplateObject.id : string.Empty,
                                                   itemTemplateObject.objectClientId != null ? itemTemplateObject.objectClientId : string.Empty,
                                                   mappingTemplate.containerClientId,
                                                   mappingTemplate.containerClientId,
                                                   itemTemplateObject.bacnetObjectClientId != null ? itemTemplateObject.bacnetObjectClientId : string.Empty);

                        engineeringTool.Entities.TreeViewData treeViewDataItem = new engineeringTool.Entities.TreeViewData();
                        treeViewDataItem.id = itemTemplateObject.bacnetObjectClientId;
                        treeViewDataItem.headerName = itemTemplateObject.objectName;
                        treeViewDataItem.modifiedHeaderName = itemTemplateObject.objectModifiedName;
                        treeViewDataItem.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                        treeViewDataItem.property = property;
                        treeViewDataItem.objectProperty = objectProperty;
                        treeViewDataItem.aggregations = FindObjectAggregation(itemTemplateObject.aggregations);
                        treeViewDataItem.status = itemTemplateObject.status;
                        treeViewDataItem.parentNode = parentNode;
                        treeViewDataItem.isUsed = false;
                        // These helpers return null when the energy type or unit ids are blank, so
                        // nodes without a valid conversion or unit carry null.
                        treeViewDataItem.energyUnitRateConversion = FindEnergyUnitRateConversion(itemTemplateObject.energyUnitRateConversion);
                        treeViewDataItem.objectUnit = FindObjectUnit(itemTemplateObject.objectUnit);
                        templateObjectTreeViewDataCollection.Add(treeViewDataItem);
                    }
                }
                templateObjectTreeViewDataCollection = Utilities.SortTreeviewData(templateObjectTreeViewDataCollection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.TEMPLATE_OBJECT_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return templateObjectTreeViewDataCollection;
        }

        /// <summary>
        /// GetMappingContainerObjects
        /// </summary>
        private static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappingContainerObjects(ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewData, MappingDevice mappingDevice, MappingContainer mappingContainer, List<MappingMelvobexObject> mappingMelvobexObjects, engineeringTool.Entities.TreeViewData parentNode)
        {
            // Adds this device's Melvobex objects that belong to parentNode's container into
            // parentNode.childNodes. The sorted collection is only returned, and the callers in
            // this class do not use it.
            try
            {
                if (mappingMelvobexObjects != null)
                {
                    foreach (MappingMelvobexObject itemObject in mappingMelvobexObjects)
                    {
                        if (itemObject.deviceClientId == mappingDevice.deviceClientId)
                        {
                            // Container membership is tested against the container node's client
                            // id only; a container stored by server id alone does not match.
                            if (itemObject.containers != null
                                    && itemObject.containers.Where(x => x.clientId == parentNode.id).Any())
                            {
                                ObjectProperty objectProperty = Utilities.SetObjectProperty(itemObject.instanceNumber.ToString(),
                                                        itemObject.objectName.ToString(),
                                                        itemObject.objectModifiedName.ToString(),
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        Utilities.GetBacnetObjectTypeByTypeId(int.Parse(itemObject.objectType)),
                                                        string.Empty, Utilities.GetServerId(), "", "", false, 0, 0, (int)ObjectControllerType.DEFAULT);
                                // Unlike template objects, the template slots here come from the
                                // owning container's templateId and templateClientId.
                                Property property = Utilities.SetCommanProperty(
                                                       itemObject.bacnetObjectClientId,
                                                       mappingDevice.deviceClientId,
                                                       mappingContainer.containerClientId,
                                                       itemObject.instanceNumber.ToString(),
                                                       mappingDevice.deviceIp, mappingDevice.devicePort,
                                                       mappingDevice.devicePort.ToString(),
                                                       false,
                                                       true,
                                                       true,
                                                       true,
                                                       (int)CustomEnumOfMelvobexMapping.OBJECTS,
                                                       string.Empty,
                                                       string.Empty,
                                                       true,
                                                       itemObject.id != null ? itemObject.id : string.Empty,
                                                       itemObject.objectClientId != null ? itemObject.objectClientId : string.Empty,
                                                       mappingContainer.templateId,
                                                       mappingContainer.templateClientId,
                                                       itemObject.bacnetObjectClientId != null ? itemObject.bacnetObjectClientId : string.Empty);

                                engineeringTool.Entities.TreeViewData treeViewDataItem = new engineeringTool.Entities.TreeViewData();
                                treeViewDataItem.id = itemObject.bacnetObjectClientId;
                                treeViewDataItem.headerName = itemObject.objectName;
                                treeViewDataItem.modifiedHeaderName = itemObject.objectModifiedName;
                                treeViewDataItem.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                                treeViewDataItem.property = property;
                                treeViewDataItem.objectProperty = objectProperty;
                                treeViewDataItem.aggregations = FindObjectAggregation(itemObject.aggregations);
                                treeViewDataItem.status = itemObject.status;
                                treeViewDataItem.parentNode = parentNode;
                                // Melvobex object nodes keep their stored isUsed flag, whereas
                                // mivono nodes at 1164 always start unused.
                                treeViewDataItem.isUsed = itemObject.isUsed;
                                treeViewDataItem.energyUnitRateConversion = FindEnergyUnitRateConversion(itemObject.energyUnitRateConversion);
                                treeViewDataItem.objectUnit = FindObjectUnit(itemObject.objectUnit);
                                parentNode.childNodes.Add(treeViewDataItem);

                            }
                        }
                    }
                }
                treeViewData = Utilities.SortTreeviewData(treeViewData);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_OBJECT_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                // Logs the full exception text, including the stack trace, where most methods here
                // log only the message.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.ToString());
            }
            return treeViewData;
        }

        /// <summary>
        /// GetMappingContainerObjects
        /// </summary>
        private static ObservableCollection<engineeringTool.Entities.TreeViewData> GetMappingContainerObjects(ObservableCollection<engineeringTool.Entities.TreeViewData> treeViewData, MappingDevice mappingDevice, MappingContainer mappingContainer, List<MappingMivonoObject> mappingMelvobexObjects, engineeringTool.Entities.TreeViewData parentNode)
        {
            // Mivono counterpart of the method above. It differs in the display settings it
            // passes, sets no energy conversion, passes the icon through, and starts every node as
            // unused.
            try
            {
                if (mappingMelvobexObjects != null)
                {
                    foreach (MappingMivonoObject itemObject in mappingMelvobexObjects)
                    {
                        if (itemObject.deviceClientId == mappingDevice.deviceClientId)
                        {
                            if (itemObject.containers != null
                                    && itemObject.containers.Where(x => x.clientId == parentNode.id).Any())
                            {
                                // Null decimal place or increment becomes an empty string;
                                // readable, max and min are copied as stored. The controller type
                                // is still written as DEFAULT.
                                ObjectProperty objectProperty = Utilities.SetObjectProperty(itemObject.instanceNumber.ToString(),
                                                        itemObject.objectName.ToString(),
                                                        itemObject.objectModifiedName.ToString(),
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        string.Empty,
                                                        Utilities.GetBacnetObjectTypeByTypeId(int.Parse(itemObject.objectType)),
                                                        string.Empty,
                                                        Utilities.GetServerId(),
                                                        itemObject.decimalplace != null ? itemObject.decimalplace : string.Empty,
                                                        itemObject.increment != null ? itemObject.increment : string.Empty,
                                                        itemObject.isReadable,
                                                        itemObject.maxValue,
                                                        itemObject.minValue,
                                                        (int)ObjectControllerType.DEFAULT);

                                Property property = Utilities.SetCommanProperty(
                                                       itemObject.bacnetObjectClientId,
                                                       mappingDevice.deviceClientId,
                                                       mappingContainer.containerClientId,
                                                       itemObject.instanceNumber.ToString(),
                                                       mappingDevice.deviceIp, mappingDevice.devicePort,
                                                       mappingDevice.devicePort.ToString(),
                                                       false,
                                                       true,
                                                       true,
                                                       true,
                                                       (int)CustomEnumOfMelvobexMapping.OBJECTS,
                                                       string.Empty,
                                                       string.Empty,
                                                       true,
                                                       itemObject.id != null ? itemObject.id : string.Empty,
                                                       itemObject.objectClientId != null ? itemObject.objectClientId : string.Empty,
                                                       mappingContainer.templateId,
                                                       mappingContainer.templateClientId,
                                                       itemObject.bacnetObjectClientId != null ? itemObject.bacnetObjectClientId : string.Empty);

                                engineeringTool.Entities.TreeViewData treeViewDataItem = new engineeringTool.Entities.TreeViewData();
                                treeViewDataItem.id = itemObject.bacnetObjectClientId;
                                treeViewDataItem.headerName = itemObject.objectName;
                                treeViewDataItem.modifiedHeaderName = itemObject.objectModifiedName;
                                treeViewDataItem.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                                treeViewDataItem.property = property;
                                treeViewDataItem.objectProperty = objectProperty;
                                treeViewDataItem.aggregations = FindObjectAggregation(itemObject.aggregations);
                                treeViewDataItem.status = itemObject.status;
                                treeViewDataItem.parentNode = parentNode;
                                treeViewDataItem.isUsed = false;
                                treeViewDataItem.objectUnit = FindObjectUnit(itemObject.objectUnit);
                                treeViewDataItem.objectIcon = itemObject.objectIcon;
                                parentNode.childNodes.Add(treeViewDataItem);

                            }
                        }
                    }
                }
                treeViewData = Utilities.SortTreeviewData(treeViewData);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.CONTAINER_OBJECT_MAPPING_FAILED_GET_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.ToString());
            }
            return treeViewData;
        }

        /// <summary>
        /// FindDeviceAggregation
        /// </summary>
        public static List<engineeringTool.Entities.Aggregations> FindDeviceAggregation(List<MappingAggregation> mappedAggregations)
        {
            // Returns null, not an empty list, for null or empty input and on any exception. Rules
            // that agree on all seven rule fields are collapsed and the first is kept. Example:
            // two rules with the same values but different devices give one entry, because the
            // device is not part of the key.
            if (mappedAggregations != null && mappedAggregations.Count > 0)
            {
                try
                {
                    List<engineeringTool.Entities.Aggregations> aggregations = new List<engineeringTool.Entities.Aggregations>();
                    if (aggregations != null)
                    {
                        var distinctIds = mappedAggregations.GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());
                        foreach (MappingAggregation item in distinctIds)
                        {
                            // Copies the seven rule fields into the entity type; the device
                            // reference is dropped.
                            engineeringTool.Entities.Aggregations objAggregation = BindAggregation(item);
                            if (objAggregation != null)
                            {
                                aggregations.Add(objAggregation);
                            }
                        }
                        return aggregations;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_DEVICE_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// FindAggregation
        /// </summary>
        public static List<engineeringTool.Entities.Aggregations> FindAggregation(List<MappingAggregation> mappingAggregations, MappingDevice device)
        {
            // Rules are filtered to this device before identical rules are collapsed, so a rule
            // shared by several devices is kept for each of them. Unlike its
            // siblings, this method never returns null: null or empty input yields an empty list.
            List<engineeringTool.Entities.Aggregations> exitingAggregation = new List<engineeringTool.Entities.Aggregations>();
            if (mappingAggregations != null && mappingAggregations.Count > 0)
            {
                var distinctIds = mappingAggregations.Where(o => o.devices != null && o.devices.deviceClientId == device.deviceClientId).GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());
                foreach (MappingAggregation item in distinctIds)
                {
                    try
                    {
                        if (item.devices != null && item.devices.deviceClientId == device.deviceClientId)
                        {
                            exitingAggregation.Add(new engineeringTool.Entities.Aggregations()
                            {
                                aggregationOperator = item.aggregationOperator,
                                aggregationType = item.aggregationType,
                                delayTime = item.delayTimeSeconds,
                                sequenceNumber = item.sequenceNumber,
                                matchValueWith = item.matchValueWith,
                                minusPercentage = item.minusPercentage,
                                plusPercentage = item.plusPercentage
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the detail log line is written here, without the printable message
                        // the other methods add.
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }

                }
            }
            return exitingAggregation;
        }

        /// <summary>
        /// FindObjectAggregation
        /// </summary>
        public static List<engineeringTool.Entities.Aggregations> FindObjectAggregation(List<MappingAggregation> mappingAggregations)
        {
            // Same collapse as FindDeviceAggregation, used for object nodes. Null or empty input
            // gives null, and so does an exception.
            if (mappingAggregations != null && mappingAggregations.Count > 0)
            {
                try
                {
                    List<engineeringTool.Entities.Aggregations> aggregations = new List<engineeringTool.Entities.Aggregations>();
                    if (aggregations != null)
                    {
                        var distinctIds = mappingAggregations.GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());
                        foreach (MappingAggregation item in distinctIds)
                        {
                            engineeringTool.Entities.Aggregations objAggregation = BindAggregation(item);
                            if (objAggregation != null)
                            {
                                aggregations.Add(objAggregation);
                            }
                        }
                        return aggregations;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_OBJECT_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// FindTemplateAggregation
        /// </summary>
        public static List<engineeringTool.Entities.Aggregations> FindTemplateAggregation(List<MappingAggregation> mappingAggregations)
        {
            // Same collapse again, used for template containers. It has its own log message but
            // the same null results.
            if (mappingAggregations != null && mappingAggregations.Count > 0)
            {
                try
                {
                    List<engineeringTool.Entities.Aggregations> aggregations = new List<engineeringTool.Entities.Aggregations>();
                    if (aggregations != null)
                    {
                        var distinctIds = mappingAggregations.GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());
                        foreach (MappingAggregation item in distinctIds)
                        {
                            engineeringTool.Entities.Aggregations objAggregation = BindAggregation(item);
                            if (objAggregation != null)
                            {
                                aggregations.Add(objAggregation);
                            }
                        }
                        return aggregations;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_TEMPLATE_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// FindEnergyUnitRateConversion
        /// </summary>
        public static EnergyUnitRateConversion FindEnergyUnitRateConversion(MappingEnergyUnitRateConversion mappingEnergyUnitRate)
        {
            // Returns null unless the energy type is non-blank after trimming spaces.
            // conversionValue is copied as is, so a stored 0 still produces an object, whereas the
            // store methods drop energy values that are not above 0.
            if (mappingEnergyUnitRate != null && mappingEnergyUnitRate.energyType != null && mappingEnergyUnitRate.energyType.Trim(' ').Length > 0)
            {
                try
                {
                    EnergyUnitRateConversion exitingAggregation = new EnergyUnitRateConversion();
                    if (exitingAggregation != null)
                    {
                        exitingAggregation.conversionValue = mappingEnergyUnitRate.conversionValue;
                        exitingAggregation.energyType = mappingEnergyUnitRate.energyType;
                    }
                    return exitingAggregation;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_ENRGY_UNIT_RATE_FAILED, PrintLogs.YES.ToString()); 
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// BindAggregation
        /// </summary>
        private static engineeringTool.Entities.Aggregations BindAggregation(MappingAggregation mappedAggregation)
        {
            // Maps the mapping rule to the entity type. delayTimeSeconds becomes delayTime, and
            // the device reference is not carried over. This private overload takes a
            // MappingAggregation, while the public one further down takes a DataRow.
            engineeringTool.Entities.Aggregations aggregation = new engineeringTool.Entities.Aggregations();
            if (aggregation != null)
            {
                aggregation.aggregationOperator = mappedAggregation.aggregationOperator;
                aggregation.aggregationType = mappedAggregation.aggregationType;
                aggregation.delayTime = mappedAggregation.delayTimeSeconds;
                aggregation.sequenceNumber = mappedAggregation.sequenceNumber;
                aggregation.matchValueWith = mappedAggregation.matchValueWith;
                aggregation.minusPercentage = mappedAggregation.minusPercentage;
                aggregation.plusPercentage = mappedAggregation.plusPercentage;
                return aggregation;
            }
            return null;
        }

        /// <summary>
        /// FindObjectUnit
        /// </summary>
        public static ObjectUnit FindObjectUnit(MappingObjectUnit mappedObjectUnit)
        {

            // Returns an ObjectUnit only when both ids are present and non-blank after trimming
            // spaces; otherwise null. This is where the empty MappingObjectUnit made by
            // SetObjectUnit becomes null on the tree node.
            if (mappedObjectUnit != null && mappedObjectUnit.unitCategoryId != null && mappedObjectUnit.unitId != null && mappedObjectUnit.unitCategoryId.Trim(' ').Length > 0 && mappedObjectUnit.unitId.Trim(' ').Length > 0)
            {
                try
                {
                    ObjectUnit objectUnit = new ObjectUnit();
                    if (objectUnit != null)
                    {
                        objectUnit.unitCategoryId = mappedObjectUnit.unitCategoryId;
                        objectUnit.unitId = mappedObjectUnit.unitId;
                    }
                    return objectUnit;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_OBJECT_UNIT_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }



        #region "Mapping Process"


        /// <summary>
        /// DesignMappingInDevicesTree
        /// </summary>
        public static MappingRoot DesignMappingInDevicesTree(EngineeringToolView engineeringToolView)
        {
            // Rebuilds the whole MappingRoot for the current site. The shared tables are read once
            // and then handed to the device, container and template builders. If any step throws,
            // the root is returned with the fields filled before the failure and the rest left
            // unset.
            MappingRoot mappingRoot = new MappingRoot();
            try
            {
                // This site-wide aggregation table feeds devices, containers and templates; the
                // Melvobex and Mivono object builders each load their own copy.
                DataTable dataTableItemAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
                // The per-container and per-subcontainer tables hold only rows in MAPPED status.
                // The group tables below are filtered by site only, and they decide which
                // containers get built.
                DataTable dataTableDeviceResult = melvobexDeviceMappingLayer.GetMelvobexDeviceContainerMappingByDeviceIdAndSiteIdAndStatus(UserDetail.GetSiteId(), (int)ItemAggregationStatus.MAPPED);
                DataTable dataTableSubcontainerResult = melvobexDeviceMappingLayer.GetMelvobexDeviceSubContainerMappingByDeviceIdAndSiteIdAndStatus(UserDetail.GetSiteId(), (int)ItemAggregationStatus.MAPPED);
                DataTable dataTableGroupcontainerResult = melvobexDeviceMappingLayer.GetMelvobexDeviceContainerMappingGroupBySiteId(UserDetail.GetSiteId());
                DataTable dataTableGroupSubcontainerResult = melvobexDeviceMappingLayer.GetMelvobexDeviceSubContainerMappingGroupBySiteId(UserDetail.GetSiteId());
                // A new request id is generated on every call, so two rebuilds of the same data
                // carry different ids.
                mappingRoot.requestHeader = new MappingRequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
                mappingRoot.siteId = UserDetail.GetSiteId();
                mappingRoot.description = engineeringToolView.description;
                mappingRoot.title = engineeringToolView.title;
                mappingRoot.bacnetDevices = BACnetTreeProcess.DesignBacnetDeviceMapping(engineeringToolView.observableCollectionBACnetTree);
                mappingRoot.devices = DesignDeviceMapping(engineeringToolView, dataTableItemAggregation);
                mappingRoot.containers = DesignContainerMapping(engineeringToolView, dataTableItemAggregation, dataTableDeviceResult, dataTableSubcontainerResult, dataTableGroupcontainerResult, dataTableGroupSubcontainerResult);
                // Template containers come from the same four tables. They are told apart from
                // regular containers only by the TEMPLATE_CONTAINER container type.
                mappingRoot.templateContainers = DesignTemplateContainerMapping(engineeringToolView, dataTableItemAggregation, dataTableDeviceResult, dataTableSubcontainerResult, dataTableGroupcontainerResult, dataTableGroupSubcontainerResult);
                mappingRoot.melvobexObjects = DesignMappingMelvobexObjects(engineeringToolView);
                mappingRoot.mivonoObjects = DesignMappingMivonoObjects(engineeringToolView);
                // Trend devices are filled only by this overload; the two-argument overload leaves
                // trendDevices unset.
                mappingRoot.trendDevices = TrendTreeProcess.DesignTrendDeviceMapping(engineeringToolView.observableCollectionBACnetTree);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingRoot;
        }


        /// <summary>
        /// DesignMappingInDevicesTree
        /// </summary>
        public static MappingRoot DesignMappingInDevicesTree(EngineeringToolView engineeringToolView, string deviceId)
        {
            // Builds the same root as the single-argument overload, except for trendDevices. The
            // deviceId argument does not narrow what is read.
            MappingRoot mappingRoot = new MappingRoot();
            try
            {
                DataTable dataTableItemAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
                DataTable dataTableDeviceResult = melvobexDeviceMappingLayer.GetMelvobexDeviceContainerMappingByDeviceIdAndSiteIdAndStatus(UserDetail.GetSiteId(), (int)ItemAggregationStatus.MAPPED);
                DataTable dataTableSubcontainerResult = melvobexDeviceMappingLayer.GetMelvobexDeviceSubContainerMappingByDeviceIdAndSiteIdAndStatus(UserDetail.GetSiteId(), (int)ItemAggregationStatus.MAPPED);
                DataTable dataTableGroupcontainerResult = melvobexDeviceMappingLayer.GetMelvobexDeviceContainerMappingGroupBySiteId(UserDetail.GetSiteId());
                DataTable dataTableGroupSubcontainerResult = melvobexDeviceMappingLayer.GetMelvobexDeviceSubContainerMappingGroupBySiteId(UserDetail.GetSiteId());
                mappingRoot.requestHeader = new MappingRequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
                mappingRoot.siteId = UserDetail.GetSiteId();
                mappingRoot.description = engineeringToolView.description;
                mappingRoot.title = engineeringToolView.title;
                mappingRoot.bacnetDevices = BACnetTreeProcess.DesignBacnetDeviceMapping(engineeringToolView.observableCollectionBACnetTree);
                mappingRoot.devices = DesignDeviceMapping(engineeringToolView, dataTableItemAggregation);
                mappingRoot.containers = DesignContainerMapping(engineeringToolView, dataTableItemAggregation, dataTableDeviceResult, dataTableSubcontainerResult, dataTableGroupcontainerResult, dataTableGroupSubcontainerResult);
                mappingRoot.templateContainers = DesignTemplateContainerMapping(engineeringToolView, dataTableItemAggregation, dataTableDeviceResult, dataTableSubcontainerResult, dataTableGroupcontainerResult, dataTableGroupSubcontainerResult);
                mappingRoot.melvobexObjects = DesignMappingMelvobexObjects(engineeringToolView);
                mappingRoot.mivonoObjects = DesignMappingMivonoObjects(engineeringToolView);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingRoot;
        }

        /// <summary>
        /// DesignDeviceMapping
        /// </summary>
        public static List<MappingDevice> DesignDeviceMapping(EngineeringToolView engineeringToolView, DataTable dtAggregation)
        {
            // Builds one MappingDevice per MAPPED device row for the site. A null table gives an
            // empty list, and any exception discards the partial list and returns null.
            try
            {
                List<MappingDevice> devices = new List<MappingDevice>();
                DataTable dtResult = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingBySiteIdAndStatus(UserDetail.GetSiteId(), (int)ItemAggregationStatus.MAPPED);
                if (dtResult != null)
                {
                    foreach (DataRow item in dtResult.Rows)
                    {
                        MappingDevice mappingDevice = new MappingDevice();
                        // Device rules are matched on the row's sentinellClientId value and the
                        // DEVICE item type; the mapped id is stored on each rule's device
                        // reference.
                        var aggregations = BindDeviceAggregationDataDeviceId(dtAggregation, item["sentinellClientId"].ToString(), item["mappedId"].ToString(), ItemAggregation.DEVICE.ToString());
                        mappingDevice.id = item["mappedId"].ToString();
                        mappingDevice.deviceClientId = item["sentinellClientId"].ToString();
                        mappingDevice.deviceName = item["deviceName"].ToString();
                        mappingDevice.macId = item["macAddress"].ToString();
                        mappingDevice.BAID = item["sId"].ToString();
                        mappingDevice.location = item["locations"].ToString();
                        mappingDevice.devicePort = item["port"].ToString();
                        mappingDevice.deviceIp = item["ipAddress"].ToString();
                        mappingDevice.description = item["description"].ToString();
                        mappingDevice.comment = item["comments"].ToString();
                        mappingDevice.aggregations = aggregations;
                        // A blank isActive becomes IsTreeActive.YES. A non-numeric value throws,
                        // and the whole device list comes back as null.
                        mappingDevice.status = item["isActive"].ToString().Length > 0 ? int.Parse(item["isActive"].ToString()) : (int)IsTreeActive.YES;
                        mappingDevice.deviceType = item["deviceType"].ToString();
                        devices.Add(mappingDevice);
                    }
                }
                return devices;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_DEVICE_MAPPING_TREE_FAILED,PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }


        /// <summary>
        /// DesignContainerMapping
        /// </summary>
        public static List<MappingContainer> DesignContainerMapping(EngineeringToolView engineeringToolView, DataTable dtAggregation, DataTable dtContainerResult, DataTable dtSubContainerResult, DataTable dtGroupContainerResult, DataTable dtGroupSubContainerResult)
        {
            // The group tables decide which containers exist; details and device lists come from
            // the MAPPED tables. Template containers are left out here and handled by
            // DesignTemplateContainerMapping. Any exception returns null, so no containers are
            // mapped at all.
            try
            {
                List<MappingContainer> mappingContainers = new List<MappingContainer>();
                if (dtGroupContainerResult != null)
                {
                    foreach (DataRow item in dtGroupContainerResult.Rows)
                    {
                        if (item["containerType"].ToString() != ((int)CustomEnumOFTreeView.TEMPLATE_CONTAINER).ToString())
                        {
                            // Every MAPPED row with this container id adds one device entry, so a
                            // container holding three devices yields three entries.
                            var devices = BindParentContainerDevices(dtContainerResult, item["containerId"].ToString());
                            // The first matching row supplies the container's details. A group row
                            // with no MAPPED row returns null and the container is skipped.
                            DataRow drContainerDetail = BindContainerDetail(dtContainerResult, item["containerId"].ToString());
                            if (drContainerDetail != null)
                            {
                                // Top-level containers get an empty parent id, which the tree
                                // builders and the store methods use to treat them as top level.
                                mappingContainers.Add(new MappingContainer
                                {
                                    devices = devices,
                                    id = drContainerDetail["serverMappedId"].ToString(),
                                    containerClientId = drContainerDetail["containerId"].ToString(),
                                    name = drContainerDetail["containerName"].ToString(),
                                    containerType = drContainerDetail["containerType"].ToString(),
                                    templateClientId = drContainerDetail["templateClientId"].ToString(),
                                    parentContainerId = string.Empty,
                                    templateId = drContainerDetail["templateId"].ToString(),
                                    companyId = drContainerDetail["companyId"].ToString(),
                                    comment = drContainerDetail["comment"].ToString(),
                                    description = drContainerDetail["descriptions"].ToString(),
                                    isMakeAggregationDefault = Utilities.IsCheckDefaultAggregation(drContainerDetail["isDefaultAggregation"].ToString()),
                                    aggregations = BindContainerAggregationDataDeviceId(devices, dtAggregation, drContainerDetail["containerId"].ToString(), Utilities.IsCheckDefaultAggregation(drContainerDetail["isDefaultAggregation"].ToString()), ItemAggregation.CONTAINER.ToString()),
                                    status = int.Parse(drContainerDetail["isActive"].ToString())
                                });

                            }
                        }
                    }
                }


                // Subcontainers keep their parent on the container itself and pass an empty parent
                // id to every device entry. Template subcontainers do the opposite, which is why
                // the store methods decide the parent per container for one kind and per device
                // for the other.
                if (dtGroupSubContainerResult != null)
                {
                    foreach (DataRow item in dtGroupSubContainerResult.Rows)
                    {
                        if (item["containerType"].ToString() != ((int)CustomEnumOFTreeView.TEMPLATE_CONTAINER).ToString())
                        {
                            // Unlike the top-level loop, the detail row is looked up first and the
                            // device list is built only when it exists.
                            DataRow drContainerDetail = BindSubContainerDetail(dtSubContainerResult, item["subContainerId"].ToString());
                            if (drContainerDetail != null)
                            {
                                var devices = BindSubContainerDevices(dtSubContainerResult, item["subContainerId"].ToString(), string.Empty);
                                mappingContainers.Add(new MappingContainer
                                {
                                    devices = devices,
                                    id = drContainerDetail["serverMappedId"].ToString(),
                                    containerClientId = drContainerDetail["subContainerId"].ToString(),
                                    parentContainerId = drContainerDetail["parentContainerId"].ToString(),
                                    name = drContainerDetail["containerName"].ToString(),
                                    containerType = drContainerDetail["containerType"].ToString(),
                                    templateClientId = drContainerDetail["templateClientId"].ToString(),
                                    templateId = drContainerDetail["templateId"].ToString(),
                                    companyId = drContainerDetail["companyId"].ToString(),
                                    comment = drContainerDetail["comment"].ToString(),
                                    description = drContainerDetail["descriptions"].ToString(),
                                    isMakeAggregationDefault = Utilities.IsCheckDefaultAggregation(drContainerDetail["isDefaultAggregation"].ToString()),
                                    aggregations = BindContainerAggregationDataDeviceId(devices, dtAggregation, drContainerDetail["subContainerId"].ToString(), Utilities.IsCheckDefaultAggregation(drContainerDetail["isDefaultAggregation"].ToString()), ItemAggregation.CONTAINER.ToString()),
                                    status = int.Parse(drContainerDetail["isActive"].ToString())
                                });


                            }
                        }
                    }
                }
                return mappingContainers;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_CONTAINER_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// DesignTemplateContainerMapping
        /// </summary>
        public static List<MappingTemplateContainer> DesignTemplateContainerMapping(EngineeringToolView engineeringToolView, DataTable dtAggregation, DataTable dtContainerResult, DataTable dtSubContainerResult, DataTable dtGroupContainerResult, DataTable dtGroupSubContainerResult)
        {
            // Mirror of DesignContainerMapping that keeps only TEMPLATE_CONTAINER rows. It also
            // loads each template container's objects, which costs one extra query per template
            // container.
            try
            {
                List<MappingTemplateContainer> mappingTemplateContainers = new List<MappingTemplateContainer>();
                if (dtGroupContainerResult != null)
                {
                    foreach (DataRow item in dtGroupContainerResult.Rows)
                    {
                        if (item["containerType"].ToString() == ((int)CustomEnumOFTreeView.TEMPLATE_CONTAINER).ToString())
                        {
                            var devices = BindParentContainerDevices(dtContainerResult, item["containerId"].ToString());
                            DataRow drContainerDetail = BindContainerDetail(dtContainerResult, item["containerId"].ToString());
                            if (drContainerDetail != null)
                            {
                                mappingTemplateContainers.Add(new MappingTemplateContainer
                                {
                                    devices = devices,
                                    id = drContainerDetail["serverMappedId"].ToString(),
                                    containerClientId = drContainerDetail["containerId"].ToString(),
                                    name = drContainerDetail["containerName"].ToString(),
                                    containerType = drContainerDetail["containerType"].ToString(),
                                    aggregations = BindContainerAggregationDataDeviceId(devices, dtAggregation, drContainerDetail["containerId"].ToString(), Utilities.IsCheckDefaultAggregation(drContainerDetail["isDefaultAggregation"].ToString()), ItemAggregation.CONTAINER.ToString()),
                                    status = int.Parse(drContainerDetail["isActive"].ToString()),
                                    templateObjects = DesignMappingTemplateObjects(devices, drContainerDetail["containerId"].ToString(), dtAggregation)
                                });

                            }
                        }
                    }
                }

                if (dtGroupSubContainerResult != null)
                {
                    foreach (DataRow item in dtGroupSubContainerResult.Rows)
                    {
                        if (item["containerType"].ToString() == ((int)CustomEnumOFTreeView.TEMPLATE_CONTAINER).ToString())
                        {
                            DataRow drContainerDetail = BindSubContainerDetail(dtSubContainerResult, item["subContainerId"].ToString());
                            if (drContainerDetail != null)
                            {
                                // Template subcontainers stamp the parent container id on every
                                // device entry. The tree builders and the template store method
                                // read it from there.
                                var devices = BindSubContainerDevices(dtSubContainerResult, item["subContainerId"].ToString(), drContainerDetail["parentContainerId"].ToString());
                                mappingTemplateContainers.Add(new MappingTemplateContainer
                                {
                                    devices = devices,
                                    id = drContainerDetail["serverMappedId"].ToString(),
                                    containerClientId = drContainerDetail["subContainerId"].ToString(),
                                    name = drContainerDetail["containerName"].ToString(),
                                    containerType = drContainerDetail["containerType"].ToString(),
                                    aggregations = BindContainerAggregationDataDeviceId(devices, dtAggregation, drContainerDetail["subContainerId"].ToString(), Utilities.IsCheckDefaultAggregation(drContainerDetail["isDefaultAggregation"].ToString()), ItemAggregation.CONTAINER.ToString()),
                                    status = int.Parse(drContainerDetail["isActive"].ToString()),
                                    templateObjects = DesignMappingTemplateObjects(devices, drContainerDetail["subContainerId"].ToString(), dtAggregation)
                                });


                            }
                        }
                    }
                }
                return mappingTemplateContainers;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_TEMPLATE_CONTAINER_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// DesignMappingTemplateObjects
        /// </summary>
        public static List<MappingTemplateObject> DesignMappingTemplateObjects(List<MappingDeviceIdClientId> mappingDeviceIdClientIds, string containerId, DataTable dtAggregation)
        {
            // The object table is read outside the try, so a failing read propagates to
            // DesignTemplateContainerMapping, which then returns null. A failure inside the loop
            // keeps the objects added before it.
            List<MappingTemplateObject> mappingTemplateObjects = new List<MappingTemplateObject>();
            DataTable dataTableResult = TemplateObjectLayer.GetTemplateObjects(containerId, string.Empty, string.Empty);
            try
            {
                if (dataTableResult != null)
                {
                    foreach (DataRow item in dataTableResult.Rows)
                    {
                        mappingTemplateObjects.Add(new MappingTemplateObject
                        {
                            id = item["objectServerId"].ToString(),
                            objectClientId = item["melvobexObjectClientId"].ToString(),
                            bacnetObjectClientId = item["objectClientId"].ToString(),
                            instanceNumber = int.Parse(item["instanceId"].ToString().Length > 0 ? item["instanceId"].ToString() : "0"),
                            objectName = item["objectName"].ToString(),
                            objectModifiedName = item["modifiedObjectName"].ToString(),
                            objectType = item["objectType"].ToString(),
                            status = int.Parse(item["isActive"].ToString()),
                            objectUnit = SetObjectUnit(item["unitCategoryId"].ToString(), item["unitId"].ToString()),
                            energyUnitRateConversion = SetObjectEnergyTypeAndConversion(item["energyType"].ToString(), item["conversionValue"].ToString()),
                            aggregations = BindTemplateAggregationObjectDataByObjectClientId(mappingDeviceIdClientIds, dtAggregation, containerId, item["objectClientId"].ToString(), item["objectType"].ToString(), ItemAggregation.TEMPLATEOBJECT.ToString()),
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_TEMPLATE_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingTemplateObjects;


        }



        /// <summary>
        /// DesignMappingMelvobexObjects
        /// </summary>
        public static List<MappingMelvobexObject> DesignMappingMelvobexObjects(EngineeringToolView engineeringToolView)
        {
            // The aggregation and object tables are loaded outside the try, so a failed read
            // propagates to DesignMappingInDevicesTree. Only rows of the MELVOBEX device type
            // become objects.
            List<MappingMelvobexObject> mappingMelvobexObjects = new List<MappingMelvobexObject>();
            DataTable dataTableItemAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
            DataTable dataTableResult = melvobexDeviceMappingLayer.GetMelvobexDeviceContainersObjectBySiteIdAndStatus(UserDetail.GetSiteId());
            try
            {
                if (dataTableResult != null)
                {
                    foreach (DataRow item in dataTableResult.Rows)
                    {
                        if (item["deviceType"].ToString() == ((int)CustomEnumOFTreeView.MELVOBEX).ToString())
                        {
                            mappingMelvobexObjects.Add(new MappingMelvobexObject
                            {
                                containers = BindObjectContainers(dataTableResult, item["objectClientId"].ToString()).GroupBy(o => new { o.clientId, o.id }).Select(o => o.FirstOrDefault()).ToList(),
                                id = item["serverMappedId"].ToString(),
                                deviceClientId = item["melvobexId"].ToString(),
                                deviceId = item["serverDeviceId"].ToString(),
                                objectClientId = item["melvobexObjectMappedClientId"].ToString(),
                                bacnetObjectClientId = item["objectClientId"].ToString(),
                                instanceNumber = int.Parse(item["instanceId"].ToString().Length > 0 ? item["instanceId"].ToString() : "0"),
                                objectName = item["objectName"].ToString(),
                                objectModifiedName = item["modifiedObjectName"].ToString(),
                                objectType = Utilities.GetBacnetObjectTypeId(item["objectType"].ToString()).ToString(),
                                status = int.Parse(item["isActive"].ToString()),
                                objectUnit = SetObjectUnit(item["unitCategoryId"].ToString(), item["unitId"].ToString()),
                                energyUnitRateConversion = SetObjectEnergyTypeAndConversion(item["energyType"].ToString(), item["conversionValue"].ToString()),
                                isUsed = Utilities.ConvertIntToBoolen(item["isUsed"].ToString()),
                                aggregations = BindAggregationObjectDataByObjectClientId(dataTableItemAggregation, item["melvobexId"].ToString(), item["serverDeviceId"].ToString(), item["containerId"].ToString(), item["objectClientId"].ToString(), item["objectType"].ToString(), ItemAggregation.OBJECT.ToString()),
                            });

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MELVOBEX_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingMelvobexObjects;
        }

        /// <summary>
        /// DesignMappingMivonoObjects
        /// </summary>
        public static List<MappingMivonoObject> DesignMappingMivonoObjects(EngineeringToolView engineeringToolView)
        {
            // Same flow as the Melvobex builder for MIVONO rows, plus display settings. Unit
            // values are read, but energy conversion is not.
            List<MappingMivonoObject> mappingMivonoObjects = new List<MappingMivonoObject>();
            DataTable dataTableItemAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
            DataTable dataTableResult = melvobexDeviceMappingLayer.GetMelvobexDeviceContainersObjectBySiteIdAndStatus(UserDetail.GetSiteId());
            try
            {
                if (dataTableResult != null)
                {
                    foreach (DataRow item in dataTableResult.Rows)
                    {
                        if (item["deviceType"].ToString() == ((int)CustomEnumOFTreeView.MIVONO).ToString())
                        {
                            mappingMivonoObjects.Add(new MappingMivonoObject
                            {
                                containers = BindObjectContainers(dataTableResult, item["objectClientId"].ToString()).GroupBy(o => new { o.clientId, o.id }).Select(o => o.FirstOrDefault()).ToList(),
                                id = item["serverMappedId"].ToString(),
                                deviceClientId = item["melvobexId"].ToString(),
                                deviceId = item["serverDeviceId"].ToString(),
                                objectClientId = item["melvobexObjectMappedClientId"].ToString(),
                                bacnetObjectClientId = item["objectClientId"].ToString(),
                                instanceNumber = int.Parse(item["instanceId"].ToString().Length > 0 ? item["instanceId"].ToString() : "0"),
                                objectName = item["objectName"].ToString(),
                                objectModifiedName = item["modifiedObjectName"].ToString(),
                                objectType = Utilities.GetBacnetObjectTypeId(item["objectType"].ToString()).ToString(),
                                status = int.Parse(item["isActive"].ToString()),
                                objectUnit = SetObjectUnit(item["unitCategoryId"].ToString(), item["unitId"].ToString()),
                                isUsed = Utilities.ConvertIntToBoolen(item["isUsed"].ToString()),
                                aggregations = BindAggregationObjectDataByObjectClientId(dataTableItemAggregation, item["melvobexId"].ToString(), item["serverDeviceId"].ToString(), item["containerId"].ToString(), item["objectClientId"].ToString(), item["objectType"].ToString(), ItemAggregation.OBJECT.ToString()), 
                                decimalplace = item["oDecimalPlace"].ToString(),
                                increment = item["oIncrementValue"].ToString(),
                                isReadable = item["oIsReadOnly"].ToString().Trim(' ').Length > 0 ? item["oIsReadOnly"].ToString().Trim(' ').ToUpper() == (IsReadOnly.YES.ToString()) ? true : false : false,
                                maxValue = item["oMaxValue"].ToString().Trim(' ').Length > 0 ? double.Parse(item["oMaxValue"].ToString()) : 0,
                                minValue = item["oMinValue"].ToString().Trim(' ').Length > 0 ? double.Parse(item["oMinValue"].ToString()) : 0,
                            });

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_MIVONO_OBJECT_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingMivonoObjects;
        }



        /// <summary>
        /// BindDeviceAggregationDataDeviceId
        /// </summary>
        public static List<MappingAggregation> BindDeviceAggregationDataDeviceId(DataTable dataTable, string deviceClientId, string deviceId, string type)
        {
            // Returns every rule whose deviceId column equals the device client id and whose
            // itemType matches. Any exception replaces the list with null instead of returning
            // partial results.
            List<MappingAggregation> mappingAggregation = new List<MappingAggregation>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        if (item["deviceId"].ToString() == deviceClientId.ToString() && item["itemType"].ToString() == type.ToString())
                        {
                            mappingAggregation.Add(BindAggregation(item, deviceClientId, deviceId));
                        }
                    }
                }
            }
            catch (Exception)
            {
                mappingAggregation = null;
            }
            return mappingAggregation;
        }


        /// <summary>
        /// BindContainerAggregationDataDeviceId
        /// </summary>
        public static List<MappingAggregation> BindContainerAggregationDataDeviceId(List<MappingDeviceIdClientId> mappingDeviceIds, DataTable dataTable, string containerId, bool makeAggregationDefault, string type)
        {
            // Walks devices first, then rows, so rules come out grouped by device in device order.
            // A null device list throws and the result is null.
            List<MappingAggregation> mappingAggregation = new List<MappingAggregation>();
            try
            {
                if (dataTable != null)
                {
                    foreach (MappingDeviceIdClientId itemDevice in mappingDeviceIds)
                    {
                        foreach (DataRow item in dataTable.Rows)
                        {
                            if (item["deviceId"].ToString() == itemDevice.clientId
                            && item["containerId"].ToString() == containerId
                            && item["itemType"].ToString() == type)
                            {
                                mappingAggregation.Add(BindAggregation(item, itemDevice.clientId, itemDevice.id, makeAggregationDefault));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                mappingAggregation = null;
            }
            return mappingAggregation;
        }

        /// <summary>
        /// BindTemplateAggregationObjectDataByObjectClientId
        /// </summary>
        public static List<MappingAggregation> BindTemplateAggregationObjectDataByObjectClientId(List<MappingDeviceIdClientId> mappingDeviceIds, DataTable dataTable, string containerId, string objectClientId, string objectType, string type)
        {
            // Starts as null and stays null when the table is null or the object type is not one
            // of the ten listed BACnet types.
            List<MappingAggregation> mappingAggregation = null;
            try
            {
                if (dataTable != null)
                {
                    if (objectType != null)
                    {
                        // The numeric type text is converted to the BACnet type name before the
                        // comparison. Non-numeric text throws inside Convert.ToInt32, which ends
                        // in null.
                        string bacnetObject = Utilities.GetBacnetObjectTypeByTypeId(Convert.ToInt32(objectType));
                        if (bacnetObject == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString() ||
                          bacnetObject == BacnetObjectTypes.OBJECT_SCHEDULE.ToString())
                        {
                            foreach (MappingDeviceIdClientId itemDevice in mappingDeviceIds)
                            {
                                mappingAggregation = new List<MappingAggregation>();
                                foreach (DataRow item in dataTable.Rows)
                                {
                                    if (item["deviceId"].ToString() == itemDevice.clientId.ToString()
                                        && item["containerId"].ToString() == containerId.ToString()
                                        && item["objectId"].ToString() == objectClientId.ToString()
                                         && item["itemType"].ToString() == type.ToString())
                                    {
                                        mappingAggregation.Add(BindAggregation(item, string.Empty, string.Empty));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                mappingAggregation = null;
            }
            return mappingAggregation;
        }




        /// <summary>
        /// BindAggregationObjectDataByObjectClientId
        /// </summary>
        public static List<MappingAggregation> BindAggregationObjectDataByObjectClientId(DataTable dataTable, string deviceClientId, string deviceId, string containerId, string objectClientId, string objectType, string type)
        {
            // Null for unlisted object types or a null table. A listed type with no matching rows
            // gives an empty list instead. Example: an analog input with no rules returns an empty
            // list; a type outside the ten listed returns null.
            List<MappingAggregation> mappingAggregation = null;
            try
            {
                if (dataTable != null)
                {

                    // Here objectType is compared against the enum names directly, so callers must
                    // pass the type name as stored, not the numeric id.
                    // DesignMappingMelvobexObjects and DesignMappingMivonoObjects pass the raw
                    // column for this reason.
                    if (objectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString() ||
                            objectType == BacnetObjectTypes.OBJECT_SCHEDULE.ToString()
                        )
                    {
                        mappingAggregation = new List<MappingAggregation>();
                        foreach (DataRow item in dataTable.Rows)
                        {
                            if (item["deviceId"].ToString() == deviceClientId.ToString()
                                && item["containerId"].ToString() == containerId.ToString()
                                && item["objectId"].ToString() == objectClientId.ToString()
                                 && item["itemType"].ToString() == type.ToString())
                            {
                                mappingAggregation.Add(BindAggregation(item, string.Empty, string.Empty));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                mappingAggregation = null;
            }
            return mappingAggregation;
        }


        /// <summary>
        /// BindDevices
        /// </summary>
        public static MappingAggregationDevice BindDevices(string deviceClientId, string deviceId)
        {
            // Wraps the two device ids into the device reference carried by each
            // MappingAggregation.
            MappingAggregationDevice mappingAggregation = new MappingAggregationDevice();
            try
            {
                mappingAggregation.deviceClientId = deviceClientId;
                mappingAggregation.deviceId = deviceId;
            }
            catch (Exception)
            {
                mappingAggregation = null;
            }
            return mappingAggregation;

        }


        /// <summary>
        /// BindAggregation
        /// </summary>
        public static MappingAggregation BindAggregation(DataRow item, string deviceClientId, string deviceId, bool isDefault = false)
        {
            // Blank columns become 0 or "". A rule with a blank typeId therefore gets type 0,
            // which every store method skips because it requires a type above 0. A parse failure
            // keeps the fields set before it and still returns the object, never null.
            MappingAggregation mappingAggregation = new MappingAggregation();
            try
            {
                mappingAggregation.devices = BindDevices(deviceClientId, deviceId);
                mappingAggregation.aggregationType = int.Parse(item["typeId"].ToString().Length > 0 ? item["typeId"].ToString() : "0");
                mappingAggregation.matchValueWith = double.Parse(item["matchValue"].ToString().Length > 0 ? item["matchValue"].ToString() : "0");
                mappingAggregation.minusPercentage = double.Parse(item["minusPercentage"].ToString().Length > 0 ? item["minusPercentage"].ToString() : "0");
                mappingAggregation.plusPercentage = double.Parse(item["plusPercentage"].ToString().Length > 0 ? item["plusPercentage"].ToString() : "0");
                mappingAggregation.delayTimeSeconds = int.Parse(item["delayTime"].ToString().Length > 0 ? item["delayTime"].ToString() : "0");
                mappingAggregation.aggregationOperator = item["operators"].ToString().Length > 0 ? item["operators"].ToString() : "";
                mappingAggregation.sequenceNumber = int.Parse(item["priority"].ToString().Length > 0 ? item["priority"].ToString() : "0");
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BIND_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingAggregation;
        }


        /// <summary>
        ///BindParentContainerDevices
        /// </summary>
        public static List<MappingDeviceIdClientId> BindParentContainerDevices(DataTable dataTable, string containerId)
        {
            // Adds one entry per row with this container id, with no de-duplication. A null table
            // throws inside the try and gives an empty list.
            List<MappingDeviceIdClientId> mappingDeviceIdClientIds = new List<MappingDeviceIdClientId>();
            try
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    if (item["containerId"].ToString() == containerId)
                    {
                        mappingDeviceIdClientIds.Add(
                            new MappingDeviceIdClientId
                            {
                                clientId = item["melvobexId"].ToString(),
                                id = item["melvobexServerId"].ToString(),
                                parentContainerId = string.Empty,
                            });

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BIND_PARENT_CONTAINER_DEVICE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingDeviceIdClientIds;
        }


        /// <summary>
        /// BindContainerDetail
        /// </summary>
        public static DataRow BindContainerDetail(DataTable dataTable, string containerId)
        {
            // Returns the first row whose containerId matches, or null when none matches or the
            // table is null.
            try
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    if (item["containerId"].ToString() == containerId)
                    {
                        return item;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BIND_CONTAINER_DETAIL_FAILED,PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }


        /// <summary>
        /// BindSubContainerDetail
        /// </summary>
        public static DataRow BindSubContainerDetail(DataTable dataTable, string containerId)
        {
            // Same lookup as BindContainerDetail, keyed on the subContainerId column.
            try
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    if (item["subContainerId"].ToString() == containerId)
                    {
                        return item;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BIND_SUBCONTAINER_DETAIL_FAILED,PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

            }
            return null;
        }



        /// <summary>
        /// BindObjectContainers
        /// </summary>
        public static List<MappingContainerIdClientId> BindObjectContainers(DataTable dataTable, string objectId)
        {
            // One entry per row for the object, with no de-duplication. Both object builders
            // collapse repeated (clientId, id) pairs after this call.
            List<MappingContainerIdClientId> mappingContainerIdClientIds = new List<MappingContainerIdClientId>();
            try
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    if (item["objectClientId"].ToString() == objectId)
                    {
                        mappingContainerIdClientIds.Add(new MappingContainerIdClientId
                        {
                            clientId = item["containerId"].ToString(),
                            id = item["containerServerId"].ToString()
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BIND_OBJECT_CONTAINER_FAILED,PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingContainerIdClientIds;
        }


        /// <summary>
        /// BindSubContainerDevices
        /// </summary>
        public static List<MappingDeviceIdClientId> BindSubContainerDevices(DataTable dataTable, string containerId, string parentId)
        {
            // Stamps parentId on every entry. Regular subcontainers pass an empty string here, and
            // template subcontainers pass the real parent.
            List<MappingDeviceIdClientId> mappingDeviceIdClientIds = new List<MappingDeviceIdClientId>();
            try
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    if (item["subContainerId"].ToString() == containerId)
                    {
                        mappingDeviceIdClientIds.Add(new MappingDeviceIdClientId
                        {
                            clientId = item["melvobexId"].ToString(),
                            id = item["melvobexServerId"].ToString(),
                            parentContainerId = parentId
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BIND_SUBCONTAINER_DEVICE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingDeviceIdClientIds;
        }

        /// <summary>
        /// SetObjectUnit
        /// </summary>
        public static MappingObjectUnit SetObjectUnit(string objectUnitCategoryId, string objectUnitId)
        {
            // Always returns an object. Its ids stay unset unless both arguments are non-blank
            // after trimming spaces. A null argument throws inside the try and also gives the
            // empty object, which FindObjectUnit later turns into null.
            MappingObjectUnit mappingObjectUnit = new MappingObjectUnit();
            try
            {
                if (objectUnitCategoryId.Trim(' ').Length > 0 && objectUnitId.Trim(' ').Length > 0)
                {
                    mappingObjectUnit.unitId = objectUnitId.Trim(' ');
                    mappingObjectUnit.unitCategoryId = objectUnitCategoryId.Trim(' ');
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SET_OBJECT_UNIT_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingObjectUnit;
        }


        /// <summary>
        /// SetObjectEnergyTypeAndConversion
        /// </summary>
        public static MappingEnergyUnitRateConversion SetObjectEnergyTypeAndConversion(string energyType, string conversionValue)
        {
            // Always returns an object. The energy type is assigned before the value is parsed, so
            // a non-numeric conversion value leaves the type set and the value at its default. The
            // store methods then write no energy fields, because the value is not above 0.
            MappingEnergyUnitRateConversion mappingEnergyUnitRateConversion = new MappingEnergyUnitRateConversion();
            try
            {
                if (energyType.Trim(' ').Length > 0 && conversionValue.Trim(' ').Length > 0)
                {
                    mappingEnergyUnitRateConversion.energyType = energyType.Trim(' ');
                    mappingEnergyUnitRateConversion.conversionValue = double.Parse(conversionValue.ToString());
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SET_OBJECT_ENRGY_TYPE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingEnergyUnitRateConversion;
        }
        #endregion

        /// <summary>
        /// SendPasswordOnServer
        /// </summary>
        public static Task<List<Task>> SendPasswordOnServer()
        {
            // For each MAPPED device row with a stored password, starts a thread-pool call that
            // sends the password as Base64 together with the user token, then waits for all of
            // them. The list of started tasks is returned even when the wait or the loop fails.
            return Task.Run(async () =>
            {
                List<Task> taskList = new List<Task>();
                try
                {
                    DataTable dtResult = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingBySiteIdAndStatus(UserDetail.GetSiteId(), (int)ItemAggregationStatus.MAPPED);
                    if (dtResult != null)
                    {
                        foreach (DataRow item in dtResult.Rows)
                        {
                            if (item["password"].ToString().Length > 0)
                            {
                                // Since C# 5 each foreach iteration has its own item variable, so
                                // every queued call reads its own row.
                                taskList.Add(Task.Run(() => MelvobexDeviceLayer.UpdateDevicePassword(UserDetail.GetSiteId(),
                                item["sentinellClientId"].ToString(),
                                Utilities.ConvertPlainTextToBase64(item["password"].ToString()), UserDetail.GetUserToken())));
                            }
                        }
                        // If any update throws, WhenAll rethrows after every update has finished;
                        // the exception is logged and the task list is still returned.
                        await Task.WhenAll(taskList.ToArray());

                    }

                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.PASSWORD_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

                }
                return taskList;
            });

        }

    }
}
