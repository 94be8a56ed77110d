/*
 * Renames a device from the device tree. The dialog shows the node's current header name; on
 * confirmation it sends a PUT with the new name, comment and description to the server. Only when
 * the server reports success does it update the local device record and rewrite the tree node
 * passed in, which the caller sees after DialogResult is true. A server rejection, a missing local
 * device or an exception leaves the node unchanged and the dialog open.
 */
using System;
using System.Windows;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for DeviceRenameView.xaml
    /// </summary>
    public partial class DeviceRenameView : CustomWindow
    {
        /// <summary>
        /// The tree node being renamed: its id locates the local device, and after a successful
        /// save its header fields and timestamp are rewritten in place, so the caller's tree
        /// reflects the change.
        /// </summary>
        private TreeViewData selectedItem;
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRenameView"/> class.
        /// </summary>
        /// <param name="selectedItems">The selected items.</param>
        public DeviceRenameView(TreeViewData selectedItems)
        {
            InitializeComponent();
            selectedItem = selectedItems;
            // Prefilled with the current name, so confirming without edits resends the same name.
            InputDeviceName.Text = selectedItem.headerName;
        }

        /// <summary>
        /// Handles the Click event of the BtnYes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private async void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Validation shows its own popup on failure; then nothing else runs and no busy
                // indicator is opened.
                if (Validation())
                {
                    // A null result (no local device for this node id) ends in the "cannot update"
                    // message without contacting the server.
                    BsmDevice device = DataDetail.GetDevice(selectedItem.id);
                    if (device != null)
                    {
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, string.Empty);
                        // Name, comment and description are trimmed; id, client id and type come
                        // unchanged from the stored device.
                        DeviceRequestModel deviceRequestModel = DesignJsonClass.DesignBMSDeviceClass(device.id, device.deviceClientId, InputDeviceName.Text.Trim(), device.deviceType, _comment.Text.Trim(), _description.Text.Trim());
                        // Awaited, so the UI thread stays free while the request runs; PUT sends
                        // it as an update of the existing device.
                        ResponseModel deviceResponse = await DeviceService.GetInstance().DeviceSaveorUpdateOnServer(deviceRequestModel, APIMethod.PUT);
                        // Success is decided by comparing the response status string with the enum
                        // member's name.
                        if (deviceResponse.status == NormalStatus.SUCCESS.ToString())
                        {
                            // The local store is changed only after the server accepts, so a
                            // rejected rename leaves both sides as they were.
                            await DeviceService.GetInstance().UpdateDevice(device.deviceClientId, InputDeviceName.Text.Trim(), _description.Text.Trim());

                            selectedItem.headerName = InputDeviceName.Text.Trim();
                            // The modified header is rebuilt from the new name and the node's IP
                            // address, so the displayed label follows the rename.
                            selectedItem.modifiedHeaderName = BusinessL.Utilities.SetIPAddressInDeviceHeader(5, InputDeviceName.Text.Trim(), selectedItem.property.ipAddress);
                            selectedItem.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), deviceResponse.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            // Setting DialogResult closes the dialog and makes ShowDialog return
                            // true.
                            DialogResult = true;
                        }
                        else
                        {
                            // The server's message is shown; DialogResult stays unset, so the user
                            // can correct and retry.
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), deviceResponse.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), "You cannot update the device.", MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception escaping an async void handler would go to the dispatcher rather
                // than to a caller, so it is caught, the indicator closed and the error logged
                // here.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// Handles the Click event of the BtnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnCancel_Click(Object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }

        /// <summary>
        /// This method is used for input validation
        /// </summary>
        /// <returns></returns>
        protected bool Validation()
        {
            // Because of Trim, a name made only of spaces counts as empty.
            if (InputDeviceName.Text.Trim().Length <= 0)
            {
                // The popup service's return value becomes the validation result, so the save
                // proceeds or stops on what that call returns.
                return ValidationService.GetInstance().ShowValidationPopup(InputDeviceName, ValidationMessage.EnterDeviceNameValidation);                
            }
            return true;
        }
    }
}
