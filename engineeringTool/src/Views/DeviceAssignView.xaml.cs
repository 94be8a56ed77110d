/*
 * Lists devices that have no site and lets the user tick some of them and assign them to the
 * current site. On load, every device is fetched from the device service, those with a null site
 * are kept, sorted and bound to the tree. Check box events maintain a dictionary of ticked devices
 * keyed by client id. After a yes answer, each ticked device is turned into a tree node, added to
 * the parent window's collection for its type, and its site id is updated. The save indicator is
 * then turned red and DialogResult is set. The parent window's collections and panel values are
 * changed directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Properties;
using engineeringTool.Services;
using Newtonsoft.Json.Linq;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for DeviceAssignView.xaml
    /// </summary>
    public partial class DeviceAssignView : CustomWindow
    {
        private EngineeringToolView parentWindow;
        /// <summary>
        /// Holds every fetched device, including ones that already have a site. It stays null until
        /// loading finishes, so Validation fails and the empty-selection message is shown if the
        /// button is pressed before then.
        /// </summary>
        private List<BsmDevice> devices = null;
        /// <summary>
        /// Keyed by deviceClientId, so the same device ticked again is stored only once.
        /// </summary>
        private Dictionary<string, BsmDevice> deviceSelected = new Dictionary<string, BsmDevice>();

        public DeviceAssignView(EngineeringToolView windows)
        {
            InitializeComponent();
            this.parentWindow = windows;
        }

        private async void BtnDevice_Click(object sender, RoutedEventArgs e)
        {
            // Validation reads the isChecked flags on the loaded list, while the assignment below
            // iterates deviceSelected, which the check box handlers fill.
            if(Validation())
            {
                MessageBoxResult res = CustomMessageBox.Show(MessageBoxImage.Asterisk.ToString(), Properties.Resources.ASSIGN_DEVICE_IN_THE_SITE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk,this);
                if (res == MessageBoxResult.Yes)
                {
                    try
                    {
                        // An empty dictionary reaches this branch only when Validation found a
                        // checked flag that the handlers did not record.
                        if (deviceSelected.Count > 0)
                        {

                            foreach (BsmDevice item in deviceSelected.Values)
                            {
                                // Type 2 goes to the Mivono tree and type 1 to the Melvobex tree.
                                // Any other type is skipped without a message. A non-numeric type
                                // throws and is reported by the catch below.
                                if(Convert.ToInt32(item.deviceType) == 2)
                                {
                                    // The node is added to the tree before the site update is
                                    // awaited. If the update throws, that node stays in the tree,
                                    // the loop stops, later devices are not processed, and the
                                    // catch shows the message while the dialog stays open.
                                    var device = TreeViewDataPropertyService.AssignTheDeviceInTheMappping(item);
                                    parentWindow.observableCollectionMivonoDeviceTree.Add(device);
                                    await DeviceService.GetInstance().UpdateDeviceSiteId(item.deviceClientId, BusinessL.UserDetail.GetSiteId());
                                    MappingSaveIndicator.SaveIndicatorRed();
                                    parentWindow.DeviceMivonoPanelView = 5;
                                    TreeViewDataPropertyService.ChangeMivonoDeviceCategoryView(parentWindow.observableCollectionMivonoDeviceTree);
                                }
                                else if (Convert.ToInt32(item.deviceType) == 1)
                                {
                                    var device = TreeViewDataPropertyService.AssignTheDeviceInTheMappping(item);
                                    parentWindow.observableCollectionMelvobexDeviceTree.Add(device);
                                    await DeviceService.GetInstance().UpdateDeviceSiteId(item.deviceClientId, BusinessL.UserDetail.GetSiteId());
                                    MappingSaveIndicator.SaveIndicatorRed();
                                    parentWindow.DeviceMelvobexPanelView = 3;
                                    TreeViewDataPropertyService.ChangeMelvobexDeviceCategoryView(parentWindow.observableCollectionMelvobexDeviceTree);
                                }
                            }
                            // Reached only after every ticked device has been handled without an
                            // exception.
                            this.DialogResult = true;
                        }
                        else
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.PLEASE_SELECT_DEVICE, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }                        
                    }
                    catch (Exception ex)
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), ex.Message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
            }
            else
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                CustomMessageBox.Show(MessageBoxType.Information.ToString(), BusyIndicatorMessageAndActionListeners.DeviceEmptySelectionString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
            }            
        }

        private void ChkDeviceItem_Checked(object sender, RoutedEventArgs e)
        {
            // Each row's check box has its BsmDevice as DataContext, and the client id from it
            // keys the dictionary.
            CheckBox chk = sender as CheckBox;
            BsmDevice item = chk.DataContext as BsmDevice;
            if (!deviceSelected.ContainsKey(item.deviceClientId))
            {
                deviceSelected.Add(item.deviceClientId, item);
            }
        }

        private void ChkDeviceItem_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            BsmDevice item = chk.DataContext as BsmDevice;
            if (deviceSelected.ContainsKey(item.deviceClientId))
            {
                deviceSelected.Remove(item.deviceClientId);
            }
        }

        /// <summary>
        /// If the service returns null, no items source is set and CheckDeviceCount disables the
        /// assign button.
        /// </summary>
        private async void UnassignedDevice()
        {
            devices = await DeviceService.GetInstance().GetBsmDevices();
            ObservableCollection<BsmDevice> obcBsmDevice = new ObservableCollection<BsmDevice>();
            // Only devices whose site is null are shown. The count check below uses the full list,
            // so if three devices all have sites, the tree is empty but the button stays enabled.
            if (devices != null)
            {
                foreach (BsmDevice device in devices)
                {
                    if(device.site == null)
                    {
                        obcBsmDevice.Add(device);
                    }
                }
                // SortBsmDevices returns a collection that replaces the local one before binding.
                obcBsmDevice = Utilities.SortBsmDevices(obcBsmDevice);
                this.TreeViewDevices.ItemsSource = obcBsmDevice;
            }
            CheckDeviceCount();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            CopyTreeViewData container = contextMenu.DataContext as CopyTreeViewData;

            // When the node is not focused, every entry whose upper-cased type name equals the
            // enum name "MENUITEM" is made visible. Nothing is hidden here.
            if (!container.isFocused)
            {
                foreach (Object control in contextMenu.Items)
                {
                    Type myType = control.GetType();
                    if (myType.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                    {
                        MenuItem menuItem = control as MenuItem;
                        menuItem.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DeviceAssignView deviceAssignWindow = sender as DeviceAssignView;
            // Each resize in the Normal state raises MinWidth to the current width. After widening
            // from 600 to 800, the window can no longer shrink back to 600.
            if (deviceAssignWindow.WindowState == WindowState.Normal)
            {
                this.MinWidth = deviceAssignWindow.Width;
            }
        }

        private Boolean Validation()
        {
            if (devices == null)
            {
                return false;
            }

            foreach (BsmDevice item in devices)
            {
                if (item.isChecked)
                {
                    return true;
                }
            }
            return false;
        }

        private void CheckDeviceCount()
        {
            // Only disables the button; nothing in this class enables it again.
            if (devices == null || devices.Count == 0)
            {
                this.BtnDevice.IsEnabled = false;
            }
        }

        private void CustomWindow_Loaded(object sender, RoutedEventArgs e)
        {
            UnassignedDevice();
        }

    }
}
