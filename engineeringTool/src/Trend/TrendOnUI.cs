/*
 * Builds and refreshes the Trend branch of the engineering tool's device tree and feeds the
 * properties grid. Device lists arrive as java.util.List values. AddTrendDevice places each device
 * under a LAN node inside every Trend LAN device node, using BindTrendTreeViewData to build the
 * node. A static registry of "lan_node" keys makes sure a LAN/node pair is inserted only once
 * until RemoveDeviceFromDictionary or ClearDeviceFromDictionary releases it. Object lists are
 * converted by TrendDeviceObject and then grouped under the device as object-type nodes with
 * object children. Tree and grid changes are pushed through the WPF dispatcher, because callers
 * such as the Task.Run in SetTrendDeviceObjectPropertiesInTreeViewData run off the UI thread.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using static engineeringTool.Models.TrendModel;
using engineeringTool.Views;
using java.util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using engineeringTool.Models;
using System.Windows.Threading;

namespace engineeringTool.Trend
{
    /// <summary>
    /// Holds no per-call state apart from the view it was built with, while the registry and the
    /// lock below are static and so shared by every instance.
    /// </summary>
    public class TrendOnUI
    {
        /// <summary>
        /// Registry of devices already placed in the tree, keyed "lan_node", with each value the
        /// same as its key. BindTrendTreeViewData returns a new node only for a key not in here,
        /// and then adds that key. RemoveDeviceFromDictionary and ClearDeviceFromDictionary are the
        /// only code here that take keys out again.
        /// </summary>
        public static ConcurrentDictionary<string, string> trendConcurrentDevices = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Gives access to the tree collection, the properties grid, the Trend transport and the
        /// Trend client used by the property methods.
        /// </summary>
        public EngineeringToolView toolView;
        /// <summary>
        /// Static, so AddTrendDevice calls from different instances or threads run one at a time
        /// against the shared tree and registry.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Stores the view that the property-grid and object-property methods read from later.
        /// </summary>
        public TrendOnUI(EngineeringToolView engineeringTool)
        {
            toolView = engineeringTool;
        }
        /// <summary>
        /// Walks the top-level nodes. For each Trend LAN device node it finds or creates the LAN
        /// child for the device's LAN, then adds the node built by BindTrendTreeViewData unless a
        /// sibling already has the same id or node number. The collection passed in is changed in
        /// place and is also returned, even after an exception. With refAdded true,
        /// BindTrendTreeViewData never returns a new node, so the call only refreshes the detail of
        /// an existing matching child.
        /// </summary>
        public ObservableCollection<TreeViewData> AddTrendDevice(ObservableCollection<TreeViewData> observableCollectionBACnetTree, TrendDevice objTrendDevice, bool refAdded = false)
        {
            try
            {
                // Held for the whole walk, so the find-or-create of the LAN node and the registry
                // check in BindTrendTreeViewData cannot interleave with another AddTrendDevice
                // call.
                lock (locker)
                {
                    if (observableCollectionBACnetTree != null && objTrendDevice != null)
                    {
                        // Iterates over a snapshot so that changes to the top-level collection
                        // during the walk cannot break the enumeration.
                        foreach (TreeViewData treeView in observableCollectionBACnetTree.ToList())
                        {
                            // Every LAN device node is visited. Once the first one gets the
                            // device, its registry key exists, so BindTrendTreeViewData returns
                            // null for the others and they get only an empty or existing LAN node.
                            if (treeView.property.type == ((int)CustomEnumOfMelvobexMapping.TREND_LAN_DEVICE))
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Before search lan node :" + objTrendDevice.getLan(), FixStrings.LOG_IN_FILE);
                                // Looks up the child for the device's LAN number. A null result
                                // leads to a new LAN node being created below, but only when the
                                // device has a non-blank name.
                                var treeViewLanNode = Utilities.CheckLanNodeUnderTrendDevice(treeView, objTrendDevice.getLan());
                                // A null name or a name of only spaces skips the device
                                // completely, before any LAN node is created for it.
                                if (objTrendDevice.getName() != null && objTrendDevice.getName().Trim(' ').Length > 0)
                                {
                                    if (treeViewLanNode == null)
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + objTrendDevice.getName() + " lan node initiated.", FixStrings.LOG_IN_FILE);
                                        treeViewLanNode = Utilities.AddLanNodeUnderTrendDevice(treeView, objTrendDevice.getLan());
                                    }
                                    if (treeViewLanNode != null)
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + objTrendDevice.getName() + " lan node created.", FixStrings.LOG_IN_FILE);
                                        // Yields null when the LAN/node key is already registered,
                                        // when refAdded is set, or when the name is blank. In
                                        // those cases nothing is added here.
                                        var treeViewData = BindTrendTreeViewData(treeViewLanNode, objTrendDevice, CustomEnumOfMelvobexMapping.TREND_IP_DEVICE, refAdded);
                                        if (treeViewData != null)
                                        {
                                            EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Design device to add in list:" + treeViewData.headerName, FixStrings.LOG_IN_FILE);
                                            // Guards against duplicates among the LAN node's
                                            // children by exact id or by node number. The registry
                                            // key has already been added by BindTrendTreeViewData
                                            // at this point, even if this check then finds a match
                                            // and skips the add.
                                            var treeViewFound = treeViewLanNode.childNodes.Where(x => x.id == treeViewData.id || x.otherControllerDetail.nodeNumber == treeViewData.otherControllerDetail.nodeNumber).FirstOrDefault();
                                            if (treeViewFound == null)
                                            {
                                                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Device added :" + treeViewData.headerName + "/" + objTrendDevice.getLan(), FixStrings.LOG_IN_FILE);
                                                // Invoke runs synchronously on the UI thread. The
                                                // bound collection is therefore only changed there,
                                                // and the node exists before it is persisted below.
                                                Application.Current.Dispatcher.Invoke(
                                                    System.Windows.Threading.DispatcherPriority.Normal,
                                                    new System.Threading.ThreadStart(delegate
                                                {
                                                    treeViewLanNode.childNodes.Add(treeViewData);
                                                }));
                                                // The node is saved through
                                                // LocalMappingRetrieveService only while a site id
                                                // is set. Without one, the device lives only in the
                                                // in-memory tree.
                                                if (UserDetail.GetSiteId().Length > 0)
                                                {
                                                    LocalMappingRetrieveService.GetInstance().UpdateInsertDevice(treeViewData);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + objTrendDevice.getName() + " lan node not created.", FixStrings.LOG_IN_FILE);
                                    }
                                }
                                else
                                {
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "skipped -- device name is empty.", FixStrings.LOG_IN_FILE);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                // Any failure, such as a uint.Parse overflow inside BindTrendTreeViewData, ends
                // the whole walk. It is logged and the partly updated collection is still
                // returned.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ep.Message);
            }
            return observableCollectionBACnetTree;
        }
        /// <summary>
        /// Feeds each non-null TrendDevice of a java.util.List into AddTrendDevice with refAdded
        /// false, logging its specification first. The same tree collection is returned on every
        /// path.
        /// </summary>
        public ObservableCollection<TreeViewData> BindRefreshMstpDevices(ObservableCollection<TreeViewData> observableCollectionBACnetTree, object trendDeviceObject)
        {
            // A value that is not a java.util.List becomes null here and is handed to
            // Utilities.CheckObjectListNull, whose false result leads to the "list is null" log.
            List list = trendDeviceObject as List;
            if (Utilities.CheckObjectListNull(list))
            {
                // java.util.List is indexed through size() and get(i), and each element is cast to
                // TrendDevice.
                for (int i = 0; i < list.size(); i++)
                {
                    TrendDevice module = (TrendDevice)list.get(i);
                    if (Utilities.CheckTrendDeviceNull(module))
                    {
                        CheckDeviceSpecification(module.getName(), module.getDeviceSpecifications());
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + module.getName() + "Trend IQEco Outstating device found.", FixStrings.LOG_IN_FILE);
                        // The return value is ignored because AddTrendDevice changes the same
                        // collection in place.
                        AddTrendDevice(observableCollectionBACnetTree, module, false);
                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend IQEco Outstating device object is null.", FixStrings.LOG_IN_FILE);
                    }
                }
                return observableCollectionBACnetTree;
            }
            else
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend IQEco Outstating device list is null.", FixStrings.LOG_IN_FILE);
                return observableCollectionBACnetTree;
            }
        }
        /// <summary>
        /// Follows the same path as BindRefreshMstpDevices and differs only in the log text. Each
        /// device still goes through AddTrendDevice, which uses the LAN taken from the device
        /// itself.
        /// </summary>
        public ObservableCollection<TreeViewData> BindRefreshIpDevices(ObservableCollection<TreeViewData> observableCollectionBACnetTree, object trendDeviceObject)
        {

            List list = trendDeviceObject as List;
            if (Utilities.CheckObjectListNull(list))
            {
                for (int i = 0; i < list.size(); i++)
                {
                    TrendDevice module = (TrendDevice)list.get(i);
                    if (Utilities.CheckTrendDeviceNull(module))
                    {
                        CheckDeviceSpecification(module.getName(), module.getDeviceSpecifications());
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + module.getName() + "Trend Outstating device found.", FixStrings.LOG_IN_FILE);
                        AddTrendDevice(observableCollectionBACnetTree, module, false);
                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend Outstating device object is null.", FixStrings.LOG_IN_FILE);
                    }
                }
                return observableCollectionBACnetTree;
            }
            else
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend Outstating device list is null.", FixStrings.LOG_IN_FILE);
                return observableCollectionBACnetTree;
            }
        }
        /// <summary>
        /// Builds a new device node under the given LAN node, or returns null. Before deciding, it
        /// refreshes the controller detail of any existing child with the same LAN and node. A new
        /// node is returned only when the "lan_node" key is not yet in trendConcurrentDevices and
        /// refAdded is false, and the key is registered at that moment. The LAN used everywhere is
        /// the device's own LAN when it is positive, otherwise the parent node's lanNumber.
        /// </summary>
        public TreeViewData BindTrendTreeViewData(TreeViewData treeViewData, TrendDevice trendTree, CustomEnumOfMelvobexMapping controllerType, bool refAdded = false)
        {
            if (trendTree != null)
            {
                var ports = trendTree.getPorts();
                var trendPortList = GetTrendPorts(ports);
                // The key is the LAN number and the node number joined by "_". For
                // example, LAN 5 and node 12 give "5_12". RemoveDeviceFromDictionary must be passed
                // a key built the same way.
                string dicKey = (trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber) + "_" + trendTree.getNode() + "";
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "TrendConcurrentDevices add -" + dicKey, FixStrings.LOG_IN_FILE);
                // Digits are joined as text, not added. For example, LAN 5, device id 3 and node
                // 12 give "5312". Later uint.Parse turns this into 5312, and it throws when the
                // joined text exceeds the uint range or contains a minus sign.
                string deviceId = (trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber) + "" + trendTree.getDeviceId() + "" + trendTree.getNode();
                // The node id is the IP text, a colon, the LAN, an underscore and the joined id.
                // With the example above it is getIp() + ":5_5312".
                string id = trendTree.getIp() + ":" + (trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber) + "_" + deviceId;
                if (treeViewData.childNodes != null && treeViewData.childNodes.Count > 0)
                {
                    // Runs only when the LAN node already has children. It refreshes the reference
                    // before the registry check, so a repeated report of a known device updates
                    // its ports and properties even though this method then returns null.
                    var treeViewFound = Utilities.GetTreeViewItemById(treeViewData.childNodes, trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber, trendTree.getNode(), new TreeViewData());
                    if (treeViewFound != null)
                    {
                        CheckDeviceSpecification(trendTree.getNode().ToString(), trendTree.getDeviceSpecifications());
                        // Replaces the whole detail object, so anything stored on the previous
                        // one, such as tObjectType, is not carried over.
                        treeViewFound.otherControllerDetail = new TrendControllerDetail() { trendDevice = trendTree, nodeNumber = trendTree.getNode(), ports = trendPortList, deviceProperties = BindDeviceSpecification(trendTree) };
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend device refernce updated.", FixStrings.LOG_IN_FILE);
                    }
                }
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "TrendConcurrentDevices -" + trendConcurrentDevices.Count, FixStrings.LOG_IN_FILE);
                // The key check and the refAdded flag both gate creation. A registered key or
                // refAdded true leads to the "already exist" branch and a null result.
                if (!trendConcurrentDevices.ContainsKey(dicKey) && !refAdded)
                {
                    if (trendTree.getLan() > 0)
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + trendTree.getName() + " / " + trendTree.getLan() + " Lan No.", FixStrings.LOG_IN_FILE_AND_WINDOW);
                    }
                    if (trendTree.getName() != null && trendTree.getName().Trim(' ').Length > 0)
                    {
                        // The display name comes from Utilities.UpdateTrendDeviceName using the
                        // device name and its node number, and is used for both header and
                        // tooltip.
                        var name = Utilities.UpdateTrendDeviceName(trendTree.getName(), trendTree.getNode().ToString());
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.NEW_TREND_DEVICE_FOUND + id);
                        // The raw TrendDevice is kept twice: as JSON text in strBacnetAddress, and
                        // as the live object in otherControllerDetail. Later object and property
                        // calls read it from there.
                        TreeViewData trendIpDevice = new TreeViewData
                        {
                            id = id,
                            portNo = trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber,
                            headerName = name,
                            tooltips = name,
                            deviceId = uint.Parse(deviceId),
                            strBacnetAddress = Utilities.JsonObjectToString(trendTree),
                            types = controllerType.ToString(),
                            property = Utilities.SetCommanProperty(id, string.Empty, string.Empty, string.Empty, trendTree.getIp(), deviceId, (trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber).ToString(), false, false, false, false, (int)controllerType, "", "", true, "", "", "", "", ""),
                            parentNode = treeViewData,
                            lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond(),
                            otherControllerDetail = new TrendControllerDetail() { nodeNumber = trendTree.getNode(), ports = trendPortList, trendDevice = trendTree, deviceProperties = BindDeviceSpecification(trendTree) }
                        };
                        // Sets lanNumber again after SetCommanProperty, which received the LAN
                        // only as a string. Later lookups by LAN read this integer.
                        trendIpDevice.property.lanNumber = trendTree.getLan() > 0 ? trendTree.getLan() : treeViewData.property.lanNumber;
                        // The key is registered only on this successful path. A blank name leaves
                        // it unregistered, so the same device can still be added after it gets a
                        // name.
                        trendConcurrentDevices.TryAdd(dicKey, dicKey);
                        return trendIpDevice;
                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend device name is empty.", FixStrings.LOG_IN_FILE);
                        return null;
                    }
                }
                else
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend device is already exist in tree.", FixStrings.LOG_IN_FILE);
                    return null;
                }
            }
            else
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Trend device is null.", FixStrings.LOG_IN_FILE);
                return null;
            }
        }
        /// <summary>
        /// Turns a java.util.List of TrendObject into TrendObjectModel entries tagged with the
        /// port's IP, the device's node number as deviceId, and the device's LAN as portNo. A null
        /// list or device yields an empty list. The result is logged as JSON before it is returned.
        /// </summary>
        public List<TrendObjectModel> TrendDeviceObject(object trendDeviceObject, TrendDevice trendDeviceT, ViewVCNCTrendPort trendTreeS)
        {
            List<TrendObjectModel> trendObjectModel = new List<TrendObjectModel>();
            if (trendDeviceObject != null && trendDeviceT != null)
            {
                // The cast, size() and get(i) calls follow the same pattern as the device lists.
                // Each element is then read as a TrendObject.
                List list = trendDeviceObject as List;
                for (int i = 0; i < list.size(); i++)
                {
                    // Each element has its own try. A bad element is logged and skipped while the
                    // rest are still converted.
                    try
                    {
                        TrendObject module = (TrendObject)list.get(i);
                        TObjectType type = module.gettObjectType();
                        trendObjectModel.Add(new TrendObjectModel()
                        {
                            ip = trendTreeS.ip,
                            instanceId = module.getInstanceNumber(),
                            name = module.getName(),
                            type = type.getType(),
                            deviceId = trendDeviceT.getNode().ToString(),
                            presentValue = module.getPresentValue(),
                            objectType = type,
                            portNo = trendDeviceT.getLan(),
                        });
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                    }
                }
            }
            EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + Utilities.JsonObjectToString(trendObjectModel), FixStrings.LOG_IN_FILE);

            return trendObjectModel;
        }
        /// <summary>
        /// Rebuilds the object-type level under a device node. All existing object-type groups are
        /// removed first, then one group is created per distinct object type in the models, each
        /// filled with its objects. Nothing is removed when the model list is null or empty. The
        /// same node is returned.
        /// </summary>
        public TreeViewData BindTrendDeviceObjectTypeInTreeViewData(TreeViewData treeViewData, List<TrendObjectModel> trendObjectModel)
        {
            if (trendObjectModel != null && trendObjectModel.Count > 0)
            {
                // Distinct keeps the order of first appearance, so the groups are added in the
                // order their types first occur in the list.
                var objectTypeIds = trendObjectModel.Select(o => o.type).Distinct().ToList();
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + Utilities.JsonObjectToString(objectTypeIds), FixStrings.LOG_IN_FILE);
                var lanNumber = (treeViewData.property.lanNumber);
                if (objectTypeIds != null && objectTypeIds.Count > 0)
                {
                    // Clearing before adding means that a second bind replaces the groups instead
                    // of doubling them. Children of other types stay where they are.
                    ClearObjectTypeFromTrendDevice(treeViewData);
                    foreach (var objectTypeId in objectTypeIds)
                    {
                        var objectTypeName = Utilities.UpdateTrendObjectTypeName(objectTypeId);
                        // The index is 1-based and counts the children present after clearing. For
                        // example, a device with two non-group children gives its first group
                        // index 3 and its second index 4.
                        TreeViewData otherControllerObject = new TreeViewData
                        {
                            index = treeViewData.childNodes.Count + 1,
                            deviceId = treeViewData.deviceId,
                            headerName = objectTypeName,
                            tooltips = objectTypeName,
                            types = Utilities.GetBacnetObjectTypeByTypeId(objectTypeId),
                            bacnetAddress = null,
                            strBacnetAddress = null,
                            property = Utilities.SetTrendCommanProperty(string.Empty, treeViewData.property.ipAddress, treeViewData.property.deviceId, treeViewData.portNo.ToString(), (int)CustomEnumOfMelvobexMapping.TREND_OBJECT_DEVICE),
                            parentNode = treeViewData,
                            otherControllerDetail = new TrendControllerDetail() { nodeNumber = treeViewData.otherControllerDetail.nodeNumber, ports = treeViewData.otherControllerDetail.ports, trendDevice = treeViewData.otherControllerDetail.trendDevice }
                        };
                        otherControllerObject.property.lanNumber = lanNumber;
                        // BindTrendDeviceObjectInTreeViewData adds to the group's own childNodes
                        // and returns that same collection, so this assignment keeps the children
                        // just added.
                        otherControllerObject.childNodes = BindTrendDeviceObjectInTreeViewData(otherControllerObject, objectTypeId, trendObjectModel);
                        treeViewData.childNodes.Add(otherControllerObject);
                    }
                }
            }
            return treeViewData;
        }
        /// <summary>
        /// Appends one object node to the group for every model whose type matches. Each node
        /// carries a composed id, a display name, and the group's node number, ports and device.
        /// The group's childNodes collection is returned.
        /// </summary>
        private ObservableCollection<TreeViewData> BindTrendDeviceObjectInTreeViewData(TreeViewData trendObjectTypeView, int objectType, List<TrendObjectModel> trendObjectModel)
        {
            if (trendObjectModel != null && trendObjectModel.Count > 0)
            {
                foreach (TrendObjectModel trendObject in trendObjectModel)
                {
                    if (trendObject.type == objectType)
                    {
                        var lanNumber = (trendObjectTypeView.property.lanNumber);
                        var objTypeName = Utilities.GetBacnetObjectTypeByTypeId(objectType);
                        // With a site id set, the name is built from the object name, the group
                        // header and the instance number. Without one, the group header is left
                        // out.
                        var objectName = (UserDetail.GetSiteId().Length > 0) ? Utilities.ModifyObjectName(trendObject.name, trendObjectTypeView.headerName, trendObject.instanceId.ToString()) : Utilities.ModifyObjectName(trendObject.name, trendObject.instanceId.ToString());
                        // The id joins the IP from ip:port, the LAN, the device's node number, the
                        // instance and the type with underscores. For example, LAN 5, node 12,
                        // instance 7 and type 3 give IP + "_5_12_7_3".
                        var bextObject = Utilities.GetIpFromIpPort(trendObjectTypeView.property.ipAddress) + "_" + lanNumber + "_" + trendObject.deviceId + "_" + trendObject.instanceId + "_" + trendObject.type;
                        TreeViewData otherControllerObject = new TreeViewData
                        {
                            id = bextObject,
                            index = trendObjectTypeView.childNodes.Count + 1,
                            headerName = objectName,
                            tooltips = objectName,
                            types = objTypeName,
                            deviceId = uint.Parse(trendObject.instanceId.ToString()),
                            objectProperty = Utilities.SetObjectProperty(trendObject.instanceId.ToString(), trendObject.name, trendObject.name, string.Empty, string.Empty, string.Empty, string.Empty, objTypeName, string.Empty, Utilities.GetServerId()),
                            property = Utilities.SetCommanProperty(bextObject, string.Empty, string.Empty, trendObject.instanceId.ToString(), trendObjectTypeView.property.ipAddress, trendObjectTypeView.property.deviceId, trendObjectTypeView.property.port, false, false, false, false, (int)CustomEnumOfMelvobexMapping.TREND_OBJECT, "", "", true),
                            parentNode = trendObjectTypeView,
                            strBacnetAddress = string.Empty,
                            lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond(),
                            otherControllerDetail = new TrendControllerDetail() { tObjectType = trendObject.objectType, nodeNumber = trendObjectTypeView.otherControllerDetail.nodeNumber, ports = trendObjectTypeView.otherControllerDetail.ports, trendDevice = trendObjectTypeView.otherControllerDetail.trendDevice }
                        };

                        trendObjectTypeView.property.lanNumber = lanNumber;
                        trendObjectTypeView.childNodes.Add(otherControllerObject);
                    }
                }
            }
            return trendObjectTypeView.childNodes;
        }
        /// <summary>
        /// Copies the name, present value, bottom and top range, and units of a fetched TrendObject
        /// into the node's objectProperty. A null object leaves the node unchanged. The same node
        /// is returned.
        /// </summary>
        public TreeViewData BindTrendDeviceObjectPropertiesInTreeViewData(TreeViewData trendObjectObjectView, TrendObject trendObject)
        {
            if (trendObject != null)
            {
                trendObjectObjectView.objectProperty.objectName = trendObject.getName();
                trendObjectObjectView.objectProperty.value = trendObject.getPresentValue();
                trendObjectObjectView.objectProperty.min = trendObject.getBottomRange();
                trendObjectObjectView.objectProperty.max = trendObject.getTopRange();
                trendObjectObjectView.objectProperty.unit = trendObject.getUnits();
            }
            return trendObjectObjectView;
        }
        /// <summary>
        /// Runs on the thread pool. It fetches live properties only when allObjectProperties is
        /// null or empty, a transport exists, and both the node and the port carry the needed Trend
        /// details. Every path ends by showing the node in the properties grid, and the task's
        /// result is the same node.
        /// </summary>
        public Task<TreeViewData> SetTrendDeviceObjectPropertiesInTreeViewData(TreeViewData trendObjectObjectView, ViewVCNCTrendPort vCNCTrendPort)
        {
            return Task.Run(async () =>
            {
                // This test is true exactly when allObjectProperties is null or empty. A node with
                // cached text skips the device request.
                if ((trendObjectObjectView.objectProperty.allObjectProperties == null) || (trendObjectObjectView.objectProperty.allObjectProperties != null && trendObjectObjectView.objectProperty.allObjectProperties == string.Empty))
                {
                    if (toolView.tTransport != null)
                    {
                        if (trendObjectObjectView.otherControllerDetail != null && trendObjectObjectView.otherControllerDetail.trendDevice != null && trendObjectObjectView.otherControllerDetail.tObjectType != null && vCNCTrendPort != null && vCNCTrendPort.trendDevice != null)
                        {
                            // Works out the object type again from the node's type name and stores
                            // it on the node. The request and any later reads then use a type that
                            // matches objectProperty.type.
                            var objectType = TObjectType.getObjectType(Utilities.GetBacnetObjectTypeId(trendObjectObjectView.objectProperty.type));
                            trendObjectObjectView.otherControllerDetail.tObjectType = objectType;
                            // Queries the node's own Trend device through the port's device.
                            // objectId must parse as an int, and a parse failure or a failed
                            // request faults the returned task.
                            var result = await toolView.trendClient.GetTrendObjectProperties(trendObjectObjectView.otherControllerDetail.trendDevice, vCNCTrendPort.trendDevice, objectType, int.Parse(trendObjectObjectView.objectProperty.objectId));
                            BindTrendDeviceObjectPropertiesInTreeViewData(trendObjectObjectView, result);
                            // Called from the pool thread. GetTrendObjectProperties switches to
                            // the UI thread itself before it touches the grid.
                            GetTrendObjectProperties(trendObjectObjectView, toolView);
                        }
                        else
                        {
                            GetTrendObjectProperties(trendObjectObjectView, toolView);
                        }
                    }
                    else
                    {
                        GetTrendObjectProperties(trendObjectObjectView, toolView);
                    }
                }
                else
                {
                    GetTrendObjectProperties(trendObjectObjectView, toolView);
                }
                return trendObjectObjectView;
            });
        }
        /// <summary>
        /// Shows the node in the properties grid on the UI thread. Trend LAN device and controller
        /// nodes get device properties, and any other node gets object properties. A null node, a
        /// null tree, or any exception clears the grid and its title.
        /// </summary>
        public void GetTrendObjectProperties(TreeViewData newItemSource, EngineeringToolView engineeringToolView)
        {
            // Invoke blocks the caller until the grid is updated, so the task in
            // SetTrendDeviceObjectPropertiesInTreeViewData finishes only after the grid shows the
            // node.
            Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new System.Threading.ThreadStart(delegate
            {
                try
                {
                    if (newItemSource != null && engineeringToolView.observableCollectionBACnetTree != null)
                    {
                        // Only these two node types are treated as devices, and every other type
                        // goes to the object binder.
                        if (newItemSource.property.type == ((int)CustomEnumOfMelvobexMapping.TREND_LAN_DEVICE) || newItemSource.property.type == ((int)CustomEnumOfMelvobexMapping.TREND_CONTROLLER))
                        {
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetTrendDeviceProperties(newItemSource);
                            // The grid's title follows the type name of whatever object was just
                            // selected.
                            engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                        }
                        else
                        {
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetTrendObjectProperties(newItemSource);
                            engineeringToolView.propertiesGrid.Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                        }
                    }
                    else
                    {
                        engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
                        engineeringToolView.propertiesGrid.Title = string.Empty;
                    }
                }
                catch (Exception)
                {
                    // Any failure in the binders leaves an empty grid instead of stale content.
                    engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
                    engineeringToolView.propertiesGrid.Title = string.Empty;
                }
            }));
        }
        /// <summary>
        /// Converts a java.util.List of Port into TrendPort entries and skips null elements. A null
        /// list gives an empty list. Every entry starts with isDefault false.
        /// </summary>
        public List<TrendPort> GetTrendPorts(List ports)
        {
            List<TrendPort> trendPorts = new List<TrendPort>();
            if (ports != null)
            {
                for (int i = 0; i < ports.size(); i++)
                {
                    Port port = (Port)ports.get(i);
                    if (port != null)
                    {
                        trendPorts.Add(new TrendPort()
                        {
                            cnc = port.getCncAddress(),
                            isUsed = port.isUsed(),
                            port = port.getPort(),
                            isDefault = false,
                        });
                    }
                }
            }
            return trendPorts;
        }
        /// <summary>
        /// Releases a "lan_node" key so that BindTrendTreeViewData can create that device again.
        /// The key must be built as "lan_node", the same way as in BindTrendTreeViewData. It
        /// returns true whenever the registry was non-empty, even if the key was not present, and
        /// false only for an empty registry.
        /// </summary>
        public bool RemoveDeviceFromDictionary(string deviceId)
        {
            if (trendConcurrentDevices != null && trendConcurrentDevices.Count > 0)
            {
                string existingData = string.Empty;
                // When the key is absent, TryRemove leaves existingData at its default, so the log
                // shows no value.
                trendConcurrentDevices.TryRemove(deviceId, out existingData);
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceId + " Device Deleted : " + existingData, FixStrings.LOG_IN_FILE_AND_WINDOW);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Empties the whole registry, so every device can be added to the tree again on the next
        /// refresh.
        /// </summary>
        public void ClearDeviceFromDictionary()
        {
            if (trendConcurrentDevices != null && trendConcurrentDevices.Count > 0)
            {
                trendConcurrentDevices.Clear();
            }
        }
        /// <summary>
        /// Removes every object-type group under the device, together with the object nodes inside
        /// them. Other children are kept, and a null device or child list does nothing.
        /// </summary>
        public void ClearObjectTypeFromTrendDevice(TreeViewData trendDevice)
        {
            if (trendDevice != null && trendDevice.childNodes != null)
            {
                // Loops over a snapshot because removing from the live collection while
                // enumerating it would throw.
                foreach (var objectTypeController in trendDevice.childNodes.ToList())
                {
                    if (objectTypeController.property.type == ((int)CustomEnumOfMelvobexMapping.TREND_OBJECT_DEVICE))
                    {
                        trendDevice.childNodes.Remove(objectTypeController);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the input LAN number when the list contains it, and -1 otherwise, including for
        /// a null or empty list. For example, [1, 5] with input 5 gives 5, and with input 3 gives
        /// -1. An input of -1 found in the list also returns -1, the same as not found.
        /// </summary>
        public int CheckLanNo(List<int> trendLans, int inputLanNo)
        {
            if (trendLans != null && trendLans.Count > 0)
            {
                foreach (var lan in trendLans)
                {
                    if (lan == inputLanNo)
                    {
                        return lan;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Only logs the device's communication short name, or a null message, to both file and
        /// window. It changes nothing.
        /// </summary>
        public void CheckDeviceSpecification(string deviceName, DeviceSpecifications tDeviceSpecifications)
        {
            if (tDeviceSpecifications != null)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceName + " Target Device Specification :" + tDeviceSpecifications.getwCommShortName(), FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
            else
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceName + " Target Device Specification is null.", FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }
        /// <summary>
        /// Collects name/value pairs for the device and returns them serialized by
        /// Utilities.JsonObjectToString. The order is name, node, LAN, then the specification
        /// fields, and blank text values are left out. A null device or an exception still
        /// serializes whatever was collected up to that point.
        /// </summary>
        public string BindDeviceSpecification(TrendDevice deviceSpecifications)
        {
            List<TrendDeviceAndObjectProperties> trendDeviceAndObjectProps = new List<TrendDeviceAndObjectProperties>();
            try
            {
                TrendDeviceAndObjectProperties trendDeviceAndObjectProp = new TrendDeviceAndObjectProperties();
                if (deviceSpecifications != null)
                {
                    if (deviceSpecifications.getName() != null)
                    {
                        // BindNameAndValueProperties returns null for an empty value, so an empty
                        // device name adds nothing, and the null check below skips it.
                        trendDeviceAndObjectProp = BindNameAndValueProperties("Device Name", deviceSpecifications.getName());
                        if (trendDeviceAndObjectProp != null)
                        {
                            trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                        }
                    }
                    var nodeNumber = deviceSpecifications.getNode();
                    // Numeric values always produce a non-empty string, so node number and LAN
                    // number are always listed for a non-null device.
                    trendDeviceAndObjectProp = BindNameAndValueProperties("Node Number", deviceSpecifications.getNode().ToString());
                    if (trendDeviceAndObjectProp != null)
                    {
                        trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                    }
                    var lanNo = deviceSpecifications.getLan();
                    trendDeviceAndObjectProp = BindNameAndValueProperties("Lan Number", deviceSpecifications.getLan().ToString());
                    if (trendDeviceAndObjectProp != null)
                    {
                        trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                    }
                    if (deviceSpecifications.getDeviceSpecifications() != null)
                    {
                        DeviceSpecifications deviceSpecification = deviceSpecifications.getDeviceSpecifications();
                        var trendFirmVer = deviceSpecification.getFirmwareVersionForSpecificationQuery();
                        trendDeviceAndObjectProp = BindNameAndValueProperties("Firmware Version For Specification Query", deviceSpecification.getFirmwareVersionForSpecificationQuery().ToString());
                        if (trendDeviceAndObjectProp != null)
                        {
                            trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                        }
                        var softwareIssueNo = deviceSpecification.getSoftwareIssueNumber();
                        trendDeviceAndObjectProp = BindNameAndValueProperties("Software Issue Number", deviceSpecification.getSoftwareIssueNumber().ToString());
                        if (trendDeviceAndObjectProp != null)
                        {
                            trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                        }
                        // The text fields are checked with IsNullOrEmpty first, so only present
                        // values become rows.
                        if (!string.IsNullOrEmpty(deviceSpecification.getVersion()))
                        {
                            trendDeviceAndObjectProp = BindNameAndValueProperties("Version", deviceSpecification.getVersion().ToString());
                            if (trendDeviceAndObjectProp != null)
                            {
                                trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                            }
                        }
                        var wCommLetter = deviceSpecification.getwCommLetter();
                        if (wCommLetter != null)
                        {
                            trendDeviceAndObjectProp = BindNameAndValueProperties("W Comm Letter", wCommLetter.ToString());
                            if (trendDeviceAndObjectProp != null)
                            {
                                trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                            }
                        }
                        if (!string.IsNullOrEmpty(deviceSpecification.getwCommLongName()))
                        {
                            trendDeviceAndObjectProp = BindNameAndValueProperties("W Comm Long Name", deviceSpecification.getwCommLongName().ToString());
                            if (trendDeviceAndObjectProp != null)
                            {
                                trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                            }
                        }
                        if (!string.IsNullOrEmpty(deviceSpecification.getwCommRequestType()))
                        {
                            trendDeviceAndObjectProp = BindNameAndValueProperties("W Comm Request Type", deviceSpecification.getwCommRequestType().ToString());
                            if (trendDeviceAndObjectProp != null)
                            {
                                trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                            }
                        }
                        if (!string.IsNullOrEmpty(deviceSpecification.getwCommShortName()))
                        {
                            trendDeviceAndObjectProp = BindNameAndValueProperties("W Comm Short Name", deviceSpecification.getwCommShortName().ToString());
                            if (trendDeviceAndObjectProp != null)
                            {
                                trendDeviceAndObjectProps.Add(trendDeviceAndObjectProp);
                            }
                        }
                    }
                }
                else
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + " Target Device Specification is null.", FixStrings.LOG_IN_FILE_AND_WINDOW);
                }
            }
            catch (Exception ep)
            {
                // Logged to file and window. The list built so far is still serialized below, so
                // the grid shows a partial set.
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceSpecifications.getName() + " device properties is giving exception - " + ep.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
            return Utilities.JsonObjectToString(trendDeviceAndObjectProps);

        }
        /// <summary>
        /// Pairs a label with its value for the device property list. A null or empty name or value
        /// gives null, which callers skip.
        /// </summary>
        public TrendDeviceAndObjectProperties BindNameAndValueProperties(string name, string value)
        {
            if (name != null && value != null && name.Length > 0 && value.Length > 0)
            {
                TrendDeviceAndObjectProperties trendDeviceAndObjectProperties = new TrendDeviceAndObjectProperties();
                trendDeviceAndObjectProperties.name = name;
                trendDeviceAndObjectProperties.value = value;
                return trendDeviceAndObjectProperties;
            }
            return null;
        }
    }
}
