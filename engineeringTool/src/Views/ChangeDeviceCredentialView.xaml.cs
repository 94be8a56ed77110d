/*
 * Lets the user set a new password on a physical device, sends it to the device over a socket and
 * then records it on the server or in the local device store. The constructor shows the device's
 * user id and turns off Yes when the open mapping holds no matching device. BtnYes_Click calls
 * Validation first, then builds a change-password command with the Base64 password and the device
 * token, sends it with Utilities.SocketConnectAndDispose and parses the JSON reply. The caller
 * gets the result through Tag and DialogResult: true on success, or false with a token status when
 * the device reports a token error.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace engineeringTool.Views
{
    public partial class ChangeDeviceCredentialView : CustomWindow
    {
        /// <summary>
        /// Device chosen by the caller. Its address, port and token are used for the socket
        /// command.
        /// </summary>
        IpToolPhysicalDevice ipToolDevice;
        /// <summary>
        /// Service used for the BAID check and the server-side password update after the device
        /// accepts the change.
        /// </summary>
        DeviceServiceCall deviceServiceCall = DeviceServiceCall.GetInstance();
        public ChangeDeviceCredentialView(IpToolPhysicalDevice ipToolPhysicalDevice, IpToolView windows)
        {
            InitializeComponent();
            ipToolDevice = ipToolPhysicalDevice;
            lblUserId.Text = ipToolPhysicalDevice.userName;
            // Runs as the window opens, so Yes may already be disabled with a message before the
            // user types anything.
            CheckMappingIsOpened(ipToolPhysicalDevice.userName);
        }

        /// <summary>
        /// Resets Yes and the message on each call, then disables Yes when the lookup finds no
        /// rows.
        /// </summary>
        protected void CheckMappingIsOpened(string userId)
        {
            btnYes.IsEnabled = true;
            InputMappingMessage.Text = string.Empty;

            DataTable deviceListFromDb = MelvobexDeviceLayer.GetMelvobexDeviceBySiteIdAndDeviceId(userId);

            // A null table and an empty table are treated the same. In both cases there is nothing
            // to update.
            if ((deviceListFromDb?.Rows.Count ?? 0) == 0)
            {
                btnYes.IsEnabled = false;

                // An empty site id means no mapping is open, so the message asks the user to open
                // one. Otherwise a mapping is open but it does not contain this user id.
                if (UserDetail.GetSiteId().Length == 0)
                {
                    InputMappingMessage.Text = UserMessages.OpenMappingfromServerOrLocalString;
                }
                else
                {
                    InputMappingMessage.Text = UserMessages.UserIdDoesNotExistInOpenMappingString;
                }
            }
        }

        /// <summary>
        /// Every step after validation runs inside one try. Any exception, such as a JSON parse
        /// failure, only stops the busy indicator and writes a log line, with no message shown to
        /// the user.
        /// </summary>
        private async void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                try
                {
                    if (Utilities.CheckInternetConnectivity())
                    {
                        busyIndicator.IsBusy = true;
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);

                        string deviceId = Utilities.GetBAIDorMelvobexIdFromUserId(lblUserId.Text);
                        // The confirm field's value is the one sent. Trim(' ') removes spaces
                        // only, so "  Abc12345" typed in both fields is sent as "Abc12345".
                        string password = _confirmPassword.Password.Trim(' ');
                        // The password goes into the command as Base64, together with the device
                        // token that the device checks.
                        string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(lblUserId.Text, Utilities.ConvertPlainTextToBase64(password), PhysicalDeviceCommand.CommandChangePassword, ipToolDevice.deviceToken));
                        EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingCredentialCommandRequestString + PhysicalDeviceCommand.CommandChangePassword);

                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);

                        SocketCommandRequestResponse requestResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);
                        // A null result or a non-success socket status is reported the same way as
                        // an empty reply: the configuration application is not running.
                        if (requestResponse != null && requestResponse.status == (int)SocketStaus.Success)
                        {
                            if (requestResponse.message.Length > 0)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingCredentailResponseString + requestResponse.message);
                                CommanResponseRootObject response = JsonConvert.DeserializeObject<CommanResponseRootObject>(requestResponse.message);
                                // The inner response is passed through SocketOnlyResponseValidate
                                // before its message or token status is read.
                                response.response = Utilities.SocketOnlyResponseValidate(response.response);
                                if (response.commandStatus == (int)DeviceCommandStatus.Success)
                                {
                                    IpToolWindowResponse windowResponse = new IpToolWindowResponse();
                                    windowResponse.response = response;
                                    // The plain password is handed back to the caller in the
                                    // window response.
                                    windowResponse.password = password;

                                    // For BAID devices the server must accept the new password
                                    // before the dialog closes. Other devices only update the
                                    // local store.
                                    if(deviceServiceCall.CheckDeviceBAID(deviceId))
                                    {
                                        string deviceClientId = MelvobexDeviceLayer.GetMelvobexDeviceId(deviceId, UserDetail.GetSiteId());
                                        // The password is sent to the server in Base64, using the
                                        // client id found for this device and site.
                                        ResponseModel updatedPassword = await deviceServiceCall.UpdateDevicePassword(UserDetail.GetSiteId(), deviceClientId, Utilities.ConvertPlainTextToBase64(password));
                                        // If the server reports FAILED, its message is shown and
                                        // the window stays open, although the device has already
                                        // changed its password.
                                        if (updatedPassword != null && updatedPassword.status == NormalStatus.FAILED.ToString())
                                        {
                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, updatedPassword.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                            return;
                                        }

                                        if (updatedPassword != null && updatedPassword.status == NormalStatus.SUCCESS.ToString())
                                        {
                                            // After the server accepts the password, the local
                                            // store gets an empty string in place of a stored
                                            // password.
                                            MelvobexDeviceLayer.UpdateDevicePassword(deviceId, string.Empty, UserDetail.GetSiteId());

                                            busyIndicator.IsBusy = false;
                                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, response.response.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                            this.Tag = windowResponse;
                                            // Setting DialogResult closes a window shown with
                                            // ShowDialog, so the caller can read Tag after the
                                            // dialog returns.
                                            DialogResult = true;
                                            return;
                                        }

                                        busyIndicator.IsBusy = false;
                                        // Reached when the status is null or is neither SUCCESS
                                        // nor FAILED. The server message is shown, or a
                                        // no-response message if there was no reply, and the
                                        // window stays open.
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, updatedPassword != null ? updatedPassword.message : UserMessages.NoResponseFromServerString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    }
                                    else
                                    {
                                        MelvobexDeviceLayer.UpdateMelvobexDevicePassword(lblUserId.Text, password, 1.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                                        
                                        busyIndicator.IsBusy = false;
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, response.response.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                        this.Tag = windowResponse;
                                        DialogResult = true;
                                    }
                                }
                                else
                                {
                                    // Any non-success device status is handled here. Only a token
                                    // error closes the window.
                                    busyIndicator.IsBusy = false;
                                    //// Check for token error
                                    if (response.response != null && response.response.tokenStatus != 0)
                                    {
                                        // A non-zero tokenStatus closes the window with
                                        // DialogResult false. The response is tagged with a
                                        // success token status so the caller can tell this apart
                                        // from a plain cancel.
                                        IpToolWindowResponse windowResponse = new IpToolWindowResponse();
                                        windowResponse.response = response;
                                        windowResponse.password = _confirmPassword.Password.Trim(' ');
                                        windowResponse.tokenStatus = (int)SocketStaus.Success;
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, response.response.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                        this.Tag = windowResponse;
                                        DialogResult = false;
                                    }
                                    else
                                    {
                                        // Any other device error shows the device message and
                                        // leaves the window open so the user can try again.
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, response.response.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    }
                                }
                            }
                            else
                            {
                                //// Show Error Message
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            }
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationApplicationIsNotRunningString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }
                    }
                    else
                    {
                        busyIndicator.IsBusy = false;
                        // Checked before any socket work, so no command is built or sent while
                        // offline.
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
                catch (Exception ex)
                {
                    busyIndicator.IsBusy = false;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Checks the fields in order and stops at the first failure: new password empty, confirm
        /// empty, the two differ, then the strength rule on each field. Each failure opens a red
        /// popup under the failing box. StaysOpen false lets the popup close when the user clicks
        /// elsewhere.
        /// </summary>
        protected bool Validation()
        {
            Popup popup = new Popup();
            TextBlock popupText = new TextBlock();

            //// Check new Password is Null
            if (_newPassword.Password.Trim(' ').Length <= 0)
            {
                popup.PlacementTarget = _newPassword;
                popupText.Text = ValidationMessage.EnterNewPasswordValidation;
                popupText.Background = Brushes.Red;
                popup.Child = popupText;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }
            //// Check confirm is empty
            else if (_confirmPassword.Password.Trim(' ').Length <= 0)
            {
                popup.PlacementTarget = _confirmPassword;
                popupText.Text = ValidationMessage.EnterConfirmPasswordValidation;
                popupText.Background = Brushes.Red;
                popup.Child = popupText;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }
            //// Both confirm and New Password mis match
            else if (_newPassword.Password != _confirmPassword.Password)
            {
                popup.PlacementTarget = _confirmPassword;
                popupText.Text = ValidationMessage.EnterConfirmAndNewPasswordSameValidation;
                popupText.Background = Brushes.Red;
                popup.Child = popupText;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }

            // This test is always true here, because both fields were already found non-empty.
            if (_newPassword.Password.Length > 0 && _confirmPassword.Password.Length > 0)
            {
                //Regex Password condition
                var regex = new System.Text.RegularExpressions.Regex("^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.{8})");
                // The pattern needs a lowercase letter, an uppercase letter, a digit and at least
                // 8 characters. "Abcdefg1" passes. "abcdefg1" fails because it has no uppercase
                // letter, and "Abc1234" fails because it has only 7 characters.
                if (regex.IsMatch(_newPassword.Password) == false)
                {
                    popup.PlacementTarget = _newPassword;
                    popupText.Text = ValidationMessage.PasswordMustContainValidation;
                    popupText.Background = Brushes.Red;
                    popup.Child = popupText;
                    popup.IsOpen = true;
                    popup.StaysOpen = false;
                    return false;
                } else if(regex.IsMatch(_confirmPassword.Password) == false)
                {
                    popup.PlacementTarget = _confirmPassword;
                    popupText.Text = ValidationMessage.PasswordMustContainValidation;
                    popupText.Background = Brushes.Red;
                    popup.Child = popupText;
                    popup.IsOpen = true;
                    popup.StaysOpen = false;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Sets the busy text through the application dispatcher. Invoke waits until the UI thread
        /// has applied it. Errors, such as the window closing during the update, are written to the
        /// log rather than thrown.
        /// </summary>
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
                {
                    busyMessageBox.Text = busyMessage;
                });
            }
            catch (Exception ex)
            {
                // Error thrown because of an update is trying to happen as the window is closing
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
    }
}
