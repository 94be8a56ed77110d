/*
 * Discovers BACnet/IP controllers and the routed devices behind them, reads their object lists and
 * properties, and fills the BACnet tree held by the main view. A Start method builds a UDP
 * BacnetClient (IPv4 or IPv6, chosen by the configured address), attaches an I-Am handler and
 * sends a Who-Is. Each accepted I-Am goes through AddControllerInTree, which hangs the device
 * under a root node (or under its router when the address is routed) and registers it in
 * DataDetail under an "address-id" key. Scanning a controller reads its object list whole or
 * element by element and groups the objects into type and object nodes. Property reads try one
 * ReadPropertyMultiple first and fall back to single reads, driven by the property list or by XML
 * type descriptions. Tree edits go through the WPF dispatcher, and a static lock serializes I-Am
 * handling with property reads.
 */
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using engineeringTool.Views;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Holds one BacnetClient at a time plus the view whose tree it fills. All instances share the
    /// static lock, so I-Am handling and asynchronous property reads run one at a time. The ip* and
    /// mstp* string fields are filters that the single-device scans compare incoming I-Ams against.
    /// </summary>
    public class BACnetClientProcess
    {
        
        #region Attribute

        /// <summary>
        /// The client used by every read and scan. Each Start method overwrites it, and StopBACnet
        /// disposes and nulls it. OnIam and AddBACnetDeviceInTree drop I-Ams while it is null.
        /// </summary>
        private BacnetClient bacnetClient;

        /// <summary>
        /// The source of the tree collections. observableCollectionBACnetTree receives devices. The
        /// Melvobex and Mivono device trees only decide the header format in
        /// ChangeTreeNodePropertyName. IsSave and the status image are set after tree changes.
        /// </summary>
        private EngineeringToolView eToolView;

        /// <summary>
        /// Static, so one lock guards all instances. C# locks are re-entrant on the same thread,
        /// which is why OnIam can take it and then call AddControllerInTree, which takes it again,
        /// without blocking itself.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Only StartBACnet uses this port; the single-device starts bind whatever port their
        /// caller passes.
        /// </summary>
        private int m_PortValue = 47808; //47808-47823  BACnet/IP UDP Port
        /// <summary>
        /// These two go into the BacnetClient constructor in StartBACnet. The DefaultRetries and
        /// DefaultTimeout settings replace them right after construction.
        /// </summary>
        private int m_RetriesValue = 3;  //BACnet connection Retries
        private int m_TimeoutValue = 1000;  //BACnet connection time out
        /// <summary>
        /// Type descriptions from the ReadSinglePropDescr resource. When a device has no readable
        /// property list, this list is searched before the default one. It is loaded together with
        /// the default list and stays null if that resource fails to parse.
        /// </summary>
        private List<BacnetObjectDescription> objectsDescriptionExternal; //Provide Single deive properties Description
        /// <summary>
        /// Loaded on the first ReadAllPropertiesBySingle call. Null means not loaded yet or failed
        /// to load, and the load is tried again on the next call.
        /// </summary>
        private List<BacnetObjectDescription> objectsDescriptionDefault; //Provide Single deive properties Description

        //udp payload size 
        private int Udp_MaxPayload = 1472;

        // device info
        public string ipDeviceId = string.Empty;
        /// <summary>
        /// Filter for OnIamSngleDeviceIP, set by AddBACnetSingleDevice. The I-Am's device id text
        /// must equal ipDeviceId, and its address text must equal ipDeviceIP + ":" + ipPort.
        /// </summary>
        public string ipDeviceIP = string.Empty;
        public string ipPort = string.Empty;

        // mstp device info
        public string mstpDeviceIP = string.Empty;
        /// <summary>
        /// Filter for OnIamSngleDeviceMstp, to be set before StartBACnetSingleMSTP. A match clears
        /// all three to empty, so later I-Ams from the same device no longer pass it.
        /// </summary>
        public string mstpPort = string.Empty;
        public string mstpDeviceId = string.Empty;
        /// <summary>
        /// Starts null, and OnIamSngleDeviceMstp sets it to true on a match. Nothing in this class
        /// sets it back, so reusing the instance for a second search needs it reset from outside.
        /// </summary>
        public bool? mstpDeviceFound = null;
        #endregion  Attribute

        #region Constructor
        /// <summary>
        /// The client stored here is replaced by any Start call. The view must not be null, because
        /// ResetDevice, the BACnetTree property and the header formatting all read from it.
        /// </summary>
        public BACnetClientProcess(BacnetClient bclient, EngineeringToolView eView)
        {
            this.bacnetClient = bclient;
            this.eToolView = eView;
        }

        #endregion

        #region Methods
        /// <summary>
        /// This method is used to start scan the bacnet object
        /// </summary>
        /// <returns>BACnet Client</returns>
        public BacnetClient StartBACnet()
        {
            // A failure in any step below is logged and not rethrown. The method then returns
            // whatever the field holds: the old client, or one that was built but never started.
            try
            {
                //default udp ip address     
                string udpIp = engineeringTool.Properties.Settings.Default.DefaultUdpIp;

                // The host's addresses are only written to the log; nothing below uses them.
                var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.IpAddressIsString + ip.ToString());
                }
                // start bacnet layer for ip/IPV6
                if (udpIp.Contains(':')) // if IPV6 address
                {
                    this.bacnetClient = new BacnetClient((new BacnetIpV6UdpProtocolTransport(this.m_PortValue, Properties.Settings.Default.YabeDeviceId, Properties.Settings.Default.Udp_ExclusiveUseOfSocket, Properties.Settings.Default.Udp_DontFragment, Properties.Settings.Default.Udp_MaxPayload, udpIp)) as IBacnetTransport, this.m_TimeoutValue, this.m_RetriesValue);
                }
                else
                {
                    this.bacnetClient = new BacnetClient((new BacnetIpUdpProtocolTransport(this.m_PortValue, Properties.Settings.Default.Udp_ExclusiveUseOfSocket, Properties.Settings.Default.Udp_DontFragment, Properties.Settings.Default.Udp_MaxPayload, udpIp)) as IBacnetTransport, this.m_TimeoutValue, this.m_RetriesValue);
                }

                // These application settings for segmentation, retries and timeout replace the
                // constructor's 1000 ms timeout and 3 retries.
                bacnetClient.ProposedWindowSize = engineeringTool.Properties.Settings.Default.Segments_ProposedWindowSize;
                bacnetClient.Retries = (int)engineeringTool.Properties.Settings.Default.DefaultRetries;
                bacnetClient.Timeout = (int)engineeringTool.Properties.Settings.Default.DefaultTimeout;
                bacnetClient.MaxSegments = BacnetClient.GetSegmentsCount(engineeringTool.Properties.Settings.Default.Segments_Max);

                //Register Call back event to scan the bacnet object
                bacnetClient.OnIam += new BacnetClient.IamHandler(this.OnIam);

                //Connect to BACnet
                bacnetClient.Start();

                //Request identification notification for controller
                bacnetClient.WhoIs(-1, -1);

                // By now a Who-Is with no instance range (-1, -1) is out, so every device that
                // hears it may answer. OnIam was attached before Start, so no reply can arrive
                // unhandled.
                LoggingService.Information(FixStrings.ScanningOfBacnetDeviceStartedString, true);

            }
            catch (Exception ex)
            {

                // The error goes through LoggingService, not EtLogs as in the single-device
                // starts, and the caller learns of it only from the returned client.
                LoggingService.Information(ex.Message, true);
            }

            // The caller keeps this reference; the field points to the same client.
            return bacnetClient;
        }

        /// <summary>
        /// This method is used to stop the scan the bacnet object
        /// </summary>
        /// <returns>BACnet Client</returns>
        public BacnetClient StopBACnet()
        {
            // Errors from Dispose are ignored, so the field is cleared on every path and the
            // caller gets null back to store over its own reference.
            try
            {
                if (bacnetClient != null)
                {
                    this.bacnetClient.Dispose();
                }
            }
            catch (Exception)
            {

            }

            this.bacnetClient = null;
            return this.bacnetClient;
        }

        /// <summary>
        ///  This method is used to clears all bacnet objects
        /// </summary>
        public void ClearDevice()
        {
            // Only the registry is emptied and the tree nodes stay. OnIam then passes its registry
            // check for every device again, while the node-id check in AddControllerInTree still
            // blocks duplicate nodes.
            DataDetail.ClearBACnetDevice();
        }

        /// <summary>
        ///  This method is used to Reset bacnet objects from DataDetail storage
        /// </summary>
        public void ResetDevice()
        {
            // Rebuilds the DataDetail registry from the tree. Each child of a NODE_BACNETTYPE_TREE
            // root, and each NODE_MSTP grandchild, is registered under "ipAddress-deviceId" (the
            // form OnIam builds) unless that key is already present.
            if (eToolView.observableCollectionBACnetTree != null)
                foreach (var Device in eToolView.observableCollectionBACnetTree)
                {
                    if (Device.property.type == (int)BacnetObjectNodeTypes.NODE_BACNETTYPE_TREE)
                    {
                        foreach (var IpComm in Device.childNodes)
                        {

                            // int.Parse throws on a non-numeric deviceId and nothing here catches
                            // it, so one such node ends the whole rebuild.
                            if (DataDetail.GetBACnetDevice(IpComm.property.ipAddress, int.Parse(IpComm.property.deviceId)) == null)
                            {
                                DataDetail.InsertBACnetDevice(IpComm.property.ipAddress + "-" + IpComm.property.deviceId.ToString(), IpComm.bacnetAddress);
                            }

                            if (IpComm.childNodes.Count > 0)
                            {
                                foreach (var MsTPComm in IpComm.childNodes)
                                {
                                    if (MsTPComm.property.type == (int)BacnetObjectNodeTypes.NODE_MSTP)
                                    {
                                        if (DataDetail.GetBACnetDevice(MsTPComm.property.ipAddress, int.Parse(MsTPComm.property.deviceId)) == null)
                                        {
                                            DataDetail.InsertBACnetDevice(MsTPComm.property.ipAddress + "-" + MsTPComm.property.deviceId.ToString(), MsTPComm.bacnetAddress);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
        }
        /// <summary>
        ///   iam response - the event of bacnet client I am notification
        /// </summary>
        /// <param name="sender">sending client</param>
        /// <param name="adr">BacnetAddress instance</param>
        /// <param name="device_id">device id</param>
        /// <param name="max_apdu">max apdu size</param>
        /// <param name="segmentation">segmentation type</param>
        /// <param name="vendor_id">vendor_id</param>
        private void OnIam(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id)
        {
            // I-Ams that arrive after StopBACnet has nulled the field are dropped.
            if (bacnetClient != null)
            {
                string deviceName = adr.ToString().Trim() + "-" + device_id.ToString().Trim();
                string strBacnetAddress = Utilities.JsonObjectToString(adr);
                int portNo = Utilities.GetPortNoFromIpAddress(adr.ToString());

                // This check outside the lock cheaply skips devices that are already known.
                // AddControllerInTree checks again inside the lock, because two I-Ams from one
                // device can pass this test at the same moment.
                if (DataDetail.GetBACnetDevice(deviceName) == null)
                {
                    lock (locker)
                    {
                        AddControllerInTree(adr, deviceName, device_id, portNo, strBacnetAddress, false);
                    }
                }
            }
        }

        /// <summary>
        ///   This method is used to add controller nodes in the tree
        /// </summary>
        /// <param name="adr">BacnetAddress instance</param>
        /// <param name="deviceName">device name</param>
        /// <param name="deviceId">device id</param>
        /// <param name="portNo">port number</param>
        /// <param name="strBacnetAddress">bacnet address as json</param>
        /// <param name="skipExistCheck">add even if the device is already known</param>
        private void AddControllerInTree(BacnetAddress adr, string deviceName, uint deviceId , int portNo, string strBacnetAddress, bool skipExistCheck)
        {
            // Holding the static lock keeps one I-Am at a time in the search-and-add logic. The
            // per-node locks below are taken only while a root or router node's children are
            // searched and extended.
            lock (locker)
            {
                try
                {
                    // A null tree makes the method do nothing. Only roots of type
                    // NODE_BACNETTYPE_TREE receive devices.
                    if (BACnetTree != null)
                    {
                        foreach (var ipController in BACnetTree)
                        {
                            if (ipController.property.type == (int)BacnetObjectNodeTypes.NODE_BACNETTYPE_TREE)
                            {
                                // A device already in the registry ends the whole method, not only
                                // this root, unless skipExistCheck is set. The single-device paths
                                // set it, so a device that is registered but missing from the tree
                                // can be added again. The id search below still prevents a second
                                // node for the same device.
                                if (DataDetail.GetBACnetDevice(deviceName) != null)
                                {
                                    if (!skipExistCheck) { return; }
                                }

                                //Search MS/TP Nodes
                                var mstpController = ipController.childNodes.Where(device => device.property.ipAddress.Trim() == adr.ToString().Trim() && device.bacnetAddress.RoutedSource == null && adr.RoutedSource != null).FirstOrDefault();

                                // A router match needs an unrouted child whose property.ipAddress
                                // equals the incoming address text, and the incoming address
                                // itself must be routed. Only then does the device go one level
                                // down, typed NODE_MSTP. Otherwise it becomes a NODE_UDPIP node
                                // directly under the root.
                                if (mstpController != null)
                                {
                                    lock (mstpController)
                                    {
                                        // Node ids are GetIpFromIpPort of the address, then "_",
                                        // then the device id. DesignControllerForTree uses the
                                        // same formula, so an I-Am repeating a known device finds
                                        // its node and adds nothing.
                                        var searchMsTP = mstpController.childNodes.Where(x => x.id == Utilities.GetIpFromIpPort(adr.ToString().Trim()) + "_" + deviceId.ToString().Trim()).FirstOrDefault();

                                        if (searchMsTP == null)
                                        {
                                            var bindMstpController = DesignControllerForTree(mstpController, adr, deviceName, deviceId, portNo, strBacnetAddress, (int)MappingBacnetObjectTypes.NODE_MSTP);
                                            // The node is built off the UI thread and attached
                                            // through the dispatcher; only then is it put in the
                                            // registry. Because InvokeOnTree waits, the registry
                                            // never lists a device whose node is not yet in the
                                            // tree.
                                            InvokeOnTree(delegate ()
                                            {
                                                mstpController.childNodes.Add(bindMstpController);
                                            });
                                            
                                            DataDetail.InsertBACnetDevice(deviceName, adr);

                                            // With a site selected (a non-empty site id), the new
                                            // device is also handed to the local mapping service.
                                            // Without a site, only the tree and the registry
                                            // change.
                                            if (UserDetail.GetSiteId().Length > 0)
                                                LocalMappingRetrieveService.GetInstance().UpdateInsertDevice(bindMstpController);

                                            EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.NewMstpDeviceReceivedString + deviceName);
                                        }
                                    }
                                }
                                else
                                {
                                    lock (ipController)
                                    {
                                        var searchIp = ipController.childNodes.Where(x => x.id == Utilities.GetIpFromIpPort(adr.ToString().Trim()) + "_" + deviceId.ToString().Trim()).FirstOrDefault();

                                        if (searchIp == null)
                                        {
                                            // These are the same steps as the router branch, but
                                            // the node hangs directly under the root with type
                                            // NODE_UDPIP.
                                            var bindIPController = DesignControllerForTree(ipController, adr, deviceName, deviceId, portNo, strBacnetAddress, (int)MappingBacnetObjectTypes.NODE_UDPIP);
                                            InvokeOnTree(delegate ()
                                            {
                                                ipController.childNodes.Add(bindIPController);
                                            });
                                            
                                            DataDetail.InsertBACnetDevice(deviceName, adr);

                                            if (UserDetail.GetSiteId().Length > 0)
                                                LocalMappingRetrieveService.GetInstance().UpdateInsertDevice(bindIPController);
                                            
                                            EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.NewIpDeviceReceivedString + deviceName);
                                        }
                                    }
                                }

                                //Send all scan IP bacnet device to mstp controller child 
                                foreach (var itemIp in ipController.childNodes.ToList())
                                {
                                    // Both loops walk snapshot copies because the dispatched
                                    // change removes items from ipController.childNodes, and
                                    // enumerating the live collection while it shrinks would
                                    // throw. Every child is paired with every other on each I-Am,
                                    // so the work grows with the square of the root's child count.
                                    foreach (var itemMstp in ipController.childNodes.ToList())
                                        if (((itemIp.property.ipAddress.Trim() == itemMstp.bacnetAddress.ToString().Trim() && itemMstp.bacnetAddress.RoutedSource != null) && itemIp.bacnetAddress.RoutedSource == null))
                                        {
                                            // A routed device that came before its router moves under
                                            // it and becomes an MS/TP node, as if it had come after.
                                            InvokeOnTree(delegate ()
                                            {
                                                // The parent link and the type are updated before
                                                // the node moves. This way the moved node is already
                                                // marked as an MS/TP child of the router by the time
                                                // it leaves the root list.
                                                itemMstp.parentNode = itemIp;
                                                itemMstp.property.type = (int)MappingBacnetObjectTypes.NODE_MSTP;
                                                itemIp.childNodes.Add(itemMstp);
                                                ipController.childNodes.Remove(itemMstp);
                                            });
                                        }
                                }

                                // With a site selected, the mapping is flagged unsaved after every
                                // I-Am that reaches this point, whether or not a node was actually
                                // added.
                                if (UserDetail.GetSiteId().Length > 0)
                                {
                                    MarkMappingUnsaved();
                                }
                            }

                        } //End for loop

                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown inside a dispatched change are rethrown by Invoke and also
                    // end up here. If the failure comes before the registry insert, the device
                    // stays unregistered and its next I-Am tries again.
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
        }

        /// <summary>
        /// The BACnet tree the I-Ams go into: the main window's.
        /// </summary>
        protected virtual ObservableCollection<TreeViewData> BACnetTree
        {
            // Virtual, so a derived class can supply a different collection. A null value makes
            // AddControllerInTree do nothing.
            get { return eToolView.observableCollectionBACnetTree; }
        }

        /// <summary>
        /// Runs a change of the bound BACnet tree on the UI thread; Invoke waits until it is done.
        /// </summary>
        protected virtual void InvokeOnTree(ThreadStart change)
        {
            // In WPF, a bound ObservableCollection may only change on the dispatcher thread. That
            // is why every tree edit in this class passes through this method or an equivalent
            // Dispatcher.Invoke.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, change);
        }

        /// <summary>
        /// Marks the site mapping as unsaved after a tree change.
        /// </summary>
        protected virtual void MarkMappingUnsaved()
        {
            // Both effects are on the view: the unsaved flag and the status icon.
            eToolView.IsSave = false;
            eToolView.BindMappingStatusImage(engineeringTool.Models.MappingSave.UNSAVED);
        }

        /// <summary>
        /// This method is used to GetBacnetValue
        /// </summary>
        /// <param name="deviceObjId">deviceObjId</param>
        /// <param name="adr">Bacnetaddress</param>
        /// <returns>Task</returns>
        public Task<IList<BacnetValue>> GetBacnetValue(BacnetObjectId deviceObjId, BacnetAddress adr)
        {
            // Reads the device's object list on a pool thread, in up to two tries, and returns
            // null when both fail. The first try asks for the whole array. The second asks for
            // index 0, which in BACnet returns only the element count, for example a single
            // unsigned 250. ScanControllerBacnetValue then fetches that many elements one by one.
            return Task.Run(() => {
                IList<BacnetValue> value2 = null;

                if (value2 == null)
                {
                    try
                    {
                        // uint.MaxValue as the array index requests every element. A null field
                        // client throws here, and the catch logs it as no response.
                        if (!bacnetClient.ReadPropertyRequest(adr, deviceObjId, BacnetPropertyIds.PROP_OBJECT_LIST, out value2, 0, uint.MaxValue))
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                            value2 = null;
                        }
                    }
                    catch (Exception)
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                        value2 = null;
                    }
                }

                //Try to read in right way, if previous attempt of reading of PROP_OBJECT_LIST failed
                if (value2 == null)
                {
                    try
                    {
                        // Index 0 asks for the array length instead of its elements.
                        if (!bacnetClient.ReadPropertyRequest(adr, deviceObjId, BacnetPropertyIds.PROP_OBJECT_LIST, out value2, 0, 0))
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                            value2 = null;
                        }
                    }
                    catch (Exception)
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                        value2 = null;
                    }
                }

                // The result is the full list of object ids, a one-element count list, or null.
                return value2;
            });
        }

        /// <summary>
        /// This method is used to get Bacnet value By Type
        /// </summary>
        /// <param name="bacnetValues">bacnetValues</param>
        /// <param name="type">type</param>
        /// <param name="typeTreeview">typeTreeview</param>
        /// <param name="tData">tData</param>
        /// <param name="dMapping">Device Mapping bacnet name and aliass</param>
        /// <returns>ObservableCollection</returns>
        public ObservableCollection<TreeViewData> GetBacnetValueByType(IList<BacnetValue> bacnetValues, string type, TreeViewData typeTreeview, TreeViewData tData, ObservableCollection<TreeViewData> dMapping)
        {
            // Builds one object node for each value whose RemoveIntegers text equals type. Each
            // node id joins the device's IP text, device id, object instance and numeric type id
            // with "_". Index counts from 1 in the order the nodes are kept.
            ObservableCollection<TreeViewData> targetMappings = new ObservableCollection<TreeViewData>();
            foreach (var item in bacnetValues)
            {
                try
                {
                    // A value that does not parse as an object id throws here and is logged and
                    // skipped, so the result can be shorter than the list of matching values.
                    var value = BacnetObjectId.Parse(item.Value.ToString());
                    if (Utilities.RemoveIntegers(item.Value.ToString()) == type)
                    {
                        var modifynameArray = Utilities.GetIdAndTypeFromBacnetValue(item.Value.ToString());
                        var mappingDataNode = new TreeViewData()
                        {
                            id = Utilities.GetIpFromIpPort(tData.bacnetAddress.ToString()) + "_" + tData.deviceId.ToString() + "_" + value.Instance.ToString() + "_" + Utilities.GetBacnetObjectTypeId(Utilities.RemoveSamicolumns(type.ToString())).ToString()
                         ,
                            index = targetMappings.Count + 1,
                            headerName = Utilities.GetBACnetObjectName(dMapping, item.Value.ToString()),
                            tooltips = item.Value.ToString(),
                            types = value.Type.ToString(),
                            deviceId = value.Instance,
                            bacnetAddress = tData.bacnetAddress,
                            strBacnetAddress = tData.strBacnetAddress,
                            objectProperty = Utilities.SetObjectProperty(
                            modifynameArray[1]
                            , item.Value.ToString()
                            , item.Value.ToString(), string.Empty, string.Empty, string.Empty, string.Empty,
                            modifynameArray[0].ToString(), string.Empty, Utilities.GetServerId(), "", "", false,0,0,0),
                            property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, value.Instance.ToString(), tData.bacnetAddress.ToString(), tData.deviceId.ToString(), tData.property.port, true, false, false, false, (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT, "", "", true, "", "", "", "", ""),
                            parentNode = typeTreeview
                            ,lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
                        };
                        targetMappings.Add(mappingDataNode);
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine("Erorr : " + ex.Message.ToString());
                }
            }
            return targetMappings;
        }

        /// <summary>
        /// This method is used to get Bacnet value By Type
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="tData">tData</param>
        /// <param name="dMapping">Device Mapping bacnet name and aliass</param>
        /// <returns>ObservableCollection</returns>
        public TreeViewData GetBacnetValueByType(BacnetValue item, TreeViewData tData, ObservableCollection<TreeViewData> dMapping)
        {
            // Builds one object node under tData for a single value. On any failure, the empty
            // node made here is returned instead of null.
            TreeViewData mappingDataNode = new TreeViewData();
            try
            {
                var value = BacnetObjectId.Parse(item.Value.ToString());
                var modifynameArray = Utilities.GetIdAndTypeFromBacnetValue(item.Value.ToString());
                mappingDataNode = new TreeViewData()
                {
                    id = Utilities.GetIpFromIpPort(tData.bacnetAddress.ToString()) + "_" + tData.deviceId.ToString() + "_" + value.Instance.ToString() + "_" + Utilities.GetBacnetObjectTypeId(Utilities.RemoveSamicolumns(item.ToString())).ToString()
                    ,
                    index = tData.childNodes.Count + 1,
                    headerName = Utilities.GetBACnetObjectName(dMapping, item.Value.ToString()),
                    tooltips = item.Value.ToString(),
                    types = value.Type.ToString(),
                    deviceId = value.Instance,
                    bacnetAddress = tData.bacnetAddress,
                    strBacnetAddress = tData.strBacnetAddress,
                    objectProperty = DragAndDropService.GetInstance().SetObjectProperty(
                         modifynameArray[1]
                        , item.Value.ToString()
                        , modifynameArray[0].ToString(), item.Value.ToString(), 1),
                    property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, value.Instance.ToString(), tData.bacnetAddress.ToString(), tData.deviceId.ToString(), tData.property.port, true, false, false, false, (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT, "", "", true, "", "", "", "", ""),
                    parentNode = tData
                };
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine("Error : " + ex.Message.ToString());
            }
            return mappingDataNode;
        }


        /// <summary>
        /// This method is used to get Bacnet value one by one
        /// </summary>
        /// <param name="comm">comm</param>
        /// <param name="adr">adr</param>
        /// <param name="device_id">device_id</param>
        /// <param name="count">count</param>
        /// <param name="AsynchRequestId">AsynchRequestId</param>
        /// <returns>IList<BacnetValue></returns>
        public Task<IList<BacnetValue>> AddObjectValueListOneByOne(BacnetClient comm, BacnetAddress adr, uint device_id, uint count, int AsynchRequestId)
        {

            // Reads PROP_OBJECT_LIST one element per request, from index 1 to count, because
            // BACnet arrays start at 1 and index 0 holds the length. A count of 0 makes no
            // request. Elements that time out or throw are logged and skipped, so count 250 with
            // two lost replies returns 248 values in device order. The client passed in is used,
            // not the field.
            return Task.Run(() => {

                EtLogs.WriteLine("Information :Getting bacnet value one by one");
                IList<BacnetValue> value;
                /* go through the object list */
                IList<BacnetValue> values = new List<BacnetValue>(); ;
                try
                {
                    for (int array_index = 1; array_index <= count; array_index++)
                    {
                        value = null;

                        try
                        {
                            if (!comm.ReadPropertyRequest(adr, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, device_id), BacnetPropertyIds.PROP_OBJECT_LIST, out value, 0, (uint)array_index))
                            {
                                EtLogs.WriteLine("Information :Didn't get response from controller");
                            }
                            // Every element of each reply is appended, even if a reply holds more
                            // than one.
                            if (value!=null)
                            {
                                foreach (var childValue in value)
                                {
                                    values.Add(childValue);
                                    EtLogs.WriteLine("Information : value got from controller- added in list");
                                }

                            }
                            else
                            {
                                EtLogs.WriteLine("Information : Didn't get response from controller");
                            }


                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLine("Information : " + ex.Message.ToString());
                        }
                    }

                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine("Information :" + ex.Message.ToString());
                }

                return values;
            });
        }

        /// <summary> 
        /// This method is used to get properties of bacnet device or bacnet object
        /// </summary>
        /// <param name="tData">tData</param>
        /// <param name="isRescan">isRescan</param>
        /// <returns>Task</returns>
        public Task<List<MappingBacnetItemProperty>> GetBacnetDeviceOrObjectProperties(TreeViewData tData, bool isRescan = false)
        {
            // Reads on a pool thread while holding the static lock, so I-Am handling waits until
            // the read ends. When IsObjectScanned returns true or isRescan is set, the device is
            // queried and tData's header, object fields and caches are updated. Otherwise the
            // cached allObjectProperties JSON is parsed, and a parse failure gives an empty list.
            return Task.Run(() =>
            {
                lock (locker)
                {
                    DynamicPropertyGridContainer dynamicGridProperties = new DynamicPropertyGridContainer();
                    List<MappingBacnetItemProperty> properties = new List<MappingBacnetItemProperty>();
                    try
                    {
                        if (Utilities.IsObjectScanned(tData) || isRescan)
                        {
                            if (bacnetClient != null)
                            {
                                IList<BacnetReadAccessResult> values = new List<BacnetReadAccessResult>();

                                // PROP_ALL with array index uint.MaxValue asks a single
                                // ReadPropertyMultiple for every property of the object.
                                BacnetPropertyReference[] pref =
                                      {
                                        new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_ALL, uint.MaxValue)
                                      };

                                // The object type comes from the node's types text and node type.
                                // The instance is tData.deviceId, which for object nodes holds the
                                // object instance, because value.Instance is stored there when
                                // they are built.
                                BacnetObjectId device_object_id = new BacnetObjectId(Utilities.GetBacnetObjectTypes(tData.types, tData.property.type), tData.deviceId);
                                // Type grouping nodes have no object to read, so they get the
                                // empty list.
                                if (tData.property.type != (int)MappingBacnetObjectTypes.NODE_BACNETTYPE)
                                {

                                    try
                                    {
                                        // Device and object nodes try one multiple-read and fall
                                        // back to single reads. NODE_BACNETMASTER nodes go
                                        // straight to single reads. Any other node type reads
                                        // nothing and gets no rows.
                                        if ((tData.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETDEVICE || tData.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT))
                                        {
                                            if (!bacnetClient.ReadPropertyMultipleRequest(tData.bacnetAddress, device_object_id, pref, out values))
                                            {
                                                if (!ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, device_object_id, out values))
                                                {
                                                    EtLogs.WriteLine("Infromation :Didn't get response from controller");
                                                    return properties;
                                                }
                                            }
                                        }
                                        else if (tData.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETMASTER)
                                        {
                                            if (!ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, device_object_id, out values))
                                            {
                                                EtLogs.WriteLine("Infromation :Didn't get response from controller");
                                                return properties;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // An exception from the multiple-read also leads to the
                                        // single-read path, just like a false return. A second
                                        // exception there returns the empty list.
                                        try
                                        {
                                            if (!ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, device_object_id, out values))
                                            {
                                                EtLogs.WriteLine("Infromation :Didn't get response from controller");
                                                return properties;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            EtLogs.WriteLine("Infromation :Didn't get response from controller");
                                            return properties;
                                        }
                                    }

                                    if (values != null)
                                    {

                                        if (values.Count > 0)
                                        {
                                            // Only the first result is used. Both the
                                            // multiple-read and the single-read fallback return
                                            // one result for the one object asked for.
                                            foreach (var item in values[0].values)
                                            {
                                                var pvalue = item;
                                                try
                                                {
                                                    object value = null;
                                                    BacnetValue[] bacnetArray = null;

                                                    // Values are collapsed before display. No value
                                                    // gives null, one value gives its object, and
                                                    // several give an object[]; for example, a 16-slot
                                                    // priority array becomes object[16].
                                                    if (pvalue.value != null)
                                                    {
                                                        bacnetArray = new BacnetValue[pvalue.value.Count];
                                                        pvalue.value.CopyTo(bacnetArray, 0);

                                                        if (bacnetArray.Length > 1)
                                                        {
                                                            object[] dta = new object[bacnetArray.Length];
                                                            for (var i = 0; i < dta.Length; i++)
                                                                dta[i] = bacnetArray[i].Value;

                                                            value = dta;
                                                        }
                                                        else if (bacnetArray.Length == 1)
                                                            value = bacnetArray[0].Value;
                                                    }
                                                    else
                                                    {
                                                        bacnetArray = new BacnetValue[0];
                                                    }

                                                    #region To Display properties dynamic grid 

                                                    // Every property becomes one row, with its name and
                                                    // its value formatted by Utilities, whatever its id.
                                                    switch ((BacnetPropertyIds)pvalue.property.propertyIdentifier)
                                                    {
                                                        case BacnetPropertyIds.PROP_PRESENT_VALUE:
                                                            properties.Add(new MappingBacnetItemProperty
                                                            {
                                                                name = Utilities.GetBacnetNiceName((BacnetPropertyIds)pvalue.property.propertyIdentifier),
                                                                value = Utilities.ModifiedBacnetProperties(value, (BacnetPropertyIds)pvalue.property.propertyIdentifier)
                                                            });
                                                            break;
                                                        default:
                                                            properties.Add(new MappingBacnetItemProperty
                                                            {
                                                                name = Utilities.GetBacnetNiceName((BacnetPropertyIds)pvalue.property.propertyIdentifier),
                                                                value = Utilities.ModifiedBacnetProperties(value, (BacnetPropertyIds)pvalue.property.propertyIdentifier)
                                                            });
                                                            break;
                                                    }


                                                    #endregion

                                                    // Five properties are also written back to the node.
                                                    // A property with no value leaves value null, so
                                                    // ToString throws and the empty catch skips that
                                                    // write-back. The grid row for it was already added.
                                                    if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_OBJECT_NAME)
                                                    {
                                                        // The header is rebuilt from the object name the
                                                        // device reports, then the type text and the
                                                        // instance text are recorded on the object property.
                                                        ChangeTreeNodePropertyName(tData, value.ToString().Trim());
                                                        tData.objectProperty.type = tData.types.ToString();
                                                        tData.objectProperty.objectId = tData.property.instanceId.ToString();
                                                    }
                                                    if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_PRESENT_VALUE)
                                                    {
                                                        tData.objectProperty.value = value.ToString();
                                                    }
                                                    if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_UNITS)
                                                    {
                                                        tData.objectProperty.unit = value.ToString();
                                                    }
                                                    if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_MIN_PRES_VALUE)
                                                    {
                                                        tData.objectProperty.min = value.ToString();
                                                    }
                                                    if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_MAX_PRES_VALUE)
                                                    {
                                                        tData.objectProperty.max = value.ToString();
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            // Rows are cached on the node both as JSON and as a
                                            // list, so a later call without rescan can return them
                                            // without network traffic. They are only set when a
                                            // result came back.
                                            tData.objectProperty.allObjectProperties = Utilities.JsonObjectToString(properties);
                                            tData.objectProperty.itemProperties = properties;
                                        }
                                    }
                                }
                                else
                                {
                                    return properties;
                                }
                            }
                            else
                            {
                                return properties;
                            }
                        }
                        else
                        {
                            try
                            {
                                // The cached path reads back the JSON stored above; a parse
                                // failure leaves the empty list.
                                properties = JsonConvert.DeserializeObject<List<MappingBacnetItemProperty>>(tData.objectProperty.allObjectProperties);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine("Error : " + ex.Message.ToString());
                    }

                    return properties;
                }
            });
        }

        /// <summary>
        /// This method is used to read bacnet properties one by one from bacnet device
        /// </summary>
        /// <param name="comm">comm</param>
        /// <param name="adr">adr</param>
        /// <param name="object_id">object_id</param>
        /// <param name="value_list">value_list</param>
        /// <returns>bool</returns>
        private bool ReadAllPropertiesBySingle(BacnetClient comm, BacnetAddress adr,BacnetObjectId object_id, out IList<BacnetReadAccessResult> value_list)
        {
            // Both description lists are loaded lazily on first use. A failure on the external
            // list is logged on its own and does not undo the default list.
            if (objectsDescriptionDefault == null)
            {
                try
                {
                    // One serializer is used for both resources, since both hold a list of
                    // BacnetObjectDescription.
                    var overridesSerializer = new XmlSerializer(typeof(List<BacnetObjectDescription>));
                    using (TextReader reader = new StringReader(Properties.Resources.ReadSinglePropDescrDefault.ToString()))
                    {
                        objectsDescriptionDefault = (List<BacnetObjectDescription>)overridesSerializer.Deserialize(reader);
                    }

                    try
                    {
                        using (TextReader reader = new StringReader(Properties.Resources.ReadSinglePropDescr.ToString()))
                        {
                            objectsDescriptionExternal = (List<BacnetObjectDescription>)overridesSerializer.Deserialize(reader);
                        }
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine("Error : " + ex.Message.ToString());
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine("Error : " + ex.Message.ToString());
                }

            }

            value_list = null;

            IList<BacnetPropertyValue> properties = new List<BacnetPropertyValue>();
            //first try to get all properties by single request
            var backupRetryNo = comm.Retries;
            // Retries drop to 1 for the many single reads below, so each unanswered property costs
            // one timeout instead of the configured count. The original value is restored after
            // the catch, which every path reaches because all exceptions are caught.
            comm.Retries = 1;
            try
            {
                // First plan: read the whole PROP_PROPERTY_LIST. On success its entry is the only
                // one in properties, and it is kept as lastValue before further reads are
                // appended.
                bool ret = ReadProperty(comm, adr, object_id, BacnetPropertyIds.PROP_PROPERTY_LIST, ref properties, uint.MaxValue);

                if (ret)
                {
                    var lastValue = properties.Last();
                    // A property list never holds the object name, so it is read on its own.
                    ReadProperty(comm, adr, object_id, BacnetPropertyIds.PROP_OBJECT_NAME, ref properties, uint.MaxValue);

                    // Each element of the property list is read as a whole property and appended
                    // in list order; unanswered ones are left out. For example, a list of 20 ids
                    // with 2 silent ones gives the list entry, the name and 18 more entries.
                    foreach (BacnetValue propertyValue in lastValue.value)
                    {
                        // The double cast unboxes the value as uint before turning it into the
                        // enum. A value boxed as any other type throws, and the catch ends the
                        // loop there.
                        BacnetPropertyIds tempProperty = (BacnetPropertyIds)(uint)propertyValue.Value;

                        ReadProperty(comm, adr, object_id, tempProperty, ref properties, uint.MaxValue);
                    }
                }
                else
                {
                    //second try to read properties one by one
                    BacnetPropertyValue property_value;
                    // Second plan, used when no property list is readable. Object identifier and
                    // type are filled in locally from object_id with no request. Then the name is
                    // read, then every property that the type's description lists.
                    property_value = new BacnetPropertyValue();
                    property_value.property = new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, uint.MaxValue);
                    property_value.value = new BacnetValue[] { new BacnetValue(object_id) };
                    properties.Add(property_value);

                    property_value = new BacnetPropertyValue();
                    property_value.property = new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_OBJECT_TYPE, uint.MaxValue);
                    property_value.value = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, (uint)object_id.type) };
                    properties.Add(property_value);

                    ReadProperty(comm, adr, object_id, BacnetPropertyIds.PROP_OBJECT_NAME, ref properties, uint.MaxValue);

                    BacnetObjectDescription description = new BacnetObjectDescription();

                    int index = -1;

                    // External descriptions win; the default list is searched only when the
                    // external one is missing or has no entry for this type. With neither, only
                    // the identifier, the type and, if it answered, the name are returned. If the
                    // default list never loaded, FindIndex throws and the catch keeps what was
                    // gathered.
                    if (objectsDescriptionExternal != null)
                        index = objectsDescriptionExternal.FindIndex(o => o.typeId == object_id.type);

                    if (index != -1)
                        description = objectsDescriptionExternal[index];
                    else
                    {
                        index = objectsDescriptionDefault.FindIndex(o => o.typeId == object_id.type);
                        if (index != -1)
                            description = objectsDescriptionDefault[index];
                    }


                    if (index != -1)
                    {
                        foreach (BacnetPropertyIds propId in description.propsId)
                            ReadProperty(comm, adr, object_id, propId, ref properties, uint.MaxValue);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine("Error : " + ex.Message.ToString());
            }

            comm.Retries = backupRetryNo;

            // Whatever was gathered is wrapped as one read-access result, so callers can handle it
            // like a ReadPropertyMultiple reply. True is returned on every path, even after an
            // exception, and the list may hold only entries made locally.
            value_list = new BacnetReadAccessResult[] { new BacnetReadAccessResult(object_id, properties) };
            return true;
        }

        /// <summary>
        /// Single Property Request
        /// </summary>
        /// <param name="comm">comm</param>
        /// <param name="adr">adr</param>
        /// <param name="object_id">object_id</param>
        /// <param name="property_id">property_id</param>
        /// <param name="values">values</param>
        /// <param name="array_index">array_index</param>
        /// <returns>bool</returns>
        private bool ReadProperty(BacnetClient comm, BacnetAddress adr, BacnetObjectId object_id, BacnetPropertyIds property_id, ref IList<BacnetPropertyValue> values, uint array_index = 0xFFFFFFFF)
        {
            // Appends one entry only when a reply arrives; a false return or an exception adds
            // nothing. The reference records the requested array index, and the default 0xFFFFFFFF
            // asks for the whole array.
            BacnetPropertyValue property_value;
            property_value = new BacnetPropertyValue();
            property_value.property = new BacnetPropertyReference((uint)property_id, array_index);

            IList<BacnetValue> valueTemp;

            try
            {
                if (!comm.ReadPropertyRequest(adr, object_id, property_id, out valueTemp, 0, array_index))
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            property_value.value = valueTemp;
            values.Add(property_value);

            return true;
        }

        /// <summary>
        ///  Change Tree Node Property Name
        /// </summary>
        /// <param name="tn"> Tree view data node model </param>
        /// <param name="Name"> Node name</param>
        private void ChangeTreeNodePropertyName(TreeViewData tn, string Name)
        {
            try
            {
                // Both outer branches build the header by the same rules. Name is stored in
                // objectName and modifiedOName once the header is set.
                if (tn.objectProperty.objectName.Length > 0 && tn.objectProperty.modifiedOName.Length > 0)
                {
                    if (tn.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT && (eToolView.observableCollectionMelvobexDeviceTree.Count > 0 || eToolView.observableCollectionMivonoDeviceTree.Count > 0))
                    {
                        // The bracketed header form is used only for object nodes, and only while
                        // the Melvobex or Mivono device tree holds something. Every other node gets
                        // "Name : instance".
                        var lastWord = tn.headerName.Split(' ').ToList();
                        if (lastWord.Count > 0)
                        {
                            // If the header's last space-separated word has no "(", the bracketed
                            // header is built fresh, ending in "(0)". For example, "Room Temp -
                            // (T:3) (0)" for instance 3, where T is the ModifyObjectTypes text.
                            if (!lastWord[lastWord.Count - 1].ToString().Contains("("))
                            {
                                tn.headerName = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                                tn.tooltips = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                            }
                            else
                            {
                                // The last three characters of the old header are kept and
                                // everything before them is replaced. For example, "Old - (T:3)
                                // (7)" with Name "Room Temp" becomes "Room Temp - (T:3) (7)". The
                                // new prefix already ends in a space, so the kept suffix follows
                                // it directly.
                                string preName = tn.headerName.Substring(0, tn.headerName.Length - 3);
                                string newName = tn.headerName.Replace(preName, Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") ");
                                tn.headerName = newName;
                                tn.tooltips = newName;

                            }
                        }
                    }
                    else
                    {
                        // For example, Name "AHU-1" and deviceId 12 give "AHU-1 : 12".
                        tn.headerName = Name + " : " + tn.deviceId.ToString();
                        tn.tooltips = Name + " : " + tn.deviceId.ToString();
                    }
                }
                else
                {
                    if (tn.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT && (eToolView.observableCollectionMelvobexDeviceTree.Count > 0 || eToolView.observableCollectionMivonoDeviceTree.Count > 0))
                    {
                        var lastWord = tn.headerName.Split(' ').ToList();
                        if (lastWord.Count > 0)
                        {
                            if (!lastWord[lastWord.Count - 1].ToString().Contains("("))
                            {
                                // Same fresh bracketed form as in the first branch.
                                tn.headerName = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                                tn.tooltips = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                            }
                            else
                            {
                                // Same suffix-keeping replacement as in the first branch.
                                string preName = tn.headerName.Substring(0, tn.headerName.Length - 3);
                                string newName = tn.headerName.Replace(preName, Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") ");
                                tn.headerName = newName;
                                tn.tooltips = newName;
                            }
                        }
                    }
                    else
                    {
                        tn.headerName = Name + " : " + tn.deviceId.ToString();
                        tn.tooltips = Name + " : " + tn.deviceId.ToString();
                    }
                }

                // The name is stored only after the header is built. An exception while formatting
                // leaves the old names in place and is logged.
                tn.objectProperty.modifiedOName = Name;
                tn.objectProperty.objectName = Name;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine("Error : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method is used to read bacnet proeprties without async call that mean normal call
        /// </summary>
        /// <param name="tData">tData</param>
        /// <returns>List of properties</returns>
        public List<bacnetDeviceAndObjectProperties> GetBacnetDeviceOrObjectPropertiesWithoutAsync(TreeViewData tData)
        {
            // Runs on the caller's thread and without the static lock. It picks between scan and
            // cache by the cache's content: "" or "[]" counts as blank and triggers a device read,
            // and any other text is parsed as cached rows. A null allObjectProperties throws in
            // Replace, and the outer catch returns the empty list.
            List<bacnetDeviceAndObjectProperties> itemProperties = new List<bacnetDeviceAndObjectProperties>();
            try
            {
                // if blank property properties scan otherwise without scan
                if (!((tData.objectProperty.allObjectProperties).Replace("[]", "").Length > 0))
                {
                    if (bacnetClient != null)
                    {
                        IList<BacnetReadAccessResult> values = new List<BacnetReadAccessResult>();

                        BacnetPropertyReference[] pref =
                              {
                                        new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_ALL, uint.MaxValue)
                              };

                        // send a confirmed property read of the requested device object
                        BacnetObjectId device_object_id = new BacnetObjectId(Utilities.GetBacnetObjectTypes(tData.types, tData.property.type), tData.deviceId);
                       
                        // The read plan matches the asynchronous method: type nodes read nothing,
                        // device and object nodes try a multiple-read, NODE_BACNETMASTER nodes
                        // read singly, and an exception falls back to single reads.
                        if (tData.property.type != (int)MappingBacnetObjectTypes.NODE_BACNETTYPE)
                        {
                            try
                            {
                                if ((tData.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETDEVICE || tData.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT))
                                {
                                    if (!bacnetClient.ReadPropertyMultipleRequest(tData.bacnetAddress, device_object_id, pref, out values))
                                    {
                                        if (!ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, device_object_id, out values))
                                        {
                                            EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                            return itemProperties;
                                        }
                                    }
                                }
                                else if (tData.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETMASTER)//For IP controller scan properties one by one
                                {
                                    //Iterate all possible properties of the device...
                                    if (!ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, device_object_id, out values))
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                        return itemProperties;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                try
                                {
                                    if (!ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, device_object_id, out values))
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                        return itemProperties;
                                    }
                                }
                                catch (Exception)
                                {
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                    return itemProperties;
                                }
                            }

                            if (values != null)
                            {
                                if (values.Count > 0)
                                {
                                    // Collapsing and write-back follow the asynchronous reader,
                                    // but an exception for a single property is logged here
                                    // instead of being ignored.
                                    foreach (var item in values[0].values)
                                    {

                                        var pvalue = item;
                                        try
                                        {
                                            object value = null;
                                            BacnetValue[] bacnetArray = null;

                                            if (pvalue.value != null)
                                            {
                                                bacnetArray = new BacnetValue[pvalue.value.Count];
                                                pvalue.value.CopyTo(bacnetArray, 0);

                                                if (bacnetArray.Length > 1)
                                                {
                                                    object[] dta = new object[bacnetArray.Length];
                                                    for (var i = 0; i < dta.Length; i++)
                                                        dta[i] = bacnetArray[i].Value;

                                                    value = dta;
                                                }
                                                else if (bacnetArray.Length == 1)
                                                    value = bacnetArray[0].Value;
                                            }
                                            else
                                            {
                                                bacnetArray = new BacnetValue[0];
                                            }

                                            #region To Display properties dynamic grid 

                                            switch ((BacnetPropertyIds)pvalue.property.propertyIdentifier)
                                            {
                                                case BacnetPropertyIds.PROP_PRESENT_VALUE:
                                                    itemProperties.Add(new bacnetDeviceAndObjectProperties
                                                    {
                                                        name = Utilities.GetBacnetNiceName((BacnetPropertyIds)pvalue.property.propertyIdentifier),
                                                        value = Utilities.ModifiedBacnetProperties(value, (BacnetPropertyIds)pvalue.property.propertyIdentifier)
                                                    });
                                                    break;
                                                default:
                                                    itemProperties.Add(new bacnetDeviceAndObjectProperties
                                                    {
                                                        name = Utilities.GetBacnetNiceName((BacnetPropertyIds)pvalue.property.propertyIdentifier),
                                                        value = Utilities.ModifiedBacnetProperties(value, (BacnetPropertyIds)pvalue.property.propertyIdentifier)
                                                    });
                                                    break;
                                            }
                                            #endregion

                                            if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_OBJECT_NAME)
                                            {
                                                ChangeTreeNodePropertyName(tData, value.ToString().Trim());
                                                tData.objectProperty.type = tData.types.ToString();
                                                tData.objectProperty.objectId = tData.property.instanceId.ToString();
                                            }
                                            if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_PRESENT_VALUE)
                                            {
                                                tData.objectProperty.value = value.ToString();
                                            }
                                            if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_UNITS)
                                            {
                                                tData.objectProperty.unit = value.ToString();
                                            }
                                            if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_MIN_PRES_VALUE)
                                            {
                                                tData.objectProperty.min = value.ToString();
                                            }
                                            if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_MAX_PRES_VALUE)
                                            {
                                                tData.objectProperty.max = value.ToString();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                                        }

                                    }

                                    // Only the JSON cache is refreshed here;
                                    // objectProperty.itemProperties keeps its old value.
                                    tData.objectProperty.allObjectProperties = Utilities.JsonObjectToString(itemProperties);

                                }
                            }
                        }
                        else 
                        {
                            return itemProperties;
                        }
                    }
                    else
                    {
                        return itemProperties;
                    }
                }
                else
                {
                    try
                    {
                        itemProperties = JsonConvert.DeserializeObject<List<bacnetDeviceAndObjectProperties>>(tData.objectProperty.allObjectProperties);

                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }

            return itemProperties;
        }

        /// <summary>
        /// This method is used to get all bcanet objects from the list
        /// </summary>
        /// <param name="bacnetDevice">bacnet device model</param>
        /// <param name="treeViewDatas">tree view datas</param>
        /// <returns>List TreeViewData</returns>
        public List<TreeViewData> GetAllBacnetObject(ObservableCollection<TreeViewData> bacnetDevice, List<TreeViewData> treeViewDatas)
        {
            // Depth-first walk that adds leaves of type NODE_BACNETOBJECT to the given list and
            // returns that same list. A node with children is only descended into, never added,
            // whatever its type. Childless nodes of other types are ignored.
            foreach (var treeView in bacnetDevice)
            {
                if (treeView.childNodes.Count > 0)
                {
                    treeViewDatas = GetAllBacnetObject(treeView.childNodes, treeViewDatas);
                }
                else
                {
                    if (treeView.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT)
                    {
                        treeViewDatas.Add(treeView);
                    }
                }
            }
            return treeViewDatas;
        }

        /// <summary>
        /// This method is used to start bacnet scan for single bacnet device
        /// </summary>
        /// <param name="bacnetAddress">bacnetAddress</param>
        /// <param name="port">Port</param>
        /// <returns>BacnetClient</returns>
        public BacnetClient StartBACnetSingleIP(BacnetAddress bacnetAddress, int port)
        {
            // The port comes from the caller. The 1000 and 3 go into the constructor as timeout
            // and retry count, and the settings values replace them right after construction.
            int Port = (port);
            int TransportTYPE = (3);
            int Timeout = (1000);
            try
            {
                //default udp ip address     
                string udpIp = engineeringTool.Properties.Settings.Default.DefaultUdpIp;

                var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

                // start bacnet layer for ip/IPV6
                if (udpIp.Contains(':')) // if IPV6 address
                {
                    this.bacnetClient = new BacnetClient((new BacnetIpV6UdpProtocolTransport(Port, Properties.Settings.Default.YabeDeviceId, Properties.Settings.Default.Udp_ExclusiveUseOfSocket, Properties.Settings.Default.Udp_DontFragment, Properties.Settings.Default.Udp_MaxPayload, udpIp)) as IBacnetTransport, Timeout, TransportTYPE);
                }
                else
                {
                    this.bacnetClient = new BacnetClient((new BacnetIpUdpProtocolTransport(Port, Properties.Settings.Default.Udp_ExclusiveUseOfSocket, Properties.Settings.Default.Udp_DontFragment, Properties.Settings.Default.Udp_MaxPayload, udpIp)) as IBacnetTransport, Timeout, TransportTYPE);
                }

                bacnetClient.ProposedWindowSize = engineeringTool.Properties.Settings.Default.Segments_ProposedWindowSize;
                bacnetClient.Retries = (int)engineeringTool.Properties.Settings.Default.DefaultRetries;
                bacnetClient.Timeout = (int)engineeringTool.Properties.Settings.Default.DefaultTimeout;
                bacnetClient.MaxSegments = BacnetClient.GetSegmentsCount(engineeringTool.Properties.Settings.Default.Segments_Max);

                //Register Call back event to scan the bacnet object
                bacnetClient.OnIam += new BacnetClient.IamHandler(this.OnIamSngleDeviceIP);

                //Connect to BACnet
                bacnetClient.Start();

                // The Who-Is goes only to the given address, still with no instance range. Replies
                // reach OnIamSngleDeviceIP, which keeps just the device named by the ip* fields.
                bacnetClient.WhoIs(-1, -1, bacnetAddress);

                EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.SCANNING_IAM);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }

            return bacnetClient;
        }

        /// <summary>
        ///   iam response - the event of bacnet client I am notification
        /// </summary>
        /// <param name="sender">sending client</param>
        /// <param name="adr">BacnetAddress instance</param>
        /// <param name="device_id">device id</param>
        /// <param name="max_apdu">max apdu size</param>
        /// <param name="segmentation">segmentation type</param>
        /// <param name="vendor_id">vendor_id</param>
        private void OnIamSngleDeviceIP(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id)
        {
            if (adr.RoutedSource == null)
            {
                if (device_id.ToString() == this.ipDeviceId)
                {
                    if (adr.ToString() == (this.ipDeviceIP + ":" + this.ipPort.ToString()))
                    {
                        AddBACnetDeviceInTree(sender, adr, device_id, max_apdu, segmentation, vendor_id,true);
                    }
                }
            }
        }

        /// <summary>
        ///   iam response - the event of bacnet client I am notification
        /// </summary>
        /// <param name="sender">sending client</param>
        /// <param name="adr">BacnetAddress instance</param>
        /// <param name="device_id">device id</param>
        /// <param name="max_apdu">max apdu size</param>
        /// <param name="segmentation">segmentation type</param>
        /// <param name="vendor_id">vendor_id</param>
        /// <param name="skipExistCheck">add even if the device is already known</param>
        public void AddBACnetDeviceInTree(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id, bool skipExistCheck)
        {
            // The field client must be set, even though the sender is passed in. A device not yet
            // registered, or any device when skipExistCheck is true, goes to AddControllerInTree
            // with skipExistCheck true. A registered device with the flag false is ignored.
            if (bacnetClient != null)
            {
                string deviceName = adr.ToString().Trim() + "-" + device_id.ToString().Trim();
                string strBacnetAddress = Utilities.JsonObjectToString(adr);
                int portNo = Utilities.GetPortNoFromIpAddress(adr.ToString());
                if (DataDetail.GetBACnetDevice(deviceName) == null)
                {
                    AddControllerInTree(adr, deviceName, device_id, portNo, strBacnetAddress, true);
                }
                else
                {
                    if (skipExistCheck)
                    {
                        AddControllerInTree(adr, deviceName, device_id, portNo, strBacnetAddress, true);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to design controller for tree
        /// </summary>
        /// <param name="devices">devices</param>
        /// <param name="adr">adr</param>
        /// <param name="deviceName">deviceName</param>
        /// <param name="deviceId">deviceId</param>
        /// <param name="portNo">portNo</param>
        /// <param name="strBacnetAddress">strBacnetAddress</param>
        /// <param name="bacnetControllerType"> bacnetControllerType</param>
        /// <returns>TreeViewData</returns>
        private TreeViewData DesignControllerForTree(TreeViewData devices, BacnetAddress adr, string deviceName, uint deviceId, int portNo, string strBacnetAddress, int bacnetControllerType)
        {
            // Index is the next 1-based position under the parent at build time. The node is typed
            // OBJECT_DEVICE, and the controller type passed in (NODE_MSTP or NODE_UDPIP) goes into
            // its common property.
            TreeViewData mappingDataNode = new TreeViewData()
            {
                id = Utilities.GetIpFromIpPort(adr.ToString().Trim()) + "_" + deviceId.ToString().Trim()
                , index = devices.childNodes.Count + 1
                , portNo = portNo
                , headerName = deviceName
                , tooltips = deviceName
                , deviceId = deviceId
                , bacnetAddress = adr
                , strBacnetAddress = strBacnetAddress
                , types = CustomEnumOfMelvobexMapping.OBJECT_DEVICE.ToString()
                , property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, adr.ToString().Trim(), deviceId.ToString().Trim(), portNo.ToString(), false, false, false, false, bacnetControllerType, "", "", true, "", "", "", "", "")
                , parentNode = devices /*parent Node*/
                ,lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
            };

            return mappingDataNode;
        }

        /// <summary>
        /// This method is used to check whether the specified bacnet device is exist in the network
        /// </summary>
        /// <param name="bacnetClient">bacnetClient</param>
        /// <param name="bacnetAddress">bacnetAddress</param>
        /// <param name="deviceId">deviceId</param>
        /// <returns>Task</returns>
        public Task<bool> CheckDeviceExistOnTheNetwork(BacnetClient bacnetClient, BacnetAddress bacnetAddress, uint deviceId)
        {
            // Returns true only when some reply includes the device object's PROP_OBJECT_NAME. The
            // single-read path makes up the identifier and type entries locally, so only the name
            // read shows that the device answered. Uses the client passed in, not the field.
            return Task.Run(() =>
            {
                bool ret = false;
                try
                {
                    IList<BacnetReadAccessResult> BacnetReadAccessResultList = new List<BacnetReadAccessResult>();

                    BacnetPropertyReference[] pref =
                          {
                            new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_ALL, uint.MaxValue)
                          };

                    BacnetObjectId device_object_id = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, deviceId);
                    // A false multiple-read falls back to single reads. If the result is still
                    // null or empty after that, single reads run once more.
                    if (!bacnetClient.ReadPropertyMultipleRequest(bacnetAddress, device_object_id, pref, out BacnetReadAccessResultList))
                    {
                        if (!ReadAllPropertiesBySingle(bacnetClient, bacnetAddress, device_object_id, out BacnetReadAccessResultList))
                        {
                        }
                    }

                    if (BacnetReadAccessResultList == null || BacnetReadAccessResultList.Count == 0)
                    {
                        if (!ReadAllPropertiesBySingle(bacnetClient, bacnetAddress, device_object_id, out BacnetReadAccessResultList))
                        {
                        }
                    }


                    if (BacnetReadAccessResultList != null && BacnetReadAccessResultList.Count > 0)
                    {

                        // The first entry carrying the object name ends the search; nothing else
                        // in the reply is checked.
                        foreach (var item in BacnetReadAccessResultList[0].values)
                        {
                            //check object list value
                            var pvalue = item;
                            try
                            {

                                BacnetValue[] bacnetArray = CheckBacnetValueFromBacnetPropertiesResponse(pvalue);

                                if (pvalue.property.propertyIdentifier == (int)BacnetPropertyIds.PROP_OBJECT_NAME)
                                {
                                    ret = true;
                                    return ret;
                                }
                            }
                            catch (Exception ex)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceId.ToString() + " " + ex.StackTrace, FixStrings.LOG_IN_FILE);
                            }
                        }

                    }

                    // Reached when no entry carries the name, including when the result is empty.
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceId.ToString() + " Device not found.", FixStrings.LOG_IN_FILE);

                }
                catch (Exception ex)
                {
                    // Any exception reports false, and its stack trace, not its message, goes to
                    // the log file.
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + deviceId.ToString() + " " + ex.StackTrace, FixStrings.LOG_IN_FILE);
                    ret = false;
                }

                return ret;
            });
        }

        /// <summary>
        /// This method is used to check the bacnet value from bacnet response
        /// </summary>
        /// <param name="pvalue">pvalue</param>
        /// <returns>BacnetValue[]</returns>
        public BacnetValue[] CheckBacnetValueFromBacnetPropertiesResponse(BacnetPropertyValue pvalue)
        {
            // Copies the property's values into an array. Null values give an empty array, and a
            // copy failure gives null.
            object value = null;
            BacnetValue[] bacnetArray = null;

            try
            {
                if (pvalue.value != null)
                {
                    bacnetArray = new BacnetValue[pvalue.value.Count];
                    pvalue.value.CopyTo(bacnetArray, 0);

                    if (bacnetArray.Length > 1)
                    {
                        object[] dta = new object[bacnetArray.Length];
                        for (var i = 0; i < dta.Length; i++)
                            dta[i] = bacnetArray[i].Value;

                        value = dta;
                    }
                    else if (bacnetArray.Length == 1)
                        value = bacnetArray[0].Value;
                }
                else
                {
                    bacnetArray = new BacnetValue[0];
                }
            }
            catch (Exception)
            {
                bacnetArray = null;
            }

            return bacnetArray;
        }

        /// <summary>
        /// This method is used to add bacnet single device in tree
        /// </summary>
        /// <param name="bacnetClient">bacnetClient</param>
        /// <param name="bacnetAddress">bacnetAddress</param>
        /// <param name="ipAddress">ipAddress</param>
        /// <param name="port">port</param>
        /// <param name="deviceId">deviceId</param>
        public void AddBACnetSingleDevice(BacnetClient bacnetClient,BacnetAddress bacnetAddress,string ipAddress, string port, string deviceId)
        {
            // Sets the ip* filter, then passes OnIamSngleDeviceIP a constructed I-Am for the given
            // address, so the device is placed without waiting for the network. Convert.ToUInt32
            // throws on a non-numeric deviceId. The filter stays set for any real I-Am that
            // arrives later.
            this.ipDeviceIP = ipAddress;
            this.ipPort = port;
            this.ipDeviceId = deviceId;

            OnIamSngleDeviceIP(bacnetClient, bacnetAddress, (Convert.ToUInt32(deviceId)), 0, BacnetSegmentations.SEGMENTATION_NONE, 0);
        }

        /// <summary>
        ///  This method is used to use bacnet mstp for the mstp bacnet single device
        /// </summary>
        /// <param name="port">port</param>
        /// <returns>BacnetClient</returns>
        public BacnetClient StartBACnetSingleMSTP(int port)
        {
            // Client setup is the same as StartBACnetSingleIP on the caller's port. Here the
            // Who-Is has a null receiver, which the library sends as a broadcast, and replies go
            // to OnIamSngleDeviceMstp.
            int Port = (port);
            int TransportTYPE = (3);
            int Timeout = (1000);
            try
            {
                //default udp ip address     
                string udpIp = engineeringTool.Properties.Settings.Default.DefaultUdpIp;

                var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

                // start bacnet layer for ip/IPV6
                if (udpIp.Contains(':')) // if IPV6 address
                {
                    this.bacnetClient = new BacnetClient((new BacnetIpV6UdpProtocolTransport(Port, Properties.Settings.Default.YabeDeviceId, Properties.Settings.Default.Udp_ExclusiveUseOfSocket, Properties.Settings.Default.Udp_DontFragment, Properties.Settings.Default.Udp_MaxPayload, udpIp)) as IBacnetTransport, Timeout, TransportTYPE);
                }
                else
                {
                    this.bacnetClient = new BacnetClient((new BacnetIpUdpProtocolTransport(Port, Properties.Settings.Default.Udp_ExclusiveUseOfSocket, Properties.Settings.Default.Udp_DontFragment, Properties.Settings.Default.Udp_MaxPayload, udpIp)) as IBacnetTransport, Timeout, TransportTYPE);
                }

                bacnetClient.ProposedWindowSize = engineeringTool.Properties.Settings.Default.Segments_ProposedWindowSize;
                bacnetClient.Retries = (int)engineeringTool.Properties.Settings.Default.DefaultRetries;
                bacnetClient.Timeout = (int)engineeringTool.Properties.Settings.Default.DefaultTimeout;
                bacnetClient.MaxSegments = BacnetClient.GetSegmentsCount(engineeringTool.Properties.Settings.Default.Segments_Max);

                //Register Call back event to scan the bacnet object
                bacnetClient.OnIam += new BacnetClient.IamHandler(this.OnIamSngleDeviceMstp);

                //Connect to BACnet
                bacnetClient.Start();

                bacnetClient.WhoIs(-1, -1, null);

                EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.SCANNING_IAM);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }

            return bacnetClient;
        }

        /// <summary>
        ///   iam response - the event of bacnet client I am notification for mstp bacnet device
        /// </summary>
        /// <param name="sender">sending client</param>
        /// <param name="adr">BacnetAddress instance</param>
        /// <param name="device_id">device id</param>
        /// <param name="max_apdu">max apdu size</param>
        /// <param name="segmentation">segmentation type</param>
        /// <param name="vendor_id">vendor_id</param>
        private void OnIamSngleDeviceMstp(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id)
        {
            if (this.mstpDeviceId == device_id.ToString())
            {
                if (adr.ToString() == (this.mstpDeviceIP + ":" + this.mstpPort.ToString()))
                {
                    mstpDeviceFound = true;
                    // The filter is cleared before the device is added, so a repeated I-Am from it
                    // no longer matches and is not added again through this handler.
                    this.mstpDeviceId = string.Empty;
                    this.mstpDeviceIP = string.Empty;
                    this.mstpPort = string.Empty;
                    mstpDeviceFound = true;
                    AddBACnetDeviceInTree(sender, adr, device_id, max_apdu, segmentation, vendor_id,true);
                }
            }
        }

        /// <summary>
        /// This method is used to remove the device from the DataDetail service
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>string</returns>
        public string RemoveDevice(TreeViewData item)
        {
            // The key must match the "address-id" form OnIam registered, which holds when
            // property.ipAddress carries the same address text. Only the registry entry is
            // removed; the tree node stays in place.
            string Key = item.property.ipAddress + "-" + item.property.deviceId;
            DataDetail.RemoveBACnetDevice(Key);
            EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "BACnet device deleted :" + Key, FixStrings.LOG_IN_FILE_AND_WINDOW);
            return Key;
        }

        #region version1 methods

        /// <summary>
        /// This method is used to scan controller bacnet value
        /// </summary>
        /// <param name="bacnetDevice">bacnetDevice</param>
        /// <returns>Task</returns>
        public Task<ObservableCollection<TreeViewData>> ScanControllerBacnetValue(TreeViewData bacnetDevice)
        {
            // Replaces a controller's type and object nodes with a fresh read on a pool thread.
            // Old type nodes are removed only when the object list came back, so a device that
            // stays silent keeps its previous nodes. The method returns the node's live childNodes
            // collection, unchanged if the field client is null.
            return Task.Run(async () =>
            {
                if (bacnetClient != null)
                {
                    BacnetObjectId deviceObjId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetDevice.deviceId);

                    IList<BacnetValue> bacnetValues = await GetBacnetValue(deviceObjId, bacnetDevice.bacnetAddress);
                    if (bacnetDevice.childNodes.Count > 0 && bacnetValues != null)
                    {
                        bacnetDevice = RemoveTypeObjects(bacnetDevice);
                    }

                    // A one-element unsigned result means the count came back instead of the list;
                    // for example, [250] leads to 250 single reads. A full list does not match
                    // this test because its entries are object ids, not uint.
                    if (bacnetValues != null && bacnetValues.Count == 1 && bacnetValues[0].Value is uint)
                    {
                        uint listCount = (uint)bacnetValues[0].Value;

                        IList<BacnetValue> values = await AddObjectValueListOneByOne(bacnetClient, bacnetDevice.bacnetAddress, bacnetDevice.deviceId, listCount, 0);
                        bacnetValues = values;
                    }

                    if (bacnetValues != null && bacnetValues.Count > 0)
                    {

                        // Grouping keys are each value's text after RemoveIntegers, with
                        // duplicates removed. Each key gives one type node holding every value
                        // with that key, and entries keyed as FixStrings.ObjectDeviceString get no
                        // node.
                        List<string> bacnetTypes = bacnetValues.Select(o => Utilities.RemoveIntegers(o.Value.ToString())).Distinct().ToList();

                        foreach (var item in bacnetTypes)
                        {
                            if (item == FixStrings.ObjectDeviceString)
                            {
                                continue;
                            }
                            // Each type node is built and attached inside one dispatcher call, so
                            // its object children already exist when it appears in the bound tree.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
                            {
                                var treeDevice = BindBACnetTypeView(item, bacnetDevice, bacnetValues);
                                if (treeDevice != null)
                                {
                                    {
                                        bacnetDevice.childNodes.Add(treeDevice);
                                    }
                                }
                            });
                        }
                    }
                }
                return bacnetDevice.childNodes;
            });
        }

        /// <summary>
        /// This method is used to remove previous data(bacnet objects) for the specified bacnet device 
        /// </summary>
        /// <param name="bacnetDeviceType">bacnetDeviceType</param>
        /// <returns>TreeViewData</returns>
        protected TreeViewData RemoveTypeObjects(TreeViewData bacnetDeviceType)
        {
            if (bacnetDeviceType != null)
            {
                if (bacnetDeviceType.childNodes.Count > 0)
                {
                    // A snapshot is walked because removal changes the collection. Only
                    // NODE_BACNETTYPE children are removed, so other children, such as MS/TP
                    // devices under an IP controller, stay.
                    foreach (var item in bacnetDeviceType.childNodes.ToList())
                    {
                        if (item.property.type == (int)MappingBacnetObjectTypes.NODE_BACNETTYPE)
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
                            {
                                bacnetDeviceType.childNodes.Remove(item);
                            });
                        }
                    }
                }
            }
            return bacnetDeviceType;
        }

        /// <summary>
        /// This method is used to dynamically creating or designing tab parent or child parent with bacnet properties 
        /// </summary>
        /// <param name="bacnetType">bacnetType</param>
        /// <param name="bacnetDevice">bacnetDevice</param>
        /// <param name="bacnetValues">bacnetValues</param>
        /// <returns>TreeViewData</returns>
        protected TreeViewData BindBACnetTypeView(string bacnetType, TreeViewData bacnetDevice, IList<BacnetValue> bacnetValues)
        {
            // The header is the key with RemoveSamicolumns and then ModifyObjectTypes applied. The
            // types field keeps only the RemoveSamicolumns form, while the raw key goes on to
            // GetBacnetValuesByType for matching.
            var headername = Utilities.ModifyObjectTypes(Utilities.RemoveSamicolumns(bacnetType));
            TreeViewData mappingDataNode = new TreeViewData()
            {
                index = bacnetDevice.childNodes.Count + 1
                , deviceId = bacnetDevice.deviceId
                , headerName = headername
                , tooltips = headername
                , types = Utilities.RemoveSamicolumns(bacnetType)
                , bacnetAddress = bacnetDevice.bacnetAddress
                , strBacnetAddress = bacnetDevice.strBacnetAddress
                , property = TreeViewDataPropertyService.SetCommanPropertyInBACnetType(bacnetDevice.bacnetAddress.ToString(), bacnetDevice.deviceId.ToString(), bacnetDevice.property.port, (int)MappingBacnetObjectTypes.NODE_BACNETTYPE)
                , parentNode = bacnetDevice //parent Node
                ,lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
            };

            // Children are built in the same call, so the returned node is complete, and when
            // called from ScanControllerBacnetValue this all runs on the UI thread.
            mappingDataNode.childNodes = GetBacnetValuesByType(bacnetValues, bacnetType, mappingDataNode);
            return mappingDataNode;
        }

        /// <summary>
        /// This method is used to get the bacnet objects values 
        /// </summary>
        /// <param name="bacnetValues">bacnetValues</param>
        /// <param name="type">type</param>
        /// <param name="tragetBACnetType">tragetBACnetType</param>
        /// <returns>ObservableCollection</returns>
        public ObservableCollection<TreeViewData> GetBacnetValuesByType(IList<BacnetValue> bacnetValues, string type, TreeViewData tragetBACnetType)
        {
            // Matching follows GetBacnetValueByType, but ids, headers and properties come from
            // TreeViewDataPropertyService. The address fields come from the type node's property
            // values (ipAddress, deviceId, port). Parse failures go to LoggingService.Error, and
            // the value is skipped.
            ObservableCollection<TreeViewData> targetMappings = new ObservableCollection<TreeViewData>();
            foreach (var item in bacnetValues)
            {
                try
                {
                    var value = BacnetObjectId.Parse(item.Value.ToString());
                    if (Utilities.RemoveIntegers(item.Value.ToString()) == type)
                    {
                        var modifynameArray = Utilities.GetIdAndTypeFromBacnetValue(item.Value.ToString());
                        var treeView = new TreeViewData()
                        {
                            id = TreeViewDataPropertyService.BACnetObjectId(tragetBACnetType.bacnetAddress.ToString(), tragetBACnetType.deviceId.ToString(), value.Instance.ToString(), type)
                            , index = targetMappings.Count + 1
                            , headerName = TreeViewDataPropertyService.GetBACnetObjectName(item.Value.ToString())
                            , tooltips = item.Value.ToString()
                            , types = value.Type.ToString()
                            , deviceId = value.Instance
                            , bacnetAddress = tragetBACnetType.bacnetAddress
                            , strBacnetAddress = tragetBACnetType.strBacnetAddress
                            , objectProperty = TreeViewDataPropertyService.SetObjectPropertyForBACnetScanObject(modifynameArray[1], item.Value.ToString(), item.Value.ToString(), modifynameArray[0].ToString(), 1, Utilities.GetServerId())
                            , property = TreeViewDataPropertyService.SetCommanPropertyInBACnetObject(value.Instance.ToString(), tragetBACnetType.property.ipAddress, tragetBACnetType.property.deviceId, tragetBACnetType.property.port, (int)MappingBacnetObjectTypes.NODE_BACNETOBJECT)
                            , parentNode = tragetBACnetType //target
                            ,lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
                        };
                        targetMappings.Add(treeView);
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex, false);
                }
            }
            return targetMappings;
        }

        #endregion
        #endregion Methods
    }
}
