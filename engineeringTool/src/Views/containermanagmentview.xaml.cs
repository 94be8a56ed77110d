/*
 * Hosts the container list window: the full container list is loaded through the shared
 * ContainerService into savedContainers, filtered by type, parent and name into tempCategories,
 * and shown one page at a time in dataGridContainers. The type combo, the parent combo and the
 * name box each rerun SearchContainer, while SetParentContainerForSearch refills the parent combo
 * from the saved list. Row buttons either delete a container, on the server first when it has a
 * server id and then locally, or open ContainerCreateUpdateView through the toggle button with the
 * clicked row in previousContainer. The reset and reload buttons resync the local list from the
 * server and reload it, and PolicyCheck decides which of these buttons the user sees.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;
using engineeringTool.Properties;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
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
    /// Interaction logic for ContainerManagmentView.xaml
    /// </summary>
    public partial class ContainerManagmentView : CommonControls.CustomWindow
    {
        /// <summary>
        /// Handed to ContainerCreateUpdateView when the add/edit dialog is opened.
        /// </summary>
        private EngineeringToolView parentWindow;
        /// <summary>
        /// Full container list as last read from ContainerService; the reference is replaced, not
        /// refilled, by GetContainers and by the editor dialog's result, so code must read the
        /// field each time rather than keep the old collection.
        /// </summary>
        private ObservableCollection<Container> savedContainers = new ObservableCollection<Container>();
        /// <summary>
        /// Filtered subset of savedContainers that SearchContainer binds to the grid and that
        /// pagination pages through.
        /// </summary>
        private ObservableCollection<Container> tempCategories = new ObservableCollection<Container>();
        private List<ContainerTypes> containerTypes;
        /// <summary>
        /// Items source of the parent combo: containers of one type, with a placeholder at index 0.
        /// </summary>
        private List<Container> containersContainerSearch = new List<Container>();
        private ContainerService containerService = ContainerService.GetInstance();
        /// <summary>
        /// Row chosen for editing; passed to the editor dialog and set back to null after every
        /// dialog outcome.
        /// </summary>
        private Container previousContainer = new Container();
        /// <summary>
        /// Passed by ref to GridPaginationService together with pageIndex, so the service can
        /// change the page size and current page it keeps here.
        /// </summary>
        private int numberOfRecPerPage = 10;
        private int pageIndex = 0;
        public ContainerManagmentView(EngineeringToolView window)
        {
            // Controls must exist before loading. GetContainers is async void, so it returns at
            // its first await, and the type combo is bound before the data arrives. Binding the
            // combo sets its index to 0, which can raise its SelectionChanged handler early.
            InitializeComponent();
            //Initial data load
            GetContainers();
            //Set Container type to dropdown
            BindContainerTypes();
            //Reference to parent window
            parentWindow = window;
            ParentContainerHideShow();
            //policy check
            PolicyCheck();
        }
        #region DataTemplate EventHandler
        private void BtnModifyContainers_click(object sender, RoutedEventArgs e)
        {
            // The clicked control inside the grid row carries the row's Container as its
            // DataContext.
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            previousContainer = (Container)senderElement.DataContext;
            // Raising Click on the toggle button reuses TbtnPanelShowHide_Click, so editing an
            // existing row and adding a new one share a single dialog path.
            TbtnPanelShowHide.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        private async void BtnResetContainersList_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a Yes answer resyncs; any other answer leaves the list as it is.
                MessageBoxResult BoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, Properties.Resources.RESET_CONTAINER_CONFIRMATION_MESSAGE, MessageBoxButton.YesNo, MessageBoxImage.Information);
                if (BoxResult == MessageBoxResult.Yes)
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator,busyMessageBox, string.Empty);
                    //this will discard all local changes
                    await containerService.GetContainerFromServer();
                    // Rereads the list from the service after the resync and refills the grid.
                    GetContainers();
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                LoggingService.Error(ex);
            }
        }

        private async void BtnReloadContainerList_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike reset, this keeps local edits and only merges server-side changes before
                // reloading the list.
                BusyIndicatorUI.SetBusyIndicatorMessage(string.Empty);
                //this will bring only changed containers, new addition and deletion to local file
                await containerService.GetModifiedContainerFromServer();
                GetContainers();
                BusyIndicatorUI.CloseBusyIndicator();
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator();
                LoggingService.Error(ex);
            }
        }

        private async void BtnDeleteContainer_Click(object sender, RoutedEventArgs e)
        {
            // The row is read from the clicked element's DataContext, as in the modify handler.
            Container selectedContainer = new Container();
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            try
            {
                selectedContainer = (Container)senderElement.DataContext;
               
                MessageBoxResult BoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString,DynamicMessage.ContainerDeleteConfirmationString(selectedContainer.name), MessageBoxButton.YesNo, MessageBoxImage.Information,this);
                if (BoxResult == MessageBoxResult.Yes)
                {
                    // Deletion goes on only when Utilities reports 0 for the container against
                    // savedContainers, which the code treats as "not a parent". A container with a
                    // server id is deleted on the server first and needs connectivity. One with
                    // only a client id is deleted locally.
                    BusyIndicatorUI.SetBusyIndicatorMessage(string.Empty);
                    //if parent then do not delete
                    if (Utilities.DeleteingContainerIsParent(selectedContainer.containerClientId.ToString(), selectedContainer.containerId, savedContainers) == 0)
                    {
                        //To physical delete a container on server side
                        if (selectedContainer.containerId.Length > 0)
                        {
                            //check internet connectivity
                            if (Utilities.CheckInternetConnectivity())
                            {
                                // A null response and a non-SUCCESS status are reported in
                                // separate branches; in both, the local copy is not deleted.
                                ContainerDeleteResponseObject commanResponseRoot = await containerService.DeleteContainerFromServer(selectedContainer.containerId);
                                if (commanResponseRoot != null)
                                {
                                    if (commanResponseRoot.responseHeader.status == NormalStatus.SUCCESS.ToString())
                                    {
                                        //To logically delete a container on design tool

                                        await containerService.DesignDeleteContainerDetail(selectedContainer.containerClientId);
                                        // Reload after the logical delete so the grid and parent
                                        // combo no longer show the container.
                                        GetContainers();
                                        BusyIndicatorUI.CloseBusyIndicator();
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerDeleteMessageSuccessString(selectedContainer.name), MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    }
                                    else
                                    {
                                        BusyIndicatorUI.CloseBusyIndicator();
                                        // Shows the server's own error text from the response
                                        // header.
                                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, commanResponseRoot.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information,this);
                                    }
                                }
                                else
                                {
                                    BusyIndicatorUI.CloseBusyIndicator();
                                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.NoResponseFromAPIString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator();
                                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.InternetConnectionString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            }
                        }
                        else if (selectedContainer.containerClientId.Length > 0)
                        {
                            // A container that never reached the server needs no API call, so only
                            // the local record is removed.
                            await containerService.DesignDeleteContainerDetail(selectedContainer.containerClientId);
                            GetContainers();
                            BusyIndicatorUI.CloseBusyIndicator();
                            CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerDeleteMessageSuccessString(selectedContainer.name), MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator();
                        // Parent containers are refused and the user is told so by name.
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, DynamicMessage.ContainerDeleteMessageParentCheckString(selectedContainer.name), MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception closes the indicator so the window does not stay blocked, and is
                // only logged.
                BusyIndicatorUI.CloseBusyIndicator();
                LoggingService.Error(ex);
            }
        }
        #endregion

        #region Events
        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ContainerManagmentView window = sender as ContainerManagmentView;
            // In Normal state each resize copies the current width into MinWidth. Growing the
            // window therefore raises the floor, and shrinking below the widest normal size
            // reached is stopped.
            if (window.WindowState == WindowState.Normal)
            {
                MinWidth = window.Width;
            }
        }

        private void CmbContainerType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The parent combo is shown or hidden first, then refilled for the new type id, then
            // the grid is filtered.
            ParentContainerHideShow();
            ContainerTypes selectedContainerType = CmbContainerType.SelectedValue as ContainerTypes;
            // The refill runs later on the UI thread, so the SearchContainer call below still sees
            // the previous parent combo contents.
            SetParentContainerForSearch(selectedContainerType.id.ToString());
            SearchContainer();
        }

        private void FilterContainerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchContainer();
        }

        private void CmbParentContainers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SearchContainer();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            Pagination(PagingMode.PREVIOUS);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            Pagination(PagingMode.NEXT);
        }
        #endregion
        #region Presentation Logic
        private void ParentContainerHideShow()
        {
            // Only a type index greater than 0 other than 2 shows the parent combo and moves the
            // name filter to grid column 3. Index 2 and index 0 both collapse it, reset it to the
            // placeholder and put the filter in column 2. Example: selecting the second type
            // (index 1) shows the parent combo.
            if (this.CmbContainerType.SelectedIndex > 0)
            {
                if (CmbContainerType.SelectedIndex == 2)
                {
                    CmbParentContainers.Visibility = Visibility.Collapsed;
                    CmbParentContainers.SelectedIndex = 0;
                    Grid.SetColumn(FilterContainerName, 2);
                }
                else
                {
                    CmbParentContainers.Visibility = Visibility.Visible;
                    Grid.SetColumn(FilterContainerName, 3);
                }

            }
            else
            {
                if (CmbContainerType.SelectedIndex == 2)
                {
                    CmbParentContainers.Visibility = Visibility.Collapsed;
                    CmbParentContainers.SelectedIndex = 0;
                    Grid.SetColumn(FilterContainerName, 2);
                }
                else {
                    CmbParentContainers.Visibility = Visibility.Collapsed;
                    CmbParentContainers.SelectedIndex = 0;
                    Grid.SetColumn(FilterContainerName, 2);
                }
                    
            }
        }

        private void BindContainerTypes()
        {
            // Index 0 of this list is treated by SearchContainer as "no type filter".
            containerTypes = Utilities.GetContainerTypes();
            CmbContainerType.ItemsSource = containerTypes;
            CmbContainerType.SelectedIndex = 0;
        }

        private void CheckWaterMarkLoad(bool isWindowLoad = false)
        {
            if (isWindowLoad)
            {
                // The watermark text is shown when the grid has no items and hidden when it has
                // any; the second block below repeats the same test on every call.
                if (dataGridContainers.Items.Count > 0)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Collapsed;

                }
                else if (dataGridContainers != null)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Visible;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;

                }

                else if (dataGridContainers.Items.Count == 0)
                {
                    emtyContainerWaterMark.Visibility = Visibility.Visible;
                    emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;

                }
            }

            if (dataGridContainers.Items.Count > 0)
            {
                emtyContainerWaterMark.Visibility = Visibility.Collapsed;

            }
            else if (dataGridContainers != null)
            {
                emtyContainerWaterMark.Visibility = Visibility.Visible;
                emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;

            }

            else if (dataGridContainers.Items.Count == 0)
            {
                emtyContainerWaterMark.Visibility = Visibility.Visible;
                emtyContainerWaterMark.Text = FixStrings.ContainerWaterMarkNotFoundString;

            }

        }

        private void SearchContainer()
        {
            try
            {
                // SelectedValue can be the placeholder Container, so the branches below test
                // SelectedIndex > 0 rather than null to know whether a real parent is chosen.
                Container selectedParentContainers = CmbParentContainers.SelectedValue as Container;
                ContainerTypes selectedContainerType = CmbContainerType.SelectedValue as ContainerTypes;
                if (savedContainers.Count > 0)
                {
                    tempCategories.Clear();
                    foreach (Container container in savedContainers)
                    {
                        // The first matching branch decides which filters apply to every
                        // container: type+name+parent, type+name, type+parent, type alone, name
                        // alone, or none. Name matching is a case-insensitive substring test, and
                        // parent matching compares parent names case-insensitively. Example: type
                        // index 1, text "pu", parent index 0 takes the second branch and keeps
                        // containers of that type whose name contains "pu".
                        if (CmbContainerType.SelectedIndex > 0 && FilterContainerName.Text.Trim(' ').Length > 0 && CmbParentContainers.SelectedIndex > 0)
                        {
                            if (container.containerType == (selectedContainerType.id.ToString())
                                && container.name.ToString().ToLower().Contains(FilterContainerName.Text.ToString().ToLower())
                                && selectedParentContainers != null && container.parentIdName != null && ((container.parentIdName.name).ToString().ToLower() == (selectedParentContainers.name).ToString().ToLower()))
                            {
                                // Guards against adding the same container twice to the filtered
                                // list.
                                if (!tempCategories.Contains(container))
                                {
                                    tempCategories.Add(container);
                                }
                            }
                        }
                        else if (CmbContainerType.SelectedIndex > 0 && FilterContainerName.Text.Trim(' ').Length > 0)
                        {
                            if (container.containerType == (selectedContainerType.id.ToString())
                                && container.name.ToString().ToLower().Contains(FilterContainerName.Text.ToString().ToLower()))
                            {
                                if (!tempCategories.Contains(container))
                                {
                                    tempCategories.Add(container);
                                }
                            }
                        }
                        else if (CmbContainerType.SelectedIndex > 0 && CmbParentContainers.SelectedIndex > 0)
                        {
                            if (container.containerType == (selectedContainerType.id.ToString())
                                && selectedParentContainers != null && container.parentIdName != null && ((container.parentIdName.name).ToString().ToLower() == (selectedParentContainers.name).ToString().ToLower()))
                            {
                                if (!tempCategories.Contains(container))
                                {
                                    tempCategories.Add(container);
                                }
                            }
                        }
                        else if (CmbContainerType.SelectedIndex > 0)
                        {
                            if (container.containerType == (selectedContainerType.id.ToString()))
                            {
                                if (!tempCategories.Contains(container))
                                {
                                    tempCategories.Add(container);
                                }
                            }
                        }
                        else if (FilterContainerName.Text.Trim(' ').Length > 0)
                        {
                            if (container.name.ToString().ToLower().Contains(FilterContainerName.Text.ToString().ToLower()))
                            {
                                if (!tempCategories.Contains(container))
                                {
                                    tempCategories.Add(container);
                                }
                            }
                        }
                        else
                        {
                            // With no active filter every saved container is copied without the
                            // duplicate check.
                            tempCategories.Add(container);
                        }
                    }
                    //datagrid update
                    dataGridContainers.ItemsSource = null;
                    // Clearing ItemsSource first makes the grid rebind even though tempCategories
                    // is the same instance.
                    dataGridContainers.ItemsSource = tempCategories;

                    // Page count and buttons are recomputed for the new filtered list.
                    Pagination(PagingMode.PAGE_COUNT_CHANGE);
                }
                // Runs even when savedContainers is empty, so an empty list still shows the
                // not-found watermark.
                CheckWaterMarkLoad(true);

            }
            catch (Exception ex)
            {

                LoggingService.Error(ex);
            }
        }

        private async void GetContainers()
        {
            BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.GETTING_CONTAINER_LIST);
            try
            {
                // The old collections are cleared before the awaited call, so the grid shows
                // nothing while loading.
                savedContainers.Clear();
                tempCategories.Clear();
                savedContainers = await containerService.GetContainers();
                // Fills the parent combo with containers of type id "1".
                SetParentContainerForSearch(1.ToString());
                CheckWaterMarkLoad(true);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            // Sits outside the try so the busy indicator closes on both success and failure.
            BusyIndicatorUI.CloseBusyIndicator();
        }

        private void SetParentContainerForSearch(string containerType)
        {
            // Create a new Task instance.
            Task t = Task.Run(() =>
            {

                // The parent list is filled on the UI thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,new ThreadStart(delegate
                {
                    // Clearing matters when savedContainers is empty: the list then holds only the
                    // placeholder.
                    containersContainerSearch.Clear();
                    if (savedContainers.Count > 0)
                    {
                        containersContainerSearch = savedContainers.Where(container => container.containerType == containerType).ToList();
                    }
                    // The placeholder at index 0 is what makes SelectedIndex 0 mean "no parent
                    // filter".
                    containersContainerSearch.Insert(0, new Container() { name = Properties.Resources.SELECT_PARENT_CONTAINER });
                    CmbParentContainers.ItemsSource = null;
                    CmbParentContainers.ItemsSource = containersContainerSearch;
                    // Selecting the placeholder raises the combo's SelectionChanged handler and
                    // thus another search.
                    CmbParentContainers.SelectedIndex = 0;
                }));
            });
        }

        private void PolicyCheck()
        {
            // Everything starts hidden. CONFIG shows the add/edit toggle, reload and reset; VIEW
            // shows only reload and reset; any other policy leaves all three hidden.
            TbtnPanelShowHide.Visibility = Visibility.Collapsed;
            BtnReloadContainers.Visibility = Visibility.Collapsed;
            BtnResetContainer.Visibility = Visibility.Collapsed;

            if (UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString())
            {
                TbtnPanelShowHide.Visibility = Visibility.Visible;
                BtnReloadContainers.Visibility = Visibility.Visible;
                BtnResetContainer.Visibility = Visibility.Visible;
            }
            if (UserDetail.GetUserPolicy() == PolicyAction.VIEW.ToString())
            {
                BtnReloadContainers.Visibility = Visibility.Visible;
                BtnResetContainer.Visibility = Visibility.Visible;
            }
        }
        private void Pagination(PagingMode pagingMode)
        {
            // Mode is passed as its int value; the grid, buttons, page box and tempCategories are
            // handed over so the service can set the visible page and enable Prev/Next.
            GridPaginationService.Navigate((int)pagingMode, dataGridContainers, BtnPrev, BtnNext, InputPageIndex, tempCategories, ref pageIndex, ref numberOfRecPerPage);
        }
        public void RefreshDataGridAndDropDowns()
        {
            //datagrid update
            dataGridContainers.ItemsSource = null;
            // Binds the whole saved list with no filters applied, then recomputes paging and
            // reloads the parent combo for type "1".
            dataGridContainers.ItemsSource = savedContainers;
            Pagination(PagingMode.PAGE_COUNT_CHANGE);
            SetParentContainerForSearch(1.ToString());
        }
        #endregion

        #region Toggle Button
        private void TbtnPanelShowHide_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog gets the full saved list and the row being edited, which is null or a
                // fresh Container when opened directly.
                ContainerCreateUpdateView containerCreateUpdateView = new ContainerCreateUpdateView(savedContainers, previousContainer, parentWindow);
                containerCreateUpdateView.Owner = Window.GetWindow(this);
                // Sizes the dialog from this window's content; the cast keeps the returned window
                // typed as the dialog.
                containerCreateUpdateView = (ContainerCreateUpdateView)Utilities.SetWindowSizeProperties(containerCreateUpdateView, (FrameworkElement)Content, 750, 240, false, false);
                containerCreateUpdateView.ShowDialog();
                if (containerCreateUpdateView.DialogResult == true)
                {
                    // On OK the dialog hands back the updated container list through its Tag,
                    // which replaces savedContainers before the refresh.
                    savedContainers = containerCreateUpdateView.Tag as ObservableCollection<Container>;
                    RefreshDataGridAndDropDowns();
                    // Clearing the row on every outcome stops a later direct click on the toggle
                    // from reopening the last edited container.
                    previousContainer = null;
                }
                else
                {
                    previousContainer = null;
                }
            }
            catch (Exception ex)
            {
                previousContainer = null;
                //logging service
                LoggingService.Error(ex);
            }
        }

        #endregion
    }
}
