/*
 * A window that lists, searches and pages devices of two types, and creates or edits them on a
 * server and in local storage. The constructor keeps the two tree-view mapping collections it is
 * given, loads devices through DeviceService and shows or hides buttons by the user's policy.
 * Saving sends the panel's fields to the server, by POST for a new device or PUT for one picked
 * with the modify button, then repeats the change locally and reloads the grid. The devices field
 * keeps the full list, tempDevices keeps the filtered list bound to the grid, and every reload or
 * search re-runs pagination over tempDevices. When the window closes, the mapping collections are
 * stored in Tag.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace engineeringTool.Views
{
    public partial class MelvobexDeviceManagementView : CustomWindow
    {
        /// <summary>
        /// devices keeps every loaded device and is never filtered; tempDevices keeps the rows
        /// matching the search text and is the list the grid and the pager work on.
        /// </summary>
        private List<BsmDevice> devices = new List<BsmDevice>();
        private List<BsmDevice> tempDevices = new List<BsmDevice>();
        /// <summary>
        /// A non-empty modifyBsmClientId puts the panel in update mode, and its length decides PUT
        /// or POST in the save handler; bsmServerId is the server id of the edited device and is
        /// sent only on update.
        /// </summary>
        private string modifyBsmClientId = string.Empty;
        private string bsmServerId = string.Empty;
        private EngineeringToolView parentWindow = null;
        private ObservableCollection<TreeViewData> melvobexDeviceMapping;
        private ObservableCollection<TreeViewData> mivonoDeviceMapping;
        /// <summary>
        /// Both values are passed by ref to GridPaginationService.Navigate, so that call can change
        /// them.
        /// </summary>
        private int numberOfRecPerPage = 10;
        private int pageIndex = 0;
        private DeviceService deviceService = DeviceService.GetInstance();
        ValidationService validationService = ValidationService.GetInstance();

        public MelvobexDeviceManagementView(ObservableCollection<TreeViewData> melvobexDevice, ObservableCollection<TreeViewData> mivonoDevice, EngineeringToolView window)
        {
            InitializeComponent();
            BusyIndicatorUI.InitControl(busyIndicator, busyMessageBox);
            melvobexDeviceMapping = melvobexDevice;
            mivonoDeviceMapping = mivonoDevice;
            parentWindow = window;
            // GetDevices is async void, so the constructor does not wait for the load, and
            // PolicyCheck runs while devices may still be loading.
            GetDevices();
            PolicyCheck();
        }

        private async void BtnSavePanel_click(object sender, RoutedEventArgs e)
        {
            // Validation fails only when the trimmed name is empty, and then the popup's result
            // decides whether saving goes on.
            if (Validation())
            {
                // The close button is disabled while the awaits below are pending and is enabled
                // again after the try/catch, whether the save succeeded or threw.
                DisableCloseButton();
                BtnSavePanel.Focus();
                try
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.PLEASE_WAIT);
                    // Melvobex checked gives MELVOBEX, Mivono checked gives MIVONO, and neither
                    // checked also falls back to MELVOBEX. The value is the enum's integer as a
                    // string.
                    var deviceTypeId = RbMelvobex.IsChecked == true ? Convert.ToInt32(DeviceType.MELVOBEX).ToString() : (RbMivono.IsChecked == true ? Convert.ToInt32(DeviceType.MIVONO).ToString() : Convert.ToInt32(DeviceType.MELVOBEX).ToString());
                    // A new client id is made even in update mode, but it is used only for a new
                    // device; on update the request carries modifyBsmClientId instead.
                    var bsmClientId = Utilities.GetClientId(string.Empty, 0);
                    var serverId = modifyBsmClientId.Length > 0 ? bsmServerId : null;
                    string apiUrl = modifyBsmClientId.Length > 0 ? APIurl.DeviceUpdateAPI() : APIurl.DeviceSaveAPI();
                    APIMethod apiMethod = modifyBsmClientId.Length > 0 ? APIMethod.PUT : APIMethod.POST;
                    DeviceRequestModel device = DesignJsonClass.DesignBMSDeviceClass(serverId, modifyBsmClientId.Length > 0 ? modifyBsmClientId : bsmClientId, InputDeviceName.Text.Trim(' '), deviceTypeId, string.Empty, InputDescription.Text.Trim(' '));

                    int localSavedResult = -1;
                    // Without connectivity nothing is saved on the server or locally; only a
                    // message is shown.
                    if (Utilities.CheckInternetConnectivity())
                    {
                        BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.SAVING_DEVICE_ON_THE_SERVER);
                        ResponseModel deviceResponse = null;
                        // apiMethod is PUT only when modifyBsmClientId is non-empty, and
                        // modifyBsmClientId is never set to null here, so one of the two branches
                        // always runs and deviceResponse is set before its status is read.
                        if (apiMethod == APIMethod.PUT && modifyBsmClientId != null && modifyBsmClientId.Length > 0)
                        {
                            deviceResponse = await deviceService.DeviceSaveorUpdateOnServer(device, APIMethod.PUT);
                        }
                        else if (apiMethod == APIMethod.POST)
                        {
                            deviceResponse = await deviceService.DeviceSaveorUpdateOnServer(device, APIMethod.POST);
                        }
                        if (deviceResponse.status == NormalStatus.SUCCESS.ToString())
                        {
                            DeviceResponseModel deviceResponseModel = deviceResponse.dynamicObject as DeviceResponseModel;
                            // For a new device the local row is saved under the new client id, and
                            // then the server's id and bsmId from the response are written onto
                            // the row whose client id matches the request's deviceClientId.
                            if (string.IsNullOrEmpty(modifyBsmClientId))
                            {
                                localSavedResult = await deviceService.SaveDevice(bsmClientId, InputDeviceName.Text.Trim(' '), InputDescription.Text.Trim(' '), deviceTypeId, string.Empty, UserDetail.GetCompanyId());

                                if (deviceResponseModel != null)
                                {
                                    deviceService.UpdateBsmDeviceBAIDAndServerId(deviceResponseModel.id, deviceResponseModel.bsmId, device.deviceClientId);
                                }
                            }
                            else
                            {
                                // An update changes only the name and description locally, since
                                // the type choice is locked while editing.
                                localSavedResult = await deviceService.UpdateDevice(modifyBsmClientId, InputDeviceName.Text.Trim(' '), InputDescription.Text.Trim(' '));
                            }
                            // This runs for both create and update; in create mode
                            // modifyBsmClientId is still empty at this point.
                            TreeViewDataPropertyService.UpdateDeviceNameInMapping(modifyBsmClientId, InputDeviceName.Text.Trim(' '), melvobexDeviceMapping, mivonoDeviceMapping);
                        }
                        BusyIndicatorUI.CloseBusyIndicator();
                        // The server's message is logged and shown whether or not the status was
                        // SUCCESS.
                        LoggingService.Information(deviceResponse.message, false);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), deviceResponse.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator();
                        LoggingService.Information(Properties.Resources.DEVICE_FAILED_SAVE_DUE_TO_INTERNET, false);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.DEVICE_FAILED_SAVE_DUE_TO_INTERNET, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                    // The grid is reloaded and the panel cleared on both the online and the
                    // offline path, but not after an exception, which leaves the entered values in
                    // the panel.
                    GetDevices();
                    ResetPanel();

                }
                catch (Exception ex)
                {
                    BusyIndicatorUI.CloseBusyIndicator();
                    CustomMessageBox.Show(MessageBoxType.Error.ToString(), ex.Message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    LoggingService.Information(Properties.Resources.DEVICE_FAILED_SAVE_IN_DATABASE, false);
                }
                EnableCloseButton();
            }
        }

        private void BtnClosePanel_click(object sender, RoutedEventArgs e)
        {
            ResetPanel();
            this.Close();
        }

        private void BtnResetPanel_click(object sender, RoutedEventArgs e)
        {
            ResetPanel();
        }

        private void BtnModifyDevice_click(object sender, RoutedEventArgs e)
        {
            var senderbtn = sender as System.Windows.Controls.Button;
            var originalsource = e.OriginalSource as FrameworkElement;
            // The clicked element's DataContext is expected to be the row's BsmDevice, and the
            // cast throws if it is not.
            BsmDevice obj = (BsmDevice)originalsource.DataContext;
            bsmServerId = obj.id;
            modifyBsmClientId = obj.deviceClientId;
            InputDeviceName.Text = obj.name;
            InputIpAddress.Text = obj.deviceIp;
            InputPort.Text = obj.devicePort;
            InputDescription.Text = obj.description;
            ToggleButtonDevicePanel.IsChecked = true;
            // Update mode locks the type choice, hides the password area and relabels the panel;
            // ResetPanel undoes all of this.
            StackPanelType.IsEnabled = false;
            IsPasswordVisibility.Visibility = Visibility.Hidden;
            BtnSavePanel.Content = Properties.Resources.UPDATE_STRING;
            GBContainerPanel.Header = Properties.Resources.UPDATE_DEVICE_STRING;
            // deviceType is stored as the enum's integer in string form, and GetHashCode on an
            // int-based enum returns that same integer, so this matches the Convert.ToInt32 form
            // used when saving. If neither value matches, the radio buttons stay as they were.
            if (obj.deviceType == DeviceType.MELVOBEX.GetHashCode().ToString())
            {
                RbMelvobex.IsChecked = true;
                RbMivono.IsChecked = false;
            }
            else if (obj.deviceType == DeviceType.MIVONO.GetHashCode().ToString())
            {
                RbMelvobex.IsChecked = false;
                RbMivono.IsChecked = true;

            }
        }

        private async void BtnResetDevice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a Yes answer fetches devices from the server; any other answer leaves the
                // list as it is.
                MessageBoxResult BoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, Properties.Resources.RESET_DEVICE_CONFIRMATION_MESSAGE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                if (BoxResult == MessageBoxResult.Yes)
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_DEVICE_FROM_SERVER);
                    // Devices are first fetched from the server, and then GetDevices reloads the
                    // grid through the local service.
                    await DeviceService.GetInstance().GetDeviceFromServer();
                    GetDevices();
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                }

            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
            }
        }

        private async void BtnReloadDeviceList_click(object sender, RoutedEventArgs e)
        {
            // A failed fetch is only logged, and the busy indicator is closed after the try/catch
            // in either case.
            BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_DEVICE_LIST);
            try
            {
                await DeviceService.GetInstance().GetDeviceFromServer();
                GetDevices();
                CheckWaterMarkOnLoad();
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
            BusyIndicatorUI.CloseBusyIndicator();
        }

        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MinWidth follows the width only in the normal window state, so after a resize the
            // window cannot be made narrower than its last normal width.
            var Window = sender as MelvobexDeviceManagementView;
            if (Window.WindowState == WindowState.Normal)
            {
                this.MinWidth = Window.Width;
            }
        }

        private void CustomWindow_Closed(object sender, EventArgs e)
        {
            ResetPanel();
            this.Close();
            // The mapping collections, which saves may have renamed entries in, are packed into
            // Tag after the window has closed.
            DeviceCreateUpdate deviceCreateUpdate = new DeviceCreateUpdate()
            {
                mivonoDevice = mivonoDeviceMapping,
                melvobexDevice = melvobexDeviceMapping
            };
            this.Tag = deviceCreateUpdate;
        }

        private void InputName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // The filter is run again on every text change.
            SearchBsmDevices();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            Pagination(PagingMode.PREVIOUS);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            Pagination(PagingMode.NEXT);
        }

        //To Reset after save or clear in panel
        public void ResetPanel()
        {
            modifyBsmClientId = string.Empty;
            bsmServerId = string.Empty;
            InputDeviceName.Text = string.Empty;
            InputIpAddress.Text = string.Empty;
            InputPort.Text = string.Empty;
            InputDescription.Text = string.Empty;
            BtnSavePanel.Content = Properties.Resources.SAVE_STRING;
            GBContainerPanel.Header = Properties.Resources.CREATE_DEVICE_STRING;
            IsPasswordVisibility.Visibility = Visibility.Visible;
            StackPanelType.IsEnabled = true;
            RbMivono.IsChecked = false;
            RbMelvobex.IsChecked = true;
        }

        private void PolicyCheck()
        {
            // Everything starts hidden: CONFIG shows all four controls, VIEW shows only reload and
            // reset, and any other policy shows none of them.
            ToggleButtonDevicePanel.Visibility = Visibility.Hidden;
            BtnReloadDevice.Visibility = Visibility.Hidden;
            BtnSavePanel.Visibility = Visibility.Hidden;
            BtnResetDevice.Visibility = Visibility.Hidden;
            if (UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString())
            {
                ToggleButtonDevicePanel.Visibility = Visibility.Visible;
                BtnReloadDevice.Visibility = Visibility.Visible;
                BtnSavePanel.Visibility = Visibility.Visible;
                BtnResetDevice.Visibility = Visibility.Visible;
            }
            if(UserDetail.GetUserPolicy() == PolicyAction.VIEW.ToString())
            {
                BtnReloadDevice.Visibility = Visibility.Visible;
                BtnResetDevice.Visibility = Visibility.Visible;
            }
        }

        private void DisableCloseButton()
        {
            try
            {
                // Dispatcher.Invoke runs the delegate on the UI thread and waits for it; if the
                // template has no button with that name, closeButton is null and the resulting
                // exception is logged.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    var closeButton = GetTemplateChild(FixStrings.WindowCloseString) as System.Windows.Controls.Button;
                    closeButton.IsEnabled = false;
                    closeButton.ToolTip = FixStrings.PleaseWaitString;
                }));
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        private void EnableCloseButton()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    var closeButton = GetTemplateChild(FixStrings.WindowCloseString) as System.Windows.Controls.Button;
                    closeButton.IsEnabled = true;
                    closeButton.ToolTip = FixStrings.CloseTooltipString;
                }));
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// check validation 
        /// </summary>
        protected bool Validation()
        {
            // Trim(' ') removes only spaces, so a name made only of tabs still counts as
            // non-empty.
            if (!(InputDeviceName.Text.Trim(' ').Length > 0))
            {
                var validationResult = validationService.ShowValidationPopup(InputDeviceName, Properties.Resources.PLEASE_ENTER_DEVICE_NAME);
                return validationResult;
            }
            return true;
        }

        /// <summary>
        /// CheckWaterMark and CheckWaterMarkOnLoad differ only in their text: NO_DEVICE_FOUND for
        /// an empty search result and NO_DEVICES for an empty device list.
        /// </summary>
        private void CheckWaterMark()
        {
            if (GrdDataDevices.Items.Count > 0)
            {
                emtyDeviceWaterMark.Visibility = Visibility.Hidden;
            }
            else
            {
                if (GrdDataDevices != null && GrdDataDevices.Items.Count == 0)
                {
                    emtyDeviceWaterMark.Visibility = Visibility.Visible;
                    emtyDeviceWaterMark.Text = Properties.Resources.NO_DEVICE_FOUND;
                }
            }
        }

        private void CheckWaterMarkOnLoad()
        {

            if (GrdDataDevices.Items.Count > 0)
            {
                emtyDeviceWaterMark.Visibility = Visibility.Hidden;
            }
            else
            {
                if (GrdDataDevices != null && GrdDataDevices.Items.Count == 0)
                {
                    emtyDeviceWaterMark.Visibility = Visibility.Visible;
                    emtyDeviceWaterMark.Text = Properties.Resources.NO_DEVICES;
                }
            }
        }

        private async void GetDevices()
        {
            BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_DEVICE_LIST);
            try
            {
                // Both lists are cleared in place, so the grid's bound list is emptied before the
                // await returns.
                tempDevices.Clear();
                devices.Clear();
                List<BsmDevice> bsmDevices = await deviceService.GetBsmDevices();
                tempDevices.AddRange(bsmDevices);
                devices.AddRange(bsmDevices);
                // ItemsSource is first set to null to force a rebind, because tempDevices may be
                // the same instance that is already bound.
                GrdDataDevices.ItemsSource = null;
                GrdDataDevices.ItemsSource = tempDevices;
                CheckWaterMarkOnLoad();
                Pagination(PagingMode.PAGE_COUNT_CHANGE);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
            BusyIndicatorUI.CloseBusyIndicator();
        }

        private void SearchBsmDevices()
        {
            try
            {
                // While no ItemsSource is bound, tempDevices is kept as it is and only rebound.
                if (GrdDataDevices.ItemsSource != null)
                {
                    // Search builds a new list instead of clearing the old one, so the full
                    // devices list is never changed by filtering.
                    tempDevices = new List<BsmDevice>();
                    foreach (BsmDevice device in devices)
                    {
                        // Matching is a case-insensitive substring test on name, then on baId, and
                        // each device is added at most once. For example, "ab" matches the name
                        // "LAB-1". Empty search text keeps every device.
                        if (!string.IsNullOrEmpty(InputName.Text))
                        {
                            if (device.name.ToLower().Contains(InputName.Text.ToLower()))
                            {
                                tempDevices.Add(device);
                            }
                            else if (device.baId.ToLower().Contains(InputName.Text.ToLower()))
                            {
                                tempDevices.Add(device);
                            }
                        }
                        else
                        {
                            tempDevices.Add(device);
                        }
                    }
                }
                GrdDataDevices.ItemsSource = tempDevices;
                CheckWaterMark();
                Pagination(PagingMode.PAGE_COUNT_CHANGE);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        private void Pagination(PagingMode pagingMode)
        {
            // The paging mode is passed as its integer value, and PAGE_COUNT_CHANGE is used after
            // every reload and search so that the page state is rebuilt from the current
            // tempDevices.
            GridPaginationService.Navigate((int)pagingMode, GrdDataDevices, BtnPrev, BtnNext, InputPageIndex, tempDevices, ref pageIndex, ref numberOfRecPerPage);
        }
    }
}
