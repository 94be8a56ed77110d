/*
 * Collects a title and description for saving a mapping and shows the logged-in site and company
 * taken from the main window. Once both fields are filled, it asks whether to synchronise. Yes
 * returns a SynchronisationOptions with isSynchronised true. No asks for confirmation and, if
 * confirmed, returns one with isSynchronised false. The options travel back in Tag with
 * DialogResult true, and any other answer leaves the dialog open with its fields intact.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for SaveMappingView.xaml
    /// </summary>
    public partial class SaveMappingView : CustomWindow
    {
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        /// <summary>
        /// All text parameters default to empty, so an omitted title or description starts the
        /// inputs blank.
        /// </summary>
        public SaveMappingView(EngineeringToolView windows,string caption = "", string message = "", string title = "",string description = "")
        {
            InitializeComponent();
            this.Title = caption;
            LabelTitle.Text = message.ToString();
            // loginDetails and its site and company names must be non-null, otherwise ToString
            // throws here.
            LabelSiteName.Text = windows.loginDetails.siteName.ToString();
            LabelCompanyName.Text = windows.loginDetails.companyName.ToString();
            InputMappingName.Text = title;
            InputMappingDescriptions.Text = description;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if(Validation())
            {
                string Str = UserMessages.SynchronisationOptionChoiceString;                
                // A Yes result is taken as choosing synchronisation and No as declining it; any
                // other result falls through with nothing done.
                MessageBoxResult result = CustomMessageBox.Show
                  (FixStrings.MessageConfirmationString, Str, MessageBoxButton.YesNo,
                 MessageBoxImage.Asterisk, this, FixStrings.SynchronisedString, FixStrings.IgnoreAndContinueString);
                if (result == MessageBoxResult.Yes)
                {
                    SynchronisationOptions syn = new SynchronisationOptions();
                    syn.isSynchronised = true;
                    syn.title = InputMappingName.Text.Trim();
                    syn.description = InputMappingDescriptions.Text.Trim();
                    this.Tag = syn;
                    DialogResult = true;
                }
                else if (result == MessageBoxResult.No)
                {
                    // Declining synchronisation needs a second confirmation before the mapping is
                    // returned unsynchronised.
                    Str = UserMessages.AreYouSureYouWantToContinueWithOutSynchronisingString;
                    MessageBoxResult res = CustomMessageBox.Show
                   (FixStrings.MessageConfirmationString, Str, MessageBoxButton.YesNo,
                  MessageBoxImage.Asterisk, this);
                    // Answering No here returns to the form without closing it.
                    if (res == MessageBoxResult.Yes)
                    {
                        SynchronisationOptions syn = new SynchronisationOptions();
                        syn.isSynchronised = false;
                        syn.title = InputMappingName.Text.Trim();
                        syn.description = InputMappingDescriptions.Text.Trim();
                        this.Tag = syn;
                        DialogResult = true;
                    }
                }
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
                // Closing this way leaves Tag unset and makes ShowDialog return false.
                this.Close();       
        }

        /// <summary>
		/// This method is used for input validation
		/// </summary>
		/// <returns></returns> 
		protected bool Validation()
        {
            Popup popup = new Popup();
            TextBlock ErrorMSg = new TextBlock();

            // The title is checked before the description, so with both empty only the title popup
            // appears.
            if (InputMappingName.Text.Trim().Length <= 0)
            {
                popup.PlacementTarget = InputMappingName;
                ErrorMSg.Text = ValidationMessage.EnterMappingTitleValidation;
                ErrorMSg.Background = Brushes.Red;
                popup.Child = ErrorMSg;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                return false;
            }
            else if (InputMappingDescriptions.Text.Trim().Length <= 0)
            {
                // Reached only when the title is filled; a description of only spaces is rejected
                // here.
                popup.PlacementTarget = InputMappingDescriptions;
                ErrorMSg.Text = ValidationMessage.EnterMappingDescriptionValidation;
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
