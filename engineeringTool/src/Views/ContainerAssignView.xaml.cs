/*
 * Lets the user pick server containers and attach them under one device node of the main window's
 * device tree. On load, the device's current top-level children are snapshotted, the service's
 * container list is fetched, and containers already under that device are dropped before the grid
 * is bound. Checking a row runs duplicate and cross-device checks against the shared tree. The add
 * button then fetches the full container list and builds a tree node for each chosen container on
 * a worker task. Sub-containers or template objects are built recursively, and each finished node
 * is inserted into the device's children on the UI thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Data;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;
using engineeringTool.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;
using engineeringTool.BusinessL;
using engineeringTool.Properties;
using engineeringTool.Services;
using System.Windows.Controls;
using engineeringTool.Models;
using engineeringTool.Controls;
using System.Threading.Tasks;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for ContainerAssignView.xaml
    /// </summary>
    public partial class ContainerAssignView : CommonControls.CustomWindow
    {
        /// <summary>
        /// Containers shown in the grid: the service list minus those already directly under the
        /// target device. SearchContainerAssign filters a copy of it.
        /// </summary>
        ObservableCollection<Container> savedContainers = new ObservableCollection<Container>();
        /// <summary>
        /// Scratch list rebuilt on every filter pass from savedContainers.
        /// </summary>
        List<Container> tempContainers = new List<Container>();
        /// <summary>
        /// Rows the user has checked and that passed the checks in ChkContainerItem_checked.
        /// </summary>
        private List<Container> selectedContainers = new List<Container>();
        /// <summary>
        /// Subset of selectedContainers whose name matches an existing composite container on the
        /// target device; any entry here triggers the confirmation dialog before adding.
        /// </summary>
        private List<Container> sameContainers = new List<Container>();
        /// <summary>
        /// The containers actually added. At first it refers to the same list object as
        /// selectedContainers, and the confirmation dialog's result can replace it.
        /// </summary>
        List<Container> modifiedContainer = new List<Container>();

        /// <summary>
        /// The whole device tree of the panel chosen in the constructor, scanned to find containers
        /// already used by other devices.
        /// </summary>
        ObservableCollection<TreeViewData> selectedDeviceMapping;
        /// <summary>
        /// Target device node; new container nodes are appended to its childNodes.
        /// </summary>
        TreeViewData selectedMappingDevice;
        /// <summary>
        /// Snapshot of the target device's direct children, used to hide containers that are
        /// already assigned.
        /// </summary>
        List<TreeViewData> mappedContainersInMapping = new List<TreeViewData>();

        ContainerService containerService = ContainerService.GetInstance();

        /// <summary>
        /// Re-entry guard for the add button: 1 while an add is in progress, so clicks during the
        /// awaits are ignored.
        /// </summary>
        private int mouseCount = 0;
        /// <summary>
        /// Panel view value passed to the service when loading parent containers.
        /// </summary>
        private int deviceView = 0;
        /// <summary>
        /// Set only by CheckMeterContainer; true when the container is already a direct child of
        /// another device.
        /// </summary>
        private bool isContainerAvailable = false;
        private bool isMeterAvailable = false;
        private EngineeringToolView engineeringToolView = null;


        /// <summary>
        /// melvobexDevice is the target node. The window's deviceActionOn picks the panel and tree;
        /// if it matches neither action, deviceView stays 0 and selectedDeviceMapping stays null.
        /// </summary>
        public ContainerAssignView(TreeViewData melvobexDevice, EngineeringToolView window)
        {
            InitializeComponent();

            if (window.deviceActionOn == (int)CustomEnum.Actions.ASSIGN_CONTAINER_TO_MELVOBEX)
            {
                deviceView = window.DeviceMelvobexPanelView;
                selectedDeviceMapping = window.observableCollectionMelvobexDeviceTree;
            }

            if (window.deviceActionOn == (int)CustomEnum.Actions.ASSIGN_CONTAINER_TO_AC_CONTROLLER)
            {
                deviceView = window.DeviceMivonoPanelView;
                selectedDeviceMapping = window.observableCollectionMivonoDeviceTree;
            }
            engineeringToolView = window;

            selectedMappingDevice = melvobexDevice;
            mouseCount = 0;
            mappedContainersInMapping.Clear();


            // Index 0 of the type list means no type filter in SearchContainerAssign.
            RefreshContainerTypes(window.deviceActionOn);


        }

        /// <summary>
        /// Full reload from the server. GetContainers is async void and returns at its first await,
        /// so the close call below runs while the list is still loading; GetContainers closes the
        /// indicator again when it finishes.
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
            catch (Exception exception)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                LoggingService.Error(exception);
            }
        }

        /// <summary>
        /// Same flow as the reset button, but asks the service only for modified containers before
        /// rereading the list.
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
            catch (Exception exception)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                LoggingService.Error(exception);
            }
        }

        private void BtnCloseWindows_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Checks run only for a container not yet selected. Both flags are cleared first because
        /// the check methods only ever set them to true.
        /// </summary>
        private void ChkContainerItem_checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            Container container = chk.DataContext as Container;
            if (!selectedContainers.Contains(container))
            {
                isContainerAvailable = false;
                isMeterAvailable = false;

                // Looks for this container under devices other than the target; a hit means it
                // cannot be assigned here.
                CheckMeterContainer(selectedDeviceMapping, container.containerClientId, selectedMappingDevice.id);
                if (!isContainerAvailable)
                {
                    // A same-named composite container already under this device is allowed, but
                    // only after the user confirms; confirmed ones are also tracked in
                    // sameContainers.
                    if (CheckCompositeContainerInExistContainer(selectedMappingDevice, container))
                    {
                        MessageBoxResult result = CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerAlreadyExistDoYouWantContinue(container.name), MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            sameContainers.Add(container);
                            selectedContainers.Add(container);
                        }
                        else
                        {
                            // Unchecking here raises the unchecked handler; List.Remove on an item
                            // that is absent does nothing, so that is harmless.
                            chk.IsChecked = false;
                        }
                    }
                    else
                    {
                        selectedContainers.Add(container);
                    }
                }
                else
                {
                    chk.IsChecked = false;

                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerCanNotAssignContainerAlreadyUsed(container.name),
                                                   MessageBoxButton.OK, MessageBoxImage.Information, this);
                }
            }
        }

        /// <summary>
        /// Drops the row from both lists; either removal is a no-op when the container is not
        /// there.
        /// </summary>
        private void ChkContainerItem_unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            Container container = chk.DataContext as Container;
            selectedContainers.Remove(container);
            sameContainers.Remove(container);
        }
        private async void BtnAddSeletedContainers_click(object sender, RoutedEventArgs e)
        {
            // Ignore clicks while a previous add is still awaiting.
            if (mouseCount == 0)
            {
                mouseCount += 1;
                try
                {
                    // Empty grid source and empty selection each get their own message, and
                    // neither touches the tree.
                    if (savedContainers.Count > 0)
                    {
                        if (selectedContainers.Count > 0)
                        {
                            var addContainerResult = new List<TreeViewData>();
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, BusyIndicatorMessageAndActionListeners.AddingContainerInDeviceMappingString);
                            // Full container list with properties, used by GetSubContainers to
                            // find children by parent id.
                            var containers = await containerService.GetContainersWithAllProperites();
                            modifiedContainer = selectedContainers;
                            // The close button stays disabled until every branch below re-enables
                            // it, so the window cannot close mid-add.
                            DisableCloseButton();

                            if (sameContainers.Count > 0)
                            {
                                // The dialog gets the full selection and returns, in its Tag, the
                                // list to add.
                                var iView = new ContainerAssignConfirmationView(selectedContainers, selectedMappingDevice);
                                iView.Owner = Window.GetWindow(this);
                                iView = (ContainerAssignConfirmationView)Utilities.SetWindowSizeProperties(iView, Content as FrameworkElement, 700, 150, false, false);
                                iView.ShowDialog();
                                modifiedContainer = iView.Tag as List<Container>;
                            }

                            // Containers are added one at a time in list order; each awaited call
                            // finishes its tree insert before the next starts.
                            foreach (Container container in modifiedContainer)
                            {

                                addContainerResult.Add(await AddContainerInMapping(container, selectedMappingDevice, containers));

                            }
                            // One entry, possibly null, is added per container processed, so this
                            // branch is taken whenever the add loop ran at least once.
                            if (addContainerResult.Count > 0)
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                // Enable Close button here after complete the API process
                                EnableCloseButton();
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.SelectedContainerInDeviceString,
                                                                    MessageBoxButton.OK, MessageBoxImage.Information, this);
                                // Setting DialogResult closes a window shown with ShowDialog and
                                // reports success to the caller.
                                DialogResult = true;
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                // Resets the selection and type filter so the user can start over.
                                selectedContainers.Clear();
                                RefreshContainerTypes(engineeringToolView.deviceActionOn);
                                // Enable Close button here after complete the API process
                                EnableCloseButton();
                            }
                        }
                        else
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                            // Enable Close button here after complete the API process
                            EnableCloseButton();
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.SelectAtLeastOneContainerString,
                                                                                    MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }

                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        // Enable Close button here after complete the API process
                        EnableCloseButton();
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.SelectNoContainerString,
                                                                                MessageBoxButton.OK, MessageBoxImage.Information, this);

                    }
                }
                catch (Exception exception)
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                    // Enable Close button here after complete the API process
                    EnableCloseButton();
                    LoggingService.Error(exception);
                }

                // Reset after every path, including the exception path, so the button works again.
                mouseCount = 0;
            }
        }
        /// <summary>
        /// Fills the type filter from the type list for the given action without meter types, then
        /// selects the first entry.
        /// </summary>
        private void RefreshContainerTypes(int deviceActionType)
        {
            CmbContainerType.ItemsSource = Utilities.ContainerTypesWithoutMeters(deviceActionType);
            CmbContainerType.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces savedContainers with a new collection from the service, removes containers
        /// already under the device, and rebinds the grid. Errors are logged and the busy indicator
        /// is still closed.
        /// </summary>
        private async void GetContainers()
        {
            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_CONTAINER_LIST);
            try
            {
                // Clears the old collection, which the grid may still be showing, before the
                // reference is replaced.
                savedContainers.Clear();
                tempContainers.Clear();
                savedContainers = await containerService.GetParentContainersWithOutMeter(deviceView);
                RemoveContainers();
                // The source is set to null first so the grid drops its old view before the new
                // collection is bound.
                DgContainers.ItemsSource = null;
                DgContainers.ItemsSource = savedContainers;
                CheckWaterMarkLoad();
            }
            catch (Exception exception)
            {
                LoggingService.Error(exception);
            }
            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
        }
        /// <summary>
        /// Scans only the top level of the tree and only each device's direct children. The device
        /// whose melvobexId equals deviceId, the target, is skipped. A child whose id equals
        /// containerId marks the container as used; its subtree is then searched for meter
        /// containers.
        /// </summary>
        private void CheckMeterContainer(ObservableCollection<TreeViewData> deviceMapping, string containerId, string deviceId)
        {
            foreach (TreeViewData device in deviceMapping)
            {
                if (device.property.melvobexId != deviceId)
                {
                    if (ValidationService.GetInstance().CheckDeviceAndContainerObjectType(device.property.type))
                    {
                        if (device.childNodes != null && device.childNodes.Count > 0)
                        {
                            foreach (TreeViewData container in device.childNodes)
                            {
                                if (container.id == containerId)
                                {
                                    isContainerAvailable = true;
                                    if (!isMeterAvailable)
                                    {
                                        CheckMeterContainerInMelvobexMapping(container.childNodes);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Compares only the target's direct children that have children of their own. Names are
        /// compared after trimming spaces and lowercasing, so "  Floor 1 " matches "floor 1".
        /// Returns true on any match.
        /// </summary>
        private bool CheckCompositeContainerInExistContainer(TreeViewData sourceContainer, Container checkedContainer)
        {
            bool isSameContainer = false;
            if (sourceContainer != null && sourceContainer.childNodes != null)
            {
                foreach (TreeViewData container in sourceContainer.childNodes)
                {
                    if (container.childNodes.Count > 0)
                    {
                        if (container.modifiedHeaderName.Trim(' ').ToLower() == checkedContainer.name.Trim(' ').ToLower())
                        {
                            isSameContainer = true;
                        }
                    }
                }
            }
            return isSameContainer;
        }
        /// <summary>
        /// This method binds container with all properties and adds it to the target device
        /// </summary>

        public Task<TreeViewData> AddContainerInMapping(Container item, TreeViewData targetDeviceItem, ObservableCollection<Container> containers)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (targetDeviceItem == null) return null;
                    {
                        if (targetDeviceItem.childNodes == null)
                        {
                            // A device with no children yet gets a fresh collection so the add
                            // below has somewhere to go.
                            targetDeviceItem.childNodes = new ObservableCollection<TreeViewData>();
                        }
                    }
                    var container = BindContainer(item, targetDeviceItem, containers);

                    if (container != null)
                    {
                        // The tree collection is bound to the UI, so it is changed through the
                        // dispatcher rather than from the worker thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                        {
                            targetDeviceItem.childNodes.Add(container);
                            // The collection is replaced with a sorted one; anything holding the
                            // old reference does not see the new order.
                            targetDeviceItem.childNodes = Utilities.SortTreeviewData(targetDeviceItem.childNodes);
                        }));
                    }
                    return container;
                }
                catch (Exception exception)
                {
                    LoggingService.Error(exception);
                }
                return null;
            });
        }

        /// <summary>
        /// Maps one container to a tree node. For the CUSTOM type the children are template
        /// objects; for other types they are sub-containers, each bound recursively with this node
        /// as parent. The recursion goes as deep as the parent chain in the container list.
        /// </summary>
        private TreeViewData BindContainer(Container item, TreeViewData parentItem, ObservableCollection<Container> containers)
        {
            TreeViewData container = new TreeViewData();

            container.id = item.containerClientId;
            container.headerName = item.name;

            // The display name comes from the container type and name; the plain name is kept in
            // headerName.
            container.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(item.containerType, item.name);
            container.types = item.containerType;
            // The device id comes from the parent's property. Sub-containers are bound with this
            // node as parent, so the whole subtree carries the device's melvobexId.
            container.property = SetCommonProperty(item.containerClientId, parentItem.property.melvobexId, item.id, Utilities.ContainerTypeId(item.containerType), true);

            if (item.containerType == ((int)CustomEnum.ContainerType.CUSTOM).ToString())
            {
                // Template objects become leaf nodes here; no sub-containers are looked up for
                // custom containers.
                container.childNodes = GetMappedObjectTemplateContainers(item, container);
            }
            else
            {
                container.childNodes = GetSubContainers(container, item, containers);
            }
            // The parent link is set after the children are built; children already point to this
            // node because it was passed to them.
            container.parentNode = parentItem;
            container.aggregations = item.aggregations;
            return container;
        }
        /// <summary>
        /// This method gets mapped template container items 
        /// </summary>

        private ObservableCollection<TreeViewData> GetMappedObjectTemplateContainers(Container container, TreeViewData templateContainer)
        {
            // Returns an empty collection when the container has no template objects.
            ObservableCollection<TreeViewData> mappedTemplateObjects = new ObservableCollection<TreeViewData>();
            if (container.templateObjects != null && container.templateObjects.Count > 0)
            {
                foreach (TemplateMelvobexObject templateObject in container.templateObjects)
                {
                    // objectType and objectControllerType go through int.Parse. A non-numeric
                    // value throws FormatException, which AddContainerInMapping catches, logs and
                    // turns into a null result.
                    ObjectProperty objectProperty = TreeViewDataPropertyService.SetObjectPropertyForTemplateObject(templateObject.instanceNumber.ToString(), templateObject.objectName.ToString(), templateObject.objectModifiedName.ToString(), Utilities.GetBacnetObjectTypeByTypeId(int.Parse(templateObject.objectType)), int.Parse(templateObject.objectControllerType));
                    // The template container's id is passed both as container id and as the last
                    // argument, and the node type is CONTAINER_OBJECT.
                    Property property = TreeViewDataPropertyService.SetCommonPropertyOfTemplateObject(templateObject.bacnetObjectClientId,
                                            templateContainer.property.melvobexId, templateContainer.id, (int)CustomEnum.NodeTypes.CONTAINER_OBJECT,
                                             templateObject.id, templateObject.melvobexObjectClientId, templateContainer.id);

                    TreeViewData templateChildObject = new TreeViewData();
                    templateChildObject.id = templateObject.bacnetObjectClientId;
                    templateChildObject.headerName = templateObject.objectName;
                    templateChildObject.modifiedHeaderName = templateObject.objectModifiedName;
                    templateChildObject.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                    templateChildObject.status = templateObject.status;
                    // New template object nodes start as unused.
                    templateChildObject.isUsed = false;
                    templateChildObject.property = property;
                    templateChildObject.objectProperty = objectProperty;
                    templateChildObject.aggregations = templateObject.aggregations;
                    templateChildObject.status = templateObject.status;
                    templateChildObject.parentNode = templateContainer;
                    templateChildObject.energyUnitRateConversion = templateObject.energyUnitRateConversion;
                    templateChildObject.objectUnit = templateObject.objectUnit;
                    mappedTemplateObjects.Add(templateChildObject);
                }
            }
            return mappedTemplateObjects;
        }
        /// <summary>
        /// This method gets sub container within specified container
        /// </summary>

        public ObservableCollection<TreeViewData> GetSubContainers(TreeViewData parentContainer, Container addedContainerDetail, ObservableCollection<Container> containers)
        {
            ObservableCollection<TreeViewData> subContainers = new ObservableCollection<TreeViewData>();

            if (containers != null && containers.Count > 0)
            {
                // Picks containers whose parent id equals the added container's id, or whose own
                // client id equals it. Containers with no parentIdName are excluded.
                var subContainersInSpecifiedContainer = containers.Where(conObj => (conObj.parentIdName != null && (conObj.parentIdName.id == addedContainerDetail.id || conObj.containerClientId == addedContainerDetail.id))).ToList();
                if (subContainersInSpecifiedContainer != null && subContainersInSpecifiedContainer.Count > 0)
                {
                    foreach (Container container in subContainersInSpecifiedContainer)
                    {
                        TreeViewData subContainer = BindContainer(container, parentContainer, containers);
                        if (subContainer != null)
                        {
                            subContainers.Add(subContainer);
                            // Sorted after each insert and again below; the last sort leaves the
                            // final order.
                            subContainers = Utilities.SortTreeviewData(subContainers);
                        }
                    }
                }
                subContainers = Utilities.SortTreeviewData(subContainers);
            }
            return subContainers;
        }
        /// <summary>
        /// This method gives common property of container object 
        /// </summary>

        private Property SetCommonProperty(string containerClientId, string deviceId, string serverId, int type, bool isSaved)
        {
            // id, containerId and clientId all hold the container's client id. serverId holds the
            // server id, and isSave marks the node as saved.
            Property property = new Property()
            {
                id = containerClientId,
                melvobexId = deviceId,
                containerId = containerClientId,
                type = type,
                serverId = serverId,
                clientId = containerClientId,
                isSave = isSaved,
            };
            return property;
        }
        /// <summary>
        /// This method checks meters container exist in device mapping or not 
        /// with application user can assign only one time meter container in perticular mapping 
        /// that have meter objects within them
        /// </summary>

        private void CheckMeterContainerInMelvobexMapping(ObservableCollection<TreeViewData> sMapping)
        {
            // Recurses only through nodes whose type passes the container/device type check; other
            // nodes and their subtrees are skipped. The break leaves only the current level's
            // loop, so higher levels keep iterating after a meter is found.
            foreach (TreeViewData container in sMapping)
            {
                if (ValidationService.GetInstance().CheckDeviceAndContainerObjectType(container.property.type))
                {
                    if (ValidationService.GetInstance().CheckMeterType(container.property.type))
                    {
                        isMeterAvailable = true;
                        break;
                    }
                    else
                    {
                        // Assumes childNodes is non-null for container nodes.
                        if (container.childNodes.Count > 0)
                        {
                            CheckMeterContainerInMelvobexMapping(container.childNodes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the direct children; nested containers are not added. The Loaded handler
        /// clears the list first, so repeated loads do not duplicate entries.
        /// </summary>
        private void AddContainerFromMapping()
        {
            if (selectedMappingDevice != null && selectedMappingDevice.childNodes != null)
            {
                foreach (TreeViewData container in selectedMappingDevice.childNodes)
                {
                    mappedContainersInMapping.Add(container);
                }
            }
        }
        /// <summary>
        /// this method removes containers that are already assigned in the device mapping
        /// </summary>
        private void RemoveContainers()
        {
            if (mappedContainersInMapping != null && mappedContainersInMapping.Count > 0)
            {
                foreach (TreeViewData treeViewData in mappedContainersInMapping)
                {
                    // The loop runs over a ToList copy because removing from the
                    // ObservableCollection while enumerating it would throw
                    // InvalidOperationException.
                    foreach (Container container in savedContainers.ToList())
                    {
                        // Matches the grid container's client id against the mapped node's id.
                        if (container.containerClientId == treeViewData.id)
                        {
                            savedContainers.Remove(container);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shows the empty-list watermark when the grid has no items and hides it otherwise.
        /// isWindowLoad only chooses the text, list versus not-found, and every caller here uses
        /// the default true.
        /// </summary>
        private void CheckWaterMarkLoad(bool isWindowLoad = true)
        {
            if (isWindowLoad == true)
            {
                if (DgContainers != null && DgContainers.Items.Count > 0)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Collapsed;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkListString;
                }
                else
                {
                    if (DgContainers != null && DgContainers.Items.Count == 0)
                    {
                        emtyContainerWaterMark.Visibility = Visibility.Visible;
                        emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkListString;

                    }
                }
            }
            else
            {
                if (DgContainers.Items.Count > 0)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Collapsed;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;
                }
                else
                {
                    if (DgContainers != null && DgContainers.Items.Count == 0)
                    {
                        emtyContainerWaterMark.Visibility = Visibility.Visible;
                        emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;

                    }
                }
            }


        }

        //This method disable the close button
        private void DisableCloseButton()
        {
            try
            {
                // The button comes from the window template by name. If it is missing, the as-cast
                // gives null, and the resulting exception is caught and logged instead of stopping
                // the add.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    var closeBtn = (GetTemplateChild(FixStrings.WindowCloseString) as Button);
                    closeBtn.IsEnabled = false;
                    closeBtn.ToolTip = FixStrings.PleaseWaitString;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        //This method enable the close button
        private void EnableCloseButton()
        {
            try
            {
                // Mirror of DisableCloseButton; it restores the normal tooltip.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    var closeBtn = (GetTemplateChild(FixStrings.WindowCloseString) as Button);
                    closeBtn.IsEnabled = true;
                    closeBtn.ToolTip = FixStrings.CloseTooltipString;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// In the Normal state MinWidth follows the current width, so the window can grow but not
        /// shrink back: after widening from 700 to 900, it cannot go below 900.
        /// </summary>
        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var custom = sender as ContainerAssignView;
            if (custom.WindowState == System.Windows.WindowState.Normal)
            {
                MinWidth = custom.Width;
            }
        }

        /// <summary>
        /// Rebuilds the grid from savedContainers each time, so filters never stack across calls.
        /// Type and name filters apply in turn, and the result is sorted before binding.
        /// </summary>
        private void SearchContainerAssign()
        {
            try
            {
                ContainerTypes containerTypes = CmbContainerType.SelectedValue as ContainerTypes;
                 tempContainers.Clear();

                if (DgContainers.ItemsSource != null)
                {
                    tempContainers.AddRange(savedContainers.ToList());

                    // Index 0 applies no type filter; otherwise the container type must equal the
                    // selected type's id as a string.
                    if (CmbContainerType.SelectedIndex > 0)
                    {
                        tempContainers = tempContainers.Where(item => item.containerType == (CmbContainerType.SelectedIndex > 0 ? containerTypes.id.ToString() : item.containerType)).ToList();
                    }

                    // The trimmed text only decides whether to filter. The match itself is a
                    // case-insensitive substring test against the untrimmed text.
                    if (FilterContainerName.Text.Trim(' ').Length > 0)
                    {
                        tempContainers = tempContainers.Where(item => item.name.ToString().ToLower().Contains(FilterContainerName.Text.Length > 0 ? FilterContainerName.Text.ToString().ToLower() : item.name.ToString().ToLower())).ToList();
                    }
                }
                // When the grid has no source, the empty scratch list is bound, which shows the
                // watermark.
                DgContainers.ItemsSource = SortingEntity.GetInstance().ContainerSortProcess(tempContainers);
                CheckWaterMarkLoad();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }

        }

        private void FilterContainerName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            SearchContainerAssign();
        }

        private void CmbContainerType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SearchContainerAssign();

        }

        /// <summary>
        /// Order matters: the mapped snapshot must exist before GetContainers calls
        /// RemoveContainers, otherwise already-assigned containers would stay in the list.
        /// </summary>
        private void CustomWindow_Loaded(object sender, RoutedEventArgs e)
        {
            mappedContainersInMapping.Clear();
            AddContainerFromMapping();
            GetContainers();
        }
    }
}
