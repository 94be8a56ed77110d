/*
 * Runs a dialog that edits a template container's name, description and comment. The constructor
 * fills the three inputs from the given tree node. On confirm, a non-blank name is required, and
 * the space-trimmed values are packed into a TemplateContainerRemane placed in the window's Tag.
 * DialogResult is then set true, so the caller reads the new values from Tag after the dialog
 * returns. The dialog itself does not change the tree node.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.Core.Utilities;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace engineeringTool.Views
{   
    public partial class TemplateRenameView : CustomWindow
    {
        public TemplateRenameView(TreeViewData treeViewData)
        {
            InitializeComponent();
            ReadContainers(treeViewData);    
        }

        private void ReadContainers(TreeViewData treeViewData)
        {
            // headerName, description and comment must be non-null, or Trim throws here while the
            // window is being constructed.
            InputCategoryName.Text = treeViewData.headerName.Trim(' ');
            InputDescription.Text = treeViewData.property.description.Trim(' ');
            InputComment.Text = treeViewData.property.comment.Trim(' ');
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                    try
                    {
                        // The busy indicator is cleared only in the catch; on success the dialog
                        // ends through DialogResult instead.
                        busyIndicator.IsBusy = true;
                        TemplateContainerRemane newTemplateContainer = new TemplateContainerRemane();
                        newTemplateContainer.name = InputCategoryName.Text.Trim(' ');
                        newTemplateContainer.description = InputDescription.Text.Trim(' ');
                        newTemplateContainer.comment = InputComment.Text.Trim(' ');
                        // Tag is the only channel for the result; the caller has to cast it back
                        // to TemplateContainerRemane.
                        this.Tag = newTemplateContainer;
                        DialogResult = true;
                    }
                    catch (Exception ex)
                    {
                        busyIndicator.IsBusy = false;
                        EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ex.Message, MessageBoxButton.OK, MessageBoxImage.Error, this);
                    }
            }

        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected bool Validation()
        {
            // A fresh popup and text block are built on each call, whether or not the name is
            // blank.
            Popup newPopup = new Popup();
            TextBlock popupTextBlock = new TextBlock();
            if (InputCategoryName.Text.Trim(' ').Length <= 0)
            {
                newPopup.PlacementTarget = InputCategoryName;
                popupTextBlock.Text = ValidationMessage.ContainerNameValidation;
                popupTextBlock.Background = Brushes.Red;
                newPopup.Child = popupTextBlock;
                // With StaysOpen false, WPF closes the popup when the user clicks outside it, so
                // the red message disappears on the next interaction.
                newPopup.IsOpen = true;
                newPopup.StaysOpen = false;
                return false;
            }
            return true;
        }

        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Dispatcher.Invoke runs the update on the UI thread and waits for it, so callers
                // on other threads can use it; failures are logged, not rethrown.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }
        }
    }
}
