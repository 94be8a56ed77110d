/*
 * Turns BACnet mapping records into a tree of TreeViewData nodes under an existing root in a bound
 * collection. BindBACnetDevices does its work on the UI dispatcher: it finds the root, clears the
 * DataDetail device registry, and then makes two passes over the records. The first pass adds IP
 * controllers that have no routed source under the root, and the second places MSTP or routed
 * devices under the IP device with the same address. BACnetDevices fills each device node with one
 * child per object type and, beneath each of those, one child per object. Device nodes carry 1 or
 * 2 in types and property.type, while object-type and object nodes carry the type name in types
 * and 3 or 4 in property.type.
 */
using engineeringTool.BusinessL;
using engineeringTool.Database;
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace engineeringTool.Services
{
    public class BAcnetMappingService  
    {
        private static BAcnetMappingService instance;

        /// <summary>
        /// Creates the shared instance on the first call; the service has no other fields, so every
        /// caller shares only this one stateless object.
        /// </summary>
        public static BAcnetMappingService GetInstance()
        {
            if (instance == null)
            {
                instance = new BAcnetMappingService();
            }
            return instance;
        }
        /// <summary>
        /// Fills bacnetTreeview in place and returns that same collection once the dispatcher has
        /// run the work. The root is the first node in the collection whose types is "-1"; when
        /// there is none, nothing changes, DataDetail included.
        /// </summary>
        public Task<ObservableCollection<TreeViewData>> BindBACnetDevices(List<MappingBacnetDevice> bacnetDevices,ObservableCollection<TreeViewData> bacnetTreeview)
        {
            return Task.Run(() => {
                // Invoke blocks the worker thread until the delegate has run on the UI thread, so
                // the bound collections are only changed there and the task completes after every
                // node is added; Background priority lets higher-priority dispatcher work run
                // first.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(() =>
                {
                    TreeViewData _bacnetDevices = bacnetTreeview.Where(device => device.types == (-1).ToString()).FirstOrDefault();
                    if (_bacnetDevices != null)
                    {
                        // The registry is cleared before rebuilding so that it holds only the
                        // devices added by the two passes below.
                        DataDetail.ClearBACnetDevice();

                        foreach (MappingBacnetDevice item in bacnetDevices)
                        {
                            // Each record has its own try, so a record whose address fails to
                            // deserialize or whose fields fail to parse is logged and skipped
                            // without stopping the rest.
                            try
                            {
                                BacnetAddress bacnetAdd = JsonConvert.DeserializeObject<BacnetAddress>(item.bacnetAddress);
                                // A record is a top-level IP device only when its controller type
                                // is the IP value and its address has no routed source; every
                                // other record waits for the second pass.
                                if (item.controllerType == ConfigurationProperties.ipController.ToString() && bacnetAdd.RoutedSource == null)
                                {
                                    TreeViewData device = BACnetDevices(_bacnetDevices, item, true, bacnetTreeview);
                                    if (device != null)
                                    {
                                        // BACnetDevices leaves childNodes null when the record has
                                        // no objects; an empty collection is put in its place so
                                        // that the second pass can add MSTP or routed devices
                                        // beneath it.
                                        if (device.childNodes == null)
                                        {
                                            device.childNodes = new ObservableCollection<TreeViewData>();
                                        }
                                        _bacnetDevices.childNodes.Add(device);

                                        // The registry key is the record's ip, an underscore and
                                        // its deviceId, so device 1001 at a given IP is keyed as
                                        // that IP followed by _1001; the second pass uses the same
                                        // format.
                                        DataDetail.InsertBACnetDevice(item.ip + "_" + item.deviceId, bacnetAdd);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggingService.Error(ex);
                            }
                        }
                        // This pass must follow the first, because it looks up parents among the
                        // IP device nodes that the first pass added to the root.
                        foreach (MappingBacnetDevice item in bacnetDevices)
                        {
                            try
                            {
                                BacnetAddress bacnetAdd = JsonConvert.DeserializeObject<BacnetAddress>(item.bacnetAddress);
                                if (item.controllerType == ConfigurationProperties.MSTPController.ToString() || bacnetAdd.RoutedSource != null)
                                {
                                    // The parent is the first root child whose property.ipAddress
                                    // equals the record's ip; if none matches, the node built on
                                    // the next line is discarded and nothing is registered.
                                    TreeViewData ipDevice = _bacnetDevices.childNodes.Where(device => device.property.ipAddress == item.ip).FirstOrDefault();
                                    // Passing false gives the node types 2 even when the record is
                                    // an IP controller that reaches this pass only because of its
                                    // routed source.
                                    TreeViewData device = BACnetDevices(ipDevice, item, false, bacnetTreeview);
                                    if (device != null && ipDevice != null)
                                    {
                                        if (ipDevice.childNodes == null)
                                        {
                                            ipDevice.childNodes = new ObservableCollection<TreeViewData>();
                                        }
                                        ipDevice.childNodes.Add(device);
                                        DataDetail.InsertBACnetDevice(item.ip + "_" + item.deviceId, bacnetAdd);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggingService.Error(ex);
                            }
                        }
                    }

                }));

                return bacnetTreeview;
            });
        }
        /// <summary>
        /// Builds one device node from a record, with device as its parent (null is accepted),
        /// together with its object subtree. Any exception, such as a non-numeric or negative
        /// deviceId in UInt32.Parse or bad address JSON, is logged and yields null, so the caller
        /// skips that record.
        /// </summary>
        private TreeViewData BACnetDevices(TreeViewData device, MappingBacnetDevice mappingBacnetDevice,bool ipController, ObservableCollection<TreeViewData> bacnetTreeview)
        {
            try
            {
                string deviceType = ipController ? CustomEnumOfMelvobexMapping.BACNET_IP_DEVICE.ToString() : CustomEnumOfMelvobexMapping.BACNET_MSTP_DEVICE.ToString();
                int controllerType = ipController ? 1 : 2;
                
                BacnetAddress bacnetAdd = JsonConvert.DeserializeObject<BacnetAddress>(mappingBacnetDevice.bacnetAddress);
                TreeViewData _device = new TreeViewData();
                _device.id = mappingBacnetDevice.bacnetDeviceClientId;
                // index is the number of top-level nodes plus one, not the device's position among
                // its siblings; with only the root at the top level, every device gets index 2.
                _device.index = bacnetTreeview.Count + 1;
                _device.headerName = mappingBacnetDevice.deviceName;
                _device.types = controllerType.ToString();
                _device.deviceId = UInt32.Parse(mappingBacnetDevice.deviceId);
                _device.parentNode = device;
                _device.bacnetAddress = bacnetAdd;
                _device.strBacnetAddress = mappingBacnetDevice.bacnetAddress.ToString();
                // The objectProperty gets the server id from Utilities, the client id as objectId,
                // the device name as both name and modified name, and an empty type.
                _device.objectProperty = SetItemProperty(Utilities.GetServerId(), mappingBacnetDevice.bacnetDeviceClientId, mappingBacnetDevice.deviceName, mappingBacnetDevice.deviceName, string.Empty, mappingBacnetDevice.deviceProperties);
                _device.property = SetCommanProperty(ipAddress: mappingBacnetDevice.ip, deviceId: mappingBacnetDevice.deviceId.ToString(), port: mappingBacnetDevice.portNumber.ToString(), types: controllerType);
                // Children are built last because DesignLocalMappingTypes copies deviceId, the
                // address and the property fields from this node, so these must already be set.
                _device.childNodes = DesignLocalMappingTypes(mappingBacnetDevice.objects,_device);
                return _device;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Makes one node per distinct objectType among the objects, in order of first appearance,
        /// each holding that type's object nodes; objects of types 0, 0 and 2 give two nodes. A
        /// null or empty list gives null rather than an empty collection.
        /// </summary>
        private ObservableCollection<TreeViewData> DesignLocalMappingTypes(List<MappingObject> mappedObjects,TreeViewData parentItem )
        {
            if (mappedObjects != null && mappedObjects.Count > 0)
            {
                List<string> passObjTypes = mappedObjects.Select(o => o.objectType.ToString()).Distinct().ToList();
                if (passObjTypes != null && passObjTypes.Count > 0)
                {
                    ObservableCollection<TreeViewData> objectType = new ObservableCollection<TreeViewData>();
                    foreach (var item in passObjTypes)
                    {
                        try
                        {
                            var objTypes = new TreeViewData();
                            // index comes from the nodes already added, so if one type fails and
                            // is skipped, the next type still gets the following number and the
                            // indices stay consecutive.
                            objTypes.index = objectType.Count + 1;
                            // The type id string must parse as an int; headerName and
                            // modifiedHeaderName both start as the ModifyObjectTypes form of the
                            // type name, while types keeps the unmodified name.
                            objTypes.headerName = Utilities.ModifyObjectTypes(Utilities.GetBacnetObjectTypeByTypeId(int.Parse(item.ToString())));
                            objTypes.modifiedHeaderName = Utilities.ModifyObjectTypes(Utilities.GetBacnetObjectTypeByTypeId(int.Parse(item.ToString())));
                            objTypes.types = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(item.ToString()));
                            objTypes.deviceId = parentItem.deviceId;
                            objTypes.bacnetAddress = parentItem.bacnetAddress;
                            objTypes.strBacnetAddress = parentItem.strBacnetAddress;
                            objTypes.parentNode = parentItem;
                            objTypes.property = SetCommanProperty(ipAddress: parentItem.property.ipAddress, deviceId: parentItem.deviceId.ToString(), port: parentItem.property.port, types: 3);
                            // Objects are matched on the raw type string item, not on the name
                            // stored in types.
                            objTypes.childNodes = ObjectTypeBacnetObject(mappedObjects, item, objTypes);
                            objectType.Add(objTypes);
                        }
                        catch (Exception ex)
                        {
                            LoggingService.Error(ex);
                        }
                    }
                    return objectType;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds the object nodes for one type, taking the objects whose objectType string equals
        /// types exactly, ordered by instanceNumber. A failing object is logged and skipped; since
        /// index comes from objs.Count, the remaining indices stay consecutive, so when the middle
        /// one of three fails the other two get 1 and 2.
        /// </summary>
        private ObservableCollection<TreeViewData> ObjectTypeBacnetObject(List<MappingObject> mappedObjects, string types, TreeViewData parentItem)
        {
            if (mappedObjects != null && mappedObjects.Count > 0)
            {
                List<MappingObject> objectItems = mappedObjects.Where(objectItem=>objectItem.objectType==types).OrderBy(x=>x.instanceNumber).ToList<MappingObject>();
                if (objectItems != null)
                {
                    ObservableCollection<TreeViewData> objs = new ObservableCollection<TreeViewData>();
                    foreach (var o in objectItems)
                    {
                        try
                        {
                            string objectType = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(o.objectType.ToString())).ToString();
                            string modifiedInstanceName = Utilities.ModifyObjectTypes(objectType).ToString();
                            string modifiedDeviceName = Utilities.ModifyObjectName(o.objectName.ToString(), modifiedInstanceName, o.instanceNumber.ToString());
                            TreeViewData obj = new TreeViewData();
                            obj.id = o.bacnetObjectClientId;
                            obj.index = objs.Count + 1;
                            obj.headerName = modifiedDeviceName;
                            obj.tooltips = modifiedDeviceName;
                            obj.types = objectType;
                            // On object nodes, deviceId holds the object's instance number, while
                            // property.deviceId below keeps the parent device's id.
                            obj.deviceId = UInt32.Parse(o.instanceNumber.ToString());
                            obj.bacnetAddress = parentItem.bacnetAddress;
                            obj.strBacnetAddress = parentItem.strBacnetAddress;
                            // Objects built on this path are always given controller type 1.
                            obj.objectProperty = SetObjectProperty(o, objectType, 1);
                            obj.parentNode = parentItem;
                            obj.property = SetCommanProperty(instanceId: o.instanceNumber.ToString(), ipAddress: parentItem.property.ipAddress, deviceId: parentItem.deviceId.ToString(), port: parentItem.property.port, types: 4);
                            objs.Add(obj);
                        }
                        catch (Exception ex)
                        {
                            LoggingService.Error(ex);
                        }
                    }
                    return objs;
                }
            }
            return null;
        }

       
        /// <summary>
        /// Copies a mapping object into an ObjectProperty: the instance number becomes objectId,
        /// objectName fills both name fields, and the present value, high limit and low limit
        /// become value, max and min.
        /// </summary>
        public ObjectProperty SetObjectProperty(MappingObject objectItem, string objectType,int objectControllerType)
        {
            ObjectProperty objectProperty = new ObjectProperty
            {
                objectId = objectItem.instanceNumber.ToString(),
                objectName = objectItem.objectName,
                modifiedOName = objectItem.objectName,
                value = objectItem.presentValue,
                max = objectItem.highLimit,
                min = objectItem.lowLimit,
                unit = objectItem.units,
                itemProperties = objectItem.objectProperties,
                type = objectType,
                objectControllerType = objectControllerType
            };

            return objectProperty;
        }
        /// <summary>
        /// A six-argument call binds to this overload rather than to the one with optional
        /// parameters, because C# prefers the candidate that needs no default values; it forwards
        /// empty strings for value, max, min and unit.
        /// </summary>
        private ObjectProperty SetItemProperty(string id, string objectId, string name, string modifiedName, string type, List<MappingBacnetItemProperty> properties)
        {
            return SetItemProperty(id, objectId, name, modifiedName, type, properties, "", "", "", "");
        }
        private ObjectProperty SetItemProperty(string id = "", string objectId = "", string objectName = "", string modifiedObjectName = "", string types = "", List<MappingBacnetItemProperty> mappingDeviceProperties = null, string value = "", string max = "", string min = "", string unit = "")
        {
            ObjectProperty objectProperty = new ObjectProperty
            {
                id= id,
                objectId = objectId,
                objectName = objectName,
                modifiedOName = modifiedObjectName,
                value = value,
                max = max,
                min = min,
                unit = unit,
                itemProperties = mappingDeviceProperties,
                type = types
            };
            return objectProperty;
        }
        /// <summary>
        /// Builds the Property attached to every node; types carries the node's level code (1 or 2
        /// for devices, 3 for object types, 4 for objects), and isSave defaults to true.
        /// </summary>
        public static Property SetCommanProperty(string id = "", string melvobexId = "", string containerId = "", string instanceId = "", string ipAddress = "", string deviceId = "", string port = "", int types = 0, string description = "", string comment = "", bool isSave = true, string serverId = "", string clientId = "", string templateClientId = "", string templateId = "", string isLive = "")
        {
            Property property = new Property
            {
                id = id,
                melvobexId = melvobexId,
                containerId = containerId,
                instanceId = instanceId,
                deviceId = deviceId,
                ipAddress = ipAddress,
                port = port,
                type = types,
                isSave = isSave,
                comment = comment,
                description = description,
                serverId = serverId,
                clientId=clientId,
                templateClientId= templateClientId,
                templateId = templateId
            };
            return property;
        }

    }
}
