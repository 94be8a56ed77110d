/*
 * Edits the header name, comment and description of one tree node passed in by the caller. The
 * constructor fills the three text boxes from that node. On confirm, the name must contain a
 * non-space character; then the trimmed values are written back onto the node, the node is placed
 * in Tag, and DialogResult is set to true. Cancel closes the window without writing anything.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Services;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for CopyRenameContainerView.xaml
    /// </summary>
    public partial class CopyRenameContainerView : CustomWindow
    {
        /// <summary>
        /// Node under edit; on confirm the new values are written to this object, and the same
        /// object is returned through Tag.
        /// </summary>
        private TreeViewData selected;

        public CopyRenameContainerView(TreeViewData selectedContainer)
        {
            InitializeComponent();
            selected = selectedContainer;
            GetContainers(selected);
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if(Validation())
            {
                try
                {
                    busyIndicator.IsBusy = true;
                    // Trim(' ') strips only spaces, not tabs or line breaks, so "  Pump A  "
                    // becomes "Pump A".
                    selected.headerName = InputContainerName.Text.Trim(' ');
                    selected.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(selected.types, InputContainerName.Text.Trim(' ').ToString());
                    selected.property.comment = InputComment.Text.Trim(' ');
                    selected.property.description = InputDescription.Text.Trim(' ');
                    // The caller reads the edited node from Tag; setting DialogResult to true ends
                    // a ShowDialog call with a true result.
                    this.Tag = selected;
                    this.DialogResult = true;
                    busyIndicator.IsBusy = false;
                }
                catch (Exception ex)
                {
                    busyIndicator.IsBusy = false;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
                    CustomMessageBox.Show(FixStrings.MessageBoxErrorString, ex.Message.ToString(), MessageBoxButton.OK, MessageBoxImage.Stop, this);
                }
            }            
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void GetContainers(TreeViewData cContainer)
        {
            this.busyIndicator.IsBusy = true;
            // Any exception while copying the fields is swallowed, for example when property is
            // null, and the busy indicator is still cleared afterwards.
            try
            {
                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingContainerDetailFromDatabaseString);
                this.InputContainerName.Text = cContainer.headerName;
                this.InputDescription.Text = cContainer.property.description;
                this.InputComment.Text = cContainer.property.comment;
            }
            catch (Exception)
            {

            }
            this.busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// A new popup is built on every call but only shown when the name is blank. StaysOpen is
        /// false, so the red message next to the name box closes on the next click outside it.
        /// </summary>
        protected Boolean Validation()
        {
            Popup popUp = new Popup();
            TextBlock tb = new TextBlock();
            if (InputContainerName.Text.Trim(' ').Length > 0)
            {
                return true;
            }
            else
            {
                popUp.PlacementTarget = InputContainerName;
                tb.Text = ValidationMessage.ContainerNameValidation;
                tb.Background = Brushes.Red;
                popUp.Child = tb;
                popUp.IsOpen = true;
                popUp.StaysOpen = false;
                return false;
            }
        }

        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // The text update is pushed through the application dispatcher, so this can be
                // called off the UI thread; failures are only logged.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }
    }
}
