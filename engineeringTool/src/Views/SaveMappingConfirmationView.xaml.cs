/*
 * Collects a title and description for saving a mapping and hands the user's choice back through
 * Tag as a SaveMapping. Both save buttons validate the inputs and pass a save target to
 * Synchronisation, and the server target first requires internet connectivity. Synchronisation
 * asks whether to synchronise; answering Yes, or confirming No, fills Tag and sets DialogResult,
 * which closes the window. Cancel and any other close put CloseWithoutAnyActions into Tag, and the
 * Closing handler leaves Tag alone when DialogResult is already true.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;


namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for SaveMappingConfirmationView.xaml
    /// </summary>
    public partial class SaveMappingConfirmationView : CustomWindow
    {
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        /// <summary>
        /// Both parameters default to empty strings; the site and company names are read from
        /// UserDetail, not passed in.
        /// </summary>
        public SaveMappingConfirmationView( string caption = "", string message = "")
        {
            InitializeComponent();
            this.Title = caption;
            InputTitle.Text = message;
            InputSiteName.Text = UserDetail.GetSiteName();
            InputCompanyName.Text = UserDetail.GetCompanyName();
        }

        private void BtnYesServer_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                // Only the server target checks connectivity; without it a message is shown and
                // nothing is saved.
                if (Utilities.CheckInternetConnectivity())
                {
                    Synchronisation(MappingConfirmation.SaveToServer.ToString());
                }
                else
                {
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, BusyIndicatorMessageAndActionListeners.InternetConnectionString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                }
            }
        }

        private void BtnYesLocal_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                Synchronisation(MappingConfirmation.SaveToLocal.ToString());
            }
        }

        public void Synchronisation(string saveFor)
        {
            if (Validation())
            {
                string message = UserMessages.SynchronisationOptionChoiceString;
                // The Yes and No buttons are relabelled with the synchronise and
                // ignore-and-continue texts, so No here means saving without synchronising, not
                // cancelling.
                var result = CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this,
                    FixStrings.SynchronisedString, FixStrings.IgnoreAndContinueString);
                if (result == MessageBoxResult.Yes)
                {
                    SaveMapping whereToShowSpace = new SaveMapping();
                    whereToShowSpace.title = InputMappingName.Text;
                    whereToShowSpace.description = InputMappingDescriptions.Text; ;
                    whereToShowSpace.saveFor = saveFor.ToString();
                    whereToShowSpace.isSynchronised = true;
                    // Setting DialogResult closes the window, and the Closing handler then keeps
                    // this Tag.
                    Tag = whereToShowSpace;
                    DialogResult = true;
                }
                else if (result == MessageBoxResult.No)
                {
                    // A second confirmation is needed before saving without synchronising;
                    // answering No here leaves the dialog open without setting Tag.
                    message = UserMessages.AreYouSureYouWantToContinueWithOutSynchronisingString;
                    var result1 = CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                    if (result1 == MessageBoxResult.Yes)
                    {
                        SaveMapping whereToShowSpace = new SaveMapping();
                        whereToShowSpace.title = InputMappingName.Text;
                        whereToShowSpace.description = InputMappingDescriptions.Text; ;
                        whereToShowSpace.saveFor = saveFor.ToString();
                        whereToShowSpace.isSynchronised = false;
                        Tag = whereToShowSpace;
                        DialogResult = true;
                    }

                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            SaveMapping whereToShowSpace = new SaveMapping();
            // The Closing handler sets the same value again, since DialogResult is not true on
            // this path.
            whereToShowSpace.saveFor = MappingConfirmation.CloseWithoutAnyActions.ToString();
            Tag = whereToShowSpace;
            this.Close();
        }

        protected bool Validation()
        {
            // A new popup is built on each call; StaysOpen false lets it close when the user
            // clicks elsewhere.
            Popup validationPopup = new Popup();
            TextBlock message = new TextBlock();

            // Only space characters are trimmed, so a title of three spaces fails, while a title
            // made only of tabs passes.
            if ((InputMappingName.Text.Trim(new Char[] { ' ' }).Length <= 0))
            {
                validationPopup.PlacementTarget = this.InputMappingName;
                message.Text = ValidationMessage.EnterMappingTitleValidation;
                message.Background = Brushes.Red;
                validationPopup.Child = message;
                validationPopup.IsOpen = true;
                validationPopup.StaysOpen = false;
                return false;
            }
            else if ((InputMappingDescriptions.Text.Trim(new Char[] { ' ' }).Length <= 0))
            {
                validationPopup.PlacementTarget = this.InputMappingDescriptions;
                message.Text = ValidationMessage.EnterMappingDescriptionValidation;
                message.Background = Brushes.Red;
                validationPopup.Child = message;
                validationPopup.IsOpen = true;
                validationPopup.StaysOpen = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on every close; unless a choice closed the dialog, it sets Tag to
        /// CloseWithoutAnyActions.
        /// </summary>
        private void CustomWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == true)
            {
                return;
            }
            SaveMapping whereToShowSpace = new SaveMapping();
            whereToShowSpace.saveFor = MappingConfirmation.CloseWithoutAnyActions.ToString();
            Tag = whereToShowSpace;
        }
    }
}
