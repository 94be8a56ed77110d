/*
 * Runs a dialog that creates a template container under the tree node passed to the constructor.
 * On confirm, a non-blank name is required; a TreeViewData is then built with a generated
 * container id and registered through ContainerService. The parent id and header sent to the
 * service are empty when the selected node is a device. The new node is then appended to the
 * selected node's children, and DialogResult is set true. A click counter lets only one attempt
 * run, and any exception is logged and shown in a message box.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace engineeringTool.Views
{   
    public partial class CreateTemplateView : CustomWindow
    {
        /// <summary>
        /// Node the template is created under; it supplies the melvobex id for the new property set
        /// and becomes the new node's parent.
        /// </summary>
        private TreeViewData selectedDeviceOrContainerItem;
        /// <summary>
        /// Mouse count to avaoid double entry
        /// </summary>
        int mouseCount = 0;
        public CreateTemplateView(TreeViewData selectedItem, EngineeringToolView window)
        {
            InitializeComponent();
            selectedDeviceOrContainerItem = selectedItem;
            // Starting at zero lets the first click that passes validation through.
            mouseCount = 0;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                // The counter is raised before any work and only Cancel sets it back, so a second
                // click, even after a failed attempt, does nothing.
                if(mouseCount==0)
                {
                    mouseCount++;
                    try
                    {
                        //Add Container Node In tree Container
                        String containerID = Utilities.GetClientId(FixStrings.ContainerPrefixString, 0);
                        // Trim(' ') strips only spaces; types holds the TEMPLATE enum value as a
                        // number string, not its name.
                        TreeViewData newItem = new TreeViewData()
                        {
                            id = containerID,
                            headerName = InputContainerName.Text.Trim(' '),
                            modifiedHeaderName = TreeViewDataPropertyService.SetTemplateSubInContainerHeader((int)ContainerType.TEMPLATE, InputContainerName.Text.Trim(' ')),
                            types = ((int)ContainerType.TEMPLATE).ToString(),
                            property = TreeViewDataPropertyService.SetCommonPropertyOfCreatedNewTemplate(containerID, selectedDeviceOrContainerItem.property.melvobexId, Utilities.ContainerTypeId(((int)ContainerType.TEMPLATE).ToString()), InputDescription.Text.Trim(' ')),
                            isSelected = FixStrings.RedColorString,
                            parentNode = selectedDeviceOrContainerItem
                        };

                        // Compared against the enum name: a device parent gets empty parent id and
                        // header, and any other parent passes its own id and header.
                        if (selectedDeviceOrContainerItem.types == CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                        {
                            ContainerService.GetInstance().CreateContainerForLocal(newItem, "", "");
                        }
                        else
                        {
                            ContainerService.GetInstance().CreateContainerForLocal(newItem, selectedDeviceOrContainerItem.id, selectedDeviceOrContainerItem.headerName);

                        }
                        // The in-memory tree changes only after the service call returns without
                        // throwing, so a failed call leaves the children unchanged.
                        selectedDeviceOrContainerItem.childNodes.Add(newItem);
                        DialogResult = true;
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error(ex, false);                        
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    }
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            mouseCount = 0;
        }

        protected bool Validation()
        {
            // Only spaces are trimmed, so a name made only of tabs counts as non-blank; for a
            // blank name, whatever ShowValidationPopup returns is passed back as the result.
            if (InputContainerName.Text.Trim(' ').Length <= 0)
            {
                return ValidationService.GetInstance().ShowValidationPopup(InputContainerName, ValidationMessage.EnterAddTemplateNameValidation);
            }
             return true;
        }
    }
}
