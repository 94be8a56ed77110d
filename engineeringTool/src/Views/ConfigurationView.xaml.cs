/*
 * Lets a user view and change the stored authentication server URL. The constructor loads the
 * stored URL into the text box and remembers it, shows the re-login notice when a user is signed
 * in, and then sets whether the field can be edited from the user's policy. Saving validates the
 * text and writes it through the configuration service. If the new URL differs from the remembered
 * one, ignoring case and outer spaces, all user data is deleted and a signed-in user is logged out
 * through the parent window and sent back to login.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationView.xaml
    /// </summary>
    public partial class ConfigurationView : CustomWindow
    {
        private ConfigurationService configurationService = ConfigurationService.GetInstance();
        private ValidationService validationService = ValidationService.GetInstance();
        private EngineeringToolView parentWindow;
        private UserService userService = UserService.GetInstance();
        /// <summary>
        /// Holds the URL last read from storage; BtnYes_Click compares the edited text against it
        /// to decide whether the server changed.
        /// </summary>
        private string perviousMelvobexServerUrl = string.Empty;
        /// <summary>
        /// GetConfiguration must run before any save so that perviousMelvobexServerUrl holds the
        /// stored URL. PolicyCheck runs after loading and decides whether the field is editable.
        /// </summary>
        public ConfigurationView(EngineeringToolView engineeringToolView)
        {
            InitializeComponent();
            BusyIndicatorUI.InitControl(busyIndicators, busyMessageBox);
            GetConfiguration();
            ReLoginValidationText();
            PolicyCheck();
            parentWindow = engineeringToolView;
        }

        /// <summary>
        /// perviousMelvobexServerUrl is updated only when a stored URL exists. With an empty URL it
        /// keeps its earlier value.
        /// </summary>
        private void GetConfiguration()
        {
            try
            {
                string url = configurationService.GetUrlByUrlType(ConfigUrl.AUTH.ToString());
                if (url.Length > 0)
                {
                    // The chained assignment puts the same stored URL into both the text box and
                    // the remembered field.
                    perviousMelvobexServerUrl = this.InputServerUrl.Text = url;
                }
                else
                {
                    this.InputServerUrl.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                try
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(Properties.Resources.SAVING_SERVER_URL_IN_THE_DATABASE);
                    // A result above zero counts as saved; zero or less shows the not-saved
                    // message and leaves the dialog open.
                    int result = configurationService.UpdateConfigurationURL(InputServerUrl.Text, ConfigUrl.AUTH.ToString());
                    if (result > 0)
                    {
                        BusyIndicatorUI.CloseBusyIndicator();
                        // Only space characters are trimmed and both sides are lower-cased, so two
                        // URLs that differ only in letter case or surrounding spaces count as the
                        // same server and local data is kept.
                        if (perviousMelvobexServerUrl.Trim(new Char[] { ' ' }).ToLower() != InputServerUrl.Text.Trim(new Char[] { ' ' }).ToLower())
                        {
                            // When the server changed, all user data is deleted before
                            // ReLoginValidation decides whether a logout is needed.
                            userService.DeleteAllData();
                            ReLoginValidation();
                        }
                        // Reloading makes perviousMelvobexServerUrl match the URL just saved.
                        GetConfiguration();
                        LoggingService.Information(Properties.Resources.SERVER_URL_SAVED);
                        DialogResult = true;
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator();
                        LoggingService.Information(Properties.Resources.SERVER_URL_NOT_SAVED);
                        CustomMessageBox.Show(System.Windows.MessageBoxImage.Asterisk.ToString(), Properties.Resources.SERVER_URL_NOT_SAVED, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                // Runs after every path, including a caught exception, so the busy indicator is
                // closed even when the save failed.
                BusyIndicatorUI.CloseBusyIndicator();
            }
        }


        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected void ReLoginValidationText()
        {
            // A non-empty user id means someone is signed in; only then is the panel warning about
            // re-login shown.
            if (UserDetail.GetUserId().Length > 0)
            {
                reloginPanel.Visibility = Visibility.Visible;
            }
            else
            {
                reloginPanel.Visibility = Visibility.Collapsed;
            }
        }

        protected void ReLoginValidation()
        {
            if (UserDetail.GetUserId().Length > 0)
            {
                // Order matters: the save indicator is reset and the parent logs out before this
                // dialog closes, and the login menu click is raised last so login opens from the
                // parent after the logout.
                MappingSaveIndicator.SaveIndicatorNone();
                parentWindow.LogOut();
                this.Close();
                parentWindow.MuiLogin.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
            }
        }

        protected bool Validation()
        {
            // Checks run in order and stop at the first failure: empty text, any space, then a URL
            // that must parse as absolute with an http or https scheme; a failing check returns
            // whatever ShowValidationPopup returns.
            if (!(InputServerUrl.Text.Length > 0))
            {
                return validationService.ShowValidationPopup(this.InputServerUrl, Properties.Resources.PLEASE_ADD_SERVER_URL);
            }
            else if (InputServerUrl.Text.Contains(" "))
            {
                return validationService.ShowValidationPopup(this.InputServerUrl, Properties.Resources.PLEASE_REMOVE_SPACE_FROM_BSM_SERVER_URL);
            }
            else
            {
                // For example, a value with an ftp scheme parses but fails the scheme test, and a
                // relative path fails TryCreate.
                bool checkValidUrl = Uri.TryCreate(InputServerUrl.Text, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                if (!checkValidUrl)
                {
                    return validationService.ShowValidationPopup(this.InputServerUrl, Properties.Resources.PLEASE_ADD_VALID_BSM_SERVER_URL);
                }

            }
            return true;
        }

        private void PolicyCheck()
        {
            // Editing starts disabled, and only the VIEW policy keeps it that way; a null policy,
            // CONFIG or any other value shows the save button and enables the text box.
            BtnYes.Visibility = Visibility.Collapsed;
            this.InputServerUrl.IsEnabled = false;
            if (UserDetail.GetUserPolicy() != null)
            {
                if (UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString())
                {
                    BtnYes.Visibility = Visibility.Visible;
                    this.InputServerUrl.IsEnabled = true;
                }
                else if (UserDetail.GetUserPolicy() == PolicyAction.VIEW.ToString())
                {
                    BtnYes.Visibility = Visibility.Collapsed;
                    this.InputServerUrl.IsEnabled = false;
                }
                else
                {
                    BtnYes.Visibility = Visibility.Visible;
                    this.InputServerUrl.IsEnabled = true;
                }
            }
            else
            {
                BtnYes.Visibility = Visibility.Visible;
                this.InputServerUrl.IsEnabled = true;
            }
        }
    }
}
