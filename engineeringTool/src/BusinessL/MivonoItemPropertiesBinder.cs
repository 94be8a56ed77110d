/*
 * Builds the property objects shown for Mivono tree nodes: object properties, container properties
 * and device properties. The object method accepts only nodes of device type BACNET_DEVICE or CNC.
 * It sets the controller type and device id from the parsed node id, then copies value, range,
 * unit, decimal, increment, read-only and icon data. The container and device methods count the
 * containers and objects below the node with the Utilities tree walks, and the device method adds
 * the SDID and IP from DataDetail. Each method logs an exception and returns null, as does the
 * object method for any other device type.
 */
using engineeringTool.Models;
using engineeringTool.Entities;
using engineeringTool.Services;
using System;

namespace engineeringTool.BusinessL
{
    public static class MivonoItemPropertiesBinder
    {
        /// <summary>
        /// Get Mivono Object Properties
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="login"></param>
        /// <returns></returns>
        public static MivonoObjectProperties GetMivonoObjectProperties(TreeViewData tv, UserLoginDetail login)
        {
            MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
            MivonoObjectProperties mivonoObjectProperties = new MivonoObjectProperties();
            try
            {
                // property.type is compared as an int with the DeviceType values; any other type
                // skips all copying and returns null.
                if (tv.property.type == (int)DeviceType.BACNET_DEVICE || tv.property.type == (int)DeviceType.CNC)
                {
                    // 1 marks a BACnet object and 2 a trend object, and the same number is passed
                    // to GetObjectInfoFromObjectId. Any other value leaves objectControllerType
                    // and bacnetDeviceId unset, while the remaining fields are still filled.
                    if (tv.objectProperty.objectControllerType == 1)
                    {
                        //bacnet
                        BacnetObjectInfo bacnetObjectInfo;
                        bacnetObjectInfo = Utilities.GetObjectInfoFromObjectId(tv.id, 1);
                        mivonoObjectProperties.objectControllerType = FixStrings.BACNET_OBJECT;
                        mivonoObjectProperties.bacnetDeviceId = bacnetObjectInfo.deviceId;
                    }
                    else if (tv.objectProperty.objectControllerType == 2)
                    {
                        //trend
                        BacnetObjectInfo trendObjectInfo;
                        trendObjectInfo = Utilities.GetObjectInfoFromObjectId(tv.id, 2);
                        mivonoObjectProperties.objectControllerType = FixStrings.TREND_OBJECT;
                        mivonoObjectProperties.bacnetDeviceId = trendObjectInfo.deviceId;
                    }
                    mivonoObjectProperties.instanceId = tv.objectProperty.objectId;
                    // The name comes from modifiedOName, whereas BacnetItemPropertiesBinder copies
                    // objectName.
                    mivonoObjectProperties.objectName = tv.objectProperty.modifiedOName;
                    mivonoObjectProperties.objectType = tv.objectProperty.type;
                    mivonoObjectProperties.objectPresent = tv.objectProperty.value;
                    // Max and min come from bMaxValue and bMinValue as strings, while the range
                    // fields below copy max and min unchanged.
                    mivonoObjectProperties.objectMaxValue = tv.objectProperty.bMaxValue.ToString();
                    mivonoObjectProperties.objectMinValue = tv.objectProperty.bMinValue.ToString();
                    // A node without objectUnit passes string.Empty as the unit id to the name
                    // lookup.
                    mivonoObjectProperties.unitType = Utilities.GetUnitNameByUnitId(login, tv.objectUnit != null ? tv.objectUnit.unitId.ToString() : string.Empty);
                    mivonoObjectProperties.objectDecimalValue = tv.objectProperty.bDecimalplace;
                    mivonoObjectProperties.objectIncrementValue = tv.objectProperty.bIncrement;
                    mivonoObjectProperties.objectMaxRanage = tv.objectProperty.max;
                    mivonoObjectProperties.objectMinRanage = tv.objectProperty.min;
                    mivonoObjectProperties.objectReadOnlyValue = tv.objectProperty.bIsReadable ? IsReadOnly.YES.ToString() : IsReadOnly.NO.ToString();
                    // A missing icon gives an empty name rather than null.
                    mivonoObjectProperties.objectIcon = tv.objectIcon != null ? tv.objectIcon.name : string.Empty;
                    return mivonoObjectProperties;
                }
                return null;
            }
            catch (Exception err)
            {
                // Both a printable message and the exception message are logged before null is
                // returned.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_DEVICE_PROPERTY, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Get Mivono Container Properties
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="login"></param>
        /// <returns></returns>
        public static MivonoContainerProperties GetMivonoContainerProperties(TreeViewData tv, UserLoginDetail login,int DeviceMivonoPanelView)
        {
            MivonoContainerProperties mivonoContainerProperties = new MivonoContainerProperties();
            try
            {
                // The empty lists are the starting collections handed to the walks; the lists the
                // walks return are the ones counted.
                System.Collections.Generic.List<TreeViewData> childContainerList = new System.Collections.Generic.List<TreeViewData>();
                System.Collections.Generic.List<TreeViewData> childObjectList = new System.Collections.Generic.List<TreeViewData>();
                // DeviceMivonoPanelView is passed straight to both tree walks, so the totals depend
                // on the panel view chosen.
                childContainerList = Utilities.GetContainerFromParentTree(tv.childNodes, childContainerList, DeviceMivonoPanelView);
                childObjectList = Utilities.GetObjectFromParentTree(tv.childNodes, childObjectList, DeviceMivonoPanelView);

                mivonoContainerProperties.containerClientId = tv.id;
                mivonoContainerProperties.containerName = tv.headerName;
                // Enum.GetName gives null for a type value not defined in
                // CustomEnumOfMelvobexMapping. The ToLower call then throws, and the method
                // returns null through the catch. A defined name is stored in upper case.
                mivonoContainerProperties.containerType = Enum.GetName(typeof(CustomEnumOfMelvobexMapping), tv.property.type).ToLower().ToUpper();
                // Counts are stored as text; for example, three descendant containers give "3".
                mivonoContainerProperties.totalContainer = childContainerList.Count.ToString();
                mivonoContainerProperties.totalObject = childObjectList.Count.ToString();
                return mivonoContainerProperties;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Get Mivono Device Properties
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="login"></param>
        /// <returns></returns>
        public static MivonoDeviceProperties GetMivonoDeviceProperties(TreeViewData tv, UserLoginDetail login, int DeviceMivonoPanelView)
        {
            MivonoDeviceProperties mivonoDeviceProperties = new MivonoDeviceProperties();
            try
            {
                System.Collections.Generic.List<TreeViewData> childContainerList = new System.Collections.Generic.List<TreeViewData>();
                System.Collections.Generic.List<TreeViewData> childObjectList = new System.Collections.Generic.List<TreeViewData>();
                // These walks take the same panel view as in GetMivonoContainerProperties, so both
                // property objects count the same nodes for the same view.
                childContainerList = Utilities.GetContainerFromParentTree(tv.childNodes, childContainerList, DeviceMivonoPanelView);
                childObjectList = Utilities.GetObjectFromParentTree(tv.childNodes, childObjectList, DeviceMivonoPanelView);

                // DataDetail.GetDevice looks the device up by the node id. When it finds none, the
                // SDID and IP address are empty strings, while the name and counts are still set.
                BsmDevice device = DataDetail.GetDevice(tv.id);
                mivonoDeviceProperties.deviceClientId = tv.id;
                mivonoDeviceProperties.deviceSDID = device != null ? device.baId : string.Empty;
                mivonoDeviceProperties.deviceName = tv.headerName;
                mivonoDeviceProperties.ipAddress = device != null ? device.deviceIp : string.Empty;
                mivonoDeviceProperties.totalContainer = childContainerList.Count.ToString();
                mivonoDeviceProperties.totalObject = childObjectList.Count.ToString();
                return mivonoDeviceProperties;
            }
            catch (Exception err)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + err.Message.ToString());
                return null;
            }
        }
    }
}
