/*
 * Lets the user rename a container and edit its description, starting from the tree item passed in
 * and saving either to the server or to local storage. The constructor keeps the tree item and
 * builds a Container from it as the window's DataContext. The Yes handler checks the name, then
 * looks the container up by the item's id. If a server id exists, it sends an update request and,
 * on success, updates the tree item and ContainerService's copy; otherwise it rewrites the local
 * container record. Both success paths put a WindowResponse with the new name in Tag and set
 * DialogResult to true.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for ContainerRenameView.xaml
    /// </summary>
    public partial class ContainerRenameView : CustomWindow
    {
        #region Fields

        /// <summary>
        /// Holds the name, description and comment copied from the tree item for display; saving
        /// reads the input boxes directly, not this object.
        /// </summary>
        private Container containerObjects;
        /// <summary>
        /// Tree item being renamed: its id drives the lookup, and its header fields are rewritten
        /// on success so the tree shows the new name.
        /// </summary>
        private TreeViewData selectedContainer;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ContainerRenameView(TreeViewData selectedContainerItem, EngineeringToolView windows)
        {
            InitializeComponent();
            selectedContainer = selectedContainerItem;
            GetContainers(selectedContainerItem);
        }

        #endregion

        #region Events

        /// <summary>
        /// Update Container
        /// </summary>
        private async void BtnUpdateContainerYes_Click(object sender, RoutedEventArgs e)
        {
            // A blank name shows a popup and stops here with nothing saved.
            if (Validation())
            {
                // A null result or an empty server id sends the edit to the local-only branch
                // below.
                Models.ContainerModel.Container container = DataDetail.GetContainerByIdorClientId(selectedContainer.id);
                if (container != null && container.id != null && container.id.Length > 0)
                {
                    // The parent id is passed as an empty string when the container has no parent;
                    // Trim(' ') strips only spaces, not tabs or line breaks.
                    Models.ContainerModel.ContainerUpdateRootObject containerJson = DesignJsonClass.UpdateContainerClassObject(container.id,
                     container.parentIdName != null ? container.parentIdName.id : string.Empty, InputCategoryName.Text.Trim(' '), InputDescription.Text.Trim(' '));
                    // Set Busy Indicator 
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicator, busyMessageBox, Properties.Resources.GETTING_A_RESPONSE_FROM_SERVER);
                    // Awaited, so the window stays responsive and execution resumes on the UI
                    // thread with the reply.
                    Models.ContainerModel.ContainerResponseRootObject serverResponse = await ContainerService.GetInstance().UpdateContainerOnServer(containerJson);
                    // Success means the response header's status text equals the name of
                    // NormalStatus.SUCCESS.
                    if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.status == NormalStatus.SUCCESS.ToString())
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        selectedContainer.headerName = InputCategoryName.Text.Trim(' ');
                        // The displayed header is rebuilt from the item's type, converted to an
                        // int, and the new plain name.
                        selectedContainer.modifiedHeaderName = TreeViewDataPropertyService.SetTemplateSubInContainerHeader(Convert.ToInt32(selectedContainer.types), selectedContainer.headerName);
                        // Keeps ContainerService's own record in step with what the server
                        // accepted, including the parent id and name.
                        ContainerService.GetInstance().UpdateContainer(container.id, container.containerClientId, InputCategoryName.Text.Trim(' '), container.parentIdName != null ? container.parentIdName.id : string.Empty,
                           container.parentIdName != null ? container.parentIdName.name : string.Empty, InputDescription.Text.Trim(' '));
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), serverResponse.responseHeader.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        Tag = new WindowResponse { name = selectedContainer.headerName };
                        DialogResult = true;
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                        // A token-change error and any other error that carries a message both
                        // show the server's error text.
                        if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.error != null && serverResponse.responseHeader.error.statusCode == Properties.Resources.TOKEN_CHANGE_STATUS)
                        {
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), serverResponse.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                        else if (serverResponse != null && serverResponse.responseHeader != null && serverResponse.responseHeader.error != null && serverResponse.responseHeader.error.message.Length > 0)
                        {
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), serverResponse.responseHeader.error.message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                        else
                        {
                            // Reached for a null response, a missing header, or an error without a
                            // message.
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.NO_RESPONSE_FROM_SERVER, MessageBoxButton.OK, MessageBoxImage.Information, this);
                        }
                    }
                }
                else
                {
                    // Local-only path: the tree item gets the new name and a fresh last-updated
                    // time, which the server path does not set.
                    selectedContainer.headerName = InputCategoryName.Text.Trim(' ');
                    selectedContainer.modifiedHeaderName = TreeViewDataPropertyService.SetTemplateSubInContainerHeader(Convert.ToInt32(selectedContainer.types), selectedContainer.headerName);
                    selectedContainer.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                    // The stored local record is fetched, edited, and written back under the same
                    // id.
                    Models.ContainerModel.Container previousContainer = DataDetail.GetLocalContainer(selectedContainer.id);
                    previousContainer.name = selectedContainer.headerName;
                    previousContainer.description = InputDescription.Text.Trim(' ');
                    DataDetail.AddUpdateLocalContainer(selectedContainer.id, previousContainer);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicator);
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.CONTAINER_HAS_UPDATED_SUCCESSFULLY, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    Tag = new WindowResponse { name = selectedContainer.headerName };
                    DialogResult = true;
                }

            }
        }

        /// <summary>
        /// Update Container Cancel  
        /// </summary>
        private void BtnUpdateContainerCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get Containers
        /// </summary>
        private void GetContainers(TreeViewData containerClient)
        {
            busyIndicator.IsBusy = true;
            try
            {
                containerObjects = new Container();
                containerObjects.name = containerClient.headerName;
                // If the tree item's property is null, this throws; the catch logs it and
                // DataContext is never assigned.
                containerObjects.description = containerClient.property.description;
                containerObjects.comment = containerClient.property.comment;
                this.DataContext = containerObjects;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Validation
        /// </summary>
        protected bool Validation()
        {
            // A new popup is built on each call; StaysOpen = false lets it close when the user
            // clicks elsewhere.
            Popup newPopup = new Popup();
            TextBlock displayArea = new TextBlock();
            // A name made only of spaces counts as empty.
            if (InputCategoryName.Text.Trim(' ').Length == 0)
            {
                newPopup.PlacementTarget = InputCategoryName;
                displayArea.Text = ValidationMessage.ContainerNameValidation;
                displayArea.Background = Brushes.Red;
                newPopup.Child = displayArea;
                newPopup.IsOpen = true;
                newPopup.StaysOpen = false;
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion

    }
}
