/*
 * These handlers of a partial WPF window drive the Trend side of the device tree from context
 * menus. One connects and lists devices under a node, two open dialogs to add a LAN or a single
 * device, one refreshes a LAN's devices and one removes a LAN with its devices. The other three
 * read object properties or object lists from a controller. They share window fields: tTransport
 * and viewVCNCTrendPort are filled by the start-scan handler, and the refresh and object scans do
 * network work only once both are set. trendClient makes the network calls, trendOnUI binds
 * results into observableCollectionBACnetTree, and busyIndicators covers the long calls.
 */
using engineeringTool.CommonControls;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using engineeringTool.Models;
using static engineeringTool.Models.TrendModel;
using System.Collections.Generic;
using java.util;
using System.Linq;
using engineeringTool.Trend;
using engineeringTool.Mapping;
using engineeringTool.BACnet;

namespace engineeringTool.Views
{
    public partial class EngineeringToolView : CustomWindow
    {
        /// <summary>
        /// Runs after a Yes answer. If tTransport is null it first opens the UDP transport, then
        /// the TCP link that yields the default TrendDevice, and copies that device's IP and LAN
        /// into viewVCNCTrendPort. If tTransport is already set, this step is skipped and the
        /// stored device is reused. Next it adds LAN nodes under the clicked node, binds every IP
        /// device found, and queries each LAN child for MSTP devices. controllerScan.IsTrendScan is
        /// set at the end.
        /// </summary>
        private async void MuiStartTrendDeviceScanning_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked menu item's DataContext is the tree node that new LAN nodes are
                // added under and whose children are scanned.
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData tragetData = seletedMenu.DataContext as TreeViewData;

                if (Controls.CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.WANT_STARTED_SCANNING_TREND_DEVICE, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                {
                    busyIndicators.IsBusy = true;

                    if (tTransport == null)
                    {
                        // Initialization happens only while tTransport is null, so the first
                        // successful click opens the connection for later handlers.
                        tTransport = await trendClient.TrendUDPInit();
                        if (tTransport != null)
                        {
                            // A TCP link is attempted only after UDP setup returned a transport.
                            TrendDevice trendDevice = await trendClient.InitTCPConnection();
                            if (trendDevice != null)
                            {
                                viewVCNCTrendPort.ip = trendDevice.getIp();
                                viewVCNCTrendPort.lanNo = trendDevice.getLan();
                                viewVCNCTrendPort.trendDevice = trendDevice;
                            }
                            else
                            {
                                // On TCP failure, controllerScan and viewVCNCTrendPort are
                                // replaced with fresh objects and UDP is torn down. No
                                // half-initialized state is left for the other handlers to use.
                                controllerScan = new ControllerScanModel();
                                viewVCNCTrendPort = new ViewVCNCTrendPort();
                                tTransport = trendClient.TrendTerminateUDP();
                                // Clearing tTransport makes the null check above run the whole
                                // initialization again on the next click.
                                tTransport = null;
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                Controls.CustomMessageBox.Show
                                    (
                                        Controls.MessageBoxType.Information.ToString(),
                                        "Default CNCs failed to connect.",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Information,
                                        this);
                                return;
                            }
                        }
                        else
                        {
                            // UDP failure gets the same reset as the TCP failure, followed by a
                            // different message and an early return.
                            controllerScan = new ControllerScanModel();
                            viewVCNCTrendPort = new ViewVCNCTrendPort();
                            tTransport = trendClient.TrendTerminateUDP();
                            tTransport = null;
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            Controls.CustomMessageBox.Show
                                (
                                    Controls.MessageBoxType.Information.ToString(),
                                    "TTransport udp failed.",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Information,
                                    this);
                            return;
                        }
                    }


                    // If no default device is stored, the LAN and device queries below are
                    // skipped, but the busy indicator still closes and IsTrendScan is still set.
                    if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                    {
                        List<int> lanNumbers = await trendClient.GetLanNumbers(viewVCNCTrendPort.trendDevice);
                        if (lanNumbers != null)
                        {
                            // Each reported LAN number gets a child node unless one already
                            // exists. With reported LANs [1, 5] and an existing child for LAN 5,
                            // only a node for LAN 1 is added.
                            for (int lanNumber = 0; lanNumber < lanNumbers.Count; lanNumber++)
                            {
                                // Existing children are matched by property.lanNumber, which keeps
                                // repeated scans from adding duplicate LAN nodes.
                                TreeViewData deviceExist = tragetData.childNodes.Where(item => item.property.lanNumber.Equals(lanNumbers[lanNumber])).FirstOrDefault();
                                if (deviceExist == null)
                                {
                                    Utilities.AddLanNodeUnderTrendDevice(tragetData, lanNumbers[lanNumber]);
                                }
                            }
                        }

                        EtLogs.WriteLine
                            (
                            Controls.MessageBoxType.Information.ToString() +
                            Utilities.GetCurrentMethodName() +
                            "CNC Device connected with  : " + viewVCNCTrendPort.trendDevice.getIp() + "/" + viewVCNCTrendPort.trendDevice.getNode(),
                            FixStrings.LOG_IN_FILE_AND_WINDOW
                            );

                        SetBusyIndicatorMessage(FixStrings.CHECKING_DEVICE_ON_THE_NETWORK, false, false);
                        // The busy text switches before the network-wide device query. Its list is
                        // handed to trendOnUI, which binds the IP devices into the BACnet tree.
                        java.util.List devicesIP = await trendClient.GetAllTrendDevicesSynchronously();
                        trendOnUI.BindRefreshIpDevices(observableCollectionBACnetTree, devicesIP);
                        if (tragetData.childNodes != null)
                        {
                            // LAN children are queried one at a time, since each await finishes
                            // before the next LAN is asked for its MSTP devices.
                            foreach (TreeViewData item in tragetData.childNodes)
                            {
                                EtLogs.WriteLine
                                (
                                    Controls.MessageBoxType.Information.ToString() +
                                    Utilities.GetCurrentMethodName() +
                                    "IQEco Search Lan No:" + item.property.lanNumber,
                                    FixStrings.LOG_IN_FILE_AND_WINDOW
                                    );

                                java.util.List devicesMstp = await trendClient.TrendDeviceMstpDevice(viewVCNCTrendPort.trendDevice, item.property.lanNumber);
                                trendOnUI.BindRefreshMstpDevices(observableCollectionBACnetTree, devicesMstp);
                            }
                        }
                    }

                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);

                    // Reached on every path that did not return early during initialization.
                    controllerScan.IsTrendScan = true;
                    EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + FixStrings.STARTED_SCANNING_TREND_DEVICE);
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in the scan close the busy indicator and are logged. The stack
                // trace goes to the file only, the message to both file and window; the exception
                // is not rethrown.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }

        /// <summary>
        /// Opens the add-LAN dialog modally for the clicked node, passing the shared
        /// viewVCNCTrendPort so the dialog works against the same default device. ShowDialog blocks
        /// until the dialog closes.
        /// </summary>
        private void MuiTrendLanNumber_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData tragetData = seletedMenu.DataContext as TreeViewData;

                TrendLanView trendLanView = new TrendLanView(FixStrings.ADD_TREND_LAN, tragetData, viewVCNCTrendPort, this);
                trendLanView.Owner = Window.GetWindow(this);
                // The dialog is sized as 520 by 170 relative to this window's content.
                // SetWindowSizeProperties returns the window, which is cast back to TrendLanView.
                trendLanView = (TrendLanView)Utilities.SetWindowSizeProperties(trendLanView, (FrameworkElement)this.Content, 520, 170, false, false);
                trendLanView.ShowDialog();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }

        /// <summary>
        /// Same pattern as the LAN dialog, but opens the add-single-device dialog for the clicked
        /// node with the shared default device.
        /// </summary>
        private void MuiAddSingleTrendDevice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData tragetData = seletedMenu.DataContext as TreeViewData;

                TrendSingleDeviceView trendSingleDeviceView = new TrendSingleDeviceView(FixStrings.ADD_TREND_DEVICE, tragetData, viewVCNCTrendPort, this);
                trendSingleDeviceView.Owner = Window.GetWindow(this);
                trendSingleDeviceView = (TrendSingleDeviceView)Utilities.SetWindowSizeProperties(trendSingleDeviceView, (FrameworkElement)this.Content, 520, 170, false, false);
                trendSingleDeviceView.ShowDialog();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }

        /// <summary>
        /// Rebuilds the device list of one LAN node. After confirmation it drops the dictionary
        /// entries for the node's current children, clears them, and asks the default device for
        /// that LAN's MSTP devices, which trendOnUI binds back into the tree.
        /// </summary>
        private async void MuiRefreshOutstationTrendDevice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The busy message is set before the confirmation dialog, but the indicator only
                // turns busy after a Yes answer.
                SetBusyIndicatorMessage(FixStrings.CHECKING_DEVICE_ON_THE_NETWORK, false, false);
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData tragetData = seletedMenu.DataContext as TreeViewData;

                MessageBoxResult BoxResult = Controls.CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.TREND_MSTP_REFRESH, MessageBoxButton.YesNo, MessageBoxImage.Information, this);

                if (BoxResult == MessageBoxResult.Yes)
                {
                    busyIndicators.IsBusy = true;
                    if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                    {
                        if (tragetData.childNodes != null)
                        {
                           
                            foreach (TreeViewData item in tragetData.childNodes)
                            {
                                // Dictionary keys combine the parent's LAN number and the child's
                                // node number with an underscore. LAN 2, node 17 gives "2_17".
                                // Keys are removed before the children are cleared, because the
                                // key is built from each child's data.
                                trendOnUI.RemoveDeviceFromDictionary(item.parentNode.property.lanNumber.ToString() + "_" + item.otherControllerDetail.nodeNumber.ToString());
                            }
                        }

                        tragetData.childNodes.Clear();
                      
                        // This call's return value is not used. Only the MSTP query below feeds
                        // the tree.
                        await trendClient.GetTrendDevicesSynchronously(tragetData.property.lanNumber);
                        EtLogs.WriteLine
                            (
                            Controls.MessageBoxType.Information.ToString() +
                            Utilities.GetCurrentMethodName() +
                            "IQEco Search Lan No:" + tragetData.property.lanNumber,
                            FixStrings.LOG_IN_FILE_AND_WINDOW
                            );
                        java.util.List devicesMstp = await trendClient.TrendDeviceMstpDevice(viewVCNCTrendPort.trendDevice, tragetData.property.lanNumber);
                        trendOnUI.BindRefreshMstpDevices(observableCollectionBACnetTree, devicesMstp);
                    }
                    else
                    {
                        // With no default device stored there is nothing to query from, so only a
                        // log line is written and the node's children are left as they were.
                        EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + FixStrings.SELECT_VCNCS_PORT);
                    }

                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }

            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }

        /// <summary>
        /// Removes a LAN node after confirmation. The node comes from the DataContext of the
        /// element that raised the event, and the current tree selection is captured first so the
        /// property grid can be cleared if the removed node was selected.
        /// </summary>
        private void MuiRemoveLanAndTrendDevice_click(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            TreeViewData getSelectedTag = TreeViewBACnet.SelectedItem as engineeringTool.Entities.TreeViewData;

            if (Controls.CustomMessageBox.Show(
                Controls.MessageBoxType.Information.ToString(),
                FixStrings.LAN_DELETE_MESSAGE_CONFIRAMTION,
                MessageBoxButton.YesNo,
                MessageBoxImage.Information, this) == MessageBoxResult.Yes)
            {
                // Only a node with a parent can be detached. For a root node the removal steps are
                // skipped, but the mapping checks and reindexing below still run.
                if (treeViewData != null && treeViewData.parentNode != null)
                {
                    if (treeViewData.childNodes.Count > 0)
                    {
                        // The children are copied with ToList so that removing items inside the
                        // loop does not break the enumeration of childNodes.
                        foreach (var item in treeViewData.childNodes.ToList())
                        {
                            // Only children whose property.type is 993 or 994 are removed one by
                            // one. Other children stay attached to the LAN node, which is detached
                            // as a whole below.
                            if (item.property.type == 993 || item.property.type == 994)
                            {
                                EtLogs.WriteLine
                                    (Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() +
                                    "Device Deleting : " + item.headerName + "/" + item.id,
                                    FixStrings.LOG_IN_FILE_AND_WINDOW
                                    );

                                // Each removed device's "LAN_node" key is dropped from the
                                // dictionary, and its id is recorded as a deleted TREND_DEVICE
                                // item for the mapping.
                                trendOnUI.RemoveDeviceFromDictionary(item.parentNode.property.lanNumber.ToString() + "_" + item.otherControllerDetail.nodeNumber.ToString());
                                DeletedItemFromMapping.AddDeletedItem(item.id, string.Empty, string.Empty, DeleteMappingItem.TREND_DEVICE);
                                treeViewData.childNodes.Remove(item);
                            }
                        }
                    }

                    treeViewData.parentNode.childNodes.Remove(treeViewData);
                }

                // Both device trees are checked against the mapping after the removal, whether or
                // not anything was removed.
                NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMelvobexDeviceTree);
                NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMivonoDeviceTree);
                // Nodes are compared by id. The property grid is emptied only when the removed
                // node was the selected one.
                if (getSelectedTag != null && treeViewData.id == getSelectedTag.id)
                {
                    UIControllerOption.NullItemsPropertiesGrid(this);
                }

                // Tree item indices are recomputed after the structure change, and then the BACnet
                // tree watermark is updated.
                DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                BacnetDeviceWaterMark();
            }
        }

        /// <summary>
        /// Reads the properties of one Trend object node. It needs both the transport and the
        /// default device, rebuilds the node's TrendDevice, and binds the values returned through
        /// the default device into the node before the BACnet property read.
        /// </summary>
        private async void MuiTrendRefreshObjectScan_click(object sender, RoutedEventArgs e)
        {
            // The busy text is reset first. If the default device is missing, the handler does
            // nothing further and shows no message.
            SetBusyIndicatorMessage("", false, false);
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            try
            {
                if (tTransport != null)
                {
                    if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                    {
                        SetBusyIndicatorMessage("Scanning Trend object's", false, false);
                        busyIndicators.IsBusy = true;
                        // The node's TrendDevice is rebuilt from its own tree data on every
                        // refresh, not reused.
                        treeViewData.otherControllerDetail.trendDevice = Utilities.CreateTrendDevice(treeViewData);
                        if (treeViewData.otherControllerDetail != null && treeViewData.otherControllerDetail.trendDevice != null)
                        {
                            // The object type is derived from objectProperty.type only when none
                            // is stored, so a type already on the node is kept.
                            if (treeViewData.otherControllerDetail.tObjectType == null)
                            {
                                TObjectType objectType = TObjectType.getObjectType(Utilities.GetBacnetObjectTypeId(treeViewData.objectProperty.type));
                                treeViewData.otherControllerDetail.tObjectType = objectType;
                            }
                            // objectId is parsed with int.Parse. A non-numeric id throws, which
                            // lands in the catch block below and is logged.
                            TrendObject appObjectpropertie = await trendClient.GetTrendObjectProperties(
                                treeViewData.otherControllerDetail.trendDevice,
                                viewVCNCTrendPort.trendDevice,
                                treeViewData.otherControllerDetail.tObjectType,
                                int.Parse(treeViewData.objectProperty.objectId));
                            trendOnUI.BindTrendDeviceObjectPropertiesInTreeViewData(treeViewData, appObjectpropertie);
                        }
                        // The BACnet property read runs even when no TrendDevice could be built
                        // for the node.
                        BACnetScanning.GetBacnetObjectProperties(treeViewData, this);
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    }
                }
                else
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    Controls.CustomMessageBox.Show("Information", "Please start Trend client.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, this);
                    EtLogs.WriteLine("Information : Please start Trend client.");
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }


        }


        /// <summary>
        /// Reads properties for every child object of a type node, one after another, through the
        /// default device.
        /// </summary>
        private async void MuiTrendRefreshTypeScan_click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage("", false, false);

            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData _treeViewData = (TreeViewData)senderElement.DataContext;

            try
            {
                if (tTransport != null)
                {
                    if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                    {
                        SetBusyIndicatorMessage("Scanning Trend object's", false, false);
                        busyIndicators.IsBusy = true;

                        // Each child has its own try/catch. A child whose read fails, for example
                        // because its objectId does not parse, is logged with a fixed message and
                        // the loop goes on to the next child.
                        foreach (TreeViewData treeViewData in _treeViewData.childNodes)
                        {
                            try
                            {
                                treeViewData.otherControllerDetail.trendDevice = Utilities.CreateTrendDevice(treeViewData);
                                if (treeViewData.otherControllerDetail != null && treeViewData.otherControllerDetail.trendDevice != null)
                                {
                                    // Unlike the single-object refresh, the object type here is
                                    // always recomputed from objectProperty.type and overwrites
                                    // any stored type.
                                    TObjectType objectType = TObjectType.getObjectType(Utilities.GetBacnetObjectTypeId(treeViewData.objectProperty.type));
                                    treeViewData.otherControllerDetail.tObjectType = objectType;
                                    TrendObject appObjectpropertie = await trendClient.GetTrendObjectProperties(treeViewData.otherControllerDetail.trendDevice, viewVCNCTrendPort.trendDevice, treeViewData.otherControllerDetail.tObjectType, int.Parse(treeViewData.objectProperty.objectId));
                                    trendOnUI.BindTrendDeviceObjectPropertiesInTreeViewData(treeViewData, appObjectpropertie);
                                }
                            }
                            catch (Exception)
                            {
                                EtLogs.WriteLine("Information :Did not get properties from controller.");
                            }
                        }
                        // The property grid selection is cleared once all children are processed,
                        // so values shown from before the scan are not left on screen.
                        ItemsPropertiesGrid.SelectedObject = null;
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    }
                    else
                    {
                        EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + FixStrings.SELECT_VCNCS_PORT, FixStrings.LOG_IN_FILE_AND_WINDOW);
                    }
                }
                else
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    Controls.CustomMessageBox.Show("Information", "Please start Trend client.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, this);
                    EtLogs.WriteLine("Information : Please start Trend client.");
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }

        /// <summary>
        /// Fetches the object list of one controller and builds object nodes under it. The list is
        /// converted to TrendObjectModel items against the default device and bound into the tree.
        /// The mapping is marked unsaved when there is site data, and the device and object counts
        /// and tree indices are recomputed.
        /// </summary>
        private async void MuiTrendMSTPObjectValueScan_click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage("", false, false);
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            try
            {
                if (tTransport != null)
                {
                    if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                    {
                        SetBusyIndicatorMessage("Scanning Trend object(s)...", false, false);
                        busyIndicators.IsBusy = true;
                        // The node's TrendDevice is rebuilt from its tree data before it is
                        // passed, together with the default device, to the object-list request.
                        treeViewData.otherControllerDetail.trendDevice = Utilities.CreateTrendDevice(treeViewData);
                        
                        var objectList = await trendClient.GetObjectFromDevice(treeViewData.otherControllerDetail.trendDevice, viewVCNCTrendPort.trendDevice);
                      
                        // The list is treated as empty when its trimmed string form has two
                        // characters or fewer. An empty java.util.List prints as "[]", length 2,
                        // and is skipped, while "[x]", length 3, passes.
                        if(objectList != null && objectList.ToString().Trim(' ').Length > 2)
                        {
                            List<TrendObjectModel> trendObjectModel = trendOnUI.TrendDeviceObject(objectList,treeViewData.otherControllerDetail.trendDevice,viewVCNCTrendPort);
                           if (trendObjectModel != null)
                            {
                                trendOnUI.BindTrendDeviceObjectTypeInTreeViewData(treeViewData, trendObjectModel);
                                // The unsaved mark is set only when at least one of the three
                                // device trees has items and a site id is present.
                                if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                                {

                                    IsSave = false;
                                    BindMappingStatusImage(MappingSave.UNSAVED);

                                }
                                // Device and object counts and tree indices are refreshed only
                                // after objects were actually bound.
                                NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                            }
                            else
                            {
                                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() +FixStrings.TREND_OBJECT_EMPTY, FixStrings.LOG_IN_FILE_AND_WINDOW);
                            }
                        }
                        else
                        {
                            EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + FixStrings.TREND_OBJECT_EMPTY, FixStrings.LOG_IN_FILE_AND_WINDOW);
                        }
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    }
                    else
                    {
                        EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + FixStrings.SELECT_VCNCS_PORT, FixStrings.LOG_IN_FILE_AND_WINDOW);
                    }
                }
                else
                {
                    // No busy state was set on this path, so only the message box and a log line
                    // are needed.
                    Controls.CustomMessageBox.Show("Information", "Please start Trend client.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, this);
                    EtLogs.WriteLine("Information : Please start Trend client.");
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(Controls.MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }

        }
    }
}
