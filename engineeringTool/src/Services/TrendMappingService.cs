/*
 * Builds trend device subtrees from lists of mapped trend devices and attaches them to a tree
 * under LAN nodes below the trend server root. A single shared instance is handed out by
 * `GetInstance`. `BindTrendDevices` runs on a worker task but makes its tree changes through the
 * UI dispatcher. It finds or creates the LAN node for each device and builds the device node with
 * `BindTrendDevice`. That node's children are one group node per object type
 * (`DesignLocalMappingTypes`), each holding that type's object nodes
 * (`DesignLocalMappingTrendObject`). The static dictionary `TrendOnUI.trendConcurrentDevices`
 * records which LAN and node pairs were already added, so repeated calls don't add a device twice.
 * A failure on one device, type or object is logged and only that item is skipped.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Trend;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace engineeringTool.Services
{
    class TrendMappingService
    {
        private static TrendMappingService instance;

        /// <summary>
        /// The instance is created on the first call and the same one is returned afterwards.
        /// </summary>
        public static TrendMappingService GetInstance()
        {
            if (instance == null)
            {
                instance = new TrendMappingService();
            }
            return instance;
        }

        #region Bind trend devices

        public Task<ObservableCollection<TreeViewData>> BindTrendDevices(List<MappedTrendDevice> mappedTrendDevices, ObservableCollection<TreeViewData> TrendTreeview)
        {
            return Task.Run(() =>
            {

                // `Invoke` is synchronous, so every addition is finished before the sort below
                // runs on the worker thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                {
                    // Only the first top-level `TREND_SERVER` node is used. With no such node, or
                    // a null or empty device list, nothing is added and the save indicator is left
                    // alone.
                    TreeViewData trendRootNode = TrendTreeview.Where(device => device.property.type == (int)BACnetObjectTypes.TREND_SERVER).FirstOrDefault();
                    if (trendRootNode != null&&mappedTrendDevices!=null&&mappedTrendDevices.Count>0)
                    {
                        foreach (MappedTrendDevice mapedTrendDevice in mappedTrendDevices)
                        {
                            try
                            {
                                TreeViewData trendLanNo = Utilities.CheckLanNodeUnderTrendDevice(trendRootNode, mapedTrendDevice.lanNumber);

                                // A missing LAN node is created on first need, so devices on the
                                // same LAN number share one node.
                                if (trendLanNo == null)
                                {
                                    trendLanNo = Utilities.AddLanNodeUnderTrendDevice(trendRootNode, mapedTrendDevice.lanNumber);
                                }
                                TreeViewData newTrendDevice = BindTrendDevice(mapedTrendDevice, trendLanNo, ((int)ControllerTypes.TREND_CONTROLLER_ORION_LABS).ToString(), (int)BACnetObjectTypes.TREND_DEVICE);
                                if (newTrendDevice != null)
                                {
                                    // The key is the LAN number, "_" and the node number, so
                                    // LAN 2 and node 15 give "2_15".
                                    string trendDeiceConcatId = $"{trendLanNo.property.lanNumber}_{newTrendDevice.otherControllerDetail.nodeNumber}";
                                    // A device whose key is already recorded is dropped, not
                                    // replaced, even when its other data differs. The key is
                                    // recorded only after the node is added.
                                    if (!TrendOnUI.trendConcurrentDevices.ContainsKey(trendDeiceConcatId))
                                    {
                                        trendLanNo.childNodes.Add(newTrendDevice);
                                 
                                        TrendOnUI.trendConcurrentDevices.TryAdd(trendDeiceConcatId, trendDeiceConcatId);
                                    }
                                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + TrendOnUI.trendConcurrentDevices.Count.ToString());
                                }
                            }
                            catch (Exception er)
                            {
                                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + er.Message);
                            }
                        }
                        // This runs once after the loop whenever there was a root and at least one
                        // device, even if every device was skipped or failed.
                        MappingSaveIndicator.SaveIndicatorRed();
                    }
                }));
                
                // The caller should take the returned collection, since the sorted result is what
                // this method gives back.
                TrendTreeview = Utilities.SortTreeviewData(TrendTreeview);

                return TrendTreeview;
            });
        }


        /// <summary>
        /// Any exception while building the node is logged and null is returned, which
        /// `BindTrendDevices` treats as a device to skip.
        /// </summary>
        private TreeViewData BindTrendDevice(MappedTrendDevice mappedTrendDevice, TreeViewData trendLanNo, string controllerType, int trendTreeType)
        {
            try
            {
                TreeViewData mappedDeviceMViewModel = new TreeViewData();
                mappedDeviceMViewModel.id = mappedTrendDevice.trendDeviceClientId;
                // The index is one past the LAN node's current child count; it is taken before
                // this node is added.
                mappedDeviceMViewModel.index = trendLanNo.childNodes.Count + 1;
                mappedDeviceMViewModel.portNo = mappedTrendDevice.portNumber;
                mappedDeviceMViewModel.headerName = mappedTrendDevice.deviceName;
                // `deviceId` must parse as an unsigned integer, or the whole device is skipped
                // through the catch.
                mappedDeviceMViewModel.deviceId = uint.Parse(mappedTrendDevice.deviceId);
                mappedDeviceMViewModel.bacnetAddress = null;
                mappedDeviceMViewModel.strBacnetAddress = null;
                mappedDeviceMViewModel.objectProperty = Utilities.SetObjectProperty(
                    mappedTrendDevice.trendDeviceClientId,
                    mappedTrendDevice.deviceName,
                    mappedTrendDevice.deviceName,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    mappedTrendDevice.trendDeviceProperties,
                    Utilities.GetServerId(),
                    "",
                    "",
                    false, 0, 0, 0);

                mappedDeviceMViewModel.types = trendTreeType.ToString();

                mappedDeviceMViewModel.property = Utilities.SetCommanProperty(
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    mappedTrendDevice.ip,
                    mappedTrendDevice.deviceId.ToString(),
                    mappedTrendDevice.portNumber.ToString(),
                    false,
                    false,
                    false,
                    false,
                    trendTreeType, "", "", true, "", "", "", "","");

                mappedDeviceMViewModel.parentNode = trendLanNo;
                mappedDeviceMViewModel.property.lanNumber = trendLanNo.property.lanNumber;
                // This must be set before the child nodes are built, because each group and object
                // node copies `otherControllerDetail` from its parent.
                mappedDeviceMViewModel.otherControllerDetail = this.GetOtherControllerDetail(mappedTrendDevice.trendDriverDetails, mappedTrendDevice.trendDeviceProperties);
                mappedDeviceMViewModel.childNodes = DesignLocalMappingTypes(mappedTrendDevice.trendObjects, mappedTrendDevice, mappedDeviceMViewModel);

                return mappedDeviceMViewModel;

            }
            catch (Exception er)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + er.Message);
            }
            return null;

        }

        private TrendControllerDetail GetOtherControllerDetail(TrendDriverDetails trendDriverDetails, string deviceProperties = "")
        {
            TrendControllerDetail trendControllerDetail = new TrendControllerDetail();

            // With null driver details, an empty detail is returned with `nodeNumber` left at its
            // default, and that value then forms part of the duplicate key in `BindTrendDevices`.
            if (trendDriverDetails != null)
            {
                trendControllerDetail.trendDevice = null;
                trendControllerDetail.nodeNumber = trendDriverDetails.nodeNumber;
                trendControllerDetail.ports = GetOtherControllerDetailPort(trendDriverDetails.cncPorts);
                trendControllerDetail.deviceProperties = deviceProperties;
            }

            return trendControllerDetail;
        }

        private List<TrendPort> GetOtherControllerDetailPort(List<CncPorts> cncPorts)
        {
            List<TrendPort> trendPorts = new List<TrendPort>();
            if (cncPorts != null)
            {
                foreach (CncPorts item in cncPorts)
                {
                    int cncAddress = 0;
                    // `TryParse` sets `cncAddress` to 0 when the text is null or not a number, so
                    // such ports get CNC 0 instead of failing.
                    int.TryParse(item.cncAddress, out cncAddress);
                    trendPorts.Add(new TrendPort
                    {
                        cnc = cncAddress,
                        isUsed = item.isUsed,
                        port = item.port,
                        isDefault = item.isDefault

                    });

                }
            }
            return trendPorts;
        }

        /// <summary>
        /// One group node is made per distinct object type; for example, objects of types "0", "0"
        /// and "3" give two groups. Every group shares the same `otherControllerDetail` instance as
        /// the device. A null object list gives an empty collection.
        /// </summary>
        private ObservableCollection<TreeViewData> DesignLocalMappingTypes(List<MappedTrendObject> mappedObjects, MappedTrendDevice currentItem, TreeViewData parentItem)
        {
            ObservableCollection<TreeViewData> mappedTrendObject = new ObservableCollection<TreeViewData>();
            if (mappedObjects != null)
            {
                List<string> objectTypeArray = mappedObjects.Select(o => o.objectType.ToString()).Distinct().ToList();
                foreach (string objectItem in objectTypeArray)
                {
                    try
                    {
                        // A type that doesn't parse as an integer throws, and the catch skips only
                        // that group.
                        string objType = Utilities.UpdateTrendObjectTypeName(int.Parse(objectItem.ToString())).ToString();

                        TreeViewData device = new TreeViewData();
                        device.index = mappedTrendObject.Count + 1;
                        device.deviceId = uint.Parse(currentItem.deviceId);
                        device.headerName = objType;
                        device.modifiedHeaderName = objType;
                        device.types = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(objectItem.ToString()));
                        device.bacnetAddress = null;
                        device.strBacnetAddress = string.Empty;
                        device.property = Utilities.SetCommanProperty(
                           string.Empty,
                           string.Empty,
                           string.Empty,
                           string.Empty,
                           parentItem.property.ipAddress,
                           currentItem.deviceId.ToString(),
                           string.Empty,
                           true,
                           false,
                           false,
                           false,
                        (int)BACnetAddressTypes.TREND_TYPE, "", "", true, "","","","","");
                        device.parentNode = parentItem;
                        device.otherControllerDetail = parentItem.otherControllerDetail;
                        // The group node exists before its children are built, so each object node
                        // can point to it as `parentNode`.
                        device.childNodes = DesignLocalMappingTrendObject(mappedObjects, objectItem, currentItem, device);

                        mappedTrendObject.Add(device);
                    }
                    catch (Exception er)
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + er.Message.ToString());

                    }
                }
                // Indexes were assigned in the order groups were built, before this sort.
                mappedTrendObject = Utilities.SortTreeviewData(mappedTrendObject);
            }
            return mappedTrendObject;
        }

        // Builds the trend object nodes of one object type under a trend device.
        private ObservableCollection<TreeViewData> DesignLocalMappingTrendObject(List<MappedTrendObject> mappedObjects, string types, MappedTrendDevice currentItem, TreeViewData parentItem)
        {
            ObservableCollection<TreeViewData> AllControllerNode = new ObservableCollection<TreeViewData>();
            // Objects are indexed in ascending `instanceNumber` order, then re-sorted by
            // `SortTreeviewData` at the end.
            List<MappedTrendObject> innerObjects = mappedObjects.Where(person => person.objectType == types).OrderBy(x=>x.instanceNumber).ToList();
            foreach (MappedTrendObject item in innerObjects)
            {
                try
                {
                    string objType = Utilities.GetBacnetObjectTypeByTypeId(int.Parse(item.objectType.ToString())).ToString();
                    string modifiedObjType = Utilities.ModifyObjectTypes(objType).ToString();
                    string modifiedName = Utilities.ModifyObjectName(item.objectName.ToString(), modifiedObjType, item.instanceNumber.ToString());
                    TreeViewData device = new TreeViewData
                    {
                        id = item.trendObjectClientId.ToString(),
                        index = AllControllerNode.Count + 1,
                        headerName = modifiedName,
                        tooltips = modifiedName,
                        types = objType,
                        deviceId = uint.Parse(item.instanceNumber.ToString()),
                        bacnetAddress = null,
                        strBacnetAddress = string.Empty,
                        objectProperty = this.SetObjectProperty(item, objType, (int)DeviceCommisionControllerTypes.TREND_CONTROLLER_OBJECT),
                        property = this.SetCommanProperty(item.instanceNumber.ToString(), parentItem.property.ipAddress, currentItem.deviceId, (int)DeviceCommisionControllerTypes.TREND_CONTROLLER_DEVICE),
                        parentNode = parentItem,
                        otherControllerDetail = parentItem.otherControllerDetail,
                    };
                    AllControllerNode.Add(device);
                }
                catch (Exception er)
                {
                    LoggingService.Error(er, false);
                }
            }
            AllControllerNode = Utilities.SortTreeviewData(AllControllerNode);
         

            return AllControllerNode;
        }

        /// <summary>
        /// Only four fields are set; every other `Property` field keeps its default, unlike the
        /// `Utilities` builders that fill the full set.
        /// </summary>
        private Property SetCommanProperty(string instanceId, string ipAddress, string deviceId, int tREND_OBJECT)
        {
            Property objProperty = new Property()
            {
                instanceId = instanceId,
                deviceId = deviceId,
                ipAddress = ipAddress,
                type = tREND_OBJECT,
            };
            return (objProperty);
        }

        private ObjectProperty SetObjectProperty(MappedTrendObject objectItem, string objectType, int objectControllerType)
        {
            // The record `id` is left unset; only the instance number, names, value, limits, units
            // and types are copied.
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
                objectControllerType = objectControllerType
            };
            return (objectProperty);
        }
        #endregion
    }
}
