/*
 * Handles the main window's site and device menu commands: saving the current mapping to the
 * server, refreshing and closing sites, showing tree counts, opening the configuration, company,
 * about and IP tool windows, exiting, and the device context actions rename, find scan time and
 * assign containers. Most handlers reset the busy indicator, open a view sized against the window
 * content with SetWindowSizeProperties, and act only when its DialogResult is true. The handlers
 * share the window's BACnet, Melvobex and Mivono tree collections, the deviceActionOn selector,
 * the busy indicator and the save indicator, which turns red after edits that change the mapping.
 * Most handlers catch exceptions and log them so that nothing escapes the event handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using static engineeringTool.Entities.TestAndScanMapping;

using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using System.IO.BACnet;
using Xceed.Wpf.Toolkit;
using WindowState = System.Windows.WindowState;
using WindowStartupLocation = System.Windows.WindowStartupLocation;


namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for EngineeringToolView.xaml
    /// </summary>
    public partial class EngineeringToolView : CustomWindow
    {
        #region event
        /// <summary>
        /// Saves the current mapping to the server after a confirmation dialog, which returns the
        /// user's choices in its Tag as SynchronisationOptions. If synchronisation was requested,
        /// the BACnet tree objects are rescanned first so the saved mapping reflects current
        /// values. The mapping is then designed from the device trees, serialized to JSON and
        /// inserted for the current site and user.
        /// </summary>
        private async void MuiMappedSave_click(object sender, RoutedEventArgs e)
        {

            // The save item stays disabled for the whole operation, so a second click cannot start
            // a parallel save. It is re-enabled at the end on both the success path and the
            // exception path.
            MuiSaveToServer.IsEnabled = false;
            try
            {
                // A fresh cancellation token is prepared here, and the BACnet scan below receives
                // it.
                InitializedCancellationToken();
                SetBusyIndicatorMessage(string.Empty, false, false);
                SaveMappingView iView = new SaveMappingView(this, FixStrings.SetSaveString, UserMessages.AreYouSureSaveLocallyValidationString, title, description);
                iView.Owner = Window.GetWindow(this);
                // The view is replaced by the return value of SetWindowSizeProperties, which is
                // given the window content and the size 620 by 235.
                iView = (SaveMappingView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 620, 235, false, false);
                iView.ShowDialog();
                if (iView.DialogResult == true)
                {
                    // A null Tag would throw on the next line, and the catch block would then
                    // report that the mapping was not saved.
                    SynchronisationOptions synchronisationOptions = iView.Tag as SynchronisationOptions;
                    busyIndicators.IsBusy = true;
                    if (synchronisationOptions.isSynchronised)
                    {
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ScanningControllerObjectString, true, true);
                        List<TreeViewData> bacnetData = CollectBACnetObject.CollectObject(observableCollectionBACnetTree).ToList();
                        // The collected objects are grouped by ItemGroupForThread, passing 7, and
                        // the whole list of groups is handed to the scanner in one awaited call.
                        List<List<TreeViewData>> viewDatas = Utilities.ItemGroupForThread(bacnetData, 7);
                        await BACnetScanning.ScanObjectsOrDevice(viewDatas, bacnet_client, cancellationToken, this, false);
                    }
                    // When the abort flag equals 1, the token is reinitialized so the save steps
                    // that follow do not reuse the token from the scan.
                    if (AbortableTask.SET_ABORT_CANCEL_ACTION == 1)
                    {
                        InitializedCancellationToken();
                    }
                    SetBusyIndicatorMessage(FixStrings.SET_SAVING_MAPPING_IN_DATABASE, false, true);
                    // The mapping is built after the optional scan so that it reflects scanned
                    // values, with the title and description entered in the dialog.
                    MappingTitleAndDescription.SetTitleAndDescriptionOfMapping(synchronisationOptions.title, synchronisationOptions.description, this);
                    Models.MappingRoot mapping = await Services.MappingService.GetInstance().DesignMappingInDevicesTree(this);
                    // InsertBSMMapping returns an int. Any value above zero counts as success;
                    // zero or a negative value shows the not-saved message without throwing.
                    int result = await userService.InsertBSMMapping(UserDetail.GetSiteId(), Utilities.JsonObjectToString(mapping), synchronisationOptions.title, synchronisationOptions.description, UserDetail.GetUserId());
                    if (result > 0)
                    {
                        // On success the window title becomes the mapping title entered in the
                        // dialog.
                        Title = synchronisationOptions.title.ToString();
                        engineeringTool.Controls.CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.LOCAL_MAPPING_SAVED, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                    else
                    {
                        engineeringTool.Controls.CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.LOCAL_MAPPING_NOT_SAVED, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                    // This close is reached only when the dialog was accepted. If the dialog was
                    // cancelled, IsBusy was never set in this method.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the dialog, the scan, the mapping design or the insert ends here.
                // The busy indicator is closed, the error is logged and a generic not-saved
                // message is shown, and the save item is still re-enabled afterwards.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                engineeringTool.Controls.CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.MappingNotSaveString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
            }
            MuiSaveToServer.IsEnabled = true;
        }
        /// <summary>
        /// Reloads the site list from the server after a Yes/No confirmation. Answering No does
        /// nothing.
        /// </summary>
        private async void MuiSites_click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult BoxResult = engineeringTool.Controls.CustomMessageBox.Show(FixStrings.MessageConfirmationString, Properties.Resources.ARE_YOU_SURE_REFRESH_SITE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (BoxResult == MessageBoxResult.Yes)
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.PLEASE_WAIT);
                    await siteService.GetSitesFromServer();
                    BusyIndicatorUI.CloseBusyIndicator();
                }
            }
            catch (Exception ex)
            {
                // The busy indicator is also closed on failure, so it does not stay open when the
                // server call throws.
                BusyIndicatorUI.CloseBusyIndicator();
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Shows the company profile as a modal dialog at 900 by 340. Errors are only logged.
        /// </summary>
        private void MuiCompanyDetails_click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetBusyIndicatorMessage(string.Empty, false, false);
                CompanyProfileView iView = new CompanyProfileView();
                iView.Owner = Window.GetWindow(this);
                iView = (CompanyProfileView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 900, 340, false, false);
                iView.ShowDialog();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Builds a multi-line summary of item counts for the BACnet, Melvobex and Mivono trees and
        /// shows it in a message box. A tree adds lines only when its collection is non-null and
        /// has at least one root item. Each Utilities helper takes the tree and a list and returns
        /// a list, and each count line is formatted from a FixStrings template.
        /// </summary>
        private void MuiCheckCountBacnetAndMelvobexPanelAndMivonoDevice_click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetBusyIndicatorMessage(string.Empty, false, false);
                string message = string.Empty;
                if (observableCollectionBACnetTree != null)
                {
                    if (observableCollectionBACnetTree.Count > 0)
                    {
                        List<TreeViewData> bacnetDevice = new List<TreeViewData>();
                        bacnetDevice = Utilities.GetBacnetDeviceFromParentTree(observableCollectionBACnetTree, bacnetDevice);
                        // Each line fills its template with the count and ends with a newline; for
                        // example, three BACnet devices give the device template filled with "3".
                        message = message + string.Format(FixStrings.TotalBACnetDeviceString, bacnetDevice.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> bacnetObject = new List<TreeViewData>();
                        bacnetObject = Utilities.GetBacnetObjectFromParentTree(observableCollectionBACnetTree, bacnetObject);
                        message = message + string.Format(FixStrings.TotalBACnetObjectString, bacnetObject.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> trendDevice = new List<TreeViewData>();
                        bacnetDevice = Utilities.GetTrendDeviceFromParentTree(observableCollectionBACnetTree, trendDevice);
                        message = message + string.Format(FixStrings.TotalTrendDeviceString, trendDevice.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> trendObject = new List<TreeViewData>();
                        bacnetObject = Utilities.GetTrendObjectFromParentTree(observableCollectionBACnetTree, trendObject);
                        message = message + string.Format(FixStrings.TotalTrendObjectString, trendObject.Count.ToString()) + Environment.NewLine;
                    }
                }
                if (observableCollectionMelvobexDeviceTree != null)
                {
                    if (observableCollectionMelvobexDeviceTree.Count > 0)
                    {
                        List<TreeViewData> melvobexDevice = new List<TreeViewData>();
                        melvobexDevice = Utilities.GetMelvobexDeviceFromParentTree(observableCollectionMelvobexDeviceTree, melvobexDevice);
                        message = message + string.Format(FixStrings.TotalMelvobexDeviceString, melvobexDevice.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> melvobexContainer = new List<TreeViewData>();
                        melvobexContainer = Utilities.GetMelvobexDeviceContainerFromParentTree(observableCollectionMelvobexDeviceTree, melvobexContainer);
                        message = message + string.Format(FixStrings.TotalMelvobexContainerString, melvobexContainer.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> melvobexObject = new List<TreeViewData>();
                        melvobexObject = Utilities.GetMelvobexDeviceContainerObjectFromParentTree(observableCollectionMelvobexDeviceTree, melvobexObject);
                        message = message + string.Format(FixStrings.TotalMelvobexObjectString, melvobexObject.Count.ToString()) + Environment.NewLine;
                    }
                }
                if (observableCollectionMivonoDeviceTree != null)
                {
                    if (observableCollectionMivonoDeviceTree.Count > 0)
                    {
                        List<TreeViewData> MivonoDevice = new List<TreeViewData>();
                        // The Mivono tree is counted with the same Melvobex device, container and
                        // object helpers as the Melvobex tree.
                        MivonoDevice = Utilities.GetMelvobexDeviceFromParentTree(observableCollectionMivonoDeviceTree, MivonoDevice);
                        message = message + string.Format(FixStrings.TotalMivonoDeviceString, MivonoDevice.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> MivonoContainer = new List<TreeViewData>();
                        MivonoContainer = Utilities.GetMelvobexDeviceContainerFromParentTree(observableCollectionMivonoDeviceTree, MivonoContainer);
                        message = message + string.Format(FixStrings.TotalMivonoContainerString, MivonoContainer.Count.ToString()) + Environment.NewLine;

                        List<TreeViewData> MivonoObject = new List<TreeViewData>();
                        MivonoObject = Utilities.GetMelvobexDeviceContainerObjectFromParentTree(observableCollectionMivonoDeviceTree, MivonoObject);
                        message = message + string.Format(FixStrings.TotalMivonoObjectString, MivonoObject.Count.ToString()) + Environment.NewLine;
                    }
                }
                // If no tree added a line, the message is empty after trimming spaces, and the
                // fixed "all panels empty" text is shown instead, for example when all three
                // collections are null or have Count 0.
                message = message.Trim(' ').Length > 0 ? message : UserMessages.BACnetAndMelvobexAndMivonoPanelAreEmptyString;
                engineeringTool.Controls.CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Closes the open site. Any previous find and scan time session is closed first, then
        /// PreviousMappingSave runs. The site state is reset only when the returned status is 1 or
        /// -1; any other status leaves the site open.
        /// </summary>
        private async void MuiCloseSite_click(object sender, RoutedEventArgs e)
        {
            try
            {
                FunctionStatusResponse functionStatusResponse = await PreviousFindAndScanTimeClose(string.Empty);
                MappingResponse mappingResponse = await PreviousMappingSave();
                if (mappingResponse.status == 1 || mappingResponse.status == -1)
                {
                    // The reset runs in a set order. It restores the menus, clears the mapping and
                    // container collections, clears the site selection and site type, blanks the
                    // title, clears the save indicator and properties grid, hides the mapping
                    // layout and returns to the dashboard. Finally it rebuilds the network
                    // controller template and recounts devices and objects from the emptied state.
                    MenuOption.SetMenuAndControllerAfterLogin(this);
                    UIControllerOption.ClearAllMappingObservableCollection(this);
                    UIControllerOption.ClearSelectedContainersCollection(this);
                    loginDetails = UserDetail.SetOnSiteSelection(string.Empty, string.Empty, string.Empty, false);
                    UserDetail.SetSiteType(string.Empty);
                    MappingTitleAndDescription.SetTitleAndDescriptionOfMapping(string.Empty, string.Empty, this);
                    MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                    MappingSaveIndicator.SaveIndicatorNone();
                    UIControllerOption.NullItemsPropertiesGrid(this);
                    UIControllerOption.HideMappingLayout(this);
                    UIControllerOption.ResetSiteName(this);
                    UIControllerOption.DashboardView(this);
                    NetworkControllerDeviceTemplate();
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Shows the configuration dialog at 550 by 190, passing this window to it. If it fails,
        /// the busy indicator is closed and the error logged.
        /// </summary>
        private void MuiConfiguration_click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetBusyIndicatorMessage(string.Empty, false, false);
                ConfigurationView iView = new ConfigurationView(this);
                iView.Owner = Window.GetWindow(this);
                iView = (ConfigurationView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 550, 190, false, false);
                iView.ShowDialog();
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Closes the application window after ending any find and scan time session. The user's
        /// choice is stored in Uid before Close is called: Yes, No, or CLOSEDCONFIRMED when no
        /// prompt was needed.
        /// </summary>
        private async void MuiExit_Click(object sender, RoutedEventArgs e)
        {
                FunctionStatusResponse functionStatusResponse = await PreviousFindAndScanTimeClose(string.Empty);
                MessageBoxResult boxResult = MessageBoxResult.None;
                string message = UserMessages.AreYouSureYouWantToCloseEngineeringToolString;

                // The save prompt appears only when a user and a site are set, at least one of the
                // three trees has items, and IsSave is false. All three collections are read
                // directly here, so they must be non-null whenever a user and site are set.
                if((UserDetail.GetUserId().Length>0) && (UserDetail.GetSiteId().Length>0) && (observableCollectionBACnetTree.Count>0 || observableCollectionMelvobexDeviceTree.Count>0 || observableCollectionMivonoDeviceTree.Count>0) && !IsSave)
                {
                    message = UserMessages.DoYouWantToSaveTheMappingOrNoString;
                // This is a Yes/No/Cancel prompt. Cancel matches neither branch below, so the
                // window stays open.
                MessageBoxResult BoxResult = engineeringTool.Controls.CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk, this);
                    if (BoxResult == MessageBoxResult.Yes)
                    {
                        Uid = WindowConfirmation.Yes.ToString();
                        Close();
                    } 
                   
                    else if (BoxResult == MessageBoxResult.No)
                    {
                        Uid = WindowConfirmation.No.ToString();
                        Close();
                    }
                } else
                {
                    // Without unsaved mapping work the window closes immediately, with
                    // CLOSEDCONFIRMED in Uid and no prompt.
                    if (boxResult == MessageBoxResult.None)
                    {
                        Uid = WindowConfirmation.CLOSEDCONFIRMED.ToString();
                        Close();
                    }
                    else 
                    {
                        MessageBoxResult BoxResult = engineeringTool.Controls.CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                        if (BoxResult == MessageBoxResult.Yes)
                        {
                            Uid = WindowConfirmation.No.ToString();
                            Close();
                        }
                    }
                }
            
        }
        /// <summary>
        /// Keeps a single IP tool window open. IsWindowOpen looks for a window under the
        /// IpToolString name and returns it through the ref parameter. A new window is modeless,
        /// centred and maximized; an existing one is restored from minimized and brought to the
        /// front.
        /// </summary>
        private void MuiOpenIpToolView_click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage(string.Empty, false, false);
            Window iView = null;
            if (!Utilities.IsWindowOpen<Window>(FixStrings.IpToolString,ref iView))
            {
                iView = new IpToolView(this);
                // The name is the same string that IsWindowOpen is queried with, which lets later
                // clicks find this instance instead of opening another one.
                iView.Name = FixStrings.IpToolString;
                iView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                iView.WindowState = WindowState.Maximized;
                iView.ShowActivated = true;
                iView.Show();
            }
            else
            {
                if (iView!=null)
                {
                    if (iView.WindowState == WindowState.Minimized)
                    {
                        iView.WindowState = WindowState.Normal;
                    }
                    iView.Activate();
                }
            }
        }

        /// <summary>
        /// Shows the about view as a modal dialog at 1000 by 470. This handler has no exception
        /// handling.
        /// </summary>
        private void MuiHelp_Click(object sender, RoutedEventArgs e)
        {
            AboutUsView iView = new AboutUsView();
            iView.Owner = Window.GetWindow(this);
            iView = (AboutUsView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 1000, 470, false, false);
            iView.ShowDialog();
        }
        /// <summary>
        /// Renames the tree device whose context menu was clicked; the menu item's DataContext is
        /// that TreeViewData node. After an accepted rename, the tree chosen by deviceActionOn (1
        /// for Melvobex, 2 for Mivono) is re-sorted, the mapping is marked unsaved, and the
        /// properties of the renamed node are reloaded.
        /// </summary>
        private void MuiDeviceRename_click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem selectedMenu = sender as MenuItem;
                TreeViewData melvobexSelectedForRenaming = (selectedMenu.DataContext as TreeViewData);
                DeviceRenameView iView = new DeviceRenameView(melvobexSelectedForRenaming);
                iView.Owner = Window.GetWindow(this);
                iView = (DeviceRenameView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 520, 210, false, false);
                iView.ShowDialog();
                if (iView.DialogResult == true)
                {
                    if (deviceActionOn == 1)
                    {
                        ObservableCollection<TreeViewData> treeviewdata = TreeViewMelvobexCategoryView.ItemsSource as ObservableCollection<TreeViewData>;
                        // SortTreeviewData returns a collection that replaces both the field and
                        // the ItemsSource, so later handlers that read the field see the same
                        // instance that the view shows.
                        observableCollectionMelvobexDeviceTree = Utilities.SortTreeviewData(treeviewdata);
                        TreeViewMelvobexCategoryView.ItemsSource = observableCollectionMelvobexDeviceTree;
                    }
                    if (deviceActionOn == 2)
                    {
                        ObservableCollection<TreeViewData> treeviewdata = TreeViewMivonoCategoryView.ItemsSource as ObservableCollection<TreeViewData>;
                        observableCollectionMivonoDeviceTree = Utilities.SortTreeviewData(treeviewdata);
                        TreeViewMivonoCategoryView.ItemsSource = observableCollectionMivonoDeviceTree;
                    }
                    MappingSaveIndicator.SaveIndicatorRed();
                    GetMelvobexItemProperties(melvobexSelectedForRenaming);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Runs a find scan time test for the device whose context menu was clicked, after a Yes/No
        /// confirmation. It builds the scan-time mapping for the device id, opens or restores the
        /// IP tool window, and searches that window's scanned device list for a match.
        /// </summary>
        private async void MuiDeviceFindScanTime_click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = UserMessages.AreYouSureYouWantFindScanTimeString;
                if ( engineeringTool.Controls.CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    SetBusyIndicatorMessage(string.Empty, false, false);
                    MenuItem seletedMenu = sender as MenuItem;
                    TreeViewData seletedMelvobexItems = seletedMenu.DataContext as TreeViewData;
                    string deviceId = seletedMelvobexItems.id.ToString();
                    // This is null when the properties grid holds another object type, and in that
                    // case only the tree id is used for matching below.
                    MelvobexDeviceProperties melvobexDeviceProperties = ItemsPropertiesGrid.SelectedObject as MelvobexDeviceProperties;
                    Window iView = null;
                    // The mapping is built before the IP tool window is checked, so it is ready
                    // for whichever device matches.
                    ScanTimeRootMapping mappedMelvobexDevice = MelvobexTreeViewProcess.DesignScanTimeMelvobexMapping(deviceId.ToString());
                    if (!Utilities.IsWindowOpen<Window>(FixStrings.IpToolString, ref iView))
                    {
                        iView = new IpToolView(this);
                        iView.Name = FixStrings.IpToolString;
                        iView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        iView.WindowState = WindowState.Maximized;
                        iView.ShowActivated = true;
                        iView.Show();
                    }
                    if (iView != null)
                    {
                        if (iView.WindowState == WindowState.Minimized)
                        {
                            iView.WindowState = WindowState.Normal;
                        }
                        IpToolView ipToolV = iView as IpToolView;
                        foreach (IpToolPhysicalDevice device in ipToolV.scannedDevicesList)
                        {
                            // A scanned device matches when its userName equals the tree node id
                            // or the trimmed deviceSDID from the properties grid. For example,
                            // node id "12" matches a device whose userName is "12".
                            if (device.userName == deviceId || device.userName == (melvobexDeviceProperties != null ? melvobexDeviceProperties.deviceSDID.Trim(' ') : string.Empty))
                            {
                                // Only verified devices (hasVerified 1) are acted on. If no device
                                // matches and passes this check, the loop ends without any
                                // message.
                                if (device.hasVerified == 1)
                                {
                                    if (device.isScanningDevice == 1)
                                    {
                                        // A device already scanning (value 1) only shows the
                                        // progress view, and no new test is started.
                                        ProgressBarView();
                                        return;
                                    }
                                    else if (device.isScanningDevice == 0 || device.isScanningDevice == 2)
                                    {
                                        FunctionStatusResponse functionResponse = await engineeringTool.BusinessL.DeviceTestAndFindScanTime.TestAndScanDevice(mappedMelvobexDevice, device);
                                        // The status is a string compared with "1". On "1" the
                                        // message is shown and the device's scan status is
                                        // refreshed; any other status only shows the message. Both
                                        // paths return after the first matching device.
                                        if (functionResponse.status == 1.ToString())
                                        {
                                            engineeringTool.Controls.CustomMessageBox.Show(MessageBoxType.Information.ToString(), functionResponse.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                            GetStatusOfScanDevices(device);
                                            return;
                                        }
                                        else
                                        {
                                            engineeringTool.Controls.CustomMessageBox.Show(MessageBoxType.Information.ToString(), functionResponse.message.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Opens the container assignment dialog for the clicked device node. After an accepted
        /// assignment, the mapping is marked unsaved, the node properties are reloaded, the object
        /// index counts of the active tree are updated and the group categories are rebound.
        /// </summary>
        private void MuiDeviceAssignContainers_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> observableCollectionsTree = null;
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem selectedMenu = sender as MenuItem;
                TreeViewData seletedMelvobexParentTag = selectedMenu.DataContext as TreeViewData;
                // deviceActionOn selects the tree whose object indexes are recounted: 2 for Mivono
                // and 1 for Melvobex. Any other value leaves observableCollectionsTree null when
                // it is passed to UpdateMelvobexObjectIndexCount.
                if (deviceActionOn == 2)
                {
                    observableCollectionsTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    observableCollectionsTree = observableCollectionMelvobexDeviceTree;
                }

                ContainerAssignView iView = new ContainerAssignView(seletedMelvobexParentTag, this);
                iView.Owner = Window.GetWindow(this);
                iView = (ContainerAssignView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 1010, 700, false, false);
                iView.ShowDialog();
                if (iView.DialogResult == true)
                {
                    MappingSaveIndicator.SaveIndicatorRed();
                    GetMelvobexItemProperties(seletedMelvobexParentTag);
                    MelvobexTreeViewProcess.UpdateMelvobexObjectIndexCount(observableCollectionsTree);
                    BindGroupCategory();
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        #endregion


    }
}
