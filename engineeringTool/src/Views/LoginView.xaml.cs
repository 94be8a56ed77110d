/*
 * Login runs only after Validation has found both fields filled in. On a SUCCESS header, the steps
 * run in this order: the login answer is stored, the configuration URL is fetched, the user
 * profile is fetched, the last login is recorded, and the dialog closes with true. The later
 * server calls start only after UpdateUserDetail has stored the login answer.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace engineeringTool.Views
{
    /// <summary>
    /// Signs the user in to the platform. On success UserDetail holds the user, token, policies,
    /// configuration URLs, name and logo, the user and last login are stored locally, and
    /// DialogResult is true; on failure the server's message is shown and the dialog stays open.
    /// </summary>
    public partial class LoginView : CustomWindow
    {
        private UserService userService = UserService.GetInstance();
        private ValidationService validationService = ValidationService.GetInstance();

        public LoginView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An async void handler; its exceptions are caught below, so they never reach the
        /// dispatcher.
        /// </summary>
        private async void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                try
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, BusyIndicatorMessageAndActionListeners.UserCredentialCheckingString);
                    // Every UserDetail setter needs the detail object, so it is created before the
                    // login answer is stored in it.
                    UserDetail.InitUserDetail();
                    // Only spaces are trimmed from the user id; the password is sent exactly as
                    // typed.
                    LoginResponseObject loginResponse = await userService.UserLogin(InputUserId.Text.Trim(' '), InputPassword.Password);
                    // Success needs a response, a header, and status text exactly equal to the
                    // enum name "SUCCESS"; any other outcome goes to the else branch.
                    if (loginResponse != null && loginResponse.responseHeader != null && loginResponse.responseHeader.status == NormalStatus.SUCCESS.ToString())
                    {
                        userService.UpdateUserDetail(loginResponse);
                        UserDetail.SetConfigurationUrl(await ConfigUrlService.GetInstance().GetConfigurationUrlFromServer());
                        LoginUserRootObject loginUser = await userService.GetUserFromServer();
                        // When no profile comes back, the name, logo and local user record are
                        // skipped, but the login still succeeds.
                        if (loginUser != null)
                        {
                            UserDetail.SetUserName(loginUser.name);
                            UserDetail.GetUserDetail().logo = loginUser.logo;
                            userService.UpdateUser(loginUser, loginResponse.token);
                        }
                        // The whole login answer is stored as serialized JSON together with the
                        // flag 1.
                        await userService.UpdateLastLogin(UserDetail.GetUserId(), JsonConvert.SerializeObject(loginResponse), 1);
                        // The busy indicator is closed separately on each path: success, rejection
                        // and exception.
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        LoggingService.Information(BusyIndicatorMessageAndActionListeners.UserAuthenticatedString);
                        DialogResult = true;
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        // With a response, the message is built from its header; with no response
                        // at all, the fixed no-response text is used.
                        string message = loginResponse != null ? validationService.CheckAPIErrorStatus(loginResponse.responseHeader) : UserMessages.NoResponseFromServerString;
                        LoggingService.Information(message);
                        // DialogResult is left unset, so the dialog stays open and the user can
                        // try again.
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }
                catch (Exception ex)
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    // After an exception the indicator is closed and the error is logged, and the
                    // dialog stays open.
                    LoggingService.Error(ex, true);
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Stops at the first empty field, showing a popup on that field and returning the popup's
        /// result; it returns true only when both fields have input.
        /// </summary>
        protected bool Validation()
        {
            // A user id made only of spaces counts as empty.
            if (!(InputUserId.Text.Trim(' ').Length > 0))
            {
                return validationService.ShowValidationPopup(InputUserId, ValidationMessage.EnterUserIdValidation);
            }
            // The password is not trimmed, so one made only of spaces passes.
            if (!(InputPassword.Password.Length > 0))
            {
                return validationService.ShowValidationPopup(InputPassword, ValidationMessage.EnterUserPasswordValidation);
            }
            return true;
        }
    }
}
