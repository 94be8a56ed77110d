/*
 * Adds one Trend outstation device under the selected tree item by asking the network for it. The
 * constructor keeps the main view, the VCNC port and the item, and switches to the MSTP panel for
 * items of type 995. The Yes handler acts only on those items. It checks the outstation number,
 * needs a port with a trend device, and reuses or starts the shared UDP transport. It then rejects
 * numbers already used by a child node, queries the device, and adds it to the main view's tree.
 * While that query runs, the main view's trendClient.sendingSingleRequest flag is true. Both
 * validators show their messages through StayOpenValidationPopup.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Trend;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for TrendSingleDeviceView.xaml
    /// </summary>
    public partial class TrendSingleDeviceView : CustomWindow
    {
        #region Fields
        /// <summary>
        /// Tree item the device is added under; its childNodes are checked for duplicates and its
        /// lanNumber is sent with the query.
        /// </summary>
        TreeViewData selectedTreeViewData;
        EngineeringToolView engineeringView;
        /// <summary>
        /// Port chosen in the main view; its trendDevice is the device the MSTP query goes through.
        /// </summary>
        private ViewVCNCTrendPort viewVCNCTrendPort;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TrendSingleDeviceView(string headerString, TreeViewData selectedItem, ViewVCNCTrendPort viewVCNC, EngineeringToolView windows)
        {
            InitializeComponent();
            engineeringView = windows;
            viewVCNCTrendPort = viewVCNC;
            selectedTreeViewData = selectedItem;
            ShowIPAndMSTPPanel(selectedItem);
            Title = headerString;

        }

        /// <summary>
        /// To show both IP and MSTP panel depending upon the selected item
        /// </summary>
        private void ShowIPAndMSTPPanel(TreeViewData selectedItem)
        {
            // For property type 995 the MSTP panel replaces the IP panel; other types keep the
            // panels' default visibility.
            if (selectedItem.property.type == 995)
            {
                IPMstp.Visibility = Visibility.Visible;
                IPPanel.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Add BACnet IP Device
        /// </summary>
        private async void BtnAddBACnetDeviceYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starting instance, replaced by the main view's transport when that one is still
                // running.
                TTransport testUDPClient = TTransport.getInstance();
                TrendSignleDeviceClient trendSignleDeviceClient = new TrendSignleDeviceClient();
                // For items of any other type the handler does nothing.
                if (selectedTreeViewData.property.type == 995)
                {
                    if (MstpValidation())
                    {
                        // With no child node list, nothing happens and no message is shown.
                        if (selectedTreeViewData.childNodes != null)
                        {
                            busyIndicator.IsBusy = true;
                            SetBusyIndicatorMessage(FixStrings.CHECKING_DEVICE_ON_THE_NETWORK);
                            // No port or a port without a trend device ends the attempt with a
                            // prompt to choose a VCNC port.
                            if (viewVCNCTrendPort == null || (viewVCNCTrendPort != null && viewVCNCTrendPort.trendDevice == null))
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.SELECT_VCNCS_PORT, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                return;
                            }
                            testUDPClient = CheckTestTrendTCPClientInitFunction(testUDPClient, engineeringView);
                            // int.Parse cannot fail here because MstpValidation already parsed the
                            // same text; a child with the same nodeNumber counts as a duplicate.
                            TreeViewData deviceExist = selectedTreeViewData.childNodes.Where(find => find.otherControllerDetail.nodeNumber == int.Parse(InputMstpOutstationNo.Text)).FirstOrDefault();
                            if (deviceExist == null)
                            {
                                // Raised only while this single request is outstanding; it is
                                // cleared after both outcomes and in the catch block.
                                engineeringView.trendClient.sendingSingleRequest = true;
                                // Queries the outstation through the port's device, using the
                                // item's LAN number and the entered outstation number.
                                TrendDevice trendMstpDevice = await trendSignleDeviceClient.GetSingleMSTPDevice(testUDPClient, viewVCNCTrendPort.trendDevice, selectedTreeViewData.property.lanNumber, int.Parse(InputMstpOutstationNo.Text));
                                // A reply counts as found only if the device also reports a name.
                                if (trendMstpDevice != null && trendMstpDevice.getName() != null)
                                {
                                    // Stores the transport on the main view so later calls reuse
                                    // it through CheckTestTrendTCPClientInitFunction.
                                    engineeringView.tTransport = testUDPClient;
                                    await trendSignleDeviceClient.AddSingleOutstationDevice(engineeringView.trendOnUI, engineeringView.observableCollectionBACnetTree, trendMstpDevice);
                                    busyIndicator.IsBusy = false;
                                    DialogResult = true;
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.DEVICE_NOT_EXIST_ON_THE_NETWORK, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                engineeringView.trendClient.sendingSingleRequest = false;
                            }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.DEVICE_ALREADY_EXIST, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the request flag and the busy indicator, logs the method name
                // and message, then shows the error.
                engineeringView.trendClient.sendingSingleRequest = false;
                busyIndicator.IsBusy = false;
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                CustomMessageBox.Show(FixStrings.MessageBoxErrorString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
        }

        /// <summary>
        /// Returns the transport to use: if the main view has none, or its UDP client has
        /// terminated, the passed instance is initialised and returned; otherwise the main view's
        /// transport is returned and the passed one is not used.
        /// </summary>
        public TTransport CheckTestTrendTCPClientInitFunction(TTransport testTrendUDPClient, EngineeringToolView engineeringView)
        {
            if (engineeringView.tTransport == null || (engineeringView.tTransport != null && engineeringView.tTransport.isUDPClientTerminated()))
            {
                testTrendUDPClient.initUDPClient();
            }
            else
            {
                testTrendUDPClient = engineeringView.tTransport;
            }
            return testTrendUDPClient;
        }

        /// <summary>
        /// Add Cancel Cancel  
        /// </summary>
        private void BtnAddBACnetDeviceCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Input IP validation
        /// </summary>
        protected bool IPValidation()
        {
            Popup newPopup = new Popup();
            TextBlock displayArea = new TextBlock();
            if (InputIPAddress.Text.Trim(' ').Length == 0)
            {
                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_ADDRESS, InputIPAddress);
                return false;
            }
            else
            {
                if (InputIPAddress.Text.Trim(' ').Length > 0)
                {
                    // Parses the untrimmed text; any address form accepted by IPAddress.TryParse
                    // passes.
                    if (!System.Net.IPAddress.TryParse(InputIPAddress.Text, out _))
                    {
                        StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_ADDRESS, InputIPAddress);
                        return false;
                    }
                }
                if (InputPortFrom.Text.Trim(' ').Length == 0)
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT, InputPortFrom);
                    return false;
                }
                else
                {
                    int fromPort = 0;
                    if (InputPortFrom.Text.Trim(' ').Length > 0)
                    {
                        if (!int.TryParse(InputPortFrom.Text, out fromPort))
                        {
                            StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT, InputPortFrom);
                            return false;
                        }
                        // Ports must lie between 0 and 65535 inclusive.
                        if (fromPort < 0 || fromPort > 65535)
                        {
                            StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT_RANGE, InputPortFrom);
                            return false;
                        }
                    }
                    if (InputPortTo.Text.Trim(' ').Length == 0)
                    {
                        StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT, InputPortTo);
                        return false;
                    }
                    else
                    {
                        int toPort = 0;
                        if (InputPortTo.Text.Trim(' ').Length > 0)
                        {
                            if (!int.TryParse(InputPortTo.Text, out toPort))
                            {
                                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT, InputPortTo);
                                return false;
                            }
                            if (toPort < 0 || toPort > 65535)
                            {
                                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT_RANGE, InputPortTo);
                                return false;
                            }
                        }
                        // Equal ports pass, and a From port above the To port fails; for example
                        // From 47810 and To 47808 puts the range message on the To box, while From
                        // 47808 and To 47810 passes.
                        if (InputPortFrom.Text.Trim(' ').Length > 0 && InputPortTo.Text.Trim(' ').Length > 0)
                        {
                            if (int.Parse(InputPortFrom.Text) == int.Parse(InputPortTo.Text))
                            {
                                return true;
                            }
                            else if (int.Parse(InputPortFrom.Text) > int.Parse(InputPortTo.Text))
                            {
                                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_FROM_AND_TO_PORT_RANGE, InputPortTo);
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Outstation number validation
        /// </summary>
        protected bool MstpValidation()
        {
            Popup newPopup = new Popup();
            TextBlock displayArea = new TextBlock();
            if (InputMstpOutstationNo.Text.Trim(' ').Length == 0)
            {
                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_OUTSTATION_NO, InputMstpOutstationNo);
                return false;
            }
            else if (InputMstpOutstationNo.Text.Trim(' ').Length > 0)
            {
                int outStationNo = 0;
                if (!int.TryParse(InputMstpOutstationNo.Text, out outStationNo))
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_OUTSTATION_NO, InputMstpOutstationNo);
                    return false;
                }
                // Accepted numbers are 1, 4–9, 11–119 and 125; for example 10, 120 and 124 are
                // rejected with the outstation range message.
                if (outStationNo == 1 || outStationNo == 125 || (outStationNo >= 4 && outStationNo <= 9) || (outStationNo >= 11 && outStationNo <= 119))
                {
                    return true;
                }
                else
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_OUTSTATION_NUMBER, InputMstpOutstationNo);
                    return false;
                }
            }
            else
                return true;
        }


        /// <summary>
        /// Shared popup helper: red text anchored to the given box, closing when the user clicks
        /// elsewhere.
        /// </summary>
        protected void StayOpenValidationPopup(Popup newPopup, TextBlock displayArea, string validationMessage, Xceed.Wpf.Toolkit.WatermarkTextBox watermarkTextBox)
        {
            displayArea.Text = validationMessage;
            newPopup.PlacementTarget = watermarkTextBox;
            displayArea.Background = Brushes.Red;
            newPopup.Child = displayArea;
            newPopup.IsOpen = true;
            newPopup.StaysOpen = false;
        }

        /// <summary>
        /// Set Busy Indicator Message
        /// </summary>
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Dispatcher.Invoke runs the update on the UI thread and blocks until it is done;
                // when called from the UI thread, as the Yes handler does, it runs at once.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }
        }
        #endregion
    }
}
