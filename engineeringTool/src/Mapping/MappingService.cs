/*
 * Converts the application's tree view data into a ModifiedMappingRoot that holds flat lists of
 * BACnet devices, BACnet objects, trend devices and trend objects, plus a title and description.
 * BindMapping stores the supplied trees in instance fields and, only when the BACnet tree has
 * nodes, calls four builders that each read collectionBACnetTree. The device builders look a fixed
 * number of levels below a TREE_ROOT or TREE_PROTOCOL node, while the object builders walk every
 * descendant recursively and pick nodes by property.type. Per-node converters copy TreeViewData
 * fields into the model types; three of them catch exceptions and return null so that the node is
 * left out. One shared instance is obtained through GetInstance.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// This file is being used for binding mapping data
/// </summary>
namespace engineeringTool.Mapping
{
    /// <summary>
    /// This class using for binding project data with required format and manage it
    /// </summary>
    public class MappingService
    {
        #region instances
        /// <summary>
        /// BindMapping sets these on every call and the private builders read them, so the builders
        /// only see the trees from the latest BindMapping call.
        /// </summary>
        public ObservableCollection<TreeViewData> collectionBACnetTree = null;
        public ObservableCollection<TreeViewData> collectionMelvobexDeviceTree = null;
        public ObservableCollection<TreeViewData> collectionMivonoDeviceTree = null;
        private string lastDateTime = string.Empty;
        /// <summary>
        /// Created on the first GetInstance call and then returned to every caller, so the tree
        /// fields are shared by all users of the service.
        /// </summary>
        private static MappingService instance;
        #endregion

        public static MappingService GetInstance()
        {
            if (instance == null)
            {
                instance = new MappingService();
            }

            return instance;
        }

        /// <summary>
        /// This method bind the mapping file from BACnetDeviceTree and BACnetObjectTree
        /// </summary>
        public ModifiedMappingRoot BindMapping(ObservableCollection<TreeViewData> bACnetTree, ObservableCollection<TreeViewData> melvobexDeviceTree, ObservableCollection<TreeViewData> mivonoDeviceTree, string title, string description)
        {
            lastDateTime = Utilities.GetCurrentDataTimeMilisecond();
            ModifiedMappingRoot root = new ModifiedMappingRoot();
            collectionBACnetTree = new ObservableCollection<TreeViewData>();
            collectionMelvobexDeviceTree = new ObservableCollection<TreeViewData>();
            collectionMivonoDeviceTree = new ObservableCollection<TreeViewData>();

            collectionBACnetTree = bACnetTree;
            collectionMelvobexDeviceTree = melvobexDeviceTree;
            collectionMivonoDeviceTree = mivonoDeviceTree;

            // The four lists are filled only when the BACnet tree has at least one node. With a
            // null or empty tree the root carries just the title and description, and the lists
            // keep whatever ModifiedMappingRoot gives them by default.
            if (collectionBACnetTree != null && collectionBACnetTree.Count > 0)
            {
                // Each builder reads collectionBACnetTree directly, which is why the fields are
                // assigned before these calls.
                root.modifiedBacnetDevices = BindModifiedBACnetDevice();
                root.modifiedBacnetObjects = BindModifiedBACnetDeviceObject();
                root.modifiedTrendDevices = BindModifiedTrendDevices();
                root.modifiedTrendObjects = BindModifiedTrendDeviceObject();
            }
            root.title = title;
            root.description = description;
            return root;
        }

        #region BACNET_DEVICE_MAPPING

        /// <summary>
        /// This method bind data of BACnetDeviceTree
        /// </summary>
        /// <returns></returns>
        private List<ModifiedBacnetDevice> BindModifiedBACnetDevice()
        {
            List<ModifiedBacnetDevice> modifiedBacnetDevices = new List<ModifiedBacnetDevice>();
            try
            {
                // Only the first node of type TREE_ROOT is used, and its direct children are
                // treated as the top-level devices.
                TreeViewData rootItem = collectionBACnetTree.Where(folder => folder.property.type == (int)TreeViewElementStatus.TREE_ROOT).FirstOrDefault();
                if (rootItem != null && rootItem.childNodes != null)
                {
                    foreach (TreeViewData item in rootItem.childNodes)
                    {
                        ModifiedBacnetDevice modifiedBacnetDevice = BindBACnetDevice(item);
                        if (modifiedBacnetDevice != null)
                        {
                            modifiedBacnetDevices.Add(modifiedBacnetDevice);
                        }

                        // MSTP devices are taken only from the direct children of each top-level
                        // device, and each is added right after its parent. For example, children
                        // A (with MSTP nodes m1 and m2) and B give the order A, m1, m2, B.
                        if (item != null && item.childNodes != null)
                        {
                            List<TreeViewData> mstpBacnetDevices = item.childNodes.Where(mstpDevice => mstpDevice.property.type == (int)TreeViewElementStatus.TREE_MSTP_DEVICE).ToList();
                            if (mstpBacnetDevices != null && mstpBacnetDevices.Count > 0)
                            {
                                foreach (TreeViewData mstpDevice in mstpBacnetDevices)
                                {
                                    modifiedBacnetDevice = BindBACnetDevice(mstpDevice);

                                    if (modifiedBacnetDevice != null)
                                    {
                                        modifiedBacnetDevices.Add(modifiedBacnetDevice);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // If an exception stops the walk part-way, the devices gathered so far are returned,
            // possibly as an empty list.
            return modifiedBacnetDevices;
        }

        private ModifiedBacnetDevice BindBACnetDevice(TreeViewData deviceItem)
        {
            // A node missing its property data makes the assignments below throw. The catch turns
            // that into null, and the caller skips null results.
            try
            {
                ModifiedBacnetDevice modifiedBacnetDevice = new ModifiedBacnetDevice();
                modifiedBacnetDevice.ip = deviceItem.property.ipAddress;
                modifiedBacnetDevice.bacnetAddress = deviceItem.strBacnetAddress;
                modifiedBacnetDevice.bacnetDeviceClientId = deviceItem.id;
                // controllerType is the node's numeric tree type written as text, and isActive is
                // set true for every device built here.
                modifiedBacnetDevice.controllerType = deviceItem.property.type.ToString();
                modifiedBacnetDevice.deviceId = deviceItem.deviceId.ToString();
                modifiedBacnetDevice.deviceName = deviceItem.headerName;
                modifiedBacnetDevice.isActive = true;
                modifiedBacnetDevice.portNumber = deviceItem.portNo;

                if (deviceItem.objectProperty != null)
                {
                    // deviceProperties stays unset when the node has no objectProperty.
                    modifiedBacnetDevice.deviceProperties = deviceItem.objectProperty.itemProperties;
                }

                return modifiedBacnetDevice;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        #endregion BACNET_DEVICE_MAPPING

        #region BACNET_DEVICE_OBJECT_MAPPING

        private List<ModifiedBacnetObject> BindModifiedBACnetDeviceObject()
        {
            List<ModifiedBacnetObject> modifiedBacnetObjects = null;
            if (collectionBACnetTree != null && collectionBACnetTree.Count > 0)
            {
                try
                {
                    modifiedBacnetObjects = new List<ModifiedBacnetObject>();
                    TreeViewData rootItem = collectionBACnetTree.Where(folder => folder.property.type == (int)TreeViewElementStatus.TREE_ROOT).FirstOrDefault();
                    // Without a TREE_ROOT node, or if the walk throws, the catch below makes the
                    // method return null rather than a partial list.
                    modifiedBacnetObjects = GetModifiedBACnetDeviceObject(rootItem.childNodes, modifiedBacnetObjects);
                }
                catch (Exception ex)
                {
                    modifiedBacnetObjects = null;
                }
            }

            return modifiedBacnetObjects;
        }

        /// <param name="bacnetDeviceCollection"></param>
        /// <param name="modifiedBacnetObjects"></param>
        /// <returns></returns>
        private List<ModifiedBacnetObject> GetModifiedBACnetDeviceObject(ObservableCollection<TreeViewData> bacnetDeviceCollection, List<ModifiedBacnetObject> modifiedBacnetObjects)
        {
            // Depth-first, pre-order walk that appends to the list passed in and returns that same
            // list. A matching node's children are still searched, so device objects are found at
            // any depth. For example, device D with children O1 (which has child O2) and O3 yields
            // O1, O2, O3.
            if (bacnetDeviceCollection != null && bacnetDeviceCollection.Count > 0)
            {
                foreach (var item in bacnetDeviceCollection)
                {
                    // Only TREE_DEVICE_OBJECT nodes become objects; other nodes are only searched
                    // for descendants.
                    if (item.property.type == (int)TreeViewElementStatus.TREE_DEVICE_OBJECT)
                    {
                        ModifiedBacnetObject modifiedBacnetObject = BindBACnetDeviceObject(item);
                        if (modifiedBacnetObject != null)
                        {
                            modifiedBacnetObjects.Add(modifiedBacnetObject);
                        }
                    }
                    if (item.childNodes != null && item.childNodes.Count > 0)
                    {
                        modifiedBacnetObjects = GetModifiedBACnetDeviceObject(item.childNodes, modifiedBacnetObjects);
                    }
                }
            }
            return modifiedBacnetObjects;
        }

        /// <summary>
        /// This method generate bacnet objects
        /// </summary>
        /// <param name="deviceObjectItem"></param>
        /// <returns></returns>
        private ModifiedBacnetObject BindBACnetDeviceObject(TreeViewData deviceObjectItem)
        {
            try
            {
                ModifiedBacnetObject modifiedBacnetObject = new ModifiedBacnetObject();
                modifiedBacnetObject.bacnetDeviceClientId = Utilities.GetIpFromIpPort(deviceObjectItem.property.ipAddress) + "_" + deviceObjectItem.property.deviceId;
                modifiedBacnetObject.bacnetObjectClientId = deviceObjectItem.id;
                // int.Parse throws for an empty or non-numeric objectId such as "AI-1", as does a
                // missing objectProperty. The catch logs the error and the node is dropped from
                // the list.
                modifiedBacnetObject.instanceNumber = int.Parse(deviceObjectItem.objectProperty.objectId);
                // objectType holds, as text, the numeric type id that
                // Utilities.GetBacnetObjectTypeId returns for the object's type.
                modifiedBacnetObject.objectType = Utilities.GetBacnetObjectTypeId(deviceObjectItem.objectProperty.type).ToString();
                modifiedBacnetObject.objectName = deviceObjectItem.objectProperty.objectName;
                modifiedBacnetObject.lowLimit = deviceObjectItem.objectProperty.min;
                modifiedBacnetObject.highLimit = deviceObjectItem.objectProperty.max;
                modifiedBacnetObject.presentValue = deviceObjectItem.objectProperty.value;
                modifiedBacnetObject.units = deviceObjectItem.objectProperty.unit;
                modifiedBacnetObject.objectProperties = deviceObjectItem.objectProperty.itemProperties;

                return modifiedBacnetObject;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        #endregion BACNET_DEVICE_OBJECT_MAPPING

        #region TREND_MAPPING

        private List<ModifiedTrendDevice> BindModifiedTrendDevices()
        {
            List<ModifiedTrendDevice> modifiedTrendDevices = null;
            // Trend devices are looked for exactly two levels under the first TREE_PROTOCOL node:
            // first its IP_NETWORK children, then their TREND_DRIVER or JACE_DRIVER children.
            TreeViewData protocolStackItem = collectionBACnetTree.Where(device => device.property.type == (int)TreeViewElementStatus.TREE_PROTOCOL).FirstOrDefault();
            if (protocolStackItem != null && protocolStackItem.childNodes != null)
            {
                List<TreeViewData> ipNetworkItems = protocolStackItem.childNodes.Where(device => device.property.type == (int)ControllerType.IP_NETWORK).ToList();
                if (ipNetworkItems != null && ipNetworkItems.Count > 0)
                {
                    // The result is null when there is no protocol node or no IP network under it,
                    // and an empty list when networks exist but hold no drivers. This builder has
                    // no catch, so an exception here reaches the caller of BindMapping.
                    modifiedTrendDevices = new List<ModifiedTrendDevice>();
                    foreach (TreeViewData ipNetworkItem in ipNetworkItems)
                    {
                        if (ipNetworkItem.childNodes != null)
                        {
                            List<TreeViewData> trendDrivers = ipNetworkItem.childNodes.Where(device => device.property.type == (int)TreeViewElementStatus.TREE_TREND_DRIVER || device.property.type == (int)TreeViewElementStatus.TREE_JACE_DRIVER).ToList();
                            if (trendDrivers != null && trendDrivers.Count > 0)
                            {
                                foreach (TreeViewData trendDriver in trendDrivers)
                                {
                                    // The call passes no trend address, so trendAddress and
                                    // outstationNumber are empty strings for every device built
                                    // here.
                                    ModifiedTrendDevice modifiedTrendDevice = DesignModifiedTrendDevice(trendDriver);
                                    if (modifiedTrendDevice != null)
                                    {
                                        modifiedTrendDevices.Add(modifiedTrendDevice);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return modifiedTrendDevices;
        }

        /// <param name="item"></param>
        /// <param name="trendAddress"></param>
        /// <returns></returns>
        public ModifiedTrendDevice DesignModifiedTrendDevice(TreeViewData item, string trendAddress = "")
        {
            // Public so that other code can pass a trendAddress; the same value fills both
            // trendAddress and outstationNumber. No exception is caught here.
            ModifiedTrendDevice trendDevice = new ModifiedTrendDevice();
            trendDevice.trendDeviceClientId = item.id;
            trendDevice.ip = item.property.ipAddress;
            trendDevice.deviceId = item.property.deviceId;
            trendDevice.portNumber = item.portNo;
            trendDevice.trendAddress = trendAddress;
            // Set to empty text, not null, when the node has no otherControllerDetail.
            trendDevice.trendDeviceProperties = item.otherControllerDetail != null ? item.otherControllerDetail.deviceProperties : string.Empty;
            // controllerType is converted from the custom tree type by
            // Utilities.GetActualControllerTypeFromCustomType, whereas BACnet devices store the
            // tree type itself.
            trendDevice.controllerType = Utilities.GetActualControllerTypeFromCustomType(item.property.type).ToString();
            trendDevice.deviceName = item.headerName;
            trendDevice.lanNumber = item.property.lanNumber;
            trendDevice.outstationNumber = trendAddress;
            trendDevice.isActive = true;
            trendDevice.trendDriverDetails = DesignTrendDetails(item);
            return trendDevice;
        }

        /// <param name="item"></param>
        /// <returns></returns>
        private TrendDriverDetails DesignTrendDetails(TreeViewData item)
        {
            TrendDriverDetails trendDriverDetails = new TrendDriverDetails();
            // nodeNumber keeps its default when there is no controller detail, while cncPorts is
            // filled either way.
            if (item.otherControllerDetail != null)
            {
                trendDriverDetails.nodeNumber = item.otherControllerDetail.nodeNumber;
            }
            trendDriverDetails.cncPorts = DesignCncPorts(item);
            return trendDriverDetails;
        }

        /// <param name="item"></param>
        /// <returns></returns>
        private List<CncPorts> DesignCncPorts(TreeViewData item)
        {
            // Always returns a list, which is empty when there is no controller detail or port
            // list. Each port becomes one CncPorts entry, with its cnc value written as text.
            List<CncPorts> cncPorts = new List<CncPorts>();
            if (item.otherControllerDetail != null && item.otherControllerDetail.ports != null)
            {
                foreach (var port in item.otherControllerDetail.ports)
                {
                    cncPorts.Add(new CncPorts()
                    {
                        cncAddress = port.cnc.ToString(),
                        port = port.port,
                        isUsed = port.isUsed,
                        isDefault = port.isDefault
                    });
                }
            }
            return cncPorts;
        }

        #endregion TREND_MAPPING

        #region TREND_OBJECT_MAPPING

        private List<ModifiedTrendObject> BindModifiedTrendDeviceObject()
        {
            List<ModifiedTrendObject> modifiedTrendObjects = null;
            if (collectionBACnetTree != null && collectionBACnetTree.Count > 0)
            {
                try
                {
                    modifiedTrendObjects = new List<ModifiedTrendObject>();
                    // Trend objects are searched under the first TREE_PROTOCOL node. Without one
                    // the result is an empty list, while an exception anywhere in the walk gives
                    // null.
                    TreeViewData rootItem = collectionBACnetTree.Where(folder => folder.property.type == (int)TreeViewElementStatus.TREE_PROTOCOL).FirstOrDefault();
                    if (rootItem != null)
                    {
                        modifiedTrendObjects = GetModifiedTrendObjects(rootItem.childNodes, modifiedTrendObjects);
                    }
                }
                catch (Exception ex)
                {
                    modifiedTrendObjects = null;
                }
            }
            return modifiedTrendObjects;
        }

        /// <param name="trendDeviceCollection"></param>
        /// <param name="modifiedTrendObjects"></param>
        /// <returns></returns>
        private List<ModifiedTrendObject> GetModifiedTrendObjects(ObservableCollection<TreeViewData> trendDeviceCollection, List<ModifiedTrendObject> modifiedTrendObjects)
        {
            // Uses the same depth-first, pre-order accumulation into the passed list as
            // GetModifiedBACnetDeviceObject, but matches TREE_DRIVER_OBJECT nodes.
            if (trendDeviceCollection != null && trendDeviceCollection.Count > 0)
            {
                foreach (var item in trendDeviceCollection)
                {
                    if (item.property.type == (int)TreeViewElementStatus.TREE_DRIVER_OBJECT)
                    {
                        ModifiedTrendObject modifiedTrendObject = DesignModifiedTrendObject(item);
                        if (modifiedTrendObject != null)
                        {
                            modifiedTrendObjects.Add(modifiedTrendObject);
                        }
                    }
                    if (item.childNodes != null && item.childNodes.Count > 0)
                    {
                        modifiedTrendObjects = GetModifiedTrendObjects(item.childNodes, modifiedTrendObjects);
                    }
                }
            }
            return modifiedTrendObjects;
        }

        /// <param name="item"></param>
        /// <returns></returns>
        public static ModifiedTrendObject DesignModifiedTrendObject(TreeViewData item)
        {
            ModifiedTrendObject trendObject = new ModifiedTrendObject();
            try
            {
                trendObject.trendDeviceClientId = item.property.ipAddress + ":" + item.property.port + "_" + item.property.deviceId;
                trendObject.trendObjectClientId = item.id;
                // A non-numeric objectId or a missing objectProperty throws here. The catch
                // returns null without logging, and the caller leaves the node out.
                trendObject.instanceNumber = int.Parse(item.objectProperty.objectId);
                trendObject.objectName = item.objectProperty.objectName;
                trendObject.objectType = Utilities.GetBacnetObjectTypeId(item.objectProperty.type).ToString();
                trendObject.highLimit = item.objectProperty.max;
                trendObject.lowLimit = item.objectProperty.min;
                trendObject.presentValue = item.objectProperty.value;
                // roomName is always empty, and objectProperties comes from allObjectProperties
                // rather than the itemProperties used for BACnet objects.
                trendObject.roomName = string.Empty;
                trendObject.units = item.objectProperty.unit;
                trendObject.objectProperties = item.objectProperty.allObjectProperties;
            }
            catch (Exception ex)
            {
                return null;
            }
            return trendObject;
        }

        #endregion TREND_OBJECT_MAPPING
    }
}
