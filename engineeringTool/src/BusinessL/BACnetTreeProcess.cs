/*
 * Converts BACnet device mappings between flat MappingBacnetDevice/MappingObject records and the
 * TreeViewData hierarchy the tool displays, and keeps that tree's numbering, selection, object
 * labels and tooltips current. Loading builds controller → device → object-type → object nodes.
 * Saving walks the same shape back into records. The raw JSON BACnet address is carried in
 * strBacnetAddress, so a load-then-save round trip returns it unchanged. Long walks run on the
 * thread pool through Task.Run, while changes to bound nodes go through
 * Application.Current.Dispatcher.Invoke, which blocks the worker until the UI thread has applied
 * them. Object labels count connected mapped leaves in a second tree that share the object's id,
 * and object paths are rebuilt from the site's container rows.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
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
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Holds no state except the mapping layer below. Every public method takes the collections it
    /// works on as arguments, and several change those nodes in place, so callers must pass the
    /// live bound collections for the view to reflect the result.
    /// </summary>
    public static class BACnetTreeProcess
    {
        /// <summary>
        /// Created once, on first use of the class, and reused by every call of the public
        /// GetMelvobexDeviceObjectPath.
        /// </summary>
        private static MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();

        /// <summary>
        /// Gives each node a 1-based index within its own collection and recurses, so every level
        /// is numbered separately. Example: three roots whose second has two children yield roots
        /// 1, 2, 3 and children 1, 2.
        /// </summary>
        public static void UpdateBacnetObjectIndexCount(ObservableCollection<TreeViewData> bacnetDevice)
        {
            int count = 0;
            foreach (TreeViewData device in bacnetDevice)
            {
                // Both branches number the node the same way; only nodes with a non-empty child
                // list are recursed into, and a null childNodes is treated as a leaf.
                if (device.childNodes != null && device.childNodes.Count > 0)
                {
                    device.index = count + 1;
                    UpdateBacnetObjectIndexCount(device.childNodes);
                    count++;
                }
                else
                {
                    device.index = count + 1;
                    count++;
                }
            }
        }

        /// <summary>
        /// Runs the whole tree walk on a thread-pool thread and yields one property list per
        /// scanned BACnet object, in tree order.
        /// </summary>
        public static Task<List<List<bacnetDeviceAndObjectProperties>>> ScanAllBACnetObject(ObservableCollection<TreeViewData> bacnetTreeview, BACnetClientProcess bACnetClientProcess)
        {
            return Task.Run(() =>
            {
                return ScanObjectOfBacnetDevices(bacnetTreeview, new List<List<bacnetDeviceAndObjectProperties>>(), bACnetClientProcess);
            });
        }

        /// <summary>
        /// Every node whose type is not bacnetObject is treated as a container and its childNodes
        /// enumerated, so such nodes must have a non-null child list or the walk throws.
        /// </summary>
        private static List<List<bacnetDeviceAndObjectProperties>> ScanObjectOfBacnetDevices(ObservableCollection<TreeViewData> bacnetTreeview, List<List<bacnetDeviceAndObjectProperties>> bacnetDeviceAndObjectProperties, BACnetClientProcess bACnetClientProcess)
        {
            foreach (TreeViewData item in bacnetTreeview)
            {
                if (item.property.type == ConfigurationProperties.bacnetObject)
                {
                    // Unscanned object leaves are skipped silently and add nothing to the result.
                    if (Utilities.IsObjectScanned(item))
                    {
                        bacnetDeviceAndObjectProperties.Add(bACnetClientProcess.GetBacnetDeviceOrObjectPropertiesWithoutAsync(item));
                    }
                }
                else
                {
                    // The same list instance is passed down and handed back, so the reassignment
                    // only keeps the reference; items from all levels end up in one list.
                    bacnetDeviceAndObjectProperties = ScanObjectOfBacnetDevices(item.childNodes, bacnetDeviceAndObjectProperties, bACnetClientProcess);
                }
            }
            return bacnetDeviceAndObjectProperties;
        }

        /// <summary>
        /// Replaces the current move selection with the single clicked item. Previously selected
        /// keys get a transparent highlight and lose focus, the dictionary is emptied, and the new
        /// item is added and focused on the UI thread.
        /// </summary>
        public static Task<Dictionary<TreeViewData, string>> ChangeSelectedTreeViewItemState(Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove, object bacnetTreeviewItem)
        {
            return Task.Run(() =>
            {
                List<TreeViewData> itemsWhichAreNotInterested = new List<TreeViewData>();
                foreach (TreeViewData key in selectedScannedBacnetDeviceItemsForMove.Keys)
                {
                    key.isSelected = FixStrings.ColorTransparentString;
                    key.isFocused = false;
                }
                // Clearing before the add means the returned dictionary holds at most the newly
                // clicked item.
                selectedScannedBacnetDeviceItemsForMove.Clear();
                // Focus is set through the dispatcher because isFocused belongs to a bound tree
                // node. Invoke is synchronous, so the add below has finished before the task
                // returns.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                {
                    if (bacnetTreeviewItem != null)
                    {
                        TreeViewData tempTreeViewData = bacnetTreeviewItem as TreeViewData;
                        if (!selectedScannedBacnetDeviceItemsForMove.ContainsKey(tempTreeViewData))
                        {
                            // Only the key matters here; the value is stored as null.
                            selectedScannedBacnetDeviceItemsForMove.Add(tempTreeViewData, null);
                        }
                        tempTreeViewData.isFocused = true;
                    }
                }));
                return selectedScannedBacnetDeviceItemsForMove;
            });
        }

        /// <summary>
        /// Builds device nodes from saved mapping records. Direct IP controllers go under the first
        /// IP controller root. MSTP or routed devices then go under the IP device whose ipAddress
        /// equals the record's ip. The top-level list is sorted and returned.
        /// </summary>
        public static Task<ObservableCollection<TreeViewData>> DesignBacnetDeviceMapping(List<MappingBacnetDevice> mappingBacnetDevices, BACnetClientProcess bACnetClientProcess, ObservableCollection<TreeViewData> bacnetTreeview, EngineeringToolView toolView)
        {
            return Task.Run(() =>
            {
                // The whole build runs on the UI thread because it adds nodes into collections the
                // tree view is bound to.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                {
                    TreeViewData deviceTree = bacnetTreeview.Where(device => device.property.type == FixStrings.ipController).FirstOrDefault();
                    TreeViewData MstpIpControllerTree = bacnetTreeview.Where(device => device.property.type == FixStrings.MSTPController).FirstOrDefault();
                    // Without an IP controller root nothing is added, the save state and client
                    // device cache stay as they were, and only the sort below still runs.
                    if (deviceTree != null)
                    {
                        foreach (MappingBacnetDevice item in mappingBacnetDevices)
                        {
                            try
                            {
                                var bacnetAddress = JsonConvert.DeserializeObject<BacnetAddress>(item.bacnetAddress);
                                // First pass: only IP controller records whose deserialized
                                // address has no RoutedSource become direct children of the IP
                                // root. A record whose JSON fails to deserialize is logged and
                                // skipped.
                                if (item.controllerType == ConfigurationProperties.ipController.ToString() && bacnetAddress.RoutedSource == null)
                                {
                                    TreeViewData localDevice = DesignBACnetDeviceInTreeViewData(deviceTree, item, true, bacnetTreeview);
                                    if (localDevice != null)
                                    {
                                        deviceTree.childNodes.Add(localDevice);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_BACNET_DEVICE_TREE_FAILED, PrintLogs.YES.ToString());
                                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                            }
                        }
                        //Upload devices based on mstp and ip devices
                        foreach (MappingBacnetDevice item in mappingBacnetDevices)
                        {
                            // The second pass must run after the first, because its parents are
                            // the IP device nodes the first pass added.
                            try
                            {
                                var bacnetAddress = JsonConvert.DeserializeObject<BacnetAddress>(item.bacnetAddress);
                                if (item.controllerType == ConfigurationProperties.MSTPController.ToString() || bacnetAddress.RoutedSource != null)
                                {
                                    // Parent lookup matches the record's ip against the IP
                                    // devices' ipAddress. If none matches, the device is still
                                    // built with a null parent and then dropped.
                                    TreeViewData designMstpDevice = deviceTree.childNodes.Where(device => device.property.ipAddress == item.ip).FirstOrDefault();
                                    TreeViewData localDevice = DesignBACnetDeviceInTreeViewData(designMstpDevice, item, false, bacnetTreeview);
                                    if (localDevice != null && designMstpDevice != null)
                                    {
                                        designMstpDevice.childNodes.Add(localDevice);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_BACNET_DEVICE_TREE_FAILED, PrintLogs.YES.ToString());
                                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                            }
                        }
                        // Runs only when the IP root exists. It marks the view's mapping as
                        // unsaved and then clears and resets the client's device state, after both
                        // passes have finished.
                        toolView.IsSave = false;
                        toolView.BindMappingStatusImage(MappingSave.UNSAVED);
                        bACnetClientProcess.ClearDevice();
                        bACnetClientProcess.ResetDevice();
                    }
                }));
                // Sorting happens on the worker thread after Invoke has returned. Callers should
                // use the returned collection, since the result of SortTreeviewData replaces the
                // local reference.
                bacnetTreeview = Utilities.SortTreeviewData(bacnetTreeview);
                return bacnetTreeview;
            });
        }

        /// <summary>
        /// Builds one device node together with its object-type and object subtrees. On any
        /// exception it logs and returns null, and callers then skip the device.
        /// </summary>
        private static TreeViewData DesignBACnetDeviceInTreeViewData(TreeViewData parent, MappingBacnetDevice mappingBacnetDevice, bool ipController, ObservableCollection<TreeViewData> bacnetTreeview)
        {
            try
            {
                BacnetAddress _modifiedBacnetAddress = JsonConvert.DeserializeObject<BacnetAddress>(mappingBacnetDevice.bacnetAddress.ToString());
                TreeViewData objBacnetDevice = new TreeViewData();
                objBacnetDevice.id = mappingBacnetDevice.bacnetDeviceClientId;
                // Index comes from the size of the top-level collection, not from the parent's
                // child count.
                objBacnetDevice.index = bacnetTreeview.Count + 1;
                objBacnetDevice.portNo = mappingBacnetDevice.portNumber;
                objBacnetDevice.headerName = mappingBacnetDevice.deviceName;
                // A deviceId that is not a valid unsigned number throws here, so the whole device
                // is dropped.
                objBacnetDevice.deviceId = uint.Parse(mappingBacnetDevice.deviceId);
                objBacnetDevice.bacnetAddress = _modifiedBacnetAddress;
                // Keeps the raw JSON address so that DesignBACnetDevice can write it back
                // unchanged when saving.
                objBacnetDevice.strBacnetAddress = mappingBacnetDevice.bacnetAddress.ToString();
                objBacnetDevice.objectProperty = Utilities.SetObjectProperty(mappingBacnetDevice.bacnetDeviceClientId, mappingBacnetDevice.deviceName, mappingBacnetDevice.deviceName, string.Empty, string.Empty
                    , string.Empty, string.Empty, string.Empty, mappingBacnetDevice.deviceProperties, Utilities.GetServerId());
                // The ipController flag chooses both the types string and the property type,
                // marking the node as an IP or an MSTP controller.
                objBacnetDevice.types = ipController ? ConfigurationProperties.ipController.ToString() : ConfigurationProperties.MSTPController.ToString();
                objBacnetDevice.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, mappingBacnetDevice.ip, mappingBacnetDevice.deviceId.ToString(), mappingBacnetDevice.portNumber.ToString(), false, false, false, false, ipController ? ConfigurationProperties.ipController : ConfigurationProperties.MSTPController, String.Empty, "", true, String.Empty, "", "", "", "");
                objBacnetDevice.parentNode = parent;
                objBacnetDevice.childNodes = DesignLocalMappingTypes(mappingBacnetDevice.objects, mappingBacnetDevice, objBacnetDevice, _modifiedBacnetAddress);
                return objBacnetDevice;
            }
            catch (Exception e)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_BACNET_DEVICE_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Groups a device's objects into one node per distinct objectType string. Example: objects
        /// typed "0", "0", "3" give two type nodes, the first holding two objects. The type nodes
        /// are sorted before being returned.
        /// </summary>
        private static ObservableCollection<TreeViewData> DesignLocalMappingTypes(List<MappingObject> mappedObjects, MappingBacnetDevice currentItem, TreeViewData parentItem, BacnetAddress _modifiedBacnetAddress)
        {
            var types = mappedObjects.Select(o => o.objectType.ToString()).Distinct().ToList();
            ObservableCollection<TreeViewData> objectType = new ObservableCollection<TreeViewData>();
            foreach (var type in types)
            {
                try
                {
                    TreeViewData subObject = new TreeViewData();
                    subObject.index = objectType.Count + 1;
                    subObject.deviceId = uint.Parse(currentItem.deviceId);
                    // objectType holds a numeric type id as text. A value that fails int.Parse is
                    // logged, and that type node and all of its objects are left out.
                    subObject.headerName = Utilities.ModifyObjectTypes(Utilities.GetBacnetObjectTypeByTypeId(int.Parse(type.ToString())));
                    subObject.types = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(type.ToString()));
                    // Children are built before the remaining fields are set. They receive this
                    // node as parent and only need the reference, not its other values.
                    subObject.childNodes = DesignLocalMappingBacnetObject(mappedObjects, type, currentItem, subObject, _modifiedBacnetAddress);
                    subObject.bacnetAddress = _modifiedBacnetAddress;
                    subObject.strBacnetAddress = currentItem.bacnetAddress;
                    subObject.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, _modifiedBacnetAddress.ToString(), currentItem.deviceId.ToString(), string.Empty, true, false, false, false
                        , ConfigurationProperties.bacnetObjectType, String.Empty, "", true, String.Empty, "", "", "", "");
                    subObject.parentNode = parentItem;
                    objectType.Add(subObject);
                }
                catch (Exception e)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_LOCAL_MAPPING_TYPE_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                }
            }
            // Index was assigned in insertion order before sorting, so it may not match the final
            // position.
            objectType = Utilities.SortTreeviewData(objectType);
            return objectType;
        }

        /// <summary>
        /// Builds the object leaves for one type. Objects whose objectType string equals types
        /// exactly are taken in ascending instanceNumber order, and the result is sorted again
        /// before it is returned.
        /// </summary>
        private static ObservableCollection<TreeViewData> DesignLocalMappingBacnetObject(List<MappingObject> mappedObjects, string types, MappingBacnetDevice currentItem, TreeViewData parentItem, BacnetAddress _modifiedBacnetAddress)
        {
            ObservableCollection<TreeViewData> subObjects = new ObservableCollection<TreeViewData>();
            // Matching is an ordinal string comparison, so the same id written differently, for
            // example "03" and "3", would not match.
            var bacnetObjects = mappedObjects.Where(person => person.objectType == types).OrderBy(x => x.instanceNumber).ToList();
            foreach (MappingObject bacnetObject in bacnetObjects)
            {
                try
                {
                    string obj = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(bacnetObject.objectType.ToString())).ToString();
                    string _modifiedBacnetObjectTypes = Utilities.ModifyObjectTypes(Utilities.GetBacnetObjectTypeByTypeId(int.Parse(bacnetObject.objectType.ToString())).ToString());
                    string _modifiedObjectName = Utilities.ModifyObjectName(bacnetObject.objectName.ToString(), _modifiedBacnetObjectTypes, bacnetObject.instanceNumber.ToString());
                    // For object leaves, deviceId holds the object's instance number. A negative
                    // instance fails uint.Parse, and that object is logged and skipped.
                    TreeViewData obj1 = new TreeViewData { id = bacnetObject.bacnetObjectClientId.ToString(), index = subObjects.Count + 1, headerName = _modifiedObjectName, tooltips = _modifiedObjectName, types = obj, deviceId = uint.Parse(bacnetObject.instanceNumber.ToString()), bacnetAddress = _modifiedBacnetAddress, strBacnetAddress = currentItem.bacnetAddress, objectProperty = DragAndDropService.GetInstance().SetObjectProperty(bacnetObject, obj, (int)PluginIndex.BacnetTreeviewSetting), property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, bacnetObject.instanceNumber.ToString(), _modifiedBacnetAddress.ToString(), currentItem.deviceId.ToString(), String.Empty, true, false, false, false, ConfigurationProperties.bacnetObject, String.Empty, "", true, String.Empty, "", "", "", ""), parentNode = parentItem };
                    subObjects.Add(obj1);
                }
                catch (Exception e)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.LOCAL_MAPPING_BACNET_OBJECT_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                }
            }
            subObjects = Utilities.SortTreeviewData(subObjects);
            return subObjects;
        }

        /// <summary>
        /// Turns the tree back into mapping records. Top-level IP or MSTP controller nodes are
        /// converted, along with any MSTP controller among each top-level node's direct children.
        /// Deeper levels are not searched for devices.
        /// </summary>
        public static List<MappingBacnetDevice> DesignBacnetDeviceMapping(ObservableCollection<TreeViewData> bacnetDeviceMapping)
        {
            List<MappingBacnetDevice> mappingBacnetDevices = new List<MappingBacnetDevice>();
            foreach (TreeViewData item in bacnetDeviceMapping)
            {
                if (item.property.type == ConfigurationProperties.ipController)
                {
                    try
                    {
                        MappingBacnetDevice deviceData = DesignBACnetDevice(item);
                        mappingBacnetDevices.Add(deviceData);
                    }
                    catch (Exception e)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_BACNET_DEVICE_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                    }
                }
                // Each converted device is wrapped in its own try, so a device that fails to
                // convert, for example because its port is not numeric, is logged and the
                // remaining devices are still saved.
                if (item.property.type == ConfigurationProperties.MSTPController)
                {
                    try
                    {
                        MappingBacnetDevice deviceData = DesignBACnetDevice(item);
                        mappingBacnetDevices.Add(deviceData);
                    }
                    catch (Exception e)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_BACNET_DEVICE_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                    }
                }
                // This loop sits outside any try and runs for every top-level node whatever its
                // type, so each top-level node needs a non-null childNodes.
                foreach (TreeViewData item1 in item.childNodes)
                {
                    try
                    {
                        // Only MSTP controller children are converted here; other children are
                        // covered by their own device's conversion.
                        if (item1.property.type == ConfigurationProperties.MSTPController)
                        {
                            MappingBacnetDevice deviceData = DesignBACnetDevice(item1);
                            mappingBacnetDevices.Add(deviceData);
                        }
                    }
                    catch (Exception e)
                    {
                        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_BACNET_DEVICE_TREE_FAILED, PrintLogs.YES.ToString());
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                    }
                }
            }
            return mappingBacnetDevices;
        }

        /// <summary>
        /// Copies one device node into a record. The port must parse as an int, otherwise the
        /// exception reaches the caller, which logs it and skips the device.
        /// </summary>
        private static MappingBacnetDevice DesignBACnetDevice(TreeViewData item)
        {
            MappingBacnetDevice deviceData = new MappingBacnetDevice();
            deviceData.bacnetDeviceClientId = item.id;
            deviceData.ip = item.property.ipAddress;
            deviceData.deviceId = item.property.deviceId;
            deviceData.portNumber = int.Parse(item.property.port);
            deviceData.bacnetAddress = item.strBacnetAddress;
            deviceData.deviceProperties = item.objectProperty.itemProperties;
            deviceData.controllerType = item.property.type.ToString();
            deviceData.deviceName = item.headerName;
            // These fields are not held in the tree, so every saved device gets LAN 1, empty
            // manufacturer and outstation values, and isActive true.
            deviceData.lanNumber = 1;
            deviceData.manufacturer = string.Empty;
            deviceData.outstationNumber = string.Empty;
            deviceData.objects = DesignBacnetTypes(item.childNodes);
            deviceData.isActive = true;
            return deviceData;
        }

        /// <summary>
        /// Flattens all objects under a device's object-type children into one list. Children of
        /// any other type are ignored.
        /// </summary>
        private static List<MappingObject> DesignBacnetTypes(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappingObject> mappingObjects = new List<MappingObject>();
            foreach (TreeViewData item in childNodes)
            {
                try
                {
                    // A type node whose conversion throws is logged, and its objects are left out.
                    if (item.property.type == ConfigurationProperties.bacnetObjectType)
                    {
                        List<MappingObject> objectLists = DesignBacnetObject(item.childNodes);
                        foreach (MappingObject obj in objectLists)
                        {
                            mappingObjects.Add(obj);
                        }
                    }
                }
                catch (Exception e)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.LOCAL_MAPPING_BACNET_OBJECT_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                }
            }
            return mappingObjects;
        }

        /// <summary>
        /// Converts object leaves into records. Type and instance come from objectProperty when
        /// type, objectId and objectName are all non-empty, and otherwise from the header text.
        /// </summary>
        private static List<MappingObject> DesignBacnetObject(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappingObject> objects = new List<MappingObject>();
            foreach (TreeViewData item in childNodes)
            {
                try
                {
                    MappingObject obj = new MappingObject();
                    // A null type, objectId or objectName throws on Length, and that object is
                    // logged and skipped.
                    if (item.objectProperty.type.Length > 0 && item.objectProperty.objectId.Length > 0 && item.objectProperty.objectName.Length > 0)
                    {
                        obj.instanceNumber = int.Parse(item.objectProperty.objectId);
                        obj.objectType = Utilities.GetBacnetObjectTypeId(item.objectProperty.type).ToString();
                    }
                    else
                    {
                        // Fallback: the header is expected to split into a type part at [0] and an
                        // instance part at [1].
                        string[] separeted = Utilities.GetIdAndTypeFromBacnetValue(item.headerName);
                        // If the header does not split into exactly two parts, instanceNumber and
                        // objectType keep their default values, yet the object is still added.
                        if (separeted.Length == 2)
                        {
                            obj.instanceNumber = int.Parse(separeted[1]);
                            obj.objectType = Utilities.GetBacnetObjectTypeId(separeted[0]).ToString();
                        }
                    }
                    // The remaining fields are copied from objectProperty whichever source
                    // supplied the type and instance.
                    obj.bacnetObjectClientId = item.id;
                    obj.objectName = item.objectProperty.objectName;
                    obj.highLimit = item.objectProperty.max;
                    obj.lowLimit = item.objectProperty.min;
                    obj.presentValue = item.objectProperty.value;
                    obj.roomName = string.Empty;
                    obj.units = item.objectProperty.unit;
                    obj.objectProperties = item.objectProperty.itemProperties;
                    objects.Add(obj);
                }
                catch (Exception e)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.LOCAL_MAPPING_BACNET_OBJECT_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                }
            }
            return objects;
        }

        /// <summary>
        /// Returns one line per mapping row found for this node id in the site, with each path
        /// ending in a newline, including the last. It returns an empty string when the read gives
        /// null or no rows.
        /// </summary>
        public static string GetMelvobexDeviceObjectPath(string siteId, TreeViewData returnMatch)
        {
            string findPath = string.Empty;
            DataTable objectPath = melvobexDeviceMappingLayer.ReadMappingDeviceObject(siteId, returnMatch.id, ConfigurationProperties.ipController.ToString());
            if (objectPath != null)
            {
                if (objectPath.Rows.Count > 0)
                {
                    // The site's container table is read once and shared by every row's path
                    // lookup.
                    DataTable dtGetCategory = ContainerLayer.GetContainerBySiteId(siteId);
                    foreach (DataRow item in objectPath.Rows)
                    {
                        // The leaf of each path is the modified object name followed by the
                        // instance in parentheses, for example "Temp(3)".
                        findPath += GetMelvobexDeviceObjectPath(dtGetCategory, item["deviceName"].ToString(), item["containerId"].ToString(), item["modifiedObjectName"].ToString() + "(" + item["instanceId"].ToString() + ")");
                        findPath += Environment.NewLine;
                    }
                }
            }
            return findPath;
        }

        /// <summary>
        /// Prepends container names while walking up parent links, then adds the device name at the
        /// root. Example: "Temp(3)" in container B whose parent A has no parent becomes
        /// "B/Temp(3)", then "Dev/A/B/Temp(3)".
        /// </summary>
        private static string GetMelvobexDeviceObjectPath(DataTable dtGetCategory, string deviceName, string containerId, string path)
        {
            foreach (DataRow item in dtGetCategory.Rows)
            {
                // A container matches on either its client id or its stored id.
                if (item["containerClientId"].ToString() == containerId.ToString() || item["containerId"].ToString() == containerId.ToString())
                {
                    if (item["parentContainerId"].ToString().Length > 0)
                    {
                        path = item["containerName"]?.ToString() + "/" + path;
                        path = GetMelvobexDeviceObjectPath(dtGetCategory, deviceName, item["parentContainerId"].ToString(), path);
                    }
                    else
                    {
                        path = deviceName.ToString() + "/" + item["containerName"]?.ToString() + "/" + path;
                    }
                    // Only the first matching row is used. If no row matches, the path comes back
                    // unchanged, with no device name added.
                    break;
                }
            }
            return path;
        }

        /// <summary>
        /// Relabels each selected object on a worker thread. A null list is returned as null
        /// without any work.
        /// </summary>
        public static Task<List<TreeViewData>> BacnetObjectCountAndNameAndTooltipDragAndDrop(List<TreeViewData> selectedObjects, ObservableCollection<TreeViewData> melvobexDevice)
        {
            return Task.Run(() =>
            {
                // Each call below marshals to the UI thread synchronously, so objects are updated
                // one at a time in list order.
                if (selectedObjects != null)
                {
                    foreach (TreeViewData item in selectedObjects)
                    {
                        SetBacnetNameAndTooltip(melvobexDevice, item);
                    }
                }
                return selectedObjects;
            });
        }

        /// <summary>
        /// Gathers the objects under the given BACnet items through the client process and relabels
        /// each against the current mapped tree. It returns the gathered objects.
        /// </summary>
        public static Task<List<TreeViewData>> BacnetObjectCountAndNameAndTooltipUpdateOrDeleteMelvobexDevice(ObservableCollection<TreeViewData> bacnetItem, ObservableCollection<TreeViewData> melvobexDevice, BACnetClientProcess bACnetClientProcess)
        {
            return Task.Run(() =>
            {
                List<TreeViewData> bacnetBbjects = new List<TreeViewData>();
                bacnetBbjects = bACnetClientProcess.GetAllBacnetObject(bacnetItem, bacnetBbjects);
                foreach (TreeViewData item in bacnetBbjects)
                {
                    SetBacnetNameAndTooltip(melvobexDevice, item);
                }
                return bacnetBbjects;
            });
        }

        /// <summary>
        /// Rewrites an object's header and tooltip on the UI thread, using how many connected
        /// mapped leaves share its id. Any failure is logged and leaves the labels unchanged.
        /// </summary>
        public static void SetBacnetNameAndTooltip(ObservableCollection<TreeViewData> mappedRootObject, TreeViewData mstpObject)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                try
                {
                    string melvobexDeviceObjects = string.Empty;
                    // Also renumbers the mapped leaves as a side effect; see
                    // GetConnectObjectWithMelvobexDevice.
                    List<TreeViewData> connectedMelvobexDeviceObjects = GetConnectObjectWithMelvobexDevice(mappedRootObject, mstpObject, new List<TreeViewData>());
                    var returnReport = GetConnectObjectMelvobexDeviceName(mappedRootObject, connectedMelvobexDeviceObjects, out melvobexDeviceObjects);
                    List<string> headerName = mstpObject.headerName.Split(' ').ToList();
                    if (headerName.Count > 0)
                    {
                        // The long format is chosen only when the header's last space-separated
                        // word has no colon and the header does not already contain the object's
                        // type text. Otherwise the short format below is used.
                        if (headerName[(headerName.Count - 1)].ToString().Contains(":") == false)
                        {
                            if (mstpObject.headerName.Contains(mstpObject.objectProperty.type) == false)
                            {
                                // Example: objectName "Temp", objectId "3" and two connections
                                // give "Temp - (X:3) (2)", where X is the ModifyObjectTypes result
                                // for the type.
                                var content = mstpObject.objectProperty.objectName + " - (" + Utilities.ModifyObjectTypes(mstpObject.objectProperty.type) + ":" + mstpObject.objectProperty.objectId + ") (" + connectedMelvobexDeviceObjects.Count.ToString() + ")";
                                mstpObject.headerName = content;
                                if (connectedMelvobexDeviceObjects != null && connectedMelvobexDeviceObjects.Count > 0)
                                {
                                    mstpObject.tooltips = content + FixStrings.CONNECTED_TO_THIS_DEVICE + melvobexDeviceObjects;
                                }
                                else
                                {
                                    mstpObject.tooltips = content;
                                }
                                // Returning here keeps the short format below from overwriting the
                                // long header.
                                return;
                            }
                        }
                        // Short format: "Temp (2)". The tooltip adds the connected device names
                        // only when the count is above zero.
                        if (connectedMelvobexDeviceObjects != null)
                        {
                            mstpObject.headerName = mstpObject.objectProperty.objectName + " (" + connectedMelvobexDeviceObjects.Count.ToString() + ")";
                            if (connectedMelvobexDeviceObjects.Count > 0)
                            {
                                mstpObject.tooltips = mstpObject.objectProperty.objectName + " (" + connectedMelvobexDeviceObjects.Count.ToString() + ")" + FixStrings.CONNECTED_TO_THIS_DEVICE + melvobexDeviceObjects;
                            }
                            else
                            {
                                mstpObject.tooltips = mstpObject.objectProperty.objectName + " (" + connectedMelvobexDeviceObjects.Count.ToString() + ")";
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.BACNET_DEVICE_NAME_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e.Message);
                }
            }));
        }

        /// <summary>
        /// Recursively collects mapped leaves whose id equals data.id and whose status is
        /// Connected. Subtrees under BacnetObjectMapModel nodes are not entered, and every visited
        /// node needs a non-null childNodes.
        /// </summary>
        private static List<TreeViewData> GetConnectObjectWithMelvobexDevice(ObservableCollection<TreeViewData> melvobexDevice, TreeViewData data, List<TreeViewData> treeViewDatas)
        {
            int count = 0;
            foreach (TreeViewData item in melvobexDevice)
            {
                if (item.childNodes.Count > 0)
                {
                    // Without braces, the if governs only the recursive call; such nodes are
                    // skipped entirely.
                    if (item.property.type != FixStrings.BacnetObjectMapModel)
                        treeViewDatas = GetConnectObjectWithMelvobexDevice(item.childNodes, data, treeViewDatas);
                }
                else
                {
                    if (item.property.type == FixStrings.MappedObjectModel)
                    {
                        // Renumbers every MappedObjectModel leaf 1-based within its own
                        // collection, whether it matches or not. Leaves of other types are neither
                        // numbered nor counted.
                        item.index = count + 1;
                        if (item.id == data.id)
                        {
                            if (item.status == ConfigurationProperties.Connected)
                            {
                                treeViewDatas.Add(item);
                            }
                        }
                        count++;
                    }
                }
            }
            return treeViewDatas;
        }

        /// <summary>
        /// Looks up each connected leaf's melvobexId among the top-level nodes only and joins the
        /// matching header names with commas. A device appears once per leaf, so duplicates are
        /// kept. Returns true when at least one name was found.
        /// </summary>
        private static bool GetConnectObjectMelvobexDeviceName(ObservableCollection<TreeViewData> melvobexDevice, List<TreeViewData> data, out string deviceNames)
        {
            bool updateObject = false;
            deviceNames = string.Empty;
            foreach (TreeViewData item in data)
            {
                if (melvobexDevice != null)
                {
                    foreach (TreeViewData item1 in melvobexDevice)
                    {
                        if (item1.id == item.property.melvobexId)
                        {
                            deviceNames += (item1.headerName + ",");
                            updateObject = true;
                        }
                    }
                }
            }
            // Drops the trailing comma, so "A,B," becomes "A,B", while an empty result stays
            // empty.
            deviceNames = deviceNames.Length > 0 ? deviceNames.Substring(0, deviceNames.Length - 1) : deviceNames;
            return updateObject;
        }
    }
}
