/*
 * Lets the user set the login server URL on a physical device, filling in a default from
 * configuration when the device has a blank URL. BtnYes_Click calls Validation to require an
 * absolute http or https address, then sends a set-URLs command with the trimmed URL, the
 * start-configuration flag and the device token over a socket, and parses the JSON reply. The
 * caller gets the result through Tag and DialogResult: true on success, or false with a token
 * status on a token error, and the login URL and configuration flag are carried back each time.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.Data.SQLite;

namespace engineeringTool.Views
{
    public partial class SetDeviceBaseUrlView : CustomWindow
    {
        IpToolPhysicalDevice ipToolDevice;
        /// <summary>
        /// Never assigned in the code shown, so the responses built here carry its current value,
        /// null.
        /// </summary>
        Socket clientSocket = null;
        /// <summary>
        /// Set from the configuration checkbox when Yes is clicked, then passed into both the
        /// command and the window response.
        /// </summary>
        bool isConfigChecked = false;
        public SetDeviceBaseUrlView(IpToolPhysicalDevice ipToolPhysicalDevice, IpToolView windows)
        {
            InitializeComponent();
            ipToolDevice = ipToolPhysicalDevice;
            // Fills the URL box before the user sees the window.
            GetDeviceUrlsDetails(ipToolPhysicalDevice);
        }
        /// <summary>
        /// Get Device Url Details
        /// </summary>
        /// <param name="ipToolPhysicalDevice"></param>
        private void GetDeviceUrlsDetails(IpToolPhysicalDevice ipToolPhysicalDevice)
        {
            //// Check Devices is not nulls and empty
            if (ipToolPhysicalDevice != null)
            {
                // A null URL from the device leaves the box empty and skips the fallback below.
                // Only an empty or spaces-only value triggers it.
                InputServerUrl.Text = ipToolPhysicalDevice.baseUrlForLogin;
                //// If URls from configuration is empty get the device Url from SiteDeviceToMappingUrl
                if (ipToolPhysicalDevice.baseUrlForLogin!=null && ipToolPhysicalDevice.baseUrlForLogin.Trim(' ').Length == 0)
                {
                    GetSiteMapping();
                }
            }
        }
        private void GetSiteMapping()
        {
            try
            {
                // Uses the AUTH URL from configuration as the default. If the lookup throws, the
                // box keeps the device's blank value and the error is logged.
                InputServerUrl.Text = ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString());
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
        private async void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    //// Check isConfigCheckbox is checked
                    //// If checked start Configuration at login
                    if (chkConfiguration.IsChecked == true)
                    {
                        isConfigChecked = true;
                    }
                    busyIndicator.IsBusy = true;
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.PreparingCommandString);
                    // The URL is trimmed of spaces before sending, but Validation checks the
                    // untrimmed text. The second URL argument is always empty.
                    string deviceCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareUrlCommands(PhysicalDeviceCommand.CommandSetUrls, InputServerUrl.Text.Trim(' '), string.Empty, isConfigChecked, ipToolDevice.deviceToken));
                    EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingCommandRequestString + deviceCommand);
                    try
                    {
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ConnectingToDeviceString);
                        SocketCommandRequestResponse requestResponse = await Utilities.SocketConnectAndDispose(ipToolDevice.ipAddress, ipToolDevice.portNo, deviceCommand);
                        // A null result, a failed socket status or an empty message all show that
                        // the configuration application is not running.
                        if (requestResponse != null && requestResponse.status == (int)SocketStaus.Success)
                        {
                            if (requestResponse.message.Length > 0)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + BusyIndicatorMessageAndActionListeners.PreparingResponseString + requestResponse.message);
                                CommanResponseRootObject response = JsonConvert.DeserializeObject<CommanResponseRootObject>(requestResponse.message);
                                // The inner response is passed through SocketOnlyResponseValidate
                                // before its message or token status is read.
                                response.response = Utilities.SocketOnlyResponseValidate(response.response);
                                if (response.commandStatus == (int)DeviceCommandStatus.Success)
                                {
                                    IpToolWindowResponse windowResponse = new IpToolWindowResponse();
                                    windowResponse.socket = clientSocket;
                                    windowResponse.response = response;
                                    windowResponse.isConfig = isConfigChecked;
                                    windowResponse.loginUrl = InputServerUrl.Text.Trim(' ');
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ConfigurationUrlUpdatedSuccessString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    this.Tag = windowResponse;
                                    busyIndicator.IsBusy = false;
                                    // Setting DialogResult closes the dialog. The caller then
                                    // reads the URL and configuration flag from Tag.
                                    DialogResult = true;
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    // The device's message is shown first. A token error then
                                    // closes the window, while any other error leaves it open to
                                    // try again.
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, response.response.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    //// Check for token error
                                    if (response.response != null && response.response.tokenStatus != 0)
                                    {
                                        IpToolWindowResponse windowResponse = new IpToolWindowResponse();
                                        windowResponse.socket = clientSocket;
                                        windowResponse.response = response;
                                        windowResponse.loginUrl = InputServerUrl.Text.Trim(' ');
                                        windowResponse.isConfig = isConfigChecked;
                                        // A success token status marks this close as a token error
                                        // that the caller must handle, as opposed to a cancel.
                                        windowResponse.tokenStatus = (int)SocketStaus.Success;
                                        this.Tag = windowResponse;
                                        DialogResult = false;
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
                    catch (Exception)
                    {
                        busyIndicator.IsBusy = false;
                        //// No response from the device
                        EtLogs.WriteLine(FixStrings.TraceInformationString + UserMessages.NoResponeFromDeviceString);
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NoResponeFromDeviceString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
                else
                {
                    busyIndicator.IsBusy = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.NetworkConnectionIsNotAvailableString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                }
            }
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        protected bool Validation()
        {
            bool validUri = Uri.TryCreate(InputServerUrl.Text, UriKind.Absolute, out Uri uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
            Popup popup = new Popup();
            TextBlock popupText = new TextBlock();
            //// Check Login Server Url is empty
            if (InputServerUrl.Text.Length <= 0)
            {
                popup.PlacementTarget = InputServerUrl;
                popupText.Text = ValidationMessage.EnterLoginUrlValidation;
                popupText.Background = Brushes.Red;
                popup.Child = popupText;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }
            else if (!validUri)
            {
                popup.PlacementTarget = InputServerUrl;
                popupText.Text = ValidationMessage.EnterValidLoginUrlValidation;
                popupText.Background = Brushes.Red;
                popup.Child = popupText;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sets the busy text synchronously through the application dispatcher. Exceptions, such as
        /// those raised while the window closes, are ignored without logging.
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
            catch (Exception)
            {
                // Error thrown because of an update is trying to happen as the window is closing
            }
        }
    }
}
