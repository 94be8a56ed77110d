/*
 * Dialog that chooses which device areas to enable and whether a mapping opens from the server or
 * from local storage. The constructor fills in the company and site names and shows only the area
 * check boxes that suit the site type. Either open button builds a WindowResponse and passes it to
 * ShowPanel. ShowPanel validates the choice, writes the access flags to UserDetail and hides the
 * panes of unchosen areas on the main view. It then returns the response through Tag and closes
 * the dialog.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Services;
using System;
using System.Windows;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for OpenMapping.xaml
    /// </summary>
    public partial class OpenMapping : CustomWindow
    {
        private EngineeringToolView engineeringToolView;
        public OpenMapping(EngineeringToolView view)
        {
            InitializeComponent();
            engineeringToolView = view;
            GetSiteDetails();
        }
        private void GetSiteDetails()
        {
            try
            {
                // Both area boxes start hidden. The site type string is then matched against each
                // site type's integer value, and the BACnet box is never hidden here.
                ChkMivono.Visibility = Visibility.Collapsed;
                ChkMelvobex.Visibility = Visibility.Collapsed;
                LabelSiteCompanyName.Text = UserDetail.GetCompanyName();
                LabelSiteName.Text = UserDetail.GetSiteName();
                if (UserDetail.GetSiteType() == ((int)Models.CustomEnumerators.CustomEnumOfSiteTypes.MIVONO_MELVOBEX).ToString())
                {
                    ChkMivono.Visibility = Visibility.Visible;
                    ChkMelvobex.Visibility = Visibility.Visible;
                }
                else if (UserDetail.GetSiteType() == ((int)Models.CustomEnumerators.CustomEnumOfSiteTypes.MIVONO).ToString())
                    ChkMivono.Visibility = Visibility.Visible;
                else if (UserDetail.GetSiteType() == ((int)Models.CustomEnumerators.CustomEnumOfSiteTypes.MELVOBEX).ToString())
                    ChkMelvobex.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // Failures while reading the site details are logged, and the dialog still opens.
                LoggingService.Error(ex, false);
            }
        }
        private void BtnCloseNewSitePopup_click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnOpenFromServer_Click(object sender, RoutedEventArgs e)
        {
            WindowResponse response = new WindowResponse();
            response.openMappingFrom = (int)Models.CustomEnumOfSaveMapping.SERVER;
            ShowPanel(response);
        }

        private void BtnOpenFromLocal_Click(object sender, RoutedEventArgs e)
        {
            WindowResponse response = new WindowResponse();
            response.openMappingFrom = (int)Models.CustomEnumOfSaveMapping.LOCAL;
            ShowPanel(response);
        }
        private void ShowPanel(WindowResponse windResponse)
        {
            try
            {
                if (Validation())
                {
                    // All access flags are reset before the check boxes are read, so each one
                    // reflects only this choice. Trend access is always granted.
                    UserDetail.SetBACnetAccess(false);
                    UserDetail.SetTrendAccess(true);
                    UserDetail.SetMelvobexAccess(false);
                    UserDetail.SetMivonoAccess(false);
                    // An unchecked area also hides its pane on the main view. Nothing here makes a
                    // pane visible again.
                    if (ChkBACnet.IsChecked == true)
                        UserDetail.SetBACnetAccess(true);
                    else
                        engineeringToolView.LayoutAnchorableBACnetDevices.IsVisible = false;
                    if (ChkMelvobex.IsChecked == true)
                        UserDetail.SetMelvobexAccess(true);
                    else
                        engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = false;
                    if (ChkMivono.IsChecked == true)
                        UserDetail.SetMivonoAccess(true);
                    else
                        engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = false;
                    // The caller reads the open source from Tag once DialogResult closes the
                    // dialog.
                    Tag = windResponse;
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, true);
            }
        }
        protected bool Validation()
        {
            // The test fails only when all three boxes are false, hidden ones included. The
            // popup's result is then returned as the outcome, and a null IsChecked passes.
            if (ChkBACnet.IsChecked == false && ChkMivono.IsChecked == false && ChkMelvobex.IsChecked == false)
                return ValidationService.GetInstance().ShowValidationPopup(ChkBACnet, ValidationMessage.SelectSiteCheckValidation);
            return true;
        }
    }
}
