/*
 * Code-behind for the main engineering window: it builds the services, trees and clients at
 * start-up and handles the BACnet controller tree. Selecting a node reads its BACnet or trend
 * properties in a cancellable background task behind a busy indicator. Context-menu handlers start
 * or stop the BACnet client, and add, refresh, scan or remove devices. Dragging is split across
 * handlers that share draggedItem and targetItemOfTreeView: mouse-move starts the drag, the drop
 * handler records the target, and mouse-move then moves the selected items into the Melvobex or
 * Mivono tree chosen by deviceActionOn. The refresh and scan handlers require bacnet_client, which
 * the start and stop handlers set.
 */
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Database;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Properties;
using engineeringTool.Services;
using engineeringTool.Trend;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.BACnet;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Net.Sockets;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Xceed.Wpf.AvalonDock.Layout;

namespace engineeringTool.Views
{
    public partial class EngineeringToolView : CustomWindow
    {
        /// <summary>
        /// Set from what StartBACnet and StopBACnet return. The refresh and scan handlers refuse to
        /// run while it is null, and it is passed into property reads when a node is selected.
        /// </summary>
        public BacnetClient bacnet_client;
        /// <summary>
        /// Token passed to AbortableTask.RunAbortable when a selected node's properties are read.
        /// InitializedCancellationToken is called just before each such read.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = null;
        private CancellationToken cancellationToken = default;
        private string dragedObjectType = string.Empty;
        /// <summary>
        /// Compared with the pointer position in the BACnet tree: a drag starts only after the
        /// pointer moves more than 10 units from this point on either axis.
        /// </summary>
        Point lastMouseDown;
        /// <summary>
        /// Drag state shared by the mouse-move and drop handlers: draggedItem is the node being
        /// dragged and targetItemOfTreeView the node it was dropped on. Both are cleared on every
        /// BACnet selection change, after a drag that moved nothing, and on error.
        /// </summary>
        private TreeViewData draggedItem, targetItemOfTreeView, parentItem;
        private List<TreeViewData> objectParent;

        /// <summary>
        /// BACnet items marked for moving, kept up to date by SelectionItemOnBACnetController on
        /// each selection change. A drop moves items only while this holds at least one entry.
        /// </summary>
        public Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove = new Dictionary<TreeViewData, string>();
        public Dictionary<TreeViewData, string> selectedSentinlItemsForMove = new Dictionary<TreeViewData, string>();
        public Dictionary<TreeViewData, string> selectedMivonoItemsForMove = new Dictionary<TreeViewData, string>();
        public Dictionary<TreeViewData, string> selectedContainers = new Dictionary<TreeViewData, string>();

        public Dictionary<string, string> bacnetDevices = new Dictionary<string, string>();

        /// <summary>
        /// Item sources of the three trees. A drop passes one of the last two to choose where items
        /// go. Refresh and scan mark the mapping unsaved only while at least one of the three is
        /// non-empty.
        /// </summary>
        public ObservableCollection<TreeViewData> observableCollectionBACnetTree = new ObservableCollection<TreeViewData>();
        public ObservableCollection<TreeViewData> observableCollectionMelvobexDeviceTree = new ObservableCollection<TreeViewData>();
        public ObservableCollection<TreeViewData> observableCollectionMivonoDeviceTree = new ObservableCollection<TreeViewData>();
        public UserLoginDetail loginDetails = new UserLoginDetail();
        public ViewVCNCTrendPort viewVCNCTrendPort;
        public string title = string.Empty;
        public string description = string.Empty;
        /// <summary>
        /// Set back to false by the refresh handler when it marks the mapping unsaved.
        /// </summary>
        public bool IsSave = false;
        /// <summary>
        /// In the drag code, 1 sends dropped BACnet items to the Melvobex tree and 2 to the Mivono
        /// tree. Any other value makes a drop do nothing.
        /// </summary>
        public int deviceActionOn = 0;
        public int DeviceMelvobexPanelView = 0;
        public int DeviceMivonoPanelView = 0;

        /// <summary>
        /// Starts and stops the BACnet client, clears and resets its devices, reads device or
        /// object properties and removes devices.
        /// </summary>
        private BACnetClientProcess bACnetClientProcess;
        private ContextMenu cMenu = new ContextMenu();
        private MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        public ControllerScanModel controllerScan;
        public TTransport tTransport;
        public TrendClient trendClient;
        public TrendOnUI trendOnUI;
        public ObservableCollection<IpToolPhysicalDevice> scannedIpToolDevices = new ObservableCollection<IpToolPhysicalDevice>();
        private DeviceTestAndFindScanTime deviceTestAndFindScanTime = new DeviceTestAndFindScanTime();

        /// <summary>
        /// lastBacnetSeletetedItem holds the node returned by SelectionItemOnBACnetController on
        /// the previous selection and is fed back into the next call.
        /// </summary>
        private TreeViewData lastSeletetedItem = null, lastBacnetSeletetedItem = null;

        #region Services
        private WindowResponse siteSelectWindow = null;

        private UserService userService = UserService.GetInstance();

        private SiteService siteService = SiteService.GetInstance();

        private ObjectIconService objectIconService = ObjectIconService.GetInstance();

        private DeviceService deviceService = DeviceService.GetInstance();

        private ContainerService containerService = ContainerService.GetInstance();

        private ValidationService validationService = ValidationService.GetInstance();

        private ObjectCollectionSystem objectCollectionService = ObjectCollectionSystem.GetInstance();

        private DragAndDropService dragAndDropService = DragAndDropService.GetInstance();
        #endregion

        public EngineeringToolView()
        {
            // WaitOne with a zero timeout tests the singleton handle without blocking. If the
            // handle is not acquired, the window closes and none of the setup below runs, so every
            // field set here keeps its default.
            if (!singleton.WaitOne(TimeSpan.Zero, true))
            {
                Close();
            }
            else
            {
                // Registered before InitializeComponent, so trace output written while the window
                // loads already reaches ActionListeners.
                System.Diagnostics.Trace.Listeners.Add(new ActionListeners(this));

                this.InitializeComponent();

                WindowControlService.SetMainWindow(this);

                // log4net reads its configuration before LoggingService.Init receives the log it
                // writes to.
                log4net.Config.XmlConfigurator.Configure();

                LoggingService.Init(this, log);

                // Bindings in the window resolve against the login instance.
                this.DataContext = Utilities.GetLoginInstance();
                NetworkControllerDeviceTemplate();

                // The mapping starts with no save indicator. The scan and refresh handlers later
                // turn it red or mark it unsaved.
                MappingSaveIndicator.SaveIndicatorNone();
                // The tree item sources are bound before the menu and controller setup and before
                // the watermarks.
                BACnetDeviceItemSource();
                MelvobexDeviceItemSource();
                MivonoDeviceItemSource();

                MenuOption.SetMenuAndControllerOnApplicationStart(this);
                UIControllerOption.SetControllerOnApplicationStart(this);

                SetBusyIndicatorMessage(string.Empty, false, false);

                MelvobexDeviceWaterMark();
                BacnetDeviceWaterMark();
                MivonoDeviceWaterMark();
                ObjectDeviceWaterMark();
                // The database is created before the BACnet, trend and scan helpers are built.
                DatabaseLayer.CreateDatabase();

                // Gets the current bacnet_client and this window. The start and stop handlers
                // later replace bacnet_client with what this object returns.
                bACnetClientProcess = new BACnetClientProcess(this.bacnet_client, this);

                trendClient = new TrendClient(this);
                trendOnUI = new TrendOnUI(this);
                controllerScan = new ControllerScanModel();
                viewVCNCTrendPort = new ViewVCNCTrendPort();
            }
        }

        #region Network-Controller BACnet Tree View 
        private void BacnetTreeViewDevice_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point currentPosition = e.GetPosition(TreeViewBACnet);

                    // Example: a mouse-down at (100, 50) followed by a move to (105, 62) starts a
                    // drag, because the Y change of 12 exceeds 10 even though X moved only 5.
                    if ((Math.Abs(currentPosition.X - lastMouseDown.X) > 10.0) || (Math.Abs(currentPosition.Y - lastMouseDown.Y) > 10.0))
                    {
                        draggedItem = (TreeViewData)TreeViewBACnet.SelectedItem;
                        if (draggedItem != null)
                        {
                            // DoDragDrop blocks until the drop ends. The drop handler runs in the
                            // meantime and, when it accepts, sets targetItemOfTreeView and reports
                            // Move, which is checked right after.
                            DragDropEffects finalDropEffect = DragDrop.DoDragDrop(TreeViewBACnet, TreeViewBACnet.SelectedValue, DragDropEffects.Move);

                            if (finalDropEffect == DragDropEffects.Move)
                            {
                                if (targetItemOfTreeView != null)
                                {
                                    // The types of the dragged node and of the target decide
                                    // whether this pair may be dropped into either panel.
                                    bool isDropableInMelvobexOrMivono = Utilities.IsBacnetDropableInMelvobexOrMivono(draggedItem.property.type.ToString(), targetItemOfTreeView.property.type.ToString());
                                    #region Bacnet Device and Object Drag in Melvobex and Mivono
                                    // Items move only when at least one is marked for moving and
                                    // the type pair is droppable.
                                    if (selectedScannedBacnetDeviceItemsForMove.Count > 0 & isDropableInMelvobexOrMivono)
                                    {
                                        SetBusyIndicatorMessage(string.Empty, false, false);
                                        if (deviceActionOn == 2)
                                        {
                                            // The same method serves both panels. Only the
                                            // collection passed in chooses the Mivono or the
                                            // Melvobex tree.
                                            BacnetDragObjectInMelvobexDeviceContainer(selectedScannedBacnetDeviceItemsForMove, targetItemOfTreeView, observableCollectionMivonoDeviceTree);
                                            // Returning here leaves draggedItem and
                                            // targetItemOfTreeView set. They are cleared on the
                                            // next BACnet selection change.
                                            return;
                                        }
                                        else if (deviceActionOn == 1)
                                        {
                                            BacnetDragObjectInMelvobexDeviceContainer(selectedScannedBacnetDeviceItemsForMove, targetItemOfTreeView, observableCollectionMelvobexDeviceTree);
                                            return;
                                        }
                                    }
                                    #endregion

                                    // Reached when nothing was moved, so the next drag does not
                                    // start with an old target.
                                    targetItemOfTreeView = null;
                                    draggedItem = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Drag state is reset on error so that a later drop cannot reuse a half-finished
                // target.
                targetItemOfTreeView = null;
                draggedItem = null;
                LoggingService.Error(ex);
            }
        }
        private void BacnetTreeViewDevice_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Refusing every drag-over here shows no-drop feedback while this handler handles
                // the drag. Handled stops the event from going further.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }


        }

        private void BacnetTreeViewDevice_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // No drop is the default. Move is reported only when the source is a TreeViewData
                // and a drag is in progress.
                e.Effects = DragDropEffects.None;
                e.Handled = true;

                TreeViewData target = e.OriginalSource as TreeViewData;

                if (target != null && draggedItem != null)
                {
                    targetItemOfTreeView = target;

                    e.Effects = DragDropEffects.Move;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        private async void BacnetTreeViewDevice_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Any new selection ends a pending drag.
            targetItemOfTreeView = null;
            draggedItem = null;

            try
            {
                TreeView item = sender as TreeView;
                if (e.NewValue != null)
                {
                    item.Focusable = true;

                    TreeViewData newItemSources = e.NewValue as TreeViewData;
                    TreeViewData oldItemSources = e.OldValue as TreeViewData;

                    // Updates the move selection for the new node and returns the node to remember
                    // for the next change.
                    lastBacnetSeletetedItem = SelectionItemOnBACnetController.BACnetControllerSelection(newItemSources, lastBacnetSeletetedItem, selectedScannedBacnetDeviceItemsForMove);

                    if (newItemSources != null)
                    {
                        newItemSources.isFocused = true;

                        // Nodes that pass the BACnet type check are read from the network, trend
                        // nodes are read through trendOnUI, and any other node clears the property
                        // grid.
                        if (ValidationService.GetInstance().CheckBACnetTypeForScan(newItemSources.property.type.ToString()))
                        {
                            busyIndicators.IsBusy = true;

                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingBACnetPropertiesString, false, false);
                            // Each read gets a new token, which is passed to RunAbortable so the
                            // read can be abandoned.
                            InitializedCancellationToken();

                            #region Get Controller/Device and Object Scanned and Mapped Value  
                            await AbortableTask.RunAbortable(() => BACnetScanning.GetBacnetDeviceOrObjectProperties(newItemSources, bacnet_client, this, false), cancellationToken);
                            #endregion

                            #region Get Controller or Device And Object Value
                            // Runs after the awaited read has finished, back on the UI thread.
                            BACnetScanning.GetBacnetObjectProperties(newItemSources, this);
                            #endregion

                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                        else if (ValidationService.GetInstance().CheckTrendTypeForScan(newItemSources.property.type.ToString()))
                        {
                            busyIndicators.IsBusy = true;
                            SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingTrendPropertiesString, false, false);
                            InitializedCancellationToken();

                            await AbortableTask.RunAbortable(() => trendOnUI.SetTrendDeviceObjectPropertiesInTreeViewData(newItemSources, viewVCNCTrendPort), cancellationToken);
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                        else
                        {
                            ItemsPropertiesGrid.SelectedObject = null;
                            ((LayoutContent)propertiesGrid).Title = FixStrings.SET_OBJECT_PROPERTIES;

                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This is an async void handler, so errors must be caught here. Closing the
                // indicator keeps the window usable after a failed read.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                LoggingService.Error(ex);
            }
        }
        private void BacnetTreeViewDevice_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Climbs from the clicked element to its TreeViewItem and focuses it, so the
            // right-clicked node becomes the current one before its menu acts. Handled stops the
            // press from being handled further.
            TreeViewItem treeViewItem = Utilities.VisualUpwardSearch(e.OriginalSource as DependencyObject);

            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }
        private void BACnetTreeViewItem_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            Type type = sender.GetType();
            TreeViewData treeViewData = new TreeViewData();
            string propertyReadMessage = string.Empty;

            if (type == typeof(Image))
            {
                Image s = e.OriginalSource as Image;
                treeViewData = s.DataContext as TreeViewData;
                if (propertyReadMessage.Length > 0)
                {
                    s.ToolTip = propertyReadMessage.Substring(0, propertyReadMessage.Length - 2);
                }
                else
                {
                    s.ToolTip = treeViewData.headerName;
                }
            }
            else if (type == typeof(TextBlock))
            {
                TextBlock s = e.OriginalSource as TextBlock;
                treeViewData = s.DataContext as TreeViewData;
                if (propertyReadMessage.Length > 0)
                {
                    s.ToolTip = propertyReadMessage.Substring(0, propertyReadMessage.Length - 2);
                }
                else
                {
                    s.ToolTip = treeViewData.headerName;
                }
            }

        }
        private void MuiRemoveBacnetDevice_click(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            TreeViewData selectedTreeData = TreeViewBACnet.SelectedItem as TreeViewData;

            // The node to remove comes from the menu element's DataContext. The tree selection is
            // read only to decide whether the property grid must be cleared.
            if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToDeleteThisDeviceString, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
            {
                // Removal needs a parent with a non-empty child list. Otherwise nothing is
                // deleted, but the mapping checks below still run.
                if (treeViewData != null && treeViewData.parentNode != null && treeViewData.parentNode.childNodes.Count > 0)
                {
                    // The node and each of its direct children are recorded as deleted BACnet
                    // device entries. Grandchildren are not visited.
                    DeletedItemFromMapping.AddDeletedItem(treeViewData.id, string.Empty, string.Empty, DeleteMappingItem.BACNET_DEVICE);

                    if (treeViewData.childNodes.Count > 0)
                    {
                        foreach (TreeViewData childData in treeViewData.childNodes)
                        {
                            DeletedItemFromMapping.AddDeletedItem(childData.id, string.Empty, string.Empty, DeleteMappingItem.BACNET_DEVICE);
                        }
                    }

                    // The device is removed from the client process first, then from its parent's
                    // children in the tree.
                    this.bACnetClientProcess.RemoveDevice(treeViewData);
                    treeViewData.parentNode.childNodes.Remove(treeViewData);
                }
                // check bacnet object exit in melvobex or mivono object panel
                NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMelvobexDeviceTree);
                NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMivonoDeviceTree);
                // The tree indexes are renumbered after the removal.
                DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);

                // The property grid is cleared only when the removed node is the selected one,
                // compared by id.
                if (selectedTreeData != null && treeViewData.id == selectedTreeData.id)
                {
                    UIControllerOption.NullItemsPropertiesGrid(this);
                }

                BacnetDeviceWaterMark();
            }
        }
        private async void MuiRefreshControllerObjectProperties_Click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage("", false, false);

            if (this.bacnet_client != null)
            {
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.REFRESH_DEVICE_CONFIRMATION, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.GETTING_OBJECT_AND_PROPERTIES);

                    FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
                    TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
                    ObservableCollection<TreeViewData> treeData = await ScanControllerBacnetValue(treeViewData);

                    if (treeViewData.childNodes.Count > 0)
                    {
                        // Children are split by ControllerItemGroupForThread with the argument 7.
                        // Groups run one after another, and the items of one group are read in
                        // parallel on the thread pool and awaited together. Example: with groups
                        // of 3, 2 and 1 items, the second group starts only after all 3 reads of
                        // the first have finished.
                        List<List<TreeViewData>> viewDatas = Utilities.ControllerItemGroupForThread(treeViewData.childNodes.ToList(), 7);

                        foreach (List<TreeViewData> itemGroup in viewDatas)
                        {
                            List<Task> taskList = new List<Task>();

                            foreach (TreeViewData objects in itemGroup)
                            {
                                // Each task gets its own node, because C# foreach creates a fresh
                                // loop variable for each iteration.
                                taskList.Add(Task.Run(() => this.bACnetClientProcess.GetBacnetDeviceOrObjectProperties(objects, true)));
                            }

                            await Task.WhenAll(taskList.ToArray());
                        }
                    }

                    // The mapping is marked unsaved only when some tree has items and a site is
                    // set.
                    if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                    {
                        IsSave = false;
                        BindMappingStatusImage(MappingSave.UNSAVED);
                    }

                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
            }
            else
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                CustomMessageBox.Show("Information", "Please start BACnet client.", MessageBoxButton.OK, MessageBoxImage.Information, this);
                EtLogs.WriteLine("Information : Please start BACnet client.");
            }
        }
        private void MuiAddSingleBACnetDevice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string title = string.Empty;
                MenuItem item = sender as MenuItem;
                TreeViewData itemData = item.DataContext as TreeViewData;
                // The parent node's type picks the dialog title: -1 gives ADD_BACNET_IP_DEVICE, 1
                // gives ADD_BACNET_MSTP_DEVICE, and any other type opens nothing.
                if (itemData.property.type == -1)
                {
                    title = FixStrings.ADD_BACNET_IP_DEVICE;
                }
                else if (itemData.property.type == 1)
                {
                    title = FixStrings.ADD_BACNET_MSTP_DEVICE;
                }
                else
                {
                    return;
                }

                BacnetSingleDeviceView singleDeviceView = new BacnetSingleDeviceView(title, itemData, this.bACnetClientProcess, this);
                singleDeviceView.Owner = Window.GetWindow(this);
                // The dialog is sized 520 by 170 against this window's content and then shown
                // modally, so this handler waits until it closes.
                singleDeviceView = (BacnetSingleDeviceView)Utilities.SetWindowSizeProperties(singleDeviceView, this.Content as System.Windows.FrameworkElement, 520, 170, false, false);
                singleDeviceView.ShowDialog();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }

        }
        private async void MuiBacnetDeviceObjectValueScan_click(object sender, RoutedEventArgs e)
        {
            SetBusyIndicatorMessage("", false, false);
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;

            try
            {
                if (bacnet_client != null)
                {
                    SetBusyIndicatorMessage("Scanning BACnet object's", false, false);
                    busyIndicators.IsBusy = true;

                    // Scans the clicked controller. The save indicator turns red only when the
                    // scan returned nodes, some tree has items and a site is set.
                    ObservableCollection<TreeViewData> treeData = await ScanControllerBacnetValue(treeViewData);

                    if (treeData.Count > 0)
                    {
                        if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                        {
                            MappingSaveIndicator.SaveIndicatorRed();
                        }
                    }

                    // Counts and indexes are refreshed even when the scan returned nothing.
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
                else
                {
                    CustomMessageBox.Show("Information", "Please start BACnet client.", MessageBoxButton.OK, MessageBoxImage.Information, this);
                    EtLogs.WriteLine("Information : Please start BACnet client.");
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                // The stack trace is written only to the log file, while the message goes to both
                // the file and the window.
                EtLogs.WriteLine(MessageBoxType.Information + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(MessageBoxType.Information + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
        }
        private void MuiStartBACnetDeviceScanning_Click(object sender, RoutedEventArgs e)
        {
            if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToStartScanningBacnetDeviceString, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
            {
                // Existing devices are cleared and reset before the client starts. The client that
                // StartBACnet returns becomes bacnet_client for the other handlers.
                this.bACnetClientProcess.ClearDevice();
                this.bACnetClientProcess.ResetDevice();

                this.bacnet_client = this.bACnetClientProcess.StartBACnet();
                // Records in controllerScan that BACnet scanning is on.
                controllerScan.IsBACnetScan = true;
            }
        }
        private void MuiStopBACnetDeviceScanning_Click(object sender, RoutedEventArgs e)
        {
            if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToStopScanningBacnetDeviceString, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
            {
                // bacnet_client takes whatever StopBACnet returns, and IsBACnetScan is set to
                // false.
                this.bacnet_client = this.bACnetClientProcess.StopBACnet();
                controllerScan.IsBACnetScan = false;

                EtLogs.WriteLine(MessageBoxType.Information + FixStrings.YouHaveStoppedScanningDeviceString);
            }
        }
        #endregion
    }
}
