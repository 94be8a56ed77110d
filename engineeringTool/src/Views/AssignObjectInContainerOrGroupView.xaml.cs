/*
 * Lets the user pick a container, group or I/O server node as the destination for the selected
 * tree item, and then inserts that item there as a new OBJECT node. The constructor builds a
 * separate CopyTreeViewData tree from the source nodes and sets a display panel type on each copy.
 * It binds that copy tree to the picker and decides whether the assign button starts enabled. When
 * the user selects a node, the handler maps the copy back to the source node by id and stores it
 * in targetContainer. The assign click reads targetContainer, checks it, asks for confirmation and
 * adds the new node under the source container on the UI thread.
 */
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for AssignObjectInContainerOrGroupView.xaml
    /// </summary>
    public partial class AssignObjectInContainerOrGroupView : CustomWindow
    {
        /// <summary>
        /// viewType must be set before CheckObjectInDevice and SetHeaderName run, because both read
        /// the field rather than the parameter; the copy tree must be built and marked before it
        /// becomes the ItemsSource.
        /// </summary>
        public AssignObjectInContainerOrGroupView(ObservableCollection<TreeViewData> treeViewDatas, TreeViewData userSelectedItem, int devcieViewType, EngineeringToolView windows)
        {
            InitializeComponent();
            toolView = windows;
            selectedItem = userSelectedItem;
            targetObservableCollection = treeViewDatas;
            viewType = devcieViewType;
            // Only these copies receive panelType in ChangeContainersView; the source nodes in
            // treeViewDatas keep their own values.
            copyContainersCollections = DesignTreeViewData(treeViewDatas);
            ChangeContainersView(copyContainersCollections, devcieViewType);
            TreeViewContainers.ItemsSource = copyContainersCollections;
            SetHeaderName();
            
            // Starting from exist = false, this is true when the selected id is already a direct
            // child of a qualifying parent anywhere in the tree. In that case the assign button is
            // disabled and a notice is shown.
            if(CheckObjectInDevice(treeViewDatas, userSelectedItem, false))
            {
                BtnAssignInContainerGroup.IsEnabled = false;
                Controls.CustomMessageBox.Show(FixStrings.TraceInformationString, FixStrings.THE_SELECTED_ASSIGNED_IN_CONTIANER, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
            }
            // Runs after the duplicate check; it can only disable the button further, never
            // re-enable it.
            CheckGroupContainerStatus();
        }

        /// <summary>
        /// Bound to TreeViewContainers; selection events deliver items from this tree, not from the
        /// source tree.
        /// </summary>
        private ObservableCollection<CopyTreeViewData> copyContainersCollections;
        /// <summary>
        /// The real tree; the new OBJECT node is added to a node found inside it.
        /// </summary>
        private ObservableCollection<TreeViewData> targetObservableCollection;      
        private TreeViewData selectedItem;
        /// <summary>
        /// Null until the user selects a node whose id exists in targetObservableCollection;
        /// Validation relies on this.
        /// </summary>
        private TreeViewData targetContainer;
        private readonly EngineeringToolView toolView;
        private int viewType;

        /// <summary>
        /// Walks the whole copy tree recursively and sets panelType on every node. For DataPoint or
        /// Container view types, DATAPOINT, IOSERVER and IOSERVERDEVICE nodes get Category and all
        /// others get Item. For Object or Group view types, DATAPOINT and CONTAINER nodes get Group
        /// and all others get Item. Any other view type leaves panelType untouched.
        /// </summary>
        public void ChangeContainersView(ObservableCollection<CopyTreeViewData> treeViewDatas, int DevcieViewType)
        {


            if (DevcieViewType == (int)CommonDevcieViewType.DataPoint || DevcieViewType == (int)CommonDevcieViewType.Container)
            {
                foreach (var item in treeViewDatas)
                {
                    if (item.property.type == (int)NavigationTreeViewTypes.DATAPOINT || item.property.type == (int)NavigationTreeViewTypes.IOSERVER || item.property.type == (int)NavigationTreeViewTypes.IOSERVERDEVICE)
                    {
                        item.panelType = (int)AddContainerViewType.Category;
                    }
                    else
                    {
                        item.panelType = (int)AddContainerViewType.Item;
                    }
                    if (item.childNodes.Count > 0)
                    {
                        ChangeContainersView(item.childNodes, DevcieViewType);
                    }
                }
            }
            if (DevcieViewType == (int)CommonDevcieViewType.Object || DevcieViewType == (int)CommonDevcieViewType.Group)
            {
                foreach (var item in treeViewDatas)
                {
                    if (item.property.type == (int)NavigationTreeViewTypes.DATAPOINT || item.property.type == (int)NavigationTreeViewTypes.CONTAINER)
                    {
                        item.panelType = (int)AddContainerViewType.Group;
                    }
                    else
                    {
                        item.panelType = (int)AddContainerViewType.Item;
                    }
                    if (item.childNodes.Count > 0)
                    {
                        ChangeContainersView(item.childNodes, DevcieViewType);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only after Validation accepts targetContainer and the user answers Yes. Setting
        /// DialogResult = true closes the dialog and reports success to the caller, with Tag
        /// holding NormalStatus.SUCCESS. Any exception from the insert closes the busy indicator
        /// and shows ex.Message, and the dialog stays open.
        /// </summary>
        private async void BtnAssignInContainerGroup_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                // Clears any leftover busy text before the confirmation prompt is shown.
                SetBusyIndicatorMessage(string.Empty);
                var result = Controls.CustomMessageBox.Show(FixStrings.TraceInformationString, UserMessages.AreYouSureYouWantAssignInString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (result == MessageBoxResult.Yes)
                {
                    try
                    {
                        BusyIndicatorUI.SetBusyIndicatorMessage(BusyIndicator, busyMessageBox, BusyIndicatorMessageAndActionListeners.CopyContainerUpdatingInMappingString);
                        // The insert is awaited so the busy indicator stays up until the node has
                        // been added.
                        await UpdateContainerInTargetTreeItem(selectedItem, targetContainer);
                        BusyIndicatorUI.CloseBusyIndicator(BusyIndicator);
                        MappingSaveIndicator.SaveIndicatorRed();
                        this.Tag = NormalStatus.SUCCESS;
                        DialogResult = true;
     
                    }
                    catch (Exception ex)
                    {
                        BusyIndicatorUI.CloseBusyIndicator(BusyIndicator);
                        Controls.CustomMessageBox.Show(FixStrings.TraceInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
            }
            else
            {
                // Reached when no node is selected, or when the selected node is not an IOSERVER,
                // IOSERVERDEVICE or CONTAINER.
                BusyIndicatorUI.CloseBusyIndicator(BusyIndicator);
                Controls.CustomMessageBox.Show(FixStrings.TraceInformationString, BusyIndicatorMessageAndActionListeners.ContainerEmptySelectionString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
            }
        }

        /// <summary>
        /// targetContainer is reset to null first, so a selected copy whose id is not found in the
        /// source tree leaves the dialog with no valid target.
        /// </summary>
        private void TreeViewContainers_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            targetContainer = null;
            TreeView treeView = sender as TreeView;
            var selectedContainer = treeView.SelectedItem as CopyTreeViewData;
            targetContainer = GetTargetContainerInDevice(targetObservableCollection, selectedContainer, targetContainer);
        }

        /// <summary>
        /// The work runs on a pool thread, but the childNodes collection is changed inside
        /// Dispatcher.Invoke, because collections bound to WPF controls must be changed on the UI
        /// thread. Invoke blocks the task until the node is added, and the task then returns
        /// tContainer itself.
        /// </summary>
        private Task<TreeViewData> UpdateContainerInTargetTreeItem(TreeViewData sItem, TreeViewData tContainer)
        {
            return Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                  // selectedItem and sItem are the same node here. The new OBJECT node takes
                  // melvobexId and containerId from the target container and shares objectProperty
                  // and aggregations with the selected item.
                  var treeViewData = new TreeViewData { id = selectedItem.id, headerName = selectedItem.headerName, modifiedHeaderName = selectedItem.modifiedHeaderName, types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(), property = Utilities.SetCommanProperty(selectedItem.id, tContainer.property.melvobexId,tContainer.property.containerId,sItem.property.instanceId, sItem.property.ipAddress, sItem.property.deviceId,sItem.property.port, false, true, true, true, (int)NavigationTreeViewTypes.OBJECT, string.Empty, string.Empty,true, sItem.property.serverId, sItem.property.clientId, string.Empty, string.Empty, string.Empty), objectProperty = sItem.objectProperty, aggregations = sItem.aggregations, parentNode = tContainer, energyUnitRateConversion = sItem.energyUnitRateConversion, objectUnit = sItem.objectUnit };
                    // tContainer comes from GetTargetContainerInDevice, so this adds the node into
                    // the collection that was passed in as treeViewDatas.
                    tContainer.childNodes.Add(treeViewData);
                }));
                return tContainer;
            });
        }
        /// <summary>
        /// Performs a depth-first search of every node and matches the id only among the direct
        /// children of qualifying parents. In Object or Group views the parent must be a CONTAINER;
        /// in DataPoint or Container views it must be an IOSERVER or IOSERVERDEVICE. exist is only
        /// ever set to true and is passed into each recursive call, so once found it stays true.
        /// For example, a CONTAINER with a child of id 7 and a selected id of 7 gives true.
        /// </summary>
        private bool CheckObjectInDevice(ObservableCollection<TreeViewData> collection, TreeViewData tree, bool exist)
        {
            foreach (TreeViewData device in collection)
            {
                if (viewType == (int)CommonDevcieViewType.Object || viewType == (int)CommonDevcieViewType.Group)
                {
                    if (device.property.type == (int)NavigationTreeViewTypes.CONTAINER)
                    {
                        if (device.childNodes != null && device.childNodes.Where(x => x.id == tree.id).Any())
                        {
                            exist = true;
                        }
                    }
                }
                if (viewType == (int)CommonDevcieViewType.DataPoint || viewType == (int)CommonDevcieViewType.Container)
                {
                    if (device.property.type == (int)NavigationTreeViewTypes.IOSERVER || device.property.type == (int)NavigationTreeViewTypes.IOSERVERDEVICE)
                    {
                        if (device.childNodes != null && device.childNodes.Where(x => x.id == tree.id).Any())
                        {
                            exist = true;
                        }
                    }
                }
                if (device.childNodes.Count > 0)
                {
                    exist = CheckObjectInDevice(device.childNodes, tree, exist);
                }
            }
            return exist;
        }

        /// <summary>
        /// Returns at once when a node at the current level matches the id. A match found deeper is
        /// carried back through targetContainer and kept while the remaining siblings are searched,
        /// because a call that finds nothing returns the value it was given. The caller passes
        /// null, so no match yields null.
        /// </summary>
        private TreeViewData GetTargetContainerInDevice(ObservableCollection<TreeViewData> collection, CopyTreeViewData selectedContainer, TreeViewData targetContainer)
        {
            foreach (TreeViewData device in collection)
            {
                if (device.id == selectedContainer.id)
                {
                    targetContainer = device;
                    return targetContainer;
                }

                if (device.childNodes.Count > 0)
                {
                    targetContainer = GetTargetContainerInDevice(device.childNodes, selectedContainer, targetContainer);
                }
            }
            return targetContainer;
        }

        /// <summary>
        /// Copies the top level without filtering by type. index is the 1-based position in the new
        /// list, and roots get a null parentNode. Every copy starts with isChecked = true.
        /// </summary>
        private ObservableCollection<CopyTreeViewData> DesignTreeViewData(ObservableCollection<TreeViewData> copyData)
        {
            ObservableCollection<CopyTreeViewData> treeViewDatas = new ObservableCollection<CopyTreeViewData>();
            foreach (TreeViewData containersData in copyData)
            {
                CopyTreeViewData copyTreeViewData = new CopyTreeViewData();
                copyTreeViewData.index = (treeViewDatas.Count + 1);
                copyTreeViewData.aggregations = containersData.aggregations;
                copyTreeViewData.headerName = containersData.headerName;
                copyTreeViewData.modifiedHeaderName = containersData.modifiedHeaderName;
                copyTreeViewData.property = containersData.property;
                copyTreeViewData.id = containersData.id;
                copyTreeViewData.parentNode = null;
                copyTreeViewData.isChecked = true;
                copyTreeViewData.types = containersData.types;
                copyTreeViewData.objectUnit = containersData.objectUnit;
                copyTreeViewData.energyUnitRateConversion = containersData.energyUnitRateConversion;
                copyTreeViewData.childNodes = DesignTreeViewSubData(containersData.childNodes, copyTreeViewData);
                treeViewDatas.Add(copyTreeViewData);
            }
            return treeViewDatas;
        }

        /// <summary>
        /// Below the top level, OBJECT nodes and their whole subtrees are left out, so objects
        /// cannot be picked as destinations. index counts only the nodes that are kept: for
        /// children [container A, object B, data point C], A gets 1 and C gets 2.
        /// </summary>
        private ObservableCollection<CopyTreeViewData> DesignTreeViewSubData(ObservableCollection<TreeViewData> copyData, CopyTreeViewData parentNode)
        {
            ObservableCollection<CopyTreeViewData> treeViewDatas = new ObservableCollection<CopyTreeViewData>();
            foreach (TreeViewData containersData in copyData)
            {
                if (containersData.property.type != (int)NavigationTreeViewTypes.OBJECT)
                {
                    CopyTreeViewData copyTreeViewData = new CopyTreeViewData();
                    copyTreeViewData.index = (treeViewDatas.Count + 1);
                    copyTreeViewData.aggregations = containersData.aggregations;
                    copyTreeViewData.headerName = containersData.headerName;
                    copyTreeViewData.modifiedHeaderName = containersData.modifiedHeaderName;
                    copyTreeViewData.property = containersData.property;
                    copyTreeViewData.id = containersData.id;
                    copyTreeViewData.parentNode = parentNode;
                    copyTreeViewData.isChecked = true;
                    copyTreeViewData.types = containersData.types;
                    copyTreeViewData.objectUnit = containersData.objectUnit;
                    copyTreeViewData.energyUnitRateConversion = containersData.energyUnitRateConversion;
                    copyTreeViewData.childNodes = DesignTreeViewSubData(containersData.childNodes, copyTreeViewData);
                    treeViewDatas.Add(copyTreeViewData);
                }
            }
            return treeViewDatas;
        }

        /// <summary>
        /// While the window is in the Normal state, every size change raises MinWidth to the
        /// current width. As a result, the window can widen but cannot be narrowed below the widest
        /// normal width it has reached.
        /// </summary>
        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {           
            CustomWindow window = sender as CustomWindow;

            if (window.WindowState == WindowState.Normal)
            {
                MinWidth = window.Width;
            }
        }

        /// <summary>
        /// Accepts IOSERVER, IOSERVERDEVICE and CONTAINER targets whatever the view type is; a
        /// missing target or missing property fails.
        /// </summary>
        private bool Validation()
        {
            if (targetContainer != null && targetContainer.property != null)
            {
                if (targetContainer.property.type == (int)NavigationTreeViewTypes.IOSERVER || targetContainer.property.type == (int)NavigationTreeViewTypes.IOSERVERDEVICE || targetContainer.property.type == (int)NavigationTreeViewTypes.CONTAINER)
                {
                    return true;

                }
            }
            return false;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// When the node the menu belongs to is not focused, every entry whose runtime type name,
        /// upper-cased, equals ControlTypes.MENUITEM is made visible. Other entries are skipped,
        /// and for a focused node nothing is changed.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            CopyTreeViewData treeView = contextMenu.DataContext as CopyTreeViewData;
            if (!treeView.isFocused)
            {
                foreach (var item in contextMenu.Items)
                {                    
                    Type type = item.GetType();
                    if (type.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                    {
                        MenuItem menuitem = item as MenuItem;                        
                        menuitem.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Marshals the text change to the UI thread; any failure is logged, not thrown.
        /// </summary>
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        busyMessageBox.Text = busyMessage;
                    }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Other view types keep the title set in XAML.
        /// </summary>
        private void SetHeaderName()
        {
            if(viewType == (int)CommonDevcieViewType.Object || viewType == (int)CommonDevcieViewType.Group)
            {
                Title = FixStrings.ASSIGN_IN_GROUP;
            }
            if (viewType == (int)CommonDevcieViewType.DataPoint || viewType == (int)CommonDevcieViewType.Container)
            {
                Title = FixStrings.ASSIGN_IN_CATEGORY;
            }
        }
        /// <summary>
        /// Looks only at the second level, the children of each top-level node. It counts those
        /// that have children or are OBJECT nodes, and disables the assign button when the count is
        /// zero. An empty source tree leaves the button as it is.
        /// </summary>
        private void CheckGroupContainerStatus()
        {
            if (targetObservableCollection.Count > 0)
            {
                int totalCount = 0;

                foreach (var item in targetObservableCollection)
                {
                    if (item.childNodes.Count > 0)
                    {
                        foreach (var subItem in item.childNodes)
                        {
                            // The || skips the type check for nodes with children, so the
                            // property type is compared only on leaf nodes.
                            if (subItem.childNodes.Count > 0 || subItem.property.type == (int)NavigationTreeViewTypes.OBJECT)
                                totalCount += 1;
                        }
                    }
                }
                // For example, top-level nodes whose children are all childless DATAPOINT nodes
                // give 0, so the button is disabled.
                if (totalCount == 0)
                {
                    BtnAssignInContainerGroup.IsEnabled = false;
                }
            }
        }
    }
}
