/*
 * Sweeps a range of IPv4 addresses for hosts, merges each new host into an observable device list
 * bound to the DgDevices grid, and lets the user log in to a selected device and send it JSON
 * commands over a socket: get information, start or stop its service, reset it, and start a
 * scan-time run. Every command handler reads DgDevices.SelectedItem (or a row button's
 * DataContext), builds a command carrying the row's deviceToken, sends it through
 * Utilities.SocketConnectAndDispose and deserializes the reply. Replies update the row, the local
 * database through IpDeviceLayer, and the enabled and visible state of the toolbar buttons. When a
 * reply reports a nonzero tokenStatus, the handler opens the login dialog through LoginCommand
 * and, for most commands, repeats itself. When the window closes, devices with a scan still in
 * progress are handed back to the owning EngineeringToolView.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using static engineeringTool.Entities.TestAndScanMapping;
using engineeringTool.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    public partial class IpToolView : CustomWindow
    {
        /// <summary>
        /// Master list of every device found by the current sweep or restored from the owning view.
        /// Filtering builds tempDeviceList from it, and on close it is passed to
        /// GetScanningProgressDevices so the owner keeps the rows that are still scanning.
        /// </summary>
        public ObservableCollection<IpToolPhysicalDevice> scannedDevicesList = new ObservableCollection<IpToolPhysicalDevice>();
        /// <summary>
        /// Snapshot of the scanning-in-progress devices, taken at the start of a reload before the
        /// master list is cleared. Each newly found host is passed through UpdateScanDevices
        /// together with this snapshot before it is added to the grid.
        /// </summary>
        private ObservableCollection<IpToolPhysicalDevice> devicesLists = new ObservableCollection<IpToolPhysicalDevice>();
        private EngineeringToolView etToolView;
        /// <summary>
        /// Keys of the form "IP_mac" for hosts already turned into rows during the current sweep.
        /// Because the scanner hands over its whole result list on each callback, this set keeps a
        /// host from being added twice. StartScanning clears it.
        /// </summary>
        private Dictionary<string, string> device = new Dictionary<string, string>();
        /// <summary>
        /// Sockets returned by the login dialog, keyed by MAC address. A second login for the same
        /// MAC replaces the earlier socket.
        /// </summary>
        private Dictionary<string, Socket> connectedSocket = new Dictionary<string, Socket>();
        /// <summary>
        /// The collection currently bound to the grid. It is the same instance as
        /// scannedDevicesList, except after SearchIpTool, which replaces it with a filtered copy
        /// holding the same device objects.
        /// </summary>
        private ObservableCollection<IpToolPhysicalDevice> tempDeviceList;
        private NetworkScanner Scanner;
        /// <summary>
        /// Size of the scanner's result list at the last callback that added rows. New rows are
        /// only processed when the list has grown past this value.
        /// </summary>
        private int LastCount;
        /// <summary>
        /// ipCount is both the number of addresses passed to ScanIPs and the progress count at
        /// which ScannedProgressDevice treats the sweep as finished. timeOut and pingRepeat are
        /// forwarded to ScanIPs unchanged.
        /// </summary>
        private int ipCount = 254;
        private int pingRepeat = 3;
        private int timeOut = 4000;
        public int scanningStatus = 0;
        DeviceTestAndFindScanTime deviceTestAndFindScanTime = new DeviceTestAndFindScanTime();

        /// <summary>
        /// Notes dictionary read from notes.bin in Onload. If reading or parsing fails, it keeps
        /// the empty dictionary created here.
        /// </summary>
        private Dictionary<string, string> notes = new Dictionary<string, string>();

        public IpToolView(EngineeringToolView windows)
        {
           
            InitializeComponent();
            Onload();
            etToolView = windows;
            // GetSavedDevices reads etToolView.scannedIpToolDevices, so etToolView must be
            // assigned on the previous line first. GetSavedDevices and PolicyCheck also touch
            // named controls, so both must run after InitializeComponent.
            GetSavedDevices();
            PolicyCheck();
        }

        private async void BtnReloadDeviceList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The snapshot has to be taken before StartScanning, because StartScanning clears
                // scannedDevicesList, the collection the snapshot is drawn from.
                devicesLists =  await DeviceTestAndFindScanTime.GetScanningProgressDevices(scannedDevicesList);
                StartScanning();
                // GetSystemNetworkGateway can return null. IPAddress.Parse then throws, and the
                // catch below only logs the failure.
                string gate_ip = GetSystemNetworkGateway();
                IPAddress gateway = IPAddress.Parse(gate_ip);
                Scanner = new NetworkScanner();
                // ScanIPs reports progress through ScannedProgressDevice, passing a count and the
                // list of hosts found so far. That callback adds new rows and ends the sweep when
                // the count reaches ipCount.
                Scanner.ScanIPs(gateway, true, ScannedProgressDevice, timeOut, ipCount, pingRepeat);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        private void DataGridSiteList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGridSelection();
        }

        private void BtnViewInformation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Row buttons carry their device as DataContext, so this acts on the clicked row
                // even when a different row is selected. The info dialog is modal and sized 535 by
                // 230 relative to this window's content.
                Button button = sender as Button;
                IpToolPhysicalDevice device = button.DataContext as IpToolPhysicalDevice;
                var szWindow = new DeviceInfoView(device);
                szWindow.Owner = Window.GetWindow(this);
                szWindow = Utilities.SetWindowSizeProperties(szWindow, (FrameworkElement)this.Content, 535, 230, false, false) as DeviceInfoView;
                szWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }

        }

        private void BtnLoginDevice_Click(object sender, RoutedEventArgs e)
        {           
            // Uses the clicked row's device. LoginCommand itself checks connectivity and handles
            // the dialog result.
            Button button = sender as Button;
            IpToolPhysicalDevice device = button.DataContext as IpToolPhysicalDevice;
            LoginCommand(device);
        }

        private async void BtnLogoutDevice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button _loginButton = sender as Button;
                IpToolPhysicalDevice _rowData = _loginButton.DataContext as IpToolPhysicalDevice;
                // Logout is offered only for verified rows. For an unverified row the click does
                // nothing.
                if (_rowData.hasVerified == 1)
                {
                    string progressMessage = BusyIndicatorMessageAndActionListeners.ScanningIsInprogressString;
                    string message = " " + UserMessages.AreYouSureYouWantLogoutString;
                    // A row that is still scanning gets the scanning-in-progress text prepended,
                    // so the user is warned that logging out also ends the scan.
                    if (_rowData.isScanningDevice == 1)
                    {message = progressMessage + message;}
                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                    {
                        if (_rowData.isScanningDevice == 1)
                        {
                            busyIndicator.IsBusy = true;
                           // The scan is closed on the device before the local state is cleared.
                           // The busy overlay covers the await.
                           FunctionStatusResponse closeScanDevice =  await DeviceTestAndFindScanTime.TestAndScanTimeClose(_rowData);
                            // The close result status is compared as the string "2". Only that
                            // value clears the scan name, counters and progress; any other status
                            // leaves them for the unconditional reset below.
                            if(closeScanDevice.status == 2.ToString())
                            {
                                _rowData.melvobexDeviceName = string.Empty;
                                _rowData.isScanningDevice = 0;
                                _rowData.progressBarMaxValue = 0;
                                _rowData.progress = 0;
                                _rowData.objectCount = string.Empty;
                            }
                            busyIndicator.IsBusy = false;
                        }
                       
                        // These fields are cleared on every confirmed logout, scanning or not. For
                        // example, a closed scan first sets progressBarMaxValue to 0, and this
                        // block then sets it to 100.
                        _rowData.isScanningDevice = 0;
                        _rowData.hasVerified = 0;
                        _rowData.deviceToken = string.Empty;
                        _rowData.scannedTime = string.Empty;
                        _rowData.progress = 0;
                        _rowData.progressBarMaxValue = 100;
                        _rowData.objectCount = string.Empty;
                        _rowData.applicationType = string.Empty;                      
                        // Mode 2 disables every command button, and the empty applicationType
                        // hides the scan-time button.
                        GetInformationCommandProcess(2, _rowData);
                    }
                }

            }
            catch (Exception ex)
            {
                busyIndicator.IsBusy = false;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        private void BtnGetInfo_Click(object sender, RoutedEventArgs e)
        {
            // The connectivity check comes first; without a connection only the information
            // message is shown. GetInformationCommandProcess reads the selected row itself.
            if (Utilities.CheckInternetConnectivity())
            {
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                GetInformationCommandProcess();
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        private void BtnBaseurl_Click(object sender, RoutedEventArgs e)
        {
            
            if (Utilities.CheckInternetConnectivity())
            {
                try
                {
                    // Does nothing when no row is selected. The dialog receives this window so it
                    // can work with it while open.
                    IpToolPhysicalDevice ipToolDevice = DgDevices.SelectedItem as IpToolPhysicalDevice;
                    if (ipToolDevice != null)
                    {
                        string ipAddress = ipToolDevice.ipAddress;
                        var szWindow = new SetDeviceBaseUrlView(ipToolDevice, this);
                        szWindow.Owner = Window.GetWindow(this);
                        szWindow = Utilities.SetWindowSizeProperties(szWindow, (FrameworkElement)this.Content, 550, 170, false, false) as SetDeviceBaseUrlView;
                        szWindow.ShowDialog();
                        // On OK, the dialog's Tag carries the new edge and login URLs, which are
                        // copied onto the row. isBaseUrl is set to 1 so the row records that URLs
                        // are known.
                        if (szWindow.DialogResult == true)
                        {
                            IpToolWindowResponse windowResponse = szWindow.Tag as IpToolWindowResponse;
                            ipToolDevice.baseUrlForEdge = windowResponse.edgeUrl;
                            ipToolDevice.baseUrlForLogin = windowResponse.loginUrl;
                            ipToolDevice.isBaseUrl = 1;
                        }
                        else
                        {
                            IpToolWindowResponse windowResponse = szWindow.Tag as IpToolWindowResponse;
                            if (windowResponse != null)
                            {
                                // A nonzero tokenStatus on a non-OK close means the device
                                // rejected the token. After the login dialog, the button raises
                                // its own click again, which repeats the connectivity check and
                                // reopens the base-URL dialog.
                                if (windowResponse.tokenStatus != 0)
                                {
                                    LoginCommand(ipToolDevice);
                                    btnBaseurl.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                }
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        private void BtnDeviceChangePassword_Click(object sender, RoutedEventArgs e)
        {
            
            if (Utilities.CheckInternetConnectivity())
            {
                try
                {
                    IpToolPhysicalDevice ipToolDevice = DgDevices.SelectedItem as IpToolPhysicalDevice;
                    if (ipToolDevice != null)
                    {
                        string ipAddress = ipToolDevice.ipAddress;
                        // Follows the same dialog and relogin pattern as the base-URL button. The
                        // dialog is sized 540 by 220.
                        var szWindow = new ChangeDeviceCredentialView(ipToolDevice, this);
                        szWindow.Owner = Window.GetWindow(this);
                        szWindow = Utilities.SetWindowSizeProperties(szWindow, (FrameworkElement)this.Content, 540, 220, false, false) as ChangeDeviceCredentialView;
                        szWindow.ShowDialog();
                        if (szWindow.DialogResult == true)
                        {
                            IpToolWindowResponse windowResponse = szWindow.Tag as IpToolWindowResponse;
                        }
                        else
                        {
                            IpToolWindowResponse windowResponse = szWindow.Tag as IpToolWindowResponse;
                            if (windowResponse != null)
                            {
                                // A nonzero tokenStatus leads to the login dialog, after which the
                                // change-password button raises its own click to reopen the
                                // dialog.
                                if (windowResponse.tokenStatus != 0)
                                {
                                    LoginCommand(ipToolDevice);
                                    btnDeviceChangePassword.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                }
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        private async void BtnResetDevice_Click(object sender, RoutedEventArgs e)
        {
            
            if(Utilities.CheckInternetConnectivity())
            { 
                try
                {
                    // The confirmation text gains the scanning-in-progress prefix when the row is
                    // scanning, so the user knows a reset also affects the running scan.
                    IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                    string progressMessage = BusyIndicatorMessageAndActionListeners.ScanningIsInprogressString;
                    string message = UserMessages.AreYouSureYouWantResetString;
                    if (rowData.isScanningDevice == 1)
                    { message = progressMessage + message; }
                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                    {
                        if (rowData != null)
                        {
                            busyIndicator.IsBusy = true;
                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                            // The reset command embeds the row's current deviceToken. The
                            // serialized JSON is logged before sending.
                            string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareResetTime(PhysicalDeviceCommand.CommandReset, rowData.deviceToken));
                            EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.ResetDeviceDataString + deviceCommand);
                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                            // Status 1 means the socket exchange succeeded and message holds the
                            // raw reply. Any other status, or an empty reply, is reported as no
                            // response from the device.
                            SocketCommandRequestResponse socketCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress, rowData.portNo, deviceCommand);
                             if (socketCommandRequestResponse.status == 1)
                             {                        
                                  if (socketCommandRequestResponse.message.Length > 0)
                                  {
                                      CommanResponseRootObject commanResponseRootObject = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketCommandRequestResponse.message);
                                      // The response part of the reply is passed through
                                      // SocketOnlyResponseValidate before its fields are read.
                                      commanResponseRootObject.response = Utilities.SocketOnlyResponseValidate(commanResponseRootObject.response);
                                      EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.ResetDeviceDataResponseString + socketCommandRequestResponse.message);
                                        // commandStatus 1 means the device accepted the reset. The
                                        // busy overlay is dropped before DeviceReset clears the
                                        // row, the database records and the tree entries. No
                                        // socket is passed, so nothing is closed there.
                                        if (commanResponseRootObject.commandStatus == 1)
                                        {
                                            busyIndicator.IsBusy = false;
                                            DeviceReset(rowData, null);
                                        }
                                        else
                                        {
                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, commanResponseRootObject.response.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                            if (commanResponseRootObject.response != null)
                                            {
                                                // A nonzero tokenStatus leads to the login dialog,
                                                // after which btnReset raises its own click. That
                                                // repeats the connectivity check and asks for
                                                // confirmation again.
                                                if (commanResponseRootObject.response.tokenStatus != 0)
                                                {
                                                    LoginCommand(rowData);
                                                    btnReset.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                                } 
                                            }                                         
                                         }
                                   }
                                   else
                                   {
                                       busyIndicator.IsBusy = false;
                                       CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NoResponeFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information,this);
                                   }
                             }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NoResponeFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    busyIndicator.IsBusy = false;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                }
            }
            else
            {
                // With no connection the busy flag is cleared anyway, then the network message is
                // shown.
                busyIndicator.IsBusy = false;
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information,this);
            }       
        }

        private void BtnStartDevice_Click(object sender, RoutedEventArgs e)
        {
            if (Utilities.CheckInternetConnectivity())
            {
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                // StartServiceCommandProcess reads the selected row and asks for confirmation
                // itself.
                StartServiceCommandProcess();
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        private void BtnStopDevice_Click(object sender, RoutedEventArgs e)
        {
            if (Utilities.CheckInternetConnectivity())
            {
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                // StopServiceCommandProcess reads the selected row and asks for confirmation
                // itself.
                StopServiceCommandProcess();
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        private async void BtnScanTime_Click(object sender, RoutedEventArgs e)
        {

            if (Utilities.CheckInternetConnectivity())
            {                
                // A scan-time run starts only after all of these checks pass: connectivity, a Yes
                // answer, a selected row, no scan already running on that row, a stored device
                // record, and a non-empty site id. Each failed check shows its own message.
                string message = UserMessages.AreYouSureYouWantFindScanTimeString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                {
                    IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                 
                    if (rowData != null)
                    {
                        if (rowData.isScanningDevice != 1)
                        {
                            // The stored Melvobex device record is looked up by the row's
                            // userName. A null table and an empty table both lead to the message
                            // asking the user to set credentials.
                            DataTable dtSetUsernameAndPassword = MelvobexDeviceLayer.GetMelvobexDeviceBySiteIdAndDeviceId(rowData.userName);
                            if (dtSetUsernameAndPassword != null)
                            {
                                if (dtSetUsernameAndPassword.Rows.Count > 0)
                                {
                                    if (UserDetail.GetSiteId() != string.Empty)
                                    {
                                        // The mapping is built from the SENTINELLCLIENTID column
                                        // of the first matching record. Any further rows are
                                        // ignored.
                                        ScanTimeRootMapping mappedMelvobexDevice = MelvobexTreeViewProcess.DesignScanTimeMelvobexMapping(dtSetUsernameAndPassword.Rows[0][MelvobexTable.SENTINELLCLIENTID.ToString()].ToString());
                                        FunctionStatusResponse functionResponse =  await DeviceTestAndFindScanTime.TestAndScanDevice(mappedMelvobexDevice, rowData);
                                        // The status is compared as the string "1". On success,
                                        // the owning view is told to track this row's scan, and
                                        // DataGridSelection recomputes the buttons from the row's
                                        // current state.
                                        if(functionResponse.status ==  1.ToString())
                                        {
                                           rowData.melvobexDeviceName = mappedMelvobexDevice.device.deviceName;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, functionResponse.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);
                                            etToolView.GetStatusOfScanDevices(rowData);
                                            DataGridSelection();
                                        }
                                        else
                                        {
                                            rowData.melvobexDeviceName = mappedMelvobexDevice.device.deviceName;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, functionResponse.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);
                                            // Status code 10015 opens the login dialog. Unlike the
                                            // other commands, the scan-time request is not retried
                                            // afterwards.
                                            if (functionResponse.statusCode == 10015)
                                            { LoginCommand(rowData); }                                           
                                        }
                                    }
                                    else
                                    {
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ThereIsNoMappingOpen, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    }
                                }
                                else
                                {
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.PleaseSetTheUserNameAndPassword, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                            }
                            else
                            {
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.PleaseSetTheUserNameAndPassword, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }

                        }
                        else
                        {
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeviceAlreadyInprogressString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.SelectRowFirstString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }
                }
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }

        }
        private async void CustomWindow_Closing(object sender, CancelEventArgs e)
        {
            // The devices still scanning are handed back to the owning view, so they survive this
            // window.
            etToolView.scannedIpToolDevices = await DeviceTestAndFindScanTime.GetScanningProgressDevices(scannedDevicesList);
            // OnClose and FinishScanning run only if a sweep was started in this window, because
            // Scanner is assigned only by the reload button.
            if (Scanner != null)
            {
                Scanner.Cancel();
                OnClose();
                FinishScanning();
            }
        }

        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            IpToolView uc = sender as IpToolView;
            // In the normal state, MinWidth follows the current width, so the window can grow but
            // never shrink back. For example, after resizing from 900 to 1000, MinWidth is 1000
            // and dragging back to 900 is blocked.
            if (uc.WindowState == WindowState.Normal)
            {
                this.MinWidth = uc.Width;
            }
        }

        private async void StartServiceCommandProcess()
        {
            try
            {
                // The overlay is cleared before the confirmation so the message box is not shown
                // under a busy state left by an earlier command.
                busyIndicator.IsBusy = false;
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                if (rowData != null)
                {
                    string message = UserMessages.AreYouSureWantToStartServiceString;
                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                    {
                        busyIndicator.IsBusy = true;
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                        // The start command embeds the row's deviceToken. StartStopPrepareCommands
                        // is also used for stop, with a different command constant.
                        string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.StartStopPrepareCommands(PhysicalDeviceCommand.CommandServiceStart, rowData.deviceToken));
                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingServiceStartDataRequestString + deviceCommand);
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                        SocketCommandRequestResponse socketCommandRequestResponse = new SocketCommandRequestResponse();
                        socketCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress,rowData.portNo, deviceCommand);

                        if (socketCommandRequestResponse.status == 1)
                        {
                            if (socketCommandRequestResponse.message.Length > 0)
                            {
                                CommanResponseRootObject commanResponseRootObject = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketCommandRequestResponse.message);
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingServiceStartDataResponseString + socketCommandRequestResponse.message);
                                commanResponseRootObject.response = Utilities.SocketOnlyResponseValidate(commanResponseRootObject.response);
                                // On success the row is marked as running (service 1, isService
                                // 1). Mode 1 then enables only Get Info and Stop, and the device's
                                // own message is shown.
                                if (commanResponseRootObject.commandStatus == 1)
                                {
                                    rowData.service = 1;
                                    rowData.isService = 1;
                                    GetInformationCommandProcess(1, rowData);
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, commanResponseRootObject.response.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, commanResponseRootObject.response.message.Length > 0 ? commanResponseRootObject.response.message : UserMessages.NoResponeFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    if (commanResponseRootObject.response != null)
                                    {
                                        // A nonzero tokenStatus opens the login dialog and then
                                        // calls this method again, which asks for confirmation
                                        // again. With a zero tokenStatus, codes 10002 or 10015
                                        // only open the login dialog, and 10008 switches the
                                        // buttons to running mode.
                                        if (commanResponseRootObject.response.tokenStatus != 0)
                                        {
                                            LoginCommand(rowData);
                                            StartServiceCommandProcess();
                                        }
                                        else
                                        {
                                            if (commanResponseRootObject.response.statusCode == 10002 || commanResponseRootObject.response.statusCode == 10015)
                                            {
                                                LoginCommand(rowData);
                                            }
                                            else if (commanResponseRootObject.response.statusCode == 10008)
                                            {
                                                GetInformationCommandProcess(1, rowData);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }                      
                    }
                }
            }
            catch (Exception ex)
            {
                busyIndicator.IsBusy = false;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                CustomMessageBox.Show(FixStrings.MessageBoxErrorString, ex.Message.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
        }

        private async void StopServiceCommandProcess()
        {
            try
            {
                busyIndicator.IsBusy = false;
                // Mirrors StartServiceCommandProcess, except that success marks the row as stopped
                // and applies mode 0, which enables configuration, reset and Start.
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                if (rowData != null)
                {
                    string ipAddress = rowData.ipAddress;
                    string message = UserMessages.AreYouSureWantToStopServiceString;
                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                    {
                        busyIndicator.IsBusy = true;
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                        string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.StartStopPrepareCommands(PhysicalDeviceCommand.CommandServiceStop, rowData.deviceToken));
                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingServiceStopDataRequestString + deviceCommand);

                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                        SocketCommandRequestResponse socketCommandRequestResponse = new SocketCommandRequestResponse();
                        socketCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress, rowData.portNo, deviceCommand);
                        if (socketCommandRequestResponse.status == 1)
                        {
                            if (socketCommandRequestResponse.message.Length > 0)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingServiceStopDataResponseString + socketCommandRequestResponse.message);
                                CommanResponseRootObject commanResponseRootObject = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketCommandRequestResponse.message);
                                commanResponseRootObject.response = Utilities.SocketOnlyResponseValidate(commanResponseRootObject.response);
                                if (commanResponseRootObject.commandStatus == 1)
                                {
                                    rowData.service = 0;
                                    rowData.isService = 1;
                                    GetInformationCommandProcess(0, rowData);
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, commanResponseRootObject.response.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, commanResponseRootObject.response.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    if (commanResponseRootObject.response != null)
                                    {
                                        // After a relogin the method calls itself again and
                                        // returns at once, so this call does not also run the
                                        // status-code checks below.
                                        if (commanResponseRootObject.response.tokenStatus != 0)
                                        {
                                            LoginCommand(rowData);
                                            StopServiceCommandProcess();
                                            return;
                                        }
                                        else
                                        {
                                            if (commanResponseRootObject.response.statusCode == 10002 || commanResponseRootObject.response.statusCode == 10015)
                                            {
                                                LoginCommand(rowData);
                                                return;
                                            }

                                            // With a zero tokenStatus, status code 10010 switches
                                            // the buttons to stopped mode.
                                            if (commanResponseRootObject.response.statusCode == 10010)
                                            {
                                                GetInformationCommandProcess(0, rowData);
                                                return;
                                            }
                                        }                                            
                                    }
                                  }
                            }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                busyIndicator.IsBusy = false;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                CustomMessageBox.Show(FixStrings.MessageBoxErrorString, ex.Message.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
            // This line is reached when the method ends without an early return, including after a
            // caught exception.
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// The confirming variant of the get-information command. It shows the busy overlay and
        /// opens DeviceInfoView on success, unlike the silent GetInformationCommand used after
        /// login.
        /// </summary>
        private async void GetInformationCommandProcess()
        {
            try
            { 
                busyIndicator.IsBusy = false;
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                if (rowData != null)
                {
                    string ipAddress = rowData.ipAddress;
                    string message = UserMessages.AreYouSureWantToGetInformationString;
                    if (CustomMessageBox.Show(FixStrings.MessageBoxInformationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                    {
                        busyIndicator.IsBusy = true;
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                        string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(PhysicalDeviceCommand.CommandGetInformation,rowData.deviceToken));
                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingGetInfoRequestString + deviceCommand);
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                        SocketCommandRequestResponse socketCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress,rowData.portNo,deviceCommand);
                        if (socketCommandRequestResponse.status == 1)
                        {
                            if (socketCommandRequestResponse.message.Length > 0)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingGetInfoResponseString + socketCommandRequestResponse.message);

                                // The reply is parsed as GetInformationRootObject. A parse failure
                                // lands in the catch, which shows the same
                                // configuration-application-not-running message as a failed
                                // connection.
                                GetInformationRootObject getInformationRootObject = JsonConvert.DeserializeObject<GetInformationRootObject>(socketCommandRequestResponse.message);
                                if (getInformationRootObject.commandStatus == 1)
                                {
                                    // The raw reply JSON is kept on the row as its configuration,
                                    // and DeviceInfoView reads it from there.
                                    rowData.configurations = socketCommandRequestResponse.message;
                                    rowData.isConfigurations = 1;
                                    // Each link of response, deviceInfo and applicationType may be
                                    // null, and any null gives an empty string. For example, a
                                    // reply with a response but no deviceInfo yields an empty
                                    // applicationType, which later hides the scan-time button.
                                    rowData.applicationType =  getInformationRootObject.response != null ? (getInformationRootObject.response.deviceInfo != null ? getInformationRootObject.response.deviceInfo.applicationType != null? getInformationRootObject.response.deviceInfo.applicationType:string.Empty : string.Empty):string.Empty;
                                    // CommandButtonProcess copies service state, credentials,
                                    // URLs, delay time and mapping onto the row, saves them to the
                                    // database and sets the buttons, all before the dialog opens.
                                    CommandButtonProcess(getInformationRootObject, rowData);
                                    busyIndicator.IsBusy = false;
                                    var szWindow = new DeviceInfoView(rowData);
                                    szWindow.Owner = Window.GetWindow(this);
                                    szWindow = Utilities.SetWindowSizeProperties(szWindow, (FrameworkElement)this.Content, 535, 230, false, false) as DeviceInfoView;
                                    szWindow.ShowDialog();
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    if (getInformationRootObject.response != null)
                                    {
                                        // A nonzero tokenStatus opens the login dialog, then
                                        // btnGetInfo raises its own click. That repeats the
                                        // connectivity check and confirmation, and the return
                                        // skips the final busy reset.
                                        if (getInformationRootObject.response.tokenStatus != 0)
                                        {
                                            LoginCommand(rowData);
                                            btnGetInfo.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                            return;
                                        }
                                        else
                                        {
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DidNotGetAnyInformationFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                        }
                                    }
                                    else
                                    {
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DidNotGetAnyInformationFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    }
                                }
                            }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }                        
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                        busyIndicator.IsBusy = false;
                    }
                }
            }
            catch (Exception)
            {
                busyIndicator.IsBusy = false;
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
        }

        /// <summary>
        /// Silent refresh run after a successful login: no confirmation, no busy overlay and no
        /// dialog. Failures are only logged, except an exception, which also shows a message. It
        /// reads DgDevices.SelectedItem, so it refreshes whichever row is selected at that moment.
        /// </summary>
        private async void GetInformationCommand()
        {
            try
            {
                IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;
                if (rowData != null)
                {
                    string ipAddress = rowData.ipAddress;
                    string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(PhysicalDeviceCommand.CommandGetInformation,rowData.deviceToken));

                    EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingGetInfoRequestString + deviceCommand);

                    SocketCommandRequestResponse socketCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress, rowData.portNo, deviceCommand);

                    if (socketCommandRequestResponse.status == 1)
                    {
                        if (socketCommandRequestResponse.message.Length > 0)
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingGetInfoResponseString + socketCommandRequestResponse.message);
                            GetInformationRootObject getInformationRootObject = JsonConvert.DeserializeObject<GetInformationRootObject>(socketCommandRequestResponse.message);
                            // On commandStatus 1 the same row updates as the confirming variant
                            // are applied. Otherwise the raw reply is written to the log.
                            if (getInformationRootObject.commandStatus == 1)
                            {
                                rowData.configurations = socketCommandRequestResponse.message;
                                rowData.isConfigurations = 1;
                                rowData.applicationType = getInformationRootObject.response != null ? (getInformationRootObject.response.deviceInfo != null ? getInformationRootObject.response.deviceInfo.applicationType != null ? getInformationRootObject.response.deviceInfo.applicationType : string.Empty : string.Empty) : string.Empty;
                                CommandButtonProcess(getInformationRootObject, rowData);
                            }
                            else
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + socketCommandRequestResponse.message);
                            }                                 
                        }
                        else
                        {
                            EtLogs.WriteLine(FixStrings.TraceErrorString + UserMessages.ConfigurationApplicationIsNotRunningString);
                        }                       
                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + UserMessages.ConfigurationApplicationIsNotRunningString);
                    }

                }


            }
            catch (Exception)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + UserMessages.ConfigurationApplicationIsNotRunningString);
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        /// <summary>
        /// Central login path used by every command when the token is rejected. It opens
        /// DeviceLoginView, and on OK either handles a reset or password change reported by the
        /// dialog, or stores the new session and marks the row verified. On cancel it drops the
        /// session and disables the commands.
        /// </summary>
        private void LoginCommand(IpToolPhysicalDevice ipToolDevice)
        {
            try
            {
                if(Utilities.CheckInternetConnectivity())
                {
                    var szWindow = new DeviceLoginView(ipToolDevice, etToolView);
                    szWindow.Owner = Window.GetWindow(this);
                    szWindow = Utilities.SetWindowSizeProperties(szWindow, (FrameworkElement)this.Content, 535, 170, false, false) as DeviceLoginView;
                    szWindow.ShowDialog();
                    if (szWindow.DialogResult == true)
                    {
                        IpToolWindowResponse windowResponse = szWindow.Tag as IpToolWindowResponse;
                        // The dialog's Uid reports an action done inside it. RESET clears the row
                        // through DeviceReset, and CHANGE_PASSWORD only stores the new password.
                        // Both return before the session and token are stored.
                        if (szWindow.Uid != null)
                        {
                            if (szWindow.Uid == IpToolCommand.RESET.ToString())
                            {
                                DeviceReset(ipToolDevice, null);
                                return;
                            }
                            else if (szWindow.Uid == IpToolCommand.CHANGE_PASSWORD.ToString())
                            {
                                ipToolDevice.password = windowResponse.password;
                                return;
                            }
                        }

                        // Both branches remove and then add. Remove on a missing key just returns
                        // false, so either way the map ends up holding the dialog's new socket for
                        // this MAC, and Add cannot hit a duplicate key.
                        if (connectedSocket.ContainsKey(ipToolDevice.macAddress))
                        {
                            connectedSocket.Remove(ipToolDevice.macAddress);
                            connectedSocket.Add(ipToolDevice.macAddress, windowResponse.socket);
                        }
                        else
                        {
                            connectedSocket.Remove(ipToolDevice.macAddress);
                            connectedSocket.Add(ipToolDevice.macAddress, windowResponse.socket);
                        }

                        ipToolDevice.deviceToken = windowResponse.token;
                        // The user id and password are saved against the MAC with flag 1, the
                        // current user id and a millisecond timestamp.
                        int updateUsernameAndPassword = IpDeviceLayer.UpdateUsernameAndPassword(ipToolDevice.macAddress, windowResponse.userId, windowResponse.password, 1, UserDetail.GetUserId(),Utilities.GetCurrentDataTimeMilisecond());
                        ipToolDevice.hasVerified = 1;
                        ipToolDevice.userName = windowResponse.userId;
                        ipToolDevice.password = windowResponse.password;
                        // The buttons are recomputed from the now verified row before the silent
                        // information refresh fills in service state and applicationType.
                        DataGridSelection();
                        GetInformationCommand();
                    }
                    else
                    {
                        // A cancelled or failed login leaves the row unverified without a token.
                        // Mode 2 disables the command buttons, and the scan-time button is
                        // disabled explicitly.
                        ipToolDevice.hasVerified = 0;
                        ipToolDevice.deviceToken = string.Empty;
                        ipToolDevice.isScanningDevice = 0;
                        GetInformationCommandProcess(2, ipToolDevice);   
                        btnScanTime.IsEnabled = false;
                    }
                }
               else
                {
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets only button state, and does not send any command. Mode 1 is running (Get Info and
        /// Stop), mode 0 is stopped (everything but Stop), and mode 2 disables all. Any other value
        /// leaves these buttons unchanged.
        /// </summary>
        private void GetInformationCommandProcess(int services, IpToolPhysicalDevice ipToolDevice)
        {
            try
            {
                if (services == 1)
                {
                    btnGetInfo.IsEnabled = true;
                    btnBaseurl.IsEnabled = false;
                    btnDeviceChangePassword.IsEnabled = false;
                    btnReset.IsEnabled = false;
                    btnStart.IsEnabled = false;
                    btnStart.Visibility = Visibility.Hidden;
                    btnStop.IsEnabled = true;
                    btnStop.Visibility = Visibility.Visible;
                }
                else if (services == 0)
                {
                    btnGetInfo.IsEnabled = true;
                    btnBaseurl.IsEnabled = true;
                    btnDeviceChangePassword.IsEnabled = true;
                    btnReset.IsEnabled = true;
                    btnStart.IsEnabled = true;
                    btnStart.Visibility = Visibility.Visible;
                    btnStop.IsEnabled = false;
                    btnStop.Visibility = Visibility.Hidden;
                }
                else if (services == 2)
                {
                    btnGetInfo.IsEnabled = false;
                    btnBaseurl.IsEnabled = false;
                    btnDeviceChangePassword.IsEnabled = false;
                    btnReset.IsEnabled = false;
                    btnStart.IsEnabled = false;
                    btnStart.Visibility = Visibility.Visible;
                    btnStop.IsEnabled = false;
                    btnStop.Visibility = Visibility.Hidden;
                }
                // The scan-time button depends on applicationType. "1" shows it, enabled unless
                // the row is scanning; "2" or any other value hides it.
                if (ipToolDevice.applicationType == 2.ToString())
                {
                    btnScanTime.Visibility = Visibility.Hidden;
                }
                else if (ipToolDevice.applicationType == 1.ToString())
                {
                    btnScanTime.Visibility = Visibility.Visible;
                    if (ipToolDevice.isScanningDevice == 1)
                    {
                        btnScanTime.IsEnabled = false;
                    }
                    else
                    {
                        btnScanTime.IsEnabled = true;
                    }                        
                }
                else
                {
                    btnScanTime.Visibility = Visibility.Hidden;
                }

            }
            catch(Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
}

        /// <summary>
        /// Turns a get-information reply into row state, database values and button state. A null
        /// reply, a commandStatus other than 1, or a missing response all fall back to running-mode
        /// buttons with the scan-time button disabled.
        /// </summary>
        private void CommandButtonProcess(GetInformationRootObject getInformationRootObject, IpToolPhysicalDevice rowData)
        {
            if (getInformationRootObject != null)
            {
                if (getInformationRootObject.commandStatus == 1)
                {
                    if (getInformationRootObject.response != null)
                    {
                        // serviceStatus true gives running-mode buttons, and false gives
                        // stopped-mode buttons. In both cases the scan-time button is enabled only
                        // when the row is not scanning.
                        if (getInformationRootObject.response.serviceStatus)
                        {
                            rowData.service = 1;
                            rowData.isService = 1;
                            btnGetInfo.IsEnabled = true;
                            btnBaseurl.IsEnabled = false;
                            btnDeviceChangePassword.IsEnabled = false;
                            btnReset.IsEnabled = false;
                            btnStart.IsEnabled = false;
                            btnStart.Visibility = Visibility.Hidden;
                            btnStop.IsEnabled = true;
                            btnStop.Visibility = Visibility.Visible;
                            if(rowData.isScanningDevice == 1)
                            { btnScanTime.IsEnabled = false; }
                            if (!(rowData.isScanningDevice == 1))
                            { btnScanTime.IsEnabled = true; }
                        }
                        else
                        {
                            rowData.service = 0;
                            rowData.isService = 1;
                            btnGetInfo.IsEnabled = true;
                            btnBaseurl.IsEnabled = true;
                            btnDeviceChangePassword.IsEnabled = true;
                            btnReset.IsEnabled = true;
                            btnStart.IsEnabled = true;
                            btnStart.Visibility = Visibility.Visible;
                            btnStop.Visibility = Visibility.Hidden;
                            btnStop.IsEnabled = false;
                            if (rowData.isScanningDevice == 1)
                            { btnScanTime.IsEnabled = false; }
                            if (!(rowData.isScanningDevice == 1))
                            { btnScanTime.IsEnabled = true; }
                        }

                        // This check runs after the ones above and can override them. For example,
                        // a row with isScanningDevice 1 has the button disabled at that point, but
                        // scanTimeServiceStatus false turns it back on here.
                        if (!getInformationRootObject.response.scanTimeServiceStatus)
                        {
                            btnScanTime.IsEnabled = true;
                        }

                        if (getInformationRootObject.response.credentials != null)
                        {
                            // Only the username is taken from the reply's credentials. A null
                            // username becomes an empty string.
                            rowData.userName = getInformationRootObject.response.credentials.username != null ? getInformationRootObject.response.credentials.username : string.Empty;
                        }

                        if (getInformationRootObject.response.URLs != null)
                        {
                            // Null URL values become empty strings. isBaseUrl is set to 1 whenever
                            // a URLs object is present, even if both values are empty.
                            rowData.baseUrlForEdge = getInformationRootObject.response.URLs.edgeURL != null ? getInformationRootObject.response.URLs.edgeURL : string.Empty;
                            rowData.baseUrlForLogin = getInformationRootObject.response.URLs.loginURL != null ? getInformationRootObject.response.URLs.loginURL : string.Empty;
                            rowData.isBaseUrl = 1;
                        }

                        rowData.delayTime = getInformationRootObject.response.delayTime != null?getInformationRootObject.response.delayTime.ToString() : string.Empty;
                        // Each flag is 1 only when the reply carries the value. For example, a
                        // null delayTime gives an empty delayTime and isDelayTime 0.
                        rowData.isDelayTime = getInformationRootObject.response.delayTime != null ? 1 : 0;
                        rowData.mappingData = getInformationRootObject.response.objectMapping != null ? getInformationRootObject.response.objectMapping.ToString() : string.Empty;
                        rowData.isMappingData = getInformationRootObject.response.objectMapping != null ? 1 : 0;
                        // The mapping text goes through RemoveSamicolumns before it is stored. The
                        // database copy can therefore differ from rowData.mappingData, which keeps
                        // the unchanged text.
                        int querySuccess = IpDeviceLayer.UpdateIpDeviceDetails(rowData.macAddress, Utilities.RemoveSamicolumns(rowData.mappingData),rowData.isMappingData, rowData.service, rowData.isService, rowData.baseUrlForLogin, rowData.baseUrlForEdge, 1, UserDetail.GetUserId(), Utilities.GetCurrentDataTimeMilisecond());
                    }
                    else
                    {
                        rowData.service = 1;
                        rowData.isService = 1;
                        btnGetInfo.IsEnabled = true;
                        btnBaseurl.IsEnabled = false;
                        btnDeviceChangePassword.IsEnabled = false;
                        btnReset.IsEnabled = false;
                        btnStart.IsEnabled = false;
                        btnStart.Visibility = Visibility.Hidden;
                        btnStop.Visibility = Visibility.Visible;
                        btnStop.IsEnabled = true;
                        btnScanTime.IsEnabled = false;
                    }
                }
                else
                {
                    rowData.service = 1;
                    rowData.isService = 1;
                    btnGetInfo.IsEnabled = true;
                    btnBaseurl.IsEnabled = false;
                    btnDeviceChangePassword.IsEnabled = false;
                    btnReset.IsEnabled = false;
                    btnStart.IsEnabled = false;
                    btnStart.Visibility = Visibility.Hidden;
                    btnStop.Visibility = Visibility.Visible;
                    btnStop.IsEnabled = true;
                    btnScanTime.IsEnabled = false;

                }
            }
            else
            {
                rowData.service = 1;
                rowData.isService = 1;
                btnGetInfo.IsEnabled = true;
                btnBaseurl.IsEnabled = false;
                btnDeviceChangePassword.IsEnabled = false;
                btnReset.IsEnabled = false;
                btnStart.IsEnabled = false;
                btnStart.Visibility = Visibility.Hidden;
                btnStop.Visibility = Visibility.Visible;
                btnStop.IsEnabled = true;
                btnScanTime.IsEnabled = false;
            }

        }

        /// <summary>
        /// Wipes everything the tool knows about a device after a reset: the session flag, URLs,
        /// timings, credentials, mapping, configuration and service state. It then disables the
        /// command buttons, resets the database records, and removes the IP from the device trees
        /// of the owning view.
        /// </summary>
        private void DeviceReset(IpToolPhysicalDevice ipToolDevice,Socket socket)
        {
            try
            {
               // The socket is closed only when one is passed. The callers here pass null.
               if(socket != null)
                {socket.Close();}
                ipToolDevice.hasVerified = 0;
                ipToolDevice.baseUrlForLogin = string.Empty;
                ipToolDevice.baseUrlForEdge = string.Empty;
                ipToolDevice.isBaseUrl = 0;
                ipToolDevice.delayTime = string.Empty;
                ipToolDevice.isDelayTime = 0;
                ipToolDevice.inactiveTime = string.Empty;
                ipToolDevice.isInactiveTime = 0;
                ipToolDevice.userName = string.Empty;
                ipToolDevice.password = string.Empty;
                ipToolDevice.mappingData = string.Empty;
                ipToolDevice.isMappingData = 0;
                ipToolDevice.configurations = string.Empty;
                ipToolDevice.isConfigurations = 0;
                ipToolDevice.service = 0;
                ipToolDevice.isService = 0;
                ipToolDevice.delayTime = string.Empty;
                ipToolDevice.applicationType = string.Empty;
                GetInformationCommandProcess(2, ipToolDevice);
                // The IP device record is reset by IP address, while the Melvobex device is
                // updated by MAC address.
                int querySuccess = IpDeviceLayer.ResetIpDevice(ipToolDevice.ipAddress, UserDetail.GetUserId(),Utilities.GetCurrentDataTimeMilisecond());
                int melvobexDevice = MelvobexDeviceLayer.UpdateMelvobexDevice(ipToolDevice.macAddress);
                UpdateIpAddressInTree(ipToolDevice.ipAddress);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Scans both device trees of the owning view for entries whose IP matches after trimming,
        /// so a stored value with a trailing space still matches. For each match it rebuilds the
        /// header with an empty IP and clears the stored address.
        /// </summary>
        private void UpdateIpAddressInTree(string addressId)
        {
            try
            {
                foreach (TreeViewData mivonoDevice in etToolView.observableCollectionMivonoDeviceTree)
                {
                    if (mivonoDevice.property.ipAddress.Trim() == addressId.Trim())
                    {
                        // SetIPAddressInDeviceHeader receives 5, the original headerName and an
                        // empty string, and its result replaces the displayed header.
                        mivonoDevice.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader(5, mivonoDevice.headerName, string.Empty);
                        mivonoDevice.property.ipAddress = string.Empty;
                       
                    }
                }

                foreach (TreeViewData melvobexDevice in etToolView.observableCollectionMelvobexDeviceTree)
                {
                    if (melvobexDevice.property.ipAddress.Trim() == addressId.Trim())
                    {
                        melvobexDevice.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader(5, melvobexDevice.headerName, string.Empty);
                        melvobexDevice.property.ipAddress = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            { 
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        private void CheckWaterMark(bool isWindowLoad = false)
        {

            // The update is queued on the dispatcher at Background priority, so the item count it
            // sees reflects rows added by earlier dispatcher work.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                // isWindowLoad only picks the watermark text. SearchIpTool passes true for the
                // no-device-found text, and the scan path passes false for the list text. In both
                // cases the watermark is hidden when the grid has items and shown when it has
                // none.
                if (isWindowLoad)
                {
                    if (DgDevices.Items.Count > 0)
                    {
                        emtyDeviceListWaterMark.Visibility = Visibility.Hidden;
                        emtyDeviceListWaterMark.Text = FixStrings.NoMelvobexIpDeviceFoundString;
                    }
                    else if (DgDevices != null)
                    {
                        emtyDeviceListWaterMark.Visibility = Visibility.Visible;
                        emtyDeviceListWaterMark.Text = FixStrings.NoMelvobexIpDeviceFoundString;
                    }
                    else if (DgDevices.Items.Count == 0)
                    {
                        emtyDeviceListWaterMark.Visibility = Visibility.Visible;
                        emtyDeviceListWaterMark.Text = FixStrings.NoMelvobexIpDeviceFoundString;
                    }
                }
                else
                {
                    if (DgDevices.Items.Count > 0)
                    {
                        emtyDeviceListWaterMark.Visibility = Visibility.Hidden;
                        emtyDeviceListWaterMark.Text = FixStrings.MelvobexIpDeviceListString;
                    }
                    else if (DgDevices != null)
                    {
                        emtyDeviceListWaterMark.Visibility = Visibility.Visible;
                        emtyDeviceListWaterMark.Text = FixStrings.MelvobexIpDeviceListString;
                    }
                    else if (DgDevices.Items.Count == 0)
                    {
                        emtyDeviceListWaterMark.Visibility = Visibility.Visible;
                        emtyDeviceListWaterMark.Text = FixStrings.MelvobexIpDeviceListString;
                    }
                }
            }));
        }

        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Dispatcher.Invoke runs synchronously, so the busy text is updated before the
                // caller continues to its next step.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }

            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Restores the devices kept by the owning view into the master list, adding the same
        /// objects and setting isView from the user's policy. Both branches bind tempDeviceList to
        /// the master list instance, so rows added later by a sweep appear in the grid.
        /// </summary>
        private void GetSavedDevices()
        {           
            busyIndicator.IsBusy = true;
            try
            {
                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingDeviceListString);
                if (etToolView.scannedIpToolDevices?.Count > 0)
                {
                    scannedDevicesList.Clear();
                    foreach (IpToolPhysicalDevice ipDeviceFromDb in etToolView.scannedIpToolDevices)
                    {
                        ipDeviceFromDb.isView = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString() ? true : false;
                        scannedDevicesList.Add(ipDeviceFromDb);
                    }
                    tempDeviceList = scannedDevicesList;
                    DgDevices.ItemsSource = tempDeviceList;
                    CheckWaterMark(false);
                }
                else
                {
                    tempDeviceList = scannedDevicesList;
                    DgDevices.ItemsSource = tempDeviceList;
                    CheckWaterMark(false);
                }
                DataGridSelection();
            }
            catch (Exception ex)
            {EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());}

            // This line is outside the try, so the busy overlay is cleared even when restoring
            // fails.
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// The result is the IpToolSweepBase setting when it is set. Otherwise it is the /24 network
        /// address of the first IPv4 address of this host, with the last octet replaced by 0. Host a.b.c.d gives "a.b.c.0". Returns null when the host has
        /// no IPv4 address or name resolution fails.
        /// </summary>
        private static string GetSystemNetworkGateway()
        {
            string Gateway = null;
            // The sweep base comes from the settings (this machine's loopback network by
            // default); only an empty setting sweeps the host's own network.
            if (Properties.Settings.Default.IpToolSweepBase.Trim().Length > 0)
            {
                return Properties.Settings.Default.IpToolSweepBase.Trim();
            }
            try
            {
                string hostname = Dns.GetHostName();
                EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.SystemHostNameIsString + hostname);
                IPHostEntry ips = Dns.GetHostEntry(hostname);
                foreach (IPAddress ip in ips.AddressList)
                {
                    // The first IPv4 entry of the host is used, and IPv6 entries are skipped.
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        Gateway = ip.ToString();
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.SystemIpAddressNameIsString + ip.ToString());
                        // An IPv4 address always formats as four dotted parts, so indexes 0 to 2
                        // exist.
                        string[] parts = Gateway.Split('.');
                        Gateway = parts[0] + "." + parts[1] + "." + parts[2] + ".0";
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
            return Gateway;
        }

        /// <summary>
        /// Progress callback from the scanner. Rows are added only when the result list has grown.
        /// For example, lists of 3, 3 and 5 hosts trigger additions on the first and third calls
        /// only. When Count equals ipCount, the list is processed once more and the sweep is
        /// finished.
        /// </summary>
        private void ScannedProgressDevice(int Count, List<IPInfo> IPs)
        {
            if (IPs.Count > LastCount)
            {
                LastCount = IPs.Count;
                AddScannedDeviceDataGrid(IPs);
            }

            if (Count == ipCount)
            {
                AddScannedDeviceDataGrid(IPs);
                FinishScanning();
            }
        }
        private void AddScannedDeviceDataGrid(List<IPInfo> IPs)
        {
            // The list is walked on a background task. The dictionary check skips hosts already
            // added, and each new row is built and added on the UI thread through a synchronous
            // Dispatcher.Invoke.
            Task.Run(() =>
            {
                foreach (IPInfo item in IPs)
                {
                    try
                    {
                        string Element = item.IP + "_" + item.macAddress;
                        if (!device.ContainsKey(Element))
                        {
                            device.Add(Element, item.macAddress);
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                            {
                                // Row numbers continue from the bound collection's count. A host
                                // with an empty name shows its MAC address as hostName. The port
                                // is fixed at 8080, and the row is visible to CONFIG-policy users
                                // only.
                                IpToolPhysicalDevice device = new IpToolPhysicalDevice()
                                {
                                    row = tempDeviceList.Count + 1,
                                    ipAddress = item.IP,
                                    hostName = item.Name.Length > 0 ? item.Name : item.macAddress,
                                    macAddress = item.macAddress,
                                    portNo = 8080,
                                    userId = UserDetail.GetUserId(),
                                    modifiedIp = item.IP,
                                    hasVerified = 0,
                                    isActive = 1,
                                    isView = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString() ? true : false
                                };
                                // The new row is merged with the in-progress snapshot by
                                // UpdateScanDevices before it joins the master list.
                                scannedDevicesList.Add(DeviceTestAndFindScanTime.UpdateScanDevices(devicesLists, device));
                                DgDevices.ItemsSource = tempDeviceList;
                                CheckWaterMark(false);
                            }));
                        }

                    }
                    catch (Exception ex)
                    { EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString()); }
                }
            });
        }
        /// <summary>
        /// Resets all per-sweep state before a scan. tempDeviceList is cleared first, since it may
        /// be a filtered copy, and then pointed at the master list so the grid shows new rows. The
        /// reload button stays disabled until FinishScanning.
        /// </summary>
        private void StartScanning()
        {
            LastCount = 0;
            device.Clear();
            scannedDevicesList.Clear();
            tempDeviceList.Clear();
            tempDeviceList = scannedDevicesList;
            reloadDevices.IsEnabled = false;
            scanningNotification.Visibility = Visibility.Visible;
            pnlScan.ToolTip = FixStrings.ScanningDeviceString;
        }

        private void FinishScanning()
        {
            // Can be reached from the scanner callback, so all UI changes are marshalled through
            // the dispatcher. It also cancels the scanner and runs OnClose.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                scanningNotification.Visibility = Visibility.Hidden;
                pnlScan.ToolTip = FixStrings.ScanDeviceString;
                reloadDevices.IsEnabled = true;
                if (Scanner != null)
                {
                    Scanner.Cancel();
                    OnClose();
                }
            }));
        }

        /// <summary>
        /// Recomputes the toolbar from the selected row. By default every command is disabled, Stop
        /// is hidden, and the scan-time button is visible but disabled. Only a verified selected
        /// row enables anything: service 1 gives running mode, service 0 gives stopped mode, and
        /// applicationType decides the scan-time button as in GetInformationCommandProcess.
        /// </summary>
        public void DataGridSelection()
        {
            try
            { 
                btnGetInfo.IsEnabled = false;
                btnBaseurl.IsEnabled = false;
                btnDeviceChangePassword.IsEnabled = false;
                btnReset.IsEnabled = false;
                btnScanTime.IsEnabled = false;
                btnScanTime.Visibility = Visibility.Visible;
                btnStart.IsEnabled = false;
                btnStart.Visibility = Visibility.Visible;
                btnStop.IsEnabled = false;
                btnStop.Visibility = Visibility.Hidden;
                if (DgDevices != null)
                {
                    if (DgDevices.SelectedItem != null)
                    {
                        IpToolPhysicalDevice rowData = DgDevices.SelectedItem as IpToolPhysicalDevice;

                        // Unverified rows keep the all-disabled default, which forces a login
                        // before any command.
                        if (rowData.hasVerified == 1)
                        {
                            if (rowData.service == 1)
                            {
                                btnGetInfo.IsEnabled = true;
                                btnBaseurl.IsEnabled = false;
                                btnDeviceChangePassword.IsEnabled = false;
                                btnReset.IsEnabled = false;
                                btnStart.IsEnabled = false;
                                btnStart.Visibility = Visibility.Hidden;
                                btnStop.IsEnabled = true;
                                btnStop.Visibility = Visibility.Visible;
                            }
                            else if (rowData.service == 0)
                            {
                                btnGetInfo.IsEnabled = true;
                                btnBaseurl.IsEnabled = true;
                                btnDeviceChangePassword.IsEnabled = true;
                                btnReset.IsEnabled = true;
                                btnStart.IsEnabled = true;
                                btnStop.IsEnabled = false;
                                btnStart.IsEnabled = true;
                                btnStart.Visibility = Visibility.Visible;
                                btnStop.IsEnabled = false;
                                btnStop.Visibility = Visibility.Hidden;
                            }

                            if (rowData.applicationType == 2.ToString())
                            {
                                btnScanTime.Visibility = Visibility.Hidden;
                            }
                            else if (rowData.applicationType == 1.ToString())
                            {
                                btnScanTime.Visibility = Visibility.Visible;
                                if (rowData.isScanningDevice == 1)
                                {
                                    btnScanTime.IsEnabled = false;
                                }
                                else
                                {
                                    btnScanTime.IsEnabled = true;
                                }
                                    
                            }
                            else
                            {
                                btnScanTime.Visibility = Visibility.Hidden;
                            }




                        }
                       

                    }

                }
            }
            catch (Exception ex)
            { EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString()); }
}

        private void PolicyCheck()
        {
            // The command button panel starts hidden and is shown only for users whose policy is
            // CONFIG.
            stpButton.Visibility = Visibility.Hidden;
            if (UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString())
            {
                stpButton.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds a new filtered collection from the master list using a case-insensitive substring
        /// match on IP, MAC or host name. Rows are renumbered from 1 in filter order. These are the
        /// shared device objects, so the master list's row numbers change as well. For example,
        /// filter "ab" keeps a host whose MAC contains "AB". An empty filter keeps every device and
        /// numbers them 1 to n.
        /// </summary>
        private void SearchIpTool( )
        {
            try
            {
                if (DgDevices.ItemsSource != null)
                {
                    tempDeviceList = new ObservableCollection<IpToolPhysicalDevice>();
                    foreach (IpToolPhysicalDevice ipDevice in scannedDevicesList)
                    {
                        if (!string.IsNullOrEmpty(InputFilterName.Text))
                        {
                            if (ipDevice.ipAddress.ToLower().Contains(InputFilterName.Text.ToLower().ToString()) || ipDevice.macAddress.ToLower().Contains(InputFilterName.Text.ToLower().ToString()) || ipDevice.hostName.ToLower().Contains(InputFilterName.Text.ToLower().ToString()))
                            {
                                ipDevice.row = tempDeviceList.Count + 1;
                                tempDeviceList.Add(ipDevice);
                            }
                        }
                        else
                        {
                            ipDevice.row = tempDeviceList.Count + 1;
                            tempDeviceList.Add(ipDevice);
                        }                           
                    }
                    DgDevices.ItemsSource = tempDeviceList;
                    CheckWaterMark(true);
                }
            }
            catch (Exception ex)
            {EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());}
        }

        private void InputFilterName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The grid is filtered again on every keystroke.
            SearchIpTool();
        }

        private void Onload()
        {
            try
            {
                Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "IpCount", 254);
                Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "Timeout", 4000);
                Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "Repeat", 3);
                Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "IP", "10.0.0.1");

                // Reads the notes as JSON from notes.bin in the working directory. A missing or
                // unreadable file is swallowed by the empty catch, leaving the initial empty
                // dictionary.
                FileStream fs = new FileStream("notes.bin", FileMode.Open);
                StreamReader reader = new StreamReader(fs);
                notes = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
                fs.Close();
            }
            catch (Exception)
            { }
        }

        private void OnClose()
        {
            var notesList = new Dictionary<string, string>();
            Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "IpCount", 254);
            Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "Timeout", 4000);
            Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "Repeat", 3);
            Registry.GetValue("HKEY_CURRENT_USER\\IPScanner", "IP", "10.0.0.1");
            // FileMode.Create creates notes.bin or truncates the existing file, and then the JSON
            // of notesList is written and flushed before the stream closes.
            FileStream fs = new FileStream("notes.bin", FileMode.Create);
            StreamWriter writer = new StreamWriter(fs);
            writer.Write(JsonConvert.SerializeObject(notesList));
            writer.Flush();
            fs.Close();
        }
    }
}
