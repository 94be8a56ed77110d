/*
 * Lets the user pick containers from a server-supplied list and attach them as child nodes under
 * one selected node of a device mapping tree owned by the EngineeringToolView. The constructor
 * chooses which tree and device view to use. On load, the target node's existing non-object
 * children are gathered, and the fetched list is bound to the grid with those children removed.
 * The type and name filters rebuild the grid from that list. Checkbox handlers run recursive
 * checks across the whole tree, which report through two shared flags, and keep the selection
 * lists. The add button then builds node subtrees on worker threads and inserts them into the tree
 * on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using engineeringTool.Properties;
using engineeringTool.Services;
using Xceed.Wpf.Toolkit;
using Container = engineeringTool.Models.ContainerModel.Container;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for SubContainerAssignView.xaml
    /// </summary>
    public partial class SubContainerAssignView : CustomWindow
    {
        #region PRIVATE PARAMETER DECLARATION

        /// <summary>
        /// Full container list for the target node, with already-mapped children removed by
        /// RemoveContainers; every filter pass starts again from this collection.
        /// </summary>
        private ObservableCollection<Container> savedContainers = new ObservableCollection<Container>();
        /// <summary>
        /// Filtered copy of savedContainers that is bound to the grid after a search.
        /// </summary>
        private List<Container> tempContainers = new List<Container>();
        /// <summary>
        /// Containers currently checked, in check order; the add button builds nodes from this list
        /// unless the confirmation dialog replaces it.
        /// </summary>
        private List<Container> selectedContainers = new List<Container>();
        /// <summary>
        /// Checked containers whose name matches an existing child of the target node and which the
        /// user chose to keep; a non-empty list makes the add button open the confirmation dialog.
        /// </summary>
        private List<Container> sameContainers = new List<Container>();
        /// <summary>
        /// Root collection of the device tree picked in the constructor; it stays null when
        /// deviceActionOn is neither 1 nor 2.
        /// </summary>
        private ObservableCollection<TreeViewData> selectedDeviceMapping;
        /// <summary>
        /// Direct non-object children of the target node, collected on load so their containers can
        /// be hidden from the list.
        /// </summary>
        private List<TreeViewData> mappedContainersInMapping = new List<TreeViewData>();
        private TreeViewData selectedMappedContainer;
        /// <summary>
        /// Re-entry guard for the add button: it is 1 while an add is running, and clicks made
        /// during that time are ignored.
        /// </summary>
        private int mouseCount = 0;
        /// <summary>
        /// Panel view value passed to the service when fetching the container list.
        /// </summary>
        private int deviceView = 0;
        /// <summary>
        /// Result flags written by the recursive validation methods. Those methods only ever set
        /// them to true, so callers reset them to false before each search.
        /// </summary>
        private bool isContainerAvailable = false;
        private bool isMeterAvailable = false;

        private EngineeringToolView engineeringToolView=null;
        private ContainerService containerService = ContainerService.GetInstance();

        #endregion

        #region CONSTRUCTOR 
        /// <summary>
        /// The target node and owner window must be set before Loaded fires, because Loaded uses
        /// selectedMappedContainer for both the mapped-children scan and the fetch.
        /// </summary>
        public SubContainerAssignView(TreeViewData selectedContainer,EngineeringToolView window)
        {

            InitializeComponent();
            // deviceActionOn 1 selects the Melvobex tree and panel view, and 2 selects the Mivono
            // ones; any other value leaves deviceView at 0 and selectedDeviceMapping null.
            if (window.deviceActionOn == 1)
            {
                deviceView = window.DeviceMelvobexPanelView;
                selectedDeviceMapping = window.observableCollectionMelvobexDeviceTree;
            }
            if (window.deviceActionOn == 2)
            {
                deviceView = window.DeviceMivonoPanelView;
                selectedDeviceMapping = window.observableCollectionMivonoDeviceTree;
            }
            engineeringToolView = window;
            // Node that receives the new containers. Its id and property.melvobexId drive
            // validation, and property.serverId drives the fetch.
            selectedMappedContainer = selectedContainer;
            mouseCount = 0;
            mappedContainersInMapping.Clear();
            RefreshContainerTypes();
            CmbParentCategory.SelectedIndex = 0;
            RefreshContainerTypes();
            // The type combo was just reset to index 0, so this takes the collapsed branch: the
            // parent combo is hidden and the name filter sits in column 2.
            ParentContainerHideShow();
        }
        #endregion

        #region EVENT HANDLERS 
        /// <summary>
        /// Asks the service to refresh all containers from the server, then repopulates the grid.
        /// GetContainers is async void, so it is not awaited here, and it manages its own busy
        /// indicator.
        /// </summary>
        private async void BtnResetContainersList_click(object sender, RoutedEventArgs e)
        {
            try
            {
               
                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_CONTAINER_FROM_SERVER);
                await containerService.GetContainerFromServer();
                GetContainers();
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                // On failure the error is only logged, and the grid keeps its previous contents.
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Same flow as the reset button, but it asks the service for modified containers only
        /// before repopulating.
        /// </summary>
        private async void BtnReloadContainerList_click(object sender, RoutedEventArgs e)
        {
            try
            {
                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_CONTAINER_FROM_SERVER);
                await containerService.GetModifiedContainerFromServer();
                GetContainers();
                BusyIndicatorUI.CloseBusyIndicator();
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// This method is triggered whenever close button is clicked on the window.
        /// </summary>
        /// <param name="sender"></param> sender object
        /// <param name="e"></param> event raised on clicking close button
        private void BtnCloseWindows_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
               
        /// <summary>
        /// Any change of container type re-runs all three filters from the full list.
        /// </summary>
        private  void CmbContainerType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SearchSubContainer();
        }

        /// <summary>
        /// Validates a newly checked container before adding it to the selection. When
        /// CheckMeterType accepts the type, the whole mapping is searched, on devices other than
        /// the target's, for a node whose id equals the target node's id; a hit rejects the pick.
        /// Otherwise, a name clash with an existing child of the target needs user confirmation.
        /// For other types, the pick is rejected only when the target node id is found on another
        /// device and that node already holds a meter-type descendant.
        /// </summary>
        private void ChkContainerItem_checked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var selectedContainer = checkBox.DataContext as Models.ContainerModel.Container;
            // Skips containers already in the selection, so a container cannot be queued twice.
            if (!selectedContainers.Contains(selectedContainer))
            {
                if (ValidationService.GetInstance().CheckMeterType(Convert.ToInt32(selectedContainer.containerType)))
                {
                    isContainerAvailable = false;
                    // The search is for the target node's id, not the checked container's id, and
                    // nodes on the target's own device are skipped.
                    CheckContainerInMelvobexMapping(selectedDeviceMapping, selectedMappedContainer.id, selectedMappedContainer.property.melvobexId);
                    if (!isContainerAvailable)
                    {
                        // A case-insensitive name match against the target's direct children
                        // counts as an existing copy.
                        if (CheckMeterInExistingContainer(selectedMappedContainer, selectedContainer))
                        {
                            MessageBoxResult r = CustomMessageBox.Show(FixStrings.MessageBoxInformationString,DynamicMessage.ContainerAlreadyExistDoYouWantContinue(selectedContainer.name), MessageBoxButton.YesNo);
                            if (r == MessageBoxResult.Yes)
                            {
                                sameContainers.Add(selectedContainer);
                                selectedContainers.Add(selectedContainer);
                            }
                            else
                            {
                                // Clearing the box raises the Unchecked handler, whose removals do
                                // nothing because the container was never added.
                                checkBox.IsChecked = false;
                            }
                        }
                        else
                        {
                            selectedContainers.Add(selectedContainer);
                        }
                    }
                    else
                    {
                        checkBox.IsChecked = false;
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerCanNotAssignContainerAlreadyUsed(selectedContainer.name, selectedMappedContainer.modifiedHeaderName), MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }
                }
                else
                {
                    isContainerAvailable = false;
                    isMeterAvailable = false;
                    // Sets isContainerAvailable when the target id appears under another device,
                    // and sets isMeterAvailable when that node already has a meter below it.
                    CheckMeterContainers(selectedDeviceMapping, selectedMappedContainer.id, selectedMappedContainer.property.melvobexId);
                    if (isContainerAvailable)
                    {
                        if (!isMeterAvailable)
                        {
                            selectedContainers.Add(selectedContainer);
                        }
                        else
                        {
                            checkBox.IsChecked = false;
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerCanNotAssignContainerAlreadyUsed(selectedContainer.name), MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                    }
                    else
                    {
                        selectedContainers.Add(selectedContainer);
                    }

                }
            }

        }
        /// <summary>
        /// Drops the container from both lists. List.Remove returns false for an absent item, so
        /// unchecking something never added is harmless.
        /// </summary>
        private void ChkContainerItem_unchecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var selectedContainer = checkBox.DataContext as Models.ContainerModel.Container;
            try
            {
                selectedContainers.Remove(selectedContainer);
                sameContainers.Remove(selectedContainer);
            }
            catch(Exception ex)
            {
                LoggingService.Error(ex);
            }
            
        }
        /// <summary>
        /// Adds the checked containers under the target node. It needs a non-empty list and at
        /// least one selection. The full container set is fetched once and shared by every
        /// recursive build. Confirmed name clashes route the selection through
        /// ContainerAssignConfirmationView, and the list it returns replaces the selection. Adds
        /// are awaited one after another. If any node was created, DialogResult is set to true,
        /// which closes the window. Otherwise the type filter and watermark are refreshed and the
        /// window stays open.
        /// </summary>
        private async void BtnAddSeletedContainers_click(object sender, RoutedEventArgs e)
        {
            if(mouseCount==0)
            {
                mouseCount++;
                try
                {
                    if (savedContainers.Count > 0)
                    {
                        if (selectedContainers.Count > 0)
                        {
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, BusyIndicatorMessageAndActionListeners.AddingSubContainerInDeviceMappingString);
                            List<TreeViewData> addContainerResult = new List<TreeViewData>();
                            var containers = await containerService.GetContainersWithAllProperites();
                            List<Container> modifiedContainer = new List<Container>();
                            DisableCloseButton();
                            // This is the same list object as selectedContainers, not a copy.
                            modifiedContainer = selectedContainers;
                            if (sameContainers.Count > 0)
                            {
                                ContainerAssignConfirmationView iView = new ContainerAssignConfirmationView(selectedContainers, selectedMappedContainer);
                                iView.Owner = Window.GetWindow(this);
                                iView = (ContainerAssignConfirmationView)Utilities.SetWindowSizeProperties(iView, (FrameworkElement)this.Content, 500, 150, false, false);
                                iView.ShowDialog();
                                // The dialog hands back its chosen list through Tag; whatever it
                                // holds becomes the set to add.
                                modifiedContainer = iView.Tag as List<Container>;
                            }
                            foreach (var item in modifiedContainer)
                            {
                                // Awaiting each add in turn keeps the insert-then-sort steps on
                                // the tree from interleaving.
                                addContainerResult.Add(await AddContainerInMapping(item, selectedMappedContainer, containers));
                            }
                            // A failed add still puts a null entry in the list, so this branch
                            // runs only when at least one add returned a node.
                            if (addContainerResult.Any(result => result != null))
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                EnableCloseButton();
                                this.DialogResult = true;
                            }
                            else
                            {
                                RefreshContainerTypes();
                                CheckWaterMark(isWindowLoad: true);
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                EnableCloseButton();
                            }
                            
                        }
                        else
                        {
                            // Nothing is checked, so the user is told to select at least one
                            // container and no work is done.
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                            EnableCloseButton();
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.SelectAtLeastOneContainerString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        EnableCloseButton();
                        // The fetched list is empty, so there is nothing to add.
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.SelectNoContainerString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }
                }
                catch (Exception ex)
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                    EnableCloseButton();
                    LoggingService.Error(ex);
                }
                // Reached after both normal completion and a logged exception, so the button
                // becomes usable again.
                mouseCount = 0;
            }
        }
        #endregion

        #region CALLBACK
        /// <summary>
        /// This method adds the selected container to the selected device mapping node.
        /// </summary>
        /// <param name="item"></param> selected container object
        /// <param name="targetDeviceItem"></param> device mapping node
        /// <returns></returns>
        public Task<TreeViewData> AddContainerInMapping(Container item, TreeViewData targetDeviceItem, ObservableCollection<Container> containers)
        {
            // The subtree is built on a thread-pool thread. Only the insert and re-sort are
            // marshalled to the dispatcher, because childNodes is an ObservableCollection that the
            // UI tree binds to. Any exception is logged and yields null, which the caller counts
            // as a failed add.
            return Task.Run(() =>
            {
                try
                {
                    if(targetDeviceItem!=null && targetDeviceItem.childNodes==null)
                    {
                        // Creates the child collection on first use so the later Add has a
                        // collection to insert into.
                        targetDeviceItem.childNodes = new ObservableCollection<TreeViewData>();
                    }
                    TreeViewData container = BindContainer(item, targetDeviceItem,containers);
                    if (container != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                        {
                            targetDeviceItem.childNodes.Add(container);
                            // The sorted collection returned by SortTreeviewData replaces
                            // childNodes rather than reordering it in place.
                            targetDeviceItem.childNodes = Utilities.SortTreeviewData(targetDeviceItem.childNodes);
                        }));
                    }
                    return container;
                }
                catch(Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Turns one container into a tree node and recurses into its children. Normally the node
        /// keeps the container's client id, and serverId holds the container's id. For a
        /// sub-container type whose category passes CheckCategoryType, a new prefixed client id is
        /// generated, serverId is left empty, and the node is registered locally under the parent.
        /// Template containers get object children from templateObjects; all others recurse through
        /// GetSubContainers.
        /// </summary>
        private TreeViewData BindContainer(Container item,TreeViewData parentItem,ObservableCollection<Container> containers)
        {
            var containerId = item.containerClientId;
            var referenceId = item.id;
            if (ValidationService.GetInstance().CheckContainerTypeForSubContainer(item.containerType))
            {
                if (ValidationService.GetInstance().CheckCategoryType(item.categoryType))
                {
                    containerId = Utilities.GetClientId(FixStrings.ContainerPrefixString);
                    referenceId = string.Empty;
                }
               
            }

            TreeViewData containerNode = new TreeViewData()
            {
                id = containerId,
                headerName = item.name,
                modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(item.containerType,item.name),
                types = item.containerType,
                property = SetCommonProperty(containerId,parentItem.property.melvobexId,referenceId,Utilities.ContainerTypeId(item.containerType)),
                parentNode = parentItem,
                aggregations = item.aggregations
            };
            if (ValidationService.GetInstance().CheckContainerTypeForSubContainer(item.containerType))
            {
                if (ValidationService.GetInstance().CheckCategoryType(item.categoryType))
                {
                    // Registration happens after the node is fully built, so the local container
                    // is created with the generated id and the parent's id and header.
                    ContainerService.GetInstance().CreateContainerForLocal(containerNode,parentItem.id,parentItem.headerName);
                }

            }
            // containerType is text, so it is compared with the enum's integer value rendered as a
            // string.
            if(item.containerType==((int)CustomEnumOfContainerType.TEMPLATE_CONTAINER).ToString())
            {
                containerNode.childNodes = GetMappedObjectTemplateContainers(item, containerNode);
            }
            else
            {
                // Children are looked up by the original item's id, so a generated client id on
                // containerNode does not affect which sub-containers are found.
                containerNode.childNodes = GetSubContainers(containerNode, item, containers);
            }
             
            
            
            return containerNode;
        }
        /// <summary>
        /// Builds one object node per entry in templateObjects; a null or empty list yields an
        /// empty collection. objectType and objectControllerType go through int.Parse, so
        /// non-numeric text throws FormatException. That exception reaches the catch in
        /// AddContainerInMapping, and the add returns null.
        /// </summary>
        private ObservableCollection<TreeViewData> GetMappedObjectTemplateContainers(Container container, TreeViewData templateContainer)
        {
            ObservableCollection<TreeViewData> items = new ObservableCollection<TreeViewData>();
            if (container.templateObjects != null && container.templateObjects.Count > 0)
            {
                foreach (var item in container.templateObjects)
                {
                    ObjectProperty objectProperty = TreeViewDataPropertyService.SetObjectPropertyForTemplateObject(item.instanceNumber.ToString(), item.objectName.ToString(), item.objectModifiedName.ToString(), Utilities.GetBacnetObjectTypeByTypeId(int.Parse(item.objectType)), int.Parse(item.objectControllerType));
                    // The template node's id is passed both as the container id and as the final
                    // argument, and its melvobexId is inherited so object nodes share the device.
                    Property treeViewProperty = TreeViewDataPropertyService.SetCommonPropertyOfTemplateObject(item.bacnetObjectClientId, templateContainer.property.melvobexId, templateContainer.id, (int)CustomEnumOfMelvobexMapping.OBJECTS, item.id, item.melvobexObjectClientId,templateContainer.id);
                    TreeViewData objects = new TreeViewData()
                    {
                        id = item.bacnetObjectClientId,
                        headerName = item.objectName,
                        modifiedHeaderName = item.objectModifiedName,
                        types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                        status = item.status,
                        isUsed = false,
                        property = treeViewProperty,
                        objectProperty = objectProperty,
                        aggregations = item.aggregations,
                        parentNode = templateContainer,
                        energyUnitRateConversion=item.energyUnitRateConversion,
                        objectUnit=item.objectUnit,
                      


                    };
                    
                    items.Add(objects);
                }
            }
            return items;
        }

        /// <summary>
        /// This method gets the list of sub containers of particular sub container of selected device.
        /// </summary>
        /// <param name="parentContainer"></param> parent container node
        /// <param name="addedContainerDetail"></param> the sub container views container details which we have seleced to add.
        /// <returns></returns>
        public ObservableCollection<TreeViewData> GetSubContainers(TreeViewData parentContainer, Container addedContainerDetail, ObservableCollection<Container> containers)
        {
            ObservableCollection<TreeViewData> subContainerItems = new ObservableCollection<TreeViewData>();
            if (containers != null && containers.Count > 0)
            {
                var subContainers = containers.Where(conObj => conObj.parentIdName != null && (conObj.parentIdName.id == addedContainerDetail.id || conObj.containerClientId == (addedContainerDetail.id))).Select(conObj => conObj).ToList();
                if (subContainers != null && subContainers.Count > 0)
                {
                    foreach (Container item in subContainers)
                    {
                        TreeViewData subContainerNode = BindContainer(item,parentContainer,containers);
                        if (subContainerNode != null)
                        {
                            subContainerItems.Add(subContainerNode);
                            subContainerItems = Utilities.SortTreeviewData(subContainerItems);
                        }
                    }
                }
                subContainerItems = Utilities.SortTreeviewData(subContainerItems);
            }
             return subContainerItems;
        }
        /// <summary>
        /// The client id fills id, containerId and clientId. serverId is empty for containers that
        /// received a generated client id in BindContainer.
        /// </summary>
        private Property SetCommonProperty(string containerClientId, string deviceId, string serverId, int type)
        {
            var property = new Property
            {
                id = containerClientId,
                melvobexId = deviceId,
                containerId = containerClientId,
                type = type,
                serverId = serverId,
                clientId = containerClientId
            };
            return property;
        }
        #endregion
               
        #region CONTROL FUNCTIONALITY
        /// <summary>
        /// This method will refersh the container type collection and sets the combobox with source.
        /// </summary>
        private void RefreshContainerTypes()
        {
            CmbContainerType.ItemsSource = Utilities.ContainerTypes();
            CmbContainerType.SelectedIndex = 0;
        }
        /// <summary>
        /// The parent combo is shown only when the type index is above 0 and is not 2; in that case
        /// the name filter moves to column 3. Every other case hides the combo, resets it to index
        /// 0 and puts the filter in column 2. For example, index 1 shows the combo, while index 0
        /// or 2 hides it.
        /// </summary>
        private void ParentContainerHideShow()
        {
            if (CmbContainerType.SelectedIndex > 0)
            {
                if (CmbContainerType.SelectedIndex == 2)
                {
                    CmbParentCategory.Visibility = Visibility.Collapsed;
                    CmbParentCategory.SelectedIndex = 0;
                    Grid.SetColumn(FilterContainerName, 2);
                }
                else
                {
                    CmbParentCategory.Visibility = Visibility.Visible;
                    Grid.SetColumn(FilterContainerName, 3);
                }
            }
            else
            {
                if (CmbContainerType.SelectedIndex == 2)
                {
                    CmbParentCategory.Visibility = Visibility.Collapsed;
                    CmbParentCategory.SelectedIndex = 0;
                    Grid.SetColumn(FilterContainerName, 2);
                }
                else
                {
                    CmbParentCategory.Visibility = Visibility.Collapsed;
                    CmbParentCategory.SelectedIndex = 0;
                    Grid.SetColumn(FilterContainerName, 2);
                }
            }

        }
        #endregion

        #region VALIDATION
        /// <summary>
        /// Recursive search over the mapping for containerId. A node whose melvobexId equals
        /// deviceId is skipped together with its subtree, so the target's own device is never
        /// searched. Only node types accepted by CheckDeviceAndContainerObjectType are examined. A
        /// node with children matches through a direct child's id, and a leaf matches through its
        /// own id. A match sets isContainerAvailable and nothing here clears it.
        /// </summary>
        private void CheckContainerInMelvobexMapping(ObservableCollection<TreeViewData> sMapping, string containerId, string deviceId)
        {
            List<TreeViewData> containers = null;
            foreach (var item in sMapping)
            {
                if (item.property.melvobexId != deviceId)
                {
                    if (ValidationService.GetInstance().CheckDeviceAndContainerObjectType(item.property.type))
                    {
                        if (item.childNodes.Count > 0)
                        {
                            containers = item.childNodes.Where(person => person.id == containerId).ToList();
                            if (containers.Count > 0)
                            {
                                isContainerAvailable = true;
                                break;
                            }
                            CheckContainerInMelvobexMapping(item.childNodes, containerId, deviceId);
                        }
                        else
                        {
                            if (item.id == containerId)
                            {
                                isContainerAvailable = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Walks nodes outside the target's device, ignoring object nodes, and compares ids after
        /// trimming spaces. On a match it sets isContainerAvailable and scans that node's subtree
        /// for meters; otherwise it descends into the node's children. The loop carries on after a
        /// match, so later nodes are still visited.
        /// </summary>
        private void CheckMeterContainers(ObservableCollection<TreeViewData> sMapping, string containerId, string deviceId)
        {
            foreach (var item in sMapping)
            {
                if (item.property.melvobexId.ToString() != deviceId.ToString())
                {
                    if (item.property.type != (int)CustomEnumOfMelvobexMapping.OBJECTS)
                    {
                        if (item.id.Trim(' ') == containerId.Trim(' '))
                        {
                            isContainerAvailable = true;
                            CheckMeterContainerInMelvobexMapping(item.childNodes);
                        }
                        else
                        {
                            if (item.childNodes.Count > 0)
                            {
                                CheckMeterContainers(item.childNodes, containerId, deviceId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets isMeterAvailable when any non-object descendant has one of the five meter types
        /// checked below. The break ends only the loop at the current depth, and recursion
        /// continues into non-meter, non-object children.
        /// </summary>
        private void CheckMeterContainerInMelvobexMapping(ObservableCollection<TreeViewData> sMapping)
        {
            foreach (var item in sMapping)
            {
                if (item.property.type != (int)CustomEnumOfMelvobexMapping.OBJECTS)
                {
                    if ((item.property.type == (int)CustomEnumOfMelvobexMapping.METER) || 
                        (item.property.type == (int)CustomEnumOfMelvobexMapping.SUB_METER) ||
                        (item.property.type == (int)CustomEnumOfMelvobexMapping.VIRTUAL_METER) ||
                        (item.property.type == (int)CustomEnumOfMelvobexMapping.AGGREGATE_METER) ||
                        (item.property.type == (int)CustomEnumOfMelvobexMapping.DG_METER))
                    {
                        isMeterAvailable = true;
                        break;

                    }

                    if (item.childNodes.Count > 0)
                    {
                        CheckMeterContainerInMelvobexMapping(item.childNodes);
                    }
                }
            }
        }
        /// <summary>
        /// Compares only the direct children of sContainer, object nodes included, using
        /// modifiedHeaderName against the container's name after trimming spaces and lowercasing.
        /// For example, " Pump A" and "pump a" both become "pump a" and count as existing.
        /// </summary>
        private bool CheckMeterInExistingContainer(TreeViewData sContainer, Container checkedContainer)
        {
            bool isExist = false;
            foreach (var item in sContainer.childNodes)
            {
                if (item.modifiedHeaderName.Trim(' ').ToLower() == checkedContainer.name.Trim(' ').ToLower())
                {
                    isExist = true;
                }
            }
            return isExist;
        }

        /// <summary>
        /// Shows the empty-list watermark when the grid has no items and hides it otherwise. The
        /// isWindowLoad block chooses the list text, and the unconditional block that follows then
        /// sets the not-found text.
        /// </summary>
        private void CheckWaterMark(bool isWindowLoad=false)
        {
            if(isWindowLoad==true)
            {
                if (DgContainers.Items.Count>0)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Collapsed;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkListString;
                }else if(DgContainers != null)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Visible;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkListString;
                }else if(DgContainers.Items.Count==0)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Visible;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkListString;
                }
            }
            
            if (DgContainers.Items.Count > 0)
            {
                emtyContainerWaterMark.Visibility = Visibility.Collapsed;
                emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;
            }else if (DgContainers != null)
            {
                emtyContainerWaterMark.Visibility = Visibility.Visible;
                emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;
            }else if (DgContainers.Items.Count == 0)
            {
                emtyContainerWaterMark.Visibility = Visibility.Visible;
                emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;
            }
        }

        #endregion

        #region CLOSE BUTTON DISABLE AND ENABLE
        /// <summary>
        /// This method is used to disable the close button on window.
        /// </summary>
        private void DisableCloseButton()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    var closeButton = this.GetTemplateChild(FixStrings.WindowCloseString) as Button;
                    closeButton.IsEnabled = false;
                    closeButton.ToolTip = FixStrings.PleaseWaitString;
                }));
            }
            catch(Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
           
        }
        /// <summary>
        /// This method is used to enable the close button.
        /// </summary>
        private void EnableCloseButton()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    var closeButton = this.GetTemplateChild(FixStrings.WindowCloseString) as Button;
                    closeButton.IsEnabled = true;
                    closeButton.ToolTip = FixStrings.CloseTooltipString;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
        #endregion

        #region SEARCH

        /// <summary>
        /// Collects the target's direct non-object children so that RemoveContainers can hide the
        /// matching containers from the list. It runs on Loaded, and the list is cleared in the
        /// constructor.
        /// </summary>
        private void AddContainerFromMapping()
        {
            if (selectedMappedContainer!=null && selectedMappedContainer.childNodes!=null)
            {
                foreach (var item in selectedMappedContainer.childNodes)
                {
                    if (item.property.type !=(int)CustomEnumOfMelvobexMapping.OBJECTS)
                    {
                        mappedContainersInMapping.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Removes from savedContainers every container whose containerClientId equals the id of a
        /// mapped child. The loop walks a ToList snapshot because removing from an
        /// ObservableCollection while enumerating it throws.
        /// </summary>
        private void RemoveContainers()
        {
            if (mappedContainersInMapping!=null && mappedContainersInMapping.Count > 0)
            {
                foreach (var item in mappedContainersInMapping)
                {
                    foreach(var container in savedContainers.ToList())
                    {
                        if(container.containerClientId== item.id)
                        {
                            savedContainers.Remove(container);
                        }
                    }
                }
                   
            }
        }
        /// <summary>
        /// Replaces savedContainers with a new collection from the service for deviceView and the
        /// target's serverId. It strips already-mapped containers, rebinds the grid and updates the
        /// watermark. The active filters are not reapplied, so the grid shows the whole list.
        /// Errors are logged, and the busy indicator is closed in both cases.
        /// </summary>
        private async void GetContainers()
        {
            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_CONTAINER_LIST);
            try
            {
                // These clears act on the old collection objects before savedContainers is
                // reassigned.
                savedContainers.Clear();
                tempContainers.Clear();

                savedContainers = await containerService.GetChildContainersWithMeter(deviceView,selectedMappedContainer.property.serverId);
                RemoveContainers();
                DgContainers.ItemsSource = null;
                DgContainers.ItemsSource = savedContainers;
                CheckWaterMark(isWindowLoad: true);

            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
        }

        /// <summary>
        /// Rebuilds tempContainers from savedContainers and applies each active filter in turn:
        /// container type against the selected ContainerTypes id, a case-insensitive substring
        /// match on the name, and the parent category's name. For example, a selected type id of 5
        /// and the text "pu" leave only type-5 containers whose names contain "pu". The filters run
        /// only when the grid already has an ItemsSource, and errors are logged.
        /// </summary>
        private void SearchSubContainer()
        {
            try
            {
                
                tempContainers.Clear();
                Container selectedParentContainer = CmbParentCategory.SelectedValue as Container;
                ContainerTypes containerType = CmbContainerType.SelectedValue as ContainerTypes;
                tempContainers.AddRange(savedContainers.ToList());
                if (DgContainers.ItemsSource != null)
                {
                    if (CmbContainerType.SelectedIndex > 0)
                    {
                        tempContainers = tempContainers.Where(item => item.containerType.ToString().ToLower() == (CmbContainerType.SelectedIndex > 0 ? containerType.id.ToString() : item.containerType.ToString())).ToList();
                    }
                    if (FilterContainerName.Text.Trim(' ').Length>0)
                    {
                        tempContainers = tempContainers.Where(item => item.name.ToLower().Contains((FilterContainerName.Text.Length > 0 ? FilterContainerName.Text.ToString().ToLower() : item.name.ToString().ToLower()))).ToList();
                    }
                    if(CmbParentCategory.SelectedIndex>0)
                    {
                        tempContainers = tempContainers.Where(item => item.parentIdName.name.ToString().ToLower() == (CmbParentCategory.SelectedIndex > 0 ? selectedParentContainer.name.ToString().ToLower() : item.parentIdName.name.ToString().ToLower())).ToList();
                    }
                    
                }
                DgContainers.ItemsSource = null;
                DgContainers.ItemsSource = tempContainers;
                CheckWaterMark();

            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        #endregion

        #region EVENT

        private void CmbParentCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Every keystroke re-filters the grid from the full list.
        /// </summary>
        private void FilterContainerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchSubContainer();
        }

        /// <summary>
        /// In the Normal state, MinWidth follows the current width, so the window cannot be made
        /// narrower than its latest normal width.
        /// </summary>
        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var objWindow = sender as SubContainerAssignView;
            if (objWindow.WindowState == WindowState.Normal)
            {
                this.MinWidth = objWindow.Width;
            }
        }

        /// <summary>
        /// The order matters: mapped children must be collected before GetContainers calls
        /// RemoveContainers on the fetched list.
        /// </summary>
        private void CustomWindow_Loaded(object sender, RoutedEventArgs e)
        {
            AddContainerFromMapping();
            GetContainers();
        }
        #endregion
    }
}
