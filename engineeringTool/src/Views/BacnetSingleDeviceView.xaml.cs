/*
 * A dialog that takes an IP address, port and device id, validates them, and adds one BACnet
 * device under the selected tree node if that device answers on the network. The constructor
 * stores the node, the shared BACnetClientProcess and the engineering view, and prefills the
 * address fields when the node's property type is 1. On confirm, a client is started for the
 * entered address. A node of type -1 takes an IP path that asks the process whether the device
 * exists. Any other type takes an MS/TP path that starts an MS/TP client, waits a fixed time and
 * reads a found flag on the process. Both paths pass the entered values to the process through its
 * fields, clear those fields on failure, and on success hand the client to the engineering view
 * and close with DialogResult true.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using System;
using System.IO.BACnet;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    public partial class BacnetSingleDeviceView : CustomWindow
    {
        #region Variable Declaration
        /// <summary>
        /// The node the dialog was opened from. Its type chooses the IP or MS/TP path, and its
        /// children (and, for MS/TP, its parent's children) are searched for duplicates.
        /// </summary>
        private TreeViewData selectedNode;
        /// <summary>
        /// Receives the started BacnetClient when a device is added.
        /// </summary>
        private EngineeringToolView engineeringView;
        /// <summary>
        /// The shared process object. Its ip* and mstp* fields carry the entered values into the
        /// network check.
        /// </summary>
        private BACnetClientProcess bACnetClientProcess;
        #endregion Variable Declaration


        #region Constructor
        public BacnetSingleDeviceView(string headerName, TreeViewData selectedItem, BACnetClientProcess bACnetProcess,EngineeringToolView windows)
        {
            InitializeComponent();
            this.engineeringView = windows;
            this.bACnetClientProcess = bACnetProcess;
            this.selectedNode = selectedItem;
            // AddMSTPDetail tests selectedNode, so the assignment above must come first.
            AddMSTPDetail(selectedItem);
            this.Title = headerName;

        }
        #endregion Constructor


        public void AddMSTPDetail(TreeViewData selectedItem)
        {
            // The property type is read from selectedNode while the values come from selectedItem;
            // the constructor passes the same object for both.
            if (selectedNode.property.type == 1)
            {
                InputIPAddress.Text = selectedItem.property.ipAddress.Replace(selectedItem.property.port, string.Empty).Replace(":", string.Empty);
                InputPort.Text = selectedItem.property.port;
                InputDeviceId.Text = string.Empty;
            }
        }

        #region EventHandler
        /// <summary>
        /// Nothing runs unless Validation passes. Every branch, including the catch, clears the
        /// busy indicator before it shows a message or closes.
        /// </summary>
        private async void BtnAddBACnetDeviceYes_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                try
                {
                    busyIndicator.IsBusy = true;
                    SetBusyIndicatorMessage(FixStrings.CHECKING_DEVICE_ON_THE_NETWORK);

                    //create bacnet address
                    BacnetAddress bacnetAddress = new BacnetAddress(BacnetAddressTypes.IP, InputIPAddress.Text.Trim(' ') + ":" + InputPort.Text.Trim(' '));
                    //start bacnet client
                    System.IO.BACnet.BacnetClient bacnetClient = bACnetClientProcess.StartBACnetSingleIP(bacnetAddress, int.Parse(InputPort.Text));


                    // Type -1 selects the IP path. Every other type falls through to the MS/TP
                    // path.
                    if (selectedNode.property.type == -1)
                    {
                        TreeViewData deviceExist = selectedNode.childNodes.Where(find => find.id == InputIPAddress.Text.Trim(' ') + "_" + InputDeviceId.Text.Trim(' ')).FirstOrDefault();
                        if (deviceExist == null)
                        {
                            // These fields are set before CheckDeviceExistOnTheNetwork is called.
                            bACnetClientProcess.ipDeviceIP = InputIPAddress.Text.Trim(' ');
                            bACnetClientProcess.ipPort = InputPort.Text.Trim(' ');
                            bACnetClientProcess.ipDeviceId = InputDeviceId.Text.Trim(' ');
                            // Validation lets an empty device id through and accepts negative
                            // ints. uint.Parse throws on both, and the exception reaches the catch
                            // below, which shows its message.
                            bool deviceOnTheNetwork=await bACnetClientProcess.CheckDeviceExistOnTheNetwork(bacnetClient, bacnetAddress,uint.Parse(InputDeviceId.Text.Trim(' ')));

                            if (deviceOnTheNetwork)
                            {
                                bACnetClientProcess.AddBACnetSingleDevice(bacnetClient, bacnetAddress,InputIPAddress.Text.Trim(' '), InputPort.Text.Trim(' '), InputDeviceId.Text.Trim(' '));
                                engineeringView.bacnet_client = bacnetClient;
                                // After a successful add the fields are reset to "-1".
                                bACnetClientProcess.ipDeviceIP = "-1";
                                bACnetClientProcess.ipPort = "-1";
                                bACnetClientProcess.ipDeviceId = "-1";
                                busyIndicator.IsBusy = false;
                                DialogResult = true;
                            }
                            else
                            {
                                bACnetClientProcess.ipDeviceIP = "-1";
                                bACnetClientProcess.ipPort = "-1";
                                bACnetClientProcess.ipDeviceId = "-1";
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxErrorString, FixStrings.DEVICE_NOT_EXIST_ON_THE_NETWORK, MessageBoxButton.OK, MessageBoxImage.Hand, this);
                            }
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.DEVICE_ALREADY_EXIST, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }
                    }
                    else
                    {
                        // The MS/TP path rejects a device already present under either this node
                        // or its parent.
                        TreeViewData deviceExist = selectedNode.childNodes.Where(find => find.id == InputIPAddress.Text.Trim(' ') + "_" + InputDeviceId.Text.Trim(' ')).FirstOrDefault();
                        if (deviceExist == null)
                        {
                            deviceExist = selectedNode.parentNode.childNodes.Where(find => find.id == InputIPAddress.Text.Trim(' ') + "_" + InputDeviceId.Text.Trim(' ')).FirstOrDefault();
                            if (deviceExist == null)
                            {
                                bACnetClientProcess.mstpDeviceIP = InputIPAddress.Text.Trim(' ');
                                bACnetClientProcess.mstpPort = InputPort.Text.Trim(' ');
                                bACnetClientProcess.mstpDeviceId = InputDeviceId.Text.Trim(' ');

                                // The variable is replaced by an MS/TP client started on the
                                // entered port; this client is the one passed to the engineering
                                // view.
                                bacnetClient = bACnetClientProcess.StartBACnetSingleMSTP( int.Parse(InputPort.Text.Trim(' ')));
                                // The process must set mstpDeviceFound within this 6000 ms wait,
                                // or the device is reported as not found.
                                await Utilities.WaitThread(6000);
                                if (bACnetClientProcess.mstpDeviceFound == true)
                                {
                                    // The flag is cleared after it is read, so the next attempt
                                    // starts from false.
                                    bACnetClientProcess.mstpDeviceFound = false;
                                    engineeringView.bacnet_client = bacnetClient;
                                    busyIndicator.IsBusy = false;
                                    DialogResult = true;
                                }
                                else
                                {
                                    // The MS/TP path clears its fields to empty strings, not to
                                    // "-1" as the IP path does.
                                    bACnetClientProcess.mstpDeviceIP = string.Empty;
                                    bACnetClientProcess.mstpPort = string.Empty;
                                    bACnetClientProcess.mstpDeviceId = string.Empty;
                                    busyIndicator.IsBusy = false;
                                    CustomMessageBox.Show(FixStrings.MessageBoxErrorString, FixStrings.DEVICE_NOT_EXIST_ON_THE_NETWORK, MessageBoxButton.OK, MessageBoxImage.Hand, this);
                                }
                            }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.DEVICE_ALREADY_EXIST, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            }
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.DEVICE_ALREADY_EXIST, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reports parse errors and failures from the client or process as the raw
                    // exception message.
                    busyIndicator.IsBusy = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxErrorString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand, this);
                }
            }
        }

        private void BtnAddBACnetDeviceCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        #endregion EventHandler

        #region Validation
        /// <summary>
        /// Checks run in a fixed order: IP present, IP parses, port present, port is an int, port
        /// in range, then device id. The first failure anchors a popup to the offending box and
        /// returns false.
        /// </summary>
        protected bool Validation()
        {
            Popup newPopup = new Popup();
            TextBlock displayArea = new TextBlock();
            if (!(InputIPAddress.Text.Trim(' ').Length > 0))
            {
                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_ADDRESS,InputIPAddress);
                return false;
            }

            if (InputIPAddress.Text.Trim(' ').Length > 0)
            {
                // The check uses the untrimmed text, while the handler builds the address from
                // trimmed text.
                if (!System.Net.IPAddress.TryParse(InputIPAddress.Text, out IPAddress ipAddress))
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_ADDRESS, InputIPAddress);
                    return false;
                }
            }

            if (!(InputPort.Text.Trim(' ').Length > 0))
            {
                StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT, InputPort);
                return false;
            }

            if (InputPort.Text.Trim(' ').Length > 0)
            {
                int _port = 0;
                if (!int.TryParse(InputPort.Text, out _port))
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT, InputPort);
                    return false;
                }

                // The range is inclusive, so 0 and 65535 pass and 70000 fails.
                if (_port < 0 || _port > 65535)
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_IP_PORT_RANGE, InputPort);
                    return false;
                }
            }

            // An empty device id passes.
            if (InputDeviceId.Text.Trim(' ').Length > 0)
            {
                int _deviceId = 0;
                if (!int.TryParse(InputDeviceId.Text, out _deviceId))
                {
                    StayOpenValidationPopup(newPopup, displayArea, ValidationMessage.VAILD_DEVICE_ID, InputDeviceId);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Shows the message in red under the given box. With StaysOpen set to false, the popup
        /// closes on the next click outside it.
        /// </summary>
        protected void StayOpenValidationPopup(Popup newPopup, TextBlock displayArea, string validationMessage, WatermarkTextBox watermarkTextBox)
        {
            displayArea.Text = validationMessage;
            newPopup.PlacementTarget = watermarkTextBox;
            displayArea.Background = Brushes.Red;
            newPopup.Child = displayArea;
            newPopup.IsOpen = true;
            newPopup.StaysOpen = false;
        }

        #endregion Validation

        #region OtherMethods
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Runs through the application dispatcher so the label can be set from any thread.
                // A failure is logged, not thrown.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception ee)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ee.Message);
            }
        }
        #endregion OtherMethods



    }
}
