/*
 * Runs a dialog that adds a LAN, by outstation number, under a selected Trend tree node and then
 * discovers devices on it. The constructor keeps the node, the main view and the trend port. It
 * also shows the IP/MSTP panel for IQECO devices. Confirm acts only on TREND_LAN nodes. It
 * validates the number, rejects one already used by a child node, and fetches the LAN numbers
 * present on the network. If the number is present, it adds a LAN node and searches devices and
 * MSTP devices. The MSTP result is bound into the main view's tree. The trend client's
 * sendingSingleRequest flag stays true through this work and is cleared on every exit after it is
 * set, including the catch.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.Core.Utilities;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using engineeringTool.Services;

namespace engineeringTool.Views
{
    public partial class TrendLanView : CustomWindow
    {
        /// <summary>
        /// The node being extended; its type decides whether confirm does anything, and its
        /// children are checked for duplicate LAN numbers.
        /// </summary>
        private TreeViewData selectedTreeViewData;
        /// <summary>
        /// Main view whose trendClient, trendOnUI and BACnet tree collection carry out the network
        /// queries and the tree update.
        /// </summary>
        private EngineeringToolView engineeringView;
        /// <summary>
        /// Supplies the trendDevice used for the LAN number query and the MSTP search.
        /// </summary>
        private ViewVCNCTrendPort viewVCNCTrendPort;

        public TrendLanView(string headerString,TreeViewData selectedItem,ViewVCNCTrendPort viewVCNC, EngineeringToolView windows)
        {
            InitializeComponent();
            this.engineeringView = windows;
            this.viewVCNCTrendPort = viewVCNC;
            this.selectedTreeViewData = selectedItem;
            // Only a TREND_DEVICE_IQECO node makes the panel visible; for other types its
            // visibility stays as the markup sets it.
            ShowIPAndMSTPPanel(selectedItem);
            this.Title = headerString;
        }

        private void ShowIPAndMSTPPanel(TreeViewData selectedItem)
        {
            if (selectedItem.property.type == (int)CustomEnumOfMelvobexMapping.TREND_DEVICE_IQECO)
            {
                IPMstp.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Accepts a non-blank integer no greater than 126: "42" passes, "12a" and a blank box get
        /// the outstation-number message, and "127" gets the range message.
        /// </summary>
        protected bool LanValidation()
        {
            Popup newPopup = new Popup();
            TextBlock popupTextBlock = new TextBlock();
            if (InputLanOutstationNo.Text.Trim(' ').Length <= 0)
            {
                ShowValidationMessage(newPopup, popupTextBlock, ValidationMessage.VAILD_LAN_OUTSTATION_NO, InputLanOutstationNo);
                return false;
            }
            else if (InputLanOutstationNo.Text.Trim(' ').Length > 0)
            {
                int resultingInt = 0;
                if (!int.TryParse(InputLanOutstationNo.Text, out resultingInt))
                {
                    ShowValidationMessage(newPopup, popupTextBlock, ValidationMessage.VAILD_LAN_OUTSTATION_NO, InputLanOutstationNo);
                    return false;
                }
                else if (resultingInt > 126)
                {
                    ShowValidationMessage(newPopup, popupTextBlock, ValidationMessage.VAILD_LAN_OUTSTATION_NUMBER, InputLanOutstationNo);
                    return false;
                }
                else
                    return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Anchors the red message to the given box and opens it; StaysOpen false lets a click
        /// elsewhere close it.
        /// </summary>
        protected void ShowValidationMessage(Popup newPopup, TextBlock displayArea, string validationMessage, Xceed.Wpf.Toolkit.WatermarkTextBox watermarkTextBox)
        {
            displayArea.Text = validationMessage;
            newPopup.PlacementTarget = watermarkTextBox;
            displayArea.Background = Brushes.Red;
            newPopup.Child = displayArea;
            newPopup.IsOpen = true;
            newPopup.StaysOpen = false;
        }

        /// <summary>
        /// Called from the async click handler between awaits; Dispatcher.Invoke keeps the text
        /// update on the UI thread, and failures are only logged.
        /// </summary>
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }
        }

         /// <summary>
         /// Because the handler is async void, the try/catch here is the only place where
         /// exceptions from the awaited network calls are handled.
         /// </summary>
         private async void BtnAddBACnetDeviceYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TTransport ts = TTransport.getInstance();          
                Trend.TrendSignleDeviceClient trendSignleDevice = new Trend.TrendSignleDeviceClient();
                // For any other node type the click does nothing and the dialog stays open.
                if (selectedTreeViewData.property.type == (int)CustomEnumOfMelvobexMapping.TREND_LAN)
                {
                    if (LanValidation())
                    {
                        // Marks the trend client as busy with a single request; it is cleared when
                        // the flow ends or in the catch block below.
                        engineeringView.trendClient.sendingSingleRequest = true;
                        busyIndicator.IsBusy = true;
                        // int.Parse cannot fail here because LanValidation already parsed the same
                        // text; a child node with the same lanNumber blocks the add.
                        TreeViewData deviceExist = selectedTreeViewData.childNodes.Where(find => find.property.lanNumber == int.Parse(InputLanOutstationNo.Text)).FirstOrDefault();
                        if (deviceExist == null)
                        {
                            SetBusyIndicatorMessage(FixStrings.CHECKING_LAN_ON_THE_NETWORK);
                            List<int> lanNumbers = await engineeringView.trendClient.GetLanNumbers(viewVCNCTrendPort.trendDevice);
                            // A null list is handled like a number that is not on the network: the
                            // attempt is logged and the dialog stays open without a message box.
                            if (lanNumbers != null)
                            {
                                // A non-negative CheckLanNo result is taken to mean the number
                                // exists on the network.
                                if (engineeringView.trendOnUI.CheckLanNo(lanNumbers, int.Parse(InputLanOutstationNo.Text)) >= 0)
                                {
                                    // The LAN node is added before the device searches, so if a
                                    // later await throws, the node remains in the tree while the
                                    // catch reports the error.
                                    Utilities.AddLanNodeUnderTrendDevice(selectedTreeViewData, int.Parse(InputLanOutstationNo.Text));
                                    SetBusyIndicatorMessage(FixStrings.CHECKING_DEVICE_ON_THE_NETWORK);
                                    await engineeringView.trendClient.GetTrendDevicesSynchronously(int.Parse(InputLanOutstationNo.Text));
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "IQEco Search Lan No:" + int.Parse(InputLanOutstationNo.Text), FixStrings.LOG_IN_FILE_AND_WINDOW);
                                    //Search mstp networks
                                    java.util.List devicesMstp = await engineeringView.trendClient.TrendDeviceMstpDevice(viewVCNCTrendPort.trendDevice, int.Parse(InputLanOutstationNo.Text));
                                    // A null MSTP result is only logged; the dialog still closes
                                    // with DialogResult true.
                                    if (devicesMstp != null)
                                    {
                                        engineeringView.trendOnUI.BindRefreshMstpDevices(engineeringView.observableCollectionBACnetTree, devicesMstp);
                                    }
                                    else
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Getting device null.", FixStrings.LOG_IN_FILE_AND_WINDOW);
                                    }
                                    busyIndicator.IsBusy = false;
                                    DialogResult = true;
                                }
                                else
                                {
                                    busyIndicator.IsBusy = false;
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Lan no does not exist on the network.", FixStrings.LOG_IN_FILE_AND_WINDOW);
                                }
                            }
                            else
                            {
                                busyIndicator.IsBusy = false;
                                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "Lan no does not exist on the network.", FixStrings.LOG_IN_FILE_AND_WINDOW); 
                            }
                        }
                        else
                        {
                            busyIndicator.IsBusy = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.LAN_OPTION_ALREADY_EXIST, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }
                        // Reached after every branch inside the validated path, so the flag is
                        // released whether the LAN was added, missing or duplicated.
                        engineeringView.trendClient.sendingSingleRequest = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears the flag and busy state set earlier in the try, so a failed request does
                // not leave the trend client marked busy.
                this.engineeringView.trendClient.sendingSingleRequest = false;
                busyIndicator.IsBusy = false;
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                CustomMessageBox.Show(FixStrings.MessageBoxErrorString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
        }
        private void BtnAddBACnetDeviceCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
