/*
 * Copies fields of a TreeViewData node into property objects: BACnet object properties, trend
 * object properties and trend device properties. Each public method fills a new result and returns
 * it. The object methods read tv.objectProperty, and the device method reads tv.headerName,
 * tv.property and tv.otherControllerDetail. A type check or a missing id makes the object methods
 * return null instead. Every exception inside a method is caught, its message logged through
 * EtLogs, and null returned, so callers must handle null both for a rejected node and for a
 * failure. GetTrendPort is the private helper that turns the controller's port list into the
 * collection stored on the device properties.
 */
using System;
using System.Windows.Markup;
using System.Collections.Generic;
using engineeringTool.Models;
using engineeringTool.Entities;
using engineeringTool.BusinessL;

namespace engineeringTool.BusinessL
{
    public static class BacnetItemPropertiesBinder
    {
        /// <summary>
        /// Bind Bacnet Object Properties
        /// </summary>
        /// <param name="tv"></param>
        /// <returns></returns>
        public static BacnetObjectProperties GetBacnetObjectProperties(TreeViewData tv)
        {
            BacnetObjectProperties bacnetObjectProperties = new BacnetObjectProperties();
            try
            {
                BacnetObjectInfo bacnetObjectInfo;
                bacnetObjectInfo = Utilities.GetObjectInfoFromObjectId(tv.id);

                // Nodes whose types string equals BACNET_TYPE get null, and any other type gets
                // the six copied values. A null tv.objectProperty throws on the first copy, and
                // the catch also returns null.
                if (tv.types != CustomEnumOfMelvobexMapping.BACNET_TYPE.ToString())
                {
                    bacnetObjectProperties.instanceId = tv.objectProperty.objectId;
                    bacnetObjectProperties.objectName = tv.objectProperty.objectName;
                    bacnetObjectProperties.objectType = tv.objectProperty.type;
                    bacnetObjectProperties.objectPresent = tv.objectProperty.value;
                    bacnetObjectProperties.objectMaxValue = tv.objectProperty.max;
                    bacnetObjectProperties.objectMinValue = tv.objectProperty.min;
                    return bacnetObjectProperties;
                }
                return null;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine("Error : " + err.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Get Trend Object  Properties
        /// </summary>
        /// <param name="tv"></param>
        /// <returns></returns>
        public static BacnetObjectProperties GetTrendObjectProperties(TreeViewData tv)
        {
            BacnetObjectProperties bacnetObjectProperties = new BacnetObjectProperties();

            try
            {
                // All three conditions must hold: types is not TREND_OBJECT_TYPE, objectId is not
                // null, and objectId is not empty. The null test comes first so Length is never
                // read on a null id, and an empty id such as "" fails the third test and gives
                // null.
                if (tv.types != CustomEnumOfMelvobexMapping.TREND_OBJECT_TYPE.ToString() && tv.objectProperty.objectId != null && tv.objectProperty.objectId.Length > 0)
                {
                    bacnetObjectProperties.instanceId = tv.objectProperty.objectId;
                    bacnetObjectProperties.objectName = tv.objectProperty.objectName;
                    bacnetObjectProperties.objectType = tv.objectProperty.type;
                    bacnetObjectProperties.objectPresent = tv.objectProperty.value;
                    bacnetObjectProperties.objectMaxValue = tv.objectProperty.max;
                    bacnetObjectProperties.objectMinValue = tv.objectProperty.min;
                    return bacnetObjectProperties;
                }
                return null;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Get Trend Device Properties
        /// </summary>
        /// <param name="tv"></param>
        /// <returns></returns>
        public static BacnetDeviceProperties GetTrendDeviceProperties(TreeViewData tv)
        {
            BacnetDeviceProperties bacnetDeviceProperties = new BacnetDeviceProperties();
            try
            {
                bacnetDeviceProperties.deviceName = tv.headerName;
                // Version is read only when the controller detail, its trend device and that
                // device's specifications are all present; otherwise it keeps its default.
                // getDeviceSpecifications is called once for the test and again for the value.
                if (tv.otherControllerDetail != null && tv.otherControllerDetail.trendDevice != null && tv.otherControllerDetail.trendDevice.getDeviceSpecifications() != null)
                {
                    bacnetDeviceProperties.version = tv.otherControllerDetail.trendDevice.getDeviceSpecifications().getVersion();
                }
                // tv.property has no null check, so a node without it throws here and the whole
                // method returns null through the catch.
                bacnetDeviceProperties.lanNo = tv.property.lanNumber.ToString();
                // The null-conditional operator makes nodeNo null when there is no controller
                // detail, instead of throwing.
                bacnetDeviceProperties.nodeNo = tv.otherControllerDetail?.nodeNumber.ToString();
                bacnetDeviceProperties.trendPort = null;
                if (tv.otherControllerDetail != null)
                {
                    // GetTrendPort returns null for an empty port list, so trendPort is null both
                    // without controller detail and with zero ports.
                    bacnetDeviceProperties.trendPort = GetTrendPort(tv.otherControllerDetail.ports);
                }
                return bacnetDeviceProperties;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Get Trend Ports
        /// </summary>
        /// <param name="ports"></param>
        /// <returns></returns>
        private static ExpandableObservableCollection<TrendCncPort> GetTrendPort(List<TrendPort> ports)
        {
            ExpandableObservableCollection<TrendCncPort> trendCncPorts = new ExpandableObservableCollection<TrendCncPort>();
            // A null or empty list gives null, not an empty collection. Otherwise each TrendPort
            // becomes one TrendCncPort with the same cnc, isUsed, port and isDefault values, in
            // list order; for example, two ports give a collection of two.
            if (ports != null && ports.Count > 0)
            {
                foreach (TrendPort trendPort in ports)
                {
                    trendCncPorts.Add(new TrendCncPort() { cnc = trendPort.cnc, isUsed = trendPort.isUsed, port = trendPort.port, isDefault = trendPort.isDefault });
                }
                return trendCncPorts;
            }
            return null;
        }
    }
}
