/*
 * Lets the signed-in user pick a site and stores it as the current site. The constructor starts an
 * async load that fills the combo box with a placeholder followed by the sites from the site
 * service, then preselects the stored site if it is still listed. Each selection change enables
 * the open button only for a real site other than the current one. Opening validates that a real
 * site is chosen, copies its details into UserDetail, updates the parent window's site name and
 * sets DialogResult.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Sites = engineeringTool.Models.Sites;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for SelectSiteView.xaml
    /// </summary>
    public partial class SelectSiteView : CustomWindow
    {
        private ValidationService validationService = ValidationService.GetInstance();
        private SiteService siteService = SiteService.GetInstance();
        private EngineeringToolView parentWindow;
        public SelectSiteView( string header, EngineeringToolView engineeringToolView)
        {
            InitializeComponent();
            this.Title = header; 
            // GetSites is async void, so the constructor carries on at its first await and the
            // list fills in later; a failed load is only logged.
            GetSites();
            this.parentWindow = engineeringToolView;
        }

        private async void GetSites()
        {
            try
            {
                List<Sites> savedSites = await siteService.GetSites();
                List<Sites> sites = new List<Sites>();
                // The placeholder is always at index 0 with id "-1"; Validation and the selection
                // handler both rely on that position and id.
                sites.Add(new Sites() { id = "-1", name = Properties.Resources.SELECT_SITE });
                foreach (var site in savedSites)
                {
                    sites.Add(site);
                }
                CmbSiteComboBox.ItemsSource = sites;

                // Select the site stored for the user if it is still available
                if (UserDetail.GetSiteId().Length > 0 && savedSites.Count > 0)
                {
                     // For example, if the stored id matches the second loaded site, that site
                     // sits at combo index 2 because the placeholder comes first.
                     Sites selectedSite =  savedSites.Where(site => site.id == UserDetail.GetSiteId()).FirstOrDefault();
                     if (selectedSite != null)
                     {
                         CmbSiteComboBox.SelectedValue = selectedSite;
                     }
                     else
                     {
                         // A stored id that is no longer among the loaded sites falls back to the
                         // placeholder, which leaves the open button disabled.
                         CmbSiteComboBox.SelectedIndex = 0;
                     }
                }
                else
                {
                    // Select site on top if not site found in database
                    CmbSiteComboBox.SelectedIndex = 0;
                }
                // display company name
                LabelSiteCompanyName.Text = UserDetail.GetCompanyName();
            }
            catch(Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

       

        private void BtnSelectNewSitePopup_click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
                var selectedSite = (CmbSiteComboBox.SelectedItem) as Sites;

                try
                {

                    // All five site values are written before the parent window is updated and
                    // DialogResult closes the dialog; an exception part-way through is logged and
                    // the dialog stays open.
                    UserDetail.SetSiteId(selectedSite.id);
                    UserDetail.SetSiteName(selectedSite.name);
                    UserDetail.SetModifiedSiteName(selectedSite.name);
                    UserDetail.SetIncludeEnergyUnitRates(selectedSite.includeEnergyUnitRates);
                    UserDetail.SetSiteType(selectedSite.bsmSiteType);

                    UIControllerOption.SetSiteName(parentWindow, selectedSite.name);
                    DialogResult = true;
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
            }
        }

        private void BtnCloseNewSitePopup_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected bool Validation()
        {
            // SelectedIndex 0 is the placeholder and -1 means nothing is selected; both fail.
            if (!(CmbSiteComboBox.SelectedIndex > 0))
            {
                return validationService.ShowValidationPopup(this.CmbSiteComboBox, Properties.Resources.PLEASE_SELECT_SITE);
            }
            return true;
        }

        private void CmbSiteComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            Sites selectedItem = cmb.SelectedValue as Sites;

            // If selected site is equal to site id in registry then change site will not happen
            if (selectedItem != null && UserDetail.GetSiteId().Length > 0)
            {
                // Example: with stored site id "5", choosing site "5" or the placeholder disables
                // the button and any other site enables it; with no stored id, only the
                // placeholder disables it.
                if (UserDetail.GetSiteId() == selectedItem.id)
                {
                    // To disable open site button.
                    BtnOpenSite.IsEnabled = false;
                }
                else if (selectedItem.id == "-1")
                {
                    // To disable open site button.
                    BtnOpenSite.IsEnabled = false;
                }
                else
                {
                    // To enable open site button.
                    BtnOpenSite.IsEnabled = true;
                }
            }
            else if (selectedItem.id == "-1")
            {
                // To disable open site button.
                BtnOpenSite.IsEnabled = false;
            }
            else
            {
                // To enable open site button.
                BtnOpenSite.IsEnabled = true;
            }
        }
    }
}
