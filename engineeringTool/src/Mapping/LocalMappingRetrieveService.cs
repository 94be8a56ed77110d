/*
 * Loads the site's network devices and mapping records from the local database and turns their
 * DataTable rows into TreeViewData trees for the Local Mapping window. One tree has BACnet IP
 * controllers with their MS/TP controllers and Trend LAN and device nodes, each with object-type
 * and object levels below. The other tree has mapped devices, nested containers, container objects
 * and aggregations. The public async entry points do the database reads inside Task.Run, and
 * additions to UI-bound collections go through the application dispatcher. Further methods write
 * device and object rows back as one bulk query string. Most steps log failures through EtLogs and
 * return null, an empty result or a partial one, and several rely on CopyToDataTable throwing on
 * an empty match to end a branch.
 */
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Trend;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace engineeringTool.Mapping
{
    /// <summary>
    /// Singleton service; its only instance state is the database layer reference, so the
    /// tree-building results depend only on the tables read per call and on the shared TrendOnUI
    /// device map.
    /// </summary>
    public class LocalMappingRetrieveService
    {

        /// <summary>
        /// Created on the first GetInstance call and then reused for every later call.
        /// </summary>
        private static LocalMappingRetrieveService instance = null;

        /// <summary>
        /// Taken once when the singleton is constructed and used for every device and object read
        /// and every bulk write in this class.
        /// </summary>
        private NetworkDeviceDatabaseLayer networkDeviceDatabaseService = NetworkDeviceDatabaseLayer.GetInstance();

        /// <summary>
        /// The first call creates the instance; every later call returns that same object.
        /// </summary>
        public static LocalMappingRetrieveService GetInstance()
        {
            if (instance == null)
            {
                instance = new LocalMappingRetrieveService();
            }
            return instance;
        }

        /// <summary>
        /// Local mapping retrieve service use to get local network device (Trend, BACnet) from local database, store in 1st layer collection rest of layer are get during store function. 
        /// Bind into selecting Device Panel in Local Mapping Window.
        /// </summary>
        /// <param name="collectionNetworkDevice">Type of ObservableCollection<TreeViewData> just passed and contains 1st layer network device.</param>
        /// <returns>Return local network into ObservableCollection<TreeViewData> with complete tree structure.</returns>
        public async System.Threading.Tasks.Task<ObservableCollection<TreeViewData>> BindLocalNetworkDevice(ObservableCollection<TreeViewData> collectionNetworkDevice)
        {
            // The reads and the tree building run on a thread-pool thread, and the awaited result
            // is the same collection object that was passed in, with children added to its root
            // nodes in place.
            return await System.Threading.Tasks.Task.Run(() =>
            {
                // Both tables are read for the current site id, so the tree holds only that site's
                // devices and their objects.
                DataTable dtNetworkDevices = networkDeviceDatabaseService.GetNetworkDevice(UserDetail.GetSiteId());
                DataTable dtNetworkDeviceObjects = networkDeviceDatabaseService.GetNetworkDeviceObject(UserDetail.GetSiteId());
                return GetStoreNetworkDevice(dtNetworkDevices, dtNetworkDeviceObjects, collectionNetworkDevice);
            });
        }

        /// <summary>
        /// Store function store passed local database records as tree structure.
        /// </summary>
        /// <param name="dtNetworkDevices">Type of DataTable contains trend server details</param>
        /// <param name="dtNetworkDeviceObjects">Type of DataTable contains mapping objects details</param>
        /// <param name="collectionNetworkDevice">Type of ObservableCollection<TreeViewData> 1st layer which already passed and contains some 1st layer records</param>
        /// <returns>Return tree structure based on parent node and without parent node</returns>
        private ObservableCollection<TreeViewData> GetStoreNetworkDevice(DataTable dtNetworkDevices, DataTable dtNetworkDeviceObjects, ObservableCollection<TreeViewData> collectionNetworkDevice)
        {
            // With no device rows or a null collection nothing is built, and the passed collection
            // (possibly null) is returned unchanged.
            if (dtNetworkDevices != null && dtNetworkDevices.Rows.Count > 0 && collectionNetworkDevice != null)
            {
                // The BACnet root is the first node whose property.type is -1 and the Trend root
                // the first with -2. If the BACnet root is missing,
                // DesignBACnetDeviceInTreeViewData throws reading its child count, returns null,
                // and no IP controller is added.
                TreeViewData bacnetDevice = collectionNetworkDevice.Where(device => device.property.type == -1).FirstOrDefault();
                TreeViewData trendDevice = collectionNetworkDevice.Where(device => device.property.type == -2).FirstOrDefault();
                // Rows are handled in table order, which sets the index values the builders give
                // to sibling nodes.
                foreach (DataRow row in dtNetworkDevices.Rows)
                {
                    //==================================BACnet============================================
                    if (row["networkDeviceType"].ToString() == ((int)CustomEnumOfNetworkDevices.BACnet).ToString())
                    {
                        // The address is parsed before the controller type check because the
                        // routed source of the address decides whether the row is a top-level IP
                        // controller.
                        var bacnetAddress = BACnetUtility.GetInstance().GetBacnetAddress(row["bacnetAddress"].ToString());
                        // Only IP controllers without a routed source become children of the
                        // BACnet root. MS/TP rows do nothing in this outer loop; they are reached
                        // only through the IP controller row with the same ipAddress, and IP rows
                        // with a routed source are skipped.
                        if (row["controllerType"].ToString() == ((int)CustomEnumOfControllerType.IPController).ToString() && bacnetAddress.RoutedSource == null)
                        {
                            // Passing true makes the node's types and property type the IP
                            // controller value.
                            TreeViewData ipControllerNetworkDevice = DesignBACnetDeviceInTreeViewData(row, dtNetworkDeviceObjects, bacnetDevice, bacnetAddress, true);
                            if (ipControllerNetworkDevice != null)
                            {
                                try
                                {
                                    // MS/TP rows are matched by the same ipAddress text and the
                                    // MS/TP controller type only, not by networkDeviceType. When
                                    // none match, CopyToDataTable throws, the catch below logs it,
                                    // and the IP controller is still added to the root afterwards.
                                    DataTable mstpDataRows = dtNetworkDevices.AsEnumerable().Where(r => (string)r.Field<string>("ipAddress") == ipControllerNetworkDevice.property.ipAddress && r.Field<string>("controllerType") == ((int)CustomEnumOfControllerType.MSTPController).ToString()).CopyToDataTable();
                                    if (mstpDataRows != null && mstpDataRows.Rows.Count > 0)
                                    {
                                        foreach (DataRow drMSTPController in mstpDataRows.Rows)
                                        {
                                            // Each MS/TP child gets the parsed address from its own row.
                                            var mstpBacnetAddress = BACnetUtility.GetInstance().GetBacnetAddress(drMSTPController["bacnetAddress"].ToString());
                                            // The child's index counts what the IP node already
                                            // holds, object-type groups included: with 2
                                            // object-type nodes, the first MS/TP child gets index
                                            // 3 and the second 4.
                                            TreeViewData mstpControllerNetworkDevice = DesignBACnetDeviceInTreeViewData(drMSTPController, dtNetworkDeviceObjects, ipControllerNetworkDevice, mstpBacnetAddress, false);
                                            if (mstpControllerNetworkDevice != null)
                                            {
                                                // Invoke is synchronous, so each MS/TP node is
                                                // already in the collection when the next one reads
                                                // the child count for its index. The change goes
                                                // through the dispatcher because this code runs on a
                                                // worker thread and the collection can be bound to
                                                // WPF controls.
                                                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                                                {
                                                    ipControllerNetworkDevice.childNodes.Add(mstpControllerNetworkDevice);
                                                }));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                                }

                                // The IP controller is added only after its MS/TP children, so it
                                // enters the BACnet root already complete.
                                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                                {
                                    bacnetDevice.childNodes.Add(ipControllerNetworkDevice);
                                }));
                            }
                        }
                    }
                    //==================================BACnet END============================================

                    //==================================Trend=================================================
                    else if (row["networkDeviceType"].ToString() == ((int)CustomEnumOfNetworkDevices.Trend).ToString())
                    {
                        // This conversion is outside any try, so a missing or non-numeric
                        // lanNumber ends the whole load and faults the task awaited in
                        // BindLocalNetworkDevice.
                        int lanNo = Convert.ToInt32(row["lanNumber"]);
                        TreeViewData LanNo = Utilities.CheckLanNodeUnderTrendDevice(trendDevice, lanNo); //Check whether same lanno device or not
                        // Devices with the same LAN number share one LAN node; a new node is
                        // created only for the first device seen on that LAN.
                        if (LanNo == null)
                        {
                            LanNo = Utilities.AddLanNodeUnderTrendDevice(trendDevice, lanNo);
                        }
                        // 994 is stored as the device node's types text and property type; a null
                        // result means the row failed to build and is skipped.
                        TreeViewData drTrendDevice = BindTrendDevice(row, dtNetworkDeviceObjects, LanNo, 994);
                        if (drTrendDevice != null)
                        {
                            // The key is the LAN number text, "_" and the node number text,
                            // e.g. LAN 5 and node 12 give "5_12". A device whose key is already in
                            // the shared TrendOnUI.trendConcurrentDevices map is not added again.
                            string deviceKey = LanNo.property.lanNumber.ToString() + "_" + drTrendDevice.otherControllerDetail.nodeNumber.ToString();
                            if (!TrendOnUI.trendConcurrentDevices.ContainsKey(deviceKey))
                            {
                                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                                {
                                    LanNo.childNodes.Add(drTrendDevice);
                                }));
                                // The key is recorded only after the node is on the UI. The map is
                                // shared static state and nothing in this class removes keys, so a
                                // later load skips Trend devices already recorded.
                                TrendOnUI.trendConcurrentDevices.TryAdd(deviceKey, deviceKey);
                            }
                        }
                    }
                    //==================================Trend END=============================================
                }
            }
            // The caller gets back its own collection reference, not a copy.
            return collectionNetworkDevice;
        }

        /// <summary>
        /// Bind Trend device into TreeViewData during get local mapping databse
        /// </summary>
        /// <param name="drDevice">Type of DataRow just contains device details</param>
        /// <param name="dtObjects">Type of DataTable contains object details which are mapped for specific device</param>
        /// <param name="trendLanNo">Type of TreeViewData contains parent information of Trend device which return in this function</param>
        /// <param name="trendTreeType">Type of int which is set as tree type of the Trend device</param>
        /// <returns>Type of TreeViewData which contains Trend device</returns>
        private TreeViewData BindTrendDevice(DataRow drDevice, DataTable dtObjects, TreeViewData trendLanNo, int trendTreeType)
        {
            // Any conversion or parse failure in the row is logged and turns the whole device into
            // null, which GetStoreNetworkDevice then skips.
            try
            {
                TreeViewData trendDevice = new TreeViewData();
                trendDevice.id = drDevice["deviceClientId"].ToString();
                // Index is one more than the LAN node's current child count: a LAN holding 2
                // devices gives the next one index 3.
                trendDevice.index = trendLanNo.childNodes.Count + 1;
                trendDevice.portNo = Convert.ToInt32(drDevice["portNumber"]);
                trendDevice.headerName = drDevice["deviceName"].ToString();
                // networkDeviceId must parse as an unsigned integer; a negative or non-numeric
                // value ends the build here with null.
                trendDevice.deviceId = uint.Parse(drDevice["networkDeviceId"].ToString());
                trendDevice.objectProperty = Utilities.SetObjectProperty(drDevice["deviceClientId"].ToString(), drDevice["deviceName"].ToString(), drDevice["deviceName"].ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Utilities.JsonObjectToString(drDevice["deviceProperties"]), Utilities.GetServerId(), "", "", false, 0, 0, 0);
                trendDevice.types = trendTreeType.ToString();
                trendDevice.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, drDevice["ipAddress"].ToString(), drDevice["networkDeviceId"].ToString(), drDevice["portNumber"].ToString(), false, false, false, false, trendTreeType, "", "", true, "", "", "", "", "");
                trendDevice.parentNode = trendLanNo;
                // The LAN number comes from the parent LAN node rather than from this row's
                // lanNumber column.
                trendDevice.property.lanNumber = trendLanNo.property.lanNumber;
                // The node number and the raw deviceProperties text are kept on the controller
                // detail, which the object-type and object nodes below also share.
                trendDevice.otherControllerDetail = GetOtherControllerDetail(Convert.ToInt32(drDevice["nodeNumber"]), drDevice["deviceProperties"].ToString());
                // The object levels are built from the rows of dtObjects whose deviceClientId
                // equals this device's id.
                trendDevice.childNodes = DesignLocalMappingTypes(dtObjects, trendDevice, (int)UsedForm.TrendDevice997);
                return trendDevice;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        /// <summary>
        ///  Binds BACnet device from DataRow into the TreeViewData class.
        /// </summary>
        /// <param name="itemDevice">The DataRow containing BACnet device information.</param>
        /// <param name="dtObjects">The DataTable containing BACnet object information.</param>
        /// <param name="parentNode">The parent node of the BACnet device in the TreeViewData class.</param>
        /// <param name="bacnetAddress">The BACnet address of the BACnet device.</param>
        /// <param name="isIPcontroller">A boolean value indicating whether the controller is an IP controller or not.</param>
        /// <returns>A TreeViewData object representing the BACnet device, or null if an error occurs.</returns>
        private static TreeViewData DesignBACnetDeviceInTreeViewData(DataRow itemDevice, DataTable dtObjects, TreeViewData parentNode, BacnetAddress bacnetAddress, bool isIPcontroller)
        {
            try
            {
                // A null row gives null without logging.
                if (itemDevice != null)
                {
                    TreeViewData networkDevice = new TreeViewData();
                    networkDevice.id = itemDevice["deviceClientId"].ToString();
                    // Index is one more than the parent's current child count, so it depends on
                    // the order in which siblings are added.
                    networkDevice.index = parentNode.childNodes.Count + 1;
                    networkDevice.portNo = Convert.ToInt32(itemDevice["portNumber"]);
                    networkDevice.headerName = itemDevice["deviceName"].ToString();
                    networkDevice.deviceId = uint.Parse(itemDevice["networkDeviceId"].ToString());
                    networkDevice.bacnetAddress = bacnetAddress;
                    // A null address makes ToString throw, which is logged and gives null, so the
                    // device is left out of the tree.
                    networkDevice.strBacnetAddress = bacnetAddress.ToString();
                    networkDevice.objectProperty = Utilities.SetObjectProperty(networkDevice.id, networkDevice.headerName, networkDevice.headerName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Utilities.JsonObjectToString(itemDevice["deviceProperties"].ToString()), Utilities.GetServerId(), "", "", false, 0, 0, 0);
                    // The same controller type value goes both into types as text and into the
                    // property type, so IP and MS/TP nodes can be told apart either way.
                    networkDevice.types = isIPcontroller ? ((int)CustomEnumOfControllerType.IPController).ToString() : ((int)CustomEnumOfControllerType.MSTPController).ToString();
                    networkDevice.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, itemDevice["ipAddress"].ToString(), itemDevice["networkDeviceId"].ToString(), itemDevice["portNumber"].ToString(), false, false, false, false, isIPcontroller ? ((int)CustomEnumOfControllerType.IPController) : ((int)CustomEnumOfControllerType.MSTPController), "", "", true, "", "", "", "", "");
                    // Unlike the Trend builder, no controller detail is set here, so the object
                    // nodes below copy whatever otherControllerDetail the device node has by
                    // default.
                    networkDevice.parentNode = parentNode;
                    // BACnet devices pass the literal 3; DesignLocalMappingTypes compares this
                    // value with UsedForm.BACnetDevice to choose BACnet naming for the object
                    // types.
                    networkDevice.childNodes = DesignLocalMappingTypes(dtObjects, networkDevice, 3);
                    return networkDevice;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }


        /// <summary>
        /// Desingn local mapping type tree structure from passing parent node
        /// </summary>
        /// <param name="dtObjects">Type of DataTable contains object details which are mapped for specific device</param>
        /// <param name="parentNode">Type if TreeViewData contains parent node in which structure are design</param>
        /// <param name="customType">Type of int which are use to set into treeviewdata property in which structure are designed</param>
        /// <returns>Type of ObservableCollection<TreeViewData> returns object type in tree strcuture</returns>
        private static ObservableCollection<TreeViewData> DesignLocalMappingTypes(DataTable dtObjects, TreeViewData parentNode, int customType)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            try
            {
                // Object nodes under a BACnet device get UsedForm.BACnetObjectTypes as their
                // property type; any other customType gives UsedForm.TrendType996.
                int customTypeInner = customType == (int)UsedForm.BACnetDevice ? (int)UsedForm.BACnetObjectTypes : (int)UsedForm.TrendType996;
                // Field<string> requires deviceClientId to be a text column. A device with no
                // object rows makes CopyToDataTable throw, and the catch returns the empty
                // collection, so the device simply has no children.
                DataTable dtChildObjects = dtObjects.AsEnumerable().Where(r => r.Field<string>("deviceClientId") == parentNode.id).AsEnumerable().CopyToDataTable();
                // ToTable with distinct set to true keeps one row per objectType value, so each
                // type gets exactly one group node.
                DataTable dtObjectTypes = dtChildObjects.DefaultView.ToTable(true, "objectType");
                foreach (DataRow drTypes in dtObjectTypes.Rows)
                {
                    TreeViewData bacnetObjectTypes = new TreeViewData();
                    // BACnet groups are named from the BACnet type name; other groups are named by
                    // UpdateTrendObjectTypeName from the same numeric type.
                    string parentName = customType == (int)UsedForm.BACnetDevice ? Utilities.ModifyObjectTypes(Utilities.GetBacnetObjectTypeByTypeId(Convert.ToInt32(drTypes["objectType"]))) : Utilities.UpdateTrendObjectTypeName(Convert.ToInt32(drTypes["objectType"]));
                    bacnetObjectTypes.index = collection.Count + 1;
                    bacnetObjectTypes.deviceId = parentNode.deviceId;
                    bacnetObjectTypes.headerName = parentName;
                    
                    // types always holds the BACnet object type name for the id, for Trend groups
                    // as well.
                    bacnetObjectTypes.types = Utilities.GetBacnetObjectTypeByTypeId(Convert.ToInt32(drTypes["objectType"]));
                    bacnetObjectTypes.bacnetAddress = parentNode.bacnetAddress;
                    bacnetObjectTypes.strBacnetAddress = parentNode.strBacnetAddress;
                    // The parent's BACnet address text goes into the address slot of the property,
                    // and the property type is the parent kind passed in, not the inner value
                    // given to the objects.
                    bacnetObjectTypes.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, parentNode.strBacnetAddress, parentNode.deviceId.ToString(), string.Empty, true, false, false, false, customType, "", "", true, "", "", "", "", "");
                    bacnetObjectTypes.parentNode = parentNode;
                    bacnetObjectTypes.otherControllerDetail = parentNode.otherControllerDetail;
                    // The already filtered table is passed so the objects found are only this
                    // device's rows of this type.
                    bacnetObjectTypes.childNodes = DesignLocalMappingBacnetObject(dtChildObjects, Convert.ToInt32(drTypes["objectType"]), bacnetObjectTypes, customTypeInner);
                    collection.Add(bacnetObjectTypes);
                }
                // Indexes were given in distinct-type order before this call. If any group throws
                // first, the catch returns the groups built so far without this step.
                collection = Utilities.SortTreeviewData(collection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return collection;
        }

        /// <summary>
        /// Desingn local mapping bacnet object tree structure from passing parent node
        /// </summary>
        /// <param name="dtObjects">Type of DataTable contains object details which are mapped for specific device</param>
        /// <param name="objectTypeId">Type of int which are also use as query string in which object are filter from passed datatable</param>
        /// <param name="parentNode">Type if TreeViewData contains parent node in which structure are design</param>
        /// <param name="customType">Type of int which are use to set into treeviewdata property in which structure are designed</param>
        /// <returns>Type of ObservableCollection<TreeViewData> returns object in tree strcuture</returns>
        private static ObservableCollection<TreeViewData> DesignLocalMappingBacnetObject(DataTable dtObjects, int objectTypeId, TreeViewData parentNode, int customType)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            try
            {
                // objectType is compared as text with the id's decimal form: type 8 matches rows
                // holding "8" but not "08". When nothing matches, CopyToDataTable throws and an
                // empty collection is returned.
                DataTable dtObjectsInner = dtObjects.AsEnumerable().Where(r => r.Field<string>("objectType") == objectTypeId.ToString()).CopyToDataTable();
                foreach (DataRow drObjects in dtObjectsInner.Rows)
                {
                    string objectNameOrignal = Utilities.GetBacnetObjectTypeByTypeId(objectTypeId);
                    string typeName = Utilities.ModifyObjectTypes(objectNameOrignal).ToString();
                    // The display name is built from the stored name, the adjusted type name and
                    // the instance number, and is used as both header and tooltip.
                    string objectName = Utilities.ModifyObjectName(drObjects["objectName"].ToString(), typeName, drObjects["instanceNumber"].ToString());

                    TreeViewData bacnetObjectType = new TreeViewData();
                    bacnetObjectType.id = drObjects["objectClientId"].ToString();
                    bacnetObjectType.index = collection.Count + 1;
                    bacnetObjectType.headerName = objectName;
                    bacnetObjectType.tooltips = objectName;
                    bacnetObjectType.types = objectNameOrignal;
                    // For object nodes deviceId holds the instance number. A value that does not
                    // parse as unsigned stops the loop, and the objects built so far come back
                    // unsorted.
                    bacnetObjectType.deviceId = uint.Parse(drObjects["instanceNumber"].ToString());
                    bacnetObjectType.bacnetAddress = parentNode.bacnetAddress;
                    bacnetObjectType.strBacnetAddress = parentNode.strBacnetAddress;
                    bacnetObjectType.objectProperty = Utilities.SetObjectProperty(drObjects["instanceNumber"].ToString(), drObjects["objectName"].ToString(), drObjects["objectName"].ToString(), drObjects["presentValue"].ToString(), drObjects["highLimit"].ToString(), drObjects["lowLimit"].ToString(), drObjects["units"].ToString(), objectNameOrignal, Utilities.JsonObjectToString(drObjects["objectProperties"]), Utilities.GetServerId(), "", "", false, 0, 0, 0);
                    // The instance number fills both the object id slot and the device id slot of
                    // the property, and the address is the one inherited from the device.
                    bacnetObjectType.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, drObjects["instanceNumber"].ToString(), bacnetObjectType.strBacnetAddress, drObjects["instanceNumber"].ToString(), string.Empty, true, false, false, false, customType, "", "", true, "", "", "", "", "");
                    bacnetObjectType.parentNode = parentNode;
                    bacnetObjectType.otherControllerDetail = parentNode.otherControllerDetail;
                    collection.Add(bacnetObjectType);
                }
                collection = Utilities.SortTreeviewData(collection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return collection;
        }

        /// <summary>
        /// Local device Mapping service user to Bind DeviceMapping panel with previous mapping.
        /// </summary>
        /// <param name="deviceType">Variable type of integer contains device type weater we need Trend(998) or BACnet(3)</param>
        /// <returns>ObservableCollection<TreeViewData> contains mapping tree structure whether trend or BACnet</returns>
        public async System.Threading.Tasks.Task<ObservableCollection<TreeViewData>> BindLocalDeviceMapping(int deviceType)
        {
            // The reads and the tree building run on a thread-pool thread; no collection here is
            // bound to the UI yet, so nothing goes through the dispatcher.
            return await System.Threading.Tasks.Task.Run(() =>
            {
                DataTable dtNetworkDevices = networkDeviceDatabaseService.GetNetworkDevice(UserDetail.GetSiteId());
                DataTable dtNetworkDeviceObjects = networkDeviceDatabaseService.GetNetworkDeviceObject(UserDetail.GetSiteId());
                // The mapped device, container, object and aggregation tables are all read for the
                // current site id and handed to GetStoreDeviceMapping together.
                DataTable dtMappedDevice = DeviceMappingLayer.GetMappedDevice(UserDetail.GetSiteId());
                DataTable dtMappedAggregation = AggregationLayer.GetItemAggregationBySiteId(UserDetail.GetSiteId());
                DataTable dtMappedContainer = DeviceMappingLayer.GetMappedContainer(UserDetail.GetSiteId());
                DataTable dtMappedObject = DeviceMappingLayer.GetMappedContainersObject(UserDetail.GetSiteId());

                // The numeric device type is passed as text because it is compared with each
                // mapped device row's deviceType column as a string.
                return GetStoreDeviceMapping(dtMappedDevice, dtMappedContainer, dtMappedObject, dtMappedAggregation, deviceType.ToString());
            });
        }

        /// <summary>
        /// Builds the mapped device tree with its containers and objects for the passed device type.
        /// </summary>
        /// <param name="dtMappedDevice">Mapped devices</param>
        /// <param name="dtMappingContainer">Mapped containers</param>
        /// <param name="dtMappedObject">Mapped container objects</param>
        /// <param name="dtMappedAggregation">Mapped aggregations</param>
        /// <param name="deviceType">Device type to filter the mapped devices</param>
        /// <returns>Mapped devices in the tree structure</returns>
        public ObservableCollection<TreeViewData> GetStoreDeviceMapping(DataTable dtMappedDevice, DataTable dtMappingContainer, DataTable dtMappedObject, DataTable dtMappedAggregation, string deviceType)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            try
            {
                // No mapped devices gives an empty collection, never null.
                if (dtMappedDevice != null && dtMappedDevice.Rows.Count > 0)
                {
                    foreach (DataRow item in dtMappedDevice.Rows)
                    {
                        // Only rows whose deviceType text equals the requested type become root
                        // nodes; the others are ignored.
                        if (item["deviceType"].ToString() == deviceType)
                        {
                            TreeViewData device = new TreeViewData();
                            // The node id is the melvobexId, which the container and object
                            // lookups below match against.
                            device.id = item["melvobexId"].ToString();
                            device.headerName = item["deviceName"].ToString();
                            device.modifiedHeaderName = item["deviceName"].ToString();
                            device.types = CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString();
                            device.status = 1;
                            device.isUsed = false;
                            // A null parent marks a root of the mapping tree.
                            device.parentNode = null;
                            // The melvobexId goes into the property as well, and mappedId fills
                            // two slots; property type is the literal 5.
                            device.property = Utilities.SetCommanProperty(string.Empty, item["melvobexId"].ToString(), string.Empty, string.Empty, item["ipAddress"].ToString(), string.Empty, string.Empty, false, true, true, true, 5, string.Empty, string.Empty, true, item["mappedId"].ToString(), item["melvobexId"].ToString(), string.Empty, string.Empty, item["mappedId"].ToString());
                            // A failure in any device ends the loop in the catch, so the result
                            // then holds only the devices added before it.
                            device.childNodes = GetMappingContainers(dtMappingContainer, device, dtMappedAggregation, dtMappedObject, deviceType);
                            collection.Add(device);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return collection;
        }

        /// <summary>
        /// Function use to get container from database by diagram device id and store in the tree structure.
        /// </summary>
        /// <returns>Containers in the tree structure as a ObservableCollection<TreeViewData></returns>
        public ObservableCollection<TreeViewData> GetMappingContainers(DataTable dtMappedContainer, TreeViewData parentNode, DataTable dtMappedAggregation, DataTable dtMappedObject, string deviceType)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            try
            {
                // Top-level containers have parentContainerId equal to the empty string exactly; a
                // DBNull value reads as null and does not match. A device with no such containers
                // makes CopyToDataTable throw and gets an empty collection.
                DataTable dtMappingContainers = dtMappedContainer.AsEnumerable().Where(r => r.Field<string>("melvobexId") == parentNode.id && r.Field<string>("parentContainerId") == "").CopyToDataTable();
                if (dtMappingContainers != null && dtMappingContainers.Rows.Count > 0)
                {
                    foreach (DataRow item in dtMappingContainers.Rows)
                    {
                        TreeViewData container = new TreeViewData();
                        container.id = item["containerId"].ToString();
                        container.headerName = item["containerName"].ToString();
                        // The displayed header is derived from the container type and name, while
                        // headerName keeps the stored name.
                        container.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(item["containerType"].ToString(), item["containerName"].ToString());
                        container.types = item["containerType"].ToString();
                        container.status = 1;
                        container.parentNode = parentNode;
                        // The device id is put into the container's property; the sub-container
                        // and object lookups match property.melvobexId against the melvobexId
                        // column, so the two must agree.
                        container.property = Utilities.SetCommanProperty(string.Empty, parentNode.id, item["containerId"].ToString(), string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(item["containerType"].ToString()), string.Empty, string.Empty, true, item["containerId"].ToString(), item["containerId"].ToString(), item["templateClientId"].ToString(), item["templateId"].ToString(), "");
                        // Uses the container overload, which gives null when the aggregation table
                        // is null or empty and otherwise a list, possibly empty.
                        container.aggregations = BindAggregation(dtMappedAggregation, container.id, parentNode.id, EnumOfReportType.CONTAINER.ToString());
                        // childNodes must be set to the sub-containers before the objects are
                        // added on the next line; assigning it afterwards would drop the objects.
                        container.childNodes = GetMappedSubContainers(dtMappedContainer, container, dtMappedAggregation, dtMappedObject, deviceType);
                        // Objects are appended to the same childNodes collection after the
                        // sub-containers.
                        GetMappingContainerObjects(dtMappedObject, container, dtMappedAggregation);
                        collection.Add(container);
                    }
                }
                // A failure in any container skips this step and returns the containers built so
                // far.
                collection = Utilities.SortTreeviewData(collection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return collection;
        }

        /// <summary>
        /// Get mapped sub containers
        /// </summary>
        private ObservableCollection<TreeViewData> GetMappedSubContainers(DataTable dtMappedContainer, TreeViewData parentNode, DataTable dtMappedAggregation, DataTable dtMappedObject, string deviceType)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            try
            {
                // Children are matched on the device id read from the parent's property.melvobexId
                // and on parentContainerId equal to the parent's id. Recursion stops at a
                // container with no children: CopyToDataTable throws on the empty match and the
                // catch returns an empty collection. The parentContainerId chain must have no
                // cycles, or the recursion does not end.
                DataTable dtMappingContainers = dtMappedContainer.AsEnumerable().Where(r => r.Field<string>("melvobexId") == parentNode.property.melvobexId && r.Field<string>("parentContainerId") == parentNode.id).CopyToDataTable();
                if (dtMappingContainers != null && dtMappingContainers.Rows.Count > 0)
                {
                    foreach (DataRow item in dtMappingContainers.Rows)
                    {
                        TreeViewData container = new TreeViewData();
                        container.id = item["containerId"].ToString();
                        container.headerName = item["containerName"].ToString();
                        container.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(item["containerType"].ToString(), item["containerName"].ToString());
                        container.types = item["containerType"].ToString();
                        container.status = 1;
                        container.isUsed = false;
                        container.parentNode = parentNode;
                        // Each sub-container takes the device id from its parent's property, so
                        // every level of the subtree carries the same device id.
                        container.property = Utilities.SetCommanProperty(string.Empty, parentNode.property.melvobexId, item["containerId"].ToString(), string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(item["containerType"].ToString()), string.Empty, string.Empty, true, item["containerId"].ToString(), item["containerId"].ToString(), item["templateClientId"].ToString(), item["templateId"].ToString(), "");
                        // The device id for matching aggregations is the one inherited through the
                        // parent's property.
                        container.aggregations = BindAggregation(dtMappedAggregation, container.id, parentNode.property.melvobexId, EnumOfReportType.CONTAINER.ToString());
                        container.childNodes = GetMappedSubContainers(dtMappedContainer, container, dtMappedAggregation, dtMappedObject, deviceType);
                        // As at the top level, sub-containers are assigned before the container's
                        // objects are appended.
                        GetMappingContainerObjects(dtMappedObject, container, dtMappedAggregation);
                        collection.Add(container);
                    }
                }
                // Any failure in the recursion is caught at the level where it happens, so a
                // single bad row costs only its branch.
                collection = Utilities.SortTreeviewData(collection);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return collection;
        }

        /// <summary>
        /// Adds the mapped objects of the passed container as its child nodes.
        /// </summary>
        /// <returns>The passed container</returns>
        private TreeViewData GetMappingContainerObjects(DataTable dtMappedObject, TreeViewData parentContainer, DataTable dtAggregations)
        {
            try
            {
                // With no object table nothing is added, but the sort below still runs.
                if (dtMappedObject != null)
                {
                    // A container without objects makes CopyToDataTable throw; the catch logs it
                    // and the sort below is skipped, leaving the children as
                    // GetMappedSubContainers returned them.
                    DataTable dtContainerObjects = dtMappedObject.AsEnumerable().Where(r => r.Field<string>("melvobexId") == parentContainer.property.melvobexId && r.Field<string>("containerId") == parentContainer.id).CopyToDataTable();
                    if (dtContainerObjects != null && dtContainerObjects.Rows.Count > 0)
                    {
                        foreach (DataRow item in dtContainerObjects.Rows)
                        {
                            // The object type is stored as text and converted to a numeric id,
                            // then back to a type name for the object property.
                            int objectTypeId = Utilities.GetBacnetObjectTypeId(item["objectType"].ToString());
                            // isActive must hold an integer; it becomes the node's status, unlike
                            // the containers, which are always 1.
                            int status = int.Parse(item["isActive"].ToString());
                            string decimalPlace = item["oDecimalPlace"].ToString();
                            string incrementValue = item["oIncrementValue"].ToString();
                            bool isUsed = Utilities.ConvertIntToBoolen(item["isUsed"].ToString());
                            // Trimmed and upper-cased before comparing with the enum name: " yes "
                            // gives "YES" and true; blank or any other text gives false.
                            var isReadOnly = item["oIsReadOnly"].ToString().Trim().Length > 0 ? ((item["oIsReadOnly"].ToString().Trim().ToUpper() == IsReadOnly.YES.ToString() ? true : false)== true ? true : false) : false;
                            // Blank limits become 0; other text goes through double.Parse with the
                            // current culture and throws if it does not parse.
                            var max = item["oMaxValue"].ToString().Trim().Length > 0 ? double.Parse(item["oMaxValue"].ToString()) : 0;
                            var min = item["oMinValue"].ToString().Trim().Length > 0 ? double.Parse(item["oMinValue"].ToString()) : 0;


                            var objProperty = Utilities.SetObjectProperty(item["instanceId"].ToString(), item["objectName"].ToString(), item["modifiedObjectName"].ToString(), string.Empty, string.Empty, string.Empty, string.Empty, Utilities.GetBacnetObjectTypeByTypeId(objectTypeId), string.Empty, Utilities.GetServerId(), decimalPlace, incrementValue, isReadOnly, max, min, 0);
                            // Property type is UsedForm.MelvobexObject, and objectClientId fills
                            // the id and two further slots.
                            var comProperty = Utilities.SetCommanProperty(item["objectClientId"].ToString(), item["melvobexId"].ToString(), item["containerId"].ToString(), item["instanceId"].ToString(), item["ip"].ToString(), item["deviceId"].ToString(), item["portNo"].ToString(), false, true, true, true, (int)UsedForm.MelvobexObject, string.Empty, string.Empty, true, item["serverMappedId"].ToString(), item["objectClientId"].ToString(), string.Empty, item["templateClientId"].ToString(), item["objectClientId"].ToString());
                            TreeViewData mappingContainerObject = new TreeViewData();
                            mappingContainerObject.id = item["objectClientId"].ToString();
                            mappingContainerObject.headerName = item["objectName"].ToString();
                            mappingContainerObject.modifiedHeaderName = item["modifiedObjectName"].ToString();
                            mappingContainerObject.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                            mappingContainerObject.property = comProperty;
                            mappingContainerObject.objectProperty = objProperty;
                            // Object aggregations match the object id together with the container
                            // id and device id taken from the parent container's property.
                            mappingContainerObject.aggregations = BindAggregation(dtAggregations, mappingContainerObject.id, parentContainer.property.containerId, parentContainer.property.melvobexId, EnumOfReportType.OBJECT.ToString());
                            mappingContainerObject.status = status;
                            mappingContainerObject.parentNode = parentContainer;
                            mappingContainerObject.isUsed = false;
                            // Unit, energy rate conversion and icon are each null when their
                            // source columns are empty.
                            mappingContainerObject.objectUnit = FindObjectUnit(item["unitCategoryId"].ToString(), item["unitId"].ToString());
                            mappingContainerObject.energyUnitRateConversion = FindEnergyUnitRateConversion(item["conversionValue"].ToString(), item["energyType"].ToString());
                            mappingContainerObject.objectIcon = FindObjectIcon(item["objectIconId"].ToString(), item["objectIconName"].ToString());
                            parentContainer.childNodes.Add(mappingContainerObject);
                        }
                    }
                }
                // Sorting covers the whole child list, sub-containers and objects together.
                parentContainer.childNodes = Utilities.SortTreeviewData(parentContainer.childNodes);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            // The container is changed in place and returned so the call can be chained; the
            // caller at this point ignores the result.
            return parentContainer;
        }


        /// <summary>
        ///  Creates the icon for an object.
        /// </summary>
        /// <param name="id">Icon id.</param>
        /// <param name="name">Icon name.</param>
        /// <returns>Object icon, or null when id or name is empty.</returns>
        public static ObjectIcon FindObjectIcon(string id, string name)
        {
            try
            {
                // Null, empty or whitespace in either value gives null instead of an icon.
                if (id != null && name != null && id.Trim().Length > 0 && name.Trim().Length > 0)
                {
                    ObjectIcon objectIcon = new ObjectIcon();
                    objectIcon.id = id;
                    objectIcon.name = name;
                    return objectIcon;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Creates the energy rate conversion for an object.
        /// </summary>
        /// <param name="conversionValue">Conversion value.</param>
        /// <param name="energyType">Energy type.</param>
        /// <returns>Energy rate conversion, or null when a value is empty or invalid.</returns>
        public static EnergyUnitRateConversion FindEnergyUnitRateConversion(string conversionValue, string energyType)
        {
            try
            {
                // Both values must be non-blank; a conversion value that double.Parse rejects is
                // logged and also gives null.
                if (conversionValue != null && energyType != null && conversionValue.Trim().Length > 0 && energyType.Trim().Length > 0)
                {
                    EnergyUnitRateConversion energyUnitRateConversion = new EnergyUnitRateConversion();
                    energyUnitRateConversion.conversionValue = double.Parse(conversionValue);
                    energyUnitRateConversion.energyType = energyType;
                    return energyUnitRateConversion;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Creates the unit for an object.
        /// </summary>
        /// <param name="unitCategoryId">Unit category id.</param>
        /// <param name="unitId">Unit id.</param>
        /// <returns>Object unit, or null when a value is empty.</returns>
        public static ObjectUnit FindObjectUnit(string unitCategoryId, string unitId)
        {
            try
            {
                // A unit is created only when both the category id and the unit id are non-blank.
                if (unitCategoryId != null && unitId != null && unitCategoryId.Trim().Length > 0 && unitId.Trim().Length > 0)
                {
                    ObjectUnit objectUnit = new ObjectUnit();
                    objectUnit.unitCategoryId = unitCategoryId;
                    objectUnit.unitId = unitId;
                    return objectUnit;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }



        /// <summary>
        /// Bind aggregration with specific object
        /// </summary>
        private List<Aggregations> BindAggregation(DataTable dtMappedAggregation, string objectId, string containerId, string deviceId, string aggregationFor)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            // A null or empty aggregation table gives null; a table without matching rows gives an
            // empty list.
            if (dtMappedAggregation != null && dtMappedAggregation.Rows.Count > 0)
            {
                foreach (DataRow item in dtMappedAggregation.Rows)
                {
                    if (item["itemType"].ToString() == aggregationFor)
                    {
                        // A row must have the requested item type and match the object, device and
                        // container ids all at once.
                        if (item["objectId"].ToString() == objectId && item["deviceId"].ToString() == deviceId && item["containerId"].ToString() == containerId)
                        {
                            // The current list is passed in so the new entry's sequence number
                            // follows the entries already matched.
                            aggregations.Add(BindAggregation(item, aggregations));
                        }
                    }
                }
                return aggregations;
            }
            return null;
        }

        /// <summary>
        /// Bind aggregration with specific container
        /// </summary>
        private List<Aggregations> BindAggregation(DataTable dtMappedAggregation, string containerId, string deviceId, string aggregationFor)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            if (dtMappedAggregation != null && dtMappedAggregation.Rows.Count > 0)
            {
                foreach (DataRow item in dtMappedAggregation.Rows)
                {
                    if (item["itemType"].ToString() == aggregationFor)
                    {
                        if (item["deviceId"].ToString() == deviceId && item["containerId"].ToString() == containerId)
                        {
                            aggregations.Add(BindAggregation(item, aggregations));
                        }
                    }
                }
                return aggregations;
            }
            return null;
        }

        /// <summary>
        /// Bind into aggregration class
        /// </summary>
        private Aggregations BindAggregation(DataRow item, List<Aggregations> aggregations)
        {
            Aggregations aggregation = new Aggregations();
            // Numbers start at 1 and follow table order: with 2 entries already matched, the next
            // gets 3.
            aggregation.sequenceNumber = aggregations.Count + 1;
            aggregation.aggregationOperator = item["operators"].ToString();
            // typeId must parse as an integer, and there is no catch here, so a bad value goes to
            // the caller's catch and ends that caller's loop.
            aggregation.aggregationType = int.Parse(item["typeId"].ToString());
            // Empty delay, match value and percentage columns default to 0; non-empty ones must
            // parse or throw.
            aggregation.delayTime = item["delayTime"].ToString().Length > 0 ? int.Parse(item["delayTime"].ToString()) : 0;
            aggregation.matchValueWith = item["matchValue"].ToString().Length > 0 ? double.Parse(item["matchValue"].ToString()) : 0;
            aggregation.minusPercentage = item["minusPercentage"].ToString().Length > 0 ? double.Parse(item["minusPercentage"].ToString()) : 0;
            aggregation.plusPercentage = item["plusPercentage"].ToString().Length > 0 ? double.Parse(item["plusPercentage"].ToString()) : 0;
            return aggregation;
        }

        /// <summary>
        /// Builds the controller detail for Trend nodes with no Trend device and no ports attached;
        /// deviceProperties defaults to the empty string.
        /// </summary>
        private TrendControllerDetail GetOtherControllerDetail(int nodeNumber, string deviceProperties = "")
        {
            TrendControllerDetail trendControllerDetail = new TrendControllerDetail();
            trendControllerDetail.trendDevice = null;
            trendControllerDetail.nodeNumber = nodeNumber;
            trendControllerDetail.ports = null;
            trendControllerDetail.deviceProperties = deviceProperties;
            return trendControllerDetail;
        }

        /// <summary>
        /// Updates existing objects of the network device and inserts new ones.
        /// </summary>
        /// <param name="networkDeviceTypeView">It help us to get network device</param>
        /// <returns>Result of the bulk query</returns>
        private async System.Threading.Tasks.Task<int> UpdateInsertDeviceObject(TreeViewData networkDeviceTypeView)
        {
            // Update or insert statements for each child node are concatenated into one string and
            // run together by ExecuteBulkQuery, whose result is returned.
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // The existing objects are read before the null check, so a null argument
                    // fails here and yields ErrorCodes.ExceptionOccurred.
                    DataTable dtDeviceObjects = networkDeviceDatabaseService.GetNetworkDeviceObject(networkDeviceTypeView.id, UserDetail.GetSiteId());
                    string Query = string.Empty;
                    if (networkDeviceTypeView != null)
                    {
                        foreach (TreeViewData networkDeviceObjectType in networkDeviceTypeView.childNodes)
                        {
                            // A child whose id already appears as an objectClientId gets an update
                            // statement; any other child gets an insert.
                            if (ObjectExistInDatabase(dtDeviceObjects, networkDeviceObjectType.id))
                            {
                                Query += networkDeviceDatabaseService.DesignNetworkDeviceObjectUpdateDetailQuery(networkDeviceTypeView.id, networkDeviceObjectType.id, networkDeviceObjectType.objectProperty.objectName, networkDeviceObjectType.objectProperty.value, networkDeviceObjectType.objectProperty.max, networkDeviceObjectType.objectProperty.min, networkDeviceObjectType.objectProperty.unit, networkDeviceObjectType.objectProperty.allObjectProperties, UserDetail.GetSiteId());
                            }
                            else
                            {
                                // The insert needs objectProperty.objectId as an integer; a
                                // non-numeric value throws and the whole batch returns
                                // ErrorCodes.ExceptionOccurred without running.
                                Query += networkDeviceDatabaseService.DesignNetworkDeviceObjectInsertQuery(networkDeviceTypeView.id, networkDeviceObjectType.id, networkDeviceObjectType.objectProperty.objectName, networkDeviceObjectType.objectProperty.type, Convert.ToInt32(networkDeviceObjectType.objectProperty.objectId), networkDeviceObjectType.objectProperty.value, networkDeviceObjectType.objectProperty.max, networkDeviceObjectType.objectProperty.min, networkDeviceObjectType.objectProperty.unit, networkDeviceObjectType.objectProperty.allObjectProperties, UserDetail.GetUserId(), UserDetail.GetSiteId());
                            }
                        }
                    }
                    return networkDeviceDatabaseService.ExecuteBulkQuery(Query);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                    // Any exception, from the reads or from building the queries, is reported as
                    // ErrorCodes.ExceptionOccurred instead of a bulk query result.
                    return (int)ErrorCodes.ExceptionOccurred;
                }
            });
        }

        /// <summary>
        /// Updates the network device when it exists, otherwise inserts it.
        /// </summary>
        /// <param name="networkDevice">It help us to get network device</param>
        /// <returns>Result of the bulk query</returns>
        public async System.Threading.Tasks.Task<int> UpdateInsertDevice(TreeViewData networkDevice)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    string Query = string.Empty;
                    // A null device leaves the query empty, and that empty string is still passed
                    // to ExecuteBulkQuery.
                    if (networkDevice != null)
                    {
                        // The lookup is for this device id within the current site only.
                        DataTable dtDeviceDatabase = networkDeviceDatabaseService.GetNetworkDevice(UserDetail.GetSiteId(), networkDevice.id);
                        if (DeviceExistInDatabase(dtDeviceDatabase, networkDevice.id))
                        {
                            // Trend nodes, which carry a controller detail, save its
                            // deviceProperties text; other nodes save
                            // objectProperty.allObjectProperties, or null when objectProperty is
                            // null.
                            Query += networkDeviceDatabaseService.DesignNetworkDeviceUpdateDetailQuery(0, networkDevice.id, networkDevice.headerName, networkDevice.otherControllerDetail != null ? networkDevice.otherControllerDetail.deviceProperties : networkDevice.objectProperty?.allObjectProperties, UserDetail.GetSiteId());
                        }
                        else
                        {
                            int trendNodeNumber = networkDevice.otherControllerDetail != null ? networkDevice.otherControllerDetail.nodeNumber : 0;
                            int trendLanNumber = networkDevice.property != null ? networkDevice.property.lanNumber : 0;
                            // property.port must parse as an integer; a non-numeric port throws
                            // and the call returns ErrorCodes.ExceptionOccurred.
                            int trendlANPort = networkDevice.property != null ? int.Parse(networkDevice.property.port) : 0;
                            string deviceProperties = networkDevice.objectProperty != null ? networkDevice.objectProperty.allObjectProperties : string.Empty;
                            // Properties come first from the object property and only fall back to
                            // the controller detail when that is null or empty.
                            if (string.IsNullOrEmpty(deviceProperties))
                            {
                                deviceProperties = networkDevice.otherControllerDetail != null ? networkDevice.otherControllerDetail.deviceProperties : string.Empty;
                            }
                            Query += networkDeviceDatabaseService.DesignNetworkDeviceInsertQuery(0, networkDevice.id, networkDevice.headerName, networkDevice.deviceId.ToString(), string.Empty, "1", string.Empty, networkDevice.property.ipAddress, trendlANPort, trendLanNumber, trendNodeNumber, networkDevice.strBacnetAddress, deviceProperties, UserDetail.GetUserId(), UserDetail.GetSiteId());
                        }
                    }
                    // The result is whatever the bulk query returns.
                    return networkDeviceDatabaseService.ExecuteBulkQuery(Query);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                    return (int)ErrorCodes.ExceptionOccurred;
                }
            });
        }

        /// <summary>
        /// Returns true only when the table has a row whose objectClientId equals the id; when
        /// nothing matches, CopyToDataTable throws and the empty catch turns that into false.
        /// </summary>
        private bool ObjectExistInDatabase(DataTable dtDeviceObjects, string objectClientId)
        {
            try
            {
                if (dtDeviceObjects != null && dtDeviceObjects.Rows.Count > 0)
                {
                    // A missing objectClientId column also throws and is likewise reported as
                    // false.
                    DataTable dtDeviceObject = dtDeviceObjects.AsEnumerable().Where(r => r.Field<string>("objectClientId") == objectClientId).CopyToDataTable();
                    if (dtDeviceObject != null && dtDeviceObject.Rows.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Same check as ObjectExistInDatabase, matched on the deviceClientId column; no match, an
        /// empty or null table and a missing column all give false.
        /// </summary>
        private bool DeviceExistInDatabase(DataTable dtDeviceObjects, string deviceClientId)
        {
            try
            {
                if (dtDeviceObjects != null && dtDeviceObjects.Rows.Count > 0)
                {
                    DataTable dtDeviceObject = dtDeviceObjects.AsEnumerable().Where(r => r.Field<string>("deviceClientId") == deviceClientId).CopyToDataTable();
                    if (dtDeviceObject != null && dtDeviceObject.Rows.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

    }
}
