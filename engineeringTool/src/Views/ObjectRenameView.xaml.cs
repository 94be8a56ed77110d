/*
 * Collects a modified name for an object in the device tree. It shows the object's actual and
 * modified names and labels them according to the main window's device action mode. On
 * confirmation it hands the trimmed new name back through the window's Tag with DialogResult true,
 * leaving the caller to apply it. Here only the node's last-updated timestamp is changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for ObjectRenameView.xaml
    /// </summary>
    public partial class ObjectRenameView : CustomWindow
    {
        #region Variable declaration

        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        ObservableCollection<TreeViewData> deviceMapping;
        private TreeViewData selectedItems;

        #endregion

        #region Class constructor

        public ObjectRenameView(TreeViewData selectedI, EngineeringToolView window)
        {
            InitializeComponent();
            selectedItems = selectedI;
            deviceMapping = window.observableCollectionMelvobexDeviceTree;
            GetObject(window);
        }

        private void GetObject(EngineeringToolView window)
        {
            // Values other than 1 and 2 leave the label text as defined in the XAML.
            if (window.deviceActionOn == 2)
            {
                TbLabel.Text = Properties.Resources.MIVONO_OBJECT_NAME;
            }
            if (window.deviceActionOn == 1)
            {
                TbLabel.Text = Properties.Resources.MELVOBEX_OBJECT_NAME;
            }
            // The node and its objectProperty must be non-null, otherwise the constructor throws.
            InputActualObjectName.Text = selectedItems.objectProperty.objectName;
            InputModifiedObjectName.Text = selectedItems.objectProperty.modifiedOName;
        }

        #endregion
        /// <summary>
        /// BtnYes_Click
        /// This method is used to rename the object name and close the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Validation())
                {
                    // Tag carries the new name back; the caller reads it after ShowDialog returns
                    // true.
                    this.Tag = InputModifiedObjectName.Text.Trim();
                    // The timestamp is set here although the name itself is not applied to the
                    // node in this window.
                    selectedItems.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and DialogResult stays unset, so the dialog remains
                // open.
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
        }

        /// <summary>
        /// BtnCancel_Click
        /// This method is used to close the popup window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
		/// This method is used for input validation
		/// </summary>
		/// <returns></returns> 
		protected bool Validation()
        {
            // A fresh popup is built on each call; with StaysOpen false it closes when the user
            // clicks elsewhere.
            Popup popup = new Popup();
            TextBlock ErrorMSg = new TextBlock();

            // Trimmed first, so a name of only spaces is rejected.
            if (InputModifiedObjectName.Text.Trim().Length <= 0)
            {
                popup.PlacementTarget = InputModifiedObjectName;
                ErrorMSg.Text = ValidationMessage.EnterMelvobexObjectNameValidation;
                ErrorMSg.Background = Brushes.Red;
                popup.Child = ErrorMSg;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }
            return true;
        }
    }
}
