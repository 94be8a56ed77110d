/*
 * Converts Trend devices between two forms: mapped-device records, and the `TreeViewData` tree
 * shown in the view. Going in, the async `DesignTrendDeviceMapping` finds the root node
 * (`property.type` -2) and makes sure a LAN node exists. Under it, it builds an outstation node
 * with one group node per object type and one leaf per object. Duplicates are filtered through the
 * shared static `TrendOnUI.trendConcurrentDevices`. Going out, the list overload walks root → LAN
 * → outstation → MS/TP outstation to produce a flat record list. The `DesignModified*` methods
 * build single-record variants. Most per-item failures are logged and the item is skipped, so one
 * bad record does not stop the rest.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace engineeringTool.Trend
{
    public class TrendTreeProcess
    {
        /// <summary>
        /// Tree edits run inside `Dispatcher.Invoke` on the UI thread, because the collections are
        /// bound to the view. `Invoke` is synchronous, so the sort below sees the finished edits.
        /// The task returns whatever `SortTreeviewData` gives back, which the caller should use in
        /// place of the collection it passed in.
        /// </summary>
        public static Task<ObservableCollection<TreeViewData>> DesignTrendDeviceMapping(List<MappedTrendDevice> mappedTrendDevices, ObservableCollection<TreeViewData> TrendTreeview, EngineeringToolView toolView)
        {
            return Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                {
                    // The root is the first node whose type is -2. If there is no root, or the
                    // record list is null or empty, nothing is added and the save state is left
                    // alone, but the tree is still sorted and returned.
                    var trendDevice = TrendTreeview.Where(device => device.property.type == -2).FirstOrDefault();
                    if (trendDevice != null && mappedTrendDevices != null && mappedTrendDevices.Count > 0)
                    {
                        foreach (var item in mappedTrendDevices)
                        {
                            try
                            {
                                // Reuses the LAN node for this record's LAN number if one exists;
                                // otherwise a new one is created. Several records on the same LAN
                                // therefore share one LAN node.
                                var trendLanNo = Utilities.CheckLanNodeUnderTrendDevice(trendDevice, item.lanNumber);
                                if (trendLanNo == null)
                                {
                                    trendLanNo = Utilities.AddLanNodeUnderTrendDevice(trendDevice, item.lanNumber);
                                }
                                var mappedDevice = BindTrendDevice(item, trendLanNo, 1.ToString(), (int)TrendTreeType.TREND_DEVICE_OUTSTATION);
                                // Null here means `BindTrendDevice` caught an exception, for
                                // example a non-numeric `deviceId`, so the record is skipped.
                                if (mappedDevice != null)
                                {
                                    // The duplicate key is the LAN number and node number joined
                                    // by "_", for example LAN 2 and node 15 give "2_15". A record
                                    // whose key is already in trendConcurrentDevices is built but
                                    // dropped. The key is registered only when the node is
                                    // actually added.
                                    string key = trendLanNo.property.lanNumber.ToString() + "_" + mappedDevice.otherControllerDetail.nodeNumber.ToString();
                                    if (!TrendOnUI.trendConcurrentDevices.ContainsKey(key))
                                    {
                                        trendLanNo.childNodes.Add(mappedDevice);
                                        TrendOnUI.trendConcurrentDevices.TryAdd(key, key);
                                    }
                                    // Logs the number of keys registered so far after each record
                                    // that built successfully, whether or not it was added.
                                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + TrendOnUI.trendConcurrentDevices.Count.ToString());
                                }
                            }
                            catch (System.Exception e1)
                            {
                                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message.ToString());
                            }
                        }
                        // The view is marked unsaved once a root and records were present, even if
                        // every record was dropped as a duplicate.
                        toolView.IsSave = false;
                        toolView.BindMappingStatusImage(MappingSave.UNSAVED);
                    }
                }));
                // Runs on the pool thread after `Invoke` returns.
                TrendTreeview = Utilities.SortTreeviewData(TrendTreeview);
                return TrendTreeview;
            });
        }


        /// <summary>
        /// Builds one outstation node from a record and attaches it to the LAN node as parent, but
        /// does not add it to the LAN's children; the caller does that. The LAN number comes from
        /// the LAN node, not from the record. Child group and object nodes are built recursively
        /// from `trendObjects`. Any exception, such as `UInt32.Parse` failing on "-1" or "abc", is
        /// logged and null is returned.
        /// </summary>
        private static TreeViewData BindTrendDevice(MappedTrendDevice mappedTrendDevice, TreeViewData trendLanNo, string controllerType, int trendTreeType)
        {
            try
            {
                var trendDevice = new TreeViewData();
                trendDevice.id = mappedTrendDevice.trendDeviceClientId;
                // The index is the position the node would take if appended now. A LAN node that
                // already has 3 children gives index 4.
                trendDevice.index = trendLanNo.childNodes.Count + 1;
                trendDevice.portNo = mappedTrendDevice.portNumber;
                trendDevice.headerName = mappedTrendDevice.deviceName;
                trendDevice.deviceId = UInt32.Parse(mappedTrendDevice.deviceId);
                trendDevice.bacnetAddress = null;
                trendDevice.strBacnetAddress = null;
                trendDevice.objectProperty = Utilities.SetObjectProperty(mappedTrendDevice.trendDeviceClientId, mappedTrendDevice.deviceName, mappedTrendDevice.deviceName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, mappedTrendDevice.trendDeviceProperties, Utilities.GetServerId(), "", "", false, 0, 0, 0);
                trendDevice.types = trendTreeType.ToString();
                trendDevice.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, mappedTrendDevice.ip, mappedTrendDevice.deviceId.ToString(), mappedTrendDevice.portNumber.ToString(), false, false, false, false, trendTreeType, "", "", true, "", "", "", "", "");
                trendDevice.parentNode = trendLanNo;
                trendDevice.property.lanNumber = trendLanNo.property.lanNumber;
                // The returned detail supplies the `nodeNumber` used in the duplicate key. Every
                // group and object node below shares this same detail instance.
                trendDevice.otherControllerDetail = GetOtherControllerDetail(mappedTrendDevice.trendDriverDetails, mappedTrendDevice.trendDeviceProperties);
                trendDevice.childNodes = DesignLocalMappingTypes(mappedTrendDevice.trendObjects, mappedTrendDevice, trendDevice);
                return trendDevice;
            }
            catch (System.Exception e1)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message);
            }
            return null;
        }
        /// <summary>
        /// When `trendDriverDetails` is null, the result is a new detail with none of its fields
        /// set here, so `nodeNumber`, `ports` and `deviceProperties` keep their defaults.
        /// </summary>
        private static TrendControllerDetail GetOtherControllerDetail(TrendDriverDetails trendDriverDetails, string deviceProperties = "")
        {
            TrendControllerDetail trendControllerDetail = new TrendControllerDetail();

            if (trendDriverDetails != null)
            {
                trendControllerDetail.trendDevice = null;
                trendControllerDetail.nodeNumber = trendDriverDetails.nodeNumber;
                trendControllerDetail.ports = GetOtherControllerDetailPort(trendDriverDetails.cncPorts);
                trendControllerDetail.deviceProperties = deviceProperties;
            }
            return trendControllerDetail;
        }
        /// <summary>
        /// Converts driver ports into tree ports, one for one and in order. A null list gives an
        /// empty list.
        /// </summary>
        private static List<TrendPort> GetOtherControllerDetailPort(List<CncPorts> cncPorts)
        {
            List<TrendPort> trendPorts = new List<TrendPort>();
            if (cncPorts != null)
            {
                foreach (var item in cncPorts)
                {
                    int cnc = 0;
                    // `TryParse` writes 0 on failure, so a `cncAddress` of "12" gives 12 while ""
                    // or "A1" gives 0, and the port is still added.
                    int.TryParse(item.cncAddress, out cnc);
                    trendPorts.Add(new TrendPort()
                    {
                        cnc = cnc,
                        isUsed = item.isUsed,
                        port = item.port,
                        isDefault = item.isDefault
                    });
                }
            }
            return trendPorts;
        }
        /// <summary>
        /// Builds one group node per distinct object type. Objects of types "0", "0" and "3" yield
        /// two groups, "0" and "3", each holding its own leaves. A type that fails `int.Parse` or
        /// the lookups is logged and skipped. A null object list gives an empty collection without
        /// sorting.
        /// </summary>
        private static ObservableCollection<TreeViewData> DesignLocalMappingTypes(List<MappedTrendObject> mappedObjects, MappedTrendDevice currentItem, TreeViewData parentItem)
        {
            ObservableCollection<TreeViewData> deviceTypes = new ObservableCollection<TreeViewData>();
            if (mappedObjects != null)
            {
                // `Distinct` keeps the first-seen order, so each group's index reflects the order
                // in which its type first appears in the records, before sorting.
                List<string> objectTypes = mappedObjects.Select(o => o.objectType.ToString()).Distinct().ToList();
                foreach (string item in objectTypes)
                {
                    try
                    {
                        string typeName = Utilities.UpdateTrendObjectTypeName(int.Parse(item.ToString()));
                        TreeViewData typeObjects = new TreeViewData();
                        typeObjects.index = deviceTypes.Count + 1;
                        typeObjects.deviceId = UInt32.Parse(currentItem.deviceId);
                        typeObjects.headerName = typeName;
                        typeObjects.modifiedHeaderName = typeName;
                        typeObjects.types = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(item.ToString()));
                        typeObjects.bacnetAddress = null;
                        typeObjects.strBacnetAddress = string.Empty;
                        typeObjects.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, parentItem.property.ipAddress, currentItem.deviceId.ToString(), string.Empty, true, false, false, false, (int)TrendTreeType.TREND_OBJECT_TYPE, "", "", true, "", "", "", "", "");
                        typeObjects.parentNode = parentItem;
                        // Group nodes share the parent device's controller detail rather than
                        // getting a copy.
                        typeObjects.otherControllerDetail = parentItem.otherControllerDetail;
                        // The type is passed as its string form, and
                        // `DesignLocalMappingTrendObject` matches it by string equality.
                        typeObjects.childNodes = DesignLocalMappingTrendObject(mappedObjects, item, currentItem, typeObjects);
                        deviceTypes.Add(typeObjects);
                    }
                    catch (System.Exception e1)
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message.ToString());
                    }
                }
                deviceTypes = Utilities.SortTreeviewData(deviceTypes);
            }
            return deviceTypes;
        }
        /// <summary>
        /// Builds the leaf nodes for one object type. Records are filtered by exact string match on
        /// `objectType` and ordered by `instanceNumber`, so indexes follow instance order, e.g.
        /// instances 7, 2, 5 get indexes 3, 1, 2. The leaf's `deviceId` holds the object's instance
        /// number, not the device id. A record that fails to convert is logged and skipped.
        /// </summary>
        private static ObservableCollection<TreeViewData> DesignLocalMappingTrendObject(List<MappedTrendObject> mappedObjects, string types, MappedTrendDevice currentItem, TreeViewData parentItem)
        {
            ObservableCollection<TreeViewData> deviceObjects = new ObservableCollection<TreeViewData>();
            var ret = mappedObjects.Where(person => person.objectType == types).OrderBy(x => x.instanceNumber).ToList();
            foreach (var mappedObject in ret)
            {
                try
                {
                    // The type id is turned into a type name. The display name is then built from
                    // the object name, an adjusted type name and the instance number.
                    string type = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(mappedObject.objectType.ToString())).ToString();
                    string modifiedType = Utilities.ModifyObjectTypes(type).ToString();
                    string modifiedName = Utilities.ModifyObjectName(mappedObject.objectName.ToString(), modifiedType, mappedObject.instanceNumber.ToString());
                    TreeViewData typeObject = new TreeViewData()
                    {
                        id = mappedObject.trendObjectClientId.ToString(),
                        index = deviceObjects.Count + 1,
                        headerName = modifiedName,
                        tooltips = modifiedName,
                        types = type,
                        deviceId = UInt32.Parse(mappedObject.instanceNumber.ToString()),
                        bacnetAddress = null,
                        strBacnetAddress = string.Empty,
                        objectProperty = SetObjectProperty(mappedObject, type, GetObjectControllerType((int)TrendTreeType.TREND_OBJECT)),
                        property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, mappedObject.instanceNumber.ToString(), parentItem.property.ipAddress, currentItem.deviceId.ToString(), string.Empty, true, false, false, false, (int)TrendTreeType.TREND_OBJECT, "", "", true, "", "", "", "", ""),
                        parentNode = parentItem,
                        otherControllerDetail = parentItem.otherControllerDetail,
                    };
                    deviceObjects.Add(typeObject);
                }
                catch (System.Exception e1)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message.ToString());
                }
            }
            deviceObjects = Utilities.SortTreeviewData(deviceObjects);
            return deviceObjects;
        }
        /// <summary>
        /// Flattens the tree back into records. Each outstation is followed directly by its MS/TP
        /// outstations, so outstations O1 (with M1a and M1b) and O2 give O1, M1a, M1b, O2. No root
        /// gives an empty list. Exceptions from `DesignTrendDevice` are not caught here and leave
        /// this method.
        /// </summary>
        public static List<MappedTrendDevice> DesignTrendDeviceMapping(ObservableCollection<TreeViewData> trendDeviceMapping)
        {
            List<MappedTrendDevice> list = new List<MappedTrendDevice>();
            var trendDevice = trendDeviceMapping.Where(device => device.property.type == -2).FirstOrDefault();
            if (trendDevice != null)
            {
                var trendControllerLanNos = trendDevice.childNodes.Where(device => device.property.type == (int)TrendTreeType.TREND_DEVICE_LAN).ToList();
                if (trendControllerLanNos != null && trendControllerLanNos.Count > 0)
                {
                    foreach (var item in trendControllerLanNos)
                    {
                        if (item.childNodes != null)
                        {
                            var trendControllerIpDevices = item.childNodes.Where(device => device.property.type == (int)TrendTreeType.TREND_DEVICE_OUTSTATION).ToList();
                            if (trendControllerIpDevices != null && trendControllerIpDevices.Count > 0)
                            {
                                foreach (var device in trendControllerIpDevices)
                                {
                                    // An outstation directly under a LAN has an empty address; its
                                    // MS/TP children carry the outstation's id instead.
                                    var mappedDevice = DesignTrendDevice(device, string.Empty);
                                    list.Add(mappedDevice);
                                    if (device.childNodes != null && device.childNodes.Count > 0)
                                    {
                                        var mstpOutstations = device.childNodes.Where(dv => dv.property.type == (int)TrendTreeType.TREND_DEVICE_MSTP_OUTSTATION).ToList();
                                        if (mstpOutstations != null && mstpOutstations.Count > 0)
                                        {
                                            foreach (var dev in mstpOutstations)
                                            {
                                                var mstpMappedDevice = DesignTrendDevice(dev, device.id);
                                                list.Add(mstpMappedDevice);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Builds one record from a device node, using `id` as both `trendAddress` and
        /// `outstationNumber`. `property.port` must parse as an integer, or `int.Parse` throws.
        /// </summary>
        private static MappedTrendDevice DesignTrendDevice(TreeViewData item, string id)
        {
            MappedTrendDevice trendDevice = new MappedTrendDevice();
            trendDevice.trendDeviceClientId = item.id;
            trendDevice.ip = item.property.ipAddress;
            trendDevice.deviceId = item.property.deviceId;
            trendDevice.portNumber = int.Parse(item.property.port);
            trendDevice.trendAddress = id;
            trendDevice.trendDeviceProperties = item.objectProperty.allObjectProperties;
            trendDevice.controllerType = Utilities.GetActualControllerTypeFromCustomType(item.property.type).ToString();
            trendDevice.deviceName = item.headerName;
            trendDevice.lanNumber = item.property.lanNumber;
            trendDevice.manufacturer = string.Empty;
            trendDevice.outstationNumber = id;
            // Only object nodes reachable through `DesignTrendTypes` end up in the record; other
            // child nodes are ignored.
            trendDevice.trendObjects = DesignTrendTypes(item.childNodes);
            trendDevice.isActive = true;
            trendDevice.lastUpdatedDatetime = item.lastUpdatedDateTime;
            trendDevice.trendDriverDetails = DesignTrendDetails(item);
            return trendDevice;
        }
        /// <summary>
        /// Collects object records from child nodes whose type is `TREND_OBJECT`, descending one
        /// level into each such node's children. A child that throws is logged and skipped.
        /// </summary>
        private static List<MappedTrendObject> DesignTrendTypes(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappedTrendObject> list = new List<MappedTrendObject>();
            foreach (var item in childNodes)
            {
                try
                {
                    if (item.property.type == (int)TrendTreeType.TREND_OBJECT)
                    {
                        List<MappedTrendObject> objects = DesignTrendObject(item.childNodes);

                        foreach (var dev in objects)
                        {
                            list.Add(dev);
                        }
                    }
                }
                catch (Exception e1)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message.ToString());
                }
            }
            return list;
        }
        /// <summary>
        /// Makes one record per node. The object type name is mapped back to its numeric id and
        /// stored as a string. A node whose `objectId` is not an integer, or whose fields throw, is
        /// logged and left out.
        /// </summary>
        private static List<MappedTrendObject> DesignTrendObject(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappedTrendObject> list = new List<MappedTrendObject>();
            foreach (var item in childNodes)
            {
                try
                {
                    list.Add(new MappedTrendObject()
                    {
                        trendObjectClientId = item.id,
                        instanceNumber = int.Parse(item.objectProperty.objectId),
                        objectName = item.objectProperty.objectName,
                        objectType = Utilities.GetBacnetObjectTypeId(item.objectProperty.type).ToString(),
                        highLimit = item.objectProperty.max,
                        lowLimit = item.objectProperty.min,
                        presentValue = item.objectProperty.value,
                        roomName = string.Empty,
                        units = item.objectProperty.unit,
                        objectProperties = item.objectProperty.allObjectProperties,
                        lastUpdatedDatetime = item.lastUpdatedDateTime
                    });
                }
                catch (System.Exception e1)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message.ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// Like `DesignTrendDevice`, but the port comes from the numeric `portNo` rather than
        /// parsing `property.port`, and properties come from the controller detail, defaulting to
        /// empty. No objects or timestamp are set. `id` defaults to "", which gives an empty
        /// address.
        /// </summary>
        public static ModifiedTrendDevice DesignModifiedTrendDevice(TreeViewData item, string id = "")
        {
            ModifiedTrendDevice trendDevice = new ModifiedTrendDevice();
            trendDevice.trendDeviceClientId = item.id;
            trendDevice.ip = item.property.ipAddress;
            trendDevice.deviceId = item.property.deviceId;
            trendDevice.portNumber = item.portNo;
            trendDevice.trendAddress = id;
            trendDevice.trendDeviceProperties = item.otherControllerDetail != null ? item.otherControllerDetail.deviceProperties : string.Empty;
            trendDevice.controllerType = Utilities.GetActualControllerTypeFromCustomType(item.property.type).ToString();
            trendDevice.deviceName = item.headerName;
            trendDevice.lanNumber = item.property.lanNumber;
            trendDevice.manufacturer = string.Empty;
            trendDevice.outstationNumber = id;
            trendDevice.isActive = true;
            trendDevice.trendDriverDetails = DesignTrendDetails(item);
            return trendDevice;
        }

        /// <summary>
        /// `nodeNumber` is copied only when a controller detail exists; the port list is always
        /// non-null, though it may be empty.
        /// </summary>
        private static TrendDriverDetails DesignTrendDetails(TreeViewData item)
        {
            TrendDriverDetails trendDriverDetails = new TrendDriverDetails();
            if (item.otherControllerDetail != null)
            {
                trendDriverDetails.nodeNumber = item.otherControllerDetail.nodeNumber;
            }
            trendDriverDetails.cncPorts = DesignCncPorts(item);
            return trendDriverDetails;
        }

        /// <summary>
        /// The reverse of `GetOtherControllerDetailPort`. A `cncAddress` of "007" that was parsed
        /// to 7 comes back as "7".
        /// </summary>
        private static List<CncPorts> DesignCncPorts(TreeViewData item)
        {
            List<CncPorts> list = new List<CncPorts>();
            if (item.otherControllerDetail != null && item.otherControllerDetail.ports != null)
            {
                foreach (var port in item.otherControllerDetail.ports)
                {
                    list.Add(new CncPorts()
                    {
                        cncAddress = port.cnc.ToString(),
                        port = port.port,
                        isUsed = port.isUsed,
                        isDefault = port.isDefault
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// The device client id is built as ip + ":" + port + "_" + deviceId. Port "47808" with
        /// device id "1200" gives an id ending in ":47808_1200". If a step throws, the error is
        /// logged and the object is returned with only the fields set before the failure.
        /// </summary>
        public static ModifiedTrendObject DesignModifiedTrendObject(TreeViewData item)
        {
            ModifiedTrendObject trendObject = new ModifiedTrendObject();
            try
            {
                trendObject.trendDeviceClientId = item.property.ipAddress.ToString() + ":" + item.property.port.ToString() + "_" + item.property.deviceId.ToString();
                trendObject.trendObjectClientId = item.id;
                trendObject.instanceNumber = int.Parse(item.objectProperty.objectId);
                trendObject.objectName = item.objectProperty.objectName;
                trendObject.objectType = Utilities.GetBacnetObjectTypeId(item.objectProperty.type).ToString();
                trendObject.highLimit = item.objectProperty.max;
                trendObject.lowLimit = item.objectProperty.min;
                trendObject.presentValue = item.objectProperty.value;
                trendObject.roomName = string.Empty;
                trendObject.units = item.objectProperty.unit;
                trendObject.objectProperties = item.objectProperty.allObjectProperties;
            }
            catch (Exception e1)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + e1.Message.ToString());
            }
            return trendObject;
        }

        /// <summary>
        /// Copies an object record into the property model. The object name fills both `objectName`
        /// and `modifiedOName`, and the instance number is stored as text in `objectId`.
        /// </summary>
        public static ObjectProperty SetObjectProperty(MappedTrendObject objectItem, string objectType, int objectControllerType)
        {
            ObjectProperty objectProperty = new ObjectProperty()
            {
                objectId = objectItem.instanceNumber.ToString(),
                objectName = objectItem.objectName,
                modifiedOName = objectItem.objectName,
                value = objectItem.presentValue,
                max = objectItem.highLimit,
                min = objectItem.lowLimit,
                unit = objectItem.units,
                type = objectType,
                objectControllerType = objectControllerType,
                allObjectProperties = objectItem.objectProperties
        };
            return objectProperty;
        }

        /// <summary>
        /// Maps a tree node type to a BACnet controller type: MS/TP object nodes and Trend object
        /// nodes each get their own value. Every other type gives 0.
        /// </summary>
        public static int GetObjectControllerType(int type)
        {
            int objectControllerType = 0;
            if (type == (int)TrendTreeType.TREND_OBJECT_MSTP)
            {
                objectControllerType = (int)BacnetControllerType.BACNET_MSTP;
            }
            if (type == (int)TrendTreeType.TREND_OBJECT)
            {
                objectControllerType = (int)BacnetControllerType.BACNET_TRENDOBJECT;
            }
            return objectControllerType;
        }
    }
}
