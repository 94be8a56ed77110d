/*
 * Loads the saved mappings as soon as the window is built, keeps only the rows whose siteId equals
 * the current site, and binds them to the grid. Open copies the selected row into Tag and ends the
 * dialog with true. Cancel closes the window without setting a result.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Services;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace engineeringTool.Views
{
    /// <summary>
    /// Lists the mappings saved locally for the selected site (tbl_bsmMapping, newest first). The
    /// chosen one goes back in Tag as a WindowResponse with its title, description and mapping
    /// JSON, and DialogResult is true.
    /// </summary>
    public partial class LocalMappingView : CustomWindow
    {
        private UserService userService = UserService.GetInstance();

        public LocalMappingView()
        {
            InitializeComponent();
            // This async void call is not awaited, so the window shows while rows load; any
            // exception is logged inside the method.
            BindLocalMappings();
        }

        private async void BindLocalMappings()
        {
            try
            {
                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, Properties.Resources.PLEASE_WAIT);
                // An empty name reads every saved mapping.
                DataTable mappings = await userService.GetBSMMappingByName(string.Empty);
                // A null table leaves the grid unbound and empty.
                if (mappings != null)
                {
                    string siteId = UserDetail.GetSiteId();
                    // The site must match the column text exactly. AsDataView turns the rows into
                    // DataRowView items, which BtnOpen_Click depends on.
                    DataGridLocalMapping.ItemsSource = mappings.AsEnumerable().Where(row => row["siteId"].ToString() == siteId).AsDataView();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            // This sits outside the try, so the busy indicator also closes after a failure.
            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            DataRowView selectedMapping = DataGridLocalMapping.SelectedItem as DataRowView;
            // With nothing selected, a popup is shown on the grid and the dialog stays open.
            if (selectedMapping == null)
            {
                ValidationService.GetInstance().ShowValidationPopup(DataGridLocalMapping, ValidationMessage.SelectSiteCheckValidation);
                return;
            }
            Tag = new WindowResponse
            {
                id = selectedMapping["id"].ToString(),
                title = selectedMapping["name"].ToString(),
                description = selectedMapping["description"].ToString(),
                responseJson = selectedMapping["mappingData"].ToString()
            };
            // Tag is filled first so that it is ready when the caller's ShowDialog returns true.
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
