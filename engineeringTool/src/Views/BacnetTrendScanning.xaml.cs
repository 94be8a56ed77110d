using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Models;
using System.Windows;

namespace engineeringTool.Views
{
    /// <summary>
    /// Class BacnetTrendScanning.
    /// Implements the <see cref="engineeringTool.CommonControls.CustomWindow" />
    /// </summary>
    /// <seealso cref="engineeringTool.CommonControls.CustomWindow" />
    public partial class BacnetTrendScanning : CustomWindow
    {
        /// <summary>
        /// The is site trend enabled
        /// </summary>
        private bool? isSiteTrendEnabled;
        /// <summary>
        /// The controller scan model
        /// </summary>
        private ControllerScanModel controllerScanModel;
        /// <summary>
        /// Initializes a new instance of the <see cref="BacnetTrendScanning" /> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="controllerScan">The controller scan.</param>
        /// <param name="trendBACnetEnabled">The trend BACnet enabled.</param>
        public BacnetTrendScanning(string header, ControllerScanModel controllerScan, bool? trendBACnetEnabled)
        {
            InitializeComponent();
            this.Title = header;
            this.isSiteTrendEnabled = trendBACnetEnabled;
            this.controllerScanModel = controllerScan;
            TrendBACnetEnabled();
            UIControl();
        }

        /// <summary>
        /// For STOP, both options are cleared first and then checked only for the scans the model
        /// flags. For START the checked state is left untouched.
        /// </summary>
        public void UIControl()
        {
            if (controllerScanModel.IsScanAction == ControllerScanAction.START)
            {
                ScanLabelName.Text = FixStrings.SCAN_WANT_START;
                BtnStart.Content = FixStrings.SCAN_START;
                ScanMessage.Text = FixStrings.SCAN_START_MESSAGE;
            }
            else if (controllerScanModel.IsScanAction == ControllerScanAction.STOP)
            {
                RbTrend.IsChecked = false;
                RbBACnet.IsChecked = false;
                ScanLabelName.Text = FixStrings.SCAN_WANT_STOP;
                BtnStart.Content = FixStrings.SCAN_STOP;
                ScanMessage.Text = FixStrings.SCAN_STOP_MESSAGE;
                if (controllerScanModel.IsBACnetScan)
                {
                    RbBACnet.IsChecked = true;
                }

                if (controllerScanModel.IsTrendScan)
                {
                    RbTrend.IsChecked = true;
                }
            }
        }
        /// <summary>
        /// Trends the BACnet enabled.
        /// </summary>
        public void TrendBACnetEnabled()
        {
            // Both options end up enabled for every value of isSiteTrendEnabled, including null.
            RbBACnet.IsEnabled = true;
            RbTrend.IsEnabled = false;

            if (isSiteTrendEnabled == true)
            {
                RbBACnet.IsEnabled = true;
                RbTrend.IsEnabled = true;
            }
            else
            {
                RbBACnet.IsEnabled = true;
                RbTrend.IsEnabled = true;
            }

        }

        /// <summary>
        /// Handles the Click event of the BtnStartPopup_click control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void BtnStartPopup_click(object sender, RoutedEventArgs e)
        {
            // A fresh model is handed back through Tag. Only the two scan flags are set; every
            // other member keeps its default. This local hides the field of the same name.
            ControllerScanModel controllerScanModel = new ControllerScanModel();
            controllerScanModel.IsBACnetScan = false;
            controllerScanModel.IsTrendScan = false;
            // Setting DialogResult closes the window, so it is set only when at least one option
            // is checked. With none checked, the message shows and the dialog stays open.
            if (RbBACnet.IsChecked == true && RbTrend.IsChecked == true)
            {
                controllerScanModel.IsTrendScan = true;
                controllerScanModel.IsBACnetScan = true;
                this.Tag = controllerScanModel;
                this.DialogResult = true;
            }
            else
            {
                if (RbBACnet.IsChecked == true)
                {
                    controllerScanModel.IsBACnetScan = true;
                    this.Tag = controllerScanModel;
                    this.DialogResult = true;
                }
                else
                {
                    if (RbTrend.IsChecked == true)
                    {
                        controllerScanModel.IsTrendScan = true;
                        this.Tag = controllerScanModel;
                        this.DialogResult = true;
                    }
                    else
                    {
                        //Should select one option.
                        controllerScanModel.IsBACnetScan = false;
                        controllerScanModel.IsTrendScan = false;
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.SELECT_ONE_OPTION_IN_SCAN, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);

                    }
                }
            }
        }
        /// <summary>
        /// Handles the Click event of the BtnCancelPopup_click control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void BtnCancelPopup_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
