/*
 * Dialog that creates a new container or edits an existing one. Each change goes to the server
 * first, and only on a success status is it written to the local database and to the caller's
 * shared container collection. The constructor fills the parent combo; when it is handed a
 * container with a server id, it switches to edit mode by fetching that container's detail, fixing
 * its type radio and preselecting its parent. The save and update handlers share one pattern:
 * validate, block re-entry with mouseCount, build a request object, call the server, then report
 * through message boxes and set DialogResult. The parent combo list is rebuilt from
 * savedContainers, filtered by type and pruned of the edited container's descendants.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;
using ContainerSaveRootObject = engineeringTool.Models.ContainerModel.ContainerSaveRootObject;
using ContainerResponseRootObject = engineeringTool.Models.ContainerModel.ContainerResponseRootObject;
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
using Sites = engineeringTool.Models.Sites;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for ContainerCreateUpdateView.xaml
    /// </summary>
    public partial class ContainerCreateUpdateView : CommonControls.CustomWindow
    {

        /// <summary>
        /// Owning window, used to rename the container in its two device trees and to raise its
        /// logout menu item when the server reports a token change.
        /// </summary>
        private EngineeringToolView parentWindow;
        /// <summary>
        /// The caller's own collection, not a copy: additions and in-place edits made here are seen
        /// by the caller, which also gets it back through Tag.
        /// </summary>
        ObservableCollection<Container> savedContainers = new ObservableCollection<Container>();
        /// <summary>
        /// Items source for cmbContainers. Index 0 is always a placeholder Container with no id, so
        /// a SelectedIndex of 0 means no parent is chosen.
        /// </summary>
        List<Container> containersContainerSelect = new List<Container>();
        ContainerService containerService = ContainerService.GetInstance();
        /// <summary>
        /// Site list taken from the server detail in edit mode and passed into the update request;
        /// it stays null in create mode.
        /// </summary>
        List<Sites> sites = null;
        /// <summary>
        /// Container being edited. Null means create mode, because ResetPanel and a failed detail
        /// load both set it to null.
        /// </summary>
        Container previousContainer = new Container();
        /// <summary>
        /// Busy guard for the async click handlers: non-zero while a save or update is in flight,
        /// so a second click during the await is ignored.
        /// </summary>
        private int mouseCount = 0;
        /// <summary>
        /// Edit mode is entered only when modifiedContainer has a non-empty server id; otherwise
        /// the dialog stays in create mode.
        /// </summary>
        public ContainerCreateUpdateView(ObservableCollection<Container> containers, Container modifiedContainer, EngineeringToolView window)
        {
            InitializeComponent();
            savedContainers = containers;
            previousContainer = modifiedContainer;
            // This is queued through Task.Run and the dispatcher, so the category list it builds
            // lands on the UI thread only after the constructor's synchronous work.
            SetParentContainerForSelect(((int)InputContainerType.CATEGORY).ToString());
            parentWindow = window;
            if (modifiedContainer != null && modifiedContainer.id != null && modifiedContainer.id.Length > 0)
            {
                BindModifyContainer();
            }
        }

        /// <summary>
        /// Runs only in edit mode, where BindModifyContainer has made this button visible.
        /// </summary>
        private async void BtnUpdateContainerPanel_Click(object sender, RoutedEventArgs e)
        {
            // Moves keyboard focus onto the button so the text inputs lose focus before they are
            // validated and read.
            BtnUpdateContainerPanel.Focus();
            if (Validation())
            {
                // async void handlers can be re-entered while awaiting the server; this check
                // drops clicks until mouseCount is reset below or on the token-change path.
                if (mouseCount == 0)
                {
                    mouseCount++;
                    DisableCloseButton();
                    try
                    {
                        Container parentContainer = cmbContainers.SelectedItem as Container;
                        int containerTypeId = ContainerTypeId();
                        // Gives an empty string when the placeholder is selected; otherwise it
                        // gives the parent's server id, or its client id if the parent has no
                        // server id yet.
                        string parentId = ParentContainers(parentContainer);
                        // The parent name is taken only when a real parent id was resolved. For
                        // example, a parentId of "" gives an empty name even though SelectedItem
                        // is the placeholder.
                        string parentName = parentId != null ? parentId.Length > 0 ? parentContainer.name : string.Empty : string.Empty;
                        Models.ContainerModel.UpdateContainerRootObject containerUpdateRootObject = Entities.DesignJsonClass
                            .UpdateContainerClass(previousContainer.id, UserDetail.GetCompanyId(), sites, parentId, InputContainerName.Text.Trim(' '), InputContainerDescription.Text.Trim(' '), string.Empty,
                            previousContainer.containerClientId, previousContainer.templateId, previousContainer.templateClientId, containerTypeId.ToString());
                        // An update needs both connectivity and a server id for the container;
                        // otherwise nothing is sent and the offline message is shown.
                        if (Utilities.CheckInternetConnectivity() && previousContainer.id != null && previousContainer.id.Length > 0)
                        {
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_A_RESPONSE_FROM_SERVER);
                            ContainerResponseRootObject serverResponse = await containerService.UpdateContainerOnServer(containerUpdateRootObject);
                            // Only a status equal to the SUCCESS enum name counts as success. A
                            // null response or header falls through to the error branch.
                            if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.SAVING_CONTAINER_IN_DATABASE);
                                // The local database, the in-memory collection and the tree
                                // mappings are changed only after the server accepted the update.
                                int result = containerService.UpdateContainer(previousContainer.id, previousContainer.containerClientId, InputContainerName.Text.Trim(' '), parentId, parentName, InputContainerDescription.Text.Trim(' '));
                                UpdateInsertDetailOfContainer(previousContainer.id, previousContainer.containerClientId, InputContainerName.Text.Trim(' '),
                                    parentId, parentName, InputContainerDescription.Text.Trim(' '));
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                Controls.CustomMessageBox.Show(FixStrings.TraceInformationString, serverResponse.responseHeader.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                // Renames the container wherever its client id appears in the
                                // parent window's two device tree collections.
                                TreeViewDataPropertyService.UpdateContainerNameInMapping(previousContainer.containerClientId, InputContainerName.Text.Trim(' '), parentWindow.observableCollectionMivonoDeviceTree, 0);
                                TreeViewDataPropertyService.UpdateContainerNameInMapping(previousContainer.containerClientId, InputContainerName.Text.Trim(' '), parentWindow.observableCollectionMelvobexDeviceTree, 0);
                                ResetPanel();
                                Tag = savedContainers;
                                // Setting DialogResult closes a window opened with ShowDialog and
                                // hands true to its caller.
                                DialogResult = true;
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                // A status code equal to the token-change resource ends the dialog
                                // flow by logging out through the parent window. DialogResult is
                                // not set here, so the dialog is not closed by this branch.
                                if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.error != null && serverResponse.responseHeader.error.statusCode == Properties.Resources.TOKEN_CHANGE_STATUS)
                                {
                                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), serverResponse.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    EnableCloseButton();
                                    mouseCount = 0;
                                    // Raises the logout menu item's Click event as if the user had
                                    // clicked it; nothing happens if parentWindow is null.
                                    parentWindow?.MuiLogout.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
                                    return;
                                }
                                else if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.error != null && serverResponse.responseHeader.error.message.Length > 0)
                                {
                                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), serverResponse.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                else
                                {
                                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), Properties.Resources.NO_RESPONSE_FROM_SERVER, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                // Other server failures still close the dialog with DialogResult
                                // true after the message, leaving local data unchanged.
                                ResetPanel();
                                Tag = savedContainers;
                                DialogResult = true;
                            }
                        }
                        else
                        {
                            // The dialog stays open here. ResetPanel clears previousContainer,
                            // though, so the panel is back in create mode.
                            Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), Properties.Resources.CONTAINER_FAILED_SAVE_DUE_TO_INTERNET, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            ResetPanel();
                        }
                    }
                    catch (Exception ex)
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }
                    // Reached after success, the error branches, the offline branch and any caught
                    // exception, so the close button and the click guard are always restored
                    // unless the token path already returned.
                    EnableCloseButton();
                    mouseCount = 0;
                }
            }
        }

        /// <summary>
        /// Create path. It mirrors the update handler but generates a fresh client id and inserts
        /// rather than updates.
        /// </summary>
        private async void BtnSaveContainerPanel_click(object sender, RoutedEventArgs e)
        {
            BtnSaveContainerPanel.Focus();
            if (Validation())
            {
                if (mouseCount == 0)
                {
                    mouseCount++;
                    DisableCloseButton();
                    try
                    {
                        Container parentContainer = cmbContainers.SelectedItem as Container;
                        int containerTypeId = ContainerTypeId();
                        string parentId = ParentContainers(parentContainer);
                        string parentName = parentId != null ? parentId.Length > 0 ? parentContainer.name : string.Empty : string.Empty;
                        // New client id built from the container prefix; it is the key
                        // UpdateInsertDetailOfContainer later uses to find or add the container.
                        string clientId = GetCustomClientId();
                        // Company, site and user ids come from the logged-in user. The three empty
                        // strings are fields this dialog does not fill.
                        ContainerSaveRootObject containerSaveObject = Entities.DesignJsonClass.SaveContainerClassObject(UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId(),
                            parentId, InputContainerName.Text.Trim(' '), InputContainerDescription.Text.Trim(' '),
                            string.Empty, clientId, string.Empty, string.Empty, containerTypeId.ToString());

                        if (Utilities.CheckInternetConnectivity())
                        {
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_A_RESPONSE_FROM_SERVER);
                            ContainerResponseRootObject serverResponse = await containerService.SaveContainerOnServer(containerSaveObject);
                            if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.SAVING_CONTAINER_IN_DATABASE);
                                // Stores the server-assigned id together with the client id, so
                                // later updates can address the container by either.
                                int result = containerService.InsertContainer(serverResponse.id, containerSaveObject.containerClientId, containerSaveObject.name, containerSaveObject.parentContainerId, parentName, containerSaveObject.description, containerSaveObject.containerType);
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                Controls.CustomMessageBox.Show(FixStrings.TraceInformationString, serverResponse.responseHeader.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                // Adds the new container to savedContainers, or updates it if one
                                // with the same client id is already there, and then rebuilds the
                                // parent combo.
                                UpdateInsertDetailOfContainer(serverResponse.id, containerSaveObject.containerClientId, containerSaveObject.name, containerSaveObject.parentContainerId, parentName, containerSaveObject.description, containerSaveObject.containerType);
                                ResetPanel();
                                Tag = savedContainers;
                                DialogResult = true;
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                                if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.error != null && serverResponse.responseHeader.error.statusCode == Properties.Resources.TOKEN_CHANGE_STATUS)
                                {
                                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), serverResponse.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    EnableCloseButton();
                                    mouseCount = 0;
                                    parentWindow?.MuiLogout.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
                                    return;
                                }
                                else if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.error != null && serverResponse.responseHeader.error.message.Length > 0)
                                {
                                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), serverResponse.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                else
                                {
                                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), Properties.Resources.NO_RESPONSE_FROM_SERVER, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                }
                                ResetPanel();
                                Tag = savedContainers;
                                DialogResult = true;
                            }
                        }
                        else
                        {
                            // Nothing is saved locally when offline; the user is told and the
                            // panel is cleared.
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                            Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), Properties.Resources.CONTAINER_FAILED_SAVE_DUE_TO_INTERNET, MessageBoxButton.OK, MessageBoxImage.Information, this);
                            ResetPanel();
                        }
                    }
                    catch (Exception ex)
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }
                    EnableCloseButton();
                    mouseCount = 0;
                }
            }
        }
        /// <summary>
        /// async void, so the constructor returns before the server detail arrives; exceptions are
        /// caught here because they cannot reach the caller.
        /// </summary>
        private async void BindModifyContainer()
        {
            try
            {
                cmbContainers.IsEnabled = true;
                InputContainerName.Text = previousContainer.name;
                InputContainerDescription.Text = previousContainer.description;
                // Fills the combo with category containers minus the edited container's
                // descendants, so the parent lookup below searches that pruned list.
                CheckAfterModifiedContainer();
                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_CONTAINER_DETAIL);
                // The detail call both confirms the container exists on the server and supplies
                // the site list the update request needs.
                ContainerDetailRootObject containerDetail = await containerService.GetContainerDetailByContainerId(previousContainer.id);
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                // The detail is accepted only if it holds a container with a non-empty id.
                // Anything else clears previousContainer and leaves the dialog in create mode.
                if (containerDetail != null && containerDetail.containers != null && containerDetail.containers.id.Length > 0)
                {
                    // Kept for the update request built in BtnUpdateContainerPanel_Click.
                    sites = containerDetail.site;
                    if (previousContainer.containerType.ToString() == ((int)InputContainerType.CATEGORY).ToString())
                    {
                        SetContainerType((int)InputContainerType.CATEGORY);
                    }
                    if (previousContainer.containerType.ToString() == ((int)InputContainerType.TEMPLATE).ToString())
                    {
                        SetContainerType((int)InputContainerType.TEMPLATE);
                        // A template's parent cannot be changed, so the combo is disabled for that
                        // type only.
                        cmbContainers.IsEnabled = false;
                    }
                    if (previousContainer.containerType.ToString() == ((int)InputContainerType.GROUP).ToString())
                    {
                        SetContainerType((int)InputContainerType.GROUP);
                    }
                    // The stored parent reference may hold either a server id or a client id, so
                    // both are matched against the combo items.
                    if (previousContainer != null && previousContainer.parentIdName != null && previousContainer.parentIdName.id != null)
                    {
                        Container container = containersContainerSelect.Where(conObj => conObj.id == previousContainer.parentIdName.id || conObj.containerClientId == previousContainer.parentIdName.id).FirstOrDefault();
                        if (container != null)
                        {
                            cmbContainers.SelectedValue = container;
                            // Normalises the stored parent reference to the server id when the
                            // parent has one. For example, a parent stored as client id "C7" with
                            // server id "42" becomes "42".
                            previousContainer.parentIdName.id = container.id.Length > 0 ? container.id : container.containerClientId;
                        }
                    }
                    BtnSaveContainerPanel.Visibility = Visibility.Hidden;
                    BtnUpdateContainerPanel.Visibility = Visibility.Visible;
                    this.Title = FixStrings.UpdateContainerString;
                }
                else
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                    // Clearing previousContainer makes a later reset or type change treat the
                    // dialog as create mode.
                    previousContainer = null;
                    Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), Properties.Resources.FAILED_TO_GET_CONTAINER_DETAIL_FROM_SERVER, MessageBoxButton.OK, MessageBoxImage.Information, this);

                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                Controls.CustomMessageBox.Show(Controls.MessageBoxType.Information.ToString(), ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                LoggingService.Error(ex);
            }
        }

        private void BtnClosePanel_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ResetPanel nulls previousContainer first, so CheckAfterModifiedContainer prunes nothing
        /// and the combo lists every category container.
        /// </summary>
        private void BtnResetPanel_click(object sender, RoutedEventArgs e)
        {
            ResetPanel();
            CheckAfterModifiedContainer();
        }
        public string GetCustomClientId()
        {
            // Utilities.GetClientId builds the id from the container prefix.
            string ClientId = Utilities.GetClientId(FixStrings.ContainerPrefixString);
            return ClientId;
        }
        /// <summary>
        /// The radios are checked in the order Category, Group, Template; if none is checked the
        /// result falls back to Category.
        /// </summary>
        public int ContainerTypeId()
        {
            if (LblCategory.IsChecked == true)
            {
                return (int)InputContainerType.CATEGORY;
            }
            else if (LblGroup.IsChecked == true)
            {
                return (int)InputContainerType.GROUP;
            }
            else if (LblTemplate.IsChecked == true)
            {
                return (int)InputContainerType.TEMPLATE;
            }
            return (int)InputContainerType.CATEGORY;
        }

        /// <summary>
        /// The container argument is used only when something past the placeholder is selected, so
        /// it must be the combo's selected item.
        /// </summary>
        public string ParentContainers(Container container)
        {
            if (cmbContainers.SelectedIndex > 0)
            {
                return container.id.Length > 0 ? container.id : container.containerClientId;
            }
            return string.Empty;
        }
        /// <summary>
        /// Rebuilds the parent list as placeholder plus every category container, then removes the
        /// edited container's descendants and rebinds.
        /// </summary>
        public void CheckAfterModifiedContainer()
        {
            try
            {
                cmbContainers.ItemsSource = null;
                containersContainerSelect.Clear();
                containersContainerSelect.Add(new Container() { name = Properties.Resources.SELECT_PARENT_CONTAINER });
                foreach (Container container in savedContainers)
                {
                    // int.Parse throws on a non-numeric containerType; the catch below only logs
                    // it, leaving the list partly filled.
                    if (int.Parse(container.containerType) == (int)InputContainerType.CATEGORY)
                    {
                        containersContainerSelect.Add(container);
                    }
                }
                cmbContainers.ItemsSource = null;
                cmbContainers.ItemsSource = containersContainerSelect;
                cmbContainers.SelectedIndex = 0;
                // With no edited container both ids are empty, and since only non-empty parent ids
                // are compared, nothing is removed.
                CheckParentChildContainer(previousContainer != null ? previousContainer.containerClientId : string.Empty, previousContainer != null ? previousContainer.id : string.Empty);
                if (cmbContainers != null)
                {
                    // A List raises no change notifications, so the source is reset to make the
                    // combo show the pruned list.
                    cmbContainers.ItemsSource = null;
                    cmbContainers.ItemsSource = containersContainerSelect;
                    cmbContainers.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }
        }
        /// <summary>
        /// Returns the form to create mode: empty inputs, placeholder parent, Save visible, Update
        /// hidden, Category checked with Template hidden, and no edited container.
        /// </summary>
        public void ResetPanel()
        {
            InputContainerName.Text = string.Empty;
            InputContainerDescription.Text = string.Empty;
            cmbContainers.SelectedIndex = 0;
            cmbContainers.IsEnabled = true;
            BtnSaveContainerPanel.Content = FixStrings.SaveContainerString;
            BtnUpdateContainerPanel.Visibility = Visibility.Hidden;
            BtnSaveContainerPanel.Visibility = Visibility.Visible;
            LblCategory.IsEnabled = true;
            LblGroup.IsEnabled = true;
            LblTemplate.IsEnabled = true;
            LblCategory.IsChecked = true;
            LblGroup.IsChecked = false;
            LblTemplate.IsChecked = false;
            LblTemplate.Visibility = Visibility.Hidden;
            LblTemplate.IsChecked = false;
            previousContainer = null;
        }
        /// <summary>
        /// Only the name is required. It is trimmed of space characters only, so a name made of
        /// tabs passes.
        /// </summary>
        protected bool Validation()
        {
            // The popup call's return value becomes the result, so ValidationService decides
            // whether the save or update proceeds.
            if (InputContainerName.Text.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputContainerName, Properties.Resources.PLEASE_ADD_CONTAINER_NAME);
            }
            return true;
        }

        /// <summary>
        /// Disables the window's close button while a request runs. The button is looked up by name
        /// in the window's control template, so nothing happens if the template has no such part.
        /// </summary>
        private void DisableCloseButton()
        {
            try
            {
                // Dispatcher.Invoke runs the change on the UI thread whichever thread calls this
                // method.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, ((ThreadStart)(() =>
                {
                    Button closeButton = this.GetTemplateChild(FixStrings.WindowCloseString) as Button;
                    if (closeButton != null)
                    {
                        closeButton.IsEnabled = false;
                        closeButton.ToolTip = FixStrings.PleaseWaitString;
                    }
                })));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        private void EnableCloseButton()
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, ((ThreadStart)(() =>
                {
                    Button closeButton = this.GetTemplateChild(FixStrings.WindowCloseString) as Button;
                    if (closeButton != null)
                    {
                        closeButton.IsEnabled = true;
                        closeButton.ToolTip = FixStrings.CloseTooltipString;
                    }
                })));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Shows the edited container's type as fixed: all three radios end up disabled and exactly
        /// one of them is checked; the template radio is shown only for a template.
        /// </summary>
        private void SetContainerType(int type)
        {
            LblTemplate.Visibility = Visibility.Hidden;
            LblTemplate.IsChecked = false;
            LblCategory.IsChecked = false;
            LblTemplate.IsChecked = false;
            LblGroup.IsChecked = false;
            LblCategory.IsEnabled = false;
            LblTemplate.IsEnabled = false;
            LblGroup.IsEnabled = false;
            if (type == (int)InputContainerType.CATEGORY)
            {
                LblGroup.IsEnabled = false;
                LblTemplate.IsEnabled = false;
                LblCategory.IsChecked = true;
            }
            if (type == (int)InputContainerType.TEMPLATE)
            {
                LblCategory.IsEnabled = false;
                LblGroup.IsEnabled = false;
                LblTemplate.IsChecked = true;
                LblTemplate.Visibility = Visibility.Visible;
            }
            if (type == (int)InputContainerType.GROUP)
            {
                LblCategory.IsEnabled = false;
                LblTemplate.IsEnabled = false;
                LblGroup.IsChecked = true;
            }
        }

        /// <summary>
        /// Finds the container by client id in the shared collection and updates it in place, or
        /// adds a new model if none matches; either way the parent combo is rebuilt afterwards.
        /// </summary>
        public void UpdateInsertDetailOfContainer(string containerId, string containerClientId, string name, string parentClientId, string parentContainerName, string description, string containerTypeId = "")
        {
            if (savedContainers != null)
            {
                // The client id is the match key because a container may not have a server id yet.
                Container savedContainer = savedContainers.Where(conObj => conObj.containerClientId == containerClientId).FirstOrDefault();
                if (savedContainer != null)
                {
                    savedContainer.id = containerId;
                    savedContainer.name = name;
                    savedContainer.containerClientId = containerClientId;
                    savedContainer.parentIdName = new ParentIdName() { id = parentClientId, name = parentContainerName };
                    savedContainer.description = description;
                    savedContainer.isOnlineCreated = true;
                    // Visible only when the user's policy equals the CONFIG action name; for every
                    // other policy it is false.
                    savedContainer.isVisible = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString() ? true : false;
                    SetParentContainerForSelect(((int)InputContainerType.CATEGORY).ToString());
                }
                else
                {
                    // containerTypeId is used only on this add path; updates in place keep the
                    // existing type.
                    savedContainers.Add(containerService.GetContainerModel(containerId, name, containerClientId, containerTypeId, parentClientId, parentContainerName, description));
                    SetParentContainerForSelect(((int)InputContainerType.CATEGORY).ToString());
                }
            }
        }

        /// <summary>
        /// Replaces the combo source with a placeholder plus containers whose type string equals
        /// containerType, without pruning descendants.
        /// </summary>
        private void SetParentContainerForSelect(string containerType)
        {
            // Runs on the thread pool, which immediately marshals back to the UI thread, so the
            // work happens later than the caller's current synchronous code.
            Task.Run((() =>
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, ((ThreadStart)(() =>
                {
                    // Clears the list object currently bound before the field is pointed at a new
                    // filtered list.
                    containersContainerSelect.Clear();
                    if (savedContainers.Count > 0)
                    {
                        containersContainerSelect = savedContainers.Where(container => container.containerType == containerType).ToList();
                    }
                    // The placeholder is inserted even when savedContainers is empty, so index 0
                    // always exists for SelectedIndex.
                    containersContainerSelect.Insert(0, new Container() { name = Properties.Resources.SELECT_PARENT_CONTAINER });
                    cmbContainers.ItemsSource = null;
                    cmbContainers.ItemsSource = containersContainerSelect;
                    cmbContainers.SelectedIndex = 0;
                })));
            }));
        }

        /// <summary>
        /// Recursively removes from the parent list every container whose parent is the given
        /// container, then that container's own children, and so on down.
        /// </summary>
        private void CheckParentChildContainer(string containerClientId, string containerId)
        {
            // Iterates over a copy because removing from the list while enumerating it would
            // throw.
            foreach (Container container in containersContainerSelect.ToList())
            {
                string containerIdName = container.parentIdName != null ? container.parentIdName.id != null ?
                    container.parentIdName.id.Trim(' ').Length > 0 ? container.parentIdName.id : string.Empty : string.Empty : string.Empty;
                // A container's parent reference may be a server id or a client id, so both are
                // compared. Example: editing A (id "10", client id "cA") removes B whose parent is
                // "10", then the recursion on B removes C whose parent is "cB".
                if (containerIdName.Length > 0 && (containerIdName == (containerId != null ? containerId : string.Empty) || containerIdName == containerClientId))
                {
                    containersContainerSelect.Remove(container);
                    // Passes the child's own ids, with a null server id turned into an empty
                    // string, so grandchildren linked by either id are found.
                    CheckParentChildContainer(container.containerClientId, container.id != null ? container.id : string.Empty);
                }
            }
        }

        /// <summary>
        /// Shows the details of the DataGrid row that contains the expander; the collapsed handler
        /// below hides them.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            var dgrow = ValidationService.GetInstance().FindVisualParent<DataGridRow>(sender as Expander);
            dgrow.DetailsVisibility = Visibility.Visible;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            var dgrow = ValidationService.GetInstance().FindVisualParent<DataGridRow>(sender as Expander);
            dgrow.DetailsVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Rebuilds the parent list for the chosen type: Category and Group list containers of the
        /// same type, while any other radio leaves only the placeholder.
        /// </summary>
        private void ContainerType_checked(object sender, RoutedEventArgs e)
        {
            try
            {
                containersContainerSelect.Clear();
                containersContainerSelect.Add(new Container() { name = Properties.Resources.SELECT_PARENT_CONTAINER });
                RadioButton radioButton = sender as RadioButton;
                if (radioButton != null)
                {
                    // The radio's Content text must equal the enum member name exactly for this
                    // branch to run.
                    if (radioButton.Content != null && radioButton.Content.ToString() == InputContainerType.CATEGORY.ToString())
                    {
                        foreach (Container container in savedContainers)
                        {
                            if (int.Parse(container.containerType) == (int)InputContainerType.CATEGORY)
                            {
                                if (previousContainer != null)
                                {
                                    // The edited container itself is left out by client id; its
                                    // descendants are pruned after the loop.
                                    if (previousContainer != null && container.containerClientId != previousContainer.containerClientId)
                                    {
                                        containersContainerSelect.Add(container);
                                    }
                                }
                                else
                                {
                                    containersContainerSelect.Add(container);
                                }
                            }
                        }
                    }
                    if (radioButton.Content != null && radioButton.Content.ToString() == InputContainerType.GROUP.ToString())
                    {
                        foreach (Container container in savedContainers)
                        {
                            if (int.Parse(container.containerType) == (int)InputContainerType.GROUP)
                            {
                                if (previousContainer != null)
                                {
                                    if (previousContainer != null && container.containerClientId != previousContainer.containerClientId)
                                    {
                                        containersContainerSelect.Add(container);
                                    }
                                }
                                else
                                {
                                    containersContainerSelect.Add(container);
                                }
                            }
                        }
                    }
                    // Runs for either type, so descendants of the edited container are never
                    // offered as a parent.
                    CheckParentChildContainer(previousContainer != null ? previousContainer.containerClientId : string.Empty, previousContainer != null ? previousContainer.id : string.Empty);
                    if (cmbContainers != null)
                    {
                        cmbContainers.ItemsSource = null;
                        cmbContainers.ItemsSource = containersContainerSelect;
                        cmbContainers.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills a row's detail grid with copies of that row's aggregation entries, mapped field by
        /// field into Entities.Aggregations.
        /// </summary>
        private void DgAggregationGroup_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            DataGrid dgSnapshots = sender as DataGrid;
            DataGridCellInfo selectedCell = dgSnapshots.CurrentCell;
            // Uses the grid's current item, not the row whose details changed, as the source of
            // the aggregations.
            ContainerAggregation selectedItem = dgSnapshots.CurrentItem as ContainerAggregation;
            if (selectedItem == null)
                return;
            List<Entities.Aggregations> aggregations = new List<Entities.Aggregations>();
            // The row details element must itself be a DataGrid for the binding below to work.
            DataGrid subDataGrid = e.DetailsElement as DataGrid;
            if (selectedItem.aggregations != null)
            {
                foreach (var aggregationData in selectedItem.aggregations)
                {
                    aggregations.Add(new Entities.Aggregations
                    {
                        aggregationOperator = aggregationData.aggregationOperator,
                        aggregationType = aggregationData.aggregationType,
                        delayTime = aggregationData.delayTime,
                        delayTimeSeconds = aggregationData.delayTimeSeconds,
                        matchValueWith = aggregationData.matchValueWith,
                        minusPercentage = aggregationData.minusPercentage,
                        plusPercentage = aggregationData.plusPercentage,
                        sequenceNumber = aggregationData.sequenceNumber
                    });
                }
            }
            subDataGrid.ItemsSource = aggregations;
        }

        /// <summary>
        /// Labels each aggregation by position and binds the list to the aggregation grid on the UI
        /// thread; a null response leaves the grid as it was.
        /// </summary>
        private void SetContainerAggregations(ContainerAggregationRootObject serverResponseAggregation)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, ((ThreadStart)(() =>
            {
                int i = 0;
                if (serverResponseAggregation != null && serverResponseAggregation.aggregations != null)
                {
                    foreach (ContainerAggregation containerAggregation in serverResponseAggregation.aggregations)
                    {
                        // Post-increment, so the first aggregation is named "Aggregation 0", the
                        // second "Aggregation 1", and so on.
                        containerAggregation.name = "Aggregation " + i++;

                    }
                    DgAggregationGroup.ItemsSource = serverResponseAggregation.aggregations;
                }
            })));
        }
    }
}
