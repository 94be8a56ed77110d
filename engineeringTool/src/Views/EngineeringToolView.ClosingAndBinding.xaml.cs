using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.BACnet;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Controls;
using ListView = System.Windows.Controls.ListView;

namespace engineeringTool.Views
{
    // <summary>
    // Interaction logic for EngineeringToolView.xaml
    // </summary>
    // <remarks>
    // NAME:        Main Engineering Tool
    // DESCRIPTION: This Engineering Tool Is Used For Mapping of Connectable network, This DLL provide mapping of BACnet device to connectable network,create new site,Edit Device Name for mapping, Edit Object Name of Mapping.
    // </remarks>
    public partial class EngineeringToolView : CustomWindow
    {
        #region <<  Engineering Tool Constructor/Events >>
        // Called When Engineering Tool window is Closing
        // It Also Called When We Close Ip Tool and Log Out From Site
        // Parameter1 -> sender object - Passing current object
        // Parameter2 CancelEventArgs e - Passing CancelEvent
        // Return Noting
        private async void EngineeringToolWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                MappingResponse mappingResponse = new MappingResponse();
                EngineeringToolView iView = sender as EngineeringToolView;
                System.Windows.Window iViewc = null;
                bool isOpened = Utilities.IsWindowOpen<System.Windows.Window>(FixStrings.IpToolString, ref iViewc);
                // For Closing the scan and find in the engineering tool
                if (iView.Uid.ToString() == WindowConfirmation.CLOSINGFROMHEAD.ToString())
                {
                    // The event must be cancelled before the first await. Once the handler awaits,
                    // Closing has already returned, so only this synchronous assignment holds the
                    // window open. Closing is then raised again through Close() with a new Uid,
                    // posted to run after this Closing has returned (WPF refuses Close() while the
                    // window is closing), so this one stays cancelled.
                    e.Cancel = true;
                    //Check Previous close Button Confirmation
                    FunctionStatusResponse name = await PreviousFindAndScanTimeClose(FixStrings.SET_CLOSE);
                    // Responses Of CustomMessageBox
                    MessageBoxResult boxResult = MessageBoxResult.None;

                    if (boxResult == MessageBoxResult.None || boxResult == MessageBoxResult.Yes)
                    {
                        string message = FixStrings.SET_ARE_YOU_SURE_CLOSE_ENGINEERING_TOOL;
                        if (UserDetail.GetUserId().Length > 0 && UserDetail.GetSiteId().Length > 0 && (iView.TreeViewBACnet.Items.Count > 0 || iView.TreeViewMelvobexCategoryView.Items.Count > 0) && !iView.IsSave)
                        {
                            message = FixStrings.SET_DO_YOU_WANT_SAVE_MAPPING_OR_NOT;
                            // Responses Of CustomMessageBox
                            MessageBoxResult BoxResult = CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk, this);
                            // Cancel, or dismissing the box, leaves e.Cancel true and the Uid
                            // unchanged, so the window stays open.
                            if (BoxResult == MessageBoxResult.Yes)
                            {
                                // Uid Yes sends the Closing event raised by this Close() into the
                                // save branch below.
                                this.Uid = WindowConfirmation.Yes.ToString();
                                Dispatcher.BeginInvoke(new Action(Close));
                            }
                            else if (BoxResult == MessageBoxResult.No)
                            {
                                // Uid CLOSED sends the next Closing event into the branch that
                                // closes without saving.
                                this.Uid = WindowConfirmation.CLOSED.ToString();
                                Dispatcher.BeginInvoke(new Action(Close));
                            }
                        }
                        else
                        {
                            // The save prompt does not apply here: there is no user, no site, both
                            // trees are empty, or the mapping is already saved. A plain Yes/No
                            // confirmation is asked instead, and No keeps the window open.
                            if (CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                            {
                                this.Uid = WindowConfirmation.CLOSED.ToString();
                                Dispatcher.BeginInvoke(new Action(Close));
                            }
                        }
                    }
                }

                // For Yes Button
                else if (iView.Uid.ToString() == WindowConfirmation.Yes.ToString())
                {
                    // Each Closing event takes one branch: a Uid set above is acted on by the
                    // Closing event its posted Close() raises. A save is offered only when a user
                    // and a site are set, at least one of the three mapping collections has items,
                    // and the mapping is unsaved. Otherwise the window closes at once.
                    if (UserDetail.GetUserId().Length > 0 && (observableCollectionMivonoDeviceTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionBACnetTree.Count > 0) && UserDetail.GetSiteId().Length > 0 && !IsSave)
                    {
                        //Setting Current Window Uid To NULL And Showing Save Window
                        iView.Uid = string.Empty;
                        // With the Uid cleared just above, the No/Closed branch below cannot also
                        // match, and a later Closing event matches none of the branches.
                        var iViewS = new SaveMappingConfirmationView(FixStrings.SaveMappingString, DynamicMessage.DoYouWantToSaveTheChangesToNot(this.Title));
                        // Owner keeps the save dialog above this window.
                        iViewS.Owner = Window.GetWindow(this);
                        iViewS = (SaveMappingConfirmationView)Utilities.SetWindowSizeProperties(iViewS, (FrameworkElement)this.Content, 620, 235, false, false);
                        iViewS.Activate();
                        iViewS.ShowDialog();
                        // A DialogResult other than true, from a cancelled or closed dialog, skips
                        // saving.
                        if (iViewS.DialogResult == true)
                        {
                            // A fresh token source is made for the save so that a cancel from an
                            // earlier operation does not stop it.
                            InitializedCancellationToken();
                            SaveMapping saveMapping = iViewS.Tag as SaveMapping;
                            // Only server and local saves are attempted. SaveToServerInternetIssue
                            // only reports the connection problem, and any other choice does
                            // nothing.
                            if (saveMapping.saveFor.ToString() == MappingConfirmation.SaveToServer.ToString() || saveMapping.saveFor.ToString() == MappingConfirmation.SaveToLocal.ToString())
                            {
                                // The window is held open while the save runs; a successful save
                                // closes it afterwards.
                                e.Cancel = true;
                                busyIndicators.IsBusy = true;
                                mappingResponse = await DeviceMapping.SaveMappingAfterWindowClosing(saveMapping, bacnet_client, cancellationToken, this);
                                // Status 1 is the only outcome treated as success. Any other
                                // status shows mappingResponse.message and leaves the window open.
                                if (mappingResponse.status == 1)
                                {
                                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    var result = CustomMessageBox.Show(MessageBoxType.Information.ToString(), mappingResponse.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    // isOpened was read when the handler started, so it reflects
                                    // the IP tool window at that moment. The IP tool is closed
                                    // before this window because OnClosed shuts the whole
                                    // application down.
                                    if (isOpened)
                                    {
                                        iViewc.Close();
                                    }
                                    Dispatcher.BeginInvoke(new Action(Close));
                                }
                                else
                                {
                                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    var result = CustomMessageBox.Show(MessageBoxType.Information.ToString(), mappingResponse.message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                }
                            }
                            else if (saveMapping.saveFor.ToString() == MappingConfirmation.SaveToServerInternetIssue.ToString())
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                var result = CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.SET_CHECK_INTERNET, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            }
                        }
                    }
                    else
                    {
                        // This Closing goes on and closes the window.
                        e.Cancel = false;
                        if (isOpened)
                        {
                            iViewc.Close();
                        }
                    }
                }
                //For NO Button
                else if (iView.Uid.ToString() == WindowConfirmation.CLOSED.ToString() || iView.Uid.ToString() == WindowConfirmation.CLOSEDCONFIRMED.ToString() || iView.Uid.ToString() == WindowConfirmation.No.ToString())
                {
                    e.Cancel = false;
                    if (isOpened)
                    {
                        iViewc.Close();
                    }

                }

            }
            catch (Exception ex)
            {
                // Writing Logs
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message);
            }
            // This runs after the try and after a logged exception alike, so the busy indicator is
            // cleared whichever path the handler took.
            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
        }
        // On closed Shut Down Application
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Shutdown ends the application when this window closes, even if other windows such as
            // the IP tool are still open.
            System.Windows.Application.Current.Shutdown();
        }

        // Logging Out From Site
        public void LogOut()
        {
            try
            {
                // Writing Logs
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + DynamicMessage.LogoutSite(UserDetail.GetUserName()));
                //Clear User Login Details
                loginDetails = UserDetail.RemoveDetails();

                // User details were cleared just above, so the UI resets that follow run with no
                // logged-in user.
                MappingTitleAndDescription.SetTitleAndDescriptionOfMapping(string.Empty, string.Empty, this);
                // The busy indicator covers the reset steps and is closed both at the end and in
                // the catch.
                busyIndicators.IsBusy = true;
                MappingTitleAndDescription.SetWindowTitle(string.Empty, this);
                // Closing Ip tool
                UIControllerOption.CloseIpToolView();
                // Clearing Image
                UIControllerOption.ClearImage(this);
                // Setting Menu Controller On Application Start
                MenuOption.SetMenuAndControllerOnApplicationStart(this);
                // Setting Observable collection Of Mapping To Null
                UIControllerOption.ClearMappingObservableCollection(this);
                // Setting Observable collection Of Find Device To Null
                UIControllerOption.ClearScannedIPDeviceCollection(this);
                // Setting Observable collection Of Selected Container To Null
                UIControllerOption.ClearSelectedContainersCollection(this);
                // Nulling Items Properties Grid
                UIControllerOption.NullItemsPropertiesGrid(this);
                // Hiding Mapping Layout
                UIControllerOption.HideMappingLayout(this);
                // Save Indicator None
                MappingSaveIndicator.SaveIndicatorNone();
                // Reset Site Name
                UIControllerOption.ResetSiteName(this);

                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
            }
            catch (Exception ex)
            {
                // It is closed here too so that a failing reset does not leave the UI blocked.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                // Writing Logs
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message);
            }
        }
        // This Is Progress bar Function which helps to Show Progress Bar UI
        public void ProgressBarView()
        {
            bool isPresent = false;
            System.Windows.Window iView = null;
            Utilities.IsWindowOpen<System.Windows.Window>(FixStrings.IpToolString, ref iView);
            // An open IP tool window supplies its live scan list. Otherwise the
            // scannedIpToolDevices list held by this view is used.
            if (iView != null)
            {
                IpToolView iToolView = iView as IpToolView;
                ObservableCollection<IpToolPhysicalDevice> scanDevice = new ObservableCollection<IpToolPhysicalDevice>();
                foreach (var item in iToolView.scannedDevicesList)
                {
                    // Only devices that are scanning and have a non-blank objectCount are listed.
                    // Trim(' ') strips spaces only.
                    if (item.isScanningDevice == 1)
                    {
                        if (item.objectCount.Trim(' ').Length > 0)
                        {
                            isPresent = true;
                            scanDevice.Add(item);
                        }
                    }
                }
                DataGrdProgressBar.ItemsSource = scanDevice;
            }
            else
            {
                ObservableCollection<IpToolPhysicalDevice> scanDevice = new ObservableCollection<IpToolPhysicalDevice>();
                foreach (var item in scannedIpToolDevices)
                {
                    if (item.isScanningDevice == 1)
                    {
                        if (item.objectCount.Trim(' ').Length > 0)
                        {
                            isPresent = true;
                            scanDevice.Add(item);
                        }
                    }
                }
                DataGrdProgressBar.ItemsSource = scanDevice;
            }
            // The popup opens only when at least one device is listed. StaysOpen false lets a
            // click elsewhere close it.
            if (isPresent)
            {
                ProgressPopupWindow.PlacementTarget = BtnProgressBarView;
                ProgressPopupWindow.IsOpen = true;
                ProgressPopupWindow.StaysOpen = false;
            }
            else
            {
                ProgressPopupWindow.PlacementTarget = BtnProgressBarView;
                ProgressPopupWindow.IsOpen = false;
                ProgressPopupWindow.StaysOpen = false;
            }
        }

        // This Function is Used for Setting the Busy Indicatior Message
        public void SetBusyIndicatorMessage(string busyMessage, bool showCancelButton = false, bool showAbortButton = false)
        {
            try
            {
                // Invoke marshals onto the UI thread so this can be called from background work.
                // It blocks the caller until the update is done.
                App.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                {
                    // Both buttons are hidden first, so each call sets their visibility fully from
                    // its flags. A null or empty message falls back to PleaseWaitString.
                    BtnCancelProcess.Visibility = Visibility.Hidden;
                    BtnAbortProcess.Visibility = Visibility.Hidden;

                    if (!string.IsNullOrEmpty(busyMessage))
                    {
                        busyMessageBox.Text = busyMessage;
                    }
                    else
                    {
                        busyMessageBox.Text = FixStrings.PleaseWaitString;
                    }

                    if (showCancelButton)
                    {
                        BtnCancelProcess.Visibility = Visibility.Visible;
                    }

                    if (showAbortButton)
                    {
                        BtnAbortProcess.Visibility = Visibility.Visible;
                    }
                }));
            }
            catch (Exception exception)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exception.Message);
            }
        }

        // This Function is Used for Setting the Busy Indicatior Message Only
        public void SetBusyIndicatorOnlyMessage(string busyMessage, bool showCancelButton = true, bool showAbortButton = true)
        {
            try
            {
                // Unlike SetBusyIndicatorMessage, this only hides buttons and never shows them.
                // With the default true flags, button visibility is left as it was.
                App.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                {
                    if (!string.IsNullOrEmpty(busyMessage))
                    {
                        busyMessageBox.Text = busyMessage;
                    }
                    else
                    {
                        busyMessageBox.Text = FixStrings.PleaseWaitString;
                    }
                    if (!showCancelButton)
                    {
                        BtnCancelProcess.Visibility = Visibility.Hidden;
                    }

                    if (!showAbortButton)
                    {
                        BtnAbortProcess.Visibility = Visibility.Hidden;
                    }
                }));
            }
            catch (Exception exception)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exception.Message);
            }
        }


        // This Function is Used For Binding the Mapping Save Status Image
        public void BindMappingStatusImage(MappingSave status)
        {
            // Background priority queues this below input and rendering work, and Invoke still
            // waits for it to finish.
            App.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate ()
            {
                try
                {
                    byte[] bytes = null;
                    string base64Image = string.Empty;
                    BitmapImage bitmapImage = new BitmapImage();
                    // BeginInit runs for every status, but EndInit only in the SAVED and UNSAVED
                    // branches. Any other status just hides the ellipse.
                    bitmapImage.BeginInit();
                    if (status == MappingSave.SAVED)
                    {
                        EllipseSaveUnsaveMapping.Visibility = Visibility.Visible;
                        base64Image = Utilities.Green64BitsImage();
                        bytes = System.Convert.FromBase64String(base64Image);
                        bitmapImage.StreamSource = new MemoryStream(bytes);
                        bitmapImage.EndInit();
                        ImageBrushMappingStatus.ImageSource = bitmapImage;
                    }
                    else if (status == MappingSave.UNSAVED)
                    {
                        EllipseSaveUnsaveMapping.Visibility = Visibility.Visible;
                        base64Image = Utilities.Red64BitsImage();
                        bytes = System.Convert.FromBase64String(base64Image);
                        bitmapImage.StreamSource = new MemoryStream(bytes);
                        bitmapImage.EndInit();
                        ImageBrushMappingStatus.ImageSource = bitmapImage;
                    }
                    else
                    {
                        EllipseSaveUnsaveMapping.Visibility = Visibility.Hidden;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
            }));
        }

        // This Function is Used Check Policy Of Menu At Start
        //Parameter1 Site Select of Boolean Type  - It will tell that site is selected by user
        public void PolicyCheck(bool isSiteSeleted = false)
        {
            //Geting the Policy
            //Check User Policy Which Set IP Address
            if (UserDetail.GetPolicy().Count > 0)
            {
                // The config policy is checked first and wins, so a user holding both policies
                // gets CONFIG.
                if (Utilities.CheckPolicy(UserDetail.GetPolicy(), PolicyString.EngineeringToolConfigString))
                {
                    muFile.Visibility = Visibility.Visible;
                    MuiView.Visibility = Visibility.Visible;
                    MuiSetting.Visibility = Visibility.Visible;
                    MuiOpenIpToolView.Visibility = Visibility.Visible;
                    if (isSiteSeleted)
                    {
                        // Create and Save are shown only once a site is selected. Without a site
                        // they keep their previous visibility.
                        muCreate.Visibility = Visibility.Visible;
                        MuiSave.Visibility = Visibility.Visible;
                    }
                    TreeViewMelvobexCategoryView.AllowDrop = true;
                    UserDetail.SetUserPolicy(PolicyAction.CONFIG.ToString());
                    return;
                }
                if (Utilities.CheckPolicy(UserDetail.GetPolicy(), PolicyString.EngineeringToolViewString))
                {
                    muFile.Visibility = Visibility.Visible;
                    MuiView.Visibility = Visibility.Visible;
                    MuiSetting.Visibility = Visibility.Visible;
                    MuiOpenIpToolView.Visibility = Visibility.Visible;
                    if (isSiteSeleted)
                    {
                        // View users never get Save, and dropping onto the Melvobex tree is turned
                        // off. muCreate is not changed in this branch.
                        MuiSave.Visibility = Visibility.Hidden;
                    }
                    TreeViewMelvobexCategoryView.AllowDrop = false;
                    UserDetail.SetUserPolicy(PolicyAction.VIEW.ToString());
                    return;
                }
            }
            // This is reached with no policies, or with neither engineering-tool policy. All menus
            // are hidden and the user is set to PROFILE.
            muFile.Visibility = Visibility.Hidden;
            muCreate.Visibility = Visibility.Hidden;
            MuiView.Visibility = Visibility.Hidden;
            MuiSetting.Visibility = Visibility.Hidden;
            MuiSave.Visibility = Visibility.Hidden;
            MuiOpenIpToolView.Visibility = Visibility.Hidden;
            UserDetail.SetUserPolicy(PolicyAction.PROFILE.ToString());
        }
        //This Function will  Show / Hide The Water Mark of TreeView
        public void BacnetDeviceWaterMark()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                // The watermark is shown by default and hidden only when the collection exists and
                // has items.
                emtyBacnetDeviceWaterMark.Visibility = Visibility.Visible;
                if (observableCollectionBACnetTree != null && observableCollectionBACnetTree.Count > 0)
                {
                    emtyBacnetDeviceWaterMark.Visibility = Visibility.Hidden;
                }
            }));
        }

        //This Function will  Show / Hide The Water Mark of TreeView
        public void MelvobexDeviceWaterMark()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                MelvobexCategoryViewDeviceWaterMark.Visibility = Visibility.Visible;
                if (observableCollectionMelvobexDeviceTree != null && observableCollectionMelvobexDeviceTree.Count > 0)
                {
                    MelvobexCategoryViewDeviceWaterMark.Visibility = Visibility.Hidden;
                }
            }));
        }

        //This Function will  Show / Hide The Water Mark of TreeView
        public void MivonoDeviceWaterMark()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                MivonoCategoryViewDeviceWaterMark.Visibility = Visibility.Visible;
                if (observableCollectionMivonoDeviceTree != null && observableCollectionMivonoDeviceTree.Count > 0)
                {
                    MivonoCategoryViewDeviceWaterMark.Visibility = Visibility.Hidden;
                }
            }));
        }

        //This Function will  Show / Hide The Water Mark of TreeView
        public void ObjectDeviceWaterMark()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                emtyObjectProprtyWaterMark.Visibility = Visibility.Visible;
                // This watermark follows the BACnet tree count, the same as the BACnet device
                // watermark.
                if (observableCollectionBACnetTree != null && observableCollectionBACnetTree.Count > 0)
                {
                    emtyObjectProprtyWaterMark.Visibility = Visibility.Hidden;
                }
            }));
        }
        //This Function is Used to Bind BACnet Device Treeview
        public void BACnetDeviceItemSource()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                this.TreeViewBACnet.ItemsSource = observableCollectionBACnetTree;
            }));
        }
        //This Function is Used to Bind Melvobex Device Treeview
        public void MelvobexDeviceItemSource()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                this.TreeViewMelvobexCategoryView.ItemsSource = observableCollectionMelvobexDeviceTree;
            }));
        }

        //This Function is Used to Bind Mivono Device Treeview
        public void MivonoDeviceItemSource()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                this.TreeViewMivonoCategoryView.ItemsSource = observableCollectionMivonoDeviceTree;
            }));
        }
        // This Function is Used To Bind The Group Category
        public void BindGroupCategory()
        {
            // Mivono view 6 selects the group view. 5 and any other value fall back to the category
            // view.
            if (this.DeviceMivonoPanelView == 5)
            {
                MelvobexTreeViewProcess.ChangeMivonoDeviceCategoryView(observableCollectionMivonoDeviceTree);

            }
            else
        if (this.DeviceMivonoPanelView == 6)
            {
                MelvobexTreeViewProcess.ChangeMivonoDeviceGroupView(observableCollectionMivonoDeviceTree);
            }
            else
            {
                MelvobexTreeViewProcess.ChangeMivonoDeviceCategoryView(observableCollectionMivonoDeviceTree);
            }

            // Melvobex view 4 selects the group view. 3 and any other value fall back to the
            // category view.
            if (this.DeviceMelvobexPanelView == 3)
            {
                MelvobexTreeViewProcess.ChangeMelvobexDeviceCategoryView(observableCollectionMelvobexDeviceTree);
            }
            else
        if (this.DeviceMelvobexPanelView == 4)
            {
                MelvobexTreeViewProcess.ChangeMelvobexDeviceGroupView(observableCollectionMelvobexDeviceTree);
            }
            else
            {
                MelvobexTreeViewProcess.ChangeMelvobexDeviceCategoryView(observableCollectionMelvobexDeviceTree);
            }
        }

        // This Function is Used to Initialized the CancellationToken
        public void InitializedCancellationToken()
        {
            // The new source replaces the old one. Callers must read cancellationToken after this
            // call, because tokens read earlier stay tied to the previous source.
            cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = new CancellationToken();
            cancellationToken = cancellationTokenSource.Token;
        }

        // This Function is Used To Create Dynamically Bacnet Template Container
        public void NetworkControllerDeviceTemplate()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                // Earlier BACnet tree contents are discarded, so the tree always starts with
                // exactly these two roots.
                observableCollectionBACnetTree.Clear();
                // The root type is kept both as the types string and as property.type: -1 for the
                // BACnet devices root and -2 for the trend devices root. The two copies should
                // agree.
                observableCollectionBACnetTree.Add(new TreeViewData()
                {
                    headerName = FixStrings.SET_BACNET_DEVICES,
                    modifiedHeaderName = FixStrings.SET_BACNET_DEVICES,
                    types = (-1).ToString(),
                    property = new Property() { type = -1 },
                });
                observableCollectionBACnetTree.Add(new TreeViewData()
                {
                    headerName = FixStrings.SET_TREND_DEVICES,
                    modifiedHeaderName = FixStrings.SET_TREND_DEVICES,
                    types = (-2).ToString(),
                    property = new Property() { type = -2 },
                });
            }));
        }

        // This Function is Used To Reset all Network Device and Items Properties Device After Log Out Or Creating New Site
        protected void ResetMappingVariables()
        {
            // 3 and 5 are the category views in BindGroupCategory. They match the blue category
            // buttons and grey group buttons set below.
            DeviceMelvobexPanelView = 3;
            DeviceMivonoPanelView = 5;
            MelvobexTreeViewProcess.ChangeMelvobexDeviceCategoryView(observableCollectionMelvobexDeviceTree);
            MelvobexTreeViewProcess.ChangeMivonoDeviceCategoryView(observableCollectionMivonoDeviceTree);
            BacnetDeviceWaterMark();
            MelvobexDeviceWaterMark();
            MivonoDeviceWaterMark();
            ObjectDeviceWaterMark();
            MelvobexDeviceItemSource();
            MivonoDeviceItemSource();
            BACnetDeviceItemSource();
            BtnMelvobexCategory.Background = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom(FixStrings.BLUE_COLOR);
            BtnMivonoCategory.Background = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom(FixStrings.BLUE_COLOR);
            BtnMelvobexGroup.Background = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom(FixStrings.GREY_COLOR);
            BtnMivonoGroup.Background = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom(FixStrings.GREY_COLOR);
            // Save Indicator Green
            MappingSaveIndicator.SaveIndicatorGreen();
            // Passing true sets the menus as if a site is selected.
            PolicyCheck(true);
            bACnetClientProcess.ClearDevice();
            bACnetClientProcess.ResetDevice();
        }
        #endregion

    }
}
