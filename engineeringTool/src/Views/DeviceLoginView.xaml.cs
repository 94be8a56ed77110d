/*
 * A WPF dialog that logs into one physical device over a socket and then runs one of three
 * follow-up actions: a credential setup for an unconfigured device, a data reset, or a password
 * change. Four panels share a single Yes button, and BtnYes_Click picks the action from whichever
 * panel is visible. Each action serializes a JSON command, sends it with
 * Utilities.SocketConnectAndDispose, deserializes the reply into CommanResponseRootObject and
 * branches on its commandStatus. A successful normal or master login stores the reply's socket and
 * token in static fields, and the later reset, change-password and set-credential commands send
 * that token. The caller reads the outcome from DialogResult, Tag (an IpToolWindowResponse) and,
 * for reset and password change, Uid.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for DeviceLoginView.xaml
    /// </summary>
    public partial class DeviceLoginView : CustomWindow
    {
        /// <summary>
        /// Device whose address, port, user name and MAC address every command uses. It stays null
        /// until the constructor assigns it, which happens after RestLoginPanel has already run.
        /// </summary>
        private IpToolPhysicalDevice ipToolDevice;
        /// <summary>
        /// Backing list for cmbMelvobexDevice. Index 0 is always a placeholder entry, and the real
        /// devices follow it. The same instance is cleared and refilled for each device type.
        /// </summary>
        private List<MelvobexDevices> BSMDevices = new List<MelvobexDevices>();
        /// <summary>
        /// Sentinel id for the placeholder entry. It becomes the string "-1" in its melvobexId.
        /// </summary>
        private const int defaultValueOfDropDownList = -1;
        /// <summary>
        /// Parent view whose two device trees UpdateIpAddressInTree edits after a successful
        /// credential setup.
        /// </summary>
        private EngineeringToolView engineeringToolView;

        /// <summary>
        /// object of the device API service
        /// </summary>
        DeviceServiceCall deviceServiceCall = DeviceServiceCall.GetInstance();
        /// <summary>
        /// It is the default construtor of the DeviceLoginView class which initialize the components.
        /// </summary>
        /// <param name="ipToolDeviceList">List of the device</param>
        public DeviceLoginView(IpToolPhysicalDevice ipToolDeviceList, EngineeringToolView View)
        {
            // The XAML controls must exist before RestLoginPanel and the other setup calls touch
            // them.
            InitializeComponent();
            // This runs before ipToolDevice is assigned, so its user-name prefill sees a null
            // device and leaves InputUserId empty. GetDeviceDetails below fills the user id boxes
            // afterwards.
            RestLoginPanel();
            ipToolDevice = ipToolDeviceList;
            engineeringToolView = View;
            // BindDefaultDevicesFromDatabase is async void, so it returns at its first await. The
            // combo box is filled after the constructor has finished.
            BindDefaultDevicesFromDatabase((int)SsdDeviceType.DEVICE_MELVOBEX);
            rdSentinell.IsChecked = true;

            // Prefills both user id boxes from the device record. With a null device they stay
            // empty.
            GetDeviceDetails(ipToolDeviceList);
        }

        /// <summary>
        /// Copies the device's stored user name into the normal and master login boxes and makes
        /// the master box editable. A null device leaves both boxes as they are.
        /// </summary>
        private void GetDeviceDetails(IpToolPhysicalDevice ipToolPhysicalDevice)
        {
            if (ipToolPhysicalDevice != null)
            {
                InputUserId.Text = ipToolPhysicalDevice.userName;
                InputMasterUserId.Text = ipToolPhysicalDevice.userName;
                InputMasterUserId.IsEnabled = true;
                InputMasterUserId.IsReadOnly = false;
            }
        }

        /// <summary>
        /// Static, so this is shared by every instance of the window and outlives a closed dialog.
        /// Normal login on an unconfigured device and master login set it. Change password and set
        /// credential hand it back to the caller in the IpToolWindowResponse.
        /// </summary>
        private static Socket socket = null;
        /// <summary>
        /// Static session token from the latest normal login on an unconfigured device or from a
        /// master login. Reset, change password and set credential send it, so those panels only
        /// work once one of those logins has succeeded.
        /// </summary>
        private static string token = string.Empty;
        /// <summary>
        /// It is the click even of the OK button
        /// </summary>
        /// <param name="sender">Reference of the form</param>
        /// <param name="e">Events related to the click</param>
        private async void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            // Every action needs network access. Without it only the
            // NetworkConnectionIsNotAvailable message is shown and no panel changes.
            if (Utilities.CheckInternetConnectivity())
            {
                // The panel checks run in a fixed order (login, master login, reset/change
                // password, set credential), and the first visible panel decides what the shared
                // Yes button does.
                if (panelLoginDevice.Visibility == Visibility.Visible)
                {
                    // Only the first empty field is reported. An empty user id is flagged before
                    // the password is checked.
                    if (NormalLoginValidation())
                    {
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                        // The password passes through ConvertPlainTextToBase64 before
                        // PrepareCommands builds the auth-login command object, and
                        // JsonObjectToString turns that object into the string sent to the device.
                        string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(InputUserId.Text, Utilities.ConvertPlainTextToBase64(InputPassword.Password), PhysicalDeviceCommand.CommandAuthLogin));

                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingLoginRequestString);
                        try
                        {
                            busyIndicator.IsBusy = true;
                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                            SocketCommandRequestResponse socketResponse = new SocketCommandRequestResponse();
                            // The awaited result replaces the instance created on the line before.
                            // The UI thread is free while the device answers, and the busy
                            // indicator blocks input meanwhile.
                            socketResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);

                            // Two checks run in sequence: the transport status must be SUCCESS and
                            // the reply text must be non-empty. Either failure shows
                            // ConfigurationApplicationIsNotRunning, and the panel stays as it is.
                            if (socketResponse.status == (int)ApplicationStatus.SUCCESS)
                            {
                                if (socketResponse.message.Length > 0)
                                {
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingLoginResponseString + socketResponse.message);

                                    // The device reply is deserialized by Newtonsoft into the
                                    // shared response shape. Its commandStatus, response.message,
                                    // token and response fields drive every branch below.
                                    CommanResponseRootObject responseRootObjects = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketResponse.message);

                                    // A command-level failure keeps the login panel open and shows
                                    // the device's own message text.
                                    if (responseRootObjects.commandStatus == (int)ApplicationStatus.SUCCESS)
                                    {
                                        IpToolWindowResponse ipToolWindowResponse = new IpToolWindowResponse();
                                        // If true then the settings is not available in the BACnet device and need user credentials
                                        if (responseRootObjects.response.isConfigured == false)
                                        {
                                            busyIndicator.IsBusy = false;
                                            // The socket and token are kept in the static fields,
                                            // so the set-credential command sent from the next
                                            // panel can use them. The dialog stays open.
                                            socket = socketResponse.socket;
                                            token = responseRootObjects.token;
                                            // Selecting this radio before SetCredentialOfDevice
                                            // ensures the combo loaded next matches the MELVOBEX
                                            // list that method binds.
                                            rdSentinell.IsChecked = true;
                                            SetCredentialOfDevice();
                                        }
                                        else
                                        {
                                            ipToolWindowResponse.response = responseRootObjects;
                                            // On a configured device the dialog closes at once.
                                            // The caller receives the live socket, the typed
                                            // credentials, the token and the service flag.
                                            ipToolWindowResponse.socket = socketResponse.socket;
                                            ipToolWindowResponse.userId = InputUserId.Text;
                                            ipToolWindowResponse.password = InputPassword.Password;
                                            ipToolWindowResponse.token = responseRootObjects.token;
                                            // setIsServiceRunning is passed on as its string form
                                            // in the services field.
                                            ipToolWindowResponse.services = responseRootObjects.response.setIsServiceRunning.ToString();
                                            busyIndicator.IsBusy = false;
                                            // Tag carries the result object, and setting
                                            // DialogResult to true closes the modal window. Uid is
                                            // not set on this path, unlike reset and change
                                            // password.
                                            Tag = ipToolWindowResponse;
                                            DialogResult = true;
                                        }
                                    }
                                    else
                                    {
                                        busyIndicator.IsBusy = false;
                                        // The device's rejection text is shown and the login panel
                                        // stays open for another try.
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);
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
                        catch (Exception ex)
                        {
                            busyIndicator.IsBusy = false;
                            EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
                else if (panelMasterLoginDevice.Visibility == Visibility.Visible)
                {
                    // Master login uses its own pair of fields and the CommandMasterLogin command.
                    // Otherwise it follows the same request and reply steps as the normal login.
                    if (MasterLoginValidation())
                    {
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                        // The master password is encoded the same way as the normal login
                        // password.
                        string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(InputMasterUserId.Text, Utilities.ConvertPlainTextToBase64(InputMasterPassword.Password), PhysicalDeviceCommand.CommandMasterLogin));

                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingMasterLoginRequestString);
                        try
                        {
                            busyIndicator.IsBusy = true;
                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                            SocketCommandRequestResponse socketResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);

                            if (socketResponse.status == (int)ApplicationStatus.SUCCESS)
                            {
                                if (socketResponse.message.Length > 0)
                                {
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingMasterLoginResponseString + socketResponse.message);
                                    CommanResponseRootObject responseRootObjects = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketResponse.message);

                                    if (responseRootObjects.commandStatus == (int)ApplicationStatus.SUCCESS)
                                    {
                                        busyIndicator.IsBusy = false;
                                        // As with an unconfigured normal login, the socket and
                                        // token are stored statically for the reset or
                                        // change-password command sent next.
                                        socket = socketResponse.socket;
                                        // The master user id becomes the device id that the
                                        // change-password mapping check and the local MELVOBEX
                                        // update use later.
                                        InputMelvobexDeviceId.Text = InputMasterUserId.Text;
                                        token = responseRootObjects.token;
                                        // Switches to the reset/change-password panel. Neither
                                        // action runs until the user picks one and presses Submit.
                                        ResetOrChangePasswordPanel();
                                    }
                                    else
                                    {
                                        busyIndicator.IsBusy = false;
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);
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
                        catch (Exception ex)
                        {
                            busyIndicator.IsBusy = false;
                            EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
                else if (panelResetDataChangePasswordDevice.Visibility == Visibility.Visible)
                {
                    // The radio state decides which of the two actions runs. If neither radio is
                    // checked, pressing Submit does nothing.
                    if (radioButtonResetDate.IsChecked == true)
                    {
                        try
                        {
                            string message = UserMessages.AreYouSureYouWantResetString;

                            // Answering No returns without sending anything. The busy indicator
                            // has not been turned on yet, so there is nothing to undo.
                            if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                            {
                                busyIndicator.IsBusy = true;
                                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                                // The reset command carries only the command name and the stored
                                // token, with no credentials.
                                string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareResetTime(PhysicalDeviceCommand.CommandReset, token));
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingResetDeviceDataRequestString + deviceCommand);

                                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                                SocketCommandRequestResponse socketResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);

                                if (socketResponse.status == (int)ApplicationStatus.SUCCESS)
                                {
                                    if (socketResponse.message.Length > 0)
                                    {
                                        CommanResponseRootObject responseRootObjects = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketResponse.message);
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingResetDeviceDataResponseString + socketResponse.message);

                                        if (responseRootObjects.commandStatus == (int)ApplicationStatus.SUCCESS)
                                        {
                                            busyIndicator.IsBusy = false;
                                            // Uid tells the caller which action completed. Here it
                                            // is RESET, and on the change-password path it is
                                            // CHANGE_PASSWORD.
                                            Uid = IpToolCommand.RESET.ToString();
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                            // The device's confirmation is shown first, and then
                                            // the dialog closes with a true result.
                                            DialogResult = true;
                                        }
                                        else
                                        {
                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message, MessageBoxButton.OK, MessageBoxImage.Information, this);

                                            // If the token is invalid then enable the submit button and close status message and turn
                                            // back to main form
                                            if (responseRootObjects.response != null)
                                            {
                                                // A token that is no longer VALID cannot be reused.
                                                // The form re-enables Submit, clears any mapping
                                                // warning and returns to the login panel, so a new
                                                // login can fetch a fresh token.
                                                if (responseRootObjects.response.tokenStatus != (int)BACnetCommandTokenStatus.VALID)
                                                {
                                                    btnNormalYes.IsEnabled = true;
                                                    txtMappingMessage.Text = string.Empty;
                                                    BackSetCredentialToLoginPanel();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        busyIndicator.IsBusy = false;
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NoResponeFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    }
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NoResponeFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            busyIndicator.IsBusy = false;
                            EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    else if (radioChangePassword.IsChecked == true)
                    {
                        // A mismatch or a weak password stops here before any busy state or
                        // network traffic.
                        if (ChangeCredentialValidation())
                        {
                            try
                            {
                                busyIndicator.IsBusy = true;
                                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                                // The command uses the device record's stored user name, not a
                                // typed id, together with the encoded confirm password and the
                                // stored token.
                                string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(ipToolDevice.userName, Utilities.ConvertPlainTextToBase64(InputConfirmPassword.Password), PhysicalDeviceCommand.CommandChangePassword, token));
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingCredentialCommandRequestString);

                                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                                SocketCommandRequestResponse socketResponse = new SocketCommandRequestResponse();
                                socketResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);

                                if (socketResponse.status == (int)ApplicationStatus.SUCCESS)
                                {
                                    if (socketResponse.message.Length > 0)
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingCredentailResponseString + socketResponse.message);
                                        CommanResponseRootObject responseRootObjects = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketResponse.message);

                                        if (responseRootObjects.commandStatus == (int)ApplicationStatus.SUCCESS)
                                        {
                                            IpToolWindowResponse ipToolWindowResponse = new IpToolWindowResponse();
                                            // The stored static socket from the master login is
                                            // returned, not a socket from this request's reply.
                                            ipToolWindowResponse.socket = socket;
                                            ipToolWindowResponse.response = responseRootObjects;
                                            ipToolWindowResponse.password = InputConfirmPassword.Password;
                                            ipToolWindowResponse.token = token;

                                            // After the device accepts the change, the new
                                            // password is written to two local tables, one keyed
                                            // by the device's MAC address and one keyed by the
                                            // device id. The returned counts are not used to
                                            // decide the outcome.
                                            int result = IpDeviceLayer.UpdatePassword(ipToolDevice.macAddress, InputConfirmPassword.Text, (int)NormalStatusResponse.ACTIVE, UserDetail.GetUserId(), Utilities.GetCurrentDataTimeMilisecond());
                                            int resultMelvobexDevice = MelvobexDeviceLayer.UpdateMelvobexDevice(InputMelvobexDeviceId.Text, InputConfirmPassword.Password.ToString(), (int)NormalStatusResponse.ACTIVE, UserDetail.GetUserId());
                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);

                                            // The caller gets the socket, reply, new password and
                                            // token in Tag, and Uid marks the action as
                                            // CHANGE_PASSWORD.
                                            Tag = ipToolWindowResponse;
                                            Uid = IpToolCommand.CHANGE_PASSWORD.ToString();
                                            DialogResult = true;
                                        }
                                        else
                                        {
                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);

                                            // If the token is invalid then enable the submit button and close status message and turn
                                            // back to main form
                                            if (responseRootObjects.response != null)
                                            {
                                                // Same token handling as the reset path: a token
                                                // that is not VALID sends the user back to the login
                                                // panel.
                                                if (responseRootObjects.response.tokenStatus != (int)BACnetCommandTokenStatus.VALID)
                                                {
                                                    btnNormalYes.IsEnabled = true;
                                                    txtMappingMessage.Text = string.Empty;
                                                    BackSetCredentialToLoginPanel();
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
                            catch (Exception ex)
                            {
                                busyIndicator.IsBusy = false;
                                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                    }
                }
                else if (panelSetCredentialDevice.Visibility == Visibility.Visible)
                {
                    // Validation guarantees a real device is selected, so the cast below never
                    // yields the placeholder at index 0.
                    if (SetCredentialValidation())
                    {
                            // The application type is the numeric device type in string form. If
                            // both radios were checked, the later Sentinell check would win. If
                            // neither is checked, the string stays empty.
                            string applicationType = string.Empty;
                            if (rdMivono.IsChecked == true)
                                applicationType = ((int)SsdDeviceType.DEVICE_MIVONO).ToString();
                            if (rdSentinell.IsChecked == true)
                                applicationType = ((int)SsdDeviceType.DEVICE_MELVOBEX).ToString();
                            // SelectedItem is read as a MelvobexDevices, and its deviceName goes
                            // into the command while its deviceClientId goes to the server update.
                            MelvobexDevices melvobexDevices = cmbMelvobexDevice.SelectedItem as MelvobexDevices;

                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                            // The set-credential command combines the site id, the user id, the
                            // encoded password, the typed BACnet device id, the application type,
                            // the selected device name and the stored token.
                            string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareSetCredentialCommands(UserDetail.GetSiteId(),
                                InputSetCredUserId.Text, Utilities.ConvertPlainTextToBase64(InputSetCredPassword.Password),
                                InputBACnetDeviceId.Text, applicationType, melvobexDevices.deviceName, PhysicalDeviceCommand.CommandSetCredentials, token));

                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.UpdatingDevicePasswordString);

                            EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingSetCredentialDataRequestString);
                            try
                            {
                                busyIndicator.IsBusy = true;
                                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                                // The device is configured first. The server-side password update
                                // below runs only after the device reports success.
                                SocketCommandRequestResponse socketResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);

                                if (socketResponse.status == (int)ApplicationStatus.SUCCESS)
                                {
                                    if (socketResponse.message.Length > 0)
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingSetCredentialDataResponseString + socketResponse.message);

                                        CommanResponseRootObject responseRootObjects = JsonConvert.DeserializeObject<CommanResponseRootObject>(socketResponse.message);

                                        if (responseRootObjects.commandStatus == (int)ApplicationStatus.SUCCESS)
                                        {
                                            // The result object is built before the server call
                                            // but is handed to the caller only when the server
                                            // also reports SUCCESS.
                                            IpToolWindowResponse ipToolWindowResponse = new IpToolWindowResponse();
                                            ipToolWindowResponse.userId = InputSetCredUserId.Text;
                                            ipToolWindowResponse.password = InputSetCredPassword.Password;
                                            ipToolWindowResponse.socket = socket;
                                            ipToolWindowResponse.response = responseRootObjects;
                                            ipToolWindowResponse.services = responseRootObjects.response.setIsServiceRunning.ToString();
                                            ipToolWindowResponse.token = token;

                                            // The same encoded password is sent to the server for
                                            // the selected device's client id, so the server
                                            // record and the device hold matching credentials.
                                            ResponseModel updatedPassword = await deviceServiceCall.UpdateDevicePassword(UserDetail.GetSiteId(), melvobexDevices.deviceClientId, Utilities.ConvertPlainTextToBase64(InputSetCredPassword.Password));

                                            // There are three outcomes. FAILED shows the server's
                                            // message, SUCCESS closes the dialog, and a null reply
                                            // or any other status shows the server's message or
                                            // NoResponseFromServer. In the first and last cases
                                            // the device has already accepted the new credentials,
                                            // but the dialog stays open.
                                            if (updatedPassword != null && updatedPassword.status == NormalStatus.FAILED.ToString())
                                            {
                                                busyIndicator.IsBusy = false;
                                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, updatedPassword.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                            }
                                            else if (updatedPassword != null && updatedPassword.status == NormalStatus.SUCCESS.ToString())
                                            {
                                                // InputSetCredUserId holds the selected device's
                                                // deviceClientId, copied in by the combo's selection
                                                // handler, so it matches tree node ids.
                                                UpdateIpAddressInTree(InputSetCredUserId.Text, ipToolDevice.ipAddress);
                                                busyIndicator.IsBusy = false;
                                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);
                                                Tag = ipToolWindowResponse;
                                                DialogResult = true;
                                            }
                                            else
                                            {
                                                busyIndicator.IsBusy = false;
                                                // Falls back to the generic no-response text when
                                                // the reply is null or carries no message.
                                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, updatedPassword != null && !string.IsNullOrEmpty(updatedPassword.message) ? updatedPassword.message : UserMessages.NoResponseFromServerString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                            }
                                        }
                                        else
                                        {
                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, responseRootObjects.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, this);

                                            // If the token is invalid then enable the submit button and close status message and turn
                                            // back to main form
                                            if (responseRootObjects.response != null && responseRootObjects.response.tokenStatus != (int)BACnetCommandTokenStatus.VALID)
                                            {
                                                // A token rejection on this path also drops back to
                                                // the login panel, where the next login yields a new
                                                // token.
                                                btnNormalYes.IsEnabled = true;
                                                txtMappingMessage.Text = string.Empty;
                                                BackSetCredentialToLoginPanel();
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
                            catch (Exception ex)
                            {
                                busyIndicator.IsBusy = false;
                                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                    }
                }
            }
            else
            {
                // Shown when the connectivity check fails. Nothing is sent and the visible panel
                // does not change.
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        /// <summary>
        /// This is the click event of the cancel button
        /// </summary>
        /// <param name="sender">Reference of the form</param>
        /// <param name="e">Events relate to the End credentials</param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the window on the login, master and reset/change-password panels.
            if ((panelLoginDevice.Visibility == Visibility.Visible))
            {
                Close();
            }
            else if ((panelMasterLoginDevice.Visibility == Visibility.Visible))
            {
                Close();
            }
            else if ((panelResetDataChangePasswordDevice.Visibility == Visibility.Visible))
            {
                Close();
            }
            else if ((panelSetCredentialDevice.Visibility == Visibility.Visible))
            {
                // On the credential setup panel Cancel does not close the window. It goes back to
                // the login panel instead.
                BackSetCredentialToLoginPanel();
            }
        }

        /// <summary>
        /// This is the click event for the hyper link forgot password.
        /// </summary>
        /// <param name="sender">Refrece of the form</param>
        /// <param name="e">Event relates end credential</param>
        private void BtnForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            // Clears any mapping warning left from the change-password panel before the master
            // login panel is shown.
            btnNormalYes.IsEnabled = true;
            txtMappingMessage.Text = String.Empty;
            MasterLoginPanel();
        }

        /// <summary>
        /// This is the click event of the reset data or change password radio button is selected
        /// </summary>
        /// <param name="sender">Reference of the form</param>
        /// <param name="e">Events relate to the End credentials</param>
        private void BtnChangeActionType_Click(object sender, RoutedEventArgs e)
        {
            // Each choice also sizes the window. Reset needs only the short layout (170), while
            // change password needs 270 to show the password fields.
            if (radioButtonResetDate.IsChecked == true)
            {
                this.Height = 170;
                btnNormalYes.IsEnabled = true;
                txtMappingMessage.Text = String.Empty;
            }
            else if (radioChangePassword.IsChecked == true)
            {
                this.Height = 270;
                // The mapping check may disable Submit and show a warning when the device id has
                // no local mapping.
                CheckMelvobexMappingByDeviceId(InputMelvobexDeviceId.Text);
            }
        }

        /// <summary>
        /// Walks both device trees of the parent view and rewrites the header and stored IP address
        /// of every node whose id equals clientId, not just the first. An exception is logged and
        /// swallowed, so a tree problem never blocks closing the dialog.
        /// </summary>
        private void UpdateIpAddressInTree(string clientId, string addressId)
        {
            try
            {
                foreach (TreeViewData mivonoDevice in engineeringToolView.observableCollectionMivonoDeviceTree)
                {
                    if (mivonoDevice.id == clientId)
                    {
                        // The header text is rebuilt from the node's unchanged headerName plus the
                        // new address, so repeated updates do not stack addresses.
                        mivonoDevice.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader((int)SsdDeviceType.DEVICE_IP_TOOL, mivonoDevice.headerName, addressId);
                        mivonoDevice.property.ipAddress = addressId;
                    }
                }
                // The same matching and update run over the MELVOBEX tree, so a client id present
                // in both trees is updated in both.
                foreach (TreeViewData melvobexDevice in engineeringToolView.observableCollectionMelvobexDeviceTree)
                {
                    if (melvobexDevice.id == clientId)
                    {
                        melvobexDevice.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader((int)SsdDeviceType.DEVICE_IP_TOOL, melvobexDevice.headerName, addressId);
                        melvobexDevice.property.ipAddress = addressId;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }
        }

        /// <summary>
        /// Shows only the login panel and the Close button and restores the short height. Unlike
        /// RestLoginPanel, it does not clear inputs or reset the title and Yes button text.
        /// </summary>
        private void BackSetCredentialToLoginPanel()
        {
            panelLoginDevice.Visibility = Visibility.Visible;
            panelMasterLoginDevice.Visibility = Visibility.Collapsed;
            panelResetDataChangePasswordDevice.Visibility = Visibility.Collapsed;
            panelSetCredentialDevice.Visibility = Visibility.Collapsed;

            // The Cancel button's label changes back from CancelString to the close text, matching
            // its close behaviour on this panel.
            btnNormalCancel.Visibility = Visibility.Visible;
            btnNormalCancel.Content = FixStrings.CloseTooltipString;
            BtnBackCancel.Visibility = Visibility.Collapsed;

            // Collapses the taller set-credential layout (320) back to the login size.
            this.Height = 170;
        }

        /// <summary>
        /// Puts the dialog back to the initial login state. It empties both login and master login
        /// fields and restores the title and button text, then prefills the user id from the device
        /// when one is known.
        /// </summary>
        private void RestLoginPanel()
        {
            // Only three panels are switched here, and panelSetCredentialDevice keeps its current
            // visibility.
            panelLoginDevice.Visibility = Visibility.Visible;
            panelMasterLoginDevice.Visibility = Visibility.Collapsed;
            panelResetDataChangePasswordDevice.Visibility = Visibility.Collapsed;

            this.Title = FixStrings.LoginDeviceString;
            btnNormalYes.Width = 70;
            btnNormalYes.Content = FixStrings.LoginString;
            InputPassword.Password = string.Empty;
            InputUserId.Text = string.Empty;
            InputUserId.IsEnabled = true;
            
            InputMasterPassword.Password = string.Empty;
            InputMasterUserId.Text = string.Empty;

            btnNormalCancel.Visibility = Visibility.Visible;
            btnNormalCancel.Content = FixStrings.CloseTooltipString;
            BtnBackCancel.Visibility = Visibility.Collapsed;
            // A null device or null user name both give an empty user id box.
            InputUserId.Text = ipToolDevice != null ? ipToolDevice.userName != null ? ipToolDevice.userName : string.Empty : string.Empty;

            this.Height = 170;
        }

        /// <summary>
        /// Shows the master login panel and clears the normal login fields so the two credential
        /// sets do not mix. It shows the Back button and prefills the master user id from the
        /// device's user name.
        /// </summary>
        private void MasterLoginPanel()
        {
            panelLoginDevice.Visibility = Visibility.Collapsed;
            panelMasterLoginDevice.Visibility = Visibility.Visible;
            panelResetDataChangePasswordDevice.Visibility = Visibility.Collapsed;
            this.Title = FixStrings.MasterLoginString;
            btnNormalYes.Width = 115;
            btnNormalYes.Content = FixStrings.MasterLoginString;
            InputPassword.Password = string.Empty;
            InputUserId.Text = string.Empty;
            btnNormalCancel.Visibility = Visibility.Visible;
            BtnBackCancel.Visibility = Visibility.Visible;
            // Same null handling as the login prefill: a missing device or user name leaves the
            // box empty.
            InputMasterUserId.Text = ipToolDevice != null ? ipToolDevice.userName != null ? ipToolDevice.userName : string.Empty : string.Empty;

            this.Height = 170;
        }

        /// <summary>
        /// Shows the reset/change-password choice after a successful master login. The height
        /// starts at the short 170, and BtnChangeActionType_Click enlarges it when change password
        /// is picked.
        /// </summary>
        private void ResetOrChangePasswordPanel()
        {
            panelLoginDevice.Visibility = Visibility.Collapsed;
            panelMasterLoginDevice.Visibility = Visibility.Collapsed;
            panelResetDataChangePasswordDevice.Visibility = Visibility.Visible;
            this.Title = FixStrings.ResetDataChangePasswordString;
            btnNormalYes.Width = 100;
            btnNormalYes.Content = FixStrings.SubmitString;
            InputPassword.Password = string.Empty;
            InputUserId.Text = string.Empty;
            btnNormalCancel.Visibility = Visibility.Visible;
            BtnBackCancel.Visibility = Visibility.Visible;

            // The height is not matched to a radio that is already checked. It only changes when
            // the radio click handler runs.
            this.Height = 170;
        }

        /// <summary>
        /// Switches to the credential setup panel after a normal login finds the device
        /// unconfigured. It reloads the MELVOBEX device list, clears the setup fields and labels
        /// Cancel as a step back to the login panel.
        /// </summary>
        private void SetCredentialOfDevice()
        {
            // This async load returns at its first await. The combo has no items yet when
            // SelectedIndex is set below, and the load selects index 0 itself once the list
            // arrives.
            BindDefaultDevicesFromDatabase((int)SsdDeviceType.DEVICE_MELVOBEX);

            panelLoginDevice.Visibility = Visibility.Collapsed;
            panelMasterLoginDevice.Visibility = Visibility.Collapsed;
            panelResetDataChangePasswordDevice.Visibility = Visibility.Collapsed;
            panelSetCredentialDevice.Visibility = Visibility.Visible;

            this.Title = FixStrings.SetDeviceCredentialString;
            btnNormalYes.Width = 100;
            btnNormalYes.Content = FixStrings.SubmitString;
            // When this line runs the combo usually has no ItemsSource, so the line has no visible
            // effect until the load completes.
            cmbMelvobexDevice.SelectedIndex = 0;
            InputBACnetDeviceId.Text = string.Empty;
            InputSetCredUserId.Text = string.Empty;
            InputSetCredPassword.Text = string.Empty;
            InputSetCredConfirmPassword.Text = string.Empty;

            btnNormalCancel.Visibility = Visibility.Visible;
            // Labelled Cancel because BtnCancel_Click returns to the login panel from here instead
            // of closing.
            btnNormalCancel.Content = FixStrings.CancelString;
            BtnBackCancel.Visibility = Visibility.Collapsed;


            // The tallest layout, which fits the device type radios, the combo and four input
            // fields.
            this.Height = 320;
        }

        /// <summary>
        /// Allows a password change only when a local MELVOBEX mapping exists for the given device
        /// id. Submit is first re-enabled and the warning cleared, then disabled again with a
        /// message if the lookup finds nothing.
        /// </summary>
        protected void CheckMelvobexMappingByDeviceId(string userId)
        {
            btnNormalYes.IsEnabled = true;
            txtMappingMessage.Text = String.Empty;

            // The table's row count decides the result, and a null table counts as zero rows.
            DataTable smDevice = MelvobexDeviceLayer.GetMelvobexDeviceBySiteIdAndDeviceId(userId);
            if ((smDevice != null ? smDevice.Rows.Count : 0) == 0)
            {
                btnNormalYes.IsEnabled = false;

                // An empty site id gets a message asking the user to open a mapping. A site id
                // with no matching row gets a mapping-not-available message.
                if (UserDetail.GetSiteId().Length == 0)
                    txtMappingMessage.Text = UserMessages.OpenMappingfromServerOrLocalString;
                else
                    txtMappingMessage.Text = UserMessages.MappingNotAvailableString;
            }
        }

        /// <summary>
        /// Copies the selected device's client id into the set-credential user id box and locks
        /// that box, so the user id always matches the chosen device.
        /// </summary>
        private void CmbMelvobexDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox combo = sender as ComboBox;
                MelvobexDevices melvobexDevices = combo.SelectedItem as MelvobexDevices;
                // A cleared list (null SelectedItem) or the placeholder with its empty client id
                // both leave the box empty.
                InputSetCredUserId.Text = melvobexDevices != null ? melvobexDevices.deviceClientId != null ? melvobexDevices.deviceClientId : string.Empty : string.Empty;
                // The box is disabled even when empty, so the user cannot type an id that belongs
                // to no device.
                InputSetCredUserId.IsEnabled = false;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }
        }

        /// <summary>
        /// Checks that the login user id and password are both non-empty. The first empty field
        /// gets a popup, and the popup's return value becomes the result.
        /// </summary>
        protected Boolean NormalLoginValidation()
        {
            if (InputUserId.Text.Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputUserId, ValidationMessage.EnterUserIdValidation);
            }
            else if (InputPassword.Text.Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputPassword, ValidationMessage.EnterUserPasswordValidation);
            }
            return true;
        }

        /// <summary>
        /// Same check as the normal login, applied to the master login fields with master-specific
        /// messages.
        /// </summary>
        protected Boolean MasterLoginValidation()
        {
            if (InputMasterUserId.Text.Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputMasterUserId, ValidationMessage.UserIdEmptyValidation);
            }
            else if (InputMasterPassword.Text.Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputMasterPassword, ValidationMessage.EnterMasterPasswordValidation);
            }
            return true;
        }

        /// <summary>
        /// Validates the credential setup form top to bottom and stops at the first failure. The
        /// checks are: a real device selected, a BACnet id present, a user id present, both
        /// passwords present, password strength, matching passwords, and a BACnet id that is an
        /// integer from 10 to 999999.
        /// </summary>
        protected Boolean SetCredentialValidation()
        {
            // SelectedIndex -1 (nothing loaded) and 0 (the placeholder) both count as no
            // selection.
            if (cmbMelvobexDevice.SelectedIndex <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(cmbMelvobexDevice, ValidationMessage.EnterMelvobexDeviceValidation);
            }
            else if (InputBACnetDeviceId.Text.Trim(' ').Length <= 0)
            {
                // Trim(' ') removes only space characters, so an id made only of spaces counts as
                // empty.
                return ValidationService.GetInstance().ShowValidationPopup(InputBACnetDeviceId, ValidationMessage.EnterBacnetDeviceIdValidation);
            }
            else if (InputSetCredUserId.Text.Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputSetCredUserId, ValidationMessage.EnterUserIdValidation);
            }
            else if (InputSetCredPassword.Password.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputSetCredPassword, ValidationMessage.EnterUserPasswordValidation);
            }
            else if (InputSetCredConfirmPassword.Password.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputSetCredConfirmPassword, ValidationMessage.AddConfirmPasswordValidation);
            }
            else if (InputSetCredPassword.Password.Length > 0 && InputSetCredConfirmPassword.Password.Length > 0)
            {
                // The lookaheads require a lowercase letter, an uppercase letter, a digit and at
                // least eight characters. For example "Abcdefg1" passes, "abcdefg1" fails for lack
                // of an uppercase letter, and "Abc1" fails on length.
                Regex passwordRegex = new Regex("^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.{8})");
                if (!passwordRegex.IsMatch(InputSetCredPassword.Password))
                {
                    return ValidationService.GetInstance().ShowValidationPopup(InputSetCredPassword, ValidationMessage.PasswordMustContainValidation);
                }
                else if (!(InputSetCredConfirmPassword.Password == InputSetCredPassword.Password))
                {
                    return ValidationService.GetInstance().ShowValidationPopup(InputSetCredConfirmPassword, ValidationMessage.EnterConfirmAndNewPasswordSameValidation);
                }
                else
                {
                    try
                    {
                        // int.Parse throws on non-numeric text such as "12a" and on values past
                        // Int32 range such as "9999999999". Both cases end in the integer message
                        // in the catch block below.
                        int intNumber = int.Parse(InputBACnetDeviceId.Text.Trim(' '));
                        // Negative ids such as "-5" get their own message before the range check.
                        if (intNumber < 0)
                        {
                            return ValidationService.GetInstance().ShowValidationPopup(InputBACnetDeviceId, ValidationMessage.EnterPositiveNumberValidation);
                        }
                        else if (intNumber > 999999 || intNumber < 10)
                        {
                            // The accepted range is 10 to 999999 inclusive. For example 5 and
                            // 1000000 are rejected, while 10 and 999999 pass.
                            return ValidationService.GetInstance().ShowValidationPopup(InputBACnetDeviceId, ValidationMessage.EnterNumberBetween10To999999Validation);
                        }
                    }
                    catch (Exception)
                    {
                        // Any parse failure is reported as a request for a whole number.
                        return ValidationService.GetInstance().ShowValidationPopup(InputBACnetDeviceId, ValidationMessage.EnterIntegerNumberValidation);
                    }
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates the change-password form. It needs a device id and both password fields filled
        /// and identical, and the new password must meet the same strength pattern as credential
        /// setup.
        /// </summary>
        protected Boolean ChangeCredentialValidation()
        {
            if (InputMelvobexDeviceId.Text.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputMelvobexDeviceId, ValidationMessage.EmptyMelvobexDeviceValidation);
            }
            else if (InputNewPassword.Password.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputNewPassword, ValidationMessage.EnterUserPasswordValidation);
            }
            else if (InputConfirmPassword.Password.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputConfirmPassword, ValidationMessage.AddConfirmPasswordValidation);
            }
            else if ((InputNewPassword.Password != InputConfirmPassword.Password))
            {
                // Equality is checked before strength, so "abc" typed twice is reported as too
                // weak, while "Abcdefg1" and "Abcdefg2" are reported as different.
                return ValidationService.GetInstance().ShowValidationPopup(InputConfirmPassword, ValidationMessage.EnterConfirmAndNewPasswordSameValidation);
            }
            else if (InputNewPassword.Password.Length > 0 && InputConfirmPassword.Password.Length > 0)
            {
                // The same lookahead rule as in SetCredentialValidation: a lowercase letter, an
                // uppercase letter, a digit and at least eight characters.
                Regex passwordRegex = new Regex("^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.{8})");
                if (!passwordRegex.IsMatch(InputNewPassword.Password))
                {
                    return ValidationService.GetInstance().ShowValidationPopup(InputNewPassword, ValidationMessage.PasswordMustContainValidation);
                }
                else if (!passwordRegex.IsMatch(InputConfirmPassword.Password))
                {
                    return ValidationService.GetInstance().ShowValidationPopup(InputConfirmPassword, ValidationMessage.PasswordMustContainValidation);
                }
            }
            return true;
        }
        /// <summary>
        /// Sets the busy indicator text through the application dispatcher, so callers on any
        /// thread can use it. Exceptions are logged and never reach the caller.
        /// </summary>
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Dispatcher.Invoke runs the update on the UI thread and waits for it, so the new
                // text is in place before the next step runs.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception e)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + e.Message);
            }
        }

        /// <summary>
        /// The Back button clears any mapping warning, re-enables Submit and returns to a freshly
        /// reset login panel.
        /// </summary>
        private void BtnBackCancel_Click(object sender, RoutedEventArgs e)
        {
            btnNormalYes.IsEnabled = true;
            txtMappingMessage.Text = String.Empty;
            RestLoginPanel();
        }

        /// <summary>
        /// Reloads the device combo with MIVONO devices. Load errors are logged instead of raised.
        /// </summary>
        private void rdMivono_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                BindDefaultDevicesFromDatabase((int)SsdDeviceType.DEVICE_MIVONO);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reloads the device combo with MELVOBEX devices and logs any exception from the start of
        /// the load.
        /// </summary>
        private void rdSentinell_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                BindDefaultDevicesFromDatabase((int)SsdDeviceType.DEVICE_MELVOBEX);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
        /// <summary>
        /// async void, so callers cannot await it. Control returns to them at the first await, and
        /// the try/catch in the radio handlers only sees exceptions thrown before that point.
        /// </summary>
        public async void BindDefaultDevicesFromDatabase(int deviceType)
        {
            // Clearing ItemsSource first makes the combo re-read the reused BSMDevices list when
            // it is assigned again below, since a plain List raises no change notifications.
            cmbMelvobexDevice.ItemsSource = null;
            // When the fetch returns null or an empty list, ItemsSource stays null and the combo
            // is empty. SetCredentialValidation then fails at the device check.
            List<BsmDevice> bsmDevices = await DeviceService.GetInstance().GetBsmDevices();
            if (bsmDevices != null && bsmDevices.Count > 0)
            {
                if (deviceType == (int)SsdDeviceType.DEVICE_MELVOBEX)
                {
                    // Only the two known device types clear the list and add a placeholder. Any
                    // other type value appends to whatever the list already holds.
                    BSMDevices.Clear();
                    txtDeviceName.Text = FixStrings.SET_MELVOBEX_DEVICE;
                    // The placeholder has an empty client id and the "-1" sentinel id, and
                    // validation rejects it by its index 0.
                    BSMDevices.Add(new MelvobexDevices { deviceClientId = string.Empty, melvobexId = defaultValueOfDropDownList.ToString(), deviceName = FixStrings.SelectMelvobexDeviceString });
                }
                // A separate if, not else-if. Since the two type values differ, at most one of
                // these blocks runs.
                if (deviceType == (int)SsdDeviceType.DEVICE_MIVONO)
                {
                    BSMDevices.Clear();
                    txtDeviceName.Text = FixStrings.SET_MIVONO_DEVICE;
                    BSMDevices.Add(new MelvobexDevices { deviceClientId = string.Empty, melvobexId = defaultValueOfDropDownList.ToString(), deviceName = FixStrings.SelectMivonoDeviceString });
                }
                // Appends the matching devices after the placeholder.
                BindBSMDevices(bsmDevices, deviceType);
                // The combo is rebound and set to the placeholder, which also runs the selection
                // handler and clears the user id box.
                cmbMelvobexDevice.ItemsSource = BSMDevices;
                cmbMelvobexDevice.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Appends to BSMDevices every fetched device whose deviceType string equals the requested
        /// type's number, that has a site with an id, and whose own id is non-empty.
        /// </summary>
        public void BindBSMDevices(List<BsmDevice> bsmDevices, int deviceType)
        {
            foreach (BsmDevice bsmDevice in bsmDevices)
            {
                if (BSMDevices != null)
                {
                    // The type is compared as text, so a requested type of 3 matches "3" but not
                    // "03" or " 3".
                    if (bsmDevice.deviceType == deviceType.ToString() && bsmDevice.site != null && bsmDevice.site.id != null && bsmDevice.id.Length > 0)
                    {
                        // Each entry keeps the client id used for the server password update, the
                        // device id and the display name used in the setup command.
                        BSMDevices.Add(new MelvobexDevices
                        {
                            deviceClientId = bsmDevice.deviceClientId,
                            melvobexId = bsmDevice.id,
                            deviceName = bsmDevice.name
                        });
                    }
                }
            }
        }
    }
}
