/*
 * Shows the containers whose names clash with the children of a tree node and makes the user
 * rename each one before assigning. The constructor finds the clashes by comparing names with
 * spaces trimmed and case ignored, and fills a grid with one row per clash. On assign, each row's
 * new name is read from the grid cells, checked, and written into the matching Container by
 * containerClientId. The updated list goes into Tag. On cancel, the clashing containers are
 * removed from the list, which is also returned through Tag.
 */
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for ContainerAssignConfirmationView.xaml
    /// </summary>
    public partial class ContainerAssignConfirmationView : CustomWindow
    {
        /// <summary>
        /// The grid is bound to sameContainers before the collection is filled, and it picks up the
        /// added rows through collection change notifications.
        /// </summary>
        public ContainerAssignConfirmationView(List<Container> selectedContainers = null, TreeViewData treeViewData = null)
        {
            InitializeComponent();
            sourceContainers = selectedContainers;
            DgRenameContainer.ItemsSource = sameContainers;
            CheckExistingContainer(selectedContainers, treeViewData);
        }

        private ObservableCollection<SameContainer> sameContainers = new ObservableCollection<SameContainer>();
        /// <summary>
        /// This is the same list the caller passed in; renames and removals change it in place.
        /// </summary>
        private List<Container> sourceContainers;
        /// <summary>
        /// Compares every direct child with every selected container. " Pump" and "pump" match, and
        /// a container that matches two children gets two rows. tabIndex is the 1-based row number.
        /// </summary>
        private void CheckExistingContainer(List<Container> selectedContainers, TreeViewData treeViewData)
        {
            foreach (var item in treeViewData.childNodes)
            {
                foreach (var selectedC in selectedContainers)
                {
                    if (item.modifiedHeaderName.Trim(' ').ToLower() == selectedC.name.Trim(' ').ToLower())
                    {
                        sameContainers.Add(new SameContainer { tabIndex = (sameContainers.Count + 1), currentName = selectedC.name, modifiedName = string.Empty, isEnable = true, containerClientId = selectedC.containerClientId });
                    }

                }
            }
        }
        /// <summary>
        /// Rows that are virtualized have no container yet, so a null row is scrolled into view and
        /// laid out before it is read again. Cell 0 holds the current name and cell 1 holds the new
        /// name. The first empty or unchanged name shows a popup and stops the loop, but rows
        /// handled before it are already renamed in sourceContainers. With no rows, Tag is not set
        /// and the dialog closes with true.
        /// </summary>
        private void AssignContainerPopup_Click(object sender, RoutedEventArgs e)
        {
            bool isEmpty = false;
            for (int i = 0; i < DgRenameContainer.Items.Count; i++)
            {
                DataGridRow row = (DataGridRow)DgRenameContainer.ItemContainerGenerator.ContainerFromIndex(i);
                if (row == null)
                {
                    DgRenameContainer.ScrollIntoView(DgRenameContainer.Items[i]);
                    DgRenameContainer.UpdateLayout();
                    row = (DataGridRow)DgRenameContainer.ItemContainerGenerator.ContainerFromIndex(i);
                }

                var dg = (row).DataContext as SameContainer;
                DataGridCellsPresenter presenter = Utilities.GetVisualChild<DataGridCellsPresenter>(row);

                DataGridCell CurrentNameBox = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(0);
                DataGridCell ModifiedNameBox = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(1);

                if (CurrentNameBox != null && ModifiedNameBox != null)
                {
                    TextBlock currentText = Utilities.GetVisualChild<TextBlock>(CurrentNameBox);
                    WatermarkTextBox watermarkTextBox = Utilities.GetVisualChild<WatermarkTextBox>(ModifiedNameBox);

                    if (watermarkTextBox != null && currentText != null)
                    {
                        if (watermarkTextBox.Text.Trim(' ').Length > 0)
                        {
                            // The new name must differ from the current one after trimming and
                            // ignoring case; "Pump" against " pump " is rejected.
                            if (currentText.Text.Trim(' ').ToLower() == watermarkTextBox.Text.Trim(' ').ToLower())
                            {
                                ValidationService.GetInstance().ShowValidationPopup(watermarkTextBox, ValidationMessage.ModifiedContainerNameValidation);
                                isEmpty = true;
                                break;
                            }
                            else
                            {
                                this.Tag = ModifiedContainerFunction(dg, watermarkTextBox.Text.Trim(' '));
                            }
                        }
                        else
                        {
                            ValidationService.GetInstance().ShowValidationPopup(watermarkTextBox, ValidationMessage.ContainerModifyValidation);
                            isEmpty = true;
                            break;
                        }
                    }
                }

            }
            if (isEmpty == false)
            {                
                DialogResult = true;               
            }            
        }

        /// <summary>
        /// After a Yes, the clashing containers are dropped from the list before the dialog closes
        /// with DialogResult false.
        /// </summary>
        private void AssignContainerClosePopup_click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.AreYouSureYouDoNoAddContainerString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);

            if (result == MessageBoxResult.Yes)
            {
                this.Tag = RemovedModifiedContainerFunction(sameContainers);
                DialogResult = false;
                Close();
            }

        }

        /// <summary>
        /// Renames every container that has the row's containerClientId and returns the same list.
        /// </summary>
        private List<Container> ModifiedContainerFunction(SameContainer modifiedC, string modifiedName)
        {
            foreach (var scannedC in sourceContainers)
            {
                if (scannedC.containerClientId == modifiedC.containerClientId)
                {
                    scannedC.name = modifiedName.Trim(' ');
                }
            }

            return sourceContainers;
        }

        /// <summary>
        /// Iterates over a ToList snapshot, because removing from a List while iterating it
        /// directly throws. Each clashing container first gets its name reset to currentName and is
        /// then removed.
        /// </summary>
        private List<Container> RemovedModifiedContainerFunction(ObservableCollection<SameContainer> modifiedC)
        {
            foreach (var selectedC in sourceContainers.ToList())
            {
                foreach (var item in modifiedC)
                {
                    if (selectedC.containerClientId == item.containerClientId)
                    {
                        selectedC.name = item.currentName;
                        sourceContainers.Remove(selectedC);
                    }
                }
            }
            return sourceContainers;
        }
    }
}
