using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using static engineeringTool.Models.TrendModel;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Xceed.Wpf.AvalonDock.Layout;

namespace engineeringTool.Views
{
    /// <summary>
    /// Main Engineering Tool Window which contains all controls to initialize master intializers
    /// </summary>
    public partial class EngineeringToolView : CustomWindow
    {
        /// <summary>
        /// This method called when user right-clicked at trend device and select Refresh option from list of Operations.
        /// This method will start trend process and scan for trend device's object's and bind object's in particular trend device.
        /// Refresh method start when Trend client process started and port is selected 
            /// please select VCNCS's port first other wise not work this refresh process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MuiRefreshTrendControllerObjectProperties_Click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage(string.Empty);
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            try
            {

                if (tTransport != null)
                {
                    MessageBoxResult result = CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.REFRESH_DEVICE_CONFIRMATION, MessageBoxButton.YesNo, MessageBoxImage.Information, this);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Without a selected VCNCS port, only a log line is written and the busy
                        // indicator is never shown.
                        if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                        {
                            // The message is set before IsBusy so the indicator opens with the
                            // right text.
                            SetBusyIndicatorMessage("Scanning Trend object's");
                            this.busyIndicators.IsBusy = true;
                            // The device is rebuilt from the tree node on each refresh before it
                            // is queried.
                            treeViewData.otherControllerDetail.trendDevice = Utilities.CreateTrendDevice(treeViewData);

                            object objectList = await trendClient.GetObjectFromDevice(treeViewData.otherControllerDetail.trendDevice, viewVCNCTrendPort.trendDevice);
                            List<TrendObjectModel> trendObjectModel = trendOnUI.TrendDeviceObject(objectList, treeViewData.otherControllerDetail.trendDevice, viewVCNCTrendPort);
                            trendOnUI.BindTrendDeviceObjectTypeInTreeViewData(treeViewData, trendObjectModel);

                            foreach (TreeViewData deviceItem in treeViewData.childNodes)
                            {
                                if (deviceItem.childNodes != null)
                                {
                                    foreach (TreeViewData item in deviceItem.childNodes)
                                    {
                                        try
                                        {
                                            // Every object uses the parent controller's device, so
                                            // all property reads go to the controller being
                                            // refreshed.
                                            item.otherControllerDetail.trendDevice = treeViewData.otherControllerDetail.trendDevice;

                                            if (item.otherControllerDetail != null && item.otherControllerDetail.trendDevice != null)
                                            {
                                                // The object type is worked out from the BACnet type
                                                // id only once. After that the stored value is
                                                // reused.
                                                if (item.otherControllerDetail.tObjectType == null)
                                                {
                                                    TObjectType objectType = TObjectType.getObjectType(Utilities.GetBacnetObjectTypeId(item.objectProperty.type));
                                                    item.otherControllerDetail.tObjectType = objectType;
                                                }
                                                // int.Parse throws on a non-numeric object id. The
                                                // inner catch logs it and moves on, so one bad
                                                // object does not stop the rest.
                                                TrendObject tobject = await trendClient.GetTrendObjectProperties(item.otherControllerDetail.trendDevice, viewVCNCTrendPort.trendDevice, item.otherControllerDetail.tObjectType, int.Parse(item.objectProperty.objectId));
                                                trendOnUI.BindTrendDeviceObjectPropertiesInTreeViewData(item, tobject);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + "Did not get properties from controller.", FixStrings.LOG_IN_FILE_AND_WINDOW);
                                        }
                                    }
                                }
                                // The grid is cleared so it does not keep showing values from
                                // before the refresh.
                                ItemsPropertiesGrid.SelectedObject = null;
                            }
                            // The busy indicator is closed here on success. The outer catch closes
                            // it on failure.
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                        else
                        {
                            EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + FixStrings.SELECT_VCNCS_PORT, FixStrings.LOG_IN_FILE_AND_WINDOW);
                        }
                    }
                }
                else
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), "Please start Trend client.", MessageBoxButton.OK, MessageBoxImage.Information, this);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + "Please start Trend client.");
                }
            }
            catch (Exception ex)
            {
                // Closing the indicator here keeps the window usable after a failed scan.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }

        /// <summary>
        /// This method remove trend device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MuiRemoveTrendDevice_click(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            // The selection is captured before removal so the properties grid can be cleared if
            // the deleted device was the one shown.
            TreeViewData itemSelected = TreeViewBACnet.SelectedItem as TreeViewData;

            if (CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.AreYouSureYouWantToDeleteThisDeviceString, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
            {
                if (treeViewData != null && treeViewData.parentNode != null && treeViewData.parentNode.childNodes.Count > 0)
                {
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + "Device Deleting : " + treeViewData.headerName + "/" + treeViewData.id, FixStrings.LOG_IN_FILE_AND_WINDOW);
                    // The key is the LAN number followed by the node number as text. For example,
                    // LAN "12" and node 5 give "125".
                    trendOnUI.RemoveDeviceFromDictionary(treeViewData.parentNode.property.lanNumber + "_" + treeViewData.otherControllerDetail.nodeNumber.ToString());

                    //save delete item for mapping
                    DeletedItemFromMapping.AddDeletedItem(treeViewData.id, string.Empty, string.Empty, DeleteMappingItem.TREND_DEVICE);

                    //remove IO module while delete parent device (wired and wireless device)
                    if (treeViewData.childNodes.Count > 0)
                    {
                        // The loop works on a copy because removing from childNodes while
                        // enumerating it would throw InvalidOperationException.
                        List<TreeViewData> treeViewDataCopyCollection = treeViewData.childNodes.ToList();
                        foreach (TreeViewData item in treeViewDataCopyCollection)
                        {
                            // Only children of these two types get their own dictionary removal
                            // and deletion record. Any other children stay attached to the device
                            // node and leave the tree with it.
                            if (item.property.type == 993 || item.property.type == 994)
                            {
                                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + "Device Deleting : " + item.headerName + "/" + item.id, FixStrings.LOG_IN_FILE_AND_WINDOW);
                                trendOnUI.RemoveDeviceFromDictionary(item.parentNode.property.lanNumber + "_" + item.otherControllerDetail.nodeNumber.ToString());
                                DeletedItemFromMapping.AddDeletedItem(item.id, string.Empty, string.Empty, DeleteMappingItem.TREND_DEVICE);
                                treeViewData.childNodes.Remove(item);
                            }
                        }
                    }
                    // The parent is removed only after its child modules have been handled.
                    treeViewData.parentNode.childNodes.Remove(treeViewData);
                }
                // The counts are rechecked after any confirmed delete, even when the node had no
                // parent and nothing was removed.
                NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMelvobexDeviceTree);
                NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMivonoDeviceTree);

                if (itemSelected != null)
                {
                    if (treeViewData.id == itemSelected.id)
                    {
                        UIControllerOption.NullItemsPropertiesGrid(this); // set in empty of items properties grid
                    }
                }

                //update items index number after delete selected device
                DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                BacnetDeviceWaterMark();
            }
        }

        /// <summary>
        /// This method will scan Trend object's in Trend device.
        /// Right click on device and select "Object Scan" option
        /// 1;0;1-1
        /// 1;0;1-1-1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MuiTrendObjectValueScan_click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage(string.Empty);
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;

            try
            {
                if (tTransport != null)
                {
                    //check selected VCNC's port not null 
                    if (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice != null)
                    {
                   
                        // Unlike refresh, this scan asks for no confirmation before contacting the
                        // controller.
                        SetBusyIndicatorMessage("Scanning Trend object(s)...");
                        busyIndicators.IsBusy = true;

                        treeViewData.otherControllerDetail.trendDevice = Utilities.CreateTrendDevice(treeViewData);

                        // this is the method of install and bind TrendDeviceObjects                                                                 
                        object objectList = await trendClient.GetObjectFromDevice(treeViewData.otherControllerDetail.trendDevice, viewVCNCTrendPort.trendDevice);
                        List<TrendObjectModel> trendObjectModel = trendOnUI.TrendDeviceObject(objectList, treeViewData.otherControllerDetail.trendDevice, viewVCNCTrendPort);
                        trendOnUI.BindTrendDeviceObjectTypeInTreeViewData(treeViewData, trendObjectModel);

                        // A result whose text is exactly two characters long after trimming spaces
                        // is treated as an empty object list. The result has already been bound
                        // above, so an empty list still reaches the tree.
                        if (objectList == null || (objectList != null && objectList.ToString().Trim(" ".ToCharArray()).Length == 2))
                        {
                            EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.TREND_OBJECT_EMPTY, FixStrings.LOG_IN_FILE_AND_WINDOW);
                        }

                        // The mapping is marked unsaved only when some tree holds devices and a
                        // site is open.
                        if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                        {
                            IsSave = false;
                            BindMappingStatusImage(MappingSave.UNSAVED);
                        }
                        // check and count network controller's object
                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                        //update items index number after add new item
                        DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    }
                    else
                    {
                        EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + FixStrings.SELECT_VCNCS_PORT, FixStrings.LOG_IN_FILE_AND_WINDOW);
                    }
                }
                else
                {
                    CustomMessageBox.Show("Information", "Please start Trend client.", MessageBoxButton.OK, MessageBoxImage.Information, this);
                    EtLogs.WriteLine("Information : Please start Trend client.");
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
            //End Trend scan methods
        }

        /// <summary>
        /// This method will check and save previous mapping while user wants to finder and scan in previous window 
        /// </summary>
        private async Task<MappingResponse> PreviousMappingSave()
        {
            MappingResponse mappingResponse = new MappingResponse();
            // The user is asked only when a tree holds devices, a site is open and the mapping is
            // not saved. Otherwise the default response is returned untouched.
            if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0 && IsSave == false)
            {
                string message = UserMessages.DoYouWantToSaveTheMappingOrNoString;
                MessageBoxResult BoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNoCancel, MessageBoxImage.Information, this);
                if (BoxResult == MessageBoxResult.Yes)
                {
                    // The token is prepared before the save so the busy indicator's cancel and
                    // abort buttons have something to act on.
                    InitializedCancellationToken();
                    SaveMappingConfirmationView iViewS = new SaveMappingConfirmationView(FixStrings.SaveMappingString, DynamicMessage.DoYouWantToSaveTheChangesToNot(title));
                    iViewS.Owner = Window.GetWindow(this);
                    iViewS = (SaveMappingConfirmationView)Utilities.SetWindowSizeProperties(iViewS, (FrameworkElement)Content, 550, 235, false, false);
                    iViewS.Activate();
                    iViewS.ShowDialog();

                    // The dialog reports the user's choice through its Tag.
                    SaveMapping saveMapping = iViewS.Tag as SaveMapping;
                    // With no internet connection, nothing is saved and the default response is
                    // returned.
                    if (saveMapping.saveFor == MappingConfirmation.SaveToServerInternetIssue.ToString())
                    {
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.InternetConnectionNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        return mappingResponse;
                    }
                    else if (saveMapping.saveFor == MappingConfirmation.SaveToServer.ToString() || saveMapping.saveFor == MappingConfirmation.SaveToLocal.ToString())
                    {
                        busyIndicators.IsBusy = true;

                        mappingResponse = await DeviceMapping.SaveMappingAfterWindowClosing(saveMapping,
                            bacnet_client, cancellationToken, this);
                        // The indicator is closed as soon as the save returns, whatever status
                        // comes back.
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);

                        // Status 1 or -1 clears the save indicator, 3 means the template is not
                        // frozen, and 0 shows the server's message. Any other status falls through
                        // with no message. The No answer below also yields -1 and Cancel yields 2,
                        // so callers cannot tell a declined save from a -1 save result.
                        if (mappingResponse.status == 1 || mappingResponse.status == -1)
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            MappingSaveIndicator.SaveIndicatorNone();
                        }
                        else if (mappingResponse.status == 3)//template is not freezed
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            string errorMessage = UserMessages.TemplateCotnainerShouldBeFreezeString;
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), errorMessage, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            EtLogs.WriteLine(MessageBoxType.Information.ToString() + errorMessage);
                        }
                        else if (mappingResponse.status == 0)
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), mappingResponse.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            EtLogs.WriteLine(MessageBoxType.Information.ToString() + mappingResponse.message);
                        }
                    }
                }
                else if (BoxResult == MessageBoxResult.No)
                {
                    //No
                    mappingResponse.status = -1;
                }
                else if (BoxResult == MessageBoxResult.Cancel)
                {
                    //cancel
                    mappingResponse.status = 2;
                }
            }
            return mappingResponse;
        }

        /// <summary>
        /// This method will check Find and Scan test time called and has a option for polite close Find and Scan
        /// </summary>
        private async Task<FunctionStatusResponse> PreviousFindAndScanTimeClose(string title = "")
        {
            SetBusyIndicatorMessage(string.Empty); 
            // A null or empty title falls back to the open-site title.
            FunctionStatusResponse functionStatusResponse = FindAndScanMapping.ScanTimeLogoutValidation(!string.IsNullOrEmpty(title) ? title : FixStrings.OpenSiteString,this);
            MessageBoxResult boxResult = MessageBoxResult.None;

            // The user is asked only while a scan is in progress. Otherwise the validation
            // response is returned as it is.
            if (functionStatusResponse.status == ScanTimeStatus.INPROGRESS.ToString())
            {
                boxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, functionStatusResponse.message, MessageBoxButton.YesNo, MessageBoxImage.Information, this);
                // If the user answers No, the response still carries the in-progress status.
                if (boxResult == MessageBoxResult.Yes)
                {
                    //if user select yes then send logout signal Find Scan If Find Scan Mapping is not save in server do process 
                    InitializedCancellationToken();
                    SetBusyIndicatorMessage(FixStrings.SET_FIND_AND_SACN_SCAN);
                    busyIndicators.IsBusy = true;
                    //it will execute while Find And Scan method is not return 0 or 4
                    functionStatusResponse = await FindAndScanMapping.WaitForFindAndScanMapping(functionStatusResponse, this);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
            }
            return functionStatusResponse;
        }

        /// <summary>
        /// This method will update the BACnet Device Scan time after scan complete the method will show response in window.
        /// Melvobex.exe will process in background with the help of this method
        /// </summary> 
        /// <param name="ipData">It contains updated/changed ipdata to update scan time</param>
        public void GetStatusOfScanDevices(IpToolPhysicalDevice ipData)
        {
            // The lock is held only while the task is queued. The polling loop itself runs after
            // the lock is released.
            lock (locker)
            {
                _ = Task.Run(async () =>
                {
                    // The loop keeps polling while the device is in the scanning state. It ends on
                    // a break or once the state is set to SCANNED.
                    while (ipData.isScanningDevice == 1)
                    {
                        DeviceTestAndFindScanTime deviceTestAndFindScanTime = new DeviceTestAndFindScanTime();
                        FunctionStatusResponse functionStatusResponse = await DeviceTestAndFindScanTime.TestAndScanTimeStatus(ipData);
                        // The status comes back as text, so the enum is compared by its numeric
                        // value written as a string.
                        if (functionStatusResponse.status == Convert.ToInt32(DeviceScanStatus.SCAN_COMPLETE).ToString())
                        {
                            int scanTime = await melvobexDeviceMappingLayer.UpdateDeviceScanTime(ipData.userName, ipData.scannedTime);
                            if (scanTime > 0)
                            {
                                EtLogs.WriteLine(MessageBoxType.Information.ToString() + BusyIndicatorMessageAndActionListeners.ScanTimeUpdatedSuccessfullyInDeviceString);
                            }
                            else
                            {
                                EtLogs.WriteLine(MessageBoxType.Information.ToString() + BusyIndicatorMessageAndActionListeners.ScanTimeNotUpdatedSuccessfullyInDeviceString);
                            }
                            ipData.melvobexDeviceName = string.Empty;
                            ipData.isScanningDevice = (int)DeviceScanStatus.SCANNED;
                            break;
                        }
                        else if (functionStatusResponse.status == Convert.ToInt32(DeviceScanStatus.TIMEOUT).ToString())
                        {
                            // The answer blocks this pool thread until the user closes the box. If
                            // the user answers No, polling goes on and the question comes back on
                            // a later timeout.
                            MessageBoxResult messageBoxResult = ShowScanMessageInWindow(functionStatusResponse.message, ipData);
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                // This is set before the close request, so the while check sees
                                // the new state on its next pass whether or not the close
                                // completes.
                                ipData.isScanningDevice = (int)DeviceScanStatus.SCANNED;
                                FunctionStatusResponse functionStatusResponseClose = await DeviceTestAndFindScanTime.TestAndScanTimeClose(ipData);
                                if (functionStatusResponseClose.status == Convert.ToInt32(DeviceScanStatus.SCAN_COMPLETE).ToString())
                                {
                                    int scanTime = await melvobexDeviceMappingLayer.UpdateDeviceScanTime(ipData.userName, ipData.scannedTime);
                                    if (scanTime > 0)
                                    {
                                        EtLogs.WriteLine(MessageBoxType.Information.ToString() + BusyIndicatorMessageAndActionListeners.ScanTimeUpdatedSuccessfullyInDeviceString);
                                    }
                                    else
                                    {
                                        EtLogs.WriteLine(MessageBoxType.Information.ToString() + BusyIndicatorMessageAndActionListeners.ScanTimeNotUpdatedSuccessfullyInDeviceString);
                                    }
                                    ipData.melvobexDeviceName = string.Empty;
                                    break;
                                }
                                else
                                {
                                    EtLogs.WriteLine(BusyIndicatorMessageAndActionListeners.TestFindScanTimeProccessConcelledString, ScanTimeStatus.CANCELLED.ToString());
                                }
                            }
                        }
                        // The loop waits 10 seconds between status polls. Thread.Sleep holds the
                        // pool thread for that time.
                        Thread.Sleep(10000);
                    }
                });
            }
        }

        /// <summary>
        /// This method will show Find and Scan message for use while Scnainll.exe process in background
        /// </summary>
        /// <param name="message">Message to show in scan message box</param>
        /// <param name="ipData">It contains updated/changed ipdata to for close device polite test and find</param>
        public MessageBoxResult ShowScanMessageInWindow(string message, IpToolPhysicalDevice ipData)
        {
            //this method will ask for close Melvobex Find Scan 
            MessageBoxResult boxResult = MessageBoxResult.No;
            // Invoke is synchronous, so boxResult holds the user's answer when this returns. The
            // box must be created on the UI thread because callers such as the polling loop run on
            // a pool thread.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                boxResult = CustomMessageBox.Show(MessageBoxType.Information.ToString(), message.ToString() + FixStrings.SET_YOU_WANT_CLOSE_FIND_SCAN_TIME, MessageBoxButton.YesNo, MessageBoxImage.Information, this);
            }));
            return boxResult;
        }

        /// <summary>
        /// Called when the cancel button is pressed on the busy indicator. Cancels the corresponding task.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnCancelProcess_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no cancellable task has set up a token source.
            if (cancellationTokenSource != null)
            {
                SetBusyIndicatorOnlyMessage(FixStrings.SET_TASK_CANCELED, showCancelButton: false, showAbortButton: true);
                // The flag is set before Cancel() because callbacks registered on the token run
                // inside Cancel() itself, and they must already see which button was pressed. Here
                // 1 means cancel; the abort button sets 2.
                AbortableTask.SET_ABORT_CANCEL_ACTION = 1;
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Called when the abort button is pressed on the busy indicator. Aborts the corresponding task.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnAbortProcess_Click(object sender, RoutedEventArgs e)
        {
            if (cancellationTokenSource != null)
            {
                SetBusyIndicatorOnlyMessage(FixStrings.SET_TASK_CANCELED, showCancelButton: true, showAbortButton: false);
                // Abort uses the same token as cancel and differs only in this flag value, 2, and
                // in the busy indicator's layout. The flag must be set before Cancel() for the
                // same reason as in the cancel handler.
                AbortableTask.SET_ABORT_CANCEL_ACTION = 2;
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// This method will call when user change anchorable of BACnetTreeView in anchorablepane, 
        /// while user select same item's contain in two anchorable(like in bacnet device treeview and melvobex group view),
        /// then it will call change treeview state of all treeviews(like whichever item selected will focused and others will lost focused)
        /// This method will also call to get melvobex object's properties
        /// </summary>
        private void LayoutAnchorableBACnet_IsActiveChanged(object sender, EventArgs e)
        {
            try
            {
                // Activation is ignored while a task runs so that switching panes does not start
                // property reads in the middle of it.
                if (busyIndicators.IsBusy == false)
                {
                    var anchorable = sender as LayoutAnchorable;
                    if (anchorable.IsActive)
                    {
                        TreeViewData selectedItem = TreeViewBACnet.SelectedItem as TreeViewData;
                        if (selectedItem != null)
                        {
                            // The selection state in the Melvobex tree is updated so only the item
                            // in the active pane looks selected.
                            ChangeSelectedMelvobexTreeViewItemState(TreeViewMelvobexCategoryView, lastSeletetedItem, selectedSentinlItemsForMove);
                            MelvobexTreeViewProcess.GetBacnetObjectProperties(selectedItem, bACnetClientProcess, this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Set box background color which button is click is node (tree) or table (list view type) view
        /// </summary>
        private void BtnMelvobexCategoryView_click(object sender, RoutedEventArgs e)
        {
            LayoutAnchorableMelvobexCategoryView.Title = FixStrings.MELVOBEX_CATEGORY_VIEW_STRING;
            DeviceMelvobexPanelView = (int)PanelChange.MelvobexDeviceCategoryView;
            // The blue colour marks the active view button and the grey marks the other. The group
            // view handler swaps them.
            BtnMelvobexCategory.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF27B2E6");
            BtnMelvobexGroup.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#878a91");
            MelvobexTreeViewProcess.ChangeMelvobexDeviceCategoryView(observableCollectionMelvobexDeviceTree);
        }

        /// <summary>
        /// Set box background color which button is click is node (tree) or table/ grid (list view type) view
        /// </summary>
        private void BtnMelvobexGroupView_click(object sender, RoutedEventArgs e)
        {
            LayoutAnchorableMelvobexCategoryView.Title = FixStrings.MELVOBEX_GROUP_VIEW_STRING;
            DeviceMelvobexPanelView = (int)PanelChange.MelvobexDeviceGroupView;
            BtnMelvobexCategory.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#878a91");
            BtnMelvobexGroup.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF27B2E6");
            MelvobexTreeViewProcess.ChangeMelvobexDeviceGroupView(observableCollectionMelvobexDeviceTree);
        }

        /// <summary>
        /// This method will call when user change anchorable of SetinllCategoryView in anchorablepane, 
        /// while user select same item's contain in two anchorable(like in bacnet device treeview and melvobex group view),
        /// then it will call change treeview state of all treeviews(like whichever item selected will focused and others will lost focused)
        /// This method will also  display the properties of selected item i.e. get BACnet Melvobex properties
        /// </summary>
        private void LayoutAnchorableMelvobexCategoryView_IsActiveChanged(object sender, EventArgs e)
        {
            try
            {
                if (busyIndicators.IsBusy == false)
                {
                    // The context menu reference is reset on each activation.
                    cMenu = null;
                    var anchorable = sender as LayoutAnchorable;
                    if (anchorable.IsActive)
                    {
                        // This records which device tree later actions apply to.
                        deviceActionOn = (int)BACnetDevice.MELVOBEX_DEVICE;
                        TreeViewData selectedItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                        if (selectedItem != null)
                        {
                            // The BACnet tree's selection state is updated so only the item in the
                            // active pane looks selected.
                            BACnetTreeProcess.ChangeSelectedTreeViewItemState(selectedScannedBacnetDeviceItemsForMove, TreeViewBACnet.SelectedItem);
                            GetMelvobexItemProperties(selectedItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Set box background color which button is click is node (tree) or table/grid (list view type) view
        /// </summary>
        private void BtnMivonoCategoryView_click(object sender, RoutedEventArgs e)
        {
            LayoutAnchorableMivonoCategoryView.Title = FixStrings.MIVONO_CATEGORY_VIEW_STRING;
            DeviceMivonoPanelView = (int)PanelChange.MivonoDeviceCategoryView;
            // These are the same active and inactive colours used for the Melvobex view buttons.
            BtnMivonoCategory.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF27B2E6");
            BtnMivonoGroup.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#878a91");
            txtMivonoView.Text = BusyIndicatorMessageAndActionListeners.MivonoCategoryView;
            MelvobexTreeViewProcess.ChangeMivonoDeviceCategoryView(observableCollectionMivonoDeviceTree);
        }

        /// <summary>
        /// Set box background color which button is click is node (tree) or table/grid (list view type) view
        /// </summary>
        private void BtnMivonoGroupView_click(object sender, RoutedEventArgs e)
        {
            LayoutAnchorableMivonoCategoryView.Title = FixStrings.MIVONO_GROUP_VIEW_STRING;
            DeviceMivonoPanelView = (int)PanelChange.MivonoDeviceGroupView;
            BtnMivonoCategory.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#878a91");
            BtnMivonoGroup.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF27B2E6");
            txtMivonoView.Text = BusyIndicatorMessageAndActionListeners.MivonoGroupView;
            MelvobexTreeViewProcess.ChangeMivonoDeviceGroupView(observableCollectionMivonoDeviceTree);
        }

        /// <summary>
        /// This method will call when user change anchorable of SetinllCategoryView in anchorablepane, 
        /// while user select same item's contain in two anchorable(like in bacnet device treeview and melvobex group view),
        /// then it will call change treeview state of all treeviews(like whichever item selected will focused and others will lost focused)
        /// This method will also  display the properties of selected item i.e. get BACnet Mivono properties
        /// </summary>
        private void LayoutAnchorableMivonoCategoryView_IsActiveChanged(object sender, EventArgs e)
        {
            try
            {
                if (busyIndicators.IsBusy == false)
                {
                    cMenu = null;
                    var anchorable = sender as LayoutAnchorable;
                    if (anchorable.IsActive)
                    {
                        // Mivono devices record their own tree here but share the Melvobex property
                        // reader below.
                        deviceActionOn = (int)BACnetDevice.MIVONO_DEVICE;
                        TreeViewData selectedItem = TreeViewMivonoCategoryView.SelectedItem as TreeViewData;
                        if (selectedItem != null)
                        {
                            BACnetTreeProcess.ChangeSelectedTreeViewItemState(selectedScannedBacnetDeviceItemsForMove, TreeViewBACnet.SelectedItem);
                            GetMelvobexItemProperties(selectedItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method helps to focus items properties anchorable
        /// </summary>
        private void LayoutAnchorablePropertiesGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Activate method will focused anchorable
            Activate();
        }
    }
}
