/*
 * Handles the main window's account and mapping menu actions: login, profile, logout, site
 * selection, device assignment, container and device management, opening a mapping from the server
 * or from local storage, and saving and sending a mapping, plus clearing the properties grid when
 * the tree selection changes. Most handlers open a modal dialog owned by this window, sized by
 * Utilities.SetWindowSizeProperties, and act only when DialogResult is true. Logout, site
 * selection and both open paths first await PreviousFindAndScanTimeClose and PreviousMappingSave,
 * and go on only when the save status is SUCCESS or FAILURE. The open paths reset the scan models,
 * the BACnet client and the Trend transport and clear the mapping collections before binding the
 * new mapping. Long steps drive the busy indicator, which each branch and catch closes.
 */
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Properties;
using engineeringTool.Services;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for EngineeringToolView.xaml
    /// </summary>
    public partial class EngineeringToolView : CustomWindow
    {
        #region [Clear Melvobex Object Properties Grid]

        /// <summary>
        /// Clear Melvobex device properties grid
        /// </summary>
        /// <param name="currentItem"></param>
        /// <param name="previousItem"></param>
        public void ClearMelvobexObjectPropertiesOfSeletedItem(TreeViewData currentItem, TreeViewData previousItem)
        {
            // With no previous item the grid is always cleared (see the final else). Otherwise the
            // outcome depends on the previous item's category type and, for INPUT or OUTPUT, on
            // how the current item relates to it.
            if (previousItem != null)
            {
                // For any type other than INPUT or OUTPUT, the grid is refilled from the previous
                // item rather than cleared, and currentItem is never read. In the other branch
                // currentItem's property is read, so it must not be null there.
                if (previousItem.property.type != (int)CategoryType.INPUT && !(previousItem.property.type == (int)CategoryType.OUTPUT))
                {
                    //Refeesh parent for all property upper side showing selectdobject count
                    GetMelvobexItemProperties(previousItem);
                }
                else
                {
                    //melvobex device bind
                    if (currentItem.property.type == (int)CategoryType.INPUT)
                    {
                        // The previous item is INPUT or OUTPUT and the current one is INPUT. The
                        // grid is cleared only when both are the same item. A different INPUT
                        // falls through to the OUTPUT test, which cannot match, so the grid is
                        // left as it is.
                        if (previousItem.id == currentItem.id)
                        {
                            ItemsPropertiesGrid.SelectedObject = null;
                            // Returns early so the OUTPUT test below is not evaluated for an INPUT
                            // selection.
                            return;
                        }
                    }
                    // For a current OUTPUT item the grid is cleared when it shares a container
                    // with the previous item or is the same item. Example: previous OUTPUT in
                    // container 5, current OUTPUT in container 5 gives a cleared grid. With
                    // container 7 and a different id, the grid is kept.
                    if (currentItem.property.type == (int)CategoryType.OUTPUT)
                    {
                        if (previousItem.property.containerId == currentItem.property.containerId)
                        {
                            ItemsPropertiesGrid.SelectedObject = null;
                        }
                        else if (previousItem.id == currentItem.id)
                        {
                            ItemsPropertiesGrid.SelectedObject = null;
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // No previous selection, so nothing is shown for the current item.
                ItemsPropertiesGrid.SelectedObject = null;
            }
        }

        #endregion [Clear Melvobex Object Properties Grid]

        #region [Login Menu Action]

        /// <summary>
        /// Login menu item  click event action
        /// </summary>
        /// <param name="sender">item source</param>
        /// <param name="e">click event</param>
        private async void MuiLogin_click(object sender, RoutedEventArgs e)
        {
            // Any exception from the configuration check, the dialog or the awaited server fetches
            // lands in the catch, which closes the busy indicator and logs the error.
            try
            {
                // An empty AUTH URL stops the login before any device source or dialog is touched.
                // The user sees the message and it is also written to the log.
                if (ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString()).Length == 0)
                {
                    // Check configuration
                    CustomMessageBox.Show(MessageBoxImage.Asterisk.ToString(),
                                         Properties.Resources.CONGI_URL_MISSING,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Asterisk, this);
                    LoggingService.Information(Properties.Resources.CONGI_URL_MISSING, false);
                    return;
                }

                //devices water mark
                MelvobexDeviceItemSource();
                // Both device sources are prepared before the login dialog opens, whether or not
                // the login later succeeds.
                MivonoDeviceItemSource();

                //login view
                LoginView loginView = new LoginView
                {
                    Owner = Window.GetWindow(this),
                };
                // The helper's return value is cast back to LoginView. The window's content
                // element and the values 650 and 450 are passed as the size arguments.
                loginView = (LoginView)Utilities.SetWindowSizeProperties(loginView, Content as FrameworkElement, 650, 450);
                // ShowDialog blocks until the login window closes. A cancelled or closed dialog
                // leaves DialogResult not true, and then nothing after it runs.
                loginView.ShowDialog();
                if (loginView.DialogResult == true)
                {
                    // The indicator is bound to this window's busy controls before any message is
                    // set. Old mapping and container selections are cleared and the menus are
                    // switched to their logged-in state.
                    BusyIndicatorUI.InitControl(busyIndicators, busyMessageBox);
                    UIControllerOption.ClearMappingObservableCollection(this);
                    MenuOption.SetMenuAndControllerAfterLogin(this);
                    UIControllerOption.ClearSelectedContainersCollection(this);

                    // The five server fetches run one after another, each awaited, with the busy
                    // message changed before each. If one throws, the later fetches and the title,
                    // save-indicator and policy setup are skipped and control goes to the catch.
                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_COMPANY_DETAILS);
                    await userService.CheckAndGetCompanyFromServer();

                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_SITE_DETAILS);
                    await siteService.CheckAndGetSiteFromServer();

                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_UNIT_DETAILS);
                    await userService.CheckAndGetUnitTypesFromServer();

                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_OBJECT_DETAILS);
                    await objectIconService.CheckAndGetObjectIconFromServer();

                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_DEVICE_LIST);
                    await deviceService.GetDeviceFromServer();

                    // These final UI steps run only after every fetch has completed. PolicyCheck
                    // gets false here, while site selection and opening from the server pass true.
                    UIControllerOption.SetUserImage(this);
                    Title = Properties.Resources.ENGINEERING_TOOL;
                    MappingSaveIndicator.SaveIndicatorNone();
                    PolicyCheck(false);
                    BusyIndicatorUI.CloseBusyIndicator();
                }
            }
            catch (Exception ex)
            {
                // Closing the indicator here keeps a failed fetch from leaving the window blocked
                // behind the busy overlay.
                BusyIndicatorUI.CloseBusyIndicator();
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// Profile view  menu click
        /// </summary>
        /// <param name="sender">profile menu</param>
        /// <param name="e">event</param>
        private void MuiProfile_click(object sender, RoutedEventArgs e)
        {
            // Any failure while creating or showing the profile window is logged and otherwise
            // ignored.
            try
            {
                UserProfileView userProfileView = new UserProfileView
                {
                    Owner = Window.GetWindow(this),
                };
                // 900 and 250 are passed as the size arguments for the profile window.
                userProfileView = (UserProfileView)Utilities.SetWindowSizeProperties(userProfileView, Content as FrameworkElement, 900, 250);
                userProfileView.ShowDialog();
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// Logout menu click
        /// </summary>
        /// <param name="sender">logout menu</param>
        /// <param name="e">event</param>
        private async void MuiLogout_click(object sender, RoutedEventArgs e)
        {
            // state close on device
            FunctionStatusResponse functionStatusResponse = await PreviousFindAndScanTimeClose("");
            //for save current mapping
            MappingResponse mappingResponse = await PreviousMappingSave();
            // Logout goes ahead only when the previous-mapping save returned SUCCESS or FAILURE.
            // Any other status, such as WARNING, ends the handler with the user still logged in
            // and no message from here.
            if (mappingResponse.status == (int)NormalStatus.SUCCESS || mappingResponse.status == (int)NormalStatus.FAILURE)
            {
                // The logout payload is built from the current user id, turned into a JSON string
                // and posted with the user's token. PostAPI is called without await and returns
                // the raw response text.
                LogoutRootObject _logoutRootObjects = DesignJsonClass.JsonLogoutClass(UserDetail.GetUserId());
                string response = APICallingMethod.PostAPI(Utilities.JsonObjectToString(_logoutRootObjects), APIurl.LogoutApiUrl(), UserDetail.GetUserToken());
                // A null or empty response is treated as no answer from the server and reported as
                // a WARNING.
                if (response != null && response.Length > 0)
                {
                    try
                    {
                        // Only this deserialization and the steps after it are guarded. A
                        // malformed response is caught below and reported as an invalid server
                        // response.
                        LogoutResponseModel responseRootObjects = JsonConvert.DeserializeObject<LogoutResponseModel>(response);
                        if (responseRootObjects != null && responseRootObjects.responseHeader != null)
                        {
                            // The header status is compared as text with the SUCCESS enum name.
                            // Any other status leaves the session open and shows nothing.
                            if (responseRootObjects.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                // The save result object is reused to carry the logout outcome and
                                // the server's message.
                                mappingResponse.status = (int)NormalStatus.SUCCESS;
                                mappingResponse.message = responseRootObjects.responseHeader.message;
                                //For updatelog last login status
                                await userService.UpdateLastLoginStatus(UserDetail.GetUserId(), 0);
                                LogOut();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A deserialization error is turned into a WARNING with the
                        // invalid-response message, which is also shown to the user.
                        mappingResponse.status = (int)NormalStatus.WARNING;
                        mappingResponse.message = UserMessages.InvaildResponseFromServerString;
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                            mappingResponse.message.ToString(),
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Asterisk, this);
                    }
                }
                else
                {
                    // An empty reply is reported to the user and the session is not closed.
                    mappingResponse.status = (int)NormalStatus.WARNING;
                    mappingResponse.message = UserMessages.NoResponseFromServerString;
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                        mappingResponse.message.ToString(),
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk, this);
                }
            }
        }

        /// <summary>
        /// Device assign button click
        /// </summary>
        /// <param name="sender">table item</param>
        /// <param name="e">event</param>
        private void BtnAssign_click(object sender, RoutedEventArgs e)
        {
            // The assign dialog receives this window so it can work on the main view's data.
            DeviceAssignView deviceAssign = new DeviceAssignView(this)
            {
                Owner = Window.GetWindow(this),
            };
            deviceAssign = (DeviceAssignView)Utilities.SetWindowSizeProperties(deviceAssign, Content as FrameworkElement, 500, 340);
            // The watermarks below are refreshed after the dialog closes, whatever its result.
            deviceAssign.ShowDialog();

            // for water mark
            MelvobexDeviceWaterMark();
            // Both device watermarks are refreshed so the two panes show the state after any
            // assignment.
            MivonoDeviceWaterMark();
        }

        /// <summary>
        /// container creation
        /// </summary>
        /// <param name="sender">item source</param>
        /// <param name="e">cliect event</param>
        private void MuiCreateContainer_click(object sender, RoutedEventArgs e)
        {
            // Errors from the dialog or from the property refresh are logged only.
            try
            {
                // The container dialog receives this window and is sized with 1010 and 700.
                ContainerManagmentView OCCView = new ContainerManagmentView(this)
                {
                    Owner = Window.GetWindow(this),
                };
                OCCView = (ContainerManagmentView)Utilities.SetWindowSizeProperties(OCCView, Content as FrameworkElement, 1010, 700);
                // ShowDialog blocks until the container dialog is closed, and the result is not
                // checked.
                OCCView.ShowDialog();

                // After the container dialog closes, whatever its result, the properties and group
                // categories are rebuilt only when a Melvobex tree item is selected.
                if (TreeViewMelvobexCategoryView.SelectedItem != null)
                {
                    // The as cast gives null when the selected item is not TreeViewData.
                    TreeViewData selectedItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                    GetMelvobexItemProperties(selectedItem);
                    // Group categories are rebound after the properties so container changes made
                    // in the dialog appear in the grouping.
                    BindGroupCategory();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// device managment click
        /// </summary>
        /// <param name="sender">item source</param>
        /// <param name="e">cliect event</param>
        private void MuiCreateDevice_click(object sender, RoutedEventArgs e)
        {
            // Failures, including a missing dialog result object, are caught and logged, which
            // skips the refreshes that follow.
            try
            {
                // The dialog receives both current device tree collections and this window so it
                // can edit them.
                MelvobexDeviceManagementView SDMView = new MelvobexDeviceManagementView(observableCollectionMelvobexDeviceTree, observableCollectionMivonoDeviceTree, this)
                {
                    Owner = Window.GetWindow(this),
                };
                SDMView = (MelvobexDeviceManagementView)Utilities.SetWindowSizeProperties(SDMView, Content as FrameworkElement, 1010, 700);
                SDMView.ShowDialog();
                // A confirmed dialog marks the mapping as having unsaved changes with the red save
                // indicator.
                if (SDMView.DialogResult == true)
                {
                    MappingSaveIndicator.SaveIndicatorRed();
                }
                // The dialog must leave a DeviceCreateUpdate in its Tag whatever its result. Its
                // two collections replace the window's tree collections, and each as cast gives
                // null if a value is of another type.
                var device = SDMView.Tag as DeviceCreateUpdate;
                observableCollectionMivonoDeviceTree = device.mivonoDevice as System.Collections.ObjectModel.ObservableCollection<TreeViewData>;
                observableCollectionMelvobexDeviceTree = device.melvobexDevice as System.Collections.ObjectModel.ObservableCollection<TreeViewData>;
                
                // The watermarks are refreshed only after the collections have been replaced, so
                // they reflect the dialog's output.
                MelvobexDeviceWaterMark();
                MivonoDeviceWaterMark();

                // Each pane's selected item is refreshed through the same
                // GetMelvobexItemProperties call. When both panes have a selection, the Mivono one
                // runs last.
                if (TreeViewMelvobexCategoryView.SelectedItem != null)
                {
                    TreeViewData selectedItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                    GetMelvobexItemProperties(selectedItem);
                }

                if (TreeViewMivonoCategoryView.SelectedItem != null)
                {
                    TreeViewData selectedItem = TreeViewMivonoCategoryView.SelectedItem as TreeViewData;
                    GetMelvobexItemProperties(selectedItem);
                }
            }
            catch (Exception ex)
            {
                // Logged only, and the rest of the window stays as it was.
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// Select site menu item  click event action
        /// </summary>
        /// <param name="sender">item source</param>
        /// <param name="e">click event</param>
        private async void MuiSelectSite_Click(object sender, RoutedEventArgs e)
        {
            //state close on device
            FunctionStatusResponse functionStatusResponse = await PreviousFindAndScanTimeClose("");
            //for save current mapping
            MappingResponse mappingResponse = await PreviousMappingSave();
            // Site selection opens only when the pending mapping save reported SUCCESS or FAILURE.
            // Other statuses end the handler silently.
            if (mappingResponse.status == (int)NormalStatus.SUCCESS || mappingResponse.status == (int)NormalStatus.FAILURE)
            {
                // The busy indicator is reset with an empty message and both flags false before
                // the modal dialog is shown.
                SetBusyIndicatorMessage(string.Empty, false, false);

                // The dialog is given the select-site caption and this window, and is sized with
                // 550 and 190.
                SelectSiteView selectSiteView = new SelectSiteView(FixStrings.SelectSiteString, this)
                {
                    Owner = Window.GetWindow(this),
                };
                selectSiteView = (SelectSiteView)Utilities.SetWindowSizeProperties(selectSiteView, Content as FrameworkElement, 550, 190);
                selectSiteView.ShowDialog();
                // Everything below runs only for a confirmed site. Cancelling keeps the current
                // site and state.
                if (selectSiteView.DialogResult == true)
                {
                    try
                    {
                        // The indicator is bound to this window's controls and shows the
                        // container-and-device loading message.
                        BusyIndicatorUI.InitControl(busyIndicators, busyMessageBox);
                        BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_NEWLY_CREATE_OR_MODIFIED_CONTAINER_AND_DEVICE);
                        // User details are read again because the chosen site may have changed
                        // them. PolicyCheck is then run with true.
                        loginDetails = UserDetail.GetUserDetail();
                        PolicyCheck(true);

                        // A new cancellation token is set up before the site's devices and
                        // containers load.
                        InitializedCancellationToken();

                        // Devices are awaited before containers, one after the other. A failure in
                        // either skips the menu and collection reset and goes to the catch.
                        await deviceService.GetDevices();
                        await containerService.GetContianers();

                        // After the loads, the menus are set for the selected site, mapping,
                        // container and scanned-IP collections are cleared, and the dashboard is
                        // shown.
                        MenuOption.SetMenuAndControllerAfterSiteSelection(this);
                        UIControllerOption.ClearMappingObservableCollection(this);
                        UIControllerOption.ClearSelectedContainersCollection(this);
                        UIControllerOption.ClearScannedIPDeviceCollection(this);
                        UIControllerOption.DashboardView(this);
                        BusyIndicatorUI.CloseBusyIndicator();
                    }
                    catch (Exception ex)
                    {
                        // The indicator is closed so a failed load does not leave the window
                        // blocked.
                        BusyIndicatorUI.CloseBusyIndicator();
                        LoggingService.Error(ex, false);
                    }
                }
            }
        }

        /// <summary>
        /// Open menu option click
        /// </summary>
        /// <param name="sender">menu item</param>
        /// <param name="e">cliect event</param>
        private void MuiOpenMapping_Click(object sender, RoutedEventArgs e)
        {
            // Only the open dialog and the dispatch are guarded here. The called handlers catch
            // their own errors.
            try
            {
                OpenMapping openMapping = new OpenMapping(this)
                {
                    Owner = Window.GetWindow(this)
                };
                // 550 and 170 are passed as the size arguments for the source-choice dialog.
                openMapping = (OpenMapping)Utilities.SetWindowSizeProperties(openMapping, Content as FrameworkElement, 550, 170);
                openMapping.ShowDialog();
                if (openMapping.DialogResult == true)
                {
                    // The dialog's Tag is kept in the window field siteSelectWindow, so the chosen
                    // source and names stay available after this handler.
                    siteSelectWindow = openMapping.Tag as WindowResponse;
                    // The mapping title, description and window name are set before dispatch only
                    // for a SERVER or LOCAL source. The open handlers clear the window title again
                    // on their failure paths.
                    if (siteSelectWindow.openMappingFrom == (int)StatusCode.SERVER || siteSelectWindow.openMappingFrom == (int)StatusCode.LOCAL)
                    {
                        //For loaded title
                        MappingTitleAndDescription.SetTitleAndDescriptionOfMapping(siteSelectWindow.title, siteSelectWindow.description, this);
                        MappingTitleAndDescription.SetWindowTitle(siteSelectWindow.name, this);
                    }
                    if (siteSelectWindow.openMappingFrom == (int)StatusCode.SERVER)
                    {
                        // Calling an async void handler does not wait for it, so this method
                        // returns while the server load is still running.
                        MuiOpenFromServer_click(sender, e);
                    }
                    else if (siteSelectWindow.openMappingFrom == (int)StatusCode.LOCAL)
                    {
                        // As with the server path, the local handler runs its own save check and
                        // dialog without being awaited.
                        MuiOpenFromLocally_click(sender, e);
                    }
                    else
                    {
                        // Any other source value is logged and reported, and nothing is opened.
                        LoggingService.Information(FixStrings.SET_SELECT_MAPPING_FROM_WHERE, true);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                            FixStrings.SET_SELECT_MAPPING_FROM_WHERE,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Asterisk, this);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// open menu item click for locally check
        /// </summary>
        /// <param name="sender">menu item</param>
        /// <param name="e">cliect event</param>
        private async void MuiOpenFromLocally_click(object sender, RoutedEventArgs e)
        {
            // The outer catch covers the close and save steps and the dialog. It clears the window
            // title and logs the error.
            try
            {
                //state close on device
                FunctionStatusResponse functionStatusResponse = await PreviousFindAndScanTimeClose("");
                //for save current mapping
                MappingResponse mappingResponse = await PreviousMappingSave();
                // The local picker opens only after the current mapping's save returned SUCCESS or
                // FAILURE. Otherwise only the busy indicator is closed.
                if (mappingResponse.status == (int)NormalStatus.SUCCESS || mappingResponse.status == (int)NormalStatus.FAILURE)
                {

                    // The local mapping picker is sized with 850 and 600.
                    LocalMappingView openMapping = new LocalMappingView
                    {
                        Owner = Window.GetWindow(this),
                    };
                    openMapping = (LocalMappingView)Utilities.SetWindowSizeProperties(openMapping, Content as FrameworkElement, 850, 600);
                    openMapping.ShowDialog();
                    if (openMapping.DialogResult == true)
                    {
                        // On confirmation the Tag holds a WindowResponse whose responseJson is the
                        // stored mapping, along with its title and description.
                        WindowResponse dialogResposne = openMapping.Tag as WindowResponse;
                        //go to mapping
                        try
                        {
                            // This overload takes the busy controls directly, so no separate
                            // InitControl call is made on this path.
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.VARIABLE_INITIALIZATION);
                            UIControllerOption.SetEngineeringToolTitleDescription(dialogResposne.title, dialogResposne.description, this);
                            // Runtime state from the previous mapping is reset before binding.
                            // Scan models are recreated, the BACnet client field takes
                            // StopBACnet's return value, the Trend UDP transport is terminated and
                            // its field set to null, and the Trend device dictionary is emptied.
                            controllerScan = new ControllerScanModel();
                            viewVCNCTrendPort = new ViewVCNCTrendPort();
                            bacnet_client = bACnetClientProcess.StopBACnet();
                            tTransport = trendClient.TrendTerminateUDP();
                            tTransport = null;
                            trendOnUI.ClearDeviceFromDictionary();
                            // All mapping collections are cleared, not only the current mapping,
                            // and the menus are switched to their opened-mapping state.
                            UIControllerOption.ClearAllMappingObservableCollection(this);
                            MenuOption.SetMenuAndControllerAfterOpenMapping(this);
                            UIControllerOption.ClearSelectedContainersCollection(this);
                            UIControllerOption.ClearScannedIPDeviceCollection(this);
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.LOADING_MAPPING_ON_THE_VIEW);

                            // Malformed JSON makes DeserializeObject throw. The inner catch then
                            // shows the exception message and clears the window title.
                            MappingRoot localMapping = JsonConvert.DeserializeObject<MappingRoot>(dialogResposne.responseJson);
                            // Binding is awaited so the panels are shown and the mapping variables
                            // reset only after the view holds the new mapping.
                            await Services.MappingService.GetInstance().BindMapping(localMapping, this);

                            // The BACnet, Melvobex and Mivono panels are made visible after a
                            // successful bind.
                            LayoutAnchorableBACnetDevices.IsVisible = true;
                            LayoutAnchorableMelvobexCategoryView.IsVisible = true;
                            LayoutAnchorableMivonoCategoryView.IsVisible = true;

                            // The mapping variables are reset after binding and before the
                            // indicator closes.
                            ResetMappingVariables();
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                        catch (Exception ex)
                        {
                            // On a failed load the indicator is closed and the error traced. The
                            // title set before dispatch is cleared so the window does not name a
                            // mapping that did not load.
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                            MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                                ex.Message,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Asterisk, this);
                        }
                    }
                }
                else
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }

            }
            catch (Exception ex)
            {
                // Errors from the save steps or the picker close the indicator, clear the title
                // and are logged without a message box.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// Open menu item click from the server
        /// </summary>
        /// <param name="sender">menu item</param>
        /// <param name="e">cliect event</param>
        private async void MuiOpenFromServer_click(object sender, RoutedEventArgs e)
        {
            // Any exception not handled by the branches below closes the indicator and is logged.
            try
            {
                //state close on device
                FunctionStatusResponse functionStatusResponse = await PreviousFindAndScanTimeClose("");
                //for save current mapping
                MappingResponse mappingResponse = await PreviousMappingSave();
                // The server mapping is fetched only after the pending save reported SUCCESS or
                // FAILURE. Other statuses are handled in the final else.
                if (mappingResponse.status == (int)NormalStatus.SUCCESS || mappingResponse.status == (int)NormalStatus.FAILURE)
                {

                    // No connectivity means no request is made. The last else closes the
                    // indicator, clears the title and reports the internet failure.
                    if (Utilities.CheckInternetConnectivity())
                    {
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.GETTING_MAPPING_FROM_SERVER);
                        // A null result or a missing response header is treated as no response
                        // from the server.
                        MappingRoot mappedRootObject = await Services.MappingService.GetInstance().GetMappingFromServer();
                        if (mappedRootObject != null && mappedRootObject.responseHeader != null)
                        {
                            // An expired token closes the indicator, clears the title and shows
                            // the server's error message. It then raises a Click on the logout
                            // menu item, which starts the logout flow.
                            if (ValidationService.GetInstance().CheckTokenExpiredStatus(mappedRootObject.responseHeader))
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                                LoggingService.Information(mappedRootObject.responseHeader.error.message, true);
                                CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                                    mappedRootObject.responseHeader.error.message,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Asterisk, this);
                                MuiLogout.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
                            }
                            else if (ValidationService.GetInstance().CheckErrorStatus(mappedRootObject.responseHeader))
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                                LoggingService.Information(mappedRootObject.responseHeader.error.message, true);
                                CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                                    mappedRootObject.responseHeader.error.message,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Asterisk, this);
                            }
                            else
                            {
                                // The state is reset as in the local path. Here the BACnet
                                // client's devices are also cleared with ClearDevice before the
                                // client is stopped.
                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.VARIABLE_INITIALIZATION);
                                controllerScan = new ControllerScanModel();
                                viewVCNCTrendPort = new ViewVCNCTrendPort();
                                bACnetClientProcess.ClearDevice();
                                bacnet_client = bACnetClientProcess.StopBACnet();
                                tTransport = trendClient.TrendTerminateUDP();
                                tTransport = null;
                                trendOnUI.ClearDeviceFromDictionary();
                                UIControllerOption.ClearAllMappingObservableCollection(this);
                                MenuOption.SetMenuAndControllerAfterOpenMapping(this);
                                UIControllerOption.ClearSelectedContainersCollection(this);


                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.LOADING_MAPPING_ON_THE_VIEW);

                                // Modified containers are fetched and awaited before the mapping
                                // is bound.
                                await ContainerService.GetInstance().GetModifiedContainerFromServer();
                                await Services.MappingService.GetInstance().BindMapping(mappedRootObject, this);

                                // PolicyCheck runs with true after binding, as after site
                                // selection.
                                PolicyCheck(true);
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            }
                        }
                        else
                        {
                            // Both the null-result and no-header cases end here with a no-response
                            // message.
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                            LoggingService.Information(Properties.Resources.NO_RESPONSE_FROM_SERVER, true);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.NO_RESPONSE_FROM_SERVER, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        }
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                        LoggingService.Information(Properties.Resources.FAILED_GET_DETAIL_FROM_SERVER_DUE_TO_INTERNET, true);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.FAILED_GET_DETAIL_FROM_SERVER_DUE_TO_INTERNET, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
                else
                {
                    // A save status other than SUCCESS or FAILURE lands here. Its message is
                    // logged and shown unless the status is WARNING, in which case only the
                    // indicator and title are reset.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                    if (mappingResponse.status != (int)NormalStatus.WARNING)
                    {
                        LoggingService.Information(mappingResponse.message, true);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), mappingResponse.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the indicator is closed and the error logged. The title is not cleared on
                // this path.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// saving mapping to the server
        /// </summary>
        /// <param name="sender">send mapping</param>
        /// <param name="e">click event</param>
        private async void MuiMappedSaveAndSend_click(object sender, RoutedEventArgs e)
        {
            // The save menu item stays disabled for the whole operation and is re-enabled at the
            // end, including after a caught exception, to block a second send while this one runs.
            MuiSaveToServer.IsEnabled = false;
            try
            {
                // The busy indicator is reset with an empty message and both flags false before
                // connectivity is checked and the dialog opens.
                SetBusyIndicatorMessage(string.Empty, false, false);
                if (Utilities.CheckInternetConnectivity())
                {
                    // A new cancellation token is set up before the dialog so a later scan can be
                    // cancelled on its own.
                    InitializedCancellationToken();
                    // The dialog is given the save-and-send caption, the confirmation text and the
                    // window's current title and description, and is sized with 620 and 235.
                    SaveMappingView SaveMapping = new SaveMappingView(this, FixStrings.SetSaveAndSendString, UserMessages.AreYouSureSaveLocallyAndServerValidationString, title, description)
                    {
                        Owner = Window.GetWindow(this),
                    };
                    SaveMapping = (SaveMappingView)Utilities.SetWindowSizeProperties(SaveMapping, Content as FrameworkElement, 620, 235);
                    SaveMapping.ShowDialog();
                    if (SaveMapping.DialogResult == true)
                    {
                        // The confirmed dialog leaves its choices in Tag, namely whether to
                        // synchronise first and the title and description to save.
                        SynchronisationOptions options = SaveMapping.Tag as SynchronisationOptions;
                        busyIndicators.IsBusy = true;

                        //synchronisation
                        if (options.isSynchronised == true)
                        {
                            // When synchronising, all collected BACnet objects are scanned before
                            // saving. A cancelled scan is caught here and the save still goes
                            // ahead.
                            try
                            {
                                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ScanningControllerObjectString, true, true);

                                //scan object before mapping
                                var bacnetData = CollectBACnetObject.CollectObject(observableCollectionBACnetTree).ToList();
                                // The collected objects are grouped by ItemGroupForThread with 7
                                // passed as its second argument, and the groups are handed to the
                                // scan.
                                var viewDatas = Utilities.ItemGroupForThread(bacnetData, 7);
                                // The scan is awaited with the shared cancellation token. The
                                // final false argument is passed through to ScanObjectsOrDevice.
                                await BACnetScanning.ScanObjectsOrDevice(viewDatas, bacnet_client, cancellationToken, this, false);
                            }
                            catch (OperationCanceledException)
                            {
                                // On cancellation the indicator is closed and the stop is written
                                // to the trace log. The method then goes on to the save step.
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.OBJECT_SCANNING_STOP);
                            }
                        }
                        // When the abort flag equals 1, InitializedCancellationToken is called
                        // again so later operations do not inherit the cancelled token.
                        if (AbortableTask.SET_ABORT_CANCEL_ACTION == 1)
                        {
                            InitializedCancellationToken();
                        }

                        //Saving mapping
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.SendingToServerString, false, true);
                        // Saving is awaited with the dialog's title and description. The window
                        // title is then set from the dialog's title whatever the result.
                        MappingResponse mappingResponse = await DeviceMapping.SavingDeviceMapping(options.title, options.description, this);
                        Title = options.title.ToString();
                        // ERROR is shown to the user and followed by a raised logout Click, ending
                        // the session. Statuses other than ERROR and SUCCESS show nothing and only
                        // close the indicator.
                        if (mappingResponse.status == (int)NormalStatus.ERROR)
                        {
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                                mappingResponse.message,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Asterisk, this);
                            MuiLogout.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
                        }
                        else if (mappingResponse.status == (int)NormalStatus.SUCCESS)
                        {
                            //Api call saver
                            APIActionCalling.SaveAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                            // On SUCCESS the mapping API call is recorded for the user and site,
                            // the save indicator turns green, and the server's message is shown.
                            MappingSaveIndicator.SaveIndicatorGreen();
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                                mappingResponse.message,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Asterisk, this);
                        }
                        // The indicator is closed after any of the save outcomes.
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    }
                }
                else
                {
                    // Without connectivity neither the dialog nor the save runs, and the user is
                    // told the internet is unavailable.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                        UserMessages.InternetConnectionNotAvailableString,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk, this);
                }
            }
            catch (Exception ex)
            {
                // Any other failure closes the indicator, traces the exception message and shows a
                // generic not-saved message instead of the exception text.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message.ToString());
                CustomMessageBox.Show(MessageBoxType.Information.ToString(),
                                        UserMessages.MappingNotSaveString,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk, this);
            }
            // Placed after the try/catch so the menu item is enabled again once the handler
            // finishes.
            MuiSaveToServer.IsEnabled = true;
        }

        #endregion [Login Menu Action]
    }
}
