/*
 * Builds a checkable copy of a source tree, lets the user choose nodes, and pastes the chosen ones
 * as new nodes under a target node. The constructor mirrors the source list into a fresh display
 * tree with every node checked and most OBJECT_DRUM nodes pruned, then binds it to
 * TreeViewContainers. Check box handlers push check states down to descendants and up to ancestors
 * of that tree. On confirmation, CopyDataIntoTargetTreeItem walks the checked nodes recursively,
 * builds each copy through BindTreeViewData, attaches it under the target and registers it with
 * ContainerService, then the dialog closes with a success tag.
 */
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for CopyContainersView.xaml
    /// </summary>
    public partial class CopyContainersView : CommonControls.CustomWindow
    {
        /// <summary>
        /// Suffix added to the header of every newly created copy, so "Pump" becomes "Pump-1".
        /// Object copies made with isObject keep their header unchanged. Inside the meter branch of
        /// CopyDataIntoTargetTreeItem, a local TreeViewData with the same name hides this constant.
        /// </summary>
        private const string container = "-1";
        /// <summary>
        /// Display tree bound to the view. Its isChecked flags decide what gets copied, and
        /// Validation reads only its root nodes.
        /// </summary>
        private ObservableCollection<TreeViewData> copyContainersCollections;
        /// <summary>
        /// Node that receives the copies. It is handed unchanged to CopyDataIntoTargetTreeItem as
        /// the first parent.
        /// </summary>
        private TreeViewData selectedTargetItem;
        /// <summary>
        /// Re-entry guard for ChkContainerItem_Checked. While it is false, Checked events raised by
        /// the cascade are ignored.
        /// </summary>
        private bool isCheckProcessCompleted = true;
        public CopyContainersView(List<TreeViewData> copyData, TreeViewData targetItem)
        {
            InitializeComponent();
            selectedTargetItem = targetItem;
            copyContainersCollections = DesignTreeViewData(copyData);
            // Pruning runs on the finished display tree before it is bound, so the view never
            // lists the pruned drums.
            RemoveObjectFromContainers(copyContainersCollections);
            TreeViewContainers.ItemsSource = copyContainersCollections;
        }

        /// <summary>
        /// Copy Data into Target Tree Item
        /// </summary>
        /// <param name="copyData"></param>
        /// <param name="parentContainer"></param>
        public void CopyDataIntoTargetTreeItem(ObservableCollection<TreeViewData> copyData, TreeViewData parentContainer)
        {
            // A null or empty child list ends the recursion. This is how the walk stops at leaves.
            if (copyData != null && copyData.Count > 0)
            {
                foreach (var data in copyData)
                {
                    // A node skipped here, or at the unchecked test below, takes its whole subtree
                    // with it. Checked descendants of an unchecked parent are therefore never
                    // copied.
                    if (ValidationService.GetInstance().CheckDeviceAndContainerObjectType(data.property.type))
                        continue;
                    if (!data.isChecked)
                        continue;
                    // A meter node placed directly under an address container gets two wrapper
                    // levels, both with type "1" and header "name-1". For a target with id A7, the
                    // outer copy gets melvobexId A7 and no containerId. The inner copy gets
                    // melvobexId A7 and the outer copy's id as containerId. The source children
                    // are then copied under the inner level.
                    if (parentContainer.property.type == (int)CustomEnumOfDeviceTreeType.CONTAINER_ADDRESS && ValidationService.GetInstance().CheckMeterType(Convert.ToInt32(data.types)))
                    {
                        // The outer copy takes the target's id as its melvobexId and has no
                        // containerId.
                        TreeViewData container = BindTreeViewData(data, parentContainer, 1.ToString(), parentContainer.id, string.Empty);
                        if (parentContainer.childNodes == null)
                            parentContainer.childNodes = new ObservableCollection<TreeViewData>();
                        parentContainer.childNodes.Add(container);

                        // The outer wrapper is registered with an empty parent id and header. The
                        // inner one is registered with the outer wrapper's id and header, so
                        // registration follows the nesting.
                        ContainerService.GetInstance().CreateContainerForLocal(container, "", "");

                        TreeViewData objectContainer = BindTreeViewData(data, container, 1.ToString(), container.property.melvobexId, container.id);
                        if (container.childNodes == null)
                            container.childNodes = new ObservableCollection<TreeViewData>();
                        ContainerService.GetInstance().CreateContainerForLocal(objectContainer, container.id, container.headerName);
                        container.childNodes.Add(objectContainer);

                        CopyDataIntoTargetTreeItem(data.childNodes, objectContainer);
                    }
                    else
                    {
                        // Every other node keeps its own type and inherits melvobexId and
                        // containerId from the copy it is placed under.
                        TreeViewData dataObj = BindTreeViewData(data, parentContainer, data.types, parentContainer.property.melvobexId, parentContainer.id);
                        // A node of type "2" is flagged for saving and receives object copies of
                        // its source children. Those copies keep their ids and headers, become
                        // OBJECT_DRUM, and are added whatever their check state. The recursion at
                        // the end of this branch also walks the same source children.
                        if (dataObj.types == 2.ToString())
                        {
                            dataObj.property.isSave = true;
                            if (data.childNodes != null)
                            {
                                if (dataObj.childNodes == null)
                                    dataObj.childNodes = new ObservableCollection<TreeViewData>();
                                foreach (var child in data.childNodes)
                                    dataObj.childNodes.Add(BindTreeViewData(child, dataObj, child.types, dataObj.property.melvobexId, dataObj.id, true));
                            }
                        }
                        if (parentContainer.childNodes == null)
                            parentContainer.childNodes = new ObservableCollection<TreeViewData>();
                        parentContainer.childNodes.Add(dataObj);

                        // A copy placed directly under an address container is registered with an
                        // empty parent id and header. Any other copy is registered with its
                        // parent's id and header.
                        if (parentContainer.property.type == (int)CustomEnumOfDeviceTreeType.CONTAINER_ADDRESS)
                            ContainerService.GetInstance().CreateContainerForLocal(dataObj, "", "");
                        else
                            ContainerService.GetInstance().CreateContainerForLocal(dataObj, parentContainer.id, parentContainer.headerName);

                        CopyDataIntoTargetTreeItem(data.childNodes, dataObj);
                    }
                }
            }
        }

        /// <summary>
        /// Bind Client Values to Treeview
        /// </summary>
        /// <param name="copyItem"></param>
        /// <param name="tragetContainer"></param>
        /// <param name="type"></param>
        /// <param name="melvobexId"></param>
        /// <param name="containerId"></param>
        /// <returns></returns>
        public TreeViewData BindTreeViewData(TreeViewData copyItem, TreeViewData tragetContainer, string type, string melvobexId, string containerId, bool isObject = false)
        {
            // Always returns a new node linked to tragetContainer through parentNode, but does not
            // add it to the parent's childNodes; callers do that.
            TreeViewData treeViewData = new TreeViewData();
            // Object copies keep the source id and header and are forced to OBJECT_DRUM, with a
            // client id drawn from the object prefix.
            if (isObject)
            {
                treeViewData.id = copyItem.id;
                treeViewData.headerName = copyItem.headerName;
                treeViewData.modifiedHeaderName = copyItem.modifiedHeaderName;
                treeViewData.property = TreeViewDataPropertyService.SetCommonProperty(copyItem.property);
                treeViewData.property.type = ((int)CustomEnumOfDeviceTreeType.OBJECT_DRUM);
                treeViewData.property.clientId = BusinessL.Utilities.GetClientId(BusinessL.FixStrings.ObjectPrefixString, 0);
            }
            else
            {
                // Other copies get a fresh server id, which is reused as their clientId.
                treeViewData.id = BusinessL.Utilities.GetServerId();
                treeViewData.headerName = copyItem.headerName + container;
                // The type must parse as an int, or int.Parse throws before any node is returned.
                // Example: copying "Pump" with type "3" under a container C9 whose melvobexId is
                // M1 gives the header "Pump-1", containerId C9 and melvobexId M1.
                treeViewData.modifiedHeaderName = TreeViewDataPropertyService.SetTemplateSubInContainerHeader(int.Parse(type), copyItem.headerName + container);
                treeViewData.property = TreeViewDataPropertyService.SetCommonProperty(copyItem.property);
                treeViewData.property.type = BusinessL.Utilities.ContainerTypeId(type);
                treeViewData.property.clientId = treeViewData.id;
            }
            treeViewData.types = type;
            treeViewData.parentNode = tragetContainer;
            treeViewData.isChecked = true;
            treeViewData.property.containerId = containerId;
            // The containerId is blanked when the target's types string equals the name of the
            // MELVOBEX_DEVICE enum member.
            if (tragetContainer.types == CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                treeViewData.property.containerId = string.Empty;
            treeViewData.property.melvobexId = melvobexId;
            // The serverId is emptied on every copy, whichever branch built it.
            treeViewData.property.serverId = string.Empty;
            treeViewData.objectProperty = TreeViewDataPropertyService.SetObjectProperty(copyItem.objectProperty);
            // These fields are assigned from the source node as they are, not rebuilt through a
            // property service.
            treeViewData.objectUnit = copyItem.objectUnit;
            treeViewData.energyUnitRateConversion = copyItem.energyUnitRateConversion;
            treeViewData.aggregations = copyItem.aggregations;
            return treeViewData;
        }

        /// <summary>
        /// Remove Object From Containter
        /// </summary>
        /// <param name="copyData"></param>
        public void RemoveObjectFromContainers(ObservableCollection<TreeViewData> copyData)
        {
            // The loop runs over a snapshot, because nodes are removed from copyData while it
            // runs.
            foreach (TreeViewData data in copyData.ToList())
            {
                // Meeting a COMMON_OBJECT ends this level's scan. The drums kept under that node,
                // and any later siblings, are left untouched.
                if (data.property.type == (int)CustomEnumOfDeviceTreeType.COMMON_OBJECT)
                    return;
                else if (data.property.type == (int)CustomEnumOfDeviceTreeType.OBJECT_DRUM)
                    copyData.Remove(data);
                // The recursion also enters a node just removed. It relies on childNodes being
                // non-null, which the DesignTreeView methods always set.
                if (data.childNodes.Count > 0)
                    RemoveObjectFromContainers(data.childNodes);
            }
        }

        /// <summary>
        /// Add New Container For Meter Containers( In this case we don't have permission to copy Meter containers ,  so we need to create one container will create for Mete Containers )
        /// Because meter containers no need to do represents from master.
        /// 
        /// businessNodeContainer
        ///      -> drumNodeContainer
        ///      -> gasNodeContainer
        ///      -> iceNodeContainer
        ///      -> raceCoolNodeContainer
        ///      -> racefoolNodeContainer
        ///      
        /// Above meter containers account we will create one meterContainer for below these meter .
        /// </summary>
        /// <param name="copyData"></param>
        public void AddNewContainerForMeterContainers(ObservableCollection<CopyTreeViewData> copyData)
        {
            // Iterates a snapshot because the list is changed inside the loop. Each checked meter
            // or MELVOBEX_CONTAINER node is wrapped in a new type "1" container with the "-1"
            // suffix. The wrapper goes to the end and the node is removed from the list, so
            // [DrumA, B] becomes [B, DrumA-1 holding DrumA]. Unchecked ones stay where they are.
            foreach (CopyTreeViewData data in copyData.ToList())
            {
                // Only these six meter and container types are wrapped. Every other node stays in
                // the list unchanged.
                if (data.property.type == (int)CustomEnumOfDeviceTreeType.MIVONO_DRUM
                    || data.property.type == (int)CustomEnumOfDeviceTreeType.MIVONO_GAS
                    || data.property.type == (int)CustomEnumOfDeviceTreeType.MIVONO_RACE_FOOL
                    || data.property.type == (int)CustomEnumOfDeviceTreeType.MIVONO_RACE_COOL
                    || data.property.type == (int)CustomEnumOfDeviceTreeType.MIVONO_ICE
                    || data.property.type == (int)CustomEnumOfDeviceTreeType.MELVOBEX_CONTAINER)
                {
                    if (!data.isChecked)
                        continue;
                    CopyTreeViewData copyTreeViewData = new CopyTreeViewData();
                    copyTreeViewData.id = BusinessL.Utilities.GetServerId();
                    copyTreeViewData.aggregations = data.aggregations;
                    copyTreeViewData.headerName = data.headerName + container;
                    copyTreeViewData.modifiedHeaderName = data.modifiedHeaderName + container;
                    // The wrapper's property carries the wrapped node's melvobexId, the wrapper's
                    // own new id and the container type id for "1". The other arguments are empty
                    // strings or fixed flags.
                    copyTreeViewData.property = BusinessL.Utilities.SetCommanProperty(string.Empty, data.property.melvobexId.ToString(), copyTreeViewData.id, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, BusinessL.Utilities.ContainerTypeId(1.ToString()), string.Empty, string.Empty, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                    copyTreeViewData.parentNode = null;
                    copyTreeViewData.isChecked = true;
                    copyTreeViewData.types = 1.ToString();
                    copyTreeViewData.objectUnit = data.objectUnit;
                    copyTreeViewData.energyUnitRateConversion = data.energyUnitRateConversion;
                    data.parentNode = copyTreeViewData;
                    // This relies on a new CopyTreeViewData already holding a childNodes
                    // collection, because none is created here.
                    copyTreeViewData.childNodes.Add(data);
                    copyData.Add(copyTreeViewData);
                    copyData.Remove(data);
                }
            }
        }

        private void BtnCopyContainer_Click(object sender, RoutedEventArgs e)
        {
            // Validation passes when at least one root node is checked. A checked descendant under
            // unchecked roots does not count.
            if (Validation())
            {
                // The busy indicator is closed before the confirmation box is shown, and set again
                // only after the user answers Yes.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                MessageBoxResult result = CustomMessageBox.Show(MessageBoxType.Information.ToString(), BusinessL.UserMessages.AreYouSureYouWantToCopyString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (result == MessageBoxResult.Yes)
                {
                    try
                    {
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, BusinessL.BusyIndicatorMessageAndActionListeners.CopyContainerContainerMappingString);
                        // Copies are attached to the target as the walk goes. If an exception
                        // stops it, the copies already added stay in the target tree.
                        CopyDataIntoTargetTreeItem(copyContainersCollections, selectedTargetItem);
                        // The save indicator turns red after a successful copy, marking the
                        // mapping as having changes.
                        Mapping.MappingSaveIndicator.SaveIndicatorRed();
                        // Tag tells the caller the outcome, and setting DialogResult closes the
                        // dialog. On an exception neither is set, so the window stays open.
                        Tag = NormalStatus.SUCCESS;
                        DialogResult = true;
                    }
                    catch (Exception ex)
                    {
                        busyIndicator.IsBusy = false;
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), ex.Message.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
            }
            else
            {
                busyIndicator.IsBusy = false;
                CustomMessageBox.Show(MessageBoxType.Information.ToString(), BusinessL.BusyIndicatorMessageAndActionListeners.ContainerEmptySelectionString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
            }
        }
        private void MuRemaneItems_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            TreeViewData copyTreeViewData = menuItem.DataContext as TreeViewData;
            CopyRenameContainerView copyRenameContainerView = new CopyRenameContainerView(copyTreeViewData);
            copyRenameContainerView.Owner = Window.GetWindow(this);
            // The rename dialog is sized at 535 by 220 against this window's content and shown
            // modally for the node bound to the clicked item.
            copyRenameContainerView = (CopyRenameContainerView)BusinessL.Utilities.SetWindowSizeProperties(copyRenameContainerView, Content as FrameworkElement, 535, 220);
            copyRenameContainerView.ShowDialog();
        }
        private void ChkContainerItem_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            TreeViewData viewData = checkBox.DataContext as TreeViewData;
            // Only the outermost Checked event runs the cascade. CheckAndUnCheckProcess always
            // returns true, so the guard reopens once it finishes.
            if (isCheckProcessCompleted)
            {
                isCheckProcessCompleted = false;
                isCheckProcessCompleted = CheckAndUnCheckProcess(viewData, checkBox.IsChecked.Value);
            }
        }
        private bool CheckAndUnCheckProcess(TreeViewData viewData, bool isChecked)
        {
            // Checking first pushes the state down to every descendant, then up through every
            // ancestor to the root.
            if (viewData != null && viewData.childNodes != null && viewData.childNodes.Count > 0)
                CheckAndUnCheckChildBaseOnParent(viewData, isChecked);
            CheckAndUnCheckParentBaseOnChild(viewData, viewData, isChecked);
            return true;
        }
        private void ChkContainerItem_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            TreeViewData viewData = checkBox.DataContext as TreeViewData;
            // Unchecking only clears descendants. Ancestors stay checked, and no re-entry guard
            // applies here.
            CheckAndUnCheckChildBaseOnParent(viewData, checkBox.IsChecked.Value);
        }
        private void CheckAndUnCheckChildBaseOnParent(TreeViewData viewData, bool isChecked)
        {
            if (viewData != null)
            {
                foreach (var data in viewData.childNodes)
                {
                    data.isChecked = isChecked;
                    // The recursion relies on non-null childNodes, which the display tree builders
                    // always set.
                    if (data.childNodes.Count > 0)
                        CheckAndUnCheckChildBaseOnParent(data, isChecked);
                }
            }
        }
        private void CheckAndUnCheckParentBaseOnChild(TreeViewData viewData, TreeViewData data, bool isChecked)
        {
            if (viewData != null)
            {
                if (viewData.parentNode != null)
                {
                    // The parent's list normally contains viewData, so this branch sets every
                    // ancestor. Checking a drum under Building under Site checks both Building and
                    // Site. data stays the originally clicked node throughout and is used only for
                    // the id comparison.
                    if (viewData.parentNode.childNodes.Count > 0)
                        viewData.parentNode.isChecked = isChecked;
                    else
                    {
                        if (data.id == viewData.parentNode.id)
                            viewData.parentNode.isChecked = isChecked;
                    }
                    CheckAndUnCheckParentBaseOnChild(viewData.parentNode, data, isChecked);
                }
            }
        }
        private ObservableCollection<TreeViewData> DesignTreeViewData(List<TreeViewData> copyData)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            foreach (var data in copyData)
            {
                TreeViewData viewData = new TreeViewData();
                // index is the 1-based position among the nodes kept at this level.
                viewData.index = collection.Count + 1;
                viewData.aggregations = data.aggregations;
                viewData.headerName = data.headerName;
                viewData.modifiedHeaderName = data.modifiedHeaderName;
                // The node reuses the source property and objectProperty references instead of
                // building new ones.
                viewData.property = data.property;
                viewData.id = data.id;
                viewData.parentNode = null;
                // Roots have no parentNode and start checked, so a freshly opened dialog copies
                // everything that passes the type filters.
                viewData.isChecked = true;
                viewData.types = data.types;
                viewData.objectUnit = data.objectUnit;
                viewData.energyUnitRateConversion = data.energyUnitRateConversion;
                viewData.objectProperty = data.objectProperty;
                // Children are mirrored recursively from a list snapshot of the source children.
                viewData.childNodes = DesignTreeViewSubData(data.childNodes.ToList(), viewData);
                collection.Add(viewData);
            }
            return collection;
        }
        private ObservableCollection<TreeViewData> DesignTreeViewSubData(List<TreeViewData> copyData, TreeViewData parentNode)
        {
            ObservableCollection<TreeViewData> collection = new ObservableCollection<TreeViewData>();
            foreach (var data in copyData)
            {
                // The two tests are mutually exclusive. Non-drum nodes are always mirrored, and an
                // OBJECT_DRUM node is mirrored only under a COMMON_OBJECT parent.
                if (data.property.type != (int)CustomEnumOfDeviceTreeType.OBJECT_DRUM)
                {
                    TreeViewData viewData = new TreeViewData();
                    viewData.index = collection.Count + 1;
                    viewData.aggregations = data.aggregations;
                    viewData.headerName = data.headerName;
                    viewData.modifiedHeaderName = data.modifiedHeaderName;
                    viewData.property = data.property;
                    viewData.id = data.id;
                    viewData.parentNode = parentNode;
                    viewData.isChecked = true;
                    viewData.types = data.types;
                    viewData.objectUnit = data.objectUnit;
                    viewData.energyUnitRateConversion = data.energyUnitRateConversion;
                    viewData.objectProperty = data.objectProperty;
                    viewData.childNodes = DesignTreeViewSubData(data.childNodes.ToList(), viewData);
                    collection.Add(viewData);
                }
                // Example: a COMMON_OBJECT holding two drums keeps both, while a container holding
                // a drum drops it. index counts only the kept nodes.
                if (data.property.type == (int)CustomEnumOfDeviceTreeType.OBJECT_DRUM && parentNode.property.type == (int)CustomEnumOfDeviceTreeType.COMMON_OBJECT)
                {
                    TreeViewData viewData = new TreeViewData();
                    viewData.index = collection.Count + 1;
                    viewData.aggregations = data.aggregations;
                    viewData.headerName = data.headerName;
                    viewData.modifiedHeaderName = data.modifiedHeaderName;
                    viewData.property = data.property;
                    viewData.id = data.id;
                    viewData.parentNode = parentNode;
                    viewData.isChecked = true;
                    viewData.types = data.types;
                    viewData.objectUnit = data.objectUnit;
                    viewData.objectProperty = data.objectProperty;
                    viewData.energyUnitRateConversion = data.energyUnitRateConversion;
                    viewData.childNodes = DesignTreeViewSubData(data.childNodes.ToList(), viewData);
                    collection.Add(viewData);
                }
            }
            return collection;
        }

        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CopyContainersView copyContainersView = sender as CopyContainersView;
            // MinWidth follows the width only in the Normal state, so the window can widen but
            // cannot be shrunk below its last normal width.
            if (copyContainersView.WindowState == WindowState.Normal)
            {
                this.MinWidth = copyContainersView.Width;
            }
        }

        private bool Validation()
        {
            // Returns true on the first checked root, and false for an empty tree.
            foreach (var rootmodel in copyContainersCollections)
            {
                if (rootmodel.isChecked)
                    return true;
            }
            return false;
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            TreeViewData copyTreeViewData = contextMenu.DataContext as TreeViewData;
            // For a node that is not focused, every MenuItem in the menu is made visible.
            // Separators and other item types are skipped.
            if (!copyTreeViewData.isFocused)
            {
                foreach (var item in contextMenu.Items)
                {
                    Type type = item.GetType();
                    // The check compares the upper-cased runtime type name, "MenuItem" becoming
                    // "MENUITEM", with the enum member's name.
                    if (type.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                    {
                        MenuItem menuItem = item as MenuItem;
                        menuItem.Visibility = Visibility.Visible;
                    }
                }
            }
        }
    }
}
